/*
 * Holds static helpers for the cabinet model tree. The helpers mirror groups of components about a
 * temporary pivot, find free rectangles inside frames and panels, lay out sliding doors and build
 * or remove a selection frame around chosen components. Free-space queries share one pipeline: a
 * bool grid with one cell per size unit is filled by SetInternal for occupied spans, then
 * GetAreaInfos splits the remaining false cells into rectangles as AreaInfo min/max pairs.
 * GetAreaInfos marks the grid it is given as it goes, so a caller's matrix is fully true
 * afterwards. The remaining methods are predicates that check what the current selection allows.
 */
using HighlightPlus;
using System;
using System.Collections.Generic;
using System.Linq;
using UIClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ModelClass;
using Random = System.Random;

public partial class FCLComm
{
    /// <summary>
    /// Mirrors a set of components across a plane through axis by parenting them to a temporary
    /// DragFrame placed at axis with the given rotation, mirroring that frame, then moving them
    /// back. With a null or empty list it works on what the root model's GetChildsComponent
    /// returns. It does nothing when the items do not share one parent.
    /// </summary>
    public static void MirrorXFun(Vector3 axis, List<ModelGroupCtl> list,Vector3? eulerAngles=null) { 
        ModelGroupCtl parentModelGroupCtl = null;
        // No selection means the whole model under the Root node; if that node is missing,
        // parentModelGroupCtl stays null and the method returns below.
        if (list == null || list.Count == 0)
        {
            Transform lwtModels = ModelViewer.ActivateModelViewer.modelParent.Find(ComponentType.Root.ToString());
            if (lwtModels != null)
            {
                parentModelGroupCtl = lwtModels.GetComponent<ModelGroupCtl>();
                list = parentModelGroupCtl.GetChildsComponent<ModelGroupCtl>(false);
            }
        }
        else
        {
            // Every item must share the first item's parent; one mismatch nulls the parent, which
            // aborts the mirror, because the temporary pivot can only sit under one parent.
            parentModelGroupCtl = list[0].parentModelGroupCtl;
            foreach (var item in list)
            {
                if (parentModelGroupCtl != item.parentModelGroupCtl)
                {
                    parentModelGroupCtl = null;
                    break;
                }
            }
        }

        if (list == null || list.Count == 0 || parentModelGroupCtl == null)
        {
            return;
        }
        // The temporary frame is the mirror pivot: its position and rotation define the mirror
        // plane, so they are set before any item is reparented under it.
        ModelGroupCtl tempModelGroupCtl =GameObject.Instantiate(UIMgr.LoadPrefab("DragFrame/DragFrame"), parentModelGroupCtl.transform).GetComponent<ModelGroupCtl>(); 
        ModelViewer.ActivateModelViewer.AddModel(tempModelGroupCtl.gameObject, parentModelGroupCtl.transform,true, true);
        tempModelGroupCtl.Init();
        tempModelGroupCtl.transform.position = axis;
        if (eulerAngles == null)
        {
             tempModelGroupCtl.transform.eulerAngles = Vector3.zero;
        }
        else
        {
            tempModelGroupCtl.transform.eulerAngles = eulerAngles.Value;
        }
        // Items are reparented before SetXMirror so the mirror applies about the pivot rather than
        // about each item's own origin.
        foreach (var item in list)
        {
            item.ChangeParent(parentModelGroupCtl, tempModelGroupCtl, true, false);
        }
        MirrorXFun(tempModelGroupCtl);
        // Items go back to their original parent before the pivot is destroyed; destroying it
        // first would destroy them as its children.
        foreach (var item in list)
        {
            item.ChangeParent(tempModelGroupCtl, parentModelGroupCtl, true, false);
        }
        GameObject.Destroy(tempModelGroupCtl.gameObject);
    }

