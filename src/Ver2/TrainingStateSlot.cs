/*
 * One training row, for attack, defence, a champion or the new-champion slot. It shows allotted
 * points, up or down arrows and a three-color gauge that compares the previous exp with the
 * current one. PointName is the key that Left, Right and UpdatePoint pass to the athlete to change
 * or read its points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class TrainingStateSlot : MonoBehaviour
    {
        public Config Config;
        public Sprite New;
        public Image Icon;
        public I18nLabel Name;
        public Text Category;
        public Text PointLabel;
        public Transform PointView;
        public GameObject PointPrefab;
        public GameObject UpIndicator;
        public GameObject DownIndicator;
        public GameObject Noti;
        public RectTransform GaugeBG;
        public RectTransform GreenGauge;
        public RectTransform YellowGauge;
        public RectTransform RedGauge;

        private List<GameObject> Points = new List<GameObject>();
        int ID;
        string PointName;
        TrainingCategoryPopup Popup;

        public void Init(string champ)
        {
            Name.text = "champion." + champ.ToLower();
            Icon.sprite = Config.GetEntityViewInfo(champ).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        }
        public void InitNew()
        {
            Name.text = "athlete.training.new";
            Icon.sprite = New;
        }
        /// <summary>
        /// Only the new-champion row shows a category. The label is refreshed every frame because
        /// the popup can change NewChampCategory while the row is open.
        /// </summary>
        private void Update()
        {
            if (PointName != "New") return;

            var ath = Store.Global.Get<Athlete>(ID);
            Category.text = "[" + I18n.Info.Table.Get(ath.NewChampCategory.ToKey()) + "]";
        }
        public void OpenPopup()
        {
            Popup.Open(Store.Global.Get<Athlete>(ID));
        }

        public void Init(TrainingCategoryPopup popup, Athlete athlete, string pointName, float preExp, float nowExp, int delta)
        {
            Popup = popup;
            ID = athlete.ID;
            PointName = pointName;
            Noti.SetActive(false);
            // The notice appears only on the Init that matches NewChamp. Clearing NewChamp also
            // turns off the warning in TrainingSlot.
            if (athlete.NewChamp == pointName)
            {
                Noti.SetActive(true);
                athlete.NewChamp = null;
            }

            foreach (var obj in Points)
            {
                Destroy(obj);
            }
            Points.Clear();
            var limit = Store.Global.Get<TodayData>().Facility.TrainingLimit;
            for (int i = 0; i < limit; i++)
            {
                var slot = Instantiate(PointPrefab);
                slot.transform.SetParent(PointView, false);
                Points.Add(slot);
            }
            UpdatePoint();

            UpIndicator.SetActive(delta > 0);
            DownIndicator.SetActive(delta < 0);

            // A stat change overrides the baseline: on a rise the gauge is all yellow from 0, and
            // on a fall it is all red from the right end. For example, pre 0.3 and now 0.5 with
            // delta 0 give green 0.3 and yellow 0.2 starting at 0.3. Pre 0.2 and now 0.8 with
            // delta -1 become pre 1, which gives green 0.8 and red 0.2.
            var width = GaugeBG.rect.width;
            if (delta > 0) preExp = 0;
            if (delta < 0) preExp = 1;

            GreenGauge.sizeDelta = new Vector2(width * Mathf.Min(preExp, nowExp), GreenGauge.sizeDelta.y);
            YellowGauge.sizeDelta = new Vector2(width * Mathf.Max(nowExp - preExp, 0), YellowGauge.sizeDelta.y);
            YellowGauge.anchoredPosition = new Vector2(width * Mathf.Min(preExp, nowExp), YellowGauge.anchoredPosition.y);
            RedGauge.sizeDelta = new Vector2(width * Mathf.Max(preExp - nowExp, 0), RedGauge.sizeDelta.y);
            RedGauge.anchoredPosition = new Vector2(width * Mathf.Min(preExp, nowExp), RedGauge.anchoredPosition.y);
            // Called here so that the category label is right straight away, without waiting for
            // the next frame.
            Update();
        }
        public void UpdatePoint()
        {
            var point = Store.Global.Get<Athlete>(ID).TrainingPoint(PointName);

            PointLabel.text = point.ToString();
            // The first `point` icons are lit and the rest are unlit.
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i].GetComponent<TrainingPoint>().SetState(i < point);
            }
        }
        public void Left()
        {
            Store.Global.Get<Athlete>(ID).MinusPoint(PointName);
            UpdatePoint();
        }
        public void Right()
        {
            Store.Global.Get<Athlete>(ID).PlusPoint(PointName);
            UpdatePoint();
        }
    }
}
