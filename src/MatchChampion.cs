/*
 * Draws the floating HP bar, name and skill and ultimate indicators for one entity of a GameView.
 * Init picks friendly or enemy sprites and subscribes handlers keyed by the entity ID. Those
 * handlers keep HP, max HP, shield and poison totals, and BuildHP redraws the three bar segments
 * from them. Move maps a position, offset from the view's transform, through the main camera into
 * canvas coordinates and stores it in LastPos for floating numbers. Heals and damage are summed
 * per frame and shown as at most two floating numbers in LateUpdate, while a coroutine fills the
 * cooldown bar.
 */
using System.Collections;
using System.Collections.Generic;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class MatchChampion : MonoBehaviour
{
    public Text Name;
    public Image Gauge;
    public Image Shield;
    public Image PoisonGauge;
    public Image Back;
    public Image Cooltime;
    public Image UltIcon;
    public Image UltBG;

    public Sprite MyFront;
    public Sprite EnemyFront;
    public Sprite MyBack;
    public Sprite EnemyBack;

    public Sprite UltOn;
    public Sprite UltOff;

    public GameObject Data;
    public GameObject HpDeltaValue;

    /// <summary>
    /// Width is the pixel width that the larger of max HP and HP plus shield fills; CoolWidth is
    /// the width of a fully recharged cooldown bar.
    /// </summary>
    public float Width = 29.0f;
    public float CoolWidth = 29.0f;

    protected GameView View;

    private int ID;
    private int NowHp;
    private int MaxHp;
    private int NowShield;
    private int NowPoison;

    private bool IsMine;
    private Vector2Int LastPos;
    private ChampionInfo Info;

    /// <summary>
    /// Sums of healing and damage received since the last LateUpdate, which emits them and resets
    /// both to 0.
    /// </summary>
    private int HealOnFrame;
    private int DamageOnFrame;

    public virtual void Init(GameView view, int id, ChampionInfo info, string name, bool isMine)
    {
        Data.SetActive(true);

        Info = info;

        if (isMine)
        {
            Gauge.sprite = MyFront;
            Back.sprite = MyBack;
        }
        else
        {
            Gauge.sprite = EnemyFront;
            Back.sprite = EnemyBack;
        }

        IsMine = isMine;

        View = view;
        ID = id;
        Name.text = name;

        View.Subscribe<TargetableSpawnEvent>(ID, OnSpawn);
        View.Subscribe<ActionEvent>(ID, OnAction);
        View.Subscribe<MoveEvent>(ID, OnMove);
        View.Subscribe<DeathEvent>(ID, OnDeath);
        View.Subscribe<RespawnEvent>(ID, OnRespawn);
        View.Subscribe<HpEvent>(ID, OnHpDelta);
        View.Subscribe<SetActiveEvent>(ID, HandleSetActive);
        View.Subscribe<TeleportEvent>(ID, OnTeleport);
        View.Subscribe<AddShieldEvent>(ID, OnAddShield);
        View.Subscribe<RemoveShieldEvent>(ID, OnRemoveShield);
        View.Subscribe<StartBuffEvent>(ID, OnStartBuff);
        View.Subscribe<EndBuffEvent>(ID, OnEndBuff);
        View.Subscribe<ChangeMaxHpEvent>(ID, OnChangeMaxHp);
        View.Subscribe<AddPoisonEvent>(ID, OnAddPoison);
        View.Subscribe<PoisonDamageEvent>(ID, OnPoisonDamage);
        View.Subscribe<UltApplyEvent>(ID, OnUltApply);

        if (info != null)
        {
            var action = info.GetAction("Skill");
            if (action != null)
            {
                // The initial cooldown fill lasts FrameSec times the Skill action's Delay plus
                // EndFrame frames.
                StartCoroutine(CoolRoutine(View.FrameSec * (action.Delay + action.EndFrame)));
            }
        }

        var gv = gameObject.GetComponent<GhostView>();
        if (gv) gv.Init(View, ID);
        var vv = gameObject.GetComponent<VampireView>();
        if (vv) vv.Init(View, ID);
    }

    private void OnUltApply(UltApplyEvent e)
    {
        // Only an ultimate applied on an enemy entity increments the handler's EnemyUltOn counter.
        if (IsMine) return;
        View.Handler.EnemyUltOn += 1;
    }

    private void OnPoisonDamage(PoisonDamageEvent e)
    {
        // A Unity object compares false once destroyed, so an event arriving after destruction is
        // ignored.
        if (!this) return;
        var canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();

        // The number appears 10 units right of and 35 units above the last position. The viewport
        // point (0 to 1) is recentred on the canvas, so (0.75, 0.5) on an 800×600 canvas gives
        // (200, 0).
        var pos = View.transform.position + new Vector3(LastPos.x, LastPos.y);
        pos.x += 10.0f;
        pos.y += 35.0f;
        Vector2 point = Camera.main.WorldToViewportPoint(pos);
        Vector2 proportionalPosition = new Vector2(point.x * canvas.sizeDelta.x - (canvas.sizeDelta.x * 0.5f),
            point.y * canvas.sizeDelta.y - (canvas.sizeDelta.y * 0.5f));

        var delta = Instantiate(HpDeltaValue);
        delta.transform.SetParent(transform.parent);
        delta.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1f);
        delta.GetComponent<HPDeltaValue>().Init(-e.Damage, proportionalPosition, true);
        // This handler lowers only the poison total; NowHp is not changed here.
        NowPoison -= e.Damage;
        BuildHP();
    }

    private void OnAddPoison(AddPoisonEvent context)
    {
        NowPoison += context.Value;
        BuildHP();
    }

    private void HandleSetActive(SetActiveEvent e)
    {
        Data.SetActive(e.Active);
    }

    private void OnChangeMaxHp(ChangeMaxHpEvent e)
    {
        MaxHp = e.MaxHp;
        NowHp = e.Hp;
        NowShield = e.Shield;
        NowPoison = e.Poison;
        BuildHP();
    }

    private void OnEndBuff(EndBuffEvent e)
    {
        // The end of an "Ult" buff reruns Move at the stored position.
        if (e.Name == "Ult")
        {
            Move(LastPos);
        }
    }

    private void OnStartBuff(StartBuffEvent e)
    {
        // The start of an "Ult" buff likewise reruns Move at LastPos.
        if (e.Name == "Ult")
        {
            Move(LastPos);
        }
    }

    protected virtual void OnAction(ActionEvent context)
    {
        if (context.Name == "Skill")
        {
            StartCoroutine(CoolRoutine(View.FrameSec * (context.Cooltime + context.Length)));
        }

        if (context.Name == "Ult")
        {
            // Using the ultimate lights the icon for a Vampire and greys it out for any other
            // champion.
            if (Info.Name == "Vampire")
            {
                UltIcon.GetComponent<UIEffect>().effectMode = EffectMode.None;
                UltBG.sprite = UltOn;
            }
            else
            {
                SetUltOff();
            }
        }
    }

    protected void SetUltOff()
    {
        UltBG.sprite = UltOff;
        UltIcon.GetComponent<UIEffect>().effectMode = EffectMode.Grayscale;
    }

    private void OnAddShield(AddShieldEvent context)
    {
        NowShield += context.Value;
        BuildHP();
    }

    private void OnRemoveShield(RemoveShieldEvent context)
    {
        NowShield -= context.Value;
        BuildHP();
    }

    private void Move(Vector2Int position)
    {
        LastPos = position;

        var canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();

        var pos = View.transform.position + new Vector3(position.x, position.y);
        // The bar sits 30 units below the entity's position.
        pos.y -= 30.0f;
        Vector2 point = Camera.main.WorldToViewportPoint(pos);
        Vector2 proportionalPosition = new Vector2(point.x * canvas.sizeDelta.x - (canvas.sizeDelta.x * 0.5f),
            point.y * canvas.sizeDelta.y - (canvas.sizeDelta.y * 0.5f));


        GetComponent<RectTransform>().anchoredPosition = proportionalPosition;
    }

    private void OnSpawn(TargetableSpawnEvent e)
    {
        NowHp = e.MaxHp;
        MaxHp = e.MaxHp;
        NowShield = 0;

        if (UltBG)
        {
            // The icon is set for champions and for non-champions whose Info is a ChampionInfo.
            if (e.IsChampion || (!e.IsChampion && e.Info is ChampionInfo))
            {
                UltIcon.sprite = (e.Info as ChampionInfo).Attribute.UltIcon;
            }

            // The ultimate shows as available for champions without NotUltLink and for
            // non-champion ChampionInfo entities, except a Vampire, which starts greyed; all
            // others are greyed.
            if ((e.IsChampion && e.LinkState != LinkType.NotUltLink) || (!e.IsChampion && e.Info is ChampionInfo))
            {
                UltIcon.GetComponent<UIEffect>().effectMode = EffectMode.None;
                UltBG.sprite = UltOn;

                if (e.Info.Name == "Vampire")
                {
                    SetUltOff();
                }
            }
            else
            {
                SetUltOff();
            }
        }

        BuildHP();
        Move(e.Position);
    }

    private void OnTeleport(TeleportEvent e)
    {
        Move(e.Next);
    }

    private void OnMove(MoveEvent e)
    {
        Move(e.Next);
    }

    private void OnDeath(DeathEvent e)
    {
        Data.SetActive(false);
    }

    private void OnRespawn(RespawnEvent e)
    {
        // The totals reset at once, but the bar is shown and redrawn only after 0.3 s.
        NowHp = MaxHp;
        NowShield = 0;
        NowPoison = 0;
        StartCoroutine(OnRespawnRoutine(e));
    }

    IEnumerator OnRespawnRoutine(RespawnEvent e)
    {
        yield return new WaitForSeconds(0.3f);
        Data.SetActive(true);
        BuildHP();
        Move(e.Position);
    }

    IEnumerator CoolRoutine(float time)
    {
        var t = 0f;
        // The ratio is capped at 1, so for a 2 s cooldown the bar is 25% of CoolWidth at 0.5 s.
        // The loop ends on the first frame after t passes time.
        while (t <= time)
        {
            t += Time.deltaTime;
            var ratio = Mathf.Min(1.0f, t / time);

            RectTransform rt = Cooltime.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(CoolWidth * ratio, rt.sizeDelta.y);
            yield return null;
        }
    }

    private void SpawnHPEffect(int delta)
    {
        var canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();

        var pos = View.transform.position + new Vector3(LastPos.x, LastPos.y);
        pos.x += 10.0f;
        pos.y += 35.0f;
        Vector2 point = Camera.main.WorldToViewportPoint(pos);
        Vector2 proportionalPosition = new Vector2(point.x * canvas.sizeDelta.x - (canvas.sizeDelta.x * 0.5f),
            point.y * canvas.sizeDelta.y - (canvas.sizeDelta.y * 0.5f));

        var damage = Instantiate(HpDeltaValue);
        damage.transform.SetParent(transform.parent);
        damage.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1.0f);
        damage.GetComponent<HPDeltaValue>().Init(delta, proportionalPosition, false);
    }

    void LateUpdate()
    {
        // Nothing is spawned on frames with no accumulated heal or damage.
        if (HealOnFrame == 0 && DamageOnFrame == 0) return;
        if (HealOnFrame != 0)
            SpawnHPEffect(HealOnFrame);
        if (DamageOnFrame != 0)
            SpawnHPEffect(DamageOnFrame);

        HealOnFrame = 0;
        DamageOnFrame = 0;
    }

    private void OnHpDelta(HpEvent e)
    {
        if (!this) return;

        // Heals and damage accumulate separately, so a frame with both shows two numbers.
        if (e.Delta > 0)
        {
            HealOnFrame += e.Delta;
        }

        if (e.Delta < 0)
        {
            DamageOnFrame += e.Delta;
            // The shield absorbs damage first. With Delta -30 and shield 10, the shield drops to 0
            // and HP falls by 20, while the floating number still shows -30.
            var other = Mathf.Min(NowShield, -e.Delta);
            NowShield -= other;
            e.Delta += other;
        }

        NowHp += e.Delta;
        BuildHP();
    }

    private void BuildHP()
    {
        // The poison segment is capped at current HP, and the HP segment shows HP minus poison.
        // The scale grows when HP plus shield exceeds MaxHp. With MaxHp 100, HP 80, shield 40,
        // poison 30 and Width 29, the scale is 120 and the segments are HP 12.08, poison 7.25
        // starting at 13.08, and shield 9.67 starting at 20.33.
        var p = Mathf.Min(NowPoison, NowHp);
        if (p < 0) Debug.LogWarning("negative poison");
        var hpNow = NowHp - p;
        var maxHpNow = Mathf.Max(MaxHp, NowHp + NowShield);

        RectTransform gauge = Gauge.GetComponent<RectTransform>();
        RectTransform poison = PoisonGauge.GetComponent<RectTransform>();
        RectTransform shield = Shield.GetComponent<RectTransform>();
        gauge.sizeDelta = new Vector2(((float)hpNow / maxHpNow) * Width, gauge.sizeDelta.y);
        poison.anchoredPosition = new Vector2((((float)hpNow / maxHpNow) * Width) + 1,
            poison.anchoredPosition.y); // 게이지 포지션도 추적, +1은 테두리
        poison.sizeDelta = new Vector2(((float)p / maxHpNow) * Width, poison.sizeDelta.y);

        shield.anchoredPosition =
            new Vector2(((float)NowHp / maxHpNow) * Width + 1, shield.anchoredPosition.y); // 게이지 위치에 따라 포지션 이동, +1은 테두리 
        shield.sizeDelta = new Vector2(((float)NowShield / maxHpNow) * Width, shield.sizeDelta.y);
    }
}
