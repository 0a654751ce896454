// Stand-in for the Unity engine: Object (with Unity's null for destroyed objects), GameObject,
// Component, Behaviour, MonoBehaviour, ScriptableObject and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        // Unity's null: a destroyed object equals null and is false.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, position, rotation);

        // Destroyed at the end of the frame, or t seconds later.
        public static void Destroy(Object obj) => Engine.DestroyLater(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static T FindAnyObjectByType<T>() where T : Object
        {
            T[] all = Engine.Find<T>(false, true);
            return all.Length > 0 ? all[0] : null;
        }
        public static T FindObjectOfType<T>() where T : Object => FindAnyObjectByType<T>();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find<T>(false, false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Engine.Find<T>(includeInactive, false);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool prefabTemplate;
        string m_Tag = "Untagged";

        /// <summary>
        /// A GameObject made without a name is called "GameObject" in this stub, whereas Unity
        /// names it "New Game Object".
        /// </summary>
        public GameObject() : this("GameObject") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] types) : this(name, false)
        {
            foreach (Type t in types)
                AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            var tr = rect ? new RectTransform() : new Transform();
            tr.gameObject = this;
            components.Add(tr);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string can be set as the tag here; Unity throws a UnityException when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        public bool CompareTag(string t) => m_Tag == t;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // A prefab template and everything under it live outside the scene.
        internal bool inScene
        {
            get
            {
                Transform t = transform;
                while (t.parent is not null)
                    t = t.parent;
                return !t.gameObject.prefabTemplate && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
                return;
            m_Active = value;
            // Deactivating only clears the flag in this stub; Unity also sends OnDisable to the
            // enabled scripts under the object, which never happens here.
            if (value)
                Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children)
                Collect(child, includeInactive, list);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get => m_GameObject; internal set => m_GameObject = value; }
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string t) => m_GameObject.CompareTag(t);

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        // Called once the component is on its GameObject (by AddComponent and by Instantiate).
        internal virtual void OnCreated() { }
        internal virtual void OnDestroyed() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>
        /// Setting enabled only stores the flag here, while Unity sends OnEnable or OnDisable to
        /// the script when the value changes.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    /// <summary>
    /// A script. The engine finds its messages (Awake, Start, Update, LateUpdate,
    /// OnApplicationQuit) by name, public or private.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void OnCreated() => Engine.behaviours.Add(this);
        internal override void OnDestroyed() => Engine.behaviours.Remove(this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only the constructor runs in this stub; Unity's CreateInstance also sends Awake and
        /// OnEnable to the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public readonly int minLines, maxLines;
        public TextAreaAttribute() : this(3, 3) { }
        public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
    }

    // AddComponent adds the required components first when the GameObject lacks them.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
