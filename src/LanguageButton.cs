/*
 * Cycles through a fixed list of language codes and saves the choice to PlayerPrefs under
 * Language. It then makes every I18nLabel and TextResizer under the active scene's root objects
 * refresh and resize, inactive ones included.
 */
using System.Collections.Generic;
using UnityEngine;
using Ver2;

public class LanguageButton : MonoBehaviour
{
    List<string> Langs = new List<string> { "en", "ko", "zh-Hant", "zh-Hans", "ru" };
    public I18nLabel Option;
    int index;

    public void Start()
    {
        index = Langs.IndexOf(PlayerPrefs.GetString("Language", "en"));
        Option.text = "setting.lang_type." + Langs[index];
    }

    public void Left()
    {
        // Adding Count before subtracting keeps the result non-negative: from index 0 with 5
        // languages, (0+5-1)%5 gives 4, the last entry.
        index = (index + Langs.Count - 1) % Langs.Count;
        ChangeLang();
    }

    public void Right()
    {
        index = (index + 1) % Langs.Count;
        ChangeLang();
    }

    void ChangeLang()
    {
        PlayerPrefs.SetString("Language", Langs[index]);
        Option.text = "setting.lang_type." + Langs[index];
        var roots = new List<GameObject>();
        UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects(roots);
        for (int i = 0; i < roots.Count; i++)
        {
            // Passing true includes inactive children, so hidden panels show the new language when
            // they open.
            var labels = roots[i].GetComponentsInChildren<I18nLabel>(true);
            var resizer = roots[i].GetComponentsInChildren<TextResizer>(true);
            foreach (var label in labels)
            {
                label.Refresh();
            }
            // Within each root, the resizers run after that root's labels have refreshed.
            foreach (var textResizer in resizer)
            {
                textResizer.Resize();
            }
        }
    }
}
