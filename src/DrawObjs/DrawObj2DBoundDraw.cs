/*
 * Builds an oriented bounding box for a 2D outline, given two axes right2 and forward2, and turns
 * it into draw items and control handles. Init measures the outline's spans across each axis to
 * get the half sizes, the center c, four corners, four edge midpoints, an anchor point and the
 * area. InitInfoBounds calls Init and then registers the fill, outline, per-subtype decoration,
 * eight resize handles, a lock square at the anchor and a rotate control. Dragging works from
 * captured state: the DragBound*Begin methods store the corners that GetBL later uses to turn a
 * cursor position into signed scale factors. MoveTransformDrag needs old_pol, old_center and
 * old_angel set beforehand; it asks AdsorptionMove for a snapped offset and angle and then
 * rebuilds the whole box from the moved outline.
 */
using System.Collections.Generic;
using UnityEngine;
using Tool;

namespace DrawObjs
{
    /// <summary>
    /// Base for 2D objects drawn with an oriented bounding box. Every geometric property here is
    /// recomputed together in Init, so the corners, center and sizes always describe the same
    /// outline.
    /// </summary>
    public class DrawObj2DBoundDraw : DrawObj2Dnew
    {
        /// <summary>
        /// Horizontal anchor selector read by GetAnchor: 0 gives the middle column, 1 the left
        /// column, 2 the right column. Any other value makes the anchor Vector2.zero.
        /// </summary>
        public int anchor_left_right
        {
            get;
            protected set;
        }
        /// <summary>
        /// Vertical anchor selector read by GetAnchor: 0 gives the middle row, 1 the up row, 2 the
        /// down row. Any other value makes the anchor Vector2.zero.
        /// </summary>
        public int anchor_forward_back
        {
            get;
            protected set;
        }
        /// <summary>
        /// Box center: the point where the outline's center line parallel to right2 meets its
        /// center line parallel to forward2.
        /// </summary>
        public Vector2 c
        {
            get;
            protected set;
        }
        /// <summary>
        /// First box axis. Its normalized value offsets corners by max_h, and MoveTransformDrag
        /// rebuilds it from old_angel plus the drag angle.
        /// </summary>
        public Vector2 right2
        {
            get;
            protected set;
        }
        /// <summary>
        /// Second box axis. MoveTransformDrag always sets it to right2 rotated by 90.
        /// </summary>
        public Vector2 forward2
        {
            get;
            protected set;
        }
        /// <summary>
        /// Half of the outline's span measured across right2. Corners are offset by it along
        /// forward2.
        /// </summary>
        public float max_w
        {
            get;
            protected set;
        }
        /// <summary>
        /// Half of the outline's span measured across forward2. Corners are offset by it along
        /// right2.
        /// </summary>
        public float max_h
        {
            get;
            protected set;
        }
        /// <summary>
        /// Corner and midpoint properties: each is c + normalized right2 * max_h * a - normalized
        /// forward2 * max_w * b, with a and b chosen from -1, 0 and 1 by the GetBoundPoint*
        /// helpers.
        /// </summary>
        public Vector2 leftdown
        {
            get;
            protected set;
        }
        public Vector2 leftcenter
        {
            get;
            protected set;
        }
        public Vector2 leftup
        {
            get;
            protected set;
        }
        public Vector2 rightdown
        {
            get;
            protected set;
        }
        public Vector2 rightcenter
        {
            get;
            protected set;
        }
        public Vector2 rightup
        {
            get;
            protected set;
        }
        public Vector2 upcenter
        {
            get;
            protected set;
        }
        public Vector2 downcenter
        {
            get;
            protected set;
        }
        /// <summary>
        /// Point used for the lock square and the rotate control. Init leaves it unchanged when
        /// called with b_rotate true.
        /// </summary>
        public Vector2 anchor2d
        {
            get;
            protected set;
        }
        public float area
        {
            get;
            protected set;
        }
        public List<Vector2> pol
        {
            get;
            protected set;
        }

        //bound move
        protected Vector2 bound_point_x = Vector2.zero;
        /// <summary>
        /// bound_point_x and bound_point_y are the two corners next to the dragged corner; each
        /// anchors one axis of the resize done in GetBL.
        /// </summary>
        protected Vector2 bound_point_y = Vector2.zero;
        /// <summary>
        /// The corner being dragged when the drag starts.
        /// </summary>
        protected Vector2 bound_point_target = Vector2.zero;
        /// <summary>
        /// The corner diagonally opposite the dragged one. GetBL measures cursor distances to the
        /// lines from each adjacent corner to this point.
        /// </summary>
        protected Vector2 bound_point_target_dm = Vector2.zero;
        /// <summary>
        /// Vectors from each adjacent corner to the dragged corner. GetBL uses them to detect when
        /// the cursor has crossed past the fixed side.
        /// </summary>
        protected Vector2 bound_dir_x = Vector2.zero;
        protected Vector2 bound_dir_y = Vector2.zero;
        /// <summary>
        /// Box side lengths at drag start; the denominators of the GetBL scale factors.
        /// </summary>
        protected float old_dx = 0;
        protected float old_dy = 0;
        /// <summary>
        /// Smallest distance GetBL accepts before dividing, so a scale factor never falls below
        /// min_wh / old length.
        /// </summary>
        protected const int min_wh = 20;

        //rotate
        protected Vector2 r_c = Vector2.zero;
        /// <summary>
        /// Outline, angle and center captured before a move. MoveTransformDrag and AdsorptionMove
        /// always transform from these values, never from the already moved outline.
        /// </summary>
        protected List<Vector2> old_pol = null;
        protected float old_angel = 0;

