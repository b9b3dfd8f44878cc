/*
 * Builds the top face of its owning WallMng as a single OtherPlaneMeshKitUpDown mesh kit fed from
 * that wall's wallTopInfo, rebuilding the kit when that info object changes.
 */
using UnityEngine;

public class WallTopPlaneMng : PlaneMng
{

    private OtherPlaneMeshKitUpDown kit;

    /// <summary>
    /// Typed reference to the owner, kept alongside SetBelong so Init can read the wall's info.
    /// </summary>
    private WallMng belong_;


    public void SetData(WallMng belong)
    {
        SetBelong(belong);
        belong_ = belong;
    }


    public override void Init()
    {
        // SetData must come first; without an owner or its info, Init does nothing.
        if (belong_==null)
        {
            return;
        }
        if (belong_.info==null)
        {
            return;
        }

        // The kit is recreated when wallTopInfo is a different object from the one it was built
        // from, so a new top info is picked up without the wall recreating this manager.
        if (kit == null || kit.info != belong_.info.wallTopInfo)
        {
            DestroyKit();

            kit = CreateGameObject().AddComponent<OtherPlaneMeshKitUpDown>();
            kit.SetData(belong_.info.wallTopInfo, this);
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

    private void DestroyKit()
    {
        if (kit != null)
        {
            kit.Destroy();
            kit = null;
        }
    }
}
