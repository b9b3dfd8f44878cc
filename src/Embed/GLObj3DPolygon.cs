/*
 * Holds a polygon's corner list in mm-scaled coordinates with a line width; adds no hit test or
 * refresh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Embed
{
    public class GLObj3DPolygon : GLObj3DBase
    {
        public List<Vector3> pol_mm { get; protected set; }
        public int width_sp { get; protected set; } = 1;
        public GLObj3DPolygon(List<Vector3> pol_mm, int width_sp)
        {
            this.pol_mm = pol_mm;
            this.width_sp = width_sp;
        }
    }
}
