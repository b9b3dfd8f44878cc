/*
 * Builds the side surface of one straight-prism line that is described by a path rather than a
 * board kit. SetData links the path data and its StraightPrismLineMng. Init requests a default
 * material, and in the callback it sweeps a vertical profile as tall as the prism along the path.
 * The class also lists the other meshes of the same prism for FindBortherMesh, and reports its
 * surface area under the first product id for quoting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Data.House.Client;
using NPOI.SS.Formula;
using System;

/// <summary>
/// 回合点资料
/// 
/// 如果要剥出去， 只能通过 代理模式， 无法继承重载
///  二创 变量， 或者 拉出专用的 二创变量 数据类
/// </summary>
public class RoundMeshStraightPrism : PlanePathMesh
{
    public RoundMeshStraightPrismInfo info { get; private set; } = null;
    public StraightPrismLineMng belong_ { get; private set; } = null;

    //====================================================================
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="info"></param>
    public void SetData(RoundMeshStraightPrismInfo _info, StraightPrismLineMng belong_)
    {
        info = _info;
        SetBelong(belong_);

        // belong_ keeps the typed line manager, whose own owner supplies the prism height. The
        // forward direction is then copied from the info when info is present.
        this.belong_ = belong_;

        //判断
        if (info != null) this.forward = info.belong_forward;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Mesh building runs inside the material lookup callback, so InitMesh and OnUpdateFinish
        // only happen once that lookup calls back.
        CheckCreateProducts(1);
        CustomMesh.FindMaterailDefault(
            this, () =>
            {
                //逻辑执行
                InitMesh();
                OnUpdateFinish();
            }
        );
    }
    /// <summary>
    /// 初始化网格
    /// </summary>
    protected void InitMesh()
    {
        // Rebuilds only when an update was requested. The path needs at least two points because
        // its first two and last two points are read below.
        if (!b_update_mng) return;

        //info数据
        if (info.data == null) return;
        if (info.path == null || info.path.Count < 2)
        {
            return;
        }

        //判断父亲
        if (belong_ == null || belong_.belong_ == null) return;

        //info 封装数据
        List<List<Vector2>> profilesOpen = new List<List<Vector2>>();
        {
            // The open profile is one vertical segment from 0 to the prism height, so height 2800
            // gives (0,0) to (0,2800).
            int height = belong_.belong_.GetStraightPrismHeight();
            profilesOpen =
                new List<List<Vector2>>(){
                    new List<Vector2>(
                        new Vector2[]{
                            new Vector2(0, 0),
                            new Vector2(0, height)
                        }
                     )
                };
        }

        //虚拟点 扩大 为了避免 问题
        List<List<Vector2>> profilesClose = new List<List<Vector2>>();
        // Each end gets a virtual point mirrored through the end point: dir_pre = 2·p0 − p1. For
        // p0=(0,0,0) and p1=(1000,0,0) this gives (−1000,0,0), continuing the path straight past
        // its start; dir_next does the same past the last point.
        Vector3 dir_pre = info.path[0] - info.path[1] + info.path[0];
        Vector3 dir_next = info.path[info.path.Count - 1] - info.path[info.path.Count - 2] + info.path[info.path.Count - 1];

        //生成网格
        InitMesh(info.path, profilesOpen, profilesClose, dir_pre, dir_next);
    }

    //====================================================================
    /// <summary>
    /// 获取描述对象
    /// </summary>
    /// <returns></returns>
    public override CSingeMesh GetCSingeMesh()
    {
        // Returns the info's mesh data, or null without info.
        if (info == null) return null;

        return info.data;
    }
    /// <summary>
    /// 获取数据指针
    /// </summary>
    /// <returns></returns>
    public override object GetDataPrt()
    {
        //判断父亲
        if (info == null) return null;

        return info.data;
    }
    //====================================================================
    /// <summary>
    /// 孪生mesh的查询接口
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        // Collects the meshes of the owning prism. A line with a kit adds the kit's root only when
        // that kit has no zdys_cut entries, and never adds a round. A line without a kit adds its
        // round mesh, which includes this object on its own line. The top and bottom roots are
        // added last.
        var list = new List<CustomMesh>();

        if (belong_ == null) return list;

        var line_mng = belong_;
        if (line_mng == null) return list;
        var graphic_basic_mng = line_mng.belong_;
        if (graphic_basic_mng == null) return list;

        // 找到所有线
        for (int i = 0; i < graphic_basic_mng.lines.Count; i++)
        {
            if (graphic_basic_mng.lines[i] == null) continue;
            if (graphic_basic_mng.lines[i].kit != null)
            {
                if (graphic_basic_mng.lines[i].kit.root != null &&
                    graphic_basic_mng.lines[i].kit.zdys_cut.Count == 0)
                {
                    list.Add(graphic_basic_mng.lines[i].kit.root);//墙底
                }
                continue;
            }
            else if (graphic_basic_mng.lines[i].round != null)
            {
                list.Add(graphic_basic_mng.lines[i].round);//墙侧面
                continue;
            }
        }

        // 上下顶面
        if (graphic_basic_mng.up != null && graphic_basic_mng.up.root != null)
            list.Add(graphic_basic_mng.up.root);//顶面
        if (graphic_basic_mng.down != null && graphic_basic_mng.down.root != null)
            list.Add(graphic_basic_mng.down.root);//地面

        return list;
    }
    /// <summary>
    /// 获取报价信息
    /// </summary>
    /// <returns></returns>
    public OfferQuote.Systematic.Item GetBaoJiaInfo()
    {
        // Returns null unless the data, its mb and a first product all exist.
        if (info == null) return null;
        if (info.data == null) return null;
        if (info.data.mb == null) return null;
        if (info.data.mb.products == null ||
            info.data.mb.products.Count == 0) return null;
        if (info.data.mb.products[0] == null) return null;

        //查看是否是 背面
        //这里需求背面 按照 正面计算
        long id = info.data.mb.products[0].p_id;

        // A single entry maps the first product id to the whole area from GetArea.
        // All_ModellingAreaDic is created empty.
        float area = GetArea();

        OfferQuote.Systematic.Item result = new OfferQuote.Systematic.Item();
        //赋值表面积
        result.All_SurfaceAreaDic = new Dictionary<long, float>();
        result.All_SurfaceAreaDic.Add(id, area);
        //模型积 为空
        result.All_ModellingAreaDic = new Dictionary<long, float>();

        return result;
    }
}
