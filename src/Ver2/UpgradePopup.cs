/*
 * Popup that groups upgrades by GamingHouse level: each tab is one house level and lists the
 * upgrades that require it. OpenInternal and the LB and RB handlers rebuild the slot list through
 * InitTab, and LateUpdate redraws the info panel only when input focus moves, tracked in
 * PreFocused. The house is bought here through a confirmation modal, other upgrades through
 * UpgradeSlot, which calls ResetPre after buying so the panel redraws.
 */
using System.Collections.Generic;
using System.Linq;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    /// <summary>
    /// Holds the upgrade list and UI references; UpgradeSlot reads Upgrades to check whether every
    /// upgrade is done.
    /// </summary>
    public class UpgradePopup : PopupWindow
    {
        public InputHandler Input;
        /// <summary>
        /// All upgrade configs, house levels included; tabs, slots and the info panel are all found
        /// by searching this list.
        /// </summary>
        public List<UpgradeConfig> Upgrades;

        public I18nLabel TabTitle;
        public Image TabIcon;
        public GameObject TabUpgrade;
        public GameObject TabUpgradeButton;
        public Transform List;

        public Image InfoIcon;
        public I18nLabel InfoTitle;
        public I18nLabel InfoDesc;
        public I18nLabel InfoWarn;
        public Text InfoCost;
        public Text Gold;
        public GameObject InfoDone;
        public GameObject InfoCostBlock;

        public GameObject Cover;

        public GameObject SlotPrefab;

        /// <summary>
        /// Slot objects made by InitTab; destroyed and cleared on each rebuild so tabs don't pile
        /// up slots.
        /// </summary>
        private List<GameObject> Slots = new List<GameObject>();
        public SfxInfo OnBuy;

        /// <summary>
        /// Global UI state at key 0; UpgradeTab keeps the selected tab as a zero-based index, so
        /// tab 0 is house level 1.
        /// </summary>
        private UIData Data => Store.Global.Get<UIData>(0);

        /// <summary>
        /// Highest GamingHouse level, used as the tab count; other types map to -1 so they never
        /// win the Max. House levels 1 to 3 give 3 tabs, numbered 0 to 2. Enumerable.Max throws on
        /// an empty Upgrades list.
        /// </summary>
        private int HouseMaxLevel =>
            Upgrades.Max(u => u.Type == UpgradeType.GamingHouse
                ? u.Level
                : -1);

        /// <summary>
        /// Binds LB and RB to the previous and next tab.
        /// </summary>
        private void Start()
        {
            Input.BindButton(ButtonType.LB, 0, new InputHandler.HandleButton(OnLB));
            Input.BindButton(ButtonType.RB, 0, new InputHandler.HandleButton(OnRB));
        }

        public void OnLB()
        {
            // Adds HouseMaxLevel - 1 instead of subtracting 1 so tab 0 wraps to the last tab
            // instead of going negative: with 3 tabs, (0 + 3 - 1) % 3 = 2.
            Data.UpgradeTab = (Data.UpgradeTab + HouseMaxLevel - 1) % HouseMaxLevel;
            // Clearing PreFocused lets LateUpdate fall back to the new tab's first upgrade when
            // focus is on neither a slot nor the house button.
            PreFocused = null;
            // On gamepad, focus is cleared before the rebuild because the focused slot may be one
            // that InitTab destroys.
            if (InputHandler.IsPad)
            {
                InputHandler.Focused = null;
            }

            InitTab();
            // Refocuses this popup's UIElement once the slot list is rebuilt.
            GetComponent<UIElement>().TriggerFocus();
        }

        public void OnRB()
        {
            // Plain increment with wrap: with 3 tabs, tab 2 goes to (2 + 1) % 3 = 0.
            Data.UpgradeTab = (Data.UpgradeTab + 1) % HouseMaxLevel;
            PreFocused = null;
            if (InputHandler.IsPad)
            {
                InputHandler.Focused = null;
            }

            InitTab();
            GetComponent<UIElement>().TriggerFocus();
        }

        /// <summary>
        /// Opens on the tab stored in Data.UpgradeTab, so the last chosen tab comes back.
        /// </summary>
        protected override void OpenInternal()
        {
            InitTab();
        }

        /// <summary>
        /// Rebuilds the current tab: removes the old slots, fills the header from this tab's house
        /// config, then adds one slot for each non-house upgrade that lists that house as a
        /// prerequisite.
        /// </summary>
        void InitTab()
        {
            foreach (var s in Slots)
            {
                // Unity's Destroy takes effect at the end of the frame; the list is cleared right
                // away so only the new slots are tracked.
                Destroy(s);
            }

            Slots.Clear();

            // Tab n selects house level n + 1; there must be a GamingHouse config for every level
            // from 1 to HouseMaxLevel, because Find returns null otherwise.
            var house = Upgrades.Find(u => u.Type == UpgradeType.GamingHouse && u.Level == Data.UpgradeTab + 1);
            // The buy section shows only while this house level is unbought and its own
            // prerequisites are met.
            TabUpgrade.SetActive(!house.IsDone && house.OkPre);
            // The label text is a localization key built from Type.ToType() plus .name, with the
            // level passed as a build parameter.
            TabTitle.text = $"{house.Type.ToType()}.name";
            TabTitle.SetBuildParam(new()
            {
                {"level", house.Level.ToString()}
            });
            TabIcon.sprite = house.Icon;

            // Slots are upgrades that list this house as a prerequisite; house configs are left
            // out so the next house level never shows as a slot.
            var list = Upgrades.FindAll(u => u.Pre.Contains(house) && u.Type != UpgradeType.GamingHouse);
            foreach (var config in list)
            {
                // hasNext is true when another upgrade in this same tab requires this one; it
                // turns on the slot's Next marker.
                var hasNext = list.Find(u => u.Pre.Contains(config)) != null;
                var slot = Instantiate(SlotPrefab);
                // Passing false keeps the prefab's local layout under List instead of keeping its
                // world position.
                slot.transform.SetParent(List, false);
                slot.GetComponent<UpgradeSlot>().Init(this, config, hasNext);
                Slots.Add(slot);
            }

            // The cover stays over the tab until this house level is bought.
            Cover.SetActive(!house.IsDone);
        }

        /// <summary>
        /// Focused object as of the last info panel redraw; LateUpdate compares focus against it to
        /// skip redraws when focus is unchanged.
        /// </summary>
        private GameObject PreFocused;

        /// <summary>
        /// Called by a slot after a purchase, so the next LateUpdate redraws the info panel even
        /// though focus hasn't moved.
        /// </summary>
        public void ResetPre()
        {
            PreFocused = null;
        }

        /// <summary>
        /// Runs each frame: updates the gold text, then updates the info panel only when focus
        /// differs from PreFocused.
        /// </summary>
        void LateUpdate()
        {
            Gold.text = Store.Global.Get<TodayData>(0).Gold.ToString();
            if (InputHandler.Focused == PreFocused)
            {
                return;
            }

            // Looks up the tab's house and slot list again from Upgrades instead of reading the
            // slot objects.
            var house = Upgrades.Find(u => u.Type == UpgradeType.GamingHouse && u.Level == Data.UpgradeTab + 1);
            var list = Upgrades.FindAll(u => u.Pre.Contains(house) && u.Type != UpgradeType.GamingHouse);
            // Picks what to describe: the focused slot's upgrade, the house if its buy button is
            // focused and unbought, or the tab's first upgrade on a fresh panel; any other focus
            // leaves the panel as it was.
            UpgradeConfig config = null;
            if (InputHandler.Focused && InputHandler.Focused.GetComponent<UpgradeSlot>())
            {
                config = InputHandler.Focused.GetComponent<UpgradeSlot>().Config;
            }
            else if (!house.IsDone && InputHandler.Focused == TabUpgradeButton)
            {
                config = house;
            }
            else if (PreFocused == null)
            {
                // Every tab must list at least one upgrade, or list[0] throws.
                config = list[0];
            }
            else
            {
                // Returns before PreFocused is set, so this focus is checked again each frame
                // until it matches one of the cases above.
                return;
            }

            InfoTitle.text = $"{config.Type.ToType()}.name";
            InfoTitle.SetBuildParam(new()
            {
                {"level", config.Level.ToString()}
            });
            InfoIcon.sprite = config.Icon;
            // The description key carries the level, so level 2 appends .desc2 and each level has
            // its own text.
            InfoDesc.text = $"{config.Type.ToType()}.desc{config.Level}";

            // Bought upgrades show the done marker in place of the cost.
            if (config.IsDone)
            {
                InfoCostBlock.SetActive(false);
                InfoDone.SetActive(true);
            }
            else
            {
                InfoCostBlock.SetActive(true);
                InfoDone.SetActive(false);
                InfoCost.text = config.Cost.ToString();
            }

            // The warning shows while prerequisites are not met.
            InfoWarn.gameObject.SetActive(!config.OkPre);
            // Each unfinished prerequisite overwrites the warning's name parameter, so with
            // several missing, the last one in Pre order is named.
            foreach (var pre in config.Pre)
            {
                if (!pre.IsDone)
                {
                    // Builds the prerequisite's localized name with its level so the warning text
                    // can embed it.
                    var res = new I18nString(pre.Type.ToType() + ".name", I18n.Info.Table)
                        .Build(new()
                        {
                            {"level", pre.Level.ToString()}
                        });
                    InfoWarn.SetBuildParam(new()
                    {
                        {"name", res}
                    });
                }
            }

            // Set only after a redraw, which is what lets the early return above retry.
            PreFocused = InputHandler.Focused;
        }

        /// <summary>
        /// Buys the current tab's house level: checks prerequisites, then gold, then whether it is
        /// already bought, each failure showing its own modal; otherwise asks for confirmation.
        /// </summary>
        public void GamingHouseUpgrade()
        {
            var house = Upgrades.Find(u => u.Type == UpgradeType.GamingHouse && u.Level == Data.UpgradeTab + 1);
            var gold = Store.Global.Get<TodayData>(0).Gold;
            var cost = house.Cost;
            if (!house.OkPre)
            {
                Modal.Init("upgrade.no_pre");
                return;
            }

            if (gold < cost)
            {
                Modal.Init("upgrade.no_gold");
                return;
            }

            if (house.IsDone)
            {
                Modal.Init("upgrade.already_done");
                return;
            }

            // Localized house name with its level, passed into the confirmation text.
            var n = new I18nString(house.Type.ToType() + ".name", I18n.Info.Table).Build(new()
            {
                {"level", house.Level.ToString()}
            });

            // The confirm callback plays the buy sound, applies the upgrade, rebuilds the tab so
            // the cover and buy section update, refocuses the popup and pops the top FocusStack
            // entry.
            Modal.Init(() =>
                {
                    AudioHandler.PlayOneShot(OnBuy);
                    // Apply runs before InitTab so the rebuild sees this house level as done.
                    house.Apply();
                    InitTab();
                    GetComponent<UIElement>().TriggerFocus();
                    FocusStack.Pop(true);
                },
                "upgrade.process",
                new()
                {
                    {"upgrade", n},
                    {"gold", house.Cost.ToString()}
                },
                "common.yes",
                null,
                "common.cancel");
        }
    }
}
