/*
 * Mirror-rotate support: a capability check, mesh kit, point collection through a ref list,
 * mirrors about an int, and rotation about a Vector2.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GLDraw
{
    public interface IGLMirrorRoate
    {
        NewPlaneMeshKit IGetKit();
        bool ICheckCanMirrorRotate();

        void IAddPoints(ref List<Vector2> points);
        void IMirrorX(int c);

        void IMirrorY(int c);

        void IRotate(Vector2 c);
    }
}
