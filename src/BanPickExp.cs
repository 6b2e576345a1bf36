using UnityEngine;
using UnityEngine.UI;

public class BanPickExp : MonoBehaviour
{
    public I18nLabel Name;
    public Text Exp;
    public Color MyExp;
    public Color Enemy;

    /// <summary>
    /// The player's athletes (team ID 0) get MyExp on the number only; any other team gets Enemy
    /// on both the name and the number.
    /// </summary>
    public void Init(Athlete athlete, string champion)
    {
        Name.text = athlete.Name;
        Exp.text = string.Format("+{0}", athlete.GetExp(champion));
        if (athlete.Team.ID == 0)
        {
            Exp.color = MyExp;
        }
        else
        {
            Name.color = Enemy;
            Exp.color = Enemy;
        }
    }
}
