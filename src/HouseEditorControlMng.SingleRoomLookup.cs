using System.Collections.Generic;
using Data.House.Client;

public partial class HouseEditorControlMng : EditorControlMng
{
    #region 显示开关
    /// <summary>
    /// 外墙、模型柜、定制柜、门窗飘窗 的显示, all shown at the start.
    /// </summary>
    public bool b_show_out_wall = true;
    public bool b_show_other_models = true;
    public bool b_show_dzg_models = true;
    public bool b_show_dw_pc_models = true;
    #endregion

    #region 单间 (alone) 查找
    /// <summary>
    /// Reused lists for the alone lookups: walls, then rooms.
    /// </summary>
    protected List<NewDataMng> temp_target_mng = new List<NewDataMng>();
    protected List<NewDataMng> temp_no_target_mng = new List<NewDataMng>();
    protected List<NewDataMng> temp_target_mng1 = new List<NewDataMng>();
    protected List<NewDataMng> temp_no_target_mng1 = new List<NewDataMng>();
    protected List<NewWallMng> temp_hides_walls = new List<NewWallMng>();

    /// <summary>
    /// Splits mngs into targets and the rest by whether their data stands at one of indexs in
    /// datas: those that do are the targets when b_indexs_is_target is set, the others when not.
    /// With indexs null, that is with no single-room edit, every mng is a target. Both lists are
    /// cleared first.
    /// </summary>
    protected static void FindAloneMng<TData, TMng>(List<int> indexs, List<TData> datas, List<TMng> mngs,
        ref List<NewDataMng> targets, ref List<NewDataMng> no_targets, bool b_indexs_is_target)
        where TData : Data.Common.DBase where TMng : NewDataMng
    {
        if (targets == null) targets = new List<NewDataMng>();
        if (no_targets == null) no_targets = new List<NewDataMng>();
        targets.Clear();
        no_targets.Clear();
        if (mngs == null) return;
        for (int i = 0; i < mngs.Count; i++)
        {
            TMng m = mngs[i];
            if (m == null) continue;
            bool b = true;
            if (indexs != null)
            {
                TData d = m.GetDataRef<TData>();
                int index = (d == null || datas == null) ? -1 : datas.IndexOf(d);
                bool b_in = index >= 0 && indexs.Contains(index);
                b = b_indexs_is_target ? b_in : !b_in;
            }
            if (b) targets.Add(m);
            else no_targets.Add(m);
        }
    }

    /// <summary>
    /// 当前编辑的墙: all walls, or those of the single-room edit.
    /// </summary>
    public List<NewDataMng> FindAloneWalls()
    {
        if (mng == null) return new List<NewDataMng>();
        FindAloneMng<CCenterLine, NewWallMng>(data?.alone?.walls_indexs, data?.house?.lines, mng.GetWalls(), ref temp_target_mng, ref temp_no_target_mng, true);
        return new List<NewDataMng>(temp_target_mng);
    }

    /// <summary>
    /// 当前编辑的房间: all rooms, or those of the single-room edit.
    /// </summary>
    public List<NewDataMng> FindAloneRooms()
    {
        if (mng == null) return new List<NewDataMng>();
        FindAloneMng<CRoom, NewRoomMng>(data?.alone?.rooms_indexs, data?.house?.rooms, mng.GetRooms(), ref temp_target_mng1, ref temp_no_target_mng1, true);
        return new List<NewDataMng>(temp_target_mng1);
    }

    /// <summary>
    /// 当前编辑的柱子、包管、烟道、地台、横梁、半墙: all of them, or with a single-room edit those
    /// not marked in its index list, which for these items names the ones to hide.
    /// </summary>
    public List<NewDataMng> FindAloneZhuzis()
    {
        if (mng == null) return new List<NewDataMng>();
        FindAloneMng<CZhuZi, NewZhuziMng>(data?.alone?.zhuzis_indexs, data?.house?.zhuzis, mng.GetZhuzis(), ref temp_target_mng, ref temp_no_target_mng, false);
        return new List<NewDataMng>(temp_target_mng);
    }

    public List<NewDataMng> FindAloneBaoGuans()
    {
        if (mng == null) return new List<NewDataMng>();
        FindAloneMng<CBaoGuan, NewBaoGuanMng>(data?.alone?.baoguans_indexs, data?.house?.baoguans, mng.GetBaoGuans(), ref temp_target_mng, ref temp_no_target_mng, false);
        return new List<NewDataMng>(temp_target_mng);
    }

    public List<NewDataMng> FindAloneYanDaos()
    {
        if (mng == null) return new List<NewDataMng>();
        FindAloneMng<CYanDao, NewYanDaoMng>(data?.alone?.yandaos_indexs, data?.house?.yandaos, mng.GetYanDaos(), ref temp_target_mng, ref temp_no_target_mng, false);
        return new List<NewDataMng>(temp_target_mng);
    }

    public List<NewDataMng> FindAloneDiTais()
    {
        if (mng == null) return new List<NewDataMng>();
        FindAloneMng<CDiTai, NewDiTaiMng>(data?.alone?.ditais_indexs, data?.house?.ditais, mng.GetDiTais(), ref temp_target_mng, ref temp_no_target_mng, false);
        return new List<NewDataMng>(temp_target_mng);
    }

    public List<NewDataMng> FindAloneHengLiangs()
    {
        if (mng == null) return new List<NewDataMng>();
        FindAloneMng<CHengLiang, NewHengLiangMng>(data?.alone?.hengliangs_indexs, data?.house?.hengliang, mng.GetHengLiangs(), ref temp_target_mng, ref temp_no_target_mng, false);
        return new List<NewDataMng>(temp_target_mng);
    }

    public List<NewDataMng> FindAloneHalfWalls()
    {
        if (mng == null) return new List<NewDataMng>();
        FindAloneMng<CHalfWall, NewHalfWallMng>(data?.alone?.halfwalls_indexs, data?.house?.halfwalls, mng.GetHalfWalls(), ref temp_target_mng, ref temp_no_target_mng, false);
        return new List<NewDataMng>(temp_target_mng);
    }

    /// <summary>
    /// 当前编辑的模型: the custom cabinets (b_dzg) or the other models, split into those whose
    /// room is in the single-room edit and the rest. With no single-room edit every model of the
    /// kind is a target.
    /// </summary>
    protected void FindAloneModel(bool b_dzg, out List<GLDraw.GLDrawObj3DHouseModel> targets, out List<GLDraw.GLDrawObj3DHouseModel> no_targets)
    {
        targets = new List<GLDraw.GLDrawObj3DHouseModel>();
        no_targets = new List<GLDraw.GLDrawObj3DHouseModel>();
        List<GLDraw.GLDrawObj3DHouseModel> models = (contrl3d as HouseEditorControl3D)?.gl_models;
        if (models == null) return;
        List<NewDataMng> rooms = data?.alone == null ? null : FindAloneRooms();
        for (int i = 0; i < models.Count; i++)
        {
            GLDraw.GLDrawObj3DHouseModel m = models[i];
            if (m == null || m.CheckIsDZG() != b_dzg) continue;
            if (rooms == null || rooms.Contains(m.GetInRoomInfo(mng))) targets.Add(m);
            else no_targets.Add(m);
        }
    }
    #endregion
}
