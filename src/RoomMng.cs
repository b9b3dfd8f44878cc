/*
 * Builds and maintains the scene objects for one room. From the RoomInfo given to SetData it
 * creates a ground plane, a ceiling plane, a YJXMesh and a TJXMesh as child objects. It also
 * collects those wall planes and walls of the owning layer whose data is listed in the room's
 * info. SetData must come before Init, because every Init step reads info and belong. Init
 * rebuilds each child only when it is missing or built from different data, and otherwise
 * re-initializes the existing one. The collected wall planes and the floor and ceiling feed
 * GetBaoJiaInfo, and the room's inner polygon feeds an optional fill light in render mode.
 */
using UnityEngine;
using System.Collections.Generic;
using Data.House.Client;
using Clipper2Lib;
using UnityEngine.UI;

/// <summary>
/// 房间管理脚本
/// </summary>
public class RoomMng : HouseComBase
{
    /// <summary>
    /// Room data set by SetData. Most methods return early, or return an empty or zero result, when
    /// it is null.
    /// </summary>
    public RoomInfo info { get; private set; } = null;

    /// <summary>
    /// Child managers created by Init. Each is replaced when its info is not the room's matching
    /// data object, and each is set back to null by its Destroy helper.
    /// </summary>
    public GroundPlaneMng ground { get; private set; } = null;
    public CeilingPlaneMng ceiling { get; private set; } = null;
    public YJXMesh yjxmesh { get; private set; } = null;
    public TJXMesh tjxmesh { get; private set; } = null;
    /// <summary>
    /// Null means the list has not been collected yet. InitRelateWalls only rescans when a list is
    /// null, so SetData and ClearChildMng reset both lists to force a fresh scan.
    /// </summary>
    public List<WallPlaneMng> relate_wall_planes { get; private set; } = null; // 关联的墙面脚
    public List<WallMng> relate_walls { get; private set; } = null;            // 关联的墙脚

