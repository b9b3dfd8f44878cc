/*
 * Routes Unity's post-render callback and the array-editing actions to the 2D or 3D GL drawer,
 * whichever OnView2D or OnView3D last selected. Nothing is drawn until one of them is called. The
 * array actions are passed on only while the 2D drawer is active.
 */
using DrawObjs;
using UnityEngine;

public class CustomWallGLMng : GLMngBase
{

    [SerializeField] private CustomWallGL2D gl2d;
    [SerializeField] private CustomWallGL3D gl3d;
    private SceneGLBase curent_gl;

    /// <summary>
    /// Unity calls this after the camera on this object has rendered, so the GL overlays are drawn
    /// on top of the scene.
    /// </summary>
    private void OnPostRender()
    {
        if (curent_gl == null)
        {
            return;
        }

        curent_gl.Draw();
    }

    public void FunActionCloseArray()
    {
        if (curent_gl != gl2d)
        {
            return;
        }

        gl2d.FunActionCloseArray();
    }

    public void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        if (curent_gl != gl2d)
        {
            return;
        }

        gl2d.FunActionRectArrayChange(mirror, lie, hang, lie_magin, hang_magin);
    }

    public void FunActionRingArrayChange(int mirror, int r, int n)
    {
        if (curent_gl != gl2d)
        {
            return;
        }

        gl2d.FunActionRingArrayChange(mirror, r, n);
    }

    public void OnView2D()
    {
        curent_gl = this.gl2d;
    }

    public void OnView3D()
    {
        curent_gl = this.gl3d;
    }
}
