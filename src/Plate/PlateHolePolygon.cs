using System.Collections.Generic;
using Data.Info;
using UnityEngine;

namespace Plate
{
    /// <summary>
    /// 板上的开孔多边形: the outline of one opening (polygon, mm), its box corners and centre, and
    /// its array (zhenlie) with the corners of the whole array. Subclasses build these in
    /// InitPolygon from their own data (database).
    /// </summary>
    public class PlateHolePolygon
    {
        public Data.Plate.CPolygon database { get; protected set; }
        public List<List<Vector2>> polygon { get; protected set; }
        public Vector2 center { get; protected set; }
        public Vector2 leftdown { get; protected set; }
        public Vector2 leftup { get; protected set; }
        public Vector2 rightdown { get; protected set; }
        public Vector2 rightup { get; protected set; }
        public Vector2 leftdown_zhenlie { get; protected set; }
        public Vector2 leftup_zhenlie { get; protected set; }
        public Vector2 rightdown_zhenlie { get; protected set; }
        public Vector2 rightup_zhenlie { get; protected set; }
        public ZhenLieInfo zhenlie { get; protected set; }

        /// <summary>
        /// 面积 (mm²) of the outline, set by InitArea once InitPolygon has built it.
        /// </summary>
        public float area { get; protected set; }

        /// <summary>
        /// 计算面积: sums the rings of the outline.
        /// </summary>
        protected void InitArea()
        {
            float a = 0;
            if (polygon != null)
            {
                for (int i = 0; i < polygon.Count; i++)
                {
                    if (polygon[i] != null && polygon[i].Count > 2) a += Mathf.Abs(GeometryHelper.GetArea(polygon[i]));
                }
            }
            area = a;
        }

        public virtual void Init()
        {
        }

        public virtual void InitPolygon()
        {
        }

        public int GetXLength()
        {
            return Mathf.RoundToInt(rightdown.x - leftdown.x);
        }

        public int GetYLength()
        {
            return Mathf.RoundToInt(leftup.y - leftdown.y);
        }

        public bool CheckHaveZhenLie()
        {
            return zhenlie != null && zhenlie.zhenlie != null;
        }

        /// <summary>
        /// Previews an array on this outline without storing it.
        /// </summary>
        public List<List<Vector2>> GetZhenLieRect(int mirror, int lie, int hang, int lie_magin, int hang_magin)
        {
            if (zhenlie == null) return null;
            return zhenlie.GetZhenLieRect(mirror, lie, hang, lie_magin, hang_magin);
        }

        public List<List<Vector2>> GetZhenLieRing(int mirror, int r, int n)
        {
            if (zhenlie == null) return null;
            return zhenlie.GetZhenLieRing(mirror, r, n);
        }

        /// <summary>
        /// Stores the array in the opening's data and rebuilds the outline and its copies.
        /// </summary>
        public void SetRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
        {
            if (zhenlie == null) return;
            zhenlie.SetRectArray(mirror, lie, hang, lie_magin, hang_magin);
            InitPolygon();
        }

        public void SetRingArray(int mirror, int r, int n)
        {
            if (zhenlie == null) return;
            zhenlie.SetRingArray(mirror, r, n);
            InitPolygon();
        }

        /// <summary>
        /// Drops the array, keeping the opening itself.
        /// </summary>
        public void CtrlDeleteZhenLie()
        {
            if (database == null) return;
            database.zl = null;
            InitPolygon();
        }
    }
}
