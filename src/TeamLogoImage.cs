/*
 * Shows the team symbol sprite at the given index and keeps that index in Data.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamLogoImage : MonoBehaviour
{
    public TeamLogoConfig Config;

    public Image Symbol;

    public int Data = 0;

    public void Init(int symbol)
    {
        Data = symbol;
        Symbol.sprite = Config.Symbol[symbol];
    }
}
