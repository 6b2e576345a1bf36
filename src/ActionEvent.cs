/*
 * Records an entity's action at a frame, with its name, sound, target cell, length and cooltime as
 * given to the constructor.
 */
using UnityEngine;

public class ActionEvent : EntityEvent
{
    public Vector2Int Target;
    public string Name;
    public string Sound;
    public int Length;
    public int Cooltime;

    public ActionEvent(int entity, int frame, int length, int cooltime, string name, string sound, Vector2Int target) : base(entity, frame)
    {
        Name = name;
        Target = target;
        Sound = sound;
        Cooltime = cooltime;
        Length = length;
    }
}
