// Reads the scripts (src/) for what the editor gave their objects: the components their code takes with GetComponent from its own
// object (a kit) and from its fields' objects (what those carry), which fields hold prefabs, and which are left empty ("= null").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

static class CodeScan
{
    // Where the object made from the field is used: the callback's body, or the next lines after x = Instantiate(...).
    static string Scope(string text, Match m)
    {
        int end = Math.Min(text.Length, m.Index + 1500);
        if (m.Groups[3].Success)
            for (int i = m.Index + m.Length, depth = 0; i < end; i++)
                if (text[i] == '{' || text[i] == '(') depth++;
                else if ((text[i] == '}' || text[i] == ')') && --depth < 0 || depth == 0 && (text[i] == ';' || text[i] == ',')) { end = i; break; }
        return text.Substring(m.Index, end - m.Index);
    }

    public static void Run(string src)
    {
        var types = typeof(Config).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes())
            .Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
        // A class of the file's own namespace first (Ver2.TeamStatSlot in Ver2's files, not the global TeamStatSlot).
        string ns = null;
        Type Find(string name) => types.FirstOrDefault(t => t.FullName == ns + "." + name) ?? types.FirstOrDefault(t => t.FullName == name)
            ?? types.FirstOrDefault(t => t.Name == name.Split('.').Last());
        var files = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText).ToList();
        // Serialized field names of every class (a base class' fields are used in its subclasses' files).
        var fields = files.SelectMany(text => Regex.Matches(text, @"(?:public|\[SerializeField\][\w\s]*?)\s+[\w.]+(?:<[\w.]+>|\[\])?\s+(\w+)\s*;")
            .Select(m => m.Groups[1].Value)).ToHashSet();
        foreach (var text in files)
        {
            ns = Regex.Match(text, @"\bnamespace\s+([\w.]+)").Groups[1].Value;
            var classes = Regex.Matches(text, @"\bclass\s+(\w+)").Select(m => (m.Index, m.Groups[1].Value)).ToList();
            string Owner(int at) => classes.LastOrDefault(c => c.Index < at).Value;
            void Take(string owner, string field, string type, Dictionary<string, Type[]> into)
            {
                var t = Find(type);
                if (owner == null || t == null) return;
                var key = owner + "." + field;
                into[key] = (into.TryGetValue(key, out var had) ? had : Type.EmptyTypes).Append(t).Distinct().ToArray();
            }
            // Taken from its own object, unless only tested for (if (GetComponent<T>()), x = GetComponent<T>(); if (x)); in a file
            // with a local named gameObject, gameObject.GetComponent is that object's.
            var own = Regex.IsMatch(text, @"GameObject\s+gameObject\s*=") ? @"(?:this\.)?" : @"(?:this\.|gameObject\.)?";
            foreach (Match m in Regex.Matches(text, @"(?<![\w.])" + own + @"GetComponent<([\w.]+)>\(\)"))
            {
                var before = text.Substring(Math.Max(0, m.Index - 12), Math.Min(12, m.Index));
                var after = text.Substring(m.Index + m.Length, Math.Min(80, text.Length - m.Index - m.Length));
                var asVar = Regex.Match(text.Substring(Math.Max(0, m.Index - 40), Math.Min(40, m.Index)), @"(\w+)\s*=\s*$");
                if (Regex.IsMatch(before, @"if\s*\(\s*!?\s*$") && after.TrimStart().StartsWith(")") || asVar.Success && Regex.IsMatch(after, @"if\s*\(\s*!?\s*" + asVar.Groups[1].Value + @"\s*\)"))
                    continue;
                var owner = Owner(m.Index);
                var t = Find(m.Groups[1].Value);
                var ot = owner == null ? null : Find(owner);
                if (t != null && ot != null && !t.IsAbstract)
                    Wiring.AddToKit(ot, t);
            }
            foreach (Match m in Regex.Matches(text, @"public\s+[\w.<>\[\]]+\s+(\w+)\s*=\s*null\s*;"))
                if (Owner(m.Index) is string o) Wiring.Unset.Add(o + "." + m.Groups[1].Value);
            // Field.GetComponent<T>(), Field[i].GetComponent<T>(), Instantiate(Field).GetComponent<T>()
            foreach (Match m in Regex.Matches(text, @"\b(\w+)(?:\[[^\]]*\])?\)?\.GetComponent<([\w.]+)>"))
                if (fields.Contains(m.Groups[1].Value)) Take(Owner(m.Index), m.Groups[1].Value, m.Groups[2].Value, Wiring.Carries);
            // An athlete's name is a name key, so the text showing it translates (an I18nLabel).
            foreach (Match m in Regex.Matches(text, @"\b(\w+)\.text\s*=\s*[\w.]*[Aa]thlete\.Name\s*;"))
                if (Owner(m.Index) is string o) Take(o, m.Groups[1].Value, nameof(I18nLabel), Wiring.Carries);
            // Instantiated (Instantiate(this.X), Instantiate<GameObject>(X)), pulled from the pool, or handed to a list's Add/Init
            // with a render callback: a prefab.
            foreach (Match m in Regex.Matches(text, @"(?:Instantiate(?:<\w+>)?|ObjectPool\.Pull)\(\s*(?:this\.)?(\w+)\b|\(\s*(\w+)\s*,\s*\(\s*(?:GameObject\s+)?(\w+)\s*,[^)]*\)\s*=>"))
            {
                var f = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                if (!fields.Contains(f) || !(Owner(m.Index) is string o)) continue;
                Wiring.Prefabs.Add(o + "." + f);
                // x = Instantiate(Field...); ... x.GetComponent<T>(), or the callback's obj.GetComponent<T>()
                var v = m.Groups[3].Success ? m.Groups[3].Value : Regex.Match(text.Substring(Math.Max(0, m.Index - 80), Math.Min(80, m.Index)), @"(\w+)\s*=\s*(?:GameObject\.)?$").Groups[1].Value;
                if (v.Length == 0) continue;
                // ... up to where a variable or callback parameter of that name is declared again.
                var scope = Scope(text, m);
                var again = Regex.Match(scope.Substring(m.Length), @"\b(?:var|[A-Z][\w.]*)\s+" + v + @"\s*=(?!=)|\(\s*(?:GameObject\s+)?" + v + @"\s*,");
                if (again.Success) scope = scope.Substring(0, m.Length + again.Index);
                foreach (Match u in Regex.Matches(scope, @"\b" + v + @"\.GetComponent<([\w.]+)>"))
                    Take(o, f, u.Groups[1].Value, Wiring.Carries);
            }
        }
    }
}
