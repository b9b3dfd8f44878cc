/*
 * Triangulates a 2D outline with holes through Poly2Tri and orders triangle indices against a
 * given direction. Points are divided by precision and rounded to integers before triangulation,
 * then multiplied back, so precision is the grid the output snaps to. GetTriangles emits three
 * fresh points per triangle, so corners shared by neighbouring triangles appear more than once and
 * no point index is reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each entry in triangles indexes points; GetTriangles fills both together, three entries per
/// triangle.
/// </summary>
public class TriangleInfo {
    public List<int> triangles = new List<int>();//三角形索引列表
    public List<Vector2> points = new List<Vector2>();//三角形顶点
}

public class P2tHelper
{
    private static Poly2Tri.PolygonPoint Vector2ToPolygonPoint(Vector2 list, float precision = 1)
    {
        // Example: with precision 0.01, x = 1.234 gives 123.4, rounded to 123, which
        // PolygonPointToVector2 turns back into 1.23.
        int x = Mathf.RoundToInt(list.x / precision);
        int y = Mathf.RoundToInt(list.y / precision);
        return new Poly2Tri.PolygonPoint(x, y);
    }

    private static List<Poly2Tri.PolygonPoint> Vector2ToPolygonPoint(List<Vector2> list, float precision = 1)
    {
        List<Poly2Tri.PolygonPoint> m_in = new List<Poly2Tri.PolygonPoint>();
        // A null input yields an empty list rather than an exception.
        if (list == null)
            return m_in;
        for (int i = 0; i < list.Count; i++)
        {
            m_in.Add(Vector2ToPolygonPoint(list[i], precision));
        }
        return m_in;
    }

    private static List<List<Poly2Tri.PolygonPoint>> Vector2ToPolygonPoint(List<List<Vector2>> list, float precision = 1)
    {
        List<List<Poly2Tri.PolygonPoint>> m_in = new List<List<Poly2Tri.PolygonPoint>>();
        if (list == null)
            return m_in;
        for (int i = 0; i < list.Count; i++)
        {
            m_in.Add(Vector2ToPolygonPoint(list[i], precision));
        }
        return m_in;
    }

    private static Vector2 PolygonPointToVector2(Poly2Tri.PolygonPoint list, float precision = 1)
    {
        // Inverse of the scaling above; the rounding done on the way in is not undone.
        float x = (float)(list.X * precision);
        float y = (float)(list.Y * precision);
        return new Vector2(x, y);
    }

    private static List<Vector2> PolygonPointToVector2(List<Poly2Tri.PolygonPoint> list, float precision = 1)
    {
        List<Vector2> m_in = new List<Vector2>();
        if (list == null)
            return m_in;
        for (int i = 0; i < list.Count; i++)
        {
            m_in.Add(PolygonPointToVector2(list[i], precision));
        }
        return m_in;
    }

    private static List<List<Vector2>> PolygonPointToVector2(List<List<Poly2Tri.PolygonPoint>> list, float precision = 1)
    {
        List<List<Vector2>> m_in = new List<List<Vector2>>();
        if (list == null)
            return m_in;
        for (int i = 0; i < list.Count; i++)
        {
            m_in.Add(PolygonPointToVector2(list[i], precision));
        }
        return m_in;
    }

    /// <summary>
    /// Holes are added to the outer polygon before Triangulate runs. If anything inside the try
    /// throws, the exception is only logged and the partly filled info is returned: points stays
    /// empty unless the whole triangle loop completed.
    /// </summary>
    public static TriangleInfo GetTriangles(List<Vector2> outvs, List<List<Vector2>> houles, float precision = 1f)
    {
        TriangleInfo info = new TriangleInfo();
        List<Poly2Tri.PolygonPoint> polylineOut = Vector2ToPolygonPoint(outvs, precision);
        List<List<Poly2Tri.PolygonPoint>> inPoints = Vector2ToPolygonPoint(houles, precision);
        try
        {
            Poly2Tri.Polygon polygon = new Poly2Tri.Polygon(polylineOut);
            for (int i = 0; i < inPoints.Count; i++)
            {
                Poly2Tri.Polygon hole = new Poly2Tri.Polygon(inPoints[i]);
                polygon.AddHole(hole);
            }
            Poly2Tri.P2T.Triangulate(polygon);

            List<Poly2Tri.PolygonPoint> ps = new List<Poly2Tri.PolygonPoint>();
            foreach (Poly2Tri.DelaunayTriangle tri in polygon.Triangles)
            {
                // Each triangle appends three new points, so its first index is the point count so
                // far; for the second triangle baseIndex is 3.
                int baseIndex = ps.Count;
                ps.Add(new Poly2Tri.PolygonPoint(tri.Points[0].X, tri.Points[0].Y));
                ps.Add(new Poly2Tri.PolygonPoint(tri.Points[1].X, tri.Points[1].Y));
                ps.Add(new Poly2Tri.PolygonPoint(tri.Points[2].X, tri.Points[2].Y));
                // Indices are added as 2,1,0, reversing the corner order Poly2Tri reports; the
                // first triangle gives 2,1,0 and the second 5,4,3.
                info.triangles.Add(baseIndex + 2);
                info.triangles.Add(baseIndex + 1);
                info.triangles.Add(baseIndex);
            }

            info.points = PolygonPointToVector2(ps, precision);
        } catch (Exception) {
            Debug.Log("GetTriangles----XXXX");
        }
        return info;
    }

    /// <summary>
    /// 通过法线对平面内的三角顶点进行排序 顶点按顺时针排序
    /// </summary>
    /// <param name="vs"></param>
    /// <param name="forward"></param>
    /// <param name="ts"></param>
    public static void TakePlaneTrianglesSort(List<Vector3> vs, Vector3 forward, ref List<int> ts)
    { 
        // Orientation is judged from the first usable triangle, starting at index 0.
        TakePlaneTrianglesSort(0, vs, forward, ref ts);
    }
    /// <summary>
    /// Looks only at the first triangle with three distinct corners; triangles with a repeated
    /// corner are skipped by recursing to the next group of three. When none remains, ts is left
    /// unchanged.
    /// </summary>
    private static void TakePlaneTrianglesSort(int start, List<Vector3> vs, Vector3 forward,ref List<int> ts) {
        if (ts.Count >= start + 3)
        {
            Vector3 p1 = vs[ts[start]];
            Vector3 p2 = vs[ts[start + 1]];
            Vector3 p3 = vs[ts[start + 2]];

            if (GeometryHelper.CheckEqual(p1, p3) ||
                GeometryHelper.CheckEqual(p1, p2) ||
                GeometryHelper.CheckEqual(p2, p3))
            {
                start += 3;
                TakePlaneTrianglesSort(start, vs, forward, ref ts);
                return;
            }
            Vector3 v1 = p3 - p1;
            Vector3 v2 = p2 - p1;
            // Face normal from the two edges leaving p1.
            Vector3 cro = Vector3.Cross(v2, v1);
            cro.Normalize();

            forward.Normalize();
            float angel = GeometryHelper.Angle(cro, forward);
            // Reversing the whole list reverses every triangle's corner order at once, as triple
            // (a,b,c) returns as (c,b,a). This holds only when ts.Count is a multiple of three,
            // and the one triangle's test decides for all of them, so they must already share one
            // winding.
            if (angel > 90f)
            {
                ts.Reverse();
            }
        }
    }
}