    //====================================================================
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_info"></param>
    public void SetData(RoomInfo _info, HouseOneLayerMng _belong)
    {
        info = _info;
        SetBelong(_belong);

        // Clearing the lists here makes the next Init rescan the layer's walls against the new
        // info.
        relate_wall_planes = null;
        relate_walls = null;
    }
    protected override void ClearChildMng()
    {
        // Destroys all four child objects and nulls the wall lists. The following Init steps then
        // take their recreate branch and rebuild everything from info.
        base.ClearChildMng();
        DestroyObjs();

        relate_wall_planes = null;
        relate_walls = null;
    }
    //====================================================================
    //====================================================================
    protected override void OnDestroyDo()
    {
        DestroyObjs();
    }
    //====================================================================
    //====================================================================
    //====================================================================
    public override void Init()
    {
        // With b_update_mng set, every child is torn down first. Without it, children whose data
        // still matches are kept and only re-initialized.
        if (b_update_mng) ClearChildMng();//是否重新生成mng

        InitGroundMng();
        InitCeilingMng();
        InitYJXMng();
        InitTJXMng();
        InitRelateWalls();

        //完成处理
        OnUpdateFinish();
    }
    private void InitGroundMng()
    {
        if (info == null) return;

        // Recreate when there is no ground yet, or when info.ground is not the object the existing
        // ground was built from. Otherwise the same component is re-initialized to refresh from
        // unchanged data.
        if (ground == null || ground.info != info.ground)
        {
            //销毁 重新创建
            DestroyGround();
            ground = CreateGameObject().AddComponent<GroundPlaneMng>();
            ground.SetData(info.ground, this);
            ground.Init();
        }
        else
        {
            ground.Init();
        }
    }
    private void InitCeilingMng()
    {
        if (info == null) return;

        // Same recreate-or-reuse rule as the ground, applied to info.ceiling.
        if (ceiling == null || ceiling.info != info.ceiling)
        {
            //销毁 重新创建
            DestroyCeiling();
            ceiling = CreateGameObject().AddComponent<CeilingPlaneMng>();
            ceiling.SetData(info.ceiling, this);
            ceiling.Init();
        }
        else
        {
            ceiling.Init();
        }
    }
    private void InitYJXMng()
    {
        if (info == null) return;

        if (yjxmesh == null || yjxmesh.info != info.yjx)
        {
            //销毁 重新创建
            DestroyYJX();
            yjxmesh = CreateGameObject().AddComponent<YJXMesh>();
            yjxmesh.SetData(info.yjx, this);
            yjxmesh.Init();
        }
        else
        {
            yjxmesh.Init();
        }
    }
    private void InitTJXMng()
    {
        if (info == null) return;

        if (tjxmesh == null || tjxmesh.info != info.tjx)
        {
            //销毁 重新创建
            DestroyTJX();
            tjxmesh = CreateGameObject().AddComponent<TJXMesh>();
            tjxmesh.SetData(info.tjx, this);
            tjxmesh.Init();
        }
        else
        {
            tjxmesh.Init();
        }
    }
    private void InitRelateWalls()
    {
        // Collected once. While both lists exist from an earlier Init the scan is skipped, so
        // walls added to the layer are only picked up after SetData or ClearChildMng clears the
        // lists.
        if (relate_wall_planes != null && relate_walls != null) return;

        //赋值
        relate_wall_planes = new List<WallPlaneMng>();
        relate_walls = new List<WallMng>();

        //判断增加
        if (info == null) return;
        if (info.room_wallplanes == null) return;
        if (belong == null) return;

        HouseOneLayerMng h = belong as HouseOneLayerMng;
        if (h == null) return;
        bool b = false;
        // Tests one plane manager of a wall. If its info is listed in info.room_wallplanes, the
        // plane is kept and b is raised so the owning wall gets recorded as well.
        System.Action<WallPlaneMng> f = delegate (WallPlaneMng m)
        {
            if (m != null && info.room_wallplanes.Contains(m.info))
            {
                b = true;
                relate_wall_planes.Add(m);
            }
        };
        for (int i = 0; i < h.walls.Count; i++)
        {
            if (h.walls[i] == null) continue;

            // b is reset for each wall, so a wall enters relate_walls only if at least one of its
            // six planes matched. A wall whose down and up planes both match adds two planes but
            // only one wall entry.
            b = false;
            //判断
            f(h.walls[i].leftdown);
            f(h.walls[i].down);
            f(h.walls[i].rightdown);
            f(h.walls[i].rightup);
            f(h.walls[i].up);
            f(h.walls[i].leftup);

            if (b) relate_walls.Add(h.walls[i]);
        }
    }
    /// <summary>
    /// 获得数据指针
    /// </summary>
    /// <returns></returns>
    public override object GetDataPrt()
    {
        if (info == null) return null;

        return info.data;
    }
    /// <summary>
    /// 获取开始高度
    /// </summary>
    /// <returns></returns>
    public override int GetLayerStartHigh()
    {
        return base.GetLayerStartHigh();
    }

    /// <summary>
    /// 获取层体高
    /// </summary>
    /// <returns></returns>
    public override int GetLayerHigh()
    {
        return base.GetLayerHigh();
    }

    //====================================================================
    //获取房间名字
    public string GetRoomName()
    {
        if (info == null) return "";

        return info.GetRoomName();
    }
    //==============================================
    // 销毁对象
    //==============================================
    private void DestroyObjs()
    {
        DestroyGround();
        DestroyCeiling();
        DestroyYJX();
        DestroyTJX();
    }
    private void DestroyGround()
    {
        if (ground == null) return;

        // Nulling after Destroy lets the matching Init step treat the child as missing and create
        // a new one.
        ground.Destroy();
        ground = null;
    }
    private void DestroyCeiling()
    {
        if (ceiling == null) return;

        ceiling.Destroy();
        ceiling = null;
    }
    private void DestroyYJX()
    {
        if (yjxmesh == null) return;

        yjxmesh.Destroy();
        yjxmesh = null;
    }
    private void DestroyTJX()
    {
        if (tjxmesh == null) return;

        tjxmesh.Destroy();
        tjxmesh = null;
    }
    //===================================
    public RoomRenderFillLight filllight_down { get; private set; } = null; // 底部填充灯带
    public void CreateRenderFillLight(Render.LightFillInfo filllight)
    {
        // The previous light is destroyed before the new settings are checked. Passing null, or a
        // percentage of zero or less, therefore just removes the light.
        if (filllight_down != null) DestroyImmediate(filllight_down.gameObject);
        if (filllight == null || filllight.percentage <= 0) return;

        //是渲染模式, 才 真的创建
        if (this.CheckIsRenderModel())
        {
            // Built only in render mode, from the room's inner outline info.pol_in_vs, with a
            // downward normal.
            filllight_down = CreateGameObject().AddComponent<RoomRenderFillLight>();
            filllight_down.SetData(info.pol_in_vs, this, Vector3.down, filllight);
            filllight_down.Init();
        }
    }

