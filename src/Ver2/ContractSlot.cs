/*
 * One athlete's row in the contract list. It shows the brief and the next salary, and forwards Ok
 * and Cancel clicks to ContractNewsContents by athlete id. Its button highlight is read from the
 * shared ContractNews sets, so ContractNewsContents calls UpdateButtonState on every slot after
 * any selection change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class ContractSlot : MonoBehaviour
    {
        public Syvovan.UI.UILayoutConfig Layout;
        public Text Cost;
        public Button OkButton;
        public Button CancelButton;
        public Text OkText;
        public GameObject OkSelected;
        public GameObject OkNormal;
        public Text CancelText;
        public GameObject CancelSelected;
        public GameObject CancelNormal;

        private ContractNewsContents Contract;
        private int ID;
        [System.NonSerialized]
        private ContractNews News;

        public void Init(ContractNewsContents contract, Athlete athlete, ContractNews news)
        {
            ID = athlete.ID;
            Contract = contract;
            News = news;
            GetComponent<AthleteBrief>().Init(athlete);
            Cost.text = athlete.NextSalary.ToString();
            UpdateButtonState();
        }

        /// <summary>
        /// Each button is highlighted only when the id is in its set, so at most one button shows
        /// as selected while the sets stay disjoint.
        /// </summary>
        public void UpdateButtonState()
        {
            SetButtonState(OkNormal, OkSelected, OkText, News.Ok.Contains(ID));
            SetButtonState(CancelNormal, CancelSelected, CancelText, News.Cancel.Contains(ID));
        }

        /// <summary>
        /// Swaps between the normal and selected visuals and sets the text to the layout's "Header"
        /// colour when selected and "White" otherwise.
        /// </summary>
        private void SetButtonState(GameObject normal, GameObject selected, Text text, bool focus)
        {
            normal.SetActive(!focus);
            selected.SetActive(focus);
            if (focus)
            {
                text.color = Layout.GetColor("Header");
            }
            else
            {
                text.color = Layout.GetColor("White");
            }
        }

        /// <summary>
        /// The slot changes no state itself; the parent updates the sets and then refreshes every
        /// slot.
        /// </summary>
        public void OkClick()
        {
            Contract.Ok(ID);
        }

        public void CancelClick()
        {
            Contract.Cancel(ID);
        }
    }
}
