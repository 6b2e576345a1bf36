/*
 * Shows one champion experience entry: the face sprite from the config's view prefab, the
 * experience text (plain or through the exp_detail template) and a localisation key for the name.
 * ExpLabel and NameLabel are optional.
 */
using System;
using System.Collections.Generic;
using Syvovan;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChampionExpSlot : MonoBehaviour
{
    public Config Config;
    public Image Face;
    public Text ExpLabel;
    public I18nLabel NameLabel;
    public bool WithDetail;

    public void Init(ChampionExp exp)
    {
        Face.sprite = Config.GetEntityViewInfo(exp.Name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        if (ExpLabel)
        {
            if (WithDetail)
            {
                ExpLabel.text = new I18nString("athlete.stat.exp_detail", I18n.Info.Table).Build(new Dictionary<string, string>
                {
                    {"value", exp.ToString()}
                });
            }
            else
            {
                ExpLabel.text = exp.ToString();
            }
        }

        if (NameLabel)
        {
            // The key uses the lowercased name, so "Knight" gives "champion.knight".
            NameLabel.text = "champion." + exp.Name.ToLower();
        }
    }
}
