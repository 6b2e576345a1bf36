/*
 * Row showing one champion's match stats: face, name key, kills, deaths and assists, plus dealing,
 * tanking and healing. One Init fills it from a finished MatchStat. The other zeroes it for a live
 * entity id, after which HandleEvent updates it from matching stat events.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrimResultSlot : MonoBehaviour
{
    public Config Config;
    public Image Face;
    public I18nLabel Name;
    public Text DealLabel;
    public Text TankLabel;
    public Text HealLabel;
    public Text KillLabel;
    public Text DeathLabel;
    public Text AssistLabel;

    int Deal;
    int Tank;
    int Heal;
    int Kill;
    int Death;
    int Assist;
    /// <summary>
    /// The entity id this row follows. Only the champion overload sets it, so rows built from a
    /// MatchStat keep 0.
    /// </summary>
    int Entity;

    public void Init(MatchStat stat)
    {
        // The face sprite comes from the SpriteRenderer on the champion's view prefab.
        Face.sprite = Config.GetEntityViewInfo(stat.Champion).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        var champ = Config.GetEntityInfo<ChampionInfo>(stat.Champion);

        Name.text = champ.NameKey;
        // Dealing, tanking and healing are shown divided by 10 using integer division, e.g. 1234
        // shows as 123.
        Deal = stat.Dealing / 10;
        Tank = stat.Tanking / 10;
        Heal = stat.Healing / 10;
        Kill = stat.Kill;
        Death = stat.Death;
        Assist = stat.Assist;

        UpdateUI();
    }

    public void Init(ChampionInfo champ, int id)
    {
        Entity = id;
        Face.sprite = Config.GetEntityViewInfo(champ.Name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;

        Name.text = champ.NameKey;
        Deal = 0;
        Tank = 0;
        Heal = 0;
        Kill = 0;
        Death = 0;
        Assist = 0;

        UpdateUI();
    }

    public void HandleEvent(EntityEvent e)
    {
        // Events of other types, or for other entities, are ignored.
        if(e is MatchStatEvent statEvent && statEvent.Entity == Entity)
        {
            Deal = statEvent.Stat.Dealing / 10;
            Tank = statEvent.Stat.Tanking / 10;
            Heal = statEvent.Stat.Healing / 10;
            Kill = statEvent.Stat.Kill;
            Death = statEvent.Stat.Death;
            Assist = statEvent.Stat.Assist;
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        KillLabel.text = Kill.ToString();
        DeathLabel.text = Death.ToString();
        AssistLabel.text = Assist.ToString();
        DealLabel.text = Deal.ToString();
        TankLabel.text = Tank.ToString();
        HealLabel.text = Heal.ToString();
    }
}
