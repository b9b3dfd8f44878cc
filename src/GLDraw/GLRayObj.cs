/*
 * Collects the drawable pieces of one object and answers hit tests against them. Each Add method
 * builds geometry, mostly through GLDrawObjPolygon helpers, and wraps it in a GLDrawObjSub item.
 * It then registers that single instance in up to three places: the selected-state dictionary and
 * the default-state dictionary, both keyed by color, and the rays list used for picking.
 * CheckRay2D and CheckRay3D walk only the rays list, so an item that is drawn but not registered
 * there can never be picked. Clear, which the constructor calls, creates the collections that
 * every Add helper writes into.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace GLDraw
{
    public partial class GLRayObj
    {
        /// <summary>
        /// 射线列表
        /// </summary>
        public List<GLDrawObjSubBase> rays { get; protected set; }

        /// <summary>
        /// 默认状态的绘制
        /// </summary>
        public Dictionary<GLDrawObjColorType, List<GLDrawObjSubBase>> default_dic { get; protected set; }
        /// <summary>
        /// 选中状态的绘制
        /// </summary>
        public Dictionary<GLDrawObjColorType, List<GLDrawObjSubBase>> choose_dic { get; protected set; }

        /// <summary>
        /// Delegates to Clear so that rays, default_dic and choose_dic exist before any Add or
        /// CheckRay call touches them.
        /// </summary>
        public GLRayObj()
        {
            Clear();
        }

        /// <summary>
        /// Empties the picking list and both color dictionaries. Each collection is created on
        /// first use and the same instance is reused afterwards, so a reference obtained from a
        /// property stays attached to this object. Clearing a dictionary drops its per-color lists
        /// rather than emptying them, so a list a caller fetched earlier still holds its old items.
        /// </summary>
        public void Clear()
        {
            if (rays == null)
            {
                rays = new List<GLDrawObjSubBase>();
            }
            else
            {
                rays.Clear();
            }

            if (default_dic == null)
            {
                default_dic = new Dictionary<GLDrawObjColorType, List<GLDrawObjSubBase>>();
            }
            else
            {
                default_dic.Clear();
            }

            if (choose_dic == null)
            {
                choose_dic = new Dictionary<GLDrawObjColorType, List<GLDrawObjSubBase>>();
            }
            else
            {
                choose_dic.Clear();
            }
        }

        /// <summary>
        /// 2D射线
        /// </summary>
        public bool CheckRay2D(EditorControl2D cam, Vector2 w_point_mm)
        {
            if (rays == null)
                return false;

            // Items are tested in insertion order and the first hit wins, so the 2D check makes no
            // nearest-item choice. Entries that are not GLDrawObjSub2D, such as 3D items, are
            // skipped by the type test.
            for (int i = 0; i < rays.Count; i++)
            {
                if (rays[i] is GLDrawObjSub2D item)
                {
                    if (item.CheckRay(cam, w_point_mm))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 3D射线
        /// </summary>
        public bool CheckRay3D(EditorControlPerspective cam, Vector3 mouse_sp, ref float distance)
        {
            if (rays == null)
                return false;

            // The depth component is replaced by 1 before conversion, so the world point comes
            // from the same screen depth whatever z the caller passed.
            mouse_sp = new Vector3(mouse_sp.x, mouse_sp.y, 1);
            var find = false;
            // The transform position is multiplied by 1000 here. Item tests receive it in that
            // scaled form, together with w_point_mm and the camera forward vector.
            var camera_pos = cam.transform.position * 1000;
            var w_point_mm = cam.ScreenPoint3ToWorldPoint3MM(mouse_sp);
            var camera_fwd = cam.transform.forward;
            // Keeps the smallest hit distance, but only when it beats the value the caller passed
            // in. Example: with distance seeded at 500 and items hitting at 800 and 300, the 800
            // hit is ignored, distance ends at 300 and the result is true. One distance variable
            // can therefore be passed through several objects in turn to keep the nearest hit
            // across them.
            for (int i = 0; i < rays.Count; i++)
            {
                if (rays[i] is GLDrawObjSub3D item)
                {
                    // Each item gets a fresh local seed rather than the running best; the
                    // comparison with the caller's distance is done below.
                    float dis = float.MaxValue;
                    if (item.CheckRay(camera_fwd, camera_pos, w_point_mm, ref dis))
                    {
                        if (dis < distance)
                        {
                            distance = dis;
                            find = true;
                        }
                    }
                }
            }
            // False when no item hit, or when every hit was at or beyond the incoming distance. In
            // both cases distance is left unchanged.
            return find;
        }

        /// <summary>
        /// The Contains check keeps the rays list free of repeats, so an item registered twice is
        /// still tested once per CheckRay call. The color dictionaries do not make this check.
        /// </summary>
        private void AddRay(GLDrawObjSubBase item)
        {
            if (rays.Contains(item))
                return;
            rays.Add(item);
        }

        /// <summary>
        /// 显示，相当于显示列表
        /// </summary>
        private void AddDefault(GLDrawObjColorType c, GLDrawObjSubBase item)
        {
            // Creates the per-color list when the first item of that color arrives and appends
            // later items. Adding the same item twice puts it in the list twice.
            if (default_dic.ContainsKey(c))
                default_dic[c].Add(item);
            else
                default_dic.Add(c, new List<GLDrawObjSubBase>() { item });
        }

        /// <summary>
        /// 选中，相当于显示列表
        /// </summary>
        private void AddChoose(GLDrawObjColorType c, GLDrawObjSubBase item)
        {
            // Uses the same grouping as the default dictionary, applied to the selected state. An
            // item may sit under different colors in the two dictionaries.
            if (choose_dic.ContainsKey(c))
                choose_dic[c].Add(item);
            else
                choose_dic.Add(c, new List<GLDrawObjSubBase>() { item });
        }

        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="pol_mm">线的数据，这里一般是两个点数据</param>
        /// <param name="default_color">是否需要默认显示，色彩</param>
        /// <param name="choose_color">是否需要选中的方式显示</param>
        /// <param name="w_ray_sp">是否需要射线检测</param>
        /// <param name="w_draw_sp">线的宽度</param>
        public GLDrawObjSubBase AddPolygonLine2D(List<Vector2> pol_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            // With neither a ray width nor a draw width there is nothing to pick or draw, so no
            // item is created and null is returned. Callers of this method must handle null.
            if (w_ray_sp == null && w_draw_sp == null)
                return null;

            // A missing width becomes 0. Example: w_ray_sp null and w_draw_sp 2 give an item with
            // ray width 0 and draw width 2, and that item is then left out of rays below.
            int w_ray = 0;
            int w_draw = 0;
            if (w_ray_sp != null)
                w_ray = w_ray_sp.Value;
            if (w_draw_sp != null)
                w_draw = w_draw_sp.Value;

            // The item is built even when both colors are null. It is then returned, and pickable
            // if a ray width was given, but it sits in neither dictionary.
            var item = new GLDrawObjSub2DPolygonLine(pol_mm, w_ray, w_draw, dpos_mm);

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
                // Picking registration follows the presence of w_ray_sp, not the colors. An item
                // with a ray width and no colors can be hit but is not listed for drawing.
                AddRay(item);
            }
            return item;
        }

        /// <summary>
        /// 绘制路线
        /// </summary>
        public GLDrawObjSubBase AddPathLine2D(List<Vector2> path_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            // Follows the same null and zero-width rules as AddPolygonLine2D, but wraps the points
            // in a GLDrawObjSub2DPathLine.
            if (w_ray_sp == null && w_draw_sp == null)
                return null;

            int w_ray = 0;
            int w_draw = 0;
            if (w_ray_sp != null)
                w_ray = w_ray_sp.Value;
            if (w_draw_sp != null)
                w_draw = w_draw_sp.Value;

            var item = new GLDrawObjSub2DPathLine(path_mm, w_ray, w_draw, dpos_mm);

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
        /// 绘制虚线
        /// </summary>
        public List<GLDrawObjSubBase> AddLine2DDotted(Vector2 p1, Vector2 p2, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            List<GLDrawObjSubBase> list = new List<GLDrawObjSubBase>();
            // Only pieces with exactly two points are used, and null pieces are skipped. Each
            // piece becomes its own path-line item, so every dash is registered, colored and, when
            // w_ray_sp is given, picked separately.
            List<List<Vector2>> t = GLDrawObjPolygon.Get2D_DottedLine(p1, p2, len, magin);
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] != null && t[i].Count == 2)
                {
                    var item = AddPathLine2D(t[i], default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);
                    // Null when both widths are null; in that case every piece is dropped and an
                    // empty list is returned.
                    if (item != null)
                    {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 添加虚线路线
        /// </summary>
        public List<GLDrawObjSubBase> AddPathLine2DDotted(List<Vector2> path_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            List<GLDrawObjSubBase> list = new List<GLDrawObjSubBase>();
            // Fewer than two points form no segment, so an empty list is returned rather than
            // null.
            if (path_mm == null || path_mm.Count < 2)
                return list;

            // Each consecutive pair is dashed on its own, with no closing edge. Example: a 4-point
            // path yields 3 dashed segments, and their pieces are appended to the result in path
            // order.
            for (int i = 0; i < path_mm.Count - 1; i++)
            {
                Vector2 p1 = path_mm[i];
                Vector2 p2 = path_mm[i + 1];
                var item = AddLine2DDotted(p1, p2, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);

                if (item != null)
                {
                    list.AddRange(item);
                }
            }
            return list;
        }

        /// <summary>
        /// 添加虚线多边形
        /// </summary>
        public List<GLDrawObjSubBase> AddPolygonLine2DDotted(List<Vector2> pol_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            List<GLDrawObjSubBase> list = new List<GLDrawObjSubBase>();
            // A closed outline needs at least three points; with fewer, an empty list is returned.
            if (pol_mm == null || pol_mm.Count < 3)
                return list;

            for (int i = 0; i < pol_mm.Count; i++)
            {
                Vector2 p1 = pol_mm[i];
                // The modulo wraps the last vertex back to the first to add the closing edge.
                // Example: with 3 points, i = 2 pairs pol_mm[2] with pol_mm[0], giving 3 dashed
                // edges.
                Vector2 p2 = pol_mm[(i + 1) % pol_mm.Count];
                var item = AddLine2DDotted(p1, p2, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm);

                if (item != null)
                {
                    list.AddRange(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Unlike the line adders, this always builds an item and never returns null. Picking is a
        /// plain on/off switch, on by default, because fills take no ray width.
        /// </summary>
        public GLDrawObjSubBase AddFill2D(List<Vector2> vector2s_mm, List<int> triangles, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            var item = new GLDrawObjSub2DFill(vector2s_mm, triangles, dpos_mm);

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

        public GLDrawObjSubBase AddFill2DIconLock(Vector2 center, int size_mm, bool b_lock, int angle, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<List<Vector2>> path_lines = null;
            // b_lock selects which icon geometry is built. Only the vertices and triangles are
            // used; the outline paths from the helper are discarded.
            if (b_lock)
                GLDrawObjPolygon.Get2D_Lock(center, size_mm, ref vector2s, ref triangles, ref path_lines);
            else
                GLDrawObjPolygon.Get2D_UnLock(center, size_mm, ref vector2s, ref triangles, ref path_lines);

            // Rotation is skipped when angle is a multiple of 360. The C# remainder keeps the
            // sign, so 720 and -360 both give 0 and leave the vertices as built, while 90 rotates
            // every vertex.
            if (vector2s != null && angle % 360 != 0)
            {
                for (int i = 0; i < vector2s.Count; i++)
                {
                    var item = vector2s[i];
                    // Each vertex is moved so that center is the origin, rotated, and moved back.
                    // The helper's list is overwritten in place before it is wrapped.
                    vector2s[i] = center + GeometryHelper.Rotate(item - center, angle);
                }
            }
            // If the helper left the vertex list null, rotation is skipped and null is passed on
            // to the fill item unchanged.
            return AddFill2D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm);
        }

        /// <summary>
        /// 显示2D圆
        /// </summary>
        public GLDrawObjSubBase AddlFill2DPointCircular(Vector2 p, int r_big, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<Vector2> path_lines = null;
            // Builds a single circle of radius r_big from num steps. Only the fill geometry is
            // used, and the helper's outline is dropped.
            GLDrawObjPolygon.Get2D_PointCircular(p, r_big, num, ref vector2s, ref triangles, ref path_lines);

            return AddFill2D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm);
        }

        /// <summary>
        /// This overload also takes r_small. Its helper returns the outline as several paths, which
        /// are dropped here as well.
        /// </summary>
        public GLDrawObjSubBase AddlFill2DPointCircular(Vector2 p, int r_big, int r_small, int num, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<List<Vector2>> path_lines = null;
            GLDrawObjPolygon.Get2D_PointCircular(p, r_big, r_small, num, ref vector2s, ref triangles, ref path_lines);

            return AddFill2D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm);
        }

        /// <summary>
        /// Turns p1, p2 and thickness into rectangle triangles for a fill; the outline the helper
        /// produces is not used.
        /// </summary>
        public GLDrawObjSubBase AddFill2DRect(Vector2 p1, Vector2 p2, int thickness, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<Vector2> path_lines = null;
            GLDrawObjPolygon.Get2D_Rect(p1, p2, thickness, ref vector2s, ref triangles, ref path_lines);
            return AddFill2D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm);
        }

        /// <summary>
        /// Passes the corner, both direction vectors, r_dir and the w, l, r sizes to the helper
        /// unchanged, and keeps only the filled triangles.
        /// </summary>
        public GLDrawObjSubBase AddFill2DRectRound(Vector2 p1, Vector2 dir1, Vector2 dir2, int r_dir, float w, float l, float r, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector2? dpos_mm = null)
        {
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<Vector2> path_lines = null;
            GLDrawObjPolygon.Get2D_RectRound(p1, dir1, dir2, r_dir, w, l, r, ref vector2s, ref triangles, ref path_lines);

            return AddFill2D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm);
        }

        /// <summary>
        /// Builds the rectangle geometry once and uses it twice: the triangles for a fill item, and
        /// the helper's outline path for a path-line item. Each item has its own colors and picking
        /// settings.
        /// </summary>
        public List<GLDrawObjSubBase> AddFillAndOutLines2DRect(Vector2 p1, Vector2 p2, int thickness, GLDrawObjColorType? default_color_fill = null, GLDrawObjColorType? choose_color_fill = null, bool b_ray_fill = true, GLDrawObjColorType? default_color_line = null, GLDrawObjColorType? choose_color_line = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            List<GLDrawObjSubBase> list = new List<GLDrawObjSubBase>();
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<Vector2> path_lines = null;
            GLDrawObjPolygon.Get2D_Rect(p1, p2, thickness, ref vector2s, ref triangles, ref path_lines);
            GLDrawObjSubBase fill = AddFill2D(vector2s, triangles, default_color_fill, choose_color_fill, b_ray_fill, dpos_mm);
            // Null when both line widths are null, so the returned list holds either the fill
            // alone or the fill followed by the line.
            GLDrawObjSubBase line = AddPathLine2D(path_lines, default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm);
            if (fill != null)
            {
                list.Add(fill);
            }
            if (line != null)
            {
                list.Add(line);
            }
            return list;
        }

        /// <summary>
        /// Same pattern as AddFillAndOutLines2DRect, with geometry taken from the center co2, the
        /// start point start2 and angle.
        /// </summary>
        public List<GLDrawObjSubBase> AddFillAndOutLines2DFan(Vector2 co2, Vector2 start2, int angle, GLDrawObjColorType? default_color_fill = null, GLDrawObjColorType? choose_color_fill = null, bool b_ray_fill = true, GLDrawObjColorType? default_color_line = null, GLDrawObjColorType? choose_color_line = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector2? dpos_mm = null)
        {
            List<GLDrawObjSubBase> list = new List<GLDrawObjSubBase>();
            List<Vector2> vector2s = null;
            List<int> triangles = null;
            List<Vector2> path_lines = null;
            GLDrawObjPolygon.Get2D_Fan(co2, start2, angle, ref vector2s, ref triangles, ref path_lines);
            GLDrawObjSubBase fill = AddFill2D(vector2s, triangles, default_color_fill, choose_color_fill, b_ray_fill, dpos_mm);
            GLDrawObjSubBase line = AddPathLine2D(path_lines, default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm);
            if (fill != null)
            {
                list.Add(fill);
            }
            if (line != null)
            {
                list.Add(line);
            }
            return list;
        }

        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="pol_mm">线的数据，这里一般是两个点数据</param>
        /// <param name="default_color">是否需要默认显示，色彩</param>
        /// <param name="choose_color">是否需要选中的方式显示</param>
        /// <param name="w_ray_sp">是否需要射线检测</param>
        /// <param name="w_draw_sp">线的宽度</param>
        public GLDrawObjSub3DPolygonLine AddPolygonLine3D(List<Vector3> pol_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            // Unlike the 2D version, the point count is checked here: fewer than three points
            // returns null, and so does having no widths.
            if (pol_mm == null || pol_mm.Count < 3)
                return null;
            if (w_ray_sp == null && w_draw_sp == null)
                return null;

            int w_ray = 0;
            int w_draw = 0;
            if (w_ray_sp != null)
                w_ray = w_ray_sp.Value;
            if (w_draw_sp != null)
                w_draw = w_draw_sp.Value;

            // Besides the offset, the 3D item receives zoom_anchor_center and b_keep_camera_dis
            // exactly as the caller passed them.
            var item = new GLDrawObjSub3DPolygonLine(pol_mm, w_ray, w_draw, dpos_mm, zoom_anchor_center, b_keep_camera_dis);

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
        /// Adds each polygon separately with the same colors, widths and options, and discards the
        /// items created. Any polygon with fewer than three points is skipped silently by the
        /// single-polygon overload.
        /// </summary>
        public void AddPolygonLine3D(List<List<Vector3>> pol_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (pol_mm == null || pol_mm.Count == 0)
                return;
            for (int i = 0; i < pol_mm.Count; i++)
            {
                AddPolygonLine3D(pol_mm[i], default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            }
        }

        /// <summary>
        /// 绘制路线
        /// </summary>
        public void AddPathLine3D(List<Vector3> path_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            // Needs at least two points. This adder returns nothing, so a caller cannot get back
            // the item it creates.
            if (path_mm == null || path_mm.Count < 2)
                return;

            if (w_ray_sp == null && w_draw_sp == null)
                return;

            int w_ray = 0;
            int w_draw = 0;
            if (w_ray_sp != null)
                w_ray = w_ray_sp.Value;
            if (w_draw_sp != null)
                w_draw = w_draw_sp.Value;

            var item = new GLDrawObjSub3DPathLine(path_mm, w_ray, w_draw, dpos_mm, zoom_anchor_center, b_keep_camera_dis);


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
        }

        /// <summary>
        /// Forwards each path with identical settings; a path shorter than two points adds nothing.
        /// </summary>
        public void AddPathLine3D(List<List<Vector3>> path_mm, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (path_mm == null || path_mm.Count == 0)
                return;
            for (int i = 0; i < path_mm.Count; i++)
            {
                AddPathLine3D(path_mm[i], default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            }
        }

        /// <summary>
        /// 绘制虚线
        /// </summary>
        public void AddLine3DDotted(Vector3 p1, Vector3 p2, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            // Pieces that are null or do not have exactly two points are skipped. Each kept piece
            // becomes its own 3D path item.
            List<List<Vector3>> t = GLDrawObjPolygon.Get3D_DottedLine(p1, p2, len, magin);
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] != null && t[i].Count == 2)
                {
                    AddPathLine3D(t[i], default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
                }
            }
        }

        /// <summary>
        /// 添加虚线路线
        /// </summary>
        public void AddPathLine3DDotted(List<Vector3> path_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (path_mm == null || path_mm.Count < 2)
                return;

            // Dashes each consecutive pair with no closing edge, as in the 2D path version.
            for (int i = 0; i < path_mm.Count - 1; i++)
            {
                Vector3 p1 = path_mm[i];
                Vector3 p2 = path_mm[i + 1];
                AddLine3DDotted(p1, p2, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            }
        }

        /// <summary>
        /// 添加虚线多边形
        /// </summary>
        public void AddPolygonLine3DDotted(List<Vector3> pol_mm, float len, float magin, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            if (pol_mm == null || pol_mm.Count < 3)
                return;

            for (int i = 0; i < pol_mm.Count; i++)
            {
                Vector3 p1 = pol_mm[i];
                // Wraps the last index back to 0 so that the closing edge is dashed too.
                Vector3 p2 = pol_mm[(i + 1) % pol_mm.Count];
                AddLine3DDotted(p1, p2, len, magin, default_color, choose_color, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            }
        }

        /// <summary>
        /// Always creates the item and returns it. It joins rays when b_ray is true, which is the
        /// default.
        /// </summary>
        public GLDrawObjSub3DFill AddFill3D(List<Vector3> vector2s_mm, List<int> triangles, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            var item = new GLDrawObjSub3DFill(vector2s_mm, triangles, dpos_mm, zoom_anchor_center, b_keep_camera_dis);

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

        /// <summary>
        /// Orientation comes from dir_normal and dir_right, which are given to the helper; there is
        /// no separate rotation step as in the 2D lock icon. The outline paths are discarded.
        /// </summary>
        public void AddFill3DIconLock(Vector3 center, int size_mm, bool b_lock, Vector3 dir_normal, Vector3 dir_right, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            List<Vector3> vector2s = null;
            List<int> triangles = null;
            List<List<Vector3>> path_lines = null;
            if (b_lock)
                GLDrawObjPolygon.Get3D_Lock(center, size_mm, dir_normal, dir_right, ref vector2s, ref triangles, ref path_lines);
            else
                GLDrawObjPolygon.Get3D_UnLock(center, size_mm, dir_normal, dir_right, ref vector2s, ref triangles, ref path_lines);
            AddFill3D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        /// <summary>
        /// 显示3D圆
        /// </summary>
        public void AddlFill3DPointCircular(Vector3 p, int r_big, int num, Vector3 dir_normal, Vector3 dir_right, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            List<Vector3> vector2s = null;
            List<int> triangles = null;
            List<Vector3> path_lines = null;
            // The plane of the circle is set by dir_normal and dir_right; only the fill is kept.
            GLDrawObjPolygon.Get3D_PointCircular(p, r_big, num, dir_normal, dir_right, ref vector2s, ref triangles, ref path_lines);

            AddFill3D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        public void AddlFill3DPointCircular(Vector3 p, int r_big, int r_small, int num, Vector3 dir_normal, Vector3 dir_right, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            List<Vector3> vector2s = null;
            List<int> triangles = null;
            List<List<Vector3>> path_lines = null;
            // The ring version with an inner radius r_small; its outlines are dropped as in the
            // single-radius overload.
            GLDrawObjPolygon.Get3D_PointCircular(p, r_big, r_small, num, dir_normal, dir_right, ref vector2s, ref triangles, ref path_lines);
            AddFill3D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        public void AddFill3DRect(Vector3 p1, Vector3 p2, int thickness, Vector3 dir_normal, Vector3 dir_right, GLDrawObjColorType? default_color = null, GLDrawObjColorType? choose_color = null, bool b_ray = true, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            List<Vector3> vector2s = null;
            List<int> triangles = null;
            List<Vector3> path_lines = null;
            // Builds the rectangle in the plane given by dir_normal and dir_right and keeps only
            // the triangles.
            GLDrawObjPolygon.Get3D_Rect(p1, p2, thickness, dir_normal, dir_right, ref vector2s, ref triangles, ref path_lines);
            AddFill3D(vector2s, triangles, default_color, choose_color, b_ray, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        /// <summary>
        /// Adds the rectangle's single outline path through AddPathLine3D. The icon variant below
        /// instead passes a list of outlines to AddPolygonLine3D.
        /// </summary>
        public void AddFillAndOutLines3DRect(Vector3 p1, Vector3 p2, int thickness, Vector3 dir_normal, Vector3 dir_right, GLDrawObjColorType? default_color_fill = null, GLDrawObjColorType? choose_color_fill = null, bool b_ray_fill = true, GLDrawObjColorType? default_color_line = null, GLDrawObjColorType? choose_color_line = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            List<Vector3> vector2s = null;
            List<int> triangles = null;
            List<Vector3> path_lines = null;
            GLDrawObjPolygon.Get3D_Rect(p1, p2, thickness, dir_normal, dir_right, ref vector2s, ref triangles, ref path_lines);
            AddFill3D(vector2s, triangles, default_color_fill, choose_color_fill, b_ray_fill, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddPathLine3D(path_lines, default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        /// <summary>
        /// Fills the icon and then draws each of its outlines as a closed polygon line. Any outline
        /// with fewer than three points is left undrawn, and no line is added when both widths are
        /// null.
        /// </summary>
        public void AddFillAndOutLines3DIconLock(Vector3 center, int size_mm, bool b_lock, Vector3 dir_normal, Vector3 dir_right, GLDrawObjColorType? default_color_fill = null, GLDrawObjColorType? choose_color_fill = null, bool b_ray_fill = true, GLDrawObjColorType? default_color_line = null, GLDrawObjColorType? choose_color_line = null, int? w_ray_sp = null, int? w_draw_sp = null, Vector3? dpos_mm = null, Vector3? zoom_anchor_center = null, bool b_keep_camera_dis = false)
        {
            List<Vector3> vector2s = null;
            List<int> triangles = null;
            List<List<Vector3>> path_lines = null;
            if (b_lock)
                GLDrawObjPolygon.Get3D_Lock(center, size_mm, dir_normal, dir_right, ref vector2s, ref triangles, ref path_lines);
            else
                GLDrawObjPolygon.Get3D_UnLock(center, size_mm, dir_normal, dir_right, ref vector2s, ref triangles, ref path_lines);
            AddFill3D(vector2s, triangles, default_color_fill, choose_color_fill, b_ray_fill, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
            AddPolygonLine3D(path_lines, default_color_line, choose_color_line, w_ray_sp, w_draw_sp, dpos_mm, zoom_anchor_center, b_keep_camera_dis);
        }

        /// <summary>
        /// Passes curved to every item in rays and in every per-color list of both dictionaries.
        /// Because these collections share instances, an item registered in several of them, for
        /// example in rays and in default_dic, receives the call once for each.
        /// </summary>
        public void Curved(HelperClass.Curved.CurvedData curved)
        {
            //射线列表
            Curved(curved, rays);

            if (default_dic != null)
            {
                foreach (var item in default_dic)
                {
                    Curved(curved, item.Value);
                }
            }

            if (choose_dic != null)
            {
                foreach (var item in choose_dic)
                {
                    Curved(curved, item.Value);
                }
            }
        }

        /// <summary>
        /// A null list is ignored, and items are handled in list order.
        /// </summary>
        private static void Curved(HelperClass.Curved.CurvedData curved, List<GLDrawObjSubBase> list)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].Curved(curved);
                }
            }
        }
    }
}
