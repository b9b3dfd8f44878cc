/*
 * Wraps one sub-panel's CSpellPlateSub data under a parent SpellPlateInfo. Queries and mirrors go
 * straight to the data object and return 0 or do nothing when it is absent. Deletion and copying
 * go through the parent, which is handed this sub-panel's data to act on.
 */
using Data.SpellPlate;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 拼板子，普通类型
/// </summary>
public class SpellPlateSubInfo : SpellPlateInfo
{
    /// <summary>
    /// 父类型
    /// </summary>
    public SpellPlateInfo belong { get; protected set;}
    /// <summary>
    /// 拼板子信息
    /// </summary>
     public CSpellPlateSub data_sub { get; protected set; }
    public SpellPlateSubInfo() : base()
    {

    }
    public SpellPlateSubInfo(CSpellPlateSub data,  Vector3 belong_forward,Vector3 start, Vector3 end,float d_offset,SpellPlateInfo belong) : base()
    {
        this.data = data;
        // data and data_sub hold the same object: one through the base class's member, the other
        // typed as the sub-panel.
        this.data_sub = data;
        this.belong_forward = belong_forward;
        this.start = start;
        this.end = end;
        this.d_offset = d_offset;
        this.belong = belong;
    }
    /// <summary>
    /// 获取像素点画布上的框，子类缩放带的框
    /// </summary>
    public List<Vector2> GetZoomJGGList2AtParent()
    {
        if (zoom_jgg_list3== null || belong == null) return null;
        // The parent's Vector3ToVector2 does the conversion, so the result follows the parent's
        // mapping; the result is null when either the list or the parent is missing.
        return belong.Vector3ToVector2(zoom_jgg_list3);
    }
    public float GetRectBLMinX()
    {
        // A missing data_sub yields 0, which callers cannot tell apart from a real edge at 0.
        if (data_sub == null) return 0;
        return data_sub.GetRectBLMinX();
    }
    public float GetRectBLMaxX()
    {
        if (data_sub == null) return 0;
        return data_sub.GetRectBLMaxX();
    }
    public float GetRectBLMinY()
    {
        if (data_sub == null) return 0;
        return data_sub.GetRectBLMinY();
    }
    public float GetRectBLMaxY()
    {
        if (data_sub == null) return 0;
        return data_sub.GetRectBLMaxY();
    }
    public void MirrorXSubPlateRectBL(float center_bl)
    {
        if (data_sub == null) return;
        data_sub.MirrorXRectBL(center_bl);
    }
    public void MirrorYSubPlateRectBL(float center_bl)
    {
        if (data_sub == null) return;
        data_sub.MirrorYRectBL(center_bl);
    }
    /// <summary>
    /// 通过数据删除
    /// </summary>
    public bool Delete()
    {
        if (belong == null) return false;
        return belong.Delete(data_sub);
    }
    public CSpellPlateSub Copy(float d_bl_x, float d_bl_y)
    {
        if (belong == null) return null;
        return belong.Copy(data_sub, d_bl_x, d_bl_y);
    }
    public void Replace(CSpellPlate data)
    {
        if (data_sub == null) return;
        data_sub.Replace(data);
    }
    /// <summary>
    /// 同款
    /// </summary>
    public void TongKuan(SpellPlateSubInfo m)
    {
        if (m == null) return;
        if (m.data_sub == null) return;
        if (data_sub == null) return;
        // Only this side's data changes: its contents are replaced from m's data, and a missing
        // piece on either side leaves it untouched.
        data_sub.Replace((CSpellPlate)m.data_sub);
    }
}
