/*
 * Permission checks run before editing selected parts, covering door direction, mirroring,
 * deleting, scale locking, moving and resizing. The file also holds corner and handle lookups,
 * handle transfer between door planks, and bounding-box helpers. The checks read the parts' types,
 * ids, parent and corner links, and flags. ReplaceDoorPlank moves a handle and assigns deformation
 * to a new plank, while the others return a verdict, bounds or a list through a callback. Many
 * checks treat a componentId of 0 specially, and both move checks read RoomCtrl.Instance to keep
 * the room itself fixed.
 */
using System.Collections.Generic;
using UnityEngine;
using PELDALIA.RoomScene;
//201909103
public partial class FCLComm
{
    /// <summary>
    /// 那些对象能修改门方向
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool CanSetDoorDir(List<ModelGroupCtl> mgcs)
    {
        // An empty selection fails, and a single part of any type other than 平开门 rejects all of
        // them.
        if (mgcs.Count == 0)
        {
            return false;
        }
        foreach (var item in mgcs)
        {
            if (item.componentType != ModelClass.ComponentType.平开门)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 移门无法进行镜像操作
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool CanMirrorForSlidingDoor(List<ModelGroupCtl> mgcs)
    {
        // An empty list returns true; one 移门框, 横条 or 竖条 anywhere blocks mirroring.
        foreach (var item in mgcs)
        {
            if (item.componentType == ModelClass.ComponentType.移门框||
                item.componentType == ModelClass.ComponentType.横条 ||
                item.componentType == ModelClass.ComponentType.竖条)
            {
                return false;
            }
        }
        return true;
    }

    public static bool CanMirrorX(List<ModelGroupCtl> mgc)
    {
        // Passes for an empty selection, or for exactly one part with a nonzero componentId whose
        // IsCornerColumnArk is false and whose type is neither 门扇 nor 门锁. Any selection of two or
        // more fails.
        if (mgc.Count == 0 || (mgc.Count == 1 && mgc[0].componentId != 0 &&
            !mgc[0].IsCornerColumnArk() && mgc[0].componentType != ModelClass.ComponentType.门扇
            && mgc[0].componentType != ModelClass.ComponentType.门锁))
        {
            return true;
        }
        return false;
    }

    public static bool CanDeleteComponentForAR(List<ModelGroupCtl> mgcs, System.Action<string> call = null)
    {
        if (mgcs == null || mgcs.Count < 1)
        {
            return false;
        }
        foreach (var mgc in mgcs)
        {
            // Parts with componentId 0 or below may be deleted only when they are 选框.
            if (mgc == null || (mgc.componentId <= 0 && mgc.componentType != ModelClass.ComponentType.选框))
            {
                return false;
            }
            // In AR only direct children of Root can be deleted; a null parent cannot be deleted.
            if (mgc.parentModelGroupCtl == null || mgc.parentModelGroupCtl.componentType != ModelClass.ComponentType.Root)
            {
                return false;
            }
        }

        return true;
    }

    public static bool CanDeleteComponentForFCL(List<ModelGroupCtl> mgcs, System.Action<string> call = null)
    {
        if (mgcs == null)
        {
            return false;
        }
        foreach (var mgc in mgcs)
        {
            // Unlike the AR check, an empty list returns true here, because only a null list is
            // rejected before the loop.
            if (mgc == null || (mgc.componentId <= 0 && mgc.componentType != ModelClass.ComponentType.选框))
            {
                return false;
            }
            // 横条, 竖条 and 芯板 may be deleted except when their parent is a 移门框.
            if (mgc.componentType == ModelClass.ComponentType.横条 ||
                mgc.componentType == ModelClass.ComponentType.竖条 ||
                mgc.componentType == ModelClass.ComponentType.芯板)
            {
                if (mgc.parentModelGroupCtl != null && mgc.parentModelGroupCtl.componentType == ModelClass.ComponentType.移门框)
                {
                    return false;
                }
            }
            if (mgc.componentType == ModelClass.ComponentType.门楣)
            {
                return false;
            }
            //没有实际作用的模型
            if (mgc.componentType == ModelClass.ComponentType.滑轨)
            {
                // 滑轨 is refused; if a callback is given, the text for language id 62 is passed to
                // it first.
                if (call != null)
                {
                    call.Invoke(MultilingualManage.Instance.GetLanguageValueForID("62"));
                }
                return false;
            }
        }
        return true;
    }
    public static bool CanDeleteComponent(List<ModelGroupCtl> mgcs, System.Action<string> call = null)
    {
        // The same rules as the FCL check without the 选框, 横条/竖条/芯板 and 门楣 cases, so any part with
        // componentId 0 or below fails.
        foreach (var mgc in mgcs)
        {
            if (mgc == null || mgc.componentId <= 0)
            {
                return false;
            }
            //没有实际作用的模型
            if (mgc.componentType == ModelClass.ComponentType.滑轨)
            {
                if (call != null)
                {
                    call.Invoke(MultilingualManage.Instance.GetLanguageValueForID("62"));
                }
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// 能否缩放(镜像)判断
    /// </summary>
    /// <param name="modelGroupCtl"></param>
    /// <returns></returns>
    public static bool CanLockScale(ModelGroupCtl modelGroupCtl)
    {
        if (modelGroupCtl == null)
        {
            return false;
        }
        // 套装门 and 窗户 always fail. Other parts pass only when no axis is stretchable and height,
        // width and thickness can all be changed.
        if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门 || modelGroupCtl.componentType == ModelClass.ComponentType.窗户)
        {
            return false;
        }
        if (!modelGroupCtl.isStretch_X && !modelGroupCtl.isStretch_Y && !modelGroupCtl.isStretch_Z)
        {
            if (modelGroupCtl.canChangedHigh && modelGroupCtl.canChangedWidth && modelGroupCtl.canChangedThick)
            {
                return true;
            }
        }
        return false;
    }

    public static bool CanDeleteComponent(ModelGroupCtl mgc, System.Action<string> Call = null)
    {
        // Only a componentId of exactly 0 is rejected here, while the list overload rejects 0 and
        // below.
        if (mgc == null || mgc.componentId == 0)
        {
            return false;
        }
        //没有实际作用的模型
        if (mgc.componentType == ModelClass.ComponentType.滑轨)
        {
            if (Call != null)
            {
                Call.Invoke(MultilingualManage.Instance.GetLanguageValueForID("62"));
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// 判断是否是转角柜
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public static bool IsCornerCabinet(ModelGroupCtl mgc)
    {
        // A part with a nonzero componentId counts here when both its left and right links are
        // set; the middle link is not checked, unlike CanAddPingKaiMen.
        if (mgc.componentId != 0)
        {
            if (mgc.leftModelGroupCtl != null && mgc.rightModelGroupCtl != null)
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsCorner(ModelGroupCtl target)
    {
        if (target.parentModelGroupCtl != null)
        {
            // True when the target is the left or right link of its own parent; a part without a
            // parent never counts.
            if (target.parentModelGroupCtl.leftModelGroupCtl == target || target.parentModelGroupCtl.rightModelGroupCtl == target)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否有独立过的模型
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public static bool HaveSeparateForSelectMGC(List<ModelGroupCtl> mgc)
    {
        foreach (var item in mgc)
        {
            // One column cabinet or independent part in the selection is enough.
            if (item.IsColumnArk || item.IsIndependent)
            {
                return true;
            }
        }
        return false;
    }

    public static bool HaveLaShouForSelectMGC(List<ModelGroupCtl> mgc, System.Action<List<ModelGroupCtl>> Call = null)
    {
        // Collects 拉手 parts with a nonzero componentId, whether selected directly or found under
        // selected 平开门 and 抽面; Contains keeps each one only once.
        List<ModelGroupCtl> lahous = new List<ModelGroupCtl>();//拉手
        foreach (var item in mgc)
        {
            if (item.componentType == ModelClass.ComponentType.拉手 && item.componentId != 0)
            {
                if (!lahous.Contains(item))
                {
                    lahous.Add(item);
                }
            }
            else if (item.componentType == ModelClass.ComponentType.平开门 || item.componentType == ModelClass.ComponentType.抽面)
            {
                List<ModelGroupCtl> cmgcs = item.GetMGCsForChildOnType(ModelClass.ComponentType.拉手, true, true);
                foreach (var cmgc in cmgcs)
                {
                    if (cmgc.componentId != 0 && !lahous.Contains(cmgc))
                    {
                        lahous.Add(cmgc);
                    }
                }
            }
        }
        // The callback receives the list even when it is empty, before the result is returned.
        if (Call != null)
        {
            Call(lahous);
        }
        if (lahous.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 拆分门板时替换门板
    /// </summary>
    /// <param name="newMGC"></param>
    /// <param name="oldMGC"></param>
    public static void ReplaceDoorPlank(ModelGroupCtl newMGC, ModelGroupCtl oldMGC)
    {
        if (newMGC == null || oldMGC == null)
        {
            return;
        }
        // A handle is carried over only when both planks have the same component cid, the old one
        // has a 拉手 child and the new one has none. The first handle found is then reparented to
        // the new plank.
        if (oldMGC.component.cid == newMGC.component.cid)
        {
            List<ModelGroupCtl> vs = oldMGC.GetMGCsForChildOnType(ModelClass.ComponentType.拉手, false, false);
            if (newMGC.GetMGCsForChildOnType(ModelClass.ComponentType.拉手, false, true).Count == 0 && vs.Count > 0)
            {
                vs[0].ChangeParent(oldMGC, newMGC, true, false);
            }
        }

        // The old plank's deformation is assigned to the new one and reapplied through
        // OnChangeScale at the new plank's current size.
        if (oldMGC.deformed != null)
        {
            newMGC.deformed = oldMGC.deformed;
            newMGC.OnChangeScale(newMGC.GetSize, true);
        }
    }

    public static bool CanMoveAndZoomForFCL(ModelGroupCtl mgc)
    {
        if (mgc == null)
        {
            return false;
        }
        //房间
        if (null != RoomCtrl.Instance && RoomCtrl.Instance.mgc == mgc.GetCoumnArk() && mgc.componentId == 0)
        {
            return false;
        }
        ModelClass.ComponentType type = mgc.componentType;
        // Root parts move only when they are their parent's corner part and not its middle one; a
        // root part with a null parent passes both checks.
        if (mgc.componentId == 0)
        {
            if ((mgc.parentModelGroupCtl != null && !mgc.parentModelGroupCtl.IsCornerModelGroupCtl(mgc))
                || mgc.parentModelGroupCtl?.middleModelGroupCtl == mgc)
            {
                return false;
            }
        }
        // FCL also blocks bars, panels, door leaves, locks and lintels, which CanMoveAndZoom
        // allows.
        switch (type)
        {
            case ModelClass.ComponentType.移门:
            case ModelClass.ComponentType.移门框:

            case ModelClass.ComponentType.滑轨:
            case ModelClass.ComponentType.横条:
            case ModelClass.ComponentType.竖条:
            case ModelClass.ComponentType.芯板:
            case ModelClass.ComponentType.门扇:
            case ModelClass.ComponentType.门锁:
            case ModelClass.ComponentType.门楣:
                return false;
            default:
                break;
        }
        return true;
    }

    public static bool CanMoveAndZoom(ModelGroupCtl mgc)
    {
        if (mgc == null)
        {
            return false;
        }
        //房间
        if (null != RoomCtrl.Instance && RoomCtrl.Instance.mgc == mgc.GetCoumnArk() && mgc.componentId == 0)
        {
            return false;
        }
        ModelClass.ComponentType type = mgc.componentType;
        // The same componentId-0 rule as CanMoveAndZoomForFCL: such a part moves only as a corner
        // part of its parent that is not the parent's middle part.
        if (mgc.componentId == 0)
        {
            if ((mgc.parentModelGroupCtl != null && !mgc.parentModelGroupCtl.IsCornerModelGroupCtl(mgc))
                || mgc.parentModelGroupCtl?.middleModelGroupCtl == mgc)
            {
                return false;
            }
        }
        // Only 移门, 移门框 and 滑轨 are blocked here.
        switch (type)
        {
            case ModelClass.ComponentType.移门:
            case ModelClass.ComponentType.移门框:
            case ModelClass.ComponentType.滑轨:
                return false;
            default:
                break;
        }
        return true;
    }

    public static Bounds? GetBoundsWithChildren(GameObject obj)
    {
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
        // The bounds start as a zero-size box at the object's position, so the result always
        // contains that point even when every renderer lies elsewhere. Disabled renderers are
        // skipped, and a value is always returned despite the nullable type.
        Bounds bounds = new Bounds(obj.transform.position, Vector3.zero);
        foreach (var renderer in renderers)
        {
            if (renderer.enabled)
            {
                bounds.Encapsulate(renderer.bounds);
            }
        }
        return bounds;
    }

    public static Bounds? GetBounds(List<ModelGroupCtl> mgcs)
    {
        // An empty list returns null; otherwise the first part's min and max points seed the box
        // and each later part widens it on every axis.
        if (mgcs.Count < 1)
        {
            return null;
        }
        Vector3 minPoint = Vector3.zero;
        Vector3 maxPoint = Vector3.zero;
        int index = 0;
        foreach (var mgc in mgcs)
        {
            List<Vector3> points = mgc.GetMinAndMaxPoint(false, true);
            if (index == 0)
            {
                minPoint = points[0];
                maxPoint = points[1];
            }
            else
            {
                minPoint = new Vector3(Mathf.Min(minPoint.x, points[0].x), Mathf.Min(minPoint.y, points[0].y), Mathf.Min(minPoint.z, points[0].z));
                maxPoint = new Vector3(Mathf.Max(maxPoint.x, points[1].x), Mathf.Max(maxPoint.y, points[1].y), Mathf.Max(maxPoint.z, points[1].z));
            }
            index++;
        }
        // Example: parts spanning (0,0,0)-(1,2,1) and (2,-1,0)-(3,1,1) give min (0,-1,0) and max
        // (3,2,1), so the center is (1.5,0.5,0.5) and the size is (3,3,1).
        Bounds bounds = new Bounds();
        bounds.center = (maxPoint + minPoint) / 2f;
        bounds.size = maxPoint - minPoint;
        return bounds;
    }
}
