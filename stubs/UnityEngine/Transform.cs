// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, TRS composition, UI rect).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position { get => m_Parent == null ? m_LocalPosition : m_Parent.LocalToWorld(m_LocalPosition); set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }

        public Quaternion rotation { get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Transform parent { get => m_Parent; set => SetParent(value, true); }

        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>A descendant by name or path ("A/B"), inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_Children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == p) return true;
            }
            return false;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            if (p != null && p.IsChildOf(this)) throw new UnityException("Cannot make an object a child of itself");
            bool was = gameObject.activeInHierarchy;
            SetParentRaw(p, worldPositionStays);
            bool now = gameObject.activeInHierarchy;
            if (was != now) EngineHost.Propagate(gameObject, now);
        }

        internal void SetParentRaw(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool inScene = EngineHost.InScene(gameObject);
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else EngineHost.s_Roots.Remove(gameObject);
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            else
            {
                gameObject.m_InScene = inScene;
                if (inScene) EngineHost.s_Roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        public int GetSiblingIndex() => m_Parent != null ? m_Parent.m_Children.IndexOf(this) : EngineHost.s_Roots.IndexOf(gameObject);

        public void SetAsLastSibling()
        {
            if (m_Parent == null)
            {
                if (EngineHost.s_Roots.Remove(gameObject)) EngineHost.s_Roots.Add(gameObject);
                return;
            }
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        /// <summary>About the object's own axes.</summary>
        public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        private Vector3 ToParent(Vector3 p) => m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        private Vector3 FromParent(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
        }

        internal Vector3 LocalToWorld(Vector3 p) => m_Parent == null ? ToParent(p) : m_Parent.LocalToWorld(ToParent(p));
        public Vector3 InverseTransformPoint(Vector3 p) => FromParent(m_Parent == null ? p : m_Parent.InverseTransformPoint(p));

        /// <summary>This object and all its descendants, depth first.</summary>
        internal List<GameObject> Walk(List<GameObject> list = null)
        {
            list = list ?? new List<GameObject>();
            list.Add(gameObject);
            foreach (var c in m_Children) c.Walk(list);
            return list;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        /// <summary>Kept as the local position's x and y (anchors and pivot at the centre of the parent).</summary>
        public Vector2 anchoredPosition { get => new Vector2(m_LocalPosition.x, m_LocalPosition.y); set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }

        private Vector2 ParentSize
        {
            get
            {
                if (m_Parent is RectTransform p) return p.rect.size;
                return Vector2.zero;
            }
        }

        private Vector2 Size
        {
            get
            {
                var c = gameObject.GetComponent<Canvas>();
                if (c != null && c.isRootCanvas) return new Vector2(Screen.width, Screen.height);
                Vector2 ps = ParentSize;
                return new Vector2(m_SizeDelta.x + ps.x * (m_AnchorMax.x - m_AnchorMin.x), m_SizeDelta.y + ps.y * (m_AnchorMax.y - m_AnchorMin.y));
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size;
                return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = ParentSize;
            if (axis == Axis.Horizontal) m_SizeDelta.x = size - ps.x * (m_AnchorMax.x - m_AnchorMin.x);
            else m_SizeDelta.y = size - ps.y * (m_AnchorMax.y - m_AnchorMin.y);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = LocalToWorld(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = LocalToWorld(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = LocalToWorld(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = LocalToWorld(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
