/*
 * Shows and edits how many units of one material type a crafting slot commits. EquipMakingPopup
 * calls Init with the slot index, and UpdateCount changes that slot's Used entry for Type, then
 * redraws. Row highlighting follows gamepad focus in Update and mouse hover through the pointer
 * handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Syvovan.UI;

namespace Ver2 {
    public class MakingMaterialSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
        [SerializeField]
        public UILayoutConfig Layout;
        [SerializeField]
        public int Slot;
        [SerializeField]
        public int Type;
        [SerializeField]
        public Text CountInIcon;
        [SerializeField]
        public I18nLabel State;
        [SerializeField]
        public Text Count;
        [SerializeField]
        public UIElement MaterialBG;
        [SerializeField]
        public UIElement DataBG;

        public void Init(int slot) {
            Slot = slot;
            Render();
        }

        void Render() {
            var today = Store.Global.Get<TodayData>();
            State.SetBuildParam(new Dictionary<string, string>() {
                { "now", today.Materials[Type].ToString() },
            });
            Count.text = today.Makings[Slot].Used[Type].ToString();
            // The committed count turns yellow when it exceeds stock, the case the popup prices as
            // a purchase.
            if (today.Materials[Type] < today.Makings[Slot].Used[Type]) {
                Count.color = Layout.GetColor("MainSelectedYellow");
            } else {
                Count.color = Layout.GetColor("White");
            }
            CountInIcon.text = today.Materials[Type].ToString();
        }

        public void UpdateCount(int delta) {
            var used = Store.Global.Get<TodayData>().Makings[Slot].Used[Type];
            // Counts are clamped to the range 0 to 20; with 19 used, a delta of +5 stores 20.
            Store.Global.Get<TodayData>().Makings[Slot].Used[Type] = Mathf.Clamp(used + delta, 0, 20);
            Render();
        }

        void Update() {
            // Without a gamepad, Update leaves the highlight alone so the pointer handlers control
            // it.
            if (!InputHandler.IsPad) {
                return;
            }
            if (InputHandler.Focused != null && InputHandler.Focused.transform.GetComponentInParent<MakingMaterialSlot>() == this) {
                MaterialBG.SetState(UIState.Hover);
                DataBG.SetState(UIState.Hover);
            } else {
                MaterialBG.SetState(UIState.Normal);
                DataBG.SetState(UIState.Normal);
            }
        }

        public void OnPointerEnter(PointerEventData eventData) {
            MaterialBG.SetState(UIState.Hover);
            DataBG.SetState(UIState.Hover);
        }

        public void OnPointerExit(PointerEventData eventData) {
            MaterialBG.SetState(UIState.Normal);
            DataBG.SetState(UIState.Normal);
        }
    }
}
