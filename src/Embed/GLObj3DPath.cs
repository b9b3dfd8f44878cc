/*
 * Holds an open polyline in mm-scaled coordinates with a line width; no hit test is added.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Embed
{
    public class GLObj3DPath : GLObj3DBase
    {
        public List<Vector3> path_mm { get; protected set; }
        public int width_sp { get; protected set; } = 1;
        public GLObj3DPath(List<Vector3> path_mm, int width_sp)
        {
            this.path_mm = path_mm;
            this.width_sp = width_sp;
        }
    }
}
