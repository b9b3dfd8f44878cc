/*
 * Holds static rules for cabinet-design components kept in ModelGroupCtl trees. It provides
 * ComponentType lists used as shared lookup sets, yes/no checks that gate copy, delete, merge,
 * mirror, deform and rotate actions on a selection, layout helpers for sliding panels, and the
 * routine that opens and closes doors and drawers. The lists are static, filled on their first
 * read and returned by reference, so every caller sees the same instance and any change a caller
 * makes. OpenDoor is the main flow: it sorts a selection into hinged doors, sliding panels,
 * drawers grouped by cabinet name, and parts carrying DoorWindowAnimCtl. It then starts each
 * controller's Open and merges their completion callbacks into one. It reads and advances the
 * static openDoorCount, which makes repeated open calls cycle through a cabinet's sliding doors.
 */
using Config;
using BelraDor;
using ModelClass;
using System;
using System.Collections.Generic;
using System.Security;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class FCLComm
{
    public const int dingGuiMinHeight = 50;
    public const int diGuiMinHeight = 100;
    public const int defaultDoorSeam = 2;
    private const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";

    /// <summary>
    /// Returns the shared static list and fills it on the first read. A caller that adds or removes
    /// items changes it for every later reader, and a caller that empties it gets it refilled on
    /// the next read. The list includes ComponentType.None, so a part with no type also matches.
    /// </summary>
    public static List<ComponentType> defaultInsideZoomX
    {
        get
        {
            // Emptiness is the only test for filling, so the list is rebuilt whenever it is found
            // empty, not just once.
            if(_defaultInsideZoomX.Count==0)
            {
                _defaultInsideZoomX.Add(ComponentType.横板);
                _defaultInsideZoomX.Add(ComponentType.叉框);
                _defaultInsideZoomX.Add(ComponentType.衣通);
                _defaultInsideZoomX.Add(ComponentType.外抽);
                _defaultInsideZoomX.Add(ComponentType.内抽);
                _defaultInsideZoomX.Add(ComponentType.滑轨);
                _defaultInsideZoomX.Add(ComponentType.酒格);
                _defaultInsideZoomX.Add(ComponentType.横梁);
                _defaultInsideZoomX.Add(ComponentType.平竖);
                _defaultInsideZoomX.Add(ComponentType.芯板);
                _defaultInsideZoomX.Add(ComponentType.横条);
                _defaultInsideZoomX.Add(ComponentType.护墙板);
                _defaultInsideZoomX.Add(ComponentType.免拉手);
                _defaultInsideZoomX.Add(ComponentType.灯带);
                _defaultInsideZoomX.Add(ComponentType.None);
            }
            return _defaultInsideZoomX;
        }
    }
    /// <summary>
    /// Uses the same fill-when-empty pattern and holds only 台面 and 柜脚.
    /// </summary>
    public static List<ComponentType> defaultOutZoomX
    {
        get
        {
            if (_defaultOutZoomX.Count == 0)
            {
                _defaultOutZoomX.Add(ComponentType.台面);
                _defaultOutZoomX.Add(ComponentType.柜脚);
            }
            return _defaultOutZoomX;
        }
    }
    /// <summary>
    /// Uses the same fill-when-empty pattern. 平竖, 酒格, 滑轨, 芯板 and 护墙板 are in both this list and
    /// defaultInsideZoomX, so those types match on both axes.
    /// </summary>
    public static List<ComponentType> defaultInsideZoomY
    {
        get
        {
            if (_defaultInsideZoomY.Count == 0)
            {
                _defaultInsideZoomY.Add(ComponentType.竖板);
                _defaultInsideZoomY.Add(ComponentType.平竖);
                _defaultInsideZoomY.Add(ComponentType.酒格);
                _defaultInsideZoomY.Add(ComponentType.柱子);
                _defaultInsideZoomY.Add(ComponentType.滑轨);
                _defaultInsideZoomY.Add(ComponentType.芯板);
                _defaultInsideZoomY.Add(ComponentType.竖条);
                _defaultInsideZoomY.Add(ComponentType.护墙板);
            }
            return _defaultInsideZoomY;
        }
    }

    /// <summary>
    /// Uses the same fill-when-empty pattern with seven types; callers test membership only, so
    /// order does not matter.
    /// </summary>
    public static List<ComponentType> YiMenDoNotRetract
    {
        get
        {
            if (_YiMenDoNotRetract.Count == 0)
            {
                _YiMenDoNotRetract.Add(ComponentType.滑轨);
                _YiMenDoNotRetract.Add(ComponentType.台面);
                _YiMenDoNotRetract.Add(ComponentType.柜脚);
                _YiMenDoNotRetract.Add(ComponentType.平开门);
                _YiMenDoNotRetract.Add(ComponentType.抽面);
                _YiMenDoNotRetract.Add(ComponentType.移门);
                _YiMenDoNotRetract.Add(ComponentType.移门框);
            }
            return _YiMenDoNotRetract;
        }
    }

    /// <summary>
    /// Uses the same fill-when-empty pattern; the blank lines only separate groups and add nothing
    /// to the list.
    /// </summary>
    public static List<ComponentType> NotAdsorbComponentType
    {
        get
        {
            if (_NotAdsorbComponentType.Count == 0)
            {
                _NotAdsorbComponentType.Add(ComponentType.拉手);
                _NotAdsorbComponentType.Add(ComponentType.衣通);
                _NotAdsorbComponentType.Add(ComponentType.滑轨);

                _NotAdsorbComponentType.Add(ComponentType.台面组件);
                _NotAdsorbComponentType.Add(ComponentType.挂壁组件);
                _NotAdsorbComponentType.Add(ComponentType.柜内组件);
                _NotAdsorbComponentType.Add(ComponentType.围栏);
                _NotAdsorbComponentType.Add(ComponentType.挂钩);
                _NotAdsorbComponentType.Add(ComponentType.杯架);
                _NotAdsorbComponentType.Add(ComponentType.柜脚);
                _NotAdsorbComponentType.Add(ComponentType.饰品);


                _NotAdsorbComponentType.Add(ComponentType.落地组件);
                _NotAdsorbComponentType.Add(ComponentType.靠墙组件);
                _NotAdsorbComponentType.Add(ComponentType.吊顶组件);
            }
            return _NotAdsorbComponentType;
        }
    }

    /// <summary>
    /// Returns true when currMGC or any ModelGroupCtl under it has an Animator whose
    /// runtimeAnimatorController is set; an Animator with no controller does not count. currMGC is
    /// added to the gathered list if GetChildsComponent did not include it, so a part with no
    /// children is still checked. The loop stops at the first match.
    /// </summary>
    internal static bool CanAnimate(ModelGroupCtl currMGC)
    {
        if (currMGC == null)
        {
            return false;
        }
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        mgcs = currMGC.GetChildsComponent<ModelGroupCtl>(true, true);
        if (!mgcs.Contains(currMGC))
        {
            mgcs.Add(currMGC);
        }
        foreach (var mgc in mgcs)
        {
            var animator = mgc.GetComponent<Animator>();
            if (animator != null && animator.runtimeAnimatorController != null)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Walks the same set as CanAnimate but returns true at the first part that has any
    /// OpenAnimationBase component, whatever its settings.
    /// </summary>
    internal static bool CanOpenDoor(ModelGroupCtl currMGC)
    {
        if (currMGC == null)
        {
            return false;
        }
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        mgcs = currMGC.GetChildsComponent<ModelGroupCtl>(true, true);
        if (!mgcs.Contains(currMGC))
        {
            mgcs.Add(currMGC);
        }
        foreach (var mgc in mgcs)
        {
            if (mgc.GetComponent<OpenAnimationBase>() != null)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Uses the same fill-when-empty pattern; the blank lines split the entries into groups with no
    /// effect on membership.
    /// </summary>
    public static List<ComponentType> CanIndependentAdd
    {
        get
        {
            if (_CanIndependentAdd.Count == 0)
            {
                _CanIndependentAdd.Add(ComponentType.台面组件);
                _CanIndependentAdd.Add(ComponentType.挂壁组件);
                _CanIndependentAdd.Add(ComponentType.柜内组件);
                _CanIndependentAdd.Add(ComponentType.功能件);
                _CanIndependentAdd.Add(ComponentType.落地组件);
                _CanIndependentAdd.Add(ComponentType.吊顶组件);
                _CanIndependentAdd.Add(ComponentType.靠墙组件);

                _CanIndependentAdd.Add(ComponentType.护墙板);
                _CanIndependentAdd.Add(ComponentType.饰品);

                _CanIndependentAdd.Add(ComponentType.床);
                _CanIndependentAdd.Add(ComponentType.沙发);
                _CanIndependentAdd.Add(ComponentType.餐桌);
                _CanIndependentAdd.Add(ComponentType.餐椅);
                _CanIndependentAdd.Add(ComponentType.茶几);
                _CanIndependentAdd.Add(ComponentType.电视柜);
                _CanIndependentAdd.Add(ComponentType.餐边柜);
                _CanIndependentAdd.Add(ComponentType.床头柜);
                _CanIndependentAdd.Add(ComponentType.灯饰);
                _CanIndependentAdd.Add(ComponentType.窗帘);
            }
            return _CanIndependentAdd;
        }
    }

    /// <summary>
    /// bc must not be null because its id is read directly. The result is false only when that id
    /// is listed in ConfigInfo.cantdeleteIDs.
    /// </summary>
    public static bool CanDeleteComponent(BasicComponent bc)
    {
        if (ConfigInfo.cantdeleteIDs.Contains(bc.id))
        {
            return false;
        }
        return true;
    }
    

    /// <summary>
    /// Each panel's width is the track width plus (count - 1) overlaps of slidingShieldSize, split
    /// evenly. For example, with width 1800, slidingShieldSize 30 and count 3, this gives (1800 +
    /// 60) / 3 = 620, so three 620 panels overlapping by 30 at two joins span 1800. Height is the
    /// rail's zoomHigh minus heightHuaGui, and z is always 0. Only the first 滑轨 found is used.
    /// </summary>
    public static Vector3 GetSlidingSize(ModelGroupCtl mgc, int count)
    {
        List<ModelGroupCtl> huagui = mgc.GetMGCsForChildOnType(ComponentType.滑轨, true);
        if(huagui.Count>0)
        {
            return new Vector3((huagui[0].zoomWidth + slidingShieldSize * (count - 1)) / count, huagui[0].zoomHigh - heightHuaGui, 0);
        }
        // When there is no 滑轨 child, the same formula uses the cabinet's GetRoomSize x and y.
        return new Vector3((mgc.GetRoomSize().x + slidingShieldSize * (count - 1)) / count, mgc.GetRoomSize().y - heightHuaGui, 0);
    }

    /// <summary>
    /// Gives the starting corner for laying out sliding panels. Sizes are divided by 2000 (half the
    /// size, scaled by 1/1000), which converts the size values used elsewhere into position units.
    /// </summary>
    public static Vector3 GetSlidingStartPos(ModelGroupCtl mgc)
    {
        List<ModelGroupCtl> huagui = mgc.GetMGCsForChildOnType(ComponentType.滑轨, true);
        if (huagui.Count > 0)
        {
            // With a rail, the corner is its lower-left point raised by half of heightHuaGui,
            // offset by the rail's local position. For example, zoomWidth 1800, zoomHigh 2400 and
            // heightHuaGui 100 give (-0.9, -1.15, 0) before that offset.
            return new Vector3(-huagui[0].zoomWidth / 2000f, -huagui[0].zoomHigh / 2000f + heightHuaGui / 2000f, 0) + huagui[0].GetLocalPositon();
        }
        // Without a rail, x starts at the left edge (-zoomWidth/2000) and moves right by
        // thickness_Left/1000. y is (thickness_Down + heightHuaGui/2)/1000 above the origin, with
        // no half-height term. For example, zoomWidth 1200, thickness_Left 18, thickness_Down 18
        // and heightHuaGui 100 give (-0.582, 0.068, 0).
        Vector3 data = -new Vector3(mgc.zoomWidth / 2000f, 0, 0) + Vector3.up * (mgc.thickness_Down + heightHuaGui / 2f) / 1000f + new Vector3(mgc.thickness_Left, 0, 0) / 1000f;
        // Multiplies by 1000 only for the log output; the returned value stays in position units.
        Debug.Log("data=" + (data * 1000));
        return data;
    }

    public static bool CanCopyForSlidingDoor(ModelGroupCtl mgc)
    {
        // A componentId of 0 is rejected, so a ModelGroupCtl that is not a real component is never
        // copyable here.
        if (mgc == null || mgc.componentId == 0)
            return false;
        ComponentType ct = mgc.componentType;
        // Only 移门框 and 芯板 are excluded beyond the id check; every other type is accepted.
        if (ct == ComponentType.移门框 || ct == ComponentType.芯板)
            return false;
        return true;
    }
    public static bool CanCopyComponentForCoumnArk(ModelGroupCtl mgc)
    {
        if (mgc == null || mgc.componentId == 0)
            return false;
        ComponentType ct = mgc.componentType;
        // These six types are excluded in the column-cabinet editor; all other types with a
        // nonzero id pass.
        if (ct == ComponentType.外框 || ct == ComponentType.移门 || ct == ComponentType.抽面 || ct == ComponentType.拉手
            || ct == ComponentType.滑轨 || ct == ComponentType.移门框)
            return false;
        return true;
    }
    public static bool CanSameStyle(List<ModelGroupCtl> list)
    {
        // A single part is rejected: at least two are needed to compare.
        if (list == null || list.Count < 2)
            return false;
        if (list[0] == null || list[0].componentId <= 0)
            return false;
        ComponentType first = list[0].componentType;
        // Each entry, including the first, must be non-null, have a positive componentId and share
        // the first entry's componentType; any miss returns false.
        foreach (var mgc in list)
        {
            if (mgc == null || mgc.componentId <= 0)
                return false;
            if (mgc.componentType != first)
                return false;
        }
        return true;
    }

    public static bool CanDummyPlate(List<ModelGroupCtl> mgcs)
    {
        // Exactly two non-null parts are required.
        if (mgcs == null || mgcs.Count != 2 || mgcs[0] == null || mgcs[1] == null)
        {
            return false;
        }
        // Each part's rectangle is built as GetLP minus and plus half of GetSize, giving its min
        // and max corners. Any nonzero result from IsNearForTwoRect counts as adjacent.
        int nearVal = (int)IsNearForTwoRect(mgcs[0].GetLP - mgcs[0].GetSize / 2, mgcs[0].GetLP + mgcs[0].GetSize / 2, mgcs[1].GetLP - mgcs[1].GetSize / 2, mgcs[1].GetLP + mgcs[1].GetSize / 2);
        // All conditions must hold. Both parts must be 平开门, in the same column cabinet and under
        // the same parent, and that parent's componentId must be nonzero, so doors hung directly
        // on an id-0 holder are rejected.
        if (IsSameComponentType(mgcs) && mgcs[0].componentType == ComponentType.平开门 && IsSameColumnArk(mgcs) && IsSameParent(mgcs) && mgcs[0].parentModelGroupCtl.componentId != 0 && nearVal != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 产品是否可以复制
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public static bool CanCopyComponent(ModelGroupCtl mgc)
    {
        if (mgc == null)
            return false;
        // 选框 is the only type allowed through with componentId 0.
        if (mgc.componentId == 0 && mgc.componentType != ComponentType.选框)
            return false;
        ComponentType mgct = mgc.componentType;
        // The listed types return false; every type not listed, including ones added to the enum
        // later, falls through to true.
        switch (mgct)
        {
            case ComponentType.移门:
            case ComponentType.抽面:
            case ComponentType.拉手:
            case ComponentType.滑轨:
            case ComponentType.窗户:
            case ComponentType.移门框:
            case ComponentType.横条:
            case ComponentType.竖条:
            case ComponentType.芯板:
            case ComponentType.套装门:
            case ComponentType.门扇:
            case ComponentType.门锁:
            case ComponentType.门楣:
                return false;
        }
        return true;
    }
    /// <summary>
    /// 复制部件，由拆分所在的编辑器复制：列柜设计打开时是它，否则是定制设计
    /// </summary>
    public static void CopyComponent(ModelGroupCtl target, bool includeChilds, Action<ModelGroupCtl> Call)
    {
        // The column-cabinet editor takes priority whenever its Instance exists, and includeChilds
        // is not passed on in that branch.
        if (CoumnArkDesignCtl.Instance != null)
            CoumnArkDesignCtl.Instance.CopyComponent(target, Call);
        else
            FCLDesignCrl.Instance.CopyComponent(target, includeChilds, Call);
    }
    /// <summary>
    /// 物体组件是否包含左右子物体
    /// </summary>
    /// <param name="allmgcs"></param>
    /// <param name="mgcs"></param>
    /// <param name="onlyOne"></param>
    /// <returns></returns>
    public static bool ContainComponents(List<ModelGroupCtl> allmgcs, List<ModelGroupCtl> mgcs, bool onlyOne = true)
    {
        // Only allmgcs is null-checked, so mgcs must not be null or the loop below throws.
        if (allmgcs == null || allmgcs.Count == 0)
        {
            return false;
        }
        if (allmgcs == null || allmgcs.Count == 0)
        {
            return false;
        }

        // With onlyOne true, the first item found in allmgcs returns true. With onlyOne false, the
        // first item missing returns false. For example, if allmgcs is {A,B} and mgcs is {B,C},
        // this returns true with onlyOne and false without.
        foreach (var item in mgcs)
        {
            if (onlyOne)//只需存在一个
            {
                if (allmgcs.Contains(item))
                {
                    return true;
                }
            }
            else//全部存在
            {
                if (!allmgcs.Contains(item))
                {
                    return false;
                }
            }
        }

        // Reached only when the loop did not return. In onlyOne mode that means nothing was found,
        // so the result is false; otherwise everything was found, so it is true. An empty mgcs
        // therefore gives false with onlyOne and true without.
        return !onlyOne;
    }

    /// <summary>
    /// Items must be non-null because componentType is read on each; the first match returns.
    /// </summary>
    public static bool HaveComponentType(List<ModelGroupCtl> mgcs, ComponentType type)
    {
        if (mgcs == null || mgcs.Count == 0)
        {
            return false;
        }
        foreach (var item in mgcs)
        {
            if (item.componentType == type)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Does nothing unless ark is a 套装门. It keeps exactly one DoorWindowAnimCtl per 门扇 child that
    /// lacks one and removes controllers whose target is gone.
    /// </summary>
    public static void InitWoodDoorAnimation(ModelGroupCtl ark)
    {
        if (ark != null && ark.componentType == ComponentType.套装门)
        {
            List<DoorWindowAnimCtl> animCtls = new List<DoorWindowAnimCtl>();
            ark.GetComponents(animCtls);
            //删除无效
            for (int i = animCtls.Count - 1; i >= 0; i--)
            {
                if (animCtls[i].target == null)
                {
                    // Destroy takes effect at the end of the frame and the entry stays in
                    // animCtls, but its null target makes the check below skip it.
                    UnityEngine.Object.Destroy(animCtls[i]);
                }
            }

            //创建新的组件
            List<ModelGroupCtl> doorLeafs = ark.GetMGCsForChildOnType(ComponentType.门扇, false, false);
            // A controller is added only when no existing one targets this leaf, so repeated calls
            // do not stack controllers on the same 门扇.
            foreach (var mgc in doorLeafs)
            {
                bool isExit = false;
                foreach (var item in animCtls)
                {
                    if (item.target != null && item.target == mgc)
                    {
                        isExit = true;
                        break;
                    }
                }
                if (!isExit)
                {
                    ark.gameObject.AddComponent<DoorWindowAnimCtl>().target = mgc;
                }
            }
        }
    }
    /// <summary>
    /// 执行开门操作
    /// </summary>
    /// <param name="mgcs"></param>
    /// <param name="isOpen"></param>
    /// <param name="immediately"></param>
    /// <param name="openPro"></param>
    /// <param name="_CompleteCallBack">全部动画结束后的回调，如果立即开关bool则可以为空使用，或手动调用</param>
    /// <param name="_UpdateCallBack">动画的线程回调的线程回调，不需要则0，然后动画完成后手动调用回调</param>
    public static void OpenDoor(List<ModelGroupCtl> mgcs, bool isOpen, bool immediately = false, float openPro = 1, Action<bool> _CompleteCallBack = null, Action<bool> _UpdateCallBack = null)
    {
        // Only opening advances openDoorCount. A close call therefore uses the same value as the
        // preceding open, and the modulo picks below choose the same sliding door and window
        // controller to close.
        if (isOpen)
        {
            openDoorCount++;
        }
        // pingmens collects hinged doors for JiaoLianCtl, chouTis collects drawer bodies per
        // cabinet name for ChouTiCtl, huapians collects sliding panels for HuaGuiCtl, and yimens
        // collects selected parts that carry DoorWindowAnimCtl.
        List<ModelGroupCtl> pingmens = new List<ModelGroupCtl>();
        Dictionary<string, List<ModelGroupCtl>> chouTis = new Dictionary<string, List<ModelGroupCtl>>();
        List<ModelGroupCtl> yimens = new List<ModelGroupCtl>();
        List<ModelGroupCtl> huapians = new List<ModelGroupCtl>();
        for (int i = 0; i < mgcs.Count; i++)
        {
            if (mgcs[i] == null)
                continue;
            ModelGroupCtl currMGC = mgcs[i];
            // ark must not be null. yimen_chouti holds the sliding doors of the whole column
            // cabinet, and drawers are taken directly from a selected face or body only when this
            // list is empty.
            ModelGroupCtl ark = currMGC.GetCoumnArk();
            List<ModelGroupCtl> yimen_chouti = ark.GetYiMens();
            if (currMGC.componentType == ComponentType.平开门)
            {
                // Locked hinged doors are never queued; duplicates are dropped.
                if (!currMGC.isLock && !pingmens.Contains(currMGC))
                {
                    pingmens.Add(currMGC);
                }
            }
            else if (currMGC.componentType == ComponentType.抽面 && !currMGC.isLock && yimen_chouti.Count == 0)//不在移门里则可以打开
            {
                // The drawer body, not the face, is queued because ChouTiCtl is later read from
                // queued parts. A face whose parent is neither 内抽 nor 外抽 is ignored.
                ModelGroupCtl parent = currMGC.parentModelGroupCtl;
                if (parent.componentType == ComponentType.内抽 || parent.componentType == ComponentType.外抽)
                {
                    // Drawer lists are keyed by the cabinet's GameObject name, so cabinets with
                    // the same name share one list. Contains keeps each drawer once.
                    if (chouTis.ContainsKey(ark.name))
                    {
                        if (!chouTis[ark.name].Contains(parent))
                        {
                            chouTis[ark.name].Add(parent);
                        }
                    }
                    else
                    {
                        List<ModelGroupCtl> ccs = new List<ModelGroupCtl>();
                        ccs.Add(parent);
                        chouTis.Add(ark.name, ccs);
                    }
                }
            }
            else if ((currMGC.componentType == ComponentType.外抽 || currMGC.componentType == ComponentType.内抽) && yimen_chouti.Count == 0)//不在移门里则可以打开
            {
                List<ModelGroupCtl> checksurface = currMGC.GetMGCsForChildOnType(ComponentType.抽面, true);
                // The drawer's own 抽面 decides its lock state.
                if (checksurface.Count == 0 || !checksurface[0].isLock)//面被上锁则不可以打开
                {
                    if (chouTis.ContainsKey(ark.name))
                    {
                        if (!chouTis[ark.name].Contains(currMGC))
                        {
                            chouTis[ark.name].Add(currMGC);
                        }
                    }
                    else
                    {
                        List<ModelGroupCtl> ccs = new List<ModelGroupCtl>();
                        ccs.Add(currMGC);
                        chouTis.Add(ark.name, ccs);
                    }
                }
            }
            else if (currMGC.componentType == ComponentType.移门 || currMGC.componentType == ComponentType.移门框)
            {
                // Selected sliding panels are queued regardless of isLock.
                if (!huapians.Contains(currMGC))
                {
                    huapians.Add(currMGC);
                }
            }
            else
            {
                // Any other selected part, such as a cabinet or section, opens what it contains
                // rather than itself.
                List<ModelGroupCtl> pks = currMGC.GetPingKais();
                List<ModelGroupCtl> yms = currMGC.GetYiMens();
                if (pks.Count > 0)//平开门
                {
                    int count = 0;
                    // A container's hinged doors are added only when none of them is also in the
                    // selection, so a door selected along with its cabinet is handled by its own
                    // branch instead. Unlocked 平开门 entries are the only ones queued.
                    if (!ContainComponents(mgcs, pks))
                    {
                        foreach (var item in pks)
                        {
                            if (item.componentType == ComponentType.平开门)
                            {
                                if (!item.isLock)//被上锁不可执行
                                {
                                    if (!pingmens.Contains(item))
                                    {
                                        pingmens.Add(item);
                                    }
                                }
                            }
                            count++;
                        }
                    }
                }

                List<ModelGroupCtl> chouti = new List<ModelGroupCtl>();
                List<ComponentType> comCts = new List<ComponentType>();
                comCts.Add(ComponentType.外抽);
                comCts.Add(ComponentType.内抽);
                // Collects every 外抽 and 内抽 beneath the part. The comparer's parameters are
                // swapped, so it returns the second minus the first GetLP_Y, which sorts the
                // drawers top first.
                chouti = currMGC.GetMGCsForChildOnType(comCts, true, false, true);
                chouti.Sort(delegate (ModelGroupCtl y, ModelGroupCtl x)
                {
                    return x.GetLP_Y - y.GetLP_Y;
                });
                if (yms.Count > 0)//移门
                {
                    int count = 0;
                    if (!ContainComponents(mgcs, yms))
                    {
                        foreach (var item in yms)
                        {
                            if (item.componentType == ComponentType.移门 || item.componentType == ComponentType.移门框)
                            {
                                // Only one sliding door opens per call: the one at index
                                // openDoorCount % yms.Count. count advances on every entry,
                                // including any that are not 移门 or 移门框. For example, with three
                                // doors and openDoorCount 4, index 1 opens; the next open, at 5,
                                // picks index 2.
                                if (openDoorCount % yms.Count == count && !huapians.Contains(item))
                                {
                                    huapians.Add(item);
                                    //抽屉门打开时可选择打开的抽屉
                                    var quan = item.GetMinAndMaxPoint(false, true);
                                    Vector3 mp1 = ark.thisTran.InverseTransformVector(quan[0] * 1000);
                                    Vector3 mp2 = ark.thisTran.InverseTransformVector(quan[1] * 1000);
                                    foreach (var chou in chouti)
                                    {
                                        Vector3 chouMp = chou.GetCenterPositon();
                                        chouMp = ark.thisTran.InverseTransformVector(chouMp * 1000);
                                        if (GetTwoRectangleRelation(mp1, mp2, chouMp, chouMp, offset: -1) == 2)
                                        {
                                            if (chouTis.ContainsKey(ark.name))
                                            {
                                                if (!chouTis[ark.name].Contains(chou))
                                                {
                                                    chouTis[ark.name].Add(chou);
                                                }
                                            }
                                            else
                                            {
                                                List<ModelGroupCtl> ccs = new List<ModelGroupCtl>();
                                                ccs.Add(chou);
                                                chouTis.Add(ark.name, ccs);
                                            }
                                        }
                                    }


                                }
                            }
                            count++;
                        }
                    }
                }
                else
                {
                    // With no sliding doors in the part, every drawer beneath it is queued.
                    for (int j = 0; j < chouti.Count; j++)
                    {
                        if (chouTis.ContainsKey(ark.name))
                        {
                            if (!chouTis[ark.name].Contains(chouti[j]))
                            {
                                chouTis[ark.name].Add(chouti[j]);
                            }
                        }
                        else
                        {
                            List<ModelGroupCtl> ccs = new List<ModelGroupCtl>();
                            ccs.Add(chouti[j]);
                            chouTis.Add(ark.name, ccs);
                        }
                    }
                }
            }
            // This check runs for every non-null selected part after its branch, so a part can be
            // both in yimens and in another bucket.
            if (mgcs[i].GetComponents<DoorWindowAnimCtl>().Length > 0)
            {
                yimens.Add(currMGC);
            }
        }


        // When nothing is queued, the callback fires at once with isOpen and the method returns;
        // openDoorCount has already advanced for an open.
        if (yimens.Count == 0 && pingmens.Count == 0 && chouTis.Count == 0 && huapians.Count == 0)
        {
            _CompleteCallBack?.Invoke(isOpen);
            return;
        }
        // Every animation started adds one and every completion subtracts one. The completion
        // callback fires only when the count returns to 0. Callbacks are attached only when not
        // immediate and a completion callback was given. One count is held while the animations
        // are started and given back at the end, so parts without a controller cannot leave it
        // waiting.
        int anCount = 1;
        if (!immediately)
        {
            if (_UpdateCallBack != null)
            {
                // Registers a per-frame callback that receives !isOpen. It is removed by
                // OffFrameCallBack when the count below reaches zero; in immediate mode it is
                // never registered.
                PopupWindowManage.Instance.OpenFrameCallBack(() => { _UpdateCallBack(!isOpen); });
            }
        }

        foreach (var currMGC in yimens)
        {
            var doorMctls = currMGC.GetComponents<DoorWindowAnimCtl>();
            if (doorMctls.Length > 0)
            {
                // The first controller's mode decides the handling for all controllers on this
                // part.
                if (doorMctls[0].doorWindowMode == DoorWindowAnimCtl.DoorWindowMode.上滑 || doorMctls[0].doorWindowMode == DoorWindowAnimCtl.DoorWindowMode.下滑 ||
                    doorMctls[0].doorWindowMode == DoorWindowAnimCtl.DoorWindowMode.左滑 || doorMctls[0].doorWindowMode == DoorWindowAnimCtl.DoorWindowMode.右滑)
                {
                    for (int i = 0; i < doorMctls.Length; i++)
                    {
                        //执行下一个推拉门动画条件：次数相同或可同时执行
                        if (openDoorCount % doorMctls.Length == i || doorMctls[i].isTogether)
                        {
                            anCount++;
                            if (!immediately)
                            {
                                if (_CompleteCallBack != null)
                                {
                                    // Assigning replaces any CompleteCallBack left on this
                                    // controller by an earlier call.
                                    doorMctls[i].CompleteCallBack = (isok) =>
                                    {
                                        anCount--;
                                        if (anCount == 0)//全部动画执行完毕然后打开界面
                                        {
                                            if (!immediately)
                                            {
                                                PopupWindowManage.Instance.OffFrameCallBack();
                                                _CompleteCallBack(isOpen);
                                            }
                                        }
                                    };
                                }
                            }
                            doorMctls[i].Open(isOpen, immediately, openPro);
                        }
                    }
                }
                else
                {
                    // In any non-sliding mode every DoorWindowAnimCtl on the part runs.
                    foreach (var item in doorMctls)
                    {
                        anCount++;
                        if (!immediately)
                        {
                            if (_CompleteCallBack != null)
                            {
                                item.CompleteCallBack = (isok) =>
                                {
                                    anCount--;
                                    if (anCount == 0)//全部动画执行完毕然后打开界面
                                    {
                                        if (!immediately)
                                        {
                                            PopupWindowManage.Instance.OffFrameCallBack();
                                            _CompleteCallBack?.Invoke(isOpen);
                                        }
                                    }
                                };
                            }
                        }
                        item.Open(isOpen, immediately, openPro);
                    }
                }
            }
        }
        foreach (var item in pingmens)
        {
            if (item == null)
                continue;
            // Doors without JiaoLianCtl are skipped and never counted, so they cannot hold up
            // completion.
            JiaoLianCtl jiao = item.GetComponent<JiaoLianCtl>();
            if (jiao != null)
            {
                anCount++;
                if (!immediately)
                {
                    if (_CompleteCallBack != null)
                    {
                        jiao.CompleteCallBack = (isok) =>
                       {
                           anCount--;
                           if (anCount == 0)//全部动画执行完毕然后打开界面
                           {
                               if (!immediately)
                               {
                                   PopupWindowManage.Instance.OffFrameCallBack();
                                   _CompleteCallBack?.Invoke(isOpen);
                               }
                           }
                       };
                    }
                }
                jiao.Open(isOpen, immediately, openPro);
            }
        }
        foreach (var item in huapians)
        {
            if (item == null)
                continue;
            HuaGuiCtl huagui = item.GetComponent<HuaGuiCtl>();
            if (huagui != null)
            {
                anCount++;
                if (!immediately)
                {
                    if (_CompleteCallBack != null)
                    {
                        huagui.CompleteCallBack = (isok) =>
                       {
                           anCount--;
                           if (anCount == 0)//全部动画执行完毕然后打开界面
                           {
                               if (!immediately)
                               {
                                   PopupWindowManage.Instance.OffFrameCallBack();
                                   _CompleteCallBack?.Invoke(isOpen);
                               }
                           }
                       };
                    }
                }
                // Sliding panels travel 0.8 of the requested openPro.
                huagui.Open(isOpen, immediately, 0.8f * openPro);
            }
        }
        foreach (var chouti in chouTis)
        {
            // The list is sorted again, top first, because it mixes entries added by different
            // branches and selected parts.
            chouti.Value.Sort(delegate (ModelGroupCtl y, ModelGroupCtl x)
            {
                return x.GetLP_Y - y.GetLP_Y;
            });
            for (int i = 0; i < chouti.Value.Count; i++)
            {
                ChouTiCtl chouTiCtl = chouti.Value[i].GetComponent<ChouTiCtl>();
                if (chouTiCtl == null)
                    continue;
                anCount++;
                if (!immediately)
                {
                    if (_CompleteCallBack != null)
                    {
                        chouTiCtl.CompleteCallBack = (isok) =>
                        {
                            anCount--;
                            if (anCount == 0)//全部动画执行完毕然后打开界面
                            {
                                if (!immediately)
                                {
                                    PopupWindowManage.Instance.OffFrameCallBack();
                                    _CompleteCallBack?.Invoke(isOpen);
                                }
                            }
                        };
                    }
                }

                // The amount grows from top to bottom. For example, four drawers with openPro 1
                // open to 0.2, 0.4, 0.6 and 0.8, so the lowest drawer comes out furthest.
                chouTiCtl.Open(isOpen, immediately, (i + 1) * 0.8f / chouti.Value.Count * openPro);
            }
        }
        // In immediate mode no per-animation callbacks are attached, and with nothing left running
        // none will fire, so the completion callback is invoked exactly once here.
        if (immediately || --anCount == 0)
        {
            if (!immediately) PopupWindowManage.Instance.OffFrameCallBack();
            _CompleteCallBack?.Invoke(isOpen);
        }
    }
    public static bool CanMirrorY(List<ModelGroupCtl> mgcs)
    {
        // An empty or null list is rejected; null items are not checked and would throw.
        if (mgcs == null || mgcs.Count == 0)
            return false;
        // Every part needs a nonzero componentId and one of the listed types; a single other type
        // rejects the whole selection.
        foreach (var mgc in mgcs)
        {
            if (mgc.componentId == 0)
                return false;
            var mgct = mgc.componentType;
            switch (mgct)
            {
                case ComponentType.平开门:
                case ComponentType.抽面:
                case ComponentType.芯板:
                case ComponentType.拉手:
                case ComponentType.移门框:
                case ComponentType.竖板:
                case ComponentType.横板:
                case ComponentType.平竖:
                case ComponentType.切角:
                    break;
                default:
                    return false;
            }
        }
        return true;
    }

    public static bool CanDeformed(List<ModelGroupCtl> mgcs)
    {
        // Exactly one non-null part is required.
        if (mgcs == null || mgcs.Count != 1 || mgcs[0] == null)
            return false;
        var ct = mgcs[0].componentType;
        switch (ct)
        {
            case ComponentType.平开门:
            case ComponentType.抽面:
            case ComponentType.窗帘:
            // 竖板, 横板 and 平竖 qualify only while not stretched on X, Y and Z respectively. 平开门, 抽面
            // and 窗帘 always qualify.
            case ComponentType.竖板 when !mgcs[0].isStretch_X:
            case ComponentType.横板 when !mgcs[0].isStretch_Y:
            case ComponentType.平竖 when !mgcs[0].isStretch_Z:
                return true;
        }
        return false;
    }

    public static bool CanRotateX(List<ModelGroupCtl> mgcs)
    {
        // mgcs must not be null; only a single selected part is accepted.
        if (mgcs.Count != 1)
            return false;
        if (mgcs[0].componentType != ComponentType.平开门)
            return false;
        ModelGroupCtl parent = mgcs[0].parentModelGroupCtl;
        ModelGroupCtl ark = mgcs[0].GetCoumnArk();
        // Returns true when the door hangs directly on its column cabinet or on that cabinet's
        // UpRoot, DownRoot or BackRoot; a door nested under any other sub-part gets false. ark
        // must not be null.
        if (ark == parent || parent == ark.UpRoot || parent == ark.DownRoot || parent == ark.BackRoot)
        {
            return true;
        }
        return false;
    }
}
