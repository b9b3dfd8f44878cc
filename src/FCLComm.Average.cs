/*
 * Read-only checks on a selection of ModelGroupCtl items, used to allow or refuse layout commands
 * such as merging and spreading parts evenly. The merge and average checks build on the same-type,
 * same-direction, same-column-cabinet and same-position helpers further down. Those helpers
 * compare every item against the first one. Nothing is modified or cached; each call reads the
 * current component types, transforms, parent links and layout positions of the items it is given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ModelClass;
using PELDALIA.RoomScene;
using UIClass;
//201909103
public partial class FCLComm
{
    /// <summary>
    /// A selection merges only when it has at least two items of one allowed type, and all items
    /// (or, for 抽面, their 外抽 or 内抽 parents) share one parent and face the same way as the first
    /// selected item. Their rectangles must also nearly fill one rectangle.
    /// </summary>
    public static bool CanMerge(List<ModelGroupCtl> selectMgcs)
    {
        if (selectMgcs.Count <= 1)
        {
            return false;
        }
        if (!IsSameComponentType(selectMgcs))
        {
            return false;
        }
        ModelClass.ComponentType type = selectMgcs[0].componentType;
        //同一组对象朝向一致
        Vector3 forward = selectMgcs[0].thisTran.forward;
        if (type != ModelClass.ComponentType.外框 &&
                type != ModelClass.ComponentType.平开门 &&
                type != ModelClass.ComponentType.外抽 &&
                type != ModelClass.ComponentType.内抽 &&
                type != ModelClass.ComponentType.抽面 &&
                type != ModelClass.ComponentType.护墙板 &&
                type != ModelClass.ComponentType.平竖
            )
        {
            return false;
        }
        List<ModelGroupCtl> targetmgcs = new List<ModelGroupCtl>();
        // Each 抽面 item is replaced by its drawer parent, so the drawers are measured rather than
        // the fronts. A front without a 外抽 or 内抽 parent is dropped, and if none remain, the empty
        // check below returns false.
        if (type == ModelClass.ComponentType.抽面)
        {
            foreach (var mgc in selectMgcs)
            {
                if (mgc.parentModelGroupCtl != null)
                {
                    if (mgc.parentModelGroupCtl.componentType == ModelClass.ComponentType.外抽 ||
                            mgc.parentModelGroupCtl.componentType == ModelClass.ComponentType.内抽
                        )
                    {
                        targetmgcs.Add(mgc.parentModelGroupCtl);
                    }
                }
            }
        }
        else
        {
            targetmgcs.AddRange(selectMgcs);
        }
        List<RectTransfromData> datas = new List<RectTransfromData>();
        foreach (ModelGroupCtl mgc in targetmgcs)
        {
            if (targetmgcs[0].parentModelGroupCtl != mgc.parentModelGroupCtl || forward != mgc.thisTran.forward)
            {
                return false;
            }
            // Each rectangle is taken relative to the first target's transform, so all of them
            // share one 2D frame.
            datas.Add(mgc.GetRectTransfromData(true, targetmgcs[0].thisTran));
        }
        if (datas.Count == 0)
        {
            return false;
        }
        // One bounding rectangle grows around all the rectangles while their own areas are summed.
        Vector2 minPoint = datas[0].GetMinPoint();
        Vector2 maxPoint = datas[0].GetMaxPoint();
        float totalArea = 0;
        foreach (RectTransfromData data in datas)
        {
            Vector2 cMinPoint = data.GetMinPoint();
            Vector2 cMaxPoint = data.GetMaxPoint();
            if (minPoint.x > cMinPoint.x)
            {
                minPoint.x = cMinPoint.x;
            }
            if (minPoint.y > cMinPoint.y)
            {
                minPoint.y = cMinPoint.y;
            }
            if (maxPoint.x < cMaxPoint.x)
            {
                maxPoint.x = cMaxPoint.x;
            }
            if (maxPoint.y < cMaxPoint.y)
            {
                maxPoint.y = cMaxPoint.y;
            }
            totalArea += data.Height * data.Width;
        }
        float area = (maxPoint.x - minPoint.x) * (maxPoint.y - minPoint.y);
        //能否合并
        float intensity = (maxPoint.x - minPoint.x + maxPoint.y - minPoint.y) * 5;
        // The items merge when the bounding area and the summed area differ by less than five
        // times the bounding width plus height, which allows small gaps or overlaps. Example: two
        // 400 by 600 parts with a gap of 10 give a bound of 810 by 600, area 486000, against a sum
        // of 480000. The difference of 6000 is below (810 + 600) * 5 = 7050, so they merge. A gap
        // of 20 gives 12000 against 7100 and fails.
        if (Mathf.Abs(area - totalArea) < intensity)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A single 外框 or 移门框 qualifies when it contains any child of the given types; any other single
    /// item qualifies when its own type is listed. Several items must share type, facing and column
    /// cabinet, and their type must be listed.
    /// </summary>
    public static bool CanAverageH(List<ModelGroupCtl> mgcs, List<ModelClass.ComponentType> types)
    {
        if (mgcs.Count == 0)
        {
            return false;
        }
        if (mgcs.Count == 1)
        {
            if (mgcs[0].componentType == ModelClass.ComponentType.外框 || mgcs[0].componentType == ModelClass.ComponentType.移门框)
            {
                List<ModelGroupCtl> ctls = mgcs[0].GetMGCsForChildOnType(types, false, false, true);
                if (ctls.Count > 0)
                {
                    return true;
                }
                return false;
            }
            else if (types.Contains(mgcs[0].componentType))
            {
                return true;
            }
            return false;
        }
        else
        {
            //同层
            if (!IsSameComponentType(mgcs))
            {
                return false;
            }
            //同向
            if (!IsSameDirection(mgcs))
            {
                return false;
            }
            //同列柜
            if (!IsSameColumnArk(mgcs))
            {
                return false;
            }
            if (types.Contains(mgcs[0].componentType))
            {
                // With exactly two items, at least one listed sibling must lie strictly between
                // them on LP_X; for example, a sibling at 300 lies between items at 100 and 500.
                // Three or more items pass without this check.
                if (mgcs.Count == 2)
                {
                    int minLP_X = Mathf.Min(mgcs[0].GetLP_X, mgcs[1].GetLP_X);
                    int maxLP_X = Mathf.Max(mgcs[0].GetLP_X, mgcs[1].GetLP_X);
                    var result = mgcs[0].parentModelGroupCtl.GetMGCsForChildOnType(types, false, false, true);
                    for (int i = 0; i < result.Count; i++)
                    {
                        if (result[i].GetLP_X > minLP_X && result[i].GetLP_X < maxLP_X)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Vertical counterpart of CanAverageH, comparing LP_Y instead of LP_X. A list holding only one
    /// null item skips the single-item branch and then fails in IsSameComponentType.
    /// </summary>
    public static bool CanAverageV(List<ModelGroupCtl> mgcs, List<ModelClass.ComponentType> types)
    {
        if (mgcs.Count == 0)
        {
            return false;
        }
        if (mgcs.Count == 1 && mgcs[0] != null)
        {
            if (mgcs[0].componentType == ModelClass.ComponentType.外框 || mgcs[0].componentType == ModelClass.ComponentType.移门框)
            {
                List<ModelGroupCtl> ctls = mgcs[0].GetMGCsForChildOnType(types, false, false, true);
                if (ctls.Count > 0)
                {
                    return true;
                }
                return false;
            }
            else if (types.Contains(mgcs[0].componentType))
            {
                return true;
            }
            return false;
        }
        else
        {
            //同层
            if (!IsSameComponentType(mgcs))
            {
                return false;
            }
            //同向
            if (!IsSameDirection(mgcs))
            {
                return false;
            }
            //同列柜
            if (!IsSameColumnArk(mgcs))
            {
                return false;
            }
            if (types.Contains(mgcs[0].componentType))
            {
                // Example: items at LP_Y 0 and 800 qualify only if a listed child of the first
                // item's parent lies at an LP_Y strictly between them, such as 400.
                if (mgcs.Count == 2)
                {
                    int minLP_Y = Mathf.Min(mgcs[0].GetLP_Y, mgcs[1].GetLP_Y);
                    int maxLP_Y = Mathf.Max(mgcs[0].GetLP_Y, mgcs[1].GetLP_Y);
                    var result = mgcs[0].parentModelGroupCtl.GetMGCsForChildOnType(types, false, false, true);
                    for (int i = 0; i < result.Count; i++)
                    {
                        if (result[i].GetLP_Y > minLP_Y && result[i].GetLP_Y < maxLP_Y)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 是否同一高度
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool IsSameZoomHeight(List<ModelGroupCtl> mgcs)
    {
        if (mgcs == null || mgcs.Count < 1 || mgcs[0] == null)
        {
            return false;
        }
        // Each non-null item may differ from the first item's zoomHigh by at most 2. Because the
        // tolerance is measured from the first item, 798 and 802 both pass against 800 although
        // they are 4 apart. Null items after the first are skipped.
        int z = mgcs[0].zoomHigh;
        foreach (var item in mgcs)
        {
            if (item != null && Mathf.Abs(item.zoomHigh - z) > 2)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 是否同一x
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool IsSameLPX(List<ModelGroupCtl> mgcs)
    {
        if (mgcs == null || mgcs.Count < 1 || mgcs[0] == null)
        {
            return false;
        }
        // The same tolerance of 2 against the first item, applied to GetLP_X.
        int x = mgcs[0].GetLP_X;
        foreach (var item in mgcs)
        {
            if (item != null && Mathf.Abs(item.GetLP_X - x) > 2)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 是否同一y
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool IsSameLPY(List<ModelGroupCtl> mgcs)
    {
        if (mgcs == null || mgcs.Count < 1 || mgcs[0] == null)
        {
            return false;
        }
        // The same tolerance of 2 against the first item, applied to GetLP_Y.
        int y = mgcs[0].GetLP_Y;
        foreach (var item in mgcs)
        {
            if (item != null && Mathf.Abs(item.GetLP_Y - y) > 2)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 判断对象是否成组
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool IsSameGroupID(List<ModelGroupCtl> mgcs, bool includeZero = false)
    {
        if (mgcs == null || mgcs.Count < 1)
        {
            return false;
        }
        // gid starts as null, so the first item sets the reference group and every later item must
        // match it. Any null item fails, and unless includeZero is true, a groupID of 0 also
        // fails.
        long? gid = null;
        foreach (var item in mgcs)
        {
            if (item == null)
            {
                return false;
            }
            if (!includeZero)
            {
                if (item.groupID == 0)
                {
                    return false;
                }
            }
            if (gid != null)
            {
                if (gid == item.groupID)
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
            gid = item.groupID;
        }
        return true;
    }

    /// <summary>
    /// Instance method that lets each item append its texture ids to one shared list through
    /// GetTextureIDs; a null list gives an empty result.
    /// </summary>
    public List<long> GetTextureIDForMGC(List<ModelGroupCtl> mgcs)
    {
        List<long> textureIDList = new List<long>();
        if (mgcs == null)
        {
            return textureIDList;
        }
        foreach (var item in mgcs)
        {
            item.GetTextureIDs(ref textureIDList);
        }
        return textureIDList;
    }

    /// <summary>
    /// 是否同一级
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool IsSameComponentType(List<ModelGroupCtl> mgcs)
    {
        // Fails on an empty list or on any null item; otherwise every componentType must equal the
        // first one.
        if (mgcs.Count < 1 || mgcs[0] == null)
        {
            return false;
        }
        ModelClass.ComponentType cType = mgcs[0].componentType;
        foreach (var item in mgcs)
        {
            if (item == null || cType != item.componentType)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 是否同向
    /// </summary>
    /// <param name="mgcs"></param>default是以第一个模型做基础
    /// <returns></returns>
    public static bool IsSameDirection(List<ModelGroupCtl> mgcs, Vector3? forward = null)
    {
        if (mgcs.Count < 1 || mgcs[0] == null)
        {
            return false;
        }
        // Without a given forward, the first item's transform sets the direction. Unity's Vector3
        // equality allows only a tiny tolerance, so a slightly rotated item fails.
        if (forward == null)
        {
            Vector3 cDir = mgcs[0].thisTran.forward;
            foreach (var item in mgcs)
            {
                if (item.thisTran.forward != cDir)
                {
                    return false;
                }
            }
        }
        else
        {
            foreach (var item in mgcs)
            {
                if (item.thisTran.forward != (Vector3)forward)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 是否同一个父类
    /// </summary>
    /// <param name="mgcs"></param>default是以第一个模型做基础
    /// <returns></returns>
    public static bool IsSameParent(List<ModelGroupCtl> mgcs)
    {
        if (mgcs.Count < 1 || mgcs[0] == null)
        {
            return false;
        }
        // A first item without a parent fails at once, so items without a parent never count as
        // sharing one.
        ModelGroupCtl pmgc = mgcs[0].parentModelGroupCtl;
        if (pmgc == null)
        {
            return false;
        }
        foreach (var item in mgcs)
        {
            if (item.parentModelGroupCtl == null || item.parentModelGroupCtl != pmgc)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 这一组是否已经全部成组
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool IsAllGrouped(List<ModelGroupCtl> mgcs)
    {
        // Null items are ignored and an empty list returns true; only a groupID of 0 counts as
        // ungrouped.
        foreach (var mgc in mgcs)
        {
            if (mgc != null)
            {
                if (mgc.groupID == 0)
                {//没有成组
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 是否同一个列柜子
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool IsSameColumnArk(List<ModelGroupCtl> mgcs)
    {
        if (mgcs.Count < 1 || mgcs[0] == null)
        {
            return false;
        }
        // Each item's GetCoumnArk result must be the same object as the first item's, and a null
        // result fails.
        ModelGroupCtl cModelGroupCtl = mgcs[0].GetCoumnArk();
        if (cModelGroupCtl == null)
        {
            return false;
        }
        foreach (var item in mgcs)
        {
            ModelGroupCtl nMgc = item.GetCoumnArk();
            if (nMgc == null || nMgc != cModelGroupCtl)
            {
                return false;
            }
        }
        return true;
    }
}
