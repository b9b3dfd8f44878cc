/*
 * Plane catalogue setup for ceilings, identical to AISearchProductPlane's.
 */
using UnityEngine;

namespace AISearch
{
    public class AISearchProductPlaneCeiling : AISearchProductPlane
    {
        public AISearchProductPlaneCeiling() : base()
        {

        }
    }
}
