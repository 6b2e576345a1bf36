using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Store.Global")]
public class HubJobTests
{
    static GameRunner NewRunner(bool runSchedule)
    {
        var go = new GameObject("GameRunner");
        go.SetActive(false);
        var runner = go.AddComponent<GameRunner>();
        runner.Config = World.Load();
        runner.IsRunSchedule = runSchedule;
        go.SetActive(true);
        return runner;
    }

    /// <summary> The fixtures up to today as InGameManager.AutoWinPlay plays them: the player wins its own. </summary>
    static void PlayDay(TodayData today)
    {
        var player = Store.Global.Get<TeamInfo>();
        today.Time.Run = 1;
        foreach (var s in Store.Global.Query<MatchSchedule>(s => !s.IsPlaying && s.Date.Season == today.Time.Season && s.Date.Day <= today.Time.Day))
            GameRunner.RunAutoSchedule(s, false, s.Competition != player.Participating ? GamePlayType.Random
                : s.BlueTeam.ID == 0 ? GamePlayType.Win : s.RedTeam.ID == 0 ? GamePlayType.Lose : GamePlayType.Stat);
    }

    static T Open<T>(News news, System.Action<T> setUp = null) where T : Ver2.NewsContents
    {
        var view = World.Screen<T>();
        setUp?.Invoke(view);
        view.Init(news);
        return view;
    }

    static Ver2.PracticeNewsContents OpenPractice(PracticeNews news) => Open<Ver2.PracticeNewsContents>(news, v =>
    {
        v.TeamSlot = World.Prefab<Ver2.PracticeNewsSlot>();
        v.Confirm.AddComponent<Button>();
    });

    static Ver2.SponserNewsContents OpenSponser(SponserNews news) => Open<Ver2.SponserNewsContents>(news, v =>
    {
        v.SponserSlot = World.Prefab<Ver2.SponserNewsSlot>();
        v.Confirm.AddComponent<Button>();
    });

    /// <summary> An athlete slot prefab whose brief leaves out the optional champion and trait rows. </summary>
    static GameObject BriefSlot<T>() where T : Component
    {
        var slot = World.Prefab<T>(typeof(Ver2.AthleteBrief));
        var brief = slot.GetComponent<Ver2.AthleteBrief>();
        brief.Exp = brief.Prop = null;
        brief.Look.GetComponent<Image>().sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        return slot;
    }

    static Ver2.RosterContents OpenRoster(RosterNews news) => Open<Ver2.RosterContents>(news, v =>
    {
        v.AthleteSlotPrefab = BriefSlot<Ver2.RosterAthleteSlot>();
        v.Container.Width = 3;
    });

    static Ver2.ContractNewsContents OpenContract(ContractNews news) => Open<Ver2.ContractNewsContents>(news, v =>
        v.AthleteSlotPrefab = BriefSlot<Ver2.ContractSlot>());

    static Ver2.InterviewContents OpenInterview(InterviewNews news) => Open<Ver2.InterviewContents>(news, v =>
    {
        v.AskPrefab = World.Prefab<InterviewAsk>();
        v.AnswerPrefab = World.Prefab<InterviewAnswer>();
        v.ResultPrefab = World.Prefab<InterviewResult>();
        var result = v.ResultPrefab.GetComponent<InterviewResult>();
        result.ResponseSlot = World.Prefab<Ver2.InterviewResponseSlot>();
        result.NoResponseSlot = World.Prefab<I18nLabel>();
    });

    /// <summary> Answers every news that waits for the player through its screen, with the first choices. </summary>
    static void ConfirmAll(TodayData today)
    {
        foreach (var news in today.NewsAll.Where(n => n.NeedConfirm).ToList())
            switch (news)
            {
                case PracticeNews practice:
                    var p = OpenPractice(practice);
                    p.Toggle(practice.Teams[0]);
                    p.ConfirmNews();
                    break;
                case SponserNews sponser:
                    var s = OpenSponser(sponser);
                    s.Toggle(sponser.Sponsers[0]);
                    s.ConfirmNews();
                    break;
                case RosterNews roster:
                    OpenRoster(roster).ConfirmNews();
                    break;
                case ContractNews contract:
                    var c = OpenContract(contract);
                    c.AllOk();
                    c.ConfirmNews();
                    break;
                case InterviewNews interview:
                    OpenInterview(interview).Answer(0);
                    break;
            }
        Assert.DoesNotContain(today.NewsAll, n => n.NeedConfirm);
    }

