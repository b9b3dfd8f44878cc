/*
 * A floor surface that adds no members or behavior beyond CPlane.
 */
using UnityEngine;

namespace Data.House.Client
{
    public class CGround : CPlane
    {
        public CGround() : base()
        {
        }
    }
}
