/*
 * A ceiling surface that adds no members or behavior beyond CPlane.
 */
using UnityEngine;

namespace Data.House.Client
{
    public class CCeiling : CPlane
    {
        public CCeiling() : base()
        {
        }
    }
}
