/*
 * Holds the control node of an arc segment and the interval stored with it. When the owning
 * segment is mirrored, it moves that node.
 */
using UnityEngine;

namespace ModelClass
{
    public class ArcBend
    {
        public MVector2 node;
        public float interval;

        public ArcBend()
        {
        }

        public ArcBend(MVector2 _node, float _interval = 0.02f)
        {
            node = _node;
            interval = _interval;
        }

        public void SetYMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            // On the bend's own axis, the node's y is reflected across size, so with size 600 a y
            // of 100 becomes 500. Otherwise a zoomStretch component below 1 negates x instead.
            if (axial.y > 0)
            {
                node.SetY(size - node.y);
            }
            else if (zoomStretch.y < 1)
            {
                node.SetX(-node.x);
            }
        }

        public void SetXMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            if (axial.x > 0)
            {
                node.SetY(size - node.y);
            }
            else if (zoomStretch.x < 1)
            {
                node.SetX(-node.x);
            }
        }
    }
}
