/*
 * Converts Unity Vector2 polygons to Clipper integer points, runs a Clipper boolean operation or
 * offset on them, and converts the result back. Each public method takes the same path: it divides
 * every coordinate by precision and rounds it, passes the integer paths to a new Clipper or
 * ClipperOffset, then multiplies the output by the same precision. Calls share no state, because
 * each operation builds its own engine. Precision sets the grid that results snap to.
 */
using ClipperLib;
using System.Collections.Generic;
using UnityEngine;

public class ClipperHelper
{
    /// <summary>
    /// Precision is the world size of one integer unit. With precision 0.01, x = 1.234 becomes
    /// 123.4 and rounds to 123. A null list gives an empty path rather than an exception.
    /// Coordinates divided by precision must fit in an int.
    /// </summary>
    private static List<IntPoint> Vector2ToIntPoint(List<Vector2> list, float precision = 1f)
    {
        List<IntPoint> _v = new List<IntPoint>();
        if (list == null)
        {
            return _v;
        }
        for (int i = 0; i < list.Count; i++)
        {
            int x = Mathf.RoundToInt(list[i].x / precision);           //传入矢量坐标为Unity矢量坐标,非计算机图标坐标
            int y = Mathf.RoundToInt(list[i].y / precision);           //传入矢量坐标为Unity矢量坐标,非计算机图标坐标
            _v.Add(new IntPoint(x, y));
        }
        return _v;
    }
    /// <summary>
    /// Converts each path separately with the same precision. A null inner path becomes an empty
    /// path, so the number of paths is kept.
    /// </summary>
    private static List<List<IntPoint>> Vector2ToIntPoint(List<List<Vector2>> list, float precision = 1f)
    {
        List<List<IntPoint>> _v = new List<List<IntPoint>>();
        if (list == null)
        {
            return _v;
        }
        for (int i = 0; i < list.Count; i++)
        {
            _v.Add(Vector2ToIntPoint(list[i], precision));
        }
        return _v;
    }

    /// <summary>
    /// Reverses the scaling above: 123 with precision 0.01 gives 1.23. Detail finer than precision
    /// that was rounded away on input stays lost.
    /// </summary>
    private static List<Vector2> IntPointToVector2(List<IntPoint> list, float precision = 1f)
    {
        List<Vector2> _v = new List<Vector2>();
        if (list == null)
        {
            return _v;
        }
        for (int i = 0; i < list.Count; i++)
        {
            float x = list[i].X * precision;
            float y = list[i].Y * precision;
            _v.Add(new Vector2(x, y));
        }

        return _v;
    }

    private static List<List<Vector2>> IntPointToVector2(List<List<IntPoint>> list, float precision = 1f)
    {
        List<List<Vector2>> _v = new List<List<Vector2>>();
        if (list == null)
        {
            return _v;
        }
        for (int i = 0; i < list.Count; i++)
        {
            _v.Add(IntPointToVector2(list[i], precision));
        }

        return _v;
    }

