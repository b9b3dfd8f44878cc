/*
 * Adds the 2D and 3D overlay components to this GameObject, then initialises each with this
 * manager.
 */
using UnityEngine;

public class SpellPlateEditorGLMng : EditorGLMng
{
    /// <summary>
    /// 初始化控制器
    /// </summary>
    protected override void InitControls()
    {
        gl2d = gameObject.AddComponent<SpellPlateEditorGL2D>();
        gl3d = gameObject.AddComponent<SpellPlateEditorGL3D>();
        gl2d.Init(this);
        gl3d.Init(this);
    }
}
