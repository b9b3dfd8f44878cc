/// <summary>
/// The kinds that a bend's segment (BendPoint.type) and a path corner (ChamferPoint.type) are
/// stored as, by the numbers those classes switch on.
/// </summary>
public static class CubAbility
{
    public enum PointKind
    {
        path = 0,
        arc = 1,
        bezier = 2,
        sinCurve = 3,
    }

    public enum ChamferKind
    {
        straight = 0,
        chamfer = 1,
        arc = 2,
        chamferAngle = 3,
        curveAngle = 4,
    }
}
