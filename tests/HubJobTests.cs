/*
 * Runs the game from World.NewGame through its first season the way the hub screens and GameRunner
 * do. PlayDay plays fixtures directly through GameRunner.RunAutoSchedule, while NewRunner makes a
 * live runner whose background play advances with Engine frames. ConfirmAll answers pending news
 * by opening the matching Ver2 screen, filling the prefab fields it needs, and calling its confirm
 * path. The longer tests loop ConfirmAll, PlayDay and ToNext in that order until a date or day
 * flag is reached. Runners are destroyed in finally blocks so none carries over to the next test.
 */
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
        // The object stays inactive until Config and IsRunSchedule are set, so the runner's Awake
        // and OnEnable run with both in place.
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
        // Run is set to 1, as at the start of a day's run; ToNext later returns it to 0.
        today.Time.Run = 1;
        // Only unplayed fixtures of this season up to today are taken, so any left from earlier
        // days are caught up as well.
        foreach (var s in Store.Global.Query<MatchSchedule>(s => !s.IsPlaying && s.Date.Season == today.Time.Season && s.Date.Day <= today.Time.Day))
            GameRunner.RunAutoSchedule(s, false, s.Competition != player.Participating ? GamePlayType.Random
                : s.BlueTeam.ID == 0 ? GamePlayType.Win : s.RedTeam.ID == 0 ? GamePlayType.Lose : GamePlayType.Stat);
    }

    static T Open<T>(News news, System.Action<T> setUp = null) where T : Ver2.NewsContents
    {
        var view = World.Screen<T>();
        // setUp runs before Init, so the slot prefabs and components are in place when Init builds
        // the view.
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
        return slot;
    }

    static Ver2.RosterContents OpenRoster(RosterNews news) => Open<Ver2.RosterContents>(news, v =>
    {
        v.AthleteSlotPrefab = BriefSlot<Ver2.RosterAthleteSlot>();
        v.Container.Width = 3;
        v.WarnLabel.AddComponent<I18nLabel>();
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
        // The pending news are copied to a list first, since confirming changes NeedConfirm, which
        // the Where filter reads.
        foreach (var news in today.NewsAll.Where(n => n.NeedConfirm).ToList())
            switch (news)
            {
                case PracticeNews practice:
                    var p = OpenPractice(practice);
                    // The first offered team is picked; without a pick the view keeps the news
                    // pending, as the practice test shows.
                    p.Toggle(practice.Teams[0]);
                    p.ConfirmNews();
                    break;
                case SponserNews sponser:
                    var s = OpenSponser(sponser);
                    s.Toggle(sponser.Sponsers[0]);
                    s.ConfirmNews();
                    break;
                case RosterNews roster:
                    // The roster is confirmed with the first team the view starts from.
                    OpenRoster(roster).ConfirmNews();
                    break;
                case ContractNews contract:
                    var c = OpenContract(contract);
                    // Every contract is accepted, which costs the renewed salaries in gold.
                    c.AllOk();
                    c.ConfirmNews();
                    break;
                case InterviewNews interview:
                    OpenInterview(interview).Answer(0);
                    break;
            }
        // Any other news type that needs confirming is left pending and fails this check.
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
        // A double round robin gives n(n − 1) fixtures; the extra one is the day 2 practice match,
        // whose blue side stays empty until an opponent is picked.
        Assert.Equal(league.Teams.Count * (league.Teams.Count - 1) + 1, schedules.Count);
        Assert.Null(schedules.Single(s => s.Date.Day == 2).BlueTeam);
        Assert.Contains(today.NewsAll, n => n.TitleKey == "news.tutorial_training.title");
        // NewGame saves at once: the file named by the RecentPlaying preference must exist under
        // persistentDataPath.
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
        // With the tutorial skipped, day 2 is not a match day and every fixture belongs to a
        // competition.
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
        // Pending news are answered first, then the calendar moves up to day 7, the first league
        // day.
        while (today.Time.Day < 7)
            today.ToNext();
        var player = Store.Global.Get<TeamInfo>();
        // Only fixtures without the player are left to the background runner.
        var fixtures = Store.Global.Query<MatchSchedule>(s => s.Date.Day == 7 && s.BlueTeam != player && s.RedTeam != player);
        Assert.NotEmpty(fixtures);

        // As InGameManager.RunNextDayRoutine does, the day's run starts and the bar follows the fixtures' progress.
        var runner = NewRunner(true);
        var clock = Stopwatch.StartNew();
        try
        {
            today.Time.Run = 1;
            // Frames run until the fixtures' mean Progress reaches 1 or three minutes pass; 0.2
            // seconds more follow before the results are checked.
            while (fixtures.Sum(s => s.Progress) / fixtures.Count < 1 && clock.Elapsed.TotalMinutes < 3)
                Engine.Frame();
            Engine.Run(0.2f);
        }
        finally
        {
            // DestroyImmediate removes the runner at once, so it plays nothing in later tests.
            UnityEngine.Object.DestroyImmediate(runner.gameObject);
        }

        Assert.All(fixtures, s => Assert.True(s.IsPlaying));
        var league = (League)player.Participating;
        // The player's own day 7 match is unplayed, so the league's wins are one per background
        // fixture.
        Assert.Equal(fixtures.Count, league.MatchResults.Sum(r => r.Win));
        // One GameStat is expected per game played, and a fixture's game count is its two scores
        // added.
        Assert.Equal(fixtures.Sum(s => s.BlueScore + s.RedScore), Store.Global.Query<GameStat>(g => fixtures.Contains(g.Schedule)).Count);
        today.ToNext();
        // ToNext moves to day 8 and sets Run back to 0.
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
            // The loop stops at day 48 or at the season's end, whichever comes first.
            while (today.Time.Season == 2021 && today.Time.Day < 48)
            {
                ConfirmAll(today);
                PlayDay(today);
                int before = today.Gold;
                today.ToNext();
                // Skipped days are passed over; the prize comes the day after the award.
                Assert.True((today.TodayType & 7) != 1);
                // When yesterday's low three bits were 3 and the last result was in the player's
                // league, the amateur WinGold must have been paid.
                if ((today.YesterdayType & 7) == 3 && today.LastResult.Competition == league)
                    Assert.True(today.Gold >= before + config.Amateur.WinGold);
            }
            Assert.Equal(3, today.PlayerCount);
            Assert.Contains(today.NewsAll, n => n.TitleKey == "news.win_prize.title");
            Assert.Single(today.NewsAll.OfType<ContractNews>());
            // The salaries are summed before ConfirmAll accepts every renewal, which must take
            // exactly that much gold.
            var salaries = player.Athletes.Sum(a => a.NextSalary);
            var gold = today.Gold;
            ConfirmAll(today);
            Assert.Equal(gold - salaries, today.Gold);

            // One more ToNext crosses into the new season, where the promotion takes effect.
            today.ToNext();
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(runner.gameObject);
        }

        Assert.Equal((2022, 1), (today.Time.Season, today.Time.Day));
        Assert.Equal(2, player.Participating.Info.Level);
        // The player won every league match: with n teams a double round robin is 2(n − 1)
        // matches, for example 18 for ten teams.
        Assert.Equal((league.Teams.Count - 1) * 2, today.PreSeasonStat.Win);
    }

    [Fact]
    public void PracticeOpponentChosenFromTheNewsPlaysTheDay2Match()
    {
        var today = World.NewGame();
        // One ToNext brings the practice news.
        today.ToNext();
        var news = Assert.Single(today.NewsAll.OfType<PracticeNews>());
        var player = Store.Global.Get<TeamInfo>();
        Assert.Equal(3, news.Teams.Distinct().Count());
        Assert.DoesNotContain(player, news.Teams);

        var view = OpenPractice(news);
        // Toggling the same team twice clears the choice, so the first confirm is refused.
        view.Toggle(news.Teams[0]);
        view.Toggle(news.Teams[0]);
        view.ConfirmNews();
        Assert.True(news.NeedConfirm);
        view.Toggle(news.Teams[1]);
        view.ConfirmNews();

        Assert.Same(news.Teams[1], news.Selected);
        // The chosen team becomes blue in the day 2 practice match.
        Assert.Same(news.Teams[1], Store.Global.QuerySingle<MatchSchedule>(s => s.Date.Day == 2).BlueTeam);
        Assert.False(news.NeedConfirm);
    }

    [Fact]
    public void RosterNeedsMinimumToMaximumAthletesAndSplitsTheTeam()
    {
        var today = World.NewGame();
        // ToNext runs until bit 4 is set in today's type, the day the roster news is expected.
        while ((today.TodayType & (1 << 4)) == 0)
            today.ToNext();
        var news = Assert.Single(today.NewsAll.OfType<RosterNews>());
        var team = Store.Global.Get<TeamInfo>();
        var ids = team.Athletes.Select(a => a.ID).ToList();
        Assert.Equal((2, 3), (news.MinCount, news.MaxCount));

        var view = OpenRoster(news);
        // The first team as it comes, cut to the maximum.
        Assert.Equal(ids.Take(news.MaxCount), news.FirstTeam);
        // Trace: the first team starts as ids 0, 1 and 2. Toggling all four removes those three
        // and adds id 3, leaving one athlete, below the minimum of 2, so the confirm is refused.
        foreach (var id in ids)
            view.Toggle(id);
        view.ConfirmNews();
        Assert.True(news.NeedConfirm);
        // Adding ids 0 and 1 fills the team to three, so id 2 is not added; removing id 0
        // afterwards leaves ids 3 and 1.
        view.Toggle(ids[0]);
        view.Toggle(ids[1]);
        view.Toggle(ids[2]);
        Assert.Equal(new[] { ids[3], ids[0], ids[1] }, news.FirstTeam);
        view.Toggle(ids[0]);
        view.ConfirmNews();

        Assert.False(news.NeedConfirm);
        // First-team athletes move to the front, in an order the check does not fix, and the rest
        // become Academy.
        Assert.Equal(new[] { ids[1], ids[3] }, team.Athletes.Take(2).Select(a => a.ID).OrderBy(id => id));
        Assert.Equal(new[] { AthleteBelong.FirstTeam, AthleteBelong.FirstTeam, AthleteBelong.Academy, AthleteBelong.Academy }, team.Athletes.Select(a => a.Belong));
    }

    [Fact]
    public void ContractsNeedEveryDecisionAndTheGoldThenRenewAndRelease()
    {
        var today = World.NewGame();
        var events = World.Screen<UnityEngine.EventSystems.EventSystem>();
        var focus = World.Screen<Syvovan.UI.FocusStack>();
        var modal = World.Screen<Syvovan.UI.Modal>();
        modal.tag = "Modal";
        var team = Store.Global.Get<TeamInfo>();
        var athletes = team.Athletes.ToList();
        var news = new ContractNews(today.Time);
        today.AddNews(news);
        var view = OpenContract(news);

        view.AllOk();
        // Athlete 3 is released, so only the first three are renewed.
        view.Cancel(athletes[3].ID);
        var cost = athletes.Take(3).Sum(a => a.NextSalary);
        // One gold short of their salaries, the confirm is refused and the OK modal takes the top
        // of the focus stack.
        today.Gold = cost - 1;
        view.ConfirmNews();
        Assert.True(news.NeedConfirm);
        Assert.Same(modal.OkModal, Syvovan.UI.FocusStack.Top);
        today.Gold = cost;
        // Removing athlete 2 from Ok directly leaves it with no decision, which also blocks the
        // confirm.
        news.Ok.Remove(athletes[2].ID);
        view.ConfirmNews();
        Assert.True(news.NeedConfirm);
        UnityEngine.Object.DestroyImmediate(focus.gameObject);
        UnityEngine.Object.DestroyImmediate(events.gameObject);
        view.Ok(athletes[2].ID);
        // Salaries are read before confirming, because each renewed athlete's Salary must then
        // equal its earlier NextSalary.
        var salaries = athletes.Take(3).Select(a => a.NextSalary).ToList();
        view.ConfirmNews();

        Assert.False(news.NeedConfirm);
        // Gold equal to the cost leaves exactly 0 once the three salaries are paid.
        Assert.Equal(0, today.Gold);
        Assert.Equal(athletes.Take(3), team.Athletes);
        Assert.Equal(salaries, team.Athletes.Select(a => a.Salary));
    }

    [Fact]
    public void InterviewAnswerMovesTheConditionOfAthletesByTheirType()
    {
        var today = World.NewGame();
        var team = Store.Global.Get<TeamInfo>();
        today.AddInterview("win_streak", new List<int> { 1, 3, 2, 4 }, null);
        // Two identical interviews let one answer be checked against another.
        today.AddInterview("win_streak", new List<int> { 1, 3, 2, 4 }, null);
        var news = today.NewsAll.OfType<InterviewNews>().ToList();
        // Conditions start at 0, so the sign of each change shows the reaction.
        foreach (var a in team.Athletes)
            a.Condition = 0;

        // Type 4 gives no reaction at all.
        OpenInterview(news[0]).Answer(3);
        Assert.False(news[0].NeedConfirm);
        Assert.Empty(news[0].Positive.Concat(news[0].Negative));
        Assert.All(team.Athletes, a => Assert.Equal(0, a.Condition));

        OpenInterview(news[1]).Answer(0);
        foreach (var a in team.Athletes)
        {
            // Distance is between answer type 1 and the athlete's InterviewType. At 0 the
            // condition may not drop, above 1 it may not rise, and a distance of 1 is not checked.
            var distance = Math.Abs(1 - a.InterviewType);
            Assert.True(distance == 0 ? a.Condition >= 0 : distance > 1 ? a.Condition <= 0 : true);
        }
        // The Positive and Negative lists must match the athletes whose condition rose or fell.
        Assert.Equal(team.Athletes.Count(a => a.Condition > 0), news[1].Positive.Count);
        Assert.Equal(team.Athletes.Count(a => a.Condition < 0), news[1].Negative.Count);
    }

    [Fact]
    public void ChosenSponsorIsPaidOnTheDayItsConditionIsMet()
    {
        var today = World.NewGame();
        var runner = NewRunner(false);
        try
        {
            // News are answered day by day until bit 9 is set in today's type, the day the sponsor
            // news is expected.
            while ((today.TodayType & (1 << 9)) == 0)
            {
                ConfirmAll(today);
                today.ToNext();
            }
            var news = Assert.Single(today.NewsAll.OfType<SponserNews>());
            // Winning every match meets any condition but a number of kills or champion picks.
            var sponser = news.Sponsers.First(s => !(s.Condition is TFM.KillCondition || s.Condition is TFM.ChampCondition));
            var view = OpenSponser(news);
            view.Toggle(sponser);
            // Toggling a second sponsor leaves the first as the only selection, so just one
            // sponsor can be taken.
            view.Toggle(news.Sponsers.First(s => s != sponser));
            Assert.Equal(new[] { sponser }, view.Selected);
            view.ConfirmNews();
            Assert.Equal(new[] { sponser }, today.Sponsers);

            // Play goes on until the sponsor leaves Progress or the season ends, with gold and
            // materials saved before each ToNext.
            while (sponser.State == TFM.SponserState.Progress && today.Time.Season == 2021)
            {
                ConfirmAll(today);
                PlayDay(today);
                var (gold, materials) = (today.Gold, today.Materials.ToArray());
                today.ToNext();
                if (sponser.State == TFM.SponserState.Succeed)
                {
                    // On the day of success, gold must rise by exactly Income and each material by
                    // the sponsor's amount, so nothing else may change them that day.
                    Assert.Equal(gold + sponser.Income, today.Gold);
                    Assert.Equal(materials.Zip(sponser.Materials, (a, b) => a + b), today.Materials);
                }
            }
            Assert.Equal(TFM.SponserState.Succeed, sponser.State);
            Assert.Contains(today.News, n => n.TitleKey == "news.sponser_succeed.title");
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(runner.gameObject);
        }
    }
}
