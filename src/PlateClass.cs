/*
 * Builds plate geometry from plate data: outline regions, closed edge segments, and a Unity mesh
 * with top face, bottom face and side strips. Every path starts from a PlateInfo, which the CPlate
 * overloads build on the fly. Its hole rings are copied and reoriented with CheckWiwse, merged
 * with ClipperHelper.Union, and then cut by ClipperHelper.Difference against outs_up. The mesh
 * builder triangulates the resulting rings twice through GetPlateInfoUpDown and sweeps a
 * thickness-high profile along each ring for the sides. It then converts millimetres to meters.
 * Vertices, indices and UVs go into shared lists, so each face's indices are rebased onto the
 * vertices already present.
 */
using System.Collections.Generic;
using ClipperLib;
using Data.Common;
using Data.Plate;
using UnityEngine;
using UnityEngine.Rendering;

public static class PlateClass
{
    /// <summary>
    /// Shifts every point by forward.normalized * offset through GeometryHelper.Move, and a zero
    /// offset skips the call. Example: forward Vector3.up with offset 20 moves each point up by 20,
    /// which is how the top face is lifted to the plate thickness.
    /// </summary>
    private static void TakeOffset(ref List<Vector3> vs, float offset, Vector3 forward)
    {
        if (offset == 0)
        {
            return;
        }
        GeometryHelper.Move(forward.normalized * offset, ref vs);
    }
    
    /// <summary>
    /// Overrides length and/or width on the given CPlate only while a PlateInfo is built and
    /// initialised, then restores the caller's values before returning. A null l or w keeps that
    /// dimension, and null data gives an empty list.
    /// </summary>
    public static List<List<Vector2>> DataToPolygons(CPlate data, int? l = null, int? w = null)
    {
        List<List<Vector2>> v = new List<List<Vector2>>();
        if (data == null)
        {
            return v;
        }
        int l_old = data.length;
        int w_old = data.width;
        if (l != null)
        {
            data.length = l.Value;
        }
        if (w != null)
        {
            data.width = w.Value;
        }
        // Init runs before the rings are read, as in every CPlate overload here.
        PlateInfo info = new PlateInfo(data);
        info.Init();
        v = DataToPolygons(info);
        data.length = l_old;
        data.width = w_old;
        return v;
    }

    /// <summary>
    /// Works on copies of the hole rings, reversing each copy that GeometryHelper.CheckWiwse flags,
    /// so info.holes_up itself is left as is. The copies are unioned with tolerance 0.01 and the
    /// nonzero fill rule, outs_up is subtracted from that union, and the result is returned
    /// directly. Null info gives an empty list.
    /// </summary>
    public static List<List<Vector2>> DataToPolygons(PlateInfo info)
    {
        List<List<Vector2>> v = new List<List<Vector2>>();
        if (info == null)
        {
            return v;
        }
        List<List<Vector2>> outs_up = info.outs_up;
        List<List<Vector2>> holes_up = info.holes_up;
        List<List<Vector2>> tempholes_up = new List<List<Vector2>>();
        for (int i = 0; i < holes_up.Count; i++)
        {
            List<Vector2> temp = new List<Vector2>();
            temp.AddRange(holes_up[i]);
            if (GeometryHelper.CheckWiwse(temp))
            {
                temp.Reverse();
            }
            tempholes_up.Add(temp);
        }
        holes_up = tempholes_up;
        var res = ClipperHelper.Difference(ClipperHelper.Union(holes_up, 0.01f, PolyFillType.pftNonZero), outs_up,
            0.01f, PolyFillType.pftNonZero);
        return res;
    }

