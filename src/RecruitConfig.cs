/*
 * Template for one kind of recruit. It prices and times the recruitment with facility upgrades
 * applied, and rolls a new Athlete from its ranges, champion pool, hair options and property
 * table.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "RecruitConfig", menuName = "DataConfig/RecruitConfig")]
public class RecruitConfig : ScriptableObject
{
    public int Type;
    public string Name;

    public int Potential;
    public RangeInfo AgeRange;
    public RangeInfo AttackRange;
    public RangeInfo DefenceRange;
    public RangeInfo ChampionRange;
    public RangeInfo ExpCountRange;
    public RangeInfo SalaryRange;
    public GameConfig Config;
    public HairConfig Hair;

    public PropertyConfig Properties;

    public int Cost;
    public int Term;

    public int UpgradedCost
    {
        get
        {
            int discount = Store.Global.Get<TodayData>().Facility.RecruitCost;
            // Multiplying before dividing keeps precision. A Cost of 500 with a discount of 20
            // gives 400, and integer division rounds down.
            return Cost * (100 - discount) / 100;
        }
    }

    public int UpgradedTerm
    {
        get
        {
            int improve = Store.Global.Get<TodayData>().Facility.RecruitSpeed;
            // The term never drops below 1, so Term 3 with RecruitSpeed 5 gives 1.
            return Mathf.Max(Term - improve, 1);
        }
    }

    public Athlete CreateAthlete(int patch)
    {
        List<ChampionInfo> candidate = Config.GetChampionsByPatch(patch);
        List<ChampionInfo> expChangeChamp = new List<ChampionInfo>();
        int expCount = ExpCountRange.RandomInt();

        // Each pick is removed from the candidate list, so no champion is chosen twice.
        for (int i = 0; i < expCount; i++)
        {
            ChampionInfo picked = candidate.RandomSelect(new UnityRandom());
            candidate.Remove(picked);  
            expChangeChamp.Add(picked);
        }

        int discount = Store.Global.Get<TodayData>().Facility.RecruitCost;

        var stat = new AthleteStat()
        {
            Attack = ExpValue.ByStatValue(AttackRange.RandomInt()),
            Defence = ExpValue.ByStatValue(DefenceRange.RandomInt()),
            Exp = expChangeChamp.Select(
                        e => new ChampionExp(e.Name, ExpValue.ByChampValue(ChampionRange.RandomInt()))
                    ).ToList()
        };

        return new Athlete(true, stat)
        {
            Team = null,
            Potential = Potential,
            Age = AgeRange.RandomInt(),
            Salary = SalaryRange.RandomInt() * (100 - discount) / 100,
            Look = AthleteLooks.CreateRandom(Hair),
            Result = new PlayerResult(),
            Properties = Properties.CreateProperties(),
        };
    }
}
