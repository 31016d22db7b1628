// Stand-in for the Unity engine core: objects, game objects, components, behaviours and transforms.
// Messages (Awake, Start, Update ...) are found by name with reflection, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        private string mName;
        internal bool mDestroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        // Destroyed objects compare equal to null ("fake null").
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.mDestroyed;
            bool bNull = (object)b == null || b.mDestroyed;
            if (aNull || bNull) {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        // As in the engine, a parent given without worldPositionStays places the clone relative to it.
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, true); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        /// <summary>
        /// Destruction happens at once here: messages are sent and the object is unlinked and
        /// compares equal to null before Destroy returns, while Unity waits until the end of the
        /// current frame and the object stays usable until then.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) {
                return;
            }
            if (obj is GameObject go) {
                go.DestroyTree();
            }
            else if (obj is Component c) {
                c.gameObject.DestroyComponent(c);
            }
            else {
                obj.mDestroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) {
                // Any object is accepted here and its root is kept; Unity keeps only root objects
                // or components on them, and for others it warns and does nothing.
                go.transform.root.gameObject.mKeepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are collected, so asking for GameObject gives an empty array, unlike
            // Unity's FindObjectsOfType; results come in creation order, which Unity does not
            // promise.
            return Host.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.mComponents.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mOnEnableCalled;

        public bool enabled
        {
            get { return mEnabled; }
            set {
                mEnabled = value;
                Messages.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    // Only the draw order is kept; nothing is drawn here.
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class GameObject : Object
    {
        internal bool mActiveSelf = true;
        internal List<Component> mComponents = new List<Component>();
        internal bool mAsset;          // prefab asset: not in the scene, gets no messages
        internal bool mKeepOnLoad;
        internal bool mDestroying;
        internal bool mPlaceholder;
        internal string mPrefabName;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            mAsset = asset;
            transform = new Transform();
            transform.mGameObject = this;
            mComponents.Add(transform);
            if (!asset) {
                Host.Register(this);
            }
        }

        // A blank stand-in for a missing prefab (or one of its filled-in children).
        public bool placeholder { get { return mPlaceholder; } }
        public string prefabName { get { return mPrefabName; } }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) {
                return;
            }
            mActiveSelf = value;
            Messages.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AddComponent(type, new List<Type> { type }); }

        internal Component AddComponent(Type type, List<Type> path)
        {
            if (type == typeof(Transform)) {
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (mPlaceholder) {
                Placeholders.Fill(c, path);
            }
            if (c is Behaviour b) {
                Messages.Refresh(b);
            }
            return c;
        }

        // Adds without filling or messages (used while cloning).
        internal Component AddRaw(Type type)
        {
            Component c = type == typeof(Transform) ? transform : (Component)Activator.CreateInstance(type, true);
            if (c != transform) {
                c.mGameObject = this;
                mComponents.Add(c);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        // On a placeholder a missing concrete component is added blank.
        public Component GetComponent(Type type)
        {
            Component found = mComponents.FirstOrDefault(c => type.IsInstanceOfType(c));
            if (found == null && mPlaceholder && Placeholders.CanCreate(type)) {
                found = AddComponent(type);
            }
            return found;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) {
                return;
            }
            result.AddRange(mComponents.OfType<T>());
            foreach (Transform child in transform.mChildren) {
                child.gameObject.CollectInChildren(result, includeInactive);
            }
        }

        // This object and every descendant, parents first.
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.mChildren.ToArray()) {
                foreach (GameObject go in child.gameObject.Tree()) {
                    yield return go;
                }
            }
        }

        internal void DestroyTree()
        {
            if (mDestroying || mDestroyed) {
                return;
            }
            List<GameObject> tree = Tree().ToList();
            tree.ForEach(go => go.mDestroying = true);
            tree.SelectMany(go => go.mComponents.OfType<Behaviour>()).ToList().ForEach(Messages.Kill);
            transform.Detach();
            foreach (GameObject go in tree) {
                go.mDestroyed = true;
                go.mComponents.ForEach(c => c.mDestroyed = true);
            }
        }

        internal void DestroyComponent(Component c)
        {
            // Destroying a Transform is silently ignored here; Unity logs an error and keeps the
            // Transform.
            if (c is Transform || c.mDestroyed) {
                return;
            }
            if (c is Behaviour b) {
                Messages.Kill(b);
            }
            mComponents.Remove(c);
            c.mDestroyed = true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        // World position is the parent's plus the local one (scale is not applied here).
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return mChildren.Count; } }

        public Transform GetChild(int index) { return mChildren[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Detach();
            mParent = parent;
            if (parent != null) {
                parent.mChildren.Add(this);
            }
            if (worldPositionStays) {
                position = world;
            }
            Messages.RefreshTree(gameObject);
        }

        internal void Detach()
        {
            if (mParent != null) {
                mParent.mChildren.Remove(this);
                mParent = null;
            }
        }

        // Finds a child by name, or a path of names split by '/'.
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/')) {
                cur = cur.mChildren.FirstOrDefault(c => c.name == part);
                if (cur == null) {
                    return null;
                }
            }
            return cur;
        }

        public IEnumerator GetEnumerator() { return mChildren.ToList().GetEnumerator(); }
    }

    // Finds and sends engine messages; keeps Awake/OnEnable/OnDisable in step with the active state.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> sCache = new Dictionary<(Type, string, int), MethodInfo>();

        // The first method of that name found walking from the most derived type up.
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!sCache.TryGetValue(key, out MethodInfo found)) {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                }
                sCache[key] = found;
            }
            return found;
        }

        internal static void Send(Behaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Length);
            if (m == null) {
                return;
            }
            try {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e) {
                // As the engine does: the exception is logged and the frame goes on.
                Host.LogError(b.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static bool Live(Behaviour b)
        {
            GameObject go = b.mGameObject;
            return go != null && !b.mDestroyed && !go.mAsset && !go.mDestroying && go.activeInHierarchy;
        }

        // Awake once the object is active, then OnEnable/OnDisable as active and enabled change.
        internal static void Refresh(Behaviour b)
        {
            if (!b.mAwoken && Live(b)) {
                b.mAwoken = true;
                Send(b, "Awake");
            }
            bool on = b.mAwoken && b.enabled && Live(b);
            if (on && !b.mOnEnableCalled) {
                b.mOnEnableCalled = true;
                Send(b, "OnEnable");
            }
            else if (!on && b.mOnEnableCalled && !b.mDestroyed) {
                b.mOnEnableCalled = false;
                Send(b, "OnDisable");
            }
        }

        // OnDisable (if enabled) and OnDestroy (if awoken) for a behaviour being destroyed.
        internal static void Kill(Behaviour b)
        {
            if (b.mOnEnableCalled) {
                b.mOnEnableCalled = false;
                Send(b, "OnDisable");
            }
            if (b.mAwoken) {
                Send(b, "OnDestroy");
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (Behaviour b in root.Tree().SelectMany(go => go.mComponents.OfType<Behaviour>()).ToList()) {
                Refresh(b);
            }
        }
    }
}
