// Stand-in for UnityEngine.Transform: parent and children, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public partial class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero, m_LocalScale = Vector3.one;
        Quaternion m_LocalRotation = Quaternion.identity;

        internal Transform() { }

        public Vector3 localPosition { get => ReadLocalPosition(); set { WriteLocalPosition(value); } }
        internal virtual Vector3 ReadLocalPosition() => m_LocalPosition;
        internal virtual void WriteLocalPosition(Vector3 value) => m_LocalPosition = value;
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; } }
        public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Scales are multiplied axis by axis, ignoring rotation, so under a rotated, non-uniformly
        /// scaled parent this differs from Unity's lossyScale, which takes rotation into account.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;


        Vector3 LocalToParent(Vector3 p) => localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
        Vector3 ParentToLocal(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(m_LocalRotation) * (p - localPosition);
            return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = LocalToParent(position);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 position) => ParentToLocal(m_Parent == null ? position : m_Parent.InverseTransformPoint(position));
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public Vector3 TransformVector(Vector3 vector) => TransformPoint(vector) - TransformPoint(Vector3.zero);
        public Vector3 InverseTransformVector(Vector3 vector) => InverseTransformPoint(vector) - InverseTransformPoint(Vector3.zero);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list, while Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => m_Children[index];
        public int GetSiblingIndex() => m_Parent == null ? GameObject.s_Roots.IndexOf(gameObject) : m_Parent.m_Children.IndexOf(this);
        List<Transform> Siblings => m_Parent?.m_Children;
        public void SetSiblingIndex(int index)
        {
            // For a root, nothing moves here, while Unity reorders the scene's root objects. This
            // is so even though GetSiblingIndex does report a root's place in the root list.
            if (Siblings == null) return;
            Siblings.Remove(this);
            Siblings.Insert(Mathf.Clamp(index, 0, Siblings.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            // As Unity, a transform is not made a child of itself or of one of its children.
            for (Transform p = parent; p != null; p = p.m_Parent)
                if (p == this) { Debug.LogError("Cannot make " + name + " a child of itself or of one of its children"); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else GameObject.s_Roots.Remove(gameObject);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            else if (!gameObject.m_Destroyed) GameObject.s_Roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                // Each axis is divided by the parent's lossy scale, ignoring rotation, and a zero
                // parent scale gives zero. Unity solves for the local scale with the parent's
                // rotation taken into account.
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!gameObject.m_Destroyed) gameObject.RefreshActive();
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // As Unity, by index over the live children: a child taken out in a foreach shifts the rest.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in m_Children.ToArray())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        internal virtual void CopyLocalFrom(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }
    }
}
