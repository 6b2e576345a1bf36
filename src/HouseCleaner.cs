/*
 * Cleaner prop: Use and EndUse switch its sprite to show it picked up or put back. IsUsing is
 * managed by the athlete's CleanerAct.
 */
using UnityEngine;

public class HouseCleaner : HousePlace
{
    public bool IsUsing;

    public Sprite InUse;

    public Sprite NotUse;

    public void Use()
    {
        GetComponent<SpriteRenderer>().sprite = InUse;
    }

    public void EndUse()
    {
        GetComponent<SpriteRenderer>().sprite = NotUse;
    }
}
