/*
 * Base for pickable drawing pieces: a control point type and default and chosen colour types, all
 * settable only by subclasses, plus a virtual CheckRay that reports no hit unless it is
 * overridden.
 */
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubBase
    {
        public ControlPointType type
        {
            get;
            protected set;
        }
        public DrawColorType color_default
        {
            get;
            protected set;
        }
        public DrawColorType color_choose
        {
            get;
            protected set;
        }
        public virtual bool CheckRay(EditorCamera cam, Vector2 sp, ref float va)
        {
            return false;
        }
    }
}
