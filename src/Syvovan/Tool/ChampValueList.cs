/*
 * Tallies wins and losses per champion name and periodically redraws a grid of champion slots
 * ordered by a network's tier value. ApplyMatch is called once per game to update the tallies.
 * StartRoutine starts an endless refresh every 3 seconds. UpdateData sorts the patch's champions
 * by descending tier value and fills the GridContainer with one ChampValueSlot per champion,
 * showing its tier value and tallies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Banpick;
using Syvovan.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Syvovan.Tool
{
    public class ChampValueList : MonoBehaviour
    {
        public GameConfig Config;
        public GameObject Prefab;
        /// <summary>
        /// Per-name tallies that grow for the life of the component; a name is added on its first
        /// win or loss.
        /// </summary>
        private readonly Dictionary<string, int> Win = new Dictionary<string, int>();
        private readonly Dictionary<string, int> Lose = new Dictionary<string, int>();
        public void StartRoutine(Network network, int patch)
        {
            StartCoroutine(UpdateRoutine(network, patch));
        }

        public void ApplyMatch(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore)
        {
            // A draw is not a blue win, so red's champions take the win and blue's the loss, as
            // ChampionPatch counts it.
            var winner = blueScore > redScore ? blue : red;
            var loser = blueScore > redScore ? red : blue;
            foreach (var winInfo in winner)
            {
                if (Win.ContainsKey(winInfo.Champ.Name))
                {
                    Win[winInfo.Champ.Name] += 1;
                }
                else
                {
                    Win.Add(winInfo.Champ.Name, 1);
                }
            }

            foreach (var loseInfo in loser)
            {
                if (Lose.ContainsKey(loseInfo.Champ.Name))
                {
                    Lose[loseInfo.Champ.Name] += 1;
                }
                else
                {
                    Lose.Add(loseInfo.Champ.Name, 1);
                }
            }
        }

        /// <summary>
        /// Endless loop that refreshes the grid every 3 seconds; it ends only when Unity stops the
        /// coroutine, such as when the object is disabled or destroyed.
        /// </summary>
        IEnumerator UpdateRoutine(Network network, int patch)
        {
            while (true)
            {
                UpdateData(network, patch);
                yield return new WaitForSeconds(3f);
            }
        }

        int WinCount(string champ)
        {
            if (Win.ContainsKey(champ))
            {
                return Win[champ];
            }
            else
            {
                return 0;
            }
        }

        int LoseCount(string champ)
        {
            if (Lose.ContainsKey(champ))
            {
                return Lose[champ];
            }
            else
            {
                return 0;
            }
        }
        public void UpdateData(Network network, int patch)
        {
            var sorted = Config.GetChampionsByPatch(patch);
            // Compares r to l so that higher tier values come first; tier values 0.3 and 0.7 sort
            // as 0.7, then 0.3.
            sorted.Sort((l, r) => network.GetTierValue(Config.GetChampionIndex(r.Name))
                .CompareTo(network.GetTierValue(Config.GetChampionIndex(l.Name))));
            GetComponent<GridContainer>().Init(Prefab, (obj, data) =>
            {
                // A champion with no recorded games shows 0 wins and 0 losses.
                obj.GetComponent<ChampValueSlot>().Init(data.Name, network.GetTierValue(Config.GetChampionIndex(data.Name)), WinCount(data.Name), LoseCount(data.Name));
            }, sorted);
            GetComponent<GridContainer>().FitHeight();
        }
    }
}
