/*
 * Adds the 2D, 3D and MY drawing components to this GameObject, then initializes each with this
 * manager.
 */
using UnityEngine;

public class HouseEditorGLMng : EditorGLMng
{
    protected override void InitControls()
    {
        gl2d = gameObject.AddComponent<HouseEditorGL2D>();
        gl3d = gameObject.AddComponent<HouseEditorGL3D>();
        glmy = gameObject.AddComponent<HouseEditorGLMY>();


        gl2d.Init(this);
        gl3d.Init(this);
        glmy.Init(this);

    }

}
