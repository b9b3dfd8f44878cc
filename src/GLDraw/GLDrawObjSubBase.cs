/*
 * Base for GL pieces: a b_curved flag and a Curved hook that does nothing here.
 */
using static HelperClass.Curved;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObjSubBase
    {
        protected bool b_curved;
        public virtual void Curved(CurvedData curved)
        {
        }
    }
}
