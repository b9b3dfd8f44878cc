/*
 * Collects the GL shapes of one scene element and answers mouse-ray picks against them. Plain
 * paths, polygons, fills, cubes and arrows are forwarded into the single GLRay held in rayobj.
 * Each *Ctrl builder instead creates a new GLRayCtrl of the given GLCtrlType, appends it to
 * ctrl_objs and builds the shape inside it, so every such call yields its own pickable control.
 * CheckRay tests the camera ray against rayobj, and CheckRayCtrl walks ctrl_objs in insertion
 * order to find the control that is hit. InitInfo empties both containers before a subclass
 * rebuilds its shapes, and the static GetBoundLines produces corner-marker segments for an
 * oriented box.
 */
using System.Collections.Generic;
using UnityEngine;
using Custom.Helper;
using System;
namespace Embed
{
    /// <summary>
    /// GL‑based ray, path and polygon/fill utility class.
    /// </summary>
    public class GLBase
    {
        #region Constants and fields

        /// <summary>
        /// Single container that receives every non-interactive shape; it is created in the
        /// constructor and emptied in place, not replaced, by Clear.
        /// </summary>
        public GLRay rayobj { get; protected set; }

        /// <summary>
        /// Holds one GLRayCtrl per *Ctrl builder call, in the order they were added; CheckRayCtrl
        /// scans the list in this order.
        /// </summary>
        public List<GLRayCtrl> ctrl_objs { get; protected set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Both containers are created here so that the builders and Clear can use them straight
        /// away.
        /// </summary>
        public GLBase()
        {
            rayobj = new GLRay();

            ctrl_objs = new List<GLRayCtrl>();
        }
        #endregion
        #region Virtual function

        /// <summary>
        /// Returns null here; subclasses can override it to expose an owning object.
        /// </summary>
        public virtual object GetPrt()
        {
            return null;
        }

        #endregion

        #region Functions related to detecting intersection of ray and faction
        /// <summary>
        /// Returns false for a missing camera or container instead of throwing; otherwise the hit
        /// test, and any update of distance, is left entirely to GLRay.CheckRay.
        /// </summary>
        public bool CheckRay(Camera cam, Vector2 mouse_pos, ref float distance)
        {
            if (cam == null)
            {
                return false;
            }
            if (rayobj == null)
            {
                return false;
            }
            return rayobj.CheckRay(cam, mouse_pos, ref distance);
        }
        /// <summary>
        /// Returns the first control in ctrl_objs order whose own CheckRay reports a hit, or null
        /// if none does. The same distance variable is passed to every control in turn, so whatever
        /// an earlier control writes into it is seen by the later controls and by the caller.
        /// </summary>
        public GLRayCtrl CheckRayCtrl(Camera cam, Vector2 mouse_pos, ref float distance)
        {
            if (cam == null)
            {
                return null;
            }
            if (ctrl_objs == null)
            {
                return null;
            }
            // Null entries are skipped, so they do not end the scan early.
            for (int i = 0; i < ctrl_objs.Count; i++)
            {
                GLRayCtrl obj = ctrl_objs[i];
                if (obj != null)
                {
                    if (obj.CheckRay(cam, mouse_pos, ref distance))
                    {
                        return obj;
                    }
                }
            }
            // Reached when the list is empty or no control reports a hit.
            return null;
        }
        #endregion

        #region Building object

        /// <summary>
        /// empty the container and free references in the Ray scene.
        /// </summary>

        protected void Clear()
        {
            // Both containers are emptied in place, so references already held to rayobj or
            // ctrl_objs stay valid but no longer contain the old shapes.
            rayobj.Clear();

            ctrl_objs.Clear();
        }
        /// <summary>
        /// Subclasses override this to rebuild their shapes; calling the base first drops the
        /// shapes of the previous build so they are not drawn or picked twice.
        /// </summary>
        public virtual void InitInfo()
        {
            Clear();
        }
        /// <summary>
        /// Forwards to rayobj, so the shape joins the single non-interactive container rather than
        /// becoming a separate control.
        /// </summary>
        public GLObj3DPath AddPath3D(List<Vector3> path_mm, int width_sp, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            return rayobj.AddPath3D(path_mm, width_sp, default_color, choose_color, b_ray);
        }

        public GLObj3DPolygon AddPolygon3D(List<Vector3> pol_mm, int width_sp, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            return rayobj.AddPolygon3D(pol_mm, width_sp, default_color, choose_color, b_ray);
        }

        public GLObj3DFill AddFill3D(List<Vector3> points_mm, List<int> triangles, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            return rayobj.AddFill3D(points_mm, triangles, default_color, choose_color, b_ray);
        }
        /// <summary>
        /// Add a filled cubic model.
        /// </summary>
        /// <param name="center_mm">center point</param>
        /// <param name="f">forward direction</param>
        /// <param name="u">upward direction</param>
        /// <param name="r">rightward direction</param>
        /// <param name="size">cube size</param>
        /// <param name="default_color">Default color.</param>
        /// <param name="choose_color">Highlight color.</param>
        /// <param name="b_ray">b_ray</param>
        /// <returns>created object or null.</returns>
        public GLObj3DFill AddFillCube3D(Vector3 center_mm, Vector3 f, Vector3 u, Vector3 r, float size, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            // Forwards to the single-size overload on rayobj; whatever GLRay returns, including
            // null, is passed back unchanged.
            return rayobj.AddFillCube3D(center_mm, f, u, r, size, default_color, choose_color, b_ray);
        }
        /// <summary>
        /// Add a filled cubic model.
        /// </summary>
        /// <param name="center_mm">center point</param>
        /// <param name="f">forward direction</param>
        /// <param name="u">upward direction</param>
        /// <param name="r">rightward direction</param>
        /// <param name="h_size_f">half vector size forward direction</param>
        /// <param name="h_size_u">half vector size upward direction</param>
        /// <param name="h_size_r">half vector size rightward direction</param>
        /// <param name="default_color">Default color.</param>
        /// <param name="choose_color">Highlight color.</param>
        /// <param name="b_ray">b_ray</param>
        /// <returns>created object or null.</returns>
        public GLObj3DFill AddFillCube3D(Vector3 center_mm, Vector3 f, Vector3 u, Vector3 r, float h_size_f, float h_size_u, float h_size_r, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            return rayobj.AddFillCube3D(center_mm, f, u, r, h_size_f, h_size_u, h_size_r, default_color, choose_color, b_ray);
        }
        /// <summary>
        /// Add an arrow composed of lines.
        /// </summary>
        /// <param name="p1_mm">point 1</param>
        /// <param name="p2_mm">point 2</param>
        /// <param name="default_color">Default color.</param>
        /// <param name="choose_color">Highlight color.</param>
        /// <param name="line_w_sp">Screen-space line width in pixels.</param>
        /// <param name="arrow_size_mm">arrow size</param>
        /// <returns>arrow</returns>
        public List<GLObj3DBase> AddWordObjArrowMM(Vector3 p1_mm, Vector3 p2_mm, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, int line_w_sp = 2, float arrow_size_mm = 50, bool b_ray = false)
        {
            return rayobj.AddWordObjArrowMM(p1_mm, p2_mm, default_color, choose_color, line_w_sp, arrow_size_mm, b_ray);
        }
        /// <summary>
        /// Add the custom movement arrow composed of lines.
        /// </summary>
        /// <param name="start_w_mm">start point on world</param>
        /// <param name="end_w_mm">end point on world</param>
        /// <param name="up_w">up on world</param>
        /// <param name="right_w">right on world</param>
        /// <param name="arrow_width">arrow width</param>
        /// <param name="line_width_sp">Screen-space line width in pixels.</param>
        public List<GLObj3DBase> AddWordObjModelMoveArrow(Vector3 start_w_mm, Vector3 end_w_mm, Nullable<GLColor> default_color_fill, Nullable<GLColor> choose_color_fill, Nullable<GLColor> default_color_line, Nullable<GLColor> choose_color_line, Vector3 up_w, Vector3 right_w, float arrow_width, int line_width_sp, bool b_ray)
        {
            return rayobj.AddWordObjModelMoveArrow(start_w_mm, end_w_mm, default_color_fill, choose_color_fill, default_color_line, choose_color_line, up_w, right_w, arrow_width, line_width_sp, b_ray);
        }

        #endregion

        #region Building object (interactive engine)

        /// <summary>
        /// Creates an interactive GL control object of the given type and registers it.
        /// </summary>
        private GLRayCtrl GetCreateGLRayCtrlObj(GLCtrlType t)
        {
            if (ctrl_objs == null)
            {
                return null;
            }
            // The new control is appended before any shape is built, so it stays registered in
            // ctrl_objs whatever the caller's shape builder later returns; null comes back only
            // when ctrl_objs itself is missing.
            GLRayCtrl globj = new GLRayCtrl(t);
            ctrl_objs.Add(globj);
            return globj;
        }

        /// <summary>
        /// Every *Ctrl builder follows this pattern: create and register one GLRayCtrl of type t,
        /// then build the shape inside it. Two calls with the same t therefore still produce two
        /// separate controls.
        /// </summary>
        public GLObj3DPath AddPath3DCtrl(GLCtrlType t, List<Vector3> path_mm, int width_sp, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            // Null here means no control list exists; the caller gets null and no shape is built.
            if (obj == null)
            {
                return null;
            }
            return obj.AddPath3D(path_mm, width_sp, default_color, choose_color, b_ray);
        }

        public GLObj3DPolygon AddPolygon3DCtrl(GLCtrlType t, List<Vector3> pol_mm, int width_sp, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddPolygon3D(pol_mm, width_sp, default_color, choose_color, b_ray);
        }

        public GLObj3DFill AddFill3DCtrl(GLCtrlType t, List<Vector3> points_mm, List<int> triangles, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddFill3D(points_mm, triangles, default_color, choose_color, b_ray);
        }

        public GLObj3DFill AddFillCube3DCtrl(GLCtrlType t, Vector3 center_mm, Vector3 f, Vector3 u, Vector3 r, float size, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddFillCube3D(center_mm, f, u, r, size, default_color, choose_color, b_ray);
        }

        public GLObj3DFill AddFillCube3DCtrl(GLCtrlType t, Vector3 center_mm, Vector3 f, Vector3 u, Vector3 r, float h_size_f, float h_size_u, float h_size_r, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddFillCube3D(center_mm, f, u, r, h_size_f, h_size_u, h_size_r, default_color, choose_color, b_ray);
        }
        /// <summary>
        /// The defaults match AddWordObjArrowMM: 2-pixel lines, arrow size 50 and no ray flag
        /// unless the caller gives one.
        /// </summary>
        public List<GLObj3DBase> AddWordObjArrowMMCtrl(GLCtrlType t, Vector3 p1_mm, Vector3 p2_mm, Nullable<GLColor> default_color, Nullable<GLColor> choose_color, int line_w_sp = 2, float arrow_size_mm = 50, bool b_ray = false)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddWordObjArrowMM(p1_mm, p2_mm, default_color, choose_color, line_w_sp, arrow_size_mm, b_ray);
        }
        public List<GLObj3DBase> AddWordObjModelMoveArrowCtrl(GLCtrlType t, Vector3 start_w_mm, Vector3 end_w_mm, Nullable<GLColor> default_color_fill, Nullable<GLColor> choose_color_fill, Nullable<GLColor> default_color_line, Nullable<GLColor> choose_color_line, Vector3 up_w, Vector3 right_w, float arrow_width, int line_width_sp, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddWordObjModelMoveArrow(start_w_mm, end_w_mm, default_color_fill, choose_color_fill, default_color_line, choose_color_line, up_w, right_w, arrow_width, line_width_sp, b_ray);
        }
        /// <summary>
        /// The zoom arrow exists only in this Ctrl form; this class offers no rayobj counterpart
        /// for it.
        /// </summary>
        public List<GLObj3DBase> AddWordObjModelZoomArrowCtrl(GLCtrlType t, Vector3 start_w_mm, Vector3 dir_forward, Vector3 dir_up, Vector3 dir_right, Nullable<GLColor> default_color_fill, Nullable<GLColor> choose_color_fill, Nullable<GLColor> default_color_line, Nullable<GLColor> choose_color_line, float arrow_length, float arrow_width, int line_width_sp, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddWordObjModelZoomArrow(start_w_mm, dir_forward, dir_up, dir_right, default_color_fill, choose_color_fill, default_color_line, choose_color_line, arrow_length, arrow_width, line_width_sp, b_ray);
        }
        public List<GLObj3DBase> AddWordObjAutoArrowCtrl(GLCtrlType t, Vector3 start_point_mm,
            Vector3 dir_forward, float length_mm, float width_mm, int line_width_sp,
            Nullable<GLColor> default_color_fill, Nullable<GLColor> choose_color_fill,
            Nullable<GLColor> default_color_line, Nullable<GLColor> choose_color_line, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddWordObjAutoArrow(start_point_mm, dir_forward, length_mm, width_mm, line_width_sp, default_color_fill, choose_color_fill, default_color_line, choose_color_line, b_ray);
        }
        public List<GLObj3DBase> AddWordObjAutoPointCtrl(GLCtrlType t, Vector3 point_mm, float r, Nullable<GLColor> default_color_fill, Nullable<GLColor> choose_color_fill, Nullable<GLColor> default_color_line, Nullable<GLColor> choose_color_line, bool b_ray)
        {
            GLRayCtrl obj = GetCreateGLRayCtrlObj(t);
            if (obj == null)
            {
                return null;
            }
            return obj.AddWordObjAutoPoint(point_mm, r, default_color_fill, choose_color_fill, default_color_line, choose_color_line, b_ray);
        }
        #endregion

