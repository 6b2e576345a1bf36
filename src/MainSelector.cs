/*
 * Labels a place from the i18n table by Key. Before day Round of season 1 it hides its navigator
 * and appends the under-construction text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSelector : MonoBehaviour
{
    public string Key;
    public int Round;

    public GameObject Navigator;
    
    void Start()
    {
        GetComponent<Text>().text = I18n.Info.Table.Get("in_game.place." + Key);
        var season = Store.Global.Get<TodayData>(0).Time;
        if (season.Season == 1 && season.Day < Round)
        {
            Navigator.SetActive(false);
            var text = GetComponent<Text>();
            text.text = text.text + "("+I18n.Info.Table.Get("in_game.place.under_construction")+")";
        }
    }
}
