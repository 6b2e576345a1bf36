/*
 * Prepares the title screen: it fills in the language and new-game-plus prefs, creates the global
 * Store, starts the music and focuses the main buttons. X opens the credits only while the buttons
 * are on top of the focus stack. B or Escape pops the top focus layer and refocuses the new top
 * when nothing has focus.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;
using Newtonsoft.Json;

public class TitleHandler : MonoBehaviour
{
    public Config Config;
    public CanvasGroup Buttons;
    public AudioClip BGM;
    public InputHandler Input;
    public Credit Credit;

    void Awake()
    {
        InitLang();
        InitPlus();

        Store.Global = new Store(this.Config, "");
        AudioHandler.PlayBGM(this.BGM);

        FocusStack.Push(Buttons, false);
        Input.BindButton(ButtonType.X, 0, OpenCredit);
        Input.BindButton(ButtonType.B, 0, Close);
        Input.BindButton(ButtonType.ESC, 0, Close);
    }

    void Close()
    {
        if (FocusStack.Context == null) return;
        if (!FocusStack.Top.gameObject.activeSelf) return;
        // The credits are made inactive, as when they close themselves, so that they stop scrolling.
        FocusStack.Pop(FocusStack.Top == Credit.GetComponent<CanvasGroup>());
        if (InputHandler.Focused == null)
        {
            FocusStack.Top.GetComponent<UIElement>().TriggerFocus();
        }
    }

    void InitPlus()
    {
        if (PlayerPrefs.GetInt("NewGamePlus", 0) > 0)
        {
            return;
        }
        // The EndsWith check keeps only names ending exactly in .tfm; any such file sets the flag
        // to 1, which is never recounted, while a 0 is recounted at each launch.
        var cnt = Directory.GetFiles(Application.persistentDataPath, "*.tfm")
            .Select(p => Path.GetFileName(p))
            .Where(p => p.EndsWith(".tfm")).Count();
        PlayerPrefs.SetInt("NewGamePlus", (cnt > 0) ? 1 : 0);
    }

    void OpenCredit()
    {
        if (FocusStack.Top != Buttons) return;
        Credit.Open();
    }

    void InitLang()
    {
        // A code is picked only when no choice is saved; it must match a top-level key of the
        // translation JSON, because I18nTable selects the language by it.
        if (PlayerPrefs.GetString("Language", "") != "")
        {
            return;
        }
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                PlayerPrefs.SetString("Language", "ko");
                break;
            case SystemLanguage.ChineseSimplified:
                PlayerPrefs.SetString("Language", "zh-Hans");
                break;
            case SystemLanguage.ChineseTraditional:
                PlayerPrefs.SetString("Language", "zh-Hant");
                break;
            case SystemLanguage.Russian:
                PlayerPrefs.SetString("Language", "ru");
                break;
            default:
                PlayerPrefs.SetString("Language", "en");
                break;
        }
    }
}
