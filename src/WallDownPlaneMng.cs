/*
 * Keeps one OtherPlaneMeshKitUpDown child in step with the owning wall's wallBottomInfo. SetData
 * must run first, because Init does nothing until a wall with info is set. Init builds a new kit
 * when none exists or the kit's info differs from wallBottomInfo, and otherwise re-initialises the
 * existing kit. Clearing or destroying this manager destroys the kit.
 */
using UnityEngine;

public class WallDownPlaneMng : PlaneMng
{
    private OtherPlaneMeshKitUpDown kit;

    private WallMng belong_;

    public void SetData(WallMng belong)
    {
        SetBelong(belong);
        belong_ = belong;
    }

    public override void Init()
    {
        if (belong_ == null) return;
        if (belong_.info == null) return;
        if (kit == null || kit.info != belong_.info.wallBottomInfo)
        {
            DestroyKit();
            kit = CreateGameObject().AddComponent<OtherPlaneMeshKitUpDown>();
            kit.SetData(belong_.info.wallBottomInfo, this);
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
