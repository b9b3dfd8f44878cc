/*
 * Owns a single PlaneMeshKitStraight child for one straight part of a WindowPCMng. SetData must
 * run first to store the PCPlaneStraightInfo and the owner. Init drops the old kit when
 * b_update_mng is set, builds or reuses the kit, and ends with OnUpdateFinish.
 */
using UnityEngine;

public class PCPlaneStraightMng : HouseComBase
{
    public PCPlaneStraightInfo info { get; private set; }
    public PlaneMeshKitStraight kit { get; private set; }
    public WindowPCMng belong_ { get; private set; }
    public void SetData(PCPlaneStraightInfo info, WindowPCMng _belong)
    {
        this.info = info;
        SetBelong(_belong);
        belong_ = _belong;
    }

    protected override void ClearChildMng()
    {
        base.ClearChildMng();
        DestroyKit();
    }

    public override void Init()
    {
        if (b_update_mng)
        {
            ClearChildMng();
        }

        CreateKit();
        OnUpdateFinish();
    }

    private void CreateKit()
    {
        if (info == null)
        {
            return;
        }

        // A new kit is built only after ClearChildMng or DestroyKit has nulled the field.
        // Otherwise the same kit is initialised again.
        if (kit == null)
        {
            kit = CreateGameObject().AddComponent<PlaneMeshKitStraight>();
            kit.SetData(info, this);
        }

        kit.Init();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        DestroyKit();
    }

    private void DestroyKit()
    {
        if (kit != null)
        {
            kit.Destroy();
            kit = null;
        }
    }
}
