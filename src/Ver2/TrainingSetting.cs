/*
 * Shows the training panel for one athlete: the remaining points, attack and defence rows, one row
 * per champion exp, and a new-champion row while fewer than four exist. The panel rebuilds its
 * dynamic objects on each SelectAthlete and chains gamepad navigation across every row's Left and
 * Right buttons. Update keeps the remaining-point display and the unspent warning current every
 * frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class TrainingSetting : MonoBehaviour
    {
        public GameConfig GameConfig;
        public InputHandler Input;

        public TrainingStateSlot AttackSlot;
        public TrainingStateSlot DefenceSlot;

        public GameObject ChampSlotPrefab;
        public GameObject NewChampSlotPrefab;

        public GameObject Warn;
        public Transform SlotView;

        public Text RemainPoint;

        public GameObject BigPointPrefab;
        public Transform PointView;

        public TrainingCategoryPopup CategoryPopup;

        private readonly List<GameObject> Points = new List<GameObject>();
        private readonly List<GameObject> Slots = new List<GameObject>();

        /// <summary>
        /// Set to -1 while no athlete is selected. ResetPoint, Update and UpdatePoint depend on a
        /// real ID.
        /// </summary>
        int SelectedID = -1;

        private void Start()
        {
            // The X button resets the point allocation of the selected athlete.
            Input.BindButton(ButtonType.X, 0, ResetPoint);
        }

        public void ResetPoint()
        {
            if (SelectedID == -1) return;

            var athlete = Store.Global.Get<Athlete>(SelectedID);
            athlete.ResetPoint();
            // Every row is refreshed, the new-champion row included, because a reset changes all
            // point counts at once.
            AttackSlot.UpdatePoint();
            DefenceSlot.UpdatePoint();
            foreach (var slot in Slots)
            {
                slot.GetComponent<TrainingStateSlot>().UpdatePoint();
            }
        }

        /// <summary>
        /// Objects from the earlier selection are destroyed first, so that switching athletes
        /// doesn't leave old rows or icons behind.
        /// </summary>
        public void SelectAthlete(Athlete athlete)
        {
            foreach (var obj in Points)
            {
                Destroy(obj);
            }
            Points.Clear();
            foreach (var slot in Slots)
            {
                Destroy(slot);
            }
            Slots.Clear();

            var limit = Store.Global.Get<TodayData>().Facility.TrainingLimit;
            // One icon is built per point in the facility's training limit.
            for (int i = 0; i < limit; i++)
            {
                var slot = Instantiate(BigPointPrefab);
                slot.transform.SetParent(PointView, false);
                Points.Add(slot);
            }

            SelectedID = athlete.ID;
            // SelectedID must be set before UpdatePoint, because UpdatePoint reads the athlete
            // through that ID.
            UpdatePoint();

            // The last StatHistory entry is the baseline for the gauges and the up or down arrows,
            // so StatHistory must not be empty.
            var pre = athlete.StatHistory[athlete.StatHistory.Count - 1].Stat;
            var now = athlete.GetRawStat();
            AttackSlot.Init(CategoryPopup, athlete, "Attack", pre.Attack.StatExp, now.Attack.StatExp, now.Attack.Stat - pre.Attack.Stat);
            DefenceSlot.Init(CategoryPopup, athlete, "Defence", pre.Defence.StatExp, now.Defence.StatExp, now.Defence.Stat - pre.Defence.Stat);

            var exps = athlete.GetRawExps();
            for (int i = 0; i < exps.Count; i++)
            {
                var slot = Instantiate(ChampSlotPrefab);
                slot.transform.SetParent(SlotView, false);
                Slots.Add(slot);

                var exp = exps[i];
                var preExp = pre.GetRawExp(exp.Name);

                var slotUI = slot.GetComponent<TrainingStateSlot>();
                // The first Init sets the name and icon, and the second sets the points and the
                // gauge.
                slotUI.Init(exp.Name);
                slotUI.Init(CategoryPopup, athlete, exp.Name, preExp.Value.ChampExp, exp.Value.ChampExp, exp.Value.Champ - preExp.Value.Champ);
            }
            // A new-champion row is added only while the athlete has fewer than four champion
            // exps.
            if (exps.Count < 4)
            {
                var slot = Instantiate(NewChampSlotPrefab);
                slot.transform.SetParent(SlotView, false);
                Slots.Add(slot);
                slot.GetComponent<TrainingStateSlot>().InitNew();

                //新規枠の場合は専用処理
                if (pre.NewChampExp <= now.NewChampExp)
                {
                    // NewChampExp is scaled by 0.25 before Init multiplies it by the gauge width.
                    // For example, a NewChampExp of 2 draws at half the width. Delta 0 leaves no
                    // arrows.
                    slot.GetComponent<TrainingStateSlot>().Init(CategoryPopup, athlete, "New", pre.NewChampExp * 0.25f, now.NewChampExp * 0.25f, 0);
                }
                else
                {
                    // When NewChampExp has dropped, the gauge is drawn from 0 instead of showing a
                    // loss.
                    slot.GetComponent<TrainingStateSlot>().Init(CategoryPopup, athlete, "New", 0f, now.NewChampExp * 0.25f, 0);
                }
            }

            //navigation set
            var selectables = new List<Selectable>
            {
                AttackSlot.transform.Find("Left").GetComponent<Selectable>(),
                AttackSlot.transform.Find("Right").GetComponent<Selectable>(),
                DefenceSlot.transform.Find("Left").GetComponent<Selectable>(),
                DefenceSlot.transform.Find("Right").GetComponent<Selectable>(),
            };
            foreach (var slot in Slots)
            {
                selectables.Add(slot.transform.Find("Left").GetComponent<Selectable>());
                selectables.Add(slot.transform.Find("Right").GetComponent<Selectable>());
            }

            // The list holds Left/Right pairs, and every pair is one row. Left and right chain
            // through the whole list, while up and down jump four entries, which is two rows. For
            // example, the first champion row's Left (index 4) goes up to Attack's Left (index 0),
            // and Defence's Left (index 2) goes left to Attack's Right (index 1).
            for (int i = 0; i < selectables.Count; i += 2)
            {
                var left = selectables[i].navigation;
                var right = selectables[i + 1].navigation;
                if (i > 0)
                {
                    left.selectOnLeft = selectables[i - 1];
                }
                if (i + 2 < selectables.Count)
                {
                    right.selectOnRight = selectables[i + 2];
                }
                if ((i - 4) >= 0)
                {
                    left.selectOnUp = selectables[i - 4];
                    right.selectOnUp = selectables[i - 3];
                }
                if ((i + 4) < selectables.Count)
                {
                    left.selectOnDown = selectables[i + 4];
                    right.selectOnDown = selectables[i + 5];
                }

                // Navigation is a struct, so the edited copies must be assigned back for the
                // changes to take effect.
                selectables[i].navigation = left;
                selectables[i + 1].navigation = right;
            }

        }

        private void Update()
        {
            if (SelectedID == -1) return;

            var athlete = Store.Global.Get<Athlete>(SelectedID);
            // The warning stays on while the athlete still has points left to spend.
            Warn.SetActive(athlete.RemainPoint > 0);
            UpdatePoint();
        }

        void UpdatePoint()
        {
            var limit = Store.Global.Get<TodayData>().Facility.TrainingLimit;
            var point = Store.Global.Get<Athlete>(SelectedID).RemainPoint;

            // For example, a limit of 5 with 3 points left reads "3/5" and lights the first three
            // icons.
            RemainPoint.text = $"{point}/{limit}";
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i].GetComponent<TrainingPoint>().SetState(i < point);
            }
        }
    }
}
