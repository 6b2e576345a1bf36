/*
 * One team row in the practice picker. `Click` forwards the row's team to the picker's `Toggle`.
 * Each frame the row shows its selection mark when that team is the picker's current choice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Ver2 {
public class PracticeNewsSlot : MonoBehaviour
{
    private PracticeNewsContents Contents;
    [NonSerialized]
    private TeamInfo Info;
    public TeamLogoConfig LogoConfig;
    public Image Logo;
    public Text Name;
    public Text Attack;
    public Text Defence;
    public GameObject Selected;
    public TeamInfo GetInfo() {
        return Info;
    }
    public void Init(PracticeNewsContents contents, TeamInfo info) {
        Contents = contents;
        Info = info;
        // The logo is picked by the team's Symbol index into the logo table.
        Logo.sprite = LogoConfig.Symbol[info.Symbol];
        Name.text = info.Name;
        Attack.text = $"{info.Attack}";
        Defence.text = $"{info.Defence}";
    }

    public void Update() {
        // The mark is driven by polling every frame rather than by notification, so it follows any
        // change to the picker's selection.
        Selected.SetActive(Contents.GetSelected() == Info);
    }

    public void Click() {
        Contents.Toggle(Info);
    }
}
}
