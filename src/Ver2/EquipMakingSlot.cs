/*
 * Shows one crafting slot of TodayData.Makings, selected by Idx, and routes clicks to the crafting
 * or result popup. Render chooses among three layouts: a locked cover; an idle slot with only the
 * try button; or the material counts, with a progress bar while Making or a check button in other
 * states. It reads the model fresh on every call, so it must be called again after the slot
 * changes for the display to update.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using Syvovan;

namespace Ver2 {
    public class EquipMakingSlot : MonoBehaviour {
        [SerializeField]
        public int Idx;
        [SerializeField]
        public List<GameObject> Materials;
        [SerializeField]
        public List<Text> UsedCount;
        [SerializeField]
        public GameObject LockState;
        [SerializeField]
        public GameObject NormalState;
        [SerializeField]
        public GameObject Progress;
        [SerializeField]
        public I18nLabel RemainTime;
        [SerializeField]
        public GameObject Try;
        [SerializeField]
        public I18nLabel TryLabel;
        [SerializeField]
        public RectTransform GaugeBG;
        [SerializeField]
        public RectTransform Gauge;
        [SerializeField]
        public EquipMakingPopup Making;
        [SerializeField]
        public EquipResultPopup Result;

        public void Render() {
            var model = Store.Global.Get<TodayData>().Makings[Idx];

            if (model.State == MakingState.Locked) {
                LockState.SetActive(true);
                NormalState.SetActive(false);
            } else {
                LockState.SetActive(false);
                NormalState.SetActive(true);

                if (model.State == MakingState.Wait) {
                    // Idle slots hide all four material icons and counts; both loops index four
                    // entries of each list.
                    for (int i = 0; i < 4; ++i) {
                        Materials[i].SetActive(false);
                        UsedCount[i].gameObject.SetActive(false);
                    }
                    Try.SetActive(true);
                    TryLabel.text = "equip.making.try";
                    Progress.SetActive(false);
                } else {
                    for (int i = 0; i < 4; ++i) {
                        Materials[i].SetActive(true);
                        UsedCount[i].gameObject.SetActive(true);
                        UsedCount[i].text = model.Used[i].ToString();
                    }
                    // Outside Making, Try acts as a check button; in the Done state, Click opens
                    // the result popup.
                    Try.SetActive(model.State != MakingState.Making);
                    TryLabel.text = "equip.making.check";
                    Progress.SetActive(model.State == MakingState.Making);
                    RemainTime.SetBuildParam(new Dictionary<string, string>() {
                        { "week", model.RemainTime.ToString() },
                    });

                    var width = GaugeBG.rect.width;
                    // The gauge width is the finished share of the work times the background
                    // width. TotalWork 10 and RemainWork 4 give 0.6 of the bar. Max(1, ...) keeps
                    // a TotalWork of zero from dividing by zero.
                    Gauge.sizeDelta = new Vector2((float)(model.TotalWork - model.RemainWork) / (float)Mathf.Max(1, model.TotalWork) * width, Gauge.sizeDelta.y);
                }
            }
        }

        public void Click() {
            var model = Store.Global.Get<TodayData>().Makings[Idx];
            // Only Wait opens crafting and only Done opens the reveal; other states ignore the
            // click.
            if(model.State == MakingState.Wait) {
                Making.Open(Idx);
            } else if (model.State == MakingState.Done){
                Result.Open(Idx);
            }
        }
    }
}