    /// <summary>
    /// 相交
    /// </summary>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <param name="precision"></param>
    /// <param name="FillType"></param>
    /// <returns></returns>
    public static List<List<Vector2>> Intersection(List<Vector2> A, List<Vector2> B, float precision = 1f, PolyFillType FillType = PolyFillType.pftEvenOdd)
    {
        // Wraps each single path in a one-path set so both overloads share one implementation.
        return Intersection(new List<List<Vector2>>() { A }, new List<List<Vector2>>() { B }, precision, FillType);
    }
    /// <summary>
    /// 相交
    /// </summary>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <param name="precision"></param>
    /// <param name="FillType"></param>
    /// <returns></returns>
    public static List<List<Vector2>> Intersection(List<List<Vector2>> A, List<List<Vector2>> B, float precision = 1f, PolyFillType FillType = PolyFillType.pftEvenOdd)
    {
        List<List<IntPoint>> _A = Vector2ToIntPoint(A, precision);
        List<List<IntPoint>> _B = Vector2ToIntPoint(B, precision);

        List<List<IntPoint>> intersection = new List<List<IntPoint>>();
        // PreserveCollinear keeps vertices that lie on straight edges. StrictlySimple splits
        // output that touches itself into separate simple polygons.
        Clipper _Clipper = new Clipper(0) { PreserveCollinear = true, StrictlySimple = true };
        _Clipper.AddPaths(_A, PolyType.ptSubject, true);
        _Clipper.AddPaths(_B, PolyType.ptClip, true);
        // Both sets are added as closed paths, and the same fill rule applies to each. Under the
        // default even-odd rule, a region covered by two overlapping paths of one set counts as a
        // hole.
        _Clipper.Execute(ClipType.ctIntersection, intersection, FillType, FillType);

        return IntPointToVector2(intersection, precision);
    }
    /// <summary>
    /// 差集
    /// </summary>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <param name="precision"></param>
    /// <param name="FillType"></param>
    /// <returns></returns>
    public static List<List<Vector2>> Difference(List<List<Vector2>> A, List<List<Vector2>> B, float precision = 1f, PolyFillType FillType = PolyFillType.pftEvenOdd)
    {

        List<List<IntPoint>> _A = Vector2ToIntPoint(A, precision);
        List<List<IntPoint>> _B = Vector2ToIntPoint(B, precision);

        List<List<IntPoint>> intersection = new List<List<IntPoint>>();
        Clipper _Clipper = new Clipper(0) { PreserveCollinear = true, StrictlySimple = true };
        // B is the subject and A the clip, so the result is the part of B not covered by A.
        _Clipper.AddPaths(_B, PolyType.ptSubject, true);
        _Clipper.AddPaths(_A, PolyType.ptClip, true);
        _Clipper.Execute(ClipType.ctDifference, intersection, FillType, FillType);


        return IntPointToVector2(intersection, precision);
    }
    /// <summary>
    /// 并集
    /// </summary>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <param name="precision"></param>
    /// <param name="FillType"></param>
    /// <returns></returns>
    public static List<List<Vector2>> Union(List<List<Vector2>> A, List<List<Vector2>> B, float precision = 1f, PolyFillType FillType = PolyFillType.pftEvenOdd)
    {

        List<List<IntPoint>> _A = Vector2ToIntPoint(A, precision);
        List<List<IntPoint>> _B = Vector2ToIntPoint(B, precision);

        List<List<IntPoint>> intersection = new List<List<IntPoint>>();
        Clipper _Clipper = new Clipper(0) { PreserveCollinear = true, StrictlySimple = true };
        _Clipper.AddPaths(_A, PolyType.ptSubject, true);
        _Clipper.AddPaths(_B, PolyType.ptClip, true);
        // Each set is resolved under its fill rule, and then the covered regions of both are
        // merged into one set of outlines.
        _Clipper.Execute(ClipType.ctUnion, intersection, FillType, FillType);

        return IntPointToVector2(intersection, precision);
    }
    /// <summary>
    /// 并集
    /// </summary>
    /// <param name="A"></param>
    /// <param name="precision"></param>
    /// <param name="FillType"></param>
    /// <returns></returns>
    public static List<List<Vector2>> Union(List<List<Vector2>> A, float precision = 1f, PolyFillType FillType = PolyFillType.pftEvenOdd)
    {

        List<List<IntPoint>> _A = Vector2ToIntPoint(A, precision);

        List<List<IntPoint>> intersection = new List<List<IntPoint>>();
        Clipper _Clipper = new Clipper(0) { PreserveCollinear = true, StrictlySimple = true };
        _Clipper.AddPaths(_A, PolyType.ptSubject, true);
        // With no clip paths, the union only resolves A against itself. Under pftNonZero,
        // overlapping paths merge, while under the default even-odd rule their overlap becomes a
        // hole.
        _Clipper.Execute(ClipType.ctUnion, intersection, FillType, FillType);

        return IntPointToVector2(intersection, precision);
    }
    static public List<List<Vector2>> Offset(List<List<Vector2>> A, float offset, float precision = 1f)
    {
        // The offset is scaled into the same integer units as the points, e.g. offset 0.5 with
        // precision 0.01 gives 50 units.
        float _offset = offset / precision;    //原始数据到像素的转换


        List<List<IntPoint>> _A = Vector2ToIntPoint(A, precision);


        List<List<IntPoint>> offsetRes = new List<List<IntPoint>>();
        // Miter limit 2 squares off corners whose miter would reach past twice the offset. Arc
        // tolerance 0.25 is in integer units, so it scales with precision.
        ClipperOffset co = new ClipperOffset(2.0, 0.25);
        // A positive offset expands the filled area and a negative one contracts it.
        co.AddPaths(_A, JoinType.jtMiter, EndType.etClosedPolygon);
        co.Execute(ref offsetRes, _offset);

        return IntPointToVector2(offsetRes, precision);
    }
    static public List<List<Vector2>> OffsetOpenButt(List<List<Vector2>> A, float offset, float precision = 1f)
    {
        float _offset = offset / precision;    //原始数据到像素的转换


        List<List<IntPoint>> _A = Vector2ToIntPoint(A, precision);


        List<List<IntPoint>> offsetRes = new List<List<IntPoint>>();
        ClipperOffset co = new ClipperOffset(2.0, 0.25);
        // Paths are treated as open lines and outlined as a band of width twice the offset, with
        // the ends cut flush at the endpoints.
        co.AddPaths(_A, JoinType.jtMiter, EndType.etOpenButt);
        co.Execute(ref offsetRes, _offset);

        return IntPointToVector2(offsetRes, precision);
    }
    static public List<List<Vector2>> OffsetOpenSquare(List<List<Vector2>> A, float offset, float precision = 1f)
    {
        float _offset = offset / precision;    //原始数据到像素的转换


        List<List<IntPoint>> _A = Vector2ToIntPoint(A, precision);


        List<List<IntPoint>> offsetRes = new List<List<IntPoint>>();
        ClipperOffset co = new ClipperOffset(2.0, 0.25);
        // Same open-line outlining, but a square cap extends each end by the offset.
        co.AddPaths(_A, JoinType.jtMiter, EndType.etOpenSquare);
        co.Execute(ref offsetRes, _offset);

        return IntPointToVector2(offsetRes, precision);
    }
    static public List<List<Vector2>> OffsetOpenRound(List<List<Vector2>> A, float offset, float precision = 1f)
    {
        float _offset = offset / precision;    //原始数据到像素的转换


        List<List<IntPoint>> _A = Vector2ToIntPoint(A, precision);


        List<List<IntPoint>> offsetRes = new List<List<IntPoint>>();
        ClipperOffset co = new ClipperOffset(2.0, 0.25);
        // Same open-line outlining with semicircular end caps, whose vertex count follows the 0.25
        // arc tolerance.
        co.AddPaths(_A, JoinType.jtMiter, EndType.etOpenRound);
        co.Execute(ref offsetRes, _offset);

        return IntPointToVector2(offsetRes, precision);
    }
}
