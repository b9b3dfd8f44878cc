/*
 * Builds and keeps a set of 3D primitives (paths, polygon outlines, triangle fills, and composite
 * arrows, cubes and points) and picks among them with a screen ray. Every Add method constructs
 * one GLObj3D item and then files it in up to three shared collections. choose_dic and default_dic
 * group items by a color, and rays holds the items that CheckRay tests. The composite builders
 * compute vertex positions and call the single-item Add methods. Each of their pieces is therefore
 * registered separately and also returned to the caller in a list. Clear empties all three
 * collections in place, and CheckRay reports the nearest hit among the ray-enabled items.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;
using UnityEngine;
using Custom.Helper;
namespace Embed
{
    public class GLRay
    {
        /// <summary>
        /// Items tested by CheckRay. Only items added with b_ray true land here, and AddRay keeps
        /// the same reference from appearing twice.
        /// </summary>
        public List<GLObj3DBase> rays { get; protected set; }
        /// <summary>
        /// Items grouped by the color passed as default_color. An item added with a null
        /// default_color is absent, and one color key collects every item added with that color
        /// across all Add calls.
        /// </summary>
        public Dictionary<GLColor, List<GLObj3DBase>> default_dic { get; protected set; }
        /// <summary>
        /// The same grouping for choose_color, kept apart so one item can sit under different
        /// colors in the two maps.
        /// </summary>
        public Dictionary<GLColor, List<GLObj3DBase>> choose_dic { get; protected set; }

        public GLRay()
        {
            // The three collections start out null, and Clear is what creates them here.
            Clear();
        }
        /// <summary>
        /// Once the collections exist, this empties them in place instead of replacing them. A
        /// reference a caller already read stays the same object, just empty. The items themselves
        /// are only dropped from the collections.
        /// </summary>
        public void Clear()
        {
            if (rays == null)
            {
                rays = new List<GLObj3DBase>();
            }
            else
            {
                rays.Clear();
            }
            if (default_dic == null)
            {
                default_dic = new Dictionary<GLColor, List<GLObj3DBase>>();
            }
            else
            {
                default_dic.Clear();
            }
            if (choose_dic == null)
            {
                choose_dic = new Dictionary<GLColor, List<GLObj3DBase>>();
            }
            else
            {
                choose_dic.Clear();
            }
        }

        /// <summary>
        /// 射线检测
        /// </summary>
        /// <param name="distance">如果相交，返回最小距离 </param>
        /// <returns>是否找到</returns>
        public bool CheckRay(Camera cam, Vector2 mouse_pos, ref float distance)
        {
            if (cam == null)
                return false;

            Vector2 pcoord = mouse_pos;
            // Both ray points are multiplied by 1000 before the items see them, so every item is
            // tested in that scaled space.
            var cameraPos = cam.transform.position * 1000.0f;
            // A z of 1 asks ScreenToWorldPoint for the point one world unit in front of the camera
            // under the cursor. The segment from the camera through that point gives the pick
            // direction.
            var mousePos = new Vector3(pcoord.x, pcoord.y, 1.0f);
            var ray_start_pos = cam.ScreenToWorldPoint(mousePos) * 1000.0f;

            bool is_Cross = false;
            //遍历，找到最靠近的面片
            for (int i = 0; i < rays.Count; i++)
            {
                var item = rays[i];
                if (item != null)
                {
                    // Each item gets a fresh t, and its value is read only when the item reports a
                    // hit.
                    float t = float.MaxValue;
                    if (item.CheckRay(cameraPos, ray_start_pos, ref t))
                    {
                        // distance arrives from the caller as the upper limit. Only hits strictly
                        // closer than it count, and each one lowers it, so after the loop it holds
                        // the smallest t. Example: distance 500 with hits at 300 and 120 ends at
                        // 120 and returns true. Passing float.MaxValue accepts any hit.
                        if (t < distance)
                        {
                            distance = t;
                            is_Cross = true;
                        }
                    }
                }
            }

            // False when no ray item hit below the starting distance, and in that case distance
            // keeps the caller's value.
            return is_Cross;
        }

        private void AddRay(GLObj3DBase item)
        {
            // The check walks the whole list, so its cost grows with the number of pickable items.
            if (rays.Contains(item))
            {
                return;
            }
            rays.Add(item);
        }

        /// <summary>
        /// Appends item under key c and creates the list on the first use of a color. Unlike
        /// AddRay, there is no duplicate check.
        /// </summary>
        private void AddDefault(GLColor c, GLObj3DBase item)
        {
            if (default_dic.ContainsKey(c))
            {
                default_dic[c].Add(item);
            }
            else
            {
                default_dic.Add(c, new List<GLObj3DBase>() { item });
            }
        }
        /// <summary>
        /// Does the same as AddDefault, but for choose_dic.
        /// </summary>
        private void AddChoose(GLColor c, GLObj3DBase item)
        {
            if (choose_dic.ContainsKey(c))
            {
                choose_dic[c].Add(item);
            }
            else
            {
                choose_dic.Add(c, new List<GLObj3DBase>() { item });
            }
        }


        /// <summary>
        /// 添加线条
        /// </summary>
        /// <param name="path_mm">世界坐标</param>
        /// <param name="width_sp">粗细</param>
        public GLObj3DPath AddPath3D(List<Vector3> path_mm, int width_sp, GLColor? default_color, GLColor? choose_color, bool b_ray)
        {
            // The item is built first and registered afterwards. A null color skips that map, and
            // b_ray false leaves the item out of CheckRay, but the item is returned either way.
            GLObj3DPath item = new GLObj3DPath(path_mm, width_sp);
            if (choose_color != null)
            {
                AddChoose(choose_color.Value, item);
            }
            if (default_color != null)
            {
                AddDefault(default_color.Value, item);
            }
            if (b_ray)
            {
                AddRay(item);
            }
            return item;
        }
        /// <summary>
        /// 添加多边形轮廓
        /// </summary>
        /// <param name="pol_mm">世界坐标</param>
        /// <param name="width_sp">粗细</param>
        public GLObj3DPolygon AddPolygon3D(List<Vector3> pol_mm, int width_sp, GLColor? default_color, GLColor? choose_color, bool b_ray)
        {
            // Registers the item exactly as AddPath3D does; only the constructed type differs.
            GLObj3DPolygon item = new GLObj3DPolygon(pol_mm, width_sp);
            if (choose_color != null)
            {
                AddChoose(choose_color.Value, item);
            }
            if (default_color != null)
            {
                AddDefault(default_color.Value, item);
            }
            if (b_ray)
            {
                AddRay(item);
            }
            return item;
        }
        /// <summary>
        /// 填充一个面
        /// </summary>
        public GLObj3DFill AddFill3D(List<Vector3> points_mm, List<int> triangles, GLColor? default_color, GLColor? choose_color, bool b_ray)
        {
            // The builders in this class pass triangles as index triples into points_mm.
            GLObj3DFill item = new GLObj3DFill(points_mm, triangles);
            if (choose_color != null)
            {
                AddChoose(choose_color.Value, item);
            }
            if (default_color != null)
            {
                AddDefault(default_color.Value, item);
            }
            if (b_ray)
            {
                AddRay(item);
            }
            return item;
        }
        /// <summary>
        /// 自动生成箭头
        /// </summary>
        /// <param name="start_point_mm">起始点</param>
        /// <param name="dir_forward">箭头指向</param>
        /// <param name="length_mm">箭头长度</param>
        /// <param name="width_mm">箭头宽度</param>
        public GLObj3DFillAutoArrow AddFill3DAotuArrow(Vector3 start_point_mm, Vector3 dir_forward, float length_mm, float width_mm, GLColor? default_color, GLColor? choose_color, bool b_ray)
        {
            // Registers the item like the other single-item Add methods.
            GLObj3DFillAutoArrow item = new GLObj3DFillAutoArrow(start_point_mm, dir_forward, length_mm, width_mm);
            if (choose_color != null)
            {
                AddChoose(choose_color.Value, item);
            }
            if (default_color != null)
            {
                AddDefault(default_color.Value, item);
            }
            if (b_ray)
            {
                AddRay(item);
            }
            return item;
        }
        /// <summary>
        /// 自动生成点
        /// </summary>
        /// <param name="point_mm">中心点</param>
        /// <param name="r">半径</param>
        public GLObj3DFillAutoPoint AddFill3DAotuPoint(Vector3 point_mm, float r, GLColor? default_color, GLColor? choose_color, bool b_ray)
        {
            // Registers the item like the other single-item Add methods.
            GLObj3DFillAutoPoint item = new GLObj3DFillAutoPoint(point_mm, r);
            if (choose_color != null)
            {
                AddChoose(choose_color.Value, item);
            }
            if (default_color != null)
            {
                AddDefault(default_color.Value, item);
            }
            if (b_ray)
            {
                AddRay(item);
            }
            return item;
        }
        /// <summary>
        /// 自动生成立方体
        /// </summary>
        public GLObj3DFill AddFillCube3D(Vector3 center_mm, Vector3 f, Vector3 u, Vector3 r, float size, GLColor? default_color, GLColor? choose_color, bool b_ray)
        {
            // Eight corners sit at plus or minus size along f, u and r, so size is half the edge.
            // Example: center (0,0,0), f (0,0,1), u (0,1,0), r (1,0,0) and size 1 put corner 0 at
            // (-1,-1,-1) and corner 6 at (1,1,1). Indices 0 to 3 share -u and 4 to 7 share +u. f,
            // u and r are not normalized, so their lengths scale the box.
            var points = new List<Vector3>()
            {
                //前
                center_mm-f*size-u*size-r*size,
                center_mm+f*size-u*size-r*size,
                center_mm+f*size-u*size+r*size,
                center_mm-f*size-u*size+r*size,
                //后
                center_mm-f*size+u*size-r*size,
                center_mm+f*size+u*size-r*size,
                center_mm+f*size+u*size+r*size,
                center_mm-f*size+u*size+r*size,
            };

            // Twelve triangles, two per face. 0-1-2-3 and 4-5-6-7 are the -u and +u faces. 0-1-5-4
            // and 2-3-7-6 are the -r and +r faces. 0-4-7-3 and 1-5-6-2 are the -f and +f faces.
            var triangles = new List<int>()
            {
                //前后
                0,1,2,0,2,3,4,5,6,4,6,7,
                //上下
                0,1,5,0,5,4,2,3,7,2,7,6,
                //左右
                0,4,7,0,7,3,1,5,6,1,6,2,
            };

            // The whole cube is registered as a single fill item, so picking treats it as one
            // object.
            var item = AddFill3D(points, triangles, default_color, choose_color, b_ray);
            return item;
        }
        /// <summary>
        /// Uses the same corner layout and triangles as the overload above, with a separate
        /// half-extent per axis. On unit axes, h_size_f 2, h_size_u 1 and h_size_r 0.5 give a 4 by
        /// 2 by 1 box.
        /// </summary>
        public GLObj3DFill AddFillCube3D(Vector3 center_mm, Vector3 f, Vector3 u, Vector3 r, float h_size_f, float h_size_u, float h_size_r, GLColor? default_color, GLColor? choose_color, bool b_ray)
        {
            var points = new List<Vector3>()
            {
                //前
                center_mm-f*h_size_f-u*h_size_u-r*h_size_r,
                center_mm+f*h_size_f-u*h_size_u-r*h_size_r,
                center_mm+f*h_size_f-u*h_size_u+r*h_size_r,
                center_mm-f*h_size_f-u*h_size_u+r*h_size_r,
                //后
                center_mm-f*h_size_f+u*h_size_u-r*h_size_r,
                center_mm+f*h_size_f+u*h_size_u-r*h_size_r,
                center_mm+f*h_size_f+u*h_size_u+r*h_size_r,
                center_mm-f*h_size_f+u*h_size_u+r*h_size_r,
            };

            var triangles = new List<int>()
            {
                //前后
                0,1,2,0,2,3,4,5,6,4,6,7,
                //上下
                0,1,5,0,5,4,2,3,7,2,7,6,
                //左右
                0,4,7,0,7,3,1,5,6,1,6,2,
            };

            var item = AddFill3D(points, triangles, default_color, choose_color, b_ray);
            return item;
        }



        /// <summary>
        /// 生成一个双向箭头的图元，两端各有一个箭头
        /// </summary>
        public List<GLObj3DBase> AddWordObjArrowMM(Vector3 p1_mm, Vector3 p2_mm, GLColor? default_color, GLColor? choose_color, int line_w_sp = 2, float arrow_size_mm = 50, bool b_ray = false)
        {
            // Result order is the connecting path, then ten triangles at p1, then ten at p2: 21
            // items, each registered separately.
            List<GLObj3DBase> objs = new List<GLObj3DBase>();
            //路径
            var item_path = AddPath3D(new List<Vector3>() { p1_mm, p2_mm }, line_w_sp, default_color, choose_color, b_ray);
            if (item_path != null) objs.Add(item_path);
            //终点
            var p1 = p1_mm;
            var p2 = p2_mm;

            var dir = (p2 - p1).normalized;// 箭头方向
            // up_dir is perpendicular to dir and is used only as the axis that tilts dir.
            var up_dir = Vector3.Cross(dir, Vector3.up);// 上方向
            if (up_dir.sqrMagnitude < 0.0001f)// 如果方向几乎与世界上方向平行，则使用世界前方向
            {
                up_dir = Vector3.Cross(dir, Vector3.forward);// 使用前方向作为上方向
            }

            // _pointDir is dir tilted by 15 about up_dir, so it points mostly from p1 toward p2
            // with a sideways lean that sets the cone's opening. Normalizing it keeps each slanted
            // side exactly arrow_size_mm long.
            var _pointDir = HelperGeo.RotateAngleAxis(dir, 15, up_dir).normalized;
            //arrow
            List<Vector3> arrows = new List<Vector3>();
            // Spinning _pointDir about dir at i*36 for i from 0 to 9 (0, 36, ..., 324) gives ten
            // evenly spaced points. They form a ring set in from p1 along the shaft, which makes
            // p1 the cone's tip.
            for (int i = 0; i < 10; i++)
            {
                var p = p1 + HelperGeo.RotateAngleAxis(_pointDir * arrow_size_mm, i * 36, dir);
                arrows.Add(p);
            }
            for (int i = 0; i < arrows.Count; i++)
            {
                var p_s = arrows[i];
                // The modulo wraps the last ring point back to the first and closes the fan. Each
                // triangle becomes its own fill item.
                var p_e = arrows[(i + 1) % arrows.Count];
                var item_fill = AddFill3D(new List<Vector3>() { p1, p_s, p_e }, new List<int>() { 0, 1, 2 }, default_color, choose_color, b_ray);
                if (item_fill != null) objs.Add(item_fill);
            }

            arrows.Clear();
            for (int i = 0; i < 10; i++)
            {
                // Subtracting mirrors the ring toward p1, so p2 becomes the tip of a cone that
                // opens back along the shaft.
                var p = p2 - HelperGeo.RotateAngleAxis(_pointDir * arrow_size_mm, i * 36, dir);
                arrows.Add(p);
            }
            for (int i = 0; i < arrows.Count; i++)
            {
                var p_s = arrows[i];
                var p_e = arrows[(i + 1) % arrows.Count];
                var item_fill = AddFill3D(new List<Vector3>() { p2, p_s, p_e }, new List<int>() { 0, 1, 2 }, default_color, choose_color, b_ray);
                if (item_fill != null) objs.Add(item_fill);
            }

            return objs;
        }

        /// <summary>
        /// 生成模型移动箭头图元（三棱锥样式）
        /// </summary>
        public List<GLObj3DBase> AddWordObjModelMoveArrow(
            Vector3 start_w_mm, Vector3 end_w_mm,
            GLColor? default_color_fill, GLColor? choose_color_fill,
            GLColor? default_color_line,GLColor? choose_color_line,
            Vector3 up_w, Vector3 right_w, float arrow_width, int line_width_sp, bool b_ray)
        {
            List<GLObj3DBase> objs = new List<GLObj3DBase>();
            var cp_pos_ratio = 0.6f;
            var arrow_ratio = 0.8f;//箭头不大不小比较合适

            // Worked example: start (0,0,0) and end (0,0,100) put cp at z 60 and arrow at z 80.
            // With arrow_width 10, the shaft is a square of half-side 4 running from z 60 to 80.
            // The head base is a square of half-side 5 at z 80, tapering to the tip at z 100.
            var le = end_w_mm - start_w_mm;
            var cp = start_w_mm + le * cp_pos_ratio;
            var arrow = start_w_mm + le * arrow_ratio;// 箭头位置
            var e = end_w_mm;

            // up_w and right_w are normalized, so only their directions matter. If they are not
            // perpendicular to each other and to the shaft, the square cross-sections come out
            // skewed.
            var dirw1 = up_w.normalized * arrow_width * 0.4f;
            var dirw2 = right_w.normalized * arrow_width * 0.4f;
            //cp1
            var p1 = cp - dirw1 - dirw2;
            var p2 = cp - dirw1 + dirw2;
            var p3 = cp + dirw1 + dirw2;
            var p4 = cp + dirw1 - dirw2;
            //杆末端
            var b1 = arrow - dirw1 - dirw2;
            var b2 = arrow - dirw1 + dirw2;
            var b3 = arrow + dirw1 + dirw2;
            var b4 = arrow + dirw1 - dirw2;
            //箭点
            var dirw3 = up_w.normalized * arrow_width * 0.5f;
            var dirw4 = right_w.normalized * arrow_width * 0.5f;
            var a1 = arrow - dirw3 - dirw4;
            var a2 = arrow - dirw3 + dirw4;
            var a3 = arrow + dirw3 + dirw4;
            var a4 = arrow + dirw3 - dirw4;
            // tris1 covers three-point faces with one triangle. tris splits a four-point face
            // along its 0-2 diagonal.
            List<int> tris1 = new List<int>(){0,1,2};
            List<int> tris = new List<int>(){0,1,2,0,2,3};

            //侧面
            GLObj3DBase item = AddFill3D(new List<Vector3>() { p1, p2, b2, b1}, tris, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            item = AddFill3D(new List<Vector3>() { p2, p3, b3, b2}, tris, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            item = AddFill3D(new List<Vector3>() { p4, p3, b3, b4}, tris, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            item = AddFill3D(new List<Vector3>() { p4, p1, b1, b4}, tris, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            //末端面
            item = AddFill3D(new List<Vector3>() { p1, p2, p3, p4}, tris, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            // The far cap lists its corners in reverse order relative to the near cap, so the two
            // caps wind in opposite directions.
            item = AddFill3D(new List<Vector3>() { b4, b3, b2, b1}, tris, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            //箭头面
            item = AddFill3D(new List<Vector3>() { a1, a2, e}, tris1, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            item = AddFill3D(new List<Vector3>() { a2, a3, e}, tris1, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            item = AddFill3D(new List<Vector3>() { a3, a4, e}, tris1, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            item = AddFill3D(new List<Vector3>() { a4, a1, e}, tris1, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);

            // Outlines are added only for a positive width, always with b_ray false, so picking
            // never hits them. They add 3 square polygons and 8 edge paths, for 21 items in total.
            if (line_width_sp > 0)
            {
                //描边
                item = AddPolygon3D(new List<Vector3>() { p1, p2, p3, p4}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPolygon3D(new List<Vector3>() { b1, b2, b3, b4}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPolygon3D(new List<Vector3>() { a1, a2, a3, a4}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPath3D(new List<Vector3>() { p1, b1}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPath3D(new List<Vector3>() { p2, b2}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPath3D(new List<Vector3>() { p3, b3}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPath3D(new List<Vector3>() { p4, b4}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPath3D(new List<Vector3>() { e, a1}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPath3D(new List<Vector3>() { e, a2}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPath3D(new List<Vector3>() { e, a3}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
                item = AddPath3D(new List<Vector3>() { e, a4}, line_width_sp, default_color_line, choose_color_line, false);
                if (item != null) objs.Add(item);
            }
            return objs;
        }
        
        /// <summary>
        /// 生成模型缩放箭头图元（√状）
        /// </summary>
        public List<GLObj3DBase> AddWordObjModelZoomArrow(
            Vector3 start_w_mm, Vector3 dir_forward, Vector3 dir_up, Vector3 dir_right,
            GLColor? default_color_fill, GLColor? choose_color_fill, 
            GLColor? default_color_line,GLColor? choose_color_line,
            float arrow_length, float arrow_width, int line_width_sp, bool b_ray)
        {
            List<GLObj3DBase> objs = new List<GLObj3DBase>();
            // Worked example: start at the origin, forward along z, right along x, arrow_length
            // 10, arrow_width 4. Both length parts are 5 and both half-width offsets are 1. As
            // (right, forward) this gives p1 (1,0), p2 (1,5), p3 (2,5), p4 (0,10), p5 (-2,5), p6
            // (-1,5) and p7 (-1,0).
            var arrow1_length = arrow_length * 0.5f;
            var arrow2_length = arrow_length - arrow1_length;
            var arrow_width_1 = arrow_width * 0.5f;
            var arrow_width_2 = arrow_width - arrow_width_1;

            var arrow1_width_2 = arrow_width_1 * 0.5f;
            var arrow2_width_2 = arrow_width_2 * 0.5f;

            var p1 = start_w_mm + dir_right.normalized * arrow1_width_2;
            var p2 = p1 + dir_forward.normalized * arrow1_length;
            var p3 = p2 + dir_right.normalized * arrow2_width_2;
            var p4 = start_w_mm + dir_forward.normalized * arrow_length;
            var p5 = p4 - dir_forward.normalized * arrow2_length - dir_right.normalized * (arrow1_width_2 + arrow2_width_2);
            var p6 = p5 + dir_right.normalized * arrow2_width_2;
            var p7 = p6 - dir_forward.normalized * arrow1_length;

            // Five triangles over the seven points. p1-p7-p2 and p2-p7-p6 form the stem, while
            // p6-p5-p4, p2-p6-p4 and p3-p2-p4 form the head. The points are listed in order round
            // the outline, which the polygon below reuses.
            List<int> tris = new List<int>(){0,6,1,1,6,5,5,4,3,1,5,3,2,1,3};
            List<Vector3> es = new List<Vector3>(){p1,p2,p3,p4,p5,p6,p7};
            GLObj3DBase item = AddFill3D(es, tris, default_color_fill, choose_color_fill, b_ray);
            if (item != null) objs.Add(item);
            // The outline is added whatever line_width_sp is, and like the other outlines it is
            // never pickable.
            item = AddPolygon3D(es, line_width_sp, default_color_line, choose_color_line, false);
            if (item != null) objs.Add(item);
            return objs;
        }

        /// <summary>
        /// 自动箭头
        /// </summary>
        public List<GLObj3DBase> AddWordObjAutoArrow(Vector3 start_point_mm, Vector3 dir_forward, float length_mm, float width_mm, int line_width_sp, GLColor? default_color_fill, GLColor? choose_color_fill, GLColor? default_color_line, GLColor? choose_color_line, bool b_ray)
        {
            List<GLObj3DBase> objs = new List<GLObj3DBase>();
            // Wraps the single generated arrow fill in a list, the same shape the composite
            // builders return.
            var item = AddFill3DAotuArrow(start_point_mm, dir_forward, length_mm, width_mm, default_color_fill, choose_color_fill, b_ray);
            objs.Add(item);
            return objs;
        }

        /// <summary>
        /// 自动点
        /// </summary>
        public List<GLObj3DBase> AddWordObjAutoPoint(Vector3 point_mm, float r, GLColor? default_color_fill, GLColor? choose_color_fill, GLColor? default_color_line, GLColor? choose_color_line, bool b_ray)
        {
            List<GLObj3DBase> objs = new List<GLObj3DBase>();
            // Wraps the single generated point fill in a list in the same way.
            var item = AddFill3DAotuPoint(point_mm, r, default_color_fill, choose_color_fill, b_ray);
            objs.Add(item);
            return objs;
        }
    }
}