    /// <summary>
    /// Uses the same temporary length/width override and restore as DataToPolygons, but returns
    /// edge segments.
    /// </summary>
    public static List<List<Vector2>> DataToLines(CPlate data, int? l = null, int? w = null)
    {
        List<List<Vector2>> v = new List<List<Vector2>>();
        if (data == null)
        {
            return v;
        }
        int l_old = data.length;
        int w_old = data.width;
        if (l != null)
        {
            data.length = l.Value;
        }
        if (w != null)
        {
            data.width = w.Value;
        }
        PlateInfo info = new PlateInfo(data);
        info.Init();
        v = DataToLines(info);
        data.length = l_old;
        data.width = w_old;
        return v;
    }

    /// <summary>
    /// Builds the same region as the PlateInfo overload of DataToPolygons and splits every ring
    /// into two-point segments. The index (j + 1) % Count wraps the last point back to the first,
    /// so a ring of 4 points yields 4 segments, the last being p3 to p0. A one-point ring yields
    /// one zero-length segment, and null rings are skipped.
    /// </summary>
    public static List<List<Vector2>> DataToLines(PlateInfo info)
    {
        List<List<Vector2>> v = new List<List<Vector2>>();
        if (info == null)
        {
            return v;
        }
        List<List<Vector2>> outs_up = info.outs_up;
        List<List<Vector2>> holes_up = info.holes_up;
        List<List<Vector2>> tempholes_up = new List<List<Vector2>>();
        for (int i = 0; i < holes_up.Count; i++)
        {
            List<Vector2> temp = new List<Vector2>();
            temp.AddRange(holes_up[i]);
            if (GeometryHelper.CheckWiwse(temp))
            {
                temp.Reverse();
            }
            tempholes_up.Add(temp);
        }
        holes_up = tempholes_up;
        var gys = ClipperHelper.Difference(ClipperHelper.Union(holes_up, 0.01f, PolyFillType.pftNonZero), outs_up,
            0.01f, PolyFillType.pftNonZero);
        // A null Difference result gives an empty list instead of failing in the loop.
        if (gys == null)
        {
            return v;
        }
        for (int i = 0; i < gys.Count; i++)
        {
            if (gys[i] != null)
            {
                for (int j = 0; j < gys[i].Count; j++)
                {
                    var p1 = gys[i][j];
                    var p2 = gys[i][(j + 1) % gys[i].Count];
                    v.Add(new List<Vector2>(){p1,p2});
                }
            }
        }
        return v;
    }
    
    /// <summary>
    /// Unlike the other CPlate overloads, this one writes l, w and thickness into data and keeps
    /// them. A null data is replaced by a new CPlate handed back through ref, with thickness 20
    /// unless one is given; gy_holes goes to the PlateInfo constructor.
    /// </summary>
    public static void DataToMesh(int l, int w, ref CPlate data, ref Mesh mesh, int? thickness = null,List<List<Vector2>> gy_holes = null)
    {
        if (data == null)
        {
            data = new CPlate();
            if (thickness != null)
            {
                data.thickness = thickness.Value;
            }
            else
            {
                data.thickness = 20;
            }
        }

        // Applied again so an explicit thickness also overrides an existing plate.
        if (thickness != null)
        {
            data.thickness = thickness.Value;
        }
        data.length = l;
        data.width = w;
        float u_zoom = 1000;
        float v_zoom = 1000;
        float rotate = 0f;
        float u_scale = 1;
        float v_scale = 1;
        float u_start = 0;
        float v_start = 0;
        PlateInfo info = new PlateInfo(data,gy_holes);
        info.Init();
        // Arguments map by position: the two 1000 values land in the length and width parameters,
        // rotate stays rotate, and the two scales land in u_zoom and v_zoom. With length and width
        // 1000 and zoom 1, GetUV divides by 1000, giving one UV unit per 1000 plate units.
        PlateClass.DataToMesh(info, ref mesh, u_zoom, v_zoom, rotate, u_scale, v_scale, u_start, v_start);
        if (mesh != null && mesh.vertices != null)
        {
            Vector3[] v_mm = new Vector3[mesh.vertices.Length];
            // Integer halves of the millimetre sizes, divided by 1000 to match the meter vertices.
            // Example: length 1200, thickness 20, width 600 gives (0.6, 0.01, 0.3), which is
            // subtracted from every vertex; odd sizes lose half a unit to integer division.
            Vector3 center = new Vector3(data.length/2, data.thickness/2, data.width/2)/1000;
            // mesh.vertices returns a copy, so the shifted array must be assigned back, and
            // bounds, normals and tangents are recalculated after the move.
            var vs = mesh.vertices;
            for (int j = 0; j < vs.Length; j++)
            {
                v_mm[j] = vs[j] - center;
            }
            mesh.vertices = v_mm;
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            mesh.RecalculateTangents();
        }
    }

