// Stand-in for Unity's asset import and serialization: reads the assets of Assets/ into objects (Unity engine, not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    // Rules of Assets/ (all names are file names without their extension, unique across the folder):
    // - A file under a folder named "Text" (any extension) is a TextAsset holding the file's text.
    // - A .json file that holds no JSON object (a list, as the development tools write under BanpickTest/) is a
    //   TextAsset, as Unity imports it.
    // - Any other .json file is one asset: a JSON object whose "$type" names its class ("ChampionInfo"
    //   or "ChampionInfo, Assembly-CSharp"). Its fields are filled as Unity's serializer does:
    //   public and [SerializeField] fields (inherited ones too), not properties, [NonSerialized] or readonly.
    // - A field of a UnityEngine.Object type holds the name of another asset; names are resolved after
    //   every asset is created, so assets may point at each other in cycles. It may instead hold an inline
    //   object with its own "$type" (and an optional "name"): a sub-asset, as in the lists Actions/Effects.
    // - A name that is no asset gives a blank engine object of the field's type (an empty Sprite,
    //   AudioClip, Font, Texture2D, ...; for a GameObject an empty prefab), the same one for the same name.
    //   Leave the field out (null) unless the code dereferences it.
    // - As in Unity, a field left out or null becomes an empty list/array, "" for a string, and a new
    //   instance for a [Serializable] class; other lists' items hold "$type" where they are of several kinds.
    public static class AssetLoader
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), Object> s_Blanks = new Dictionary<(Type, string), Object>();
        static readonly JsonSerializer s_Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            SerializationBinder = new ShortNameBinder(),
            TypeNameHandling = TypeNameHandling.Auto,
            MissingMemberHandling = MissingMemberHandling.Error,
            Converters = { new ObjectReferenceConverter() },
        });

        // Get and All see the assets of the folder (files and their names), not blank objects or inline sub-assets.
        // Loads every asset under dir (e.g. "Assets"); assets loaded before stay unless a name repeats.
        public static void LoadAll(string dir)
        {
            var pending = new List<(Object obj, JObject json, string path)>();
            foreach (var path in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal))
            {
                var name = Path.GetFileNameWithoutExtension(path);
                var rel = Path.GetRelativePath(dir, path).Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                if (rel.Take(rel.Length - 1).Contains("Text"))
                {
                    s_Assets[name] = new TextAsset(File.ReadAllText(path)) { name = name };
                    continue;
                }
                if (Path.GetExtension(path) != ".json") continue;
                var text = File.ReadAllText(path);
                if (!(JToken.Parse(text) is JObject json))
                {
                    s_Assets[name] = new TextAsset(text) { name = name };
                    continue;
                }
                var obj = Create(json, typeof(ScriptableObject), path);
                obj.name = name;
                s_Assets[name] = obj;
                pending.Add((obj, json, path));
            }
            foreach (var (obj, json, path) in pending)
            {
                try { Fill(obj, json); }
                catch (Exception e) { throw new InvalidDataException($"{path}: {e.Message}", e); }
            }
        }

        public static T Get<T>(string name) where T : Object => s_Assets.TryGetValue(name, out var o) ? o as T : null;

        public static List<T> All<T>() where T : Object => s_Assets.Values.OfType<T>().ToList();

        static Object Create(JObject json, Type declared, string where)
        {
            var typeName = (string)json["$type"];
            var type = typeName == null ? declared : ShortNameBinder.Find(typeName);
            if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
                throw new InvalidDataException($"{where}: no asset class '{typeName ?? declared.Name}'");
            return (Object)Activator.CreateInstance(type, true);
        }

        static void Fill(Object obj, JObject json)
        {
            var body = (JObject)json.DeepClone();
            body.Remove("$type");
            body.Remove("name");
            using (var reader = body.CreateReader()) s_Serializer.Populate(reader, obj);
            Defaults(obj, 0);
        }

        // Unity never leaves a serialized list, string or [Serializable] class field null.
        static void Defaults(object obj, int depth)
        {
            if (obj == null || depth > 7) return;
            foreach (var f in UnityContractResolver.Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t) && depth < 7) v = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(obj, v);
                }
                if (IsSerializableClass(t)) Defaults(v, depth + 1);
                else if (v is IList list && !(v is string))
                    foreach (var item in list) if (item != null && IsSerializableClass(item.GetType())) Defaults(item, depth + 1);
            }
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        static Object Blank(Type type, string name)
        {
            if (s_Blanks.TryGetValue((type, name), out var o)) return o;
            if (type == typeof(GameObject)) o = Engine.MakePrefab(new GameObject(name));
            else if (type == typeof(Texture2D)) o = new Texture2D(1, 1) { name = name };
            else if (type.Namespace == "UnityEngine" && !typeof(Component).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                o = (Object)Activator.CreateInstance(type);
                o.name = name;
            }
            else throw new InvalidDataException($"no asset '{name}' of type {type.Name}");
            return s_Blanks[(type, name)] = o;
        }

        // The fields Unity would serialize, base class fields first.
        class UnityContractResolver : DefaultContractResolver
        {
            public static IEnumerable<FieldInfo> Fields(Type type)
            {
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.Name.Contains('<'))
                            yield return f;
            }

            static bool IsProjectType(Type t) => typeof(Object).IsAssignableFrom(t) || t.Namespace != "UnityEngine" && t.IsDefined(typeof(SerializableAttribute), false);

            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                IsProjectType(objectType) ? Fields(objectType).Cast<MemberInfo>().ToList() : base.GetSerializableMembers(objectType);

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo && IsProjectType(member.DeclaringType)) p.Writable = p.Readable = true;
                return p;
            }
        }

        // "Name" finds the class in any loaded assembly (the project's first); "Name, Assembly" as usual.
        class ShortNameBinder : DefaultSerializationBinder
        {
            public static Type Find(string typeName)
            {
                var t = Type.GetType(typeName);
                if (t != null) return t;
                var asms = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1);
                return asms.Select(a => a.GetType(typeName.Split(',')[0].Trim())).FirstOrDefault(x => x != null);
            }

            public override Type BindToType(string assemblyName, string typeName) =>
                Find(assemblyName == null ? typeName : typeName + ", " + assemblyName) ?? throw new JsonSerializationException($"no class '{typeName}'");
        }

        // An Object-typed value: a name (resolved in the loaded assets), an inline sub-asset, or null.
        class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.String)
                {
                    var name = (string)reader.Value;
                    if (s_Assets.TryGetValue(name, out var found))
                        return objectType.IsInstanceOfType(found) ? found : throw new InvalidDataException($"asset '{name}' is a {found.GetType().Name}, not a {objectType.Name}");
                    return Blank(objectType, name);
                }
                var json = JObject.Load(reader);
                var obj = Create(json, objectType, reader.Path);
                if (!objectType.IsInstanceOfType(obj)) throw new InvalidDataException($"{reader.Path}: {obj.GetType().Name} is not a {objectType.Name}");
                obj.name = (string)json["name"] ?? "";
                Fill(obj, json);
                return obj;
            }
        }
    }
}
