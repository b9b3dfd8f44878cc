/*
 * Plane catalogue setup for ground, identical to AISearchProductPlane's.
 */
using UnityEngine;

namespace AISearch
{
    public class AISearchProductPlaneGround : AISearchProductPlane
    {
        public AISearchProductPlaneGround() : base()
        {

        }
    }
}
