// Stand-in for the Unity engine: Transform (place, rotation and scale in a parent/child hierarchy; world values are
// composed from the parents) and RectTransform (the UI rectangle: anchors, pivot, sizeDelta, anchoredPosition).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local position, rotation and scale per object and composes world values on demand by
    /// walking up m_Parent, so nothing is cached and moving a parent moves its children at once.
    /// SetParent keeps the children lists of the old and new parent, the scene record and the
    /// active state in step. RectTransform layers anchors, pivot and sizeDelta on top, reading the
    /// parent's rect recursively.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        // ---- local values ----

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        // ---- world values ----

        public Vector3 position
        {
            get => (object)m_Parent == null ? m_LocalPosition : m_Parent.LocalToWorld(m_LocalPosition);
            set => m_LocalPosition = (object)m_Parent == null ? value : m_Parent.WorldToLocal(value);
        }

        public Quaternion rotation
        {
            get => (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = (object)m_Parent == null ? value : Inverse(m_Parent.rotation) * value;
        }

        /// <summary>
        /// Internal here, whereas Unity's Transform offers it publicly as lossyScale.
        /// </summary>
        internal Vector3 LossyScale =>
            (object)m_Parent == null ? m_LocalScale : Mul(m_Parent.LossyScale, m_LocalScale);

        /// <summary>
        /// Uses only lossy scale and rotation, so under a rotated child of a non-uniformly scaled
        /// parent the result differs from Unity, which applies the parent's full matrix with its
        /// shear.
        /// </summary>
        internal Vector3 LocalToWorld(Vector3 p) => position + rotation * Mul(LossyScale, p);

        internal Vector3 WorldToLocal(Vector3 p) => Div(Inverse(rotation) * (p - position), LossyScale);

        internal static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        internal static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n <= 0f) return Quaternion.identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void LookAt(Transform target)
        {
            if ((object)target == null) return;
            Vector3 dir = target.position - position;
            if (dir.sqrMagnitude < 1E-10f) return;
            rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        /// <summary>Rotates by Euler angles (degrees) about the object's own axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);

        /// <summary>The old form: turns the object about a world axis through its own position, angle in radians.</summary>
        public void RotateAround(Vector3 axis, float angle) =>
            rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;

        // ---- hierarchy ----

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!IsAlive(parent)) parent = null;
            if (ReferenceEquals(parent, m_Parent)) return;
            for (Transform t = parent; (object)t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot set the parent of " + name + ": the new parent is one of its children.");
                    return;
                }
            }

            GameObject go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = LossyScale;

            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(this);
                Engine.SetSceneRecursive(go, parent.m_GameObject.m_Scene);
            }

            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_LocalScale = (object)parent == null ? ws : Div(ws, parent.LossyScale);
            }

            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive) Engine.HierarchyActiveChanged(go, nowActive);
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>Finds a child by name, or by a path of names separated by '/'. Inactive children count.</summary>
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException("name");
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in current.m_Children)
                {
                    if (c.name == part) { next = c; break; }
                }
                if ((object)next == null) return null;
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator() => new ChildEnumerator(this);

        // Walks the children by index, as the engine does.
        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform m_Outer;
            int m_Index = -1;

            internal ChildEnumerator(Transform outer) { m_Outer = outer; }

            public object Current => m_Outer.GetChild(m_Index);

            public bool MoveNext() => ++m_Index < m_Outer.childCount;

            public void Reset() => m_Index = -1;
        }

        public int GetSiblingIndex()
        {
            if ((object)m_Parent != null) return m_Parent.m_Children.IndexOf(this);
            int i = 0;
            foreach (GameObject go in Engine.GameObjectsSnapshot())
            {
                if (ReferenceEquals(go, m_GameObject)) return i;
                if (IsAlive(go) && (object)go.m_Transform.m_Parent == null && go.m_Scene == m_GameObject.m_Scene) i++;
            }
            return 0;
        }

        public void SetSiblingIndex(int index)
        {
            // A root object's sibling index is left unchanged in this stub, unlike Unity, which
            // reorders root objects within their scene.
            if ((object)m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        public Vector2 pivot
        {
            get => m_Pivot;
            set { Vector2 ap = anchoredPosition; m_Pivot = value; anchoredPosition = ap; }
        }

        public Vector2 anchorMin
        {
            get => m_AnchorMin;
            set { Vector2 ap = anchoredPosition; m_AnchorMin = value; anchoredPosition = ap; }
        }

        public Vector2 anchorMax
        {
            get => m_AnchorMax;
            set { Vector2 ap = anchoredPosition; m_AnchorMax = value; anchoredPosition = ap; }
        }

        // Where the anchors put the pivot in the parent's rectangle (parent local space).
        Vector2 AnchorReference()
        {
            if (!(m_Parent is RectTransform p)) return Vector2.zero;
            Rect r = p.rect;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 a = AnchorReference();
                return new Vector2(m_LocalPosition.x - a.x, m_LocalPosition.y - a.y);
            }
            set
            {
                Vector2 a = AnchorReference();
                m_LocalPosition = new Vector3(value.x + a.x, value.y + a.y, m_LocalPosition.z);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta;
                if (m_Parent is RectTransform p)
                {
                    Rect pr = p.rect;
                    size = new Vector2(size.x + pr.width * (m_AnchorMax.x - m_AnchorMin.x),
                                       size.y + pr.height * (m_AnchorMax.y - m_AnchorMin.y));
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 ap = anchoredPosition;
                return new Vector2(ap.x - m_SizeDelta.x * m_Pivot.x, ap.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += new Vector2(offset.x * (1f - m_Pivot.x), offset.y * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 ap = anchoredPosition;
                return new Vector2(ap.x + m_SizeDelta.x * (1f - m_Pivot.x), ap.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += new Vector2(offset.x * m_Pivot.x, offset.y * m_Pivot.y);
            }
        }

        /// <summary>The four corners of the rectangle in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = LocalToWorld(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = LocalToWorld(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = LocalToWorld(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = LocalToWorld(new Vector3(r.xMax, r.yMin, 0f));
        }
    }
}
