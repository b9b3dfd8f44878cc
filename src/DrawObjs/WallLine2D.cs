/*
 * Draws one wall in a 2D plan view and works out how dragging that wall sideways reshapes the
 * walls joined to it. From a WallInfo it builds the fill, edge lines, dashed centre line, endpoint
 * markers, a ray box and two endpoint control points. start_walls and end_walls are the neighbour
 * lists at the two ends, and they are held by reference. GetInterWalls and GetYanShenWall write
 * move_line_path_start/end onto neighbour objects, and GetXFPoint reads those fields later in the
 * same move. Move drives a drag in a fixed order: GetMoveInfo computes the new ends, the walls to
 * delete, the lines to add and the neighbour ends to shift, CheckPoint vets every new point, and
 * only then are centre lines rewritten and the batch passed to LayerInfo.ChangeComprehensive.
 * GetCenterLineLenth separately converts a length measured along an edge line into the matching
 * centre-line length.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using Data.House.Client;
using UnityEngine;

// 墙线
namespace DrawObjs
{
    public class WallLine2D : DrawObj2D
    {
        //墙体的数据信息
        public WallInfo wall { get; private set; }
        //与墙起点关联的墙线
        public List<WallLine2D> start_walls { get; private set; }
        //与墙终点关联的墙线
        public List<WallLine2D> end_walls { get; private set; }
        //正在移动的墙中线中点所在墙线的起点
        public Vector2 move_line_path_start { get; private set; }
        //正在移动的墙中线中点所在墙线的终点
        public Vector2 move_line_path_end { get; private set; }
        //在拖动的过程中，是否锁定了起点
        public bool b_lock_start { get; private set; }
        /// <summary>
        /// Size used for the two endpoint handles and markers: InitControlInfo and InitDrawInfo
        /// both pass width / 2 = 100. Only the constructor assigns it.
        /// </summary>
        private int width { get; set; }

        /// <summary>
        /// Stores the neighbour lists by reference, not as copies, so later additions or removals
        /// by the owner are seen by the chain walkers and GetCenterLineLenth without rebuilding
        /// this object.
        /// </summary>
        public WallLine2D(WallInfo wall, List<WallLine2D> start_walls, List<WallLine2D> end_walls)
        {
            this.wall = wall;
            this.start_walls = start_walls;
            this.end_walls = end_walls;
            // width must be set before InitInfo runs, because InitControlInfo and InitDrawInfo
            // read it; left at its default of 0, the handles and markers would get size 0.
            width = 200;
            this.InitInfo();
        }
        //初始化画图，控制点，包围盒信息
        public override void InitInfo()
        {
            // Rebuild order is Clear, then drawing data, ray box and control points. The ray-box
            // and control builders add nothing when wall, wall.data or wall.data.line is missing;
            // InitDrawInfo needs only wall.
            this.Clear();
            this.InitDrawInfo();
            this.InitRayBoundsInfo();
            this.InitControlInfo();
        }
        //获取相关的预制物
        public override List<object> GetPrtObjs()
        {
            // Returns at most one object, the wall's data; a missing wall or data gives an empty
            // list rather than null.
            List<object> datas = new List<object>();
            if (wall == null)
            {
                return datas;
            }
            if(wall.data == null)
            {
                return datas;
            }
            datas.Add(wall.data);
            return datas;
        }
        public void ChangeLockStart()
        {
            // Flips which end GetCenterLineLenth treats as fixed. When true the start is held and
            // lengths are resolved against end_walls; otherwise they are resolved against
            // start_walls.
            b_lock_start = !b_lock_start;
        }
        //绘制中心线
        protected void DrawCenterLine(Vector2 p1, Vector2 p2)
        {
            // Splits p1–p2 into 100-unit dashes with 100-unit gaps, one dash per whole 200-unit
            // period, then adds one closing segment from the start of the last partial period to
            // p2. Example: a 450 line gives dashes 0–100 and 200–300 plus a tail 400–450. A 550
            // line gives the same dashes and a solid 400–550 tail. A 400 line gives a zero-length
            // tail at p2.
            List<List<Vector2>> linelist = new List<List<Vector2>> { };
            //每一段实线的长度
            float ShiXianlen = 100;
            //一个单元虚线的长度
            float XuXianLen = 100;
            // This local width hides the width property inside this method, so the handle size
            // does not affect the centre-line stroke.
            float width = 5555;
            //得到原始的距离
            float dis = Vector2.Distance(p1, p2);
            //单位化
            Vector2 dir = (p2 - p1);
            // When p1 equals p2, dis is 0 and allcount is 0, so only the single p1–p2 tail segment
            // is emitted.
            dir.Normalize();
            //计算可以分成几块
            float tmpcount = dis / (ShiXianlen + XuXianLen);
            //实际组成图形的线块
            int allcount = (int)(tmpcount);
            //循环画图
            for (int i = 0; i < allcount; ++i)
            {
                //起点
                Vector2 s = p1 + dir * i * (ShiXianlen + XuXianLen);
                //终点
                Vector2 e = s + dir * ShiXianlen;
                linelist.Add(new List<Vector2> { s, e });
            }
            //计算结尾
            Vector2 s1 = p1 + dir * allcount * (ShiXianlen + XuXianLen);
            linelist.Add(new List<Vector2> { s1, p2 });
            // All dashes and the tail go into one default-layer entry as a single line list.
            AddDrawInfoToDefault(DrawColorType.color_black255, linelist, width);
        }
        //初始化画图信息
        private void InitDrawInfo()
        {
            if (wall == null)
            {
                return;
            }
            // The dashed line follows l_center, not data.line, so it shows whatever Move last
            // wrote into l_center.
            if (wall.l_center != null)
            {
                //绘制虚线
                DrawCenterLine(wall.l_center.start, wall.l_center.end);
            }
            // The default fill depends on data.type: type 3 uses color_black222, type 2 gets no
            // default fill, any other type uses color_black100, and null data gives none. The
            // selection-layer fill that follows is added whenever wall exists, whatever its type.
            if (wall.data != null && wall.data.type == 3)
            {
                //绘制底图
                AddDrawInfoToDefault(DrawColorType.color_black222, wall.top_down_vs, wall.top_down_ts, 20000);
            }
            else if (wall.data != null && wall.data.type != 2)
            {
                //绘制底图
                AddDrawInfoToDefault(DrawColorType.color_black100, wall.top_down_vs, wall.top_down_ts, 20000);
            }
            //墙体选中时的显示
            AddDrawInfoToChoose(DrawColorType.color_wall_fill_choose, wall.top_down_vs, wall.top_down_ts, 20000);


            // Each of the six edge lines is drawn only if its getter returns non-null. The getter
            // is called twice per edge, once for the test and once to fetch the paths.
            if (wall.GetShowLineLeftDown() != null)
            {
                //左下墙边
                AddDrawInfoToDefault(DrawColorType.color_black255, wall.GetShowLineLeftDown().GetPaths(), 20000);
            }
            if (wall.GetShowLineDown() != null)
            {
                //下墙边
                AddDrawInfoToDefault(DrawColorType.color_black255, wall.GetShowLineDown().GetPaths(), 20000);
            }
            if (wall.GetShowLineRightDown() != null)
            {
                //右下墙边
                AddDrawInfoToDefault(DrawColorType.color_black255, wall.GetShowLineRightDown().GetPaths(), 20000);
            }

            if (wall.GetShowLineRightUp() != null)
            {
                //右上墙边
                AddDrawInfoToDefault(DrawColorType.color_black255, wall.GetShowLineRightUp().GetPaths(), 20000);
            }
            if (wall.GetShowLineUp() != null)
            {
                //上墙边
                AddDrawInfoToDefault(DrawColorType.color_black255, wall.GetShowLineUp().GetPaths(), 20000);
            }
            if (wall.GetShowLineLeftUp() != null)
            {
                //左上墙边
                AddDrawInfoToDefault(DrawColorType.color_black255, wall.GetShowLineLeftUp().GetPaths(), 20000);
            }


            // The endpoint markers go only on the selection layer. Each is built by GetPoint2D
            // around the data line's start or end, with size width / 2 = 100, into fresh vertex
            // and index lists.
            if (wall.data != null && wall.data.line != null)
            {
                List<Vector2> paths1 = new List<Vector2>();
                List<int> ts1 = new List<int>();
                GetPoint2D(wall.data.line.start.ToVector2(), width / 2, ref paths1, ref ts1);
                AddDrawInfoToChoose(DrawColorType.color_icon_choose, paths1, ts1, 20000);

                List<Vector2> paths2 = new List<Vector2>();
                List<int> ts2 = new List<int>();
                GetPoint2D(wall.data.line.end.ToVector2(), width / 2, ref paths2, ref ts2);
                AddDrawInfoToChoose(DrawColorType.color_icon_choose, paths2, ts2, 20000);
            }
        }
        //初始化绿色包围盒子
        private void InitRayBoundsInfo()
        {
            if (wall == null)
            {
                return;
            }
            if(wall.data == null)
            {
                return;
            }
            if(wall.data.line == null)
            {
                return;
            }
            // The ray box is centred between the two wall faces rather than on data.line.
            // thickness reaches toward the leftpup1 side and thickness_down toward the other side,
            // so averaging the two face points shifts the line by (thickness − thickness_down) / 4
            // toward leftpup1. Example: thickness 240 and thickness_down 120 give an offset of 30.
            float distance = 25f;
            Vector2 s1 = new Vector2(wall.data.line.start.x, wall.data.line.start.y);
            Vector2 e1 = new Vector2(wall.data.line.end.x, wall.data.line.end.y);
            Vector2 dir1 = e1 - s1;
            dir1.Normalize();
            //左正上方
            Vector2 leftpup1 = GeometryHelper.Rotate(dir1, 90);
            leftpup1.Normalize();
            // Integer division: thickness 241 with thickness_down 120 gives wlen1 = 180, not
            // 180.5, and the later wlen1 / 2 truncates again.
            int wlen1 = (wall.data.thickness + wall.data.thickness_down) / 2;
            s1 = (s1 + leftpup1.normalized * wall.data.thickness / 2 + s1 - leftpup1.normalized * wall.data.thickness_down / 2) / 2;
            e1 = (e1 + leftpup1.normalized * wall.data.thickness / 2 + e1 - leftpup1.normalized * wall.data.thickness_down / 2) / 2;
            // Passes a quarter of the summed thicknesses, rounded down (90 for 240 and 120), along
            // with the shifted s1–e1 line.
            AddRayObj(s1, e1, wlen1 / 2, distance);
        }
        //初始化控制器raycast 信息
        private void InitControlInfo()
        {
            if (wall == null)
            {
                return;
            }
            if(wall.data == null)
            {
                return;
            }
            if(wall.data.line == null)
            {
                return;
            }
            // Adds one orthographic control point at each end of data.line, typed wall_start and
            // wall_end. Each gets a ray object of size width / 2 = 100 and distance 25, placed on
            // the raw endpoints rather than the shifted ray-box line.
            float distance = 25f;
            float ctllenth = width;
            Vector2 s1 = new Vector2(wall.data.line.start.x, wall.data.line.start.y);
            Vector2 e1 = new Vector2(wall.data.line.end.x, wall.data.line.end.y);
            AddCtlObjOrthographic(ControlPointType.wall_start, 0).AddRayObj(s1, ctllenth / 2, distance);
            AddCtlObjOrthographic(ControlPointType.wall_end, 0).AddRayObj(e1, ctllenth / 2, distance);
        }
        //得到中心线的长度
        public int GetCenterLineLenth(LineOpen line, int len)
        {
            // Converts a length measured along one displayed edge into the matching centre-line
            // length, adjusting the end opposite the one b_lock_start holds. Missing wall data or
            // a null line returns len unchanged.
            if (wall == null || wall.data == null || wall.data.line == null)
            {
                return len;
            }
            if (line == null)
            {
                return len;
            }
            // These defaults stay in force when line is neither the down edge nor the up edge,
            // pairing the edge start/end with the data start/end in their own order.
            Vector2 p1 = line.start;
            Vector2 p2 = line.end;
            Vector2 o1 = wall.data.line.start.ToVector2();
            Vector2 o2 = wall.data.line.end.ToVector2();
            List<WallLine2D> xgls = null;
            //通过添加墙的起点去追
            if (b_lock_start)
            {
                // With the start locked, p2 and o2 are the moving ends and end_walls are searched.
                // The down edge is read in its own order; the up edge is read with start and end
                // swapped while o1/o2 stay in data order.
                if (line == wall.GetShowLineDown())
                {
                    p1 = line.start;
                    p2 = line.end;
                    o1 = wall.data.line.start.ToVector2();
                    o2 = wall.data.line.end.ToVector2();
                }
                else if (line == wall.GetShowLineUp())
                {
                    p1 = line.end;
                    p2 = line.start;
                    o1 = wall.data.line.start.ToVector2();
                    o2 = wall.data.line.end.ToVector2();
                }
                xgls = end_walls;
            }
            else
            {
                // Unlocked, the roles flip: o1/o2 run from the data end to the data start, the
                // down edge is read reversed, the up edge is read in its own order, and
                // start_walls are searched.
                if (line == wall.GetShowLineDown())
                {
                    p1 = line.end;
                    p2 = line.start;
                    o1 = wall.data.line.end.ToVector2();
                    o2 = wall.data.line.start.ToVector2();
                }
                else if (line == wall.GetShowLineUp())
                {
                    p1 = line.start;
                    p2 = line.end;
                    o1 = wall.data.line.end.ToVector2();
                    o2 = wall.data.line.start.ToVector2();
                }
                xgls = start_walls;
            }
            // Each neighbour is tried against its down edge, then against its up edge read
            // reversed, and the first CheckLength that succeeds decides len. If none succeeds, len
            // comes back exactly as passed in.
            if (xgls.Count != 0)
            {
                for (int i = 0; i < xgls.Count; ++i)
                {
                    WallLine2D xg = xgls[i];
                    if (xg == null)
                    {
                        continue;
                    }
                    // CheckLength also receives the neighbour's l_center endpoints, so a neighbour
                    // must have its data line, both edges and l_center to take part.
                    if (xg.wall == null || xg.wall.data == null || xg.wall.data.line == null)
                    {
                        continue;
                    }
                    if (xg.wall.GetShowLineDown() == null)
                    {
                        continue;
                    }
                    if (xg.wall.GetShowLineUp() == null)
                    {
                        continue;
                    }
                    if (CheckLength(p1, p2, o1, o2,
                    xg.wall.GetShowLineDown().start, xg.wall.GetShowLineDown().end,
                    xg.wall.l_center.start, xg.wall.l_center.end, xg.wall.data.thickness, ref len))
                    {
                        return len;
                    }
                    if (CheckLength(p1, p2, o1, o2,
                    xg.wall.GetShowLineUp().end, xg.wall.GetShowLineUp().start,
                    xg.wall.l_center.start, xg.wall.l_center.end, xg.wall.data.thickness, ref len))
                    {
                        return len;
                    }
                }
            }
            else
            {
                len += Mathf.RoundToInt(Vector2.Distance(o2, o1) - Vector2.Distance(p2, p1));
            }
            return len;
        }
        /// <summary>
        /// Resolves len against one neighbour edge. bd_p/dp are the fixed and moving ends of this
        /// wall's edge, c_bd_p/c_dp the matching centre points, d_v1/d_v2 the neighbour's edge and
        /// c_v1/c_v2 its centre line. It returns false and leaves len alone unless dp coincides
        /// with one end of the neighbour's edge.
        /// </summary>
        private bool CheckLength(Vector2 bd_p, Vector2 dp,
            Vector2 c_bd_p, Vector2 c_dp,
            Vector2 d_v1, Vector2 d_v2,
        Vector2 c_v1, Vector2 c_v2, int thickness, ref int len)
        {
            if (!GeometryHelper.CheckEqual(dp, d_v1, 1) && !GeometryHelper.CheckEqual(dp, d_v2, 1))
            {
                return false;
            }
            Vector2 jd_dq = Vector2.zero;
            Vector2 jd_dp = Vector2.zero;
            // jd_dq is where this edge's line meets the neighbour's edge line, and jd_dp is where
            // it meets the neighbour's centre line. If either call fails, the plain
            // centre-minus-edge adjustment is applied and the call still counts as a success.
            bool r = GeometryHelper.CheckStraightIntersect(bd_p, dp, d_v1, d_v2, ref jd_dq, 0.01f);
            bool j = GeometryHelper.CheckStraightIntersect(bd_p, dp, c_v1, c_v2, ref jd_dp, 0.01f);
            if (!r || !j)
            {
                len += Mathf.RoundToInt(Vector2.Distance(c_dp, c_bd_p) - Vector2.Distance(dp, bd_p));
                return true;
            }
            // jdp_dq points from the centre-line crossing toward the edge crossing, and it decides
            // below which of the two tangent directions is kept.
            Vector2 jdp_dq = jd_dq - jd_dp;
            jdp_dq.Normalize();
            Vector2 dir_out = dp - bd_p;
            dir_out.Normalize();
            // ck is the point len along this edge from its fixed end, which is the current
            // position of the moving end.
            Vector2 ck = bd_p + dir_out * len;
            Vector2 p1;
            // p1 is the neighbour's centre end opposite the matched one: if dp equals d_v1, c_v2
            // is used, otherwise c_v1.
            if (GeometryHelper.CheckEqual(dp, d_v1, 1))
            {
                p1 = c_v2;
            }
            else
            {
                p1 = c_v1;
            }
            // A line from p1 tangent to a circle of radius thickness / 2 around ck meets the
            // radius at ck at an angle of acos(r / distance) from p1 − ck. Example: thickness 200
            // and distance 200 give 0.5 and 60 degrees. The ratio is clamped to [-1, 1], so when
            // ck lies closer to p1 than r, the angle becomes 0.
            float distance = Vector2.Distance(p1, ck);
            ///求夹角
            float otherangle = thickness * 0.5f / distance;
            if (otherangle > 1)
            {
                otherangle = 1;
            }
            if (otherangle < -1)
            {
                otherangle = -1;
            }
            // Mathf.Acos returns radians; this converts to degrees, the unit passed to Rotate
            // elsewhere in this file (90).
            float angle = Mathf.Acos(otherangle) * 180 / 3.1415926f;
            Vector2 p_ck = p1 - ck;
            p_ck.Normalize();
            // The two candidate directions lie either side of p_ck. The one with the smaller
            // unsigned angle to jdp_dq is kept, and pk_1 wins ties.
            Vector2 pk_1 = GeometryHelper.Rotate(p_ck, angle);
            Vector2 pk_2 = GeometryHelper.Rotate(p_ck, -1 * angle);
            Vector2 dir = pk_1;
            //选中的边
            if (Vector2.Angle(pk_1, jdp_dq) > Vector2.Angle(pk_2, jdp_dq))
            {
                dir = pk_2;
            }
            dir.Normalize();
            // po is the tangent point on the circle. The line p1–po is intersected with this
            // wall's centre line, and len becomes the centre-line distance from c_bd_p to that
            // crossing; no crossing returns false with len unchanged.
            Vector2 po = ck + dir * thickness * 0.5f;
            Vector2 px = Vector2.zero;
            if (GeometryHelper.CheckStraightIntersect(p1, po, c_bd_p, c_dp, ref px, 0.01f))
            {
                len = Mathf.RoundToInt(Vector2.Distance(c_bd_p, px));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Among the walls in ws that have a data-line end at prve_e, returns the one with the
        /// smallest AngleFromTo from dir1 (from prve_e back toward prve_s) to dir2 (along the
        /// candidate away from prve_e). The start value of 360 means a candidate wins only below
        /// 360, ties keep the earliest, and no match gives null.
        /// </summary>
        private static WallLine2D GetNi(Vector2 prve_s, Vector2 prve_e, Vector2 movedir, List<WallLine2D> ws)
        {
            WallLine2D w = null;
            Vector2 dir1 = prve_s - prve_e;
            dir1.Normalize();
            //得到最小值
            float angle = 360;
            for (int j = 0; j < ws.Count; ++j)
            {
                WallLine2D xg = ws[j];
                if (xg == null || xg.wall == null || xg.wall.data == null || xg.wall.data.line == null)
                {
                    continue;
                }
                Vector2 dir2 = Vector2.zero;
                if (GeometryHelper.CheckEqual(prve_e, xg.wall.data.line.start.ToVector2(), 1))
                {
                    dir2 = xg.wall.data.line.end.ToVector2() - prve_e;
                }
                else if (GeometryHelper.CheckEqual(prve_e, xg.wall.data.line.end.ToVector2(), 1))
                {
                    dir2 = xg.wall.data.line.start.ToVector2() - prve_e;
                }
                else
                {
                    continue;
                }
                dir2.Normalize();
                float angle_d1 = GeometryHelper.AngleFromTo(dir1, dir2);
                if (angle_d1 < angle)
                {
                    angle = angle_d1;
                    w = xg;
                }
            }
            return w;
        }

        /// <summary>
        /// Builds a chain in walls from GetNi's picks. Each step continues from the far end of the
        /// picked wall, using end_walls when it was entered at its start and start_walls when
        /// entered at its end. Recursion stops at null or at a wall already in walls, which also
        /// ends walks around closed loops.
        /// </summary>
        private static void GetNis(Vector2 prve_s, Vector2 prve_e, Vector2 movedir, List<WallLine2D> ws, ref List<WallLine2D> walls)
        {
            WallLine2D w = GetNi(prve_s, prve_e, movedir, ws);
            if (w == null)
            {
                return;
            }
            if (walls.Contains(w))
            {
                return;
            }
            walls.Add(w);
            // GetNi only picks walls with an end at prve_e, so one of these two branches applies.
            if (GeometryHelper.CheckEqual(prve_e, w.wall.data.line.start.ToVector2(), 1))
            {
                GetNis(w.wall.data.line.start.ToVector2(), w.wall.data.line.end.ToVector2(), movedir, w.end_walls, ref walls);
            }
            else if (GeometryHelper.CheckEqual(prve_e, w.wall.data.line.end.ToVector2(), 1))
            {
                GetNis(w.wall.data.line.end.ToVector2(), w.wall.data.line.start.ToVector2(), movedir, w.start_walls, ref walls);
            }
        }

        /// <summary>
        /// Same selection as GetNi, except the arguments to AngleFromTo are passed as dir2 then
        /// dir1.
        /// </summary>
        private static WallLine2D GetShun(Vector2 prve_s,
            Vector2 prve_e,
            Vector2 movedir,
            List<WallLine2D> ws)
        {
            WallLine2D w = null;
            Vector2 dir1 = prve_s - prve_e;
            dir1.Normalize();
            //得到最小值
            float angle = 360;
            for (int j = 0; j < ws.Count; ++j)
            {
                WallLine2D xg = ws[j];
                if (xg == null || xg.wall == null || xg.wall.data == null || xg.wall.data.line == null)
                {
                    continue;
                }
                Vector2 dir2 = Vector2.zero;
                if (GeometryHelper.CheckEqual(prve_e, xg.wall.data.line.start.ToVector2(), 1))
                {
                    dir2 = xg.wall.data.line.end.ToVector2() - prve_e;
                }
                else if (GeometryHelper.CheckEqual(prve_e, xg.wall.data.line.end.ToVector2(), 1))
                {
                    dir2 = xg.wall.data.line.start.ToVector2() - prve_e;
                }
                else
                {
                    continue;
                }
                dir2.Normalize();
                float angle_d1 = GeometryHelper.AngleFromTo(dir2, dir1);
                if (angle_d1 < angle)
                {
                    angle = angle_d1;
                    w = xg;
                }
            }
            return w;
        }
        /// <summary>
        /// Same chain walk as GetNis, but each step is chosen by GetShun; walls receives the walls
        /// in the order walked.
        /// </summary>
        private static void GetShuns(Vector2 prve_s, Vector2 prve_e, Vector2 movedir, List<WallLine2D> ws, ref List<WallLine2D> walls)
        {
            WallLine2D w = GetShun(prve_s, prve_e, movedir, ws);
            if (w == null)
            {
                return;
            }
            if (walls.Contains(w))
            {
                return;
            }
            walls.Add(w);
            if (GeometryHelper.CheckEqual(prve_e, w.wall.data.line.start.ToVector2(), 1))
            {
                GetShuns(w.wall.data.line.start.ToVector2(), w.wall.data.line.end.ToVector2(), movedir, w.end_walls, ref walls);
            }
            else if (GeometryHelper.CheckEqual(prve_e, w.wall.data.line.end.ToVector2(), 1))
            {
                GetShuns(w.wall.data.line.end.ToVector2(), w.wall.data.line.start.ToVector2(), movedir, w.start_walls, ref walls);
            }
        }
        /// <summary>
        /// Set by GetInterWalls and GetYanShenWall to record which end the drag chain entered this
        /// wall from and which end it left by; GetXFPoint reads both later in the same move.
        /// </summary>
        public void SetMoveLinePathStart(Vector2 v)
        {
            move_line_path_start = v;
        }
        public void SetMoveLinePathEnd(Vector2 v)
        {
            move_line_path_end = v;
        }
        /// <summary>
        /// Computes the result of dragging this wall to cur_pos_mm without touching centre lines.
        /// The new ends come back in cur_start/cur_end, and GetXFPoint appends to deletes,
        /// newlines, change_start and change_end for each end, start first. Path fields on
        /// neighbours are written along the way, and missing wall data returns with all outputs
        /// untouched.
        /// </summary>
        public void GetMoveInfo(Vector2 cur_pos_mm, Vector2 dragdown_mm,
            ref Vector2 cur_start, ref Vector2 cur_end,
            ref List<WallLine2D> deletes,
            ref List<List<Vector2>> newlines,
            ref Dictionary<WallLine2D, Vector2> change_start,
            ref Dictionary<WallLine2D, Vector2> change_end)
        {
            if (this.wall == null)
            {
                return;
            }
            if (wall.data == null)
            {
                return;
            }
            if (wall.data.line == null)
            {
                return;
            }
            //线的方向
            Vector2 move_dir_old = (wall.data.line.end.ToVector2() - wall.data.line.start.ToVector2());
            move_dir_old.Normalize();
            //求传入方向与移动方向的夹角，如果小于九十度那么方向与垂线同向，否则反向
            Vector2 movedir = GeometryHelper.Rotate(move_dir_old, 90);
            movedir.Normalize();
            //墙体中点
            Vector2 c_pos = (wall.data.line.end.ToVector2() + wall.data.line.start.ToVector2()) * 0.5f;
            Vector2 dir_c_pos = cur_pos_mm - c_pos;
            dir_c_pos.Normalize();
            float angle_f = Vector2.Angle(dir_c_pos, movedir);
            Vector2 dis_f = movedir;
            //与垂线方向相反
            if (angle_f <= 180 && angle_f > 90)
            {
                dis_f = -movedir;
            }
            //等于九十度以墙体中点为圆心向鼠标进行移动
            else if (angle_f == 90)
            {
                // The cursor lies exactly along the wall's own direction from its midpoint. A wall
                // with no neighbours is translated by the raw drag delta; a connected wall keeps
                // its ends, and no lists are filled.
                if (start_walls.Count == 0 && end_walls.Count == 0)
                {
                    Vector2 dir = cur_pos_mm - dragdown_mm;
                    cur_start = wall.data.line.start.ToVector2() + dir;
                    cur_end = wall.data.line.end.ToVector2() + dir;
                }
                else
                {
                    cur_start = wall.data.line.start.ToVector2();
                    cur_end = wall.data.line.end.ToVector2();
                }
                dis_f = Vector2.zero;
                return;
            }
            List<WallLine2D> start_shun = new List<WallLine2D>();
            List<WallLine2D> end_ni = new List<WallLine2D>();
            // Each end's chain uses the opposite selector depending on the side moved toward:
            // GetShuns at the start and GetNis at the end for the −movedir side, and the reverse
            // otherwise. Each walk starts with prve_s at the far end, so dir1 points from the
            // junction back along this wall.
            if (angle_f > 90)
            {
                //相对于起点
                GetShuns(wall.data.line.end.ToVector2(), wall.data.line.start.ToVector2(), dis_f, start_walls, ref start_shun);
                GetNis(wall.data.line.start.ToVector2(), wall.data.line.end.ToVector2(), dis_f, end_walls, ref end_ni);
            }
            else
            {
                //相对于起点
                GetNis(wall.data.line.end.ToVector2(), wall.data.line.start.ToVector2(), dis_f, start_walls, ref start_shun);
                GetShuns(wall.data.line.start.ToVector2(), wall.data.line.end.ToVector2(), dis_f, end_walls, ref end_ni);
            }
            // len_mm is GeometryHelper.GetDistance of the cursor against the wall's two ends, and
            // dpos_mm offsets both ends by that amount along dis_f.
            float len_mm = GeometryHelper.GetDistance(wall.data.line.start.ToVector2(),
            wall.data.line.end.ToVector2(), cur_pos_mm);
            Vector2 dpos_mm = dis_f * len_mm;
            // The start end is processed first, so its entries and the path fields it writes are
            // already in place when the end is processed; both calls share the same output
            // collections.
            cur_start = GetXFPoint(wall.data.line.start.ToVector2(), wall.data.line.end.ToVector2(),
                 dpos_mm, len_mm, cur_pos_mm, dragdown_mm, start_walls, start_shun, ref deletes, ref newlines, ref change_start, ref change_end);
            cur_end = GetXFPoint(wall.data.line.end.ToVector2(), wall.data.line.start.ToVector2(),
                dpos_mm, len_mm, cur_pos_mm, dragdown_mm, end_walls, end_ni, ref deletes, ref newlines, ref change_start, ref change_end);
        }

        /// <summary>
        /// Walks walls from targetpoint in order, chaining each wall from where the previous one
        /// left off, and stops at the first wall that fails CheckCanInter. It returns the last wall
        /// that passed, with its path fields set. If none passed, walls[0] is returned when its
        /// line crosses the line targetpoint–other, otherwise null.
        /// </summary>
        private static WallLine2D GetYanShenWall(List<WallLine2D> walls,
            Vector2 targetpoint, Vector2 other,
            Vector2 dpos_mm)
        {
            WallLine2D wantwall = null;
            Vector2 p_lj = targetpoint;
            for (int i = 0; i < walls.Count; ++i)
            {
                WallLine2D w = walls[i];
                if (w == null)
                {
                    continue;
                }
                if (w.wall == null)
                {
                    continue;
                }
                if (w.wall.data == null)
                {
                    continue;
                }
                if (w.wall.data.line == null)
                {
                    continue;
                }
                bool b = CheckCanInter(w, p_lj, targetpoint, other, dpos_mm);
                Vector2 temps = w.wall.data.line.start.ToVector2();
                Vector2 tempe = w.wall.data.line.end.ToVector2();
                // Orients the wall so temps is its end at the current chain point p_lj and tempe
                // its far end, which becomes the next chain point.
                if (GeometryHelper.CheckEqual(p_lj, w.wall.data.line.end.ToVector2(), 1))
                {
                    temps = w.wall.data.line.end.ToVector2();
                    tempe = w.wall.data.line.start.ToVector2();
                }
                if (!b)
                {
                    break;
                }
                w.SetMoveLinePathStart(temps);
                w.SetMoveLinePathEnd(tempe);
                wantwall = w;
                p_lj = tempe;
            }
            // In this fallback p_lj is still targetpoint when the first entry failed, so walls[0]
            // is oriented away from targetpoint. A null or incomplete walls[0] returns null even
            // if later entries exist.
            if (wantwall == null && walls.Count > 0)
            {
                WallLine2D w = walls[0];
                if (w == null)
                {
                    return null;
                }
                if (w.wall == null)
                {
                    return null;
                }
                if (w.wall.data == null)
                {
                    return null;
                }
                if (w.wall.data.line == null)
                {
                    return null;
                }
                Vector2 temps = w.wall.data.line.start.ToVector2();
                Vector2 tempe = w.wall.data.line.end.ToVector2();
                if (GeometryHelper.CheckEqual(p_lj, w.wall.data.line.end.ToVector2(), 1))
                {
                    temps = w.wall.data.line.end.ToVector2();
                    tempe = w.wall.data.line.start.ToVector2();
                }
                Vector2 result = Vector2.zero;
                if (GeometryHelper.CheckStraightIntersect(temps, tempe, targetpoint, other, ref result, 0.01f))
                {
                    w.SetMoveLinePathStart(temps);
                    w.SetMoveLinePathEnd(tempe);
                    wantwall = w;
                }
            }
            return wantwall;
        }
        /// <summary>
        /// Decides whether wall w, oriented away from p_lj, heads to the same side of the
        /// targetpoint–other segment as the offset dpos_mm. The vectors are lifted into the XZ
        /// plane with y = 0, so each cross product with the segment direction points straight up or
        /// down, and the two are compared.
        /// </summary>
        private static bool CheckCanInter(WallLine2D w, Vector2 p_lj, Vector2 targetpoint, Vector2 other, Vector2 dpos_mm)
        {
            // ed_u equals other − targetpoint because dpos_mm cancels; the offset matters only
            // through ed_3_dp.
            Vector2 loc_dir1 = targetpoint + dpos_mm;
            Vector2 ed_u = other + dpos_mm - loc_dir1;
            Vector3 ed_3 = new Vector3(ed_u.x, 0, ed_u.y);
            ed_3.Normalize();
            Vector3 ed_3_dp = new Vector3(dpos_mm.x, 0, dpos_mm.y);
            ed_3_dp.Normalize();
            if (w == null)
            {
                return false;
            }
            if (w.wall == null)
            {
                return false;
            }
            if (w.wall.data == null)
            {
                return false;
            }
            if (w.wall.data.line == null)
            {
                return false;
            }
            Vector2 o_s = w.wall.data.line.start.ToVector2();
            Vector2 o_e = w.wall.data.line.end.ToVector2();
            if (GeometryHelper.CheckEqual(p_lj, w.wall.data.line.end.ToVector2(), 1))
            {
                o_s = w.wall.data.line.end.ToVector2();
                o_e = w.wall.data.line.start.ToVector2();
            }
            Vector2 wall_dir = o_e - o_s;
            Vector3 wall_d_3 = new Vector3(wall_dir.x, 0, wall_dir.y);
            wall_d_3.Normalize();
            // Example: segment (0,0)–(1000,0) with dpos (0,300) gives ed_3 = (1,0,0), ed_3_dp =
            // (0,0,1) and result1 = (0,-1,0). A wall from (0,0) to (0,500) gives the same result2
            // and passes; one toward (0,-500) gives (0,1,0) and fails.
            Vector3 result1 = Vector3.Cross(ed_3, ed_3_dp);
            Vector3 result2 = Vector3.Cross(ed_3, wall_d_3);
            result1.Normalize();
            result2.Normalize();
            if (GeometryHelper.CheckEqual(result1, result2, 1))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the same ordered walk and CheckCanInter test as GetYanShenWall, but returns every
        /// wall that passed, in order, each with its path fields set. The first failing wall ends
        /// the walk, and an empty input gives an empty list.
        /// </summary>
        private static List<WallLine2D> GetInterWalls(List<WallLine2D> walls,
            Vector2 targetpoint, Vector2 other,
            Vector2 dpos_mm)
        {
            List<WallLine2D> inter_walls = new List<WallLine2D>();
            Vector2 p_lj = targetpoint;
            for (int i = 0; i < walls.Count; ++i)
            {
                WallLine2D w = walls[i];
                if (w == null)
                {
                    continue;
                }
                if (w.wall == null)
                {
                    continue;
                }
                if (w.wall.data == null)
                {
                    continue;
                }
                if (w.wall.data.line == null)
                {
                    continue;
                }
                bool b = CheckCanInter(w, p_lj, targetpoint, other, dpos_mm);
                Vector2 temps = w.wall.data.line.start.ToVector2();
                Vector2 tempe = w.wall.data.line.end.ToVector2();
                if (GeometryHelper.CheckEqual(p_lj, w.wall.data.line.end.ToVector2(), 1))
                {
                    temps = w.wall.data.line.end.ToVector2();
                    tempe = w.wall.data.line.start.ToVector2();
                }
                if (!b)
                {
                    break;
                }
                w.SetMoveLinePathStart(temps);
                w.SetMoveLinePathEnd(tempe);
                inter_walls.Add(w);
                p_lj = tempe;
            }
            return inter_walls;
        }
        //检测延伸线段与墙面镜像墙是否有交点
        private bool CheckYSXJ(Vector2 targetpoint, Vector2 other, WallLine2D w)
        {
            // Computes no intersection point. It returns false for a missing wall or for one
            // within 5 degrees of the targetpoint–other line in either orientation, and true
            // otherwise. Example: a wall at 3 degrees gives false, one at 90 degrees gives true.
            if (w == null)
            {
                return false;
            }
            if (w.wall == null)
            {
                return false;
            }
            if (w.wall.data == null)
            {
                return false;
            }
            if (w.wall.data.line == null)
            {
                return false;
            }
            Vector2 s = w.wall.data.line.start.ToVector2();
            Vector2 e = w.wall.data.line.end.ToVector2();
            Vector2 dir_yssx = targetpoint - other;
            Vector2 dir_std = s - e;
            float angle_1 = Vector2.Angle(dir_yssx.normalized, dir_std.normalized);
            float angle_2 = Vector2.Angle(-dir_yssx.normalized, dir_std.normalized);
            if (angle_1 < 5 || angle_2 < 5)
            {
                return false;
            }
            return true;
        }
        private Vector2 GetXFPoint(Vector2 targetpoint, Vector2 other,
            Vector2 dpos_mm, float d, Vector2 cur_pos_mm, Vector2 dragdown_mm,
            List<WallLine2D> xls, List<WallLine2D> walls_sn,
            ref List<WallLine2D> deletes,
            ref List<List<Vector2>> newlines,
            ref Dictionary<WallLine2D, Vector2> change_start,
            ref Dictionary<WallLine2D, Vector2> change_end)
        {
            // Returns the new position of one end of the moving wall (targetpoint, with other the
            // opposite end) and records side effects. An end with no neighbours follows the raw
            // drag delta. An end with neighbours but an empty chain gets a new line from its
            // offset position back to targetpoint. Otherwise the chain is searched for a wall the
            // offset line meets.
            Vector2 targetresult = targetpoint;
            //不与墙体相连
            if (xls.Count == 0)
            {
                Vector2 dir = cur_pos_mm - dragdown_mm;
                targetresult = targetpoint + dir;
            }
            //与墙体相连
            else if (walls_sn.Count != 0)
            {
                //获取方向上的相交墙线
                List<WallLine2D> include_walls_sn = GetInterWalls(walls_sn, targetpoint, other, dpos_mm);
                // walls_sn never holds null or incomplete walls, because GetNi skips them, so
                // include_walls_sn is a leading run of walls_sn and index i names the same wall in
                // both.
                bool flag = false;
                int flag_index = -1;
                for (int i = 0; i < include_walls_sn.Count; ++i)
                {
                    WallLine2D xg = include_walls_sn[i];
                    //检测延伸线段与墙面镜像墙是否有交点
                    if (CheckYSXJ(targetpoint, other, xg))
                    {
                        Vector2 zj_s = xg.wall.data.line.start.ToVector2();
                        Vector2 zj_e = xg.wall.data.line.end.ToVector2();
                        Vector2 result_point = Vector2.zero;
                        // A hit needs the offset line, with both ends shifted by dpos_mm, to cross
                        // the wall inside its own segment at a point other than its path end; the
                        // first such wall in chain order wins.
                        if (GeometryHelper.CheckStraightIntersect(targetpoint + dpos_mm, other + dpos_mm, zj_s, zj_e, ref result_point, 0.01f)
                            && GeometryHelper.CheckAtSegment(zj_s, zj_e, result_point, 1)
                            && !GeometryHelper.CheckEqual(result_point, xg.move_line_path_end, 1))
                        {
                            targetresult = result_point;
                            flag = true;
                            flag_index = i;
                            break;
                        }
                    }
                }
                //如果相交了，则删除墙线和墙
                if (flag)
                {
                    //这个循环主要用来使用已经经过调整后的点值
                    bool can_be_del = true;
                    // Walls before the hit become deletion candidates, and the hit wall has its
                    // entry end moved to targetresult. propique is the neighbour list at the end
                    // the chain entered through. Once a branching end sets can_be_del to false,
                    // nothing further is deleted or changed, and a wall whose path start already
                    // equals targetresult is skipped.
                    for (int i = 0; i <= flag_index; ++i)
                    {
                        WallLine2D xg = walls_sn[i];
                        //移动的路径
                        if (xg == null)
                        {
                            continue;
                        }
                        if (xg.wall == null)
                        {
                            continue;
                        }
                        if (xg.wall.data == null)
                        {
                            continue;
                        }
                        if (xg.wall.data.line == null)
                        {
                            continue;
                        }
                        if (GeometryHelper.CheckEqual(targetresult, xg.move_line_path_start, 1))
                        {
                            continue;
                        }
                        bool b1;
                        if (GeometryHelper.CheckEqual(xg.wall.data.line.start.ToVector2(), xg.move_line_path_start, 1))
                        {
                            b1 = true;
                        }
                        else
                        {
                            b1 = false;
                        }
                        List<WallLine2D> propique = null;
                        if (b1)
                        {
                            propique = xg.start_walls;
                        }
                        else
                        {
                            propique = xg.end_walls;
                        }
                        //将原始的点赋值为target
                        if (i == flag_index)
                        {
                            //判断是否两个墙之间的连接是否共线
                            if (i == 0)
                            {
                                // For the first chain wall, when exactly two walls meet at this
                                // end and they are collinear, both have their end at targetpoint
                                // moved to targetresult. Otherwise the chain wall moves only if
                                // its entry end lists at most one wall.
                                if (xls.Count == 2 && CheckCollinear(xls[0], xls[1]))
                                {
                                    for (int m = 0; m < xls.Count; ++m)
                                    {
                                        if (GeometryHelper.CheckEqual(xls[m].wall.data.line.start.ToVector2(), targetpoint, 1))
                                        {
                                            // Dictionary.Add throws if the same wall is already a
                                            // key, including one added by the call for the other
                                            // end of the moving wall.
                                            change_start.Add(xls[m], targetresult);
                                        }
                                        else
                                        {
                                            change_end.Add(xls[m], targetresult);
                                        }
                                    }
                                }
                                else
                                {
                                    if (propique.Count > 1)
                                    {
                                        can_be_del = false;
                                    }
                                    else
                                    {
                                        if (can_be_del)
                                        {
                                            if (b1)
                                            {
                                                change_start.Add(xg, targetresult);
                                            }
                                            else
                                            {
                                                change_end.Add(xg, targetresult);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For a later chain wall, any listed neighbour at its entry end
                                // blocks the move, so only a bare end is pulled to targetresult.
                                if (propique.Count > 0)
                                {
                                    can_be_del = false;
                                }
                                else
                                {
                                    if (can_be_del)
                                    {
                                        if (b1)
                                        {
                                            change_start.Add(xg, targetresult);
                                        }
                                        else
                                        {
                                            change_end.Add(xg, targetresult);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (can_be_del)
                            {
                                if (propique.Count > 1)
                                {
                                    can_be_del = false;
                                }
                                else
                                {
                                    // Earlier chain walls are deleted in order until one whose
                                    // entry end lists more than one neighbour is reached.
                                    deletes.Add(xg);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //底层的移动不管，只管基于延伸线的最上层
                    WallLine2D yswall = GetYanShenWall(walls_sn, targetpoint, other, dpos_mm);
                    //检测相交性
                    if (CheckYSXJ(targetpoint, other, yswall))
                    {
                        // yswall is the last chain wall on the offset side and is not nearly
                        // parallel. Its whole line, not just its segment, is intersected with the
                        // offset line, so the wall may be lengthened to reach targetresult.
                        Vector2 zj_s = yswall.wall.data.line.start.ToVector2();
                        Vector2 zj_e = yswall.wall.data.line.end.ToVector2();
                        Vector2 result = Vector2.zero;
                        //进行相交 修改值
                        if (GeometryHelper.CheckStraightIntersect(targetpoint + dpos_mm, other + dpos_mm, zj_s, zj_e, ref result, 0.01f))
                        {
                            targetresult = result;
                            //更改值
                            bool my_b1 = GeometryHelper.CheckEqual(yswall.wall.data.line.start.ToVector2(), yswall.move_line_path_start, 1);
                            Vector2 wall_dir = yswall.move_line_path_end - yswall.move_line_path_start;
                            wall_dir.Normalize();
                            bool my_b2 = Vector2.Angle(dpos_mm.normalized, wall_dir) < 90;
                            //需要根据方向判断
                            if (my_b1)
                            {
                                if (my_b2)
                                {
                                    change_end.Add(yswall, result);
                                }
                                else
                                {
                                    change_start.Add(yswall, result);
                                }
                            }
                            else
                            {
                                if (my_b2)
                                {
                                    change_start.Add(yswall, result);
                                }
                                else
                                {
                                    change_end.Add(yswall, result);
                                }
                            }
                        }
                        else
                        {
                            // With no crossing, the end moves by the full offset and a new line
                            // joins the offset point to the old point.
                            targetresult = targetpoint + dpos_mm;
                            newlines.Add(new List<Vector2> { targetresult, targetpoint });
                        }
                    }
                    else
                    {
                        // A null or nearly parallel yswall also ends in a new connecting line from
                        // the offset point back to targetpoint.
                        targetresult = targetpoint + dpos_mm;
                        newlines.Add(new List<Vector2> { targetresult, targetpoint });
                    }
                }
            }
            //新增线 目标为这个点
            else
            {
                // An end with neighbours but an empty chain moves by the full offset and gets a
                // connecting line back to its old position.
                targetresult = targetpoint + dpos_mm;
                newlines.Add(new List<Vector2> { targetresult, targetpoint });
            }
            return targetresult;
        }
        //检测两个墙是否共线
        private bool CheckCollinear(WallLine2D w1, WallLine2D w2)
        {
            // Two walls count as collinear when their centre lines share an end and that shared
            // point lies on the segment joining their other two ends. Example: (0,0)–(1000,0) and
            // (1000,0)–(2500,0) share (1000,0), which lies on (0,0)–(2500,0). No shared end gives
            // false.
            if (w1 == null || w1.wall == null || w1.wall.l_center == null)
            {
                return false;
            }
            if (w2 == null || w2.wall == null || w2.wall.l_center == null)
            {
                return false;
            }
            LineOpen l1 = w1.wall.l_center;
            LineOpen l2 = w2.wall.l_center;
            if (GeometryHelper.CheckEqual(l1.start, l2.start, 1))
            {
                return GeometryHelper.CheckAtSegment(l1.end, l2.end, l1.start, 1);
            }
            else if (GeometryHelper.CheckEqual(l1.start, l2.end, 1))
            {
                return GeometryHelper.CheckAtSegment(l1.end, l2.start, l1.start, 1);
            }
            else if (GeometryHelper.CheckEqual(l1.end, l2.start, 1))
            {
                return GeometryHelper.CheckAtSegment(l1.start, l2.end, l1.end, 1);
            }
            else if (GeometryHelper.CheckEqual(l1.end, l2.end, 1))
            {
                return GeometryHelper.CheckAtSegment(l1.start, l2.start, l1.end, 1);
            }
            return false;
        }

        private void AddXiangGuanWall(List<WallLine2D> ws, ref List<WallInfo> xgwall)
        {
            // Appends each non-null neighbour's WallInfo unless it is already present, so a wall
            // reachable through several lists is recorded once.
            for (int i = 0; i < ws.Count; ++i)
            {
                if (ws[i] != null && ws[i].wall != null)
                {
                    if (!xgwall.Contains(ws[i].wall))
                    {
                        xgwall.Add(ws[i].wall);
                    }
                }
            }
        }
        //移动墙体
        public bool Move(SceneControllerBase con, LayerInfo info, Vector2 cur_pos_mm, Vector2 dragdown_mm, int thickness)
        {
            // Applies a drag in a fixed order: compute every effect, validate every new or changed
            // point, and only then mutate. A failed CheckPoint returns false before any l_center
            // is written; success ends with one ChangeComprehensive call and returns true.
            Vector2 start = Vector2.zero;
            Vector2 end = Vector2.zero;
            List<WallLine2D> deletes = new List<WallLine2D>();
            List<List<Vector2>> newlines = new List<List<Vector2>>();
            Dictionary<WallLine2D, Vector2> change_start = new Dictionary<WallLine2D, Vector2>();
            Dictionary<WallLine2D, Vector2> change_end = new Dictionary<WallLine2D, Vector2>();
            //得到(1)移动墙的中心点移动(2)需要删除的墙体(3)应当添加的墙体 已经调整后的点
            GetMoveInfo(cur_pos_mm, dragdown_mm, ref start, ref end, ref deletes, ref newlines, ref change_start, ref change_end);
            //检测添加和改变的点位
            if (!CheckPoint(con, newlines, change_start, change_end))
            {
                return false;
            }
            //相关墙
            List<WallInfo> xgwall = new List<WallInfo>();
            //开始
            List<Data.House.Client.CCenterLine> deletedatas = new List<Data.House.Client.CCenterLine>();
            // Each deleted wall contributes its data and registers its neighbours as affected.
            for (int i = 0; i < deletes.Count; ++i)
            {
                WallLine2D del = deletes[i];
                if (del == null)
                {
                    continue;
                }
                if (del.wall == null)
                {
                    continue;
                }
                if (del.wall.data == null)
                {
                    continue;
                }

                deletedatas.Add(deletes[i].wall.data);
                AddXiangGuanWall(del.start_walls, ref xgwall);
                AddXiangGuanWall(del.end_walls, ref xgwall);
            }
            //计算新的添加的点
            List<LineOpen> new_lines = new List<LineOpen>();
            // Only entries with exactly two points become straight LineOpen lines.
            for (int i = 0; i < newlines.Count; ++i)
            {
                if (newlines[i].Count == 2)
                {
                    LineOpen l = LineOpen.Get(EnumLineType.straight, newlines[i][0], newlines[i][1], "");
                    new_lines.Add(l);
                }
            }
            // All new lines are grouped under the single thickness argument, whatever the moved
            // wall's own thickness.
            Dictionary<int, List<LineOpen>> new_dataes = new Dictionary<int, List<LineOpen>> { };
            new_dataes.Add(thickness, new_lines);
            //开始修改点 1
            Dictionary<LineOpen, Data.House.Client.CCenterLine> c_dataes = new Dictionary<LineOpen, Data.House.Client.CCenterLine>();
            // Neighbour starts are rewritten first, then ends, then this wall. Each rewritten
            // l_center is re-initialised and mapped to its data in c_dataes. Dictionary.Add throws
            // if one l_center appears twice, for example a wall present in both change_start and
            // change_end.
            foreach (var kv in change_start)
            {
                if (kv.Key == null)
                {
                    continue;
                }
                if (kv.Key.wall == null)
                {
                    continue;
                }
                if (kv.Key.wall.l_center == null)
                {
                    continue;
                }
                kv.Key.wall.l_center.start = kv.Value;
                kv.Key.wall.l_center.Init();
                c_dataes.Add(kv.Key.wall.l_center, kv.Key.wall.data);
                AddXiangGuanWall(kv.Key.start_walls, ref xgwall);
                AddXiangGuanWall(kv.Key.end_walls, ref xgwall);
            }
            //修改点位 2
            foreach (var kv in change_end)
            {
                if (kv.Key == null)
                {
                    continue;
                }
                if (kv.Key.wall == null)
                {
                    continue;
                }
                if (kv.Key.wall.l_center == null)
                {
                    continue;
                }
                kv.Key.wall.l_center.end = kv.Value;
                kv.Key.wall.l_center.Init();
                c_dataes.Add(kv.Key.wall.l_center, kv.Key.wall.data);
                AddXiangGuanWall(kv.Key.start_walls, ref xgwall);
                AddXiangGuanWall(kv.Key.end_walls, ref xgwall);
            }
            //修改点位 3
            if (wall != null && wall.l_center != null)
            {
                // This wall's own centre line takes the two ends computed by GetMoveInfo.
                wall.l_center.start = start;
                wall.l_center.end = end;
                wall.l_center.Init();
                c_dataes.Add(wall.l_center, wall.data);
                AddXiangGuanWall(start_walls, ref xgwall);
                AddXiangGuanWall(end_walls, ref xgwall);
            }
            //处理相关大小的墙
            List<CCenterLine> change_datas = new List<CCenterLine>();
            // Affected walls that were neither deleted nor rewritten go into change_datas.
            // ContainsValue scans c_dataes linearly for each one.
            for (int i = 0; i < xgwall.Count; ++i)
            {
                if (xgwall[i] != null)
                {
                    WallInfo xg = xgwall[i];
                    if (xg == null)
                    {
                        continue;
                    }
                    if (xg.data == null)
                    {
                        continue;
                    }
                    if (xg.l_center == null)
                    {
                        continue;
                    }
                    if (!deletedatas.Contains(xg.data) && !c_dataes.ContainsValue(xg.data))
                    {
                        change_datas.Add(xg.data);
                    }
                }
            }

            // Passes deletions, new lines keyed by thickness, rewritten centre lines and affected
            // walls to the layer in a single call.
            info.ChangeComprehensive(deletedatas, new_dataes, c_dataes, change_datas);
            return true;
        }
        public bool CheckPoint(SceneControllerBase con,
            List<List<Vector2>> newlines,
            Dictionary<WallLine2D, Vector2> change_start,
            Dictionary<WallLine2D, Vector2> change_end)
        {
            // A null controller fails outright. Otherwise every point of every new line and every
            // new start or end value must pass con.CheckPoint; the first failure returns false,
            // and empty inputs pass.
            if(con == null)
            {
                return false;
            }
            for (int i = 0; i < newlines.Count; ++i)
            {
                for (int j = 0; j < newlines[i].Count; ++j)
                {
                    if (!con.CheckPoint(newlines[i][j]))
                    {
                        return false;
                    }
                }
            }
            foreach (var kv in change_start)
            {
                if (!con.CheckPoint(kv.Value))
                {
                    return false;
                }
            }
            foreach (var kv in change_end)
            {
                if (!con.CheckPoint(kv.Value))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
