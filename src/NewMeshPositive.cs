/*
 * Builds the geometry of the plates below and above a PC window opening, and of a wall's
 * underside. Each plate's Init fills three shared lists (vertices, triangle indices, UVs) first
 * with two flat horizontal faces from TakePlaneMesh, then with a profile swept round the outline
 * by TakeRoundMesh, and passes them to InitMesh. Both steps re-read the owning NewWindowPCMng, its
 * CWindowPC data and its polygon, and add nothing when any is null or the outline has under three
 * points. FindBortherMesh lists neighbouring meshes taken from the window manager found among the
 * parents.
 */
using UnityEngine;
using System.Collections.Generic;
using HelperClass;

public class NewPCDownPlateMesh : NewCustomMesh
{
    public override void Init()
    {
        CheckCreateProducts(1);
        // The mesh data is built and applied only when FindMaterailDefault runs this callback.
        FindMaterailDefault(this, () =>
        {
            var vs = new List<Vector3>();
            var ts = new List<int>();
            var uvs = new List<Vector2>();

            // Plane faces are appended first, so the swept edge's vertices follow them in the
            // shared lists.
            TakePlaneMesh(ref vs, ref ts, ref uvs);
            TakeRoundMesh(ref vs, ref ts, ref uvs);

            InitMesh(vs, ts, uvs);
        });
    }

    /// <summary>
    /// Adds a face facing up at the sill top and one facing down hd lower, both from the
    /// FindPCPlateDown outline.
    /// </summary>
    protected void TakePlaneMesh(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        NewWindowPCMng wall = GetBelong<NewWindowPCMng>();

        if (wall == null)
            return;

        Data.House.Client.CWindowPC windowpc = wall.GetDataRef<Data.House.Client.CWindowPC>();

        if (windowpc == null)
            return;

        var polygon = wall.GetPCPolygon();

        if (polygon == null)
            return;

        var height = wall.GetLayerStartHeight();

        var points = polygon.FindPCPlateDown();

        if (points == null || points.Count < 3)
            return;

        // Example: layer start 3000, start_high 900 and hd 20 give faces at 3900 (facing up) and
        // 3880 (facing down), each rounded to whole units.
        int hd = windowpc.GetCoatHD();
        var down_height = Mathf.RoundToInt(height + windowpc.start_high);
        var up_height = Mathf.RoundToInt(height + windowpc.start_high - hd);

        // The empty list passes no inner outlines to the plane tool.
        PlaneMeshTool_.GetPlaneInfoUpDown(down_height, points, new List<List<Vector2>>(), Vector3.up, 0, length,width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV(),ref vs,ref ts,ref uvs);
        PlaneMeshTool_.GetPlaneInfoUpDown(up_height, points, new List<List<Vector2>>(), -Vector3.up, 0, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV(), ref vs, ref ts, ref uvs);
    }

    /// <summary>
    /// Sweeps the default round profile, sized by -hd, along the closed plate outline at the
    /// sill-top height and appends the result.
    /// </summary>
    protected void TakeRoundMesh(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        NewWindowPCMng wall = GetBelong<NewWindowPCMng>();

        if (wall == null)
            return;

        Data.House.Client.CWindowPC windowpc = wall.GetDataRef<Data.House.Client.CWindowPC>();

        if (windowpc == null)
            return;

        var polygon = wall.GetPCPolygon();

        if (polygon == null)
            return;

        var height = wall.GetLayerStartHeight();

        var points = polygon.FindPCPlateDown();

        if (points == null || points.Count < 3)
            return;

        var p_height = Mathf.RoundToInt(height + windowpc.start_high);
        var p_points = new List<Vector2>();
        
        // The outline is copied so that reversing it leaves the polygon's own list untouched.
        p_points.AddRange(points);

        // When CheckWiwse reports true the copy is reversed, so every outline is swept in the same
        // winding.
        if (GeometryHelper.CheckWiwse(points))
        {
            p_points.Reverse();
        }

        var p_vector = V32Helper.Vector2ToVector3UpDown(p_points, p_height);

        if (p_vector.Count < 2)
            return;

        if (p_vector.Count == 2 && GeometryHelper.CheckEqual(p_vector[0], p_vector[2]))
            return;

        // Repeating the first point closes the loop, so the sweep also covers the edge from the
        // last point back to the first.
        p_vector.Add(p_vector[0]);

        Vector3 up = Vector3.up;

        int hd = windowpc.GetCoatHD();

        var profile = PCProfileBase.Get(PCRoundProfileType.e_default, -hd, "");

        var path = profile.GetPaths();
        var path_pol = profile.GetPathsClosePol();
        var temp_vs  = new List<Vector3>();
        var temp_ts  = new List<int>();
        var temp_uvs = new List<Vector2>();

        const float sangle =90f;

        // The second-to-last entry (the last distinct point) and p_vector[1] are the neighbours of
        // the start point, letting the first corner be joined like the others.
        PathMeshHelper.GetMeshData(p_vector, path, path_pol, up, p_vector[p_vector.Count - 2], p_vector[1], ref temp_vs, ref temp_ts, ref temp_uvs, length, width, sangle);

        // The swept mesh's indices start at 0; they are shifted by the current vertex count, e.g.
        // with 8 vertices already present index 0 becomes 8.
        var index = vs.Count;

        vs.AddRange(temp_vs);
        ts.AddRange(GeometryHelper.AddNumber( temp_ts, index));
        uvs.AddRange(temp_uvs);
    }

