// Stand-in for UnityEngine.RectTransform: anchors, pivot, anchored position and size, with the rect worked out from the parent's.
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector3 m_AnchoredPosition3D;


        Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.x + pr.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                                   pr.y + pr.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            }
        }
        internal override Vector3 ReadLocalPosition()
        {
            Vector2 a = AnchorReference;
            return new Vector3(a.x + m_AnchoredPosition3D.x, a.y + m_AnchoredPosition3D.y, m_AnchoredPosition3D.z);
        }
        internal override void WriteLocalPosition(Vector3 value)
        {
            Vector2 a = AnchorReference;
            m_AnchoredPosition3D = new Vector3(value.x - a.x, value.y - a.y, value.z);
        }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        /// <summary>
        /// The setter here only stores the size. Unity also sends OnRectTransformDimensionsChange
        /// to the object's components when the size changes.
        /// </summary>
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector3 anchoredPosition3D { get => m_AnchoredPosition3D; set => m_AnchoredPosition3D = value; }
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_AnchoredPosition3D.x, m_AnchoredPosition3D.y);
            set => m_AnchoredPosition3D = new Vector3(value.x, value.y, m_AnchoredPosition3D.z);
        }
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = new Vector2(m_SizeDelta.x + pr.width * (m_AnchorMax.x - m_AnchorMin.x),
                                           m_SizeDelta.y + pr.height * (m_AnchorMax.y - m_AnchorMin.y));
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Rect pr = ParentRect;
            float parentSize = i == 0 ? pr.width : pr.height;
            Vector2 sd = m_SizeDelta;
            sd[i] = size - parentSize * (m_AnchorMax[i] - m_AnchorMin[i]);
            m_SizeDelta = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 min = m_AnchorMin, max = m_AnchorMax, sd = m_SizeDelta, ap = anchoredPosition;
            min[axis] = anchor; max[axis] = anchor;
            sd[axis] = size;
            ap[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            m_AnchorMin = min; m_AnchorMax = max; m_SizeDelta = sd; anchoredPosition = ap;
        }


        internal override void CopyLocalFrom(Transform other)
        {
            base.CopyLocalFrom(other);
            if (other is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_Pivot = r.m_Pivot;
                m_SizeDelta = r.m_SizeDelta; m_AnchoredPosition3D = r.m_AnchoredPosition3D;
            }
            else m_AnchoredPosition3D = other.localPosition;
        }
    }
}
