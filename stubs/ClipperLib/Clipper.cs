// Stand-in for ClipperLib (Clipper 6 API): Clipper, ClipperOffset and IntPoint, handing the work to Clipper2.
using System;
using System.Collections.Generic;
using Clipper2Lib;

namespace ClipperLib
{
    // The enums (ClipType, PolyType, PolyFillType, JoinType, EndType) live with the program in
    // src/ClipperLib, which this assembly cannot see, so they arrive here as System.Enum and are
    // matched by name.
    public partial struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        /// <summary>The fraction is dropped.</summary>
        public IntPoint(double x, double y)
        {
            X = (long)x;
            Y = (long)y;
        }
    }

    internal static class Convert2
    {
        internal static Paths64 ToPaths(List<List<IntPoint>> paths)
        {
            var res = new Paths64(paths.Count);
            foreach (var path in paths)
                res.Add(ToPath(path));
            return res;
        }

        internal static Path64 ToPath(List<IntPoint> path)
        {
            var res = new Path64(path.Count);
            foreach (var p in path)
                res.Add(new Point64(p.X, p.Y));
            return res;
        }

        internal static void AddTo(List<List<IntPoint>> target, Paths64 paths)
        {
            foreach (var path in paths)
            {
                var list = new List<IntPoint>(path.Count);
                foreach (var p in path)
                    list.Add(new IntPoint(p.X, p.Y));
                target.Add(list);
            }
        }

        // pftEvenOdd -> EvenOdd, pftNonZero -> NonZero, ...
        internal static FillRule Fill(Enum polyFillType) =>
            Enum.Parse<FillRule>(polyFillType.ToString().Substring(3));

        // ctIntersection -> Intersection, ctUnion -> Union, ...
        internal static ClipType Clip(Enum clipType) =>
            Enum.Parse<ClipType>(clipType.ToString().Substring(2));

        internal static JoinType Join(Enum joinType) =>
            Enum.Parse<JoinType>(joinType.ToString().Substring(2));

        internal static EndType End(Enum endType)
        {
            switch (endType.ToString())
            {
                case "etClosedPolygon": return EndType.Polygon;
                case "etClosedLine": return EndType.Joined;
                case "etOpenButt": return EndType.Butt;
                case "etOpenSquare": return EndType.Square;
                default: return EndType.Round;
            }
        }
    }

    public partial class Clipper
    {
        private readonly Paths64 subjects = new Paths64();
        private readonly Paths64 openSubjects = new Paths64();
        private readonly Paths64 clips = new Paths64();

        public bool PreserveCollinear { get; set; }
        /// <summary>
        /// Stored but never read here, whereas Clipper 6 uses it to split results into strictly
        /// simple polygons.
        /// </summary>
        public bool StrictlySimple { get; set; }

        /// <summary>
        /// initOptions is ignored, unlike Clipper 6, where it can set reversed output, strictly
        /// simple results or preserved collinear points.
        /// </summary>
        public Clipper(int initOptions = 0)
        {
        }

        public bool AddPaths(List<List<IntPoint>> ppg, Enum polyType, bool closed)
        {
            var paths = Convert2.ToPaths(ppg);
            // Clip paths are kept even when open, where Clipper 6 throws because open paths must
            // be subjects.
            if (polyType.ToString() == "ptClip")
                clips.AddRange(paths);
            else if (closed)
                subjects.AddRange(paths);
            else
                openSubjects.AddRange(paths);
            return paths.Count > 0;
        }

        /// <summary>Closed results first, then the pieces of open subjects.</summary>
        public bool Execute(Enum clipType, List<List<IntPoint>> solution, Enum subjFillType, Enum clipFillType)
        {
            var closed = new Paths64();
            var open = new Paths64();
            bool ok = Execute(clipType, subjFillType, closed, open);
            solution.Clear();
            Convert2.AddTo(solution, closed);
            Convert2.AddTo(solution, open);
            return ok;
        }

        /// <summary>Keeps the pieces of open subjects in the tree; the closed results are not read from it.</summary>
        public bool Execute(Enum clipType, PolyTree polytree, Enum subjFillType, Enum clipFillType)
        {
            var open = new Paths64();
            bool ok = Execute(clipType, subjFillType, new Paths64(), open);
            polytree.openPaths.Clear();
            Convert2.AddTo(polytree.openPaths, open);
            return ok;
        }

        private bool Execute(Enum clipType, Enum subjFillType, Paths64 closed, Paths64 open)
        {
            var c = new Clipper64 { PreserveCollinear = PreserveCollinear };
            c.AddSubject(subjects);
            c.AddOpenSubject(openSubjects);
            c.AddClip(clips);
            // clipFillType is not used: subjects and clips are both filled with subjFillType,
            // while Clipper 6 fills each with its own rule.
            return c.Execute(Convert2.Clip(clipType), Convert2.Fill(subjFillType), closed, open);
        }

        public static List<List<IntPoint>> OpenPathsFromPolyTree(PolyTree polytree)
        {
            return new List<List<IntPoint>>(polytree.openPaths);
        }

        public static List<List<IntPoint>> SimplifyPolygon(List<IntPoint> poly, Enum fillType)
        {
            return SimplifyPolygons(new List<List<IntPoint>> { poly }, fillType);
        }

        public static List<List<IntPoint>> SimplifyPolygons(List<List<IntPoint>> polys, Enum fillType)
        {
            var res = new List<List<IntPoint>>();
            Convert2.AddTo(res, Clipper2Lib.Clipper.Union(Convert2.ToPaths(polys), Convert2.Fill(fillType)));
            return res;
        }
    }

    /// <summary>An Execute result that holds the pieces of open subjects.</summary>
    public partial class PolyTree
    {
        internal readonly List<List<IntPoint>> openPaths = new List<List<IntPoint>>();
    }

    public partial class ClipperOffset
    {
        private readonly Clipper2Lib.ClipperOffset offset;

        public ClipperOffset(double miterLimit = 2.0, double arcTolerance = 0.25)
        {
            offset = new Clipper2Lib.ClipperOffset(miterLimit, arcTolerance);
        }

        public void AddPaths(List<List<IntPoint>> paths, Enum joinType, Enum endType)
        {
            offset.AddPaths(Convert2.ToPaths(paths), Convert2.Join(joinType), Convert2.End(endType));
        }

        public void Execute(ref List<List<IntPoint>> solution, double delta)
        {
            var res = new Paths64();
            offset.Execute(delta, res);
            solution.Clear();
            Convert2.AddTo(solution, res);
        }
    }
}
