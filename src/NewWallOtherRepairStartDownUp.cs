/*
 * Builds a two-sided cap for the repair-start polygon with no sides: one copy at sh and one,
 * reversed, at sh + h. It stops when NewWallMng has no polygon areas or when the repair-start
 * vertices or triangles are missing. The path field is not read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewWallOtherRepairStartDownUp : NewMeshOther
{
    public override void Init()
    {
        ClearMesh();
        NewHouseOneLayerMng mng1 = FindMngByParents<NewHouseOneLayerMng>();
        NewWallMng mng2 = FindMngByParents<NewWallMng>();
        NewWallHideShowMng mng3 = FindMngByParents<NewWallHideShowMng>();
        if (mng1 == null || mng2 == null || mng3 == null)
            return;
        if (mng2.GetPolygonAreas() == null)
            return;
        float sh = mng1.GetLayerStartHeight();
        float h = mng1.GetLayerHeight();
        ApplyMaterialDefualt();
        if (mng3.vs_repair_start_mm == null || mng3.ts_repair_start_mm == null)
            return;
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        // vs is empty at this point, so the floor copy's indices go in unshifted, and count below
        // equals its vertex count.
        List<Vector3> temp = V32Helper.Vector2ToVector3UpDown(mng3.vs_repair_start_mm, sh);
        vs.AddRange(temp);
        ts.AddRange(mng3.ts_repair_start_mm);
        uvs.AddRange(mng3.vs_repair_start_mm);
        //也填充反面
        int count = vs.Count;
        // The ceiling copy's reversed triangle indices flip orientation relative to the floor face.
        temp = V32Helper.Vector2ToVector3UpDown(mng3.vs_repair_start_mm, sh + h);
        vs.AddRange(temp);
        List<int> tsBack = new List<int>(GeometryHelper.AddNumber(mng3.ts_repair_start_mm, count));
        tsBack.Reverse();
        ts.AddRange(tsBack);
        uvs.AddRange(mng3.vs_repair_start_mm);
        InitMesh(vs, ts, uvs, true);
    }
}
