/*
 * Fills one team card with the team's logo, name, attack, defence, and its four most picked and
 * four most banned champions in the current season. MostPick and MostBan tally the team's GameStat
 * records from the global Store and work the same way; they differ only in whether they read the
 * pick lists or the ban lists. Init writes the fixed fields, rebuilds both champion rows from
 * those tallies and makes a click on the card open the members view for this team.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class TeamStatSlot : MonoBehaviour
    {
        public TeamLogoConfig LogoConfig;
        public Syvovan.UI.UILayoutConfig Layout;
        public Image Logo;
        public Text Name;
        public Text Attack;
        public Text Defence;
        public Transform MostPicks;
        public Transform MostBans;
        public GameObject PickBanSlotPrefab;


        /// <summary>
        /// Reads the matches in the current season where the team played on either side, and takes
        /// the picks of the side it played on. It counts each champion through a linear Find over
        /// the tally, sorts the tally by count in descending order and keeps at most four names.
        /// For example, picks A, B, A, C, A, B give A=3, B=2, C=1 and return [A, B, C]. Equal
        /// counts can come out in any order because List.Sort is not stable.
        /// </summary>
        List<string> MostPick(TeamInfo team)
        {
            var today = Store.Global.Get<TodayData>();
            var match = Store.Global.Query<GameStat>(s => s.Season == today.Time.Season && (s.BlueTeam == team || s.RedTeam == team));

            var sorted = new List<PickbanData>();
            foreach (var stat in match)
            {
                // Only the team's own side is counted, so the opponent's picks in the same match
                // are left out.
                var picks = stat.BlueTeam == team ? stat.BluePick : stat.RedPick;
                foreach (var champ in picks)
                {
                    var data = sorted.Find(d => d.Name == champ);
                    if (data == null)
                    {
                        data = new PickbanData
                        {
                            Name = champ,
                            Count = 0,
                        };
                        sorted.Add(data);
                    }

                    data.Count++;
                }
            }
            // The comparison is b against a, which puts the highest count first.
            sorted.Sort((a, b) => b.Count.CompareTo(a.Count));

            return sorted.Take(4)
                .Select(s => s.Name)
                .ToList();
        }

        /// <summary>
        /// Same tally as MostPick, over the ban lists of the side the team played on.
        /// </summary>
        List<string> MostBan(TeamInfo team)
        {
            var today = Store.Global.Get<TodayData>();
            var match = Store.Global.Query<GameStat>(s => s.Season == today.Time.Season && (s.BlueTeam == team || s.RedTeam == team));

            var sorted = new List<PickbanData>();
            foreach (var stat in match)
            {
                var picks = stat.BlueTeam == team ? stat.BlueBan : stat.RedBan;
                foreach (var champ in picks)
                {
                    var data = sorted.Find(d => d.Name == champ);
                    if (data == null)
                    {
                        data = new PickbanData
                        {
                            Name = champ,
                            Count = 0,
                        };
                        sorted.Add(data);
                    }

                    data.Count++;
                }
            }
            sorted.Sort((a, b) => b.Count.CompareTo(a.Count));

            return sorted.Take(4)
                .Select(s => s.Name)
                .ToList();
        }

        public void Init(TeamStatMember members, TeamInfo team)
        {
            // team.Symbol indexes LogoConfig.Symbol directly, so it must be inside that list's
            // range.
            Logo.sprite = LogoConfig.Symbol[team.Symbol];
            Name.text = team.Name;
            // Only the team with ID 0 gets the highlight color. Other teams keep the color the
            // Text already has.
            if (team.ID == 0)
            {
                Name.color = Layout.GetColor("MainSelectedYellow");
            }
            Attack.text = team.Attack.ToString();
            Defence.text = team.Defence.ToString();

            // Old champion slots are cleared before the rebuild so that calling Init again does
            // not add a second set.
            ObjectPool.ClearChild(MostPicks);
            var pick = MostPick(team);
            foreach (var champ in pick)
            {
                var slot = Instantiate(PickBanSlotPrefab);
                slot.GetComponent<MemberChampSlot>().Init(champ);
                // Passing false keeps the prefab's local layout instead of keeping its world
                // position.
                slot.transform.SetParent(MostPicks, false);
            }
            ObjectPool.ClearChild(MostBans);
            var ban = MostBan(team);
            foreach (var champ in ban)
            {
                var slot = Instantiate(PickBanSlotPrefab);
                slot.GetComponent<MemberChampSlot>().Init(champ);
                slot.transform.SetParent(MostBans, false);
            }

            GetComponent<Button>().onClick.AddListener(() =>
            {
                members.Open(team);
            });
        }
    }
}
