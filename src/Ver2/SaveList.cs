/*
 * SaveUI lists save files, one SaveSlot each, and sends a slot click to either delete or overwrite
 * depending on its IsDeleteState toggle. Render rebuilds the whole list: the recent save first as
 * an auto slot, then a category row, then the remaining .tfm files in descending name order. Each
 * SaveSlot reads a preview of its file to fill its labels. LateUpdate keeps a slot's overwrite and
 * delete buttons in line with the toggle. Every change to the files goes through a confirmation
 * modal whose callback pops focus and redraws.
 */
using System.IO;
using System.Linq;
using Syvovan;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ver2
{
    public class SaveSlot : MonoBehaviour
    {
        public Config Config;
        public TeamLogoConfig LogoConfig;
        public Image Logo;
        public Text Name;
        public Image LeagueIcon;
        public I18nLabel LeagueName;
        public I18nLabel State;
        public Text Gold;
        public I18nLabel Playing;

        public GameObject Auto;
        public GameObject Action;
        public GameObject Overwrite;
        public GameObject Delete;

        private SaveUI UI;
        private string Path;


        /// <summary>
        /// The same click deletes or saves depending on the popup's current mode. Init must have
        /// run first to set UI and Path.
        /// </summary>
        public void Click()
        {
            if (UI.IsDeleteState)
            {
                TryDelete();
            }
            else
            {
                TrySave();
            }
        }

        private void TryDelete()
        {
            UI.DeleteSlot(Path);
        }

        private void TrySave()
        {
            UI.SaveSlot(Path, this);
        }

        public void Init(SaveUI ui, string path, bool isAuto)
        {
            UI = ui;
            Path = path;
            SavePreview preview = Store.ReadPreview(path);
            Auto.SetActive(isAuto);
            Action.SetActive(!isAuto);
            // Symbol is indexed by the preview's symbol number.
            Logo.sprite = LogoConfig.Symbol[preview.Symbol];
            Name.text = preview.Name;
            CompetitionConfig league = Config.GetCompetitionConfigByLevel(preview.LeagueLevel);
            LeagueIcon.sprite = league.Logo;
            LeagueName.SetBuildParam(new()
            {
                { "year", $"{preview.Year}" },
                { "league", league.Name }
            });
            State.SetBuildParam(new()
            {
                { "rank", $"{preview.Rank}" },
                { "win", $"{preview.Win}" },
                { "lose", $"{preview.Lose}" },
                { "set_diff", $"{preview.SetDiff:+#;-#;+0}" }
            });
            Gold.text = $"{preview.Gold}";
            Playing.SetBuildParam(new()
            {
                { "hour", $"{preview.PlayTimeSecond / 3600}" },
                { "minute", $"{(preview.PlayTimeSecond % 3600) / 60}" }
            });


            Overwrite.SetActive(!UI.IsDeleteState);
            Delete.SetActive(UI.IsDeleteState);
        }

        private void LateUpdate()
        {
            // The auto slot skips this sync, so its buttons keep whatever Init set.
            if (Auto.activeSelf)
            {
                return;
            }
            Overwrite.SetActive(!UI.IsDeleteState);
            Delete.SetActive(UI.IsDeleteState);
        }
    }

    public class SaveUI : PopupWindow
    {
        public InputHandler Input;
        public GameObject SlotPrefab;
        public GameObject CategorySlotPrefab;
        public UIList View;

        public bool IsDeleteState;
        public GameObject ToDelete;
        public GameObject ToSave;

        /// <summary>
        /// ToDelete is active while in save mode and ToSave while in delete mode.
        /// </summary>
        public void ToggleState()
        {
            IsDeleteState = !IsDeleteState;
            ToDelete.SetActive(!IsDeleteState);
            ToSave.SetActive(IsDeleteState);
        }

        private void Start()
        {
            // X switches mode and Y creates a new save.
            Input.BindButton(ButtonType.X, 0, ToggleState);
            Input.BindButton(ButtonType.Y, 0, NewSave);
        }

        protected override void OpenInternal()
        {
            // Every opening starts in save mode.
            IsDeleteState = false;
            gameObject.SetActive(true);
            // The checker matches the list item whose child Button is the EventSystem's currently
            // selected object.
            View.Checker = (obj) => obj.transform.GetComponentInChildren<Button>()
                                 && obj.transform.GetComponentInChildren<Button>().gameObject == EventSystem.current.currentSelectedGameObject;
            ToDelete.SetActive(!IsDeleteState);
            ToSave.SetActive(IsDeleteState);
            Render();
        }

        public void DeleteSlot(string path)
        {
            Modal.Init(() =>
            {
                Store.DeleteFile(path);
                FocusStack.Pop(true);

                int idx = View.SelectedIndex;
                Render(); // Render会清除所有GameObject，所以要用index
                if (InputHandler.IsPad)
                {
                    // With 5 rows and the last one deleted (idx 4), the list now has 4 rows, so
                    // idx becomes 3. A negative idx sends focus to the popup itself.
                    if (View.Data.Count <= idx)
                    {
                        idx--;
                    }
                    if (idx < 0)
                    {
                        GetComponent<UIElement>().TriggerFocus();
                    }
                    else
                    {
                        InputHandler.Focused = View.Get(idx);
                    }
                }
            }, "save.modal.delete", null, "common.yes", null, "common.cancel", null);
        }

        /// <summary>
        /// Only the overwritten slot is re-initialised, so there is no full Render and the current
        /// selection stays.
        /// </summary>
        public void SaveSlot(string path, SaveSlot slot)
        {
            Modal.Init(() =>
            {
                Store.Global.SaveFile(path);
                slot.Init(this, path, false);
                FocusStack.Pop(true);
            }, "save.modal.overwrite", null, "common.yes", null, "common.cancel", null);
        }

        private void Render()
        {
            View.Clear();
            // The recent save always comes first and is left out of the file scan below, so it is
            // listed only once.
            View.Add(SlotPrefab, (obj, data) =>
            {
                obj.GetComponent<SaveSlot>().Init(this, data, true);
            }, PlayerPrefs.GetString("RecentPlaying"));

            View.AddDown(CategorySlotPrefab, (obj, data) =>
            {
            }, 0);

            // The recent save is filtered out here because it is already listed first.
            var files = Directory.GetFiles(Application.persistentDataPath, "*.tfm")
                    .Select(p => Path.GetFileName(p))
                    .Where(p => p != PlayerPrefs.GetString("RecentPlaying"))
                    .ToList();
            // Sorting and then reversing gives descending order. Newer slot_ names have larger
            // tick numbers, so they come first while the tick counts have the same number of
            // digits.
            files.Sort();
            files.Reverse();

            View.AddDownRange(SlotPrefab, (obj, data) =>
            {
                obj.GetComponent<SaveSlot>().Init(this, data, false);
            }, files);
        }

        public void NewSave()
        {
            Modal.Init(() =>
            {
                // The name comes from the current UTC tick count, so each new save gets a fresh
                // file name.
                string path = $"slot_{System.DateTime.UtcNow.Ticks}.tfm";
                Store.Global.SaveFile(path);
                FocusStack.Pop(true);

                Render();
                GetComponent<UIElement>().TriggerFocus();
            }, "save.modal.new", null, "common.yes", null, "common.cancel", null);
        }
    }
}
