/*
 * Works out bounding corners for component groups, 2D point sets and spaces, and keeps
 * ModelGroupCtl components linked when one of them moves or resizes. SetMGCSizeOffset resizes a
 * component along one side and shifts it by its pivot so the opposite edge stays put. It then
 * calls SetModelGroupCtlInfo, which gathers linked siblings through GetLinkageMGCs and
 * IsLinkageMGC before moving the target, and afterwards stretches each of them with SetLinkageMGC.
 * GetNearMGC finds the cabinet wall or board that an edge sits against, and RotateFun turns a set
 * of siblings around a point by briefly reparenting them under a pivot object. Sizes are integers,
 * and position shifts derived from them are divided by 1000 before being applied to local
 * positions.
 */
using System.Collections.Generic;
using UIClass;
using UnityEngine;
using ModelClass;

public partial class FCLComm
{
    /// <summary>
    /// 取当前有组件ID的ModelGroupCtl集合的中最大和最小的点
    /// </summary>
    /// <returns>List<Vector3>:返回list，list[0]：最小点，list[1]：最大点</returns>
    public static List<Vector3> GetMiniAndMaxPoint(List<ModelGroupCtl> mgcs)
    {
        // An empty list returns null, while a null list throws on Count.
        if (mgcs.Count < 1)
        {
            return null;
        }
        Vector3 mini = Vector3.zero;
        Vector3 max = Vector3.zero;
        // Counts the components with a nonzero id seen so far; when it is zero, the current
        // component's corners seed mini and max instead of being merged with the initial zero
        // vectors.
        int value = 0;
        foreach (ModelGroupCtl mgc in mgcs)
        {
            if (mgc.componentId != 0)
            {
                List<Vector3> list = mgc.GetMinAndMaxPoint(false, true);
                if (list != null)
                {
                    if (value == 0)
                    {
                        mini = list[0];
                        max = list[1];
                    }
                    else
                    {
                        // Corners merge per axis, e.g. mini (0,0,0) with list[0] (-5,2,1) gives
                        // (-5,0,0).
                        mini = new Vector3(Mathf.Min(mini.x, list[0].x), Mathf.Min(mini.y, list[0].y), Mathf.Min(mini.z, list[0].z));
                        max = new Vector3(Mathf.Max(max.x, list[1].x), Mathf.Max(max.y, list[1].y), Mathf.Max(max.z, list[1].z));
                    }
                }
                value++;
            }
        }
        // If no component has a nonzero id, this returns two zero vectors rather than null.
        return new List<Vector3> { mini, max };
    }
    /// <summary>
    /// 通过两个点取另外两个点
    /// </summary>
    public static List<Vector3> GetMiniAndMaxPoint(Vector3 point1, Vector3 point2)
    {
        // Orders the two points per axis into a box, e.g. (3,1,5) and (1,4,2) give mini (1,1,2)
        // and max (3,4,5).
        Vector3 mini = new Vector3(Mathf.Min(point1.x, point2.x), Mathf.Min(point1.y, point2.y), Mathf.Min(point1.z, point2.z));
        Vector3 max = new Vector3(Mathf.Max(point1.x, point2.x), Mathf.Max(point1.y, point2.y), Mathf.Max(point1.z, point2.z));
        return new List<Vector3> { mini, max };
    }
    /// <summary>
    /// 通过点集取最大和最小的点
    /// </summary>
    public static AreaInfo GetMiniAndMaxPoint(List<Vector2> points)
    {
        // A null or empty set returns null, so callers must handle a missing AreaInfo.
        if (points == null || points.Count < 1)
        {
            return null;
        }
        AreaInfo ai = null;
        foreach (Vector2 p in points)
        {
            if (ai == null)
            {
                // The first point seeds both corners; every later point can only widen the box.
                ai = new AreaInfo(p, p);
            }
            else
            {
                // Corners are widened one axis at a time and in place, e.g. points (2,3), (0,5),
                // (4,1) end with min (0,1) and max (4,5).
                if (ai.minPoint.x > p.x)
                    ai.minPoint.x = p.x;
                if (ai.minPoint.y > p.y)
                    ai.minPoint.y = p.y;
                if (ai.maxPoint.x < p.x)
                    ai.maxPoint.x = p.x;
                if (ai.maxPoint.y < p.y)
                    ai.maxPoint.y = p.y;
            }
        }
        return ai;
    }
    /// <summary>
    /// 取所有SpaceInfo集合的最大和最小的点
    /// </summary>
    public static SpaceInfo GetSpaceInfo(List<SpaceInfo> spaces)
    {
        if (spaces == null || spaces.Count == 0)
        {
            return null;
        }
        // Seeding with the first space means the loop compares it against itself once, which
        // leaves the result unchanged.
        Vector3 mini = spaces[0].minPoint;
        Vector3 max = spaces[0].maxPoint;
        foreach (SpaceInfo si in spaces)
        {
            mini = new Vector3(Mathf.Min(mini.x, si.minPoint.x), Mathf.Min(mini.y, si.minPoint.y), Mathf.Min(mini.z, si.minPoint.z));
            max = new Vector3(Mathf.Max(max.x, si.maxPoint.x), Mathf.Max(max.y, si.maxPoint.y), Mathf.Max(max.z, si.maxPoint.z));
        }
        // Returns a new SpaceInfo that covers every input space; the inputs are not modified.
        return new SpaceInfo(mini, max);
    }
    /// <summary>
    /// 是否可选中 语音工具的框
    /// </summary>
    public static bool CanSelectUIRect(ModelGroupCtl mgc)
    {
        // Components without an id can never be selected here.
        if (mgc == null || mgc.componentId == 0)
        {
            return false;
        }

        // Selection is allowed only for these door and drawer-front types or for a column cabinet.
        if (mgc.componentType == ComponentType.平开门 || mgc.componentType == ComponentType.移门 || mgc.componentType == ComponentType.抽面
            || mgc.componentType == ComponentType.外抽 || mgc.componentType == ComponentType.移门框 || mgc.IsColumnArk)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 通过方向获取大小
    /// </summary>
    public static Vector3 GetScale(Vector3 size, Scheme.SchemeDirection sd)
    {
        // This starting value is returned only for an unlisted direction and converts to (1,1,0).
        Vector3 scale = Vector2.one;
        switch (sd)
        {
            case Scheme.SchemeDirection.Front:
                // Front, Back, FrontSide and BackSide keep the axes in order; Up and Down swap y
                // and z; the four left and right cases swap x and z, e.g. size (600,2000,400) with
                // Left gives (400,2000,600).
                scale = new Vector3(size.x, size.y, size.z);
                break;
            case Scheme.SchemeDirection.Back:
                scale = new Vector3(size.x, size.y, size.z);
                break;
            case Scheme.SchemeDirection.Down:
                scale = new Vector3(size.x, size.z, size.y);
                break;
            case Scheme.SchemeDirection.Left:
                scale = new Vector3(size.z, size.y, size.x);
                break;
            case Scheme.SchemeDirection.Right:
                scale = new Vector3(size.z, size.y, size.x);
                break;
            case Scheme.SchemeDirection.Up:
                scale = new Vector3(size.x, size.z, size.y);
                break;
            case Scheme.SchemeDirection.FrontSide:
                scale = new Vector3(size.x, size.y, size.z);
                break;
            case Scheme.SchemeDirection.BackSide:
                scale = new Vector3(size.x, size.y, size.z);
                break;
            case Scheme.SchemeDirection.LeftSide:
                scale = new Vector3(size.z, size.y, size.x);
                break;
            case Scheme.SchemeDirection.RightSide:
                scale = new Vector3(size.z, size.y, size.x);
                break;
            default:
                Debug.LogError("未包含该枚举值：" + sd);
                break;
        }
        return scale;
    }

    /// <summary>
    /// 获取联动的模型
    /// </summary>
    public static List<ModelGroupCtl> GetLinkageMGCs(ModelGroupCtl target)
    {
        var list = new List<ModelGroupCtl>();
        // Candidates are the other components under the same parent; a target with no parent
        // yields an empty list.
        var mgcs = target.parentModelGroupCtl?.GetChildsComponent<ModelGroupCtl>(false, true);
        if (mgcs != null)
        {
            foreach (ModelGroupCtl _target in mgcs)
            {
                // The target itself and id-less components are skipped before the pairwise test.
                if (target != _target && _target.componentId > 0 && FCLComm.IsLinkageMGC(target, _target))
                {
                    list.Add(_target);
                }
            }
        }
        return list;
    }
    /// <summary>
    ///  判断target和_target是否联动
    /// </summary>
    public static bool IsLinkageMGC(ModelGroupCtl target, ModelGroupCtl _target)
    {
        // These types, and any negative type value, never follow another component.
        if (_target.componentType < 0 || _target.componentType == ComponentType.切角 || _target.componentType == ComponentType.移门
            || _target.componentType == ComponentType.台面 || _target.componentType == ComponentType.滑轨 || _target.componentType == ComponentType.移门框
            || _target.componentType == ComponentType.平开门 || _target.componentType == ComponentType.抽面)
        {
            return false;
        }
        //横板 与 (横板 和 横条 和 竖条) 的联动
        if ((target.componentType == ComponentType.横板 && _target.isStretch_Y && _target.componentType != ComponentType.横板)
            || (target.componentType == ComponentType.横条 && _target.componentType == ComponentType.竖条))
        {
            // The two must overlap horizontally: the centre distance has to be smaller than half
            // of both widths combined.
            if (Mathf.Abs(target.GetLP.x - _target.GetLP.x) < (target.zoomWidth / 2f + _target.zoomWidth / 2f))
            {
                if (target.GetLP.y > _target.GetLP.y)
                {
                    // Target above: the gap between its bottom edge and the other component's top
                    // edge must be within half of minSize, e.g. target y 1000 height 20 has bottom
                    // 990, other y 500 height 980 has top 990, gap 0, so they are linked.
                    if (Mathf.Abs(target.GetLP.y - target.zoomHigh / 2f - (_target.GetLP.y + _target.zoomHigh / 2f)) <= (FCLComm.minSize / 2))
                    {
                        return true;
                    }
                }
                else
                {
                    // Target below: its top edge is compared with the other component's bottom
                    // edge in the same way.
                    if (Mathf.Abs(target.GetLP.y + target.zoomHigh / 2f - (_target.GetLP.y - _target.zoomHigh / 2f)) <= (FCLComm.minSize / 2))
                    {
                        return true;
                    }
                }
            }
        }
        //竖板 与 (竖板 和 横条 和 竖条) 的联动
        else if ((target.componentType == ComponentType.竖板 && _target.isStretch_X && _target.componentType != ComponentType.竖板)
            || (target.componentType == ComponentType.竖条 && _target.componentType == ComponentType.横条))
        {
            // The same test as the horizontal case, with x and y exchanged: vertical overlap
            // first, then the side gap against half of minSize.
            if (Mathf.Abs(target.GetLP.y - _target.GetLP.y) < (target.zoomHigh / 2f + _target.zoomHigh / 2f))
            {
                if (target.GetLP.x > _target.GetLP.x)
                {
                    if (Mathf.Abs(target.GetLP.x - target.zoomWidth / 2f - (_target.GetLP.x + _target.zoomWidth / 2f)) <= (FCLComm.minSize / 2))
                    {
                        return true;
                    }
                }
                else
                {
                    if (Mathf.Abs(target.GetLP.x + target.zoomWidth / 2f - (_target.GetLP.x - _target.zoomWidth / 2f)) <= (FCLComm.minSize / 2))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
    /// <summary>
    /// 执行联动操作
    /// </summary>
    public static void SetLinkageMGC(ModelGroupCtl target, ModelGroupCtl _target, Vector3 targetOldP)
    {
        //横板 与 (横板 和 横条 和 竖条) 的联动
        if ((target.componentType == ComponentType.横板 && _target.isStretch_Y)
            || (target.componentType == ComponentType.横条 && _target.componentType == ComponentType.竖条))
        {
            // Overlap is rechecked with the target's current position, so a component that no
            // longer overlaps after the move is left untouched.
            if (Mathf.Abs(target.GetLP.x - _target.GetLP.x) < (target.zoomWidth / 2f + _target.zoomWidth / 2f))
            {
                int y = 0;
                Vector3 P = Vector3.zero;
                // The side is chosen from the target's position before the move, because the moved
                // target may have crossed the other component's centre.
                if (targetOldP.y > _target.GetLP.y)
                {
                    // y is the signed gap between the target's new bottom edge and the other
                    // component's top edge; it is positive when the target moved away and negative
                    // when it moved into it.
                    y = Mathf.RoundToInt(target.GetLP.y - target.zoomHigh / 2f - (_target.GetLP.y + _target.zoomHigh / 2f));
                    // Only the top edge should move, so the centre shifts by the share of growth
                    // above the pivot, e.g. centre offset 0 and y 20 moves it up 10/1000 while the
                    // height grows by 20, leaving the bottom edge fixed.
                    P = (_target.GetLocalPositon() + Vector3.up * y * (0.5f - (_target.GetCenterOffset().y / _target.zoomHigh)) / 1000f);
                }
                else
                {
                    y = Mathf.RoundToInt(_target.GetLP.y - _target.zoomHigh / 2f - (target.GetLP.y + target.zoomHigh / 2f));
                    // Mirror case: the other component's bottom edge follows the target's top
                    // edge, so the centre moves down.
                    P = (_target.GetLocalPositon() - Vector3.up * y * (0.5f + (_target.GetCenterOffset().y / _target.zoomHigh)) / 1000f);
                }
                // The height changes by the rounded gap; a negative gap shrinks the component.
                _target.SetHigh(y + _target.zoomHigh);
                _target.SetLocalPosition(P);
                return;
            }
        }
        //竖板 与 (竖板 和 横条 和 竖条) 的联动
        else if ((target.componentType == ComponentType.竖板 && _target.isStretch_X)
            || (target.componentType == ComponentType.竖条 && _target.componentType == ComponentType.横条))
        {
            // Vertical overlap decides the width-stretch case for vertical boards and vertical
            // strips.
            if (Mathf.Abs(target.GetLP.y - _target.GetLP.y) < (target.zoomHigh / 2f + _target.zoomHigh / 2f))
            {
                int x = 0;
                Vector3 P = Vector3.zero;
                if (targetOldP.x > _target.GetLP.x)
                {
                    // x is the gap between the target's new left edge and the other component's
                    // right edge.
                    x = Mathf.RoundToInt(target.GetLP.x - target.zoomWidth / 2f - (_target.GetLP.x + _target.zoomWidth / 2f));
                    P = (_target.GetLocalPositon() + Vector3.right * x * (0.5f - (_target.GetCenterOffset().x / _target.zoomWidth)) / 1000f);
                }
                else
                {
                    x = Mathf.RoundToInt(_target.GetLP.x - _target.zoomWidth / 2f - (target.GetLP.x + target.zoomWidth / 2f));
                    P = (_target.GetLocalPositon() - Vector3.right * x * (0.5f + (_target.GetCenterOffset().x / _target.zoomWidth)) / 1000f);
                }
                // Width is applied before position, as in the height branch, so the offset is
                // computed from the size before the change.
                _target.SetWidth(x + _target.zoomWidth);
                _target.SetLocalPosition(P);
            }
        }
    }
    /// <summary>
    /// 根据方向获取其最近的mgc
    /// </summary>
    /// <param name="errorValue">误差值</param>
    public static void GetNearMGC(ModelGroupCtl target, DirectionWorld direction, System.Action<ModelGroupCtl, int> call, int errorValue = 50)
    {
        // call is invoked exactly once on every path; a null target reports (null, 0).
        if (target == null)
        {
            call(null, 0);
            return;
        }
        // All rectangles are measured in the column cabinet's own transform. The formulas below
        // treat PosY as a bottom edge measured from the cabinet bottom, and PosX as a horizontal
        // centre with the cabinet centred at zero.
        var coumnArk = target.GetCoumnArk();
        var data = target.GetRectTransfromData(true, coumnArk.thisTran);
        int value = 0;
        var list = new List<ModelGroupCtl>();
        switch (direction)
        {
            case DirectionWorld.None:
                Debug.Log("没有定义到一个具体的方向");
                call(null, 0);
                break;
            case DirectionWorld.Up:
                // The distance from the target's top edge to the inside of the cabinet top, e.g.
                // ZoomHigh 2000 and thickness_Up 18 give 1982; a target at PosY 100 with height
                // 1870 has its top at 1970, so value is -12 and the cabinet is reported.
                value = Mathf.RoundToInt(data.PosY + data.Height - (coumnArk.ZoomHigh - coumnArk.thickness_Up));
                if (Mathf.Abs(value) <= errorValue)
                {
                    call(coumnArk, value);
                    return;
                }
                // If the cabinet top is not near, horizontal boards are scanned in list order, and
                // the first one within errorValue wins.
                list = coumnArk.GetMGCsForChildOnType(ComponentType.横板);
                if (list != null && list.Count > 0)
                {
                    foreach (ModelGroupCtl _target in list)
                    {
                        var _data = _target.GetRectTransfromData(true, coumnArk.thisTran);
                        // The target's top edge is matched against the board's vertical middle, so
                        // the tolerance is measured from mid-board.
                        value = Mathf.RoundToInt(data.PosY + data.Height - (_data.PosY + _data.Height / 2f));
                        if (Mathf.Abs(value) <= errorValue)
                        {
                            // The reported value is the distance from the target's top edge to the
                            // board's PosY, not the matching distance.
                            call(_target, Mathf.RoundToInt(data.PosY + data.Height - _data.PosY));
                            return;
                        }
                    }
                }
                call(null, 0);
                break;
            case DirectionWorld.Down:
                // The distance from the target's bottom edge to the top of the cabinet's bottom
                // thickness.
                value = Mathf.RoundToInt(coumnArk.thickness_Down - data.PosY);
                if (Mathf.Abs(value) <= errorValue)
                {
                    call(coumnArk, value);
                    return;
                }
                list = coumnArk.GetMGCsForChildOnType(ComponentType.横板);
                if (list != null && list.Count > 0)
                {
                    foreach (ModelGroupCtl _target in list)
                    {
                        var _data = _target.GetRectTransfromData(true, coumnArk.thisTran);
                        // The board's vertical middle is matched against the target's bottom edge.
                        value = Mathf.RoundToInt(_data.PosY + _data.Height / 2f - data.PosY);
                        if (Mathf.Abs(value) <= errorValue)
                        {
                            // Reports the distance from the board's top edge to the target's
                            // bottom edge.
                            call(_target, Mathf.RoundToInt(_data.PosY + _data.Height - data.PosY));
                            return;
                        }
                    }
                }
                call(null, 0);
                break;
            case DirectionWorld.Left:
                // The inner left wall sits at -ZoomWidth/2 plus thickness_Left; value is its
                // distance to the target's left edge.
                value = Mathf.RoundToInt(-coumnArk.ZoomWidth / 2f + coumnArk.thickness_Left - (data.PosX - data.Width / 2f));
                if (Mathf.Abs(value) <= errorValue)
                {
                    call(coumnArk, value);
                    return;
                }
                list = coumnArk.GetMGCsForChildOnType(ComponentType.竖板);
                if (list != null && list.Count > 0)
                {
                    foreach (ModelGroupCtl _target in list)
                    {
                        var _data = _target.GetRectTransfromData(true, coumnArk.thisTran);
                        // A vertical board counts as near when its centre is within errorValue of
                        // the target's left edge.
                        value = Mathf.RoundToInt(_data.PosX - (data.PosX - data.Width / 2f));
                        if (Mathf.Abs(value) <= errorValue)
                        {
                            // Reports the overlap from the target's left edge to the board's right
                            // edge.
                            call(_target, Mathf.RoundToInt(_data.PosX + _data.Width / 2f - (data.PosX - data.Width / 2f)));
                            return;
                        }
                    }
                }
                call(null, 0);
                break;
            case DirectionWorld.Right:
                // The distance from the target's right edge to the inner right wall, ZoomWidth/2
                // minus thickness_Right.
                value = Mathf.RoundToInt(data.PosX + data.Width / 2f - (coumnArk.ZoomWidth / 2f - coumnArk.thickness_Right));
                if (Mathf.Abs(value) <= errorValue)
                {
                    call(coumnArk, value);
                    return;
                }
                list = coumnArk.GetMGCsForChildOnType(ComponentType.竖板);
                if (list != null && list.Count > 0)
                {
                    foreach (ModelGroupCtl _target in list)
                    {
                        var _data = _target.GetRectTransfromData(true, coumnArk.thisTran);
                        value = Mathf.RoundToInt(_data.PosX - (data.PosX + data.Width / 2f));
                        // A board matches when its centre is within errorValue of the target's
                        // right edge.
                        if (Mathf.Abs(data.PosX + data.Width / 2f - _data.PosX) <= errorValue)
                        {
                            // Reports the distance from the board's left edge to the target's
                            // right edge.
                            call(_target, Mathf.RoundToInt(data.PosX + data.Width / 2f - (_data.PosX - _data.Width / 2f)));
                            return;
                        }
                    }
                }
                call(null, 0);
                break;
            default:
                call(null, 0);
                break;
        }
    }
    /// <summary>
    /// mgc大小偏移解算
    /// </summary>
    public static void SetMGCSizeOffset(ModelGroupCtl target, DirectionWorld direction, int offset)
    {
        if (target == null)
        {
            return;
        }
        // A zero offset or no direction leaves the component unchanged.
        if (offset == 0 || direction == DirectionWorld.None)
        {
            return;
        }
        Debug.Log(direction + ":" + offset.ToString());
        int value = 0;
        Vector3 P = Vector3.zero;
        switch (direction)
        {
            case DirectionWorld.None:
                Debug.Log("没有定义到一个具体的方向");
                break;
            case DirectionWorld.Up:
                // The resize is skipped when it would bring the height to zero or below, e.g.
                // height 30 with offset -30.
                if (target.zoomHigh + offset > 0)
                {
                    value = target.zoomHigh;
                    // The size call passes no position, so linked components are not stretched
                    // until the position call below.
                    SetModelGroupCtlInfo(target, high: value + offset);
                    // The component's up axis is expressed in parent space so the shift follows
                    // the component's own rotation.
                    Vector3 _target1 = target.thisTran.parent.InverseTransformDirection(target.transform.up);
                    // The shift scales with the pivot so the bottom edge stays fixed, e.g. pivot y
                    // 0.5 and offset 40 move the centre up 20/1000, while pivot y 0 moves nothing.
                    P = (target.GetLocalPositon() + _target1 * offset * target.GetLocalPivot().y / 1000f);
                    SetModelGroupCtlInfo(target, pos: P, isLocal: true);
                }
                break;
            case DirectionWorld.Down:
                if (target.zoomHigh + offset > 0)
                {
                    value = target.zoomHigh;
                    SetModelGroupCtlInfo(target, high: value + offset);
                    Vector3 _target1 = target.thisTran.parent.InverseTransformDirection(target.transform.up);
                    // Growing downward moves the component against its up axis by the share below
                    // the pivot, which keeps the top edge fixed.
                    P = (target.GetLocalPositon() - _target1 * offset * (1 - target.GetLocalPivot().y) / 1000f);
                    SetModelGroupCtlInfo(target, pos: P, isLocal: true);
                }
                break;
            case DirectionWorld.Left:
                if (target.zoomWidth + offset > 0)
                {
                    value = target.zoomWidth;
                    SetModelGroupCtlInfo(target, width: value + offset);
                    Vector3 _target1 = target.thisTran.parent.InverseTransformDirection(target.transform.right);
                    // Growing left keeps the right edge fixed by shifting against the right axis
                    // by 1 minus pivot x.
                    P = (target.GetLocalPositon() - _target1 * offset * (1 - target.GetLocalPivot().x) / 1000f);
                    SetModelGroupCtlInfo(target, pos: P, isLocal: true);
                }
                break;
            case DirectionWorld.Right:
                if (target.zoomWidth + offset > 0)
                {
                    value = target.zoomWidth;
                    SetModelGroupCtlInfo(target, width: value + offset);
                    Vector3 _target1 = target.thisTran.parent.InverseTransformDirection(target.transform.right);
                    // Growing right keeps the left edge fixed by shifting along the right axis by
                    // pivot x.
                    P = (target.GetLocalPositon() + _target1 * offset * target.GetLocalPivot().x / 1000f);
                    SetModelGroupCtlInfo(target, pos: P, isLocal: true);
                }
                break;
            case DirectionWorld.Front:
                if (target.zoomThick + offset > 0)
                {
                    value = target.zoomThick;
                    SetModelGroupCtlInfo(target, thick: value + offset);
                    Vector3 _target1 = target.thisTran.parent.InverseTransformDirection(target.transform.forward);
                    // Front and Back apply the same rule along the forward axis using pivot z.
                    P = (target.GetLocalPositon() + _target1 * offset * target.GetLocalPivot().z / 1000f);
                    SetModelGroupCtlInfo(target, pos: P, isLocal: true);
                }
                break;
            case DirectionWorld.Back:
                if (target.zoomThick + offset > 0)
                {
                    value = target.zoomThick;
                    SetModelGroupCtlInfo(target, thick: value + offset);
                    Vector3 _target1 = target.thisTran.parent.InverseTransformDirection(target.transform.forward);
                    P = (target.GetLocalPositon() - _target1 * offset * (1 - target.GetLocalPivot().z) / 1000f);
                    SetModelGroupCtlInfo(target, pos: P, isLocal: true);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置mgc信息
    /// </summary>
    public static void SetModelGroupCtlInfo(ModelGroupCtl target, Vector3? pos = null, int? width = null, int? high = null, int? thick = null, int? retract = null, bool isLocal = false, List<ModelGroupCtl> linkageMGCs = null, bool compulsory = false, Vector3? rot = null)
    {
        if (target != null)
        {
            // Linked components are gathered before any size or position change, so linkage is
            // judged on the layout before the edit.
            if (linkageMGCs == null)
            {
                linkageMGCs = GetLinkageMGCs(target);
            }
            // SetSize runs only when some given dimension differs from the current one; dimensions
            // that are not passed keep their current values.
            if ((width != null && target.zoomWidth != width) || (high != null && target.zoomHigh != high) || (thick != null && target.zoomThick != thick))
            {
                Vector3 size = new Vector3(width != null ? (float)width : target.zoomWidth, high != null ? (float)high : target.zoomHigh, thick != null ? (float)thick : target.zoomThick);
                target.SetSize(size, compulsory: compulsory);
            }

            Vector3 OldP = Vector3.zero;
            if (pos != null)
            {
                // The old position is captured before the move so SetLinkageMGC can tell which
                // side each linked component was on.
                OldP = target.GetLP;
                if (isLocal)
                {
                    target.SetLocalPosition((Vector3)pos);
                }
                else
                {
                    target.SetPosition((Vector3)pos);
                }
            }
            if (retract != null)
            {
                target.SetRetract((int)retract);
            }
            // Neighbours are stretched only when a position was passed; a size-only call does not
            // drag them.
            if (linkageMGCs.Count > 0 && pos != null)
            {
                foreach (ModelGroupCtl _target in linkageMGCs)
                {
                    FCLComm.SetLinkageMGC(target, _target, OldP);
                }
            }

            // Rotation is applied after linkage, so linkage is computed on the unrotated
            // placement.
            if (rot != null)
            {
                target.SetLocalRotation((Vector3)rot);
            }
            // Door sets of type 套装门 also get SetDoorCover after every update.
            if (target.componentType == ComponentType.套装门)
            {
                SetDoorCover(target);
            }
        }
    }


    /// <summary>
    /// 判断集合中是否包含另外一个集合中的内容
    /// </summary>
    public static bool ModelGroupCtlContain(List<ModelGroupCtl> allMGC, List<ModelGroupCtl> mgcs)
    {
        // Returns true as soon as any one item of mgcs is in allMGC; an empty mgcs returns false.
        if (allMGC == null)
        {
            return false;
        }
        foreach (ModelGroupCtl _mgc in mgcs)
        {
            if (allMGC.Contains(_mgc))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取轴类型的所有的ModelGroupCtls
    /// </summary>
    public static List<ModelGroupCtl> GetModelGroupCtlsForAxisType(List<ModelGroupCtl> allMGCs, ModelClass.AxisType axisType)
    {
        var list = new List<ModelGroupCtl>();
        if (allMGCs == null || allMGCs.Count < 1)
        {
            // Always returns a list, never null, so callers can iterate the result directly.
            return list;
        }
        foreach (ModelGroupCtl mgc in allMGCs)
        {
            // Null entries are skipped.
            if (mgc != null && mgc.axisType == axisType)
            {
                list.Add(mgc);
            }
        }

        return list;
    }

    /// <summary>
    /// 获取有ID的所有的ModelGroupCtls
    /// </summary>
    public static List<ModelGroupCtl> GetModelGroupCtlsHaveID(List<ModelGroupCtl> allMGCs)
    {
        var list = new List<ModelGroupCtl>();
        if (allMGCs == null || allMGCs.Count < 1)
        {
            return list;
        }
        foreach (ModelGroupCtl mgc in allMGCs)
        {
            // Only ids above zero count as having an id.
            if (mgc.componentId > 0)
            {
                list.Add(mgc);
            }
        }

        return list;
    }

    /// <summary>
    /// 根据转角宽的大小 判断是否应该有转角宽（前和右面有）
    /// </summary>
    public static void JudgeCornerColumnArk(ModelGroupCtl modelGroup)
    {
        // Each corner width is set only when defaultCornerSize exceeds the matching dimension,
        // e.g. defaultCornerSize 600 and zoomThick 550 set the right corner width to 50.
        if (modelGroup.IsCornerColumnArk())
        {
            // 设置默认转角间距宽度
            if (defaultCornerSize > modelGroup.zoomThick)
                modelGroup.SetRightCornerWidth(defaultCornerSize - modelGroup.zoomThick);
            // The left corner width is derived from zoomWidth in the same way; a width of 800
            // against 600 leaves it unchanged.
            if (defaultCornerSize > modelGroup.zoomWidth)
                modelGroup.SetLeftCornerWidth(defaultCornerSize - modelGroup.zoomWidth);
        }
    }

    /// <summary>
    /// 判断选中对象是否是联动门板
    /// </summary>
    internal static bool SelectDoorArk(List<ModelGroupCtl> selectModelGroupCtls)
    {
        // True only when every selected component sits directly under a 移门框 or 套装门 parent; an
        // empty selection is false.
        if (selectModelGroupCtls.Count == 0)
            return false;
        foreach (ModelGroupCtl mgc in selectModelGroupCtls)
        {
            if (mgc.parentModelGroupCtl == null ||
                (mgc.parentModelGroupCtl.componentType != ComponentType.移门框 && mgc.parentModelGroupCtl.componentType != ComponentType.套装门))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 是否可以全选
    /// </summary>
    internal static bool CanSelectAll(List<ModelGroupCtl> selectModelGroupCtls)
    {
        // Null or empty selections are false; otherwise the result is whatever IsSameComponentType
        // returns.
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count == 0)
            return false;
        if (IsSameComponentType(selectModelGroupCtls))
            return true;
        return false;
    }

    /// <summary>
    /// 旋转功能
    /// </summary>
    public static void RotateFun(Vector3 axis, Vector3 angle, List<ModelGroupCtl> list)
    {
        ModelGroupCtl rootMGC = null;
        // With no list, every child of the Root object under the active viewer's model parent is
        // rotated.
        if (list == null || list.Count == 0)
        {
            var root = ModelViewer.ActivateModelViewer.modelParent.Find(ComponentType.Root.ToString());
            if (root != null)
            {
                rootMGC = root.GetComponent<ModelGroupCtl>();
                list = rootMGC.GetChildsComponent<ModelGroupCtl>(false, true);
            }
        }
        else
        {
            // All items must share one parent; otherwise rootMGC becomes null and nothing rotates.
            rootMGC = list[0].parentModelGroupCtl;
            foreach (ModelGroupCtl _mgc in list)
            {
                if (rootMGC != _mgc.parentModelGroupCtl)
                {
                    rootMGC = null;
                    break;
                }
            }
        }
        if (list.Count == 0 || rootMGC == null)
        {
            return;
        }
        // A temporary pivot placed at the axis point with zero rotation, under the same parent as
        // the items.
        var point = new GameObject("point");
        point.transform.SetParent(rootMGC.thisTran);
        point.transform.position = axis;
        point.transform.eulerAngles = Vector3.zero;
        var pointMGC = point.AddComponent<ModelGroupCtl>();
        foreach (ModelGroupCtl _t in list)
        {
            // Items are moved under the pivot so that turning the pivot turns them all around the
            // axis point together.
            _t.ChangeParent(rootMGC, pointMGC, true, false);
        }
        // Adding angle to the pivot's euler angles performs the whole rotation in one step.
        pointMGC.transform.eulerAngles += angle;
        foreach (ModelGroupCtl _t in list)
        {
            // Items are moved back to their original parent before the pivot is destroyed, so they
            // are not destroyed with it.
            _t.ChangeParent(pointMGC, rootMGC, true, false);
        }
        // Unity destroys the pivot at the end of the frame, after the items have been detached.
        Object.Destroy(point);
    }
    /// <summary>
    /// 沿Z轴镜像
    /// </summary>
    public static void MirrorZFun(Vector3 axis, List<ModelGroupCtl> list, Vector3? eulerAngles = null)
    {
        // A half turn about the vertical axis through the given point, followed by MirrorXFun on
        // the same list.
        RotateFun(axis, new Vector3(0, 180, 0), list);
        MirrorXFun(axis, list, eulerAngles);
    }
}
