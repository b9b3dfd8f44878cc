/*
 * Represents a horizontal plane, such as a floor or ceiling, at a fixed height y. Its 2D outline
 * is given up front and lifted to 3D, with y as the height, through Vector2ToVector3UpDown. The
 * in-plane directions are fixed world axes: up is +z, left and right follow the x axis, and back
 * is the reverse of the given forward. Ceiling, ground and sub-element subclasses fill the fields
 * through the parameterless constructor.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 上下平面的数据
/// </summary>
public class PlaneUpDownInfo : PlaneInfo
{

    /// <summary> 固定Y轴坐标 </summary>
    public float y { get; protected set; }

    public PlaneUpDownInfo()
    {
    }
    public PlaneUpDownInfo(Data.House.Client.CPlane data, HouseInfoBase _parent, PlaneType planetype, List<Vector2> list2
        , float y, Vector3 forward, Dictionary<object, List<Hole>> holes)
    {
        this.data = data;
        parent = _parent;
        SetPlaneType(planetype);
        zoom_jgg_list2 = list2;
        this.y = y;
        this.forward = forward;
        dw_holes = holes;
    }
    public PlaneUpDownInfo(HouseInfoBase _parent, PlaneType planetype, List<Vector2> list2
        , float y, Vector3 forward, Dictionary<object, List<Hole>> holes)
    {
        // This variant is for planes with no backing data, so data stays null.
        data = null;
        parent = _parent;
        SetPlaneType(planetype);
        zoom_jgg_list2 = list2;
        this.y = y;
        this.forward = forward;
        dw_holes = holes;
    }

    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        // Only the 3D corners are cleared; list2 is the input outline and is needed to rebuild
        // them.
        zoom_jgg_list3 = null;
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
        zoom_jgg_list3 = Vector2ToVector3(zoom_jgg_list2);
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
        // For a ceiling built facing down, back is world up; for a ground facing up, back is world
        // down.
        back = -forward;
    }
    protected void InitVector3Up()
    {
        // Fixed regardless of the outline: up on this plane corresponds to world +z and down to
        // -z.
        up = Vector3.forward;
    }
    protected void InitVector3Down()
    {
        down = Vector3.back;
    }
    protected void IniteVector3Left()
    {
        left = Vector3.left;
    }
    protected void InitVector3Right()
    {
        right = Vector3.right;
    }

    /// <summary>
    /// 将坐标转换为2D坐标
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public override Vector2 Vector3ToVector2(Vector3 target)
    {
        return V32Helper.Vector3ToVector2UpDown(target);
    }
    /// <summary>
    /// 将坐标转换为3D坐标
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public override Vector3 Vector2ToVector3(Vector2 target)
    {
        return V32Helper.Vector2ToVector3UpDown(target, y);
    }
    #endregion
}
