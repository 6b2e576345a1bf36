/*
 * Lists the team's athletes for special training and forwards the clicked one to the training
 * selector. Each slot gets a back reference to the list popup in Init and reports its athlete
 * through Click to Select, which pops focus and opens the training popup. Closing returns to the
 * weekly panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialAthleteSelect : Ver2.PopupWindow
{
  public List<Sprite> Backgrounds;
  public WeeklyPanel Weekly;
  public SpecialTrainingSelect Training;
  public GameObject SlotPrefab;
  public UIList List;
  public Text Gold;
  public GameObject SpecialCamera;
  public SpriteRenderer Background;

  void Update()
  {
    TodayData data = Store.Global.Get<TodayData>(0);
    Gold.text = $"{data.Gold}";

    // The background follows the facility's athlete limit in steps of two from six, so a limit of
    // 10 gives index 2.
    int step = (data.Facility.AthleteLimit - 6) / 2;
    Background.sprite = Backgrounds[step];
  }

  protected override void OpenInternal()
  {
    List<Athlete> athletes = Store.Global.Get<TeamInfo>(0).Athletes;
    SpecialCamera.SetActive(true);
    List.Init<Athlete>(SlotPrefab, (obj, data) =>
    {
      obj.GetComponent<SpecialAthleteSlot>().Init(this, data);
    }, athletes);

    Update();
  }

  public void Select(Athlete athlete)
  {
    Syvovan.UI.FocusStack.Pop(true);
    Training.Open(athlete);
  }

  public override void Close()
  {
    base.Close();
    Weekly.Open();
  }
}

public class SpecialAthleteSlot : MonoBehaviour
{
  SpecialAthleteSelect UI;

  public void Init(SpecialAthleteSelect ui, Athlete athlete)
  {
    UI = ui;
    GetComponent<Ver2.AthleteBrief>().Init(athlete);
  }

  public void Click()
  {
    UI.Select(GetComponent<Ver2.AthleteBrief>().GetInfo());
  }
}
