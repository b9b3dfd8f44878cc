/*
 * Builds the child meshes for one closed line inside a closed-line area: a main rounded body with
 * its light mesh, one raised-line mesh for each raised-line entry, and an edge-bar mesh. SetData
 * must run before Init, because every build step reads info and the reversal check reads belong_.
 * Init clears the existing children when an update is pending and then rebuilds them in a fixed
 * order. When the owning area lies on a ceiling, door/window top or downward prism face, every
 * child gets reversed copies of the paths and its previous and next neighbour data swapped. The
 * Find methods pass through to info.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;





//  自定义封闭线  自定义封闭线区域 
// 分为： 主线条 ， 凸起线 ， 阳角 ， 阴角  （线条类型）
// 使用  自定义圆角圆角  自定义阳角模型  自定义阴角模型  自定义可渲染圆角的  自定义环绕出光装饰模型 之一
// (  指向数据生成模型  推算用到 数据生成模型 的信息 )
// (  -- 更新相关模型时 ， 设置 首尾 相连的  相关属性 -- )
//  自定义装饰线条 ， 自定义边饰线条

/// <summary>
/// 自定义线条（组件结点管理）
/// </summary>
public class CustomCloseLineMng : CustomLineMng
{
    /// <summary>
    /// Typed view of the same object that SetData also stores in infobase.
    /// </summary>
    public CustomCloseLineInfo info { get; protected set; }
    /// <summary>
    /// Owning area; supplies plane_start_offset, and its own owner's plane type decides path
    /// reversal.
    /// </summary>
    public CustomCloseLineAreaMesh belong_ { get; protected set; }

    /// <summary>
    /// Forwards the owning area's offset; 0 while the line is not attached to an area.
    /// </summary>
    public override int plane_start_offset 
    { 
        get 
        {
            if(belong_ == null)
            {
                return 0;
            }
            return belong_.plane_start_offset;
        }
    }


    /// <summary>
    /// Stores the info and the owner twice, once in the base fields and once in the typed fields,
    /// so base code and this class see the same objects.
    /// </summary>
    public void SetData(CustomCloseLineInfo info, CustomCloseLineAreaMesh be)
    {
        this.infobase = info;
        this.info = info;
        this.SetBelong(be);
        this.belong_ = be;
    }

    /// <summary>
    /// The clear only happens when an update is pending; InitHornyLineMesh and InitEdgeBarMesh skip
    /// all work while hornys or ebline is already non-null.
    /// </summary>
    public override void Init()
    {
        if (b_update_mng)
        {
            ClearChildMng();  // 暂时更新使用 完整消除 重新创建
        }
        InitMain();
        InitHornyLineMesh();
        InitEdgeBarMesh();
        OnUpdateFinish();
    }

    #region 计算

    /// <summary>
    /// True only for ceiling, doorwindowtop and straightprism_down planes; false when either owner
    /// link is missing, so unattached lines keep their original direction.
    /// </summary>
    private bool CheckIsReverse()
    {
        if(belong_ == null || belong_.belong_ == null)
        {
            return false;
        }
        PlaneType t = belong_.belong_.planetype;
        if(t == PlaneType.ceiling || t == PlaneType.doorwindowtop || t == PlaneType.straightprism_down)
        {
            return true;
        }
        return false;
    }

    //创建需要 update_info 的结点
    private void InitMain()  // 创建主体线条  也允许上下线条 由线条控制器确定参数 从而创建 主体 
    {
        // Without the parent's parent there is no forward vector for the children, so nothing is
        // built.
        if (info == null) return;
        if (info.parent == null || info.parent.parent == null) return;

        if (info == null || info.data == null || info.data.round == null || info.data.line == null || info.parent == null) return;
        // The main body is built only for a non-zero d_offset, and InitEdgeBarMesh only for a zero
        // one, so a line gets one or the other.
        if (info.d_offset == 0) return;
       
        List<List<Vector3>> paths = info.paths;
        // A path needs at least two points to sweep along; only the first path is checked.
        if (paths == null || paths.Count < 1 || paths[0].Count < 2) return;


        // The profile is picked by round.type and sized by d_offset, and it is shared by the body
        // and the light mesh.
        RoundMeshProfileBase profile = RoundMeshProfileBase.Get((RoundMeshProfileType)info.data.round.type ,  info.d_offset , info.data.round.par_string);

        this.round = CreateGameObject().AddComponent<RoundMesh>();
        // Each path is copied before reversing, so info.paths stays unchanged; e.g. points A,B,C
        // become C,B,A, and next_round is passed where prve_round normally goes, because the
        // neighbour after C now comes before it.
        if (CheckIsReverse())
        {
            List<List<Vector3>> point_path_reverse = new List<List<Vector3>>();
            for (int i = 0; i < paths.Count; i++)
            {
                List<Vector3> tmpp = new List<Vector3>();
                tmpp.AddRange(paths[i]);
                tmpp.Reverse();
                point_path_reverse.Add(tmpp);
            }
            round.SetData(info.data, this, point_path_reverse, info.parent.parent.forward, profile,info.next_round, info.prve_round);
        }
        else
        {
            round.SetData(info.data, this, paths, info.parent.parent.forward, profile,  info.prve_round , info.next_round);
        }
        round.Init();

        // The light mesh gets the same paths, forward vector and profile plus d_offset, with the
        // same reversal and neighbour swap as the body.
        this.roundlight = CreateGameObject().AddComponent<RoundLightMesh>();
        if (CheckIsReverse())
        {
            List<List<Vector3>> point_path_reverse = new List<List<Vector3>>();
            for (int i = 0; i < paths.Count; i++)
            {
                List<Vector3> tmpp = new List<Vector3>();
                tmpp.AddRange(paths[i]);
                tmpp.Reverse();
                point_path_reverse.Add(tmpp);
            }
            roundlight.SetData(info.data, this, point_path_reverse, info.parent.parent.forward , info.d_offset, info.next_round, info.prve_round , profile);
        }
        else
        {
            roundlight.SetData(info.data, this, paths, info.parent.parent.forward , info.d_offset, info.prve_round, info.next_round , profile);
        }
        roundlight.Init();

    }
    /// <summary>
    /// hornys is created before the null checks, so after an early return it is an empty list and
    /// later calls do nothing until it is cleared.
    /// </summary>
    private void InitHornyLineMesh()//凸起线   每个点都可以是凸起线 所以是多个凸起线
    {
        if (hornys != null)
        {
            return;
        }
        hornys = new List<HornyLineMesh>();
        if (info == null || info.data == null || info.data.round == null || info.data.round.hornys == null || info.parent == null || info.parent.parent == null
            ) return;

        List<List<Vector3>> paths = info.paths;
        if (paths == null || paths.Count < 1 || paths[0].Count < 2) return;
        RoundMeshProfileBase profile = RoundMeshProfileBase.Get((RoundMeshProfileType)info.data.round.type, info.d_offset, info.data.round.par_string);

        List<CHornyLine> singes_hornys = info.data.round.hornys;
        for (int i = 0; i < singes_hornys.Count; i++)
        {
            CHornyLine s_horny = singes_hornys[i];
            if (s_horny == null) continue;
            // Position 0 takes the yinjiao neighbours and any other position takes the yangjiao
            // ones; apart from that, both branches build the mesh the same way.
            if(s_horny.pos == 0)
            {
                HornyLineMesh v = CreateGameObject().AddComponent<HornyLineMesh>();
                if(CheckIsReverse())
                {
                    List<List<Vector3>> point_path_reverse = new List<List<Vector3>>();
                    for (int j = 0; j < paths.Count; j++)
                    {
                        List<Vector3> tmpp = new List<Vector3>();
                        tmpp.AddRange(paths[j]);
                        tmpp.Reverse();
                        point_path_reverse.Add(tmpp);
                    }
                    v.SetData(s_horny, this,point_path_reverse , info.parent.parent.forward, info.next_yinjiao, info.prve_yinjiao , profile);
                }
                else
                {
                    // The non-reversed case passes info.paths itself, not a copy.
                    v.SetData(s_horny, this,info.paths, info.parent.parent.forward , info.prve_yinjiao , info.next_yinjiao ,profile);
                }
                
                v.Init();
                hornys.Add(v);
            }
            else
            {
                HornyLineMesh v = CreateGameObject().AddComponent<HornyLineMesh>();
                if(CheckIsReverse())
                {
                    List<List<Vector3>> point_path_reverse = new List<List<Vector3>>();
                    for (int j = 0; j < paths.Count; j++)
                    {
                        List<Vector3> tmpp = new List<Vector3>();
                        tmpp.AddRange(paths[j]);
                        tmpp.Reverse();
                        point_path_reverse.Add(tmpp);
                    }
                    v.SetData(s_horny, this,point_path_reverse ,info.parent.parent.forward, info.next_yangjiao, info.prve_yangjiao , profile);
                }
                else
                {
                    v.SetData(s_horny, this,info.paths, info.parent.parent.forward, info.prve_yangjiao, info.next_yangjiao ,profile);   
                }
                v.Init();
                hornys.Add(v);
            }
            

        }
    }
    /// <summary>
    /// Built only when round.ebline exists and d_offset is zero.
    /// </summary>
    private void InitEdgeBarMesh()// 装饰线  （// 显示与否 由线条管理器控制）
    {
        if(ebline != null)
        {
            return;
        }
        if (info == null || info.data == null || info.data.round == null || info.data.round.ebline == null || info.parent == null || info.parent.parent == null
            ) return;

        if (info.d_offset != 0) return;
        List<List<Vector3>> paths = info.paths;
        if (paths == null || paths.Count < 1 || paths[0].Count < 2) return;

        // The neighbour lists are swapped under reversal, just as for the body and the raised
        // lines.
        List<Vector3> next = info.next_ebline;
        List<Vector3> prve = info.prve_ebline;
        this.ebline = CreateGameObject().AddComponent<EdgeBarMesh>();
        if(CheckIsReverse())
        {
            List<List<Vector3>> point_path_reverse = new List<List<Vector3>>();
            for (int j = 0; j < paths.Count; j++)
            {
                List<Vector3> tmpp = new List<Vector3>();
                tmpp.AddRange(paths[j]);
                tmpp.Reverse();
                point_path_reverse.Add(tmpp);
            }
            ebline.SetData(info.data.round.ebline, this, point_path_reverse, info.parent.parent.forward ,next, prve);
        }
        else
        {
            ebline.SetData(info.data.round.ebline , this , info.paths , info.parent.parent.forward,prve, next);
        }
        
        ebline.Init();
    }

    #endregion

    /// <summary>
    /// Each Find method returns null until SetData has supplied info, and otherwise returns info's
    /// result.
    /// </summary>
    public CHornyLine FindYinJiao()
    {
        if(info == null)
        {
            return null;
        }
        return info.FindYinJiao();
    }

    public CHornyLine FindYangJiao()  // 寻找该线条存在的阳角
    {
        if (info == null)
        {
            return null;
        }
        return info.FindYangJiao();
    }

    public CEdgeBar FindCEdgeBar()
    {
        if (info == null)
        {
            return null;
        }
        return info.FindCEdgeBar();
    }





}
