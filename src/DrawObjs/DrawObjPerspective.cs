/*
 * Builds pickable 3D control shapes for a perspective drawing object and keeps them in
 * ray_control_3D. Shape helpers turn a fan, quad, triangle, box or four-sided pyramid into point,
 * triangle-index and outline lists. They then pass these to the general AddObjControl3D overload,
 * which picks the constant or anchor-following control class and registers the result. The
 * constructor runs InitVariable to create the list, and Clear empties it after the base state.
 * GetAnchor, Delete and GetCloseUp are defaults for subclasses to override.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjPerspective : DrawObj
    {
        /// <summary>
        /// The reference is assigned only in InitVariable, but the list contents can still be
        /// changed by anyone through the public getter.
        /// </summary>
        public List<CtlObjPerspective> ray_control_3D { get; private set; }

        public DrawObjPerspective()
        {
            // InitVariable is virtual, so a subclass override runs here before that subclass's own
            // constructor body, and it must call base to get the control list created.
            InitVariable();
        }

        virtual public Vector3 GetAnchor()
        {
            // The default anchor is the origin. MeshObj3D overrides this with a point taken from
            // its first mesh.
            return Vector3.zero;
        }

        protected override void InitVariable()
        {
            base.InitVariable();
            ray_control_3D = new List<CtlObjPerspective>();
        }

        protected override void Clear()
        {
            base.Clear();
            // This only drops the references from the list and does not touch the control objects
            // themselves.
            ray_control_3D.Clear();
        }

        /// <summary>
        /// 删除此对象。
        /// 返回是否执行了删除操作
        /// </summary>
        virtual public bool Delete()
        {
            // Nothing is deleted by default, so callers get false unless a subclass overrides
            // this.
            return false;
        }

        /// <summary>
        /// 近景 体验模式
        /// </summary>
        virtual public void GetCloseUp( ref Vector3 pos , ref Vector3 dir , ref Vector3 lookpoint) {

        }

        /// <summary>
        /// 获取扇形控制对象 所需要的数据
        /// </summary>
        /// <param name="c">圆心</param>
        /// <param name="target">开始点</param>
        /// <param name="n">法线方向</param>
        /// <param name="angle">旋转60度的平面上画余下部分的扇形</param>
        protected void GetFanInfo(Vector3 c,Vector3 target , Vector3 n ,float angle , ref List<Vector3> points , ref List<int> ts , ref List<Vector3> pol)
        {
            // The arc is split into pieces of about 2 degrees. step is |angle| / 2, truncated, and
            // realAngle spreads the whole angle evenly while keeping its sign. For angle 60, step
            // is 30 and realAngle is 2. For angle 61, step is 30 and realAngle is about 2.033. For
            // -60, the rotation runs the other way in -2 degree steps.
            float defaultAngle = 2f;
            int step = Mathf.Abs((int)(angle / defaultAngle));
            float realAngle = angle / step;

            Vector3 dir = target - c;

            // Index 0 is the center, index 1 is the start point at rotation 0, and indices 2 to
            // step+1 are the rotated points, with the last at the full angle; angle 60 gives 32
            // points. points is expected to be empty, because the triangle indices below assume
            // the center is at index 0.
            points.Add(c);
            points.Add(target);
            for (int i = 1; i <= step; i++)
            {
                // Each arc point is dir rotated about the normal n by i * realAngle, then added
                // back onto the center.
                Vector3 add_point = c + GeometryHelper.RotateAngleAxis(dir, i * realAngle, n);
                points.Add(add_point);
            }

            // pol is made to refer to the same list object as points rather than a copy. The
            // caller's outline therefore runs center, start, then the arc, and a later change to
            // one list shows in the other.
            pol = points;

            // Triangles fan out from the center. For 32 points, i runs from 1 to 30 and gives
            // (0,1,2) through (0,30,31). Because i+1 stays below points.Count, the modulo never
            // wraps.
            for (int i = 1; i < points.Count - 1; i++)
            {
                ts.Add(0);
                ts.Add(i);
                ts.Add((i+1) % points.Count);
            }
        }

        #region 一些通用的算法
        /// <summary>
        /// The ray and draw lists are passed on unchanged. When constant is true,
        /// CtlObjPerspectiveConstant is built and receives no anchor_center; otherwise
        /// CtlObjPerspectiveChange is built and also gets anchor_center.
        /// </summary>
        protected CtlObjPerspective AddObjControl3D(ControlPointType _type , List<Vector3> ray_points_mm, List<int> ray_ts, List<List<Vector3>> ray_lines_mm ,
          List<Vector3> draw_points_mm, List<int> draw_ts, List<List<Vector3>> draw_lines_mm , Vector3 anchor_center, int level, DrawColorType color_default_fill, DrawColorType color_default_line, DrawColorType color_choose_fill, DrawColorType color_choose_line , bool constant,bool b_move = true)
        {
            CtlObjPerspective ctl;
            if (constant)
            {
                ctl = new CtlObjPerspectiveConstant(_type, ray_points_mm, ray_ts, ray_lines_mm, draw_points_mm, draw_ts, draw_lines_mm , level,
                 color_default_fill, color_default_line, color_choose_fill, color_choose_line , b_move);
            }
            else {
                ctl = new CtlObjPerspectiveChange(_type, ray_points_mm, ray_ts, ray_lines_mm, draw_points_mm, draw_ts, draw_lines_mm, anchor_center, level,
                 color_default_fill, color_default_line, color_choose_fill, color_choose_line, b_move);
            }
            // This is the only place that registers a control. The shape overloads below call this
            // one and do not add the same control again, so each shape control ends up in
            // ray_control_3D once.
            ray_control_3D.Add(ctl);
            return ctl;
        }

        protected CtlObjPerspective AddObjControl3D(ControlPointType _type, Vector3 c, Vector3 target, Vector3 n, float angle, Vector3 anchor_center, int level, DrawColorType color_default_fill, DrawColorType color_default_line, DrawColorType color_choose_fill, DrawColorType color_choose_line , bool constant,bool b_move = true)
        {
            // One set of lists serves as both ray data and draw data. GetFanInfo replaces pol_mm
            // with the points list itself, so the single outline holds the center followed by the
            // arc.
            List<Vector3> ray_points_mm = new List<Vector3>();
            List<int> ray_ts = new List<int>();
            List<Vector3> pol_mm = new List<Vector3>();
            
            GetFanInfo(c, target,n, angle, ref ray_points_mm, ref ray_ts, ref pol_mm );

            List<List<Vector3>> ray_lines_mm = new List<List<Vector3>>() { pol_mm }; ;

            CtlObjPerspective ctl = AddObjControl3D(_type, ray_points_mm, ray_ts, ray_lines_mm, ray_points_mm, ray_ts, ray_lines_mm, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line , constant,b_move);

            return ctl;
        }

        protected CtlObjPerspective AddObjControl3D(ControlPointType _type, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Vector3 anchor_center, int level, DrawColorType color_default_fill, DrawColorType color_default_line, DrawColorType color_choose_fill, DrawColorType color_choose_line, bool constant, bool b_move = true)
        {
            // The quad is split along the p1-p3 diagonal into triangles (0,1,2) and (0,2,3), with
            // the corners taken in order around the quad. The outline repeats p1 so that it
            // closes.
            List<Vector3> ray_points_mm = new List<Vector3>() { p1, p2, p3, p4 };
            List<int> ray_ts = new List<int>() { 0, 1, 2, 0, 2, 3 };
            List<Vector3>  pol_mm = new List<Vector3>() { p1, p2, p3, p4 , p1};
            List<List<Vector3>> ray_lines_mm = new List<List<Vector3>>() { pol_mm }; ;

            CtlObjPerspective ctl = AddObjControl3D(_type, ray_points_mm, ray_ts, ray_lines_mm, ray_points_mm, ray_ts, ray_lines_mm, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line , constant,b_move);

            return ctl;
        }

        protected CtlObjPerspective AddObjControl3D(ControlPointType _type, Vector3 p1, Vector3 p2, Vector3 p3 , Vector3 anchor_center, int level, DrawColorType color_default_fill, DrawColorType color_default_line, DrawColorType color_choose_fill, DrawColorType color_choose_line, bool constant, bool b_move = true)
        {
            // This builds a single triangle (0,1,2) whose outline is closed by repeating p1.
            List<Vector3> ray_points_mm = new List<Vector3>() { p1, p2, p3};
            List<int> ray_ts = new List<int>() { 0, 1, 2};
            List<Vector3> pol_mm = new List<Vector3>() { p1, p2, p3, p1 };
            List<List<Vector3>> ray_lines_mm = new List<List<Vector3>>() { pol_mm }; ;

            CtlObjPerspective ctl = AddObjControl3D(_type, ray_points_mm, ray_ts, ray_lines_mm, ray_points_mm, ray_ts, ray_lines_mm, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line , constant, b_move);

            return ctl;
        }

        /// <summary>
        /// 添加长方体的AABB
        /// </summary>
        protected List<CtlObjPerspective> AddObjControlCube3D(ControlPointType _type ,
            Vector3 point, Vector3 x, Vector3 y, Vector3 z, Vector3 anchor_center, int level, DrawColorType color_default_fill, DrawColorType color_default_line, DrawColorType color_choose_fill, DrawColorType color_choose_line, bool constant, bool b_move = true)
        {
            // x, y and z act as half-extent vectors around point, so each corner is point ± x ± y
            // ± z. p1 to p4 lie on the -z side and p5 to p8 on the +z side. For point at the
            // origin and unit axes, the box spans -1 to 1 on each axis.
            List<CtlObjPerspective> ctls = new List<CtlObjPerspective>();
            Vector3 p1 = point - z - x - y;
            Vector3 p2 = point - z - x + y;
            Vector3 p3 = point - z + x + y;
            Vector3 p4 = point - z + x - y;

            Vector3 p5 = point + z - x - y;
            Vector3 p6 = point + z - x + y;
            Vector3 p7 = point + z + x + y;
            Vector3 p8 = point + z + x - y;
            // Six faces in order: -z, +x, +z, -x, -y and +y. Each face adds one control, and each
            // control is registered once through the quad overload.
            ctls.Add(AddObjControl3D(_type, p1, p2, p3, p4, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line , constant , b_move));
            ctls.Add(AddObjControl3D(_type, p4 , p3 , p7 , p8, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            ctls.Add(AddObjControl3D(_type, p8, p7, p6, p5, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            ctls.Add(AddObjControl3D(_type, p5, p6, p2, p1, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            ctls.Add(AddObjControl3D(_type, p5, p1, p4, p8 , anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            ctls.Add(AddObjControl3D(_type, p2, p6, p7, p3 , anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            // The six face controls come back in face order and are also held in ray_control_3D.
            return ctls;
        }

        /// <summary>
        /// 添加锥体的AABB
        /// </summary>
        protected List<CtlObjPerspective> AddObjControlCone3D(ControlPointType _type,
            Vector3 point, Vector3 dir , Vector3 other1 , Vector3 other2,  Vector3 anchor_center, int level, DrawColorType color_default_fill, DrawColorType color_default_line, DrawColorType color_choose_fill, DrawColorType color_choose_line, bool constant, bool b_move = true)
        {
            // The apex is p1 = point + dir, and the base corners p2, p3, p4, p5 are point ± other1
            // ± other2 in order around the base. Four side triangles join the apex to consecutive
            // base edges, wrapping from p5 back to p2. A fifth control is the base quad.
            List<CtlObjPerspective> ctls = new List<CtlObjPerspective>();
            Vector3 p1 = point + dir;
            Vector3 p2 = point - other1 + other2 ;
            Vector3 p3 = point + other1 + other2;
            Vector3 p4 = point + other1 - other2;
            Vector3 p5 = point - other1 - other2;
            ctls.Add(AddObjControl3D(_type, p1, p2, p3, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            ctls.Add(AddObjControl3D(_type, p1, p3, p4, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            ctls.Add(AddObjControl3D(_type, p1, p4, p5, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            ctls.Add(AddObjControl3D(_type, p1, p5, p2, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            ctls.Add(AddObjControl3D(_type, p2, p3, p4, p5, anchor_center, level, color_default_fill, color_default_line, color_choose_fill, color_choose_line, constant, b_move));
            return ctls;
        }
        #endregion 一些通用的算法
    }
}
