/*
 * Editor-created asset holding a list of news prefabs and a list of icon sprites.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewsConfig", menuName = "Config/NewsConfig")]
public class NewsConfig : ScriptableObject
{
    public List<GameObject> NewsByType;
    public List<Sprite> IconByType;
}
