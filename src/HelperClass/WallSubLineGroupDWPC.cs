/*
 * Describes the part of one wall plane's repaired line list that lies between two pos values. The
 * constructor stores the house, wall, plane and range and runs Init once. InitPoints gathers
 * points from the lines between the outermost ones the house does not flag, ordered so pos rises.
 * Init then cuts out the used sub-range, its path and its x limits, and restores the wall's
 * original direction if InitPoints reversed it. Later calls only read these cached results.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HelperClass
{
    public class WallSubLineGroupDWPC : WallSubLineGroupBase
    {
        List<WallSubLine> ls;
        WallSubLine first;
        WallSubLine last;
        int first_index = -1;
        int last_index = -1;
        List<WallSubPoint> points;
        List<WallSubPoint> use_points;
        /// <summary>
        /// Set by InitPoints when the wall's points ran with falling pos, so Init can flip its
        /// results back.
        /// </summary>
        bool b_reverse = false;
        List<Vector2> use_path = null;
        //使用点的起始位置点
        float start_x;
        //使用点的结束位置点
        float end_x;
        public NewHouseOneLayerMng house { get; private set; }
        public NewWallMng wall { get; private set; }
        public NewWallPlaneMng plane { get; private set; }
        /// <summary>
        /// 起始位置点
        /// </summary>
        public int start_pos { get; private set; }
        /// <summary>
        /// 结束位置点
        /// </summary>
        public int end_pos { private get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public WallSubLineGroupDWPC(NewHouseOneLayerMng house, NewWallMng wall, NewWallPlaneMng plane, int start_pos, int end_pos)
        {
            this.house = house;
            this.wall = wall;
            this.plane = plane;
            this.start_pos = start_pos;
            // Init runs only here, so assigning end_pos later does not recompute the cached
            // points, path or x limits.
            this.end_pos = end_pos;
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            InitPoints();
            // start_x and end_x are measured on the pos-ascending points, before any reversal.
            start_x = WallSubPoint.FindX(points, start_pos);
            end_x = WallSubPoint.FindX(points, end_pos);
            float len = WallSubPoint.FindLength(points);
            use_points = WallSubPoint.FindLastPoints(points, start_pos, end_pos);
            use_path = WallSubPoint.ToPaths(use_points);
            // Mirrors the x limits across the total length when the wall runs backwards. Example:
            // len 500, start_x 100, end_x 300 become 200 and 400. The point lists and path are
            // reversed back to the wall's order.
            if (b_reverse)
            {
                float buf = start_x;
                start_x = (float)(len - end_x);
                end_x = (float)(len - buf);
                points.Reverse();
                use_points.Reverse();
                use_path.Reverse();
            }
        }

        private void InitPoints()
        {
            if (house == null || wall == null || plane == null)
            {
                return;
            }
            ls = wall.FindWallSubLineRepair(plane);
            if (ls == null)
            {
                return;
            }
            // Lines outside the first and last unflagged ones are left out; flagged lines between
            // them still contribute points.
            WallSubLine.FindWallSubLineFirstLast(house, ls, ref first, ref first_index, ref last, ref last_index);
            if (first == null ||
                first_index == -1 ||
                last == null ||
                last_index == -1)
            {
                return;
            }
            points = new List<WallSubPoint>();
            // Each line's start plus the last line's end, so n non-null lines yield n + 1 points.
            for (int i = first_index; i <= last_index; i++)
            {
                WallSubLine w = ls[i];
                if (w != null)
                {
                    points.Add(w.start);
                    if (i == last_index)
                    {
                        points.Add(w.end);
                    }
                }
            }
            if (points == null || points.Count < 2)
            {
                return;
            }
            WallSubPoint m1 = points[0];
            WallSubPoint m2 = points[points.Count - 1];
            b_reverse = false;
            // Ensures points run from low to high pos; e.g. pos 80 at the front and 20 at the back
            // triggers the reverse.
            if (m1.pos > m2.pos)
            {
                points.Reverse();
                b_reverse = true;
            }
        }

        /// <summary>
        /// 获取基础平面上的第一个可用点
        /// </summary>
        public Vector2? GetPlaneFirstPoint()
        {
            if (points == null || points.Count == 0)
            {
                return null;
            }
            return points[0].v;
        }
        /// <summary>
        /// 获取基础平面上的最后一个可用点
        /// </summary>
        public Vector2? GetPlaneLastPoint()
        {
            if (points == null || points.Count == 0)
            {
                return null;
            }
            return points[points.Count - 1].v;
        }
        /// <summary>
        /// 获取基础平面上的第一个使用点
        /// </summary>
        public Vector2? GetPlaneUseFirstPoint()
        {
            if (use_points == null || use_points.Count == 0)
            {
                return null;
            }
            return use_points[0].v;
        }
        /// <summary>
        /// 获取基础平面上的最后一个使用点
        /// </summary>
        public Vector2? GetPlaneUseLastPoint()
        {
            if (use_points == null || use_points.Count == 0)
            {
                return null;
            }
            return use_points[use_points.Count - 1].v;
        }

        /// <summary>
        /// 获取使用的点
        /// </summary>
        public override List<WallSubPoint> GetUsePoints()
        {
            return use_points;
        }

        /// <summary>
        /// 获取使用的路径点
        /// </summary>
        public List<Vector2> GetUsePaths()
        {
            return use_path;
        }

        /// <summary>
        /// 查找中心点
        /// </summary>
        public bool FindUseCenter(ref Vector2 point, ref Vector2 normal)
        {
            if (use_points == null || use_points.Count < 2)
            {
                return false;
            }
            WallSubPoint v1 = use_points[0];
            WallSubPoint v2 = use_points[use_points.Count - 1];
            // Integer midpoint of the first and last use pos, e.g. 10 and 25 give 17; the point
            // and normal at that pos come from WallSubPoint.FindLastPointAndNormal.
            int pos = (v1.pos + (v2.pos)) / 2;
            return WallSubPoint.FindLastPointAndNormal(use_points, pos, ref point, ref normal);
        }

        public List<WallSubLine> FindUseLines()
        {
            // Returns the stored lines between the first and last unflagged ones, in the list's
            // own order even when the points were reversed.
            List<WallSubLine> kls = new List<WallSubLine>();
            if (ls == null || first_index < 0 || last_index < 0)
            {
                return kls;
            }
            // If InitPoints stopped before finding indices, both stay -1 and no lines are
            // returned.
            for (int i = first_index; i <= last_index; i++)
            {
                WallSubLine w = ls[i];
                if (w != null)
                {
                    kls.Add(w);
                }
            }
            return kls;
        }

        /// <summary>
        /// 查找洞的开始和结束点
        /// </summary>
        public bool FindHoleStartEndX(NewWallPlaneMng target, ref float start_x, ref float end_x)
        {
            if (target == null)
            {
                return false;
            }
            // Answers only for its own plane; the x values are the mirrored ones when the wall was
            // reversed.
            if (plane == null || plane != target)
            {
                return false;
            }
            start_x = this.start_x;
            end_x = this.end_x;
            return true;
        }

        /// <summary>
        /// 绘制线Debug
        /// </summary>
        public void DrawDebug(Color c)
        {
            if (use_path == null || use_path.Count < 2)
            {
                return;
            }
            // Each segment is lifted to 3D by V32Helper and scaled down by 1000. Its colour is c
            // times (i + 1) / Count, so segments brighten toward the end of the path.
            for (int i = 0; i < use_path.Count - 1; i++)
            {
                Vector2 s = use_path[i];
                Vector2 e = use_path[i + 1];
                Debug.DrawLine(
                    V32Helper.Vector2ToVector3UpDown(s, 4000f) / 1000,
                    V32Helper.Vector2ToVector3UpDown(e, 4000f) / 1000,
                    c / use_path.Count * (i + 1));
            }
        }
    }
}
