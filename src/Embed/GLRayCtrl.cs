/*
 * A GLRay whose instances also carry a GLCtrlType set once by the constructor.
 */
using UnityEngine.Rendering;
using UnityEngine;

namespace Embed
{
    public class GLRayCtrl : GLRay
    {
        public GLCtrlType type { get; protected set; }

        public GLRayCtrl(GLCtrlType type) : base()
        {
            this.type = type;
            Clear();
        }
    }
}
