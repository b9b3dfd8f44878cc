/*
 * Holds a path profile in integer coordinates: w, h and belong, plus a list of point lists, each
 * of which PathProfile.Helper.ToPolygon turns into one polygon.
 */
using System.Collections.Generic;

namespace PathProfile
{
    public class PathProfileData
    {
        public int belong;
        public int w;
        public int h;
        public List<List<PathProfilePoint>> ps;

        public PathProfileData() { }

        /// <summary>
        /// Takes w, h and belong in that order, which differs from the field order.
        /// </summary>
        public PathProfileData(int w, int h, int belong, List<List<PathProfilePoint>> ps)
        {
            this.w = w;
            this.h = h;
            this.belong = belong;
            this.ps = ps;
        }
    }

    public class PathProfilePoint
    {
        public int x;
        public int y;
        /// <summary>
        /// The value "a" makes Helper treat the point as an arc; null, the default, keeps it a
        /// plain point.
        /// </summary>
        public string t;

        public PathProfilePoint() { }

        public PathProfilePoint(int x, int y, string t = null)
        {
            this.x = x;
            this.y = y;
            this.t = t;
        }
    }
}