        /// <summary>
        /// Reused buffer for the moved outline in MoveTransformDrag. It is replaced by the result
        /// of RotatePoint on each drag.
        /// </summary>
        protected List<Vector2> temppol = null;
        protected Vector2 old_center = Vector2.zero;
        /// <summary>
        /// Offset and angle of the current move relative to old_pol. MoveTransformEnd resets both
        /// to zero.
        /// </summary>
        protected Vector2 dpos = Vector2.zero;
        protected float dangel = 0;

        /// <summary>
        /// Set to true by every InitInfoBounds call; cleared only through SetIsChange.
        /// </summary>
        public bool b_change
        {
            get;
            protected set;
        }
        public void SetIsChange(bool b)
        {
            b_change = b;
        }

        /// <summary>
        /// Subclasses can override this to report false; the base class always returns true.
        /// </summary>
        public virtual bool CheckCanRay()
        {
            return true;
        }

        /// <summary>
        /// Recomputes every box property from temppol using the current right2 and forward2. Set
        /// the axes before calling.
        /// </summary>
        protected void Init(List<Vector2> temppol, bool b_rotate = false)
        {
            float tempw = 0;
            float temph = 0;
            Vector2 tempc = Vector2.zero;
            // GetWidthHeight's success flag is ignored here. If the two center lines do not meet,
            // tempc stays Vector2.zero and c becomes the origin.
            GetWidthHeight(temppol, forward2, right2, ref tempw, ref temph, ref tempc);
            max_w = tempw;
            max_h = temph;
            this.c = tempc;

            //计算四个角和四条边的中点
            leftdown = GetBoundPointLeftDown(c, right2, forward2, max_h, max_w);
            // Argument order example: for an outline spanning (0,0)-(100,50) with right2 (1,0) and
            // forward2 (0,1), max_w = 25, max_h = 50, c = (50,25). That gives leftdown (0,50),
            // leftup (0,0), rightup (100,0), rightdown (100,50), and the midpoints rightcenter
            // (100,25), upcenter (50,0), leftcenter (0,25), downcenter (50,50).
            leftup = GetBoundPointLeftUp(c, right2, forward2, max_h, max_w);
            rightup = GetBoundPointRightUp(c, right2, forward2, max_h, max_w);
            rightdown = GetBoundPointRightDown(c, right2, forward2, max_h, max_w);

            rightcenter = GetBoundPointRightCenter(c, right2, forward2, max_h, max_w);
            upcenter = GetBoundPointUpCenter(c, right2, forward2, max_h, max_w);
            leftcenter = GetBoundPointLeftCenter(c, right2, forward2, max_h, max_w);
            downcenter = GetBoundPointDownCenter(c, right2, forward2, max_h, max_w);

            //anchor
            if (!b_rotate)
            {
                // During rotation the anchor is kept fixed so the box turns around the same point.
                anchor2d = GetAnchor(anchor_left_right, anchor_forward_back, leftdown, leftup, rightup, rightdown, rightcenter, upcenter, leftcenter, downcenter);
            }

            //面积
            area = GeometryHelper.GetArea(temppol);
        }
        /// <summary>
        /// Angle of the vector from center to cur_mm, measured from Vector2.right by
        /// GeometryHelper.AngleFromTo.
        /// </summary>
        public static float Angel(Vector2 cur_mm, Vector2 center)
        {
            return Angel(cur_mm - center);
        }
        public static float Angel(Vector2 dir)
        {
            return GeometryHelper.AngleFromTo(Vector2.right, dir.normalized);
        }
        /// <summary>
        /// Returns false and leaves center untouched when the center line parallel to right2 and
        /// the one parallel to forward2 fail the intersection test at tolerance 0.01, for example
        /// when the axes are parallel.
        /// </summary>
        public static bool GetWidthHeight(List<Vector2> temppol, Vector2 forward2, Vector2 right2, ref float maxw, ref float maxh, ref Vector2 center)
        {
            float w = 0;
            float h = 0;
            Vector2 wp = GetAtCenterLinePoint(temppol, right2, ref w);
            Vector2 fp = GetAtCenterLinePoint(temppol, forward2, ref h);
            // w is the outline's full span across right2 and h its full span across forward2;
            // halving them gives half sizes measured from the center.
            maxw = w * 0.5f;
            maxh = h * 0.5f;
            // The center lines are extended by 1000 units only to give the intersection test two
            // points per line.
            Vector2 wp2 = wp + right2 * 1000;
            Vector2 fp2 = fp + forward2 * 1000;
            Vector2 inter = Vector2.zero;
            if (!GeometryHelper.CheckStraightIntersect(wp, wp2, fp, fp2, ref inter, 0.01f))
            {
                return false;
            }
            center = inter;
            return true;
        }
        /// <summary>
        /// Finds the two vertices that bound the outline across a line parallel to dir, writes
        /// their separation to m, and returns their midpoint, which lies on the center line
        /// parallel to dir. Throws when pol is empty, because it reads pol[0].
        /// </summary>
        protected static Vector2 GetAtCenterLinePoint(List<Vector2> pol, Vector2 dir, ref float m)
        {
            Vector2 tempc = pol[0];
            Vector2 tempmmax = Vector2.zero;
            Vector2 tempmmin = Vector2.zero;
            float distance = float.MinValue;

            // First pass: the vertex farthest from the line through pol[0] along dir is an extreme
            // vertex on one side of the outline.
            for (int i = 0; i < pol.Count; ++i)
            {
                float d = GeometryHelper.GetDistance(tempc, tempc + dir * 1000, pol[i]);
                if (d > distance)
                {
                    distance = d;
                    tempmmax = pol[i];
                }
            }
            //找出第二个最大点
            distance = float.MinValue;
            // Second pass: measured from the line through that extreme vertex, the farthest vertex
            // is the extreme on the other side, so this distance is the full span. For a 100 by 50
            // rectangle with dir (1,0) the span is 50.
            for (int i = 0; i < pol.Count; ++i)
            {
                float d = GeometryHelper.GetDistance(tempmmax, tempmmax + dir * 1000, pol[i]);
                if (d > distance)
                {
                    distance = d;
                    tempmmin = pol[i];
                }
            }
            m = distance;
            // The midpoint of the two extremes lies half the span from each bounding line, which
            // places it on the center line.
            return (tempmmax + tempmmin) * 0.5f;
        }

