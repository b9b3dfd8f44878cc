/*
 * Numbers line kinds in bands: open lines fall at or below lineopen_max at 1000, and closed shapes
 * fall from 1001 up to lineclose_max at 2000. A value's band therefore tells an open line from a
 * closed one.
 */
namespace Data.Common
{
    public enum EnumLineType
    {
        straight=1,
        lineopen_arc = 2,
        lineopen_bezier = 3,
        lineopen_sin = 4,
        lineopen_max=1000,

        lineclose_ellipse=1001,
        lineclose_rect=1002,
        lineclose_wjx=1003,
        lineclose_max =2000,

        // Other names callers use for the same lines.
        line = straight,
        arc = lineopen_arc,
        bow = lineopen_arc,
        bezier = lineopen_bezier,
        Smooth = lineopen_bezier,
        polynomial_sine = lineopen_sin,
        Ellipse = lineclose_ellipse,
        JX_O = lineclose_rect,
    }
}
