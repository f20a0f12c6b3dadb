// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// the scene is a list of plain objects that EngineLoop drives; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string mName = "";
        internal bool mDestroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.mDestroyed, bNull = b is null || b.mDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Instantiate<Object>(original); }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied in this stub; any other Object fails
            // this cast, whereas Unity also instantiates assets such as materials or
            // ScriptableObjects.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            clone.AddToScene();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false) { mActive = source.mActive };
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.mComponents.Skip(1))
                map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.mChildren)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        // Copies public and [SerializeField] fields, pointing references inside the copied hierarchy at their copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked [NonSerialized] and fields of types Unity cannot
                    // serialize are copied too; in Unity such fields keep their defaults in the
                    // clone.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    object value = f.GetValue(from);
                    if (value is IList list && !(value is Array))
                    {
                        IList copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                            copy.Add(Remap(item, map));
                        value = copy;
                    }
                    // Arrays and instances of plain classes end up shared by reference between
                    // original and clone, and list items are not copied either; Unity serializes
                    // them, so the clone gets its own copies.
                    f.SetValue(to, Remap(value, map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!(obj is null))
                EngineLoop.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!(obj is null))
                obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            mDestroyed = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.mComponents)
                        if (type.IsInstanceOfType(c))
                            return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal bool mActive = true;
        internal bool mInScene;
        internal readonly List<Component> mComponents = new List<Component>();
        readonly Transform mTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            mTransform = (Transform)Attach(new Transform());
            if (inScene)
                AddToScene();
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        internal void AddToScene()
        {
            foreach (GameObject go in GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))
            {
                go.mInScene = true;
                EngineLoop.Objects.Add(go);
            }
            EngineLoop.Awaken(this);
        }

        internal Component Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            mActive = value;
            EngineLoop.Awaken(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>())
                if (!mComponents.Any(need.m_Type0.IsInstanceOfType))
                    AddComponent(need.m_Type0);
            Component c = Attach((Component)Activator.CreateInstance(type));
            EngineLoop.Awaken(this);
            return c;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return mComponents.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        // Inactive children are left out unless includeInactive is set, as in Unity.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>(mComponents.OfType<T>());
            foreach (Transform child in transform.mChildren)
                if (includeInactive || child.gameObject.activeSelf)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        // Calls the method of that name on every MonoBehaviour of this object, as the host does for clicks.
        public void SendMessage(string methodName)
        {
            // A message that no MonoBehaviour receives is ignored without a word here; Unity's
            // SendMessage logs an error by default when there is no receiver.
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                EngineLoop.Call(mb, methodName);
        }

        // A name, or a path whose first part is a root object; only active objects are found.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (go.name != parts[0] || (parts.Length > 1 && go.transform.parent != null))
                    continue;
                Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (mDestroyed)
                return;
            base.DestroyNow();
            transform.parent?.mChildren.Remove(transform);
            foreach (Transform child in transform.mChildren.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in mComponents)
                c.mDestroyed = true;
            EngineLoop.Objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            // Destroying a Transform is allowed in this stub and leaves its object without one;
            // Unity refuses and logs an error.
            mGameObject.mComponents.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool mEnabled = true;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }
    }
}
