/*
 * Manages one closed wire-cut area of a panel. Nearly every operation forwards to its
 * SpellPlateAreaCloseInfo, and does nothing or returns false or null when that info is missing.
 * SetData must run before the other methods, because it supplies info, the base infobase and
 * belong. InitGT lazily builds the process component on its own GameObject and loads the line's
 * process data into it. The texture and material setters then reach that component, either for one
 * area or across a list of areas.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 拼板区块，线切割闭合类型
/// </summary>
public class SpellPlateAreaCloseMng : SpellPlateAreaMng
{
    /// <summary>
    /// 信息
    /// </summary>
    public SpellPlateAreaCloseInfo info { get; protected set; }
    /// <summary>
    /// 工艺
    /// </summary>
    public SpellPlateLineCutCloseGTMng gt { get; protected set; }
    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(SpellPlateAreaCloseInfo info, SpellPlateMng belong)
    {
        // infobase and info hold the same object, so base-class code and this class read one
        // source of data.
        infobase = info;
        this.info = info;
        this.belong = belong;
        SetBelong(this.belong);
    }
    public override void Init(System.Action callback = null)
    {
        base.Init(callback);
    }
    /// <summary>
    /// 初始化工艺
    /// </summary>
    public void InitGT(System.Action callback = null)
    {
        // With no line data there is nothing to build, but the callback still fires, so a caller
        // waiting on it is not left hanging.
        if (info == null || info.data == null || info.data.line == null)
        {
            if (callback != null) callback();
            return;
        }
        // The component is created only on the first call; later calls reuse it, reload its data
        // and run Init again.
        if (gt == null)
        {
            GameObject go = CreateGameObject();
            gt = go.AddComponent<SpellPlateLineCutCloseGTMng>();
        }
        // SetData comes before Init so that Init works on the current process data of
        // info.data.line.
        gt.SetData(info.data.line.gt, this);
        gt.Init(callback);
    }
    /// <summary>
    /// 获取路径
    /// </summary>
    public List<Vector2> GetPaths()
    {
        if (info == null) return null;
        return info.GetPaths();
    }
    /// <summary>
    /// 设置工艺纹理
    /// </summary>
    public bool SetGTTextureID(long tid)
    {
        // Returns false before InitGT has built the component, so callers can tell that nothing
        // was updated.
        if (gt == null) return false;
        return gt.SetTextureID(tid);
    }
    public static bool SetGTTextureID<T>(List<T> target, long tid) where T : SpellPlateAreaCloseMng
    {
        if (target == null) return false;
        bool is_true = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null) continue;
            // The setter runs on every non-null entry, even after a success; the result is true if
            // at least one entry reported a change, and false for a null or empty list.
            if (target[i].SetGTTextureID(tid)) is_true = true;
        }
        return is_true;
    }
    public bool SetGTMaterialName(string mat_name)
    {
        if (gt == null) return false;
        return gt.SetMaterialName(mat_name);
    }
    public static bool SetGTMaterialName<T>(List<T> target, string mat_name) where T : SpellPlateAreaCloseMng
    {
        if (target == null) return false;
        bool is_true = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null) continue;
            // Same rule as the texture version: every non-null entry is tried, and one success is
            // enough for true.
            if (target[i].SetGTMaterialName(mat_name)) is_true = true;
        }
        return is_true;
    }
    /// <summary>
    /// 连线类型
    /// </summary>
    public void ChangeCloseLineType(Data.Common.EnumLineType t)
    {
        // Edits made while info is null are dropped silently; the same guard repeats in the
        // change, move, mirror and rotate forwarders below.
        if (info == null) return;
        info.ChangeCloseLineType(t);
    }
    /// <summary>
    /// 修改连线长度
    /// </summary>
    public void ChangeCloseLineLength(int v)
    {
        if (info == null) return;
        info.ChangeCloseLineLength(v);
    }
    /// <summary>
    /// 连线宽度
    /// </summary>
    public void ChangeCloseLineWidth(int v)
    {
        if (info == null) return;
        info.ChangeCloseLineWidth(v);
    }
    /// <summary>
    /// 连线角度
    /// </summary>
    public void ChangeCloseLineAngle(int v)
    {
        if (info == null) return;
        info.ChangeCloseLineAngle(v);
    }
    /// <summary>
    /// 网格
    /// </summary>
    public void ChangeCloseLineJX_O(int v)
    {
        if (info == null) return;
        info.ChangeCloseLineJX_O(v);
    }

    /// <summary>
    /// 钻定位孔
    /// </summary>
    public void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        if (info == null) return;
        info.ChangeCloseLineJX_ZDBX_Num(v);
    }
    /// <summary>
    /// 连线长度
    /// </summary>
    public void MoveCloseLineLength(Vector2 w_point_mm)
    {
        if (info == null) return;
        info.MoveCloseLineLength(w_point_mm);
    }
    /// <summary>
    /// 连线宽度
    /// </summary>
    public void MoveCloseLineWidth(Vector2 w_point_mm)
    {
        if (info == null) return;
        info.MoveCloseLineWidth(w_point_mm);
    }
    /// <summary>
    /// 网格
    /// </summary>
    public void MoveCloseLineJX_O(Vector2 w_point_mm)
    {
        if (info == null) return;
        info.MoveCloseLineJX_O(w_point_mm);
    }
    /// <summary>
    /// 删除
    /// </summary>
    public bool Delete()
    {
        if (info == null) return false;
        return info.Delete();
    }
    public void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        if (info == null) return;
        info.RotateByCtrlPoint(w_point_mm);
    }
    public bool Rotate()
    {
        if (info == null) return false;
        return info.Rotate();
    }
    public void MirrorX(int center)
    {
        if (info == null) return;
        info.MirrorX(center);
    }
    public void MirrorY(int center)
    {
        if (info == null) return;
        info.MirrorY(center);
    }
    public void Rotate(Vector2 center, int angle)
    {
        if (info == null) return;
        info.Rotate(center, angle);
    }
    /// <summary>
    /// 复制
    /// </summary>
    /// <param name="dpos">去掉偏移量的一个位置,一个相对位置</param>
    public Data.SpellPlate.CSpellPlateAreaClose Copy(Vector2 dpos)
    {
        if (info == null) return null;
        return info.Copy(dpos);
    }
    /// <summary>
    /// 和bm一样的类型
    /// </summary>
    public override void TongKuan(SpellPlateAreaMng m)
    {
        SpellPlateAreaCloseMng sbm = m as SpellPlateAreaCloseMng;
        // An area of another kind falls back to the base behaviour; two closed areas copy settings
        // from info to info instead, and nothing happens if either side lacks info.
        if (sbm == null)
        {
            base.TongKuan(m);
            return;
        }
        if (info == null || sbm.info == null) return;
        info.TongKuan(sbm.info);
    }
}
