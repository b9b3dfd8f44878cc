/*
 * Builds a slab under a wall, placed Thickness units below the layer start height. The wall's
 * bottom outline becomes a flat face, and each of the wall's six side plane paths is swept along a
 * short profile to form the edges. All geometry is gathered into one set of vertex, index and UV
 * lists and passed to InitMesh once.
 */
using System.Collections.Generic;
using HelperClass;
using UnityEngine;

public class NewWallBottomThicknessMesh : NewMeshOther
{
    private const int Thickness = 100;

    public override void Init()
    {
        var house = FindMngByParents<NewHouseOneLayerMng>();
        var wall = FindMngByParents<NewWallMng>();
        if (house == null || wall == null) return;

        var startH = house.GetLayerStartHeight();
        ApplyMaterialDefualt();

        var vs = new List<Vector3>();
        var ts = new List<int>();
        var uvs = new List<Vector2>();

        // Bottom Mesh from Wall
        var downMesh = wall.GetBottomMesh();
        if (downMesh != null && downMesh.vector3s_mm != null && downMesh.triangles != null)
        {
            var uvList = V32Helper.Vector3ToVector2UpDown(downMesh.vector3s_mm);
            var newvs = V32Helper.Vector2ToVector3UpDown(uvList, startH - Thickness);
            vs.AddRange(newvs);
            // Indices are added without an offset, which is correct only because vs is still empty
            // at this point.
            ts.AddRange(downMesh.triangles);
            uvs.AddRange(uvList);
        }

        // Side planes from Wall
        var jiemians = new List<List<Vector2>>
        {
            new List<Vector2> { new Vector2(0, 0), new Vector2(0, -Thickness) }
        };

        void ProcessPlaneNoHoles(NewWallPlaneMng plane)
        {
            if (plane == null) return;
            var points = plane.GetLastPath();
            if (points != null && points.Count >= 2)
            {
                var pt = new List<Vector2>();
                pt.AddRange(points);
                // Each path is extended by mirroring its end neighbours: for example, a path
                // (0,0),(10,0) gains (-10,0) in front and (20,0) behind. These two points are
                // split off below as start and end, so only the original points are swept.
                pt.Insert(0, points[0] + (points[0] - points[1]));
                pt.Add(points[points.Count - 1] + (points[points.Count - 1] - points[points.Count - 2]));
                var pt3d = V32Helper.Vector2ToVector3UpDown(pt, startH - Thickness);
                var start = pt3d[0];
                var end = pt3d[pt3d.Count - 1];
                pt3d.RemoveAt(0);
                pt3d.RemoveAt(pt3d.Count - 1);
                PathMeshHelper.GetMeshData(pt3d, jiemians, null, Vector3.down, start, end, ref vs, ref ts, ref uvs, length, width, 0);
            }
        }

        ProcessPlaneNoHoles(wall.GetPlaneDown());
        ProcessPlaneNoHoles(wall.GetPlaneUp());
        ProcessPlaneNoHoles(wall.GetPlaneLeftDown());
        ProcessPlaneNoHoles(wall.GetPlaneLeftUp());
        ProcessPlaneNoHoles(wall.GetPlaneRightDown());
        ProcessPlaneNoHoles(wall.GetPlaneRightUp());

        InitMesh(vs, ts, uvs, true);
    }
}
