// Stand-in for the Unity engine's assets: Resources, TextAsset, Texture, and the blank placeholders
// that take the place of missing prefabs and art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Texture : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public static class Resources
    {
        private static Dictionary<string, Object> sAssets = new Dictionary<string, Object>();
        private static Dictionary<string, string> sPrefabJson = new Dictionary<string, string>();

        private static string PathOf(string path, string extension)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
        }

        // A text asset when <path>.txt exists, otherwise a blank texture.
        public static Object Load(string path)
        {
            if (!sAssets.TryGetValue(path, out Object asset) || asset == null) {
                string file = PathOf(path, ".txt");
                asset = File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : new Texture();
                asset.name = Path.GetFileName(path);
                sAssets[path] = asset;
            }
            return asset;
        }

        // Prefabs are blank placeholders named after the path; a component type gives the prefab's T.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T))) {
                string key = "prefab:" + path;
                if (!sAssets.TryGetValue(key, out Object prefab) || prefab == null) {
                    GameObject go = new GameObject(Path.GetFileName(path), true);
                    go.mPlaceholder = true;
                    go.mPrefabName = go.name;
                    sAssets[key] = prefab = go;
                }
                return typeof(T) == typeof(GameObject) ? (T)prefab : ((GameObject)prefab).GetComponent<T>();
            }
            return Load(path) as T;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in sAssets.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) {
                sAssets.Remove(key);
            }
        }

        internal static void Clear()
        {
            sAssets.Clear();
            sPrefabJson.Clear();
        }

        // The text of Resources/<prefabName>.json, or null.
        internal static string PrefabJson(string prefabName)
        {
            if (prefabName == null) {
                return null;
            }
            if (!sPrefabJson.TryGetValue(prefabName, out string json)) {
                string file = PathOf(prefabName, ".json");
                sPrefabJson[prefabName] = json = File.Exists(file) ? File.ReadAllText(file) : null;
            }
            return json;
        }
    }

    // Fills a component added to a placeholder, as a prefab's fields are filled before Awake.
    internal static class Placeholders
    {
        internal static bool CanCreate(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters;
        }

        private static Type ListElement(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        // path: the component types from the prefab's root down to this one; none is expanded twice.
        internal static void Fill(Component c, List<Type> path)
        {
            GameObject go = c.gameObject;
            HashSet<string> placed = PlacedOnOtherFields(c);
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                Type type = f.FieldType;
                // A field the json places on another field's object is filled there, by ApplyJson.
                if (f.IsInitOnly || f.GetValue(c) != null || placed.Contains(f.Name)) {
                    continue;
                }
                if (type == typeof(GameObject)) {
                    f.SetValue(c, NewChild(go, f.Name));
                }
                else if (CanCreate(type) && !path.Contains(type)) {
                    f.SetValue(c, NewHolder(go, f.Name, type, path));
                }
                else if (ListElement(type) != null) {
                    f.SetValue(c, Activator.CreateInstance(type));
                }
                else if (type.IsArray) {
                    f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                }
            }
            ApplyJson(c, path);
        }

        // The fields that the prefab's json puts on another field's object.
        private static HashSet<string> PlacedOnOtherFields(Component c)
        {
            HashSet<string> names = new HashSet<string>();
            string json = Resources.PrefabJson(c.gameObject.mPrefabName);
            if (json != null) {
                using (JsonDocument doc = JsonDocument.Parse(json)) {
                    if (doc.RootElement.TryGetProperty(c.GetType().Name, out JsonElement values)) {
                        names.UnionWith(values.EnumerateObject().Where(p => p.Value.ValueKind == JsonValueKind.String).Select(p => p.Name));
                    }
                }
            }
            return names;
        }

        private static GameObject NewChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name, parent.mAsset);
            child.mPlaceholder = true;
            child.mPrefabName = parent.mPrefabName;
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static Component NewHolder(GameObject parent, string name, Type type, List<Type> path)
        {
            GameObject child = NewChild(parent, name);
            return type == typeof(Transform) ? child.transform : child.AddComponent(type, path.Append(type).ToList());
        }

        // Values for this component type from the prefab's json; a number for a list of components
        // means that many placeholder children holding that type, another field's name puts a
        // component on that field's object, and a type's name under a name that is no field adds a
        // child holding that type.
        private static void ApplyJson(Component c, List<Type> path)
        {
            string json = Resources.PrefabJson(c.gameObject.mPrefabName);
            if (json == null) {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                if (!doc.RootElement.TryGetProperty(c.GetType().Name, out JsonElement values)) {
                    return;
                }
                foreach (JsonProperty p in values.EnumerateObject()) {
                    FieldInfo f = Json.FindField(c.GetType(), p.Name);
                    if (f == null) {
                        // No such field, and a component type as the value: a child of that name
                        // holding it, as a prefab's parts that the code finds by their type.
                        Type part = p.Value.ValueKind == JsonValueKind.String ? c.GetType().Assembly.GetType(p.Value.GetString()) : null;
                        if (part != null && CanCreate(part) && !path.Contains(part)) {
                            NewHolder(c.gameObject, p.Name, part, path);
                        }
                        continue;
                    }
                    Type element = ListElement(f.FieldType);
                    if (p.Value.ValueKind == JsonValueKind.Number && element != null && typeof(Component).IsAssignableFrom(element)) {
                        IList list = (IList)Activator.CreateInstance(f.FieldType);
                        for (int i = 0; i < p.Value.GetInt32() && CanCreate(element) && !path.Contains(element); i++) {
                            list.Add(NewHolder(c.gameObject, f.Name + i, element, path));
                        }
                        f.SetValue(c, list);
                    }
                    else if (p.Value.ValueKind == JsonValueKind.String && CanCreate(f.FieldType)) {
                        // A field's name as the value: this component sits on that field's object, as
                        // a button's parts share one object in a prefab.
                        GameObject target = (Json.FindField(c.GetType(), p.Value.GetString()).GetValue(c) as Component).gameObject;
                        f.SetValue(c, target.GetComponent(f.FieldType) ?? target.AddComponent(f.FieldType, path.Append(f.FieldType).ToList()));
                    }
                    else {
                        f.SetValue(c, Json.Read(p.Value, f.FieldType, f.GetValue(c)));
                    }
                }
            }
        }
    }
}