        /// <summary>
        /// dir_forward scales the offset along forward and dir_right scales the subtracted offset
        /// along right; the values -1, 0 and 1 select a corner, an edge midpoint or the center.
        /// Init passes right2 as forward and forward2 as right.
        /// </summary>
        protected static Vector2 GetBoundPoint(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right, int dir_forward, int dir_right)
        {
            return c + forward.normalized * max_forward * dir_forward - right.normalized * max_right * dir_right;
        }
        /// <summary>
        /// Each helper below fixes one (dir_forward, dir_right) pair: LeftDown (-1,-1), LeftUp
        /// (-1,1), RightUp (1,1), RightDown (1,-1), RightCenter (1,0), UpCenter (0,1), LeftCenter
        /// (-1,0), DownCenter (0,-1).
        /// </summary>
        protected static Vector2 GetBoundPointLeftDown(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right)
        {
            return GetBoundPoint(c, forward, right, max_forward, max_right, -1, -1);
        }
        protected static Vector2 GetBoundPointLeftUp(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right)
        {
            return GetBoundPoint(c, forward, right, max_forward, max_right, -1, 1);
        }
        protected static Vector2 GetBoundPointRightUp(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right)
        {
            return GetBoundPoint(c, forward, right, max_forward, max_right, 1, 1);
        }
        protected static Vector2 GetBoundPointRightDown(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right)
        {
            return GetBoundPoint(c, forward, right, max_forward, max_right, 1, -1);
        }
        protected static Vector2 GetBoundPointRightCenter(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right)
        {
            return GetBoundPoint(c, forward, right, max_forward, max_right, 1, 0);
        }
        protected static Vector2 GetBoundPointUpCenter(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right)
        {
            return GetBoundPoint(c, forward, right, max_forward, max_right, 0, 1);
        }
        protected static Vector2 GetBoundPointLeftCenter(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right)
        {
            return GetBoundPoint(c, forward, right, max_forward, max_right, -1, 0);
        }
        protected static Vector2 GetBoundPointDownCenter(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right)
        {
            return GetBoundPoint(c, forward, right, max_forward, max_right, 0, -1);
        }

        /// <summary>
        /// Maps the two anchor selectors onto a 3 by 3 grid of box points. Example:
        /// anchor_left_right 2 with anchor_forward_back 1 returns rightup.
        /// </summary>
        protected static Vector2 GetAnchor(int anchor_left_right, int anchor_forward_back, Vector2 leftdown, Vector2 leftup, Vector2 rightup, Vector2 rightdown, Vector2 rightcenter, Vector2 upcenter, Vector2 leftcenter, Vector2 downcenter)
        {
            Vector2 tempanchor2d = Vector2.zero;
            // With both selectors 0, the midpoint of leftcenter and rightcenter equals the box
            // center.
            if (anchor_left_right == 0)
            {
                if (anchor_forward_back == 0)
                {
                    tempanchor2d = (leftcenter + rightcenter) * 0.5f;
                }
                else if (anchor_forward_back == 1)
                {
                    tempanchor2d = upcenter;
                }
                else if (anchor_forward_back == 2)
                {
                    tempanchor2d = downcenter;
                }
            }
            else if (anchor_left_right == 1)
            {
                if (anchor_forward_back == 0)
                {
                    tempanchor2d = leftcenter;
                }
                else if (anchor_forward_back == 1)
                {
                    tempanchor2d = leftup;
                }
                else if (anchor_forward_back == 2)
                {
                    tempanchor2d = leftdown;
                }
            }
            else if (anchor_left_right == 2)
            {
                if (anchor_forward_back == 0)
                {
                    tempanchor2d = rightcenter;
                }
                else if (anchor_forward_back == 1)
                {
                    tempanchor2d = rightup;
                }
                else if (anchor_forward_back == 2)
                {
                    tempanchor2d = rightdown;
                }
            }
            // Stays Vector2.zero when either selector lies outside 0 to 2.
            return tempanchor2d;
        }