        #region Draw bounding box

        /// <summary>
        /// Bounding box exterior lines.
        /// </summary>
        /// <param name="center">center</param>
        /// <param name="dir_forward">forward direction</param>
        /// <param name="dir_up">up direction</param>
        /// <param name="dir_right">right direction</param>
        /// <param name="thick">frontward direction length of cuboid</param>
        /// <param name="height">upward direction length</param>
        /// <param name="width">rightward direction length</param>
        public static List<List<Vector3>> GetBoundLines(Vector3 center, Vector3 dir_forward, Vector3 dir_up, Vector3 dir_right, float thick, float height, float width)
        {
            // The sizes are halved so that each corner lies half a side away from center along
            // every axis. For example, with thick 400, height 200 and width 100, a corner sits
            // 200, 100 and 50 away along forward, up and right.
            thick *= 0.5f;
            height *= 0.5f;
            width *= 0.5f;
            List<List<Vector3>> arrlist = new List<List<Vector3>>();

            // Top corners, offset by plus dir_up: p4 is back-left, p2 front-left, p3 front-right
            // and p1 back-right, where back means minus dir_forward. The pb corners below repeat
            // this layout on the bottom face.
            Vector3 p4 = center - dir_forward * thick - dir_right * width + dir_up * height;
            Vector3 p2 = center + dir_forward * thick - dir_right * width + dir_up * height;
            Vector3 p3 = center + dir_forward * thick + dir_right * width + dir_up * height;
            Vector3 p1 = center - dir_forward * thick + dir_right * width + dir_up * height;

            Vector3 pb4 = center - dir_forward * thick - dir_right * width - dir_up * height;
            Vector3 pb2 = center + dir_forward * thick - dir_right * width - dir_up * height;
            Vector3 pb3 = center + dir_forward * thick + dir_right * width - dir_up * height;
            Vector3 pb1 = center - dir_forward * thick + dir_right * width - dir_up * height;

            // Each call draws stubs from one corner toward its three neighbours, which differ from
            // it along exactly one axis. The eight calls give 24 segments, two per box edge, and
            // the middle of each edge stays empty.
            GetBoundLines(p4, p2, p1, pb4, ref arrlist);
            GetBoundLines(p2, p4, p3, pb2, ref arrlist);
            GetBoundLines(p3, p2, p1, pb3, ref arrlist);
            GetBoundLines(p1, p4, p3, pb1, ref arrlist);

            GetBoundLines(pb4, pb2, pb1, p4, ref arrlist);
            GetBoundLines(pb2, pb4, pb3, p2, ref arrlist);
            GetBoundLines(pb3, pb2, pb1, p3, ref arrlist);
            GetBoundLines(pb1, pb4, pb3, p1, ref arrlist);
            // Segments are ordered as called above: three per corner, top corners first.
            return arrlist;
        }
        /// <summary>
        /// Builds one two-point segment from p1 toward p2 that covers one sixth of their distance;
        /// for corners 600 apart the stub is 100 long. Coincident points give a zero-length stub,
        /// because normalized returns the zero vector.
        /// </summary>
        private static void GetBoundLines(Vector3 p1, Vector3 p2, ref List<List<Vector3>> lines)
        {
            List<Vector3> line = new List<Vector3>() { p1, p1 + (p2 - p1).normalized * Vector3.Distance(p2, p1) / 6.0f };
            lines.Add(line);
        }
        /// <summary>
        /// Adds the three stubs from corner p toward p1, p2 and p3, in that order.
        /// </summary>
        private static void GetBoundLines(Vector3 p, Vector3 p1, Vector3 p2, Vector3 p3, ref List<List<Vector3>> lines)
        {
            GetBoundLines(p, p1, ref lines);
            GetBoundLines(p, p2, ref lines);
            GetBoundLines(p, p3, ref lines);
        }
        #endregion

    }
}
