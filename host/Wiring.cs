// Sets a scene object's serialized fields as the editor's saved values would: assets from Assets/, links to the scene's roots, blank placeholders for the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

static class Wiring
{
    const int MaxDepth = 4;
    // Entries that a list or array field gets ("Type.Field" -> count); others stay empty (lists of blank sprites and such: 8).
    public static readonly Dictionary<string, int> Counts = new Dictionary<string, int>();
    // The components that the code takes from the object of a GameObject or component field, prefab or not ("Type.Field").
    public static readonly Dictionary<string, Type[]> Carries = new Dictionary<string, Type[]>();
    // Numbers set in the editor ("Type.Field" -> value).
    public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    // The key that the editor gives a label (or each label of a list) whose code sets only its parameters ("Type.Field" -> key).
    public static readonly Dictionary<string, string> Keys = new Dictionary<string, string>();
    // The asset a field gets where several of its type exist and its name is none of theirs ("Type.Field" -> asset name).
    public static readonly Dictionary<string, string> AssetNames = new Dictionary<string, string>();
    // GameObject or component fields that hold a prefab, besides those named so ("Type.Field").
    public static readonly HashSet<string> Prefabs = new HashSet<string>();
    // Components that sit beside a component on its object, because its code takes them with GetComponent (by class, base classes too).
    public static readonly Dictionary<Type, Type[]> Kit = new Dictionary<Type, Type[]>();
    // Adds a component to those that sit beside a class's component.
    public static void AddToKit(Type owner, Type part) => Kit[owner] = (Kit.TryGetValue(owner, out var had) ? had : Type.EmptyTypes).Append(part).Distinct().ToArray();
    // The object of the button whose onClick calls that method, where it isn't the method's own ("Type.Method" -> of the component, args).
    public static readonly Dictionary<string, Func<Component, string[], Component>> ButtonOf = new Dictionary<string, Func<Component, string[], Component>>();
    // Named children that an object of a class has, which its code finds by name (transform.Find) (class -> name, component).
    public static readonly Dictionary<Type, (string, Type)[]> Parts = new Dictionary<Type, (string, Type)[]>();
    // Fields whose value in the n-th entry of a list is n, as set in the editor (a slot's index or category) ("Type.Field").
    public static readonly HashSet<string> Indexed = new HashSet<string>();
    static int s_Index = -1;
    // Fields declared "= null", left empty in the editor for the code to set ("Type.Field").
    public static readonly HashSet<string> Unset = new HashSet<string>();
    // Fields left empty in the editor ("Type.Field"), per scene.
    public static readonly HashSet<string> Leave = new HashSet<string>();
    // The scene's roots, that fields of their class point at; the owners being wired, outermost first.
    static readonly List<Component> s_Roots = new List<Component>();
    static readonly List<Component> s_Chain = new List<Component>();
    static readonly HashSet<string> s_Missing = new HashSet<string>();
    static readonly Dictionary<Type, Object> s_Blanks = new Dictionary<Type, Object>();
    static readonly Assembly s_Engine = typeof(Object).Assembly;

    public static void Begin() { s_Roots.Clear(); Leave.Clear(); }

