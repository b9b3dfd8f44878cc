/*
 * After each camera render, forwards drawing to whichever GL drawer OnView2D or OnView3D last
 * selected. Nothing is drawn before either has been called.
 */
using UnityEngine;

public class CustomWallGLMng_ : GLMngBase
{
    [SerializeField]
    CustomWallGL2D_ gl2d;
    [SerializeField]
    CustomWallGL3D_ gl3d;

    SceneGLBase curent_gl;

    /// <summary>
    /// 渲染shader用
    /// </summary>
    private void OnPostRender()
    {
        if(curent_gl == null)
        {
            return;
        }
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
}