        /// <summary>
        /// Recomputes the box and then registers everything drawn or picked for this object: the
        /// filled outline, its closed border, a subtype-specific decoration, eight resize handles,
        /// the anchor lock square and the rotate control.
        /// </summary>
        protected void InitInfoBounds(List<Vector2> temppol, bool b_rotate = false)
        {
            SetIsChange(true);

            Init(temppol, b_rotate);

            //draw
            List<Vector2> touchpole = new List<Vector2>();
            // The first vertex is repeated so the border line closes back to its start.
            touchpole.AddRange(temppol);
            if (temppol.Count > 0)
            {
                touchpole.Add(temppol[0]);
            }
            // rd is a hole-free fill of the outline. It is registered for picking through AddRay
            // and also serves as the selected-state fill.
            OrthographicPolygon rd = new OrthographicPolygon(temppol, new List<List<Vector2>>(), 10000);
            OrthographicFillLine fl = new OrthographicFillLine(new List<List<Vector2>>() { touchpole }, 10000);
            //main
            rayobj.AddRay(rd);
            rayobj.AddChoose(DrawColorType.color_white_change_a, rd);
            rayobj.AddChoose(DrawColorType.color_yellow222, fl);

            //other
            if (this is Zhuzi2D)
            {
                rayobj.AddDefault(DrawColorType.color_black255, rd);
                rayobj.AddChoose(DrawColorType.color_black255, rd);
            }
            else if (this is YanDao2D)
            {
                // Decorates the outline as a ring by insetting it by 30% of the smaller half size.
                // Example: max_w 25 and max_h 50 give an inset of 7.5.
                List<List<Vector2>> offsetpols = ClipperHelper.Offset(
                    new List<List<Vector2>>() { temppol },
                    -Mathf.Min(max_w, max_h) * 0.3f,
                    1);
                OrthographicPolygon ot = new OrthographicPolygon(
                temppol,
                offsetpols,
                10000
                );
                rayobj.AddDefault(DrawColorType.color_black222, ot);
                rayobj.AddChoose(DrawColorType.color_black222, ot);
            }
            else if (this is BaoGuan2D)
            {
                // Draws an outer ring inset by 10% of the smaller half size, then insets the inner
                // result by another 15%. Each polygon produced by that second inset gets its own
                // 10% ring, so the offset can yield several inner rings.
                List<List<Vector2>> offsetpols = ClipperHelper.Offset(
                    new List<List<Vector2>>() { temppol },
                    -Mathf.Min(max_w, max_h) * 0.1f,
                    1);
                OrthographicPolygon ot = new OrthographicPolygon(
                    temppol,
                    offsetpols,
                    10000
                    );
                rayobj.AddDefault(DrawColorType.color_black222, ot);
                rayobj.AddChoose(DrawColorType.color_black222, ot);
                List<List<Vector2>> offsetpols2 = ClipperHelper.Offset(
                offsetpols,
                    -Mathf.Min(max_w, max_h) * 0.15f,
                    1);
                for (int i = 0; i < offsetpols2.Count; i++)
                {
                    List<List<Vector2>> offsetpols3 = ClipperHelper.Offset(
                new List<List<Vector2>>() { offsetpols2[i] },
                    -Mathf.Min(max_w, max_h) * 0.1f,
                    1);
                    OrthographicPolygon ot2 = new OrthographicPolygon(
                    offsetpols2[i],
                    offsetpols3,
                    10000
                    );
                    rayobj.AddDefault(DrawColorType.color_black222, ot2);
                    rayobj.AddChoose(DrawColorType.color_black222, ot2);
                }
            }
            else if (this is HengLiang2D)
            {
                rayobj.AddDefault(DrawColorType.color_white255, rd);
                rayobj.AddChoose(DrawColorType.color_white255, rd);
            }
            else if (this is DiTai2D)
            {
                rayobj.AddDefault(DrawColorType.color_white90, rd);
                rayobj.AddChoose(DrawColorType.color_white90, rd);
            }
            else if (this is HalfWall2D)
            {
                rayobj.AddDefault(DrawColorType.color_black100, rd);
                rayobj.AddChoose(DrawColorType.color_black100, rd);
            }

            // Side length of every handle square and of the lock square.
            int show_ray_dis = 120;
            bool left_down, left_up, right_up, right_down, left_center, right_center, up_center, down_center, rotate;
            left_down = left_up = right_up = right_down = left_center = right_center = up_center = down_center = rotate = false;
            // The arguments go in the order left_up, left_down, right_up, right_down, left_center,
            // right_center, up_center, down_center, rotate, so overrides must set the ref
            // parameters by this position. With the base no-op, every handle is added in its
            // disabled look and the rotate flag stays false.
            CheckShowDraw(ref left_up, ref left_down, ref right_up, ref right_down, ref left_center, ref right_center, ref up_center, ref down_center, ref rotate);

            // Control types passed as hide_types to every resize handle and to the lock square.
            List<ControlPointType> hide_pts = new List<ControlPointType>() { ControlPointType.on_ctrl_close_rotate, ControlPointType.on_ctrl_bound_move };

            // Each handle is a square at its box point, aligned to the box axes, tagged with the
            // ControlPointType matching its position.
            AddBoundCtrl(left_down, hide_pts, leftdown, right2, forward2, ControlPointType.on_ctrl_bound_left_down, show_ray_dis, 10000);
            AddBoundCtrl(left_up, hide_pts, leftup, right2, forward2, ControlPointType.on_ctrl_bound_left_up, show_ray_dis, 10000);
            AddBoundCtrl(right_up, hide_pts, rightup, right2, forward2, ControlPointType.on_ctrl_bound_right_up, show_ray_dis, 10000);
            AddBoundCtrl(right_down, hide_pts, rightdown, right2, forward2, ControlPointType.on_ctrl_bound_right_down, show_ray_dis, 10000);
            AddBoundCtrl(right_center, hide_pts, rightcenter, right2, forward2, ControlPointType.on_ctrl_bound_right_center, show_ray_dis, 10000);
            AddBoundCtrl(up_center, hide_pts, upcenter, right2, forward2, ControlPointType.on_ctrl_bound_up_center, show_ray_dis, 10000);
            AddBoundCtrl(left_center, hide_pts, leftcenter, right2, forward2, ControlPointType.on_ctrl_bound_left_center, show_ray_dis, 10000);
            AddBoundCtrl(down_center, hide_pts, downcenter, right2, forward2, ControlPointType.on_ctrl_bound_down_center, show_ray_dis, 10000);

            // The lock square sits at anchor2d and uses the same axes and size as the handles.
            OrthographicRect_SP rect = new OrthographicRect_SP(anchor2d, right2.normalized, forward2.normalized, show_ray_dis, show_ray_dis, 10000);
            OrthographicRectLine_SP rectline = new OrthographicRectLine_SP(anchor2d, right2.normalized, forward2.normalized, show_ray_dis, show_ray_dis, 10000);
            OrthographicCtrlObj rect_sp = new OrthographicCtrlObj(ControlPointType.on_ctrl_bound_lock, true, true, hide_pts);
            rect_sp.Clear();
            rect_sp.AddDefault(DrawColorType.color_black222, rect);
            rect_sp.AddDefault(DrawColorType.color_red222, rectline);
            ctrl_objs.Add(rect_sp);

            // Control types handed to AddRotateCtrl: all eight resize handles plus the bound-move
            // type.
            List<ControlPointType> show_on_start_pts = new List<ControlPointType>() { ControlPointType.on_ctrl_bound_left_down, ControlPointType.on_ctrl_bound_left_up, ControlPointType.on_ctrl_bound_right_up, ControlPointType.on_ctrl_bound_right_down, ControlPointType.on_ctrl_bound_right_center, ControlPointType.on_ctrl_bound_up_center, ControlPointType.on_ctrl_bound_left_center, ControlPointType.on_ctrl_bound_down_center, ControlPointType.on_ctrl_bound_move };
            // The rotate control starts at the current angle of right2 measured from
            // Vector2.right.
            float forward_angel = GeometryHelper.AngleFromTo(Vector2.right, right2);

            AddRotateCtrl(rotate, show_on_start_pts, anchor2d, right2, 10000, forward_angel, 500, 100);
        }
        /// <summary>
        /// Adds one square handle. Callers pass right2 as forward and forward2 as right, so the
        /// square lines up with the box. The flag b is stored on the control object and also picks
        /// its colors.
        /// </summary>
        private void AddBoundCtrl(bool b, List<ControlPointType> hide_types, Vector2 p, Vector2 forward, Vector2 right, ControlPointType t, int rect_size, int layer)
        {
            OrthographicRect_SP r = new OrthographicRect_SP(p, forward.normalized, right.normalized, rect_size, rect_size, layer);
            OrthographicRectLine_SP l = new OrthographicRectLine_SP(p, forward.normalized, right.normalized, rect_size, rect_size, layer);

            OrthographicCtrlObj co = new OrthographicCtrlObj(
               t,
               true,
               b
               ,
               hide_types
               );
            co.Clear();
            // The square is registered through AddRay whether the handle is enabled or not.
            co.AddRay(r);
            // Enabled handles use the same highlighted colors in default and chosen state;
            // disabled handles get default colors only and no chosen look.
            if (b)
            {
                co.AddDefault(DrawColorType.color_icon_choose, r);
                co.AddDefault(DrawColorType.color_yellow222, l);
                co.AddChoose(DrawColorType.color_icon_choose, r);
                co.AddChoose(DrawColorType.color_yellow222, l);
            }
            else
            {
                co.AddDefault(DrawColorType.color_icon_default_a, r);
                co.AddDefault(DrawColorType.color_icon_default, l);
            }
            ctrl_objs.Add(co);
        }

