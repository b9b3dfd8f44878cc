/*
 * Holds the two control nodes of a Bezier segment with its interval, and mirrors them together
 * with the segment that owns them.
 */
using UnityEngine;

namespace ModelClass
{
    public class BezierBend
    {
        public MVector2 node1;
        public MVector2 node2;
        public float interval;

        public BezierBend()
        {
        }

        public BezierBend(MVector2 _node1, MVector2 _node2, float _interval = 0.02f)
        {
            node1 = _node1;
            node2 = _node2;
            interval = _interval;
        }

        public void SetYMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            if (axial.y > 0)
            {
                // The node order reverses with the reflection, matching the owning segment whose
                // endpoints also change places: node1 is set from node2 and node2 from v, each y
                // as size minus y. With size 600, a node2 at (50,100) gives node1 (50,500).
                var v = node1;
                node1.Set(node2.x, size - node2.y);
                node2.Set(v.x, size - v.y);
            }
            else if (zoomStretch.y < 1)
            {
                node1.SetX(-node1.x);
                node2.SetX(-node2.x);
            }
        }

        public void SetXMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            if (axial.x > 0)
            {
                var v = node1;
                node1.Set(node2.x, size - node2.y);
                node2.Set(v.x, size - v.y);
            }
            else if (zoomStretch.x < 1)
            {
                node1.SetX(-node1.x);
                node2.SetX(-node2.x);
            }
        }
    }
}
