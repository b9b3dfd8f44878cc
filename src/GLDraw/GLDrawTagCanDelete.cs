using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// Marks the scene object of a shape as one the user may delete.
    /// </summary>
    public class GLDrawTagCanDelete : MonoBehaviour
    {
    }
}
