using UnityEngine;

/// <summary>
/// GL manager of the plane editor. Only a 2D overlay exists for planes; the 3D getter stays null.
/// </summary>
public class PlaneEditorGLMng : EditorGLMng
{
    protected override void InitControls()
    {
        gl2d = gameObject.AddComponent<PlaneEditorGL2D>();

        gl2d.Init(this);
    }
}
