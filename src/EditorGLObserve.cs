/*
 * Once each camera finishes rendering, including in edit mode, this draws the editor's 2D GL
 * layer, reached through the assigned EditorView and its control.
 */
using UnityEngine;


[ExecuteInEditMode]
public class EditorGLObserve : GLMngBase
{
    [SerializeField]
    private EditorView uieditor;
    /// <summary>
    /// Each link in the chain may be absent, such as an unassigned view or a control not yet built,
    /// and any gap skips drawing for that frame.
    /// </summary>
    private void OnPostRender()
    {
        if (uieditor == null)
        {
            return;
        }


        var control = uieditor.GetEditorControl();
        if (control == null)
        {
            return;
        }
        if (control.gl == null)
        {
            return;
        }

        var gl2d = control.gl.GetEditorGL2D();
        if (gl2d == null)
        {
            return;
        }
        gl2d.Draw();
    }
}