    /// <summary>
    /// Fills mesh with a top face, a bottom face and one side strip per ring, in millimetres until
    /// MMToMArray converts them. length, width, rotate, the zooms and the starts feed GetUV for the
    /// faces, and length and width also go to the side sweep. b_offset selects a fallback pass,
    /// entered by recursion when a face comes out empty. Null info leaves mesh untouched.
    /// </summary>
    public static void DataToMesh(PlateInfo info, ref Mesh mesh, float length, float width, float rotate,
        float u_zoom, float v_zoom, float u_start, float v_start, bool b_offset = false)
    {
        if (info == null)
        {
            return;
        }
        List<Vector3> vss = new List<Vector3>();
        List<int> tss = new List<int>();
        List<Vector2> uvss = new List<Vector2>();
        List<List<Vector2>> outs_up = info.outs_up;
        List<List<Vector2>> holes_up = info.holes_up;
        List<List<Vector2>> tempholes_up = new List<List<Vector2>>();
        // Hole copies are reoriented as in DataToPolygons, so info.holes_up is not modified.
        for (int i = 0; i < holes_up.Count; i++)
        {
            List<Vector2> temp = new List<Vector2>();
            temp.AddRange(holes_up[i]);
            if (GeometryHelper.CheckWiwse(temp))
            {
                temp.Reverse();
            }
            tempholes_up.Add(temp);
        }
        holes_up = tempholes_up;
        
        // 求所有孔放样路径 正集
        var unionAllHoles = ClipperHelper.Union(holes_up, 0.01f, PolyFillType.pftNonZero);
        // Drops each unioned ring that CheckWiwse rejects; i-- re-reads the index that RemoveAt
        // just filled with the next ring, so no ring is skipped.
        for (int i = 0; i < unionAllHoles.Count; i++)
        {
            if (!GeometryHelper.CheckWiwse(unionAllHoles[i]))
            {
                unionAllHoles.RemoveAt(i);
                i--;
            }
        }
        var gys = ClipperHelper.Difference(unionAllHoles, outs_up, 0.01f, PolyFillType.pftNonZero);
        
        // 求所有孔 正集及对应的反集
        List<List<Vector2>> holes_ = new List<List<Vector2>>() ;
        List<List<Vector2>> holes_r_ = new List<List<Vector2>>() ;
        // GetOutAndHole fills holes_ and holes_r_ from gys; these become the outer and inner rings
        // for both faces and the side sweep.
        GeometryHelper.GetOutAndHole(gys, ref holes_, ref holes_r_);

        // Only in the fallback pass are the inner rings offset by -1 with tolerance 0.01 and then
        // each reversed; null entries are passed over by the ?. call.
        if (b_offset)
        {
            holes_r_ = ClipperHelper.Offset(holes_r_, -1f, 0.01f);
            for (int i = 0; i < holes_r_.Count; i++)
            {
                holes_r_[i]?.Reverse();
            }
        }
        outs_up = holes_;
        holes_up = holes_r_;
        
        
        var dxs = outs_up;
        var gfs = holes_up;

        //上
        GetPlateInfoUpDown(0, dxs, gfs, Vector3.up, info.data.thickness, length, width, u_zoom, v_zoom, rotate, u_start,
            v_start, ref vss, ref tss, ref uvss, 0.01f);
        //下
        int vscount = vss.Count;
        // An empty top face triggers a single retry with b_offset true, and this call returns. The
        // retry cannot recurse again because both checks require b_offset to be false, so in the
        // fallback pass empty faces do not stop the build.
        if (vscount == 0 && !b_offset)
        {
            PlateClass.DataToMesh(info, ref mesh, length, width, rotate,
                u_zoom, v_zoom, u_start, v_start, true);
            return;
        }
        // The bottom face uses the same rings with Vector3.down and no offset, while the top face
        // was moved up by the thickness.
        GetPlateInfoUpDown(0, dxs, gfs, Vector3.down, 0, length, width, u_zoom, v_zoom, rotate, u_start,
            v_start, ref vss, ref tss, ref uvss, 0.01f);
        // vscount holds the count after the top face, so an unchanged count means the bottom added
        // no vertices; the same one-time retry applies.
        if (vscount == vss.Count && !b_offset)
        {
            PlateClass.DataToMesh(info, ref mesh, length, width, rotate,
                u_zoom, v_zoom, u_start, v_start, true);
            return;
        }
        //边
        int thikness = info.data.thickness;

        // vectors2s is one empty list shared by every GetMeshData call below.
        List<List<Vector2>> vectors2s = new List<List<Vector2>>();
        List<List<Vector2>> allHoles = new List<List<Vector2>>();
        allHoles.AddRange(outs_up);
        allHoles.AddRange(holes_up);
        // outs_up and holes_up now hold holes_ and holes_r_, so sides are swept along both outer
        // and inner rings; rings with fewer than 2 points get no side.
        for (int i = 0; i < allHoles.Count; i++)
        {
            var item_v2 = allHoles[i];
            if (item_v2.Count >= 2)
            {
                var v2s_noused = new List<Vector2>();
                v2s_noused.AddRange(item_v2);
                // Repeating the first point makes a 4-point ring 5 points long, so index Count - 2
                // is 3, the last original point.
                v2s_noused.Add(item_v2[0]);
                var v3s_middle = V32Helper.Vector2ToVector3UpDown(v2s_noused, 0);
                var unioninout = new List<List<Vector2>>();
                // The profile runs from 0 to the plate thickness, the same height the top face was
                // moved up by.
                unioninout.Add(new List<Vector2>() { new Vector2(0, 0), new Vector2(0, thikness) });
                Vector3 normal = Vector3.up;
                Vector3 move1 = Vector3.zero;
                Vector3 move2 = Vector3.zero;
                // Every ring is closed, so the sweep's start point has the second-last point before
                // it and the second point after it.
                move1 = v3s_middle[v3s_middle.Count - 2];
                move2 = v3s_middle[1];
                PathMeshHelper.GetMeshData(v3s_middle, unioninout, vectors2s, normal, move1, move2
                    , ref vss,
                    ref tss, ref uvss, length, width, 90f);
            }
        }



        // A null mesh is created here and handed back through ref; Clear drops the old data so
        // assigning fewer vertices cannot leave old triangles pointing past the new array.
        if (mesh == null)
        {
            mesh = new Mesh();
        }
        mesh.Clear();
        // UInt16 indices reach 65535 at most, so from 65000 vertices on the mesh switches to
        // UInt32; the format is set before triangles are assigned.
        if (vss.Count >= 65000)
        {
            mesh.indexFormat = IndexFormat.UInt32;
        }
        else
        {
            mesh.indexFormat = IndexFormat.UInt16;
        }
        // Only vertices are scaled to meters; UVs keep the values produced by GetUV and the sweep.
        mesh.vertices = MMToMArray(vss);
        mesh.triangles = tss.ToArray();
        mesh.uv = uvss.ToArray();
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mesh.RecalculateTangents();
    }

