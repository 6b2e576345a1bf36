using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The hub's activities (training, scrim, weekly activities, recruit, members, equipment, upgrades),
/// each through the game code its screen's entry point runs, on a new game made from Assets/.
/// </summary>
[Collection("Store.Global")]
public class ActivityJobTests
{
    static TeamInfo Team => Store.Global.Get<TeamInfo>();

    static UpgradeConfig Upgrade(string name) => AssetLoader.Get<UpgradeConfig>(name);

    [Fact]
    public void TrainingDayGrowsWhatThePointsWentTo()
    {
        var today = World.NewGame();
        var athlete = Team.Athletes[0];
        // TrainingStateSlot.Right/Left: points stop at the facility limit, a row at 0 drops out.
        for (int i = 0; i < 5; i++)
            athlete.PlusPoint("Attack");
        athlete.PlusPoint("Defence");
        Assert.Equal((0, 3, 0), (athlete.RemainPoint, athlete.TrainingPoint("Attack"), athlete.TrainingPoint("Defence")));
        athlete.MinusPoint("Attack");
        athlete.PlusPoint("Defence");
        athlete.MinusPoint("Defence");
        Assert.Equal(new[] { "Attack" }, athlete.Training.Keys);
        var (attack, defence, marks) = (athlete.GetRawStat().Attack.Exp, athlete.GetRawStat().Defence.Exp, athlete.StatHistory.Count);

        today.ToNext();

        // Two attack points on top of the base growth both stats get.
        Assert.True(athlete.GetRawStat().Attack.Exp - attack > athlete.GetRawStat().Defence.Exp - defence + 30);
        Assert.Equal(marks + 1, athlete.StatHistory.Count);
        Assert.Equal(2, athlete.TrainingPoint("Attack"));
    }

    [Fact]
    public void NewChampionPointsTeachAChampionOfTheChosenCategory()
    {
        var today = World.NewGame();
        var athlete = Team.Athletes[0];
        var category = Store.Global.Config.Game.GetChampionsByPatch(today.Patch)
            .First(c => athlete.GetRawExps().All(e => e.Name != c.Name)).Category;
        athlete.NewChampCategory = category;
        for (int i = 0; i < 3; i++)
            athlete.PlusPoint("New");
        var had = athlete.GetRawExps().Count;

        today.ToNext();
        Assert.Equal(had, athlete.GetRawExps().Count);
        today.ToNext();

        // 3 + 3 points pass 4: a champion of that category is learned and the points follow it.
        Assert.Equal(had + 1, athlete.GetRawExps().Count);
        var learned = Store.Global.Config.GetEntityInfo<ChampionInfo>(athlete.NewChamp);
        Assert.Equal(category, learned.Category);
        Assert.Equal(0, athlete.GetRawStat().NewChampExp);
        Assert.Equal(3, athlete.TrainingPoint(learned.Name));
        Assert.False(athlete.Training.ContainsKey("New"));
        Assert.Contains(today.News, n => n.TitleKey == "news.get_new_champ.title");
    }

    [Fact]
    public void ScrimPlaysTheDraftWithNoTeamsToItsEnd()
    {
        var today = World.NewGame();
        var game = Store.Global.Config.Game;
        var champs = game.GetChampionsByPatch(today.Patch);
        // As ScrimResultUI.Open(blue, red) builds it and GameRunner.RunGame's job plays it.
        var scrim = new Game(2, 1, game, null, null, new RandomWrapper(7), true);
        for (int i = 0; i < 4; i++)
        {
            var athlete = new Athlete(false, new AthleteStat { Attack = ExpValue.ByStatValue(10), Defence = ExpValue.ByStatValue(10), Exp = new List<ChampionExp>() });
            scrim.AddChampion(champs[i % champs.Count].Name, i < 2 ? TeamType.Blue : TeamType.Red, athlete, false, false);
        }
        var frames = new ConcurrentQueue<GameFrameData>();

        new PlayerGameJob { Frames = frames, Game = scrim, PutFrame = true }.Run();

        Assert.True(frames.Last().IsLast);
        var kills = frames.SelectMany(f => f.EntityEvents).OfType<KillEvent>().ToList();
        Assert.Equal(scrim.BlueScore, kills.Count(k => k.Team == TeamType.Blue));
        Assert.Equal(scrim.RedScore, kills.Count(k => k.Team == TeamType.Red));
        Assert.NotEmpty(kills);
        var blue = scrim.FindChampions(c => c.Team == TeamType.Blue).Select(c => c.Stat.Stat).ToList();
        Assert.Equal(scrim.BlueScore, blue.Sum(s => s.Kill));

        // Kept and saved as the result screen does at the last frame, for the scrim list to show.
        Store.Global.Add(new ScrimStat { BlueScore = scrim.BlueScore, RedScore = scrim.RedScore, BlueStat = blue,
            RedStat = scrim.FindChampions(c => c.Team == TeamType.Red).Select(c => c.Stat.Stat).ToList() });
        Store.Global.SaveFile();
        var saved = new Store(World.Load(), PlayerPrefs.GetString("RecentPlaying")).GetAll<ScrimStat>().Single();
        Assert.Equal((scrim.BlueScore, 2), (saved.BlueScore, saved.RedStat.Count));
    }

