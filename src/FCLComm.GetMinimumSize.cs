using System.Collections.Generic;
using UnityEngine;

public partial class FCLComm
{
    /// <summary>
    /// 得到最小尺寸: the smallest width, height and depth (mm) that mgc may be zoomed to. An axis
    /// that does not stretch keeps its size; one that stretches goes down to minSize. With
    /// includeChilds, the direct child components' minimums count as well.
    /// </summary>
    public static Vector3Int GetMinimumSize(ModelGroupCtl mgc, bool includeChilds = false)
    {
        Vector3Int min = new Vector3Int(mgc.isStretch_X ? minSize : mgc.zoomWidth,
            mgc.isStretch_Y ? minSize : mgc.zoomHigh,
            mgc.isStretch_Z ? minSize : mgc.zoomThick);
        if (includeChilds)
        {
            List<ModelGroupCtl> childs = mgc.GetChildsComponent<ModelGroupCtl>(false, false);
            foreach (ModelGroupCtl child in childs)
            {
                if (child == mgc)
                    continue;
                Vector3Int c = GetMinimumSize(child, true);
                min = new Vector3Int(Mathf.Max(min.x, c.x), Mathf.Max(min.y, c.y), Mathf.Max(min.z, c.z));
            }
        }
        return min;
    }
}
