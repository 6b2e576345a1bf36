/*
 * Models a game athlete's growth, looks and daily simulation. ExpValue stores a raw experience
 * total and converts it to and from stat or champion levels through the global growth config.
 * AthleteStat holds attack, defence and a champion list kept sorted by descending experience.
 * Athlete owns one AthleteStat and moves it forward in ProcessDay, which snapshots history,
 * rerolls condition, applies training and then rolls streak events. Buffs from TodayData are added
 * only when the athlete's team has ID 0; every other team reads raw values and grows through
 * TrainingAI.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct ExpValue
{
    /// <summary>
    /// Stores raw experience as given; ByStatValue and ByChampValue instead take a level and
    /// convert it to the experience that level needs.
    /// </summary>
    public ExpValue(int exp)
    {
        Exp = exp;
    }

    public static ExpValue ByStatValue(int value)
    {
        return new ExpValue(NeedStatExp(value));
    }

    public static ExpValue ByChampValue(int value)
    {
        return new ExpValue(NeedChampExp(value));
    }

    private static int NeedStatExp(int value)
    {
        return Store.Global.Config.Growth.Stat.GetExp(value);
    }

    private static int NeedChampExp(int value)
    {
        return Store.Global.Config.Growth.Champ.GetExp(value);
    }

    /// <summary>
    /// Sets Exp to exactly the threshold of the new level, so any partial progress toward the next
    /// level is dropped rather than carried over.
    /// </summary>
    public void AddStat(int delta = 1)
    {
        Exp = NeedStatExp(Stat + delta);
    }

    public void AddChamp(int delta = 1)
    {
        Exp = NeedChampExp(Champ + delta);
    }

    public int Stat => Store.Global.Config.Growth.Stat.GetStat(Exp);
    public int Champ => Store.Global.Config.Growth.Champ.GetStat(Exp);

    /// <summary>
    /// Fraction of the way from the current stat level to the next. For example, if the current
    /// level needs 100 and the next needs 150, Exp 120 gives 20 / 50 = 0.4; the Max keeps the
    /// result at 0 when Exp is below the current threshold.
    /// </summary>
    public float StatExp
    {
        get
        {
            var value = Stat;
            var need = NeedStatExp(value);
            var needNext = NeedStatExp(value + 1);
            return (float) (Mathf.Max(Exp, need) - need) / (needNext - need);
        }
    }

    public float ChampExp
    {
        get
        {
            var value = Champ;
            var need = NeedChampExp(value);
            var needNext = NeedChampExp(value + 1);
            return (float) (Mathf.Max(Exp, need) - need) / (needNext - need);
        }
    }

    public int Exp { get; private set; }

    public void AddExp(int exp)
    {
        // Negative amounts may be passed, but the total never goes below zero.
        Exp = Mathf.Max(0, Exp + exp);
    }
}

[System.Serializable]
public struct ChampionExp
{
    public string   Name;
    public ExpValue Value;

    public ChampionExp(string name, ExpValue value)
    {
        Name  = name;
        Value = value;
    }

    /// <summary>
    /// Shows the champion level, not the raw experience.
    /// </summary>
    public override string ToString()
    {
        return Value.Champ.ToString();
    }
}


[System.Serializable]
public struct AthleteStat : System.ICloneable
{
    public ExpValue              Attack;
    public ExpValue              Defence;
    public List<ChampionExp>     Exp;
    public int                   NewChampExp;

    /// <summary>
    /// Treats a null champion list as contributing zero.
    /// </summary>
    public int Sum => Attack.Stat + Defence.Stat + (Exp == null? 0 : Exp.Aggregate(0, (l, r) => l + r.Value.Champ));
    public float Average => ((float) Attack.Stat + Defence.Stat + Exp.Aggregate(0, (l, r) => l + r.Value.Champ)) / 6;

    /// <summary>
    /// Sorts the list before searching and returns the champion level, or 0 when the name is not
    /// present.
    /// </summary>
    public int GetExp(string name)
    {
        SortExp();
        var index = Exp.FindIndex(e => e.Name == name);
        if (index == -1)
            return 0;
        var value = Exp[index];

        return value.Value.Champ;
    }

    public ChampionExp GetRawExp(string name)
    {
        // Returns a default ChampionExp, with a null Name, when no entry matches.
        return Exp.Find(x => x.Name == name);
    }

    public void RemoveChampionExp(string champ)
    { 
        Exp.RemoveAll(c => c.Name == champ);
    }

    /// <summary>
    /// A new entry starts at the given raw experience, not at a level; an existing entry has the
    /// amount added to it.
    /// </summary>
    public void AddChampionExp(string champ, int exp)
    {
        var ret = Exp.FindIndex(e => e.Name == champ);
        if (ret != -1)
        {
            AddChampionExp(ret, exp);
        }
        else
        {
            Exp.Add(new ChampionExp(champ, new ExpValue(exp)));
            SortExp();
        }
    }

    /// <summary>
    /// ChampionExp and ExpValue are structs, so the element is copied out, changed and written
    /// back; without the write-back the list would keep the old value.
    /// </summary>
    private void AddChampionExp(int eidx, int exp)
    {
        var value = Exp[eidx];
        value.Value.AddExp(exp);
        Exp[eidx] = value;
        
        SortExp();
    }

    public void AddChampionValue(int eidx, int delta)
    {
        var value = Exp[eidx];
        value.Value.AddChamp(delta);
        Exp[eidx] = value;
        
        SortExp();
    }

    /// <summary>
    /// Descending by raw experience, so index 0 holds the strongest champion. The index-based
    /// methods depend on this order.
    /// </summary>
    public void SortExp()
    {
        Exp.Sort((l, r) => r.Value.Exp.CompareTo(l.Value.Exp));
    }

    /// <summary>
    /// The new list copies the ChampionExp values, so a clone used as a history snapshot is not
    /// changed by later growth.
    /// </summary>
    public object Clone()
    {
        return new AthleteStat()
        {
            Attack = Attack,
            Defence = Defence,
            NewChampExp = NewChampExp,
            Exp = new List<ChampionExp>(Exp)
        };
    }
}

public static class AthleteBelongExt
{
    /// <summary>
    /// Maps each belong value to its localization key; any other value throws.
    /// </summary>
    public static string ToKey(this AthleteBelong belong)
    {
        switch (belong)
        {
            case AthleteBelong.FirstTeam: return "athlete.belong.first_team"; 
            case AthleteBelong.Academy: return "athlete.belong.academy";
            default: throw new System.InvalidOperationException();
        }
    }
}

[System.Serializable]
public class StatPoint
{
    public int   Season;
    public int   Day;
    public AthleteStat Stat;
}

[System.Serializable]
public struct AthleteLooks
{
    public int Hair;
    public int TopColor;
    public int PantsColor;
    public int BootsColor;
    public int HairColor;
    public int FaceTatoo;
    public int Necklace;
    public int Glasses;

    /// <summary>
    /// Index 0 stands for "none" in the optional slots. Hair is index 0 only 1% of the time, a
    /// tattoo or glasses appear 20% of the time and a necklace 50%. The integer Random.Range
    /// excludes its upper bound, so non-zero picks fall in 1 to Count - 1.
    /// </summary>
    public static AthleteLooks CreateRandom(HairConfig config)
    {
        var hairIdx = Random.Range(0f, 1f) < 0.01f ? 0 : Random.Range(1, config.Hairs.Count);
        var tatooIdx = Random.Range(0f, 1f) < 0.8f ? 0 : Random.Range(1, config.Tatoos.Count);
        var glasses = Random.Range(0f, 1f) < 0.8f ? 0 : Random.Range(1, config.Glasses.Count);
        var necklace = Random.Range(0f, 1f) < 0.5f ? 0 : Random.Range(1, config.Glasses.Count);

        return new AthleteLooks()
        {
            Hair = hairIdx,
            TopColor = Random.Range(0, config.Tops.Count),
            PantsColor = Random.Range(0, config.Pants.Count),
            BootsColor = Random.Range(0, config.Boots.Count),
            HairColor = Random.Range(0, config.HairColors.Count),
            FaceTatoo = tatooIdx,
            Glasses = glasses,
            Necklace = necklace,
        };
    }
}

[System.Serializable]
public class Athlete : Savable
{
    public string Name;

    [Reference]
    public TeamInfo Team;
    /// <summary>
    /// A struct field, so members such as Stat.Attack.AddExp change it in place; GetRawStat hands
    /// out a copy whose Exp list is still the same instance.
    /// </summary>
    AthleteStat Stat;

    public int Salary;
    public float SalaryCoef => Potential == 3? 1.6f : 1.2f;

    public int Fan;

    public int Condition;

    public AthleteLooks Look;
    public int Potential;

    public int   Age;
    public int   PlayingSeason;
    public int   Order;
    public int   Birthday = 1;
    public PlayerResult Result;
    public AthleteBelong Belong;
    public ChampionCategory Category = ChampionCategory.Total;
    public StatAdjust LimitAdjust;
    public string NewChamp;
    public int Entertainer;
    public int InterviewType;
    /// <summary>
    /// Integer arithmetic: Salary 1000 with Potential 3 gives floor(1600) = 1600; with ContractCost
    /// 10 that is 1600 * 90 / 100 = 1440.
    /// </summary>
    public int NextSalary => Mathf.FloorToInt(Salary * SalaryCoef) * (100 - Store.Global.Get<TodayData>().Facility.ContractCost) / 100;
    public int BestExp => GetRawExps().Max(e => GetExp(e.Name));
    /// <summary>
    /// AddCondition and ProcessCondition check this list for the positive and negative types to
    /// clamp Condition.
    /// </summary>
    public List<AthleteProperty> Properties = new List<AthleteProperty>();
    public List<StatPoint> StatHistory = new List<StatPoint>();

    /// <summary>
    /// Training points per key: "Attack", "Defence", "New", or a champion name. Keys are removed
    /// when they reach zero, so an absent key means no points.
    /// </summary>
    public Dictionary<string, int> Training = new Dictionary<string, int>();

    public ChampionCategory NewChampCategory = ChampionCategory.Total;

    public bool PlayStreaming = false;
    public int StreamingStreak = 0;
    public bool PlaySpecialTraining = false;
    public int SpecialTrainingStreak = 0;

    public Athlete(bool createName, AthleteStat stat)
    {
        if (createName)
            Name = Store.Global.Get<TodayData>().PublishName();
        
        Stat = stat;
        Stat.SortExp();
        // The integer Random.Range excludes its upper bound, so each adjustment falls between -3
        // and 3.
        LimitAdjust = new StatAdjust()
        {
            Attack = Random.Range(-3, +4),
            Defence = Random.Range(-3, +4),
            Exps = new int[] { Random.Range(-3, +4), Random.Range(-3, +4), Random.Range(-3, +4), Random.Range(-3, +4) },
        };

        var global = Store.Global.Get<TodayData>();
        if (global != null)
            Birthday = global.Time.Day;

        // Falls between 1 and 100; ProcessEvent and AddFans read this value.
        Entertainer = Random.Range(1, 101);
    }

    /// <summary>
    /// Runs after loading. It caps the champion list at four by dropping entries from the end,
    /// which after SortExp are the weakest. A stored 0 counts as unset, so those fields get fresh
    /// random values.
    /// </summary>
    public override void Init(Config config)
    {
        while (Stat.Exp.Count > 4)
            Stat.Exp.RemoveAt(Stat.Exp.Count - 1);

        if (Entertainer == 0)
            Entertainer = Random.Range(1, 101);
        
        if (InterviewType == 0)
            InterviewType = Random.Range(1, 4);
    }

    /// <summary>
    /// Records only for the team with ID 0. The snapshot is a clone, so later training does not
    /// change it.
    /// </summary>
    public void MarkStatHistory()
    {
        if (Team == null || Team.ID != 0)
            return;
        var time = Store.Global.Get<TodayData>().Time;
        StatHistory.Add(new StatPoint()
        {
            Season = time.Season,
            Day = time.Day,
            Stat = (AthleteStat) Stat.Clone()
        });
    }

    /// <summary>
    /// This and the following speed, vamp, attack and defence getters add today's buff only for the
    /// team with ID 0; everyone else gets 0 or the raw stat.
    /// </summary>
    public int AttackSpeed
    {
        get
        {
            var result = 0;
            if (Team != null && Team.ID == 0)
                result = Store.Global.Get<TodayData>().Buffs.GetAttackSpeedBuff();
            return result;
        }
    }
    
    public int SkillSpeed
    {
        get
        {
            var result = 0;
            if (Team != null && Team.ID == 0)
                result = Store.Global.Get<TodayData>().Buffs.GetSkillSpeedBuff();
            return result;
        }
    }
    
    public int Vamp
    {
        get
        {
            var result = 0;
            if (Team != null && Team.ID == 0)
                result = Store.Global.Get<TodayData>().Buffs.GetVampBuff();
            return result;
        }
    }

    public int Attack
    {
        get
        {
            var buff = 0;
            if (Team != null && Team.ID == 0)
                buff = Store.Global.Get<TodayData>().Buffs.GetAttackBuff();
            return Stat.Attack.Stat + buff;
        }
    }

    public int Defence
    {
        get
        {
            var buff = 0;
            if (Team != null && Team.ID == 0)
                buff = Store.Global.Get<TodayData>().Buffs.GetDefenceBuff();
            return Stat.Defence.Stat + buff;
        }
    }

    /// <summary>
    /// Uses the buffed values, unlike AthleteStat.Sum.
    /// </summary>
    public int StatSum => Attack + Defence + GetExps().Aggregate(0, (l, r) => l + GetExp(r.Name));

    public AthleteStat GetRawStat()
    {
        return Stat;
    }

    /// <summary>
    /// Adds the champion's own buff to the buff for its category; the category part is 0 when the
    /// config has no info for the name.
    /// </summary>
    public int GetBuff(string name)
    {
        var gd = Store.Global.Get<TodayData>();
        var buffs = gd.Buffs;
        var config = Store.Global.Config;

        var cByName = buffs.GetChampBuff(name);

        var info = config.GetEntityInfo<ChampionInfo>(name);
        var cByCategory = info == null ? 0 : buffs.GetChampBuff(info.Category);

        return cByName + cByCategory;
    }

    /// <summary>
    /// Champion level, plus buffs when the team has ID 0.
    /// </summary>
    public int GetExp(string name)
    {
        var exp = Stat.GetExp(name);
        if (Team == null || Team.ID != 0) return exp;
        return exp + GetBuff(name);
    }

    public int GetExp(int id)
    {
        var info = Store.Global.Config.Game.GetChampion(id);
        if (info == null) return 0;
        var name = info.Name;
        return GetExp(name);
    }

    /// <summary>
    /// For the team with ID 0, each buffed level is converted back to experience, so the re-sort
    /// orders champions by their buffed strength. Either branch returns a new list, so Stat.Exp is
    /// not changed.
    /// </summary>
    public List<ChampionExp> GetExps()
	{
        if (Team == null || Team.ID != 0) return GetRawExps();
        var buffs = Store.Global.Get<TodayData>().Buffs;
        var config = Store.Global.Config;
        var result = Stat.Exp.Select(e =>
        {
                var cByName = buffs.GetChampBuff(e.Name);
                var cByCategory = buffs.GetChampBuff(config.GetEntityInfo<ChampionInfo>(e.Name).Category);
                return new ChampionExp(e.Name, ExpValue.ByChampValue(e.Value.Champ + cByName + cByCategory));
        }).ToList();
        result.Sort((l, r) => r.Value.Exp.CompareTo(l.Value.Exp));
        return result;
	}
	
	public List<ChampionExp> GetRawExps()
	{
		return new List<ChampionExp>(Stat.Exp);
	}

	public bool HasProperty<T>() where T : AthleteProperty
    {
        return Properties.Find(p => p is T) != null;
    }

    /// <summary>
    /// Keeps Condition within -50 to 50. The positive property raises the floor to -10 and the
    /// negative one caps it at 9; for example, 40 - 15 = 25 without either property, and 9 with the
    /// negative one.
    /// </summary>
    public void AddCondition(int delta)
    {
        Condition = Mathf.Clamp(Condition + delta, -50, +50);
        if (HasProperty<AthletePositiveProperty>())
            Condition = Mathf.Clamp(Condition, -10, +50);
        if (HasProperty<AthleteNegativeProperty>())
            Condition = Mathf.Clamp(Condition, -50, +9);
    }

    /// <summary>
    /// A pick or ban the athlete asked for was not honoured; the effect is a mild condition drop.
    /// </summary>
    public void RejectRequest()
    {
        AddCondition(-15);
    }

    /// <summary>
    /// Growth for teams other than ID 0. While fewer than four champions are known, a 5% roll, or
    /// the team's current competition being level 2 or higher, adds an unowned champion from the
    /// current patch at 60 to 80% of the weakest level. For example, a weakest level of 10 gives
    /// min 6 and max 8, so the result is between 6 and 8. A null Participating makes the level
    /// comparison false.
    /// </summary>
    private void TrainingAI(Config config)
    {
        if (Stat.Exp.Count < 4)
        {
            if (Random.Range(0f, 1f) < 0.05f || Team.Participating?.Info.Level >= 2)
            {
                var patch = Store.Global.Get<TodayData>().Patch;
                var candidates = config.Game.GetChampionsByPatch(patch).Where(c => Stat.Exp.FindIndex(e => e.Name == c.Name) == -1).ToList();
                var selected = candidates.RandomSelect(new UnityRandom()).Name;
                var minChamp = Stat.Exp.Min(e => e.Value.Champ);
                var min = Mathf.Max(1, minChamp * 6 / 10);
                var max = Mathf.Max(1, minChamp * 8 / 10);
                var exp = Random.Range(min, max + 1);
                Stat.Exp.Add(new ChampionExp(selected, ExpValue.ByChampValue(exp)));
            }
        }
    }

    public void AddAttackExp(int exp)
    {
        Stat.Attack.AddExp(exp);
    }
    
    public void AddDefenceExp(int exp)
    {
        Stat.Defence.AddExp(exp);
    }

    public void AddChampionExp(string champ, int exp)
    {
        Stat.AddChampionExp(champ, exp);
    }

    /// <summary>
    /// Order matters: the training allocations are applied first, then the "New" key is renamed,
    /// and only then is base age and potential growth added to every stat, including a champion
    /// gained today.
    /// </summary>
    private void ProcessTraining()
    {
        var config = Store.Global.Config;
        if (Team == null) return;
        if (Team != null && Team.ID != 0)
        {
            TrainingAI(config);
            return;
        }

        string newChampId = null;
        var growth = config.Growth;
        foreach (var data in Training)
        {
            if (data.Key == nameof(AthleteStat.Attack))
            {
                AddAttackExp(growth.GetTrainingExp(Age, Potential, data.Value));
            }
            else if (data.Key == nameof(AthleteStat.Defence))
            {
                AddDefenceExp(growth.GetTrainingExp(Age, Potential, data.Value));
            }
            else if (data.Key == "New")
            {
                // "New" points add up over days; at 4 or more, a champion not yet owned from the
                // current patch is added at level 1. The pick is limited to NewChampCategory
                // unless that is Total or no champion matches.
                Stat.NewChampExp += data.Value;
                if (Stat.NewChampExp >= 4)
                {
                    var patch = Store.Global.Get<TodayData>().Patch;
                    var hasChamps = config.Game.GetChampionsByPatch(patch)
                        .Where(c => Stat.Exp.FindIndex(e => e.Name == c.Name) == -1).ToList();
                    if (NewChampCategory != ChampionCategory.Total)
                    {
                        var withCategory = hasChamps.Where(c => c.Category == NewChampCategory).ToList();
                        if (withCategory.Count > 0)
                            hasChamps = withCategory;
                    }
                    newChampId = hasChamps.RandomSelect(new UnityRandom()).Name;
                    Stat.Exp.Add(new ChampionExp(newChampId, ExpValue.ByChampValue(1)));
                    Stat.NewChampExp = 0;
                    if (Team != null && Team.ID == 0)
                    {
                        NewChamp = newChampId;
                        Store.Global.Get<TodayData>().AddNews("get_new_champ", new Dictionary<string, string>(),
                            new Dictionary<string, string>() { { "name", Name } });
                    }
                }
            }
            else
            {
                AddChampionExp(data.Key, growth.GetTrainingExp(Age, Potential, data.Value));
            }
        }

        // Moves the "New" allocation onto the champion just gained. This is done after the loop
        // because changing the dictionary while foreach runs over it throws.
        if (newChampId != null)
        {
            var v = Training["New"];
            Training.Remove("New");
            Training.Add(newChampId, v);
        }
        Stat.Attack.AddExp(growth.GetBaseExp(Age, Potential));
        Stat.Defence.AddExp(growth.GetBaseExp(Age, Potential));
        // The names are copied first because AddChampionExp re-sorts Stat.Exp, which would disturb
        // an enumeration of the live list.
        foreach (var k in Stat.Exp.Select(e => e.Name).ToList())
            Stat.AddChampionExp(k, growth.GetBaseExp(Age, Potential));

        return;
    }

    /// <summary>
    /// Birthday is at least 1. History is marked before condition and training, so each snapshot
    /// shows the stats as they stood at the start of the day.
    /// </summary>
    public void ProcessDay()
    {
        var birthday = Mathf.Max(1, Birthday);
        if (Store.Global.Get<TodayData>().Time.Day == birthday)
            ++Age;
        MarkStatHistory();
        ProcessCondition();
        ProcessTraining();
        ProcessEvent();
    }

    /// <summary>
    /// Replaces one champion with another at the given level. It also clears the new-champion
    /// marker and moves the training points to the new name.
    /// </summary>
    public void ChangeChampionExp(string pre, string after, int value)
    {
        if (NewChamp == pre)
            NewChamp = null;
        Stat.RemoveChampionExp(pre);
        Stat.AddChampionExp(after, ExpValue.ByChampValue(value).Exp);
        if (Training.ContainsKey(pre))
        {
            var v = Training[pre];
            Training.Remove(pre);
            Training.Add(after, v);
        }
    }

    /// <summary>
    /// Streak flags are set during the day and consumed here: each streak grows while its flag is
    /// set and resets otherwise, and both flags are then cleared for the next day.
    /// </summary>
    private void ProcessEvent()
    {
        if (Team == null || Team.ID != 0)
            return;

        if (PlaySpecialTraining)
            ++SpecialTrainingStreak;
        else
            SpecialTrainingStreak = 0;

        if (PlayStreaming)
            ++StreamingStreak;
        else
            StreamingStreak = 0;

        PlaySpecialTraining = false;
        PlayStreaming = false;

        var todayData = Store.Global.Get<TodayData>();
        if (Entertainer <= 20)
        {
            // The chance of a bad streaming event is 1 - 0.5^streak: 0 with no streak, 0.5 after
            // one day and 0.75 after two. It is rolled only for athletes whose Entertainer is 20
            // or less.
            var ratio = 1f - Mathf.Pow(0.5f, StreamingStreak);
            if (Random.Range(0f, 1f) <= ratio)
            {
                AddCondition(-100);
                AddAttackExp(-100);
                AddDefenceExp(-100);
                todayData.AddNews("event.streaming_bad", new Dictionary<string, string>() { { "athlete", Name } },
                    new Dictionary<string, string>() { { "athlete", Name } });
            }
        }

        if (SpecialTrainingStreak >= 5 && Random.Range(0f, 1f) <= 0.2f)
        {
            AddCondition(-100);
            todayData.AddNews("event.special_bad", new Dictionary<string, string>() { { "athlete", Name } },
                    new Dictionary<string, string>() { { "athlete", Name } });
        }
    }

    /// <summary>
    /// Moves Condition between five bands (30 and up, 10 to 29, -10 to 9, -30 to -11, and below
    /// -30) by a random roll on the current band. For example, a value of 35 with a roll of 0.5
    /// drops to between 10 and 29. The integer ranges exclude their upper bound, and the property
    /// clamps are applied afterwards as in AddCondition.
    /// </summary>
    private void ProcessCondition()
    {
        var rand = Random.Range(0f, 1f);
        if (Condition >= 30)
        {
            if (rand >= 0.2f)
                Condition = Random.Range(10, 30);
            else
                Condition = Random.Range(30, 51);
        }
        else if (Condition >= 10)
        {
            if (rand >= 0.9f)
                Condition = Random.Range(30, 51);
            else if (rand >= 0.7f)
                Condition = Random.Range(10, 30);
            else
                Condition = Random.Range(-10, 10);
        }
        else if (Condition >= -10)
        {
            if (rand >= 0.7f)
                Condition = Random.Range(10, 30);
            else if (rand >= 0.4f)
                Condition = Random.Range(-30, -10);
            else
                Condition = Random.Range(-10, 10);
        }
        else if (Condition >= -30)
        {
            if (rand >= 0.9f)
                Condition = Random.Range(-50, -30);
            else if (rand >= 0.7f)
                Condition = Random.Range(-30, -10);
            else
                Condition = Random.Range(-10, 10);
        }
        else
        {
            if (rand >= 0.1f)
                Condition = Random.Range(-30, -10);
            else
                Condition = Random.Range(-50, -30);
        }
        if (HasProperty<AthletePositiveProperty>())
            Condition = Mathf.Clamp(Condition, -10, +50);
        if (HasProperty<AthleteNegativeProperty>())
            Condition = Mathf.Clamp(Condition, -50, +9);
    }

    public void ProcessSeason()
    {
        ++PlayingSeason;
    }

    public int TrainingPoint(string data)
    {
        if (Training.ContainsKey(data))
            return Training[data];
        else
            return 0;
    }

    /// <summary>
    /// The facility training limit minus every allocated point. PlusPoint stops at exactly zero.
    /// </summary>
    public int RemainPoint
    {
        get
        {
            var remain = Store.Global.Get<TodayData>().Facility.TrainingLimit;
            foreach (var kv in Training)
                remain -= kv.Value;
            return remain;
        }
    }

    public void ResetPoint()
    {
        Training.Clear();
    }

    public void PlusPoint(string data)
    {
        if (RemainPoint == 0)
            return;

        if (!Training.ContainsKey(data))
            Training.Add(data, 0);

        ++Training[data];
    }

    public void MinusPoint(string data)
    {
        if (!Training.ContainsKey(data))
            return;

        --Training[data];

        if (Training[data] == 0)
            Training.Remove(data);
    }

    /// <summary>
    /// Growth since the first history snapshot, so StatHistory must have at least one entry. Any
    /// type other than Attack or Defence is treated as a champion name.
    /// </summary>
    public int GetTraining(string type)
    {
        if (type == nameof(AthleteStat.Attack))
            return Stat.Attack.Stat - StatHistory[0].Stat.Attack.Stat;
        else if (type == nameof(AthleteStat.Defence))
            return Stat.Defence.Stat - StatHistory[0].Stat.Defence.Stat;
        else
            return Stat.GetExp(type) - StatHistory[0].Stat.GetExp(type);
    }

    public void AddAttack(int delta = 1)
    {
        Stat.Attack.AddStat(delta);
    }

    public void AddDefence(int delta = 1)
    {
        Stat.Defence.AddStat(delta);
    }

    /// <summary>
    /// Finds the champion's position in sorted order and raises its level by delta through the
    /// index overload.
    /// </summary>
    public void AddExp(string champ, int delta = 1)
    {
        Stat.SortExp();
        var order = Stat.Exp.FindIndex(c => c.Name == champ);
        if (order == -1)
            return;
        AddExp(order, delta);
    }

    public void AddExp(int order, int delta = 1)
    {
        if (Stat.Exp.Count <= order)
            return;
        Stat.SortExp();
        Stat.AddChampionValue(order, delta);
    }

    public void AddFans(bool isWin)
    {
        var ci = Store.Global.Config.GetCompetitionConfigByLevel(Team.Participating.Info.Level);
        // Scales with the square root of Entertainer and a ±10% roll. For example, a win gain of
        // 10 with Entertainer 25 gives about 10 * 5 = 50 fans.
        var fan = (isWin? ci.FanIncSetWin : ci.FanIncSetLose) * Mathf.Sqrt(Entertainer) * Random.Range(0.9f, 1.1f);
        Fan += Mathf.RoundToInt(fan);
    }

    public void ResetStat(AthleteStat stat)
    {
        Stat = stat;
    }
}
