using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 开放线数据的变换: each edit goes through the line's LineOpen form, so the nodes in the
    /// parameter string move with the ends, and is written back in whole units.
    /// </summary>
    public static class CLineTool
    {
        public static void Move(DOpenLine l, int dx, int dy)
        {
            Apply(l, line => line.Move(new Vector2(dx, dy)));
        }

        /// <summary>
        /// Turns the line about (cx, cy) by d_a degrees, rounded to whole degrees.
        /// </summary>
        public static void Rotate(DOpenLine l, float d_a, int cx, int cy)
        {
            Apply(l, line => line.Rotate(new Vector2(cx, cy), Mathf.RoundToInt(d_a)));
        }

        /// <summary>
        /// Scales the ends away from anchor by blx along dirx and bly along diry; the nodes keep
        /// their place relative to the ends.
        /// </summary>
        public static void ZoomPolygon(DOpenLine l, float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            if (l == null || l.start == null || l.end == null) return;
            DPoint2 os = new DPoint2(l.start.x, l.start.y);
            DPoint2 oe = new DPoint2(l.end.x, l.end.y);
            DPoint2 ns = new DPoint2(Zoom(l.start.ToVector2(), blx, bly, anchor, dirx, diry));
            DPoint2 ne = new DPoint2(Zoom(l.end.ToVector2(), blx, bly, anchor, dirx, diry));
            string par = LineBase.MoveAdaptNodeString((EnumLineType)l.type, l.par_string, os, oe, ns, ne);
            l.start = ns;
            l.end = ne;
            if (!string.IsNullOrEmpty(par)) l.par_string = par;
        }

        private static Vector2 Zoom(Vector2 p, float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            Vector2 d = p - anchor;
            float x = Vector2.Dot(d, dirx);
            float y = Vector2.Dot(d, diry);
            return anchor + dirx * x * blx + diry * y * bly;
        }

        private static void Apply(DOpenLine l, System.Action<LineOpen> edit)
        {
            if (l == null || l.start == null || l.end == null) return;
            LineOpen line = LineOpen.Get((EnumLineType)l.type, l.start.ToVector2(), l.end.ToVector2(), l.par_string);
            if (line == null) return;
            edit(line);
            l.start = new DPoint2(line.start);
            l.end = new DPoint2(line.end);
            l.par_string = line.par_str;
        }
    }
}
