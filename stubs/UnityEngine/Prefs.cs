// Stand-in for UnityEngine.PlayerPrefs, Resources and JsonUtility, written for this project. Plain stand-in, not
// Unity's code. PlayerPrefs live in the JSON file PlayerPrefs.FilePath (written on every change; null keeps them
// in memory only). Resources.Load reads Resources/<path>.json beside the program. JsonUtility hands on to
// System.Text.Json: public fields only (no properties), enums as numbers, Unity objects as {"instanceID":..}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string path;
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        /// <summary>Stand-in only: the file the prefs are kept in. Setting it loads the file (empty when absent).</summary>
        public static string FilePath
        {
            set
            {
                path = value;
                store = new Store();
                if (path != null && File.Exists(path))
                {
                    try { store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) ?? new Store(); }
                    catch (JsonException e) { Debug.LogError("PlayerPrefs file unreadable, starting empty: " + e.Message); }
                }
            }
        }

        static void Changed(string key, object keep)
        {
            if (!(keep is Dictionary<string, int>)) store.ints.Remove(key);
            if (!(keep is Dictionary<string, float>)) store.floats.Remove(key);
            if (!(keep is Dictionary<string, string>)) store.strings.Remove(key);
            // The file is rewritten after every SetInt, SetString and DeleteAll, whereas Unity
            // keeps changes in memory until PlayerPrefs.Save or application quit.
            Save();
        }

        /// <summary>
        /// Unlike Unity, there is no SetFloat, GetFloat or DeleteKey, so the floats table is only
        /// filled from a loaded file.
        /// </summary>
        public static void SetInt(string key, int value) { store.ints[key] = value; Changed(key, store.ints); }
        public static void SetString(string key, string value) { store.strings[key] = value ?? ""; Changed(key, store.strings); }
        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key) => store.strings.TryGetValue(key, out string v) ? v : "";
        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
        public static void DeleteAll() { store = new Store(); Save(); }

        public static void Save()
        {
            if (path == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonSerializer.Serialize(store, options));
        }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from Resources/&lt;path&gt;.json (or .txt) beside the program; null when absent.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only TextAsset or a base type of it can load, and any other requested type gives
            // null. Unity's Resources.Load also returns prefabs, sprites, audio clips and other
            // assets.
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            string baseName = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
                if (File.Exists(baseName + ext))
                    return (T)(Object)new TextAsset(File.ReadAllText(baseName + ext)) { name = Path.GetFileName(path) };
            return null;
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions Make(bool pretty)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            var o = new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = pretty,
                AllowTrailingCommas = true,
                ReadCommentHandling = JsonCommentHandling.Skip,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                TypeInfoResolver = resolver,
            };
            if (pretty) o.IndentSize = 4;
            o.Converters.Add(new ObjectReferenceConverter());
            return o;
        }
        static readonly JsonSerializerOptions compact = Make(false), indented = Make(true);

        /// <summary>As Unity's serializer: fields only, public or [SerializeField]; types without a parameterless
        /// constructor are made empty.</summary>
        static void FieldsOnly(JsonTypeInfo info)
        {
            // Dictionaries and other non-object kinds keep System.Text.Json's own handling, so a
            // Dictionary field is written and read here, while Unity's serializer skips it.
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                JsonPropertyInfo p = info.Properties[i];
                if (!(p.AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute), false)) info.Properties.RemoveAt(i);
            }
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (!f.IsDefined(typeof(SerializeField), false)) continue;
                FieldInfo field = f;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => field.GetValue(o);
                p.Set = (o, v) => field.SetValue(o, v);
                info.Properties.Add(p);
            }
            if (info.CreateObject == null && !info.Type.IsAbstract && !info.Type.IsInterface && info.Type.IsClass
                && info.Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null)
            {
                Type t = info.Type;
                info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        /// <summary>Unity objects are written as their instance id and read back as null (no asset database).</summary>
        sealed class ObjectReferenceConverter : JsonConverterFactory
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) =>
                (JsonConverter)Activator.CreateInstance(typeof(Conv<>).MakeGenericType(t));
            sealed class Conv<T> : JsonConverter<T> where T : Object
            {
                public override T Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) { r.Skip(); return null; }
                public override void Write(Utf8JsonWriter w, T v, JsonSerializerOptions o)
                {
                    w.WriteStartObject();
                    w.WriteNumber("instanceID", v == null ? 0 : v.GetInstanceID());
                    w.WriteEndObject();
                }
            }
        }

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, compact);
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? indented : compact);
    }
}
