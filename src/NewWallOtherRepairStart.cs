/*
 * Builds the same closed block as the repair-end mesh, but from the repair-start fields. The
 * repair-start polygon is capped at sh + h and, with reversed winding, at sh. A profile of height
 * h is swept along the repair-start path between the two caps. If any of the three repair-start
 * lists is missing, the mesh stays cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewWallOtherRepairStart : NewMeshOther
{
    public override void Init()
    {
        ClearMesh();
        NewHouseOneLayerMng mng1 = FindMngByParents<NewHouseOneLayerMng>();
        NewWallMng mng2 = FindMngByParents<NewWallMng>();
        NewWallHideShowMng mng3 = FindMngByParents<NewWallHideShowMng>();
        if (mng1 == null || mng2 == null || mng3 == null)
            return;
        float sh = mng1.GetLayerStartHeight();
        float h = mng1.GetLayerHeight();
        ApplyMaterialDefualt();
        if (mng3.vs_repair_start_mm == null || mng3.ts_repair_start_mm == null || mng3.pol_repair_start_mm == null)
            return;
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        List<Vector3> temp = V32Helper.Vector2ToVector3UpDown(mng3.vs_repair_start_mm, sh + h);
        vs.AddRange(temp);
        ts.AddRange(mng3.ts_repair_start_mm);
        uvs.AddRange(mng3.vs_repair_start_mm);
        //也填充反面
        int count = vs.Count;
        temp = V32Helper.Vector2ToVector3UpDown(mng3.vs_repair_start_mm, sh);
        vs.AddRange(temp);
        List<int> tsBack = new List<int>(GeometryHelper.AddNumber(mng3.ts_repair_start_mm, count));
        tsBack.Reverse();
        ts.AddRange(tsBack);
        uvs.AddRange(mng3.vs_repair_start_mm);
        List<List<Vector2>> jiemians = new List<List<Vector2>>()
        {
            new List<Vector2>()
            {
                new Vector2(0,0),
                new Vector2(0,h)
            }
        };
        List<Vector3> pathTemp = V32Helper.Vector2ToVector3UpDown(mng3.pol_repair_start_mm, sh);
        Vector3 startCtrl = pathTemp[0] + (pathTemp[0] - pathTemp[1]);
        Vector3 endCtrl = pathTemp[pathTemp.Count - 1] + (pathTemp[pathTemp.Count - 1] - pathTemp[pathTemp.Count - 2]);
        // vs, ts and uvs are passed by ref, so the side surface lands in the same lists as the two
        // caps.
        PathMeshHelper.GetMeshData(pathTemp, jiemians, null, Vector3.up, startCtrl, endCtrl, ref vs, ref ts, ref uvs, 1000, 1000, 0);
        InitMesh(vs, ts, uvs, true);
    }
}
