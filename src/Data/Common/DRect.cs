/*
 * Serializable integer rectangle held as separate min and max bounds per axis.
 */
using UnityEngine;

namespace Data.Common
{
    [System.Serializable]
    public class DRect
    {
        public int minx;
        public int maxx;
        public int miny;
        public int maxy;
        public DRect() { }
        private DRect(int minx, int maxx, int miny, int maxy)
        {
            // Values are stored as given, with no check that each min is below its max.
            SetRect(minx, maxx, miny, maxy);
        }
        public static DRect Create(int minx, int maxx, int miny, int maxy)
        {
            return new DRect(minx, maxx, miny, maxy);
        }

        /// <summary>
        /// 设定矩形
        /// </summary>
        public void SetRect(int minx, int maxx, int miny, int maxy)
        {
            this.minx = minx;
            this.maxx = maxx;
            this.miny = miny;
            this.maxy = maxy;
        }
    }
}
