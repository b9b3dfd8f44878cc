/*
 * Builds an oriented bounding box around a 2D polygon in millimetres, draws it with its handles,
 * and supports resizing, rotating and moving it by dragging. Init measures the polygon's
 * half-spans and centre along the axes right2 and forward2. It then derives eight box points and
 * an anchor point chosen by two integer codes, and InitInfoBounds emits the fill, the outline and
 * the handle rectangles from them. The drag-begin methods record the fixed corners and temporarily
 * switch the anchor to the opposite corner; GetBL then turns a cursor position into signed scale
 * ratios. For moves, AdsorptionMove snaps the polygon onto nearby edges, and MoveTransformDrag
 * rebuilds it from old_pol, old_center and old_angel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GLDraw
{
    public partial class GLDrawObj2DHouseBound : GLDrawObj2D
    {
        // 记录固定时候左下角点，长度，宽度
        protected float old_dx, old_dy;

        /// <summary>
        /// Horizontal anchor code read by GetAnchor: 0 is the centre, 1 the left side, 2 the right
        /// side; any other value gives an anchor of Vector2.zero.
        /// </summary>
        public int anchor_left_right { get; protected set; }

        /// <summary>
        /// Vertical anchor code read by GetAnchor: 0 is the centre, 1 the up side, 2 the down side;
        /// any other value gives Vector2.zero.
        /// </summary>
        public int anchor_forward_back { get; protected set; }

        /// <summary>
        /// Anchor codes saved by DragSetTempAnchor while a resize drag overrides them;
        /// DragBackOldAnchor restores them.
        /// </summary>
        private int old_anchor_left_right, old_anchor_forward_back;
        /// <summary>
        /// Lower clamp in GetBL on the cursor's distance from the fixed side, so the box cannot
        /// collapse: a cursor 5 mm from that side is treated as 20 mm.
        /// </summary>
        protected const int min_wh = 20;

        //移动有关操作
        protected List<Vector2> old_pol;

        /// <summary>
        /// Base rotation in degrees; MoveTransformDrag adds dangel to it to rebuild right2 and
        /// forward2.
        /// </summary>
        protected float old_angel;

        /// <summary>
        /// Buffer that MoveTransformDrag reuses, refilling it from old_pol on every drag step.
        /// </summary>
        protected List<Vector2> temppol;

        /// <summary>
        /// Rotation offset from the current move, produced by AdsorptionMove and cleared in
        /// MoveTransformEnd.
        /// </summary>
        protected float dangel;

        /// <summary>
        /// Copies only the two anchor codes; if the source is not a GLDrawObj2DHouseBound (or is
        /// null), nothing changes and InitInfo is not called.
        /// </summary>
        public override void CopyTempState(GLDrawObj old)
        {
            GLDrawObj2DHouseBound one = old as GLDrawObj2DHouseBound;
            if (one == null)
            {
                return;
            }
            anchor_left_right = one.anchor_left_right;
            anchor_forward_back = one.anchor_forward_back;
            InitInfo();
        }

        // 需要计算的信息，其中会影响绘制，拖动时候需要重置
        public Vector2 c_mm { get; protected set; }

        /// <summary>
        /// Box axis; MoveTransformDrag sets it to Vector2.right rotated by old_angel + dangel, and
        /// forward2 to right2 rotated by 90 degrees.
        /// </summary>
        public Vector2 right2 { get; protected set; }
        public Vector2 forward2 { get; protected set; }

        // 四个点
        public float max_w_mm
        {
            // Half of the polygon's span measured perpendicular to right2 (from the first
            // GetAtCenterLinePoint call). For a 400 by 200 rectangle with right2 = (1,0) this is
            // 100.
            get; protected set;
        }

        public float max_h_mm
        {
            // Half of the span measured perpendicular to forward2. For the same 400 by 200
            // rectangle with forward2 = (0,1) this is 200.
            get; protected set;
        }

        /// <summary>
        /// The eight box points below are recomputed together in Init and must stay consistent with
        /// c_mm and the two half-spans.
        /// </summary>
        public Vector2 leftdown_mm { get; protected set; }

        public Vector2 leftcenter_mm { get; protected set; }

        public Vector2 leftup_mm { get; protected set; }

        public Vector2 rightdown_mm { get; protected set; }

        public Vector2 rightcenter_mm { get; protected set; }

        public Vector2 rightup_mm { get; protected set; }

        public Vector2 upcenter_mm { get; protected set; }

        public Vector2 downcenter_mm { get; protected set; }

        /// <summary>
        /// Pivot used by RotateBegin; Init leaves it unchanged when called with b_rotate true.
        /// </summary>
        public Vector2 anchor2d_mm { get; protected set; }

        // 面积，使用的跟锚点无关系
        public float area_mm { get; protected set; }

        public List<Vector2> pol { get; protected set; }

        //记录状态
        public bool b_change { get; protected set; }

        public void SetIsChange(bool b)
        {
            b_change = b;
        }

        public virtual bool CheckCanRay()
        {
            return true;
        }

        /// <summary>
        /// Order matters: the half-spans and centre must exist before the box points, and the box
        /// points before the anchor. Every point uses the same c_mm, axes and half-spans and
        /// differs only in its sign pair.
        /// </summary>
        protected void Init(List<Vector2> temppol_mm, bool b_rotate = false)
        {
            float mw = 0, mh = 0;
            Vector2 cp = Vector2.zero;
            // The bool result is ignored; if the two axis lines do not intersect, cp stays
            // Vector2.zero and c_mm becomes the origin.
            GetWidthHeight(temppol_mm, forward2, right2, ref mw, ref mh, ref cp);
            max_w_mm = mw;
            max_h_mm = mh;
            c_mm = cp;

            leftdown_mm = GetBoundPointLeftDown(c_mm, right2, forward2, max_h_mm, max_w_mm);
            leftup_mm = GetBoundPointLeftUp(c_mm, right2, forward2, max_h_mm, max_w_mm);
            rightup_mm = GetBoundPointRightUp(c_mm, right2, forward2, max_h_mm, max_w_mm);
            rightdown_mm = GetBoundPointRightDown(c_mm, right2, forward2, max_h_mm, max_w_mm);
            rightcenter_mm = GetBoundPointRightCenter(c_mm, right2, forward2, max_h_mm, max_w_mm);
            upcenter_mm = GetBoundPointUpCenter(c_mm, right2, forward2, max_h_mm, max_w_mm);
            leftcenter_mm = GetBoundPointLeftCenter(c_mm, right2, forward2, max_h_mm, max_w_mm);
            downcenter_mm = GetBoundPointDownCenter(c_mm, right2, forward2, max_h_mm, max_w_mm);

            // During rotation the anchor keeps its previous value even though the box points have
            // moved, so the pivot does not drift.
            if (!b_rotate)
            {
                anchor2d_mm = GetAnchor(anchor_left_right, anchor_forward_back, leftdown_mm, leftup_mm, rightup_mm, rightdown_mm, rightcenter_mm, upcenter_mm, leftcenter_mm, downcenter_mm);
            }
            // The area comes from the raw polygon, not the box, so it does not depend on the
            // anchor or on the axes.
            area_mm = GeometryHelper.GetArea(temppol_mm);
        }

        // 获取到相关角度，目前使用0到180度，-180到-360对立
        public static float Angel(Vector2 cur_mm, Vector2 center)
        {
            // Angle of the direction from center to cur_mm, measured from the +x axis.
            return Angel(cur_mm - center);
        }

        public static float Angel(Vector2 dir)
        {
            // A zero direction normalises to Vector2.zero in Unity, so a point equal to the centre
            // yields whatever AngleFromTo returns for a zero vector.
            return GeometryHelper.AngleFromTo(Vector2.right, dir.normalized);
        }

        //获取最大的长宽
        public static bool GetWidthHeight(List<Vector2> temppol, Vector2 forward2, Vector2 right2, ref float maxw, ref float maxh, ref Vector2 center)
        {
            // Each axis call returns the midpoint of the polygon's two extreme vertices across
            // that axis, plus the span. Example, rectangle (0,0)-(400,200) with right2 = (1,0): m0
            // = 200 and w0 has y = 100; m1 = 400 and w1 has x = 200. This gives maxw = 100, maxh =
            // 200, and the lines cross at centre (200,100).
            float m0 = 0, m1 = 0;
            Vector2 w0 = GetAtCenterLinePoint(temppol, right2, ref m0);
            Vector2 w1 = GetAtCenterLinePoint(temppol, forward2, ref m1);
            maxw = m0 * 0.5f;
            maxh = m1 * 0.5f;
            // The factor 1000 only supplies a second point for each infinite line;
            // CheckStraightIntersect uses just the direction.
            Vector2 w0w1 = w0 + right2 * 1000;
            Vector2 w1w1 = w1 + forward2 * 1000;

            Vector2 w = Vector2.zero;
            // Parallel axes have no intersection, so the method returns false and leaves center
            // untouched.
            if (!GeometryHelper.CheckStraightIntersect(w0, w0w1, w1, w1w1, ref w))
            {
                return false;
            }
            else
            {
                center = w;
            }
            return true;
        }

        protected static Vector2 GetAtCenterLinePoint(List<Vector2> pol, Vector2 dir, ref float m)
        {
            // pol must be non-empty, since pol[0] is read unconditionally.
            Vector2 p0 = pol[0];
            Vector2 c0 = Vector2.zero;
            Vector2 c1 = Vector2.zero;
            float max_d = float.MinValue;
            // First pass: find the vertex farthest from the line through pol[0] along dir. That
            // vertex is one extreme across dir.
            for (int i = 0; i < pol.Count; i++)
            {
                float d = GeometryHelper.GetDistance(p0, p0 + dir * 1000, pol[i]);
                if (d > max_d)
                {
                    max_d = d;
                    c0 = pol[i];
                }
            }
            max_d = float.MinValue;
            // Second pass: measure from the line through that extreme, so the farthest vertex is
            // the other extreme and max_d is the full span perpendicular to dir.
            for (int i = 0; i < pol.Count; i++)
            {
                float d = GeometryHelper.GetDistance(c0, c0 + dir * 1000, pol[i]);
                if (d > max_d)
                {
                    max_d = d;
                    c1 = pol[i];
                }
            }
            m = max_d;
            // Only the midpoint's coordinate across dir matters: the caller draws a line through
            // it along dir.
            return (c0 + c1) * 0.5f;
        }

        //获取最大的四个点
        protected static Vector2 GetBoundPoint(Vector2 c, Vector2 forward, Vector2 right, float max_forward, float max_right, int dir_forward, int dir_right)
        {
            // Moves from c along forward by max_forward·dir_forward and against right by
            // max_right·dir_right. Example: c = (200,100), forward = (1,0), right = (0,1),
            // max_forward = 200, max_right = 100, signs (-1,-1): the result is (0,200).
            return c + forward.normalized * max_forward * dir_forward - right.normalized * max_right * dir_right;
        }

        /// <summary>
        /// Init passes right2 as forward and max_h_mm as max_forward, so these names are relative
        /// to that call order. In the 400 by 200 example, LeftDown is (0,200), LeftUp (0,0),
        /// RightUp (400,0) and RightDown (400,200).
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

        /// <summary>
        /// A zero sign keeps that axis at the centre, so the centre points lie on the box sides.
        /// </summary>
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
        /// Maps the code pair to one of the nine points. For (0,0), the average of leftcenter and
        /// rightcenter equals c_mm, because both are offset from it symmetrically.
        /// </summary>
        protected static Vector2 GetAnchor(int anchor_left_right, int anchor_forward_back, Vector2 leftdown, Vector2 leftup, Vector2 rightup, Vector2 rightdown, Vector2 rightcenter, Vector2 upcenter, Vector2 leftcenter, Vector2 downcenter)
        {
            Vector2 a = Vector2.zero;
            if (anchor_left_right == 0)
            {
                if (anchor_forward_back == 0)
                {
                    a = (leftcenter + rightcenter) * 0.5f;
                }
                else if (anchor_forward_back == 1)
                {
                    a = upcenter;
                }
                else if (anchor_forward_back == 2)
                {
                    a = downcenter;
                }
            }
            else if (anchor_left_right == 1)
            {
                if (anchor_forward_back == 0)
                {
                    a = leftcenter;
                }
                else if (anchor_forward_back == 1)
                {
                    a = leftup;
                }
                else if (anchor_forward_back == 2)
                {
                    a = leftdown;
                }
            }
            else if (anchor_left_right == 2)
            {
                if (anchor_forward_back == 0)
                {
                    a = rightcenter;
                }
                else if (anchor_forward_back == 1)
                {
                    a = rightup;
                }
                else if (anchor_forward_back == 2)
                {
                    a = rightdown;
                }
            }
            return a;
        }

        // 通过缓存过后的一系列数据来绘制，2D坐标系
        protected void InitInfoBounds(List<Vector2> temppol_mm, bool b_rotate = false)
        {
            //有使用shader，一定要改变
            SetIsChange(true);
            // Init must run first: everything below reads the half-spans, the axes and the box
            // points it computes.
            Init(temppol_mm, b_rotate);

            //绘制相关数据
            List<Vector2> ps = new List<Vector2>();
            ps.AddRange(temppol_mm);
            if (temppol_mm.Count > 0)
            {
                ps.Add(temppol_mm[0]);
            }

            // Triangulates the raw polygon with no holes; the same triangles serve the base fill
            // and several subtype fills.
            TriangleInfo t = P2tHelper.GetTriangles(temppol_mm, new List<List<Vector2>>());
            AddFill2D(t.points, t.triangles);
            AddPolygonLine2D(temppol_mm, null, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4);

            /////////////////////////////////////////////////////////////////////
            if (this is GLDrawObj2DHouseZhuZi)
            {
                AddFill2D(t.points, t.triangles, GLDrawObjColorType.e_color_black200, GLDrawObjColorType.e_color_white_change, false);
            }
            else if (this is GLDrawObj2DHouseYanDao)
            {
                //暗沿道 针对墙内部
                List<List<Vector2>> down_hole_ps = ClipperHelper.Offset(new List<List<Vector2>>() { temppol_mm }, -(Mathf.Min(max_w_mm, max_h_mm) * 0.3f), 1);
                TriangleInfo t0 = P2tHelper.GetTriangles(temppol_mm, down_hole_ps);
                AddFill2D(t0.points, t0.triangles, GLDrawObjColorType.e_color_black200, GLDrawObjColorType.e_color_black200, false);
            }
            else if (this is GLDrawObj2DHouseBaoGuan)
            {
                //暴管井 针对墙
                List<List<Vector2>> down_hole_ps = ClipperHelper.Offset(new List<List<Vector2>>() { temppol_mm }, -(Mathf.Min(max_w_mm, max_h_mm) * 0.1f), 1);
                TriangleInfo t0 = P2tHelper.GetTriangles(temppol_mm, down_hole_ps);
                AddFill2D(t0.points, t0.triangles, GLDrawObjColorType.e_color_black200, GLDrawObjColorType.e_color_black200, false);

                //同心圆几层
                List<List<Vector2>> mid_hole_ps =  ClipperHelper.Offset(down_hole_ps, -(Mathf.Min(max_w_mm, max_h_mm) * 0.15f), 1);

                for (int i = 0; i < mid_hole_ps.Count; i++)
                {
                    List<List<Vector2>> up_hole_ps = ClipperHelper.Offset(new List<List<Vector2>>() { mid_hole_ps[i] }, -(Mathf.Min(max_w_mm, max_h_mm) * 0.1f), 1);
                    TriangleInfo ti2 = P2tHelper.GetTriangles(mid_hole_ps[i], up_hole_ps);
                    AddFill2D(ti2.points, ti2.triangles, GLDrawObjColorType.e_color_black200, GLDrawObjColorType.e_color_black200, false);
                }

                AddPolygonLine2D(temppol_mm, null, GLDrawObjColorType.e_color_yellow200, null, 4);
            }
            //暗横梁绘制
            else if (this is GLDrawObj2DHouseHengLiang)
            {
                //暗横梁全填充
                AddFill2D(t.points, t.triangles, GLDrawObjColorType.e_color_white255, GLDrawObjColorType.e_color_white255, false);
            }
            else if (this is GLDrawObj2DHouseDiTai)
            {
                //地台全填充
                AddFill2D(t.points, t.triangles, GLDrawObjColorType.e_color_white100, GLDrawObjColorType.e_color_white100, false);
            }
            else if (this is GLDrawObj2DHouseHalfWall)
            {
                //半墙 
                AddFill2D(t.points, t.triangles, GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_black100, false);
            }


            /////////////////////////////////////////////////////////////////////

            //绘制控制点
            const int ctrl_draw_size = 120;
            // All flags start false and the base CheckShowDraw leaves them so, which draws every
            // handle in the grey colour; subclasses set them to highlight handles.
            bool zs, zx, ys, yx, zz, yz, sz, xz, r;
            zs = false;
            zx = false;
            ys = false;
            yx = false;
            zz = false;
            yz = false;
            sz = false;
            xz = false;
            r = false;
            CheckShowDraw(ref zs, ref zx, ref ys, ref yx, ref zz, ref yz, ref sz, ref xz, ref r);

            // Integer division: 120 / 2 gives a half-handle size of 60.
            float w = ctrl_draw_size / 2;
            // forward_dir is negated, so adding it moves against forward2; together with the
            // subtractions below, each handle lands outside its box point. Example: LeftDown at
            // (0,200) gets its handle at (-60,260).
            Vector2 forward_dir = -forward2.normalized * w;
            Vector2 right_dir = right2.normalized * w;


            List<GLDrawObjCtrlType> hide_types = new List<GLDrawObjCtrlType> { GLDrawObjCtrlType.on_ctrl_close_rotate, GLDrawObjCtrlType.on_ctrl_bound_move };

            //左下角
            AddBoundCtrl(zx, hide_types, leftdown_mm - right_dir - forward_dir, right2, forward2, GLDrawObjCtrlType.on_ctrl_bound_left_down, ctrl_draw_size, 10000);
            //左上角
            AddBoundCtrl(zs, hide_types, leftup_mm - right_dir + forward_dir, right2, forward2, GLDrawObjCtrlType.on_ctrl_bound_left_up, ctrl_draw_size, 10000);
            //右上角
            AddBoundCtrl(ys, hide_types, rightup_mm + right_dir + forward_dir, right2, forward2, GLDrawObjCtrlType.on_ctrl_bound_right_up, ctrl_draw_size, 10000);
            //右下角
            AddBoundCtrl(yx, hide_types, rightdown_mm + right_dir - forward_dir, right2, forward2, GLDrawObjCtrlType.on_ctrl_bound_right_down, ctrl_draw_size, 10000);
            //右中点
            AddBoundCtrl(yz, hide_types, rightcenter_mm + right_dir, right2, forward2, GLDrawObjCtrlType.on_ctrl_bound_right_center, ctrl_draw_size, 10000);
            //上中点
            AddBoundCtrl(sz, hide_types, upcenter_mm + forward_dir, right2, forward2, GLDrawObjCtrlType.on_ctrl_bound_up_center, ctrl_draw_size, 10000);
            //左中点
            AddBoundCtrl(zz, hide_types, leftcenter_mm - right_dir, right2, forward2, GLDrawObjCtrlType.on_ctrl_bound_left_center, ctrl_draw_size, 10000);
            //下中点
            AddBoundCtrl(xz, hide_types, downcenter_mm - forward_dir, right2, forward2, GLDrawObjCtrlType.on_ctrl_bound_down_center, ctrl_draw_size, 10000);

            ////////////////////////////////////////////////////

            //旋转中心点 这个点作为锚点 做一套中心设置系统，9个点
            Vector2 p = anchor2d_mm;
            // Offsets the anchor marker outward in the same way as the handle for that point;
            // centre codes leave it on the anchor itself.
            if (anchor_left_right == 1)
            {
                p = p - right_dir;
            }
            else if (anchor_left_right == 2)
            {
                p = p + right_dir;
            }
            if (anchor_forward_back == 1)
            {
                p = p + forward_dir;
            }
            else if (anchor_forward_back == 2)
            {
                p = p - forward_dir;
            }

            // The marker rectangle is the 120-long segment along forward2 centred on p, drawn with
            // e_none so it is not a drag control.
            Vector2 start = p - forward2.normalized * ctrl_draw_size / 2;
            Vector2 come_on_baby = p + forward2.normalized * ctrl_draw_size / 2;

            this.AddCtrlFill2DRect(GLDrawObjCtrlType.e_none, start, come_on_baby, ctrl_draw_size, GLDrawObjColorType.e_color_black200, GLDrawObjColorType.e_color_black200, false);
        }

        /// <summary>
        /// Builds a rectangle from a 120-long segment centred on p along the forward argument;
        /// every call here passes right2 there. When b is true, the handle uses the highlight
        /// colour; otherwise it is grey.
        /// </summary>
        private void AddBoundCtrl(bool b, List<GLDrawObjCtrlType> hide_types, Vector2 p, Vector2 forward, Vector2 right, GLDrawObjCtrlType t, int rect_size, int y)
        {
            Vector2 start = p - forward.normalized * rect_size / 2;
            Vector2 come_on_baby = p + forward.normalized * rect_size / 2;
            if (b)
            {
                this.AddCtrlFill2DRect(t, start, come_on_baby, rect_size, GLDrawObjColorType.e_color_white_255_128_64_change, GLDrawObjColorType.e_color_white_255_128_64_change);
            }
            else
            {
                this.AddCtrlFill2DRect(t, start, come_on_baby, rect_size, GLDrawObjColorType.e_color_153_153_153_255, GLDrawObjColorType.e_color_153_153_153_255);
            }
        }

        /// <summary>
        /// Hook for subclasses to choose which handles are highlighted and to set r.
        /// </summary>
        public virtual void CheckShowDraw(ref bool zs, ref bool zx, ref bool ys, ref bool yx, ref bool zz, ref bool yz, ref bool sz, ref bool xz, ref bool r)
        {

        }

        protected virtual bool CheckSingeObj()
        {
            return false;
        }

        //拖动工具提供的方法集合 BoundRect类型的都有这些方法
        protected Vector2 bound_point_x = Vector2.zero;
        protected Vector2 bound_point_y = Vector2.zero;
        /// <summary>
        /// For a corner drag, bound_point_target is the dragged corner and bound_point_target_dm
        /// the diagonally opposite corner, which stays fixed. bound_point_x and bound_point_y are
        /// its two neighbours.
        /// </summary>
        protected Vector2 bound_point_target = Vector2.zero;
        protected Vector2 bound_point_target_dm = Vector2.zero;
        /// <summary>
        /// Vectors from each neighbour to the dragged corner; GetBL compares the cursor direction
        /// with them to detect mirroring.
        /// </summary>
        protected Vector2 bound_dir_x = Vector2.zero;
        protected Vector2 bound_dir_y = Vector2.zero;

        /// <summary>
        /// Dragging the left-down corner; the anchor becomes (2,1), which is right-up, the fixed
        /// opposite corner.
        /// </summary>
        public void DragBoundLeftDownBegin()
        {
            //如果是左下角，则是右下角和左上角固定，点标锚点都转换
            bound_point_x = rightdown_mm;
            bound_point_y = leftup_mm;
            bound_point_target = leftdown_mm;
            bound_point_target_dm = rightup_mm;
            // The corners are captured before DragSetTempAnchor calls InitInfo, so they describe
            // the box as it was when the drag began.
            DragBoundBeginInit();
            DragSetTempAnchor(2, 1);
        }

        public void DragBoundLeftUpBegin()
        {
            bound_point_x = rightup_mm;
            bound_point_y = leftdown_mm;
            bound_point_target = leftup_mm;
            bound_point_target_dm = rightdown_mm;
            DragBoundBeginInit();
            // The anchor (2,2) is right-down, the opposite of left-up.
            DragSetTempAnchor(2, 2);
        }

        public void DragBoundRightUpBegin()
        {
            bound_point_x = leftup_mm;
            bound_point_y = rightdown_mm;
            bound_point_target = rightup_mm;
            bound_point_target_dm = leftdown_mm;
            DragBoundBeginInit();
            // The anchor (1,2) is left-down, the opposite of right-up.
            DragSetTempAnchor(1, 2);
        }

        public void DragBoundRightDownBegin()
        {
            bound_point_x = leftdown_mm;
            bound_point_y = rightup_mm;
            bound_point_target = rightdown_mm;
            bound_point_target_dm = leftup_mm;
            DragBoundBeginInit();
            // The anchor (1,1) is left-up, the opposite of right-down.
            DragSetTempAnchor(1, 1);
        }

        public void DragBoundLeftCenterBegin()
        {
            // The centre handles reuse corner setups: LeftCenter uses left-down, UpCenter left-up,
            // and both RightCenter and DownCenter use right-down.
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

        private void DragBoundBeginInit()
        {
            // old_dx and old_dy are the box's side lengths at drag start. In the example, dragging
            // left-down (0,200) gives old_dx = 400 to right-down and old_dy = 200 to left-up.
            bound_dir_x = bound_point_target - bound_point_x;
            bound_dir_y = bound_point_target - bound_point_y;
            old_dx = Vector2.Distance(bound_point_target, bound_point_x);
            old_dy = Vector2.Distance(bound_point_target, bound_point_y);
        }

        private void DragSetTempAnchor(int anchor_left_right, int anchor_forward_back)
        {
            // Saves the user's anchor before overriding it so DragBackOldAnchor can restore it
            // after the drag.
            this.old_anchor_left_right = this.anchor_left_right;
            this.old_anchor_forward_back = this.anchor_forward_back;
            this.anchor_left_right = anchor_left_right;
            this.anchor_forward_back = anchor_forward_back;
            InitInfo();
        }

        protected void DragBackOldAnchor()
        {
            anchor_left_right = old_anchor_left_right;
            anchor_forward_back = old_anchor_forward_back;
            InitInfo();
        }

        //////////////////////////////////////////

        protected void GetBL(Vector2 cur_mm, ref float blx, ref float bly)
        {
            // A zero side length leaves blx as the caller passed it. Otherwise, the ratio is the
            // cursor's distance from the fixed side through bound_point_x and the opposite corner,
            // divided by the old length.
            if (old_dx != 0)
            {
                // Example with left-down dragged to (100,250): the fixed side is x = 400, so l =
                // 300 and blx = 0.75.
                float l = GeometryHelper.GetDistance(bound_point_x, bound_point_target_dm, cur_mm);
                if (l < min_wh)
                {
                    l = min_wh;
                }
                Vector2 dir = cur_mm - bound_point_x;
                blx = l / old_dx;
                if (blx == 0 || blx == float.NaN)
                {
                    blx = 1;
                }
                // If the cursor has crossed to the far side of the fixed edge, the ratio becomes
                // negative, signalling a mirrored box.
                if (Vector2.Angle(bound_dir_x, dir) > 90)
                {
                    blx = blx * -1;
                }
            }
            if (old_dy != 0)
            {
                // In the same example, the fixed side is y = 0, so l = 250 and bly = 1.25.
                float l = GeometryHelper.GetDistance(bound_point_y, bound_point_target_dm, cur_mm);
                if (l < min_wh)
                {
                    l = min_wh;
                }
                Vector2 dir = cur_mm - bound_point_y;
                bly = l / old_dy;
                if (bly == 0 || bly == float.NaN)
                {
                    bly = 1;
                }
                if (Vector2.Angle(bound_dir_y, dir) > 90)
                {
                    bly = bly * -1;
                }
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////
        protected Vector2 r_c = Vector2.zero;

        public virtual void RotateBegin()
        {
            // The rotation pivots on the current anchor point, not on the box centre.
            r_c = anchor2d_mm;
        }

        protected bool b_adapt_polygon { get; set; }

        public virtual void MoveTransformBegin()
        {
            // AdsorptionMove only computes an offset while this flag is false; once it is true, dp
            // and da come back unchanged.
            b_adapt_polygon = false;
        }

        protected Vector2 old_center = Vector2.zero;
        protected Vector2 dpos = Vector2.zero;

        protected void AdsorptionMove(List<List<Vector2>> ps, Vector2 w_point_mm, Vector2 move_down_pos_mm, ref Vector2 dp, ref float da)
        {
            if (!b_adapt_polygon)
            {
                // Starts from the raw cursor offset; the snapping below only adds corrections to
                // it.
                dp = w_point_mm - move_down_pos_mm;
                List<Vector2> old = old_pol;
                float l = float.MaxValue;
                bool have_dp = false;
                Vector2 l0 = Vector2.zero;
                Vector2 l1 = Vector2.zero;
                Vector2 w0w1 = Vector2.zero;
                //查找一个适合小于60度的边，找到后贴合
                for (int i = 0; i < old.Count; i++)
                {
                    Vector2 p0 = old[i] + dp;
                    Vector2 p1 = old[(i + 1) % old.Count] + dp;
                    Vector2 m = (p0 + p1) * 0.5f;
                    Vector2 fx = p1 - p0;
                    Vector2 fxt = GeometryHelper.Rotate(fx.normalized, -90);

                    for (int j = 0; j < ps.Count; j++)
                    {
                        for (int k = 0; k < ps[j].Count; k++)
                        {
                            Vector2 w0 = ps[j][k];
                            //依照法则判断左边的距离
                            Vector2 w1 = ps[j][(k + 1) % ps[j].Count];
                            Vector2 fx1 = w1 - w0;
                            Vector2 fx1t = GeometryHelper.Rotate(fx1.normalized, 90);
                            //符合才有效果
                            if (Vector2.Angle(fxt, fx1t) >= 60)
                            {
                                continue;
                            }
                            float angle = GeometryHelper.AngleFromTo(fxt, fx1t);
                            //贴合阈值
                            Vector2 crosspoint = Vector2.zero;
                            // Probes with a 200 mm segment across the edge through its midpoint;
                            // the endpoints are probed only when the midpoint probe misses that
                            // edge.
                            if (GeometryHelper.CheckSegmentIntersect(m - fxt * 100, m + fxt * 100, w0, w1, ref crosspoint))
                            {
                                float ll = Vector2.Distance(crosspoint, m);
                                if (ll < l)
                                {
                                    l = ll;
                                    da = angle;
                                    have_dp = true;
                                    l0 = w0;
                                    l1 = w1;
                                    w0w1 = fx1t;
                                }
                            }
                            else if (GeometryHelper.CheckSegmentIntersect(p0 - fxt * 100, p0 + fxt * 100, w0, w1, ref crosspoint))
                            {
                                float ll = Vector2.Distance(crosspoint, p0);
                                if (ll < l)
                                {
                                    l = ll;
                                    da = angle;
                                    have_dp = true;
                                    l0 = w0;
                                    l1 = w1;
                                    w0w1 = fx1t;
                                }
                            }
                            else if (GeometryHelper.CheckSegmentIntersect(p1 - fxt * 100, p1 + fxt * 100, w0, w1, ref crosspoint))
                            {
                                float ll = Vector2.Distance(crosspoint, p1);
                                if (ll < l)
                                {
                                    l = ll;
                                    da = angle;
                                    have_dp = true;
                                    l0 = w0;
                                    l1 = w1;
                                    w0w1 = fx1t;
                                }
                            }
                        }
                    }
                }
             
                //计算出角度旋转的移动
                List<Vector2> new_old = new List<Vector2>();
                for (int i = 0; i < old.Count; i++)
                {
                    new_old.Add(old[i] + dp);
                }
                if (have_dp)
                {
                    // The rotation pivot is the moved old_center rounded to whole millimetres,
                    // matching the rounded pivot MoveTransformDrag uses.
                    Vector2 rotate_c = old_center + dp;
                    int x = Mathf.RoundToInt(rotate_c.x);
                    int y = Mathf.RoundToInt(rotate_c.y);
                    new_old = Tool.Math.RotatePoint(new_old, da, x, y);
                }

                //再次计算出点去调整
                l = 100;
                Vector2 new_dp1 = Vector2.zero;
                bool have1 = false;
                for (int i = 0; i < new_old.Count; i++)
                {
                    Vector2 cur_p = new_old[i];
                    if (have_dp)
                    {
                        Vector2 p0 = l0;
                        float tl0 = Vector2.Distance(cur_p, p0);
                        if (tl0 < l)
                        {
                            l = tl0;
                            new_dp1 = p0 - cur_p;
                            have1 = true;
                        }
                        Vector2 p1 = l1;
                        float tl1 = Vector2.Distance(cur_p, p1);
                        if (tl1 < l)
                        {
                            l = tl1;
                            new_dp1 = p1 - cur_p;
                            have1 = true;
                        }
                    }
                }
                dp = dp + new_dp1;
                if (have1)
                {
                    return;
                }
                //调整到附近点以外 
                for (int i = 0; i < new_old.Count; i++)
                {
                    Vector2 cp = new_old[i];
                    if (have_dp)
                    {
                        Vector2 cp_p = Vector2.zero;
                        if (GeometryHelper.CheckSegmentIntersect(cp - w0w1 * 100, cp + w0w1 * 100, l0, l1, ref cp_p, 0.01f))
                        {
                            Vector2 cp0 = cp_p;
                            float tcp0 = Vector2.Distance(cp, cp0);
                            if (tcp0 < l)
                            {
                                l = tcp0;
                                new_dp1 = cp0 - cp;
                            }
                        }
                    }
                }
                dp = dp + new_dp1;
            }
        }

        public virtual void MoveTransformDrag(List<Vector2> room_pol, List<List<Vector2>> ps, Vector2 w_point_mm, Vector2 move_down_pos_mm)
        {
            // Without a starting polygon there is nothing to move; the object is left as it is.
            if (old_pol == null)
            {
                return;
            }
            Vector2 dp = Vector2.zero;
            float da = 0;
            AdsorptionMove(ps, w_point_mm, move_down_pos_mm, ref dp, ref da);

            // Clears the previous drawing before InitInfoBounds adds new fills and controls.
            Clear();
            dpos = dp;
            dangel = da;
            if (temppol == null)
            {
                temppol = new List<Vector2>();
            }
            temppol.Clear();
            // Rebuilds from old_pol each step, so offsets are absolute from the drag start rather
            // than accumulated.
            for (int i = 0; i < old_pol.Count; i++)
            {
                temppol.Add(old_pol[i] + dpos);
            }
            right2 = GeometryHelper.Rotate(Vector2.right, old_angel + dangel);
            forward2 = GeometryHelper.Rotate(right2, 90f);
            int nx = Mathf.RoundToInt(old_center.x + dpos.x);
            int ny = Mathf.RoundToInt(old_center.y + dpos.y);
            // Rotates around the moved centre rounded to whole millimetres, the same pivot
            // AdsorptionMove used.
            temppol = Tool.Math.RotatePoint(temppol, dangel, nx, ny);

            // Called with b_rotate false, so the anchor is recomputed from the moved box.
            InitInfoBounds(temppol);
        }

        protected static void MoveObj(Transform t, Vector2 old_center, Vector2 dp, float da)
        {
            if (t == null)
            {
                return;
            }
            // Rotating old_center about the origin and adding old_center - p makes the net
            // rotation pivot on old_center. The 2D y maps to world z, the result is divided by
            // 1000, and the yaw is -da.
            Vector2 p = GeometryHelper.Rotate(old_center, da);
            Vector2 p1 = old_center - p;
            Vector3 p2 = new Vector3(dp.x, 0, dp.y) + new Vector3(p1.x, 0, p1.y);
            t.position = p2 / 1000;
            t.eulerAngles = new Vector3(0, -da, 0);
        }

        public virtual void MoveTransformEnd()
        {
            // Clearing these means the next drag starts from a zero offset and zero angle.
            dpos = Vector2.zero;
            dangel = 0;
        }

        // 获取长度，宽度
        public int GetLength()
        {
            // The distance from left-up to right-up; 400 for the 400 by 200 example.
            return Mathf.RoundToInt(Vector2.Distance(leftup_mm, rightup_mm));
        }

        public int GetWidth()
        {
            // The distance from left-up to left-down; 200 for the same example.
            return Mathf.RoundToInt(Vector2.Distance(leftup_mm, leftdown_mm));
        }

        // 尝试定义一个函数来设置左右前后
        public void SetAnchorLeftRight(int t)
        {
            // Skipping an unchanged value avoids a needless InitInfo recompute.
            if (anchor_left_right == t)
            {
                return;
            }
            anchor_left_right = t;
            InitInfo();
        }

        public void SetAnchorForwardBack(int t)
        {
            if (anchor_forward_back == t)
            {
                return;
            }
            anchor_forward_back = t;
            InitInfo();
        }

        // 获取目前物品在那个分割房间内，并且不在里面的孔洞之内
        public NewRoomMng GetInRoomInfo(NewHouseOneLayerMng info)
        {
            if (info == null)
            {
                return null;
            }
            Vector2 w_point_mm = c_mm;
            List<NewRoomMng> rooms = info.GetRooms();
            for (int i = 0; i < rooms.Count; i++)
            {
                NewRoomMng r = rooms[i];
                if (r == null)
                {
                    continue;
                }
                List<Vector2> ps = r.GetRoomPolygon();
                if (GeometryHelper.CheckInPolygon(ps, w_point_mm))
                {
                    //再判断是否超出孔洞
                    Dictionary<object, List<List<Vector2>>> d = r.GetHoles2Dic();
                    List<List<Vector2>> holes = new List<List<Vector2>>();
                    foreach (var item in d)
                    {
                        if (item.Value == null)
                        {
                            continue;
                        }
                        holes.AddRange(item.Value);
                    }
                    bool do_return = false;
                    for (int j = 0; j < holes.Count; j++)
                    {
                        if (GeometryHelper.CheckInPolygon(holes[j], w_point_mm))
                        {
                            do_return = true;
                            break;
                        }
                    }
                    if (do_return)
                    {
                        continue;
                    }
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Hook for subclasses; the base returns false and ignores pos.
        /// </summary>
        public virtual bool LableSetGroupPosition(Vector2 pos)
        {
            return false;
        }
    }
}
