/*
 * One week cell of a schedule month. Init reads the stored flags for the cell's day and picks a
 * content prefab from them. It instantiates that prefab as a child, passes it the date, then sets
 * the focus highlight and week header. Calling Init again destroys the previous content first.
 * SetFocus and FadeFocus change the cell's own backgrounds and forward the same change to the
 * content's ScheduleContents component.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

namespace Ver2
{
    public class ScheduleSlot : MonoBehaviour
    {
        public UILayoutConfig LayoutConfig;

        public I18nLabel WeekHeader;

        public Image Normal;

        public Image Focused;

        public GameObject SkipPrefab;

        public GameObject RecruitPrefab;

        public GameObject DefaultPrefab;

        public GameObject MatchPrefab;

        public GameObject PracticePrefab;

        /// <summary>
        /// The content object currently shown in this cell. It is replaced on every Init.
        /// </summary>
        GameObject ContentsInstance;

        public void Init(SeasonTime time, bool setColor)
        {
            if(ContentsInstance)
            {
                // Unity's Destroy takes effect at the end of the frame, and the field is
                // reassigned below in every branch.
                Destroy(ContentsInstance);
            }

            var td = Store.Global.Get<TodayData>(0);

            // td.Days is indexed by day and holds ScheduleSlotType flags. An exact Skip value
            // picks the skip prefab. Member and Match together pick practice, either flag alone
            // picks recruit or match, and neither picks the default. The combined check has to
            // come before the single-flag checks.
            if(td.Days[time.Day] == (int)ScheduleSlotType.Skip)
            {
                ContentsInstance = GameObject.Instantiate(SkipPrefab);
            }
            else if ((td.Days[time.Day] & (int)ScheduleSlotType.Member) != 0 
                    && (td.Days[time.Day] & (int)ScheduleSlotType.Match) != 0)
            {
                ContentsInstance = GameObject.Instantiate(PracticePrefab);
            }
            else if ((td.Days[time.Day] & (int)ScheduleSlotType.Member) != 0)
            {
                ContentsInstance = GameObject.Instantiate(RecruitPrefab);
            }
            else if ((td.Days[time.Day] & (int)ScheduleSlotType.Match) != 0)
            {
                ContentsInstance = GameObject.Instantiate(MatchPrefab);
            }
            else
            {
                ContentsInstance = GameObject.Instantiate(DefaultPrefab);
            }

            // Passing false keeps the prefab's local layout relative to this slot instead of
            // preserving its world position.
            ContentsInstance.transform.SetParent(this.transform, false);

            var contents = ContentsInstance.GetComponent<ScheduleContents>();

            contents.Init(time);

            // The cell is highlighted only when the caller allows it and the slot's day is today.
            SetFocus(setColor && td.Time.Day == time.Day);

            WeekHeader.SetBuildParam(new Dictionary<string, string>
            {
                { "week", time.Week.ToString() }
            });
        }

        public void SetFocus(bool focus)
        {
            if (focus)
            {
                Normal.color = LayoutConfig.GetColor("Transparent");
                Focused.color = LayoutConfig.GetColor("White");
            }
            else
            {
                Normal.color = LayoutConfig.GetColor("White");
                Focused.color = LayoutConfig.GetColor("Transparent");
            }

            // The check lets SetFocus run before any content exists, since Init calls it only
            // after instantiating content.
            if (ContentsInstance)
            {
                var contents = ContentsInstance.GetComponent<ScheduleContents>();

                contents.SetFocus(focus);
            }
        }

        public IEnumerator FadeFocus(bool focus, float time)
        {
            if(ContentsInstance)
            {
                var contents = ContentsInstance.GetComponent<ScheduleContents>();

                // Started as its own coroutine so the content fades alongside the backgrounds.
                // This method waits only for the background fade.
                StartCoroutine(contents.FadeFocus(focus, time));
            }

            var pre = focus ? LayoutConfig.GetColor("White") : LayoutConfig.GetColor("Transparent");
            var nxt = focus ? LayoutConfig.GetColor("Transparent") : LayoutConfig.GetColor("White");

            yield return UIAnimations.Ease(0.0f, 1.0f, EasingFunction.Ease.Linear, time, t =>
            {
                Normal.color = Color.Lerp(pre, nxt, t);
                Focused.color = Color.Lerp(nxt, pre, t);
            });
        }
    }
}
