/*
 * Stages the end-of-season awards ceremony as one long coroutine. Start plays the music, takes the
 * stored season result and clears it from the store, then starts AwardRoutine. AwardRoutine runs
 * the champion, runner-up, top scorer and top assist parts, an optional promotion and relegation
 * part and a closing line, then loads InGameScene. Each award part follows the same order: the
 * moderator talks through TextPlayer and characters are spawned into Now. When the text reaches
 * its pause point, the spotlight, a highlight panel and a firework loop run until the dialog
 * closes. Then everything is torn down with ClearAthletes and StopCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Syvovan;

/// <summary>
/// 年终奖场景的总导演
/// </summary>
public class AwardsScenario : MonoBehaviour
{
    /// <summary>
    /// Every logo on the panels is looked up in Symbol by the team's Symbol value.
    /// </summary>
    public TeamLogoConfig LogoConfig;
    public Config Config;
    public AudioClip BGM; //年终大奖BGM

    public Image Blocked; //过场用遮罩
    public GameObject Spotlight; //探照灯
    public Transform LeftCurtain; //幕
    public Transform RightCurtain; //幕

    public Animator Moderator; //主持人动画

    public TextPlayer Player; //对话框

    public string InGameScene; //游戏场景名

    public GameObject AthletePrefab; //队员预制件
    public GameObject CoachPrefab; //教练预制件
    /// <summary>
    /// AddAthletes splits this span into gaps on each side of the centre. Each gap is floored to an
    /// int, so spacing comes out in whole units.
    /// </summary>
    public float Width; //场地宽度
    public float StandY; //队员摆位

    public GameObject WinnerPanel; //冠军队伍高光
    public I18nLabel WinnerHeader; //冠军队伍高光标题
    public Text WinnerTeam; //冠军队名
    public Image WinnerSymbol; //冠军队logo
    public Image WinnerLeague; //冠军队联赛

    public GameObject KillPanel; //得分王高光
    public I18nLabel KillPlayer; //得分王名
    public Text KillTeam; //得分王队名
    public Image KillSymbol; //得分王队logo

    public GameObject AssistPanel; //助攻王高光
    public I18nLabel AssistPlayer; //助攻王名
    public Text AssistTeam; //助攻王队名
    public Image AssistSymbol; //助攻王队logo

    public GameObject UpdownPanel; //升降级队伍高光
    public I18nLabel UpHeader; //升级标题
    public I18nLabel DownHeader; //降级标题
    public GameObject Up; //升Panel
    public GameObject Down; //降Panel
    public Text UpTeam1; //升级队名1
    public Image UpSymbol1; //升都队logo1
    public Text UpTeam2;
    public Image UpSymbol2;
    public Text DownTeam1;
    public Image DownSymbol1;
    public Text DownTeam2;
    public Image DownSymbol2;

    public GameObject FireworkPrefab; //烟花预制件
    public RangeInfo RangeX; //烟花范围横轴
    public RangeInfo RangeY; //烟花范围纵轴

    /// <summary>
    /// 播放BGM，获取结果数据
    /// </summary>
    private void Start()
    {
        AudioHandler.PlayBGM(BGM);
        // The result is read before the store entry is cleared, and AwardRoutine keeps this
        // reference for the whole ceremony.
        var result = Store.Global.Get<TodayData>(0).LastResult;
        Store.Global.Get<TodayData>(0).LastResult = null; //销毁已经查阅过的参数
        StartCoroutine(AwardRoutine(result));
    }

    private readonly List<GameObject> Now = new List<GameObject>(); //记录颁奖时舞台上现参与颁奖典礼的角色

    private IEnumerator AwardRoutine(SeasonResult result)
    {
        // Ease runs a from 0 to 1 and alpha is 1 - a, so the mask goes from opaque to clear over
        // 1.8 s.
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, 1.8f,
            a => Blocked.color = new Color(Blocked.color.r, Blocked.color.g, Blocked.color.b, 1 - a)); //渐亮

        // Yielding the nested IEnumerator makes this routine wait until the curtains finish
        // moving.
        yield return Open(0.8f); //幕启
        yield return new WaitForSeconds(0.5f);

        Moderator.SetBool("Talk", true); //开场
        Player.Play("awards.start",
            new Dictionary<string, string>
            {
                { "season", $"{result.Season}" }, { "league", result.Name }
            });
        // This returns once Chat is hidden, which OnA does through End after the text has finished
        // typing.
        yield return new WaitForTextPlayClosed(Player);
        Moderator.SetBool("Talk", false);

        yield return new WaitForSeconds(0.5f);
        Moderator.SetBool("Talk", true); //冠军播报开始
        Player.Play("awards.win_pre");

        yield return new WaitForTextPlayClosed(Player);
        Moderator.SetBool("Talk", false);

        yield return new WaitForSeconds(0.5f);
        Moderator.SetBool("Talk", true);
        Player.Play("awards.win", new Dictionary<string, string>
        {
            { "league", result.Name }, //联赛名
            { "team", result.Winner.Name }, //冠军队名
            { "item", Config.Items[result.WinnerItemType][result.WinnerItemID].Key }, //冠军队获得的物品
            { "gold", result.WinnerGold.ToString() } //冠军队获得角色币
        });
        // Characters are spawned while the text is still typing, so they are on stage before the
        // pause point.
        AddAthletes(result.Winner); //放置冠军队员
        // IsPlaying is already true here because StartCoroutine runs PlayRoutine up to its first
        // yield inside Play. This wait ends when the text reaches its first '&' pause marker or
        // finishes, whichever comes first.
        yield return new WaitForTextPlayEnd(Player);
        Moderator.SetBool("Talk", false);

        yield return new WaitForSeconds(1.2f);
        // This resumes the typing halted at the pause marker, so the rest of the line plays during
        // the celebration.
        Player.Pause(false);
        Spotlight.SetActive(true); //点亮舞台
        // The loop acts on everything in Now, the coach included, so each object added there needs
        // a SpriteRenderer and an Animator.
        foreach (var now in Now)
        {
            now.GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0);
            now.GetComponent<Animator>().SetTrigger("Play"); //角色跳起来
        }

        // The IEnumerator instance is kept so StopCoroutine can stop this exact loop; RunFirework
        // never ends on its own.
        var firework = RunFirework();
        StartCoroutine(firework); //开始放烟花
        WinnerPanel.SetActive(true);
        WinnerHeader.SetBuildParam(new Dictionary<string, string> { { "league", result.Name } });
        // The league logo is set only here; the runner-up part reuses WinnerPanel and keeps this
        // logo.
        WinnerLeague.sprite = Config.GetCompetitionConfigByLevel(result.Competition.Info.Level).Logo;
        WinnerTeam.text = result.Winner.Name;
        WinnerSymbol.sprite = LogoConfig.Symbol[result.Winner.Symbol];
        Moderator.SetBool("Announcement", true);
        yield return new WaitForTextPlayClosed(Player); //对话结束，关闭探照灯和高光
        Moderator.SetBool("Announcement", false);
        Spotlight.SetActive(false);
        WinnerPanel.SetActive(false);
        ClearAthletes(); //卸载角色
        StopCoroutine(firework); //结束烟花

        yield return new WaitForSeconds(0.8f);
        Moderator.SetBool("Talk", true); //亚军颁奖
        Player.Play("awards.second_pre");
        yield return new WaitForTextPlayClosed(Player);
        Moderator.SetBool("Talk", false);


        yield return new WaitForSeconds(0.5f);
        Moderator.SetBool("Talk", true);
        Player.Play("awards.second", new Dictionary<string, string>
        {
            { "league", result.Name }, //联赛名
            { "team", result.Second.Name }, //亚军队名
            { "item", Config.Items[result.SecondItemType][result.SecondItemID].Key }, //亚军队获得物品
            { "gold", result.SecondGold.ToString() } //亚军队获得角色币
        });
        AddAthletes(result.Second); //亚军队登场
        yield return new WaitForTextPlayEnd(Player);
        Moderator.SetBool("Talk", false);

        yield return new WaitForSeconds(1.2f);
        Player.Pause(false);
        Spotlight.SetActive(true);
        foreach (var now in Now)
        {
            now.GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0);
            now.GetComponent<Animator>().SetTrigger("Play"); //角色跳起来
        }

        firework = RunFirework();
        StartCoroutine(firework); //开始放烟花
        WinnerPanel.SetActive(true);
        // WinnerPanel is reused for the runner-up, so the header key is switched before its
        // parameters are rebuilt.
        WinnerHeader.text = "awards.second_header";
        WinnerHeader.SetBuildParam(new Dictionary<string, string> { { "league", result.Name } });
        WinnerTeam.text = result.Second.Name;
        WinnerSymbol.sprite = LogoConfig.Symbol[result.Second.Symbol];
        Moderator.SetBool("Announcement", true);
        yield return new WaitForTextPlayClosed(Player); //对话结束，关闭探照灯和高光
        Moderator.SetBool("Announcement", false);
        Spotlight.SetActive(false);
        WinnerPanel.SetActive(false);
        ClearAthletes(); //卸载角色
        StopCoroutine(firework); //结束烟花

        Moderator.SetBool("Talk", true); //得分王播报开始
        Player.Play("awards.kill_pre");
        yield return new WaitForTextPlayClosed(Player);
        Moderator.SetBool("Talk", false);

        yield return new WaitForSeconds(0.5f);
        Moderator.SetBool("Talk", true);
        Player.Play("awards.kill", new Dictionary<string, string>
        {
            { "team", result.MostKillTeam.Name }, //得分王所在队伍队名
            { "name", result.MostKill.Name }, //得分王名
            { "gold", result.KillGold.ToString() } //得分王获得角色币
        });
        // A single award winner stands at x = 0, the spot the coach takes in the team parts.
        AddAthlete(result.MostKill); //得分王登场
        yield return new WaitForTextPlayEnd(Player);
        Moderator.SetBool("Talk", false);

        yield return new WaitForSeconds(1.2f);
        Player.Pause(false);
        Spotlight.SetActive(true);
        foreach (var now in Now)
        {
            now.GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0);
            now.GetComponent<Animator>().SetTrigger("Play"); //角色跳起来
        }

        firework = RunFirework();
        StartCoroutine(firework); //开始放烟花
        KillPanel.SetActive(true);
        KillPlayer.SetBuildParam(new Dictionary<string, string>
        {
            { "name", result.MostKill.Name }, { "kill", result.KillCount.ToString() }
        });
        // The panel shows the athlete's own Team, while the narration above uses MostKillTeam.
        KillTeam.text = result.MostKill.Team.Name;
        KillSymbol.sprite = LogoConfig.Symbol[result.MostKill.Team.Symbol];
        Moderator.SetBool("Announcement", true);
        yield return new WaitForTextPlayClosed(Player); //对话结束，关闭探照灯和高光
        Moderator.SetBool("Announcement", false);
        Spotlight.SetActive(false);
        KillPanel.SetActive(false);
        ClearAthletes(); //卸载角色
        StopCoroutine(firework); //结束烟花

        yield return new WaitForSeconds(0.8f);
        Moderator.SetBool("Talk", true); //助攻王播报开始
        Player.Play("awards.assist_pre");
        yield return new WaitForTextPlayClosed(Player);
        Moderator.SetBool("Talk", false);


        yield return new WaitForSeconds(0.5f);
        Moderator.SetBool("Talk", true);
        Player.Play("awards.assist", new Dictionary<string, string>
        {
            { "team", result.MostAssistTeam.Name }, //助攻王所在队伍队名
            { "name", result.MostAssist.Name }, //助攻王名
            { "gold", result.AssistGold.ToString() } //助攻王获得角色币
        });
        AddAthlete(result.MostAssist); //助攻王登场
        yield return new WaitForTextPlayEnd(Player);
        Moderator.SetBool("Talk", false);

        yield return new WaitForSeconds(1.2f);
        Player.Pause(false);
        Spotlight.SetActive(true);
        foreach (var now in Now)
        {
            now.GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0);
            now.GetComponent<Animator>().SetTrigger("Play"); //跳起来
        }

        firework = RunFirework();
        StartCoroutine(firework); //开始放烟花
        AssistPanel.SetActive(true);
        AssistPlayer.SetBuildParam(new Dictionary<string, string>
        {
            { "name", result.MostAssist.Name }, { "assist", result.AssistCount.ToString() }
        });
        AssistTeam.text = result.MostAssist.Team.Name;
        AssistSymbol.sprite = LogoConfig.Symbol[result.MostAssist.Team.Symbol];
        Moderator.SetBool("Announcement", true);
        yield return new WaitForTextPlayClosed(Player); //对话结束，关闭探照灯和高光
        Moderator.SetBool("Announcement", false);
        Spotlight.SetActive(false);
        AssistPanel.SetActive(false);
        ClearAthletes(); //卸载角色
        StopCoroutine(firework); //结束烟花

        yield return new WaitForSeconds(0.8f);
        //检查是否有升降级队伍
        if (result.Promote != null || result.Demote != null) yield return HandleUpDown(result);

        Moderator.SetBool("Talk", true);
        Player.Play("awards.end",
            new Dictionary<string, string>
            {
                { "season", $"{result.Season}" }, { "league", result.Name }
            }); //结束播报
        yield return new WaitForTextPlayClosed(Player);
        Moderator.SetBool("Talk", false);
        yield return new WaitForSeconds(0.8f);
        yield return Close(0.8f); //幕关
        yield return new WaitForSeconds(0.6f);
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, 0.8f,
            a => Blocked.color = new Color(Blocked.color.r, Blocked.color.g, Blocked.color.b, a)); //渐暗
        yield return new WaitForSeconds(0.8f);
        // The scene loads only after the mask has faded back to opaque and a further 0.8 s has
        // passed.
        SceneManager.LoadScene(InGameScene); //回到游戏大厅
    }

    /// <summary>
    /// 检查升降级，并按需播报
    /// </summary>
    /// <param name="result">赛季结果</param>
    private IEnumerator HandleUpDown(SeasonResult result)
    {
        Moderator.SetBool("Talk", true);
        Player.Play("awards.updown_pre");
        yield return new WaitForTextPlayClosed(Player);
        Moderator.SetBool("Talk", false);

        yield return new WaitForSeconds(0.5f);

        // A null or empty list hides only its own half. A non-empty list must hold at least two
        // teams, because indexes 0 and 1 are read.
        if (result.Promote == null || result.Promote.Count == 0)
            Up.SetActive(false);
        else
        {
            // Either branch shows UpdownPanel, so it appears when at least one side has teams.
            UpdownPanel.SetActive(true);
            UpHeader.SetBuildParam(new Dictionary<string, string> { { "league", result.NextName } });
            UpTeam1.text = result.Promote[0].Name; //升级队伍一
            UpSymbol1.sprite = LogoConfig.Symbol[result.Promote[0].Symbol];
            UpTeam2.text = result.Promote[1].Name; //升级队伍二
            UpSymbol2.sprite = LogoConfig.Symbol[result.Promote[1].Symbol];
        }

        if (result.Demote == null || result.Demote.Count == 0)
            Down.SetActive(false);
        else
        {
            UpdownPanel.SetActive(true);
            DownHeader.SetBuildParam(new Dictionary<string, string> { { "league", result.PreName } });
            DownTeam1.text = result.Demote[0].Name; //降级队伍一
            DownSymbol1.sprite = LogoConfig.Symbol[result.Demote[0].Symbol];
            DownTeam2.text = result.Demote[1].Name; //降级队伍二
            DownSymbol2.sprite = LogoConfig.Symbol[result.Demote[1].Symbol];
        }

        // Narration comes after both halves are filled, so the panel is complete while the
        // moderator speaks. Promotion is announced before relegation, and each waits for its
        // dialog to close.
        if (result.Promote != null && result.Promote.Count > 0)
        {
            Moderator.SetBool("Talk", true);
            Player.Play("awards.up", new Dictionary<string, string>
            {
                { "league", result.NextName }, //升级联赛名
                { "team1", result.Promote[0].Name }, //升级队伍一队名
                { "team2", result.Promote[1].Name } //升级队伍二队名
            });
            yield return new WaitForTextPlayClosed(Player); //升级讲解
            Moderator.SetBool("Talk", false);

            yield return new WaitForSeconds(0.5f);
        }

        if (result.Demote != null && result.Demote.Count > 0)
        {
            Moderator.SetBool("Talk", true);
            Player.Play("awards.down", new Dictionary<string, string>
            {
                { "league", result.PreName }, //降级联赛名
                { "team1", result.Demote[0].Name }, //降级队伍一队名
                { "team2", result.Demote[1].Name } //降级队伍二队名
            });
            yield return new WaitForTextPlayClosed(Player); //降级讲解
        }

        Moderator.SetBool("Talk", false);
        UpdownPanel.SetActive(false); //升降结束
        yield return new WaitForSeconds(0.8f);
    }

    private IEnumerator Close(float duration)
    {
        // Here p eases from 0 to 90 and each curtain sits at ±(90 - p). At p = 45 they are at -45
        // and 45, and they meet at 0 when done.
        yield return UIAnimations.Ease(0, 90, EasingFunction.Ease.EaseOutQuad, duration,
            p =>
            {
                LeftCurtain.localPosition = new Vector2(-(90 - p), 0);
                RightCurtain.localPosition = new Vector2(90 - p, 0);
            });
    }

    private IEnumerator Open(float duration)
    {
        // This mirrors Close: the curtains start at the centre and move out to -90 and 90 in local
        // units.
        yield return UIAnimations.Ease(0, 90, EasingFunction.Ease.EaseOutQuad, duration,
            p =>
            {
                LeftCurtain.localPosition = new Vector2(-p, 0);
                RightCurtain.localPosition = new Vector2(p, 0);
            });
    }

    /// <summary>
    /// 颁奖队伍登场
    /// </summary>
    /// <param name="team">颁奖队信息</param>
    private void AddAthletes(TeamInfo team)
    {
        // Only FirstTeam members are used, in the order team.Athletes holds them.
        var athletes = team.Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList(); //取队伍内的一队队员
        // Integer division puts the smaller half on the left: 5 players give 2 left and 3 right,
        // and 0 players leave only the coach.
        var leftNum = athletes.Count / 2; //分出左边队员
        var rightNum = athletes.Count - leftNum; //右边队员
        // Each side divides Width into count + 1 gaps, floored; with Width 10, 2 left gives 3 and
        // 3 right gives 2.
        var leftInterval = Mathf.FloorToInt(Width / (leftNum + 1));
        var rightInterval = Mathf.FloorToInt(Width / (rightNum + 1));

        for (var i = 0; i < leftNum; i++)
        {
            var athleteObj = Instantiate(AthletePrefab); //放置左边队员
            // Left x runs from -leftNum * interval up to -interval, so the example gives -6 and
            // -3, keeping x = 0 free.
            athleteObj.transform.position = new Vector3((i - leftNum) * leftInterval, StandY);
            athleteObj.GetComponent<HairMover>().Init(athletes[i]);
            // Sorting order alternates 0 and 1 by index across both sides.
            athleteObj.GetComponent<SpriteRenderer>().sortingOrder = i % 2;
            Now.Add(athleteObj);
        }

        for (var i = leftNum; i < leftNum + rightNum; i++)
        {
            var athleteObj = Instantiate(AthletePrefab); //放置右边队员
            // Because i starts at leftNum, i + 1 - leftNum counts 1, 2, 3 to the right, giving 2,
            // 4 and 6 in the example.
            athleteObj.transform.position = new Vector3((i + 1 - leftNum) * rightInterval, StandY);
            athleteObj.GetComponent<HairMover>().Init(athletes[i]);
            athleteObj.GetComponent<SpriteRenderer>().sortingOrder = i % 2;
            Now.Add(athleteObj);
        }

        //放置教练
        var coachObj = Instantiate(CoachPrefab);
        coachObj.GetComponent<CoachHairMover>().Team = team.ID;
        // The coach stands at the centre and is added to Now, so it jumps and is cleared with the
        // athletes.
        coachObj.transform.position = new Vector3(0, StandY);
        Now.Add(coachObj);
    }

    /// <summary>
    /// 颁发单人奖励的队员登场
    /// </summary>
    private void AddAthlete(Athlete athlete)
    {
        var obj = Instantiate(AthletePrefab);
        obj.transform.position = new Vector3(0, StandY);
        obj.GetComponent<HairMover>().Init(athlete);
        // The object is added to Now so the celebration loop animates it and ClearAthletes removes
        // it.
        Now.Add(obj);
    }

    /// <summary>
    /// 颁奖队伍和颁奖对象退场
    /// </summary>
    private void ClearAthletes()
    {
        foreach (var now in Now) Destroy(now);

        // Clearing after destroying keeps destroyed objects out of Now, where the next part's loop
        // would otherwise reach them.
        Now.Clear();
    }

    private IEnumerator RunFirework()
    {
        // Each pass fires three spaced 0.1 s apart, then rests 0.6 s, giving three fireworks every
        // 0.8 s until the caller stops it.
        while (true)
        {
            CreateFirework();
            yield return new WaitForSeconds(0.1f);
            CreateFirework();
            yield return new WaitForSeconds(0.1f);
            CreateFirework();
            yield return new WaitForSeconds(0.6f);
        }
    }

    /// <summary>
    /// 添加烟花特效
    /// </summary>
    private void CreateFirework()
    {
        var obj = Instantiate(FireworkPrefab);
        obj.GetComponent<DestroyAfter>().Set(1.5f);
        // Each firework gets 1.5 through DestroyAfter and is placed at a point drawn from RangeX
        // and RangeY.
        obj.transform.position = new Vector3(RangeX.RandomFloat(), RangeY.RandomFloat());
    }
}
