/*
 * Fills one personal ranking row for an athlete with the rank, look, name, team logo and team
 * name, plus a value label. The label's text is the i18n key "ranking.personal." plus key, with
 * the number passed as its "value" parameter.
 */
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2 {
public class PersonalRankSlot : MonoBehaviour {
    public TeamLogoConfig LogoConfig;
    public UILayoutConfig Layout; 

    public Text Rank;
    public MemberLook Look;
    public I18nLabel Name;
    public Image TeamLogo;
    public Text TeamName;
    public I18nLabel Value;

    public void Init(Athlete athlete, int rank, string key, int value) {
        this.Rank.text = $"{rank}";
        this.Look.Init(athlete);
        this.Name.text = athlete.Name;
        // The logo is looked up in LogoConfig.Symbol using the team's Symbol.
        this.TeamLogo.sprite = this.LogoConfig.Symbol[athlete.Team.Symbol];
        this.TeamName.text = athlete.Team.Name;
        this.Value.text = $"ranking.personal.{key}";
        this.Value.SetBuildParam(new System.Collections.Generic.Dictionary<string, string>() {
            { "value", $"{value}" },
        });
        // Only rows for the team with ID 0 are recolored to MainSelectedYellow, and other rows
        // keep their existing colors.
        if (athlete.Team.ID == 0) {
            this.Rank.color = this.Layout.GetColor("MainSelectedYellow");
            this.Name.color = this.Layout.GetColor("MainSelectedYellow");
            this.TeamName.color = this.Layout.GetColor("MainSelectedYellow");
            this.Value.color = this.Layout.GetColor("MainSelectedYellow");
        }
    }
}
}
