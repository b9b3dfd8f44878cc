/*
 * Attaches the 2D and 3D overlay components, then initialises both with this manager.
 */
using UnityEngine;

public class BoardEditorGLMng : EditorGLMng
{
    protected override void InitControls()
    {
        gl2d = gameObject.AddComponent<BoardEditorGL2D>();
        gl3d = gameObject.AddComponent<BoardEditorGL3D>();

        gl2d.Init(this);
        gl3d.Init(this);
    }
}
