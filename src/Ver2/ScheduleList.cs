/*
 * Month-browsing popup that shows the four days of one month in the season taken from the store's
 * current date. Left and right inputs step Month and wrap between 1 and 12. X jumps back to the
 * current month. Every change rebuilds the slots through InitMonth, which also sets the year and
 * month label.
 */
using System.Collections.Generic;
using UnityEngine;
using Syvovan.UI;

namespace Ver2
{
    public class ScheduleList : PopupWindow
    {
        public I18nLabel MonthLabel;
        public List<ScheduleSlot> Slots;
        public InputHandler Input;

        int Month;

        public void Start()
        {
            Input.BindButton(ButtonType.LeftMove, 0, OnLeftMove);
            Input.BindButton(ButtonType.RightMove, 0, OnRightMove);
            Input.BindButton(ButtonType.X, 0, OnX);
        }

        public void OnX()
        {
            var t = Store.Global.Get<TodayData>(0).Time;

            Month = t.Month;

            InitMonth(Month);
        }

        public void OnLeftMove()
        {    
            Month -= 1;

            // Going left from month 1 wraps to 12.
            if (Month == 0)
                Month = 12;

            InitMonth(Month);
        }

        public void OnRightMove()
        {
            Month += 1;

            // Going right from month 12 gives 13, which wraps to 1.
            if (Month > 12)
                Month -= 12;

            InitMonth(Month);
        }

        protected override void OpenInternal()
        {
            var time = Store.Global.Get<TodayData>(0).Time;

            Month = time.Month;

            MonthLabel.SetBuildParam(new Dictionary<string, string>
            {
                {"month", Month.ToString() }
            });

            InitMonth(Month);
        }

        void InitMonth(int month)
        {
            // Only the season is read here. The month comes from the argument, so browsing stays
            // within the current season.
            var time = Store.Global.Get<TodayData>(0).Time;

            MonthLabel.SetBuildParam(new Dictionary<string, string>
            {
                { "year", time.Season.ToString() },
                { "month", month.ToString() }
            });

            for (int i = 0; i < 4; ++i)
            {
                // Uses the same four-days-per-month mapping, so month 12 covers days 45 to 48.
                int day = (month - 1) * 4 + i + 1;

                // Passing true lets a slot highlight itself, but only when its day equals today's
                // day.
                Slots[i].Init(new SeasonTime(time.Season, day), true);
            }
        }
    }
}
