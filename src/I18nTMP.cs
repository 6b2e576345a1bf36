/*
 * Shows a localized TextMeshPro label: Awake builds it from Key, and Update rebuilds it each frame
 * with the current parameters.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class I18nTMP : MonoBehaviour
{
    public string Key;
    
    I18nString Label;
    public string Text {
        get {
            return Label.Build(this.Param);
        }
        set {
            Key = value;
            Label = new I18nString(Key, I18n.Info.Table);
            GetComponent<TextMeshProUGUI>().text = Label.Build(this.Param);
        }
    }

    void Awake()
    {
        Text = Key;
    }
    
    Dictionary<string, string> Param = new Dictionary<string, string>();
    /// <summary>
    /// Replaces the dictionary by reference; the new values show on the next Update.
    /// </summary>
    public void SetBuildParam(Dictionary<string, string> param)
    {
        this.Param = param;
    }

    public void Update()
    {
        GetComponent<TextMeshProUGUI>().text = this.Text;
    }
}
