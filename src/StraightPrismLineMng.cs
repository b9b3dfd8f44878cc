/*
 * Manages one edge of a straight prism. Depending on its StraightPrismLineInfo, it creates either
 * a board kit or a RoundMeshStraightPrism as a child, one per build. Editing calls such as point
 * moves and flag changes are forwarded to the info only. Init drops existing children first when
 * b_update_mng is set. Quoting returns the kit's or the round's item, except that kit lines lying
 * on a room's inner outline are left out.
 */
using UnityEngine;
using System.Collections.Generic;

using Data.House.Client;
using Data.Common;
using NPOI.SS.Formula.Functions;
using OfferQuote.Systematic;

/// <summary>
/// 直棱柱板材管理逻辑脚本
/// 
/// 原：墙线
/// 现：直棱柱管理
/// </summary>
public  class StraightPrismLineMng : HouseComBase
{
    public StraightPrismLineInfo info { get; private set; } = null;
    public StraightPrismMng belong_ { get; private set; } = null;

    //====================================================================
    // 两种图形
    //====================================================================
    public PlaneMeshKitStraighStraightPrism kit { get; private set; } = null;  //板材
    public RoundMeshStraightPrism round { get; private set; } = null;  //回合点资料

    //====================================================================
    /// <summary>
    /// 创建对象
    /// </summary>
    /// <param name="_info"></param>
    /// <param name="_belong"></param>
    public void SetData(StraightPrismLineInfo _info, StraightPrismMng _belong)
    {
        info = _info;
        SetBelong(_belong);
        // belong_ is the typed owner. Its own belong_ is the layer read in GetBaoJiaInfo, and it
        // supplies the prism height in RoundMeshStraightPrism.
        belong_ = _belong;
    }
    /// <summary>
    /// 创建对象
    /// </summary>
    public override void Init()
    {
        if (b_update_mng) ClearChildMng();//是否重新生成mng

        InitMng();

        OnUpdateFinish();
    }
    private void InitMng()
    {
        // Existing children are kept; a new one is built only after ClearChildMng has nulled both.
        // If the info holds both kinds of data, the kit is chosen.
        if (kit != null || round != null) return;

        //判断数据
        if (info == null) return;

        //生成
        if (info.kit != null)
        {
            //生成模型
            kit = CreateGameObject().AddComponent<PlaneMeshKitStraighStraightPrism>();
            kit.SetData(info.kit, this);
            kit.Init();
        }
        else if (info.round != null)
        {
            //生成模型
            round = CreateGameObject().AddComponent<RoundMeshStraightPrism>();
            round.SetData(info.round, this);
            round.Init();
        }
    }
    //==============================================
    protected override void OnDestroyDo()
    {
        DestroyObjs();
    }
    protected override void ClearChildMng()
    {
        base.ClearChildMng();
        DestroyObjs();
    }
    //==============================================
    // 销毁对象
    //==============================================
    private void DestroyObjs()
    {
        DestroyMeshs();
    }
    private void DestroyMeshs()
    {
        //销毁局部
        if (kit != null)
        {
            // Both references are nulled after destroying so InitMng can build again.
            kit.Destroy();
            kit = null;
        }
        if (round != null)
        {
            round.Destroy();
            round = null;
        }
    }

