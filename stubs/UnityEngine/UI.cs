// Stand-in for the Unity engine's UI: Canvas, RectTransformUtility, UnityEngine.UI (Graphic,
// Image), UnityEngine.EventSystems (selection and the UI raycast), UnityEngine.Events,
// UnityEngine.SceneManagement (with SetBuilder, through which the host builds scenes),
// UnityEngine.Rendering, UnityEngine.Assertions and UnityEngine.UIElements.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the parts of Unity's UI, event, scene and assertion APIs that the game uses. Canvas
    /// keeps a static list of live canvases and sizes each overlay root to the screen.
    /// EventSystem.RaycastAll walks that list to hit-test RectTransforms by their screen rects,
    /// topmost first. HandlePress uses that result to move the selection on a left press.
    /// SceneManager.LoadScene resets the engine and then calls the builder the host registered
    /// through SetBuilder.
    /// </summary>
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        internal static readonly List<Canvas> all = new List<Canvas>();

        [SerializeField] RenderMode m_RenderMode;
        public Camera worldCamera;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; Drive(); } }

        internal override void OnCreated()
        {
            all.Add(this);
            Drive();
        }

        internal override void OnDestroyed() => all.Remove(this);

        internal bool isRoot => transform.parent is null || transform.parent.GetComponentInParent<Canvas>(true) == null;

        // An overlay root canvas covers the screen: its rect is the screen in pixels.
        void Drive()
        {
            if (m_RenderMode != RenderMode.ScreenSpaceOverlay || !isRoot || transform is not RectTransform rt)
                return;
            rt.m_AnchorMin = rt.m_AnchorMax = Vector2.zero;
            rt.m_Pivot = new Vector2(0.5f, 0.5f);
            rt.m_SizeDelta = new Vector2(Screen.width, Screen.height);
            rt.m_AnchoredPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
            rt.m_Z = 0;
            rt.localRotation = Quaternion.identity;
            rt.localScale = Vector3.one;
        }

        internal static void DriveAll()
        {
            foreach (Canvas c in all)
                c.Drive();
        }

        public static void ForceUpdateCanvases() => DriveAll();

        // The screen rect of a UI rect under this root canvas.
        internal Rect ScreenRect(RectTransform rt)
        {
            Rect r = rt.rect;
            Vector3 a = rt.TransformPoint(r.min), b = rt.TransformPoint(r.max);
            if (m_RenderMode != RenderMode.ScreenSpaceOverlay)
            {
                Camera cam = worldCamera != null ? worldCamera : Camera.main;
                a = cam.WorldToScreenPoint(a);
                b = cam.WorldToScreenPoint(b);
            }
            return Rect.MinMaxRect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Max(a.x, b.x), Math.Max(a.y, b.y));
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in rect's local space (cam null for an overlay canvas).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                if (Math.Abs(ray.direction.z) < 1e-9f)
                {
                    localPoint = Vector2.zero;
                    return false;
                }
                // The ray is met with the plane z = rect.position.z, which matches Unity only for
                // a rect whose plane faces along z; Unity intersects the rect's own plane,
                // whatever its rotation.
                world = ray.GetPoint((rect.position.z - ray.origin.z) / ray.direction.z);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class BaseEventData
    {
        internal readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }

        public GameObject selectedObject => eventSystem != null ? eventSystem.currentSelectedGameObject : null;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
        // 0 for the topmost hit.
        public float index;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        GameObject selected;

        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting { get; private set; }

        void Awake()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject go) => SetSelectedGameObject(go, new BaseEventData(this));

        /// <summary>
        /// Deselects the old object (its IDeselectHandlers) and selects go (its ISelectHandlers).
        /// </summary>
        public void SetSelectedGameObject(GameObject go, BaseEventData eventData)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + go + " while already selecting an object.");
                return;
            }
            if (ReferenceEquals(go, selected))
                return;
            alreadySelecting = true;
            try
            {
                if (selected != null)
                    foreach (IDeselectHandler h in selected.GetComponents<IDeselectHandler>())
                        h.OnDeselect(eventData);
                selected = go;
                if (go != null)
                    foreach (ISelectHandler h in go.GetComponents<ISelectHandler>())
                        h.OnSelect(eventData);
            }
            finally
            {
                alreadySelecting = false;
            }
        }

        /// <summary>
        /// Active UI objects (a RectTransform under a root canvas, in the scene) whose screen rect
        /// holds the pointer, topmost first (drawn last: deeper, or a later sibling).
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<GameObject>();
            foreach (Canvas c in Canvas.all)
                if (c.isActiveAndEnabled && c.gameObject.inScene && c.isRoot)
                    Collect(c, c.transform, eventData.position, hits);
            for (int i = hits.Count - 1; i >= 0; i--)
                raycastResults.Add(new RaycastResult { gameObject = hits[i], screenPosition = eventData.position, index = raycastResults.Count });
        }

        static void Collect(Canvas root, Transform t, Vector2 point, List<GameObject> hits)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            // Any active RectTransform that is not a canvas counts as a hit here, unlike Unity's
            // GraphicRaycaster, which only hits Graphic components with raycastTarget set.
            if (t is RectTransform rt && t.GetComponent<Canvas>() == null && root.ScreenRect(rt).Contains(point))
                hits.Add(t.gameObject);
            foreach (Transform child in t.children)
                Collect(root, child, point, hits);
        }

        // A left press selects the object with an ISelectHandler under the pointer (or a parent
        // of it), or clears the selection.
        internal void HandlePress()
        {
            if (!Input.GetMouseButtonDown(0))
                return;
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            GameObject target = null;
            if (results.Count > 0)
            {
                ISelectHandler h = results[0].gameObject.GetComponentInParent<ISelectHandler>();
                target = h != null ? ((Component)h).gameObject : null;
            }
            SetSelectedGameObject(target);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
                a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in listeners.ToArray())
                a(arg0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Action<int> builder;
        static int active;

        /// <summary>The host registers how to build a scene by build index.</summary>
        public static void SetBuilder(Action<int> builder) => SceneManager.builder = builder;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// Engine.Reset() and then the builder for the index, at once (also from inside an
        /// Update: the running frame skips the destroyed objects).
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // Unlike Unity, where LoadScene completes in the next frame, this stub tears down and
            // builds the new scene during the call.
            Engine.Reset();
            active = sceneBuildIndex;
            builder?.Invoke(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.Rendering
{
    public static class OnDemandRendering
    {
        public static int renderFrameInterval { get; set; } = 1;
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
                Debug.LogError("Assertion failed. " + message);
        }
    }
}

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
    }
}
