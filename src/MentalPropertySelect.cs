/*
 * Lets the player pick which trait slot of an athlete to reroll, or all of them, and pays for it.
 * OpenAfter fills the three slot views and selects the change-all option by default. Select
 * updates the cost and hint text, and MentalStart charges gold and one activity before handing the
 * athlete and chosen index to MentalProgress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MentalPropertySelect : Ver2.PopupWindow
{
  public PropertyTrainingConfig CostConfig;
  public MentalAthleteSelect AthleteSelect;
  public MentalProgress Progress;

  public Text Gold;
  public I18nLabel State;
  public GameObject AthleteView;
  public GameObject CoachView;
  public List<I18nLabel> PropertyTitle;
  public List<I18nLabel> PropertyDesc;
  public List<I18nLabel> PropertyButtonText;
  public List<UIHover> PropertyButtons;

  public I18nLabel InfoView;
  public I18nLabel CostView;
  int Selected;

  [System.NonSerialized]
  Athlete Info;

  void Update()
  {
    Gold.text = $"{Store.Global.Get<TodayData>(0).Gold}";
  }

  public void Open(Athlete athlete)
  {
    Info = athlete;
    Open();
  }

  /// <summary>
  /// Index 3 is the change-all option. Indices 0 to 2 are single slots, described as a replacement
  /// when filled and as a gain when empty or null.
  /// </summary>
  public void Select(int idx)
  {
    for (int i = 0; i < PropertyButtons.Count; i++)
    {
      PropertyButtons[i].Focused = i == idx;

    }
    Selected = idx;
    CostView.SetBuildParam(new Dictionary<string, string>
    {
      {"cost", idx == 3 ? $"{CostConfig.AllChangeCost}" : $"{CostConfig.SingleChangeCost}"}
    });

    if (idx == 3)
    {
      InfoView.text = "weekly.property.change_all_desc";
      return;
    }

    
    if (Info.Properties.Count > idx && !(Info.Properties[idx] is AthleteNullProperty))
    {
      InfoView.text = "weekly.property.change_desc";
      InfoView.SetBuildParam(new Dictionary<string, string>
      {
        {"name", $"athlete.property.{Info.Properties[idx].Name}.name"}
      });
    }
    else
    {
      InfoView.text = "weekly.property.get_desc";
    }
  }

  public void MentalStart()
  {
    int cost = Selected == 3 ?  CostConfig.AllChangeCost : CostConfig.SingleChangeCost;
    // With too little gold a modal is shown and nothing is deducted.
    if (Store.Global.Get<TodayData>(0).Gold < cost)
    {
      Syvovan.UI.Modal.Init("weekly.property.warn_cost", null, "common.close", null);
      return;
    }
    
    Store.Global.Get<TodayData>(0).Gold -= cost;
    Store.Global.Get<TodayData>(0).RemainActivity--;

    Syvovan.UI.FocusStack.Pop(true);
    Progress.Open(Info, Selected);
  }

  protected override void OpenAfter()
  {
    GetComponent<Ver2.AthleteBrief>().Init(Info);
    State.SetBuildParam(new Dictionary<string, string>
    {
      {"name", Info.Name}
    });

    AthleteView.GetComponent<HairMover>().Init(Info);
    AthleteView.GetComponent<Animator>().SetBool("MentalSit", true);

    // Every slot first shows as empty with a get button; filled slots are overwritten next.
    for (int i = 0; i < 3; i++)
    {
      PropertyTitle[i].text = "weekly.property.null";
      PropertyDesc[i].text = "weekly.property.null_desc";
      PropertyButtonText[i].text = "weekly.property.get";
      PropertyButtons[i].gameObject.SetActive(true);
    }

    for (int i = 0; i < Info.Properties.Count; i++)
    {
      if (Info.Properties[i] is AthleteNullProperty)
      {
        continue;
      }

      PropertyTitle[i].text = $"athlete.property.{Info.Properties[i].Name}.name";
      PropertyDesc[i].text = $"athlete.property.{Info.Properties[i].Name}.desc";
      PropertyButtonText[i].text = "weekly.property.change";
    }

    // Hides buttons past the first empty slot: with one trait, slots 0 and 1 stay and slot 2 is
    // hidden; with none, only slot 0 remains.
    for (int i = Info.Properties.Count + 1; i < 3; i++)
    {
      PropertyButtons[i].gameObject.SetActive(false);
    }

    // A null first trait also leaves only slot 0 available.
    if (Info.Properties.Count > 0 && Info.Properties[0] is AthleteNullProperty)
    {
      for (int i = 1; i < 3; i++)
      {
        PropertyButtons[i].gameObject.SetActive(false);
      }
    }

    Select(3);
    Update();
  }

  /// <summary>
  /// Backing out returns to athlete selection.
  /// </summary>
  public override void Close()
  {
    base.Close();
    AthleteSelect.Open();
  }
}
