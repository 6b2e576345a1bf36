/*
 * Runs a vampire champion through a cycle of modes. It rests in a coffin entity and heals there,
 * waits through a short ready phase, flies as a bat to the farthest enemy, and fights. When HP
 * drops below 40 percent it flies back to the coffin. Run keeps working while the vampire is dead
 * and builds a new coffin on the respawn frame. Each attack raises a bleed count, and at 13 the
 * base attack becomes the ult attack. Actions are blocked in every mode except Normal.
 */
using UnityEngine;

public class VampireState : AddStatState
{
    public Champion Vampire;
    /// <summary>
    /// Replaced by a new coffin entity on start and on each respawn.
    /// </summary>
    private Coffin Coffin;
    private Mode NowMode;
    private HealEffect Heal;
    private ActionPlayer UltAttack;
    private int Period;
    /// <summary>
    /// Runs left in BatReady before the flight; set to 8 when the coffin opens.
    /// </summary>
    private int ReadyTime;
    private int BleedCount;
    public int BatMoveSpeed;

    public override bool IsEnd { get { return false; } }

    public override bool BlockAct { get { return NowMode != Mode.Normal; } }

    public override bool RunOnDead { get { return true; } }

    public bool IsInCoffin { get { return NowMode == Mode.InCoffin; } }

    public VampireState(Champion vampire, ActionPlayer ultAttack, int batMoveSpeed, HealEffect heal, int period) : base(vampire.Game, 99999999, true, null, "")
    {
        Vampire = vampire;
        Heal = heal;
        Period = period;
        // The base received a null buff, so it is replaced with an empty one.
        Buff = new StatBuff();
        BatMoveSpeed = batMoveSpeed;
        UltAttack = ultAttack;
    }
    public override void OnStart(Targetable t)
    {
        CreateCoffin();
    }

    public override void Run(Targetable t)
    {
        // Checked on every Run once the count reaches 13, so the swap stays in place; this state
        // never resets the count.
        if (BleedCount >= 13)
        {
            var baseIndex = Vampire.Actions.FindIndex(a => a.Action.Name == "BaseAttack");
            Vampire.Actions[baseIndex] = UltAttack;
        }

        Vampire.Ignored = NowMode == Mode.InCoffin;
        // On the respawn frame a new coffin is made and the mode goes back to InCoffin before the
        // dead check.
        if (Vampire.RespawnFrame)
        {
            CreateCoffin();
            return;
        } else if (Vampire.IsDead)
            return;


        if (Vampire.Game.Frame == 0)
            return;

        if (NowMode == Mode.InCoffin)
        {
            // The vampire leaves the coffin at full HP, or at once while a DeathlessState is
            // present.
            if (Vampire.Hp == Vampire.MaxHp || Vampire.FindState<DeathlessState>() != null)
            {
                Vampire.Game.AddEvent(new FlagEvent(Coffin.Name, Vampire.Game.Frame, "Heal", false));
                Vampire.Game.AddEvent(new TriggerEvent(Coffin.Name, Vampire.Game.Frame, "Open", ""));
                NowMode = Mode.BatReady;
                ReadyTime = 8;
            }
            else
            {
                float coef = 1f;

                // Heals at one eighth strength while the coffin was hit within the last second,
                // e.g. at 30 frames per second a hit at frame 100 weakens heals through frame 130.
                if(Vampire.Game.Frame - Coffin.LastAttackedTime <= Vampire.Game.Config.Setting.FramePerSecond)
                {
                    coef = 1f / 8f;
                }

                // Heals only on frames that are multiples of Period.
                if (Vampire.Game.Frame % Period == 0)
                    Heal.Apply(new ActionTarget(Vampire) { Coef = coef }, new ActionTarget(Vampire));
            }
        }
        else
        {
            if (NowMode == Mode.BatReady)
            {
                if (ReadyTime == 0)
                {
                    var targets = Vampire.Game.GetAllLiveEntity<Targetable>(e => e.Team != Vampire.Team && !e.IsDead);
                    // With no living enemy the mode stays BatReady with ReadyTime 0, and the
                    // flight is tried again on the next Run.
                    if (targets.Count == 0)
                        return;
                    NowMode = Mode.Bat;
                    var farthest = targets.MaxBy(e => e.Distance(Vampire));
                    Vampire.Game.AddEvent(new SetActiveEvent(Vampire.Name, Vampire.Game.Frame, true));
                    Vampire.AddState(new BatMoveState(Vampire, farthest, () => NowMode = Mode.Normal));
                }
                else
                    ReadyTime--;
            }
            else
                if (NowMode == Mode.Normal || NowMode == Mode.Bat)
            {
                // Below 40 percent, e.g. under 400 of 1000 HP, and with no DeathlessState, any bat
                // flight is dropped and the vampire flies back. Return mode keeps this from firing
                // again, and its callback closes the coffin and restarts healing.
                if (Vampire.MaxHp * 0.4f > Vampire.Hp && Vampire.FindState<DeathlessState>() == null)
                {
                    Vampire.RemoveState<BatMoveState>();
                    NowMode = Mode.Return;
                    Vampire.AddState(new BatMoveState(Vampire, Coffin, () =>
                    {
                        NowMode = Mode.InCoffin;
                        Vampire.Game.AddEvent(new SetActiveEvent(Vampire.Name, Vampire.Game.Frame, false));
                        Vampire.Game.AddEvent(new TriggerEvent(Coffin.Name, Vampire.Game.Frame, "Close", ""));
                        Vampire.Game.AddEvent(new FlagEvent(Coffin.Name, Vampire.Game.Frame, "Heal", true));
                    }));
                }
            }
        }
    }

    private void CreateCoffin()
    {
        Coffin = new Coffin(Vampire);
        Vampire.Game.AddEntity(Coffin);
        NowMode = Mode.InCoffin;
        Vampire.Game.AddEvent(new SetActiveEvent(Vampire.Name, Vampire.Game.Frame, false));
        Game.AddEvent(new BleedCountEvent(Coffin.Name, Game.Frame, BleedCount));
        if (BleedCount == 13)
        {
            Game.AddEvent(new ActionEvent(Coffin.Name,Game.Frame, -1, -1, "Ult", "", Coffin.Position));
        }
    }

    public override void OnAttack(Targetable attacker, Targetable attacked)
    {
        // The ult events fire only on the exact 13th attack, while Run's check applies at 13 or
        // more.
        BleedCount++;
        Game.AddEvent(new EffectEvent(Coffin.Name, Game.Frame, "CoffinDrain", -1, attacker.Position));
        Game.AddEvent(new BleedCountEvent(Vampire.Name, Game.Frame, BleedCount));
        Game.AddEvent(new BleedCountEvent(Coffin.Name, Game.Frame, BleedCount));
        if (BleedCount == 13)
        {
            Game.AddEvent(new UltApplyEvent(Vampire.Name, Game.Frame));
            Game.AddEvent(new ActionEvent(Vampire.Name, Game.Frame, -1, -1, "Ult", "", Vampire.Position));
            Game.AddEvent(new ActionEvent(Coffin.Name,Game.Frame, -1, -1, "Ult", "", Coffin.Position));
        }
    }

    enum Mode
    {
        InCoffin,
        Normal,
        Bat,
        BatReady,
        Return
    }

}
