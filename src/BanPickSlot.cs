/*
 * Drives one champion tile on the ban/pick screen. Init resets every ban and pick overlay and sets
 * the hover material by team, and OnSelect forwards unselected tiles to the owning BanPickView.
 * The ban and pick coroutines play their slot animations and then call BanSlot or the team's
 * PickSlot to set the final look. Selected acts as the lock: once it is set, the tile ignores
 * selection, and Update stops the hover idle animation and restores the still face.
 */
using Coffee.UIExtensions;
using Syvovan.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BanPickSlot : ChampionInfoSlot
{
    private BanPickView View;
    public UILayoutConfig Layout;
    public GameObject Ban;
    public GameObject BluePick;
    public GameObject RedPick;
    public GameObject BanFront;
    public GameObject BluePickFront;
    public GameObject RedPickFront;
    public GameObject Panel;
    public GameObject BanAnim;
    public GameObject BluePickAnim;
    public GameObject RedPickAnim;
    public Text Picked;
    public Image Hover;
    public Material BlueHover;
    public Material RedHover;

    public bool Selected;

    /// <summary>
    /// Handle to the running hover idle loop; null means none is running, which lets Update start
    /// or stop it only once.
    /// </summary>
    IEnumerator IdleRoutine;

    /// <summary>
    /// Must run before any routine or selection, since it stores the view that OnSelect calls and
    /// resets Selected, so a reused tile becomes selectable again.
    /// </summary>
    public void Init(BanPickView banpick, EntityViewInfo view, TeamType type)
    {
        Info = view;
        if (type == TeamType.Blue)
        {
            Hover.material = BlueHover;
        }
        else
        {
            Hover.material = RedHover;
        }
        Ban.SetActive(false);
        Picked.gameObject.SetActive(false);
        BanAnim.GetComponent<SlotAnim>().Init();
        BluePickAnim.GetComponent<SlotAnim>().Init();
        RedPickAnim.GetComponent<SlotAnim>().Init();
        BluePick.SetActive(false);
        RedPick.SetActive(false);
        BluePickFront.SetActive(false);
        RedPickFront.SetActive(false);
        BanFront.SetActive(false);
        GetComponent<Selectable>().interactable = true;
        Selected = false;
        View = banpick;
        Face.GetComponent<UIEffect>().effectMode = EffectMode.None;
        Init(view);
        SetFace(Info.Face);
    }

    public IEnumerator BanRoutine()
    {
        Selected = true;
        BanAnim.SetActive(true);
        BanAnim.GetComponent<SlotAnim>().OffAll();
        yield return new WaitForSeconds(0.25f);
        BanAnim.GetComponent<SlotAnim>().Run(0.3f);
        // The current name color is captured here, so the 0.3 s ease fades from it to the layout's
        // Disabled color while grayscale rises from 0 to 1.
        var startColor = Name.color;

        Face.GetComponent<UIEffect>().effectMode = EffectMode.Grayscale;
        Face.GetComponent<UIEffect>().effectFactor = 0;
        var banColor = Layout.GetColor("Disabled");
        yield return UIAnimations.Ease(0f, 1, EasingFunction.Ease.EaseInOutQuint, 0.3f, (ratio) =>
        {
            Name.color = Color.Lerp(startColor, banColor, ratio);
            Face.GetComponent<UIEffect>().effectFactor = ratio;
        });
        yield return new WaitForSeconds(0.05f);
        BanAnim.SetActive(false);
        // BanSlot then sets the same end values directly and turns on the static ban overlays.
        BanSlot();
    }

    public IEnumerator BluePickRoutine(int order)
    {
        yield return PickRoutine(BluePickAnim, order);
        BluePickSlot(order);
    }

    public IEnumerator RedPickRoutine(int order)
    {
        yield return PickRoutine(RedPickAnim, order);
        RedPickSlot(order);
    }

    /// <summary>
    /// The total wait is at least 0.6 s (0.4 for the panel plus 0.2 for the name), and longer if
    /// the base-attack flipbook runs longer. Example: 10 frames at 0.08 s take 0.8 s, so it waits a
    /// further 0.2 s.
    /// </summary>
    IEnumerator PickRoutine(GameObject anim, int order)
    {
        Selected = true;
        var totalFrames = Info.BaseAttack.Count;
        var wait = 0.08f * totalFrames;
        // Started as a separate coroutine so the attack flipbook plays alongside the panel and
        // name animations.
        StartCoroutine(RunBaseAttack(0.08f));
        Panel.SetActive(false);
        Picked.text = string.Format("{0}", order);
        anim.SetActive(true);
        anim.GetComponent<SlotAnim>().OffAll();
        anim.GetComponent<SlotAnim>().RunPanel(0.4f);
        yield return new WaitForSeconds(0.4f);
        anim.GetComponent<SlotAnim>().RunName(0.2f);
        yield return new WaitForSeconds(0.2f);
        if (wait > 0.6f)
        {
            yield return new WaitForSeconds(wait - 0.6f);
        }
    }

    public override void OnSelect()
    {
        // Tiles that are banned, picked or animating don't notify the view again.
        if (Selected)
        {
            return;
        }
        View.Select(this);
    }

    public void BanSlot()
    {
        Ban.SetActive(true);
        BanFront.SetActive(true);
        Face.GetComponent<UIEffect>().effectMode = EffectMode.Grayscale;
        Face.GetComponent<UIEffect>().effectFactor = 1;
        Name.color = Layout.GetColor("Disabled");
        Selected = true;
    }

    public void BluePickSlot(int order)
    {
        BluePick.SetActive(true);
        BluePickFront.SetActive(true);
        Picked.gameObject.SetActive(true);
        Selected = true;
        Picked.text = string.Format("{0}", order);
    }

    public void RedPickSlot(int order)
    {
        RedPick.SetActive(true);
        RedPickFront.SetActive(true);
        Picked.gameObject.SetActive(true);
        Selected = true;
        Picked.text = string.Format("{0}", order);
    }

    void SetFace(Sprite sprite)
    {
        Face.sprite = sprite;
        Face.SetNativeSize();
    }

    /// <summary>
    /// Shows each base-attack frame for perFrame seconds, then returns to the still face; an empty
    /// list leaves the face unchanged.
    /// </summary>
    IEnumerator RunBaseAttack(float perFrame)
    {
        var sprites = Info.BaseAttack;
        if (sprites.Count == 0)
        {
            yield break;
        }

        foreach (var c in sprites)
        {
            SetFace(c);
            yield return new WaitForSeconds(perFrame);
        }

        SetFace(this.Info.Face);
        yield break;
    }

    /// <summary>
    /// Loops until Update stops it. On each pass the first frame is held for first seconds and
    /// every later frame for perFrame, so with 0.18 and 0.14 a three-frame idle lasts 0.46 s per
    /// loop.
    /// </summary>
    IEnumerator RunIdle(float first, float perFrame)
    {
        var sprites = Info.Idle;
        if (sprites.Count == 0)
        {
            yield break;
        }

        while (true)
        {
            var f = false;
            foreach (var c in sprites)
            {
                SetFace(c);
                if (f)
                {
                    yield return new WaitForSeconds(perFrame);
                }
                else
                {
                    yield return new WaitForSeconds(first);
                    f = true;
                }
            }
        }
    }

    public void Update()
    {
        // Leaving hover or becoming selected stops the idle loop and restores the still face;
        // hovering an unselected tile starts the loop once.
        if (GetComponent<UIElement>().State != UIState.Hover || Selected)
        {
            if (IdleRoutine != null)
            {
                StopCoroutine(IdleRoutine);
                IdleRoutine = null;
                SetFace(Info.Face);
            }
            return;
        }
        if (IdleRoutine == null)
        {
            IdleRoutine = RunIdle(0.18f, 0.14f);
            StartCoroutine(IdleRoutine);
        }
    }
}
