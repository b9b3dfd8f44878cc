/*
 * Builds and edits the floor of a room. GroundInfo takes the owning RoomInfo's outline
 * (pol_in_vs), holes and layer start height, and creates a GroundPlaneInfo at that height, facing
 * up. Init must run before the Ctrl methods, which return silently while plane_info is null. Each
 * rotate or mirror edits the plane first and then calls NotiInitTrue.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地板的数据
/// </summary>
public class GroundInfo : HouseInfoBase
{
    /// <summary> 数据 </summary>
    public Data.House.Client.CGround data { get; private set; }
    /// <summary> 父类 </summary>
    public RoomInfo parent { get; private set; }
    /// <summary> 地板，平面信息 </summary>
    public GroundPlaneInfo plane_info { get; private set; }


    public GroundInfo(Data.House.Client.CGround _data, RoomInfo _parent)
    {
        data = _data;
        parent = _parent;
    }

    #region 覆写CleanedBase。初始化的时候需要清理

    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        // Dropping the plane forces the next InitPlaneInfo to construct a fresh one.
        plane_info = null;
    }

    #endregion

    #region 初始化

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Clearing before InitPlaneInfo is what turns a pending re-init into a full rebuild of the
        // plane.
        if (b_need_init)
        {
            ClearChildsInfo();
        }
        InitPlaneInfo();
        OnInitFinish();
    }


    void InitPlaneInfo()
    {
        // plane_info.Init() runs on both paths; only the first path builds a new plane. parent
        // must be set, because its outline and holes are read here.
        if (plane_info == null || plane_info.b_need_init)
        {
            // The floor lies at the bottom of the layer, so the layer height is not used: a start
            // of 3000 gives y = 3000.
            int layerstarthigh = GetLayerStartHigh();
            plane_info = new GroundPlaneInfo(data, this, parent.pol_in_vs, layerstarthigh, Vector3.up, parent.holes);
            plane_info.Init();
        }
        else
        {
            plane_info.Init();
        }
    }


    public override int GetLayerHeight()
    {
        // Falls back to the base value only when there is no room; otherwise floor and ceiling
        // read the same room values.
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
    /// 控制旋转
    /// </summary>
    /// <param name="c"> 控制点 </param>
    /// <param name="angle"> 角度 </param>
    public void CtrlRotateHouse(Vector2 c, int angle)
    {
        // Without an initialised plane there is nothing to transform, so the call is ignored.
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
/// 地板里面的plane的数据
/// </summary>
public class GroundPlaneInfo : PlaneUpDownInfo
{
    /// <summary>
    /// Fields are set directly after the parameterless base constructor. holes is the room's
    /// dictionary object itself, so the floor sees the same entries as the room.
    /// </summary>
    public GroundPlaneInfo(Data.House.Client.CGround data, GroundInfo _parent, List<Vector2> list2
        , float y, Vector3 forward, Dictionary<object, List<Hole>> holes) : base()
    {
        this.data = data;
        parent = _parent;
        SetPlaneType(PlaneType.ground);
        zoom_jgg_list2 = list2;
        this.y = y;
        this.forward = forward;
        dw_holes = holes;
    }
}
