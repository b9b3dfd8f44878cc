using UnityEngine;

/// <summary>
/// Routes Update and OnPostRender to whichever label drawer the current view selected. Nothing
/// happens until OnView2D or OnView3D has been called.
/// </summary>
public class CustomWallLableMng_ : GLMngBase
{
    /// <summary>
    /// The lable2d
    /// </summary>
    [SerializeField]
    private CustomWallLable2D_ lable2d;

    /// <summary>
    /// The lable3d
    /// </summary>
    [SerializeField]
    private CustomWallLable3D_ lable3d;

    /// <summary>
    /// The current lable
    /// </summary>
    private CustomWallLableBase_ curent_lable;

    /// <summary>
    /// Called after a camera has finished rendering the scene.
    /// </summary>
    private void OnPostRender()
    {
        // OnPostRender is called only when this component is on a camera, so labels draw only in
        // that camera.
        if (curent_lable == null)
        {
            return;
        }
        curent_lable.Draw();
    }

    private void Update()
    {
        if (curent_lable == null)
        {
            return;
        }
        curent_lable.Check();
    }

    /// <summary>
    /// Called when [view2d].
    /// </summary>
    public void OnView2D()
    {
        curent_lable = lable2d;
    }

    /// <summary>
    /// Called when [view3d].
    /// </summary>
    public void OnView3D()
    {
        curent_lable = lable3d;
    }
}
