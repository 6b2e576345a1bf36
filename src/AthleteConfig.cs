/*
 * Builds a new Athlete from this asset's stats, salary, age and property names, adds it to
 * Store.Global and returns it. The two champion names come from the asset unless the GamePlusData
 * champion patch setting calls for random picks from today's patch list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "AthleteConfig", menuName = "Config/AthleteConfig")]
public class AthleteConfig : ScriptableObject
{
    public int Attack;
    public int Defence;
    public string c1;
    public int c1exp;
    public string c2;
    public int c2exp;
    public int Salary;
    public int Age;
    public List<string> Properties;

    public Athlete CreateAthlete(HairConfig config)
    {
        // A missing GamePlusData counts as 0, and that value goes into the switch as a
        // ChampionPatchType.
        var patch = Store.Global.Get<GamePlusData>()?.Champion ?? 0;
        var today = Store.Global.Get<TodayData>();
        var c1 = this.c1;
        var c2 = this.c2;
        // Classic and Total keep the configured names. Any other value draws two different names,
        // so the patch list must hold at least two distinct names or the retry loop never ends.
        switch((ChampionPatchType)patch)
        {
            case ChampionPatchType.Classic:
                break;
            case ChampionPatchType.Total:
                break;
            default:
                var list = Store.Global.Config.Game.GetChampionsByPatch(today.Patch);
                c1 = list.RandomSelect(new UnityRandom()).Name;
                c2 = list.RandomSelect(new UnityRandom()).Name;
                while(c1 == c2)
                {
                    c2 = list.RandomSelect(new UnityRandom()).Name;
                }
                break;
        }
        // Experience amounts still come from c1exp and c2exp even when the names were replaced at
        // random.
        var stat = new AthleteStat()
        {
            Attack = ExpValue.ByStatValue(Attack),
            Defence = ExpValue.ByStatValue(Defence),
            Exp = new List<ChampionExp>() { new ChampionExp(c1, ExpValue.ByChampValue(this.c1exp)), new ChampionExp(c2, ExpValue.ByChampValue(this.c2exp)) },
        };
        var athlete = new Athlete(true, stat)
        {
            Team = null,
            Salary = Salary,
            Look = AthleteLooks.CreateRandom(config),
            Result = new PlayerResult(),
            Age = Age,
            Potential = 0,
            Properties = Properties.Select(n => AthleteProperty.Create(n)).ToList(),
        };
        Store.Global.Add(athlete);
        return athlete;
    }
}
