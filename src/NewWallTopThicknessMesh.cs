/*
 * Thickens the wall top. The top mesh of NewWallMng is flattened to 2D and placed as a cap at sh +
 * h + Thickness. Then a profile spanning 0..Thickness is swept at sh + h along the last path of
 * each of six wall planes. A missing top mesh, a null plane or a path under two points is each
 * skipped on its own, so any subset of these pieces can end up in the one mesh given to InitMesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewWallTopThicknessMesh : NewMeshOther
{
    const int Thickness = 100;

    public override void Init()
    {
        NewHouseOneLayerMng mng1 = FindMngByParents<NewHouseOneLayerMng>();
        NewWallMng mng2 = FindMngByParents<NewWallMng>();
        if (mng1 == null || mng2 == null)
            return;

        float sh = mng1.GetLayerStartHeight();
        float h = mng1.GetLayerHeight();

        ApplyMaterialDefualt();
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();

        NewWallTopMesh mesh = mng2.GetTopMesh();
        // The cap is added first, while vs is empty, so mesh.triangles index it without an offset.
        if (mesh != null && mesh.vector3s_mm != null && mesh.triangles != null)
        {
            List<Vector2> topVs = V32Helper.Vector3ToVector2UpDown(mesh.vector3s_mm);
            List<Vector3> temp = V32Helper.Vector2ToVector3UpDown(topVs, sh + h + Thickness);
            vs.AddRange(temp);
            ts.AddRange(mesh.triangles);
            uvs.AddRange(topVs);
        }

        List<List<Vector2>> jiemians = new List<List<Vector2>>()
        {
            new List<Vector2>()
            {
                new Vector2(0,0),
                new Vector2(0,Thickness)
            }
        };
        // The closure writes into vs, ts and uvs and reads jiemians, sh and h, so it must run only
        // after all of them are set.
        Action<NewWallPlaneMng> action = new Action<NewWallPlaneMng>(
            (plane)=>
            {
                if (plane != null)
                {
                    List<Vector2> path1 = plane.GetLastPath();
                    if (path1 != null && path1.Count >= 2)
                    {
                        List<Vector2> pathTemp = new List<Vector2>();
                        pathTemp.AddRange(path1);
                        // For path1 (0,0),(1000,0), this gives (-1000,0),(0,0),(1000,0),(2000,0):
                        // each end gets an extra point that mirrors its neighbour.
                        pathTemp.Insert(0, path1[0] + (path1[0] - path1[1]));
                        pathTemp.Add(path1[path1.Count - 1] + (path1[path1.Count - 1] - path1[path1.Count - 2]));

                        List<Vector3> pathTemp1 = V32Helper.Vector2ToVector3UpDown(pathTemp, sh + h);
                        // Takes the tangent controls from the extended list before the extra
                        // points are removed. Start uses the first (mirrored) entry and end uses
                        // the last (mirrored) entry.
                        Vector3 startCtrl = pathTemp1[0];
                        Vector3 endCtrl = pathTemp1[pathTemp1.Count - 1];

                        pathTemp1.RemoveAt(0);
                        pathTemp1.RemoveAt(pathTemp1.Count - 1);
                        PathMeshHelper.GetMeshData(pathTemp1, jiemians, null, Vector3.up, startCtrl, endCtrl, ref vs, ref ts, ref uvs,
                        length, width, 0);
                    }
                }
            });
        // Planes are swept in this fixed order, and each call adds to the same lists.
        action(mng2.GetPlaneDown());
        action(mng2.GetPlaneUp());
        action(mng2.GetPlaneLeftDown());
        action(mng2.GetPlaneLeftUp());
        action(mng2.GetPlaneRightDown());
        action(mng2.GetPlaneRightUp());
        InitMesh(vs, ts, uvs, true);
    }
}
