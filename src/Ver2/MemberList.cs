/*
 * Team roster popup. On open it rebuilds the list as a "first team" header with its athletes, then
 * an "academy" header with its athletes, and shows the team size against the facility limit.
 * Rerender removes one athlete's row after a fire and refreshes the count without rebuilding the
 * whole list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ver2
{
    public class MemberList : PopupWindow
    {
        public UIList Members;
        public GameObject MemberPrefab;
        public GameObject HeaderPrefab;
        public MemberDetail Detail;

        public I18nLabel Count;

        protected override void OpenInternal()
        {
            Members.Clear();
            var team = Store.Global.Get<TeamInfo>(0);
            var first = team.Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList();
            // A header row takes a localization key as its data and writes it into the row's
            // label.
            Members.AddDown(HeaderPrefab, (obj, data) => obj.GetComponentInChildren<I18nLabel>().text = data, "member.first");
            foreach (var m in first)
            {
                // Every athlete row gets a reference to the detail popup, so clicking the row
                // opens that athlete's details.
                Members.AddDown(MemberPrefab, (obj, data) => obj.GetComponent<MemberSlot>().Init(Detail, data), m);
            }
            var academy = team.Athletes.Where(a => a.Belong == AthleteBelong.Academy).ToList();
            Members.AddDown(HeaderPrefab, (obj, data) => obj.GetComponentInChildren<I18nLabel>().text = data, "member.academy");
            foreach (var m in academy)
            {
                Members.AddDown(MemberPrefab, (obj, data) => obj.GetComponent<MemberSlot>().Init(Detail, data), m);
            }

            Count.SetBuildParam(new Dictionary<string, string>()
            {
                { "now", $"{team.Athletes.Count}" },
                { "max", $"{Store.Global.Get<TodayData>(0).Facility.AthleteLimit}" }});
        }

        public void Rerender(int id)
        {
            // Header rows have no MemberSlot, so only athlete rows can match the id.
            var index = Members.Data.FindIndex(obj => obj.GetComponent<MemberSlot>() && obj.GetComponent<MemberSlot>().ID == id);

            // When Remove reports false, focus is put back on this window.
            if (!Members.Remove(index))
            {
                GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
            }

            Count.SetBuildParam(new Dictionary<string, string>()
            {
                { "now", $"{Store.Global.Get<TeamInfo>(0).Athletes.Count}" },
                { "max", $"{Store.Global.Get<TodayData>(0).Facility.AthleteLimit}" }});
        }
    }
}
