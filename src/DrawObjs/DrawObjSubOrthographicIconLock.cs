/*
 * Icon piece that holds a vertex list, vs. Its override and its static CheckRay both report no hit
 * and leave va unchanged.
 */
using HelperClass;
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubOrthographicIconLock : DrawObjSubOrthographicIcon
    {
        public List<Vector2> vs
        {
            get;
            protected set;
        }
        public override bool CheckRay(EditorCamera cam, Vector2 sp, ref float va)
        {
            return base.CheckRay(cam, sp, ref va);
        }
        protected static bool CheckRay(EditorCamera cam, List<Vector2> vs, Vector2 sp, ref float va, Vector2? dpos_mm = null)
        {
            return false;
        }
    }
}
