using UnityEngine;

/// <summary>
/// Sits on a drawn house part and names the draw object it is shown under (for a cabinet run,
/// the GLDraw.PShowGLChild that holds all its plane meshes).
/// </summary>
public class HouseDraw_Base_GL_New : MonoBehaviour
{
    public object fathObj;
}
