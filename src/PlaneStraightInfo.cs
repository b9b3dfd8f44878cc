/*
 * Represents a vertical, wall-like plane given by two end points, an offset and the forward of the
 * element it belongs to. On init, V32Helper.GetOtherPlaneInfo turns these into 3D corners,
 * matching 2D corners and the plane's forward. The other direction vectors are derived from the
 * first two corners. The two corner lists then form the mapping used by Vector3ToVector2 and
 * Vector2ToVector3, so these conversions depend on init having run.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 直线平面的数据
/// </summary>
public class PlaneStraightInfo : PlaneInfo
{
    /// <summary> 发源地的forward </summary>
    public Vector3 belong_forward { get; protected set; }
    /// <summary> Vector3坐标点(起点) </summary>
    public Vector3 start { get; protected set; }
    /// <summary> Vector3坐标点(终点) </summary>
    public Vector3 end { get; protected set; }
    /// <summary> 距离 </summary>
    public float d_offset { get; protected set; }

    /// <summary>
    /// Called implicitly by PlaneStraightSubInfo, whose constructors assign every field themselves.
    /// </summary>
    public PlaneStraightInfo()
    {
    }
    public PlaneStraightInfo(Data.House.Client.CPlane _data, HouseInfoBase _parent, PlaneType planetype, Vector3 belong_forward
        , Vector3 start, Vector3 end, float d_offset, Dictionary<object, List<Hole>> holes)
    {
        data = _data;
        parent = _parent;
        SetPlaneType(planetype);
        this.belong_forward = belong_forward;
        this.start = start;
        this.end = end;
        this.d_offset = d_offset;
        dw_holes = holes;
    }

    /// <summary>
    /// Both corner lists are outputs of InitPlaneBaseInfo, so both are cleared and later rebuilt
    /// from start, end and d_offset.
    /// </summary>
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        zoom_jgg_list3 = null;
        zoom_jgg_list2 = null;
    }

    #region 实现接口

    protected override void __InitPlaneBase()
    {
        InitPlaneBaseInfo();
    }

    #endregion

    #region 转换

    protected void InitPlaneBaseInfo()
    {
        // Only a default; GetOtherPlaneInfo overwrites it through the ref parameter.
        Vector3 cur_forward = Vector3.forward;
        List<Vector3> temp_list3 = new List<Vector3>();
        List<Vector2> temp_list2 = new List<Vector2>();
        V32Helper.GetOtherPlaneInfo(belong_forward, start, end, d_offset, ref temp_list3, ref temp_list2, ref cur_forward);
        forward = cur_forward;
        zoom_jgg_list3 = temp_list3;
        zoom_jgg_list2 = temp_list2;
        // Must come after forward and the lists are assigned, since every direction below reads
        // them.
        InitVector3();
    }
    protected void InitVector3()
    {
        InitVector3Back();
        InitVector3Up();
        InitVector3Down();
        IniteVector3Left();
        InitVector3Right();
    }
    protected void InitVector3Back()
    {
        back = -forward;
    }
    protected void InitVector3Up()
    {
        // Needs exactly four corners; otherwise up keeps its earlier value. Example: forward
        // (0,0,1), corner0 (0,0,0), corner1 (1,0,0) give temp (-1,0,0) and up (0,-1,0).
        if(zoom_jgg_list3 == null || zoom_jgg_list3.Count != 4)
        {
            return;
        }
        Vector3 temp = zoom_jgg_list3[0] - zoom_jgg_list3[1];
        up = Vector3.Cross(forward, temp.normalized).normalized;
    }
    protected void InitVector3Down()
    {
        if (zoom_jgg_list3 == null || zoom_jgg_list3.Count != 4)
        {
            return;
        }
        // The reversed edge makes down the exact opposite of up, which is (0,1,0) in the same
        // example.
        Vector3 temp = zoom_jgg_list3[1] - zoom_jgg_list3[0];
        down = Vector3.Cross(forward, temp.normalized).normalized;
    }
    protected void IniteVector3Left()
    {
        if (zoom_jgg_list3 == null || zoom_jgg_list3.Count != 4)
        {
            return;
        }
        // Left points from corner 1 to corner 0, so it is (-1,0,0) in that example; right below is
        // its opposite.
        Vector3 temp = zoom_jgg_list3[0] - zoom_jgg_list3[1];
        left = temp.normalized;
    }
    protected void InitVector3Right()
    {
        if (zoom_jgg_list3 == null || zoom_jgg_list3.Count != 4)
        {
            return;
        }
        Vector3 temp = zoom_jgg_list3[1] - zoom_jgg_list3[0];
        right = temp.normalized;
    }
    /// <summary>
    /// 将坐标转换为2D坐标
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public override Vector2 Vector3ToVector2(Vector3 target)
    {
        // Maps through the paired 3D and 2D corner lists, so it needs InitPlaneBaseInfo to have
        // filled them.
        return V32Helper.Vector3ToVector2Other(zoom_jgg_list3, zoom_jgg_list2, target);
    }
    /// <summary>
    /// 将坐标转换为3D坐标
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public override Vector3 Vector2ToVector3(Vector2 target)
    {
        return V32Helper.Vector2ToVector3Other(zoom_jgg_list3, zoom_jgg_list2, target);
    }
    #endregion

}
