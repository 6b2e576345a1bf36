/*
 * Generates teams from this config. CreateAthlete rolls one athlete from the config's ranges,
 * shifted by the difficulty setting, and registers it in the global store. CreateTeam calls it
 * four times and then registers the team, so athletes are stored before the team that holds them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TeamConfig", menuName = "Config/TeamConfig")]
public class TeamConfig : ScriptableObject
{
    public String Name;
    public int Symbol;
    public RangeInfo AttackRange;
    public RangeInfo DefenceRange;
    public RangeInfo ChampionRange;
    public GameConfig Config;
    public DifficultySetting Difficulty;
    public HairConfig Hair;
    public PropertyConfig Properties;
    public int TeamStatLevel;

    public Athlete CreateAthlete()
    {   
        GamePlusData data = Store.Global.Get<GamePlusData>();
        GameDifficulty difficulty = (data == null) ? GameDifficulty.Normal : data.Difficulty;
        
        List<ChampionInfo> champs = Config.GetChampionsByPatch(Store.Global.Get<TodayData>().Patch);

        ChampionInfo m = champs.RandomSelect(new UnityRandom());
        // Removing the first pick makes the second champion a different entry.
        champs.Remove(m);

        ChampionInfo s = champs.RandomSelect(new UnityRandom());

        // Difficulty adds the same offset to both stat draws and to both champion draws, based on
        // TeamStatLevel.
        int StatLimit = Difficulty.GetStat(difficulty, TeamStatLevel);
        int ExpLimit = Difficulty.GetExp(difficulty, TeamStatLevel);
        
        var stat = new AthleteStat()
        {
            Attack = ExpValue.ByStatValue(AttackRange.RandomInt() + StatLimit),
            Defence = ExpValue.ByStatValue(DefenceRange.RandomInt() + StatLimit),
            Exp = new List<ChampionExp>()
            {
                new ChampionExp(m.Name, ExpValue.ByChampValue(ChampionRange.RandomInt() + ExpLimit)),
                new ChampionExp(s.Name, ExpValue.ByChampValue(ChampionRange.RandomInt() + ExpLimit))
            }
        };

        // Potential, Salary and Age are fixed for these athletes. Properties come from a table
        // that the difficulty setting picks from Properties.
        Athlete athlete = new Athlete(true, stat)
        {
            Team = null,
            Potential = 0,
            Salary = 100,
            Age = 17,
            Look = AthleteLooks.CreateRandom(Hair),
            Result = new PlayerResult(),
            Properties = Difficulty.GetProperty(difficulty, Properties).CreateProperties()   
        };

        Store.Global.AddFirst<Athlete>(athlete);

        return athlete;
    }

    public TeamInfo CreateTeam()
    {
        TeamInfo team = new TeamInfo()
        {
            NameKey = Name,
            Symbol = Symbol,            
        };

        for (int i = 0; i < 4; i++)
        {
            team.AddAthlete(CreateAthlete());
        }

        Store.Global.Add<TeamInfo>(team);

        return team;
    }
}
