/*
 * Builds and edits the ceiling of a room. CeilingInfo reads the owning RoomInfo's layer heights,
 * outline (pol_in_vs) and holes, and from them creates a CeilingPlaneInfo at the top of the layer,
 * facing down. Init must run before the Ctrl methods, because they act only on an existing
 * plane_info. Each designer rotate or mirror changes the plane first and then calls NotiInitTrue.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 天花板的数据
/// </summary>
public class CeilingInfo : HouseInfoBase
{
    /// <summary> 数据 </summary>
    public Data.House.Client.CCeiling data { get; private set; }
    /// <summary> 父类 </summary>
    public RoomInfo parent { get; private set; }
    /// <summary> 天花板，平面信息 </summary>
    public CeilingPlaneInfo plane_info { get; private set; }


    public CeilingInfo(Data.House.Client.CCeiling _data, RoomInfo _parent)
    {
        data = _data;
        parent = _parent;
    }

    #region 覆写CleanedBase。初始化的时候需要清理

    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        // Nulling the plane here makes the next InitPlaneInfo take its rebuild branch instead of
        // reusing the old plane.
        plane_info = null;
    }

    #endregion

    #region 初始化

    public void Init()
    {
        // When b_need_init is set, child info is cleared first, so InitPlaneInfo builds a new
        // CeilingPlaneInfo rather than re-initialising the old one.
        if (b_need_init)
        {
            ClearChildsInfo();
        }
        InitPlaneInfo();
        OnInitFinish();
    }


    void InitPlaneInfo()
    {
        // In both branches plane_info.Init() runs; they differ only in whether a new plane is
        // built first. parent must be non-null here, since pol_in_vs and holes are read from it.
        if (plane_info == null || plane_info.b_need_init)
        {
            // The ceiling sits at the top of the layer: a start of 0 and a height of 2800 give y =
            // 2800.
            int layerstarthigh = GetLayerStartHigh();
            int layerheight = GetLayerHeight();
            plane_info = new CeilingPlaneInfo(data, this, parent.pol_in_vs, layerstarthigh + layerheight, Vector3.down, parent.holes);
            plane_info.Init();
        }
        else
        {
            plane_info.Init();
        }
    }


    public override int GetLayerHeight()
    {
        // Without a room the base value is used; with one, the room's value wins, so ceiling and
        // floor of a room share one layer.
        if (parent == null)
        {
            return base.GetLayerHeight();
        }
        return parent.GetLayerHeight();
    }

    public override int GetLayerStartHigh()
    {
        if (parent == null)
        {
            return base.GetLayerStartHigh();
        }
        return parent.GetLayerStartHigh();
    }

    #endregion

    #region 设计器直接修改数据

    /// <summary>
    /// 控制室内旋转
    /// </summary>
    /// <param name="c"> 控制点 </param>
    /// <param name="angle"> 角度 </param>
    public void CtrlRotateHouse(Vector2 c, int angle)
    {
        // Does nothing before Init has created plane_info; the same guard applies to both mirror
        // methods.
        if (plane_info == null)
        {
            return;
        }
        plane_info.Rotate(c, angle);
        
        NotiInitTrue();
    }
    public void CtrlMirrorXHouse(int c)
    {
        if (plane_info == null)
        {
            return;
        }
        plane_info.MirrorX(c);

        NotiInitTrue();
    }
    public void CtrlMirrorYHouse(int c)
    {
        if (plane_info == null)
        {
            return;
        }
        plane_info.MirrorY(c);

        NotiInitTrue();
    }
    #endregion
}
/// <summary>
/// 天花板里面的plane的数据
/// </summary>
public class CeilingPlaneInfo : PlaneUpDownInfo
{
    /// <summary>
    /// Uses the parameterless base constructor and sets the fields itself. list2 becomes the 2D
    /// outline, and holes is the room's own dictionary object, not a copy.
    /// </summary>
    public CeilingPlaneInfo(Data.House.Client.CCeiling data, CeilingInfo _parent, List<Vector2> list2
        , float y, Vector3 forward, Dictionary<object, List<Hole>> holes) : base()
    {
        this.data = data;
        parent = _parent;
        SetPlaneType(PlaneType.ceiling);
        zoom_jgg_list2 = list2;
        this.y = y;
        this.forward = forward;
        dw_holes = holes;
    }
}
