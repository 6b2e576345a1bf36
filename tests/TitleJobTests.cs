using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Store.Global")]
public class TitleJobTests
{
    /// <summary> A game saved with a gold sum to know it by; Store.Global holds it. </summary>
    static string SavedGame(int gold)
    {
        World.NewGame().Gold = gold;
        Store.Global.SaveFile();
        return PlayerPrefs.GetString("RecentPlaying");
    }

    static readonly List<Component> s_Made = new List<Component>();

    /// <summary> A screen (World.Screen) taken down again when the test ends, so no later frame runs it. </summary>
    static T Make<T>() where T : Component
    {
        var made = World.Screen<T>();
        s_Made.Add(made);
        return made;
    }

    /// <summary>
    /// Runs body with the focus stack, event system and modal of the title scene, in an empty save
    /// folder when the save list is shown; then takes its screens down.
    /// </summary>
    static void OnTitle(bool ownFolder, System.Action body)
    {
        World.Load();
        var old = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        if (ownFolder)
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(old, "title-" + Guid.NewGuid().ToString("N")));
        Make<Syvovan.UI.FocusStack>();
        Make<UnityEngine.EventSystems.EventSystem>();
        Make<Syvovan.UI.Modal>().tag = "Modal";
        try { body(); }
        finally
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", old);
            s_Made.ForEach(c => UnityEngine.Object.DestroyImmediate(c.transform.parent.gameObject));
            s_Made.Clear();
            // The shipped table goes too (World makes it again), so tests that tag a table of their own find it.
            if (I18n.Info)
                UnityEngine.Object.DestroyImmediate(I18n.Info.gameObject);
        }
    }

    /// <summary> The title's save list (LoadUI.Open) with rows made from a slot prefab. </summary>
    static Ver2.LoadUI OpenList()
    {
        var ui = Make<Ver2.LoadUI>();
        ui.SlotPrefab = World.Prefab<Ver2.LoadSlot>();
        ui.CategorySlotPrefab = World.Prefab<Image>();
        Scroll(ui.View);
        ui.Open();
        return ui;
    }

    /// <summary> The hub's save list (SaveUI.Open), made as the title's is. </summary>
    static Ver2.SaveUI OpenSaveList()
    {
        var ui = Make<Ver2.SaveUI>();
        ui.gameObject.AddComponent<Syvovan.UI.UIElement>();
        ui.SlotPrefab = World.Prefab<Ver2.SaveSlot>();
        ui.CategorySlotPrefab = World.Prefab<Image>();
        Scroll(ui.View);
        ui.Open();
        return ui;
    }

    static void Scroll(UIList view)
    {
        var scroll = view.GetComponent<ScrollRect>();
        scroll.content = scroll.viewport = view.GetComponent<RectTransform>();
        scroll.verticalScrollbar = view.gameObject.AddComponent<Scrollbar>();
    }

    static void Yes() => GameObject.FindGameObjectWithTag("Modal").GetComponent<Syvovan.UI.Modal>().YesButton.onClick.Invoke();

    /// <summary> A save's file, its backup and its Steam cloud copy. </summary>
    static List<string> Copies(string save) => new[] { save, save + "_backup", Path.Combine("steam_cloud", save) }
        .Select(f => Path.Combine(Application.persistentDataPath, f)).ToList();

    static Ver2.LoadSlot Row(Ver2.LoadUI ui, int gold) =>
        ui.View.Data.Select(d => d.GetComponent<Ver2.LoadSlot>()).Single(s => s && s.Gold.text == $"{gold}");

    [Fact]
    public void ContinueOpensTheMostRecentSaveInTheHub() => OnTitle(false, () =>
    {
        var recent = SavedGame(4321);
        var before = Store.Global;

        Make<LoadButton>().ResetStore();
        Make<InGameManager>();

        Assert.NotSame(before, Store.Global);
        Assert.Equal(4321, Store.Global.Get<TodayData>().Gold);
        Assert.Equal(recent, PlayerPrefs.GetString("RecentPlaying"));
    });

    [Fact]
    public void LoadingARowOfTheListOpensThatSaveAndMakesItTheRecentOne()
    {
        OnTitle(true, () =>
        {
            var chosen = SavedGame(1111);
            SavedGame(2222);
            var ui = OpenList();

            Row(ui, 1111).Click();

            Assert.Equal(chosen, PlayerPrefs.GetString("RecentPlaying"));
            Assert.Equal(1111, Store.Global.Get<TodayData>().Gold);
        });
    }

    [Fact]
    public void DeletingARowAfterYesRemovesTheSaveItsBackupAndCloudCopy()
    {
        OnTitle(true, () =>
        {
            var gone = SavedGame(1111);
            SavedGame(2222);
            var files = Copies(gone);
            var ui = OpenList();
            ui.ToggleState();

            Row(ui, 1111).Click();
            Assert.All(files, f => Assert.True(File.Exists(f)));
            Yes();

            Assert.All(files, f => Assert.False(File.Exists(f)));
            Assert.Equal("2222", Assert.Single(ui.View.Data.Select(d => d.GetComponent<Ver2.LoadSlot>()).Where(s => s)).Gold.text);
        });
    }

    [Fact]
    public void TheHubsSaveListDeletesARowWithItsBackupAndCloudCopy() => OnTitle(true, () =>
    {
        var gone = SavedGame(1111);
        SavedGame(2222);
        var ui = OpenSaveList();
        ui.ToggleState();

        ui.View.Data.Select(d => d.GetComponent<Ver2.SaveSlot>()).Single(s => s && s.Gold.text == "1111").Click();
        Yes();

        Assert.All(Copies(gone), f => Assert.False(File.Exists(f)));
    });

    [Fact]
    public void TheHubsNewSaveIsASlotWithItsBackupAndCloudCopy() => OnTitle(true, () =>
    {
        var recent = SavedGame(1111);
        OpenSaveList().NewSave();
        Yes();

        var made = Path.GetFileName(Assert.Single(Directory.GetFiles(Application.persistentDataPath, "slot_*.tfm"), f => !f.EndsWith(recent)));
        Assert.All(Copies(made), f => Assert.True(File.Exists(f)));
    });
}
