/*
 * Shows the sponsor slots for the current day and a detail panel for whichever slot has focus.
 * SponserList.OpenInternal splits its Slots into three groups: slots filled from
 * TodayData.Sponsers, empty slots up to the facility's SponserLimit, and locked slots beyond it.
 * It then shows the first slot's sponsor. Update watches InputHandler.Focused and refreshes the
 * panel through UpdateInfo only when focus moves to a different SponserSlot. SponserSlot holds a
 * single sponsor, or null for an empty or locked slot.
 */
using System.Collections.Generic;
using ZeroFormatter;
using Newtonsoft.Json;
using Syvovan.UI;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ver2 
{
	using Sponser = TFM.Sponser;
	using TFM;

	public class SponserList : PopupWindow
	{
		public Config Config;
		public GameObject SlotPrefab;
		/// <summary>
		/// The slot object shown last, so the panel refreshes only when focus changes. It is reset
		/// on open.
		/// </summary>
		private GameObject selected;
		public SponserConfig SponserConfig;
		public Image Logo;
		public I18nLabel Name;
		public Text Condition;
		public Text Progress;
		public I18nLabel State;
		public Text Income;
		public List<SponserSlot> Slots;
		public List<Text> Materials;
		public I18nLabel Item;
		
		protected override void OpenInternal() {
			this.selected = null;
			var today = Store.Global.Get<TodayData>(0);
			var sponsers = today.Sponsers;
			// Slots needs at least SponserLimit entries. With 2 sponsors, a limit of 4 and 6
			// slots, slots 0 and 1 are filled, 2 and 3 are empty, and 4 and 5 are locked.
			for (int i=0; i<sponsers.Count; i++) {
				Slots[i].Init(sponsers[i]);
			}
			for (int i=sponsers.Count; i<today.Facility.SponserLimit; i++) {
				Slots[i].Init(null);
			}
			for (int i=today.Facility.SponserLimit; i<this.Slots.Count; i++) {
				Slots[i].LockInit();
			}
			// With no sponsors the first slot holds null, so the panel starts blank.
			this.UpdateInfo(this.Slots[0].GetComponent<SponserSlot>().GetInfo());
		}

		private void UpdateInfo(Sponser sponser) {
			// Null clears every field and hides the logo and the item label.
			if (sponser == null) {
				this.Logo.gameObject.SetActive(false);
				this.Name.text = "";
				this.Condition.text = "";
				this.Income.text = "";
				this.Progress.text = "";
				this.State.text = "";
				for (int i = 0; i < this.Materials.Count; i++) {
					this.Materials[i].text = "";
				}
				this.Item.gameObject.SetActive(false);
				return;
			}

			this.Logo.gameObject.SetActive(true);
			this.Logo.sprite = this.SponserConfig.GetLogo(sponser.Key);
			this.Name.text = sponser.Name;
			this.Condition.text = sponser.BuildCondition();
			this.Income.text = sponser.Income.ToString();
			this.State.text = sponser.State.ToKey();
			this.Progress.text = sponser.Condition.NowState;
			for (int i = 0; i < this.Materials.Count; i++) {
				// Material texts map by position to sponser.Materials and get an x prefix, so a
				// count of 3 shows as x3.
				this.Materials[i].text = $"x{sponser.Materials[i]}";
			}
			this.Item.gameObject.SetActive(sponser.Item != null);
			if (sponser.Item != null) {
				// The item's key is found by item type and then ID, and is passed as the item
				// build parameter.
				this.Item.SetBuildParam(new Dictionary<string, string> { { "item", this.Config.Items[sponser.Item.Type][sponser.Item.ID].Key } });
			}
		}
		
		private void Update () {
			if (InputHandler.Focused == null) { return; }
			// The panel ignores unchanged focus and focus on anything that is not a sponsor slot,
			// so it keeps showing the last slot.
			if (InputHandler.Focused == this.selected || !InputHandler.Focused.GetComponent<SponserSlot>()) { return; }
			this.selected = InputHandler.Focused;

			var sponser = this.selected.GetComponent<SponserSlot>().GetInfo();
			this.UpdateInfo(sponser);
		}
	}

	public class SponserSlot : MonoBehaviour {
		public SponserConfig SponserConfig;
		public I18nLabel Name;
		public Image Logo;
		public I18nLabel State;
		public GameObject Lock;
		/// <summary>
		/// Kept out of Unity serialization. It is set only through Init or LockInit.
		/// </summary>
		[System.NonSerialized]
		private Sponser Info;

		public Sponser GetInfo() {
			return this.Info;
		}
		
		/// <summary>
		/// A locked slot has no sponsor, shows the lock and cannot be clicked.
		/// </summary>
		public void LockInit() {
			this.Info = null;
			this.Lock.SetActive(true);
			this.GetComponent<Button>().interactable = false;
		}

		public void Init(Sponser sponser) {
			this.Info = sponser;
			this.Lock.SetActive(false);
			this.GetComponent<Button>().interactable = true;
			// An empty slot stays clickable and shows the null name and state keys.
			if (sponser == null) {
				this.Logo.gameObject.SetActive(false);
				this.Name.text = $"sponser.name.null";
				this.State.text = $"sponser.state.null";
				return;
			}

			this.Logo.gameObject.SetActive(true);
			this.Logo.sprite = this.SponserConfig.GetLogo(sponser.Key);
			this.Name.text = sponser.Name;
			this.State.text = sponser.State.ToKey();
		}
	}
}
