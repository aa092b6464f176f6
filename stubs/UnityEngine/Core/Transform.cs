// Stands in for Unity's engine: Transform and RectTransform (hierarchy, sibling order, simple 2D/3D placement).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalEuler;
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 world = position;
            Vector3 worldEuler = eulerAngles;
            bool was = m_GameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else EngineLoop.roots.Remove(m_GameObject);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else EngineLoop.roots.Add(m_GameObject);
            // Only position and angles are restored; unlike Unity, which also keeps the world
            // scale, localScale is left unchanged.
            if (worldPositionStays)
            {
                position = world;
                eulerAngles = worldEuler;
            }
            bool now = m_GameObject.activeInHierarchy;
            if (!was && now) EngineLoop.ActivateTree(m_GameObject);
            else if (was && !now) EngineLoop.DeactivateTree(m_GameObject);
        }

        public int GetSiblingIndex() { return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : EngineLoop.roots.IndexOf(m_GameObject); }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null) Move(m_Parent.m_Children, this, index);
            else Move(EngineLoop.roots, m_GameObject, index);
        }

        static void Move<T>(List<T> list, T item, int index)
        {
            list.Remove(item);
            list.Insert(Mathf.Clamp(index, 0, list.Count), item);
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        /// <summary>World position: parents' positions plus local offsets (parents' rotation and scale are not applied).</summary>
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 eulerAngles
        {
            // Parent and local angles are added axis by axis, as in 30 + 40 = 70 about one axis;
            // this matches Unity only while the rotations share an axis, since Unity composes them
            // as quaternions.
            get { return m_Parent == null ? m_LocalEuler : Wrap(m_Parent.eulerAngles + m_LocalEuler); }
            set { m_LocalEuler = m_Parent == null ? Wrap(value) : Wrap(value - m_Parent.eulerAngles); }
        }

        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>
        /// Adds to the stored local angles axis by axis; Unity's Rotate turns about the object's
        /// own axes by default, which gives other angles once more than one axis is turned.
        /// </summary>
        public void Rotate(Vector3 eulers) { m_LocalEuler = Wrap(m_LocalEuler + eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        static Vector3 Wrap(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }
        static float Wrap(float a) { a %= 360f; return a < 0f ? a + 360f : a; }

        internal virtual void CopyTransformFrom(Transform t)
        {
            m_LocalPosition = t.m_LocalPosition;
            m_LocalEuler = t.m_LocalEuler;
            m_LocalScale = t.m_LocalScale;
        }

        internal override void EngineCopyFrom(Component source, System.Func<object, object> remap)
        {
            CopyTransformFrom((Transform)source);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>The anchored position is the local position's x/y (anchors are taken as meeting at the parent's centre).</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>Size = sizeDelta plus the parent's size times the anchors' spread.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (m_Parent is RectTransform p)
                {
                    Rect pr = p.rect;
                    size += new Vector2(pr.width * (anchorMax.x - anchorMin.x), pr.height * (anchorMax.y - anchorMin.y));
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        internal override void CopyTransformFrom(Transform t)
        {
            base.CopyTransformFrom(t);
            if (t is RectTransform r)
            {
                anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta;
            }
        }
    }
}