    [Fact]
    public void EachDayRefillsActivitiesAndScrimsAndUpgradesAddToToday()
    {
        var today = World.NewGame();
        today.Gold = 1000;
        today.RemainActivity = 0;
        today.RemainSimulation = 0;

        Upgrade("MaxActivity").Apply();
        Upgrade("Simulation").Apply();

        Assert.Equal((2, 1, 2, 1), (today.Facility.MaxActivity, today.RemainActivity, today.Facility.SimulationLimit, today.RemainSimulation));
        today.ToNext();
        Assert.Equal((2, 2), (today.RemainActivity, today.RemainSimulation));
    }

    [Fact]
    public void StreamingDaysCountAStreakAndPayLessEachTimeThatDay()
    {
        var today = World.NewGame();
        var athlete = Team.Athletes[0];
        athlete.Entertainer = 100;
        var config = AssetLoader.All<StreamingConfig>().Single();

        // StreamingMissionSelect: the basic mission always succeeds for a set sum; a risky one pays more.
        var basic = config.GetReward(athlete, config.GetProb(new RandomWrapper(1), athlete, 0, 0));
        var risky = config.GetReward(athlete, 50);
        Assert.Equal(basic.Min, basic.Max);
        // The day's first stream pays the base: the league level's sum plus the fans' share.
        Assert.Equal(Mathf.RoundToInt(config.DefaultReward[Team.Participating.Info.Level] + Mathf.RoundToInt(Mathf.Sqrt(athlete.Fan) * config.FanCoef)), basic.Min);
        Assert.True(risky.Min > basic.Max);
        today.StreamingCount = 1;
        Assert.InRange(config.GetReward(athlete, 100).Min * 2, basic.Min - 1, basic.Min + 1);

        athlete.PlayStreaming = true;   // StreamingMissionSelect.StartStreaming
        today.ToNext();
        Assert.Equal((1, false, 0), (athlete.StreamingStreak, athlete.PlayStreaming, today.StreamingCount));
        today.ToNext();
        Assert.Equal(0, athlete.StreamingStreak);
    }

    [Fact]
    public void SpecialTrainingChangeSwapsTheChampionAndItsPoints()
    {
        World.NewGame();
        var athlete = Team.Athletes[0];
        var pre = athlete.GetRawExps()[0].Name;
        var after = Store.Global.Config.Game.GetChampionsByPatch(1).First(c => athlete.GetRawExps().All(e => e.Name != c.Name)).Name;
        athlete.PlusPoint(pre);
        athlete.NewChamp = pre;

        // SpecialProgress (sub 1..6) with the new level it drew.
        athlete.ChangeChampionExp(pre, after, 2);

        Assert.DoesNotContain(athlete.GetRawExps(), e => e.Name == pre);
        Assert.Equal(2, athlete.GetRawStat().GetExp(after));
        Assert.Equal(1, athlete.TrainingPoint(after));
        Assert.Null(athlete.NewChamp);
    }

    [Fact]
    public void MentalTrainingTraitsAreClassesAndKeepOnePerType()
    {
        World.NewGame();
        var config = AssetLoader.Get<PropertyConfig>("MentalProperty");
        foreach (var p in config.Properties)
            Assert.Equal(p.Name, AthleteProperty.Create(p.Name).Name);

        // Where every trait passes its roll (Prob 1), the first one not held whose type (but "X") isn't held is given.
        var sure = new PropertyConfig { Properties = config.Properties.Select(p => new PropertyProb { Name = p.Name, Type = p.Type, Prob = 1 }).ToList() };
        var has = new[] { "blood_smell", "blue", "chicken", "clutch" }.Select(AthleteProperty.Create).ToList();
        Assert.Equal("distance", sure.CreateProperty(has).Name);

        var rerolled = sure.CreateProperties();
        Assert.Equal(3, rerolled.Count);
        var types = rerolled.Select(r => config.Properties.First(p => p.Name == r.Name).Type).Where(t => t != "X").ToList();
        Assert.Equal(types.Count, types.Distinct().Count());
    }

