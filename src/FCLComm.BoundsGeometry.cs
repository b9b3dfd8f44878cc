/*
 * Static helpers on FCLComm for comparing positions of ModelGroupCtl groups, testing overlap and
 * containment of axis-aligned rectangles and boxes, changing UV, texture and material on
 * ModelAttrModifier lists, and naming or re-fitting components. The edge queries read each group's
 * RectTransfromData and compare edges with a 2-unit margin and MinBoardThickness.
 * GetTwoCubeOverlap builds on GetTwoCubeRelation, which projects both boxes onto three planes
 * through GetTwoRectangleRelation. Each UV, texture or material change on a spell-plate mesh is
 * followed by UpdateSpellPlateData, which writes the manager's data back to the ModelAttrModifier
 * above it. MatchingComponent reuses existing groups, creates missing ones through AddComponent
 * and deletes any left over.
 */
using UnityEngine;
using CommFun;
using System.Collections.Generic;
using System;

using static PopupWindowManage;
using static ModelViewer;

/// <summary>
/// 用户功能模块通信库
/// 配件库要用到ModelViewer和MultiSpaceBuild的一些功能
/// 配件库封闭好这些功能暴露给用户
/// </summary>
public partial class FCLComm
{
    /// <summary>
    /// 判断目标mgc的顶部是否最高
    /// </summary>
    /// <param name="target"></param>
    /// <param name="targetRanges"></param>
    /// <returns></returns>
    public static bool IsFarTop(ModelGroupCtl target, List<ModelGroupCtl> targetRanges)
    {
        //不存在
        if(target == null)
        {
            return false;
        }
        //目标矩形数据
        UIClass.RectTransfromData targT = target.GetRectTransfromData(true);
        // targetRanges must not be null, since Count is read directly; an empty list skips the
        // loop and yields true.
        for (int i = 0; i < targetRanges.Count; i++)
        {
            //排除空的
            if (targetRanges[i] == null)
            {
                continue;
            }
            //排除自己
            if (target == targetRanges[i])
            {
                continue;
            }
            //矩形数据
            UIClass.RectTransfromData rectT = targetRanges[i].GetRectTransfromData(true);
            //补偿2mm
            if (rectT.PosY + rectT.Height > targT.PosY + targT.Height + 2 && Mathf.Abs(rectT.PosX - targT.PosX) < (rectT.Width + targT.Width)/2 - MinBoardThickness)
            {
                //当有矩形的y大于目标y时，返回false
                return false;
            }
        }
        // Reached only when no overlapping neighbour rises higher, so ties within 2 still count as
        // topmost.
        return true;
    }
    /// <summary>
    /// 判断外框是否是侧包顶的柜体
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool IsDefaultCeBaoDingArk(ModelGroupCtl target)
    {
        //不存在或不是外框
        if (target == null || target.componentType != ModelClass.ComponentType.外框)
        {
            return false;
        }
        //没有顶板
        if (!target.boardDic.ContainsKey(ModelClass.BoardDirection.顶板))
        {
            return false;
        }
        //顶板宽度加上左右空间
        int topWidth = Mathf.RoundToInt(target.GetBoardBounds(ModelClass.BoardDirection.顶板, true, true).Value.size.x * 1000 + target.boardDic[ModelClass.BoardDirection.顶板][0].space_Right + target.boardDic[ModelClass.BoardDirection.顶板][0].space_Left);
        // A top width that matches ZoomWidth within MinBoardThickness returns false: with
        // ZoomWidth 800 and topWidth 800 the difference is 0. A width differing by at least
        // MinBoardThickness returns true.
        if (Mathf.Abs(topWidth - target.ZoomWidth) < MinBoardThickness)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 找出下物体
    /// </summary>
    /// <param name="targetRanges"></param>
    /// <returns></returns>
    public static List<ModelGroupCtl> GetFarDown(List<ModelGroupCtl> targetRanges)
    {
        // Null or empty input gives an empty list rather than null, so callers can iterate without
        // checking.
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        if (targetRanges == null || targetRanges.Count == 0)
        {
            return mgcs;
        }
        // Index 0 of GetMiniAndMaxPoint and of each GetMinAndMaxPoint is compared as the minimum
        // corner, and its y value is used.
        List<Vector3> miniAndMaxPoints = GetMiniAndMaxPoint(targetRanges);
        foreach (ModelGroupCtl targetR in targetRanges)
        {
            if (targetR == null)
            {
                continue;
            }
            // A 0.005 tolerance lets several groups share the lowest bottom. Bottoms at 0.000 and
            // 0.004 are both kept, while 0.006 is left out.
            if (Mathf.Abs(targetR.GetMinAndMaxPoint()[0].y - miniAndMaxPoints[0].y) < 0.005f)
            {
                mgcs.Add(targetR);
            }
        }
        return mgcs;
    }
    /// <summary>
    /// 判断目标mgc的底部是否最低
    /// </summary>
    /// <param name="target"></param>
    /// <param name="targetRanges"></param>
    /// <returns></returns>
    public static bool IsFarDown(ModelGroupCtl target, List<ModelGroupCtl> targetRanges)
    {
        //不存在
        if (target == null)
        {
            return false;
        }
        //目标矩形数据
        UIClass.RectTransfromData targT = target.GetRectTransfromData(true);
        // Unlike IsFarTop, entries are not null-checked here, so every entry must be non-null.
        // Neighbours are also read with GetRectTransfromData(false) while the target uses true.
        for (int i = 0; i < targetRanges.Count; i++)
        {
            //排除自己
            if (target == targetRanges[i])
            {
                continue;
            }
            //矩形数据
            UIClass.RectTransfromData rectT = targetRanges[i].GetRectTransfromData(false);
            // A neighbour blocks when its PosY is more than 2 below the target's PosY and the two
            // overlap horizontally, using the same PosX test as IsFarTop.
            if (rectT.PosY < targT.PosY - 2 && Mathf.Abs(rectT.PosX - targT.PosX) < (rectT.Width + targT.Width) / 2 - MinBoardThickness)
            {
                //当有矩形的y小于目标y时，返回false
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 是否是布尔运算
    /// </summary>
    /// <param name="targets"></param>
    /// <returns></returns>
    public static bool IsBooleanCSG(List<ModelGroupCtl> targets)
    {
        // Returns true at the first group that carries a boolean component; an empty list gives
        // false, and a null entry gives false through the single overload.
        foreach (var item in targets)
        {
            if(IsBooleanCSG(item))
                return true;
        }
        return false;
    }
    public static bool IsBooleanCSG(ModelGroupCtl target)
    {
        if(target == null)
        {
            return false;
        }
        // GetComponentsInChildren without arguments searches the object itself and its active
        // descendants, so boolean components on inactive children are not found.
        if(target.gameObject.GetComponentsInChildren<BooleanCSG>().Length > 0)
            return true;
        if (target.gameObject.GetComponentsInChildren<BooleanRTCtl>().Length > 0)
            return true;
        return false;
    }
	/// <summary>
	/// 找出左物体
	/// </summary>
	/// <param name="targetRanges"></param>
	/// <returns></returns>
	public static List<ModelGroupCtl> GetFaLeft(List<ModelGroupCtl> targetRanges)
    {
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        if(targetRanges == null || targetRanges.Count == 0)
        {
            return mgcs;
        }
        // Mirrors GetFarDown on the x axis: index 0's x is the leftmost edge, and every group
        // within 0.005 of it is returned.
        List<Vector3> miniAndMaxPoints = GetMiniAndMaxPoint(targetRanges);
        foreach (ModelGroupCtl targetR in targetRanges)
        {
            if (targetR == null)
            {
                continue;
            }
            if (Mathf.Abs(targetR.GetMinAndMaxPoint()[0].x - miniAndMaxPoints[0].x) < 0.005f)
            {
                mgcs.Add(targetR);
            }
        }
        return mgcs;
    }
    /// <summary>
    /// 判断左边的物体是否最远
    /// </summary>
    /// <param name="target"></param>
    /// <param name="targetRanges"></param>
    /// <returns></returns>
    public static bool IsFarLeft(ModelGroupCtl target, List<ModelGroupCtl> targetRanges)
    {
        //不存在
        if (target == null)
        {
            return false;
        }
        //目标矩形数据
        UIClass.RectTransfromData targT = target.GetRectTransfromData(true);
        // As in IsFarDown, entries are not null-checked, so every entry must be non-null.
        for (int i = 0; i < targetRanges.Count; i++)
        {
            //排除自己
            if (target == targetRanges[i])
            {
                continue;
            }
            //矩形数据
            UIClass.RectTransfromData rectT = targetRanges[i].GetRectTransfromData(true);
            // Vertical overlap is measured between centres (PosY + Height / 2). For example,
            // heights 600 and 400 with centres 300 and 700 differ by 400, which is below 500, so
            // they overlap. A neighbour whose PosX is more than 2 smaller then blocks the target.
            if (rectT.PosX + 2/*补偿*/ < targT.PosX && Mathf.Abs((rectT.PosY + rectT.Height / 2)  - (targT.PosY + targT.Height / 2)) < rectT.Height / 2 + targT.Height / 2)
            {//存在左边比目标左边小，返回false
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 找出右物体
    /// </summary>
    /// <param name="targetRanges"></param>
    /// <returns></returns>
    public static List<ModelGroupCtl> GetFaRight(List<ModelGroupCtl> targetRanges)
    {
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        if (targetRanges == null || targetRanges.Count == 0)
        {
            return mgcs;
        }
        List<Vector3> miniAndMaxPoints = GetMiniAndMaxPoint(targetRanges);
        foreach (ModelGroupCtl targetR in targetRanges)
        {
            if (targetR == null)
            {
                continue;
            }
            // Uses index 1 as the maximum corner, so groups whose right edge is within 0.005 of
            // the overall rightmost are returned.
            if (Mathf.Abs(targetR.GetMinAndMaxPoint()[1].x - miniAndMaxPoints[1].x) < 0.005f)
            {
                mgcs.Add(targetR);
            }
        }
        return mgcs;
    }
    /// <summary>
    /// 判断右边的物体是否最远
    /// </summary>
    /// <param name="target"></param>
    /// <param name="targetRanges"></param>
    /// <returns></returns>
    public static bool IsFarRight(ModelGroupCtl target, List<ModelGroupCtl> targetRanges)
    {
        //不存在
        if (target == null)
        {
            return false;
        }
        //目标矩形数据
        UIClass.RectTransfromData targT = target.GetRectTransfromData(true);
        // Entries must be non-null here as well.
        for (int i = 0; i < targetRanges.Count; i++)
        {
            //排除自己
            if (target == targetRanges[i])
            {
                continue;
            }
            //矩形数据
            UIClass.RectTransfromData rectT = targetRanges[i].GetRectTransfromData(true);
            // The extra + 2 on the vertical test makes neighbours that overlap by 2 or less not
            // count. With heights summing to 1000, a centre gap of 499 gives 501, which is not
            // below 500, so that neighbour is ignored.
            if (rectT.PosX > targT.PosX + 2/*补偿*/ && Mathf.Abs((rectT.PosY + rectT.Height / 2) - (targT.PosY + targT.Height / 2))  + 2 < rectT.Height / 2 + targT.Height / 2 )
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 获取两个正方体矩形的相交点
    /// 从geo坐标系来看，x轴为方向1，y轴为方向0，z为方向2
    /// </summary>
    /// <param name="cubeMini1"></param>
    /// <param name="cubeMax1"></param>
    /// <param name="cubeMini2"></param>
    /// <param name="cubeMax2"></param>
    /// <returns></returns>
    public static List<Vector3> GetTwoCubeOverlap(Vector3 cubeMini1, Vector3 cubeMax1, Vector3 cubeMini2, Vector3 cubeMax2)
    {
        Vector3 retureMini = Vector3.zero;
        Vector3 retureMax = Vector3.zero;
        // Relation codes are 0 for disjoint (null is returned), 1 for partial overlap, 2 when box
        // 2 lies inside box 1 and 3 when box 1 lies inside box 2. Boxes 1 (0,0,0)-(10,10,10) and 2
        // (5,5,5)-(20,20,20) take case 1 and give (5,5,5)-(10,10,10).
        switch (GetTwoCubeRelation(cubeMini1, cubeMax1, cubeMini2, cubeMax2))
        {
            //不相交
            case 0:
                {
                    return null;
                }
            case 1:
                {
                    // x and y come from the XY-plane overlap and z from the second component of
                    // the XZ-plane overlap. Both calls use the planes and the -1 offset that
                    // GetTwoCubeRelation already found non-disjoint, so neither list is null here.
                    List<Vector2> listX = GetTwoRectangleOverlap(new Vector2(cubeMini1.x, cubeMini1.y), new Vector2(cubeMax1.x, cubeMax1.y), new Vector2(cubeMini2.x, cubeMini2.y), new Vector2(cubeMax2.x, cubeMax2.y));
                    List<Vector2> listY = GetTwoRectangleOverlap(new Vector2(cubeMini1.x, cubeMini1.z), new Vector2(cubeMax1.x, cubeMax1.z), new Vector2(cubeMini2.x, cubeMini2.z), new Vector2(cubeMax2.x, cubeMax2.z));
                    retureMini = new Vector3(listX[0].x, listX[0].y, listY[0].y);
                    retureMax = new Vector3(listX[1].x, listX[1].y, listY[1].y);
                }
                break;
            //矩形2在矩形1内部
            case 2:
                {
                    retureMini = cubeMini2;
                    retureMax = cubeMax2;
                }
                break;
            //矩形1在矩形2里面
            case 3:
                {
                    retureMini = cubeMini1;
                    retureMax = cubeMax1;
                }
                break;
        }
        return new List<Vector3> { retureMini, retureMax };
    }
    /// <summary>
    /// 判断点和矩形的关系
    /// </summary>
    /// <param name="mini"></param>
    /// <param name="max"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static int GetRelationForPointAndRectangle(Vector2 mini, Vector2 max, Vector2 point, int error = 5)
    {
        //左
        if (point.x - error <= mini.x)
        {
            return 1;
        }
        //右
        if (point.x + error >= max.x)
        {
            return 2;
        }
        if (point.x - error > mini.x && point.x + error < max.x)
        {
            //下
            if (point.y - error <= mini.y)
            {
                return 4;
            }
            //上
            if(point.y + error >= max.y)
            {
                return 3;
            }
        }
        return 0;
    }
    /// <summary>
    /// 判断两个矩形的关系
    /// </summary>
    /// <param name="cubeMini1"></param>
    /// <param name="cubeMax1"></param>
    /// <param name="cubeMini2"></param>
    /// <param name="cubeMax2"></param>
    /// <returns></returns>
    public static int GetTwoCubeRelation(Vector3 cubeMini1, Vector3 cubeMax1, Vector3 cubeMini2, Vector3 cubeMax2)
    {
        // The boxes are projected onto the XY, XZ and ZY planes. Each projection must overlap by
        // at least 1 on both of its axes, or the whole pair counts as disjoint.
        int xRelation = GetTwoRectangleRelation(new Vector2(cubeMini1.x, cubeMini1.y), new Vector2(cubeMax1.x, cubeMax1.y), new Vector2(cubeMini2.x, cubeMini2.y), new Vector2(cubeMax2.x, cubeMax2.y), -1f);
        int yRelation = GetTwoRectangleRelation(new Vector2(cubeMini1.x, cubeMini1.z), new Vector2(cubeMax1.x, cubeMax1.z), new Vector2(cubeMini2.x, cubeMini2.z), new Vector2(cubeMax2.x, cubeMax2.z), -1f);
        int zRelation = GetTwoRectangleRelation(new Vector2(cubeMini1.z, cubeMini1.y), new Vector2(cubeMax1.z, cubeMax1.y), new Vector2(cubeMini2.z, cubeMini2.y), new Vector2(cubeMax2.z, cubeMax2.y), -1f);
        //只要有1个不相交，就不相交
        if(xRelation == 0 || yRelation == 0 || zRelation == 0)
        {
            return 0;
        }
        //只有所以关系都是矩形2在矩形1时，才是全部都在
        if (xRelation == 2 && yRelation == 2 && zRelation == 2)
        {
            return 2;
        }
        if (xRelation == 3 && yRelation == 3 && zRelation == 3)
        {
            return 3;
        }
        return 1;
    }
    /// <summary>
    /// 获取两个矩形相交的矩形 min - max
    /// </summary>
    /// <param name="rectMini1"></param>
    /// <param name="rectMax1"></param>
    /// <param name="rectMini2"></param>
    /// <param name="rectMax2"></param>
    /// <returns></returns>
    public static List<Vector2> GetTwoRectangleOverlap(Vector2 rectMini1, Vector2 rectMax1, Vector2 rectMini2, Vector2 rectMax2)
    {
        Vector2 retureMini = Vector2.zero;
        Vector2 retureMax = Vector2.zero;
        // The -1 offset means rectangles that only touch, or overlap by less than 1, return null.
        // For example, x ranges [0,10] and [9.5,20] overlap by 0.5 and are treated as disjoint.
        switch (GetTwoRectangleRelation(rectMini1, rectMax1, rectMini2, rectMax2, -1f))
        {
            //不相交
            case 0:
                {
                    return null;
                }
            case 1:
                {
                    // The intersection is the larger of the two minimums and the smaller of the
                    // two maximums. For example, (0,0)-(10,10) and (5,-5)-(15,5) give
                    // (5,0)-(10,5).
                    retureMini = new Vector2(Mathf.Max(rectMini1.x, rectMini2.x), Mathf.Max(rectMini1.y, rectMini2.y));
                    retureMax = new Vector2(Mathf.Min(rectMax1.x, rectMax2.x), Mathf.Min(rectMax1.y, rectMax2.y));
                }
                break;
            //矩形2在矩形1内部
            case 2:
                {
                    retureMini = rectMini2;
                    retureMax = rectMax2;
                }
                break;
            //矩形1在矩形2里面
            case 3:
                {
                    retureMini = rectMini1;
                    retureMax = rectMax1;
                }
                break;
        }
        return new List<Vector2> { retureMini, retureMax};
    }
    /// <summary>
    /// 获取一组mgcs的UV组件Id 和UV颜色Id
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static List<long> GetColorInfoForMGC(List<ModelGroupCtl> mgcs)
    {
        // Null or empty input returns null, not an empty list; entries in mgcs must be non-null
        // because childMAMs is read directly.
        if (mgcs == null || mgcs.Count <1)
        {
            return null;
        }
        //返回id信息
        List<long> colorIds = new List<long>();
        //遍历所有模型道具修改器选择了颜色的才获取
        foreach (ModelGroupCtl mgc in mgcs)
        {
            foreach (var item in mgc.childMAMs)
            {
                //物体是否显示
                if (item != null && item.gameObject.activeSelf && item.TextrueID > 0 && !colorIds.Contains(item.TextrueID))
                {
                    colorIds.Add(item.TextrueID);
                }
            }
        }
        return colorIds;
    }
    /// <summary>
    /// 子集是否有打开的物体
    /// </summary>
    /// <param name="tran"></param>
    /// <returns></returns>
    public static bool IsChildHaveShow(Transform tran)
    {
        // Only direct children are checked, by their own activeSelf flag; an empty transform
        // returns false.
        for (int i = 0; i < tran.childCount; i++)
        {
            if (tran.transform.GetChild(i).gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取一组mgcs的配件Id
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static List<long> GetComponentsInfoForMGC(List<ModelGroupCtl> mgcs)
    {
        if (mgcs == null || mgcs.Count < 1)
        {
            return null;
        }
        //返回id信息
        List<long> componentIds = new List<long>();
        //遍历所有模型道具修改器选择了配件的才获取
        foreach (ModelGroupCtl mgc in mgcs)
        {
            //物体是否显示
            if (mgc != null && mgc.gameObject.activeSelf && mgc.componentId > 0 && !componentIds.Contains(mgc.componentId))
            {
                componentIds.Add(mgc.componentId);
            }
        }
        return componentIds;
    }
    /// <summary>
    /// 判断两个矩形是否相邻
    /// 判断的时候中心差为0的偏移量是其边长的一半有些变动
    /// 2维判断
    /// </summary>
    /// <param name="rectMini1"></param>
    /// <param name="rectMax1"></param>
    /// <param name="rectMini2"></param>
    /// <param name="rectMax2"></param>
    /// <param name="offset">判断的偏移量</param>
    /// <returns></returns>
    public static ModelClass.DirectionWorld IsNearForTwoRect(Vector2 rectMini1, Vector2 rectMax1, Vector2 rectMini2, Vector2 rectMax2, float offset = 1f, float unit = 1)
    {
        Vector2 center1 = (rectMini1 + rectMax1) / 2f;
        Vector2 center2 = (rectMini2 + rectMax2) / 2f;
        //矩形的长宽
        Vector2 size1 = rectMax1 - rectMini1;
        Vector2 size2 = rectMax2 - rectMini2;
        // x and y are the gap between the rectangles on each axis, negative when they overlap. For
        // example, rect1 (10,0)-(20,10) and rect2 (0,0)-(10,10) give x = 10 - 10 = 0 and y = 0 -
        // 10 = -10.
        float x = Mathf.Abs(center1.x - center2.x) - (size1.x / 2f + size2.x / 2f);
        float y = Mathf.Abs(center1.y - center2.y) - (size1.y / 2f + size2.y / 2f);
        //两个矩形的中心差小于该值
        if (x > offset || y > offset)
        {
            return ModelClass.DirectionWorld.None;
        }
        //左
        if (Mathf.Abs(rectMini1.x - rectMax2.x) < offset)
        {
            return ModelClass.DirectionWorld.Left;
        }
        //右
        if (Mathf.Abs(rectMax1.x - rectMini2.x) < offset)
        {
            return ModelClass.DirectionWorld.Right;
        }
        //下
        if (Mathf.Abs(rectMini1.y - rectMax2.y) < offset)
        {
            return ModelClass.DirectionWorld.Down;
        }
        //上
        if (Mathf.Abs(rectMax1.y - rectMini2.y) < offset)
        {
            return ModelClass.DirectionWorld.Up;
        }
        return ModelClass.DirectionWorld.None;
    }
    /// <summary>
    /// 判断两个矩形的关系
    /// 矩形必须都是正矩形
    /// </summary>
    /// <param name="rectMini1"></param>
    /// <param name="rectMax1"></param>
    /// <param name="rectMini2"></param>
    /// <param name="rectMax2"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static int GetTwoRectangleRelation(Vector2 rectMini1, Vector2 rectMax1, Vector2 rectMini2, Vector2 rectMax2, float offset = -1f, float unit = 1)
    {
        Vector2 center1 = (rectMini1 + rectMax1) / 2f;
        Vector2 center2 = (rectMini2 + rectMax2) / 2f;
        //矩形的长宽
        Vector2 size1 = rectMax1 - rectMini1;
        Vector2 size2 = rectMax2 - rectMini2;
        // error is the containment tolerance, so the default unit 1 lets edges differ by less than
        // 2.
        float error = 2 * unit;
        float x = Mathf.Abs(center1.x - center2.x) - (size1.x / 2f + size2.x / 2f);
        float y = Mathf.Abs(center1.y - center2.y) - (size1.y / 2f + size2.y / 2f);
        //两个矩形的中心差小于该值
        if (x > offset || y > offset)
        {
            return 0;
        }
        //相交区域
        float overlapX = Mathf.Max(rectMini1.x, rectMini2.x);
        float overlapY = Mathf.Max(rectMini1.y, rectMini2.y);
        float overlapMaxX = Mathf.Min(rectMax1.x, rectMax2.x);
        float overlapMaxY = Mathf.Min(rectMax1.y, rectMax2.y);

        // Rectangle 1 is tested first, so equal rectangles within the tolerance return 3. For
        // example, rect1 (0,0)-(100,100) and rect2 (1,1)-(99,99) intersect at (1,1)-(99,99), whose
        // edges are each within 1 of rect1's, so the result is 3 rather than 2.
        if (Mathf.Abs(overlapX - rectMini1.x) < error && Mathf.Abs(overlapY - rectMini1.y) < error && Mathf.Abs(overlapMaxX - rectMax1.x) < error && Mathf.Abs(overlapMaxY - rectMax1.y) < error)
        {
            return 3;
        }
        if (Mathf.Abs(overlapX - rectMini2.x) < error && Mathf.Abs(overlapY - rectMini2.y) < error && Mathf.Abs(overlapMaxX - rectMax2.x) < error && Mathf.Abs(overlapMaxY - rectMax2.y) < error)
        {
            return 2;
        }
        return 1;
    }
    /// <summary>
    /// 判断两个向量是否平行
    /// </summary>
    /// <param name="lhs"></param>
    /// <param name="rhs"></param>
    /// <returns></returns>
    public static bool IsParallel(Vector3 lhs, Vector3 rhs)
    {
        // The absolute dot product accepts both same and opposite directions, within about 0.8
        // degrees. A zero vector normalizes to zero in Unity, giving a dot of 0, so it is never
        // parallel.
        if (Mathf.Abs(Vector3.Dot(lhs.normalized, rhs.normalized)) > 0.9999f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 修改UV的偏移
    /// </summary>
    /// <param name="list"></param>
    /// <param name="degree"></param>
    internal static bool ChangUVDegree(List<ModelAttrModifier> list, int degree)
    {
        bool isChange = false;
        // Every item is called even after one succeeds, so all items are updated. The result is
        // true when any item changed; list and its entries must be non-null.
        foreach (var item in list)
        {
            if(item.ChangeUVDegree(degree))
                isChange = true;
        }
        return isChange;
    }
    private static SpellPlateMeshBase FindSpellMeshByModelAttrModifier(ModelAttrModifier mam)
    {
        if (mam == null)
            return null;
        // Only the modifier's own GameObject is searched, not its children.
        return mam.GetComponent<SpellPlateMeshBase>();
    }
    private static bool UpdateSpellPlateData(SpellPlateMeshBase spa)
    {
        if (spa == null)
            return false;
        SpellPlateMng spm = spa.GetMngByParent<SpellPlateMng>();
        if (spm == null)
            return false;
        // GetComponentInParent starts at the manager's own object and walks upward. The first
        // ModelAttrModifier found receives the manager's data, and false is returned if any link
        // in the chain is missing.
        ModelAttrModifier mam = spm.gameObject.GetComponentInParent<ModelAttrModifier>();
        if (mam == null)
            return false;
        mam.SetCSpellPlate(spm.info.data);
        return true;
    }
    /// <summary>
    /// 旋转UV 45度
    /// </summary>
    /// <param name="list"></param>
    internal static bool ChangUVRotate(List<ModelAttrModifier> list)
    {
        bool isChange = false;
        foreach (var item in list)
        {
            if (item == null)
                continue;
            // A SpellPlateMeshBase on the item itself takes precedence, then a SpellPlateMng on
            // the item or an active child, and otherwise the modifier's own ChangeUVRotate(45).
            SpellPlateMeshBase sa = FindSpellMeshByModelAttrModifier(item);
            SpellPlateMng spm = item.GetComponentInChildren<SpellPlateMng>();
            if (sa != null)
            {
                sa.RotateUV45();
                sa.Init();
                // In this branch a change is reported only when the data write-back succeeds; the
                // manager branch below always reports a change.
                if (UpdateSpellPlateData(sa))
                    isChange = true;
            }
            else if (spm != null)
            {
                spm.RotateAllUV45();
                spm.Init();
                item.SetCSpellPlate(spm.info.data);
                isChange = true;
            }
            //原来的旋转算法
            else if (item.ChangeUVRotate(45))
                isChange = true;
        }
        return isChange;
    }
    /// <summary>
    /// 判断是否UV缩放
    /// 解决物体放置到跨越两个物体上的类似UV缩放的问题
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private static bool IsUVZoom(List<ModelAttrModifier> list)
    {
        foreach (var item in list)
        {
            // True when any item already has UV zoom. Callers use this to toggle the zoom off
            // instead of applying it; entries must be non-null.
            if (item.IsZoomUV())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 修改UV随机
    /// </summary>
    /// <param name="mams"></param>
    internal static bool ChangeUVRandom(List<ModelAttrModifier> mams)
    {
        if (mams == null || mams.Count == 0)
        {
            return false;
        }
        bool isChange = false;
        foreach (ModelAttrModifier mam in mams)
        {
            // Every modifier is tried without stopping early, and entries must be non-null; the
            // result is true if any one changed.
            if (mam.SetRandomUV())
                isChange = true;
        }
        return isChange;
    }
    /// <summary>
    /// 修改UV缩放
    /// </summary>
    /// <param name="mams"></param>
    internal static bool ChangUVZoom(List<ModelAttrModifier> mams)
    {
        if(mams == null || mams.Count == 0)
        {
            return false;
        }
        // Modifiers are grouped by the ID-holding group that owns them, so each group's UV zoom is
        // sized from its own bounds. Items with no owning ModelGroupCtl, or whose
        // GetHaveIDModelGroupCtl returns null, are dropped.
        Dictionary<ModelGroupCtl, List<ModelAttrModifier>> doorTable = new Dictionary<ModelGroupCtl, List<ModelAttrModifier>>();
        foreach (var item in mams)
        {
            if (item == null)
                continue;
            ModelGroupCtl mgc = item.GetComponentInParent<ModelGroupCtl>();
            ModelGroupCtl mgcLod = mgc?.GetHaveIDModelGroupCtl();
            if (mgcLod != null)
            {
                if (doorTable.ContainsKey(mgcLod))
                {
                    doorTable[mgcLod].Add(item);
                }
                else
                {
                    var s = new List<ModelAttrModifier>();
                    s.Add(item);
                    doorTable.Add(mgcLod, s);
                }
            }
        }
        if (doorTable.Count > 0)
        {
            bool isSuccess = false;
            foreach (var item in doorTable)
            {
                // Every group is processed, and the result is true when any one of them succeeded.
                if (ChangUVZoom(item.Key, item.Value))
                    isSuccess = true;
            }
            return isSuccess;
        }
        return false;

    }
    internal static bool ChangUVZoom(ModelGroupCtl mgc , List<ModelAttrModifier> list)
    {
        if(mgc == null || list == null || list.Count == 0)
        {
            return false;
        }
        bool IsSuccess = false;
        // Only the first modifier decides which path runs, so a list mixing spell-plate and plain
        // modifiers follows the first one's path. In the area path an item without a
        // SpellPlateAreaMng is skipped.
        SpellPlateAreaMng sa = list[0].GetComponent<SpellPlateAreaMng>();
        SpellPlateMng spm = list[0].GetComponentInChildren<SpellPlateMng>();
        if (sa != null)
        {
            foreach (var item in list)
            {
                if (item == null)
                    continue;
                SpellPlateAreaMng t = item.GetComponent<SpellPlateAreaMng>();
                if (t == null)
                    continue;
                //缩放
                if (t.CheckDefaultUV())
                {
                    t.ChangeFillUV();
                    Debug.Log("设置铺满");
                }
                //平铺
                else
                {
                    t.ChangeUnFillUV();
                    Debug.Log("设置默认");
                }
                // Init runs before the write-back so the data copied to the modifier reflects the
                // changed UV.
                t.Init();
                if (UpdateSpellPlateData(t))
                    IsSuccess = true;
            }
        }
        else if(spm != null)
        {
            //缩放
            if (spm.CheckDefaultUV())
            {
                spm.ChangeAllFillUV();
                Debug.Log("设置铺满");
            }
            //平铺
            else
            {
                spm.ChangeAllUnFillUV();
                Debug.Log("设置默认");
            }
            spm.Init();
            // The whole manager is toggled at once, and only the first modifier receives the
            // updated data.
            list[0].SetCSpellPlate(spm.info.data);
            IsSuccess = true;
        }
        else
        {
            //获取包围盒
            Bounds? pbs = mgc.GetBounds(list, includeInactive: false);
            if (pbs != null)
            {
                //缩放
                if (IsUVZoom(list))
                {
                    // SetUVZoom(0, 0) clears the zoom on every item once any item is already
                    // zoomed.
                    foreach (var item in list)
                    {
                        if (item.SetUVZoom(0, 0))
                            IsSuccess = true;
                    }
                }
                //平铺
                else
                {
                    //U 贴图x长度
                    int u = Mathf.RoundToInt(Mathf.Max(pbs.Value.size.x, pbs.Value.size.z) * 1000);
                    //V 铁图y长度
                    int v = Mathf.RoundToInt(Mathf.Max(pbs.Value.size.y, pbs.Value.size.z) * 1000);
                    foreach (var item in list)
                    {
                        if (item.SetUVZoom(u, v))
                            IsSuccess = true;
                    }
                }
            }
        }
        return IsSuccess;
    }
    /// <summary>
    /// 修改贴图
    /// </summary>
    /// <param name="zalrerenT"></param>
    /// <param name="tb"></param>
    /// <returns></returns>
    public static bool ChangTexture(ZalrerenTexture2D zalrerenT, BelraDor.BasicComponent tb, List<ModelAttrModifier> list)
    {
        // list being null returns false without showing any hint.
        if (zalrerenT == null || tb == null || list == null)
        {
            return false;
        }
        bool isChange = false;
        //批量进行贴图的修改
        foreach (var item in list)
        {

            if (item != null)
            {
                ModelGroupCtl mgc = item.thisTran.GetComponentInParent<ModelGroupCtl>();
                if (mgc != null)
                {
                    ModelGroupCtl mgcLod = mgc.GetHaveIDModelGroupCtl();
                    if (mgcLod != null)
                    {
                        //进入设计面板时仍然可以进行单独贴图修改
                        if (SlidingDoorDesignView.Instance == null && WoodDoorEditView.Instance == null &&  mgcLod.shareInfo != null && mgcLod.shareInfo.isFixedColor)
                        {
                            PopupWindowManage.Instance.HintInfoWindow("169");
                            continue;
                        }
                    }
                }
                //选择的不是自己的贴图
                if (item.TextrueID != tb.id)
                {
                    item.ChangeTextures(zalrerenT, tb);
                    isChange = true;
                    SpellPlateMeshBase sa = FindSpellMeshByModelAttrModifier(item);
                    if (sa != null)
                    {
                        // A single spell-plate mesh takes the new texture ID and its manager's
                        // data is written back; otherwise a child manager updates every plate and
                        // passes its data with the extra true flag.
                        sa.SetTextureID(tb.id);
                        UpdateSpellPlateData(sa);
                    }
                    else
                    {
                        SpellPlateMng spm = item.GetComponentInChildren<SpellPlateMng>();
                        if (spm != null)
                        {
                            spm.SetAllTextureID(tb.id);
                            item.SetCSpellPlate(spm.info.data, true);
                        }
                    }
                }
            }
        }
        return isChange;
    }
    /// <summary>
    /// 修改材质
    /// </summary>
    /// <param name="materialName"></param>
    /// <param name="modelAttrs"></param>
    /// <returns></returns>
    public static bool ChangMaterials(string materialName, List<ModelAttrModifier> modelAttrs)
    {
        //通过读取创建一个材质，会自动创建一个材质的，会自动加入链表所以不需要管理
        Material material = MaterialManager.Instance.GetTestMater(materialName);
        bool isChange = false;
        //批量进行材质的修改
        foreach (var item in modelAttrs)
        {
            if (item != null)
            {
                ModelGroupCtl mgc = item.thisTran.GetComponentInParent<ModelGroupCtl>();
                if (mgc != null)
                {
                    ModelGroupCtl mgcLod = mgc.GetHaveIDModelGroupCtl();
                    if (mgcLod != null)
                    {
                        //进入设计面板时仍然可以进行单独遍历材质
                        if (SlidingDoorDesignView.Instance == null && WoodDoorEditView.Instance == null && mgcLod.shareInfo != null && mgcLod.shareInfo.isFixedColor)
                        {
                            PopupWindowManage.Instance.HintInfoWindow("169");
                            continue;
                        }
                    }
                }
                //选择的不是自己的材质
                if (item != null && item.MaterName != materialName)
                {
                    item.ChangeMaterial(material);
                    isChange = true;
                    SpellPlateMeshBase sa = FindSpellMeshByModelAttrModifier(item);
                    if (sa != null)
                    {
                        sa.SetMaterialName(materialName);
                        UpdateSpellPlateData(sa);
                    }
                    else
                    {
                        SpellPlateMng spm = item.GetComponentInChildren<SpellPlateMng>();
                        if (spm != null)
                        {
                            spm.SetAllMaterialName(materialName);
                            item.SetCSpellPlate(spm.info.data, true);
                        }
                    }
                }
            }
        }
        return isChange;
    }
    public static bool ChangMaterials(BelraDor.BasicComponent tb, List<ModelAttrModifier> modelAttrs)
    {
        // tb must be non-null; only its name is used to look up the material.
        return ChangMaterials(tb.name, modelAttrs);
    }
    /// <summary>
    /// 设置组建的名字
    /// </summary>
    /// <param name="mgc"></param>
    public static void SetComponentName(ModelGroupCtl mgc)
    {
        if(mgc == null)
        {
            return;
        }
        //外框
        if (mgc.componentType == ModelClass.ComponentType.外框)
        {
            mgc.name = mgc.ComponentName + "_" + GenerateRandomString(18);
        }
        else
        {
            mgc.name = mgc.componentType.ToString() + "_" + GenerateRandomString(18);
        }
    }
    /// <summary>
    /// 生成一个随机的字符串
    /// </summary>
    /// <param name="length">长度</param>
    /// <returns></returns>
    public static string GenerateRandomString(int length)
    {
        // Each character is chosen by index random.Next(chars.Length); a length of 0 gives an
        // empty string.
        char[] stringChars = new char[length];
        for (int i = 0; i < length; i++)
        {
            stringChars[i] = chars[random.Next(chars.Length)];
        }

        return new string(stringChars);
    }
    /// <summary>
    /// 按组件类型和时间设置一组组件的名字
    /// </summary>
    /// <param name="mgcs"></param>
    public static void SetComponentName(List<ModelGroupCtl> mgcs)
    {
        if(mgcs == null || mgcs.Count == 0)
        {
            return;
        }
        // One timestamp is shared by the whole call, so the index suffix keeps names distinct
        // within it. Null entries are skipped but still use up their index.
        string time = CommFuns.GetStringForTimeForMS();
        for (int i = 0; i < mgcs.Count; i++)
        {
            if(mgcs[i] != null)
            {
                mgcs[i].name = mgcs[i].componentType.ToString() + "_" + time + i;
            }
        }
    }
    /// <summary>
    /// 匹配components列表到你想添加的组建大小
    /// </summary>
    /// <param name="mgcs"></param>
    /// <param name="points"></param>
    /// <param name="rots"></param>
    public static void MatchingComponent(ref List<ModelGroupCtl> mgcs ,List<Vector3> points, List<Vector3> rots)
    {
        // The first group is the template, so it must be non-null; rots must be non-null and the
        // same length as points.
        if(mgcs == null || mgcs.Count < 1 || mgcs[0] == null)
        {
            return;
        }
        if(points == null || points.Count < 1 || points.Count != rots.Count)
        {
            return;
        }
        // The template data and the parent are taken before the loop, because mgcs is changed
        // inside it.
        ModelClass.ComponentModel cm = ModelConvertJson.ConvertComponent(mgcs[0]);
        BelraDor.BasicComponent bc = mgcs[0].component;
        ModelGroupCtl mgcParent = mgcs[0].parentModelGroupCtl;
        List<ModelGroupCtl> retureMGCs = new List<ModelGroupCtl>();
        List<ModelGroupCtl> srcMGCs = new List<ModelGroupCtl>(mgcs);
        for (int i = 0; i < points.Count; i++)
        {
            if(srcMGCs.Count > i && srcMGCs[i] != null)
            {
                // Existing groups are reused in list order: the group at position i is moved to
                // points[i] and rotated to rots[i].
                srcMGCs[i].SetPosition(points[i]);
                srcMGCs[i].SetRotation(rots[i]);
                retureMGCs.Add(srcMGCs[i]);
                // Items are read from a copy of the original list and removed from mgcs by
                // reference; whatever remains in mgcs after the loop is passed to Delete,
                // and only the moved items reach retureMGCs.
                mgcs.Remove(srcMGCs[i]);
            }
            else
            {
                // When the existing groups run out, a new one is created from the template under
                // the same parent, and the callback places it and adds it to the result.
                AddComponent(bc, mgcParent, (_mgc) =>
                {
                    retureMGCs.Add(_mgc);
                    _mgc.SetPosition(points[i]);
                    _mgc.SetRotation(rots[i]);
                }, cm);
            }
        }
        // Groups left in mgcs after the loop had no point assigned and are deleted. For example,
        // five groups matched to two points leave three to delete, while three groups matched to
        // five points create two new ones and delete none.
        var mgcsNotNeed = mgcs;
        if (mgcsNotNeed.Count > 0)
            ActivateModelViewer.modelCtrl.Delete(mgcsNotNeed);
        // Through ref, the caller's variable now refers to the placed and created groups instead
        // of the original list.
        mgcs = retureMGCs;
    }
}