        /// <summary>
        /// Hook that decides which resize handles and whether the rotate control are enabled. The
        /// parameter order follows the call in InitInfoBounds.
        /// </summary>
        protected virtual void CheckShowDraw(ref bool zs, ref bool zx, ref bool ys, ref bool yx, ref bool zz, ref bool yz, ref bool sz, ref bool xz, ref bool r)
        {
        }

        //drag
        public void DragBoundLeftCenterBegin()
        {
            // Edge-midpoint drags reuse a corner setup: left center uses left-down, right center
            // and down center use right-down, and up center uses left-up.
            DragBoundLeftDownBegin();
        }
        public void DragBoundRightCenterBegin()
        {
            DragBoundRightDownBegin();
        }
        public void DragBoundUpCenterBegin()
        {
            DragBoundLeftUpBegin();
        }
        public void DragBoundDownCenterBegin()
        {
            DragBoundRightDownBegin();
        }
        /// <summary>
        /// For each corner drag, bound_point_target is the dragged corner, bound_point_target_dm
        /// the opposite corner, and bound_point_x and bound_point_y the two neighbours. Here
        /// rightdown shares the down edge and leftup shares the left edge.
        /// </summary>
        public void DragBoundLeftDownBegin()
        {
            bound_point_x = rightdown;
            bound_point_y = leftup;
            bound_point_target = leftdown;
            bound_point_target_dm = rightup;
            DragBoundBeginInit();
        }
        public void DragBoundLeftUpBegin()
        {
            bound_point_x = rightup;
            bound_point_y = leftdown;
            bound_point_target = leftup;
            bound_point_target_dm = rightdown;
            DragBoundBeginInit();
        }
        public void DragBoundRightUpBegin()
        {
            bound_point_x = leftup;
            bound_point_y = rightdown;
            bound_point_target = rightup;
            bound_point_target_dm = leftdown;
            DragBoundBeginInit();
        }
        public void DragBoundRightDownBegin()
        {
            bound_point_x = leftdown;
            bound_point_y = rightup;
            bound_point_target = rightdown;
            bound_point_target_dm = leftup;
            DragBoundBeginInit();
        }
        /// <summary>
        /// Captures the side lengths at drag start. In the 100 by 50 example, a left-down drag
        /// gives old_dx = 100 (leftdown to rightdown) and old_dy = 50 (leftdown to leftup).
        /// </summary>
        private void DragBoundBeginInit()
        {
            bound_dir_x = bound_point_target - bound_point_x;
            bound_dir_y = bound_point_target - bound_point_y;
            old_dx = Vector2.Distance(bound_point_target, bound_point_x);
            old_dy = Vector2.Distance(bound_point_target, bound_point_y);
        }
        /// <summary>
        /// Turns the cursor position into scale factors for the two box sides, relative to the
        /// fixed edges through the opposite corner. blx and bly are left as the caller passed them
        /// when the matching old length is zero.
        /// </summary>
        protected void GetBL(Vector2 cur_mm, ref float blx, ref float bly)
        {
            if (old_dx != 0)
            {
                // Distance from the cursor to the fixed edge through bound_point_x and the
                // opposite corner. For a left-down drag this is the right edge.
                float dx = GeometryHelper.GetDistance(bound_point_x, bound_point_target_dm, cur_mm);
                // Clamping keeps the side at least min_wh long. With old_dx = 100, a cursor 10
                // units from the fixed edge gives 20 / 100 = 0.2.
                if (dx < min_wh)
                {
                    dx = min_wh;
                }
                Vector2 curdirx = cur_mm - bound_point_x;
                // Example: old_dx = 100 with the cursor 150 units from the fixed edge gives blx =
                // 1.5.
                blx = dx / old_dx;
                if (blx == 0 || blx == float.NaN)
                {
                    blx = 1;
                }
                // If the cursor lies more than 90 degrees away from the original direction toward
                // the dragged corner, seen from bound_point_x, it has crossed to the other side,
                // and the factor is negated to flip the box.
                if (Vector2.Angle(bound_dir_x, curdirx) > 90)
                {
                    blx *= -1;
                }
            }
            if (old_dy != 0)
            {
                float dy = GeometryHelper.GetDistance(bound_point_y, bound_point_target_dm, cur_mm);
                if (dy < min_wh)
                {
                    dy = min_wh;
                }
                Vector2 curdiry = cur_mm - bound_point_y;

                bly = dy / old_dy;
                if (bly == 0 || bly == float.NaN)
                {
                    bly = 1;
                }
                if (Vector2.Angle(bound_dir_y, curdiry) > 90)
                {
                    bly *= -1;
                }
            }
        }

