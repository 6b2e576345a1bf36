/*
 * Gives the renderer one sprite chosen at random from Sprites when the object starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockerRoomObject : MonoBehaviour
{
    public List<Sprite> Sprites;

    private void Start()
    {
        GetComponent<SpriteRenderer>().sprite = Sprites.RandomSelect(new UnityRandom());
    }
}
