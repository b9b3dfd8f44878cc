/*
 * Builds a slab of Thickness (100) directly below the layer start from the repair-end data. One
 * cap of the repair-end polygon sits at sh − Thickness, and a profile spanning 0..Thickness is
 * swept along the repair-end path from that same height. There is no upper cap; with sh = 3000,
 * for example, the cap sits at 2900.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewWallOtherRepairEndThickBottom : NewMeshOther
{
    const int Thickness = 100;

    public override void Init()
    {
        ClearMesh();
        NewHouseOneLayerMng mng1 = FindMngByParents<NewHouseOneLayerMng>();
        NewWallMng mng2 = FindMngByParents<NewWallMng>();
        NewWallHideShowMng mng3 = FindMngByParents<NewWallHideShowMng>();
        if (mng1 == null || mng2 == null || mng3 == null)
            return;
        float sh = mng1.GetLayerStartHeight();
        ApplyMaterialDefualt();
        if (mng3.vs_repair_end_mm == null || mng3.ts_repair_end_mm == null || mng3.pol_repair_end_mm == null)
            return;
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        List<Vector3> temp = V32Helper.Vector2ToVector3UpDown(mng3.vs_repair_end_mm, sh - Thickness);
        vs.AddRange(temp);
        ts.AddRange(mng3.ts_repair_end_mm);
        // Reversing the whole index list flips every triangle's winding: [0,1,2,3,4,5] becomes
        // [5,4,3,2,1,0], that is, triangles (5,4,3) and (2,1,0). This is correct only because ts
        // holds nothing but this cap so far.
        ts.Reverse();
        uvs.AddRange(mng3.vs_repair_end_mm);

        List<List<Vector2>> jiemians = new List<List<Vector2>>()
        {
            new List<Vector2>()
            {
                new Vector2(0,0),
                new Vector2(0,Thickness)
            }
        };
        List<Vector3> pathTemp = V32Helper.Vector2ToVector3UpDown(mng3.pol_repair_end_mm, sh - Thickness);
        Vector3 startCtrl = pathTemp[0] + (pathTemp[0] - pathTemp[1]);
        Vector3 endCtrl = pathTemp[pathTemp.Count - 1] + (pathTemp[pathTemp.Count - 1] - pathTemp[pathTemp.Count - 2]);
        PathMeshHelper.GetMeshData(pathTemp, jiemians, null, Vector3.up, startCtrl, endCtrl, ref vs, ref ts, ref uvs, 1000, 1000, 0);

        InitMesh(vs, ts, uvs, true);
    }
}
