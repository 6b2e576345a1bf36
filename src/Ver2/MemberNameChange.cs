/*
 * Rename popup. Init loads the athlete's current localized name. ChangeName writes the new name
 * into the translation table under the athlete's name key, refreshes the labels in the detail view
 * and the roster row, and closes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ver2
{
    public class MemberNameChange : PopupWindow
    {
        public ConsoleInputField Name;
        public GameObject Warn;
        public MemberList List;
        public AthleteBrief Brief;

        private int ID;

        public void Init(Athlete athlete)
        {
            ID = athlete.ID;
            // athlete.Name acts as a localization key, so the field shows its translated text.
            Name.text = I18n.Info.Table.Get(athlete.Name);
            Syvovan.UI.FocusStack.Push(GetComponent<CanvasGroup>());
        }

        void Update()
        {
            // The warning shows while the name has fewer than 2 characters, the same limit
            // ChangeName enforces.
            Warn.SetActive(Name.text.Length < 2);
        }

        public void ChangeName()
        {
            if (Name.text.Length < 2)
            {
                return;
            }

            var athlete = Store.Global.Get<Athlete>(ID);
            // The athlete's Name key stays the same; only the table entry changes, so every label
            // using that key shows the new name after a Refresh.
            I18n.Info.Table.ChangeName(athlete.Name, Name.text);
            Brief.Name.Refresh();
            // Finds the roster row by athlete object, skipping header rows that have no
            // MemberSlot.
            var obj = List.Members.Data.Find(g => g.GetComponent<MemberSlot>() && g.GetComponent<MemberSlot>().Info == athlete);
            obj.GetComponent<MemberSlot>().Name.Refresh();
            Close();
        }
    }
}
