/*
 * Enums for Clipper polygon boolean operations: which operation to run, whether a path is subject
 * or clip, and the fill rule that decides what counts as inside.
 */
namespace ClipperLib
{
    public enum ClipType
    {
        ctIntersection,
        ctUnion,
        ctDifference,
        ctXor
    }

    public enum PolyType
    {
        ptSubject,
        ptClip
    }

    public enum PolyFillType
    {
        pftEvenOdd,
        pftNonZero,
        pftPositive,
        pftNegative
    }

    internal enum Direction { dRightToLeft, dLeftToRight };

    internal enum EdgeSide { esLeft = 0, esRight = 1 };
}
