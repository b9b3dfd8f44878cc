/*
 * Routes Unity's Update and OnPostRender callbacks to the label handler chosen by OnView2D or
 * OnView3D, calling Check each frame and Draw after rendering.
 */
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;

/// <summary> Plateの番号入力を管理 </summary>
public class CustomPlateLabelMng : GLMngBase
{
    [SerializeField] CustomPlateLabel2D slm2d;
    [SerializeField] CustomPlateLabel3D slm3d;
    /// <summary>
    /// Null until a view is selected, so every forwarding call is skipped.
    /// </summary>
    CustomPlateLabelBase curent_slm;

    void OnPostRender()
    {
        if (curent_slm == null) return;
        curent_slm.Draw();
    }
    void Update()
    {
        if (curent_slm == null) return;
        curent_slm.Check();
    }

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
}