        /// <summary>
        /// Rotation pivots around the anchor point captured at the start of the rotation.
        /// </summary>
        public virtual void RotateBegin()
        {
            r_c = anchor2d;
        }

        /// <summary>
        /// AdsorptionMove does any work only while this is false; MoveTransformBegin clears it.
        /// </summary>
        protected bool b_adapt_polygon
        {
            get;
            set;
        }
        /// <summary>
        /// Subclasses overriding this should keep the reset so snapping stays active for the new
        /// move.
        /// </summary>
        public virtual void MoveTransformBegin()
        {
            b_adapt_polygon = false;
        }

        /// <summary>
        /// Computes a move offset dp and angle da for old_pol dragged from move_down_pos_mm to
        /// w_point_mm, snapping to the nearest roughly facing edge among the polygons in ps. da
        /// changes only when such an edge is found, so callers should pass 0. old_pol must be
        /// non-null.
        /// </summary>
        protected void AdsorptionMove(List<List<Vector2>> ps, Vector2 w_point_mm, Vector2 move_down_pos_mm, ref Vector2 dp, ref float da)
        {
            if (!b_adapt_polygon)
            {
                // Unsnapped offset. It stays the result when no edge in ps qualifies.
                dp = w_point_mm - move_down_pos_mm;

                //find adapt line data
                List<Vector2> temppol = old_pol;
                // Nearest qualifying edge of ps so far: a00 and a01 are its endpoints and sdir000
                // its normal.
                float minmdistance = float.MaxValue;
                Vector2 inter = Vector2.zero;
                bool b00 = false;

                Vector2 a00 = Vector2.zero;
                Vector2 a01 = Vector2.zero;
                Vector2 sdir000 = Vector2.zero;
                // Each edge of the moved outline is paired with each edge of every polygon in ps.
                for (int i = 0; i < temppol.Count; i++)
                {
                    Vector2 tempp = temppol[i] + dp;
                    Vector2 tempp2 = temppol[(i + 1) % temppol.Count] + dp;
                    Vector2 segmidp = (tempp + tempp2) * 0.5f;
                    Vector2 segdir = (tempp2 - tempp).normalized;
                    // The two normals are built with opposite rotation signs (-90 for the outline
                    // edge, +90 for the ps edge).
                    Vector2 sdirnr = GeometryHelper.Rotate(segdir, -90);
                    for (int k = 0; k < ps.Count; k++)
                    {
                        for (int c = 0; c < ps[k].Count; c++)
                        {
                            Vector2 tempp3 = ps[k][c];
                            Vector2 tempp4 = ps[k][(c + 1) % ps[k].Count];
                            Vector2 wdir = (tempp4 - tempp3);
                            Vector2 wdirnr = GeometryHelper.Rotate(wdir.normalized, 90);
                            // Vector2.Angle returns degrees, so edges whose normals differ by 60
                            // degrees or more are never candidates.
                            if (Vector2.Angle(sdirnr, wdirnr) >= 60)
                            {
                                continue;
                            }
                            // The signed angle that would align the two normals; it is kept only
                            // if this pair turns out to be the nearest.
                            float angelwandoor = GeometryHelper.AngleFromTo(sdirnr, wdirnr);
                            // Probe segments reach 100 units both ways along the outline edge's
                            // normal. The edge midpoint is tried first, then the start vertex,
                            // then the end vertex, and only the first probe that hits is measured
                            // for this pair.
                            if (GeometryHelper.CheckSegmentIntersect(segmidp - sdirnr * 100, segmidp + sdirnr * 100, tempp3, tempp4, ref inter, 0.01f))
                            {
                                float wmdis = Vector2.Distance(inter, segmidp);
                                if (wmdis < minmdistance)
                                {
                                    minmdistance = wmdis;
                                    da = angelwandoor;
                                    b00 = true;
                                    a00 = tempp3;
                                    a01 = tempp4;
                                    sdir000 = wdirnr;
                                }
                            }
                            else if (GeometryHelper.CheckSegmentIntersect(tempp - sdirnr * 100, tempp + sdirnr * 100, tempp3, tempp4, ref inter, 0.01f))
                            {
                                float wmdis = Vector2.Distance(inter, tempp);
                                if (wmdis < minmdistance)
                                {
                                    minmdistance = wmdis;
                                    da = angelwandoor;
                                    b00 = true;
                                    a00 = tempp3;
                                    a01 = tempp4;
                                    sdir000 = wdirnr;
                                }
                            }
                            else if (GeometryHelper.CheckSegmentIntersect(tempp2 - sdirnr * 100, tempp2 + sdirnr * 100, tempp3, tempp4, ref inter, 0.01f))
                            {
                                float wmdis = Vector2.Distance(inter, tempp2);
                                if (wmdis < minmdistance)
                                {
                                    minmdistance = wmdis;
                                    da = angelwandoor;
                                    b00 = true;
                                    a00 = tempp3;
                                    a01 = tempp4;
                                    sdir000 = wdirnr;
                                }
                            }
                        }
                    }
                }

                //cal polygon dp angle
                List<Vector2> temppol2 = new List<Vector2>();
                // Builds the outline moved by dp and, when a target edge was found, turned by da,
                // so the snap steps below measure from the aligned pose.
                for (int i = 0; i < temppol.Count; i++)
                {
                    temppol2.Add(temppol[i] + dp);
                }
                if (b00)
                {
                    Vector2 c = old_center + dp;
                    // RotatePoint takes an integer pivot, so the pivot is rounded: a center of
                    // (10.6, 4.4) rotates about (11, 4).
                    int cx = Mathf.RoundToInt(c.x);
                    int cy = Mathf.RoundToInt(c.y);
                    temppol2 = Tool.Math.RotatePoint(temppol2, da, cx, cy);
                }

                //right or left
                minmdistance = 100;
                // Vertex-to-endpoint snap: any outline vertex within 100 units of a00 or a01 is
                // moved exactly onto the nearest such endpoint.
                Vector2 closeinter2 = Vector2.zero;
                bool b01 = false;
                for (int i = 0; i < temppol2.Count; i++)
                {
                    Vector2 tempp = temppol2[i];
                    if (b00)
                    {
                        Vector2 tempp2 = a00;
                        float wmdis = Vector2.Distance(tempp, tempp2);
                        if (wmdis < minmdistance)
                        {
                            minmdistance = wmdis;
                            closeinter2 = tempp2 - tempp;
                            b01 = true;
                        }

                        Vector2 tempp3 = a01;
                        float wmdis2 = Vector2.Distance(tempp, tempp3);
                        if (wmdis2 < minmdistance)
                        {
                            minmdistance = wmdis2;
                            closeinter2 = tempp3 - tempp;
                            b01 = true;
                        }
                    }
                }
                // closeinter2 is still zero when no vertex was close enough, so this adds nothing
                // in that case.
                dp += closeinter2;
                // An endpoint snap takes priority, so the edge snap below is skipped.
                if (b01)
                {
                    return;
                }

                //up or down
                for (int i = 0; i < temppol2.Count; i++)
                {
                    Vector2 tempp = temppol2[i];
                    if (b00)
                    {
                        Vector2 inter2 = Vector2.zero;
                        // Edge snap: each vertex is probed 100 units both ways along the target
                        // edge's normal, and the nearest hit within the 100-unit limit decides the
                        // final shift onto the line a00-a01.
                        if (GeometryHelper.CheckSegmentIntersect(tempp - sdir000 * 100, tempp + sdir000 * 100, a00, a01, ref inter2, 0.01f))
                        {
                            Vector2 tempp2 = inter2;
                            float wmdis = Vector2.Distance(tempp, tempp2);
                            if (wmdis < minmdistance)
                            {
                                minmdistance = wmdis;
                                closeinter2 = tempp2 - tempp;
                            }
                        }
                    }
                }
                dp += closeinter2;
            }
        }
        /// <summary>
        /// Moves the outline to follow the pointer. It translates old_pol by the snapped offset,
        /// rotates it by the snapped angle, rebuilds the axes and rebuilds the whole box. room_pol
        /// is not read here.
        /// </summary>
        public virtual void MoveTransformDrag(List<Vector2> room_pol, List<List<Vector2>> ps, Vector2 w_point_mm, Vector2 move_down_pos_mm)
        {
            // Nothing happens unless old_pol was captured before the drag.
            if (old_pol == null)
            {
                return;
            }

            Vector2 dp = Vector2.zero;
            float da = 0;
            AdsorptionMove(ps, w_point_mm, move_down_pos_mm, ref dp, ref da);

            // Clear is called before InitInfoBounds adds the draw items and control handles again
            // for the moved outline.
            this.Clear();
            this.dpos = dp;
            this.dangel = da;

            if (temppol == null)
            {
                temppol = new List<Vector2>();
            }
            temppol.Clear();
            for (int i = 0; i < old_pol.Count; i++)
            {
                temppol.Add(old_pol[i] + dpos);
            }
            // Axes come from the captured angle plus this drag's angle, so repeated drag calls do
            // not accumulate rotation.
            right2 = GeometryHelper.Rotate(Vector2.right, old_angel + dangel);
            forward2 = GeometryHelper.Rotate(right2, 90);
            // Pivot is the captured center shifted by the final offset, rounded to integers for
            // RotatePoint.
            int cx = Mathf.RoundToInt((old_center.x + dpos.x));
            int cy = Mathf.RoundToInt((old_center.y + dpos.y));
            temppol = Tool.Math.RotatePoint(temppol, dangel, cx, cy);

            // Called with b_rotate false, so the anchor is recomputed for the moved box.
            InitInfoBounds(temppol);
        }

