/*
 * Turns an athlete's attributes, experience, in-game condition and properties into a stat buff for
 * the caster's champion. The buff is rebuilt on every Run, so score, frame, HP and kill count take
 * effect as they change. The state never ends by itself. On a kill it can heal the caster by a
 * fixed amount scaled by the heal multipliers, and after each rebuild it caps HP at max HP and
 * reports the new max.
 */
using UnityEngine;

[System.Serializable]
public class AthleteBuffState : AddStatState
{
    public AthleteMatch Athlete;
    private readonly Champion Caster;
    /// <summary>
    /// With the clutch property, adds 20 aim.
    /// </summary>
    public readonly bool IsLastSet;
    /// <summary>
    /// Chooses the sign of the save property's 10 aim.
    /// </summary>
    public readonly bool IsChange;

    public override bool IsEnd { get { return false; } }


    public AthleteBuffState(Game game, Champion caster, AthleteMatch athlete, bool isLastSet,bool isChange) : base(game, 0, true, null, null)
    {
        this.Athlete = athlete;
        Caster = caster;
        IsLastSet = isLastSet;
        IsChange = isChange;
        // The base received a null buff, so the first buff is built here.
        Buff = StatBuff;
    }

    public override void OnKillInteract(Targetable t)
    {
        if (Athlete.HasProperty<AthleteKillHealProperty>())
        {
            // A base of 100 is scaled by both multipliers and capped at missing HP, e.g. HealMult
            // 20 and HealedMult -30 give 100 × 1.2 × 0.7 = 84, cut to 50 when only 50 HP are
            // missing.
            int healHp = Mathf.Clamp(Mathf.RoundToInt(100 * (100 + Caster.HealMult) * 0.01f * (100 + Caster.HealedMult) * 0.01f), 0, Caster.MaxHp - Caster.Hp);
            Caster.Hp += healHp;
            Game.AddEvent(new HpEvent(Caster.Name, Game.Frame, healHp));
            // The flash is shown only when some HP was restored.
            if (healHp > 0)
            {
                Game.AddEvent(new FlashEvent(Caster.Name, Game.Frame, new Color(0.529f, 0.886f, 0.305f)));
            }
            Caster.AsChampion.Stat.Stat.Healing += healHp;
        }
    }

