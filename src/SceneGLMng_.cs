/*
 * Picks which scene renderer draws after the camera renders: OnView2D, OnView3D and OnViewMY set
 * curent_gl, and OnPostRender calls its Draw; nothing is drawn until one of them is called.
 */
using UnityEngine;

public class SceneGLMng_:GLMngBase
{
	private SceneGL2D_ gl2d = null;

	private SceneGL3D_ gl3d = null;

	private SceneGLMY_ glmy = null;

	private SceneGLBase curent_gl = null;

	public void SetComponents(SceneGL2D_ gl2d, SceneGL3D_ gl3d,SceneGLMY_ glmy)
	{
		this.gl2d = gl2d;
		this.gl3d = gl3d;
		this.glmy = glmy;
	}

	/// <summary>
	/// Unity sends OnPostRender after a camera on the same GameObject finishes rendering.
	/// </summary>
	private void OnPostRender()
	{
        if (curent_gl == null)
        {
			return;
        }

		curent_gl.Draw();
	}

	public void OnView2D()
	{
		this.curent_gl = this.gl2d;
	}
	public void OnView3D()
	{
		this.curent_gl = this.gl3d;
	}
	public void OnViewMY()
	{
		this.curent_gl = this.glmy;
	}
}
