using UnityEngine;
using System.Collections.Generic;

using Data.House.Client;

/// <summary>
/// 包管管理
/// 
/// 如果要剥出去， 只能通过 代理模式， 无法继承重载
///  二创 变量， 或者 拉出专用的 二创变量 数据类
/// </summary>
public class BaoGuanMng : StraightPrismMng
{
    public BaoGuanInfo info { get; private set; }

    //====================================================================
    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(BaoGuanInfo _info, HouseOneLayerMng _belong)
    {
        this.info = _info;
        this.infobase = _info;
        SetBelong(_belong);
        // belong_ is the typed owner that Delete later uses to remove this element from its layer.
        belong_ = _belong;

        //==============================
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
        // The data is deleted before the layer drops the manager; with null info neither step
        // happens.
        info.Delete();

        if (belong_ != null) belong_.Delete(this);
    }
}