    private StatBuff StatBuff
    {
        get
        {
            var exp = Athlete.Exps[Caster.InfoIndex];
            var condition = Athlete.GetConditionInGame(Game);
            var add = 0;
            // Condition adds two fifths of its value with integer division, e.g. condition 37 adds
            // 14 and -37 removes 14.
            var atkSpeed = Athlete.AttackSpeed + condition * 2 / 5;
            var ms = 0;
            var sSpeed = Athlete.SkillSpeed;
            var vamp = Athlete.Vamp;
            var aim = 0;
            var defIgn = 0;
            // Condition of 30 or more adds one move speed and below -30 removes one; values in
            // between change nothing.
            if (condition >= 30)
                ms++;
            if (condition < -30)
                ms--;
            if (Athlete.HasProperty<AthleteBloodSmellProperty>())
            {
                add += Mathf.Min(20, Caster.AsChampion.Stat.Stat.Kill * 2);
            }
            if (Athlete.HasProperty<AthleteFastManProperty>())
                ms++;
            if (Athlete.HasProperty<AthleteSlowManProperty>())
                ms--;
            // Adds 2 move speed while HP is at most 30 percent of max, e.g. 300 of 1000.
            if (Athlete.HasProperty<AthleteCockroachProperty>() && Caster.Hp * 10 <= Caster.MaxHp * 3)
                ms += 2;
            if (Athlete.HasProperty<AthleteWindProperty>())
                atkSpeed += 10;
            if (Athlete.HasProperty<AthleteFastCastProperty>())
                sSpeed += 10;
            if (Athlete.HasProperty<AthleteSpearProperty>())
                defIgn += 10;
            if (Athlete.HasProperty<AthleteFirstProperty>() && Game.BlueScore + Game.RedScore == 0)
                aim += 10;
            // Wait starts at -10 aim and gains 1 every two seconds, and Dragon is its mirror, so
            // at 20 seconds both give 0. Neither is bounded.
            if (Athlete.HasProperty<AthleteWaitProperty>())
                aim += -10 + Game.Frame / (Game.Config.Setting.FramePerSecond * 2);
            if (Athlete.HasProperty<AthleteDragonProperty>())
                aim += 10 - Game.Frame / (Game.Config.Setting.FramePerSecond * 2);
            if (Athlete.HasProperty<AthleteWeakMindProperty>())
            {
                // Weak mind gains 10 aim while the caster's team leads and loses 10 while it
                // trails; hero mind below does the reverse, and a tie changes nothing.
                if (Caster.Team == TeamType.Blue && Game.BlueScore > Game.RedScore || 
                    Caster.Team == TeamType.Red && Game.BlueScore < Game.RedScore)
                    aim += 10;
                if (Caster.Team == TeamType.Blue && Game.BlueScore < Game.RedScore || 
                    Caster.Team == TeamType.Red && Game.BlueScore > Game.RedScore)
                    aim -= 10;
            }
            if (Athlete.HasProperty<AthleteHeroMindProperty>())
            {
                if (Caster.Team == TeamType.Blue && Game.BlueScore > Game.RedScore || 
                    Caster.Team == TeamType.Red && Game.BlueScore < Game.RedScore)
                    aim -= 10;
                if (Caster.Team == TeamType.Blue && Game.BlueScore < Game.RedScore || 
                    Caster.Team == TeamType.Red && Game.BlueScore > Game.RedScore)
                    aim += 10;
            }
            if (Athlete.HasProperty<AthleteSaveProperty>())
            {
                if (IsChange == false)
                    aim -= 10;
                else
                    aim += 10;
            }
            if (Athlete.HasProperty<AthleteClutchProperty>() && IsLastSet)
                aim += 20;

            // In a two-player game attack is scaled by 1.5 for the Swordman ID or by 3 for any
            // other, and max HP by 3.
            float slimeAtCoef = 1f;
            float slimeHpCoef = 1f;
            if (Game.PlayerCount == 2)
            {
                if (Caster.ID == "Swordman")
                    slimeAtCoef = 1.5f;
                else
                    slimeAtCoef = 3f;
                slimeHpCoef = 3f;
            }

            // Attack and Magic use the same sum, truncated after scaling, e.g. 27 × 1.5 gives 40.
            // Max HP is five per point of defence, experience and aim, e.g. (10 + 5 + 10) × 5 =
            // 125, which becomes 375 when tripled.
            return new StatBuff
            {
                Attack = (int) (Mathf.FloorToInt(Athlete.Attack + exp + add + aim) * slimeAtCoef),
                Defence = 0,
                Magic = (int) (Mathf.FloorToInt(Athlete.Attack + exp + add + aim) * slimeAtCoef),
                AttackSpeed = atkSpeed,
                SkillSpeed = sSpeed,
                MaxHp = (int) (Mathf.FloorToInt(Athlete.Defence + exp + aim) * 5 * slimeHpCoef),
                MoveSpeed = ms,
                DefenceIgnore = defIgn,
                Vamp = vamp,
                HealMult = Athlete.HasProperty<AthleteHealerProperty>() ? 10 : 0
            };
        }
    }

    public override void Run(Targetable c)
    {
        // The buff is rebuilt on every Run so that changing inputs apply, and HP is capped in case
        // it now exceeds max HP.
        Buff = StatBuff;
        if (c.Hp >= c.MaxHp)
            c.Hp = c.MaxHp;
        Game.AddEvent(new ChangeMaxHpEvent(c.Name, Game.Frame, c.MaxHp, c.Hp, c.Shield, c.Poison));

    }
}