    [Fact]
    public void RecruitSearchEndsWithAnAthleteToSign()
    {
        var today = World.NewGame();
        var config = Store.Global.Config.Recruits[0];
        var info = today.Recruits[0];
        // RecruitSlot.TryRecruit, once confirmed.
        today.Gold -= config.UpgradedCost;
        info.NowState = RecruitInfo.State.Progress;
        info.Wait = config.UpgradedTerm;
        info.Type = config.Name;
        info.Result = config.CreateAthlete(today.Patch);
        var recruit = info.Result;
        Assert.False(today.IsUnpublishedName(recruit.Name));
        Assert.All(recruit.GetRawExps(), e => Assert.Contains(Store.Global.Config.Game.GetChampionsByPatch(today.Patch), c => c.Name == e.Name));

        for (int day = 0; day < 20 && info.NowState == RecruitInfo.State.Progress; day++)
            today.ToNext();

        Assert.Equal(RecruitInfo.State.Result, info.NowState);
        Assert.True(info.NeedCheck);
        // Released athletes leave their slot in the store for the next one signed (RecruitSlot.Recruit).
        var fired = Team.Athletes[3];
        Team.RemoveAthlete(fired);
        Assert.Equal(-1, fired.ID);
        var stored = Store.Global.Count<Athlete>();
        Store.Global.AddFirst(recruit);
        Team.AddAthlete(recruit);
        Assert.Equal(stored, Store.Global.Count<Athlete>());
        Assert.Same(recruit, Store.Global.Get<Athlete>(recruit.ID));
        Assert.Equal(AthleteBelong.Academy, recruit.Belong);
    }

    [Fact]
    public void MembersMayBeReleasedFreelyOnRosterDaysAndRenamed()
    {
        var today = World.NewGame();
        var athlete = Team.Athletes[0];
        // MemberDetail.Fire checks the team size only on days without the Recruit flag.
        Assert.True(((DayType)today.TodayType).HasFlag(DayType.Recruit));
        Assert.False(((DayType)today.Days[7]).HasFlag(DayType.Recruit));

        I18n.Info.Table.ChangeName(athlete.Name, "Renamed");   // MemberNameChange.ChangeName
        Assert.Equal("Renamed", I18n.Info.Table.Get(athlete.Name));

        var count = Team.Athletes.Count;
        Team.RemoveAthlete(athlete);
        Assert.Equal(count - 1, Team.Athletes.Count);
        Assert.Null(athlete.Team);
        Assert.Empty(athlete.StatHistory);
        Assert.Equal(-1, athlete.ID);
    }

    [Fact]
    public void EquipmentMadeFromMaterialsCanBeEquipped()
    {
        // The item made is drawn at random; one seed keeps it apart from the items handed out on the way.
        UnityEngine.Random.InitState(1);
        var today = World.NewGame();
        today.Gold = 1000;
        var making = today.Makings[0];
        Assert.Equal(MakingState.Locked, making.State);
        Upgrade("EquipMake").Apply();
        Assert.Equal(MakingState.Wait, making.State);

        // EquipMakingPopup.Apply, once confirmed: the work is the materials used.
        making.Used = new[] { 5, 5, 5, 5 };
        making.State = MakingState.Making;
        making.TotalWork = making.RemainWork = 20;
        today.ToNext();
        Assert.Equal(MakingState.Making, making.State);
        Assert.Equal(1, making.RemainTime);
        today.ToNext();
        Assert.Equal(MakingState.Done, making.State);

        // EquipResultPopup: the item made is owned once; made again it is paid out instead.
        var item = making.Make(Store.Global.Config);
        making.State = MakingState.Wait;
        Assert.True(item.FromMaking);
        var gold = today.Gold;
        Assert.True(today.CreateItem(item));
        Assert.Contains((int)item.Type, today.ItemGet.Select(g => g.Item1));
        Assert.False(today.CreateItem(item));
        Assert.Equal(gold + item.Price, today.Gold);

        // ChangeEquipSlot: equipping a chair changes the team's defence buff.
        var chair = Store.Global.Config.Chair[2];
        today.CreateItem(chair);
        var before = today.Buffs.GetDefenceBuff();
        today.Equip[(int)chair.Type] = chair.ID;
        Assert.Equal(before + 2, today.Buffs.GetDefenceBuff());
    }

    [Fact]
    public void UpgradesNeedTheirHouseLevelAndGoldAndApplyOnce()
    {
        var today = World.NewGame();
        var house2 = Upgrade("house2");
        var slot = Upgrade("EquipSlot");
        today.Gold = 100;
        Assert.True(Upgrade("house1").IsDone);
        Assert.False(slot.OkPre);

        house2.Apply();   // UpgradePopup.GamingHouseUpgrade: too little gold, nothing happens
        Assert.Equal((100, 6, false), (today.Gold, today.Facility.AthleteLimit, house2.IsDone));

        today.Gold = 1000;
        house2.Apply();
        Assert.Equal((200, 8), (today.Gold, today.Facility.AthleteLimit));
        Assert.True(house2.IsDone && slot.OkPre);

        UpgradeType.GamingHouse.Upgrade(house2.ID);
        Assert.Equal(8, today.Facility.AthleteLimit);
    }
}