    /// <summary>
    /// Triangulates the outer rings with holes through GetPlaneTriangles at the given precision and
    /// lifts the 2D points to 3D at height y. It orders the triangles with TakePlaneTrianglesSort
    /// for the face direction, then moves the points along forward by offset. Results are appended
    /// to the shared vss, tss and uvss.
    /// </summary>
    public static void GetPlateInfoUpDown(float y, List<List<Vector2>> tempout, List<List<Vector2>> holes,
        Vector3 forward, float offset, float length, float width, float u_zoom, float v_zoom, float rotate,float u_start, float v_start,
        ref List<Vector3> vss,
        ref List<int> tss,
        ref List<Vector2> uvss, float precision = 1f)
    {
        var outs = tempout;
        var totalholes = new List<List<Vector2>>();
        totalholes.AddRange(holes);
        List<Vector2> dxs_v2s = new List<Vector2>();
        List<int> tss_temp = new List<int>();
        GeometryHelper.GetPlaneTriangles(outs, totalholes, ref dxs_v2s, ref tss_temp,
            precision);
        var v3s_middle = V32Helper.Vector2ToVector3UpDown(dxs_v2s, y);
        // UVs come from the flat 2D points before any offset, so top and bottom faces get the same
        // texture layout.
        List<Vector2> uvs = PlateClass.GetUV(dxs_v2s, length, width, u_zoom, v_zoom, rotate,u_start, v_start);
        P2tHelper.TakePlaneTrianglesSort(v3s_middle, forward, ref tss_temp);
        PlateClass.TakeOffset(ref v3s_middle, offset, forward);
        int temp = vss.Count;
        vss.AddRange(v3s_middle);
        // Local indices are rebased by the vertex count before this face: if vss held 120
        // vertices, local index 0 becomes 120.
        tss.AddRange(GeometryHelper.AddNumber(tss_temp, temp));
        uvss.AddRange(uvs);
    }

