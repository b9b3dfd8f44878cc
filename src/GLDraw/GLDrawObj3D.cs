/*
 * Gives 3D drawable shapes a common base. Subclasses describe their look by calling the protected
 * Add* helpers, which hand the geometry on to the inherited rayobj. The AddCtrl* helpers instead
 * put geometry into GLRayCtrlObj entries appended to the inherited ctrl_objs list. When rayobj or
 * ctrl_objs is null the helpers do nothing, and those with a result return null, so such a shape
 * draws nothing and cannot be hit. Picking goes through CheckRay, which tests a mouse position
 * against rayobj using cam, and the virtual members let subclasses report a scene object, a
 * center, a forward direction and bound points, which are all absent by default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj3D : GLDrawObj
    {
        /// <summary>
        /// Camera passed to rayobj.CheckRay3D for hit tests; only this class and its subclasses can
        /// set it, and CheckRay passes it on without checking it for null.
        /// </summary>
        public EditorControlPerspective cam { get; protected set; }

        /// <summary>
        /// The scene object this shape stands for, where there is one; the base has none.
        /// </summary>
        public virtual GameObject obj_extra => null;

        /// <summary>
        /// The base answer is false for any transform; subclasses override it, and CheckSelfOrChild
        /// is the helper they can use to test whether a transform is their object or lies beneath
        /// it in the hierarchy.
        /// </summary>
        public virtual bool CheckSelf(Transform m)
        {
            return false;
        }
        /// <summary>
        /// Walks up from target through its parents and returns true as soon as one of them is p,
        /// or false once the root's null parent is reached. For A under B under C,
        /// CheckSelfOrChild(A, C) checks A, then B, then C and returns true, while
        /// CheckSelfOrChild(C, A) checks C, then null, and returns false. A null target gives false
        /// at once, even when p is also null.
        /// </summary>
        protected bool CheckSelfOrChild(Transform target, Transform p)
        {
            if (target == null)
                return false;
            if (target == p)
                return true;
            return CheckSelfOrChild(target.parent, p);
        }


        /// <summary>
        /// Returns false when there is no rayobj; otherwise the whole hit test is left to
        /// rayobj.CheckRay3D, which receives distance by reference and so may read and change the
        /// caller's value.
        /// </summary>
        public bool CheckRay(Vector3 mouse_sp, ref float distance)
        {
            if (rayobj == null)
                return false;
            return rayobj.CheckRay3D(cam, mouse_sp, ref distance);
        }

        /// <summary>
        /// Null means no center is known, and that is what the base and any subclass that does not
        /// override this return, so callers must check HasValue before use.
        /// </summary>
        public virtual Vector3? GetObjCenterM()
        {
            return null;
        }

        /// <summary>
        /// Same contract as GetObjCenterM: null unless a subclass supplies a direction.
        /// </summary>
        public virtual Vector3? GetObjForward()
        {
            return null;
        }

        /// <summary>
        /// The base returns null rather than an empty list, so callers must treat null as having no
        /// bound points.
        /// </summary>
        public virtual List<Vector3> GetObjBoundsPointsM()
        {
            return null;
        }

        /// <summary>
        /// Like AddFill3D and unlike the other Add* helpers here, this returns the object made by
        /// rayobj so the caller can keep it; the result is null when rayobj is missing.
        /// </summary>
        protected GLDrawObjSub3DPolygonLine AddPolygonLine3D(List<Vector3> pol_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return null;
            return rayobj.AddPolygonLine3D(pol_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        protected void AddPathLine3D(List<Vector3> path_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddPathLine3D(path_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        /// <summary>
        /// len and magin are passed to rayobj unchanged; no segment is added when rayobj is
        /// missing.
        /// </summary>
        protected void AddLine3DDotted(Vector3 p1, Vector3 p2, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddLine3DDotted(p1, p2, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        protected void AddPathLine3DDotted(List<Vector3> path_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddPathLine3DDotted(path_mm, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        protected void AddPolygonLine3DDotted(List<Vector3> pol_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddPolygonLine3DDotted(pol_mm, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        /// <summary>
        /// Returns the fill made by rayobj, or null when rayobj is missing; b_ray defaults to true
        /// here, whereas the rect, lock icon and circular point helpers require the caller to pass
        /// it.
        /// </summary>
        protected GLDrawObjSub3DFill AddFill3D(List<Vector3> vector2s_mm, List<int> triangles, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return null;
            return rayobj.AddFill3D(vector2s_mm, triangles, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        protected void AddFill3DRect(Vector3 p1, Vector3 p2, int thickness, Vector3 dir_normal, Vector3 dir_right,
            GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddFill3DRect(p1, p2, thickness, dir_normal, dir_right, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }
        protected void AddFill3DIconLock(Vector3 center, int size_mm, bool b_lock, Vector3 dir_normal, Vector3 dir_right,
            GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddFill3DIconLock(center, size_mm, b_lock, dir_normal, dir_right, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }
        /// <summary>
        /// Two overloads share this name: this one passes one size value, r_big, and the next adds
        /// a second, small. Each forwards its arguments in the same order to the rayobj overload of
        /// the same shape.
        /// </summary>
        protected void AddlFill3DPointCircular(Vector3 p, int r_big, int num, Vector3 dir_normal, Vector3 dir_right,
            GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddlFill3DPointCircular(p, r_big, num, dir_normal, dir_right, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }
        protected void AddlFill3DPointCircular(Vector3 p, int r_big, int small, int num, Vector3 dir_normal, Vector3 dir_right,
            GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddlFill3DPointCircular(p, r_big, small, num, dir_normal, dir_right, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }
        /// <summary>
        /// The only public Add* helper in this class, so code outside the subclasses can add a rect
        /// with both fill and outline; fill and outline each take their own default and choose
        /// colors.
        /// </summary>
        public void AddFillAndOutLines3DRect(Vector3 p1, Vector3 p2, int thickness, Vector3 dir_normal, Vector3 dir_right,
            GLDrawObjColorType? default_color_fill, GLDrawObjColorType? choose_color_fill, bool b_ray_fill,
            GLDrawObjColorType? default_color_line, GLDrawObjColorType? choose_color_line, int? w_ray_sp, int? w_draw_sp,
            Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddFillAndOutLines3DRect(p1, p2, thickness, dir_normal, dir_right,
                 default_color_fill, choose_color_fill, b_ray_fill,
                 default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }
        protected void AddFillAndOutLines3DIconLock(Vector3 center, int size_mm, bool b_lock, Vector3 dir_normal, Vector3 dir_right,
            GLDrawObjColorType? default_color_fill, GLDrawObjColorType? choose_color_fill, bool b_ray,
            GLDrawObjColorType? default_color_line, GLDrawObjColorType? choose_color_line, int? w_ray_sp, int? w_draw_sp,
            Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (rayobj == null)
                return;
            rayobj.AddFillAndOutLines3DIconLock(center, size_mm, b_lock, dir_normal, dir_right,
                  default_color_fill, choose_color_fill, b_ray,
                  default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }





        /// <summary>
        /// Builds a new GLRayCtrlObj of type t, appends it to ctrl_objs and returns it. The local
        /// starts as null, so each call adds another entry and no earlier entry of the same type is
        /// reused. Returns null when ctrl_objs is null.
        /// </summary>
        private GLRayCtrlObj GetCreateGLRayCtrlObj(GLDrawObjCtrlType t)
        {
            if (ctrl_objs == null)
                return null;
            GLRayCtrlObj oCtrls = null;
            if (oCtrls == null)
            {
                oCtrls = new GLRayCtrlObj(t);
                ctrl_objs.Add(oCtrls);
            }
            return oCtrls;

        }

        /// <summary>
        /// Each AddCtrl* helper follows the same steps: return null when ctrl_objs is null, get a
        /// new GLRayCtrlObj from GetCreateGLRayCtrlObj, add one piece of geometry to it and return
        /// it. Calling two helpers with the same t therefore yields two separate entries in
        /// ctrl_objs.
        /// </summary>
        protected GLRayCtrlObj AddCtrlPolygonLine3D(GLDrawObjCtrlType t,
            List<Vector3> pol_mm, GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, int? w_ray_sp, int? w_draw_sp, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (ctrl_objs == null)
                return null;
            var oCtrls = GetCreateGLRayCtrlObj(t);
            if (oCtrls == null)
                return null;
            oCtrls.AddPolygonLine3D(pol_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return oCtrls;
        }
        /// <summary>
        /// Unlike AddCtrlPolygonLine3D, the colors and widths here default to null, so only t and
        /// path_mm are required.
        /// </summary>
        protected GLRayCtrlObj AddCtrlPathLine3D(GLDrawObjCtrlType t, List<Vector3> path_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (ctrl_objs == null)
                return null;
            var oCtrls = GetCreateGLRayCtrlObj(t);
            if (oCtrls == null)
                return null;
            oCtrls.AddPathLine3D(path_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return oCtrls;
        }

        /// <summary>
        /// b_ray has no default here, unlike AddFill3D, so callers must choose it for each control
        /// fill.
        /// </summary>
        protected GLRayCtrlObj AddCtrlFill3D(GLDrawObjCtrlType t,
            List<Vector3> vector2s_mm, List<int> triangles, GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (ctrl_objs == null)
                return null;
            var oCtrls = GetCreateGLRayCtrlObj(t);
            if (oCtrls == null)
                return null;
            oCtrls.AddFill3D(vector2s_mm, triangles, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return oCtrls;
        }
        protected GLRayCtrlObj AddCtrlFill3DIconLock(GLDrawObjCtrlType t,
          Vector3 center, int size_mm, bool b_lock, Vector3 dir_normal, Vector3 dir_right,
          GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (ctrl_objs == null)
                return null;
            var oCtrls = GetCreateGLRayCtrlObj(t);
            if (oCtrls == null)
                return null;
            oCtrls.AddFill3DIconLock(center, size_mm, b_lock, dir_normal, dir_right, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return oCtrls;
        }
        /// <summary>
        /// Control counterpart of the circular point fill; the overload below adds r_small, and
        /// both forward to the GLRayCtrlObj overload taking the same arguments.
        /// </summary>
        protected GLRayCtrlObj AddlCtrlFillPoint3D(GLDrawObjCtrlType t,
                       Vector3 p, int r_big, int num, Vector3 dir_normal, Vector3 dir_right,
                      GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (ctrl_objs == null)
                return null;
            var oCtrls = GetCreateGLRayCtrlObj(t);
            if (oCtrls == null)
                return null;
            oCtrls.AddlFill3DPointCircular(p, r_big, num, dir_normal, dir_right, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return oCtrls;
        }
        protected GLRayCtrlObj AddlCtrlFillPoint3D(GLDrawObjCtrlType t,
                       Vector3 p, int r_big, int r_small, int num, Vector3 dir_normal, Vector3 dir_right,
                      GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (ctrl_objs == null)
                return null;
            var oCtrls = GetCreateGLRayCtrlObj(t);
            if (oCtrls == null)
                return null;
            oCtrls.AddlFill3DPointCircular(p, r_big, r_small, num, dir_normal, dir_right, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return oCtrls;
        }
        protected GLRayCtrlObj AddCtrlFill3DRect(GLDrawObjCtrlType t,
            Vector3 p1, Vector3 p2, int thickness, Vector3 dir_normal, Vector3 dir_right,
            GLDrawObjColorType? default_color, GLDrawObjColorType? choose_color, bool b_ray, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (ctrl_objs == null)
                return null;
            var oCtrls = GetCreateGLRayCtrlObj(t);
            if (oCtrls == null)
                return null;
            oCtrls.AddFill3DRect(p1, p2, thickness, dir_normal, dir_right, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return oCtrls;
        }
        /// <summary>
        /// The lock icon's fill and its outline go into one new control entry through a single
        /// call, so both parts belong to the one GLRayCtrlObj returned.
        /// </summary>
        protected GLRayCtrlObj AddCtrlFillAndOutLines3DIconLock(GLDrawObjCtrlType t,
            Vector3 center, int size_mm, bool b_lock, Vector3 dir_normal, Vector3 dir_right,
            GLDrawObjColorType? default_color_fill, GLDrawObjColorType? choose_color_fill, bool b_ray,
            GLDrawObjColorType? default_color_line, GLDrawObjColorType? choose_color_line, int? w_ray_sp, int? w_draw_sp,
            Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (ctrl_objs == null)
                return null;
            var oCtrls = GetCreateGLRayCtrlObj(t);
            if (oCtrls == null)
                return null;
            oCtrls.AddFillAndOutLines3DIconLock(center, size_mm, b_lock, dir_normal, dir_right,
                 default_color_fill, choose_color_fill, b_ray,
                 default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            return oCtrls;
        }
    }
}
