/*
 * Base for 3D overlay shapes: by default the ray test misses and camera refresh does nothing.
 */
using UnityEngine;

namespace Embed
{
    public class GLObj3DBase
    {
        public virtual bool CheckRay(Vector3 cam_pos_mm, Vector3 hit_pos_mm, ref float distance)
        {
            return false;
        }
        public virtual void RefreshByCameraDir(Camera camera)
        {

        }
    }
}
