/*
 * Builds the path for the rounded mesh face of one prism line: Init clears the cached path when a
 * re-init is pending, then takes the owning line's path3, reversing a copy when the line's b_wise
 * flag is set, and sets the outward direction to up.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class RoundMeshStraightPrismInfo : HouseInfoBase
{
    /// <summary>
    /// 描述类，
    /// start,end 描述xz平面的距离
    /// </summary>
    public CPlane data { get; protected set; }

    StraightPrismLineInfo parent_ { get; set; }

    /// <summary>
    /// 当直角多边形逆时，这个表示反转后的顺时针
    /// 
    /// </summary>
    public List<Vector3> path { get; private set; }

    /// <summary>
    /// 向外方向
    /// </summary>
    public Vector3 belong_forward { get; private set; }

    public RoundMeshStraightPrismInfo(CPlane _data, StraightPrismLineInfo _parent)
    {
        data = _data;
        parent_ = _parent;
    }

    public void Init()
    {
        if (b_need_init)
        {
            ClearChildsInfo();
        }

        InitPath();

        OnInitFinish();
    }

    void InitPath()
    {
        if (parent_ == null)
        {
            return;
        }

        if (!parent_.b_wise)
        {
            path = parent_.path3;
        }
        else
        {
            path = new List<Vector3>();
            path.AddRange(parent_.path3);
            path.Reverse();
        }
        belong_forward = Vector3.up;
    }

    protected override void ClearChildsInfo()
    {
        path = null;
    }
}
