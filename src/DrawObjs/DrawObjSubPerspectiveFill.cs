/*
 * Filled 3D piece with vertices and triangle indices. CheckRay first works out the piece's current
 * shift from the camera, then hit-tests its triangles moved by that shift.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubPerspectiveFill : DrawObjSubPerspective
    {
        public List<Vector3> vs_mm
        {
            get;
            private set;
        }
        public List<int> ts
        {
            get;
            private set;
        }
        public bool CheckRay(Vector3 mouse_mm, Vector3 camera_pos_mm, Vector3 camera_forward, ref float distance)
        {
            Vector3 last_dpos_mm = GetLastMoveDpos(camera_pos_mm, camera_forward);
            return CheckRayFill(vs_mm, ts, mouse_mm, camera_pos_mm, camera_forward, ref distance, last_dpos_mm);
        }
    }
}
