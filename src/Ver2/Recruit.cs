/*
 * RecruitPopup shows one RecruitSlot for each entry in today's recruit list and refreshes the gold
 * label every frame. Each slot shows one of four panels: locked, try, progress or result. It picks
 * the panel from the facility's recruit limit and the slot's RecruitInfo state. The action methods
 * open confirmation modals. Their callbacks change the shared TodayData, RecruitInfo and TeamInfo
 * objects in place, then call Init again to redraw the slot. TryRecruit moves a slot from Empty to
 * Progress, and Remove, Cancel and Recruit return it to Empty. Hover highlighting comes from
 * pointer events with a mouse and from the focused object on a pad.
 */
using System.Collections.Generic;
using System.Linq;
using Syvovan;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ver2
{
    public class RecruitPopup : PopupWindow
    {
        /// <summary>
        /// Slot i is paired with today.Recruits[i], so the recruit list must have at least as many
        /// entries as this list.
        /// </summary>
        public List<RecruitSlot> Slots;
        public Text Gold;
        public GameObject Warn;

        protected override void OpenInternal()
        {
            TodayData today = Store.Global.Get<TodayData>(0);
            // Warn is shown while bit 0x100 of TodayType is clear. Recruit refuses with
            // recruit.limit_period on the same condition.
            Warn.SetActive((today.TodayType & 0x100) == 0);

            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].Init(this, i, today.Recruits[i]);
            }
        }

        /// <summary>
        /// Gold is reread every frame, so payments made inside modal callbacks show up without an
        /// explicit refresh.
        /// </summary>
        private void Update()
        {
            TodayData today = Store.Global.Get<TodayData>(0);
            Gold.text = today.Gold.ToString();
        }
    }

    public class RecruitSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Config Config;
        public InputHandler Input;
        public GameObject Locked;
        public GameObject Try;
        public GameObject Progress;
        public GameObject Result;

        public I18nLabel TryTitle;
        public Text TryPage;
        public I18nLabel TryDesc;
        public I18nLabel TryTerm;
        public Text TryCost;
        public GameObject TryWarn;
        public UIElement TryProgress;

        public I18nLabel ProgressTitle;
        public I18nLabel ProgressDesc;
        public I18nLabel ProgressTerm;

        public Text DoneCost;

        public GameObject LBIcon;
        public GameObject RBIcon;

        private RecruitPopup Popup;

        /// <summary>
        /// Idx and Popup are stored so that modal callbacks can call Init again with the same
        /// arguments.
        /// </summary>
        private int Idx;

        [System.NonSerialized]
        private RecruitInfo Info;

        private void Start()
        {
            // LB and RB only act while the Try panel is both active and hovered, so tabs cannot
            // change on a locked, in-progress or result slot.
            Input.BindButton(ButtonType.LB, h => Try.GetComponent<UIElement>().State == UIState.Hover && Try.activeSelf, OnLB);
            Input.BindButton(ButtonType.RB, h => Try.GetComponent<UIElement>().State == UIState.Hover && Try.activeSelf, OnRB);
        }

        public void OnLB()
        {
            // Count is added before subtracting so the value never goes negative. With 3 recruit
            // types and Tab 0: (0 + 3 - 1) % 3 = 2, which wraps to the last type.
            Info.Tab = (Info.Tab + Config.Recruits.Count - 1) % Config.Recruits.Count;
            InitTry();
        }

        public void OnRB()
        {
            Info.Tab = (Info.Tab + 1) % Config.Recruits.Count;
            InitTry();
        }

        /// <summary>
        /// All four panels are hidden first, and then exactly one branch below shows a panel.
        /// </summary>
        public void Init(RecruitPopup popup, int idx, RecruitInfo info)
        {
            this.Idx = idx;
            this.Info = info;
            this.Popup = popup;

            Info.NeedCheck = false;

            Locked.SetActive(false);
            Try.SetActive(false);
            Progress.SetActive(false);
            Result.SetActive(false);

            LBIcon.SetActive(InputHandler.IsPad);
            RBIcon.SetActive(InputHandler.IsPad);

            // The limit is checked before the state, so a slot at or past RecruitLimit is locked
            // whatever its Info holds. With a limit of 2, slots 0 and 1 are live and slot 2 onward
            // is locked.
            if (idx >= Store.Global.Get<TodayData>(0).Facility.RecruitLimit)
            {
                InitLock();
            }
            else if (info.NowState == RecruitInfo.State.Empty)
            {
                InitTry();
            }
            else if (info.NowState == RecruitInfo.State.Progress)
            {
                InitProgress();
            }
            else
            {
                InitResult();
            }
        }

        private void InitLock()
        {
            Locked.SetActive(true);
        }

        private void InitTry()
        {
            // RecruitUsable holds one bit per tab. For Tab 2 the test is 1 << 2 = 4, so that bit
            // must be set.
            bool usable = (Store.Global.Get<TodayData>(0).Facility.RecruitUsable & (1 << Info.Tab)) != 0;
            RecruitConfig recruit = Config.Recruits[Info.Tab];

            Try.SetActive(true);
            // The labels are given strings built from the recruit name. A name X gives
            // recruit.type.X.name and recruit.type.X.desc.
            TryTitle.text = "recruit.type." + recruit.Name + ".name";
            TryPage.text = $"({Info.Tab + 1}/{Config.Recruits.Count})";
            TryDesc.text = "recruit.type." + recruit.Name + ".desc";
            TryTerm.SetBuildParam(new Dictionary<string, string>()
            {
                { "week", recruit.UpgradedTerm.ToString() }
            });
            TryCost.text = recruit.UpgradedCost.ToString();
            // An unusable type is still displayed, but with a warning. TryRecruit returns early
            // for it.
            TryWarn.SetActive(!usable);
            TryProgress.GetComponent<UIHover>().Focused = !usable;
        }

        private void InitProgress()
        {
            // Tab only changes while the Try panel is active, so here it still points at the type
            // that was started.
            RecruitConfig recruit = Config.Recruits[Info.Tab];

            Progress.SetActive(true);
            ProgressTitle.text = "recruit.type." + recruit.Name + ".name";
            ProgressDesc.text = "recruit.type." + recruit.Name + ".progress";
            ProgressTerm.SetBuildParam(new Dictionary<string, string>()
            {
                { "week", Info.Wait.ToString() }
            });
        }

        private void InitResult()
        {
            Result.SetActive(true);
            // AthleteBrief sits on the same GameObject as this slot. DoneCost shows the salary
            // that Recruit later charges.
            GetComponent<AthleteBrief>().Init(Info.Result);
            DoneCost.text = Info.Result.Salary.ToString();
        }

        /// <summary>
        /// Checks run in order: the usable bit, then gold. Only after both pass does a confirmation
        /// modal appear.
        /// </summary>
        public void TryRecruit()
        {
            RecruitConfig config = Config.Recruits[Info.Tab];
            TodayData today = Store.Global.Get<TodayData>(0);
            if ((Store.Global.Get<TodayData>(0).Facility.RecruitUsable & (1 << Info.Tab)) == 0)
            {
                // An unusable type returns silently, with no modal.
                return;
            }
            if (today.Gold < config.UpgradedCost)
            {
                Modal.Init("recruit.no_gold", null, "common.close", null);
            }
            else
            {
                Modal.Init(() =>
                {
                    // Gold is charged and the athlete is generated at confirmation time. The
                    // athlete waits in Info.Result while the slot counts down Wait.
                    today.Gold -= config.UpgradedCost;
                    Info.NowState = RecruitInfo.State.Progress;
                    Info.Wait = config.UpgradedTerm;
                    Info.Type = config.Name;
                    Info.Result = config.CreateAthlete(today.Patch);
                    // The modal's focus entry is popped before Init redraws the slot.
                    FocusStack.Pop(true);
                    Init(Popup, Idx, Info);
                    // The slot's hover is reset and pad focus is cleared, then focus is handed to
                    // the popup, because the Try panel the user was on is now hidden.
                    GetComponent<UIElement>().SetState(UIState.Normal);
                    InputHandler.Focused = null;
                    Popup.GetComponent<UIElement>().TriggerFocus();
                }, "recruit.confirm_trying", null, "common.yes", null, "common.cancel", null);
            }
        }

        /// <summary>
        /// Returns the slot to Empty and releases the generated athlete's name. The gold paid in
        /// TryRecruit is not given back here.
        /// </summary>
        public void Remove()
        {
            Modal.Init(() =>
            {
                Info.NowState = RecruitInfo.State.Empty;
                // This must run before Info.Result is cleared, because it reads the athlete's
                // name.
                Store.Global.Get<TodayData>(0).UnpublishName(Info.Result.Name);
                Info.Result = null;

                FocusStack.Pop(true);
                Init(Popup, Idx, Info);
                GetComponent<UIElement>().TriggerFocus();
            }, "recruit.confirm_remove", null, "common.yes", null, "common.cancel", null);
        }

        /// <summary>
        /// Does the same as Remove and differs only in the prompt key.
        /// </summary>
        public void Cancel()
        {
            Modal.Init(() =>
            {
                Info.NowState = RecruitInfo.State.Empty;
                Store.Global.Get<TodayData>(0).UnpublishName(Info.Result.Name);
                Info.Result = null;

                FocusStack.Pop(true);
                Init(Popup, Idx, Info);
                GetComponent<UIElement>().TriggerFocus();
            }, "recruit.confirm_cancel", null, "common.yes", null, "common.cancel", null);
        }

        /// <summary>
        /// Checks run in order: salary against gold, then team size, then the TodayType bit. The
        /// first check that fails shows its own modal and stops.
        /// </summary>
        public void Recruit()
        {
            TodayData today = Store.Global.Get<TodayData>(0);
            TeamInfo team = Store.Global.Get<TeamInfo>(0);
            if (today.Gold < Info.Result.Salary)
            {
                Modal.Init("recruit.no_gold", null, "common.close", null);
            }
            else if (today.Facility.AthleteLimit == team.Athletes.Count)
            {
                Modal.Init("recruit.limit_num", null, "common.close", null);
            }
            else if ((today.TodayType & 0x100) == 0)
            {
                Modal.Init("recruit.limit_period", null, "common.close", null);
            }
            else
            {
                Modal.Init(() =>
                {
                    // The salary is charged and the athlete is added both to the global store and
                    // to the team. Then a RecruitEvent is published carrying the athlete's ID.
                    today.Gold -= Info.Result.Salary;
                    Store.Global.AddFirst(Info.Result);
                    team.AddAthlete(Info.Result);
                    EventHandler.Publish(new RecruitEvent
                    {
                        ID = Info.Result.ID
                    });

                    // Result is cleared only after the event has read the ID. Unlike Remove and
                    // Cancel, the name is not unpublished here.
                    Info.Result = null;
                    Info.NowState = RecruitInfo.State.Empty;

                    FocusStack.Pop(true);
                    Init(Popup, Idx, Info);
                    GetComponent<UIElement>().TriggerFocus();
                }, "recruit.confirm_recruit", null, "common.yes", null, "common.cancel", null);
            }
        }

        private void Update()
        {
            LBIcon.SetActive(InputHandler.IsPad);
            RBIcon.SetActive(InputHandler.IsPad);

            // A pad sends no pointer events, so a slot counts as hovered whenever the focused
            // object sits under this slot in the hierarchy.
            if (InputHandler.IsPad)
            {
                if (InputHandler.Focused != null && InputHandler.Focused.transform.GetComponentInParent<RecruitSlot>() == this)
                {
                    Try.GetComponent<UIElement>().SetState(UIState.Hover);
                    Progress.GetComponent<UIElement>().SetState(UIState.Hover);
                    Result.GetComponent<UIElement>().SetState(UIState.Hover);
                }
                else
                {
                    Try.GetComponent<UIElement>().SetState(UIState.Normal);
                    Progress.GetComponent<UIElement>().SetState(UIState.Normal);
                    Result.GetComponent<UIElement>().SetState(UIState.Normal);
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // All three panels get the state, including the hidden ones, so whichever panel is
            // showing matches.
            Try.GetComponent<UIElement>().SetState(UIState.Hover);
            Progress.GetComponent<UIElement>().SetState(UIState.Hover);
            Result.GetComponent<UIElement>().SetState(UIState.Hover);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Try.GetComponent<UIElement>().SetState(UIState.Normal);
            Progress.GetComponent<UIElement>().SetState(UIState.Normal);
            Result.GetComponent<UIElement>().SetState(UIState.Normal);
        }
    }
}
