/*
 * Offset options: how corners are joined and how path ends are closed or capped.
 */
namespace ClipperLib
{
    public enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter
    }
    public enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound
    }
}