    // u_zoom指平移后再缩放
    // rotate控制UV旋转得度数
    // u_start
    // v_start 控制UV开始得点
    //uv=uv-偏移
    public static List<Vector2> GetUV(List<Vector2> vectors2, float length, float width, float u_zoom, float v_zoom,
        float rotate,float u_start, float v_start)
    {
        // The UV period is length * u_zoom by width * v_zoom, and a zero product falls back to
        // 1000. Example: length 500 and u_zoom 2 give zl 1000, so a point 250 past u_start maps to
        // u 0.25.
        float zl = length * u_zoom;
        float zw = width * v_zoom;
        if (zl == 0)
        {
            zl = 1000;
        }
        if (zw == 0)
        {
            zw = 1000;
        }
        List<Vector2> uvs = new List<Vector2>();
        Vector2 cp = new Vector2(u_start, v_start);
        // Points are rotated by rotate about (u_start, v_start) and then measured from that same
        // point.
        List<Vector2> vectors = GeometryHelper.RotateByAngel(vectors2, cp, rotate);

        for (int i = 0; i < vectors.Count; i++)
        {
            float dx = vectors[i].x - cp.x;
            float dy = vectors[i].y - cp.y;
            float u = dx / zl;
            // v is negated here and again when stored, so the stored value is dy / zw.
            float v = -dy / zw;
            uvs.Add(new Vector2(u, -v ));
        }
        return uvs;
    }
    
    /// <summary>
    /// Converts millimetres to meters: (1200, 20, 600) becomes (1.2, 0.02, 0.6).
    /// </summary>
    private static Vector3[] MMToMArray(List<Vector3> target)
    {
        Vector3[] ms = new Vector3[target.Count];
        for (int i = 0; i < target.Count; i++)
        {
            var mms = target[i];
            ms[i] = new Vector3(mms.x / 1000f, mms.y / 1000f,mms.z / 1000f);
        }
        return ms;
    }
}
