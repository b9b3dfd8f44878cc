/*
 * Builds the YJXMesh of a room. SetData sets a downward forward direction. Init requests a default
 * material, and in the callback it sweeps the profiles chosen by YJXProfileBase.Get from the
 * data's type and parameter string along info.yjxpath2. The paths are placed at the top of the
 * layer, lowered by the room's GetXiaDiao value. SetYJXType changes the type on the data and
 * rebuilds immediately when the data accepts it.
 */
using Clipper2Lib;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 预制装饰项 生成代码逻辑
/// </summary>
public class YJXMesh : PlanePathMesh
{
    private YJXProfileBase profile = null;              //轮廓集对象

    public YJXInfo info { get; private set; } = null;
    public RoomMng belong_ { get; private set; } = null;
    //====================================================================
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="info"></param>
    public void SetData(YJXInfo info, RoomMng _belong)
    {
        this.info = info;
        SetBelong(_belong);

        belong_ = _belong;

        // Faces down, whereas TJXMesh faces up.
        this.forward = Vector3.down;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        CheckCreateProducts(1);
        CustomMesh.FindMaterailDefault(
            this, () =>
            {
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
        // Builds only when an update was requested and info, info.data and an owner are all
        // present.
        if (!b_update_mng) return;
        if (info == null) return;

        //info数据
        if (info.data == null) return;

        //判断父亲
        if (belong == null) return;

        //info 封装数据
        float all_start_high = GetLayerStartHigh();             //起始高度 毫米 
        // The height is layer start plus layer height minus xia_diao, so 3000, 2800 and 200 give
        // 5600 mm. xia_diao stays 0 when the owner is not a RoomMng or has no info.
        float all_high = GetLayerHigh();                    //模型自身中 
        int xia_diao = 0;
        if (belong != null)
        {
            RoomMng room = belong as RoomMng;
            if (room != null && room.info != null)
            {
                xia_diao = room.info.GetXiaDiao();
            }
        }

        //info 封装数据
        List<List<Vector3>> vs_list = V32Helper.Vector2ToVector3UpDown(
                                    info.yjxpath2, 
                                    all_start_high + all_high - xia_diao
                                    );

        //====================================================
        // 修改为 构造器模式 初始化
        //====================================================================
        profile = YJXProfileBase.Get(info.data.type, info.data.par_string);

        // The profiles come from the type-specific object built just above, so changing the type
        // changes the swept shape.
        List<List<Vector2>> profilesOpen = profile.GetPaths();
        List<List<Vector2>> profilesClose = profile.GetPathsClosePol();

        //生成网格
        InitMesh(vs_list, profilesOpen, profilesClose);
    }

    //====================================================================
    /// <summary>
    /// 获取描述对象
    /// </summary>
    /// <returns></returns>
    public override CSingeMesh GetCSingeMesh()
    {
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

    //==============
    /// <summary>
    /// 设置预制项类型
    /// </summary>
    /// <param name="t"></param>
    public bool SetYJXType(long t)
    {
        if (info == null) return false;

        bool b = info.SetYJXType(t);
        if (b)
        {
            // Forcing b_update_mng makes InitMesh rebuild instead of returning early. When the
            // data rejects the type, nothing is rebuilt and false is returned.
            b_update_mng = true;
            Init();
        }

        return b;
    }
}
