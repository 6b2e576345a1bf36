/*
 * Builds the load-game screen. LoadUI lists every .tfm save in the persistent data folder as
 * LoadSlot rows, and each row previews its save and loads or deletes it depending on the screen's
 * mode. IsDeleteState on LoadUI is the shared mode flag: ToggleState flips it, and every row
 * re-reads it in LateUpdate to swap its Load and Delete visuals. Loading replaces Store.Global and
 * switches scene; deleting asks for confirmation and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;
using ZeroFormatter;
using Syvovan.UI;
using System.Linq;

namespace Ver2 {
    public class LoadSlot : MonoBehaviour {
        [SerializeField]
        public Config Config;
        [SerializeField]
        public TeamLogoConfig LogoConfig;

        [SerializeField]
        public Image Logo;
        [SerializeField]
        public Text Name;
        [SerializeField]
        public Image LeagueIcon;
        [SerializeField]
        public I18nLabel LeagueName;
        [SerializeField]
        public I18nLabel State;
        [SerializeField]
        public Text Gold;
        [SerializeField]
        public I18nLabel Playing;
        [SerializeField]
        public GameObject Action;
        [SerializeField]
        public GameObject Delete;
        [SerializeField]
        public GameObject Load;

        [SerializeField]
        private LoadUI UI;
        private string Path;
        private bool IsAuto;

        /// <summary>
        /// The click is routed by the list's current mode, not by which icon is visible.
        /// </summary>
        public void Click() {
            if (UI.IsDeleteState) {
                TryDelete();
            } else {
                TryLoad();
            }
        }

        private void TryDelete() {
            UI.DeleteSlot(Path);
        }

        private void TryLoad() {
            UI.LoadSlot(Path);
        }

        public void Init(LoadUI ui, string path, bool isAuto) {
            IsAuto = isAuto;
            UI = ui;
            Path = path;

            // Only ReadPreview is used here; the full Store is built later in LoadUI.LoadSlot.
            var save = Store.ReadPreview(path);

            Logo.sprite = LogoConfig.Symbol[save.Symbol];
            Name.text = save.Name;

            var league = Config.GetCompetitionConfigByLevel(save.LeagueLevel);
            LeagueIcon.sprite = league.Logo;
            LeagueName.SetBuildParam(new Dictionary<string, string>() {
                { "year", $"{save.Year}" },
                { "league", league.Name },
            });
            // The format +#;-#;+0 writes positive values with a plus, negative values with a
            // minus, and zero as +0, so 3 becomes +3.
            State.SetBuildParam(new Dictionary<string, string>() {
                { "rank", $"{save.Rank}" },
                { "win", $"{save.Win}" },
                { "lose", $"{save.Lose}" },
                { "set_diff", $"{save.SetDiff:+#;-#;+0}" },
            });
            Gold.text = $"{save.Gold}";
            // Play time is split into whole hours and leftover minutes; 3725 seconds gives 1 hour
            // and 2 minutes.
            Playing.SetBuildParam(new Dictionary<string, string>() {
                { "hour", $"{save.PlayTimeSecond / 3600}" },
                { "minute", $"{save.PlayTimeSecond % 3600 / 60}" },
            });

            Load.SetActive(!UI.IsDeleteState);
            Delete.SetActive(UI.IsDeleteState);
            // This amounts to showing the action unless the slot is an auto slot and the list is
            // in delete mode.
            Action.SetActive(!IsAuto || (IsAuto && !UI.IsDeleteState));
        }

        /// <summary>
        /// Repeats Init's visibility rules every frame because the mode can be toggled while rows
        /// exist. With a gamepad, focus returns to the list whenever nothing active is focused.
        /// </summary>
        void LateUpdate() {
            Load.SetActive(!UI.IsDeleteState);
            Delete.SetActive(UI.IsDeleteState);
            Action.SetActive(!IsAuto || (IsAuto && !UI.IsDeleteState));
            if (InputHandler.IsPad) {
                if(!InputHandler.Focused || !InputHandler.Focused.activeInHierarchy) {
                    UI.GetComponent<UIElement>().TriggerFocus();
                }
            }
        }
    }

    public class LoadUI : PopupWindow {
        [SerializeField]
        public Config Config;
        [SerializeField]
        public InputHandler Input;

        [SerializeField]
        public GameObject SlotPrefab;
        [SerializeField]
        public GameObject CategorySlotPrefab;
        [SerializeField]
        public UIList View;

        public bool IsDeleteState;
        [SerializeField]
        public GameObject ToDelete;
        [SerializeField]
        public GameObject ToLoad;

        public void ToggleState() {
            IsDeleteState = !IsDeleteState;
            // Exactly one of the two objects is visible, the opposite of the current mode.
            ToDelete.SetActive(!IsDeleteState);
            ToLoad.SetActive(IsDeleteState);
        }

        private void Start() {
            Input.BindButton(ButtonType.X, 0, ToggleState);
        }

        protected override void OpenInternal() {
            // Every opening starts in load mode.
            IsDeleteState = false;
            gameObject.SetActive(true);
            // A row counts as selected when its child Button is the EventSystem's current
            // selection.
            View.Checker = go => go.transform.GetComponentInChildren<Button>() && go.transform.GetComponentInChildren<Button>().gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            ToDelete.SetActive(!IsDeleteState);
            ToLoad.SetActive(IsDeleteState);
            Render();
        }

        public void DeleteSlot(string path) {
            Modal.Init(() => {
                Store.DeleteFile(path);
                FocusStack.Pop();

                // The selected index is read before Render rebuilds the list. With a gamepad, the
                // same index keeps focus, or the one before it if the index now falls past the
                // end. A negative index falls back to focusing the window.
                int index = View.SelectedIndex;
                Render();

                if (InputHandler.IsPad) {
                    if(View.Data.Count <= index) {
                        index--;
                    }
                    if(index < 0) {
                        GetComponent<UIElement>().TriggerFocus();
                    } else {
                        InputHandler.Focused = View.Get(index);
                    }
                }
            }, "save.modal.delete");
        }

        public void LoadSlot(string path) {
            // The path is stored under RecentPlaying and saved before the new Store is created and
            // the scene changes.
            PlayerPrefs.SetString("RecentPlaying", path);
            PlayerPrefs.Save();
            Store.Global = new Store(Config, path);
            SceneManager.LoadScene("InGameScene");
        }

        void Render() {
            View.Clear();
            // A category header row is added before any save rows.
            View.AddDown(CategorySlotPrefab, (GameObject obj, int data) => {
            }, 0);

            // Only bare file names are kept and passed to the rows. Sorting then reversing puts
            // the names in descending order.
            var savePathList = Directory.GetFiles(Application.persistentDataPath, "*.tfm").Select(p => Path.GetFileName(p)).Where(p => p.EndsWith(".tfm")).ToList();
            savePathList.Sort();
            savePathList.Reverse();

            // Every row built here is initialised as a non-auto slot.
            View.AddDownRange(SlotPrefab, (GameObject obj, string data) => obj.GetComponent<LoadSlot>().Init(this, data, false), savePathList);
        }
    }
}
