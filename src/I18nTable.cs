/*
 * Looks up strings and array sizes by JSON path within one language's subtree; paths starting with
 * a backtick index the stored name list instead.
 */
using System;
using Newtonsoft.Json.Linq;

public class I18nTable
{
    readonly JToken data;

    public I18nTable(JObject table, string lang)
    {
        // Null when the JSON has no entry for lang, after which Get returns "" and GetSize returns
        // 0.
        this.data = table.GetValue(lang);
    }

    public void ChangeName(string path, string name) {
        Store.Global.Get<NameData>().Names[int.Parse(path.Substring(1))] = name;
    }

    public int GetSize(string path)
    {
        if (path.Length > 0 && path[0] == '`') return 0;
        if (this.data == null) return 0;
        try
        {
            var obj = this.data.SelectToken(path);
            if (obj == null || obj.Type != JTokenType.Array) return 0;
            return (obj as JArray).Count;
        }
        catch (Exception e)
        {
            return 0;
        }
    }

    public string Get(string path)
    {
        if (path == null) return "";
        // E.g. "`3" returns Names[3] from NameData.
        if (path.Length > 0 && path[0] == '`') return Store.Global.Get<NameData>().Names[int.Parse(path.Substring(1))];
        if (this.data == null) return "";
        try
        {
            var obj = this.data.SelectToken(path);
            // Only string values count; objects, numbers and missing paths all give "".
            if (obj == null || obj.Type != JTokenType.String) return "";
            return obj.ToString();
        }
        catch (Exception e)
        {
            return "";
        }
    }
}
