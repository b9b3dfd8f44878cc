/*
 * Holds the top-down 2D drawing and hit-test building blocks. Fill and line primitives carry a
 * color style and a y value, and a base object keeps two primitive lists, default and chosen. A
 * subclass adds a list of hit-test shapes and a control object records a type and level. A click
 * is tested against each shape in turn and stops at the first hit. The polygon shape works in
 * world millimetres, while the line and circle shapes project to screen space so their tolerances
 * are in pixels. The lists stay null until InitVariable runs, and the control object's constructor
 * calls it.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;

/// <summary>
//俯视2D下门窗飘窗模型 2022.1.7
/// </summary>
namespace DrawObjs
{
    /// <summary>
    /// 2D线段绘制 y!=20000
    /// </summary>
    public class DrawInfoOrthographic : DrawInfo
    {
        /// <summary>
        /// Set only by the derived constructors; the Add helpers on the base class pass 20000 here
        /// when the caller gives no y.
        /// </summary>
        public float y { get; protected set; }

        public DrawInfoOrthographic()
        {

        }
    }

    /// <summary>
    /// 2D填充绘制的图元  y!=20000
    /// </summary>
    public class DrawFillInfoOrthographic : DrawInfoOrthographic
    {
        /// <summary>
        /// mm 3d
        /// </summary>
        public List<Vector2> draw_points_mm { get; protected set; }
        /// <summary>
        /// 绘制的顶点序号  "三角形" 3
        /// </summary>
        public List<int> draw_ts { get; protected set; }

        /// <summary>
        /// The lists are kept by reference, not copied, so later changes the caller makes to them
        /// show up in this primitive.
        /// </summary>
        public DrawFillInfoOrthographic(DrawColorType color_type, List<Vector2> draw_points_mm, List<int> draw_ts, float y)
        {
            this.color_type = color_type;
            this.draw_points_mm = draw_points_mm;
            this.draw_ts = draw_ts;
            this.y = y;
        }
    }

    /// <summary>
    /// 2D绘制线段的图元  y!=20000
    /// </summary>
    public class DrawLineInfoOrthographic : DrawInfoOrthographic
    {
        /// <summary>
        /// 绘制线段 线段的起点必须是奇数点
        /// </summary>
        public List<List<Vector2>> draw_lines_mm { get; protected set; }

        /// <summary>
        /// The outer list is kept by reference; each inner list is passed on as given, with no
        /// check on its length.
        /// </summary>
        public DrawLineInfoOrthographic(DrawColorType color_type, List<List<Vector2>> draw_lines_mm, float y)
        {
            this.color_type = color_type;
            this.draw_lines_mm = draw_lines_mm;
            this.y = y;
        }
    }

    /// <summary>
    /// 2D正交底层基类--增加绘制
    /// </summary>
    public class DrawObjOrthographicBase : DrawObjBase
    {
        /// <summary>
        /// Two separate primitive lists: every AddDrawInfoToDefault overload appends to
        /// draw_default and every AddDrawInfoToChoose overload appends to draw_choose.
        /// </summary>
        public List<DrawInfoOrthographic> draw_default { get; private set; }
        public List<DrawInfoOrthographic> draw_choose { get; private set; }
        /// <summary>
        /// Creates fresh lists; overrides must call this base version first or the two draw lists
        /// stay null.
        /// </summary>
        protected virtual void InitVariable()
        {
            draw_default = new List<DrawInfoOrthographic>();
            draw_choose = new List<DrawInfoOrthographic>();
        }

        /// <summary>
        /// Empties the lists but keeps the same instances; calling it before InitVariable throws
        /// because the lists are still null.
        /// </summary>
        protected virtual void Clear()
        {
            draw_default.Clear();
            draw_choose.Clear();
        }

        /// <summary>
        /// 添加图元数据
        /// </summary>
        /// <param name="draw_points_mm">绘制的 3d点集</param>
        /// <param name="draw_ts">绘制的顶点序号</param>
        /// <param name="color_type">颜色风格</param>
        public void AddDrawInfoToDefault(DrawColorType color_type, List<Vector2> draw_points_mm, List<int> draw_ts, float y = 20000.0f)
        {
            // Fill overload: the points and index list go into one DrawFillInfoOrthographic
            // appended to the default list.
            var info = new DrawFillInfoOrthographic(color_type, draw_points_mm, draw_ts, y);
            this.draw_default.Add(info);
        }

        /// <summary>
        /// 添加图元数据
        /// </summary>
        /// <param name="draw_points_mm">绘制的 3d点集</param>
        /// <param name="draw_ts">绘制的顶点序号</param>
        /// <param name="color_type">颜色风格</param>
        public void AddDrawInfoToChoose(DrawColorType color_type, List<Vector2> draw_points_mm, List<int> draw_ts, float y = 20000.0f)
        {
            var info = new DrawFillInfoOrthographic(color_type, draw_points_mm, draw_ts, y);
            this.draw_choose.Add(info);
        }

        /// <summary>
        /// Several polylines share one primitive and therefore one color style and one y.
        /// </summary>
        public void AddDrawInfoToDefault(DrawColorType color_type, List<List<Vector2>> draw_lines_mm, float y = 20000.0f)
        {
            var info = new DrawLineInfoOrthographic(color_type, draw_lines_mm, y);
            draw_default.Add(info);
        }

        public void AddDrawInfoToChoose(DrawColorType color_type, List<List<Vector2>> draw_lines_mm, float y = 20000.0f)
        {
            var info = new DrawLineInfoOrthographic(color_type, draw_lines_mm, y);
            draw_choose.Add(info);
        }

        public void AddDrawInfoToDefault(DrawColorType color_type, List<Vector2> draw_lines_mm, float y = 20000.0f)
        {
            // Wraps the single point list in a one-element outer list, so one polyline becomes one
            // line primitive.
            var info = new DrawLineInfoOrthographic(color_type, new List<List<Vector2>>() { draw_lines_mm }, y);
            draw_default.Add(info);
        }

        public void AddDrawInfoToChoose(DrawColorType color_type, List<Vector2> draw_lines_mm, float y = 20000.0f)
        {
            var info = new DrawLineInfoOrthographic(color_type, new List<List<Vector2>>() { draw_lines_mm }, y);
            draw_choose.Add(info);
        }
    }

    /// <summary>
    /// 2D射线对象
    /// </summary>
    public class DrawObjOrthographicRay : DrawObjOrthographicBase
    {
        /// <summary>
        /// Shapes tested by CheckRay; each AddRayObj overload appends one shape and returns it.
        /// </summary>
        public List<RayObjOrthographic> ray_choose { get; protected set; } /// 射线检测 对象

        /// <summary>
        /// Chains to the base so the draw lists exist before the shape list is created.
        /// </summary>
        protected override void InitVariable()
        {
            base.InitVariable();
            ray_choose = new List<RayObjOrthographic>();
        }

        /// <summary>
        /// Clears the base draw lists first, then the shape list.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            ray_choose.Clear();
        }

        /// <summary>
        /// 添加射线检测物体
        /// </summary>
        /// <param name="outs">墙外框，多边形</param>
        /// <param name="holes">墙洞</param>
        /// <returns></returns>
        public RayObjOrthographic AddRayObj(List<Vector2> outs, List<List<Vector2>> holes)
        {
            // The outline and hole lists are kept by reference; holes must not be null, and an
            // empty list means no holes.
            var ray = new RayObjPolygonOrthographic(outs, holes);
            this.ray_choose.Add(ray);
            return ray;
        }

        /// <summary>
        /// 添加射线检测物体
        /// </summary>
        /// <param name="start">射线绘制线段</param>
        /// <param name="end">射线绘制线段</param>
        /// <param name="w_mm">线宽度</param>
        /// <param name="offset_w_sp">偏移量 像素</param>
        /// <returns></returns>
        public RayObjOrthographic AddRayObj(Vector2 start, Vector2 end, float w_mm, float offset_w_sp)
        {
            // The width is given in world millimetres and the extra tolerance in screen pixels.
            var ray = new RayObjLineOrthographic(start, end, w_mm, offset_w_sp);
            this.ray_choose.Add(ray);
            return ray;
        }

        /// <summary>
        /// 添加射线检测物体
        /// </summary>
        /// <param name="center">圆心</param>
        /// <param name="r_mm">半径</param>
        /// <param name="offset_w_sp">偏移量 像素</param>
        /// <returns></returns>
        public RayObjOrthographic AddRayObj(Vector2 center, float r_mm, float offset_w_sp)
        {
            // The radius is given in world millimetres and the extra tolerance in screen pixels.
            var ray = new RayObjPoint(center, r_mm, offset_w_sp);
            this.ray_choose.Add(ray);
            return ray;
        }

        /// <summary>
        /// 射线检测
        /// </summary>
        /// <returns>false 没有点击到</returns>
        public bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            // Also covers an object whose InitVariable never ran.
            if (ray_choose == null)
            {
                return false;
            }
            // Null entries are skipped; the loop stops at the first shape that reports a hit, and
            // an empty list yields false.
            for (int i = 0; i < ray_choose.Count; i++)
            {
                if (ray_choose[i] != null)
                {
                    if (ray_choose[i].CheckRay(w_point_mm, camera))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 2D控件
    /// </summary>
    public class CtlObjOrthographic : DrawObjOrthographicRay
    {
        public ControlPointType type { get; protected set; }

        public int level { get; protected set; }

        public CtlObjOrthographic(ControlPointType type, int level)
        {
            this.type = type;
            this.level = level;
            // Creates the draw and shape lists, so every control built through this constructor is
            // ready for the Add and CheckRay calls.
            this.InitVariable();
        }
    }

    /// <summary>
    /// 2D俯视正交--射线物体对象
    /// </summary>
    public class RayObjOrthographic
    {
        /// <summary>
        /// The base shape never reports a hit; only the subclasses do real testing.
        /// </summary>
        public virtual bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            return false;
        }
    }

    /// <summary>
    /// 多边形射线对象
    /// </summary>
    public class RayObjPolygonOrthographic : RayObjOrthographic
    {
        public List<Vector2> outs { get; protected set; }

        public List<List<Vector2>> holes { get; protected set; }

        public RayObjPolygonOrthographic(List<Vector2> outs, List<List<Vector2>> holes)
        {
            this.outs = outs;
            this.holes = holes;
        }

        /// <summary>
        /// A hit means the point is inside the outline and not inside any hole; both tests use a
        /// 0.001 tolerance in world millimetres.
        /// </summary>
        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (!GeometryHelper.CheckInPolygon(outs, w_point_mm, 0.001f))
            {
                return false;
            }
            for (int i = 0; i < holes.Count; i++)
            {
                if (GeometryHelper.CheckInPolygon(holes[i], w_point_mm, 0.001f))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 线宽度屏幕像素为单位射线对象
    /// </summary>
    public class RayObjLineOrthographic : RayObjOrthographic
    {
        /// <summary>
        /// 射线绘制线段
        /// </summary>
        public Vector2 start { get; protected set; }
        public Vector2 end { get; protected set; }
        /// <summary>
        /// mm
        /// </summary>
        public float w_mm { get; protected set; }
        /// <summary>
        /// 偏移量 像素
        /// </summary>
        public float offset_w_sp { get; protected set; }

        public RayObjLineOrthographic(Vector2 start, Vector2 end, float w_mm, float offset_w_sp)
        {
            this.start = start;
            this.end = end;
            this.w_mm = w_mm;
            this.offset_w_sp = offset_w_sp;
        }

        /// <summary>
        /// Tests in screen space so the band around the segment keeps its pixel width whatever the
        /// zoom; it returns false without a camera.
        /// </summary>
        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (camera == null)
            {
                return false;
            }
            var dir = end - start;
            // Turns the segment direction by 90 degrees and moves w_mm from start, giving a point
            // whose screen distance from the line is the band half-width in pixels.
            Vector2 t = GeometryHelper.Rotate(dir.normalized, 90.0f);
            Vector2 pc = start + t.normalized * w_mm;
            var s_start = camera.WorldToScreenPoint_Orthographic(start);
            var s_end = camera.WorldToScreenPoint_Orthographic(end);
            var s_center = camera.WorldToScreenPoint_Orthographic(pc);
            var s_point = camera.WorldToScreenPoint_Orthographic(w_point_mm);

            // sp_w is that half-width in pixels and sp_w2 is the clicked point's GetDistance value
            // against the same segment; for example, 50 mm projecting to 10 px with offset 5
            // accepts points up to 15 px away.
            float sp_w = GeometryHelper.GetDistance(s_start, s_end, s_center);
            float sp_w2 = GeometryHelper.GetDistance(s_start, s_end, s_point);

            if (sp_w + offset_w_sp >= sp_w2)
            {
                // Screen x and y are moved into x and z with y set to 0, so the angles are
                // measured in one flat plane.
                Vector3 p_p = new Vector3(s_point.x - s_start.x, 0.0f, s_point.y - s_start.y);
                Vector3 p_e = new Vector3(s_point.x - s_end.x, 0.0f, s_point.y - s_end.y);
                Vector3 se_n = new Vector3(s_end.x - s_start.x, 0.0f, s_end.y - s_start.y);
                // Both angles at most 90 degrees keeps the point between the two ends along the
                // segment, so points near the segment's extension past an end are rejected.
                if (GeometryHelper.Angle(p_p.normalized, se_n.normalized) <= 90.0f
                    && GeometryHelper.Angle(p_e.normalized, -se_n.normalized) <= 90.0f)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }

    /// <summary>
    /// 圆射线对象
    /// </summary>
    public class RayObjPoint : RayObjOrthographic
    {
        public Vector2 center { get; protected set; }
        /// <summary>
        /// mm
        /// </summary>
        public float r_mm { get; protected set; }
        /// <summary>
        /// 偏移量 像素
        /// </summary>
        public float offset_w_sp { get; protected set; }

        public RayObjPoint(Vector2 center, float r_mm, float offset_w_sp)
        {
            this.center = center;
            this.r_mm = r_mm;
            this.offset_w_sp = offset_w_sp;
        }

        /// <summary>
        /// The radius is measured on screen by projecting the centre and a point r_mm along world
        /// x, so a hit uses pixel distance; it returns false without a camera.
        /// </summary>
        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            if (camera == null)
            {
                return false;
            }
            Vector2 center_r = center + new Vector2(r_mm, 0.0f);
            var s_center = camera.WorldToScreenPoint_Orthographic(center);
            var s_center_r = camera.WorldToScreenPoint_Orthographic(center_r);
            var s_point = camera.WorldToScreenPoint_Orthographic(w_point_mm);

            float sp_w = Vector2.Distance(s_center, s_center_r);
            float sp_w2 = Vector2.Distance(s_center, s_point);

            // Example: r_mm projecting to 20 px with offset_w_sp 4 accepts clicks up to 24 px from
            // the centre on screen.
            if (sp_w + offset_w_sp >= sp_w2)
            {
                return true;
            }
            return false;
        }
    }
}
