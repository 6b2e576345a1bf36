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
    // Entries that a list or array field of components gets ("Type.Field" -> count); others stay empty.
    public static readonly Dictionary<string, int> Counts = new Dictionary<string, int>();
    // The component that the code takes from a GameObject field, prefab or not ("Type.Field" -> type).
    public static readonly Dictionary<string, Type> Carries = new Dictionary<string, Type>();
    // Components that sit beside a component on its object, because its code takes them with GetComponent (by class, base classes too).
    public static readonly Dictionary<Type, Type[]> Kit = new Dictionary<Type, Type[]>();
    // Fields left empty in the editor ("Type.Field"), per scene.
    public static readonly HashSet<string> Leave = new HashSet<string>();
    // The scene's roots (and their ancestors' components) that fields of their type point at.
    static readonly List<Component> s_Roots = new List<Component>();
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
        var c = go.AddComponent(type);
        for (var t = type; t != null; t = t.BaseType)
            if (Kit.TryGetValue(t, out var kit))
                foreach (var k in kit) if (!HasComponent(go, k)) go.AddComponent(k);
        return c;
    }

    static bool HasComponent(GameObject go, Type type) => Array.Exists(go.GetComponents<Component>(), type.IsInstanceOfType);

    public static T Add<T>(Component to) where T : Component
    {
        var c = to.gameObject.AddComponent<T>();
        s_Roots.Add(c);
        return c;
    }

    // Wires every root made since Begin (after their explicit values are set).
    public static void WireRoots()
    {
        foreach (var go in s_Roots.ConvertAll(r => r.gameObject).Distinct()) WireAll(go, 0);
    }

    static void WireAll(GameObject go, int depth)
    {
        foreach (var c in go.GetComponents<Component>()) if (c.GetType().Assembly != s_Engine) Wire(c, depth);
    }

    public static void Wire(object owner, int depth, GameObject go = null)
    {
        go ??= (owner as Component)?.gameObject;
        for (var t = owner.GetType(); t != null && t != typeof(object) && t.Assembly != s_Engine; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                var key = t.Name + "." + f.Name;
                if (Leave.Contains(key)) continue;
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
            }
    }

    static object Make(Type type, string name, string key, GameObject go, int depth)
    {
        if (type == typeof(string)) return "";
        if (typeof(Object).IsAssignableFrom(type)) return MakeObject(type, name, key, go, depth);
        if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var items = new List<object>();
            Counts.TryGetValue(key, out int n);
            for (int i = 0; i < n; i++) items.Add(Make(elem, name + i, key, go, depth));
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
            return HostAssets.Find(type, name);
        bool prefab = name.Contains("Prefab");
        if (type == typeof(GameObject))
        {
            var child = Child(go, name, prefab);
            if (Carries.TryGetValue(key, out var ct)) Blank(child, ct, depth);
            return child;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (!prefab && type.Assembly != s_Engine)
            {
                var link = s_Roots.Find(r => r && r.GetType() == type) ?? Single(type);
                if (link != null) return link;
                for (var p = go.transform; p != null; p = p.parent)
                    foreach (var c in p.gameObject.GetComponents<Component>()) if (type.IsInstanceOfType(c)) return c;
            }
            if (type.IsAbstract || depth >= MaxDepth) return null;
            var child = Child(go, name, prefab);
            return type == typeof(Transform) || type == typeof(RectTransform) ? child.transform : Blank(child, type, depth);
        }
        if (!s_Blanks.TryGetValue(type, out var blank) && !type.IsAbstract)
        {
            blank = (Object)RuntimeHelpers.GetUninitializedObject(type);
            blank.name = name;
            s_Blanks[type] = blank;
        }
        return blank;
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

    static Component Blank(GameObject child, Type type, int depth)
    {
        var c = AddKit(child, type);
        WireAll(child, depth + 1);
        return c;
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
