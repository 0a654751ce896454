// Stand-in for the Unity engine: the player loop, the scene's objects, the script messages and
// Instantiate's copy. Engine itself is not Unity's: it is the handle on the loop that
// example/ and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        // Every live GameObject (scene and prefab templates) and MonoBehaviour, in creation order.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        // While Instantiate builds a copy, nothing in it wakes up.
        static int cloning;

        /// <summary>
        /// Destroys every object (scene objects and prefab templates) and clears the statics:
        /// Camera.main, EventSystem.current, Time, Input, Cursor, Screen (1920 x 1080 windowed)
        /// and the quit request. Call before building a scene.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null)
                    DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Camera.all.Clear();
            EventSystem.current = null;
            Time.frameCount = 0;
            Input.Reset();
            Cursor.Reset();
            Screen.Reset();
            Application.quitRequested = false;
            LastException = null;
        }

        /// <summary>
        /// A prefab template living outside the scene: components added to it get no messages,
        /// Find does not see it and no raycast hits it. Instantiate gives a normal scene copy.
        /// </summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.prefabTemplate = true;
            return go;
        }

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested => Application.quitRequested;

        /// <summary>The last exception a script message threw (it is also written to standard error).</summary>
        public static Exception LastException { get; private set; }

        /// <summary>
        /// One frame: time advances 1/60 s, Start runs for behaviours before their first Update, the
        /// EventSystem handles a mouse press, then Update and LateUpdate run, delayed Destroys whose
        /// time has come happen and the input edges are cleared.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Input.BeginFrame();
            Canvas.DriveAll();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b))
                    StartOnce(b);
            EventSystem es = EventSystem.current;
            if (es != null && es.isActiveAndEnabled)
                es.HandlePress();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!Runs(b))
                    continue;
                StartOnce(b);
                if (Runs(b))
                    Send(b, "Update");
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b))
                    Send(b, "LateUpdate");
            float now = Time.time + 1e-4f;
            var due = pendingDestroy.FindAll(d => d.time <= now);
            pendingDestroy.RemoveAll(d => d.time <= now);
            foreach (var d in due)
                DestroyNow(d.obj);
            Input.EndFrame();
        }

        /// <summary>Calls OnApplicationQuit on every active behaviour.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy)
                    Send(b, "OnApplicationQuit");
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void StartOnce(MonoBehaviour b)
        {
            if (b.started)
                return;
            b.started = true;
            Send(b, "Start");
        }

        // Calls a message the script defines (public or private, in it or a base script).
        internal static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // As Unity does, the exception is logged and the loop goes on.
                LastException = e.InnerException;
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!r.m_Type0.IsAbstract && go.GetComponent(r.m_Type0) is null)
                    AddComponent(go, r.m_Type0);
            if (type == typeof(RectTransform))
                return go.transform as RectTransform ?? ToRect(go);
            Component c = Create(go, type);
            if (c is MonoBehaviour b && go.activeInHierarchy && go.inScene && cloning == 0)
                Wake(b);
            return c;
        }

        static Component Create(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            c.OnCreated();
            return c;
        }

        // Unity's AddComponent<RectTransform> replaces the Transform in place.
        static RectTransform ToRect(GameObject go)
        {
            Transform old = go.transform;
            var rt = new RectTransform { gameObject = go, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent is not null)
                old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children)
            {
                child.m_Parent = rt;
                rt.children.Add(child);
            }
            rt.localPosition = old.m_LocalPosition;
            go.components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        static void Wake(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
        }

        // Wakes the behaviours under go that are now active in the scene and not yet awake.
        internal static void Activate(GameObject go)
        {
            if (cloning > 0 || go.destroyed || !go.activeInHierarchy || !go.inScene)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed && go.activeInHierarchy)
                    Wake(b);
            foreach (Transform child in go.transform.children.ToArray())
                if (!child.destroyed)
                    Activate(child.gameObject);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj is not null && !obj.destroyed)
                pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                go.transform.Attach(null);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    c.OnDestroyed();
                }
                objects.Remove(go);
            }
            else if (obj is Transform)
                return;
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.OnDestroyed();
            }
            obj.destroyed = true;
        }

        // Active scene components of type T (all scene ones with includeInactive), in creation order.
        internal static T[] Find<T>(bool includeInactive, bool first) where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in objects)
            {
                if (!go.inScene || !includeInactive && !go.activeInHierarchy)
                    continue;
                if (go is T g)
                    list.Add(g);
                foreach (Component c in go.components)
                    if (c is T t)
                        list.Add(t);
                if (first && list.Count > 0)
                    break;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Instantiate: copies the hierarchy of original (a GameObject, or a component's
        /// GameObject) with the serialized fields of every component, pointing references inside
        /// the copied hierarchy at the copies; the copy is in the scene and wakes if active.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy;
            cloning++;
            try
            {
                copy = CloneTree(source, map, pairs);
                copy.name = source.name + "(Clone)";
                Transform st = source.transform, ct = copy.transform;
                if (parent is not null)
                {
                    ct.Attach(parent);
                    if (worldPositionStays)
                    {
                        ct.position = st.position;
                        ct.rotation = st.rotation;
                    }
                }
                else
                {
                    ct.localPosition = st.position;
                    ct.localRotation = st.rotation;
                }
                if (position.HasValue)
                {
                    ct.position = position.Value;
                    ct.rotation = rotation.Value;
                }
                foreach (var (from, to) in pairs)
                    CopyFields(from, to, to.GetType(), map);
            }
            finally
            {
                cloning--;
            }
            Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            Transform st = source.transform;
            var copy = new GameObject(source.name, st is RectTransform) { m_Active = source.activeSelf, tag = source.tag };
            Transform ct = copy.transform;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && ct is RectTransform cr)
            {
                cr.m_AnchorMin = sr.m_AnchorMin;
                cr.m_AnchorMax = sr.m_AnchorMax;
                cr.m_Pivot = sr.m_Pivot;
                cr.m_SizeDelta = sr.m_SizeDelta;
                cr.m_AnchoredPosition = sr.m_AnchoredPosition;
                cr.m_Z = sr.m_Z;
            }
            else
                ct.m_LocalPosition = st.m_LocalPosition;
            map[source] = copy;
            map[st] = ct;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component cc = Create(copy, c.GetType());
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in st.children)
                ((GameObject)CloneTree(child.gameObject, map, pairs)).transform.Attach(ct);
            return copy;
        }

        // Unity's serialization rules: public or [SerializeField] fields, not static, readonly or
        // [NonSerialized], of a type Unity serializes.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serialized(f.FieldType))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
                }
            }
        }

        static bool Serialized(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Element(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t) || t.Namespace != null && t.Namespace.StartsWith("System"))
                return false;
            return t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType;
        }

        static bool Element(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Serialized(t);

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
        {
            // Values (numbers, strings, vectors, colours, structs) are copies already.
            if (v == null || type.IsValueType || v is string)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is Array a)
            {
                Type e = type.GetElementType();
                Array copy = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), e, map), i);
                return copy;
            }
            if (v is IList list)
            {
                Type e = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    copy.Add(CopyValue(item, e, map));
                return copy;
            }
            object result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            CopyFields(v, result, type, map);
            return result;
        }
    }
}
