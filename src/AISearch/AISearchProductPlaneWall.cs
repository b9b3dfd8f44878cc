/*
 * Plane catalogue setup for walls, identical to AISearchProductPlane's.
 */
using UnityEngine;

namespace AISearch
{
    public class AISearchProductPlaneWall : AISearchProductPlane
    {
        public AISearchProductPlaneWall() : base()
        {

        }
    }
}
