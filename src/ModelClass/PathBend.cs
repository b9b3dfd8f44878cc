/*
 * Holds the ordered corners of an edge path and expands them into a polyline, each corner drawn by
 * the chamfer generator its type selects. A corner's shape depends on its neighbours, so
 * generation reads the previous and next corner, or the path's start and end at the two ends.
 * Mirroring either reverses the corner order with y reflected across size or negates every x, in
 * step with the endpoint handling in BendPoint and Bend.
 */
using System.Collections.Generic;
using CommFun;
using Data.Common;
using UnityEngine;

namespace ModelClass
{
    public class PathBend
    {
        /// <summary>
        /// 是否相同的封边路径
        /// </summary>
        public bool Equals(PathBend other)
        {
            // Paths of different lengths, or two empty paths, never match; otherwise corners are
            // compared in order. other must hold a non-null list.
            if (other == null || paths.Count != other.paths.Count || paths.Count == 0) return false;
            for (var i = 0; i < paths.Count; i++)
            {
                if (!paths[i].Equals(other.paths[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public List<ChamferPoint> paths = new List<ChamferPoint>();

        public PathBend()
        {
        }

        public PathBend(MVector2 node, int type, int _size1 = 100, int _size2 = 100, int _segment = 5)
        {
            var point = new ChamferPoint(node, type, _size1, _size2, _segment);
            paths.Clear();
            paths.Add(point);
        }

        public void SetPathNode(MVector2 node, int id = 0)
        {
            // An id at or past Count is ignored, so this call never adds corners.
            if (paths.Count > id)
            {
                paths[id].point = node;
            }
        }

        /// <summary>
        /// 获取封边路径坐标点集
        /// </summary>
        /// <param name="unit">比例尺</param>
        /// <returns></returns>
        public List<Vector2> GetPaths(Vector2 start, Vector2 end, float unit = 1f)
        {
            // Neighbours and generation use unscaled coordinates, and only the finished points are
            // multiplied by unit. With corners A and B between start S and end E, A is built from
            // S to B and B from A to E; a single corner uses S and E.
            var list = new List<Vector2>();
            var before = Vector2.zero;
            var after = Vector2.zero;
            for (var i = 0; i < paths.Count; i++)
            {
                if (i == 0)
                {
                    before = start;
                }
                else
                {
                    before = paths[i - 1].point.Get();
                }

                if (i == paths.Count - 1)
                {
                    after = end;
                }
                else
                {
                    after = paths[i + 1].point.Get();
                }

                var chamferPoint = paths[i];
                var points = new List<Vector2>();
                // A type outside 0 to 4 leaves points empty, so that corner adds nothing.
                switch (chamferPoint.type)
                {
                    //直角
                    case 0:
                        points.Add(chamferPoint.point.Get() * unit);
                        break;
                    //圆弧
                    case 1:
                        // Types 1 to 4 pass their own parameters to ChamferingBase.Get along with
                        // the type cast through GetType, then scale each returned point. Types 1
                        // and 2 use radius and segment; types 3 and 4 use size1 and size2.
                        points = ChamferingBase.Get(chamferPoint.GetType,
                            ChamferingArc.ToParameterString(chamferPoint.radius, chamferPoint.segment), before,
                            chamferPoint.point.Get(), after).GetPaths();
                        for (int j = 0; j < points.Count; j++)
                        {
                            points[j] *= unit;
                        }

                        break;
                    //圆弧
                    case 2:
                        points = ChamferingBase.Get(chamferPoint.GetType,
                            ChamferingArcUn.ToParameterString(chamferPoint.radius, chamferPoint.segment), before,
                            chamferPoint.point.Get(), after).GetPaths();
                        for (int j = 0; j < points.Count; j++)
                        {
                            points[j] *= unit;
                        }

                        break;
                    //切角
                    case 3:
                        points = ChamferingBase.Get(chamferPoint.GetType,
                            ChamferingCut.ToParameterString(chamferPoint.size1, chamferPoint.size2), before,
                            chamferPoint.point.Get(), after).GetPaths();
                        for (int j = 0; j < points.Count; j++)
                        {
                            points[j] *= unit;
                        }

                        break;
                    //直角 
                    case 4:
                        points = ChamferingBase.Get(chamferPoint.GetType,
                            ChamferingOrthogonal.ToParameterString(chamferPoint.size1, chamferPoint.size2), before,
                            chamferPoint.point.Get(), after).GetPaths();
                        for (int j = 0; j < points.Count; j++)
                        {
                            points[j] *= unit;
                        }

                        break;
                }

                list.AddRange(points);
            }

            return list;
        }

        public void SetYMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            if (axial.y > 0)
            {
                // The loop reads from result rather than paths because it rewrites paths[i] in
                // place while reading the opposite index; reading paths would let the second half
                // pick up corners already rewritten. Corner i takes corner Count-1-i with y
                // reflected: with three corners and size 600, the new first corner is the old last
                // one, its y of 100 becoming 500.
                List<ChamferPoint> result = new List<ChamferPoint>();
                result = CommFuns.DeepCopyJson(paths);
                for (int i = 0; i < result.Count; i++)
                {
                    paths[i].point =
                        new MVector2(result[result.Count - 1 - i].point.x,
                            size - result[result.Count - 1 - i].point.y);
                    paths[i].type = result[result.Count - 1 - i].type;
                    // size1 and size2 change places as the walking order reverses, while type,
                    // radius and segment carry over unchanged.
                    paths[i].size1 = result[result.Count - 1 - i].size2;
                    paths[i].size2 = result[result.Count - 1 - i].size1;
                    paths[i].radius = result[result.Count - 1 - i].radius;
                    paths[i].segment = result[result.Count - 1 - i].segment;
                }
            }
            else if (zoomStretch.y < 1)
            {
                // Off the bend's axis, a zoomStretch below 1 negates x of every corner and keeps
                // their order.
                for (int i = 0; i < paths.Count; i++)
                {
                    paths[i].point =
                        new MVector2(-paths[i].point.x,
                            paths[i].point.y);
                }
            }
        }

        public void SetXMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            // Same steps as SetYMirror, keyed on the x components of axial and zoomStretch.
            if (axial.x > 0)
            {
                List<ChamferPoint> result = new List<ChamferPoint>();
                result = CommFuns.DeepCopyJson(paths);
                for (int i = 0; i < result.Count; i++)
                {
                    paths[i].point =
                        new MVector2(result[result.Count - 1 - i].point.x,
                            size - result[result.Count - 1 - i].point.y);
                    paths[i].type = result[result.Count - 1 - i].type;
                    paths[i].size1 = result[result.Count - 1 - i].size2;
                    paths[i].size2 = result[result.Count - 1 - i].size1;
                    paths[i].radius = result[result.Count - 1 - i].radius;
                    paths[i].segment = result[result.Count - 1 - i].segment;
                }
            }
            else if (zoomStretch.x < 1)
            {
                for (int i = 0; i < paths.Count; i++)
                {
                    paths[i].point =
                        new MVector2(-paths[i].point.x,
                            paths[i].point.y);
                }
            }
        }
    }
}
