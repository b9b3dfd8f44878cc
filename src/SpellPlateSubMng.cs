/*
 * Wraps a SpellPlateSubInfo as a child of another SpellPlateMng. SetData stores the info both as
 * the inherited info and as info_sub, records the owner and passes it to SetBelong. The other
 * methods forward to info_sub, and while it is null they return null, 0, false or do nothing.
 */
using Data.SpellPlate;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 铺贴子对象
/// </summary>
public class SpellPlateSubMng: SpellPlateMng
{
    /// <summary>
    /// 获取铺贴子信息
    /// </summary>
    public SpellPlateSubInfo info_sub { get; protected set; }

    /// <summary>
    /// The owning manager, recorded by SetData.
    /// </summary>
    public SpellPlateMng belong { get; protected set; }

    public void SetData(SpellPlateSubInfo info, SpellPlateMng belong)
    {
        this.info = info;
        this.info_sub = info;
        this.belong = belong;
        SetBelong(this.belong);
    }

    public System.Collections.Generic.List<Vector2> GetZoomJGGList2AtParent()
    {
        if (info_sub == null) return null;
        return info_sub.GetZoomJGGList2AtParent();
    }

    public float GetRectBLMinX()
    {
        if (info_sub == null) return 0f;
        return info_sub.GetRectBLMinX();
    }

    public float GetRectBLMaxX()
    {
        if (info_sub == null) return 0f;
        return info_sub.GetRectBLMaxX();
    }

    public float GetRectBLMinY()
    {
        if (info_sub == null) return 0f;
        return info_sub.GetRectBLMinY();
    }

    public float GetRectBLMaxY()
    {
        if (info_sub == null) return 0f;
        return info_sub.GetRectBLMaxY();
    }
    public bool Delete()
    {
        if (info_sub == null) return false;
        return info_sub.Delete();
    }
    public CSpellPlateSub Copy(float d_bl_x, float d_bl_y)
    {
        if (info_sub == null) return null;
        return info_sub.Copy(d_bl_x, d_bl_y);
    }
    public void Replace(CSpellPlate data)
    {
        if (info_sub == null) return;
        info_sub.Replace(data);
    }

    /// <summary>
    /// Does nothing unless both this object and m carry sub info.
    /// </summary>
    public void TongKuan(SpellPlateSubMng m)
    {
        if (m == null || m.info_sub == null) return;
        if (info_sub == null) return;
        info_sub.TongKuan(m.info_sub);
    }
}
