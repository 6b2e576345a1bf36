/*
 * Item equipment slots, the states of an item being made, and an event carrying an obtained item's
 * type, ID and level.
 */
using System;
using UnityEngine;

public enum ItemType
{
    Headset,
    Controller,
    Chair,
    Uniform,
}

public enum MakingState
{
    Wait,
    Making,
    Done,
    Locked
}

public struct GetItemEvent
{
    public int Type;
    public int ID;
    public int Level;
}
