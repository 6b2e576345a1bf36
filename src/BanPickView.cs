/*
 * Runs the pre-match ban/pick screen. It lists one patch's champions, filtered by category, and
 * lets the two teams ban and then pick in a fixed turn order, reporting each choice to the match
 * handler. Init resets all state. ChangeState then prepares every turn: it updates ban slots,
 * athlete highlights and the header, and starts either AutoSelect for an AI team or an optional
 * countdown for the player. Each choice passes through Select and SelectRoutine, which animate it,
 * record it, advance Stage and call ChangeState again. After the last pick the view locks and
 * hands off to Handler.InitMatch. DeathIndicator shows a respawn countdown.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

//밴픽 창
public class BanPickView : MonoBehaviour
{
    public InputHandler Input;		//입력 처리기
    public MatchHandler Handler;    //매치 정보 저장소
    public TutorialHandler Tutorial;    //튜토리얼 핸들러
    public Config Config;			//정적 데이터

    public GameObject BanPickSlot;      //챔피언 선택 버튼 원형
    public UIList View;				//챔피언 리스트 표시
    public I18nLabel StateLabel;    //설명 글
    public I18nLabel StageLabel;      //밴, 픽 진행 단계 글
    public BanPickInfo Info;		//정보 보여주는 종합 창
    public Image Turn;				//누구 차례인지 표시할 UI
    public Sprite BlueTurn;			//블루팀 차례일 때
    public Sprite RedTurn;			//레드팀 차례일 때
    public List<Button> TagButtons;

    public CanvasGroup BlueGroup;   //선택 종료를 위해 블루팀 버튼을 꺼버리는 canvasgroup
    public CanvasGroup RedGroup;    //선택 종료를 위해 레드팀 버튼을 꺼버리는 canvasgroup
    public GameObject BlueArrow;    //블루팀 차례 화살표
    public GameObject RedArrow;     //레드팀 차례 화살표

    public BanSlot BlueBan1;        //블루팀 첫 번째 밴 슬롯
    public BanSlot RedBan1;         //레드팀 첫 번째 밴 슬롯
    public BanSlot BlueBan2;        //블루팀 두 번째 밴 슬롯
    public BanSlot RedBan2;         //레드팀 두 번째 밴 슬롯

    public AudioClip BanSfx;        //밴 소리
    public AudioClip PickSfx;       //픽 소리

    //아래 두 오브젝트로 밴/픽창 표시와 남은 시간 표시를 전환함.
    public GameObject RemainTimePanel;
    public GameObject Bans;
    public Text TimeLabel;

    /// <summary>
    /// Bans per match: 4 with four players, otherwise 2. This matches Init, which only shows the
    /// second pair of ban slots for four players.
    /// </summary>
    private int BanStage { get { return PlayerCount == 4 ? 4 : 2; } }
    /// <summary>
    /// Picks per match, two per player; e.g. 3 players give 6, the length of the matching Turns
    /// row.
    /// </summary>
    private int PickStage { get { return PlayerCount * 2; } }


    /// <summary>
    /// 1-based step within the current State; it restarts at 1 when bans end and picks begin.
    /// </summary>
    private int Stage = 1;		//현재 스테이지
    #region Content
    /// <summary>
    /// Pick order, indexed by PlayerCount - 2 and then Stage - 1, so the rows cover 2, 3 and 4
    /// players with 4, 6 and 8 turns. With 3 players the order is Blue, Red, Red, Blue, Blue, Red.
    /// Bans do not use this table.
    /// </summary>
    private readonly List<List<TeamType>> Turns = new List<List<TeamType>>(){ 
        new List<TeamType>(){TeamType.Blue, TeamType.Red, 
            TeamType.Blue, TeamType.Red}, 
        new List<TeamType>(){TeamType.Blue, TeamType.Red, 
            TeamType.Red, TeamType.Blue, TeamType.Blue, TeamType.Red},
        new List<TeamType>(){TeamType.Blue, TeamType.Red,
            TeamType.Red, TeamType.Blue, TeamType.Red, TeamType.Blue, TeamType.Blue, TeamType.Red}
    };


    #endregion


    private void Start()
    {
        // Shoulder buttons cycle the champion category, but only while the player's team is on
        // turn and the view accepts input.
        Input.BindButton(ButtonType.LB, (h) => OnMyTeam() && GetComponent<CanvasGroup>().interactable, OnLB);
        Input.BindButton(ButtonType.RB, (h) => OnMyTeam() && GetComponent<CanvasGroup>().interactable, OnRB);
    }

    //현재 누구의 차례인지
    private TeamType NowTeamType
    {
        get
        {
            // During bans the teams alternate, Blue on odd stages and Red on even ones.
            if (State == BanPickState.Ban)
            {
                if (Stage % 2 == 1)
                    return TeamType.Blue;
                else
                    return TeamType.Red;
            }
            else
            {
                // Only valid while Stage is 1..PickStage; IsMyTurn guards against the value past
                // the last pick.
                return Turns[PlayerCount - 2][Stage - 1];
            }
        }
    }

    //현재 누구의 차례인지(팀 정보 리턴)
    private TeamInfo NowTeam
    {
        get
        {
            var type = NowTeamType;
            if (type == TeamType.Blue)
                return Handler.BlueTeam;
            else
                return Handler.RedTeam;
        }
    }

    //현재 밴픽하는 사람의 차례인 경우 참 반환
    public bool IsMyTurn()
    {
        // Once picks are over, Stage exceeds PickStage and NowTeam would index past the end of the
        // Turns row, so this returns early.
        if (State == BanPickState.Pick && Stage > PickStage)
            return false;

        // A team ID of 0 marks the team the player controls; ChangeState sends any other ID to
        // AutoSelect.
        return NowTeam.ID == 0;
    }

    //현재 차례인 팀이 플레이어가 조종하는 팀일 경우
    private bool OnMyTeam()
    {
		// The input binds call this, so it also rejects input outside the BanPick phase.
		if(Handler.Phase != MatchPhase.BanPick)
			return false;
			
        return IsMyTurn();
    }

    public void OnRB()
    {
        // Rebuilds the list for the next category and refocuses this UI element so pad navigation
        // stays inside the view.
        InitSlots(NowCategory.Next());
        GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
    }

    public void OnLB()
    {
        // Same as OnRB, moving to the previous category.
        InitSlots(NowCategory.Prev());
        GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
    }

    /// <summary>
    /// Names banned so far by both teams; InitSlots uses this list to re-mark slots after each
    /// rebuild.
    /// </summary>
    private List<string> Ban        //선택된 밴
        = new List<string>();

    /// <summary>
    /// Pick names in the order made; position plus one is the pick number shown on a slot.
    /// </summary>
    private List<string> BluePick   //블루팀 픽
        = new List<string>();
    private List<string> RedPick    //레드팀 픽
        = new List<string>();
    /// <summary>
    /// 0-based index of the next Blue pick, passed to Handler.SelectChampion.
    /// </summary>
    private int BlueCount;			//블루팀 몇 번째 픽인지
    private int RedCount;			//레드팀 몇 번째 픽인지
    private int PlayerCount;		//밴픽하는 플레이어가 몇 명인지(1v1, 2v2)
    private int Patch;              //밴픽하는 데이터의 패치 번호
    private BanPickState State;     //현재 밴/픽 상태
    private TeamType PlayerTeam;    //플레이어가 조종하는 팀
    private ChampionCategory NowCategory;   //현재 표시 중인 챔피언 분류

    /// <summary>
    /// Resets the view for a new ban/pick. Input is disabled here; within this class only
    /// SelectRoutine and the tutorial callbacks turn it back on. The patch needs at least one
    /// champion, since the info panel is filled from the first slot.
    /// </summary>
    public void Init(int playerCount, int patch, TeamType playerTeam)
    {
        GetComponent<CanvasGroup>().interactable = false;
        Patch = patch;
        PlayerTeam = playerTeam;
        PlayerCount = playerCount;
        State = BanPickState.Ban;
        Stage = 1;
        BlueCount = RedCount = 0;
        // LastOn and NextChange restart the athlete highlight sequence at the first PickOn group
        // and stage 1.
        LastOn = 0;
        NextChange = 1;

        Ban.Clear();
        BluePick.Clear();
        RedPick.Clear();

        BlueBan1.Off();
        RedBan1.Off();
        // Four players ban twice per team, so both second ban slots are reset; otherwise they are
        // hidden, matching BanStage 2.
        if(playerCount == 4) {
            BlueBan2.Off();
            RedBan2.Off();
        }
        else {
            BlueBan2.gameObject.SetActive(false);
            RedBan2.gameObject.SetActive(false);
        }

        InitSlots(ChampionCategory.Total);
        RebuildHeader();

        InputHandler.Focused = null;
        Info.Init(View.Data[0].GetComponent<BanPickSlot>().GetInfo());
    }

    public void InitSlots(int categoryInt)
    {
        InitSlots((ChampionCategory)categoryInt);
    }

    /// <summary>
    /// Rebuilds the champion list for one category, with Total showing every champion of the patch.
    /// Slots are made fresh, so ban and pick marks are re-applied from Ban, BluePick and RedPick;
    /// this keeps them across category changes.
    /// </summary>
    public void InitSlots(ChampionCategory category)
    {
        NowCategory = category;

        List<ChampionInfo> Champions = Config.Game.GetChampionsByPatch(Patch)
            .Where((c) => NowCategory == ChampionCategory.Total || c.Category == NowCategory)
            .ToList();

        View.Init(BanPickSlot, (obj, data) =>
        {
            var view = Config.GetEntityViewInfo(data.Name);

            var slot = obj.GetComponent<BanPickSlot>();
            slot.Init(this, view, PlayerTeam);

            if (Ban.Contains(data.Name))
                slot.BanSlot();

            if (BluePick.Contains(data.Name))
                slot.BluePickSlot(BluePick.FindIndex((s) => s == data.Name) + 1);

            if (RedPick.Contains(data.Name))
                slot.RedPickSlot(RedPick.FindIndex((s) => s == data.Name) + 1);
        }, Champions);

        View.FitHeight();

        // Enables every tab, then disables the one for the shown category. TagButtons must
        // therefore be ordered Total, Melee, Ranger, Magic, Priest, Assassin. Any other category
        // leaves all tabs enabled.
        foreach (var b in TagButtons)
            b.interactable = true;

        switch (NowCategory)
        {
            case ChampionCategory.Total:
                TagButtons[0].interactable = false;
                break;
            case ChampionCategory.Melee:
                TagButtons[1].interactable = false;
                break;
            case ChampionCategory.Ranger:
                TagButtons[2].interactable = false;
                break;
            case ChampionCategory.Magic:
                TagButtons[3].interactable = false;
                break;
            case ChampionCategory.Priest:
                TagButtons[4].interactable = false;
                break;
            case ChampionCategory.Assassin:
                TagButtons[5].interactable = false;
                break;
        }
    }

    //선수 강조 표시가 바뀌는 다음 스테이지
    private int NextChange = 1;
    /// <summary>
    /// Groups of athletes enlarged together during picks, indexed by PlayerCount - 2 and then
    /// LastOn. Each group lasts as many pick stages as it has entries. With 3 players the sizes 1,
    /// 2, 2, 1 switch at stages 1, 2, 4 and 6, matching the Turns row.
    /// </summary>
    private readonly List<List<List<(TeamType, int)>>> PickOn = new List<List<List<(TeamType, int)>>>()
    {
        new List<List<(TeamType, int)>> {
                new List<(TeamType, int)>() { (TeamType.Blue, 0) },
                new List<(TeamType, int)>() { (TeamType.Red, 0) },
                new List<(TeamType, int)>() { (TeamType.Blue, 1) },
                new List<(TeamType, int)>() { (TeamType.Red, 1) }
        },
        new List<List<(TeamType, int)>> {
            new List<(TeamType, int)>() { (TeamType.Blue, 0) },
            new List<(TeamType, int)>() { (TeamType.Red, 0), (TeamType.Red, 1) },
            new List<(TeamType, int)>() { (TeamType.Blue, 1), (TeamType.Blue, 2) },
            new List<(TeamType, int)>() { (TeamType.Red, 2) }
        },
        new List<List<(TeamType, int)>> {
            new List<(TeamType, int)>() { (TeamType.Blue, 0)  },
            new List<(TeamType, int)>() { (TeamType.Red, 0), (TeamType.Red, 1) },
            new List<(TeamType, int)>() { (TeamType.Blue, 1) },
            new List<(TeamType, int)>() { (TeamType.Red, 2) },
            new List<(TeamType, int)>() { (TeamType.Blue, 2), (TeamType.Blue, 3) },
            new List<(TeamType, int)>() { (TeamType.Red, 3) }
        }
    };

    //몇 번째 강조 표시 묶음까지 켜졌는지
    private int LastOn;

    public void Focus(BanPickSlot slot)
    {
        Info.Init(slot.GetInfo());
    }

    /// <summary>
    /// Entry point for every choice, whether from a slot, the timeout or the AI; the work runs as a
    /// coroutine so animations can finish.
    /// </summary>
    public void Select(BanPickSlot slot)
    {
        StartCoroutine(SelectRoutine(slot));
    }

    private IEnumerator SelectRoutine(BanPickSlot slot)
    {
		//타임 아웃 코루틴 정지
        if(RunningTimeRoutine != null)
        {
            // Stopping the countdown first keeps the timeout from calling RandomSelect on top of
            // this choice.
            StopCoroutine(RunningTimeRoutine);
            RunningTimeRoutine = null;
        }

		//한 번에 하나만 선택할 수 있으므로 선택하면 잠시 슬롯 창을 막음
        EventSystem.current.SetSelectedGameObject(null);
        var group = GetComponent<CanvasGroup>();
        // Blocks further choices until the animation ends and ChangeState runs.
        group.interactable = false;

		//선택에 의하여 스크롤을 조절
        var rect = slot.GetComponent<RectTransform>();
        // Scrolls so the slot's span is visible; e.g. a slot at y -300 with height 100 gives the
        // range 300 to 400.
        float curY = -rect.anchoredPosition.y;
        float desY = -rect.anchoredPosition.y + rect.rect.height;
        View.AdjustY(curY, desY);


        //밴일 경우
        if (State == BanPickState.Ban)
        {
            Ban.Add(slot.GetInfo().Name);
            AudioHandler.PlayOneShot(BanSfx, 0.65f);
            yield return slot.BanRoutine();

            // NowTeamType is read before Stage advances, so the ban is credited to the team whose
            // turn it was.
            Handler.BanChampion(NowTeamType, slot.GetInfo().Name);

            ++Stage;

			//BAN 단계가 끝났을 때
            if (Stage > BanStage)
            {
                // After the last ban, e.g. Stage 3 with BanStage 2, the count restarts at 1 for
                // the first pick.
                Stage = 1;
                State = BanPickState.Pick;
            }
        }
        //픽인 경우
        else
        {
            if (NowTeamType == TeamType.Blue)
            {
                BluePick.Add(slot.GetInfo().Name);
                
                AudioHandler.PlayOneShot(PickSfx, 1.6f);
                // BluePick.Count is the 1-based number shown, while BlueCount is the 0-based index
                // given to the handler; the first Blue pick passes 1 and 0.
                yield return slot.BluePickRoutine(BluePick.Count);

                Handler.SelectChampion(NowTeamType, BlueCount, slot.GetInfo().Name);
                BlueCount += 1;
            }
            else
            {
                RedPick.Add(slot.GetInfo().Name);

                AudioHandler.PlayOneShot(PickSfx, 1.6f);
                yield return slot.RedPickRoutine(RedPick.Count);

                Handler.SelectChampion(NowTeamType, RedCount, slot.GetInfo().Name);
                RedCount += 1;
            }

            Stage++;
        }

        // Input comes back before ChangeState, which may disable it again for an AI turn, a
        // tutorial or the end.
        group.interactable = true;
        ChangeState();
    }

    /// <summary>
    /// Fills the ban slot for the current Stage: 1 is Blue's first, 2 Red's first, 3 Blue's second,
    /// 4 Red's second, the same alternation as NowTeamType.
    /// </summary>
    public void ApplyBan(EntityViewInfo entityViewInfo)
    {
        BanSlot slot = null;

        if(Stage == 1)
            slot = BlueBan1;

        if(Stage == 2)
            slot = RedBan1;

        if(Stage == 3)
            slot = BlueBan2;

        if(Stage == 4)
            slot = RedBan2;

        slot.Init(entityViewInfo);
    }

    private void Update()
    {
        // Keeps the info panel on whichever slot the UI currently selects, every frame.
        if(View.Selected && View.Selected.GetComponent<BanPickSlot>())
            Focus(View.Selected.GetComponent<BanPickSlot>());
    }

    /// <summary>
	/// LateUpdate is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void LateUpdate()
    {
	//스크롤바 값이 중간에 머물지 않도록 양 끝으로 보냅니다.
        var rt = View.GetComponentInChildren<Scrollbar >();
        // Snaps a scrollbar resting between the ends: 0.7 becomes 0 and 0.3 becomes 1. Values from
        // 0.45 to 0.55, or within 0.05 of an end, stay.
        if(rt && rt.value >= 0.55f && rt.value < 0.95f)
            rt.value = 0;

        if(rt && rt.value <= 0.45f && rt.value > 0.05f)
            rt.value = 1;
    }

	/// <summary>
	/// Updates the turn sprite, the arrows and the help text, whose values are localization keys.
	/// The generic ban/pick help shows when the team on turn is the player's; otherwise a
	/// team-specific text shows. This reads NowTeamType, so it must not run after the last pick;
	/// ChangeState returns before calling it then.
	/// </summary>
	private void RebuildHeader()
	{

		if(NowTeamType == TeamType.Blue)
		{
			//설명 글 출력
			this.Turn.sprite = BlueTurn;
			BlueArrow.SetActive(true);
			RedArrow.SetActive(false);

			if(PlayerTeam == TeamType.Blue)
				StateLabel.text = State == BanPickState.Ban ? "match.ban_pick.help.ban" : "match.ban_pick.help.pick";				
			else
				StateLabel.text = State == BanPickState.Ban ? "match.ban_pick.help.blue_ban" : "match.ban_pick.help.blue_pick";
		}

		else
		{
			//설명 글 출력
			this.Turn.sprite = RedTurn;
			BlueArrow.SetActive(false);
			RedArrow.SetActive(true);

			if(PlayerTeam == TeamType.Red)
				StateLabel.text = State == BanPickState.Ban ? "match.ban_pick.help.ban" : "match.ban_pick.help.pick";
			else
				StateLabel.text = State == BanPickState.Ban ? "match.ban_pick.help.red_ban" : "match.ban_pick.help.red_pick";
		}

		//밴픽 진행도
		if(State == BanPickState.Ban)
		{
			StageLabel.text = "match.ban_pick.stage.ban";
			// The stage counter shows Stage out of BanStage, e.g. 2 of 4.
			StageLabel.SetBuildParam(new Dictionary<string, string> {
				{"stage", Stage.ToString()},
				{"total", BanStage.ToString()}
			});
		}
		else
		{
			StageLabel.text = "match.ban_pick.stage.pick";
			StageLabel.SetBuildParam(new Dictionary<string, string> {
				{"stage", Stage.ToString()},
				{"total", PickStage.ToString()}
			});
		}
	}

    /// <summary>
    /// Countdown shown in place of the ban slots; when it runs out, a random choice is made. The
    /// loop runs down to -1 with the label clamped at 0, so 3 shows 3, 2, 1, 0, 0 and selects after
    /// 5 seconds.
    /// </summary>
    private IEnumerator TimeRoutine(int sec)
    {
        Bans.SetActive(false);
        RemainTimePanel.SetActive(true);

        while (sec >= -1)
        {
            TimeLabel.text = string.Format("{0}", Mathf.Max(sec, 0));
            yield return new WaitForSeconds(1);
            sec -= 1;
        }

        RandomSelect();
    }

    private void RandomSelect()
    {
        // Chooses among unselected slots shown in the current category, or in Total when none remain there.
        if (View.Data.All((d) => d.GetComponent<BanPickSlot>().Selected))
        {
            InitSlots(ChampionCategory.Total);
        }
        // The list is taken after the possible rebuild, so it comes from the champions actually
        // shown.
        var unSelected = View.Data.Where((d) => d.GetComponent<BanPickSlot>().Selected == false).ToList();
        Select(unSelected.RandomSelect(new UnityRandom()).GetComponent<BanPickSlot>());
    }

    private IEnumerator Complete()
    {
        // Gives the last pick 2 seconds on screen before the match starts.
        yield return new WaitForSeconds(2);
        Handler.InitMatch();
    }

    /// <summary>
    /// Chooses for an AI team. It waits for the BanPick phase, asks the handler for a champion, and
    /// pads the delay to at least 2 seconds: an answer after 0.5 seconds waits 1.5 more. The chosen
    /// slot is found by name in the current list and goes through Select like a player's choice.
    /// </summary>
    private IEnumerator AutoSelect()
    {
		GetComponent<CanvasGroup>().interactable = false;	//선택하지 못하게
		while(Handler.Phase != MatchPhase.BanPick)			//밴픽 단계가 될 때까지 대기
			yield return null;
			
        //최소 2초 딜레이를 보장하도록 코드를 작성했다
        Stopwatch watch = new Stopwatch();
        watch.Start();

        string name = "";

        if (State == BanPickState.Pick)
        {
            var t = Handler.AutoPick(NowTeamType);
            yield return t;
            name = t.Result;
        }
        else
        {
            var t = Handler.AutoBan(NowTeamType);
            yield return t;
            name = t.Result;
        }

        watch.Stop();

        float time = (float)watch.Elapsed.TotalSeconds;
        if (time <= 2)
            yield return new WaitForSeconds(2 - time);

        var select = View.Data.Find((s) => s.GetComponent<BanPickSlot>().GetInfo().Name == name);
        Select(select.GetComponent<BanPickSlot>());
    }

    /// <summary>
    /// Prepares the turn given by State and Stage, and is called at the end of each SelectRoutine.
    /// It stops the previous turn's countdown and shows the ban slots again.
    /// </summary>
    public void ChangeState()
    {
        Bans.SetActive(true);
        RemainTimePanel.SetActive(false);
        if(RunningTimeRoutine != null) {
            StopCoroutine(RunningTimeRoutine);
            RunningTimeRoutine = null;
        }
	//모두 끝났다면
        if (State == BanPickState.Pick && Stage > PickStage)
        {
            //블루, 레드팀 버튼 비활성화
            BlueGroup.interactable = false;
            RedGroup.interactable = false;
            GetComponent<CanvasGroup>().interactable = false;
            // Every athlete returns to normal size and Complete starts the match after a delay.
            // The method returns before NowTeamType is read.
            foreach (var p in Handler.BlueAthletes)
                p.TurnSmall();

            foreach (var p in Handler.RedAthletes)
                p.TurnSmall();

            StartCoroutine(Complete());
            return;
        }

        // init marks turns that need a fresh Total list: every ban turn, and every pick stage
        // where the highlighted group changes.
        bool init = false;
        if (State == BanPickState.Ban)
        {
            // Shows the empty ban slot for this stage.
            if(Stage == 1)
                BlueBan1.OnTurn();
            if(Stage == 2)
                RedBan1.OnTurn();
            if(Stage == 3)
                BlueBan2.OnTurn();
            if(Stage == 4)
                RedBan2.OnTurn();
            init = true;
        }

        // NextChange is the first stage of the next highlight group. The previous group, LastOn -
        // 1, is shrunk, the group at LastOn is enlarged, and NextChange moves past its size. With
        // 2 players every group has one entry, so this runs on every pick.
        if (State == BanPickState.Pick && Stage == NextChange)
        {
            init = true;

            if (LastOn > 0)
            {
                var off = PickOn[PlayerCount - 2][LastOn - 1];
                foreach (var p in off)
                {
                    var team = p.Item1;
                    var i = p.Item2;
                    if (team == TeamType.Blue)
                        Handler.BlueAthletes[i].TurnSmall();
                    else
                        Handler.RedAthletes[i].TurnSmall();
                }
            }

            var on = PickOn[PlayerCount - 2][LastOn];
            foreach (var p in on)
            {
                var team = p.Item1;
                var i = p.Item2;
                if (team == TeamType.Blue)
                    Handler.BlueAthletes[i].TurnLarge();
                else
                    Handler.RedAthletes[i].TurnLarge();
            }

            NextChange += on.Count;
            LastOn++;
        }

        RebuildHeader();

        // Seconds per turn from global data; missing data gives 0, which turns the countdown off.
        int sec = Store.Global.Get<GamePlusData>(0)?.BanpickTime ?? 0;

         //밴 단계이거나 새로운 선수가 나왔을 경우에만 초기화를 함.
         if (init)
         {
             InitSlots(ChampionCategory.Total);
         }

        var group = GetComponent<CanvasGroup>();
		//다음으로 진행해야 할 플레이어가 AI일 경우
        if (NowTeam.ID != 0)
        {
            // AI turn: AutoSelect makes the choice after its delay.
            StartCoroutine(AutoSelect());
        }
        //다음으로 진행해야 할 팀이 조종하는 팀일 경우
        else
        {
            // With a pad, focus goes to the first slot so the player can navigate at once.
            if (InputHandler.IsPad)
                InputHandler.Focused = View.Data[0];
        }

        // The countdown runs only on the player's turn, so AI turns never time out.
        if(IsMyTurn() && sec > 0) {
            RunningTimeRoutine = TimeRoutine(sec);
            StartCoroutine(RunningTimeRoutine);
        }

        //튜토리얼 적용
        if (Store.Global.Get<TodayData>(0).IsPlayTutorial || !IsMyTurn())
            return;

        // Reached only on the player's turn, when IsPlayTutorial is false. Each tutorial plays
        // once per flag: input stays locked until its callback re-enables it and sets the flag.
        // Init does not reset these flags.
        View.GetComponent<ScrollRect>().enabled = true;
        if (State == BanPickState.Ban && PlayBanTutorial == false)
        {
            group.interactable = false;
            Tutorial.Ban(() =>
            {
                group.interactable = true;
                PlayBanTutorial = true;
            });

            return;
        }

        if (State == BanPickState.Pick && PlayPickTutorial == false)
        {
            group.interactable = false;
            Tutorial.Pick(() =>
            {
                group.interactable = true;
                PlayPickTutorial = true;
            });

            return;
        }
    }

    public bool PlayBanTutorial;
    public bool PlayPickTutorial;

    /// <summary>
    /// Held so SelectRoutine and ChangeState can stop the running countdown.
    /// </summary>
    private IEnumerator RunningTimeRoutine;
}

public class DeathIndicator : MonoBehaviour
{
    public Config Config;
    public Image Champion;
    public Text RespawnTime;

    public void Init(string champ, int sec)
    {
        Champion.sprite = Config.GetEntityViewInfo(champ).ViewPrefab.GetComponent<SpriteRenderer>().sprite;

        StartCoroutine(Routine(sec));
    }

    /// <summary>
    /// Counts down once per second. The label reaches 0 and the object is destroyed in the same
    /// step, so 3 shows 3, 2 and 1 for a second each.
    /// </summary>
    private IEnumerator Routine(int sec)
    {
        RespawnTime.text = sec.ToString();
        while (sec > 0)
        {
            yield return new WaitForSeconds(1);
            sec -= 1;
            RespawnTime.text = sec.ToString();
        }
        Destroy(gameObject);
    }
}
