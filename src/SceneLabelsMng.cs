/*
 * Routes per-frame label checks and post-render drawing to whichever of three label managers the
 * current view selected, doing nothing until an OnView method has chosen one. SetComponents must
 * supply the managers before the OnView calls, or the chosen manager stays null.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneLabelsMng : GLMngBase
{
    private SceneLabelsMng2D slm2d;
    private SceneLabelsMng3D slm3d;
    private SceneLabelsMngMY slmmy;
    private SceneLabelsMngBase curent_slm;

    public void SetComponents(SceneLabelsMng2D slm2d, SceneLabelsMng3D slm3d, SceneLabelsMngMY slmmy)
    {
        this.slm2d = slm2d;
        this.slm3d = slm3d;
        this.slmmy = slmmy;
    }

    /// <summary>
    /// Runs after the camera on this object has rendered.
    /// </summary>
    private void OnPostRender()
    {
        if (curent_slm == null)
        {
            return;
        }
        curent_slm.Draw();
    }

    private void Update()
    {
        if(curent_slm == null)
        {
            return;
        }
        curent_slm.Check();
    }

    public void Clear()
    {
        if(curent_slm != null)
        {
            curent_slm.Clear();
        }
    }

    public void OnView2D()
    {
        curent_slm = slm2d;
    }

    public void OnView3D()
    {
        curent_slm = slm3d;
    }

    public void OnViewMY()
    {
        curent_slm = slmmy;
    }

    /// <summary>
    /// All three managers are cleared before the render flag changes, not just the active one;
    /// missing managers are skipped.
    /// </summary>
    public void SetInRender(bool b)
    {
        slm2d?.Clear();
        slm3d?.Clear();
        slmmy?.Clear();
        slm2d?.SetInRender(b);
        slm3d?.SetInRender(b);
        slmmy?.SetInRender(b);
    }
}
