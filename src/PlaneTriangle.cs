/*
 * Triangulates planar outlines with holes into a shared vertex and index buffer, and maps 2D
 * points to texture coordinates. GetPlaneTriangles hands the work to GeometryHelper, retries once
 * with offset holes when nothing comes back, and appends results, so repeated calls build up vss
 * and tss.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneTriangle
{
    public static void GetPlaneTriangles(List<List<Vector2>> tempout, List<List<Vector2>> holes, ref List<Vector2> vss, ref List<int> tss, float precision = 1, bool b_offset = false)
    {
        List<List<Vector2>> l1 = new List<List<Vector2>>();
        List<List<Vector2>> l2 = new List<List<Vector2>>();
        l1.AddRange(tempout);
        l2.AddRange(holes);
        if (b_offset)
        {
            // With b_offset set, the holes are offset by -1 at the given precision before
            // triangulating; the retry below passes the untouched holes, so this offset is applied
            // only once.
            l2 = ClipperHelper.Offset(l2, -1, precision);
        }

        if (l1 == null || l1.Count == 0)
        {
            if (vss == null) vss = new List<Vector2>(); else vss.Clear();
            if (tss == null) tss = new List<int>(); else tss.Clear();
            return;
        }
        List<Vector2> vs2 = new List<Vector2>();
        List<int> ts = new List<int>();
        GeometryHelper.GetPlaneTriangles(tempout, l2, ref vs2, ref ts, precision);
        if (vs2.Count == 0 && b_offset == false)
        {
            GetPlaneTriangles(l1, holes, ref vss, ref tss, precision, true);
        }
        else
        {
            // Earlier contents of vss and tss are kept; offset is the vertex count already in vss
            // (e.g. 4), and it is given to AddNumber along with the new indices.
            int offset = vss.Count;            
            vss.AddRange(vs2);
            tss.AddRange(GeometryHelper.AddNumber(ts, offset));
        }
    }
    /// <summary>
    /// 获取uv
    /// </summary>
    public static List<Vector2> GetUV(List<Vector2> vectors2, float length, float width, float u_zoom, float v_zoom, float rotate, float u_start, float v_start)
    {
        float length1 = length * u_zoom;
        float wetdth1 = width * v_zoom;
        // A zero size or zero zoom falls back to 1000, so the divisions below never divide by
        // zero.
        if (length1 == 0) { length1 = 1000; }
        if (wetdth1 == 0) { wetdth1 = 1000; }
        List<Vector2> temp_uvs = new List<Vector2>();
        Vector2 center = new Vector2(u_start, v_start);
        List<Vector2> vecs = GeometryHelper.RotateByAngel(vectors2, center, rotate);
        for (int i = 0; i < vecs.Count; i++)
        {
            float x1 = vecs[i].x - center.x;
            float y1 = vecs[i].y - center.y;
            float _x = x1 / length1;
            float _y = (-y1) / wetdth1;
            // The two negations cancel, so a point 100 above the center with wetdth1 50 gets v =
            // 2.
            temp_uvs.Add(new Vector2(_x, -_y));
        }
        return temp_uvs;
    }
}
