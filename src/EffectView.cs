/*
 * Holds settings for one visual effect: caster, target, destination, flip and duration.
 */
using UnityEngine;

public class EffectView : MonoBehaviour
{
    public string EffectName;

    public GameObject Caster;
    public ChampionView Casted;
    public bool UseFlip;
    public Vector3 CastedTo;
    public GameObject Target;
    public float Duration;
}
