/*
 * Owns a single PlaneMeshKitUpDownDW child, which DoorWindowGongXingMng uses as its lower part.
 * SetData stores the info and the owning DoorWindowMng. Init drops the kit when b_update_mng is
 * set, then creates it on a new game object if it is missing and initialises it.
 */
using UnityEngine;
public class DWPlaneUpDownMng : HouseComBase
{
    public DWPlaneUpDownInfo info { get; private set; }
    public PlaneMeshKitUpDownDW kit { get; private set; }

    public DoorWindowMng belong_ { get; private set; }
    public void SetData(DWPlaneUpDownInfo info, DoorWindowMng _belong)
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
    }

    private void CreateKit()
    {
        if (info == null)
        {
            return;
        }

        if (kit == null)
        {
            kit = CreateGameObject().AddComponent<PlaneMeshKitUpDownDW>();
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
            // Clearing the reference makes the next CreateKit build a new kit instead of reusing
            // the destroyed one.
            kit = null;
        }
    }
}
