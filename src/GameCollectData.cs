/*
 * Serializable data snapshots of a game: ChampionCollectData folds one champion's config, balance
 * patch, athlete stats, athlete properties and teammates' condition effects into flat numbers, and
 * GameCollectData gathers these for both sides together with strategies, scores and version
 * strings. The numbers are computed outside play, so property bonuses that need live HP are left
 * out and only those properties' IDs are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;


[Serializable]
public class ExpCollectData
{
    public int ID;
    public int Exp;
}
[Serializable]
public class ChampionCollectData
{
    public int ID;
    public int Attack;
    public int Defence;
    public int Hp;
    public int AttackTime;
    public int SkillTime;
    public int MoveSpeed;
    public int DefIgnore;
    public int Vamp;
    public int Heal;
    public int Tank;
    public List<int> Properties = new List<int>();
    public ChampionCollectData(int champIndex, Athlete athlete, TeamType team, List<Athlete> others)
    {
        // Reads the current balance patch and this champion's entry in it by name; its deltas are
        // added to the base numbers below.
        var info = Store.Global.Get<ChampionPatch>(0);
        ChampionInfo ci = Store.Global.Config.Game.GetChampion(champIndex);
        var pi = info.GetPatch(ci.Name);

        ID = champIndex;

        var baseAttack = ci.GetAction("BaseAttack");
        // When the plain BaseAttack lookup gives nothing usable, the first action of a BaseAttack
        // switch supplies the frame and delay instead.
        if (!baseAttack) baseAttack = ci.GetAction<ActionSwitch>("BaseAttack").Actions[0];
        var attackFrame = baseAttack.EndFrame;
        var attackDelay = baseAttack.Delay + pi.AttackSpeed;

        var rangeAction = (IRange)baseAttack.Effects.Find(e => e is IRange);
        var move = (MoveEffect)ci.GetAction("Move").Effects.Find(e => e is MoveEffect);

        int skillFrame = 0, skillDelay = 0;

        if (ci.GetAction("Skill"))
        {
            skillFrame = ci.GetAction("Skill").EndFrame;
            skillDelay = ci.GetAction("Skill").Delay + pi.SkillCool;
        }

        // Attack takes the larger of physical and magic power, each with its patch delta, so a
        // magic champion is measured by magic.
        int attackValue = UnityEngine.Mathf.Max(ci.Attack + pi.Attack, ci.Magic + pi.Magic);
        int defenceValue = ci.Defence + pi.Defence;
        int hpValue = ci.MaxHp + pi.MaxHp;
        int moveSpeed = move.Speed;
        int defIgnore = 0;
        int vamp = 0;
        int heal = 0;
        int tank = 0;


        // The check data describes a context outside play: IsInGame false turns off HP-based
        // properties, and NeedWin 2 keeps the 3-win bonus off.
        var propertyData = new PropertyCheckData
        {
            IsInGame = false,
            IsChange = false,
            IsLastSet = false,
            Team = team,
            NeedWin = 2,
            Condition = 0,
            Champ = champIndex
        };

        // Teammates' condition effects are summed into the shared check data before this athlete's
        // properties run, so those properties see the total.
        foreach (var item in others)
        {
            propertyData.Condition +=
                item.Properties.Sum(p => p.GetConditionEffect(propertyData));
        }
        var condition = propertyData.Condition + athlete.Condition;

        {
            var buff = new StatBuff();
            var attack = 0;
            var defense = 0;
            foreach (var property in athlete.Properties)
            {
                attack += property.GetAttack(propertyData);
                defense += property.GetDefence(propertyData);
                buff.Add(property.GetBuff(propertyData));
            }
            // Condition adds 2 percent of attack speed per 5 points, with integer division:
            // condition 30 gives 60 / 5 = 12, condition -7 gives -14 / 5 = -2.
            buff.AttackSpeed += condition * 2 / 5 + athlete.AttackSpeed;
            buff.SkillSpeed += athlete.SkillSpeed;
            // Move speed changes only at the extremes: 30 or more adds one, below -30 takes one
            // away, and -30 itself changes nothing.
            if (condition >= 30) buff.MoveSpeed++;
            if (condition < -30) buff.MoveSpeed--;

            // Speeds are percentages clamped to at least 1, so a large negative buff cannot reach
            // zero or go below it before ApplySpeed.
            var attackSpeed = UnityEngine.Mathf.Max(1, 100 + buff.AttackSpeed);
            var skillSpeed = UnityEngine.Mathf.Max(1, 100 + buff.SkillSpeed);

            int attackTime = Formula.ApplySpeed(attackFrame, attackSpeed) + Formula.ApplySpeed(attackDelay, attackSpeed);
            int skillTime = Formula.ApplySpeed(skillFrame, skillSpeed) + Formula.ApplySpeed(skillDelay, skillSpeed);

            attackValue += buff.Attack + athlete.Attack + attack;
            defenceValue += buff.Defence;
            // Each point of athlete defence, from stats or from properties, adds 5 HP, and the
            // buff's Defence counts toward HP as well as defence.
            hpValue += buff.Defence + (athlete.Defence + defense) * 5;
            moveSpeed += buff.MoveSpeed;
            defIgnore += buff.DefenceIgnore;
            vamp += buff.Vamp + athlete.Vamp;
            heal += buff.HealMult;
            tank += buff.TankMult;

            // Only in-game properties are recorded by ID, since their effect depends on live HP
            // and was left out above.
            foreach (var property in athlete.Properties)
            {
                if (property.InGameProperty) Properties.Add(property.ID);
            }

            Attack = attackValue;
            Defence = defenceValue;
            Hp = hpValue;
            AttackTime = attackTime;
            SkillTime = skillTime;
            MoveSpeed = moveSpeed;
            DefIgnore = defIgnore;
            Vamp = vamp;
            Heal = heal;
            Tank = tank;
        }
    }
}
[Serializable]
public class GameCollectData
{
    public string AppVersion;
    public string Version;
    public int BlueScore;
    public int RedScore;
    public Strategy BlueStrategy;
    public Strategy RedStrategy;
    public List<ChampionCollectData> Blue = new List<ChampionCollectData>();
    public List<ChampionCollectData> Red = new List<ChampionCollectData>();

    public GameCollectData(Game game)
    {
        AppVersion = UnityEngine.Application.version;
        Version = Store.Global.AppVersion;
        BlueStrategy = game.BlueStrategy;
        RedStrategy = game.RedStrategy;
        Blue = new List<ChampionCollectData>();
        Red = new List<ChampionCollectData>();
        // Full rosters are built first, so each champion's list of teammates can be taken from its
        // whole team.
        List<Athlete> blue_athletes = new List<Athlete>(), red_athletes = new List<Athlete>();
        foreach (var ch in game.FindChampions(c => c.Team == TeamType.Blue))
        {
            blue_athletes.Add(Store.Global.Get<Athlete>(ch.Athlete.ID));
        }
        foreach (var ch in game.FindChampions(c => c.Team == TeamType.Red))
        {
            red_athletes.Add(Store.Global.Get<Athlete>(ch.Athlete.ID));
        }
        foreach (var ch in game.FindChampions(c => c.Team == TeamType.Blue))
        {
            // Turns the champion's string ID back into its config index, the form
            // ChampionCollectData expects.
            var index = Store.Global.Config.Game.GetChampionIndex(ch.ID);
            var athlete = Store.Global.Get<Athlete>(ch.Athlete.ID);
            // Removing this athlete by reference keeps its own condition effects out of the
            // teammate sum.
            var others = blue_athletes.Where(b => b != athlete).ToList();
            Blue.Add(new ChampionCollectData(index, athlete, TeamType.Blue, others));
        }
        foreach (var ch in game.FindChampions(c => c.Team == TeamType.Red))
        {
            var index = Store.Global.Config.Game.GetChampionIndex(ch.ID);
            var athlete = Store.Global.Get<Athlete>(ch.Athlete.ID);
            var others = red_athletes.Where(r => r != athlete).ToList();
            Red.Add(new ChampionCollectData(index, athlete, TeamType.Red, others));
        }
        BlueScore = game.BlueScore;
        RedScore = game.RedScore;
    }
}
