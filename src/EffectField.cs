/*
 * Models an area effect that an attacker places at a fixed grid position for a set number of
 * frames. Each Run call gives enter effects once per target and periodic effects on a fixed frame
 * cadence. After a trailing wait it applies end effects and removes itself from the game.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EffectField : Entity {
    public override string ID => RealID;
    public string RealID;
    public int Duration;
    public int Period;
    public int AfterDead;
    public bool UseSelfPos;
    /// <summary>
    /// Takes the range of the first effect in Effects that implements IRange, in list order, and
    /// gives 0 when none does.
    /// </summary>
    public int Range {
        get {
            var effects = Effects.OfType<IRange>().ToList();
            if (effects.Count == 0)
                return 0;
            return effects[0].GetEffectRange();
        }
    }
    Targetable Attacker;
    List<ActionEffect> Effects;
    List<ActionEffect> EnterEffects;
    List<ActionEffect> EndEffects;
    /// <summary>
    /// Holds the int Names of targets that have already had enter effects. A name is added only
    /// after an enter effect actually applies, so a target that fails every CanUseTo check is tried
    /// again next frame.
    /// </summary>
    readonly HashSet<int> Entered = new HashSet<int>();
    public EffectField(string realID, int duration, int period, int afterDead, bool useSelfPos, Vector2Int position, Targetable attacker, List<ActionEffect> effects, List<ActionEffect> enterEffects, List<ActionEffect> endEffects): base(attacker.Game) {
        Attacker = attacker;
        Duration = duration;
        Position = position;
        AfterDead = afterDead;
        UseSelfPos = useSelfPos;
        RealID = realID;
        Period = period;
        Effects = effects;
        EnterEffects = enterEffects;
        EndEffects = endEffects;
    }

    void RunEndEffect() {
        // Targets here exclude only the dead, unlike Run, which also skips champions flagged
        // AfterRespawn.
        foreach(var target in Game.GetAllLiveEntity<Targetable>(c => !c.IsDead).ToList())
            foreach(var e in EndEffects) {
                var attacker = new ActionTarget(Attacker, Position);
                // With UseSelfPos, the target is paired with the field's own Position rather than
                // built from the target alone.
                var to = UseSelfPos ? new ActionTarget(target, Position) : new ActionTarget(target);
                if (!e.CanUseTo(attacker, to))
                    continue;
                e.Apply(attacker, to);
            }
    }

    public override void Run()
    {
        // Example: StartFrame 100, Duration 30 and AfterDead 10 give active frames up to 130, do
        // nothing on frames 131 to 140, and run end effects and removal at frame 141.
        if (StartFrame + Duration + AfterDead < Game.Frame) {
            RunEndEffect();
            Game.RemoveEntity(this);
            return;
        }
        if (StartFrame + Duration < Game.Frame)
            return;
        // Raised only on the last active frame, and only when a trailing wait follows it.
        if (Game.Frame == StartFrame + Duration && AfterDead != 0)
            Game.AddEvent(new FlagEvent(Name, Game.Frame, "End", true));
        var Targets = Game.GetAllLiveEntity<Targetable>(c => !c.IsDead && !(c is Champion && ((Champion)c).AfterRespawn)).ToList();

        foreach(var target in Targets.Where(c => !Entered.Contains(c.Name)).ToList())
        {
            foreach(var e in EnterEffects) {
                var attacker = new ActionTarget(Attacker, Position);
                var to = UseSelfPos ? new ActionTarget(target, Position) : new ActionTarget(target);
                if (!e.CanUseTo(attacker, to))
                    continue;
                e.Apply(attacker, to);
                // Runs once per applied enter effect; adding a name again leaves the set
                // unchanged.
                Entered.Add(target.Name);
            }
        }

        // With Period 10 and StartFrame 100 this passes on frames 101, 111 and 121. Frame 100
        // itself yields -1, so it never ticks on the start frame.
        if ((Game.Frame - StartFrame - 1) % Period != 0)
            return;

        foreach(var target in Targets)
        {
            foreach(var e in Effects) {
                var attacker = new ActionTarget(Attacker, Position);
                var to = UseSelfPos ? new ActionTarget(target, Position) : new ActionTarget(target);
                if (!e.CanUseTo(attacker, to))
                    continue;
                e.Apply(attacker, to);
            }
        }
    }
}
