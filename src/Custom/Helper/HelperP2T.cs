/*
 * Triangulates polygons with holes through Poly2Tri and returns flat vertex and index lists, plus
 * helpers that derive UVs and align triangle winding with a direction. Coordinates are multiplied
 * by 100 on the way into Poly2Tri points and divided by 100 on the way back, through the paired
 * Conversion overloads. The single-outline GetTrianglesNew signals failure by setting both ref
 * outputs to null. The multi-outline overload checks that signal to retry each outline, first with
 * holes changed through HelperCli, then with a rebuilt outline and hole set, and appends every
 * success with its indices shifted past the vertices already collected.
 */
using Poly2Tri;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Helper
{
    public static class HelperP2T
    {
        /// <summary>
        /// Scale factor applied both ways, so 1.5 becomes 150 for Poly2Tri and 150 returns as 1.5.
        /// </summary>
        private const float zoom = 100;
        private static float MMToZoom(float v)
        {
            { return v * zoom; }
        }
        private static float ZoomToMM(double v)
        {
            return (float)(v / zoom);
        }
        private static PolygonPoint Conversion(Vector2 target)
        {
            return new PolygonPoint(MMToZoom(target.x), MMToZoom(target.y));
        }
        /// <summary>
        /// Null lists convert to empty lists, never null, at every nesting level.
        /// </summary>
        private static List<PolygonPoint> Conversion(List<Vector2> list)
        {
            List<PolygonPoint> temp = new List<PolygonPoint>();
            if (list == null) { return temp; }
            for (int i = 0; i < list.Count; i++) { temp.Add(Conversion(list[i])); }
            return temp;
        }
        private static List<List<PolygonPoint>> Conversion(List<List<Vector2>> list)
        {
            List<List<PolygonPoint>> temp = new List<List<PolygonPoint>>();
            if (list == null) { return temp; }
            for (int i = 0; i < list.Count; i++)
            {
                List<PolygonPoint> vs = Conversion(list[i]);
                if (vs != null) { temp.Add(vs); }
            }
            return temp;
        }
        private static List<List<List<PolygonPoint>>> Conversion(List<List<List<Vector2>>> list)
        {
            List<List<List<PolygonPoint>>> temp = new List<List<List<PolygonPoint>>>();
            if (list == null) { return temp; }
            for (int i = 0; i < list.Count; i++)
            {
                List<List<PolygonPoint>> vs = Conversion(list[i]);
                if (vs != null) { temp.Add(vs); }
            }
            return temp;
        }
        /// <summary>
        /// Poly2Tri's coordinates are doubles; dividing by zoom and narrowing to float restores the
        /// caller's units.
        /// </summary>
        private static Vector2 Conversion(PolygonPoint list)
        {
            return new Vector2(ZoomToMM(list.X), ZoomToMM(list.Y));
        }
        private static List<Vector2> Conversion(List<PolygonPoint> list)
        {
            List<Vector2> temp = new List<Vector2>();
            if (list == null) { return temp; }
            for (int i = 0; i < list.Count; i++) { temp.Add(Conversion(list[i])); }
            return temp;
        }
        private static List<List<Vector2>> Conversion(List<List<PolygonPoint>> list)
        {
            List<List<Vector2>> temp = new List<List<Vector2>>();
            if (list == null) { return temp; }
            for (int i = 0; i < list.Count; i++)
            {
                List<Vector2> vs = Conversion(list[i]);
                if (vs != null) { temp.Add(vs); }
            }
            return temp;
        }
        private static List<List<List<Vector2>>> Conversion(List<List<List<PolygonPoint>>> list)
        {
            List<List<List<Vector2>>> temp = new List<List<List<Vector2>>>();
            if (list == null) { return temp; }
            for (int i = 0; i < list.Count; i++)
            {
                List<List<Vector2>> vs = Conversion(list[i]);
                if (vs != null) { temp.Add(vs); }
            }
            return temp;
        }

        public static void GetTrianglesNew(List<Vector2> outvs, List<List<Vector2>> holes, ref List<Vector2> points, ref List<int> ts)
        {
            // The outputs are cleared before use, so anything the caller put in them is discarded,
            // and null refs are replaced with new lists.
            if (points == null) { points = new List<Vector2>(); }
            if (ts == null) { ts = new List<int>(); }
            points.Clear();
            ts.Clear();

            List<PolygonPoint> v1 = Conversion(outvs);
            List<List<PolygonPoint>> otherPoints = Conversion(holes);

            try
            {
                Poly2Tri.Polygon polygon = new Poly2Tri.Polygon(v1);
                if (otherPoints != null)
                {
                    for (int i = 0; i < otherPoints.Count; i++)
                    {
                        Poly2Tri.Polygon holesPolygon = new Poly2Tri.Polygon(otherPoints[i]);
                        polygon.AddHole(holesPolygon);
                    }
                }
                // Any exception from building the polygon, adding holes or triangulating lands in
                // the catch below.
                P2T.Triangulate(polygon);

                List<PolygonPoint> points1 = new List<PolygonPoint>();
                // Each triangle gets three fresh vertices, so no vertex is shared between
                // triangles and points ends up three times the triangle count.
                foreach (var tri in polygon.Triangles)
                {
                    int count = points1.Count;

                    points1.Add(new PolygonPoint(tri.Points[0].X, tri.Points[0].Y));
                    points1.Add(new PolygonPoint(tri.Points[1].X, tri.Points[1].Y));
                    points1.Add(new PolygonPoint(tri.Points[2].X, tri.Points[2].Y));

                    // Indices are written in reverse of Poly2Tri's vertex order, flipping each
                    // triangle's winding; the second triangle, with count 3, produces 5, 4, 3.
                    ts.Add(count + 2); ts.Add(count + 1); ts.Add(count);
                }
                points = Conversion(points1);
            }
            catch (Exception)
            {
                points.Clear();
                ts.Clear();
                // Setting both refs to null is the failure signal the multi-outline overload
                // checks before retrying.
                points = null;
                ts = null;
                Debug.Log("GetTrianglesNew----XXXX");
            }
        }
  
        /// <summary>
        /// 具有洞的多边形
        /// </summary>
        public static void GetTrianglesNew(List<List<Vector2>> last_outs, List<List<Vector2>> last_hs, ref List<Vector2> ps, ref List<int> triangles, bool b_try_digui = false)
        {
            // A null outline list returns with ps and triangles untouched; otherwise both are
            // replaced with new lists, so earlier contents are dropped.
            if (last_outs == null) { return; }

            triangles = new List<int>();
            ps = new List<Vector2>();
            for (int i = 0; i < last_outs.Count; i++)
            {
                List<Vector2> out_item = last_outs[i];
                // The given holes are passed with this outline to HelperCli.IntersectionEvenOdd,
                // and its result serves as this outline's holes.
                List<List<Vector2>> interion_holes = HelperCli.IntersectionEvenOdd(last_hs, out_item);
                List<Vector2> ps_item = null;
                List<int> ts_item = null;
                GetTrianglesNew(out_item, interion_holes, ref ps_item, ref ts_item);
                if (ps_item != null && ts_item != null)
                {
                    // This outline's indices are offset by the vertices already collected: if
                    // earlier outlines supplied 6 vertices, its index 0 becomes 6.
                    int dnumber = ps.Count;
                    ps.AddRange(ps_item);
                    triangles.AddRange(HelperGeo.AddNumber(ts_item, dnumber));
                }
                else
                {
                    // First retry after a failed triangulation: the holes are passed through
                    // HelperCli.Offset with -0.01 and triangulated again.
                    interion_holes = HelperCli.Offset(interion_holes, -0.01f);
                    GetTrianglesNew(out_item, interion_holes, ref ps_item, ref ts_item);
                    if (ps_item != null && ts_item != null)
                    {
                        int dnumber = ps.Count;
                        ps.AddRange(ps_item);
                        triangles.AddRange(HelperGeo.AddNumber(ts_item, dnumber));
                    }
                    else if (!b_try_digui)
                    {
                        // Last retry, only at the top level: the DifferenceEvenOdd result is split
                        // by winding into outlines and holes, and the method recurses with
                        // b_try_digui true so the recursion cannot take this step again. If holes2
                        // is null, holes20 stays null, the recursive call returns at once, and
                        // ps_item and ts_item stay null from the failed retry, so nothing is
                        // appended.
                        List<List<Vector2>> holes2 = HelperCli.DifferenceEvenOdd(interion_holes, out_item);
                        List<List<Vector2>> holes20 = null;
                        List<List<Vector2>> holes21 = null;
                        HelperGeo.GetOutAndHole(holes2, ref holes20, ref holes21);
                        GetTrianglesNew(holes20, holes21, ref ps_item, ref ts_item, true);
                        if (ps_item != null && ts_item != null)
                        {
                            int dnumber = ps.Count;
                            ps.AddRange(ps_item);
                            triangles.AddRange(HelperGeo.AddNumber(ts_item, dnumber));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rotates the vertices by rotate degrees about (u_start, v_start), then measures each from
        /// that point and divides by length*u_zoom and width*v_zoom. For vertex (250,0), start
        /// (0,0), rotate 0, length 1000 and u_zoom 0.5, u is 250/500 = 0.5.
        /// </summary>
        public static List<Vector2> GetUV(List<Vector2> vectors2, float length, float width, float u_zoom, float v_zoom, float rotate, float u_start, float v_start)
        {
            float u_length = length * u_zoom;
            float v_length = width * v_zoom;

            // A zero scale falls back to 1000 instead of dividing by zero.
            if (u_length == 0) { u_length = 1000; }
            if (v_length == 0) { v_length = 1000; }
            List<Vector2> temp = new List<Vector2>();
            Vector2 start_pos = new Vector2(u_start, v_start);
            List<Vector2> uv = HelperGeo.RotateByAngel(vectors2, start_pos, rotate);
            for (int i = 0; i < uv.Count; i++)
            {
                float x = uv[i].x - start_pos.x;
                float y = uv[i].y - start_pos.y;
                float u = x / u_length;
                float v = y / v_length;
                temp.Add(new Vector2(u, v));
            }
            return temp;
        }

        /// <summary>
        /// Takes the normal of the first triangle only, from the cross product of its two edges at
        /// ts[0], and compares it with forward per component within 0.01; any mismatch, a
        /// perpendicular forward included, reverses the whole index list. Reversing flips the
        /// vertex order inside every triangle as well as the triangle order: [2,1,0,5,4,3] becomes
        /// [3,4,5,0,1,2]. Fewer than three indices leave ts alone.
        /// </summary>
        public static void TakePlaneTrianglesSort(List<Vector3> vs, Vector3 forward, ref List<int> ts)
        {
            if (ts.Count >= 3)
            {
                Vector3 p1 = vs[ts[0]];
                Vector3 p2 = vs[ts[1]];
                Vector3 p3 = vs[ts[2]] - p1;
                Vector3 normal = Vector3.Cross(p2 - p1, p3);
                normal.Normalize();

                // forward is a struct copy, so normalizing it does not change the caller's vector.
                forward.Normalize();
                //判断法线是否相同 反之反转绘制
                if (!HelperGeo.CheckEqual(normal, forward))
                {
                    ts.Reverse();
                }
            }

        }
    }

}
