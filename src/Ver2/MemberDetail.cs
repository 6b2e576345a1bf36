/*
 * Popup that shows one athlete's full details. Open fills the contract, kill and assist totals,
 * equipment effects, the per-stat training and buff rows and a season-by-season stat graph, then
 * pushes the popup onto the focus stack. It also offers renaming through MemberNameChange and
 * firing through a confirmation modal. On a confirmed fire it removes the athlete, closes itself
 * and tells MemberList to drop the row. The popup stores only the athlete ID and looks the athlete
 * up from the global store again when acting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class MemberDetail : PopupWindow
    {
        public GameConfig GameConfig;
        public Syvovan.UI.UILayoutConfig LayoutConfig;
        public MemberList MemberList;
        public UILineGraph StatHistory;
        public GameObject FireButton;
        public I18nLabel SeasonValue;
        public Text Contract;
        public Text Kill;
        public Text Assist;
        public Text TotalKill;
        public Text TotalAssist;
        public Text EquipEffect;
        public Text GrowthDesc;
        public Text GrowthValue;
        public MemberNameChange NameChanger;
        public InputHandler Input;

        private int ID;

        // Start is called before the first frame update
        void Start()
        {
            var today = Store.Global.Get<TodayData>(0);
            // The fire button is hidden when the season is 2021 and the day is below 3.
            FireButton.SetActive(!(today.Time.Season == 2021 && today.Time.Day < 3));
            Input.BindButton(ButtonType.X, 0, NameChange);
        }

        private string BuildValue(int training, int equip)
        {
            // Training is shown in red and equipment in yellow. For example, 5 and -3 give "+5"
            // and "-3" in those colours.
            return string.Format("<color=#fa2e2e>{0:+#;-#;+0;}</color>/<color=#ffbe1b>{1:+#;-#;+0;}</color>", training, equip);
        }

        public void NameChange()
        {
            // Ignores the X button while the name changer is already open, so it is not pushed
            // onto the focus stack twice.
            if (NameChanger.gameObject.activeSelf)
            {
                return;
            }

            NameChanger.Init(Store.Global.Get<Athlete>(ID));
        }
        
        public void Open(Athlete athlete)
        {
            ID = athlete.ID;
            GetComponent<AthleteBrief>().Init(athlete);
            SeasonValue.SetBuildParam(new Dictionary<string, string> { { "value", $"{athlete.PlayingSeason + 1}" } });
            Contract.text = athlete.NextSalary.ToString();
            // When the team has no participating event or no result for this athlete, the count
            // falls back to 0.
            Kill.text = $"{athlete.Team.Participating?.GetPlayerResult(athlete)?.Kill ?? 0}";
            Assist.text = $"{athlete.Team.Participating?.GetPlayerResult(athlete)?.Assist ?? 0}";
            TotalKill.text = $"{athlete.Result.Kill}";
            TotalAssist.text = $"{athlete.Result.Assist}";

            var attackSpeed = athlete.AttackSpeed;
            var skillSpeed = athlete.SkillSpeed;
            var vamp = athlete.Vamp;
            var builder = new StringBuilder();
            // Only positive effects get a bullet line, so an athlete with none ends up with an
            // empty buffer.
            if (attackSpeed > 0)
            {
                builder.Append("- ");
                builder.AppendLine(new I18nString("item.desc.attack_speed", I18n.Info.Table)
                    .Build(new Dictionary<string, string>{ { "value", $"{attackSpeed}" } }));
            }
            if (skillSpeed > 0)
            {
                builder.Append("- ");
                builder.AppendLine(new I18nString("item.desc.skill", I18n.Info.Table)
                    .Build(new Dictionary<string, string> { { "value", $"{skillSpeed}" } }));
            }
            if (vamp > 0)
            {
                builder.Append("- ");
                builder.AppendLine(new I18nString("item.desc.vamp", I18n.Info.Table)
                    .Build(new Dictionary<string, string> { { "value", $"{vamp}" } }));
            }

            var buff = builder.ToString();
            // An empty effect list is replaced by a localized "no effect" text.
            if(buff.Length == 0)
            {
                buff = I18n.Info.Table.Get("equip.effect.empty");
            }
            EquipEffect.text = buff;

            // Headers and values go into two separate texts, one line per stat in the same order,
            // so each label lines up with its value.
            var headerBuilder = new StringBuilder();
            var valueBuilder = new StringBuilder();

            headerBuilder.AppendLine($"{I18n.Info.Table.Get("athlete.stat.attack")} : ");
            // Attack and defence use the team-wide buffs from TodayData, while each champion row
            // below uses the athlete's own buff.
            valueBuilder.AppendLine(BuildValue(athlete.GetTraining("Attack"), Store.Global.Get<TodayData>(0).Buffs.GetAttackBuff()));
            headerBuilder.AppendLine($"{I18n.Info.Table.Get("athlete.stat.defence")} : ");
            valueBuilder.AppendLine(BuildValue(athlete.GetTraining("Defence"), Store.Global.Get<TodayData>(0).Buffs.GetDefenceBuff()));

            foreach(var exp in athlete.GetExps())
            {
                headerBuilder.AppendLine($"{I18n.Info.Table.Get("champion."+exp.Name.ToLower())} : ");
                valueBuilder.AppendLine(BuildValue(athlete.GetTraining(exp.Name), athlete.GetBuff(exp.Name)));
            }

            GrowthDesc.text = headerBuilder.ToString();
            GrowthValue.text = valueBuilder.ToString();
            InitStatHistory(athlete);

            Syvovan.UI.FocusStack.Push(GetComponent<CanvasGroup>());
        }

        private void InitStatHistory(Athlete athlete)
        {
            // Draws stat totals by season. The x axis covers at least 5 seasons, and the y axis is
            // padded 5 below the lowest sum (no lower than 1) and reaches at least 80. This needs
            // at least one StatHistory entry, since Min, Max and StatHistory[0] are read.
            StatHistory.Clear();

            var rect = StatHistory.GetComponent<RectTransform>().rect;
            StatHistory.CoordRect = new Rect(0, 0, rect.width, rect.height);

            var length = athlete.StatHistory.Count;
            
            var width = Mathf.Max(5, athlete.PlayingSeason + 1);
            var minn = Mathf.Max(1, athlete.StatHistory.Min(s => s.Stat.Sum) - 5);
            var maxn = Mathf.Max(80, athlete.StatHistory.Max(s => s.Stat.Sum) + 5); 

            // For example, sums from 39 to 60 give minn 34 and maxn 80, so the value rect starts
            // at 34 with a height of 51.
            StatHistory.ValueRect = new Rect(0, minn, width, maxn - minn + 5);

            for(var i = 1; i <= width; ++i)
            {
                StatHistory.SetXLabel(i, $"{i}");
            }

            var n = 5;

            // The y labels use five equal steps. With minn 34 and maxn 80 the step is (80 - 34 +
            // 4) / 5 = 10, giving labels 34, 44, 54, 64, 74 and 84.
            for (var i = minn; i < maxn + 5; i += (maxn - minn + 4) / n)
            {
                StatHistory.SetYLabel(i, $"{i}");
            }

            // Point x = 0 repeats the first recorded value, so the line starts before season 1.
            StatHistory.AddPoint(0, athlete.StatHistory[0].Stat.Sum);

            var first = athlete.StatHistory[0].Season;

            var lineData = new List<float>();

            // One slot per played season; seasons with no record stay 0.
            for (var season = 0; season <= athlete.PlayingSeason; ++season)
            {
                lineData.Add(0);
            }

            for (var i = 0; i < length; i++)
            {
                // A record's slot is its season minus the first recorded season, so when the first
                // season is 3, a season 5 record lands in slot 2.
                lineData[athlete.StatHistory[i].Season - first] = athlete.StatHistory[i].Stat.Sum;
            }

            for (var season = 0; season <= athlete.PlayingSeason; ++season)
            {
                StatHistory.AddPoint(season + 1, lineData[season]);
            }
        }

        /// <summary>
        /// Fires the viewed athlete after confirmation. Outside recruit days, firing is refused
        /// when the team size equals the required player count, or when a first-team athlete would
        /// drop the first team below that count.
        /// </summary>
        public void Fire()
        {
            var today = Store.Global.Get<TodayData>(0);
            var team = Store.Global.Get<TeamInfo>(0);
            var playerCount = today.PlayerCount;
            var firstCount = team.Athletes.Count(a => a.Belong == AthleteBelong.FirstTeam);
            var count = team.Athletes.Count;

            var athlete = Store.Global.Get<Athlete>(ID);
            if (!((DayType)today.TodayType).HasFlag(DayType.Recruit))
            {
                if (count == playerCount || (firstCount == playerCount && athlete.Belong == AthleteBelong.FirstTeam))
                {
                    Syvovan.UI.Modal.Init("modal.member.fire_limit_num");
                    return;
                }
            }

            // The removal runs only if the player confirms. It pops the modal focus, closes the
            // detail popup and removes the athlete's row from the list by id.
            Syvovan.UI.Modal.Init(
                delegate
                {
                    var id = athlete.ID;
                    Store.Global.Get<TeamInfo>(0).RemoveAthlete(athlete);
                    Syvovan.UI.FocusStack.Pop();
                    Close();
                    MemberList.Rerender(id);
                }
                , "modal.member.fire", new Dictionary<string, string>() { { "name", athlete.Name } }
                , "common.yes"
                , noKey: "common.cancel");
        }
    }
}
