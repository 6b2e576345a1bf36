/*
 * One sponsor row in the sponsor picker, showing the logo and name. `Click` forwards the sponsor
 * to the picker's `Toggle`. Each frame the selection mark follows whether the picker's public list
 * contains this sponsor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Ver2 {
public class SponserNewsSlot : MonoBehaviour
{
    private SponserNewsContents Contents;
    private TFM.Sponser Info;
    public SponserConfig SponserConfig;
    public Image Logo;
    public I18nLabel Name;
    public GameObject Selected;
    public TFM.Sponser GetInfo() {
        return Info;
    }
    public void Init(SponserNewsContents contents, TFM.Sponser info) {
        Contents = contents;
        Info = info;
        Logo.sprite = SponserConfig.GetLogo(info.Key);
        Name.text = info.Name;
    }

    public void Update() {
        Selected.SetActive(Contents.Selected.Contains(Info));
    }

    public void Click() {
        Contents.Toggle(Info);
    }
}
}