    /// <summary>
    /// Returns the up and down managers, then the GetZdyRoot of the left and right kits, in that
    /// order, skipping anything null.
    /// </summary>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        var list = new List<NewCustomMesh>();

        NewWindowPCMng belong = FindMngByParents<NewWindowPCMng>();

        if (belong != null)
        {
            var upmng = belong.GetUpMng();
            var downmng = belong.GetDownMng();
            var leftmng = belong.GetLeftMng();
            var rightmng = belong.GetRightMng();

            if (upmng != null)
                list.Add(upmng);

            if (downmng != null)
                list.Add(downmng);


            if (leftmng != null)
            {
                var kit =  leftmng.GetKit();

                // A side kit counts only when CheckIsClear returns true.
                if (kit != null && kit.CheckIsClear())
                {
                    var zdy = kit.GetZdyRoot();
                    if (zdy != null)
                    list.Add(zdy);
                }
            }

            if (rightmng != null)
            {
                var kit = rightmng.GetKit();

                if (kit != null && kit.CheckIsClear())
                {
                    var zdy = kit.GetZdyRoot();
                    if (zdy != null)
                        list.Add(zdy);
                }
            }
        }
        return list;
    }
}

/// <summary>
/// Same build as the lower plate, but for the head: one face facing up from FindPCPlateUpUp and one
/// facing down from FindPCPlateUpDown.
/// </summary>
public class NewPCUpPlateMesh : NewCustomMesh
{
    public override void Init()
    {
        CheckCreateProducts(1);
        FindMaterailDefault(this, () =>
        {
            var vs = new List<Vector3>();
            var ts = new List<int>();
            var uvs = new List<Vector2>();

            TakePlaneMesh(ref vs, ref ts, ref uvs);
            TakeRoundMesh(ref vs, ref ts, ref uvs);

            InitMesh(vs, ts, uvs);
        });
    }

    protected void TakePlaneMesh(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        NewWindowPCMng wall = GetBelong<NewWindowPCMng>();

        if (wall == null)
            return;

        Data.House.Client.CWindowPC windowpc = wall.GetDataRef<Data.House.Client.CWindowPC>();

        if (windowpc == null)
            return;

        var polygon = wall.GetPCPolygon();

        if (polygon == null)
            return;

        var height = wall.GetLayerStartHeight();

        var plane_up_points = polygon.FindPCPlateUpUp();

        if (plane_up_points == null || plane_up_points.Count < 3)
            return;

        var plane_down_points = polygon.FindPCPlateUpDown();

        if (plane_down_points == null || plane_down_points.Count < 3)
            return;

        // Example: layer start 3000, start_high 900, high 1500 and hd 20 put the upper face at
        // 5420 and the lower one at 5400.
        int hd = windowpc.GetCoatHD();

       var up_height = Mathf.RoundToInt(height + windowpc.start_high + windowpc.high + hd);
       var down_height = Mathf.RoundToInt(height + windowpc.start_high + windowpc.high);

        PlaneMeshTool_.GetPlaneInfoUpDown(up_height, plane_up_points, new List<List<Vector2>>(), Vector3.up, 0, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV(), ref vs, ref ts, ref uvs);
        PlaneMeshTool_.GetPlaneInfoUpDown(down_height, plane_down_points, new List<List<Vector2>>(), -Vector3.up, 0, length, width, GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV(), ref vs, ref ts, ref uvs);
    }

