/*
 * Base for game objects: each gets a name from the game's allocator and its start frame when
 * created.
 */
using UnityEngine;

public abstract class Entity
{
    public int Name;
    public Game Game;
    public abstract string ID { get; }
    public virtual string ViewName => "";

    public int StartFrame;
    public int EndFrame = 99999999;

    public Vector2Int Position;
    public int Radius;
    public bool Ignored;

    public Entity(Game game)
    {
        Game = game;
        StartFrame = game.Frame;
        Name = game.AllocName();
    }

    public virtual void Run()
    {

    }

    /// <summary>
    /// Returns the squared distance: (0,0) to (3,4) gives 25.
    /// </summary>
    public int Distance(Entity other)
    {
        int dx = Position.x - other.Position.x;
        int dy = Position.y - other.Position.y;

        return dx * dx + dy * dy;
    }
}
