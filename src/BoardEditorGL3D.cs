/*
 * Draws the 3D view's selection overlay with the "UI/Default" shader. It looks up the same
 * managers as the 2D overlay and draws the controller's latest selection, except in the
 * screenshot, animation and save states and in the two fill-screen states.
 */
using GLDraw;
using UnityEngine;

public class BoardEditorGL3D : EditorGL3D
{
    private BoardEditorGLMng glmng;
    private BoardEditorControlMng conmng;
    private BoardEditorControl3D con;
    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<BoardEditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<BoardEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl3d as BoardEditorControl3D;
            }
        }
    }

    protected override string GetMaterialShaderName()
    {
        return "UI/Default";
    }

    /// <summary>
    /// Returns early if the controller or control manager is missing, or during screenshot,
    /// animation or save. The fill-screen states leave out the highlight.
    /// </summary>
    protected override void DoAdd()
    {
        base.DoAdd();
        if (con == null)
        {
            return;
        }
        if (conmng == null)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot)
        {
            return;
        }

        if (conmng.state == EditorState.animation)
        {
            return;
        }
        if (conmng.state == EditorState.save)
        {
            return;
        }
        var drawstate = con.drawstate;
        if (drawstate == Board3DState.fill_screen || drawstate == Board3DState.fill_screen_ui)
        {
        }
        else
        {
            var list = con.GetLastCurentChoose();
            DrawDrawObjChoose(list, con.ctlsub);
        }
    }
}
