/*
 * Owns the 2D, 3D and MY drawing components, keeps the one chosen by ApplyCurentView as current,
 * and after each render asks it to draw when the control manager's state allows. Init stores the
 * control manager that the drawing components later fetch through GetEditorControlMng, so it must
 * run before their own Init.
 */
using System.Collections.Generic;
using UnityEngine;
using GLDraw;
using DrawObjs;
public class EditorGLMng : EditorBase
{
    /// <summary>
    /// Null until Init. GetEditorControlMng casts it to the requested type, which gives null when
    /// it is unset or of another type.
    /// </summary>
    private EditorControlMng con { get; set; } = null;

    /// <summary>
    /// This class never assigns these; InitControls is the virtual hook and is empty here, so each
    /// getter returns null until something sets them.
    /// </summary>
    protected EditorGL2D gl2d { get; set; } = null;
    protected EditorGL3D gl3d{ get; set; } = null;
    protected EditorGLMY glmy { get; set; } = null;
    protected EditorGL curent_gl { get; set; } = null;
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
    }

    /// <summary>
    /// Destroys each drawing component that exists and clears every reference, including curent_gl,
    /// which may point to one of them.
    /// </summary>
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        if (gl2d != null)
        {
            GameObject.Destroy(gl2d);
            gl2d = null;
        }
        if (gl3d != null)
        {
            GameObject.Destroy(gl3d);
            gl3d = null;
        }
        if (glmy != null)
        {
            GameObject.Destroy(glmy);
            glmy = null;
        }
        curent_gl = null;
    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    /// <summary>
    /// Draws nothing without a control manager or a current view, in render mode, when inactive, or
    /// in the animation or load state; otherwise calls Draw on the current view once per
    /// post-render.
    /// </summary>
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
        if (con == null)
        {
            return;
        }

        if(con.editor_editor_type == EditorEditorType.e_render)
        {
            return;
        }

        if (curent_gl == null)
        {
            return;
        }
        if(con == null)
        {
            return;
        }
        if (!con.b_active)
        {
            return;
        }
        if (con.state == EditorState.animation)
        {
            return;
        }
        if (con.state == EditorState.load)
        {
            return;
        }
        curent_gl.Draw();
    }

    public T GetEditorControlMng<T>() where T : EditorControlMng{
        return con as T;
    }

    public EditorGL2D GetEditorGL2D()
    {
        return gl2d;
    }

    public EditorGL3D GetEditorGL3D()
    {
        return gl3d;
    }

    public EditorGLMY GetEditorGLMY()
    {
        return glmy;
    }
    public void Init(EditorControlMng con)
    {
        this.con = con;
        InitControls();
    }
    protected virtual void InitControls()
    {}

    /// <summary>
    /// An EditorViewType not listed leaves curent_gl unchanged. A listed one whose component is
    /// null makes the post-render draw stop.
    /// </summary>
    public void ApplyCurentView(EditorViewType viewtype)
    {
        switch (viewtype)
        {
            case EditorViewType.e_2d:curent_gl = gl2d; break;
            case EditorViewType.e_3d: curent_gl = gl3d; break;
            case EditorViewType.e_my: curent_gl = glmy; break;
        }
    }
    /// <summary>
    /// Forwards the temporary arrays to the 2D component only; with no 2D component they are
    /// dropped.
    /// </summary>
    public void SetArrayTemp(List<List<UnityEngine.Vector2>> zhenlie_arr_fill,
        List<List<int>> zhenlie_arr_fill_ts,
        List<List<UnityEngine.Vector2>> zhenlie_arr_line_polygon ,
        List<List<UnityEngine.Vector2>> zhenlie_arr_line_path  )
    {
        if (gl2d == null)
        {
            return;
        }
        gl2d.SetArrayTemp(zhenlie_arr_fill, zhenlie_arr_fill_ts, zhenlie_arr_line_polygon,
            zhenlie_arr_line_path);
    }
    public void ClearArrayTemp()
    {
        if (gl2d == null)
        {
            return;
        }
        gl2d.ClearArrayTemp();
    }
}