    /// <summary>
    /// 平开门,内抽,外抽，只需反x轴则方向不变，其x值对称方向镜像摆放，如要翻转则双方都镜像
    /// </summary>
    /// <param name="target"></param>
    public static void MirrorXFun(ModelGroupCtl target)
    {
        // Items with componentId 0 are skipped, as are null targets.
        if (target == null || target.componentId==0)
        {
            return;
        }

        target.SetXMirror(-1);
    }
    #region 2024-04-19 自动生成柜体相关
    /// <summary>
    /// True when any selected item belongs to a column ark of type ComponentType.外框 other than the
    /// item itself; an empty list gives false.
    /// </summary>
    internal static bool SelectColumnArk(List<ModelGroupCtl> selectModelGroupCtls)
    {
        if (selectModelGroupCtls.Count ==0)
        {
            return false;
        }

        foreach (var item in selectModelGroupCtls)
        {
            ModelGroupCtl columnArk2 = item.GetCoumnArk();
            if (columnArk2 != null && columnArk2.componentType == ComponentType.外框 && columnArk2 != item) { return true; }
        }
        return false;
    }
    /// <summary>
    /// Finds the free area of the frame that contains a point given in frame-local coordinates, or
    /// null when the point lies in no free area.
    /// </summary>
    public static AreaInfo GetInterspaceForArk(ModelGroupCtl frame, List<ModelClass.ComponentType> types, Vector3 lPoints, ModelGroupCtl excludeTarget = null)
    {
        List<AreaInfo> areaInfos = GetInterspaceForArk(frame, types, excludeTarget);
        // Moves the point from frame-local space into room-grid space, whose origin is the inner
        // bottom-left corner. Example: zoomWidth 1000, pivot x 0.5, thickness_Left 18 gives 18 −
        // 500 = −482, so local x 0 becomes grid x 482.
        Vector3 targetLp = lPoints- new Vector3(frame.thickness_Left - frame.zoomWidth * frame.GetLocalPivot().x, frame.thickness_Down - frame.GetLocalPivot().y * frame.zoomHigh, 0);
        foreach (var item in areaInfos)
        {

            Debug.Log("区域:" +item.minPoint.ToString()+":"+ item.maxPoint.ToString());
            // Areas are checked in the order GetAreaInfos produced them, and IsContain gets a
            // tolerance of 2, so a point near a shared edge goes to the first matching area.
            if (item.IsContain(targetLp, 2f))
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Builds the occupancy grid of the frame's inner room from its children of the given types and
    /// returns the free rectangles. A null frame or a room with a non-positive side gives an empty
    /// list; excludeTarget is left out of the grid by reference.
    /// </summary>
    public static List<AreaInfo> GetInterspaceForArk(ModelGroupCtl frame, List<ModelClass.ComponentType> types, ModelGroupCtl excludeTarget = null)
    {
        if (frame == null)
        {
            return new List<AreaInfo>();
        }
        List<ModelGroupCtl> mgcs = frame.GetMGCsForChildOnType(types);
        Vector3 roomSize = frame.GetRoomSize();
        if (roomSize.x <= 0||roomSize.y<=0)
        {
            return new List<AreaInfo>();
        }
        // Grid dimension 0 is room x and dimension 1 is room y, one cell per size unit after
        // rounding.
        bool[,] targetMatrix = new bool[Mathf.RoundToInt(roomSize.x), Mathf.RoundToInt(roomSize.y)];
        if (mgcs.Count > 0)
        {
            foreach (var item in mgcs)
            {
                if (excludeTarget == null || item != excludeTarget)
                {
                    // The x index uses half the frame width while the y index uses the frame's
                    // pivot. Example: frame width 1000, thickness_Left 18, child centred at x 0
                    // with width 400 gives 500 − 18 + 0 − 200 = 282, so columns 282 to 681 are
                    // filled.
                    int targetX = Mathf.RoundToInt(frame.zoomWidth / 2f - frame.thickness_Left + item.GetLP.x - item.zoomWidth / 2f);
                    int targetY = Mathf.RoundToInt(item.GetLP.y + frame.GetLocalPivot().y * frame.zoomHigh - item.zoomHigh / 2f -frame.thickness_Down);
                    SetInternal(ref targetMatrix, targetX, targetY, Mathf.RoundToInt(item.zoomWidth), Mathf.RoundToInt(item.zoomHigh));
                    // A child with side thickness is itself a frame, so its inner room is cleared
                    // back to false after its outline was marked. This makes space inside nested
                    // frames count as free.
                    if (item.thickness_Left >0 ||item.thickness_Right > 0)
                    {
                        targetX += item.thickness_Left;
                        targetY += item.thickness_Down;
                        SetInternal(ref targetMatrix, targetX, targetY, Mathf.RoundToInt(item.GetRoomSize().x), Mathf.RoundToInt(item.GetRoomSize().y),false);
                    }
                }
            }
            return GetAreaInfos(targetMatrix);
        }
        else
        {
            // Without any matching children the whole room is one free area from (0,0) to the room
            // size.
            List<AreaInfo> areaInfos = new List<AreaInfo>();
            AreaInfo areaInfo = new AreaInfo(Vector2.zero, new Vector2(roomSize.x, roomSize.y));
            areaInfos.Add(areaInfo);
            return areaInfos;
        }
    }
    #endregion

    #region 2024-04-21 加装门功能相关
    /// <summary>
    /// True when temp overlaps any listed item, with centres corrected by GetCenterOffset. Each
    /// axis must overlap by more than 2, so panels that only touch or nearly touch do not count.
    /// </summary>
    public static bool CanInterrupt(ModelGroupCtl temp,List<ModelGroupCtl> selectModelGroupCtls)
    {
        Vector3 targetLp = temp.GetLP + temp.GetCenterOffset();
        foreach (ModelGroupCtl item in selectModelGroupCtls)
        {
            Vector3 itemLp = item.GetLP + item.GetCenterOffset();
            // A door against a ComponentType.免拉手 uses a looser test: y is compared only to the
            // door's half height, and z allows the full sum of both thicknesses instead of half of
            // it minus 2.
            if (temp.componentType == ComponentType.平开门 && item.componentType == ComponentType.免拉手)
            {
                if (Mathf.Abs(itemLp.x - targetLp.x) < ((item.zoomWidth + temp.zoomWidth) / 2f) - 2 && 
                    Mathf.Abs(itemLp.y - targetLp.y) < (temp.zoomHigh / 2f) - 2 && 
                    Mathf.Abs(itemLp.z - targetLp.z) < (item.zoomThick + temp.zoomThick))
                { 
                    return true; 
                };
            }
            else if (
                    Mathf.Abs(itemLp.x - targetLp.x) < ((item.zoomWidth + temp.zoomWidth) / 2f) - 2 &&
                    Mathf.Abs(itemLp.y - targetLp.y) < ((item.zoomHigh + temp.zoomHigh) / 2f) - 2 &&
                    Mathf.Abs(itemLp.z - targetLp.z) < ((item.zoomThick + temp.zoomThick) / 2f) - 2
                )
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True only for a non-empty selection whose items all share the first item's column ark and
    /// component type, and that type is 横板, 平竖, 竖板 or 免拉手.
    /// </summary>
    internal static bool CanInterrupt(List<ModelGroupCtl> selectModelGroupCtls)
    {
        if (selectModelGroupCtls.Count<1)
        {
            return false;
        }
        // Column arks are compared by reference, so two items with a null ark also count as
        // matching.
        ModelGroupCtl tempColumnArk = selectModelGroupCtls[0].GetCoumnArk();
        ComponentType tempCType=selectModelGroupCtls[0].componentType;
        if (tempCType != ComponentType.横板 && tempCType != ComponentType.平竖 && tempCType != ComponentType.竖板 && tempCType != ComponentType.免拉手)
        {
            return false;
        }
        foreach (var item in selectModelGroupCtls)
        {
            if (item.GetCoumnArk() != tempColumnArk|| item.componentType!=tempCType)
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// 获取可摆放区间
    /// </summary>
    /// <param name="target"></param>
    /// <param name="interrupts"></param>
    /// <returns></returns>
    public static List<AreaInfo> GetAreaInfoForInterrupt(ModelGroupCtl target, List<ModelGroupCtl> interrupts)
    {
        // Only the six panel and front types listed here get a grid; null or any other type
        // returns null.
        if (target==null||
            target.componentType != ComponentType.横板 &&
            target.componentType != ComponentType.竖板 && 
            target.componentType != ComponentType.平竖 && 
            target.componentType != ComponentType.平开门 && 
            target.componentType != ComponentType.内抽 && 
            target.componentType != ComponentType.外抽
            )
        {
            return null;
        }
        Vector3 targetLp = target.GetLP + target.GetCenterOffset();
        switch (target.componentType)
        {
            case ComponentType.横板:
                {
                    // A 横板 grid spans its width along dimension 0 and its depth along dimension 1.
                    // Crossing 竖板 items cut full-depth strips across the width, and crossing 平竖
                    // items cut full-width strips across the depth.
                    bool[,]  hBoolMatrix = new bool[target.zoomWidth, target.zoomThick];
                    foreach (var item in interrupts)
                    {
                        Vector3 itemLp = item.GetLP + item.GetCenterOffset();
                        if (item.componentType == ComponentType.竖板)//横板与位置重叠的竖板所占区域
                        {
                            if (Mathf.Abs(targetLp.x - itemLp.x) < ((target.zoomWidth + item.zoomWidth) / 2f) - 2 &&
                             Mathf.Abs(targetLp.y - itemLp.y) < ((target.zoomHigh + item.zoomHigh) / 2f) - 2 &&
                             Mathf.Abs(targetLp.z - itemLp.z) < ((target.zoomThick + item.zoomThick) / 2f) - 2)
                            {
                                // Distance from the target's left edge to the item's left edge.
                                // Example: target width 800 centred at 0, item width 18 at x 100
                                // gives 100 − 9 + 400 = 491. Columns 491 to 508 fill, leaving free
                                // areas (0,0)-(491,depth) and (509,0)-(800,depth).
                                int targetX = Mathf.RoundToInt(itemLp.x - item.zoomWidth / 2f - (targetLp.x - target.zoomWidth / 2f));
                                int targetY = 0;
                                SetInternal(ref hBoolMatrix, targetX, targetY, item.zoomWidth, target.zoomThick);
                            }
                        }
                        else if (item.componentType == ComponentType.平竖)//横板与位置重叠的平竖所占区域
                        {
                            if (Mathf.Abs(targetLp.x - itemLp.x) < ((target.zoomWidth + item.zoomWidth) / 2f) - 2 &&
                            Mathf.Abs(targetLp.y - itemLp.y) < ((target.zoomHigh + item.zoomHigh) / 2f) - 2 &&
                            Mathf.Abs(targetLp.z - itemLp.z) < ((target.zoomThick + item.zoomThick) / 2f) - 2)
                            {
                                int targetX = 0;
                                // The 平竖 cut is placed by z, measured from the target's back face,
                                // because the grid's second axis here is depth.
                                int targetY = Mathf.RoundToInt(itemLp.z - item.zoomThick / 2f - (targetLp.z - target.zoomThick / 2f));
                                SetInternal(ref hBoolMatrix, targetX, targetY, target.zoomWidth, item.zoomThick);
                            }
                        }
                    }
                    return GetAreaInfos(hBoolMatrix);
                }
            case ComponentType.竖板:
                {
                    // A 竖板 grid spans depth along dimension 0 and height along dimension 1, so
                    // crossing 横板 items cut full-depth bands by y and crossing 平竖 items cut
                    // full-height bands by z.
                    bool[,] vBoolMatrix = new bool[target.zoomThick, target.zoomHigh];
                    foreach (var item in interrupts)
                    {
                        Vector3 itemLp = item.GetLP + item.GetCenterOffset();
                        if (item.componentType == ComponentType.横板)//竖板与位置重叠的横板所占区域
                        {
                            if (Mathf.Abs(targetLp.x - itemLp.x) < ((target.zoomWidth + item.zoomWidth) / 2f) - 2 &&
                            Mathf.Abs(targetLp.y - itemLp.y) < ((target.zoomHigh + item.zoomHigh) / 2f) - 2 &&
                            Mathf.Abs(targetLp.z - itemLp.z) < ((target.zoomThick + item.zoomThick) / 2f) - 2)
                            {
                                int targetX = 0;
                                int targetY = Mathf.RoundToInt(itemLp.y - item.zoomHigh / 2f - (targetLp.y - target.zoomHigh / 2f));
                                SetInternal(ref vBoolMatrix, targetX, targetY, target.zoomThick, item.zoomHigh);
                            }
                        }
                        else if (item.componentType == ComponentType.平竖)//竖板与位置重叠的平竖所占区域
                        {
                            if (Mathf.Abs(targetLp.x - itemLp.x) < ((target.zoomWidth + item.zoomWidth) / 2f) - 2 &&
                             Mathf.Abs(targetLp.y - itemLp.y) < ((target.zoomHigh + item.zoomHigh) / 2f) - 2 &&
                             Mathf.Abs(targetLp.z - itemLp.z) < ((target.zoomThick + item.zoomThick) / 2f) - 2)
                            {
                                int targetX = Mathf.RoundToInt(itemLp.z - item.zoomThick / 2f - (targetLp.z - target.zoomThick / 2f));
                                int targetY = 0;
                                SetInternal(ref vBoolMatrix, targetX, targetY, item.zoomThick, target.zoomHigh);
                            }
                        }
                    }
                    return GetAreaInfos(vBoolMatrix);
                }
            case ComponentType.平竖:
                {
                    // A 平竖 grid spans width and height; crossing 横板 items cut full-width bands by
                    // y and crossing 竖板 items cut full-height bands by x.
                    bool[,] pBoolMatrix = new bool[target.zoomWidth, target.zoomHigh];
                    foreach (var item in interrupts)
                    {
                        Vector3 itemLp = item.GetLP + item.GetCenterOffset();
                        if (item.componentType == ComponentType.横板)//平竖与位置重叠的横板所占区域
                        {
                            if (Mathf.Abs(targetLp.x - itemLp.x) < ((target.zoomWidth + item.zoomWidth) / 2f) - 2 &&
                            Mathf.Abs(targetLp.y - itemLp.y) < ((target.zoomHigh + item.zoomHigh) / 2f) - 2 &&
                            Mathf.Abs(targetLp.z - itemLp.z) < ((target.zoomThick + item.zoomThick) / 2f) - 2)
                            {
                                int targetX = 0;
                                int targetY = Mathf.RoundToInt(itemLp.y - item.zoomHigh / 2f - (targetLp.y - target.zoomHigh / 2f));
                                SetInternal(ref pBoolMatrix, targetX, targetY, target.zoomWidth, item.zoomHigh);
                            }
                        }
                        else if (item.componentType == ComponentType.竖板)//平竖与位置重叠的竖板所占区域
                        {
                            if (Mathf.Abs(targetLp.x - itemLp.x) < ((target.zoomWidth + item.zoomWidth) / 2f) - 2 &&
                             Mathf.Abs(targetLp.y - itemLp.y) < ((target.zoomHigh + item.zoomHigh) / 2f) - 2 &&
                             Mathf.Abs(targetLp.z - itemLp.z) < ((target.zoomThick + item.zoomThick) / 2f) - 2)
                            {
                                int targetX = Mathf.RoundToInt(itemLp.x - item.zoomWidth / 2f - (targetLp.x - target.zoomWidth / 2f));
                                int targetY = 0;
                                SetInternal(ref pBoolMatrix, targetX, targetY, item.zoomWidth, target.zoomHigh);
                            }
                        }
                    }
                    return GetAreaInfos(pBoolMatrix);
                }
            case ComponentType.平开门:
            case ComponentType.外抽:
            case ComponentType.内抽:
                {
                    // Doors and drawer fronts are blocked only by 免拉手 items whose axisType is 前中
                    // or 前上, using the looser overlap test also seen in CanInterrupt.
                    bool[,] frontBoolMatrix = new bool[target.zoomWidth, target.zoomHigh];
                    foreach (var item in interrupts)
                    {
                        Vector3 itemLp = item.GetLP + item.GetCenterOffset();
                        if (item.componentType == ComponentType.免拉手)//前板与位置重叠的免拉手所占区域
                        {
                            if (item.axisType == AxisType.前中 || item.axisType == AxisType.前上)
                            {
                                if (Mathf.Abs(targetLp.x - itemLp.x) < ((target.zoomWidth + item.zoomWidth) / 2f) - 2 &&
                                 Mathf.Abs(targetLp.y - itemLp.y) < (target.zoomHigh / 2f) - 2 &&
                                 Mathf.Abs(targetLp.z - itemLp.z) < (target.zoomThick + item.zoomThick))
                                {
                                    int targetX = 0;
                                    int targetY = 0;
                                    if (item.axisType == AxisType.前中)
                                    {
                                        // The blocked band is always 25 high. It starts 10 below
                                        // the item's centre y for 前中 and 1 below for 前上, measured
                                        // from the front's bottom edge.
                                        targetY = Mathf.RoundToInt(itemLp.y - 10 - (targetLp.y - target.zoomHigh / 2f));
                                    }
                                    else
                                    {
                                        targetY = Mathf.RoundToInt(itemLp.y - 1 - (targetLp.y - target.zoomHigh / 2f));
                                    }
                                    SetInternal(ref frontBoolMatrix, targetX, targetY, target.zoomWidth, 25);
                                }
                            }
                        }
                    }
                    return GetAreaInfos(frontBoolMatrix);
                }
            default:
                return null;
        }
    }
    /// <summary>
    /// 获取外框摆放区间,暂时以常规的FCL计算
    /// </summary>
    /// <param name="frame"></param>
    /// <param name="types"></param>
    /// <returns></returns>
    public static List<AreaInfo> GetInterspaceForSlidingDoor(ModelGroupCtl frame, List<ModelClass.ComponentType> types)
    {
        // Fills a grid of the frame's room with the inner room of each child of the given types
        // and returns the free rectangles. A frame with no such children is one free area.
        List<ModelGroupCtl> mgcs = frame.GetMGCsForChildOnType(types);
        Vector3 roomSize = frame.GetRoomSize();
        bool[,] targetMatrix = new bool[Mathf.RoundToInt(roomSize.x), Mathf.RoundToInt(roomSize.y)];
        if (mgcs.Count>0)
        {
            // Half the difference between opposite side thicknesses, which shifts the room's
            // centre away from the frame's centre when the sides differ.
            Vector2 marg = new Vector2((frame.thickness_Left - frame.thickness_Right) / 2f, (frame.thickness_Down - frame.thickness_Up) / 2f);//左右上下的厚度
            foreach (var item in mgcs)
            {
                int targetX = Mathf.RoundToInt(roomSize.x / 2 +  item.GetLP.x - item.zoomWidth / 2f + marg.x+item.thickness_Left);
                // The y index subtracts GetLP.y, so rows here count downward from the top, unlike
                // GetInterspaceForArk where they count upward.
                int targetY = Mathf.RoundToInt(roomSize.y / 2 - item.GetLP.y - item.zoomHigh / 2f + marg.y + item.thickness_Up);
                SetInternal(ref targetMatrix, targetX, targetY, Mathf.RoundToInt(item.GetRoomSize().x), Mathf.RoundToInt(item.GetRoomSize().y));
            }
            return GetAreaInfos(targetMatrix);
        }
        else
        {
            List<AreaInfo> areaInfos = new List<AreaInfo>();
            AreaInfo areaInfo = new AreaInfo(Vector2.zero, new Vector2(roomSize.x, roomSize.y));
            areaInfos.Add(areaInfo);
            return areaInfos;
        }
    }
    /// <summary>
    /// Wraps GetAreaInfo. The matrix passed in ends up fully true because every free cell gets
    /// claimed by a rectangle.
    /// </summary>
    private static List<AreaInfo> GetAreaInfos(bool[,] boolArr)
    {
        List<AreaInfo> areaInfos = new List<AreaInfo>();
        GetAreaInfo(ref boolArr, ref areaInfos);
        return areaInfos;
    }
    /// <summary>
    /// Greedy split into rectangles. For each false cell in scan order, it takes the free run along
    /// dimension 0, grows it along dimension 1 while the whole run stays free, and marks it used.
    /// Example: a 4×3 grid with only (2,0) filled gives (0,0)-(2,3), then (2,1)-(4,3), then
    /// (3,0)-(4,1).
    /// </summary>
    private static void GetAreaInfo(ref bool[,] boolArr, ref List<AreaInfo> areaInfos)
    {
        for (int h = 0; h <boolArr.GetLength(0) ; h++)
        {
            for (int w = 0; w < boolArr.GetLength(1); w++)
            {
                if (!boolArr[h,w])
                {
                    int width = GetWidth(boolArr,h,w);
                    int hight = GetHight(boolArr, h, w, width);
                    // Marking the rectangle used keeps later cells of the scan from starting
                    // overlapping rectangles.
                    SetInternal(ref boolArr, h, w, width, hight);
                    AreaInfo areaInfo = new AreaInfo(new Vector2(h, w), new Vector2(h+width,w+hight));
                    areaInfos.Add(areaInfo);
                }
            }
        }
        return;
    }
    /// <summary>
    /// 获取可用最大宽度
    /// </summary>
    /// <param name="boolArr"></param>
    /// <param name="sw"></param>
    /// <param name="gh"></param>
    /// <returns></returns>
    private static int GetWidth(bool[,]boolArr,int sw,int gh)
    {
        // Counts free cells along dimension 0 from index sw at fixed index gh. It stops at the
        // first filled cell or at the array end.
        for (int i = sw; i < boolArr.GetLength(0); i++)
        {
            if (boolArr[i,gh])
            {
                return i - sw;
            }
        }
        return boolArr.GetLength(0) - sw ;
    }
    /// <summary>
    /// 获取可用最大高度
    /// </summary>
    /// <param name="boolArr"></param>
    /// <param name="sw"></param>
    /// <param name="sh"></param>
    /// <param name="width"></param>
    /// <returns></returns>
    private static int GetHight(bool[,] boolArr, int sw, int sh,int width)
    {
        // Extends along dimension 1 from sh while every cell in the run sw to sw+width−1 is free.
        // The first row containing any filled cell ends the height.
        for (int j = sh; j < boolArr.GetLength(1); j++)
        {
            for (int i = sw; i < sw+ width; i++)
            {
                if (boolArr[i,j])
                {
                    return j - sh;
                }
            }
        }
        return boolArr.GetLength(1) - sh;
    }
    /// <summary>
    /// 在可用布尔值矩阵中对区域进行内部赋值,默认为true,不可用区能赋值
    /// </summary>
    /// <param name="boolArr"></param>
    /// <param name="sw"></param>
    /// <param name="sh"></param>
    /// <param name="w"></param>
    /// <param name="h"></param>
    /// <param name="internalValue"></param>
    private static void SetInternal(ref bool[,] boolArr, int sw, int sh, int w, int h, bool internalValue = true)
    {
        // Cells outside the array are skipped, so spans that start negative or run past the edge
        // are clipped instead of throwing. This lets callers pass raw offsets of parts that stick
        // out of the target.
        for (int i = sw; i < sw + w; i++)
        {
            for (int j = sh; j < sh + h; j++)
            {
                if (i>=0&&j>=0&&i< boolArr.GetLength(0)&&j< boolArr.GetLength(1))
                {
                    boolArr[i, j] = internalValue;
                }
            }
        }
    }
    #endregion

    #region 2024-04-24 添加移门功能
    /// <summary>
    /// 设置移动门
    /// </summary>
    /// <param name="coumnArk"></param>
    public static void SetSlidingDoor(ModelGroupCtl coumnArk)
    {
        // Lays out every 移门 and 移门框 child of the ark in a row from the start position, sized
        // equally by GetSlidingSize. Arks without such children are left unchanged.
        if (coumnArk==null) { 
            return; }
        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
        types.Add(ModelClass.ComponentType.移门);
        types.Add(ModelClass.ComponentType.移门框);
        List<ModelGroupCtl> slidingDoors = coumnArk.GetMGCsForChildOnType(types);
        if (slidingDoors.Count < 1) { return; }
        Vector3 slidingDoorSize = GetSlidingSize(coumnArk, slidingDoors.Count);//单个门的尺寸
        Vector3 start = GetSlidingStartPos(coumnArk);//起始点
        // Sizes are in size units and positions in scene units, hence the division by 1000. The
        // first door's centre sits half a door in from the start corner.
        Vector3 curPos = new Vector3(slidingDoorSize.x / 2, slidingDoorSize.y / 2, 0) / 1000 + start;
        for (int i = 0; i < slidingDoors.Count; i++)
        {
            int zGap = 5;//移门之间的厚度间隔
            // Even-indexed doors sit 5 forward and odd-indexed ones realThick + 12 forward,
            // putting neighbours on alternate tracks so they can overlap in x. realThick * (i % 2)
            // equals realThick here because i is odd.
            if (i%2==1)
            {
                zGap = Mathf.RoundToInt(slidingDoors[i].realThick * (i % 2) + 12);//移门之间的厚度间隔
            }
            Vector3 pos = Vector3.zero;
            pos = curPos + Vector3.forward * (slidingDoors[i].zoomThick / 2f - slidingDoors[i].GetCenterOffset().z + zGap) / 1000;
            Debug.Log("pos="+ (pos*1000).ToString());
            slidingDoorSize.z = slidingDoors[i].realThick;
            Debug.Log("size=" + slidingDoorSize.ToString());
            SetModelGroupCtlInfo(slidingDoors[i], pos, Mathf.RoundToInt(slidingDoorSize.x), Mathf.RoundToInt(slidingDoorSize.y), Mathf.RoundToInt(slidingDoorSize.z));
            // Each next door moves right by one width minus slidingShieldSize, so neighbours
            // overlap by that amount. Example: width 800 and overlap 30 put the second centre 770
            // units right of the first.
            curPos += new Vector3(slidingDoorSize.x - slidingShieldSize, 0, 0) / 1000;
        }
    }
    #endregion

    #region 2024-04-24 添加移门功能
    /// <summary>
    /// 检查柜体是否可以增加移门
    /// </summary>
    /// <param name="selectModelGroupCtl"></param>
    /// <returns></returns>
    internal static bool CanAddSlidingDoor(ModelGroupCtl selectModelGroupCtl)
    {
        // True only for a 移门 or 移门框 wider than SlidingDoorMinSize; null gives false.
        if (selectModelGroupCtl!=null) 
        { 
            if (selectModelGroupCtl.componentType == ModelClass.ComponentType.移门||selectModelGroupCtl.componentType == ModelClass.ComponentType.移门框)
            {
                if (selectModelGroupCtl.zoomWidth>SlidingDoorMinSize)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    ///  获取根节点下框的个数
    /// </summary>
    /// <param name="rootMGC"></param>
    /// <returns></returns>
    internal static int GetArkNumber(ModelGroupCtl rootMGC,bool containInactive = false)
    {
        // Counts the direct results of GetChildsComponent(false, false) that report IsColumnArk; a
        // null root counts 0.
        int frameCount = 0;
        if (rootMGC == null) { return frameCount; }
        List<ModelGroupCtl> items = rootMGC.GetChildsComponent<ModelGroupCtl>(false, false);
        foreach (var item in items)
        {
            if (item.IsColumnArk)
            {
                frameCount++;
            }
        }
        return frameCount;
    }
    /// <summary>
    /// 检查柜体是否可以删减减移门
    /// </summary>
    /// <param name="selectModelGroupCtl"></param>
    /// <returns></returns>
    internal static bool CanSubSlidingDoor(ModelGroupCtl selectModelGroupCtl)
    {
        // True only when the item's column ark has more than two entries from GetYiMens and the
        // item is a 移门 or 移门框 narrower than SlidingDoorMaxSize.
        if (selectModelGroupCtl == null) { return false; }
        ModelGroupCtl columnArk = selectModelGroupCtl.GetCoumnArk();
        if (columnArk == null) { return false; }
        List<ModelGroupCtl> CurSlidingFactory = columnArk.GetYiMens();
        if (CurSlidingFactory != null&& CurSlidingFactory.Count>2)
        {
            if (selectModelGroupCtl.componentType == ModelClass.ComponentType.移门 || selectModelGroupCtl.componentType == ModelClass.ComponentType.移门框)
            {
                if (selectModelGroupCtl.zoomWidth < SlidingDoorMaxSize)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region 2024-05-14 UITransFrom同ModelTransform 数据转换相关
    /// <summary>
    /// 转换为rectTransfrom
    /// </summary>
    /// <param name="uiRoot"></param>
    /// <returns></returns>
    public static RectTransfromData ComponentModelConvertRectTransfromData(ComponentModel uiRoot)
    {
        // A null model yields the default RectTransfromData; otherwise width/high, local position
        // and local rotation are copied across.
        RectTransfromData data = new RectTransfromData();
        if (uiRoot != null)
        {
            data.SetSize(new Vector2(uiRoot.zoomWidth, uiRoot.zoomHigh));
            data.SetPos(new Vector3(uiRoot.localP_x, uiRoot.localP_y, uiRoot.localP_z));
            data.SetRotation(new Vector3(uiRoot.localR_x, uiRoot.localR_y, uiRoot.localR_z));
        }

        return data;
    }
    #endregion
    #region 2024-05-16 外框 移门框，移门,信息批量修改
    /// <summary>
    /// True when the selection is non-empty and every item has the first item's type, unless that
    /// shared type is 移门, 滑轨 or 移门框.
    /// </summary>
    internal static bool CanInitInfoValue(List<ModelGroupCtl> selectModelGroupCtls)
    {
        if (selectModelGroupCtls.Count == 0) { return false; }
        ComponentType type = selectModelGroupCtls[0].componentType;
        foreach (var item in selectModelGroupCtls)
        {
            if (item.componentType != type)
            {
                return false;
            }
        }
        switch ((ComponentType)type)
        {
            case ComponentType.移门:
            case ComponentType.滑轨:
            case ComponentType.移门框:
                return false;

            default:
                break;
        }

        return true;
    }
    #endregion




    /// <summary>
    /// Grouping needs at least two items under one parent (per IsSameParent), each with a
    /// componentId of at least 1.
    /// </summary>
    internal static bool IsCanSetGroup(List<ModelGroupCtl> _modelGroupCtls)
    {
        if (_modelGroupCtls == null || _modelGroupCtls.Count < 2)
        {
            return false;
        }
        if (!IsSameParent(_modelGroupCtls))
        {
            return false;
        }
        foreach (var item in _modelGroupCtls)
        {
            if (item.componentId < 1)//框体未生成id
            {
                return false;
            }
        }
        return true;

    }
    /// <summary>
    /// True only when there are at least two items and all share the first item's groupID, which
    /// must be non-zero.
    /// </summary>
    internal static bool IsGroup(List<ModelGroupCtl> _modelGroupCtls)
    {
        if (_modelGroupCtls == null || _modelGroupCtls.Count < 2)
        {
            return false;
        }
        long tempGroupId=_modelGroupCtls[0].groupID;
        if (tempGroupId==0)
        {
            return false;
        }
        foreach (var item in _modelGroupCtls)
        {
            long itemGroupId = item.groupID;
            if (itemGroupId!=tempGroupId|| itemGroupId==0)//未有相同组id
            {
                return false;
            }
        }
        return true;
    }



    #region 2024-05-24 设置移门容器范围以及将范围框移门转移到其框转移到移门转移到移门范围框内
    /// <summary>
    /// True for two or more items whose first has a non-zero componentId and all of which are 横条 or
    /// 竖条.
    /// </summary>
    internal static bool SelectAreaForSlidingDoor(List<ModelGroupCtl> selectModelGroupCtls)
    {
        if (selectModelGroupCtls.Count <= 1) { return false; }
        if (selectModelGroupCtls[0].componentId == 0) { return false; }
        foreach (var item in selectModelGroupCtls)
        { 
            if (item.componentType != ComponentType.横条 && item.componentType !=  ComponentType.竖条)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Removes a selection frame without losing its contents: it turns its state off, moves each
    /// child to the frame's own parent, then deletes the frame.
    /// </summary>
    public static void DeleteSelectAreaMGC(ModelGroupCtl selectAreaMGC)
    {
        if (selectAreaMGC!=null)
        {
            selectAreaMGC.ChangeState(false);
            List<ModelGroupCtl> items = selectAreaMGC.GetChildsComponent<ModelGroupCtl>();
            foreach (var item in items)
            {
                // Children are moved out before Delete so they are not removed along with the
                // frame.
                item.ChangeParent(selectAreaMGC, selectAreaMGC.parentModelGroupCtl);
            }
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(selectAreaMGC);
        }
    }
    /// <summary>
    /// Wraps the selected items in a selection frame under the first item's parent, creating one
    /// from the DragFrame prefab when none is passed in. The frame is placed and sized to their
    /// bounds, and the items are reparented into it.
    /// </summary>
    public static ModelGroupCtl GetSelectAreaMGC(List<ModelGroupCtl> selectMgcs, ModelGroupCtl selectAreaMGC)
    {
        if (selectMgcs == null || selectMgcs.Count == 0 || selectMgcs[0] == null)
        {
            return null;
        }
        ModelGroupCtl parentModelGroupCtl = selectMgcs[0].parentModelGroupCtl;
        HighlightEffect ied = null;

        // An existing frame is reused and reparented below, so repeated calls move one frame
        // around.
        if (selectAreaMGC == null)
        {
            selectAreaMGC = GameObject.Instantiate(UIMgr.LoadPrefab("DragFrame/DragFrame"), parentModelGroupCtl.thisTran).GetComponent<ModelGroupCtl>();
            selectAreaMGC.name = "DragFrame";
            ModelViewer.ActivateModelViewer.AddModel(selectAreaMGC.gameObject, parentModelGroupCtl.thisTran, true, true);
            selectAreaMGC.Init();
        }
        ied = selectAreaMGC.GetComponent<HighlightEffect>();
        selectAreaMGC.ChangeParent(null, parentModelGroupCtl, true, false);
        selectAreaMGC.gameObject.SetActive(true);
        List<Vector3> miniAndMaxPoint = GetMiniAndMaxPoint(selectMgcs);//最小坐标
        selectAreaMGC.SetPosition((miniAndMaxPoint[0] + miniAndMaxPoint[1]) / 2);
        //柜体才会加选择框，所以可默认框的旋转为0
        selectAreaMGC.SetLocalRotation(Vector3.zero);
        // The bounds are treated as points in the parent's local space and converted to world
        // space. The world-space extent times 1000, rounded, becomes the frame size.
        Vector3 pScale1 = parentModelGroupCtl.thisTran.TransformPoint(miniAndMaxPoint[0]);
        Vector3 pScale2= parentModelGroupCtl.thisTran.TransformPoint(miniAndMaxPoint[1]);
        Vector3 scale1 = new Vector3(Mathf.Abs(pScale2.x - pScale1.x), Mathf.Abs(pScale2.y - pScale1.y), Mathf.Abs(pScale2.z - pScale1.z));
        selectAreaMGC.SetSize(new Vector3(Mathf.RoundToInt(scale1.x * 1000), Mathf.RoundToInt(scale1.y * 1000), Mathf.RoundToInt(scale1.z * 1000)), false, true);
        List<ModelGroupCtl> otherModelGroupCtls = new List<ModelGroupCtl>();
        // Items go under the frame only after it is positioned and sized, so their placement is
        // carried over by ChangeParent.
        foreach (var item in selectMgcs)
        {
            item.ChangeParent(item.parentModelGroupCtl,selectAreaMGC);
            otherModelGroupCtls.Add(item);
        }
        if (ied!=null)
        {
            ied.Refresh();
        }
        return selectAreaMGC;
    }
    #endregion


    //新增选择框 检查是否可以增加
    internal static bool CanSelectAreaForFCL(List<ModelGroupCtl> selectModelGroupCtls)
    {
        // Allows a selection frame only for two or more items whose first has a non-zero
        // componentId. Every item's ID-bearing ancestor must share one non-null parent.
        if (selectModelGroupCtls.Count <= 1) { return false; }
        if (selectModelGroupCtls[0].componentId == 0) { return false; }
        ModelGroupCtl parentModelGroupCtl = selectModelGroupCtls[0].GetHaveIDModelGroupCtl().parentModelGroupCtl;
        foreach (var item in selectModelGroupCtls)
        {
            // Items with a negative componentId, or whose direct parent is a 移门框, reject the whole
            // selection.
            if (item.componentId<0|| parentModelGroupCtl == null|| parentModelGroupCtl != item.GetHaveIDModelGroupCtl().parentModelGroupCtl|| (item.parentModelGroupCtl != null && item.parentModelGroupCtl.componentType == ComponentType.移门框))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 获取物体集合中最上面的单个物体集合
    /// </summary>
    /// <param name="targetRanges"></param>
    /// <returns></returns>
    public static List<ModelGroupCtl> GetFarTop(List<ModelGroupCtl> targetRanges)
    {
        // Returns the items whose top y is within 0.005 of the highest top in the set. A null or
        // empty input gives an empty list.
        List<ModelGroupCtl> modelGroupCtls = new List<ModelGroupCtl>();
        if (targetRanges == null || targetRanges.Count == 0)
        {
            return modelGroupCtls;
        }
        List<Vector3> miniAndMaxPoint = GetMiniAndMaxPoint(targetRanges);
        foreach (var item in targetRanges)
        {
            // Example: with an overall top of 1.2, an item topping at 1.197 is kept and one at
            // 1.19 is dropped; null entries are skipped.
            if (item!=null&& Mathf.Abs(item.GetMinAndMaxPoint()[1].y- miniAndMaxPoint[1].y)<0.005f)
            {
                modelGroupCtls.Add(item);
            }
        }
        return modelGroupCtls;
    }
}
