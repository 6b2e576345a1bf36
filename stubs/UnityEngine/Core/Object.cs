// Stand-in for UnityEngine's Object, ScriptableObject and TextAsset (Unity engine, not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string m_Name;
        [NonSerialized] internal bool m_Destroyed;

        public string name
        {
            get => this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
            set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

        // A destroyed object equals null, as in Unity; two live objects are equal only if they are the same.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, null) || ReferenceEquals(b, null) ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => Alive(this) ? $"{name} ({GetType().FullName})" : "null";

        public static void Destroy(Object obj) { if (Alive(obj)) Engine.s_DestroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.m_Transform.m_Parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.m_Scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        // Copies a GameObject hierarchy (or a single asset such as a Material or ScriptableObject).
        // References inside the copy are pointed at the copies; Awake/OnEnable of the copies run after.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)original.MemberwiseClone();
                // All fields are copied here, [NonSerialized] ones and delegates too; Unity's copy
                // leaves those at their defaults.
                CopyFields(original, copy, null, true);
                copy.m_Name = original.m_Name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.Build(() =>
            {
                var clone = CloneTree(src, map);
                foreach (var pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, false);
                clone.m_Name = src.m_Name + "(Clone)";
            });
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.m_Transform.GetType(), s.m_Name) { m_Tag = s.m_Tag, m_Layer = s.m_Layer, m_Active = s.m_Active };
            map[s] = g;
            map[s.m_Transform] = g.m_Transform;
            foreach (var c in s.m_Components)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(n);
                    map[c] = n;
                }
            foreach (var ch in s.m_Transform.m_Children)
                CloneTree(ch.m_GameObject, map).m_Transform.SetParent(g.m_Transform, false);
            return g;
        }

        // Unity's serializer skips [NonSerialized] fields and delegates; lists, arrays and events are not shared.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields without [SerializeField] are copied too; Unity's serializer
                    // skips them.
                    if (!all && f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    object v = f.GetValue(src);
                    if (v is Delegate && !all) continue;
                    f.SetValue(dst, CopyValue(v, map));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            if (v is UnityEventBase e) return Activator.CreateInstance(e.GetType(), true);
            if (v is Array a && a.Rank == 1)
            {
                var c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) if (c.GetValue(i) is Object x) c.SetValue(CopyValue(x, map), i);
                return c;
            }
            var t = v?.GetType();
            if (t == null || !t.IsGenericType) return v;
            var g = t.GetGenericTypeDefinition();
            if (g != typeof(List<>) && g != typeof(Dictionary<,>) && g != typeof(HashSet<>)) return v;
            var copy = Activator.CreateInstance(t, v);
            if (copy is IList l)
                for (int i = 0; i < l.Count; i++) if (l[i] is Object x) l[i] = CopyValue(x, map);
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor here; Unity also calls Awake and OnEnable on the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text; }
        public string text => m_Text;
        public byte[] bytes => Encoding.UTF8.GetBytes(m_Text);
        public override string ToString() => m_Text;
    }
}
