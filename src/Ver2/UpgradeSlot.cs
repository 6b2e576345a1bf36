/*
 * One upgrade entry in UpgradePopup's list. Init fills the name, icon, cost and the done, locked
 * and next markers from an UpgradeConfig, and LateUpdate keeps the cost color and the done and
 * locked markers matched to current gold and upgrade state each frame. Click runs the same
 * prerequisite, gold and done checks as the popup's house purchase, then confirms through a modal;
 * after buying, the slot redraws itself, makes the popup refresh its info panel, and publishes
 * DoneUpgradeEvent once every upgrade is done.
 */
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class UpgradeSlot : MonoBehaviour
    {
        public I18nLabel Name;
        public Image Icon;
        public Text Cost;
        public GameObject DoneText;
        public GameObject Done;
        public GameObject Locked;
        public GameObject Next;
        public SfxInfo OnBuy;

        /// <summary>
        /// NonSerialized, so Unity doesn't save it; it is set only by Init, and the popup reads it
        /// to know which upgrade is focused.
        /// </summary>
        [System.NonSerialized]
        public UpgradeConfig Config;

        private UpgradePopup Popup;

        public void Init(UpgradePopup popup, UpgradeConfig config, bool hasNext)
        {
            Popup = popup;
            this.Config = config;
            Name.text = $"{config.Type.ToType()}.name";
            Name.SetBuildParam(new()
            {
                {"level", config.Level.ToString()}
            });
            Icon.sprite = config.Icon;
            // Cost is shown with a G suffix, so 500 becomes 500G.
            Cost.text = $"{config.Cost}G";
            // Once bought, the cost hides and the done text and marker show.
            Cost.gameObject.SetActive(!config.IsDone);
            DoneText.SetActive(config.IsDone);
            Done.SetActive(config.IsDone);
            Locked.SetActive(!config.OkPre);
            Next.SetActive(hasNext);
        }

        /// <summary>
        /// Config must be set by Init before this first runs, or Config.Cost throws.
        /// </summary>
        private void LateUpdate()
        {
            var gold = Store.Global.Get<TodayData>(0).Gold;
            var cost = Config.Cost;
            if (gold < cost)
            {
                // The cost turns the layout's WarnRed color when gold is short and White
                // otherwise; both colors come from the UILayout on this object.
                Cost.color = GetComponent<UILayout>().LayoutConfig.GetColor("WarnRed");
            }
            else
            {
                Cost.color = GetComponent<UILayout>().LayoutConfig.GetColor("White");
            }

            // Done and Locked are refreshed each frame so they follow state changes made
            // elsewhere, such as other purchases; the name and cost text are set only by Init.
            Done.SetActive(Config.IsDone);
            Locked.SetActive(!Config.OkPre);
        }

        /// <summary>
        /// Checks run in the same order as GamingHouseUpgrade: prerequisites, then gold, then
        /// whether it is already bought.
        /// </summary>
        public void Click()
        {
            var gold = Store.Global.Get<TodayData>(0).Gold;
            var cost = Config.Cost;
            if (!Config.OkPre)
            {
                Modal.Init("upgrade.no_pre");
                return;
            }

            if (gold < cost)
            {
                Modal.Init("upgrade.no_gold");
                return;
            }

            if (Config.IsDone)
            {
                Modal.Init("upgrade.already_done");
                return;
            }

            var n = new I18nString(Config.Type.ToType() + ".name", I18n.Info.Table).Build(new()
            {
                {"level", Config.Level.ToString()}
            });
            Modal.Init(() =>
                {
                    Config.Apply();
                    // Re-runs Init with the current Next state to redraw the cost and markers for
                    // the bought config.
                    Init(Popup, Config, Next.activeSelf);
                    // Makes the popup's next LateUpdate redraw the info panel for this upgrade.
                    Popup.ResetPre();
                    AudioHandler.PlayOneShot(OnBuy);
                    FocusStack.Pop(true);

                    // Published only from a slot purchase, and only when every config in
                    // Popup.Upgrades, house levels included, reports IsDone.
                    if (Popup.Upgrades.TrueForAll(u => u.IsDone))
                    {
                        EventHandler.Publish(new DoneUpgradeEvent());
                    }
                },
                "upgrade.process",
                new()
                {
                    {"upgrade", n},
                    {"gold", Config.Cost.ToString()}
                },
                "common.yes",
                null,
                "common.cancel");
        }
    }
}