    protected void TakeRoundMesh(ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        NewWindowPCMng wall = GetBelong<NewWindowPCMng>();

        if (wall == null)
            return;

        Data.House.Client.CWindowPC windowpc = wall.GetDataRef<Data.House.Client.CWindowPC>();

        if (windowpc == null)
            return;

        var polygon = wall.GetPCPolygon();

        if (polygon == null)
            return;

        var height = wall.GetLayerStartHeight();
        
        // Only the upper outline is swept, at the raised height of the top face.
        var plane_up_points = polygon.FindPCPlateUpUp();

        if (plane_up_points == null || plane_up_points.Count < 3)
            return;

        int hd = windowpc.GetCoatHD();

        var up_height = Mathf.RoundToInt(height + windowpc.start_high + windowpc.high + hd);

        var p_points = new List<Vector2>();

        p_points.AddRange(plane_up_points);

        if (GeometryHelper.CheckWiwse(plane_up_points))
        {
            p_points.Reverse();
        }

        var p_vector = V32Helper.Vector2ToVector3UpDown(p_points, up_height);

        if (p_vector.Count < 2)
            return;

        if (p_vector.Count == 2 && GeometryHelper.CheckEqual(p_vector[0], p_vector[2]))
            return;

        p_vector.Add(p_vector[0]);

        Vector3 up = Vector3.up;

        var profile = PCProfileBase.Get(PCRoundProfileType.e_default, -hd, "");

        var path = profile.GetPaths();
        var path_pol = profile.GetPathsClosePol();
        var temp_vs  = new List<Vector3>();
        var temp_ts  = new List<int>();
        var temp_uvs = new List<Vector2>();

        const float angle =90f;

        PathMeshHelper.GetMeshData(p_vector, path, path_pol, up, p_vector[p_vector.Count - 2], p_vector[1], ref temp_vs, ref temp_ts, ref temp_uvs, length, width, angle);

        var index = vs.Count;

        vs.AddRange(temp_vs);
        ts.AddRange(GeometryHelper.AddNumber(temp_ts, index));
        uvs.AddRange(temp_uvs);
    }

    /// <summary>
    /// Neighbour lookup is identical to the lower plate's.
    /// </summary>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        var list = new List<NewCustomMesh>();

        NewWindowPCMng belong = FindMngByParents<NewWindowPCMng>();

        if (belong != null)
        {
            var upmng = belong.GetUpMng();
            var downmng = belong.GetDownMng();
            var leftmng = belong.GetLeftMng();
            var rightmng = belong.GetRightMng();

            if (upmng != null)
                list.Add(upmng);

            if (downmng != null)
                list.Add(downmng);


         
                if (leftmng != null)
                {
                    var kit = leftmng.GetKit();

                    if (kit != null && kit.CheckIsClear())
                    {
                        var zdy = kit.GetZdyRoot();
                        if (zdy != null)
                            list.Add(zdy);
                    }
                }

                if (rightmng != null)
                {
                    var kit = rightmng.GetKit();

                    if (kit != null && kit.CheckIsClear())
                    {
                        var zdy = kit.GetZdyRoot();
                        if (zdy != null)
                            list.Add(zdy);
                    }
                }
        }
        return list;
    }
}


/// <summary>
/// Triangulates each outline from the wall's polygon dictionary into one downward-facing mesh just
/// below the layer's start height.
/// </summary>
public class NewWallDownMesh : NewMeshOther
{
    public override void Init()
    {
        NewHouseOneLayerMng layer = FindMngByParents<NewHouseOneLayerMng>();

        NewWallMng     wall  =  GetBelong<NewWallMng>();
      
        if (layer == null || wall == null)
            return;

        var height       = layer.GetLayerStartHeight();
        var layer_height = layer.GetLayerHeight();

        // The material is applied before the dictionary check, so a null dictionary leaves the
        // material set but builds no mesh.
        ApplyMaterialDefualt();

        var polygon_dic = wall.FindPolygonsDic();

        if (polygon_dic == null)
            return;

        var vs  = new List<Vector3>();
        var ts  = new List<int>();
        var uvs = new List<Vector2>();

        foreach (var item in polygon_dic)
        {
            var brim = item.Key;
            var polygon = item.Value;

            // Outlines with fewer than three points cannot form a triangle and are skipped.
            if (brim == null || brim.Count < 3)
                continue;

            PlaneHelper.p2t.GetTrianglesNew(brim, polygon, (p, t) =>
            {
                if (p != null && t != null)
                {
                    // Indices are offset by vs.Count before the new vertices are added, so they
                    // point at the vertices appended on the next line.
                    ts.AddRange(GeometryHelper.AddNumber(t, vs.Count));
                    // Vertices sit one unit under the layer start height.
                    vs.AddRange(V32Helper.Vector2ToVector3UpDown(p, height - 1f));
                    // UVs are the raw 2D outline coordinates.
                    uvs.AddRange(p);
                }
            });
        }
        // Triangles are reordered against Vector3.down after all outlines are merged, so the whole
        // mesh is sorted in one pass.
        PlaneHelper.Plane.TakePlaneTrianglesSort(vs, Vector3.down, ref ts);
        InitMesh(vs, ts, uvs);
    }
}
/// <summary>
/// Adds no members; all behaviour comes from NewMeshBase.
/// </summary>
public class NewWallHideMesh : NewMeshBase
{

}
