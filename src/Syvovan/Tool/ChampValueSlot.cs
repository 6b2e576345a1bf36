/*
 * Shows a champion's face sprite, taken from its view prefab, with a value and a win rate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Syvovan.Tool
{
    public class ChampValueSlot : MonoBehaviour
    {
        public Config Config;
        public Image Face;
        public Text Value;

        public void Init(string name, float value, int win, int lose)
        {
            Face.sprite = Config.GetEntityViewInfo(name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
            // Max(1, ...) shows 0.00 % when there are no games; 3 wins and 1 loss give 75.00 %.
            Value.text = $"{value}, 승률: {win / (float) Mathf.Max(1, (win + lose)) * 100:0.00} %";
        }
    }
}
