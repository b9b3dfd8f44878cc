/*
 * Adds 2D items whose shape is given in screen units (_sp) around a local origin and whose
 * placement is a world point in mm. The point and circle shapes are built around Vector2.zero by
 * GLDrawObjPolygon helpers. They are then passed, together with the world center, to a
 * GLDrawObjSub2DScreen item. Each item is registered in the same color dictionaries and rays list
 * used by the other adders of this class.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GLDraw
{
    public partial class GLRayObj
    {
        /// <summary>
        /// 限定屏幕像素独立显示
        /// </summary>
        public GLDrawObjSubBase AddlLinePath2DPointAnchorScreen(Vector2 p_mm, int r_big_sp, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            List<Vector2> lines = null;
            // The anchor outline is built around the origin, so its points are offsets from p_mm
            // rather than absolute positions.
            GLDrawObjPolygon.Get2D_PointAnchorPathLine(Vector2.zero, r_big_sp, ref lines);
            return AddLinePath2DScreen(p_mm, lines, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
        }

        /// <summary>
        /// Unlike AddPathLine2D, the widths stay nullable when passed on and there is no early
        /// return. An item is therefore always created and returned, even when both widths are
        /// null.
        /// </summary>
        public GLDrawObjSubBase AddLinePath2DScreen(Vector2 center_mm, List<Vector2> local_path_lines_sp, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            var item = new GLDrawObjSub2DScreenPathLine(center_mm, local_path_lines_sp, w_ray_sp, w_draw_sp, dpos_mm);

            //选中
            if (choose_color != null)
            {
                AddChoose(choose_color.Value, item);
            }

            //默认
            if (default_color != null)
            {
                AddDefault(default_color.Value, item);
            }

            //射线
            if (w_ray_sp != null)
            {
                AddRay(item);
            }
            return item;
        }


        /// <summary>
        /// Uses the same registration rules as AddLinePath2DScreen, wrapping the offsets in a
        /// polygon-line screen item instead.
        /// </summary>
        public GLDrawObjSubBase AddLinePolygon2DScreen(Vector2 center_mm, List<Vector2> local_polygon_lines_sp, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            var item = new GLDrawObjSub2DScreenPolygonLine(center_mm, local_polygon_lines_sp, w_ray_sp, w_draw_sp, dpos_mm);

            //选中
            if (choose_color != null)
            {
                AddChoose(choose_color.Value, item);
            }

            //默认
            if (default_color != null)
            {
                AddDefault(default_color.Value, item);
            }

            //射线
            if (w_ray_sp != null)
            {
                AddRay(item);
            }
            return item;
        }


        /// <summary>
        /// 限定屏幕像素独立显示
        /// 显示2D菱形
        /// </summary>
        public GLDrawObjSubBase AddlFill2DPointAnchorScreen(Vector2 p_mm, int r_big_sp, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            // Builds the fill at the origin in screen units; the screen fill item places it at
            // p_mm.
            GLDrawObjPolygon.Get2D_PointAnchorFill(Vector2.zero, r_big_sp, ref vector2s, ref triangles);

            return AddFill2DScreen(p_mm, vector2s, triangles, default_color, choose_color, b_ray, dpos_mm);
        }

        public GLDrawObjSubBase AddlFill2DPointCircularScreen(Vector2 p_mm, int r_big_sp, int r_small_sp, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<List<Vector2>> path_lines = null;
            // The ring overload: it takes both radii in screen units and drops the outline paths
            // the helper returns.
            GLDrawObjPolygon.Get2D_PointCircular(Vector2.zero, r_big_sp, r_small_sp, num, ref vector2s, ref triangles, ref path_lines);

            return AddFill2DScreen(p_mm, vector2s, triangles, default_color, choose_color, b_ray, dpos_mm);
        }

        /// <summary>
        /// 限定屏幕像素独立显示
        /// </summary>
        public GLDrawObjSubBase AddlFill2DPointCircularScreen(Vector2 p_mm, int r_big_sp, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<Vector2> path_lines = null;
            // The single-radius overload: it also builds at the origin, and only vertices and
            // triangles are used.
            GLDrawObjPolygon.Get2D_PointCircular(Vector2.zero, r_big_sp, num, ref vector2s, ref triangles, ref path_lines);

            return AddFill2DScreen(p_mm, vector2s, triangles, default_color, choose_color, b_ray, dpos_mm);
        }

        /// <summary>
        /// 限定屏幕像素独立显示
        /// </summary>
        public GLDrawObjSubBase AddFill2DScreen(Vector2 center_mm, List<Vector2> local_vs_sp, List<int> ts, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            // Always creates and returns an item, unlike the line adders in the other file that
            // can return null. It joins rays whenever b_ray is true, which is the default.
            var item = new GLDrawObjSub2DScreenFill(center_mm, local_vs_sp, ts, dpos_mm);

            //选中
            if (choose_color != null)
            {
                AddChoose(choose_color.Value, item);
            }

            //默认
            if (default_color != null)
            {
                AddDefault(default_color.Value, item);
            }

            //射线
            if (b_ray)
            {
                AddRay(item);
            }

            return item;
        }
    }
}
