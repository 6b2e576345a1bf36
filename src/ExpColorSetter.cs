/*
 * Colours an experience button from named layout colours. Team colours apply when its UIElement is
 * focused and neutral colours otherwise. A yellow highlight applies when a champion is set and the
 * athlete has nonzero experience with it. Init stores the team, athlete and champion, and Select
 * swaps only the champion.
 */
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

public class ExpColorSetter : MonoBehaviour
{
    public UILayoutConfig Layout;
    public Image Background;
    public Image Front;
    public Text Value;

    private TeamType Type;
    
    [System.NonSerialized]
    private Athlete Athlete;
    private string Champ;

    public void Init(TeamType type, Athlete athlete, string champ)
    {
        Type = type;
        Athlete = athlete;
        Champ = champ;
        Render();
    }

    public void Select(string champ)
    {
        Init(Type, Athlete, champ);
    }

    /// <summary>
    /// Rendering every LateUpdate lets the colours follow the UIElement's focus state as it
    /// changes.
    /// </summary>
    private void LateUpdate()
    {
        Render();
    }

    private void Render()
    {
        Value.color = Layout.GetColor("White");
        var button = GetComponent<UIElement>();
        if (button.State == UIState.Focused || button.State == UIState.FocusedHover)
        {
            if (Type == TeamType.Blue)
            {
                Background.color = Layout.GetColor("MatchExpBlueBG");
                Front.color = Layout.GetColor("MatchExpBlueFront");
            }
            else
            {
                Background.color = Layout.GetColor("MatchExpRedBG");
                Front.color = Layout.GetColor("MatchExpRedFront");
            }
        }
        else
        {
            Background.color = Layout.GetColor("MatchExpBG");
            Front.color = Layout.GetColor("MatchExpFront");
        }

        // Champ is tested first, so while no champion is set Athlete is never read. The yellow
        // overrides the background and value colours chosen above.
        if (Champ != null && Athlete.GetExp(Champ) != 0)
        {

            Background.color = Layout.GetColor("MatchExpYellowBG");
            Value.color = Layout.GetColor("MainSelectedYellow");
        }
    }
}
