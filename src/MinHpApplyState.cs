/// <summary>
/// State that fires its callback once, when the holder's HP drops to HpRatio percent of max HP or
/// lower, then ends RemoveAfter frames later. OnStart shows its effect. Run checks HP on every call
/// and, when it fires, records the frame and posts the effect's end event. OnEnd posts the end
/// event only if Run never fired. Comparing Hp*100 with MaxHp*HpRatio avoids division: with MaxHp
/// 200 and HpRatio 30, it fires at 60 HP or below.
/// </summary>
public class MinHpApplyState : State
{
    public delegate void ActFunc();
    private ActFunc Act;
    private bool IsApplyed = false;
    private int HpRatio;
    private string Effect;
    private int RemoveAfter;
    private int ApplyedFrame;
    private Game Game;
    public string Identifier { get; private set; }
    public override bool IsCancelFromHit => false;

    /// <summary>
    /// Ends once applied and the current frame has reached RemoveAfter frames past
    /// ApplyedFrame.
    /// </summary>
    public override bool IsEnd => IsApplyed && Game.Frame >= ApplyedFrame + RemoveAfter;

    public MinHpApplyState(Game game, string identifier, string effect, int hpRatio, int removeAfter, ActFunc act)
    {
        Game = game;
        Identifier = identifier;
        Effect = effect;
        Act = act;
        IsApplyed = false;
        HpRatio = hpRatio;
        RemoveAfter = removeAfter;
    }

    public override void OnStart(Targetable c)
    {
        c.Game.AddEvent(new EffectEvent(c.Name, Game.Frame, Effect, -1, UnityEngine.Vector2Int.zero) { IsSeparate = false });
    }

    public override void Run(Targetable c)
    {
        if (IsApplyed) return;
        if (c.Hp * 100 > c.MaxHp * HpRatio) return;
        Act();
        IsApplyed = true;
        ApplyedFrame = Game.Frame;
        Game.AddEvent(new EffectEndEvent(c.Name, c.Game.Frame, Effect));
    }

    public override void OnEnd(Targetable c)
    {
        if (!IsApplyed) Game.AddEvent(new EffectEndEvent(c.Name, c.Game.Frame, Effect));
    }
}
