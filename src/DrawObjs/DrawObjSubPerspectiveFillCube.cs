/*
 * Cube kind of perspective drawing piece, built from an anchor centre.
 */
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubPerspectiveFillCube : DrawObjSubPerspective
    {
        public DrawObjSubPerspectiveFillCube(Vector3 anchor_center)
        {
        }
    }
}
