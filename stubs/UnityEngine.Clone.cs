// Stand-in for the Unity engine's Instantiate: clones a hierarchy and its components; references
// into the cloned hierarchy are pointed at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
                if (pair.Key is Component c && !(c is Transform)) {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            Transform t = root.transform;
            if (parent != null) {
                t.mParent = parent;
                parent.mChildren.Add(t);
            }
            if (worldPositionStays) {
                t.position = source.transform.position;
            }
            Messages.RefreshTree(root);
            return map[original];
        }

        // New objects and blank components, no messages yet.
        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.mActiveSelf = source.activeSelf;
            go.mPlaceholder = source.mPlaceholder;
            go.mPrefabName = source.mPrefabName;
            map[source] = go;
            foreach (Component c in source.mComponents) {
                Component copy = go.AddRaw(c.GetType());
                map[c] = copy;
                if (c is Behaviour b) {
                    ((Behaviour)copy).mEnabled = b.mEnabled;
                }
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.mChildren) {
                Transform copy = CopyTree(child.gameObject, map).transform;
                copy.mParent = go.transform;
                go.transform.mChildren.Add(copy);
            }
            return go;
        }

        // Every instance field declared below the engine's own classes.
        private static FieldInfo[] Fields(Type type)
        {
            if (!sFields.TryGetValue(type, out FieldInfo[] fields)) {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly));
                }
                sFields[type] = fields = list.ToArray();
            }
            return fields;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            // Every writable instance field below the engine classes is copied, including private
            // fields without SerializeField and fields of types Unity cannot serialize; Unity
            // copies only serialized fields and leaves the rest at whatever the new object's
            // constructor and initializers give.
            foreach (FieldInfo f in Fields(source.GetType())) {
                f.SetValue(copy, Remap(f.GetValue(source), f.GetValue(copy), map));
            }
        }

        // Objects of the cloned hierarchy map to their clones; lists and arrays are new; events and
        // objects the clone's own constructor made stay the clone's.
        private static object Remap(object value, object own, Dictionary<Object, Object> map)
        {
            switch (value) {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Delegate _:
                    return own;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) {
                        array.SetValue(Remap(a.GetValue(i), null, map), i);
                    }
                    return array;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l) {
                        list.Add(Remap(item, null, map));
                    }
                    return list;
                default:
                    // A class-typed field keeps the object the clone's own constructor made,
                    // without the source's field values, and shares the source's object only when
                    // the clone has none; Unity gives the clone a copy of a serializable class's
                    // contents.
                    return value.GetType().IsValueType ? value : own ?? value;
            }
        }
    }
}
