/*
 * Spot in the house: a floor number and an x taken from the local position, truncated; subclasses
 * shift X to where the athlete should stand.
 */
using UnityEngine;

public class HousePlace : MonoBehaviour
{
    public int Floor;
    public virtual int X => (int)transform.localPosition.x;
}
