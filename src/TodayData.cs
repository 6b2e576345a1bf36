/*
 * Keeps one save slot's running season state: gold, news, owned items, sponsors, recruits, item
 * crafting, the clock and a 49-entry Days calendar whose values pack a day type with event flags.
 * StartSeason fills Days; ToNext moves the clock forward and calls ProcessDay, which runs the
 * daily handlers and then acts on the flags of the new day. On day 48 ToNextSeason settles the
 * season, clears per-season data, moves teams between leagues and builds the next calendar. Other
 * game objects are read and added through Store.Global, and Init must run after construction or
 * loading because AddItem, PatchGame and others read the non-serialized Config.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZeroFormatter;
using UnityEngine;

[Serializable]
[Savable(1)]
public class TodayData : Savable
{
  public const int FirstSeason = 2021;
  /// <summary>
  /// Team size for matches; it starts at 2 and ProcessDay raises it by one on day 44 each season
  /// until it reaches 4.
  /// </summary>
  [Index(0)] public int PlayerCount = 2;
  [Index(1)] public int Gold;
  [Index(2)] public string CoachName;
  /// <summary>
  /// Each of the four item types starts owning ID 0, so the default Equip value of 0 always points
  /// at an owned item.
  /// </summary>
  [Index(3)] public int CoachHair;
  [Index(4)] public List<News> News = new();
  [Index(5)] public List<News> NewsAll = new();
  [Index(6)] public int Patch;
  [Index(7)] public bool IsPlayTutorial;
  [Index(8)] public SeasonResult LastResult;
  [Index(9)] public TFM.ConditionStat PreSeasonStat;
  [Index(10)] public TFM.ConditionStat NowSeasonStat;
  [Index(11)] public bool SeeEnding;
  [Index(12)] public int RemainActivity;
  [Index(13)] public int StreamingCount;
  [Index(14)] public int RemainSimulation;
  [Index(15)] public int WarnSalaryDay;
  [Index(16)] public FacilityInfo Facility = new();
  [Index(17)] public List<int>[] Items = new List<int>[]
  {
    new(){0},
    new(){0},
    new(){0},
    new(){0},
  };
  [Index(18)] public int[] Equip = new int[4];
  [Index(19)] public int[] Materials = new int[4];
  /// <summary>
  /// Unused name indexes, shuffled once in the constructor; PublishName takes from the end and
  /// UnpublishName puts back at the front.
  /// </summary>
  [Index(20)] private readonly List<int> RemainNames = new();
  // 이 시즌 후원의 목록
  [Index(21)] public List<TFM.Sponser> Sponsers = new();
  [Index(22)] public int AfterStart;
  [Index(23)] public int StatLevel;
  [Index(24)] public int ExpLevel;
  [Index(25)] public int Hour;
  [Index(26)] public int Minute;
  [Index(27)] public List<TeamInfo> Worlds = new();
  [Index(28)] public List<RecruitInfo> Recruits = new();
  [Index(29)] public List<ItemMaking> Makings = new();
  /// <summary>
  /// One entry per day 0..48: bits 0-2 hold the day type (1 is an idle day that ToNext skips, 3
  /// ends a competition) and higher bits are event flags read by ProcessDay. StartSeason never
  /// writes index 0, so it stays 0 and YesterdayType reads 0 on day 1.
  /// </summary>
  [Index(30)] public int[] Days = new int[49];
  /// <summary>
  /// These two flags make each streak interview fire at most once while the streak stays at its
  /// trigger value; see HandleInterview.
  /// </summary>
  [Index(31)] private bool DoneWinInterview;
  [Index(32)] private bool DoneLoseInterview;
  /// <summary>
  /// Every (type, ID) pair gained through CreateItem or AddItem, in the order gained.
  /// </summary>
  [Index(33)] public List<(int, int)> ItemGet = new();

  /// <summary>
  /// Starts on day 1 of the given season with patch 1, every name index in shuffled order, four
  /// empty recruit slots and three crafting slots.
  /// </summary>
  public TodayData(int gold, int season = 2021)
  {
    Time = new SeasonTime(season, 1);
    Gold = gold;
    Patch = 1;
    for (int i = 0, size = I18n.Info.NameCount; i < size; i++)
      RemainNames.Add(i);
    new UnityRandom().Shuffle(RemainNames);
    
    for (int i = 0; i < 4; i++)
      Recruits.Add(new RecruitInfo());

    for (int i = 0; i < 3; i++)
      Makings.Add(new ItemMaking());
    NowSeasonStat = new TFM.ConditionStat();
  }

  [Ignore]
  public int TodayType
  {
    // Out of range unless Time.Day is within 0..48, which the rest of this class keeps it in.
    get => Days[Time.Day];
  }

  [Ignore]
  public int YesterdayType
  {
    get => Days[Time.Day - 1];
  }

  [Ignore]
  public SeasonTime Time { get; private set; }

  [Ignore]
  public List<ItemOptionConfig> Buffs
  {
    // For each of the four equipment types, collects the option data of the item equipped in that
    // slot, read through the TodayData held by Store.Global and its Config.
    get
    {
      var d = Store.Global.Get<TodayData>();
      List<ItemOptionConfig> ret = new();
      for (int i = 0; i < 4; i++)
      {
        ret.AddRange(Store.Global.Get<TodayData>().Config.Items[i][d.Equip[i]].Options.Select(s => s.Data));
      }
      return ret;
    }
  }

  [NonSerialized] private Config Config;

  /// <summary>
  /// An item already owned in its type is not added again; its Price is added to Gold and false is
  /// returned. Otherwise the event is published and the item is recorded in Items and ItemGet.
  /// </summary>
  public bool CreateItem(ItemConfig item)
  {
    if (Items[(int) item.Type].Contains(item.ID))
    {
      Gold += item.Price;
      return false;
    }
    else
    {
      EventHandler.Publish(new GetItemEvent(){Type = (int)item.Type, ID = item.ID, Level = item.Level});
      Items[(int) item.Type].Add(item.ID);
      ItemGet.Add(((int)item.Type, item.ID));
      return true;
    }
  }

  /// <summary>
  /// Does nothing for an item already owned. Otherwise it posts equipment news and publishes the
  /// event before the ID goes into Items. Needs Config, so it cannot be called before Init.
  /// </summary>
  public void AddItem(int type, int id)
  {
    if (Items[type].Contains(id)) return;

    string name = Config.Items[type][id].Key;
    AddNews(new News(Time, "news.equip.title", new Dictionary<string, string>()
    {
      { "name", name }
    }, "news.equip.contents", new Dictionary<string, string>()
    {
      { "name", name }
    }
    ));

    EventHandler.Publish(new GetItemEvent
    {
      Type = type,
      ID = id,
      Level = Config.Items[type][id].Level
    });

    Items[type].Add(id);
    if (ItemGet == null)
      ItemGet = new();
    ItemGet.Add((type, id));
  }

  /// <summary>
  /// Always advances at least one day, then keeps going while the new day is type 1, so idle days
  /// pass without stopping. Day 48 rolls into the next season, where day 1 is never type 1, so the
  /// loop ends there. The file is saved once after all steps.
  /// </summary>
  public void ToNext()
  {
    do
    {
      if (Time.Day == 48)
      {
        // 시즌 종료
        ToNextSeason();
      }
      else
      {
        Time.Day++;
        Time.Run = 0;
        ProcessDay();
      }
    } while ((TodayType & 7) == 1);

    Store.Global.SaveFile();
  }

  // 이름 = 인덱스로 처리
  public string PublishName()
  {
    // With the pool empty a random index is returned, which can repeat a name already in use.
    if (RemainNames.Count == 0)
    {
      return $"`{UnityEngine.Random.Range(0, I18n.Info.NameCount)}";
    }
    else
    {
      var index = RemainNames[RemainNames.Count - 1];
      RemainNames.RemoveAt(RemainNames.Count - 1);
      return $"`{index}";
    }
  }

  public void UnpublishName(string s)
  {
    var index = int.Parse(s.Substring(1));
    // Inserting at the front means a returned name is handed out again only after all the others
    // in the pool.
    RemainNames.Insert(0, index);
  }

  /// <summary>
  /// True for a "`N" name that is back in the pool, i.e. no athlete holds it now.
  /// </summary>
  public bool IsUnpublishedName(string name)
  {
    return name.StartsWith("`") && RemainNames.Contains(int.Parse(name.Substring(1)));
  }

  /// <summary>
  /// Day 1 is processed here directly, because ToNext would go straight to day 2.
  /// </summary>
  public void StartGame()
  {
    StartSeason();
    ProcessDay();

    foreach (var athlete in Store.Global.Get<TeamInfo>().Athletes)
      athlete.Belong = AthleteBelong.FirstTeam;
  }

  /// <summary>
  /// Rebuilds Days for the current season. With a league of 10 teams: league days 7..15, break
  /// 16..21, second half 22..30, day 31 free, idle 32..34, league end on 35, then the worlds block
  /// with setup on 37, matches 38..42, result on 43 and a free day on 44, and idle days 45..47 and
  /// day 48 as the season end.
  /// </summary>
  public void StartSeason()
  {
    InitLeague();

    PatchTerm term = Store.Global.Get<GamePlusData>()?.Term ?? PatchTerm.Normal;

    /* == 캐릭터 상세화면 == */
    for (int i = 1; i <= 6; i++)
      Days[i] = 1 << 8;
    // Only the first season of a game with no GamePlusData gets the day-2 practice match against
    // the player's own team.
    if (Time.Season == FirstSeason && Store.Global.Get<GamePlusData>() == null)
    {
      Days[2] |= 1 << 1;
      Store.Global.Add(new MatchSchedule()
      {
        Round = 0,
        BlueTeam = null,
        RedTeam = Store.Global.Get<TeamInfo>(),
        Date = new SeasonTime(FirstSeason, 2),
        NeedWin = 1,
        PlayerCount = 2,
        Competition = null,
        MatchInfoKey = "match.practice"
      });
    }

    // 리그 경기 시작
    League league = Store.Global.Get<TeamInfo>().Participating as League;
    // leagueEnd = 5 + teams puts teams-1 match days in each half. leagueStartTime leaves six days
    // between the halves and is stored in AfterStart.
    int leagueStart = 7;
    int leagueEnd = 5 + league.Teams.Count;
    int leagueStartTime = leagueEnd + 7;
    AfterStart = leagueStartTime;
    int secondLeagueEnd = leagueStartTime - 2 + league.Teams.Count;
    int leagueEndTime = secondLeagueEnd + 5;
    for (int i = leagueStart; i <= leagueEnd; i++)
      Days[i] = 2;
    WarnSalaryDay = leagueEnd + 1;
    for (int i = leagueEnd + 1; i < leagueStartTime; i++)
      Days[i] = 0;
    for (int i = leagueStartTime; i <= secondLeagueEnd; i++)
      Days[i] = 2;

    // 노동을 함
    Days[secondLeagueEnd + 1] = 0;
    for (int i = secondLeagueEnd + 2; i < leagueEndTime; i++)
      Days[i] = 1;


    /* == 월즈 콩리그 == */
    Days[leagueEndTime] = 3;
    Days[leagueEndTime + 1] = 0;

    // Fills idle days up to 47; the worlds block below then writes over days 37..44 of them.
    for (int i = leagueEndTime + 2; i < 48; i++)
      Days[i] = 1;

    // 월즈 대회
    int start3 = 37;
    Days[start3] = 0;
    Days[start3] |= 1 << 7;
    for (int i = start3 + 1; i <= start3 + 5; i++)
      Days[i] = 2;
    Days[start3 + 6] = 3;
    Days[start3 + 7] = 0;

    /* == 이정표 == */
    Days[48] = 0;
    Days[1] |= 1 << 5; // 선수 영입 알림
    Days[5] |= 1 << 9; // 슬로우 웹툰 알림
    Days[leagueStart - 1] |= 1 << 6; // 리그 개막 2일 전 로스터 나옴
    Days[leagueStart] |= 1 << 4; // 리그 시작
    Days[leagueEnd + 1] |= 1 << 5; // 로스터 공개
    // Flag 3 brings a patch that can add champions; it is left out only when the term is Rarely.
    if (term != PatchTerm.Rarely) Days[leagueEnd + 1] |= 1 << 3; // 로스터 전에 첫 패치
    Days[leagueStartTime - 1] |= 1 << 6; // 시작 전 로스터
    for (int i = leagueEnd + 1; i <= leagueStartTime - 1; i++) Days[i] |= 1 << 8; // 훈련 끝
    Days[leagueStartTime] |= 1 << 4; // 팀 미팅
    Days[48] |= 1 << 3; // 패치

    // Often terms add a mid-half patch without new champions, for 10 teams on days 12 and 27.
    if (term == PatchTerm.Often)
    {
      Days[leagueStart + league.Teams.Count / 2] |= 1 << 10; // 패치
      Days[leagueStartTime + league.Teams.Count / 2] |= 1 << 10; // 패치
    }
  }

  /// <summary>
  /// Sets Config and replaces missing collections on loaded data. A zero activity or strategy
  /// maximum is raised to 1, and remaining activity is set to 1 along with the activity maximum.
  /// </summary>
  public override void Init(Config config)
  {
    Config = config;
    if (Sponsers == null)
      Sponsers = new();
    if (Items == null)
      Items = new List<int>[] { new() { 0 }, new() { 0 }, new() { 0 }, new() { 0 }, };
    if (Equip == null)
      Equip = new int[4];
    if (Materials == null)
      Materials = new int[4];
    if (ItemGet == null)
      ItemGet = new();
    if (Facility.MaxActivity == 0)
    {
      Facility.MaxActivity = 1;
      RemainActivity = 1;
    }
    if (Facility.MaxStrategy == 0)
    {
      Facility.MaxStrategy = 1;
    }
  }

  /// <summary>
  /// The Patch counter goes up before GetNowPatched reads it, so the new champions are those of the
  /// new patch. When nothing changed, no news is posted and the network is not reset.
  /// </summary>
  public void PatchGame(bool isAddChamp)
  {
    List<PatchData> patchDatas = Store.Global.Get<ChampionPatch>().Patch(Config.Game);
    if (isAddChamp)
      Patch++;
    List<string> newChamps = isAddChamp ? Config.Game.GetNowPatched(Patch) : new();
    foreach (var data in patchDatas)
      Store.Global.Get<ChampionPatch>().ApplyPatch(data);

    // 아무 일 없으면 패스
    if (newChamps.Count == 0 && patchDatas.Count == 0)
      return;
    AddNews(new PatchNews(Time, newChamps, patchDatas));
    Store.Global.SoftResetNetwork();
  }

  public void AddNews(string key)
  {
    AddNews(key, new(), new());
  }

  public void AddNews(string key, Dictionary<string, string> titleParam, Dictionary<string, string> contentsParam)
  {
    // Builds the title and contents keys from one key; "recruit_end" gives
    // "news.recruit_end.title" and "news.recruit_end.contents".
    var news = new News(Time, "news." + key + ".title", titleParam, "news." + key + ".contents", contentsParam);
    AddNews(news);
  }

  public void AddInterview(string key, List<int> types, TeamInfo enemy)
  {
    int size = I18n.Info.Table.GetSize("news.interview.reporter");
    // Chooses one reporter index in [0, size) from the localized reporter table.
    int rs = UnityEngine.Random.Range(0, size);
    var inews = new InterviewNews(Time, key, rs, types);
    AddNews(inews);
  }

  public void AddNews(News news)
  {
    // News and NewsAll share the same objects; ClearData trims only NewsAll.
    News.Add(news);
    NewsAll.Add(news);
  }

  private void HandleRecruit()
  {
    foreach (var recruit in Recruits)
    {
      // Recruits waiting for their result count down one per processed day. Reaching exactly 0
      // flags the slot for the player and moves it to Result.
      recruit.Result?.ProcessDay();
      if (recruit.NowState == RecruitInfo.State.Progress)
      {
        recruit.Wait--;
        if (recruit.Wait == 0)
        {
          recruit.NeedCheck = true;
          recruit.NowState = RecruitInfo.State.Result;
        }
      }
    }
  }

  private void HandleMaking()
  {
    foreach (var make in Makings)
    {
      if (make.State == MakingState.Making)
      {
        // Work falls by the facility's EquipSpeed each day. With RemainWork 10 and speed 4, the
        // item is done on the third day, at -2.
        make.RemainWork -= Facility.EquipSpeed;
        if (make.RemainWork <= 0)
        {
          make.State = MakingState.Done;
        }
      }
    }
  }

  private void HandleSponser()
  {
    TeamInfo team = Store.Global.Get<TeamInfo>();
    // Rank and end state are refreshed before any sponsor Condition.State is read below.
    if (team.Participating is League league)
    {
      NowSeasonStat.Rank = league.GetRank(team);
      NowSeasonStat.IsEnd = NowSeasonStat.LeagueEnd = league.IsEnd;
    }
    foreach (var s in Sponsers)
    {
      // Only sponsors in Progress are looked at, and each leaves Progress on its first Failed or
      // Succeed, so a sponsor pays out at most once.
      if (s.State == TFM.SponserState.Progress)
      {
        if (s.Condition.State == TFM.SponserState.Failed)
        {
          s.State = TFM.SponserState.Failed;
          AddNews(new News(Time, "news.sponser_failed.title", new()
          {
            { "sponser", s.Name }
          }, "news.sponser_failed.contents", new()
          {
            { "sponser", s.Name }
          }));
        }
        else if (s.Condition.State == TFM.SponserState.Succeed)
        {
          s.State = TFM.SponserState.Succeed;
          Gold += s.Income;
          for (int i = 0; i < 4; i++)
            Materials[i] += s.Materials[i];
          if (s.Item != null)
            AddItem(s.Item.Type, s.Item.ID);
          AddNews(new News(Time, "news.sponser_succeed.title", new()
            {
              { "sponser", s.Name }
            }, "news.sponser_succeed.contents", new()
            {
              { "sponser", s.Name },
              { "gold", s.Income.ToString() }
            }));
        }
      }
    }
  }

  private void HandleTutorial()
  {
    // Tutorial news appears only in the first season of a game without GamePlusData.
    if (Time.Season != FirstSeason || Store.Global.Get<GamePlusData>() != null)
      return;

    if (Time.Day == 2) // 1일은 지나가고
    {
      AddNews("tutorial_recruit");
      List<TeamInfo> roster = Store.Global.Get<TeamInfo>().Participating.Teams;
      // Offers the three weakest opponents by Attack + Defence, leaving out team ID 0, the
      // player's team.
      roster = roster.Where(t => t.ID != 0).OrderBy(t => t.Attack + t.Defence).Take(3).ToList();
      AddNews(new PracticeNews(new(Time.Season, Time.Day), roster));
    }
    if (Time.Day == 3)
    {
      AddNews("tutorial_equipment");
      AddItem(3, 1);
    }
    if (Time.Day == 4)
      AddNews("tutorial_simulation");
    if (Time.Day == 8)
      AddNews("tutorial_champion_stat");
    if (Time.Day == 9)
      AddNews("tutorial_team_stat");
    if (Time.Day == 10)
      AddNews("tutorial_research");
  }

  /// <summary>
  /// Runs the day after a type-3 day and pays from LastResult, which SetSeasonResult stored the day
  /// before. Team ID 0 is the player's team throughout.
  /// </summary>
  private void GiveReward()
  {
    SeasonResult result = LastResult;

    if (result.Competition.Teams.Contains(Store.Global.Get<TeamInfo>()))
    {
      // Wins and losses count only this competition's games in which the player's team took part,
      // whichever side it played.
      List<GameStat> stats = Store.Global.Query<GameStat>(g => (g.BlueTeam.ID == 0 || g.RedTeam.ID == 0) && g.Schedule?.Competition == result.Competition);
      int WinCount = stats.Count(s => (s.BlueTeam.ID == 0 && s.BlueScore > s.RedScore) ||
                                      (s.RedTeam.ID == 0 && s.RedScore > s.BlueScore));
      int LoseCount = stats.Count(s => (s.BlueTeam.ID == 0 && s.BlueScore < s.RedScore) ||
                                      (s.RedTeam.ID == 0 && s.RedScore < s.BlueScore));

      // 대회 성적으로 어떻게 할건지 ㄱㄱ
      EventHandler.Publish(new LeagueResultEvent()
      {
        Level = result.Competition.Info.Level,
        Rank = result.Competition.GetRank(Store.Global.Get<TeamInfo>()),
        WinGame = WinCount,
        LoseGame = LoseCount
      });
    }

    if (result.Winner.ID == 0)
    {
      Gold += result.WinnerGold;
      AddItem(result.WinnerItemType, result.WinnerItemID);
      AddNews(new News(Time, "news.win_prize.title", new()
        {
          { "competition", result.Competition.Info.Name }
        }, "news.win_prize.contents", new()
        {
          { "competition", result.Competition.Info.Name },
          { "gold", result.WinnerGold.ToString() }
        }));
    }
    if (result.Second.ID == 0)
    {
      Gold += result.SecondGold;
      AddItem(result.SecondItemType, result.SecondItemID);
      AddNews(new News(Time, "news.second_prize.title", new()
        {
          { "competition", result.Competition.Info.Name }
        }, "news.second_prize.contents", new()
        {
          { "competition", result.Competition.Info.Name },
          { "gold", result.SecondGold.ToString() }
        }));
    }
    if (result.MostKill.Team.ID == 0)
    {
      Gold += result.KillGold;
      AddNews(new News(Time, "news.kill_prize.title", new()
        {
          { "competition", result.Competition.Info.Name }
        }, "news.kill_prize.contents", new()
        {
          { "athlete", result.MostKill.Name },
          { "competition", result.Competition.Info.Name },
          { "gold", result.KillGold.ToString() }
        }));
    }
    if (result.MostAssist.Team.ID == 0)
    {
      Gold += result.AssistGold;
      AddNews(new News(Time, "news.assist_prize.title", new()
        {
          { "competition", result.Competition.Info.Name }
        }, "news.assist_prize.contents", new()
        {
          { "athlete", result.MostAssist.Name },
          { "competition", result.Competition.Info.Name },
          { "gold", result.AssistGold.ToString() }
        }));
    }
  }

  private void SetHourMinute()
  {
    // Sets today's match time to 15:00, 18:00 or 21:00, one third each.
    int v = UnityEngine.Random.Range(0, 3);
    if (v == 0)
    {
      Hour = 15;
      Minute = 0;
    }
    else if (v == 1)
    {
      Hour = 18;
      Minute = 0;
    }
    else
    {
      Hour = 21;
      Minute = 0;
    }
  }

  public void AddMinute(int minute)
  {
    // Carries whole hours out of the minutes: 50 + 25 gives Minute 75, so Hour goes up 1 and
    // Minute becomes 15. Hour does not wrap at 24.
    Minute += minute;
    Hour += Minute / 60;
    Minute %= 60;
  }

  private void HandleStatSum()
  {
    // Takes the four athletes with the highest Attack + Defence. StatLevel becomes their integer
    // average and ExpLevel their best BestExp. An empty roster keeps the old values.
    var players = new List<Athlete>(Store.Global.Get<TeamInfo>().Athletes).OrderBy(a => -(a.Attack + a.Defence)).Take(4);
    if (players.Count() == 0)
      return;
    StatLevel = (int)players.Sum(b => b.Attack + b.Defence) / players.Count();
    ExpLevel = players.Max(b => b.BestExp);
  }

  /// <summary>
  /// Order matters. Daily counters and the handlers run on every day, but an idle type-1 day stops
  /// before teams, athletes, results, patches and roster news. A competition result is built on its
  /// type-3 day and paid the next day.
  /// </summary>
  private void ProcessDay()
  {
    // 통계 머신
    HandleStatSum();

    SetHourMinute();
    // Daily limits are reset from the facility's current values.
    RemainSimulation = Facility.SimulationLimit;
    RemainActivity = Facility.MaxActivity;
    StreamingCount = 0;
    HandleSponser();
    HandleTutorial();
    if ((TodayType & (1 << 7)) != 0)
      HandleWorlds();
    HandleRecruit();
    HandleMaking();

    HandleInterview();

    if ((TodayType & 7) == 1)
      return;

    foreach (var team in Store.Global.GetAll<TeamInfo>())
      team.ProcessDay();
    foreach (var player in Store.Global.GetAll<Athlete>())
      player.ProcessDay();

    if ((TodayType & 7) == 3)
      SetSeasonResult();
    if ((YesterdayType & 7) == 3)
      GiveReward();

    if ((TodayType & (1 << 3)) != 0)
      PatchGame(true);

    if ((TodayType & (1 << 10)) != 0)
      PatchGame(false);

    if ((TodayType & (1 << 4)) != 0)
    {
      TeamInfo team = Store.Global.Get<TeamInfo>();
      Competition comp = team.Participating;
      List<ChampionInfo> champs = Store.Global.Config.Game.GetChampionsByPatch(Patch);

      // Fills missing roster spots with basic athletes that have stats of 1 and one random
      // champion from the current patch, then posts sub_roster news once.
      if (team.Athletes.Count < PlayerCount)
      {
        while (team.Athletes.Count < PlayerCount)
        {
          AthleteStat plus = new()
          {
            Attack = ExpValue.ByStatValue(1),
            Defence = ExpValue.ByStatValue(1),
            Exp = new()
            {
              new ()
              {
                Name = champs.RandomSelect(new UnityRandom()).Name,
                Value = ExpValue.ByChampValue(1)
              }
            }
          };
          var athlete = new Athlete(true, plus)
          {
            Team = null,
            Salary = 10,
            Look = AthleteLooks.CreateRandom(Config.Hair),
            Result = new(),
            Potential = 0,
            Age = 19,
            Properties = new() { AthleteProperty.Create("null") }
          };
          Store.Global.Add(athlete);
          team.AddAthlete(athlete);
        }
        AddNews("sub_roster");
      }

      // Allowed roster size in the news: PlayerCount 2 gives 3, 3 gives 4 and 4 gives 6.
      int subPerPlayer = PlayerCount + 1;
      if (PlayerCount == 4)
        subPerPlayer++;

      if (comp is League l)
      {
        // Playoff rosters take priority, and before day 10 the pre-season variant is used.
        if (l.Playoff is not null)
          AddNews(new RosterNews(Time, l.Info.Name, Time.Season, PlayerCount, subPerPlayer, "playoff", team.Athletes));
        else if (Time.Day < 10)
          AddNews(new RosterNews(Time, l.Info.Name, Time.Season, PlayerCount, subPerPlayer, "pre", team.Athletes));
        else
          AddNews(new RosterNews(Time, l.Info.Name, Time.Season, PlayerCount, subPerPlayer, "after", team.Athletes));
      }
      else
      {
        AddNews(new RosterNews(Time, comp.Info.Name, Time.Season, PlayerCount, subPerPlayer, "championship", team.Athletes));
      }
    }

    if ((TodayType & (1 << 5)) != 0) // 선수 영입 가능
    {
      // The announced start date is five days ahead of today.
      var time = new SeasonTime(Time.Season, Time.Day + 5);
      AddNews("recruit_start", new(), new()
      {
        { "month", time.MonthStr },
        { "week", $"{time.Week}" }
      });
    }
    if ((TodayType & (1 << 6)) != 0) // 선수 영입 마감
      AddNews("recruit_end");

    // Team size grows by one on day 44 each season until it reaches 4, and the news names the new
    // format.
    if (Time.Day == 44 && PlayerCount < 4)
    {
      PlayerCount++;
      if (PlayerCount == 3)
        AddNews("change_3v3");
      else
        AddNews("change_4v4");
    }

    if (Time.Day == 48)
    {
      // AI 성장에 대한 제한
      Store.Global.Get<AIGrowthData>().AdjustLimit();
      AddNews(new ContractNews(Time));
    }

    if ((TodayType & (1 << 9)) != 0) // 슬로우 웹툰
    {
      // Nine sponsor offers: four at tier 2, three at tier 1 and two at tier 0. Rewards are
      // reshuffled before each tier, so a reward can repeat across tiers but not within one, and
      // RewardData needs at least four entries.
      List<string> allKey = Config.Sponser.GetRandomKeys(9);
      List<TFM.Sponser> randomSponser = new();
      List<SponserConditionConfigData> rewards = new(Config.Sponser.RewardData);

      // 대 중소 각각 4, 3, 2개
      new UnityRandom().Shuffle(rewards);
      for (int i = 0; i < 4; i++)
      {
        randomSponser.Add(TFM.Sponser.Generate(Config, allKey[i], rewards[i].Key, 2));
      }

      new UnityRandom().Shuffle(rewards);
      for (int i = 4; i < 7; i++)
      {
        randomSponser.Add(TFM.Sponser.Generate(Config, allKey[i], rewards[i - 4].Key, 1));
      }

      new UnityRandom().Shuffle(rewards);
      for (int i = 7; i < 9; i++)
      {
        randomSponser.Add(TFM.Sponser.Generate(Config, allKey[i], rewards[i - 7].Key, 0));
      }
      // The final shuffle mixes the tiers in the order shown in the news.
      new UnityRandom().Shuffle(randomSponser);

      AddNews(new SponserNews(Time, randomSponser));
    }
  }

  /// <summary>
  /// Creates one competition and its champion stat per LeagueInfo for the current season. Match
  /// schedules are made only for competitions that include the player's team.
  /// </summary>
  private void InitLeague()
  {
    var infos = Store.Global.GetAll<LeagueInfo>();
    var competitions = new List<Competition>();
    foreach (var info in infos)
    {
      var comp = info.CreateCompetition(Store.Global.Get<TodayData>().Time.Season);
      Store.Global.Add(comp);
      Store.Global.Add(new CompetitionChampionStat(comp));
      competitions.Add(comp);
    }

    foreach (var comp in competitions)
    {
      if (comp.Teams.Contains(Store.Global.Get<TeamInfo>()))
      {
        List<MatchSchedule> schedule = comp.CreateSchedule();
        Store.Global.Add(schedule);
      }
    }
  }

  private void CreateSeasonResult(SeasonResult result, Competition nowComp)
  {
    // The top killer and top assister are picked separately and may be the same athlete.
    PlayerResult kd = nowComp.PlayerResults.MaxBy(new KillCompare());
    PlayerResult kda = nowComp.PlayerResults.MaxBy(new AssistCompare());
    result.MostKillTeam = kd.Athlete.Team;
    result.MostKill = kd.Athlete;
    result.KillCount = kd.Kill;
    result.MostAssistTeam = kda.Athlete.Team;
    result.MostAssist = kda.Athlete;
    result.AssistCount = kda.Assist;

    TeamInfo winner = nowComp.Winner, second = nowComp.Second;
    // Winner and runner-up records are matched by NameKey. The set difference is WinSet - LoseSet,
    // so 7 sets won and 3 lost give 4.
    MatchResult winnerResult = nowComp.MatchResults.Find(r => r.Name == winner.NameKey);
    MatchResult secondResult = nowComp.MatchResults.Find(r => r.Name == second.NameKey);
    // Prize gold and item rewards come from the config for the competition's level.
    CompetitionConfig conf = Config.GetCompetitionConfigByLevel(nowComp.Info.Level);

    // 상금 채우기
    result.KillGold = conf.KillGold;
    result.AssistGold = conf.AssistGold;

    // 1등
    result.Winner = winner;
    result.WinnerItemType = conf.WinItem.x;
    result.WinnerItemID = conf.WinItem.y;
    result.WinnerWin = winnerResult.Win;
    result.WinnerLose = winnerResult.Lose;
    result.WinnerSetDiff = winnerResult.WinSet - winnerResult.LoseSet;
    result.WinnerGold = conf.WinGold;

    // 2등
    result.Second = second;
    result.SecondItemType = conf.SecondItem.x;
    result.SecondItemID = conf.SecondItem.y;
    result.SecondWin = secondResult.Win;
    result.SecondLose = secondResult.Lose;
    result.SecondSetDiff = secondResult.WinSet - secondResult.LoseSet;
    result.SecondGold = conf.SecondGold;
  }

  public void SetSeasonResult()
  {
    int season = Time.Season;
    List<LeagueInfo> leagues = Store.Global.GetAll<LeagueInfo>();

    var todayData = Store.Global.Get<TodayData>();
    SeasonResult seasonResult = new()
    {
      Season = season
    };

    TeamInfo team = Store.Global.Get<TeamInfo>();
    Competition participating = team.Participating;
    
    // Day 43 is the worlds result day set by StartSeason, so the tournament of this season is
    // reported instead of a league.
    if (Time.Day == 43)
    {
      Competition comp = Store.Global.QuerySingle<Competition>(x => x is Tournament && x.Season == Time.Season);
      seasonResult.Competition = comp;
      seasonResult.Name = comp.Info.Name;
      seasonResult.PlayerCount = PlayerCount;
      CreateSeasonResult(seasonResult, comp);
      todayData.LastResult = seasonResult;
      return;
    }

    for (int i = 0; i < leagues.Count; i++)
    {
      LeagueInfo now = leagues[i];
      League comp = Store.Global.QuerySingle<Competition>(c => c.Info == now && c.Season == season) as League;
      List<TeamInfo> promoted = comp.GetPromoted(), demoted = comp.GetDemoted();

      // 이 리그에 존재할 경우
      if (comp.Teams.Find(t => t.ID == 0) != null)
      {
        seasonResult.Competition = comp;
        seasonResult.Name = comp.Info.Name;
        seasonResult.PlayerCount = PlayerCount;
        // LeagueInfo order is read as a ladder: the next entry is where promoted teams go and the
        // previous one is where demoted teams go. Edge leagues get no promotion or no demotion
        // data.
        if (i < leagues.Count - 1)
        {
          seasonResult.NextName = leagues[i + 1].Name;
          seasonResult.Promote = new(promoted);
        }
        if (i > 0)
        {
          seasonResult.PreName = leagues[i - 1].Name;
          seasonResult.Demote = new(demoted);
        }

        CreateSeasonResult(seasonResult, comp);
      }
    }
    todayData.LastResult = seasonResult;
  }

  /// <summary>
  /// For each neighbouring pair of leagues, promoted teams move from entry i up to i+1 and demoted
  /// teams from i+1 down to i. Both removals run before the adds, so the teams just moved in are
  /// not removed again. It reads the current season's competitions, so it has to run before
  /// Time.Season is increased.
  /// </summary>
  private void PromoteDemote()
  {
    var infos = Store.Global.GetAll<LeagueInfo>();
    for (int i = 0; i < infos.Count - 1; i++)
    {
      var nowInfo = infos[i];
      var nxtInfo = infos[i + 1];
      var nowComp = Store.Global.QuerySingle<Competition>(c => c.Info == nowInfo && c.Season == Time.Season) as League;
      var nxtComp = Store.Global.QuerySingle<Competition>(c => c.Info == nxtInfo && c.Season == Time.Season) as League;

      var promoted = nowComp.GetPromoted();
      var demoted = nxtComp.GetDemoted();

      nowInfo.Teams.RemoveAll(t => promoted.Contains(t));
      nxtInfo.Teams.RemoveAll(t => demoted.Contains(t));

      nxtInfo.Teams.AddRange(promoted);
      nowInfo.Teams.AddRange(demoted);
    }
  }

  private void HandleWorlds()
  {
    TeamInfo team = Store.Global.Get<TeamInfo>();
    List<TeamInfo>[] group = new List<TeamInfo>[3];
    for (int i = 0; i < 3; i++)
    {
      group[i] = new();
    }
    // Seeds three groups from the level-4 league. If the player's team played in it and it has
    // ended, its top three are used, and a top-three player finish also flags day 38 for roster
    // news. Otherwise three teams are drawn at random from the four with the highest Stat.
    Competition league = Store.Global.QuerySingle<Competition>(l => l.Info.Level == 4 && l.Season == Time.Season);
    if (team.Participating == league && league.IsEnd && league.Info.Level == 4)
    {
      if (league.GetRank(team) <= 3)
      {
        Days[38] |= 1 << 4;
        AddNews("worlds_go");
        EventHandler.Publish(new GoWorldsEvent());
      }

      TeamInfo first = league.Teams.Find(t => league.GetRank(t) == 1);
      TeamInfo second = league.Teams.Find(t => league.GetRank(t) == 2);
      TeamInfo third = league.Teams.Find(t => league.GetRank(t) == 3);

      group[0].Add(first);
      group[1].Add(second);
      group[2].Add(third);
    }
    else
    {
      List<TeamInfo> all4 = new(league.Teams);
      all4.Sort((l, r) => r.Stat.CompareTo(l.Stat));
      all4 = all4.Take(4).ToList();
      new UnityRandom().Shuffle(all4);

      group[0].Add(all4[0]);
      group[1].Add(all4[1]);
      group[2].Add(all4[2]);
    }

    // 검증된 챔피언들
    List<TeamInfo> all12 = new(Worlds);
    // Worlds teams are sorted by Stat, highest first, and split into tiers of four. One random
    // team is drawn from each of the first three tiers, and the others in each tier join group 0,
    // 1 or 2 in tier order. The indexing needs at least 12 teams.
    all12.Sort((l, r) => r.Stat.CompareTo(l.Stat));

    var champion = all12.Take(4).ToList().RandomSelect(new UnityRandom());
    var runnerUp = all12.Skip(4).Take(4).ToList().RandomSelect(new UnityRandom());
    var thirdPlace = all12.Skip(8).Take(4).ToList().RandomSelect(new UnityRandom());

    List<TeamInfo> group3 = all12.Skip(12).Take(4).ToList();

    for (int i = 0; i < 4; i++)
    {
      if (all12[i] != champion)
        group[0].Add(all12[i]);
    }
    for (int i = 4; i < 8; i++)
    {
      if (all12[i] != runnerUp)
        group[1].Add(all12[i]);
    }
    for (int i = 8; i < 12; i++)
    {
      if (all12[i] != thirdPlace)
        group[2].Add(all12[i]);
    }
    // The team drawn from the third tier joins the teams ranked 12..15 in the fourth group, so
    // that group can hold up to five teams.
    group3.Add(thirdPlace);

    // 전통적인 월즈
    var comp = Config.Worlds.CreateTournament(group[0], group[1], group[2], group3).CreateCompetition(Time.Season);
    Store.Global.Add(comp);
    Store.Global.Add(new CompetitionChampionStat(comp));

    var schedule = comp.CreateSchedule();
    Store.Global.Add(schedule);
  }

  private void HandleInterview()
  {
    // A flag clears once the streak moves off its trigger value, so a later streak can bring a new
    // interview.
    if (NowSeasonStat.NowWinStreak != 4)
      DoneWinInterview = false;
    if (NowSeasonStat.NowLoseStreak != 3)
      DoneLoseInterview = false;

    // Each check is a 50% roll. A failed roll leaves the flag unset, so the roll is tried again on
    // later days while the streak stays at 4 wins or 3 losses.
    if (NowSeasonStat.NowWinStreak == 4 && !DoneWinInterview && UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5)
    {
      AddInterview("win_streak", new List<int> { 1, 3, 2, 4 }, null);
      DoneWinInterview = true;
    }
    if (NowSeasonStat.NowLoseStreak == 3 && !DoneLoseInterview && UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5)
    {
      AddInterview("lose_streak", new List<int> { 2, 3, 1, 4 }, null);
      DoneLoseInterview = true;
    }
  }

  private void ToNextSeason()
  {
    // Every athlete and team runs its season step before the matches and stats are cleared.
    var players = Store.Global.GetAll<Athlete>();
    var teams = Store.Global.GetAll<TeamInfo>();
    foreach (var player in players)
      player.ProcessSeason();
    foreach (var team in teams)
      team.ProcessSeason();

    ClearData();
    PromoteDemote();

    Time.Season++;
    Time.Day = 1;
    // This season's stats become last season's, and a fresh set starts.
    PreSeasonStat = NowSeasonStat;
    NowSeasonStat = new TFM.ConditionStat();

    // StartSeason fills in the new calendar before day 1 is processed.
    StartSeason();
    ProcessDay();
  }

  private void ClearData()
  {
    // Schedules, game stats and sponsors end with the season. NewsAll keeps only patch news, and
    // News is not trimmed here.
    Store.Global.Clear<MatchSchedule>();
    Store.Global.Clear<GameStat>();
    Sponsers.Clear();
    // 패치 노티피케이션, 이터뷰, 후원 노티피케이션은 시즌 넘어가면 삭제.
    NewsAll = NewsAll.Where(news => news is PatchNews).ToList();
  }
}
