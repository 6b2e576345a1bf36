/*
 * Drives one athlete's slot in the match UI. Init fills the slot with an athlete's brief, stat
 * panel and property slots. InitInfo binds it to a GameView entity ID and champion name, and
 * InitMatch then subscribes to that ID's death, max-HP and stat events. Every frame, Update
 * rebuilds a PropertyCheckData snapshot (scores, frame, kills, HP and a Condition summed over
 * teammates' properties) and hands it to Brief.AdjustStat. Swap trades IDs and champions with
 * another slot after informing the view, and TurnLarge and TurnSmall switch backgrounds and ease
 * the slot sideways.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MatchAthleteSlot : MonoBehaviour
{
    public HairConfig HairConfig;
    public GameObject Background;
    public GameObject TurnBackground;
    public Image ChampFace;

    public GameObject Athlete;

    public Config Config;

    public MatchHandler MatchHandler;
    public SwapHandler SwapHandler;
    public RectTransform Respawn;
    public GameObject DeathPrefab;

    public GameObject BanpickView;

    public Ver2.AthleteBrief Brief;
    public TeamType Team;

    /// <summary>
    /// Snapshot passed to Brief.AdjustStat each frame; Kill, MaxHp and Hp come from event handlers,
    /// while the game-wide fields and Condition are rewritten by UpdatePropertyCheckData.
    /// </summary>
    private PropertyCheckData Data = new PropertyCheckData();
    [System.NonSerialized] protected Athlete Info = null;
    private GameView View;

    public readonly List<GameObject> PropertySlots = new List<GameObject>();
    public MatchStatPanel Stat;

    public MatchSwapCard SwapCard;

    public int ID;
    public string Champion;
    public GameObject PropSlot;
    public RectTransform PropHover;

    /// <summary>
    /// Holds only the most recent death indicator, which OnEndMatch destroys; an earlier one is no
    /// longer referenced once OnDeath runs again.
    /// </summary>
    private GameObject Respawner;

    public Athlete GetInfo() => Info;

    public void OnEndMatch()
    {
        if (Respawner) Destroy(Respawner);
    }

    public void CloseMatch()
    {
        Stat.SetViewState(false);
    }

    public void Init(Athlete info)
    {
        // Returns the slot to its small layout at x 0 before new data is loaded.
        TurnSmall();
        Info = info;

        Data.Kill = 0;
        Data.MaxHp = 0;
        Data.Hp = 0;
        Data.IsLastSet = MatchHandler.IsLastSet;
        Data.Team = Team;
        Data.IsChange = MatchHandler.IsChange(Info);


        Athlete.SetActive(true);
        ChampFace.gameObject.SetActive(true);

        var art = Athlete.GetComponent<RectTransform>();
        var crt = ChampFace.GetComponent<RectTransform>();
        // Puts the art at x 0 and the face at x 40, which is the starting layout for InitInfo's
        // slide to -40 and 0.
        art.anchoredPosition = new Vector2(0.0f, art.anchoredPosition.y);
        crt.anchoredPosition = new Vector2(40.0f, crt.anchoredPosition.y);

        Brief.Init(info, Team);

        Stat.Init(info.ID);
        // Existing property slot objects are destroyed and the list cleared, so calling Init again
        // does not stack old properties under PropHover.
        foreach (var slot in PropertySlots)
        {
            Destroy(slot);
        }
        PropertySlots.Clear();

        foreach (var property in info.Properties)
        {
            var slot = Instantiate(PropSlot);
            slot.GetComponent<Ver2.MemberPropertySlot>().Init(property);
            slot.transform.SetParent(PropHover, false);
            PropertySlots.Add(slot);
        }
    }

    public void ToggleStat()
    {
        if (!gameObject.activeSelf) return;
        Stat.SetViewState(!Stat.ViewState);
    }

    public void InitMatch()
    {
        // Handlers are keyed by ID and use View, so InitInfo must have run first.
        View.Subscribe<DeathEvent>(ID, OnDeath);
        View.Subscribe<ChangeMaxHpEvent>(ID, OnChangeMaxHp);
        View.Subscribe<MatchStatEvent>(ID, OnMatchStat);

        Stat.InitMatch(View);

        SwapCard.Hide();
    }

    private void OnMatchStat(MatchStatEvent context)
    {
        Data.Kill = context.Stat.Kill;
    }

    private void OnChangeMaxHp(ChangeMaxHpEvent context)
    {
        Data.MaxHp = context.MaxHp;
        Data.Hp = context.Hp;
    }

    private void UpdatePropertyCheckData()
    {
        // The game-wide fields are refreshed even without an athlete; before InitInfo sets View,
        // IsInGame is false and Frame is 0.
        Data.IsInGame = View && View.IsPlay;
        Data.BlueScore = MatchHandler.BlueScore;
        Data.RedScore = MatchHandler.RedScore;
        Data.Frame = View ? View.NowFrame : 0;

        if (Info == null) return;

        // Teammates are the same-team slots that hold an athlete other than this one. Each
        // property is evaluated against this slot's Data, so two teammates whose properties return
        // 1+2 and 3 give a Condition of 6.
        var slots = Team == TeamType.Blue ? MatchHandler.BlueAthletes : MatchHandler.RedAthletes;
        var athletes = slots.Select(slot => slot.GetInfo())
            .Where(a => a != null && a.ID != Info.ID)
            .ToList();

        Data.Condition = athletes.Sum(a => a.Properties.Sum(p => p.GetConditionEffect(Data)));
    }

    private void OnDeath(DeathEvent context)
    {
        Respawner = Instantiate(DeathPrefab);
        // Integer division truncates, so a RespawnTime of 250 frames at 60 frames per second shows
        // 4 seconds.
        int sec = Config.Game.Setting.RespawnTime / Config.Game.Setting.FramePerSecond;
        Respawner.GetComponent<DeathIndicator>().Init(Champion, sec);
        Respawner.transform.SetParent(Respawn, false);
    }

    public void InitInfo(GameView game, int id, string name, bool anim)
    {
        View = game;
        ID = id;
        Champion = name;
        var info = Config.GetEntityViewInfo(name);

        ChampFace.sprite = info.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        Brief.SelectChamp(name);
        SwapCard.Init(name);

        var art = Athlete.GetComponent<RectTransform>();
        var crt = ChampFace.GetComponent<RectTransform>();
        // One eased value x from 0 to 40 drives both parts: the art moves from 0 to -40 and the
        // face from 40 to 0 over 0.3 s. Without animation they jump straight to those end
        // positions.
        if (!anim)
        {
            art.anchoredPosition = new Vector2(-40.0f, art.anchoredPosition.y);
            crt.anchoredPosition = new Vector2(0f, crt.anchoredPosition.y);
        }
        else
        {
            StartCoroutine(UIAnimations.Ease(0.0f, 40.0f, EasingFunction.Ease.EaseOutExpo, 0.3f, (x) =>
            {
                art.anchoredPosition = new Vector2(-x, art.anchoredPosition.y);
                crt.anchoredPosition = new Vector2(40.0f - x, crt.anchoredPosition.y);
            }));
        }
    }

    public virtual void OnClick()
    {
        SwapHandler.Select(this);
    }

    public void Select()
    {
        GetComponent<UIHover>().Focused = true;
    }

    public void Deselect()
    {
        GetComponent<UIHover>().Focused = false;
    }

    public void Swap(MatchAthleteSlot Slot)
    {
        // The IDs and names are captured first because InitInfo overwrites ID and Champion on this
        // slot, and View.Swap is given the pre-swap IDs.
        var myID = ID;
        var otherID = Slot.ID;

        var mine = Champion;
        var other = Slot.Champion;

        View.Swap(ID, Info, Slot.ID, Slot.Info);

        InitInfo(View, otherID, other, false);
        Slot.InitInfo(View, myID, mine, false);
    }

    void Update()
    {
        // While the element is in the hover state, the hover is reported to SwapHandler again
        // every frame.
        if (GetComponent<Syvovan.UI.UIElement>().State == Syvovan.UI.UIState.Hover)
        {
            SwapHandler.Hover(this);
        }

        UpdatePropertyCheckData();
        Brief.AdjustStat(Data);
    }

    public void TurnLarge()
    {
        // Returns if the slot is already large, so the width offset is not applied a second time.
        if (!Background.activeInHierarchy && TurnBackground.activeInHierarchy) return;

        Background.SetActive(false);
        TurnBackground.SetActive(true);
        GetComponent<UIHover>().Focused = true;

        // The offset is the large background's width minus the small one's; a 300 and a 200 wide
        // background give 100, or -100 when the pivot's x is 0.
        var width = TurnBackground.GetComponent<RectTransform>().rect.width - Background.GetComponent<RectTransform>().rect.width;
        var rt = GetComponent<RectTransform>();
        if (rt.pivot.x == 0.0f)
            width = -width;
        // Unity cannot start a coroutine on an inactive object, so the position is set directly.
        if (!gameObject.activeInHierarchy)
        {
            rt.anchoredPosition = new Vector2(width, rt.anchoredPosition.y);
        }
        else
        {
            // The easing starts from x 0, not from the current x.
            StartCoroutine(UIAnimations.Ease(0.0f, width, EasingFunction.Ease.EaseOutExpo, 0.3f, (x) =>
            {
                rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);
            }));
        }
    }

    public void TurnSmall()
    {
        // Returns if the slot is already small.
        if (Background.activeInHierarchy && !TurnBackground.activeInHierarchy) return;

        Background.SetActive(true);
        TurnBackground.SetActive(false);
        GetComponent<UIHover>().Focused = false;

        var rt = GetComponent<RectTransform>();
        if (!gameObject.activeInHierarchy)
        {
            rt.anchoredPosition = new Vector2(0, rt.anchoredPosition.y);
        }
        else
        {
            // Eases from the current x back to 0, undoing TurnLarge's offset.
            StartCoroutine(UIAnimations.Ease(rt.anchoredPosition.x, 0.0f, EasingFunction.Ease.EaseOutExpo, 0.3f, (x) =>
            {
                rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);
            }));
        }
    }
}
