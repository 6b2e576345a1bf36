/*
 * Editor-created asset holding two sprite lists, Symbol and Background.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TeamLogoConfig", menuName = "Config/TeamLogoConfig")]
public class TeamLogoConfig : ScriptableObject
{
    public List<Sprite> Symbol;
    public List<Sprite> Background;
}
