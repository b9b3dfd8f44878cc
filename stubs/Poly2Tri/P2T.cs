// Stand-in for Poly2Tri: polygons with holes cut into triangles (ear clipping, holes bridged into the outline).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Poly2Tri
{
    public partial class TriangulationPoint
    {
        public double X;
        public double Y;

        public TriangulationPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public partial class PolygonPoint : TriangulationPoint
    {
        public PolygonPoint(double x, double y) : base(x, y)
        {
        }
    }

    /// <summary>Corners run counter-clockwise.</summary>
    public partial class DelaunayTriangle
    {
        public TriangulationPoint[] Points;

        public DelaunayTriangle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c)
        {
            Points = new[] { a, b, c };
        }
    }

    public partial class Polygon
    {
        internal readonly List<TriangulationPoint> Ring = new List<TriangulationPoint>();
        internal readonly List<Polygon> Holes = new List<Polygon>();

        public List<DelaunayTriangle> Triangles { get; } = new List<DelaunayTriangle>();

        public Polygon(IList<PolygonPoint> points)
        {
            // Repeated neighbours (a closing point equal to the first among them) are dropped.
            foreach (var p in points)
            {
                var last = Ring.Count > 0 ? Ring[Ring.Count - 1] : null;
                if (last == null || last.X != p.X || last.Y != p.Y)
                    Ring.Add(p);
            }
            if (Ring.Count > 1 && Ring[0].X == Ring[Ring.Count - 1].X && Ring[0].Y == Ring[Ring.Count - 1].Y)
                Ring.RemoveAt(Ring.Count - 1);
            if (Ring.Count < 3)
                throw new ArgumentException("A polygon needs at least 3 points");
        }

        public void AddHole(Polygon hole)
        {
            Holes.Add(hole);
        }
    }

    public static partial class P2T
    {
        /// <summary>
        /// This stub bridges the holes into a single ring and cuts it by ear clipping, so the
        /// triangles cover the same area but are not the constrained Delaunay triangulation that
        /// Poly2Tri's sweep builds, and their shapes can differ from the library's.
        /// </summary>
        public static void Triangulate(Polygon polygon)
        {
            polygon.Triangles.Clear();
            var ring = Oriented(polygon.Ring, true);
            var holes = polygon.Holes.Select(h => Oriented(h.Ring, false)).OrderByDescending(h => h.Max(p => p.X)).ToList();
            for (int i = 0; i < holes.Count; i++)
                ring = Bridge(ring, holes[i], holes.Skip(i + 1));
            ClipEars(ring, polygon.Triangles);
        }

        private static double Cross(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c) =>
            (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

        private static List<TriangulationPoint> Oriented(List<TriangulationPoint> ring, bool counterClockwise)
        {
            double area = 0;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                area += (ring[j].X - ring[i].X) * (ring[j].Y + ring[i].Y);
            var res = new List<TriangulationPoint>(ring);
            if (area > 0 != counterClockwise)
                res.Reverse();
            return res;
        }

        private static bool Same(TriangulationPoint a, TriangulationPoint b) => a.X == b.X && a.Y == b.Y;

        // True when segments ab and cd cross at a point that is not an end of both.
        private static bool Crosses(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c, TriangulationPoint d)
        {
            if (Same(a, c) || Same(a, d) || Same(b, c) || Same(b, d))
                return false;
            double d1 = Cross(a, b, c), d2 = Cross(a, b, d), d3 = Cross(c, d, a), d4 = Cross(c, d, b);
            if ((d1 > 0 && d2 < 0 || d1 < 0 && d2 > 0) && (d3 > 0 && d4 < 0 || d3 < 0 && d4 > 0))
                return true;
            return d1 == 0 && Between(a, b, c) || d2 == 0 && Between(a, b, d) || d3 == 0 && Between(c, d, a) || d4 == 0 && Between(c, d, b);
        }

        private static bool Between(TriangulationPoint a, TriangulationPoint b, TriangulationPoint p) =>
            Math.Min(a.X, b.X) <= p.X && p.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= p.Y && p.Y <= Math.Max(a.Y, b.Y);

        private static bool Blocked(TriangulationPoint a, TriangulationPoint b, List<TriangulationPoint> ring)
        {
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                if (Crosses(a, b, ring[j], ring[i]))
                    return true;
            return false;
        }

        // Joins the hole to the outline by a cut from its rightmost point to the nearest outline
        // point that sees it, walked both ways.
        private static List<TriangulationPoint> Bridge(List<TriangulationPoint> ring, List<TriangulationPoint> hole, IEnumerable<List<TriangulationPoint>> others)
        {
            int m = 0;
            for (int i = 1; i < hole.Count; i++)
                if (hole[i].X > hole[m].X)
                    m = i;
            var from = hole[m];
            var candidates = Enumerable.Range(0, ring.Count)
                .OrderBy(i => (ring[i].X - from.X) * (ring[i].X - from.X) + (ring[i].Y - from.Y) * (ring[i].Y - from.Y));
            foreach (int v in candidates)
            {
                var to = ring[v];
                var prev = ring[(v + ring.Count - 1) % ring.Count];
                var next = ring[(v + 1) % ring.Count];
                // The cut must leave v into the inside of the outline.
                bool convex = Cross(prev, to, next) >= 0;
                bool inside = convex ? Cross(prev, to, from) > 0 && Cross(to, next, from) > 0
                                     : !(Cross(prev, to, from) <= 0 && Cross(to, next, from) <= 0);
                if (!inside || Blocked(from, to, ring) || Blocked(from, to, hole) || others.Any(o => Blocked(from, to, o)))
                    continue;
                var res = new List<TriangulationPoint>(ring.Count + hole.Count + 2);
                res.AddRange(ring.Take(v + 1));
                for (int i = 0; i <= hole.Count; i++)
                    res.Add(hole[(m + i) % hole.Count]);
                res.AddRange(ring.Skip(v));
                return res;
            }
            throw new InvalidOperationException("Hole is not inside the polygon");
        }

        private static void ClipEars(List<TriangulationPoint> ring, List<DelaunayTriangle> triangles)
        {
            while (ring.Count > 3)
            {
                int ear = -1;
                for (int i = 0; i < ring.Count && ear < 0; i++)
                    if (IsEar(ring, i))
                        ear = i;
                if (ear < 0)
                {
                    // Only flat corners left to cut: drop one without a triangle.
                    ear = Enumerable.Range(0, ring.Count).FirstOrDefault(i => Cross(Prev(ring, i), ring[i], Next(ring, i)) == 0, -1);
                    if (ear < 0)
                        throw new InvalidOperationException("Polygon cannot be triangulated");
                    ring.RemoveAt(ear);
                    continue;
                }
                triangles.Add(new DelaunayTriangle(Prev(ring, ear), ring[ear], Next(ring, ear)));
                ring.RemoveAt(ear);
            }
            if (Cross(ring[0], ring[1], ring[2]) > 0)
                triangles.Add(new DelaunayTriangle(ring[0], ring[1], ring[2]));
        }

        private static TriangulationPoint Prev(List<TriangulationPoint> ring, int i) => ring[(i + ring.Count - 1) % ring.Count];

        private static TriangulationPoint Next(List<TriangulationPoint> ring, int i) => ring[(i + 1) % ring.Count];

        private static bool IsEar(List<TriangulationPoint> ring, int i)
        {
            TriangulationPoint a = Prev(ring, i), b = ring[i], c = Next(ring, i);
            if (Cross(a, b, c) <= 0)
                return false;
            foreach (var p in ring)
            {
                if (Same(p, a) || Same(p, b) || Same(p, c))
                    continue;
                if (Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0)
                    return false;
            }
            return true;
        }
    }
}
