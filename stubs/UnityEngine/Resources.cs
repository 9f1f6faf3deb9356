// Stand-in for Unity's Resources: the game's ScriptableObject assets live as JSON files in
// src/Resources (copied beside the program). A file holds "$type", the class's full name, and the
// serialized fields by name under Unity's rules; a Sprite, Texture2D or AudioClip is named by a string
// and loads as a blank placeholder of that name. Each asset loads once and is shared, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Folder, path + ".json");
            if (!File.Exists(file)) return null;
            Object asset = LoadFile(file);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Folder, path);
            // Unity's LoadAll also accepts a path naming a single asset and then returns that
            // asset alone. Here only a folder is searched, so such a path gives an empty array.
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(LoadFile).OfType<T>().ToArray();
        }

        static Object LoadFile(string file)
        {
            string key = Path.GetFullPath(file);
            if (loaded.TryGetValue(key, out Object found)) return found;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                string typeName = doc.RootElement.GetProperty("$type").GetString();
                Type type = typeof(Resources).Assembly.GetType(typeName) ?? throw new TypeLoadException(typeName);
                var asset = (ScriptableObject)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileNameWithoutExtension(file);
                JsonAsset.Populate(asset, doc.RootElement);
                loaded[key] = asset;
                Engine.Send(asset, "Awake", null);
                Engine.Send(asset, "OnEnable", null);
                return asset;
            }
        }
    }

    /// <summary>Reads JSON into objects under Unity's serialization rules.</summary>
    static class JsonAsset
    {
        internal static void Populate(object target, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (p.Name == "$type") continue;
                FieldInfo f = Fields.All(target.GetType()).FirstOrDefault(x => x.Name == p.Name && Fields.IsSerialized(x))
                    ?? throw new MissingFieldException(target.GetType().Name, p.Name);
                f.SetValue(target, Read(f.FieldType, p.Value));
            }
        }

        static object Read(Type type, JsonElement json)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(json.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type)) return SceneKit.Placeholder(type, json.GetString());
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                var items = json.EnumerateArray().Select(e => Read(element, e)).ToArray();
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in json.EnumerateArray()) list.Add(Read(element, e));
                return list;
            }
            object value = Activator.CreateInstance(type, true);
            Populate(value, json);
            return value;
        }
    }
}
