/*
 * Sets the outline thickness every frame from the saved language: 1 by 1 for "ko" or "en" (with
 * "en" used when nothing is saved), and 0.5 by 0.5 for any other language.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class TitleButtonOutline : MonoBehaviour
{
    void Update() {
        var lang = PlayerPrefs.GetString("Language", "en");
        if (lang == "ko" || lang == "en") { 
            GetComponent<NicerOutline>().effectDistance = new Vector2(1, 1);
        } else {
            GetComponent<NicerOutline>().effectDistance = new Vector2(0.5f, 0.5f);
        }
    }
}
