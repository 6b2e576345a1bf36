/*
 * Runs a champion pick screen where the blue side and then the red side each pick PlayerCount
 * champions from the current patch's roster, then hands both picks to a result screen. OpenAfter
 * clears both pick lists, reads PlayerCount from TodayData, builds one ScrimSlot per champion and
 * redraws. SelectChampion adds a pick and Prev removes one. Each of these calls UpdateState, which
 * repaints the side slots, the turn indicators and the stage label. When both sides are full,
 * UpdateState locks the list and enables the simulation button. StartSimulation spends one
 * remaining simulation and opens ResultUI with copies of the picks.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Syvovan.UI;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZeroFormatter;

namespace Ver2 
{
	public class ScrimUI : PopupWindow
	{
		public Config Config;
		public UILayoutConfig Layout;
		public UIList View;
		public InputHandler Input;
		public GameObject SlotPrefab;
		public BanPickInfo Info;
		public List<GameObject> BlueSlots;
		public List<GameObject> RedSlots;

		public I18nLabel Stage;

		/// <summary>
		/// Picks in the order they were made. Their counts alone decide whose turn it is and which
		/// slot is highlighted.
		/// </summary>
		private readonly List<ChampionInfo> BlueChampions = new List<ChampionInfo>();
		private readonly List<ChampionInfo> RedChampions = new List<ChampionInfo>();

		public GameObject SimulationButton;
		public GameObject BlueIndicator;
		public GameObject RedIndicator;

		/// <summary>
		/// Picks per side, read again from TodayData each time the window opens.
		/// </summary>
		private int PlayerCount;

		private void Start()
		{
			// The X button undoes the last pick.
			this.Input.BindButton(ButtonType.X, 0, this.Prev);
		}

		protected override void OpenAfter() {
			this.BlueChampions.Clear();
			this.RedChampions.Clear();
			// Stays disabled until both sides are full, when UpdateState enables it.
			this.SimulationButton.GetComponent<Button>().interactable = false;
			PlayerCount = Store.Global.Get<TodayData>(0).PlayerCount;

			// Re-enabled because UpdateState disables the list once every pick is made.
			this.View.GetComponent<CanvasGroup>().interactable = true;
			this.InitSlot();
			// Focuses the first champion slot, so the patch roster must not be empty.
			this.View.Data[0].GetComponent<ScrimSlot>().OnFocus();
			this.UpdateState();
		}

		private void InitSlot() {
			var list = this.Config.Game.GetChampionsByPatch(Store.Global.Get<TodayData>(0).Patch);
			View.Init(SlotPrefab, (obj, data) => {
				obj.GetComponent<ScrimSlot>().Init(this, data);
			}, list);
			this.GetComponent<UIElement>().TriggerFocus();
		}

		public void HoverChampion(ChampionInfo champ) {
			var info = this.Config.GetEntityViewInfo(champ.Name);
			this.Info.Init(info);
		}

		/// <summary>
		/// Blue's turn lasts while blue has fewer than PlayerCount picks. Red's turn is only
		/// consulted after that, so blue makes all its picks before red starts. With PlayerCount 3,
		/// picks 1 to 3 go to blue and picks 4 to 6 go to red.
		/// </summary>
		public bool IsBlueTurn { get { return this.BlueChampions.Count < this.PlayerCount; } }
		public bool IsRedTurn { get { return this.RedChampions.Count < this.PlayerCount; } }

		public void SelectChampion(ChampionInfo champ) {
			// Finds the slot by comparing each slot's ChampionInfo reference with champ.
			var slotObj = View.Find(obj => obj.GetComponent<ScrimSlot>().GetInfo() == champ);
			if (this.IsBlueTurn) {
				// The pick index is read before Add, so the first pick on each side gets index 0.
				slotObj.GetComponent<ScrimSlot>().BluePickSlot(this.BlueChampions.Count);
				this.BlueChampions.Add(champ);
			} else {
				slotObj.GetComponent<ScrimSlot>().RedPickSlot(this.RedChampions.Count);
				this.RedChampions.Add(champ);
			}
			this.UpdateState();
		}

		public ScrimResultUI ResultUI;
		public void StartSimulation() {
			this.Close();
			Store.Global.Get<TodayData>(0).RemainSimulation--;
			// Copies are passed because both lists are cleared right after.
			this.ResultUI.Open(new List<ChampionInfo>(this.BlueChampions), new List<ChampionInfo>(this.RedChampions));
			this.BlueChampions.Clear();
			this.RedChampions.Clear();
		}

		private void UpdateState() {
			// Blue picks fill the last PlayerCount slots. With 5 slots and PlayerCount 3,
			// blueOffset is 2: slots 0 and 1 are hidden and slots 2 to 4 show picks 0 to 2, found
			// by i - blueOffset.
			int blueOffset = this.BlueSlots.Count - this.PlayerCount;
			for (int i = 0; i < this.BlueSlots.Count; i++) {
				this.BlueSlots[i].SetActive(i >= blueOffset);
				if (this.BlueSlots[i].activeSelf) {
					var face = this.BlueSlots[i].transform.Find("Mask").Find("Face").gameObject;
					face.SetActive(i - blueOffset < this.BlueChampions.Count);
					if (face.activeSelf) {
						this.BlueSlots[i].GetComponent<Image>().sprite = this.Layout.GetSprite("ScrimChampBlueSelectedBG");
						var face2 = this.Config.GetEntityViewInfo(this.BlueChampions[i - blueOffset].Name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
						face.GetComponent<Image>().sprite = face2;
					} else {
						// The first empty active slot marks the next blue pick.
						if (i - blueOffset == this.BlueChampions.Count) {
							this.BlueSlots[i].GetComponent<Image>().sprite = this.Layout.GetSprite("ScrimChampBlueTurnBG");
						} else {
							this.BlueSlots[i].GetComponent<Image>().sprite = this.Layout.GetSprite("ScrimChampBG");
						}
					}
				}
			}
			for (int i = 0; i < this.RedSlots.Count; i++) {
				// Red picks fill from the start. Slot i shows pick i, and only the first
				// PlayerCount slots are shown.
				this.RedSlots[i].SetActive(i < this.PlayerCount);
				var face = this.RedSlots[i].transform.Find("Mask").Find("Face").gameObject;
				face.SetActive(i < this.RedChampions.Count);
				if (face.activeSelf) {
					this.RedSlots[i].GetComponent<Image>().sprite = this.Layout.GetSprite("ScrimChampRedSelectedBG");
					var face2 = this.Config.GetEntityViewInfo(this.RedChampions[i].Name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
					face.GetComponent<Image>().sprite = face2;
				} else {
					// Red's next slot is highlighted only after blue is full.
					if (!this.IsBlueTurn && i == this.RedChampions.Count) {
						this.RedSlots[i].GetComponent<Image>().sprite = this.Layout.GetSprite("ScrimChampRedTurnBG");
					} else {
						this.RedSlots[i].GetComponent<Image>().sprite = this.Layout.GetSprite("ScrimChampBG");
					}
				}
			}

			this.BlueIndicator.SetActive(this.IsBlueTurn);
			// The red indicator shows only while blue is done and red still has picks left.
			this.RedIndicator.SetActive(!this.IsBlueTurn && this.IsRedTurn);
			if (this.IsBlueTurn) {
				// The label key carries the pick index, so a first blue pick shows
				// simulation.blue_select_0.
				this.Stage.text = $"simulation.blue_select_{this.BlueChampions.Count}";
			} else if (this.IsRedTurn) {
				this.Stage.text = $"simulation.red_select_{this.RedChampions.Count}";
			} else {
				// Both sides are full: the list is locked, the simulation button is enabled, and
				// focus is cleared and returned to this window.
				this.Stage.text = "";
				this.View.GetComponent<CanvasGroup>().interactable = false;
				this.SimulationButton.GetComponent<Selectable>().interactable = true;
				InputHandler.Focused = null;
				this.GetComponent<UIElement>().TriggerFocus();
			}
		}

		void Update () {
			var selected = this.View.Selected;
			if (!selected) {
				return;
			}
			// Calls OnFocus on the list's selected slot every frame.
			selected.GetComponent<ScrimSlot>().OnFocus();
		}

		public void Prev() {
			this.SimulationButton.GetComponent<Button>().interactable = false;
			// With no blue picks there is also no red pick, so there is nothing to undo.
			if (this.BlueChampions.Count == 0) { return; }
			this.View.GetComponent<CanvasGroup>().interactable = true;

			// Undo runs in reverse pick order. Red picks always come after blue, so the newest red
			// pick goes first. With 3 blue and 1 red, the red pick is removed, and blue picks are
			// removed only once red is empty.
			if (this.RedChampions.Count > 0) {
				var back = this.RedChampions[this.RedChampions.Count - 1];
				this.RedChampions.RemoveAt(this.RedChampions.Count - 1);

				var slot = View.Find(obj => obj.GetComponent<ScrimSlot>().GetInfo() == back);

				slot.GetComponent<ScrimSlot>().CancelPickSlot();
				// On a gamepad, focus moves to the slot that was freed.
				if (InputHandler.IsPad) {
					InputHandler.Focused = slot;
				}
			} else {
				var back = this.BlueChampions[this.BlueChampions.Count - 1];
				this.BlueChampions.RemoveAt(this.BlueChampions.Count - 1);

				var slot = View.Find(obj => obj.GetComponent<ScrimSlot>().GetInfo() == back);

				slot.GetComponent<ScrimSlot>().CancelPickSlot();
				if (InputHandler.IsPad) {
					InputHandler.Focused = slot;
				}
			}

			this.UpdateState();
		}
	}
}
