/*
 * Parses a translation JSON asset once in Awake and serves lookup tables for the language saved in
 * player prefs; the instance is found by tag and cached statically.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using TMPro;

public class I18n : MonoBehaviour
{
    static I18n i18n;
    public static I18n Info
    {
        get
        {
            if (i18n) return i18n;
            if (!Application.isPlaying) return null;
            var obj = GameObject.FindGameObjectWithTag("I18n");
            if (!obj) return null;
            i18n = obj.GetComponent<I18n>();
            return i18n;
        }
    }

    public TextAsset Json;

    JObject parsed;
    public void Awake()
    {
        parsed = JObject.Parse(Json.text);
    }

    public JArray Names => parsed["names"] as JArray;
    public int NameCount => Store.Global.Get<NameData>().Names.Count;

    /// <summary>
    /// A new table is built on every read, so a changed Language pref applies at once; "en" is used
    /// when the pref is unset.
    /// </summary>
    public I18nTable Table => new I18nTable(parsed, PlayerPrefs.GetString("Language", "en"));
}
