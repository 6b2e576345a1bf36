/*
 * Fills rows on the statistics and result screens. ChampStatSlot fills one champion ranking row.
 * MatchResultSlot fills one past-match row and hands each team to MatchResultTeamSide, which
 * builds pick and ban icon grids from MatchResultPickban slots. Champion icons come from the
 * SpriteRenderer on the view prefab that Config returns for a champion name.
 */
using System.Collections.Generic;
using System.Linq;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

public class ChampStatSlot: MonoBehaviour
{
    public Config Config;
    public UILayoutConfig Layout;

    public Text Rank;
    public Image Face;
    public Text Name;
    public Text WinRate;
    public Text Pick;
    public Text Ban;
    public Text BanpickRate;
    public Text Rate;
    public Text Deal;
    public Text Tank;
    public Text Heal;

    public void Init(int rank, ChampionRankStat stat)
    {
        // The view prefab for the champion name must carry a SpriteRenderer, because its sprite
        // becomes the face.
        GameObject championPrefab = Config.GetEntityViewInfo(stat.Name).ViewPrefab;
        Rank.text = rank.ToString();
        Face.sprite = championPrefab.GetComponent<SpriteRenderer>().sprite;
        // Builds a lower-case label key. For example, "Knight" becomes "champion.knight".
        Name.text = "champion."+ stat.Name.ToLower();
        // The win rate is a fraction. For example, 0.534 shows as "53.4%" and falls in the Stat52
        // colour band.
        WinRate.text = string.Format("{0:0.0}%", stat.WinRate * 100);

        // Each band includes its lower bound, so exactly 0.55 is Stat55. Anything below 0.45 is
        // Stat0.
        if (stat.WinRate >= 0.55f)
        {
            WinRate.color = Layout.GetColor("Stat55");
        }
        else if (stat.WinRate >= 0.52f)
        {
            WinRate.color = Layout.GetColor("Stat52");
        }
        else if (stat.WinRate >= 0.48f)
        {
            WinRate.color = Layout.GetColor("Stat48");
        }
        else if (stat.WinRate >= 0.45f)
        {
            WinRate.color = Layout.GetColor("Stat45");
        }
        else
        {
            WinRate.color = Layout.GetColor("Stat0");
        }

        Pick.text = stat.PickCount.ToString();

        // The ban text is optional, so rows without it skip the ban count.
        if (Ban)
        {
            Ban.text = stat.BanCount.ToString();
        }

        BanpickRate.text = string.Format("{0:0.0}%", stat.BanpickRate * 100);
        // For example, a rate of 3.456 shows as "3.46:1".
        Rate.text = string.Format("{0:0.00}:1", stat.Rate);
        Deal.text = stat.AverDeal.ToString("0");
        Tank.text = stat.AverTank.ToString("0");
        Heal.text = stat.AverHeal.ToString("0");

    }

}


public class MatchResultPickban : MonoBehaviour
{
    public Image Face;

    public void Init(Sprite face)
    {
        Face.sprite = face;
    }
}

public class MatchResultSlot : MonoBehaviour
{
    public MatchResultTeamSide Blue;
    public MatchResultTeamSide Red;
    public Text Score;
    public Text Info;
    public GameObject BlueCrown;
    public GameObject RedCrown;


    public void Init(GameStat stat, TeamInfo focusTeam)
    {
        Score.text = string.Format("{0} : {1}", stat.BlueScore, stat.RedScore);

        // Each side is marked as focused when its team compares equal (==) to focusTeam.
        Blue.Init(stat.BlueTeam, stat.BlueBan, stat.BluePick, focusTeam == stat.BlueTeam);
        Red.Init(stat.RedTeam, stat.RedBan, stat.RedPick, focusTeam == stat.RedTeam);

        BlueCrown.SetActive(stat.WinTeam == TeamType.Blue);
        RedCrown.SetActive(stat.WinTeam == TeamType.Red);
        // For example, day 5 and set 2 give "Round 5" over "SET 2".
        Info.text = "Round " + stat.Day + "\n" + "SET " + stat.Set;
    }
}

public class MatchResultTeamSide: MonoBehaviour
{
    public Config Config;

    public Image Logo;
    public Image BackLogo;
    public Text Name;

    public TeamLogoConfig LogoConfig;

    public GridContainer Picks;
    public GridContainer Bans;
    public GameObject PickbanSlotPrefab;

    public Color FocusColor;

    /// <summary>
    /// The logo and the back logo use the same symbol. The name colour changes only for the focused
    /// team. Both grids are cleared before icons are added, so a reused side does not pile up old
    /// icons. Only the ban grid is fitted afterwards.
    /// </summary>
    public void Init(TeamInfo team, List<string> ban, List<string> pick, bool isFocus)
    {
        Logo.sprite = LogoConfig.Symbol[team.Symbol];

        BackLogo.sprite = LogoConfig.Symbol[team.Symbol];

        Name.text = team.Name;

        if (isFocus)
        {
            Name.color = FocusColor;
        }

        Picks.Clear();
        Bans.Clear();

        // All names are mapped to sprites before any slot is added to either grid.
        List<Sprite> banSprites = ban.Select(b => Config.GetEntityViewInfo(b).ViewPrefab.GetComponent<SpriteRenderer>().sprite).ToList();
        List<Sprite> pickSprites = pick.Select(p => Config.GetEntityViewInfo(p).ViewPrefab.GetComponent<SpriteRenderer>().sprite).ToList();

        foreach (var pickItem in pickSprites)
        {
            Picks.Add(PickbanSlotPrefab, (GameObject obj, Sprite data) =>
            {
                obj.GetComponent<MatchResultPickban>().Init(data);
            }, pickItem);
        }

        foreach (var banItem in banSprites)
        {
            Bans.Add(PickbanSlotPrefab, (GameObject obj, Sprite data) =>
            {
                obj.GetComponent<MatchResultPickban>().Init(data);
            }, banItem);
        }
        Bans.FitBest();
    }
}
