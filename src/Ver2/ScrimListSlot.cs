/*
 * One row in the scrim history list. It shows a 1-based number, a champion icon for each pick on
 * both teams, and the score with the winning side coloured. Click asks the owning ScrimListUI to
 * open the detail view for this record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class ScrimListSlot : MonoBehaviour
    {
        /// <summary>
        /// Icons created by this row. They are destroyed and cleared on each Init, so a reused row
        /// does not pile them up.
        /// </summary>
        readonly List<GameObject> Champs = new();

        public Config Config;

        public Syvovan.UI.UILayoutConfig Layout;

        public Text Number;

        public Text Score;

        public Transform Blues;

        public Transform Reds;

        public GameObject ChampSlot;

        public GameObject DetailButton;

        ScrimListUI UI;

        ScrimStat Stat;

        public void Init(ScrimListUI ui, ScrimStat stat)
        {
            foreach (var champ in Champs)
                Destroy(champ);
            Champs.Clear();

            UI = ui;
            Stat = stat;

            // The red loop also uses the blue count, so RedStat needs at least as many entries as
            // BlueStat.
            int count = stat.BlueStat.Count;

            // The ID is shown 1-based, so ID 0 displays as "1".
            Number.text = (stat.ID + 1).ToString();

            for (int i = 0; i < count; ++i)
            {
                var champ = Instantiate(ChampSlot);
                champ.GetComponent<MemberChampSlot>().Init(stat.BlueStat[i].Champion);
                champ.transform.SetParent(Blues, false);
                Champs.Add(champ);
            }
            for (int i = 0; i < count; ++i)
            {
                var champ = Instantiate(ChampSlot);
                champ.GetComponent<MemberChampSlot>().Init(stat.RedStat[i].Champion);
                champ.transform.SetParent(Reds, false);
                Champs.Add(champ);
            }

            // set color
            string winColor = ColorUtility.ToHtmlStringRGB(Layout.GetColor("RankWin"));

            // Only a strictly higher blue score colours blue. Otherwise, ties included, red's
            // score gets the colour.
            if(stat.BlueScore > stat.RedScore)
            {                
                Score.text = $"<color=#{winColor}>{stat.BlueScore}</color> : {stat.RedScore}";
            }
            else
            {
                Score.text = $"{stat.BlueScore} : <color=#{winColor}>{stat.RedScore}</color>";
            }
        }

        public void Click()
        {
            UI.SelectDetail(Stat);
        }
    }
}
