/*
 * 3D line piece holding several polylines in mm. Its CheckRay reports no hit and leaves distance
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubPerspectiveLine : DrawObjSubPerspective
    {
        public List<List<Vector3>> lines_mm
        {
            get;
            private set;
        }
        public bool CheckRay(Vector3 mouse_mm, Vector3 camera_pos_mm, Vector3 camera_forward, ref float distance)
        {
            return false;
        }
    }
}
