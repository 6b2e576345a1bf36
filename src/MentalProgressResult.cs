/*
 * Fills one result row: null inputs become null placeholders, the change background shows exactly
 * when the two trait types differ, and the labels name the after trait, or show the empty-slot
 * text when it is a placeholder.
 */
using UnityEngine;
using UnityEngine.UI;


public class MentalProgressResult : MonoBehaviour
{
  public GameObject NormalBG;
  public GameObject ChangeBG;
  public I18nLabel Title;
  public I18nLabel Desc;

  public void Init(AthleteProperty pre, AthleteProperty after)
  {
    if (pre == null)
    {
      pre = new AthleteNullProperty();
    }
    if (after == null)
    {
      after = new AthleteNullProperty();
    }

    NormalBG.SetActive(pre.GetType() == after.GetType());
    ChangeBG.SetActive(pre.GetType() != after.GetType());

    if (after is AthleteNullProperty)
    {
      Title.text = "weekly.property.null";
      Desc.text = "weekly.property.null_desc";
      return;
    }

    Title.text = $"athlete.property.{after.Name}.name";
    Desc.text = $"athlete.property.{after.Name}.desc";
  }
}
