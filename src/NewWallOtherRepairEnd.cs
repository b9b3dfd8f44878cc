/*
 * Builds one closed block from the repair-end data of NewWallHideShowMng. The repair-end polygon
 * becomes a cap at the layer top (sh + h) and again, with reversed winding, at the layer start
 * (sh). A two-point profile of height h is swept along the repair-end path to form the sides. Each
 * cap adds its 2D points once to vs (lifted) and once to uvs, so both lists stay the same length
 * up to InitMesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewWallOtherRepairEnd : NewMeshOther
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
        if (mng3.vs_repair_end_mm == null || mng3.ts_repair_end_mm == null || mng3.pol_repair_end_mm == null)
            return;
        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        // vs is still empty, so the top cap's indices from ts_repair_end_mm need no offset.
        List<Vector3> temp = V32Helper.Vector2ToVector3UpDown(mng3.vs_repair_end_mm, sh + h);
        vs.AddRange(temp);
        ts.AddRange(mng3.ts_repair_end_mm);
        uvs.AddRange(mng3.vs_repair_end_mm);
        //也填充反面
        int count = vs.Count;
        // The bottom copy's triangle indices are reversed so its winding flips against the top face, and its
        // triangles are offset by count so they index the second half of vs.
        temp = V32Helper.Vector2ToVector3UpDown(mng3.vs_repair_end_mm, sh);
        vs.AddRange(temp);
        List<int> tsBack = new List<int>(GeometryHelper.AddNumber(mng3.ts_repair_end_mm, count));
        tsBack.Reverse();
        ts.AddRange(tsBack);
        uvs.AddRange(mng3.vs_repair_end_mm);
        List<List<Vector2>> jiemians = new List<List<Vector2>>()
        {
            new List<Vector2>()
            {
                new Vector2(0,0),
                new Vector2(0,h)
            }
        };
        List<Vector3> pathTemp = V32Helper.Vector2ToVector3UpDown(mng3.pol_repair_end_mm, sh);
        // This mirrors the second point through the first (2·p0 − p1): if p0 and p1 are 1000
        // apart, startCtrl lies 1000 beyond p0 on the same line. endCtrl does the same at the far
        // end, so the path needs at least two points.
        Vector3 startCtrl = pathTemp[0] + (pathTemp[0] - pathTemp[1]);
        Vector3 endCtrl = pathTemp[pathTemp.Count - 1] + (pathTemp[pathTemp.Count - 1] - pathTemp[pathTemp.Count - 2]);
        PathMeshHelper.GetMeshData(pathTemp, jiemians, null, Vector3.up, startCtrl, endCtrl, ref vs, ref ts, ref uvs, 1000, 1000, 0);
        InitMesh(vs, ts, uvs, true);
    }
}