        /// <summary>
        /// Applies a 2D move to a Transform: 2D x and y map to world X and Z, the result is divided
        /// by 1000, and the 2D angle is applied negated about the Y axis. A null transform is
        /// ignored.
        /// </summary>
        protected static void MoveObj(Transform t, Vector2 old_center, Vector2 dp, float da)
        {
            if (t == null)
            {
                return;
            }
            // Rotating old_center about the 2D origin and subtracting makes the turn pivot on
            // old_center. Example: old_center (1000,0) and da 180 give new_center (-1000,0) and
            // dp_center (2000,0); with dp (500,0) the position becomes (2.5, 0, 0).
            Vector2 new_center = GeometryHelper.Rotate(old_center, da);
            Vector2 dp_center = old_center - new_center;
            Vector3 p = new Vector3(dp.x, 0, dp.y) + new Vector3(dp_center.x, 0, dp_center.y);
            t.position = p / 1000;
            t.eulerAngles = new Vector3(0, -da, 0);
        }

        /// <summary>
        /// Resets the drag offset and angle; the captured old_pol and old_center are left as they
        /// are.
        /// </summary>
        public virtual void MoveTransformEnd()
        {
            this.dpos = Vector2.zero;
            this.dangel = 0;
        }

        /// <summary>
        /// Equals twice max_h, the box extent along right2, rounded. In the 100 by 50 example this
        /// is 100.
        /// </summary>
        public int GetLength()
        {
            return Mathf.RoundToInt(Vector2.Distance(leftup, rightup));
        }
        /// <summary>
        /// Equals twice max_w, the box extent along forward2, rounded. In the 100 by 50 example
        /// this is 50.
        /// </summary>
        public int GetWidth()
        {
            return Mathf.RoundToInt(Vector2.Distance(leftup, leftdown));
        }