    [Fact]
    public void NewGameMakesTheTeamItsLeagueAndTheFirstSeason()
    {
        var config = World.Load();
        var today = World.NewGame();

        var team = Store.Global.Get<TeamInfo>();
        Assert.Equal(("Testers", 0), (team.NameKey, team.ID));
        Assert.Equal(config.StartMember.Count, team.Athletes.Count);
        var league = Assert.IsType<League>(team.Participating);
        Assert.Equal(1, league.Info.Level);
        Assert.Equal(4, Store.Global.GetAll<LeagueInfo>().Count);
        Assert.NotEmpty(today.Worlds);
        Assert.Equal((2021, 1, 2), (today.Time.Season, today.Time.Day, today.PlayerCount));
        // A practice match on day 2, then the double round robin from day 7.
        Assert.Equal((2, 2), (today.Days[2] & 7, today.Days[7] & 7));
        var schedules = Store.Global.GetAll<MatchSchedule>();
        Assert.Equal(league.Teams.Count * (league.Teams.Count - 1) + 1, schedules.Count);
        Assert.Null(schedules.Single(s => s.Date.Day == 2).BlueTeam);
        Assert.Contains(today.NewsAll, n => n.TitleKey == "news.tutorial_training.title");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, PlayerPrefs.GetString("RecentPlaying"))));
    }

    [Fact]
    public void NewGamePlusTakesItsOptionsAndSkipsTheTutorial()
    {
        var plus = new GamePlusData { PlayerCount = 4, Term = PatchTerm.Often, Champion = ChampionPatchType.RandomEvenly, Difficulty = GameDifficulty.Hard };
        var today = World.NewGame(plus);

        Assert.Same(plus, Store.Global.Get<GamePlusData>());
        Assert.Equal(4, today.PlayerCount);
        Assert.True(today.IsPlayTutorial);
        Assert.NotEqual(2, today.Days[2] & 7);
        Assert.DoesNotContain(Store.Global.GetAll<MatchSchedule>(), s => s.Competition == null);
        Assert.DoesNotContain(today.NewsAll, n => n.TitleKey.StartsWith("news.tutorial"));
        // Often adds a mid-season patch to each half of the league.
        Assert.Equal(2, today.Days.Count(d => (d & (1 << 10)) != 0));
    }

    [Fact]
    public void ComputerFixturesOfTheDayArePlayedInTheBackground()
    {
        var today = World.NewGame();
        ConfirmAll(today);
        while (today.Time.Day < 7)
            today.ToNext();
        var player = Store.Global.Get<TeamInfo>();
        var fixtures = Store.Global.Query<MatchSchedule>(s => s.Date.Day == 7 && s.BlueTeam != player && s.RedTeam != player);
        Assert.NotEmpty(fixtures);

        // As InGameManager.RunNextDayRoutine does, the day's run starts and the bar follows the fixtures' progress.
        var runner = NewRunner(true);
        var clock = Stopwatch.StartNew();
        try
        {
            today.Time.Run = 1;
            while (fixtures.Sum(s => s.Progress) / fixtures.Count < 1 && clock.Elapsed.TotalMinutes < 3)
                Engine.Frame();
            Engine.Run(0.2f);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(runner.gameObject);
        }

        Assert.All(fixtures, s => Assert.True(s.IsPlaying));
        var league = (League)player.Participating;
        Assert.Equal(fixtures.Count, league.MatchResults.Sum(r => r.Win));
        Assert.Equal(fixtures.Sum(s => s.BlueScore + s.RedScore), Store.Global.Query<GameStat>(g => fixtures.Contains(g.Schedule)).Count);
        today.ToNext();
        Assert.Equal((8, 0), (today.Time.Day, today.Time.Run));
    }

    [Fact]
    public void SeasonWonEndsWithPrizeContractsAndPromotion()
    {
        var config = World.Load();
        var today = World.NewGame();
        var player = Store.Global.Get<TeamInfo>();
        var league = (League)player.Participating;
        var runner = NewRunner(false);
        try
        {
            while (today.Time.Season == 2021 && today.Time.Day < 48)
            {
                ConfirmAll(today);
                PlayDay(today);
                int before = today.Gold;
                today.ToNext();
                // Skipped days are passed over; the prize comes the day after the award.
                Assert.True((today.TodayType & 7) != 1);
                if ((today.YesterdayType & 7) == 3 && today.LastResult.Competition == league)
                    Assert.True(today.Gold >= before + config.Amateur.WinGold);
            }
            Assert.Equal(3, today.PlayerCount);
            Assert.Single(today.NewsAll.OfType<ContractNews>());
            var salaries = player.Athletes.Sum(a => a.NextSalary);
            var gold = today.Gold;
            ConfirmAll(today);
            Assert.Equal(gold - salaries, today.Gold);

            today.ToNext();
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(runner.gameObject);
        }

        Assert.Equal((2022, 1), (today.Time.Season, today.Time.Day));
        Assert.Equal(2, player.Participating.Info.Level);
        Assert.Equal((league.Teams.Count - 1) * 2, today.PreSeasonStat.Win);
        Assert.Contains(today.NewsAll, n => n.TitleKey == "news.win_prize.title");
    }
}
