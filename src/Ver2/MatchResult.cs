/*
 * MonoBehaviours for result and stat screens: a playoff result, a worlds bracket whose connector
 * line is animated through shader properties, a champion ranking popup, a team match row with
 * bans, and a warning toggled by sub-objects. Each Init fills its view from game data, and the two
 * result screens then focus their UIElement and run the reward display.
 */
using System.Collections;
using System.Collections.Generic;
using Ver2;

using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
  public class MatchResultPlayoff : MonoBehaviour
  {
    public PlayoffView View;
    public MatchResultReward Earn;
    public void Init()
    {
      View.Init();
      GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
      Earn.Run();
    }
  }

  public class MatchResultWorlds : MonoBehaviour
  {
    public MatchResultReward Earn;
    public TeamLogoConfig LogoConfig;
    public List<WorldsSlot> R16;
    public List<WorldsSlot> R8;
    public List<WorldsSlot> R4;
    public List<WorldsSlot> Final;
    public Image Line;
    public void Init()
    {
      // Looks up the single Tournament for the current season. Its Matches[0] to Matches[3] are
      // laid out into R16, R8, R4 and Final.
      var today = Store.Global.Get<TodayData>();
      var season = today.Time.Season;
      var worlds = Store.Global.QuerySingle<Competition>((Competition t) => t is Tournament && t.Season == season) as Tournament;

      // Two bracket states are built. "last" counts only IsPlaying matches dated before today, and
      // "now" counts every IsPlaying match. Progress numbers matches from 1 in R16, from 9 in R8,
      // from 13 in R4, and 15 for the final. Winners is a bitmask using bits i, i+8, i+12 and 14,
      // with a bit set where red outscored blue.
      int lastProgress = 0;
      int nowProgress = 0;
      int lastWinners = 0;
      int nowWinners = 0;

      for (int i = 0; i < worlds.Matches[0].Count; i++)
      {
        // Each match fills two slots, blue at i*2 and red at i*2+1, so each slot list needs twice
        // the round's match count.
        R16[i * 2].Init(worlds.Matches[0][i], TeamType.Blue, true);
        R16[i * 2 + 1].Init(worlds.Matches[0][i], TeamType.Red, true);
        if (worlds.Matches[0][i].IsPlaying)
        {
          if (worlds.Matches[0][i].Date.Day < today.Time.Day)
          {
            lastProgress = i + 1;
            if (worlds.Matches[0][i].RedScore > worlds.Matches[0][i].BlueScore)
            {
              // Example: R16 matches 0 to 3 finished before today with red winning match 1, and
              // match 4 was played today with red winning. Then last is progress 4 with winners 2,
              // and now is progress 5 with winners 2 + 16 = 18.
              lastWinners += 1 << i;
            }
          }
          nowProgress = i + 1;
          if (worlds.Matches[0][i].RedScore > worlds.Matches[0][i].BlueScore)
          {
            nowWinners += 1 << i;
          }
        }
      }
      for (int i = 0; i < worlds.Matches[1].Count; i++)
      {
        R8[i * 2].Init(worlds.Matches[1][i], TeamType.Blue, true);
        R8[i * 2 + 1].Init(worlds.Matches[1][i], TeamType.Red, true);
        if (worlds.Matches[1][i].IsPlaying)
        {
          if (worlds.Matches[1][i].Date.Day < today.Time.Day)
          {
            lastProgress = 9 + i;
            if (worlds.Matches[1][i].RedScore > worlds.Matches[1][i].BlueScore)
            {
              // Addition binds tighter than shift, so this is 1 << (i + 8).
              lastWinners += 1 << i + 8;
            }
          }
          nowProgress = 9 + i;
          if (worlds.Matches[1][i].RedScore > worlds.Matches[1][i].BlueScore)
          {
            nowWinners += 1 << i + 8;
          }
        }
      }
      for (int i = 0; i < worlds.Matches[2].Count; i++)
      {
        R4[i * 2].Init(worlds.Matches[2][i], TeamType.Blue, true);
        R4[i * 2 + 1].Init(worlds.Matches[2][i], TeamType.Red, true);
        if (worlds.Matches[2][i].IsPlaying)
        {
          if (worlds.Matches[2][i].Date.Day < today.Time.Day)
          {
            lastProgress = 13 + i;
            if (worlds.Matches[2][i].RedScore > worlds.Matches[2][i].BlueScore)
            {
              lastWinners += 1 << i + 12;
            }
          }
          nowProgress = 13 + i;
          if (worlds.Matches[2][i].RedScore > worlds.Matches[2][i].BlueScore)
          {
            nowWinners += 1 << i + 12;
          }
        }
      }
      Final[0].Init(worlds.Matches[3][0], TeamType.Blue, true);
      Final[1].Init(worlds.Matches[3][0], TeamType.Red, true);
      if (worlds.Matches[3][0].IsPlaying)
      {
        if (worlds.Matches[3][0].Date.Day < today.Time.Day)
        {
          lastProgress = 15;
          if (worlds.Matches[3][0].RedScore > worlds.Matches[3][0].BlueScore)
          {
            lastWinners += 1 << 14;
          }
        }
        nowProgress = 15;
        if (worlds.Matches[3][0].RedScore > worlds.Matches[3][0].BlueScore)
        {
          nowWinners += 1 << 14;
        }
      }

      // The line first shows the earlier state, then the current one after 1.8 seconds, which
      // animates today's results.
      InitLine(lastProgress, lastWinners);
      StartCoroutine(AfterLine(nowProgress, nowWinners));

      GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
      Earn.Run();
    }

    IEnumerator AfterLine(int progress, int winner)
    {
      yield return new WaitForSeconds(1.8f);
      InitLine(progress, winner);
    }

    void InitLine(int progress, int winner)
    {
      // Copying the material keeps the property changes off the shared asset. The largest winners
      // mask, 32767 with bits 0 to 14 set, fits exactly in a float.
      var mat = Instantiate(Line.material);
      mat.SetFloat("_Progress", progress);
      mat.SetFloat("_Winner", winner);
      Line.material = mat;
    }
  }

  public class ChampStatPanel : PopupWindow
  {
    public GameConfig Config;
    public GameObject ChampSlotPrefab;
    public UIList View;
    public GameObject Scroll;
    public GameObject ScrollText;
    public enum SortCategory { Name, WinRate, Pick, Win, Lose, Rate }
    
    protected override void OpenInternal()
    {
      // Populates only once; later openings reuse the filled list.
      if (View.Data.Count > 0) return;

      var champs = GameStat.GetChampionRanks(Config);
      var rank = 1;
      // Rank starts at 1 in the order GetChampionRanks returns.
      foreach (var champ in champs)
      {
        View.Add<ChampionRankStat>(
          ChampSlotPrefab,
          (GameObject obj, ChampionRankStat data) => {
            obj.GetComponent<ChampStatSlot>().Init(rank, data);
          },
          champ
        );

        rank++;
      }
      View.FitHeight();

      Scroll.SetActive(InputHandler.IsPad);
      ScrollText.SetActive(InputHandler.IsPad);
    }

    /// <summary>
    /// Refreshes the pad-only scroll hints every frame so they follow input device changes while
    /// the component is enabled.
    /// </summary>
    void Update()
    {
      Scroll.SetActive(InputHandler.IsPad);
      ScrollText.SetActive(InputHandler.IsPad);
    }
  }

  public class TeamStatMatchSlot : MonoBehaviour
  {
    public Syvovan.UI.UILayoutConfig Layout;
    public TeamStatMatchSide BlueSide;
    public TeamStatMatchSide RedSide;

    public Text Round;
    public Text Set;
    public Text Score;

    public GameObject BlueLine;
    public GameObject RedLine;
    public Transform BlueBan;
    public Transform RedBan;
    public GameObject BanSlot;

    public void Init(GameStat stat, TeamInfo team)
    {

      BlueSide.Init(stat.BlueTeam, stat.BluePick);
      RedSide.Init(stat.RedTeam, stat.RedPick);
      BlueLine.SetActive(stat.BlueTeam == team);
      RedLine.SetActive(stat.RedTeam == team);
      // The winner's score is wrapped in a rich-text color tag using the layout's RankWin color;
      // for example blue 2, red 1 gives <color=#RRGGBB>2</color>:1.
      var forStr = ColorUtility.ToHtmlStringRGB(Layout.GetColor("RankWin"));

      if (stat.BlueScore > stat.RedScore)
      {
        Score.text = $"<color=#{forStr}>{stat.BlueScore}</color>:{stat.RedScore}";
      }
      else
      {
        Score.text = $"{stat.BlueScore}:<color=#{forStr}>{stat.RedScore}</color>";
      }

      Round.text = stat.Schedule.MatchInfo;
      Set.text = $"SET {stat.Set}";

      // Old children are cleared through ObjectPool before one pooled BanSlot per ban is attached.
      // SetParent with false keeps local position, rotation and scale rather than world ones.
      ObjectPool.ClearChild(BlueBan);
      foreach (var pb in stat.BlueBan)
      {
        var obj = ObjectPool.Pull(BanSlot);
        obj.GetComponent<TeamStatPickban>().Init(pb);
        obj.transform.SetParent(BlueBan, false);
      }

      ObjectPool.ClearChild(RedBan);
      foreach (var pb in stat.RedBan)
      {
        var obj = ObjectPool.Pull(BanSlot);
        obj.GetComponent<TeamStatPickban>().Init(pb);
        obj.transform.SetParent(RedBan, false);
      }
    }
  }

  public class SubWarn : MonoBehaviour
  {
    public GameObject Warn;
    public List<GameObject> Subs;

    void Update()
    {
      // Find returns the first active sub or null, and Unity's object-to-bool conversion turns
      // that into the warning's active state. activeSelf ignores the parents' state.
      Warn.SetActive(Subs.Find((GameObject obj) => obj.activeSelf));
    }
  }
}
