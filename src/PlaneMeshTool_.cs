/*
 * Turns 2D outline-and-hole shapes into flat mesh data appended to caller lists. Holes are first
 * given one winding and merged. The merged holes and the outline go through a polygon difference,
 * and the result is split into outer and hole rings and triangulated. The vertices are lifted to a
 * given height, and the triangles are ordered by a forward vector. New vertices, shifted indices
 * and optionally UVs go onto the shared ref lists, so several faces can build one mesh.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class PlaneMeshTool_
{
    ///<summary>
    /// 取得凹孔网格详细面信息
    ///</summary>
    public static void GetPlaneInfoUpDown(float y, List<Vector2> outs, List<List<Vector2>> holes, Vector3 forward, float offset, float length, float width, float u_zoom, float v_zoom, float rotate, float u_start, float v_start, ref List<Vector3> vss, ref List<int> tss, ref List<Vector2> uvss)
    {
        #region 对于孔洞方向相反的把他反过来
        // Each hole is copied into a new list before any reversal, so the caller's hole lists are
        // left in their original order.
        var holes_ = new List<List<Vector2>>();
        for (int i = 0; i < holes.Count; i++)
        {
            var hs = new List<Vector2>();
            hs.AddRange(holes[i]);
            if (GeometryHelper.CheckWiwse(hs))
            {
                hs.Reverse();
            }
            holes_.Add(hs);
        }
        holes = holes_;
        #endregion

        var outline = new List<List<Vector2>>() { outs };
        // Both clipper steps use nonzero fill at scale 1f; the merged holes are passed first and
        // the outline second.
        var result = ClipperHelper.Difference(ClipperHelper.Union(holes, 1f, ClipperLib.PolyFillType.pftNonZero), outline, 1f, ClipperLib.PolyFillType.pftNonZero);
        var result_outs = new List<List<Vector2>>();
        var result_holes = new List<List<Vector2>>();
        GeometryHelper.GetOutAndHole(result, ref result_outs, ref result_holes);
        var vs = new List<Vector2>();
        var ts = new List<int>();
        GeometryHelper.GetPlaneTriangles(result_outs, result_holes, ref vs, ref ts, 1f);

        var vs2 = V32Helper.Vector2ToVector3UpDown(vs, y);
        // UVs come from the 2D points before TakeOffset, so moving the face along forward does not
        // shift its texture.
        var uvs2 = GetUV(vs, length, width, u_zoom, v_zoom, rotate, u_start, v_start);
        P2tHelper.TakePlaneTrianglesSort(vs2, forward, ref ts);
        TakeOffset(ref vs2, offset, forward);
        // The vertex count is read before appending, so the new triangle indices are shifted past
        // the vertices already in vss. Example: with 8 existing vertices, local index 0 is stored
        // as 8.
        int count = vss.Count;
        vss.AddRange(vs2);
        tss.AddRange(GeometryHelper.AddNumber(ts, count));
        uvss.AddRange(uvs2);
    }

    ///<summary>
    /// 取得凹孔网格详细面信息
    ///</summary>
    public static void GetPlaneInfoUpDown(float y, List<Vector2> outs, List<List<Vector2>> holes, Vector3 forward, ref List<Vector3> vss, ref List<int> tss)
    {
        #region 对于孔洞方向相反的把他反过来
        // Works like the overload above without UVs or an offset, so the face stays at height y.
        var holes_ = new List<List<Vector2>>();
        for (int i = 0; i < holes.Count; i++)
        {
            var hs = new List<Vector2>();
            hs.AddRange(holes[i]);
            if (GeometryHelper.CheckWiwse(hs))
            {
                hs.Reverse();
            }
            holes_.Add(hs);
        }
        holes = holes_;
        #endregion

        var outline = new List<List<Vector2>>() { outs };
        var result = ClipperHelper.Difference(ClipperHelper.Union(holes, 1f, ClipperLib.PolyFillType.pftNonZero), outline, 1f, ClipperLib.PolyFillType.pftNonZero);
        var result_outs = new List<List<Vector2>>();
        var result_holes = new List<List<Vector2>>();
        GeometryHelper.GetOutAndHole(result, ref result_outs, ref result_holes);
        var vs = new List<Vector2>();
        var ts = new List<int>();
        GeometryHelper.GetPlaneTriangles(result_outs, result_holes, ref vs, ref ts, 1f);

        var vs2 = V32Helper.Vector2ToVector3UpDown(vs, y);
        P2tHelper.TakePlaneTrianglesSort(vs2, forward, ref ts);
        int count = vss.Count;
        vss.AddRange(vs2);
        tss.AddRange(GeometryHelper.AddNumber(ts, count));
    }

    /// <summary>
    /// Each point is rotated about (u_start, v_start) by rotate, then measured from that start. The
    /// result is u = dx / (length * u_zoom) and v = dy / (width * v_zoom), because the two sign
    /// flips cancel. A zero real size falls back to 1000. Example: length 500, u_zoom 2, u_start
    /// 500, rotate 0 and x = 1500 give u = 1.
    /// </summary>
    public static List<Vector2> GetUV(List<Vector2> vectors2, float length, float width, float u_zoom, float v_zoom, float rotate, float u_start, float v_start)
    {
        float real_length = length * u_zoom;
        float real_width = width * v_zoom;
        if (real_length == 0) { real_length = 1000; }
        if (real_width == 0) { real_width = 1000; }
        var vexs = new List<Vector2>();
        var start = new Vector2(u_start, v_start);
        var vectors2_1 = GeometryHelper.RotateByAngel(vectors2, start, rotate);
        for (int i = 0; i < vectors2_1.Count; i++)
        {
            var xx = vectors2_1[i].x - start.x;
            var yy = vectors2_1[i].y - start.y;
            var u = xx / real_length;
            var v = -yy / real_width;
            vexs.Add(new Vector2(u, -v));
        }
        return vexs;
    }

    #region 操作网格数据

    /// <summary>
    /// Moves every vertex by offset along the normalized forward vector, so the length of forward
    /// does not scale the shift. An offset of zero skips the move.
    /// </summary>
    static void TakeOffset(ref List<Vector3> vs, float offset, Vector3 forward)
    {
        if (offset == 0) { return; }
        GeometryHelper.Move(forward.normalized * offset, ref vs);
    }
    #endregion
}