    //================================
    /// <summary>
    /// 修改线类型
    /// </summary>
    /// <param name="t"></param>
    public void ChangeLineType(EnumLineType t)
    {
        if (info == null) return;
        // Changes the info only; no child mesh is touched here.
        info.ChangeLineType(t);
    }
    //================================
    /// <summary>
    /// 移动起点
    /// </summary>
    /// <param name="pos"></param>
    public void MoveStart(Vector2 v_mm)
    {
        // v_mm is handed to the info unchanged; like the other Move methods, this does nothing
        // without info.
        if (info == null) return;
        info.MoveStart(v_mm);
    }
    /// <summary>
    /// 移动终点
    /// </summary>
    /// <param name="pos"></param>
    public void MoveEnd(Vector2 v_mm)
    {
        if (info == null) return;
        info.MoveEnd(v_mm);
    }
    /// <summary>
    /// 移动中间
    /// </summary>
    /// <param name="pos"></param>
    public void MoveArcNode(Vector2 v_mm)
    {
        if (info == null) return;
        info.MoveArcNode(v_mm);
    }
    /// <summary>
    /// 移动中节点1
    /// </summary>
    /// <param name="pos"></param>
    public void MoveBSENode1(Vector2 v_mm)
    {
        if (info == null) return;
        info.MoveBSENode1(v_mm);
    }
    /// <summary>
    /// 移动中节点2
    /// </summary>
    /// <param name="pos"></param>
    public void MoveBSENode2(Vector2 v_mm)
    {
        if (info == null) return;
        info.MoveBSENode2(v_mm);
    }
    /// <summary>
    /// 移动中节点3
    /// </summary>
    /// <param name="pos"></param>
    public void MoveSinNode(Vector2 v_mm)
    {
        if (info == null) return;
        info.MoveSinNode(v_mm);
    }

    //================================
    //================================
    //灯带修改
    //================================
    /// <summary>
    /// 检测预制项
    /// </summary>
    /// <returns></returns>
    public bool CheckHaveYJX()
    {
        // Returns false without info, otherwise the info's answer.
        if (info == null) return false;
        return info.CheckHaveYJX();
    }
    public bool CheckHaveTJX()
    {
        if (info == null) return false;
        return info.CheckHaveTJX();
    }
    /// <summary>
    /// 修改预制项
    /// </summary>
    /// <param name="b"></param>
    public void CtrlHaveYJX(bool b)
    {
        if (info == null) return;
        info.CtrlHaveYJX(b);
    }
    /// <summary>
    /// 修改填充项
    /// </summary>
    /// <param name="b"></param>
    public void CtrlHaveTJX(bool b)
    {
        if (info == null) return;
        info.CtrlHaveTJX(b);
    }
    //=============================================================
    /// <summary>
    /// 获取报价信息
    /// </summary>
    /// <returns></returns>
    public OfferQuote.Systematic.Item GetBaoJiaInfo(List<PlaneMeshKit> jilus)
    {
        //对象验证
        if (info == null || info.line == null) return null;

        // For kit lines, the line's midpoint is checked with GeometryHelper.CheckAtSegment against
        // every edge of every room's inner outline, passing 10 as the last argument. Any hit
        // returns null. A line from (0,0) to (4000,0) tests the point (2000,0).
        if (kit != null)
        {
            //对象验证
            if (belong_ != null && belong_.belong_ != null && belong_.belong_.rooms != null)
            {
                //============================================================
                //判断 墙体 与 房间的位置关系 若在内部则不产生报价
                //============================================================
                Vector2 center = (info.line.start + info.line.end) * 0.5f;//当前线段中心
                //轮询所有房间的内孔点位验证 判断是否位于内部
                for (int i = 0; i < belong_.belong_.rooms.Count; i++)
                {
                    //房间对象
                    if (belong_.belong_.rooms[i] == null) continue;
                    if (belong_.belong_.rooms[i].info == null) continue;
                    List<Vector2> polygon = belong_.belong_.rooms[i].info.pol_in_vs;//内孔点位轮廓
                    if (polygon == null) continue;

                    //检测是否内部
                    for (int j = 0; j < polygon.Count; j++)
                    {
                        Vector2 start = polygon[j];
                        // The modulo wraps j+1 to 0 on the last vertex, so the closing edge is
                        // tested too. With 4 vertices, j=3 pairs with vertex 0.
                        Vector2 end = polygon[(j + 1) % polygon.Count];

                        if (GeometryHelper.CheckAtSegment(start, end, center, 10))
                        {
                            return null;
                        }
                    }
                }
            }

            // No outline matched, so the kit's own quote is returned. Round lines skip the room
            // check entirely.
            return kit.GetBaoJiaInfo(jilus);
        }
        else if (round != null)
        {
            return round.GetBaoJiaInfo();
        }

        return null;
    }
}
