/*
 * Reveals the item produced by a finished crafting slot with a slot-machine style roll. On open,
 * two coroutines start together. ResultRoutine flashes random craftable items at slowing
 * intervals. ResultAfterRoutine waits for the roll to end or for any key, then stops the roll,
 * makes the real item, returns the slot to Wait and displays the result. Focus is locked and the
 * close button disabled for the whole sequence plus a short pause. Closing re-renders the
 * equipment list's slots.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;
using Syvovan;

namespace Ver2 {
    public class EquipResultPopup : PopupWindow {
        [SerializeField]
        public Config Config;

        [SerializeField]
        public UILayoutConfig Layout;
        [SerializeField]
        public Image Icon;
        [SerializeField]
        public I18nLabel Name;
        [SerializeField]
        public I18nLabel Category;
        [SerializeField]
        public Text Desc;
        [SerializeField]
        public I18nLabel Price;
        [SerializeField]
        public Button CloseButton;
        [SerializeField]
        public EquipList Equips;

        [SerializeField]
        public AudioClip Sound;
        [SerializeField]
        public AudioClip Result;

        int Slot;
        List<ItemConfig> FromMakings;

        bool EndRoutine;
        IEnumerator Routine;

        private void OnEnable() {
            if (FromMakings != null) {
                return;
            }

            // Craftable candidates are collected once from every item list and are used only for
            // the roll animation.
            FromMakings = Config.Items.SelectMany(l => l.Where(c => c.FromMaking)).ToList();
        }

        // Open

        public void Open(int slot) {
            Slot = slot;
            Open();
        }

        protected override void OpenAfter() {
            // Both coroutines share EndRoutine: the roll finishing or a key press sets it.
            EndRoutine = false;
            Routine = ResultRoutine();

            AudioHandler.PlaySfxClip(Sound);
            InputHandler.Focused = null;
            FocusStack.Lock();

            Price.gameObject.SetActive(false);
            CloseButton.interactable = false;
            // Routine is kept so ResultAfterRoutine can stop this exact enumerator early.
            StartCoroutine(Routine);
            StartCoroutine(ResultAfterRoutine());
        }

        // Routine

        void Render(ItemConfig item) {
            Category.text = $"item.type{(int)item.Type}";

            Name.text = item.Key;
            Name.color = Layout.GetColor($"ItemLevel{item.Level}");
            Desc.text = item.Desc;
            Icon.sprite = item.Icon;
        }
        ItemConfig RandomItem => FromMakings.RandomSelect(new UnityRandom());

        IEnumerator ResultAfterRoutine() {
            while (!EndRoutine) {
                yield return null;
                // Any key ends the wait and skips the rest of the roll.
                if (Input.anyKey) {
                    EndRoutine = true;
                    break;
                }
            }

            StopCoroutine(Routine);
            AudioHandler.StopSfxClip();

            var today = Store.Global.Get<TodayData>();
            var item = today.Makings[Slot];

            // The result shown is whatever Make returns, not the last randomly rolled item.
            var make = item.Make(Config);
            item.State = MakingState.Wait;
            AudioHandler.PlayOneShot(Result);

            Render(make);
            // The price label is shown only when CreateItem returns false, filled with the made
            // item's price.
            Price.gameObject.SetActive(!today.CreateItem(make));
            Price.SetBuildParam(new Dictionary<string, string>() {
                { "gold", make.Price.ToString() }
            });

            // Input stays locked and closing disabled for 0.6 seconds after the result appears.
            yield return new WaitForSeconds(0.6f);

            FocusStack.Unlock();
            CloseButton.interactable = true;
            GetComponent<UIElement>().TriggerFocus();
        }

        IEnumerator ResultRoutine() {
            // The full roll is 57 renders over 20*0.02 + 14*0.04 + 10*0.08 + 6*0.10 + 7*0.20 =
            // 3.76 seconds, slowing in stages.
            for (int i = 0; i < 20; ++i) {
                Render(RandomItem);
                yield return new WaitForSeconds(0.02f);
            }
            for (int i = 0; i < 14; ++i) {
                Render(RandomItem);
                yield return new WaitForSeconds(0.04f);
            }
            for (int i = 0; i < 10; ++i) {
                Render(RandomItem);
                yield return new WaitForSeconds(0.08f);
            }
            for (int i = 0; i < 6; ++i) {
                Render(RandomItem);
                yield return new WaitForSeconds(0.10f);
            }
            for (int i = 0; i < 7; ++i) {
                Render(RandomItem);
                yield return new WaitForSeconds(0.20f);
            }
            EndRoutine = true;
        }

        // Utils

        public override void Close() {
            base.Close();

            Equips.RenderMakings();
        }
    }
}
