/*
 * The training popup. It lists the team's athletes, shows a brief for the focused one, and opens
 * the TrainingSetting panel for the selected athlete. SelectedID decides whether B or Esc closes
 * the popup or only goes back to the list. Update keeps the brief on the focused or selected list
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class Trainings : PopupWindow
    {
        public GameConfig GameConfig;
        public InputHandler Input;
        public UIList MemberList;
        public GameObject MemberSlot;
        public GameObject OnSelect;
        public GameObject NoSelect;
        public GameObject First;
        public Selectable CloseButton;
        GameObject Last;

        int SelectedID = -1;

        void Start()
        {
            Input.BindButton(ButtonType.B, 0, OnB);
            Input.BindButton(ButtonType.ESC, 0, OnB);
        }

        void OnB()
        {
            if(SelectedID == -1)
            {
                Close();
            }
            else
            {
                Unselect();
            }
        }

        protected override void OpenInternal()
        {
            var team = Store.Global.Get<TeamInfo>();
            // The team must have at least one athlete, because the brief and the close-button
            // navigation index into the list.
            MemberList.Init(MemberSlot, (GameObject obj, Athlete data) =>
            {
                obj.GetComponent<TrainingSlot>().Init(this, data);
            }, team.Athletes);

            NoSelect.SetActive(true);
            OnSelect.SetActive(false);
            GetComponent<AthleteBrief>().Init(team.Athletes[0]);

            var nav = CloseButton.navigation;
            nav.mode = Navigation.Mode.Explicit;
            // Left and up from the close button lead back to the last member entry.
            nav.selectOnLeft = MemberList.Data[MemberList.Data.Count - 1].GetComponent<Selectable>();
            nav.selectOnUp = MemberList.Data[MemberList.Data.Count - 1].GetComponent<Selectable>();
            CloseButton.navigation = nav;
        }

        public void SelectAthlete(Athlete athlete)
        {
            // Every highlight is cleared first, so that only the new selection stays highlighted.
            foreach (var obj in MemberList.Data)
            {
                obj.GetComponent<UIHover>().Focused = false;
            }

            NoSelect.SetActive(false);
            OnSelect.SetActive(true);

            SelectedID = athlete.ID;
            MemberList.Data.Find(a => a.GetComponent<TrainingSlot>().Info == athlete)
                .GetComponent<UIHover>().Focused = true;

            // With a gamepad, focus moves into the settings panel.
            if (InputHandler.IsPad)
            {
                InputHandler.Focused = First;
            }


            OnSelect.GetComponent<TrainingSetting>().SelectAthlete(athlete);
        }
        public void Unselect()
        {
            NoSelect.SetActive(true);
            OnSelect.SetActive(false);

            var slot = MemberList.Data.Find(a => a.GetComponent<TrainingSlot>().Info.ID == SelectedID);
            slot.GetComponent<UIHover>().Focused = false;
            SelectedID = -1;

            // With a gamepad, focus goes back to the entry that was open.
            if (InputHandler.IsPad)
            {
                InputHandler.Focused = slot.gameObject;
            }
        }

        private void Update()
        {
            // A focused or hovered entry comes before the list's selection. Last keeps
            // AthleteBrief.Init from running again on every frame for the same entry.
            var slot = MemberList.Data.Find(g =>
                g.GetComponent<Syvovan.UI.UIElement>().State == Syvovan.UI.UIState.Focused ||
                g.GetComponent<Syvovan.UI.UIElement>().State == Syvovan.UI.UIState.FocusedHover);
            if (slot)
            {
                if (Last != slot)
                {
                    GetComponent<AthleteBrief>().Init(slot.GetComponent<TrainingSlot>().Info);
                    Last = slot;
                }
                return;
            }
            var last = MemberList.Selected;
            if (last && Last != last)
            {
                GetComponent<AthleteBrief>().Init(last.GetComponent<TrainingSlot>().Info);
                Last = last;
                return;
            }
        }
    }
}
