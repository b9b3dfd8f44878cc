/*
 * Builds the 2D shapes a drawable object shows and hit-tests. One ray object, rayobj, gathers the
 * body shapes (path lines, polygon lines, dotted variants and fills), each with optional colours
 * for the chosen and default states. A list of control objects holds edit handles such as point,
 * circle, rectangle, line and rotate handles. Static helpers turn a centre plus a radius or size
 * into vertex and triangle-index lists. Subclasses fill both collections through the protected Add
 * methods, and CheckRayNew hands a world point in millimetres to rayobj's own check.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;

namespace DrawObjs
{
	public class DrawObj2Dnew : DrawObj2D
	{
		/// <summary>
		/// Receives every body shape added by the AddPath, AddPolygon and AddFill helpers; only
		/// shapes passed to AddRay take part in hit testing.
		/// </summary>
		public OrthographicRayObj rayobj { get; protected set; }

		public List<OrthographicCtrlObj> ctrl_objs { get; protected set; }

		public DrawObj2Dnew()
		{
			rayobj = new OrthographicRayObj();
			ctrl_objs = new List<OrthographicCtrlObj>();
		}

		/// <summary>
		/// Ignores an item already in the list. The protected Add*Ctrl helpers append to ctrl_objs
		/// directly and skip this duplicate check.
		/// </summary>
		public void AddCtrl(OrthographicCtrlObj item)
		{
			if (ctrl_objs.Contains(item))
			{
				return;
			}
			ctrl_objs.Add(item);
		}

		/// <summary>
		/// Returns false when rayobj is null, which only happens if a subclass assigns null through
		/// the protected setter.
		/// </summary>
		public bool CheckRayNew(Vector2 w_point_mm, CameraBase camera)
		{
			if (rayobj == null)
			{
				return false;
			}
			return rayobj.CheckRayNew(w_point_mm, camera);
		}

		/// <summary>
		/// Returns num points on a circle, counter-clockwise from +X, with fewer than 3 raised to
		/// 3. Each angle is i * 360 / num in whole degrees, so the points spread round the full
		/// circle; above 360 points some angles repeat.
		/// </summary>
		public static List<Vector2> GetCircularList(Vector2 point_mm, int r_mm, int num)
		{
			if (num < 3)
			{
				num = 3;
			}
			Vector2 forward = new Vector2(1f, 0f);
			List<Vector2> points = new List<Vector2>();
			for (int i = 0; i < num; i++)
			{
				// The angle uses integer division, so num = 7 gives 0, 51, 102, 154, 205, 257 and
				// 308 degrees, while num = 8 gives exact 45-degree steps.
				Vector2 point = point_mm + GeometryHelper.Rotate(forward, i * 360 / num) * (float)r_mm;
				points.Add(point);
			}
			return points;
		}

		/// <summary>
		/// Builds a filled disc as a triangle fan. The centre is vertex 0 and the rim is vertices
		/// 1..n. The indices are written as if points_mm started empty. For num = 3 the points are
		/// [c, r0, r1, r2] and the indices are 0,1,2 0,2,3 0,3,1.
		/// </summary>
		public static void GetCircularFill(ref List<Vector2> points_mm, ref List<int> ts, Vector2 point_mm, int r_mm, int num)
		{
			if (points_mm == null)
			{
				points_mm = new List<Vector2>();
			}
			if (ts == null)
			{
				ts = new List<int>();
			}
			points_mm.Add(point_mm);
			List<Vector2> circularList = GetCircularList(point_mm, r_mm, num);
			points_mm.AddRange(circularList);
			for (int i = 0; i < circularList.Count; i++)
			{
				ts.Add(0);
				ts.Add(i + 1);
				// The last rim segment wraps back to the first rim vertex, index 1, which closes
				// the fan.
				if (i == circularList.Count - 1)
				{
					ts.Add(1);
				}
				else
				{
					ts.Add(i + 2);
				}
			}
		}

		/// <summary>
		/// Builds a ring between the two radii. Vertices 0..n-1 lie on the r_mm1 circle and n..2n-1
		/// on the r_mm2 circle. Each segment becomes a quad made of two triangles. For n = 3 and i
		/// = 2 the indices are 2,5,0 and 5,0,3.
		/// </summary>
		public static void GetCircularFill(ref List<Vector2> points_mm, ref List<int> ts, Vector2 point_mm, int r_mm1, int r_mm2, int num)
		{
			if (points_mm == null)
			{
				points_mm = new List<Vector2>();
			}
			if (ts == null)
			{
				ts = new List<int>();
			}
			List<Vector2> ring1 = GetCircularList(point_mm, r_mm1, num);
			List<Vector2> ring2 = GetCircularList(point_mm, r_mm2, num);
			points_mm.AddRange(ring1);
			points_mm.AddRange(ring2);
			for (int i = 0; i < ring1.Count; i++)
			{
				ts.Add(i);
				ts.Add(i + ring1.Count);
				ts.Add((i + 1) % ring1.Count);
				ts.Add(i + ring1.Count);
				ts.Add((i + 1) % ring1.Count);
				ts.Add((i + 1) % ring1.Count + ring1.Count);
			}
		}

		/// <summary>
		/// Wraps the disc geometry in an OrthographicFill and passes y through unchanged.
		/// </summary>
		public static OrthographicFill CreateCircularFill(Vector2 p, int r_mm, int num, int y)
		{
			List<Vector2> points_mm = new List<Vector2>();
			List<int> ts = new List<int>();
			GetCircularFill(ref points_mm, ref ts, p, r_mm, num);
			return new OrthographicFill(points_mm, ts, y);
		}

		public static OrthographicFill CreateCircularFill(Vector2 p, int r_mm1, int r_mm2, int num, int y)
		{
			List<Vector2> points_mm = new List<Vector2>();
			List<int> ts = new List<int>();
			GetCircularFill(ref points_mm, ref ts, p, r_mm1, r_mm2, num);
			return new OrthographicFill(points_mm, ts, y);
		}

		/// <summary>
		/// Makes a triangle with its apex at p that opens 35 degrees to each side of the direction
		/// angel degrees from +X. Each side is r_mm long.
		/// </summary>
		protected OrthographicFill GetAnchorFill(Vector2 p, int r_mm, int angel, int y)
		{
			Vector2 dir = GeometryHelper.Rotate(Vector2.right, angel);
			Vector2 side1 = GeometryHelper.Rotate(dir, 35f);
			Vector2 side2 = GeometryHelper.Rotate(dir, -35f);
			List<Vector2> points = new List<Vector2>();
			points.Add(p);
			points.Add(p + side1 * (float)r_mm);
			points.Add(p + side2 * (float)r_mm);
			List<int> triangles = new List<int> { 0, 1, 2 };
			return new OrthographicFill(points, triangles, y);
		}

		/// <summary>
		/// Gives the same triangle as GetAnchorFill plus a closed outline that repeats p at the
		/// end. It replaces the three ref lists rather than appending to them.
		/// </summary>
		protected void GetAnchorDrawInfo(Vector2 p, int r_mm, int angel, ref List<Vector2> points_mm, ref List<int> ts, ref List<List<Vector2>> ls)
		{
			Vector2 dir = GeometryHelper.Rotate(Vector2.right, angel);
			Vector2 side1 = GeometryHelper.Rotate(dir, 35f);
			Vector2 side2 = GeometryHelper.Rotate(dir, -35f);
			points_mm = new List<Vector2> { p, p + side1 * (float)r_mm, p + side2 * (float)r_mm };
			ts = new List<int> { 0, 1, 2 };
			ls = new List<List<Vector2>> { new List<Vector2>
			{
				p,
				p + side1 * (float)r_mm,
				p + side2 * (float)r_mm,
				p
			} };
		}

		/// <summary>
		/// The half sizes use integer division, so an odd length loses a millimetre: l = 5 puts the
		/// corners at -2 and +2, giving a width of 4. The two triangles split the rectangle along
		/// the diagonal from corner 0 to corner 2.
		/// </summary>
		public static OrthographicFill CreateRectFill(Vector2 p, int l, int w, int y)
		{
			List<Vector2> corners = new List<Vector2>();
			corners.Add(p + new Vector2(-l / 2, -w / 2));
			corners.Add(p + new Vector2(-l / 2, w / 2));
			corners.Add(p + new Vector2(l / 2, w / 2));
			corners.Add(p + new Vector2(l / 2, -w / 2));
			List<int> triangles = new List<int> { 0, 1, 2, 0, 2, 3 };
			return new OrthographicFill(corners, triangles, y);
		}

		public static OrthographicFill CreateRectFill(Vector2 p, int lw, int y)
		{
			return CreateRectFill(p, lw, lw, y);
		}

		/// <summary>
		/// When b_enable is false, both fill colours and the centre marker turn grey and no ray
		/// shape is registered, so the handle is drawn but cannot be picked.
		/// </summary>
		protected void AddCtrlCircular(List<ControlPointType> hide_types, Vector2 p, int r_big, int num, ControlPointType t, DrawColorType cc_f, DrawColorType cd_f, bool b_enable = true, int y = 50)
		{
			DrawColorType dc_main = DrawColorType.color_icon_choose;
			if (!b_enable)
			{
				cc_f = DrawColorType.color_black20;
				cd_f = DrawColorType.color_black20;
				dc_main = DrawColorType.color_black222;
			}
			OrthographicCtrlObj ctrl = new OrthographicCtrlObj(t, true, true, hide_types);
			OrthographicFill orthographicFill = CreateCircularFill(p, r_big, num, y);
			if (b_enable)
			{
				ctrl.AddRay(orthographicFill);
			}
			// Adds a small hexagon of radius 2 at the centre, drawn in the same colour whether
			// chosen or not, to mark the handle point.
			OrthographicFill path = CreateCircularFill(p, 2, 6, y);
			ctrl.AddChoose(cc_f, orthographicFill);
			ctrl.AddDefault(cd_f, orthographicFill);
			ctrl.AddChoose(dc_main, path);
			ctrl.AddDefault(dc_main, path);
			ctrl_objs.Add(ctrl);
		}

		/// <summary>
		/// Follows the same scheme as AddCtrlCircular with a rectangular body and a 2 by 2 centre
		/// marker.
		/// </summary>
		protected void AddCtrlRect(List<ControlPointType> hide_types, Vector2 p, int l, int w, ControlPointType t, DrawColorType cc_f, DrawColorType cd_f, bool b_enable, int y)
		{
			DrawColorType dc_main = DrawColorType.color_icon_choose;
			if (!b_enable)
			{
				cc_f = DrawColorType.color_black20;
				cd_f = DrawColorType.color_black20;
				dc_main = DrawColorType.color_black222;
			}
			OrthographicCtrlObj ctrl = new OrthographicCtrlObj(t, true, true, hide_types);
			OrthographicFill orthographicFill = CreateRectFill(p, l, w, y);
			if (b_enable)
			{
				ctrl.AddRay(orthographicFill);
			}
			OrthographicFill path = CreateRectFill(p, 2, 2, y);
			ctrl.AddChoose(cc_f, orthographicFill);
			ctrl.AddDefault(cd_f, orthographicFill);
			ctrl.AddChoose(dc_main, path);
			ctrl.AddDefault(dc_main, path);
			ctrl_objs.Add(ctrl);
		}

		protected void AddCtrlRect(List<ControlPointType> hide_types, Vector2 p, int lw, ControlPointType t, DrawColorType cc_f, DrawColorType cd_f, bool b_enable = true, int y = 50)
		{
			AddCtrlRect(hide_types, p, lw, lw, t, cc_f, cd_f, b_enable, y);
		}

		/// <summary>
		/// A single circular shape serves as the hit area and the drawing for both states, in one
		/// colour c.
		/// </summary>
		protected void AddPointCtrl(List<ControlPointType> hide_types, Vector2 p, ControlPointType t, DrawColorType c, int r_sp, int y)
		{
			OrthographicCircular_SP ray = new OrthographicCircular_SP(p, r_sp, y);
			OrthographicCtrlObj orthographicCtrlObj = new OrthographicCtrlObj(t, true, true, hide_types);
			orthographicCtrlObj.Clear();
			orthographicCtrlObj.AddRay(ray);
			orthographicCtrlObj.AddDefault(c, ray);
			orthographicCtrlObj.AddChoose(c, ray);
			ctrl_objs.Add(orthographicCtrlObj);
		}

		/// <summary>
		/// Builds the handle from the segment p1 to p2. With the defaults the hit band is 15 wide
		/// and the drawn line only 4, so the line is easier to grab than it looks.
		/// </summary>
		protected void AddLineCtrl(List<ControlPointType> hide_types, Vector2 p1, Vector2 p2, ControlPointType t, DrawColorType dc, DrawColorType cc, int w_draw_sp = 4, int w_ray_sp = 15, int order_mm = 50, Vector2? dpos_mm = null)
		{
			OrthographicPathLine ray = new OrthographicPathLine(new List<Vector2> { p1, p2 }, w_ray_sp, w_draw_sp, 0, dpos_mm);
			OrthographicCtrlObj orthographicCtrlObj = new OrthographicCtrlObj(t, true, true, hide_types);
			orthographicCtrlObj.Clear();
			orthographicCtrlObj.AddRay(ray);
			orthographicCtrlObj.AddDefault(dc, ray);
			orthographicCtrlObj.AddChoose(cc, ray);
			ctrl_objs.Add(orthographicCtrlObj);
		}

		/// <summary>
		/// Does nothing unless b is true. The handle type is always on_ctrl_close_rotate. In the
		/// default state it shows a ring of radius r_sp and width w_sp plus a line along forward.
		/// In the chosen state it adds eight grey 45-degree arcs, a yellow arc and fan centred on
		/// angel, and eight tick marks.
		/// </summary>
		protected void AddRotateCtrl(bool b, List<ControlPointType> hide_types, Vector2 c, Vector2 forward, int y, float angel, int r_sp = 500, int w_sp = 100)
		{
			if (!b)
			{
				return;
			}
			DrawColorType default_color = DrawColorType.color_white55;
			DrawColorType default_color2 = DrawColorType.color_white255;
			DrawColorType color_white = DrawColorType.color_white55;
			DrawColorType color_yellow = DrawColorType.color_yellow90;
			DrawColorType color_yellow2 = DrawColorType.color_yellow20;
			DrawColorType color_white2 = DrawColorType.color_white255;
			OrthographicRotate_SP ray = new OrthographicRotate_SP(c, forward.normalized, r_sp, w_sp, y);
			OrthographicRotateLine_SP ray2 = new OrthographicRotateLine_SP(c, forward.normalized, r_sp, w_sp, y);
			OrthographicCtrlObj orthographicCtrlObj = new OrthographicCtrlObj(ControlPointType.on_ctrl_close_rotate, true, true, hide_types);
			orthographicCtrlObj.Clear();
			orthographicCtrlObj.AddRay(ray);
			orthographicCtrlObj.AddDefault(default_color, ray);
			orthographicCtrlObj.AddDefault(default_color2, ray2);
			int lineWidth = 4;
			float step = 45f;
			float halfStep = step * 0.5f;
			// Each arc covers one 45-degree sector with its mid angle half a step in; for example
			// i = 3 spans 135 to 180 with a mid angle of 157.5.
			for (int i = 0; i < 8; i++)
			{
				float startAngle = (float)i * step;
				float endAngle = (float)(i + 1) * step;
				OrthographicRotateArC_SP ray3 = new OrthographicRotateArC_SP(c, startAngle, endAngle, startAngle + halfStep, r_sp, w_sp, y);
				orthographicCtrlObj.AddChoose(color_white, ray3);
			}
			// Spans one step either side of the current angle, so angel = 90 highlights 45 to 135.
			OrthographicRotateArC_SP ray4 = new OrthographicRotateArC_SP(c, angel - step, angel + step, angel, r_sp, w_sp, y);
			orthographicCtrlObj.AddChoose(color_yellow, ray4);
			OrthographicFan_SP ray5 = new OrthographicFan_SP(c, angel - step, angel + step, angel, r_sp, y);
			orthographicCtrlObj.AddChoose(color_yellow2, ray5);
			for (int j = 0; j < 8; j++)
			{
				float angel_r = (float)j * step;
				// Ticks sit at the ring's centre line, r_sp - w_sp / 2, which is 450 with the
				// defaults.
				OrthographicArcLineW_SP ray6 = new OrthographicArcLineW_SP(c, angel_r, r_sp - w_sp / 2, w_sp, lineWidth, y);
				orthographicCtrlObj.AddChoose(color_white2, ray6);
			}
			ctrl_objs.Add(orthographicCtrlObj);
		}

		/// <summary>
		/// Adds nothing when both widths are null. A missing width becomes 0. The line is
		/// hit-testable only when w_ray_sp is given, so a draw-only line passes just w_draw_sp.
		/// Each colour is registered only if it is present.
		/// </summary>
		protected void AddPathLine(List<Vector2> path_mm, DrawColorType? choose_color, DrawColorType? default_color = null, int? w_ray_sp = null, int? w_draw_sp = null, int order_mm = 0, Vector2? dpos_mm = null)
		{
			if (w_ray_sp.HasValue || w_draw_sp.HasValue)
			{
				int w_ray_sp2 = 0;
				int w_draw_sp2 = 0;
				if (w_ray_sp.HasValue)
				{
					w_ray_sp2 = w_ray_sp.Value;
				}
				if (w_draw_sp.HasValue)
				{
					w_draw_sp2 = w_draw_sp.Value;
				}
				OrthographicPathLine ray = new OrthographicPathLine(path_mm, w_ray_sp2, w_draw_sp2, order_mm, dpos_mm);
				if (choose_color.HasValue)
				{
					rayobj.AddChoose(choose_color.Value, ray);
				}
				if (default_color.HasValue)
				{
					rayobj.AddDefault(default_color.Value, ray);
				}
				if (w_ray_sp.HasValue)
				{
					rayobj.AddRay(ray);
				}
			}
		}

		/// <summary>
		/// Applies the width and colour rules of AddPathLine to a dotted path.
		/// </summary>
		protected void AddPathDottedLine(List<Vector2> path_mm, DrawColorType? choose_color, DrawColorType? default_color, int? w_ray_sp, int? w_draw_sp, int order_mm, Vector2? dpos_mm = null)
		{
			if (w_ray_sp.HasValue || w_draw_sp.HasValue)
			{
				int w_ray_sp2 = 0;
				int w_draw_sp2 = 0;
				if (w_ray_sp.HasValue)
				{
					w_ray_sp2 = w_ray_sp.Value;
				}
				if (w_draw_sp.HasValue)
				{
					w_draw_sp2 = w_draw_sp.Value;
				}
				OrthographicPathDottedLine ray = new OrthographicPathDottedLine(path_mm, w_ray_sp2, w_draw_sp2, order_mm, dpos_mm);
				if (choose_color.HasValue)
				{
					rayobj.AddChoose(choose_color.Value, ray);
				}
				if (default_color.HasValue)
				{
					rayobj.AddDefault(default_color.Value, ray);
				}
				if (w_ray_sp.HasValue)
				{
					rayobj.AddRay(ray);
				}
			}
		}

		/// <summary>
		/// Applies the width and colour rules of AddPathLine to a polygon outline.
		/// </summary>
		protected void AddPolygonLine(List<Vector2> pol_mm, DrawColorType? choose_color, DrawColorType? default_color, int? w_ray_sp, int? w_draw_sp, int order_mm, Vector2? dpos_mm = null)
		{
			if (w_ray_sp.HasValue || w_draw_sp.HasValue)
			{
				int w_ray_sp2 = 0;
				int w_draw_sp2 = 0;
				if (w_ray_sp.HasValue)
				{
					w_ray_sp2 = w_ray_sp.Value;
				}
				if (w_draw_sp.HasValue)
				{
					w_draw_sp2 = w_draw_sp.Value;
				}
				OrthographicPolygonLine ray = new OrthographicPolygonLine(pol_mm, w_ray_sp2, w_draw_sp2, order_mm, dpos_mm);
				if (choose_color.HasValue)
				{
					rayobj.AddChoose(choose_color.Value, ray);
				}
				if (default_color.HasValue)
				{
					rayobj.AddDefault(default_color.Value, ray);
				}
				if (w_ray_sp.HasValue)
				{
					rayobj.AddRay(ray);
				}
			}
		}

		/// <summary>
		/// Applies the width and colour rules of AddPathLine to a dotted polygon outline.
		/// </summary>
		protected void AddPolygonDottedLine(List<Vector2> pol_mm, DrawColorType? choose_color, DrawColorType? default_color, int? w_ray_sp, int? w_draw_sp, int order_mm, Vector2? dpos_mm = null)
		{
			if (w_ray_sp.HasValue || w_draw_sp.HasValue)
			{
				int w_ray_sp2 = 0;
				int w_draw_sp2 = 0;
				if (w_ray_sp.HasValue)
				{
					w_ray_sp2 = w_ray_sp.Value;
				}
				if (w_draw_sp.HasValue)
				{
					w_draw_sp2 = w_draw_sp.Value;
				}
				OrthographicPolygonDottedLine ray = new OrthographicPolygonDottedLine(pol_mm, w_ray_sp2, w_draw_sp2, order_mm, dpos_mm);
				if (choose_color.HasValue)
				{
					rayobj.AddChoose(choose_color.Value, ray);
				}
				if (default_color.HasValue)
				{
					rayobj.AddDefault(default_color.Value, ray);
				}
				if (w_ray_sp.HasValue)
				{
					rayobj.AddRay(ray);
				}
			}
		}

		/// <summary>
		/// Unlike the line helpers, this always builds the shape; b_ray alone decides whether it
		/// can be hit.
		/// </summary>
		protected void AddFill(List<Vector2> vector3s_mm, List<int> triangles, DrawColorType? choose_color, DrawColorType? default_color, bool b_ray, int order_mm, Vector2? dpos_mm = null)
		{
			OrthographicFill ray = new OrthographicFill(vector3s_mm, triangles, order_mm, dpos_mm);
			if (choose_color.HasValue)
			{
				rayobj.AddChoose(choose_color.Value, ray);
			}
			if (default_color.HasValue)
			{
				rayobj.AddDefault(default_color.Value, ray);
			}
			if (b_ray)
			{
				rayobj.AddRay(ray);
			}
		}
	}
}
