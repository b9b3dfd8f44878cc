/*
 * Adds an optional 2D offset, dpos_mm, which only subclasses can set.
 */
using HelperClass;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubOrthographic : DrawObjSubBase
    {
        public Vector2? dpos_mm
        {
            get;
            protected set;
        }
    }
}
