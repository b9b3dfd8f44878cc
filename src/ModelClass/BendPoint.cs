/*
 * One segment of an edge profile: start and end points plus a type code choosing which shape field
 * carries the geometry (0 a chamfered path, 1 an arc, 2 a Bezier curve, 3 a sine wave). Equality
 * compares the endpoints, type and that one shape. Mirroring and resizing change the endpoints,
 * then every shape object that is present, so the segment and its shapes move together.
 */
using UnityEngine;

namespace ModelClass
{
    public class BendPoint
    {
        public MVector2 sP;
        public MVector2 eP;
        /// <summary>
        /// Bend.GetBendPaths and Equals read this code; GetBendSize and the mirror and resize
        /// methods ignore it and use whichever shape fields are non-null.
        /// </summary>
        public int type;

        public PathBend path;
        public ArcBend arc;
        public BezierBend bezier;
        public SinBend sin;

        public BendPoint()
        {
        }

        public BendPoint(int _type)
        {
            type = _type;
        }

        public bool Equals(BendPoint other)
        {
            if (other == null) return false;
            // A segment matches only when both sides hold the shape data for their type and
            // that data compares equal.
            if (sP.Equals(other.sP) && eP.Equals(other.eP) && type == other.type)
            {
                // A type outside 0 to 3 always yields false. Only the shape for the shared type is
                // compared, so differing values in the other shape fields are ignored.
                switch (type)
                {
                    case 1:
                        if (arc != null && other.arc != null)
                        {
                            return arc.node.Equals(other.arc.node) && arc.interval == other.arc.interval;
                        }

                        break;
                    case 2:
                        if (bezier != null && other.bezier != null)
                        {
                            return bezier.node1.Equals(other.bezier.node1) && bezier.node2.Equals(other.bezier.node2) &&
                                   bezier.interval == other.bezier.interval;
                        }

                        break;
                    case 3:
                        if (sin != null && other.sin != null)
                        {
                            return sin.node.Equals(other.sin.node) && sin.interval == other.sin.interval;
                        }

                        break;
                    case 0:
                        if (path != null && other.path != null)
                        {
                            return path.Equals(other.path);
                        }

                        break;
                }
            }

            return false;
        }

        public void SetYMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            // On the bend's axis, the endpoints change places with y reflected across size,
            // matching what Bend does to its own endpoints; otherwise a zoomStretch below 1
            // negates x. Every non-null shape is mirrored afterwards, whatever the type.
            if (axial.y > 0)
            {
                var v = sP;
                sP.x = eP.x;
                sP.y = size - eP.y;
                eP.x = v.x;
                eP.y = size - v.y;
            }
            else if (zoomStretch.y < 1)
            {
                sP.x = -sP.x;
                eP.x = -eP.x;
            }

            path?.SetYMirror(axial, size, zoomStretch);
            arc?.SetYMirror(axial, size, zoomStretch);
            bezier?.SetYMirror(axial, size, zoomStretch);
            sin?.SetYMirror(axial, size, zoomStretch);
        }

        public void SetXMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            if (axial.x > 0)
            {
                var v = sP;
                sP.x = eP.x;
                sP.y = size - eP.y;
                eP.x = v.x;
                eP.y = size - v.y;
            }
            else if (zoomStretch.x < 1)
            {
                sP.x = -sP.x;
                eP.x = -eP.x;
            }

            path?.SetXMirror(axial, size, zoomStretch);
            arc?.SetXMirror(axial, size, zoomStretch);
            bezier?.SetXMirror(axial, size, zoomStretch);
            sin?.SetXMirror(axial, size, zoomStretch);
        }

        public void OnChangeSize(int size, Vector3Int _size, MVector3Int axial)
        {
            // size is the old extent and _size the new one; the axis comes from axial as in
            // Bend.OnChangeSize, and only y values scale.
            var zoom = 1f;
            int realSize = 0;
            if (axial.x > 0)
            {
                realSize = _size.x;
            }
            else if (axial.y > 0)
            {
                realSize = _size.y;
            }
            else
            {
                realSize = _size.z;
            }

            zoom = realSize * 1f / size;
            sP.Set(sP.x, sP.y * zoom);
            eP.Set(eP.x, eP.y * zoom);
            // Each chamfer corner is rebuilt with its y scaled and written back through
            // SetPathNode; a missing or empty path is left untouched.
            if (path != null && path.paths != null && path.paths.Count > 0)
                for (var j = 0; j < path.paths.Count; j++)
                {
                    path.SetPathNode(new MVector2(path.paths[j].point.x, path.paths[j].point.y * zoom), j);
                }

            // Arc, Bezier and sine nodes scale the same way; zoom 1.5 turns a node y of 200 into
            // 300.
            if (arc != null) arc.node.Set(arc.node.x, arc.node.y * zoom);
            if (bezier != null)
            {
                bezier.node1.Set(bezier.node1.x, bezier.node1.y * zoom);
                bezier.node2.Set(bezier.node2.x, bezier.node2.y * zoom);
            }

            if (sin != null) sin.node.Set(sin.node.x, sin.node.y * zoom);
        }
    }
}
