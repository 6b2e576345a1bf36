/*
 * Pairs a view transform with a speech bubble; it is serializable so it can be set in the
 * Inspector as a field of other components.
 */
using UnityEngine;
[System.Serializable]
public class LockerRoomPosition
{
    public Transform ViewPos;
    public LockerRoomBubble Chat;
}
