/*
 * Shows a champion's face sprite, taken from the SpriteRenderer on its view prefab, beside a value
 * written as text in the given colour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Syvovan.Tool
{
    public class MatchValueSlot : MonoBehaviour
    {
        public Config Config;
        public Image Face;
        public Text Value;

        public void Init(string champ, float value, Color c)
        {
            Face.sprite = Config.GetEntityViewInfo(champ).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
            Value.text = value.ToString();
            Value.color = c;
        }
    }
}