        /// <summary>
        /// Rebuilds through InitInfo only when the value actually changes, so repeating the same
        /// value costs nothing.
        /// </summary>
        public void SetAnchorLeftRight(int t)
        {
            if (this.anchor_left_right == t)
            {
                return;
            }
            this.anchor_left_right = t;
            InitInfo();
        }

        public void SetAnchorForwardBack(int t)
        {
            if (this.anchor_forward_back == t)
            {
                return;
            }
            this.anchor_forward_back = t;
            InitInfo();
        }

        /// <summary>
        /// Returns the first room in list order whose inner outline contains the box center c and
        /// none of whose hole outlines do. Returns null when info is null or no room matches.
        /// </summary>
        public RoomInfo GetInRoomInfo(LayerInfo info)
        {
            if (info == null)
            {
                return null;
            }
            Vector2 p = this.c;
            for (int i = 0; i < info.rooms.Count; i++)
            {
                RoomInfo r = info.rooms[i];
                if (r == null)
                {
                    continue;
                }
                // The third argument 1 is passed to CheckInPolygon here and in the hole test
                // below.
                if (GeometryHelper.CheckInPolygon(r.pol_in_vs, p, 1))
                {
                    List<List<Vector2>> holelist = new List<List<Vector2>>();
                    // Holes from every entry of holes_pols2 are pooled; entries whose value is
                    // null are skipped.
                    foreach (KeyValuePair<object, List<List<Vector2>>> kv in r.holes_pols2)
                    {
                        if (kv.Value != null)
                        {
                            holelist.AddRange(kv.Value);
                        }
                    }
                    bool b_in_hole = false;
                    for (int c = 0; c < holelist.Count; c++)
                    {
                        if (GeometryHelper.CheckInPolygon(holelist[c], p, 1))
                        {
                            b_in_hole = true;
                            break;
                        }
                    }
                    // A center inside a hole does not count for this room, so the search moves on
                    // to later rooms.
                    if (!b_in_hole)
                    {
                        return r;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Subclasses can override this to accept a position; the base class always returns false
        /// and does nothing.
        /// </summary>
        public virtual bool SetGroupPosition(Vector2 pos)
        {
            return false;
        }
    }
}
