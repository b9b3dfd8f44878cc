/*
 * Sends each post-render callback to the one scene drawer picked by the last OnView2D, OnView3D or
 * OnViewMY call, so only that drawer draws. Nothing draws until one of them is called.
 * SetInRender, by contrast, reaches all three drawers.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SceneGLMng : GLMngBase
{
    private SceneGL2D gl2d;
    private SceneGL3D gl3d;
    private SceneGLMY glmy;
    private SceneGLBase curent_gl;
    public void SetComponents(SceneGL2D gl2d, SceneGL3D gl3d, SceneGLMY glmy)
    {
        this.gl2d = gl2d;
        this.gl3d = gl3d;
        this.glmy = glmy;
    }

    private void OnPostRender()
    {
        if (curent_gl == null)
            return;
        curent_gl.Draw();
    }
    public void OnView2D()
    {
        curent_gl = this.gl2d;
    }
    public void OnView3D()
    {
        curent_gl = this.gl3d;
    }
    public void OnViewMY()
    {
        curent_gl = this.glmy;
    }
    public void SetInRender(bool b)
    {
        gl2d?.SetInRender(b);
        gl3d?.SetInRender(b);
        glmy?.SetInRender(b);
    }
}
