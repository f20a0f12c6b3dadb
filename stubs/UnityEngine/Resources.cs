// Stand-in for Unity's Resources and the asset types it gives: files under Resources/ in the data path,
// found by path without extension and loaded once. A .prefab is JSON ({"name", "active", "components":
// [{"type", field: value...}], "children"}) and gives a GameObject outside the scene; an .asset is JSON
// ({"type", field: value...}) and gives a ScriptableObject; .bytes gives a TextAsset, .png a Texture2D,
// .wav an AudioClip (named only: nothing is decoded).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    /// <summary>
    /// Only bytes is given here; Unity's TextAsset also has a text property.
    /// </summary>
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (sCache.TryGetValue(path, out Object cached))
                return cached;
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string file = Directory.Exists(Path.GetDirectoryName(full)) ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".prefab": asset = LoadPrefab(JsonDocument.Parse(File.ReadAllText(file)).RootElement); break;
                case ".asset": asset = (Object)ReadObject(JsonDocument.Parse(File.ReadAllText(file)).RootElement, null); break;
                case ".png": asset = new Texture2D(); break;
                case ".wav": asset = new AudioClip(); break;
                // Any other extension also gives a TextAsset here, while Unity makes TextAssets
                // only from its known text extensions, such as .txt, .json and .bytes.
                default: asset = new TextAsset { bytes = File.ReadAllBytes(file) }; break;
            }
            if (!(asset is GameObject))
                asset.name = Path.GetFileNameWithoutExtension(file);
            sCache[path] = asset;
            return asset;
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            // Only the first file found for the path is tested, so a same-named file of another
            // type gives null here, where Unity returns an asset of the requested type at that
            // path.
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(path, typeof(T));
        }

        // Nothing is held that a loaded asset no longer needs.
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        static GameObject LoadPrefab(JsonElement e)
        {
            GameObject go = new GameObject(e.GetProperty("name").GetString(), false);
            go.mActive = !e.TryGetProperty("active", out JsonElement active) || active.GetBoolean();
            if (e.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                    ReadObject(c, go);
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray())
                    LoadPrefab(child).transform.SetParent(go.transform, false);
            return go;
        }

        // Makes the object named by "type" (a component on owner when given) and sets its fields from the other keys.
        static object ReadObject(JsonElement e, GameObject owner)
        {
            string typeName = e.GetProperty("type").GetString();
            Type type = typeof(Object).Assembly.GetTypes().First(t => t.Name == typeName && typeof(Object).IsAssignableFrom(t));
            object target = owner == null ? Activator.CreateInstance(type) : type == typeof(Transform) ? owner.transform : owner.Attach((Component)Activator.CreateInstance(type));
            foreach (JsonProperty p in e.EnumerateObject())
                if (p.Name != "type")
                    SetMember(target, p.Name, p.Value);
            return target;
        }

        static void SetMember(object target, string name, JsonElement value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo field = t.GetField(name, flags);
                PropertyInfo property = t.GetProperty(name, flags);
                if (field != null)
                    field.SetValue(target, Convert(value, field.FieldType));
                else if (property != null)
                    property.SetValue(target, Convert(value, property.PropertyType));
                else
                    continue;
                return;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        static object Convert(JsonElement v, Type type)
        {
            if (type == typeof(string))
                return v.GetString();
            if (type == typeof(bool))
                return v.GetBoolean();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive)
                return System.Convert.ChangeType(v.GetDouble(), type);
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                float[] xyz = v.EnumerateArray().Select(n => n.GetSingle()).Concat(new[] { 0f }).ToArray();
                Vector3 vector = new Vector3(xyz[0], xyz[1], xyz[2]);
                return type == typeof(Vector2) ? (object)(Vector2)vector : vector;
            }
            if (typeof(Object).IsAssignableFrom(type))
                return Load(v.GetString());
            if (type.IsArray)
            {
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(Convert(items[i], type.GetElementType()), i);
                return array;
            }
            object plain = Activator.CreateInstance(type);
            foreach (JsonProperty p in v.EnumerateObject())
                SetMember(plain, p.Name, p.Value);
            return plain;
        }
    }
}
