/*
 * Adds up to three notification slots to the attached GridContainer, all from the same prefab with
 * localisation keys: recruits waiting for a check, finished equipment making, and a salary
 * warning. A shared counter staggers their entrance animations. The salary slot also gets a
 * ParamBuilder whose NextSalaryChangeDetect keeps a snapshot of TeamInfo.NextSalary, which lets
 * NotificationSlot.Update refresh the gold amount when that value changes.
 */
using System.Collections.Generic;
using System.Linq;
using Syvovan;
using Syvovan.UI;
using UnityEngine;

namespace Ver2
{
    public class NotificationHandler : MonoBehaviour
    {
        public GameObject NotiPrefab;


        public void Init()
        {
            TodayData today = Store.Global.Get<TodayData>();
            // The lambdas capture this local, so each callback takes the current value and then
            // increments it. With all three notifications, the delays come out as 0, 0.2 and 0.4
            // seconds in the order the callbacks run.
            int index = 0;
            if (today.Recruits.Any(r => r.NeedCheck))
            {
                GetComponent<GridContainer>().Add(NotiPrefab, (obj, data) =>
                {
                    obj.GetComponent<NotificationSlot>().Title.text = "notification.recruit.title";
                    obj.GetComponent<NotificationSlot>().Contents.text = "notification.recruit.contents";
                    obj.GetComponent<NotificationSlot>().RunAni(index++);
                }, 0);
            }

            if (today.Makings.Find(r => r.State == MakingState.Done) != null)
            {
                GetComponent<GridContainer>().Add(NotiPrefab, (obj, data) =>
                {
                    obj.GetComponent<NotificationSlot>().Title.text = "notification.equipment.title";
                    obj.GetComponent<NotificationSlot>().Contents.text = "notification.equipment.contents";
                    obj.GetComponent<NotificationSlot>().RunAni(index++);
                }, 0);

            }

            TeamInfo team = Store.Global.Get<TeamInfo>();
            // The salary warning appears once the current day has reached the configured warning
            // day.
            if (today.Time.Day >= today.WarnSalaryDay)
            {
                GetComponent<GridContainer>().Add(NotiPrefab, (obj, data) =>
                {
                    obj.GetComponent<NotificationSlot>().Title.text = "notification.salary.title";
                    obj.GetComponent<NotificationSlot>().Contents.text = "notification.salary.contents";
                    obj.GetComponent<NotificationSlot>().Contents.SetBuildParam(
                        new()
                        {
                            {"gold", team.NextSalary.ToString()},
                        }
                    );
                    // The detector takes its NextSalary snapshot when it is created here, and the
                    // delegate reads team.NextSalary again each time it runs.
                    obj.GetComponent<NotificationSlot>().Builder = new()
                    {
                        Detect = new NextSalaryChangeDetect(),
                        Builder = () => new()
                        {
                            {"gold", team.NextSalary.ToString()},
                        }
                    };
                    obj.GetComponent<NotificationSlot>().RunAni(index++);
                }, 0);

            }
        }
    }

    public class NextSalaryChangeDetect : IChangeDetect
    {
        int PreSalary;

        public NextSalaryChangeDetect()
        {
            PreSalary = Store.Global.Get<TeamInfo>().NextSalary;
        }

        /// <summary>
        /// Returns true once per change, because it then updates the snapshot. For example, a
        /// salary moving from 100 to 120 gives true on the next call and false afterwards until the
        /// value moves again.
        /// </summary>
        public bool IsChanged()
        {
            if (Store.Global.Get<TeamInfo>().NextSalary == PreSalary)
                return false;

            PreSalary = Store.Global.Get<TeamInfo>().NextSalary;
            return true;
        }
    }

    /// <summary>
    /// Pairs a change detector with a delegate that produces fresh label parameters.
    /// NotificationSlot calls Builder only after Detect reports a change.
    /// </summary>
    public class ParamBuilder
    {
        public delegate Dictionary<string, string> Build();

        public IChangeDetect Detect;
        public Build Builder;
    }
}
