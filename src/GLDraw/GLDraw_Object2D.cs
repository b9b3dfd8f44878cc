/*
 * Builds the 2D editor's drawable objects by forwarding shape-building calls to two inherited
 * holders: the single `rayobj`, and the `ctrl_objs` list of control objects. `GLDrawObj2D` wraps
 * each `rayobj` shape method in a null guard. Each `AddCtrl...` variant first appends a new
 * `GLRayCtrlObj` of the given control type to `ctrl_objs`, then adds the shape to that new object.
 * Hit testing goes through `CheckRay`, which needs `cam` and `rayobj` to be set before any query.
 * `GLDrawObj2DHouseBaoGuan` ties one such object to a `NewBaoGuanMng` manager and its `CBaoGuan`
 * data, setting the camera and manager before running the base and info initialisation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Data.House.Client;

namespace GLDraw
{
    public class GLDrawObj2D : GLDrawObj
    {
        /// <summary>
        /// Camera used for 2D ray checks. Only this class and its subclasses can assign it, as the
        /// `BaoGuan` constructor below does. `CheckRay` passes it on as is, so it should be set
        /// before the first ray test.
        /// </summary>
        public EditorControl2D cam { get; protected set; }
        /// <summary>
        /// Tests a world point, in millimetres by its suffix, against this object's ray shapes.
        /// Without a `rayobj` the answer is false and no shape is tested; otherwise the result is
        /// whatever `rayobj.CheckRay2D` returns for the current `cam`.
        /// </summary>
        public bool CheckRay(Vector2 w_point_mm)
        {
            if (rayobj == null)
            {
                return false;
            }
            return rayobj.CheckRay2D(cam, w_point_mm);
        }
        /// <summary>
        /// Defaults to false, so a subclass that does not override this never reports that it can
        /// be moved.
        /// </summary>
        public virtual bool CheckCanMove()
        {
            return false;
        }
        /// <summary>
        /// Returns a single bound polygon. The default null means the object supplies none, so
        /// callers must handle a null result.
        /// </summary>
        public virtual List<Vector2> GetKuangXuanBoundPolygon()
        {
            return null;
        }
        /// <summary>
        /// Same as the polygon form but returns a path. The default is also null.
        /// </summary>
        public virtual List<Vector2> GetKuangXuanBoundPath()
        {
            return null;
        }

        /// <summary>
        /// Plural form for objects made of several bound polygons. The default null means none, not
        /// an empty list.
        /// </summary>
        public virtual List<List<Vector2>> GetKuangXuanBoundPolygons()
        {
            return null;
        }
        /// <summary>
        /// Plural path form. The default is null, so callers cannot iterate the result without a
        /// null check.
        /// </summary>
        public virtual List<List<Vector2>> GetKuangXuanBoundPaths()
        {
            return null;
        }
        /// <summary>
        /// Computes a centre from the given list of objects. The nullable return lets the default,
        /// and any override, report "no value" as null.
        /// </summary>
        public virtual Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            return null;
        }
        /// <summary>
        /// Size counterpart of `GetObjCenterM2`. The default returns null for every input list.
        /// </summary>
        public virtual Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            return null;
        }
        /// <summary>
        /// Every `rayobj` helper below follows this pattern: with no `rayobj` it returns null
        /// without drawing; otherwise it forwards all arguments unchanged, including null optional
        /// colours, widths and offsets, and returns `rayobj`'s result.
        /// </summary>
        protected GLDrawObjSubBase AddPolygonLine2D(List<Vector2> pol_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddPolygonLine2D(pol_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Path form of the line helper. It takes an open point list instead of a closed polygon,
        /// with the same null guard and pass-through of the optional arguments.
        /// </summary>
        protected GLDrawObjSubBase AddPathLine2D(List<Vector2> path_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddPathLine2D(path_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Dotted line between two points. `len` and `magin` are forwarded unchanged, and a list
        /// comes back, not one sub-object. The result is null, not an empty list, when there is no
        /// `rayobj`.
        /// </summary>
        protected List<GLDrawObjSubBase> AddLine2DDotted(Vector2 p1, Vector2 p2, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddLine2DDotted(p1, p2, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Dotted version of `AddPathLine2D`. It returns a list of sub-objects, or null when there
        /// is no `rayobj`.
        /// </summary>
        protected List<GLDrawObjSubBase> AddPathLine2DDotted(List<Vector2> path_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddPathLine2DDotted(path_mm, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Dotted version of `AddPolygonLine2D`. It uses the same dash parameters and returns null
        /// when there is no `rayobj`.
        /// </summary>
        protected List<GLDrawObjSubBase> AddPolygonLine2DDotted(List<Vector2> pol_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddPolygonLine2DDotted(pol_mm, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Filled shape from a vertex list plus a triangle list. `b_ray` defaults to true and is
        /// passed through, so a caller must pass false explicitly for a fill that should be
        /// excluded from ray use.
        /// </summary>
        protected GLDrawObjSubBase AddFill2D(List<Vector2> vector2s_mm, List<int> triangles, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddFill2D(vector2s_mm, triangles, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Filled rectangle between `p1` and `p2`. `thickness` is forwarded as an int unchanged.
        /// </summary>
        protected GLDrawObjSubBase AddFill2DRect(Vector2 p1, Vector2 p2, int thickness, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddFill2DRect(p1, p2, thickness, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Rounded-rectangle fill. All its geometry arguments (`p1`, `dir1`, `dir2`, `r_dir`, `w`,
        /// `l`, `r`) are forwarded untouched, and this method adds only the null guard.
        /// </summary>
        protected GLDrawObjSubBase AddFill2DRectRound(Vector2 p1, Vector2 dir1, Vector2 dir2, int r_dir, float w, float l, float r, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddFill2DRectRound(p1, dir1, dir2, r_dir, w, l, r, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Lock icon fill at `center`. `b_lock` and `angle` choose the variant and rotation inside
        /// `rayobj`; nothing here interprets them.
        /// </summary>
        protected GLDrawObjSubBase AddFill2DIconLock(Vector2 center, int size_mm, bool b_lock, int angle, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddFill2DIconLock(center, size_mm, b_lock, angle, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Point marker overload without a small radius. The overload at 130 adds `small`, and the
        /// compiler picks between them by argument count.
        /// </summary>
        protected GLDrawObjSubBase AddlFill2DPointCircular(Vector2 p, int r_big, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddlFill2DPointCircular(p, r_big, num, default_color, choose_color, b_ray, dpos_mm);
        }
        protected GLDrawObjSubBase AddlFill2DPointCircular(Vector2 p, int r_big, int small, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddlFill2DPointCircular(p, r_big, small, num, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Public, unlike most helpers here. It takes separate colour sets for the fill and for the
        /// outline, plus a ray flag for the fill only, and returns every resulting sub-object as
        /// one list.
        /// </summary>
        public List<GLDrawObjSubBase> AddFillAndOutLines2DRect(Vector2 p1, Vector2 p2, int thickness, GLDrawObjColorType? default_color_fill = null, GLDrawObjColorType? choose_color_fill = null, bool b_ray_fill = true, GLDrawObjColorType? default_color_line = null, GLDrawObjColorType? choose_color_line = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddFillAndOutLines2DRect(p1, p2, thickness, default_color_fill, choose_color_fill, b_ray_fill, default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Fan fill with outlines, given a centre `co2`, a start point `start2` and an integer
        /// `angle`. It uses the same separate fill and line colour arguments as the rectangle form.
        /// </summary>
        public List<GLDrawObjSubBase> AddFillAndOutLines2DFan(Vector2 co2, Vector2 start2, int angle, GLDrawObjColorType? default_color_fill = null, GLDrawObjColorType? choose_color_fill = null, bool b_ray_fill = true, GLDrawObjColorType? default_color_line = null, GLDrawObjColorType? choose_color_line = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddFillAndOutLines2DFan(co2, start2, angle, default_color_fill, choose_color_fill, b_ray_fill, default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Despite the name, nothing is looked up: each call constructs a new `GLRayCtrlObj` of
        /// type `t` and appends it to `ctrl_objs`. Two calls with the same `t` therefore produce
        /// two entries. It returns null only when `ctrl_objs` is null.
        /// </summary>
        private GLRayCtrlObj GetCreateGLRayCtrlObj(GLDrawObjCtrlType t)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            GLRayCtrlObj go = null;
            go = new GLRayCtrlObj(t);
            ctrl_objs.Add(go);
            return go;
        }
        /// <summary>
        /// Pattern for every `AddCtrl...` method: return null if `ctrl_objs` is null, create and
        /// register a new control object of type `t`, then add the shape to it. The control object
        /// stays in `ctrl_objs` even if the shape call returns null.
        /// </summary>
        protected GLDrawObjSubBase AddCtrlPolygonLine2D(GLDrawObjCtrlType t, List<Vector2> pol_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddPolygonLine2D(pol_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Path-line control shape. Each call adds one new control object to `ctrl_objs`, so a new
        /// `GLRayCtrlObj` is appended per call.
        /// </summary>
        protected GLDrawObjSubBase AddCtrlPathLine2D(GLDrawObjCtrlType t, List<Vector2> path_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddPathLine2D(path_mm, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Dotted path on a new control object. The list returned is the dashes' sub-objects, not
        /// the control object.
        /// </summary>
        protected List<GLDrawObjSubBase> AddCtrlPathLine2DDotted(GLDrawObjCtrlType t, List<Vector2> path_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddPathLine2DDotted(path_mm, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Filled control shape from vertices and triangles. `b_ray` defaults to true as in
        /// `AddFill2D`.
        /// </summary>
        protected GLDrawObjSubBase AddCtrlFill2D(GLDrawObjCtrlType t, List<Vector2> vector2s_mm, List<int> triangles, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddFill2D(vector2s_mm, triangles, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Lock icon placed on a new control object of type `t`. The arguments are the same as in
        /// `AddFill2DIconLock`.
        /// </summary>
        protected GLDrawObjSubBase AddCtrlFill2DIconLock(GLDrawObjCtrlType t, Vector2 center, int size_mm, bool b_lock, int angle, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddFill2DIconLock(center, size_mm, b_lock, angle, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Circular point on a control object, without a small radius. It forwards to the
        /// `rayobj`-style method `AddlFill2DPointCircular` on the new object.
        /// </summary>
        protected GLDrawObjSubBase AddlCtrlFillPoint2D(GLDrawObjCtrlType t, Vector2 p, int r_big, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddlFill2DPointCircular(p, r_big, num, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Overload that also forwards `r_small`. The parameter names differ from the `rayobj`
        /// wrapper (`small`), but the argument order is the same.
        /// </summary>
        protected GLDrawObjSubBase AddlCtrlFillPoint2D(GLDrawObjCtrlType t, Vector2 p, int r_big, int r_small, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddlFill2DPointCircular(p, r_big, r_small, num, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Filled rectangle on a new control object, mirroring `AddFill2DRect`.
        /// </summary>
        protected GLDrawObjSubBase AddCtrlFill2DRect(GLDrawObjCtrlType t, Vector2 p1, Vector2 p2, int thickness, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddFill2DRect(p1, p2, thickness, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Screen-sized point anchor. `size_sp` is forwarded as an int, and the call goes to
        /// `AddlLinePath2DPointAnchorScreen`, whose name differs from this wrapper's.
        /// </summary>
        protected GLDrawObjSubBase AddlLine2DPointAnchorScreen(Vector2 p_mm, int size_sp, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddlLinePath2DPointAnchorScreen(p_mm, size_sp, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Control-object version of the screen anchor line. It creates and registers a new control
        /// object of type `t` first.
        /// </summary>
        protected GLDrawObjSubBase AddCtrllLine2DPointAnchorScreen(GLDrawObjCtrlType t, Vector2 p_mm, int size_sp, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddlLinePath2DPointAnchorScreen(p_mm, size_sp, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }
        /// <summary>
        /// Filled screen anchor point on `rayobj`. `b_ray` defaults to true.
        /// </summary>
        protected GLDrawObjSubBase AddlFill2DPointAnchorScreen(Vector2 p_mm, int size_sp, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddlFill2DPointAnchorScreen(p_mm, size_sp, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Filled screen anchor point on a new control object of type `t`.
        /// </summary>
        protected GLDrawObjSubBase AddlCtrlFillPointAnchor2DScreen(GLDrawObjCtrlType t, Vector2 p_mm, int size_sp, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddlFill2DPointAnchorScreen(p_mm, size_sp, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Screen-sized circular point with both a big and a small radius, given in the `_sp` units
        /// named by the parameters.
        /// </summary>
        protected GLDrawObjSubBase AddlFill2DPointCircularScreen(Vector2 p_mm, int r_big_sp, int small_sp, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddlFill2DPointCircularScreen(p_mm, r_big_sp, small_sp, num, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Control-object form of the two-radius screen point. Its overload at 340 drops
        /// `small_sp`.
        /// </summary>
        protected GLDrawObjSubBase AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType t, Vector2 p_mm, int r_big_sp, int small_sp, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddlFill2DPointCircularScreen(p_mm, r_big_sp, small_sp, num, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Single-radius screen point overload. Apart from `small_sp`, it passes the same arguments
        /// as the two-radius form.
        /// </summary>
        protected GLDrawObjSubBase AddlFill2DPointCircularScreen(Vector2 p_mm, int r_big_sp, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (rayobj == null)
            {
                return null;
            }
            return rayobj.AddlFill2DPointCircularScreen(p_mm, r_big_sp, num, default_color, choose_color, b_ray, dpos_mm);
        }
        /// <summary>
        /// Single-radius screen point on a new control object of type `t`.
        /// </summary>
        protected GLDrawObjSubBase AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType t, Vector2 p_mm, int r_big_sp, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            var go = GetCreateGLRayCtrlObj(t);
            if (go == null)
            {
                return null;
            }
            return go.AddlFill2DPointCircularScreen(p_mm, r_big_sp, num, default_color, choose_color, b_ray, dpos_mm);
        }
    }


    /// <summary>
    /// A straight-prism house object bound to one `NewBaoGuanMng` manager. It exposes the manager's
    /// `CBaoGuan` data.
    /// </summary>
    public class GLDrawObj2DHouseBaoGuan : GLDrawObj2DHouseStraightPrism
    {
        /// <summary>
        /// Manager passed to the constructor, also handed to `InitBase`. It may be null.
        /// </summary>
        public NewBaoGuanMng mng { get; protected set; }
        /// <summary>
        /// Data taken from the manager at construction time. It stays null when no manager was
        /// given.
        /// </summary>
        public CBaoGuan data { get; protected set; }
        /// <summary>
        /// Order matters: `cam` and `mng` are stored, and `data` fetched, before `InitBase` and the
        /// virtual `InitInfo` run, so both can read them. `InitBase` is called even when `mng` is
        /// null.
        /// </summary>
        public GLDrawObj2DHouseBaoGuan(EditorControl2D cam, NewBaoGuanMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<CBaoGuan>();
            }
            InitBase(mng);
            InitInfo();
        }

        /// <summary>
        /// Returns a one-element list holding `data`. The element is null when the object was built
        /// without a manager, so the list is never empty.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }

        /// <summary>
        /// Adds nothing to the base behaviour yet. It still runs as the last step of the
        /// constructor, after `data` is set.
        /// </summary>
        public override void InitInfo()
        {
            base.InitInfo();
        }
    }
}
