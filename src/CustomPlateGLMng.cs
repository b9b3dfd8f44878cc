/*
 * Routes the camera's post-render drawing to one of two scene drawers, chosen by OnView2D or
 * OnView3D. The three array-editing calls reach the 2D drawer only while it is the active one and
 * are ignored otherwise.
 */
using LeTai.TrueShadow;
using UnityEngine;

public class CustomPlateGLMng : GLMngBase
{
    [SerializeField]
    CustomPlateGL2D gl2d;
    [SerializeField]
    CustomPlateGL3D gl3d;
    [SerializeField]
    SceneGLBase curent_gl;

    /// <summary>
    /// Unity calls this after the camera renders; nothing is drawn while no drawer is assigned.
    /// </summary>
    private void OnPostRender()
    {
        if (curent_gl == null)
            return;

        curent_gl.Draw();
    }

    public void OnView2D()
    {
        curent_gl = gl2d;
    }

    public void OnView3D()
    {
        curent_gl = gl3d;
    }

    public  void FunActionCloseArray()
    {
        if (curent_gl != gl2d)
            return;

        gl2d.FunActionCloseArray();
    }

    public void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        if (curent_gl != gl2d)
            return;

        gl2d.FunActionRectArrayChange(mirror, lie, hang, lie_magin, hang_magin);
    }

    public void FunActionRingArrayChange(int mirror, int r, int n)
    {
        if (curent_gl != gl2d)
            return;

        gl2d.FunActionRingArrayChange(mirror, r, n);
    }
}
