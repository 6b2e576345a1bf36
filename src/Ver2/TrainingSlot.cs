/*
 * A member list entry that shows an athlete's name and remaining points. It turns on a warning
 * while points are unspent or a new champion is still unseen, and sends clicks to the Trainings
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2 {
    public class TrainingSlot : MonoBehaviour
    {
        public I18nLabel Name;
        public Text Point;
        public GameObject Warn;

        /// <summary>
        /// The athlete is looked up in the Store by ID on every access, so the entry shows the
        /// current state.
        /// </summary>
        public Athlete Info => Store.Global.Get<Athlete>(ID);

        Trainings UI;
        int ID;

        public void Init(Trainings ui, Athlete athlete)
        {
            GetComponent<UIHover>().Focused = false;

            UI = ui;
            ID = athlete.ID;
            Name.text = athlete.Name;

            UpdateState();

            // Removing the old listeners first keeps a reused slot from sending one click more
            // than once.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(Click);
        }

        void Click()
        {
            UI.SelectAthlete(Info);
        }

        private void Update()
        {
            UpdateState();
        }

        void UpdateState()
        {
            int point = Info.RemainPoint;
            Point.text = point.ToString();
            Warn.SetActive(point > 0 || Info.NewChamp != null);
        }
    }
}
