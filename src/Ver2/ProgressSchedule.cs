/*
 * Animates a progress popup over a four-slot month view. A bar fills from a progress function
 * supplied by the caller. The store's current day is then advanced, and the focus highlight fades
 * slot by slot from the start day to the new day. When the month rolls over, the slots are rebuilt
 * for the new month. InitMonth fills the slots, and RunRoutine drives the whole sequence while the
 * focus stack is locked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Syvovan.UI;

namespace Ver2
{
    public class ProgressSchedule : PopupWindow
    {
        public I18nLabel MonthLabel;
        public List<ScheduleSlot> Slots;
        public RectTransform Bar;

        void InitMonth(SeasonTime time, bool focus)
        {
            MonthLabel.SetBuildParam(new Dictionary<string, string>
            {
                { "year", time.Season.ToString() },
                { "month", time.MonthStr }
            });

            for (int i = 0; i < 4; ++i)
            {
                // Each month holds four days, one per slot. For example, month 3 with i = 0 gives
                // day 9, and with i = 3 gives day 12.
                int day = (time.Month - 1) * 4 + i + 1;

                Slots[i].Init(new SeasonTime(time.Season, day), false);

                if(focus && day == time.Day)
                {
                    Slots[i].SetFocus(true);
                }
            }
        }

        public IEnumerator RunRoutine(System.Func<float> prog, SeasonTime start)
        {
            // Stays locked through the bar and the slot animation, and is released only at the
            // very end of the routine.
            FocusStack.Lock();

            Bar.localScale = new Vector3(0.0f, 1.0f, 1.0f);

            InitMonth(start, true);

            while(true)
            {
                var perc = prog();
                
                // Clamped so that a progress value above 1 cannot stretch the bar past full width.
                Bar.localScale = new Vector3(Mathf.Min(1.0f, perc), 1.0f, 1.0f);

                if (perc >= 1.0f)
                    break;

                yield return null;
            }

            yield return new WaitForSeconds(0.2f);

            var today = Store.Global.Get<TodayData>(0);

            // The day is advanced only after the bar is full, and the loop below walks up to this
            // advanced day.
            today.ToNext();

            // A separate SeasonTime built from start, so stepping its Day below leaves start
            // unchanged.
            SeasonTime now = new SeasonTime(start.Season, start.Day);

            while(now.Day < today.Time.Day)
            {
                int pmonth = now.Month;
                // Week is used as 1-based here, so Week - 1 indexes Slots.
                int pslot = now.Week - 1;

                yield return Slots[pslot].FadeFocus(false, 0.4f);

                now.Day += 1;

                // When stepping the day crosses into the next month, the slots are rebuilt for
                // that month without focus, with pauses before and after the swap. The new slot is
                // then faded in below.
                if(now.Month != pmonth)
                {
                    yield return new WaitForSeconds(0.3f);

                    InitMonth(now, false);

                    yield return new WaitForSeconds(0.7f);
                }

                int slot = now.Week - 1;

                yield return Slots[slot].FadeFocus(true, 0.4f);
            }

            yield return new WaitForSeconds(1.0f);

            FocusStack.Unlock();
        }
    }
}
