/*
 * Manages a room's ceiling: SetData stores the ceiling record and owning room, and Init builds a
 * ceiling plane kit from the record's plane info, followed by a shadow mask shaped from the kit's
 * outline. The kit is recreated only when its plane info object changes and is otherwise
 * re-initialised; the mask is rebuilt after every kit Init. Query and toggle calls pass through to
 * the owning room.
 */
using Data.House.Client;
using Data.House;
using OfferQuote.Systematic;
using System.Collections.Generic;
using UnityEngine;
public class CeilingPlaneMng : PlaneMng
{
    public CeilingInfo info { get; private set; }
    public PlaneMeshKitUpDownCeiling kit { get; protected set; }
    public CeilingPlaneMask mask { get; protected set; }
    public RoomMng belong_ { get; private set; }
    public void SetData(CeilingInfo _info, RoomMng belong)
    {
        info = _info;
        SetBelong(belong);
        this.belong_ = belong;
    }
    public override void Init()
    {
        // Clearing child managers destroys the kit, so InitKit then always creates a new one.
        if (b_update_mng)
        {
            ClearChildMng();
        }
        InitKit();
        OnUpdateFinish();
    }
    void InitKit()
    {
        // Without plane info nothing is built, and any kit and mask left from an earlier Init stay
        // as they are.
        if (info == null || info.plane_info == null)
        {
            return;
        }
        // This is a reference comparison: a different plane info object forces a new kit even if
        // its contents match.
        if (kit == null || kit.info != info.plane_info)
        {
            DestroyKit();
            kit = CreateGameObject().AddComponent<PlaneMeshKitUpDownCeiling>();
            kit.SetData(info.plane_info, this);
            kit.Init();
            InitMask();
        }
        else
        {
            kit.Init();
            InitMask();
        }
    }
    void InitMask()
    {
        // The old mask is destroyed at once so only one mask object exists; the new one is built
        // from kit.zoom_jgg_list2, which is read after kit.Init has run.
        if (mask != null)
        {
            DestroyImmediate(mask.gameObject);
        }
        if (kit == null)
        {
            return;
        }
        mask = CreateGameObject().AddComponent<CeilingPlaneMask>();
        mask.SetData(kit.zoom_jgg_list2, this);
        mask.Init();
    }
    protected override void ClearChildMng()
    {
        base.ClearChildMng();
        DestroyObjs();
    }
    protected override void OnDestroyDo()
    {
        DestroyObjs();
    }
    private void DestroyObjs()
    {
        DestroyKit();
    }
    protected void DestroyKit()
    {
        if (kit != null)
        {
            kit.Destroy();
            kit = null;
        }
    }

    public int CheckHaveYJX()
    {
        if (belong_ == null)
        {
            return 0;
        }
        return belong_.CheckHaveYJX();
    }
    public int CheckHaveTJX()
    {
        if (belong_ == null)
        {
            return 0;
        }
        return belong_.CheckHaveTJX();
    }
    public void CtrlHaveYJX(bool b)
    {
        if (belong_ == null)
        {
            return;
        }
        belong_.CtrlHaveYJX(b);
    }
    public void CtrlHaveTJX(bool b)
    {
        if (belong_ == null)
        {
            return;
        }
        belong_.CtrlHaveTJX(b);
    }
    public Item GetBaoJiaInfo(List<PlaneMeshKit> jilus)
    {
        if (kit == null)
        {
            return null;
        }
        return kit.GetBaoJiaInfo(jilus);
    }
}
