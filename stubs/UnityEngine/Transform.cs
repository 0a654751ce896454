// Stand-in for the Unity engine: Transform (a parent chain of position, rotation and scale) and
// RectTransform (anchors, pivot and size inside the parent's rect).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent is null ? q : m_Parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent is not null)
                p = m_Parent.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(m_LocalRotation) * (p - localPosition);
            return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        // Turns by Euler angles in degrees about the local axes.
        public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root => m_Parent is null ? this : m_Parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>
        /// A root transform always gives 0, and the two sibling setters below do nothing for it,
        /// whereas Unity orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() => m_Parent is null ? 0 : m_Parent.children.IndexOf(this);
        public void SetAsLastSibling()
        {
            if (m_Parent is null)
                return;
            m_Parent.children.Remove(this);
            m_Parent.children.Add(this);
        }
        public void SetAsFirstSibling()
        {
            if (m_Parent is null)
                return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(0, this);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is not null && p.destroyed)
                p = null;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.Activate(gameObject);
        }

        internal void Attach(Transform p)
        {
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        // Unity keeps the anchored position and derives the local position from it.
        internal Vector2 m_AnchoredPosition;
        internal float m_Z;
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        // A new rect has no size here (Unity's is 100 x 100), so an unsized rect takes no clicks.
        internal Vector2 m_SizeDelta;

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }

        // The parent's rect point the anchors give, in the parent's local space.
        Vector2 AnchorReference()
        {
            if (m_Parent is not RectTransform p)
                return Vector2.zero;
            Rect r = p.rect;
            Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return r.min + Vector2.Scale(r.size, a);
        }

        public override Vector3 localPosition
        {
            get { Vector2 p = AnchorReference() + m_AnchoredPosition; return new Vector3(p.x, p.y, m_Z); }
            set { m_AnchoredPosition = (Vector2)value - AnchorReference(); m_Z = value.z; }
        }

        // The rect in local space: its origin is the pivot.
        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta;
                if (m_Parent is RectTransform p)
                    size += Vector2.Scale(m_AnchorMax - m_AnchorMin, p.rect.size);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
