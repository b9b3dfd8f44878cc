/*
 * Flat shapes for hit testing, in units their fields and comments mark as millimetres, each
 * carrying an order_mm taken from y. OrthographicFill tests a point against every stored triangle;
 * OrthographicPolygon triangulates an outline with holes into those same triangle fields, but
 * tests against the outline and holes themselves; OrthographicFillLine only stores line lists.
 */
using ClipperLib;
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicFill : OrthographicObjBase
    {
        public List<Vector2> draw_points_mm { get; protected set; }
        public Vector2? dpos_mm { get; protected set; }
        public List<int> draw_ts { get; protected set; }
        public OrthographicFill() { }
        public OrthographicFill(List<Vector2> draw_points_mm, List<int> draw_ts, int y, Vector2? dpos_mm = null)
        {
            this.draw_points_mm = draw_points_mm;
            this.draw_ts = draw_ts;
            this.dpos_mm = dpos_mm;
            this.order_mm = y;
        }
        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            // A fill missing either its indices or its points never reports a hit.
            if (draw_ts == null) return false;
            if (draw_points_mm == null) return false;
            Vector2 _offset = Vector2.zero;
            if (dpos_mm.HasValue) _offset = dpos_mm.Value;
            #region 三角形填充
            // Indices are read in triplets; the bound Count - 2 drops an incomplete last triplet,
            // so 7 indices test only the triangles at 0 and 3. Each corner is shifted by dpos_mm
            // when set, and a point inside any triangle is a hit.
            for (int i = 0; i < draw_ts.Count - 2; i += 3)
            {
                if (GeometryHelper.CheckInPolygon(new List<Vector2>()
                {draw_points_mm[draw_ts[i]]+ _offset,
                draw_points_mm[draw_ts[i+1]]+ _offset,
                draw_points_mm[draw_ts[i+2]]+ _offset,
                },
                 w_point_mm))
                    return true;
            }
            #endregion
            return false;
        }
    }

    public class OrthographicFillLine : OrthographicObjBase
    {
        public List<List<Vector2>> draw_lines_mm { get; protected set; }//单位mm
        public OrthographicFillLine() { }
        public OrthographicFillLine(List<List<Vector2>> draw_lines_mm, int y)
        {
            this.draw_lines_mm = draw_lines_mm;
            this.order_mm = y;
        }

    }
    public class OrthographicPolygon : OrthographicFill
    {

        public List<Vector2> outs_mm { get; protected set; }
        public List<List<Vector2>> hole_mm { get; protected set; }
        public OrthographicPolygon() { }
        public OrthographicPolygon(List<Vector2> outs_mm, List<List<Vector2>> hole_mm
            , int y
            , Vector2? dpos_mm = null)
        {
            this.outs_mm = outs_mm;
            this.hole_mm = hole_mm;
            this.order_mm = y;//单位mm
            this.dpos_mm = dpos_mm;
            // The fields are assigned first because InitTriangle reads outs_mm and hole_mm.
            InitTriangle();
        }

        protected void InitTriangle()
        {
            // Fills the inherited triangle fields so the polygon can be drawn like a plain fill.
            TriangleInfo info = P2tHelper.GetTriangles(outs_mm, hole_mm);
            draw_points_mm = info.points;
            draw_ts = info.triangles;
        }
        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (outs_mm == null) return false;
            if (draw_points_mm == null) return false;
            // Unlike the base, this test reads the outline and holes directly and adds no dpos_mm;
            // a point inside the outline hits unless it falls inside a hole.
            if (!GeometryHelper.CheckInPolygon(outs_mm, w_point_mm)) return false;
            if (hole_mm != null)
            {
                for (int j = 0; j < hole_mm.Count; j++)
                {
                    //如果在任一hole中，为非
                    if (GeometryHelper.CheckInPolygon(hole_mm[j], w_point_mm))
                        return false;
                }
            }
            return true;
        }
    }
}
