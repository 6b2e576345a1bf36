/// <summary>
/// Holds a stat buff on a target for a duration in frames, or until it is removed when it is
/// permanent. On start it raises current Hp by the buff's max Hp and reports the change and the
/// buff's name. On end it caps Hp at the max and reports again.
/// </summary>
public class AddStatState : State
{
    protected Game Game;
    protected int StartFrame;
    protected int Duration;
    public StatBuff Buff;
    protected string Name;
    private readonly bool Permanent;
    public override bool IsPermanent => Permanent;

    public override bool IsEnd
    {
        get
        {
            // Permanent buffs never end on time, and the others end once the game frame reaches
            // start plus duration.
            return !IsPermanent && Game.Frame >= StartFrame + Duration;
        }
    }
    public AddStatState(Game game, int duration, bool permanent, StatBuff buff, string name = null)
    {
        Game = game;
        StartFrame = Game.Frame;
        Duration = duration;
        Buff = buff;
        Name = name;
        Permanent = permanent;
    }

    public override void OnStart(Targetable c)
    {
        base.OnStart(c);
        c.Hp += Buff.MaxHp;
        if (Buff.MaxHp > 0)
        {
            Game.AddEvent(new ChangeMaxHpEvent(c.Name, Game.Frame, c.MaxHp, c.Hp, c.Shield, c.Poison));
        }
        if (Name != null)
            Game.AddEvent(new StartBuffEvent(c.Name, Game.Frame, Name));
    }
    public override void OnEnd(Targetable c)
    {
        base.OnEnd(c);
        // Hp is capped at the current MaxHp, so 120 against a max of 100 becomes 100.
        if (c.Hp >= c.MaxHp)
        {
            c.Hp = c.MaxHp;
        }
        if (Buff.MaxHp > 0)
        {
            Game.AddEvent(new ChangeMaxHpEvent(c.Name, Game.Frame, c.MaxHp, c.Hp, c.Shield, c.Poison));
        }
        if (Name != null)
            Game.AddEvent(new EndBuffEvent(c.Name, Game.Frame, Name));
    }
    public override string ToString()
    {
        return string.Format("IsEnd = {0}, StartFrame = {1}, Duration = {2}", IsEnd, StartFrame, Duration);
    }
}
