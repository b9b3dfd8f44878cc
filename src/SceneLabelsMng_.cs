/*
 * Routes per-frame label work to the manager for the current view: the OnView methods pick it,
 * Update calls its Check each frame and OnPostRender calls its Draw after the camera renders.
 * Until an OnView method has run, or if the chosen manager was never set, nothing happens.
 */
using UnityEngine;

public class SceneLabelsMng_ : GLMngBase
{
    private SceneLabelsMng2D_ slm2d;
    private SceneLabelsMng3D_ slm3d;
    private SceneLabelsMngMY_ slmmy;
    private SceneLabelsMngBase_ curent_slm;

    public void SetComponents(SceneLabelsMng2D_ slm2d, SceneLabelsMng3D_ slm3d, SceneLabelsMngMY_ slmmy)
    {
        this.slm2d = slm2d;
        this.slm3d = slm3d;
        this.slmmy = slmmy;
    }

    private void OnPostRender()
    {
        if (curent_slm == null) { return; }
        curent_slm.Draw();
    }

    private void Update()
    {
        if (curent_slm == null) { return; }
        curent_slm.Check();
    }

    /// <summary>
    /// Switching views does not clear the previous manager; only the one current at call time is
    /// cleared here.
    /// </summary>
    public void Clear()
    {
        if (curent_slm != null)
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


}
