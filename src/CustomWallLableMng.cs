/*
 * Drives whichever label OnView2D or OnView3D last chose: Update calls its Check every frame, and
 * OnPostRender calls its Draw after the camera renders. Unity raises OnPostRender only on a
 * camera's object. Before either view call, curent_lable is null and both callbacks return early.
 */
using UnityEngine;

public class CustomWallLableMng : GLMngBase
{
    public System.Action OnActionChangeHouseData;
    [SerializeField]
    public CustomWallLable2D lable2d;
    [SerializeField]
    public CustomWallLable3D lable3d;
    private CustomWallLableBase curent_lable;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ClearEvent();
    }

    private void OnPostRender()
    {
        if (curent_lable == null) return;
        curent_lable.Draw();
    }

    private void Update()
    {
        if (curent_lable == null) return;
        curent_lable.Check();
    }

    #region  相关监听事件逻辑


    private void InitEvent()
    {
        // This is a plain assignment, so it replaces any handler already on lable2d. The 2D
        // label's house-data change is relayed out through OnActionChangeHouseData.
        lable2d.OnActionChangeHouseData = FunOnActionChangeHouseData;
    }

    private void ClearEvent()
    {
        OnActionChangeHouseData = null;
    }


    private void FunOnActionChangeHouseData()
    {
        OnActionChangeHouseData?.Invoke();
    }

    #endregion

    public void OnView2D()
    {
        curent_lable = lable2d;
    }

    public void OnView3D()
    {
        curent_lable = lable3d;
    }


}
