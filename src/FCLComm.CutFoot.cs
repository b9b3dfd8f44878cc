using UnityEngine;
using System.Collections.Generic;
using System;
using static ModelViewer;
public partial class FCLComm
{
    /// <summary>
    /// 切脚: every outer frame that the box (world min and max points, metres) runs into gets a
    /// cut-foot part (ConfigInfo.CutFootID, a 切角) filling the shared space, so the cabinet
    /// clears the beam or column. callBack is told at once whether any frame is cut; the parts
    /// come in as their model loads.
    /// </summary>
    public static void CutFootFun(List<Vector3> minAndMax, List<ModelGroupCtl> frames, Action<bool> callBack)
    {
        BelraDor.BasicComponent cutFoot = ConfigDataManger.Instance.GetLocalComponentDicForID(Config.ConfigInfo.CutFootID);
        if (cutFoot == null || minAndMax == null || minAndMax.Count < 2 || frames == null)
        {
            callBack?.Invoke(false);
            return;
        }
        bool isCut = false;
        foreach (var frame in frames)
        {
            if (frame == null || frame.componentType != ModelClass.ComponentType.外框)
            {
                continue;
            }
            // The box goes into the frame's own space, where it is cut down to the frame's box.
            List<Vector3> local = frame.GetMinAndMaxPoint(true);
            Vector3 min = frame.thisTran.InverseTransformPoint(minAndMax[0]);
            Vector3 max = min;
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? minAndMax[0].x : minAndMax[1].x, (i & 2) == 0 ? minAndMax[0].y : minAndMax[1].y, (i & 4) == 0 ? minAndMax[0].z : minAndMax[1].z);
                Vector3 p = frame.thisTran.InverseTransformPoint(corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            min = Vector3.Max(min, local[0]);
            max = Vector3.Min(max, local[1]);
            Vector3 size = (max - min) * 1000;
            if (Mathf.RoundToInt(size.x) <= 0 || Mathf.RoundToInt(size.y) <= 0 || Mathf.RoundToInt(size.z) <= 0)
            {
                continue;
            }
            isCut = true;
            AddComponent(cutFoot, frame, (ModelGroupCtl mgc) =>
            {
                if (mgc == null)
                {
                    return;
                }
                // A 切角 stands on its front face: its position is the centre less half its depth.
                Vector3 pos = (min + max) / 2 - new Vector3(0, 0, size.z / 2000);
                SetModelGroupCtlInfo(mgc, pos: pos, width: Mathf.RoundToInt(size.x), high: Mathf.RoundToInt(size.y), thick: Mathf.RoundToInt(size.z), isLocal: true, compulsory: true);
            });
        }
        callBack?.Invoke(isCut);
    }

    /// <summary>
    /// 切脚 for a prism of the house plan: its outline (plan millimetres, y of the plan is z of the
    /// scene) between the two heights cuts the outer frames of the scene, as CutFootFun does.
    /// </summary>
    public static void CutFootFunScene(List<Vector2> pol_mm, int start_mm, int end_mm, Action<bool> callBack)
    {
        Transform root = ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());
        if (pol_mm == null || pol_mm.Count < 3 || root == null || root.GetComponent<ModelGroupCtl>() == null)
        {
            callBack?.Invoke(false);
            return;
        }
        List<Vector3> minAndMax = new List<Vector3>();
        minAndMax.Add(new Vector3(GeometryHelper.GetMinX(pol_mm), start_mm, GeometryHelper.GetMinY(pol_mm)) / 1000);
        minAndMax.Add(new Vector3(GeometryHelper.GetMaxX(pol_mm), end_mm, GeometryHelper.GetMaxY(pol_mm)) / 1000);
        CutFootFun(minAndMax, root.GetComponent<ModelGroupCtl>().GetMGCsForChildOnType(ModelClass.ComponentType.外框, false, false), callBack);
    }
}
