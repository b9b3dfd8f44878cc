using UnityEngine;
using System.Collections.Generic;

using Data.House.Client;

/// <summary>
/// 半包墙管理
/// 
/// 如果要剥出去， 只能通过 代理模式， 无法继承重载
///  二创 变量， 或者 拉出专用的 二创变量 数据类
/// </summary>
public class HalfWallMng : StraightPrismMng
{
    public HalfWallInfo info { get; private set; }

    //====================================================================
    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(HalfWallInfo _info, HouseOneLayerMng _belong)
    {
        this.info = _info;
        this.infobase = _info;
        SetBelong(_belong);
        // The typed owner is kept for Delete.
        belong_ = _belong;

        this.lines = new List<StraightPrismLineMng>();
    }

    /// <summary>
    /// 数据移动
    /// 仅数据移动
    /// </summary>
    /// <param name="dpos"></param>
    public override void MoveDataOnly(Vector3 dpos)
    {
        base.MoveDataOnly(dpos);
    }

    //===============================================
    // 删除自己
    //===============================================
    public override void Delete()
    {
        if (info == null) return;
        // Deleting the data comes before removal from the layer; nothing happens when info is
        // null.
        info.Delete();

        if (belong_ != null) belong_.Delete(this);
    }
}
