/*
 * Holds one frame's spawned entities and entity events, plus an IsLast flag.
 */
using System.Collections.Generic;

public class GameFrameData
{
    public bool IsLast = false;
    public List<Entity> Spawned = new();
    public List<EntityEvent> EntityEvents = new();
}
