/*
 * Builds the draw and hit-test data for control objects in a perspective view.
 * DrawObjPerspectiveBase keeps two lists of DrawInfoPerspective entries, one for the default look
 * and one for the chosen look, filled through its AddDrawInfo helpers. CtlObjPerspective adds
 * stored ray and draw geometry, a triangle-based ray test, and an Update entry that forwards to a
 * virtual Move. CtlObjPerspectiveConstant fills its draw lists once in its constructor.
 * CtlObjPerspectiveChange shifts its geometry toward the camera on every Update, rebuilds both
 * draw lists and tests rays against the shifted points, so Update must run before CheckRay can
 * hit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Data;
using Manager;

namespace DrawObjs
{
    public class DrawObjBase
    {
        /// <summary>
        /// Returns false here; an override decides the real answer.
        /// </summary>
        public virtual bool CheckSelfOrChild(ModelGroupCtl m)
        {
            return false;
        }
        /// <summary>
        /// Walks up from c through each parent. It returns true as soon as it reaches p and false
        /// once it runs past the root, so the result says whether c is p or lies under p in the
        /// transform hierarchy.
        /// </summary>
        protected bool CheckSelfOrChild(Transform c, Transform p)
        {
            if (c == p)
            {
                return true;
            }
            if (c == null)
            {
                return false;
            }
            return CheckSelfOrChild(c.parent, p);
        }
    }

    /// <summary>
    /// 可视区域
    /// </summary>
    public class DrawObjPerspectiveBase : DrawObjBase
    {
        //所有的绘制信息
        public List<DrawInfoPerspective> draw_default { get; private set; }
        public List<DrawInfoPerspective> draw_choose { get; private set; }

        /// <summary>
        /// Creates both draw lists. It must run before Clear or any AddDrawInfo call, since those
        /// all assume the lists exist; subclass constructors call it first.
        /// </summary>
        protected virtual void InitVariable()
        {
            draw_default = new List<DrawInfoPerspective>();
            draw_choose = new List<DrawInfoPerspective>();
        }

        /// <summary>
        /// Empties both lists but keeps the same list objects, so anyone holding draw_default or
        /// draw_choose sees the change.
        /// </summary>
        protected virtual void Clear()
        {
            draw_default.Clear();
            draw_choose.Clear();
        }

        /// <summary>
        /// The Default and Choose variants build identical entries and differ only in the target
        /// list. The fill entry keeps references to the given point and index lists, not copies.
        /// </summary>
        protected void AddDrawInfoToDefault(DrawColorType color_type, List<Vector3> draw_points_mm, List<int> draw_ts, bool b_move = true)
        {
            DrawFillInfoPerspective di = new DrawFillInfoPerspective(color_type, draw_points_mm, draw_ts, b_move);
            draw_default.Add(di);
        }
        protected void AddDrawInfoToChoose(DrawColorType color_type, List<Vector3> draw_points_mm, List<int> draw_ts, bool b_move = true)
        {
            DrawFillInfoPerspective di = new DrawFillInfoPerspective(color_type, draw_points_mm, draw_ts, b_move);
            draw_choose.Add(di);
        }



        protected void AddDrawInfoToDefault(DrawColorType color_type, List<List<Vector3>> draw_lines_mm, bool b_move = true)
        {
            DrawLineInfoPerspective di = new DrawLineInfoPerspective(color_type, draw_lines_mm, b_move);
            draw_default.Add(di);
        }
        protected void AddDrawInfoToChoose(DrawColorType color_type, List<List<Vector3>> draw_lines_mm, bool b_move = true)
        {
            DrawLineInfoPerspective di = new DrawLineInfoPerspective(color_type, draw_lines_mm, b_move);
            draw_choose.Add(di);
        }

        /// <summary>
        /// The single-polyline overloads wrap the one list in a new outer list, so it is stored the
        /// same way as multi-line input.
        /// </summary>
        protected void AddDrawInfoToDefault(DrawColorType color_type, List<Vector3> draw_lines_mm, bool b_move = true)
        {
            DrawLineInfoPerspective di = new DrawLineInfoPerspective(color_type, new List<List<Vector3>> { draw_lines_mm }, b_move);
            draw_default.Add(di);
        }
        protected void AddDrawInfoToChoose(DrawColorType color_type, List<Vector3> draw_lines_mm, bool b_move = true)
        {
            DrawLineInfoPerspective di = new DrawLineInfoPerspective(color_type, new List<List<Vector3>> { draw_lines_mm }, b_move);
            draw_choose.Add(di);
        }
    }

    /// <summary>
    /// 控制对象，点击范围 可能底层、上层都是非常规，提供设置、移动
    /// </summary>
    public class CtlObjPerspective : DrawObjPerspectiveBase
    {
        public ControlPointType type { get; protected set; }
        public int level { get; protected set; }

        //原始位置 可检测范围 MM
        public List<Vector3> ray_old_points_mm { get; protected set; }
        public List<int> ray_old_draw_ts { get; protected set; }
        public List<List<Vector3>> ray_old_lines_mm { get; protected set; }

        //原始状态 可视区域位置 MM
        public List<Vector3> draw_old_points_mm { get; protected set; }
        public List<int> draw_old_draw_ts { get; protected set; }
        public List<List<Vector3>> draw_old_lines_mm { get; protected set; }

        public DrawColorType color_default_fill { get; protected set; }
        public DrawColorType color_default_line { get; protected set; }
        public DrawColorType color_choose_fill { get; protected set; }
        public DrawColorType color_choose_line { get; protected set; }

        /// <summary>
        /// Base objects are never hit; subclasses override this to test their own geometry.
        /// distance is only written when a hit is reported.
        /// </summary>
        public virtual bool CheckRay(Vector3 start, Vector3 forward, ref float distance)
        {
            return false;
        }

        /// <summary>
        /// Hit test against a flat triangle set. It needs at least three points and a non-zero
        /// normal from GeometryHelper.GetNormal, then intersects the ray with the plane through
        /// points_mm[0]. The intersection only counts when the direction from start to it is within
        /// 5 degrees of forward, which also rules out planes behind start. The first triangle
        /// containing the point ends the search and sets distance to the start-to-intersection
        /// length.
        /// </summary>
        protected bool CheckRayT(List<Vector3> points_mm, List<int> ts, Vector3 start, Vector3 forward, ref float distance)
        {
            if (points_mm.Count <= 2)
            {
                return false;
            }

            Vector3 normal = GeometryHelper.GetNormal(points_mm);
            if (normal == Vector3.zero)
            {
                return false;
            }
            Vector3 inter = Vector3.zero;
            if (GeometryHelper.CalPlaneLineIntersectPoint(normal, points_mm[0], forward, start, ref inter) == false)
            {
                return false;
            }
            var tmp = inter - start;
            if (GeometryHelper.Angle(tmp.normalized, forward) > 5)
            {
                return false;
            }
            bool ret = false;
            //ray cast to t
            for (int i = 0; i < ts.Count; i += 3)
            {
                var p1 = points_mm[ts[i]];
                var p2 = points_mm[ts[i + 1]];
                var p3 = points_mm[ts[i + 2]];
                if (CheckRayT(p1, p2, p3, inter))
                {
                    ret = true;
                    break;
                }
            }
            if (ret)
            {
                distance = Vector3.Distance(start, inter);
            }
            return ret;
        }

        /// <summary>
        /// 检测眼前射线是否与三角形相交
        /// </summary>
        protected bool CheckRayT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 inter)
        {
            // Angle-sum test. Seen from a point inside the triangle, the three vertex directions
            // split the full turn, so their angles add to 360 degrees; outside, one angle equals
            // the sum of the other two and the total falls below 360. Example: at the centroid of
            // an equilateral triangle each angle is 120, total 360, a hit. On an edge one angle is
            // 180 and the other two add to 180, still a hit. The 1 degree tolerance absorbs float
            // error.
            Vector3 v1 = p1 - inter;
            Vector3 v2 = p2 - inter;
            Vector3 v3 = p3 - inter;
            float angle1 = GeometryHelper.Angle(v1.normalized, v2.normalized);
            float angle2 = GeometryHelper.Angle(v2.normalized, v3.normalized);
            float angle3 = GeometryHelper.Angle(v3.normalized, v1.normalized);
            if (Mathf.Abs(angle1 + angle2 + angle3 - 360) < 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// cam_up is accepted but not used; only position and forward reach Move.
        /// </summary>
        public void Update(Vector3 cam_pos, Vector3 cam_up, Vector3 cam_forward)
        {
            Move(cam_pos, cam_forward);
        }
        /// <summary>
        /// Does nothing by default, so objects that do not override it keep their stored geometry.
        /// </summary>
        protected virtual void Move(Vector3 cam_pos, Vector3 cam_forward)
        {

        }
    }

    /// <summary>
    /// 矩形、多边形
    /// </summary>
    public class CtlObjPerspectiveConstant : CtlObjPerspective
    {
        /// <summary>
        /// Stores the given ray and draw geometry as a fixed shape and builds the default and
        /// choose draw entries once. Since Move is empty here, these entries stay as built for the
        /// object's lifetime.
        /// </summary>
        public CtlObjPerspectiveConstant(ControlPointType _type,
                                        List<Vector3> ray_points_mm, List<int> ray_ts, List<List<Vector3>> ray_lines_mm,
                                        List<Vector3> draw_points_mm, List<int> draw_ts, List<List<Vector3>> draw_lines_mm,
                                        int level,
                                        DrawColorType color_default_fill,
                                        DrawColorType color_default_line,
                                        DrawColorType color_choose_fill,
                                        DrawColorType color_choose_line,
                                        bool b_move)
        {

            // Creates the draw lists before Clear and the AddDrawInfo calls below, which would
            // otherwise hit null lists.
            InitVariable();

            type = _type;
            this.level = level;
            this.ray_old_points_mm = ray_points_mm;
            this.ray_old_lines_mm = ray_lines_mm;
            this.ray_old_draw_ts = ray_ts;
            this.draw_old_points_mm = draw_points_mm;
            this.draw_old_lines_mm = draw_lines_mm;
            this.draw_old_draw_ts = draw_ts;
            this.color_default_fill = color_default_fill;
            this.color_default_line = color_default_line;
            this.color_choose_fill = color_choose_fill;
            this.color_choose_line = color_choose_line;


            Clear();
            AddDrawInfoToDefault(color_default_fill, draw_old_points_mm, draw_old_draw_ts, b_move);
            AddDrawInfoToDefault(color_default_line, draw_old_lines_mm, b_move);
            AddDrawInfoToChoose(color_choose_fill, draw_old_points_mm, draw_old_draw_ts, b_move);
            AddDrawInfoToChoose(color_choose_line, draw_old_lines_mm, b_move);
        }

        /// <summary>
        /// Tests the stored original points and their index triples directly, because this object
        /// never moves.
        /// </summary>
        public override bool CheckRay(Vector3 start, Vector3 forward, ref float distance)
        {
            if (CheckRayT(ray_old_points_mm, ray_old_draw_ts, start, forward, ref distance))
            {
                return true;
            }
            return false;
        }

        protected override void Move(Vector3 cam_pos, Vector3 cam_forward)
        {
        }
    }

    /// <summary>
    /// 点、圆、椭圆等
    /// </summary>
    public class CtlObjPerspectiveChange : CtlObjPerspective
    {
        /// <summary>
        /// The point whose distance from the camera decides how far every point is shifted in Move.
        /// </summary>
        public Vector3 anchor_center { get; protected set; }

        //移动后的位置 可检测范围 MM
        public List<Vector3> ray_move_points_mm { get; protected set; }
        public List<List<Vector3>> ray_move_lines_mm { get; protected set; }

        //移动后的状态 可视区域位置 MM
        public List<Vector3> draw_move_points_mm { get; protected set; }
        public List<List<Vector3>> draw_move_lines_mm { get; protected set; }


        /// <summary>
        /// Only stores the inputs. The moved lists stay empty and no draw entries exist until the
        /// first Update runs Move.
        /// </summary>
        public CtlObjPerspectiveChange(ControlPointType _type, List<Vector3> points_mm, List<int> ts, List<List<Vector3>> lines_mm,
                                        List<Vector3> draw_points_mm, List<int> draw_ts, List<List<Vector3>> draw_lines_mm,
                                        Vector3 anchor_center,
                                        int level,
            DrawColorType color_default_fill,
                        DrawColorType color_default_line,
                        DrawColorType color_choose_fill,
                        DrawColorType color_choose_line,

                                        bool b_move) : base()
        {
            InitVariable();
            type = _type;
            ray_old_points_mm = points_mm;
            ray_old_lines_mm = lines_mm;
            ray_old_draw_ts = ts;
            draw_old_points_mm = draw_points_mm;
            draw_old_lines_mm = draw_lines_mm;
            draw_old_draw_ts = draw_ts;
            this.anchor_center = anchor_center;
            this.level = level;
            this.color_default_fill = color_default_fill;
            this.color_default_line = color_default_line;
            this.color_choose_fill = color_choose_fill;
            this.color_choose_line = color_choose_line;
            this.b_move = b_move;
        }

        /// <summary>
        /// Adds empty ray lists to the base setup. Before the first move, CheckRay then sees zero
        /// points on ray_move_points_mm and returns false instead of failing on null.
        /// </summary>
        protected override void InitVariable()
        {
            base.InitVariable();
            ray_old_points_mm = new List<Vector3>();
            ray_old_draw_ts = new List<int>();
            ray_old_lines_mm = new List<List<Vector3>>();
            ray_move_points_mm = new List<Vector3>();
            ray_move_lines_mm = new List<List<Vector3>>();
        }
        /// <summary>
        /// Uses the moved points with the original index list. This works because
        /// MoveToCameraForward keeps point order and count.
        /// </summary>
        public override bool CheckRay(Vector3 start, Vector3 forward, ref float distance)
        {
            if (CheckRayT(ray_move_points_mm, ray_old_draw_ts, start, forward, ref distance))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Target distance, in the same MM units as the geometry, from the camera to anchor_center
        /// after a move.
        /// </summary>
        const float cam_forward_dis = 3500;
        bool b_move;
        /// <summary>
        /// Recomputes the moved geometry from the originals each time, so repeated calls do not
        /// stack shifts. When ray and draw lists are the same object, the moved ray result is
        /// reused so both stay one list and the work is not done twice. Both draw lists are then
        /// cleared and rebuilt from the moved geometry.
        /// </summary>
        protected override void Move(Vector3 cam_pos, Vector3 cam_forward)
        {
            ray_move_points_mm = MoveToCameraForward(ray_old_points_mm, cam_pos, cam_forward);
            ray_move_lines_mm = MoveToCameraForward(ray_old_lines_mm, cam_pos, cam_forward);
            if (ray_old_points_mm != draw_old_points_mm)
            {
                draw_move_points_mm = MoveToCameraForward(draw_old_points_mm, cam_pos, cam_forward);
            }
            else
            {
                draw_move_points_mm = ray_move_points_mm;
            }
            if (ray_old_lines_mm != draw_old_lines_mm)
            {
                draw_move_lines_mm = MoveToCameraForward(draw_old_lines_mm, cam_pos, cam_forward);
            }
            else
            {
                draw_move_lines_mm = ray_move_lines_mm;
            }
            Clear();
            AddDrawInfoToDefault(color_default_fill, draw_move_points_mm, draw_old_draw_ts, b_move);
            AddDrawInfoToDefault(color_default_line, draw_move_lines_mm, b_move);
            AddDrawInfoToChoose(color_choose_fill, draw_move_points_mm, draw_old_draw_ts, b_move);
            AddDrawInfoToChoose(color_choose_line, draw_move_lines_mm, b_move);
        }

        protected List<List<Vector3>> MoveToCameraForward(List<List<Vector3>> targetlist, Vector3 cam_pos, Vector3 cam_forward)
        {
            List<List<Vector3>> ret = new List<List<Vector3>>();
            for (int i = 0; i < targetlist.Count; i++)
            {
                ret.Add(MoveToCameraForward(targetlist[i], cam_pos, cam_forward));
            }
            return ret;
        }
        /// <summary>
        /// Null or empty input returns the input list itself, and so does an anchor more than 90
        /// degrees off camera forward. Otherwise each point moves along the camera-to-anchor
        /// direction by (anchor distance - 3500), a rigid shift that puts anchor_center 3500 from
        /// the camera. Example: an anchor 10000 away moves every point 6500 toward the camera. An
        /// anchor 2000 away gives -1500, pushing points 1500 further out.
        /// </summary>
        protected List<Vector3> MoveToCameraForward(List<Vector3> targetlist, Vector3 cam_pos, Vector3 cam_forward)
        {
            if (targetlist == null || targetlist.Count == 0)
            {
                return targetlist;
            }

            float dis_from_cam = Vector3.Distance(anchor_center, cam_pos);
            Vector3 to_center = (anchor_center - cam_pos);
            if (GeometryHelper.Angle(cam_forward, to_center.normalized) > 90)
            {
                return targetlist;
            }
            List<Vector3> ret = new List<Vector3>();
            for (int j = 0; j < targetlist.Count; j++)
            {
                Vector3 p = targetlist[j];
                p = p - to_center.normalized * (dis_from_cam - cam_forward_dis);
                ret.Add(p);
            }
            return ret;
        }
    }
}
