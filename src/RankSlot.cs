/*
 * Writes one ranking row from a MatchResult. KDDiff is Kill minus Death, so 12 kills and 9 deaths
 * show 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankSlot : MonoBehaviour
{
    public Text Rank;
    public Text Name;
    public Text Win;
    public Text Lose;
    public Text SetDiff;
    public Text Kill;
    public Text Death;
    public Text KDDiff;


    public void Init(int rank, MatchResult info)
    {
        Rank.text = rank.ToString();
        Name.text = info.Name;
        Win.text = info.Win.ToString();
        Lose.text = info.Lose.ToString();
        SetDiff.text = (info.WinSet - info.LoseSet).ToString();
        Kill.text = info.Kill.ToString();
        Death.text = info.Death.ToString();
        KDDiff.text = (info.Kill - info.Death).ToString();
    }
}
