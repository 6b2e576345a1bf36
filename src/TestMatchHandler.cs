/*
 * Sets up a match directly from inspector lists. It hides every slot and creates a Game with a
 * random seed. It then shows one slot per configured player on each side, filled with a default
 * athlete bound to the listed champion. Finally it starts the view and enters the InMatch phase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestMatchHandler : MatchHandler
{
    public List<AthleteStat> BluePlayer;
    public List<AthleteStat> RedPlayer;
    public List<string> BlueChamp;
    public List<string> RedChamp;
    public Strategy BlueStrategy;
    public Strategy RedStrategy;

    protected override void Init()
    {
        foreach (MatchAthleteSlot blue in this.BlueAthletes)
        {
            blue.gameObject.SetActive(false);
        }
        foreach (MatchAthleteSlot red in this.RedAthletes)
        {
            red.gameObject.SetActive(false);
        }

        Game = new Game(BluePlayer.Count, 1, Config.Game, this.BlueTeam, this.RedTeam, new RandomWrapper(UnityEngine.Random.Range(0, 100000000)), true, BlueStrategy, RedStrategy);

        // Only BluePlayer.Count and RedPlayer.Count matter here, and every athlete gets Attack and
        // Defence from ExpValue.ByStatValue(10); BlueChamp and BlueAthletes need at least that
        // many entries.
        for (int i = 0; i < BluePlayer.Count; i++)
        {
            var stat = new AthleteStat { Attack = ExpValue.ByStatValue(10), Defence = ExpValue.ByStatValue(10), Exp = new List<ChampionExp>() };
            var properties = new List<AthleteProperty>();
            // Names such as "`2" are resolved by I18nTable.Get to entry 2 of the stored name list;
            // red IDs start at 5, so red player 0 shows name entry 5.
            var athlete = new Athlete(false, stat) { ID = i, Name = "`" + i, Team = null, Look = new AthleteLooks { }, Result = new PlayerResult(), Properties = properties };
            var athleteSlot = this.BlueAthletes[i];

            this.BlueAthletes[i].gameObject.SetActive(true);
            athleteSlot.Init(athlete);

            var championId = Game.AddChampion(this.BlueChamp[i], TeamType.Blue, athlete);
            athleteSlot.InitInfo(this.View, championId, this.BlueChamp[i], anim: false);
        }
        for (int i = 0; i < RedPlayer.Count; i++)
        {
            var stat = new AthleteStat { Attack = ExpValue.ByStatValue(10), Defence = ExpValue.ByStatValue(10), Exp = new List<ChampionExp>() };
            var athlete = new Athlete(false, stat) { ID = 5 + i, Name = "`" + (5 + i), Team = null, Look = new AthleteLooks { }, Result = new PlayerResult(), Properties = new List<AthleteProperty> { } };
            var athleteSlot = this.RedAthletes[i];

            this.RedAthletes[i].gameObject.SetActive(true);
            athleteSlot.Init(athlete);

            var championId = Game.AddChampion(this.RedChamp[i], TeamType.Red, athlete);
            athleteSlot.InitInfo(this.View, championId, this.RedChamp[i], anim: false);
        }

        // Runs BluePlayer.Count times for both sides, so RedAthletes must hold at least that many
        // slots.
        for (int i = 0; i < BluePlayer.Count; i++)
        {
            BlueAthletes[i].InitMatch();
            RedAthletes[i].InitMatch();
        }

        KillLogList.Init(View);
        View.Init(Game);
        View.Subscribe<KillEvent>(OnKill);
        View.Run();
        View.IsPlay = true;
        Phase = MatchPhase.InMatch;
    }

    /// <summary>
    /// Ending a test match does nothing.
    /// </summary>
    public override void EndMatch()
    {
    }
}
