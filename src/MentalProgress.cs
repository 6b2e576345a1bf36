/*
 * Runs the timed mental-training sequence for one athlete and then shows which traits changed.
 * OpenAfter works out the new trait list up front and starts ProgressRoutine, which fills the bar
 * over three seconds while EffectRoutine scatters fading trait icons over the face. The new traits
 * reach the athlete and Done is enabled only when ProgressRoutine ends, and Close does nothing
 * before that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MentalProgress : Ver2.PopupWindow 
{
  public PropertyConfig Property;
  public Config Config;

  public Syvovan.UI.UILayoutConfig Layout;
  public RectTransform Gauge;
  public RectTransform Bar;
  public I18nLabel State;
  public UnityEngine.UI.Text Gold;
  public Button Done;

  public WeeklyPanel Panel;

  [System.NonSerialized]
  Athlete Info;

  public GameObject Athlete;
  public GameObject Coach;
  public GameObject MentalCamera;

  public GameObject Progress;
  public GameObject Result;

  public RectTransform Face;
  public Sprite NormalFace;
  public Sprite PlayFace;

  public List<MentalProgressResult> Pres;
  public List<MentalProgressResult> Afters;

  public List<Vector2> EffectPos;
  public GameObject EffectPrefab;
  readonly List<GameObject> Created = new List<GameObject>();
  /// <summary>
  /// One busy flag per effect position; RunEffectAni holds it while its icon is visible, so
  /// EffectRoutine never puts two animated icons on the same spot.
  /// </summary>
  bool[] UseState = new bool[3];

  List<AthleteProperty> PreProperties;
  List<AthleteProperty> AfterProperties;
  /// <summary>
  /// Values below 3 pick one slot to reroll; 3 replaces the whole set.
  /// </summary>
  int Idx;

  public void Open(Athlete athlete, int idx)
  {
    Info = athlete;
    Idx = idx;
    PreProperties = athlete.Properties;
    Open();
  }

  protected override void OpenAfter()
  {
    Face.GetComponent<Image>().sprite = NormalFace;

    // Static icons from the previous result screen are only destroyed here.
    foreach (GameObject g in Created)
    {
      Destroy(g);
    }
    Created.Clear();

    State.SetBuildParam(new Dictionary<string, string>
    {
      {"name", Info.Name}
    });
    GetComponent<Ver2.AthleteBrief>().Init(Info);
    Update();
    Done.interactable = false;


    Bar.sizeDelta = new Vector2(0.0f, Bar.sizeDelta.y);

    // Working copy, so the edits below leave PreProperties intact for the before/after comparison.
    AfterProperties = new List<AthleteProperty>(PreProperties);

    Progress.SetActive(true);
    Result.SetActive(false);

    if (Idx == 3)
    {
      AfterProperties = Property.CreateProperties();
    }
    else if (Idx >= AfterProperties.Count)
    {
      // Slot index past the end of the list: a new trait is appended, so Idx 1 with one trait
      // gives two. A null result leaves the list unchanged.
      AthleteProperty property = Property.CreateProperty(PreProperties);
      if (property != null)
      {
        AfterProperties.Add(property);
      }
    }
    else
    {
      // Rerolling a filled slot: the generator gets the list without that slot, and its result
      // overwrites position Idx; null keeps the old trait.
      List<AthleteProperty> newOne = new List<AthleteProperty>(PreProperties);
      newOne.RemoveAt(Idx);
      AthleteProperty property = Property.CreateProperty(newOne);
      if (property != null)
      {
        AfterProperties[Idx] = property;
      }
    }

    StartCoroutine(ProgressRoutine());
  }

  void Update()
  {
    TodayData data = Store.Global.Get<TodayData>(0);
    Gold.text = $"{data.Gold}";
  }

  public override void Close()
  {
    if (!Done.IsInteractable())
    {
      return;
    }

    base.Close();
    MentalCamera.SetActive(false);
    Panel.Open();
  }

  public GameObject CreateEffect(int index, AthleteProperty property, bool ani)
  {
    GameObject effect = Instantiate(EffectPrefab);
    Vector2 pos = EffectPos[index];
    // Integer Range excludes its upper bound, so each axis shifts by -2 to 2 units and repeated
    // icons at one position land slightly apart.
    pos.x += Random.Range(-2, 3);
    pos.y += Random.Range(-2, 3);
    effect.transform.SetParent(Face, false);
    effect.GetComponent<Ver2.MemberPropertySlot>().Init(property);
    effect.GetComponent<RectTransform>().anchoredPosition = pos;

    if (ani)
    {
      StartCoroutine(RunEffectAni(index, effect));
    }

    return effect;
  }

  /// <summary>
  /// Fades the icon in over 0.2 s, holds it 0.5 s, fades it out over 0.2 s, then frees its position
  /// and destroys it.
  /// </summary>
  IEnumerator RunEffectAni(int index, GameObject effect)
  {
    UseState[index] = true;
    effect.GetComponent<CanvasGroup>().alpha = 0.0f;
    yield return UIAnimations.Ease(0.0f, 1.0f, EasingFunction.Ease.EaseOutExpo, 0.2f, (float alpha) =>
    {
      effect.GetComponent<CanvasGroup>().alpha = alpha;
    });
    yield return new WaitForSeconds(0.5f);
    yield return UIAnimations.Ease(1.0f, 0.0f, EasingFunction.Ease.EaseOutExpo, 0.2f, (float alpha) =>
    {
      effect.GetComponent<CanvasGroup>().alpha = alpha;
    });
    UseState[index] = false;
    Destroy(effect);
  }

  IEnumerator EffectRoutine()
  {
    float t = 0;
    // Spawns an icon every 0.35 to 0.5 s until the summed delays reach 2.5 s; with 0.4 s each that
    // is seven icons, since the sixth only brings t to 2.4.
    while (t < 2.5f)
    {
      int index = Random.Range(0, EffectPos.Count);
      while (UseState[index])
      {
        index = Random.Range(0, EffectPos.Count);
      }

      CreateEffect(index, Property.GetRandom(), true);
      float random = Random.Range(0.35f, 0.5f);
      t += random;
      yield return new WaitForSeconds(random);
    }
  }

  IEnumerator ProgressRoutine()
  {
    StartCoroutine(EffectRoutine());

    Athlete.GetComponent<Animator>().SetBool("MentalAthlete", true);
    Coach.GetComponent<Animator>().SetBool("MentalCoach", true);
    Face.GetComponent<Image>().sprite = PlayFace;
    yield return UIAnimations.Ease(0.0f, Gauge.sizeDelta.x, EasingFunction.Ease.Linear, 3.0f, (float w) =>
    {
      Bar.sizeDelta = new Vector2(w, Bar.sizeDelta.y);
    });
    Face.GetComponent<Image>().sprite = NormalFace;
    Coach.GetComponent<Animator>().SetBool("MentalCoach", false);
    Athlete.GetComponent<Animator>().SetBool("MentalAthlete", false);
    yield return new WaitForSeconds(0.6f);

    Progress.SetActive(false);
    Result.SetActive(true);
    int index = 0;
    // Always fills three result rows and pads missing traits with null placeholders. The before
    // row compares a trait with itself, so it always shows the normal background.
    for (int i = 0; i < 3; i++)
    {
      AthleteProperty pre = i < PreProperties.Count ? PreProperties[i] : new AthleteNullProperty();
      AthleteProperty after = i < AfterProperties.Count ? AfterProperties[i] : new AthleteNullProperty();
      Pres[i].Init(pre, pre);
      Afters[i].Init(pre, after);

      // Only gained or replaced traits get a static icon, placed at positions 0, 1, 2 in order of
      // change and kept in Created.
      if (pre.GetType() != after.GetType() && !(after is AthleteNullProperty))
      {
        Created.Add(CreateEffect(index, after, false));
        index++;
      }
    }
    
    // Written back only after the animation, as a fresh list copy.
    Info.Properties = new List<AthleteProperty>(AfterProperties);

    Done.interactable = true;
    GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
  }
}