    //==============================================
    // 天花板 / 装饰项
    //==============================================
    /// <summary>
    /// 判断是否有预制项
    /// </summary>
    /// <returns></returns>
    public int CheckHaveYJX()
    {
        // Returns 0 when there is no room data, otherwise whatever info reports.
        if(info == null)return 0;

        return info.CheckHaveYJX();
    }
    /// <summary>
    /// 判断是否有填充
    /// </summary>
    /// <returns></returns>
    public int CheckHaveTJX()
    {
        if(info == null) return 0;

        return info.CheckHaveTJX();
    }
    /// <summary>
    /// 修改房间title名字
    /// </summary>
    /// <param name="s"></param>
    public void ChangeRoomTitleName(string s)
    {
        if(info == null)return;

        info.ChangeRoomTitleName(s);
    }
    /// <summary>
    /// 预制项修改
    /// </summary>
    /// <param name="b"></param>
    public void CtrlHaveYJX(bool b)
    {
        if(info == null)return;

        //修改 并 更新对象
        info.CtrlHaveYJX(b);
        // The flag is changed on the data first. Then the existing YJXMesh is marked for update
        // and re-initialized so its geometry follows at once. If no YJXMesh was ever built,
        // nothing is refreshed until the next Init.
        if (yjxmesh != null)
        {
            yjxmesh.NotiUpdateTrue();
            yjxmesh.Init();
        }
    }
    /// <summary>
    /// 填充修改
    /// </summary>
    /// <param name="b"></param>
    public void CtrlHaveTJX(bool b)
    {
        if(info == null)return;

        //修改 并 更新对象
        info.CtrlHaveTJX(b);
        // Same refresh as CtrlHaveYJX, applied to the TJXMesh after the data flag changes.
        if (tjxmesh != null)
        {
            tjxmesh.NotiUpdateTrue();
            tjxmesh.Init();
        }
    }
    //====================================================================
    /// <summary>
    /// 获取报价信息
    /// </summary>
    /// <returns></returns>
    public OfferQuote.Systematic.Room GetBaoJiaInfo(List<PlaneMeshKit> jilus)
    {
        // Assembles the room's quote. It adds one item per related wall plane, skipping null
        // planes and planes that return null, then the floor and ceiling entries; jilus is passed
        // through to each plane. walls stays null if InitRelateWalls never ran, and floor or
        // ceiling stay unset when that child is missing.
        OfferQuote.Systematic.Room result = new OfferQuote.Systematic.Room();
        result.RoomName = GetRoomName();

        //墙面
        if (relate_wall_planes != null)
        {
            result.walls = new List<OfferQuote.Systematic.Item>();
            for (int i = 0; i < relate_wall_planes.Count; i++)
            {
                if (relate_wall_planes[i] == null) continue;

                OfferQuote.Systematic.Item meshinfo = relate_wall_planes[i].GetBaoJiaInfo(jilus);
                if (meshinfo != null) result.walls.Add(meshinfo);
            }
        }

        //底总
        if (ground != null) result.floor = ground.GetBaoJiaInfo(jilus);

        //顶面
        if (ceiling != null) result.ceiling = ceiling.GetBaoJiaInfo(jilus);

        return result;
    }
}
