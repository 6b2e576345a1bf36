/// <summary>
/// Runs one action for a span of frames scaled by speed, and applies each of the action's effects
/// on the frame it is due. The end frame is fixed at construction from the game's current frame,
/// and IsEnd turns true once the game frame reaches it. Each Run works out the offset since start
/// and fires the effects that match it. When an effect succeeds, Run may also raise an ult event
/// and mark a hit on an enemy. OnEnd lets the action data finish, and if the state ends before its
/// end frame it reports the action as cancelled.
/// </summary>
public class ActionState : State
{
    private Game Game;
    private int StartFrame;
    private int EndFrame;
    private ActionPlayer Data;
    private Targetable User;
    private ActionTarget Target;
    private int Speed;
    private bool ZeroCheck;
    public string PlayerName => Data.Action.Name;
    public override bool BlockAct
    {
        get
        {
            return true;
        }
    }
    public override bool IsEnd
    {
        get
        {
            return Game.Frame >= EndFrame;
        }
    }
    public override bool IsCancelFromHit
    {
        get
        {
            return true;
        }
    }
    public override bool RunOnEndFrame
    {
        get
        {
            return true;
        }
    }
    public ActionState(Game game, ActionPlayer data, Targetable user, ActionTarget target, int speed)
    {
        Game = game;
        StartFrame = Game.Frame;
        Data = data;
        Speed = speed;
        EndFrame = StartFrame + Formula.ApplySpeed(Data.Action.EndFrame, Speed);
        User = user;
        Target = target;
    }
    public override void Run(Targetable c)
    {
        int frame = Game.Frame - StartFrame;
        // The first call at offset 0 runs effects, and ZeroCheck stops a second call in that same
        // start frame from applying frame-0 effects again.
        if (frame == 0 && ZeroCheck) return;
        ZeroCheck = true;
        ActionTarget user = new(User);
        bool success = false;
        foreach (var e in Data.Effects)
        {
            int applyFrame = e.ApplyFrame;
            // Effects at frame 0 or below keep their raw frame. Positive frames are scaled by
            // speed and clamped from 1 up to the last offset before the end, so an end offset of
            // 10 gives the range 1 to 9, and Max keeps the range at 1 when the end offset is 1 or
            // less.
            if (applyFrame >= 1)
                applyFrame = UnityEngine.Mathf.Clamp(Formula.ApplySpeed(e.ApplyFrame, Speed), 1, UnityEngine.Mathf.Max(1, EndFrame - 1 - StartFrame));
            if (applyFrame == frame)
            {
                if (e.CanUseTo(user, Target) || e.MustApply)
                {
                    e.Apply(user, Target);
                    success = true;
                }
            }
        }
        if (success && Data.Action.IsUlt)
            Game.AddEvent(new UltApplyEvent(User.Name, Game.Frame));
        // Only a successful effect on a target of another team stamps the target's last-attacked
        // frame. A base attack by a champion with the thorn property also gives the target a thorn
        // state lasting three seconds' worth of frames.
        if (success && Target.Target.Team != user.Target.Team)
        {
            Target.Target.LastActionAttackedFrame = Game.Frame;
            if (Data.Action.Name == "BaseAttack")
            {
                if (user.Target is Champion cUser)
                {
                    if (cUser.Athlete?.HasProperty<AthleteThornProperty>() ?? false)
                    {
                        Target.Target.AddState(new ThornState(Game, Game.Config.Setting.FramePerSecond * 3));
                    }
                }
            }
        }
    }

    public override void OnEnd(Targetable c)
    {
        base.OnEnd(c);
        Data.OnEnd();
        if (!IsEnd)
        {
            Game.AddEvent(new CancelEvent(User.Name, Game.Frame, Data.Action.Name));
        }
    }

}
