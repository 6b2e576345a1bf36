/*
 * Base death-effect component with a virtual Init hook that takes a champion view; empty here.
 */
using UnityEngine;

public class DeathEffectView : MonoBehaviour
{
    public virtual void Init(ChampionView champ)
    {

    }
}
