/*
 * Describes an item on a wall plane. Its geometry is built the same way as for PlaneStraightInfo.
 * It also keeps the plane it sits on (pplane) and its start position on that plane. CtrlDelete can
 * then ask that plane to remove it.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 墙面上的物件的数据
/// </summary>
public class PlaneStraightSubInfo : PlaneStraightInfo
{
    /// <summary> 根据父平面，自己的所在初始坐标 </summary>
    public Vector2 startpos_by_parent_plane { get; protected set; }

    private Data.House.Client.CPlaneSub _data { get; set; }
    public PlaneStraightSubInfo()
    {
    }
    public PlaneStraightSubInfo(Data.House.Client.CPlaneSub _data, PlaneInfo _parent, PlaneType planetype
        , Vector3 belong_forward, Vector3 start, Vector3 end, float d_offset, Dictionary<object, List<Hole>> holes, Vector2 startpos_by_parent_plane)
    {
        // The sub-element data is kept in its own typed field as well as in data, because
        // CtrlDelete hands this typed value to the parent plane.
        this._data = _data;
        data = _data;
        parent = _parent;
        pplane = _parent;
        SetPlaneType(planetype);
        this.belong_forward = belong_forward;
        this.start = start;
        this.end = end;
        this.d_offset = d_offset;
        dw_holes = holes;
        this.startpos_by_parent_plane = startpos_by_parent_plane;
    }

    protected override void __InitPlaneBase()
    {
        InitPlaneBaseInfo();
        __InitList2AtParentPlane_Template();
    }

    #region 转换
    protected void __InitList2AtParentPlane_Template()
    {

    }
    #endregion

    #region 设计器直接修改数据
    /// <summary>
    /// 删除这个【墙面物件】
    /// </summary>
    /// <returns></returns>
    public bool CtrlDelete()
    {
        // Returns false when there is no parent plane; otherwise it returns whatever the parent
        // plane's Delete reports.
        if(pplane == null)
        {
            return false;
        }
        return pplane.Delete(_data);
    }
    #endregion
}
