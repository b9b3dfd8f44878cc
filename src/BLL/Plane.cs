using System.Collections.Generic;
using Data.Common;
using Data.House.Client;
using UnityEngine;

namespace BLL
{
    /// <summary>
    /// Plane (ceiling and wall face) rules shared by the 2D editors: the cut lines drawn across an
    /// area, and the texture mapping written into the surface data.
    /// </summary>
    public class Plane
    {
        public class Cut
        {
            /// <summary>
            /// The closed outline moved inward by offset (outward when offset is negative), as
            /// straight lines on whole millimetres. An outline that vanishes gives no lines.
            /// </summary>
            public static List<LineOpen> GetLinesByCutOffset(List<Vector2> pol, float offset)
            {
                List<LineOpen> lines = new List<LineOpen>();
                if (pol == null || pol.Count < 3)
                {
                    return lines;
                }
                List<List<Vector2>> pols = ClipperHelper.Offset(new List<List<Vector2>>() { pol }, -offset);
                for (int i = 0; i < pols.Count; i++)
                {
                    List<Vector2> p = pols[i];
                    for (int j = 0; j < p.Count; j++)
                    {
                        lines.Add(LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(p[j]), GeometryHelper.ToInt(p[(j + 1) % p.Count])));
                    }
                }
                return lines;
            }

            /// <summary>
            /// 水平切割: p1 is the nearest crossing on the left of the point and p2 on the right,
            /// true only when both exist. The outline and the holes stop the cut; the hole named
            /// except (the one being framed) does not.
            /// </summary>
            public static bool GetLinesByCutHorizontal(List<Vector2> list, Vector2 w_point_mm, ref Vector2 p1, ref Vector2 p2, List<List<Vector2>> holes = null, List<Vector2> except = null)
            {
                return GetLinesByCut(list, w_point_mm, Vector2.left, ref p1, ref p2, holes, except);
            }

            /// <summary>
            /// 垂直切割: p1 is the nearest crossing above the point and p2 below, as for the
            /// horizontal cut.
            /// </summary>
            public static bool GetLinesByCutVertical(List<Vector2> list, Vector2 w_point_mm, ref Vector2 p1, ref Vector2 p2, List<List<Vector2>> holes = null, List<Vector2> except = null)
            {
                return GetLinesByCut(list, w_point_mm, Vector2.up, ref p1, ref p2, holes, except);
            }

            private static bool GetLinesByCut(List<Vector2> list, Vector2 w_point_mm, Vector2 dir, ref Vector2 p1, ref Vector2 p2, List<List<Vector2>> holes, List<Vector2> except)
            {
                List<List<Vector2>> pols = new List<List<Vector2>>() { list };
                if (holes != null)
                {
                    for (int i = 0; i < holes.Count; i++)
                    {
                        if (holes[i] != except && !(except != null && holes[i] != null && System.Linq.Enumerable.SequenceEqual(holes[i], except)))
                        {
                            pols.Add(holes[i]);
                        }
                    }
                }
                Vector2 v2 = w_point_mm + dir;
                Vector2 inte = Vector2.zero;
                float min1 = float.MaxValue, min2 = float.MaxValue;
                bool b1 = false, b2 = false;
                for (int k = 0; k < pols.Count; k++)
                {
                    List<Vector2> temp = pols[k];
                    if (temp == null)
                    {
                        continue;
                    }
                    for (int i = 0; i < temp.Count; i++)
                    {
                        Vector2 s1 = temp[i];
                        Vector2 s2 = temp[(i + 1) % temp.Count];
                        if (!GeometryHelper.CheckStraightIntersect(w_point_mm, v2, s1, s2, ref inte) || !GeometryHelper.CheckAtSegment(s1, s2, inte))
                        {
                            continue;
                        }
                        float dis = Vector2.Distance(inte, w_point_mm);
                        Vector2 d = inte - w_point_mm;
                        if (Vector2.Angle(d, dir) < Vector2.Angle(d, -dir))
                        {
                            if (dis < min1) { min1 = dis; p1 = inte; b1 = true; }
                        }
                        else
                        {
                            if (dis < min2) { min2 = dis; p2 = inte; b2 = true; }
                        }
                    }
                }
                return b1 && b2;
            }
        }

        /// <summary>
        /// One mapping across all the surfaces: the start is the lower left corner of the points'
        /// bounds and the zoom stretches one length by width tile over those bounds.
        /// </summary>
        public static void FillUVInfo(List<CSingeMesh> datas, List<Vector2> points, float length, float width)
        {
            if (datas == null || points == null || points.Count == 0 || length == 0 || width == 0)
            {
                return;
            }
            float minx = GeometryHelper.GetMinX(points);
            float maxx = GeometryHelper.GetMaxX(points);
            float miny = GeometryHelper.GetMinY(points);
            float maxy = GeometryHelper.GetMaxY(points);
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i] == null)
                {
                    continue;
                }
                datas[i].SetStartU(minx);
                datas[i].SetStartV(miny);
                datas[i].SetZoomU((maxx - minx) / length);
                datas[i].SetZoomV((maxy - miny) / width);
            }
        }

        /// <summary>
        /// Back to the default mapping: start 0, zoom 1.
        /// </summary>
        public static void DefaultUVInfo(List<CSingeMesh> datas)
        {
            if (datas == null)
            {
                return;
            }
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i] == null)
                {
                    continue;
                }
                datas[i].SetStartU(0);
                datas[i].SetStartV(0);
                datas[i].SetZoomU(1);
                datas[i].SetZoomV(1);
            }
        }
    }
}