    public static T Root<T>(string name, string tag = null) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (tag != null) go.tag = tag;
        var c = (T)AddKit(go, typeof(T));
        s_Roots.Add(c);
        return c;
    }

    static Component AddKit(GameObject go, Type type)
    {
        var c = Array.Find(go.GetComponents<Component>(), type.IsInstanceOfType) ?? go.AddComponent(type);
        for (var t = type; t != null; t = t.BaseType)
            if (Kit.TryGetValue(t, out var kit))
                foreach (var k in kit) if (!HasComponent(go, k)) AddKit(go, k);
        if (Parts.TryGetValue(type, out var parts))
            foreach (var (name, part) in parts) if (!go.transform.Find(name)) AddKit(Child(go, name, false), part);
        return c;
    }

    static bool HasComponent(GameObject go, Type type) => Array.Exists(go.GetComponents<Component>(), type.IsInstanceOfType);

    // Wires every root made since Begin (after their explicit values are set).
    // First the roots' own panels (their fields of the scripts' classes), which the fields of the same
    // class in the roots' parts then point at; then everything.
    public static void WireRoots()
    {
        var roots = s_Roots.ConvertAll(r => r.gameObject).Distinct().ToList();
        s_Later = new List<(GameObject, Component)>();
        foreach (var go in roots) WireAll(go, 0);
        var panels = s_Later;
        s_Later = null;
        foreach (var go in roots) WireAll(go, 0);
        foreach (var (go, owner) in panels)
        {
            s_Chain.Add(owner);
            WireAll(go, 1);
            s_Chain.RemoveAt(s_Chain.Count - 1);
        }
    }

    static List<(GameObject, Component)> s_Later;

    // Puts that component (and its kit) on a prefab that no scene holds, wired as a prefab's own children.
    public static void Carry(GameObject prefab, Type type)
    {
        s_Roots.Clear();
        prefab.AddComponent<RectTransform>();
        AddKit(prefab, type);
        WireAll(prefab, 1);
    }

    static void WireAll(GameObject go, int depth)
    {
        foreach (var c in go.GetComponents<Component>())
            if (c.GetType().Assembly != s_Engine) Wire(c, depth);
            else if (!(c is Transform)) WireEngine(c, depth);
    }

    // An engine component's own references (a ScrollRect's content, viewport and scrollbars, an InputField's text, a sprite, ...);
    // its art (a sprite, ...) is a blank object at any depth.
    static void WireEngine(Component c, int depth)
    {
        foreach (var p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!p.CanWrite || !p.CanRead || p.GetIndexParameters().Length > 0 || !typeof(Object).IsAssignableFrom(p.PropertyType)
                || p.PropertyType.IsAbstract || p.PropertyType == typeof(GameObject) || p.PropertyType == typeof(Material) || p.GetValue(c) != null)
                continue;
            if (!typeof(Component).IsAssignableFrom(p.PropertyType)) p.SetValue(c, Blank(p.PropertyType, p.Name));
            else if (depth < MaxDepth)
            {
                var child = Child(c.gameObject, p.Name, false);
                p.SetValue(c, p.PropertyType == typeof(RectTransform) ? child.transform : AddKit(child, p.PropertyType));
                WireAll(child, depth + 1);
            }
        }
    }

    public static void Wire(object owner, int depth, GameObject go = null)
    {
        go ??= (owner as Component)?.gameObject;
        if (owner is Component oc) s_Chain.Add(oc);
        try { WireFields(owner, depth, go); }
        finally { if (owner is Component) s_Chain.RemoveAt(s_Chain.Count - 1); }
    }

    static void WireFields(object owner, int depth, GameObject go)
    {
        for (var t = owner.GetType(); t != null && t != typeof(object) && t.Assembly != s_Engine; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                if (s_Later != null && !(typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly != s_Engine)) continue;
                var key = owner.GetType().Name + "." + f.Name;
                if (!Counts.ContainsKey(key) && !Carries.ContainsKey(key) && !Prefabs.Contains(key) && !AssetNames.ContainsKey(key) && !Leave.Contains(key) && !Values.ContainsKey(key))
                    key = t.Name + "." + f.Name;
                if (Leave.Contains(key) || Unset.Contains(key)) continue;
                if (Values.TryGetValue(key, out var value)) { f.SetValue(owner, value); continue; }
                if (Indexed.Contains(key) && s_Index >= 0)
                {
                    f.SetValue(owner, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, s_Index) : Convert.ChangeType(s_Index, f.FieldType));
                    continue;
                }
                var cur = f.GetValue(owner);
                if (cur is Object o ? (bool)o : cur != null)
                {
                    if (cur is IList list && list.Count == 0 && Counts.TryGetValue(key, out _) && !list.IsFixedSize)
                        foreach (var v in Make(f.FieldType, f.Name, key, go, depth) as IList) list.Add(v);
                    else if (!(cur is Object) && !(cur is string) && !(cur is IEnumerable) && f.FieldType.IsClass && depth < MaxDepth)
                        Wire(cur, depth + 1, go);
                    continue;
                }
                var made = Make(f.FieldType, f.Name, key, go, depth);
                if (made != null) f.SetValue(owner, made);
                if (made != null && Keys.TryGetValue(key, out var text))
                    foreach (var label in made as IEnumerable<I18nLabel> ?? new[] { (I18nLabel)made }) label.text = text;
            }
    }

    static object Make(Type type, string name, string key, GameObject go, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsValueType) return Activator.CreateInstance(type);
        if (typeof(Object).IsAssignableFrom(type)) return MakeObject(type, name, key, go, depth);
        if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var items = new List<object>();
            // Lists of blank engine assets (sprites, clips) hold a few, for the code that indexes them.
            if (!Counts.TryGetValue(key, out int n) && elem.Assembly == s_Engine && !typeof(Component).IsAssignableFrom(elem)
                && elem != typeof(GameObject) && typeof(Object).IsAssignableFrom(elem) && !typeof(ScriptableObject).IsAssignableFrom(elem)
                && elem != typeof(TextAsset)) n = 8;
            var outer = s_Index;
            for (int i = 0; i < n; i++, s_Index = outer)
            {
                s_Index = i;
                items.Add(Make(elem, name + i, key, go, depth));
            }
            if (type.IsArray)
            {
                var a = Array.CreateInstance(elem, n);
                for (int i = 0; i < n; i++) a.SetValue(items[i], i);
                return a;
            }
            var l = (IList)Activator.CreateInstance(type);
            foreach (var x in items) l.Add(x);
            return l;
        }
        // Unity creates serializable plain classes in place, never null.
        if (type.IsClass && !type.IsAbstract && type.IsSerializable && type.Assembly != typeof(object).Assembly
            && type.GetConstructor(Type.EmptyTypes) != null && depth < MaxDepth)
        {
            var v = Activator.CreateInstance(type);
            Wire(v, depth + 1, go);
            return v;
        }
        return null;
    }

    static object MakeObject(Type type, string name, string key, GameObject go, int depth)
    {
        if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(TextAsset).IsAssignableFrom(type))
        {
            var asset = HostAssets.Find(type, AssetNames.TryGetValue(key, out var an) ? an : name);
            if (asset == null && s_Missing.Add(key)) Debug.LogWarning($"host: no asset in Assets/ for {key} ({type.Name})");
            return asset;
        }
        bool prefab = name.Contains("Prefab") || Prefabs.Contains(key);
        Carries.TryGetValue(key, out var carries);
        if (type == typeof(GameObject))
        {
            var child = Child(go, name, prefab);
            foreach (var t in carries ?? Type.EmptyTypes) AddKit(child, t);
            WireAll(child, depth + 1);
            return child;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (!prefab && type.Assembly != s_Engine)
            {
                var link = s_Roots.Find(r => r && r.GetType() == type) ?? Single(type) ?? Shared(type);
                if (link != null) return link;
                // A field of a type that one of its owners has points back at that owner, or, across prefabs, is set by the code.
                var back = s_Chain.FindLast(type.IsInstanceOfType);
                if (back != null) return back.transform.root == go.transform.root ? back : null;
            }
            if (type.IsAbstract || depth >= MaxDepth) return null;
            var child = Child(go, name, prefab);
            foreach (var t in carries ?? Type.EmptyTypes) AddKit(child, t);
            var made = type == typeof(Transform) || type == typeof(RectTransform) ? child.transform : AddKit(child, type);
            if (s_Later != null && !prefab) s_Later.Add((child, s_Chain[s_Chain.Count - 1]));
            else WireAll(child, depth + 1);
            return made;
        }
        return Blank(type, name);
    }

    // One blank engine asset (sprite, clip, font, ...) per type.
    static Object Blank(Type type, string name)
    {
        if (!s_Blanks.TryGetValue(type, out var blank) && !type.IsAbstract)
        {
            blank = (Object)(type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));
            blank.name = name;
            s_Blanks[type] = blank;
        }
        return blank;
    }

    // What an enclosing scene root (not the field's own owner) holds in a field of that class: one panel of the
    // scripts shared by the root's parts (not a widget such as a label).
    static Component Shared(Type type)
    {
        if (type.BaseType != typeof(MonoBehaviour)) return null;
        for (int i = s_Chain.Count - 2; i >= 0; i--)
            if (s_Roots.Contains(s_Chain[i]))
                foreach (var f in s_Chain[i].GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.FieldType == type && f.GetValue(s_Chain[i]) is Component c && c) return c;
        return null;
    }

    static Component Single(Type type)
    {
        Component found = null;
        foreach (var r in s_Roots)
            if (r && type.IsInstanceOfType(r))
            {
                if (found != null) return null;
                found = r;
            }
        return found;
    }

    static GameObject Child(GameObject parent, string name, bool prefab)
    {
        var child = new GameObject(name);
        child.AddComponent<RectTransform>();
        if (prefab) return Engine.MakePrefab(child);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
