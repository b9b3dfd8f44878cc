/*
 * Manages a room's floor: SetData stores the ground record and owning room, and Init builds one
 * ground plane kit from the record's plane info. A new kit is created only when the plane info
 * object differs from the kit's; otherwise the existing kit is re-initialised. Clearing or
 * destroying the manager destroys the kit. Query and toggle calls pass through to the owning room,
 * doing nothing or returning 0 without one.
 */
using Data.House.Client;
using Data.House;
using OfferQuote.Systematic;
using System.Collections.Generic;
using UnityEngine;
public class GroundPlaneMng : PlaneMng
{
    public GroundInfo info { get; private set; }
    public PlaneMeshKitUpDownGround kit { get; protected set; }
    public RoomMng belong_ { get; private set; }
    public void SetData(GroundInfo _info, RoomMng belong)
    {
        info = _info;
        SetBelong(belong);
        this.belong_ = belong;
    }
    public override void Init()
    {
        if (b_update_mng)
        {
            // Destroying the kit here means InitKit always builds a fresh one on an update pass.
            ClearChildMng();
        }
        // As in the ceiling manager, Init calls OnUpdateFinish here.
        InitKit();
        OnUpdateFinish();
    }
    void InitKit()
    {
        // No plane info leaves any earlier kit in place and builds nothing.
        if (info == null || info.plane_info == null)
        {
            return;
        }
        if (kit == null || kit.info != info.plane_info)
        {
            DestroyKit();
            kit = CreateGameObject().AddComponent<PlaneMeshKitUpDownGround>();
            kit.SetData(info.plane_info, this);
            kit.Init();
        }
        else
        {
            kit.Init();
        }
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
        // Returns null when no kit exists; otherwise the kit fills the item using the given jilus
        // list.
        if (kit == null)
        {
            return null;
        }
        return kit.GetBaoJiaInfo(jilus);
    }
}
