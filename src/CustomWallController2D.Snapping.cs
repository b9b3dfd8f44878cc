/*
 * Snaps the pointer to nearby geometry in a 2D wall editor, and also handles right-drag panning,
 * scroll zoom and picking of meshes and draw objects under a screen point. CheckRayPos drives
 * snapping by running staged searches in order: exact points, ruler ticks, per-axis alignment,
 * guide-line intersections, then nearest segment. All stages share ref accumulators minx/miny,
 * which start at a 30-pixel radius, and the candidate x/y; they also set the class flags
 * b_adsorption_x/b_adsorption_y. Every comparison is made in screen space after world points pass
 * through WorldToScreenPoint_Orthographic. The picking helpers test objects that are already
 * chosen before the rest, so a selection wins over overlapping objects.
 */
using DrawObjs;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using TMPro;

public partial class CustomWallController2D : CustomWallControllerBase
{
	#region 手势操作
	/// <summary>
	/// When the number of touches changes, it only resyncs the stored old positions and returns, so
	/// the camera is never moved by a delta measured between two different sets of touches.
	/// </summary>
	void OnDragOneRight(List<int> touch_ids)//移拖拽屏幕
	{
		UpdateCurTouchPosition(touch_ids);
		if (old_touch_num != touch_ids.Count)
		{
			old_touch_num = touch_ids.Count;
			UpdateOldTouchPosition();
			return;
		}
		// The camera is moved only while the touch count is stable, using the current and old
		// positions recorded by the calls above.
		OnCtrlCameraDragOne(touch_ids);
		UpdateOldTouchPosition();
	}
	void OnPointerUpOneRight(List<int> touch_ids)//释放鼠标右键
	{
		UpdateCurOldTouchPosition(touch_ids);
		UpdateOldTouchPosition();
	}
	void OnScroll(PointerEventData eventData)//鼠标中键滚动
	{
		// The size change is proportional to the current orthographic size, so zoom feels the same
		// at every scale: with size 10 and a scroll of 0.1 the size changes by 1. The mouse
		// position is passed as the anchor point.
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		ChangeCameraSizeAndKeepPointWorldPos(camera23D.orthographicSize * scroll, Input.mousePosition);
	}
	#endregion
	#region 对象查找
	/// <summary>
	/// Tests one world point as a full snap target. It is accepted only when its screen distance is
	/// below both minx and miny, and it then snaps both axes. For example, starting from 30/30, a
	/// point 12 px away wins and a later point 15 px away is ignored.
	/// </summary>
	void CheckAdsorptionPoint(Vector2 mp, Vector2 p, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		Vector2 sp1 = WorldToScreenPoint_Orthographic(p);
		float dis = Vector2.Distance(sp1, mp);
		if (dis < minx && dis < miny)
		{
			// Both limits are set to the same distance, so any later per-axis or point candidate
			// must come even closer to replace this one.
			minx = dis;
			miny = dis;
			x = sp1.x;
			y = sp1.y;
			b_adsorption_x = true;
			b_adsorption_y = true;
			b_find = true;
		}
	}


	/// <summary>
	/// Gathers every exact snap candidate and feeds each one through the single-point test above,
	/// which keeps the closest. Hole vertices are tested only when kit.info is present, because
	/// they sit inside that check.
	/// </summary>
	void CheckAdsorptionPoint(Vector2 mp, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		if (parent == null)
		{
			return;
		}
		if (parent.kit != null && parent.kit.info != null)
		{
			if (parent.data != null && parent.data.holes != null)
			{
				foreach (var i in parent.data.holes)
				{
					if (i.Value != null)
					{
						for (int j = 0; j < i.Value.Count; j++)
						{
							if (i.Value[j] != null)
							{
								for (int k = 0; k < i.Value[j].Count; k++)
								{
									Vector2 cpoint = i.Value[j][k];
									CheckAdsorptionPoint(mp, cpoint, ref minx, ref miny, ref x, ref y, ref b_find);
								}
							}
						}
					}
				}
			}
			for (int i = 0; i < parent.kit.info.lines_cut_info.Count; i++)
			{
				if (parent.kit.info.lines_cut_info[i] != null && parent.kit.info.lines_cut_info[i].template_line != null)
				{
					LineOpen ll = parent.kit.info.lines_cut_info[i].template_line;
					if (ll != null)
					{
						CheckAdsorptionPoint(mp, ll.start, ref minx, ref miny, ref x, ref y, ref b_find);
						CheckAdsorptionPoint(mp, ll.end, ref minx, ref miny, ref x, ref y, ref b_find);
						if (ll is LineOpenStraight)
						{
							// Straight lines also offer their midpoint. Other line kinds offer
							// only their endpoints.
							CheckAdsorptionPoint(mp, (ll.start + ll.end) * 0.5f, ref minx, ref miny, ref x, ref y, ref b_find);
						}
					}
				}
			}
			for (int i = 0; i < parent.kit.info.zdys_close_info.Count; i++)
			{
				if (parent.kit.info.zdys_close_info[i] != null && parent.kit.info.zdys_close_info[i].lineinfo != null && parent.kit.info.zdys_close_info[i].lineinfo.template_line != null)
				{
					LineClose ll = parent.kit.info.zdys_close_info[i].lineinfo.template_line;
					if (ll != null)
					{
						CheckAdsorptionPoint(mp, ll.center, ref minx, ref miny, ref x, ref y, ref b_find);
						// Builds the four corners of a closed shape by offsetting the left and
						// right points by plus or minus half of the up-minus-down vector, and
						// tests its center as well.
						Vector2 vector2 = ll.up - ll.down;
						CheckAdsorptionPoint(mp, ll.left + vector2 / 2, ref minx, ref miny, ref x, ref y, ref b_find);
						CheckAdsorptionPoint(mp, ll.right + vector2 / 2, ref minx, ref miny, ref x, ref y, ref b_find);
						CheckAdsorptionPoint(mp, ll.left - vector2 / 2, ref minx, ref miny, ref x, ref y, ref b_find);
						CheckAdsorptionPoint(mp, ll.right - vector2 / 2, ref minx, ref miny, ref x, ref y, ref b_find);
					}
				}
			}
			if (parent.kit.zoom_jgg_list2 != null)
			{
				for (int j = 0; j < parent.kit.zoom_jgg_list2.Count; j++)
				{
					CheckAdsorptionPoint(mp, parent.kit.zoom_jgg_list2[j], ref minx, ref miny, ref x, ref y, ref b_find);
				}

				for (int j = 0; j < parent.kit.zoom_jgg_list2.Count; j++)
				{
					Vector2 c1 = parent.kit.zoom_jgg_list2[j];
					// The modulo wraps the last vertex back to the first, so the midpoint of the
					// closing edge is also a candidate.
					Vector2 c2 = parent.kit.zoom_jgg_list2[(j + 1) % parent.kit.zoom_jgg_list2.Count];
					CheckAdsorptionPoint(mp, (c1 + c2) * 0.5f, ref minx, ref miny, ref x, ref y, ref b_find);
				}
			}

			for (int i = 0; i < temp_draw_line_mm.Count; i++)
			{
				LineOpen l = temp_draw_line_mm[i];
				if (l != null)
				{
					CheckAdsorptionPoint(mp, l.start, ref minx, ref miny, ref x, ref y, ref b_find);
					CheckAdsorptionPoint(mp, l.end, ref minx, ref miny, ref x, ref y, ref b_find);
					if (l is LineOpenStraight)
					{
						CheckAdsorptionPoint(mp, (l.start + l.end) * 0.5f, ref minx, ref miny, ref x, ref y, ref b_find);
					}
				}
			}
			// The point where the current drawing began can also be snapped to, for example to
			// close a shape.
			CheckAdsorptionPoint(mp, temp_down_draw_pol, ref minx, ref miny, ref x, ref y, ref b_find);
		}
 
		// While an arc node is being dragged, it samples points on the circle whose diameter is
		// the line's chord. These are the center plus the rotated chord direction times half the
		// chord length.
		if (drawstate == Custom2DState.on_move_arc_node && Ctrl_target != null)
		{
			if (Ctrl_target is CustomLine2D)
			{
				CustomLine2D line = (CustomLine2D)Ctrl_target;
				if (line != null && line.mng != null && line.mng.info != null)
				{
					LineOpen ll = line.mng.info.template_line;
					if (ll != null)
					{
						Vector2 center = (ll.end + ll.start) * 0.5f;
						float distance = Vector2.Distance(ll.end, ll.start);
						Vector2 dir = ll.end - ll.start;
						// The step is 12 degrees and the sample count is max_adsorption_dis, so a
						// count of 30 would cover exactly one full turn.
						for (int j = 0; j < max_adsorption_dis; j++)
						{
							Vector2 norna = GeometryHelper.Rotate(dir, j * 12);
							Vector2 hitpoint = center + norna.normalized * distance * 0.5f;
							CheckAdsorptionPoint(mp, hitpoint, ref minx, ref miny, ref x, ref y, ref b_find);
						}
					}
				}
			}
			else if (Ctrl_target is CustomPXLineOpen2D)
			{
				CustomPXLineOpen2D line = (CustomPXLineOpen2D)Ctrl_target;
				if (line != null && line.line != null)
				{
					LineOpen ll = line.line.line;
					if (ll != null)
					{
						Vector2 center = (ll.end + ll.start) * 0.5f;
						float distance = Vector2.Distance(ll.end, ll.start);
						Vector2 dir = ll.end - ll.start;
						for (int j = 0; j < max_adsorption_dis; j++)
						{
							Vector2 norna = GeometryHelper.Rotate(dir, j * 12);
							Vector2 hitpoint = center + norna.normalized * distance * 0.5f;
							CheckAdsorptionPoint(mp, hitpoint, ref minx, ref miny, ref x, ref y, ref b_find);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns guide lines in world space as two-point lists, each 100 units long, horizontal and
	/// vertical through the anchor points. The anchor is the pointer-down point while drawing a
	/// line, or both ends of every wall attached to the chosen point while moving a point. Any
	/// other state returns an empty list, which disables intersection snapping.
	/// </summary>
	List<List<Vector2>> GetHVInterLine()
	{
		List<List<Vector2>> inter_line_target = new List<List<Vector2>>();
		switch (drawstate)
		{
			case Custom2DState.drawline_2d:
				Vector2 point = temp_down_draw_pol;
				Vector2 h = point + new Vector2(100, 0);
				Vector2 v = point + new Vector2(0, 100);
				inter_line_target.Add(new List<Vector2>() { point, h });
				inter_line_target.Add(new List<Vector2>() { point, v });
				break;
			case Custom2DState.move_point:
				if (curent_choose != null && curent_choose.Count > 0 && curent_choose[0] != null)
				{
					// Yields null when the first chosen object is not a wall point, in which case
					// no guides are added.
					WallSegmentPoint2D point2D = curent_choose[0] as DrawObj2D as WallSegmentPoint2D;
					if (point2D != null)
					{
						for (int i = 0; i < point2D.walls.Count; i++)
						{
							WallInfo wall = point2D.walls[i];
							if (wall != null && wall.data != null && wall.data.line != null)
							{
								Vector2 point_a = wall.data.line.start.ToVector2();
								Vector2 h_a = point_a + new Vector2(100, 0);
								Vector2 v_a = point_a + new Vector2(0, 100);
								inter_line_target.Add(new List<Vector2>() { point_a, h_a });
								inter_line_target.Add(new List<Vector2>() { point_a, v_a });
								Vector2 point_b = wall.data.line.end.ToVector2();
								Vector2 h_b = point_b + new Vector2(100, 0);
								Vector2 v_b = point_b + new Vector2(0, 100);
								inter_line_target.Add(new List<Vector2>() { point_b, h_b });
								inter_line_target.Add(new List<Vector2>() { point_b, v_b });
							}
						}
					}
				}
				break;
			default:
				break;
		}
		return inter_line_target;
	}

	/// <summary>
	/// 检测相交线
	/// </summary>
	void CheckAdsorptionHVInterPoint(List<List<Vector2>> list, Vector2 mp, UnityEngine.Vector2 p1, UnityEngine.Vector2 p2, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		// The guides have already been converted to screen space by the caller, so the tested
		// segment is converted here to match before the intersection is computed.
		Vector2 p1_sp = WorldToScreenPoint_Orthographic(p1);
		Vector2 p2_sp = WorldToScreenPoint_Orthographic(p2);
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].Count == 2)
			{
				Vector2 p = default(Vector2);
				if (GeometryHelper.CheckStraightIntersect(p1_sp, p2_sp, list[i][0], list[i][1], ref p))
				{
					float dis = Vector2.Distance(p, mp);
					// The intersection is accepted only within 30 px of the pointer, and only when
					// it is closer than anything found so far.
					if (dis < 30 && dis < minx && dis < miny)
					{
						minx = dis;
						miny = dis;
						x = p.x;
						y = p.y;
						b_adsorption_x = true;
						b_adsorption_y = true;
						b_find = true;
					}
				}
			}
		}
	}
	/// <summary>
	/// Walks the line's sampled path pair by pair, so curved lines are tested as chains of straight
	/// pieces. A path with fewer than two points yields nothing.
	/// </summary>
	void CheckAdsorptionHVInterPoint(List<List<Vector2>> list, Vector2 mp, LineOpen l, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		if (l == null)
		{
			return;
		}
		List<Vector2> lp = l.GetPaths();
		if (lp.Count < 2)
		{
			return;
		}
		for (int j = 0; j < lp.Count - 1; j++)
		{
			Vector2 tp1 = lp[j];
			Vector2 tp2 = lp[j + 1];
			CheckAdsorptionHVInterPoint(list, mp, tp1, tp2, ref minx, ref miny, ref x, ref y, ref b_find);
		}
	}
	/// <summary>
	/// Converts the guide lines to screen space once, then intersects them with the edges of holes,
	/// cut lines, zoom_jgg_list2 and temporary lines. Unlike the other collectors, holes are
	/// checked here even when kit.info is null.
	/// </summary>
	void CheckAdsorptionHVInterPoint(Vector2 mp, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		if (parent == null)
		{
			return;
		}
		List<List<Vector2>> inter_line_target = WorldToScreenPoint_Orthographic(GetHVInterLine());
		if (parent.data != null && parent.data.holes != null)
		{
			foreach (var i in parent.data.holes)
			{
				if (i.Value != null)
				{
					for (int j = 0; j < i.Value.Count; j++)
					{
						if (i.Value[j] != null)
						{
							for (int k = 0; k < i.Value[j].Count; k++)
							{
								Vector2 cpoint = i.Value[j][k];
								Vector2 cpoint1 = i.Value[j][(k + 1) % i.Value[j].Count];
								// Hole edges wrap from the last vertex back to the first, so each
								// hole is treated as a closed ring.
								CheckAdsorptionHVInterPoint(inter_line_target, mp, cpoint, cpoint1, ref minx, ref miny, ref x, ref y, ref b_find);
							}
						}
					}
				}
			}
		}
		if (parent.kit != null && parent.kit.info != null)
		{
			//线
			for (int i = 0; i < parent.kit.info.lines_cut_info.Count; i++)
			{
				if (parent.kit.info.lines_cut_info[i] != null && parent.kit.info.lines_cut_info[i].template_line != null)
				{
					LineOpen ll = parent.kit.info.lines_cut_info[i].template_line;
					if (ll != null)
					{
						CheckAdsorptionHVInterPoint(inter_line_target, mp, ll, ref minx, ref miny, ref x, ref y, ref b_find);
					}
				}
			}
			if (parent.kit.zoom_jgg_list2 != null && parent.kit.zoom_jgg_list2.Count >= 2)
			{
				for (int j = 0; j < parent.kit.zoom_jgg_list2.Count; j++)
				{
					Vector2 m1 = parent.kit.zoom_jgg_list2[j];
					Vector2 m2 = parent.kit.zoom_jgg_list2[(j + 1) % parent.kit.zoom_jgg_list2.Count];
					CheckAdsorptionHVInterPoint(inter_line_target, mp, m1, m2, ref minx, ref miny, ref x, ref y, ref b_find);
				}
			}
			for (int i = 0; i < temp_draw_line_mm.Count; i++)
			{
				LineOpen l = temp_draw_line_mm[i];
				CheckAdsorptionHVInterPoint(inter_line_target, mp, l, ref minx, ref miny, ref x, ref y, ref b_find);
			}
		}
	}

	/// <summary>
	/// Snaps to the nearest spot on a segment. The perpendicular screen distance must be 30 px or
	/// less. The foot of the perpendicular is then found by intersecting the segment with a line
	/// through the mouse along the segment's normal, and it counts only if it lies within the
	/// segment.
	/// </summary>
	void CheckAdsorptionLine(Vector2 mp, UnityEngine.Vector2 p1, UnityEngine.Vector2 p2, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		Vector2 p1_sp = WorldToScreenPoint_Orthographic(p1);
		Vector2 p2_sp = WorldToScreenPoint_Orthographic(p2);
		float dis = GeometryHelper.GetDistance(p1_sp, p2_sp, mp);
		if (dis > 30)
		{
			return;
		}
		Vector2 objectLineDir = (p2_sp - p1_sp);
		objectLineDir.Normalize();
		Vector2 objectLineNormal = GeometryHelper.Rotate(objectLineDir, 90);
		objectLineNormal.Normalize();
		// The foot is computed from the mousePosition field, while the distance test above uses
		// mp.
		Vector2 mousepos = (Vector2)mousePosition;
		Vector2 mouseVirtualPos = mousepos + objectLineNormal;
		Vector2 back = default(Vector2);
		if (GeometryHelper.CheckStraightIntersect(p1_sp, p2_sp, mousepos, mouseVirtualPos, ref back))
		{
			if (GeometryHelper.CheckAtSegment(p1_sp, p2_sp,back))
			{
				if (dis < minx && dis < miny)
				{
					minx = dis;
					miny = dis;
					x = back.x;
					y = back.y;
					b_adsorption_x = true;
					b_adsorption_y = true;
					b_find = true;
				}
			}
		}
	}
	/// <summary>
	/// Splits the line's path into consecutive pieces and tests each piece as a segment, so the
	/// closest piece across the whole polyline wins.
	/// </summary>
	void CheckAdsorptionLine(Vector2 mp, LineOpen l, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		if (l == null)
		{
			return;
		}
		List<Vector2> lp = l.GetPaths();
		if (lp.Count < 2)
		{
			return;
		}
		for (int j = 0; j < lp.Count - 1; j++)
		{
			Vector2 tp1 = lp[j];
			Vector2 tp2 = lp[j + 1];
			CheckAdsorptionLine(mp, tp1, tp2, ref minx, ref miny, ref x, ref y, ref b_find);
		}
	}
	/// <summary>
	/// Collects every edge that can be snapped onto: closed hole rings, cut-line paths, the closed
	/// zoom_jgg_list2 loop and temporary lines. Each edge is tested through the segment helper.
	/// </summary>
	void CheckAdsorptionLine(Vector2 mp, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		if (parent == null)
		{
			return;
		}
		if (parent.kit != null && parent.kit.info != null)
		{
			if (parent.data != null && parent.data.holes != null)
			{
				foreach (var i in parent.data.holes)
				{
					if (i.Value != null)
					{
						for (int j = 0; j < i.Value.Count; j++)
						{
							if (i.Value[j] != null)
							{
								for (int k = 0; k < i.Value[j].Count; k++)
								{
									Vector2 cpoint = i.Value[j][k];
									Vector2 cpoint1 = i.Value[j][(k + 1) % i.Value[j].Count];
									CheckAdsorptionLine(mp, cpoint, cpoint1, ref minx, ref miny, ref x, ref y, ref b_find);
								}
							}
						}
					}
				}
			}
			//线
			for (int i = 0; i < parent.kit.info.lines_cut_info.Count; i++)
			{
				if (parent.kit.info.lines_cut_info[i] != null && parent.kit.info.lines_cut_info[i].template_line != null)
				{
					LineOpen ll = parent.kit.info.lines_cut_info[i].template_line;
					if (ll != null)
					{
						CheckAdsorptionLine(mp, ll, ref minx, ref miny, ref x, ref y, ref b_find);
					}
				}
			}
			if (parent.kit.zoom_jgg_list2 != null && parent.kit.zoom_jgg_list2.Count >= 2)
			{
				for (int i = 0; i < parent.kit.zoom_jgg_list2.Count; i++)
				{
					Vector2 ll = parent.kit.zoom_jgg_list2[i];
					Vector2 ll1 = parent.kit.zoom_jgg_list2[(i + 1) % parent.kit.zoom_jgg_list2.Count];
					CheckAdsorptionLine(mp, ll, ll1, ref minx, ref miny, ref x, ref y, ref b_find);
				}
			}
			for (int i = 0; i < temp_draw_line_mm.Count; i++)
			{
				LineOpen l = temp_draw_line_mm[i];
				CheckAdsorptionLine(mp, l, ref minx, ref miny, ref x, ref y, ref b_find);
			}
		}
	}
	/// <summary>
	/// Aligns each axis on its own. The x gap and the y gap are compared separately with minx and
	/// miny, so one point can fix just one coordinate. For example, with the mouse at (200,300) and
	/// a point at screen (205,400), x becomes 205 and y stays unchanged. It never sets b_find, so
	/// later stages in CheckRayPos still run but must beat the narrowed limits.
	/// </summary>
	void CheckAdsorptionPointXY(Vector2 mp, UnityEngine.Vector2 p, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		Vector2 sp1 = WorldToScreenPoint_Orthographic(p);
		float cx = Mathf.Abs(sp1.x - mp.x);
		float cy = Mathf.Abs(sp1.y - mp.y);
		if (cx < minx)
		{
			minx = cx;
			x = sp1.x;
			b_adsorption_y = true;
		}
		if (cy < miny)
		{
			miny = cy;
			y = sp1.y;
			b_adsorption_x = true;
		}
	}
	/// <summary>
	/// Offers the same candidates as the exact-point collector, apart from closed-shape corners and
	/// arc samples, but for per-axis alignment.
	/// </summary>
	void CheckAdsorptionPointXY(Vector2 mp, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		if (parent == null)
		{
			return;
		}
		if (parent.kit != null && parent.kit.info != null)
		{
			if (parent.data != null && parent.data.holes != null)
			{
				foreach (var i in parent.data.holes)
				{
					if (i.Value != null)
					{
						for (int j = 0; j < i.Value.Count; j++)
						{
							if (i.Value[j] != null)
							{
								for (int k = 0; k < i.Value[j].Count; k++)
								{
									Vector2 cpoint = i.Value[j][k];
									CheckAdsorptionPointXY(mp, cpoint, ref minx, ref miny, ref x, ref y, ref b_find);
								}
							}
						}
					}
				}
			}
			for (int i = 0; i < parent.kit.info.lines_cut_info.Count; i++)
			{
				if (parent.kit.info.lines_cut_info[i] != null && parent.kit.info.lines_cut_info[i].template_line != null)
				{
					LineOpen ll = parent.kit.info.lines_cut_info[i].template_line;
					if (ll != null)
					{
						CheckAdsorptionPointXY(mp, ll.start, ref minx, ref miny, ref x, ref y, ref b_find);
						CheckAdsorptionPointXY(mp, ll.end, ref minx, ref miny, ref x, ref y, ref b_find);
						if (ll is LineOpenStraight)
						{
							CheckAdsorptionPointXY(mp, (ll.start + ll.end) * 0.5f, ref minx, ref miny, ref x, ref y, ref b_find);
						}
					}
				}
			}
			if (parent.kit.zoom_jgg_list2 != null)
			{
				for (int j = 0; j < parent.kit.zoom_jgg_list2.Count; j++)
				{
					CheckAdsorptionPointXY(mp, parent.kit.zoom_jgg_list2[j], ref minx, ref miny, ref x, ref y, ref b_find);
				}

				for (int j = 0; j < parent.kit.zoom_jgg_list2.Count; j++)
				{
					Vector2 c1 = parent.kit.zoom_jgg_list2[j];
					Vector2 c2 = parent.kit.zoom_jgg_list2[(j + 1) % parent.kit.zoom_jgg_list2.Count];
					CheckAdsorptionPointXY(mp, (c1 + c2) * 0.5f, ref minx, ref miny, ref x, ref y, ref b_find);
				}
			}

			for (int i = 0; i < temp_draw_line_mm.Count; i++)
			{
				LineOpen l = temp_draw_line_mm[i];
				if (l != null)
				{
					CheckAdsorptionPointXY(mp, l.start, ref minx, ref miny, ref x, ref y, ref b_find);
					CheckAdsorptionPointXY(mp, l.end, ref minx, ref miny, ref x, ref y, ref b_find);
					if (l is LineOpenStraight)
					{
						CheckAdsorptionPointXY(mp, (l.start + l.end) * 0.5f, ref minx, ref miny, ref x, ref y, ref b_find);
					}
				}
			}
			CheckAdsorptionPointXY(mp, temp_down_draw_pol, ref minx, ref miny, ref x, ref y, ref b_find);
		}
	}
	/// <summary>
	/// 标尺被按下，停留墙体时判定点
	/// </summary>
	void CheckAdsorptionPointXYBiaoChi(Vector2 mp, ref float minx, ref float miny, ref float x, ref float y, ref bool b_find)
	{
		if (parent == null)
		{
			return;
		}
		// The tick spacing is 100 world units, or 10 once the camera is zoomed in to
		// bc_show_mm_camera_size or closer.
		int offset_val = 100;
		if (camera23D.orthographicSize <= bc_show_mm_camera_size)
		{
			offset_val = 10;
		}
		if (drawstate == Custom2DState.move_custom_lie_line || drawstate == Custom2DState.cut_vertical)
		{
			int startx = parent.start_x;
			// The range is rounded up to the next thousand above the bound. For example, bound.x
			// 2350 gives 2350/1000+1 = 3, so 3000, and ticks run from 0 to 2900 in steps of 100,
			// which is 30 ticks offset by start_x.
			int t = (int)parent.bound.x / 1000 + 1;
			t *= 1000;
			for (int i = 0; i < t; i += offset_val)
			{
				// The ticks lie on the y = 0 line. Because matching is per axis, only their x
				// coordinate matters for vertical cuts.
				Vector2 p = new Vector2(i + startx, 0);
				CheckAdsorptionPointXY(mp, p, ref minx, ref miny, ref x, ref y, ref b_find);
			}
		}
		else if (drawstate == Custom2DState.move_custom_hang_line || drawstate == Custom2DState.cut_horizontal)
		{
			int starty = parent.start_y;
			int t = (int)parent.bound.y / 1000 + 1;
			t *= 1000;
			for (int i = 0; i < t; i += offset_val)
			{
				Vector2 p = new Vector2(0, i + starty);
				CheckAdsorptionPointXY(mp, p, ref minx, ref miny, ref x, ref y, ref b_find);
			}
		}
	}
	#endregion
	#region 拾取后初始化
	/// <summary>
	/// Uses the stored mousePosition field as the screen point.
	/// </summary>
	void CheckRayPos(bool b_check_pos)
	{
		Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);
		CheckRayPos(mp, b_check_pos);
	}
	//参数表示是否检测点
	void CheckRayPos(Vector2 mp, bool b_check_pos, bool b_point = true, bool b_hv_inter = true, bool b_line = true, bool b_xy = true)
	{
		if (parent == null)
		{
			return;
		}
		if (parent.data == null)
		{
			return;
		}
		if (parent.kit == null)
		{
			return;
		}
		// The raw point is adjusted by CheckOrthographicScreenPoint unless a curve node or an area
		// UV start is being dragged, in which case the unadjusted pointer is used.
		if (b_check_pos && drawstate != Custom2DState.on_move_arc_node && drawstate != Custom2DState.on_move_sin_node
			&& drawstate != Custom2DState.on_move_bse_node1 && drawstate != Custom2DState.on_move_bse_node2 && 
			drawstate != Custom2DState.move_area_start_uv)
		{
			mp = CheckOrthographicScreenPoint(mp);
		}
		b_adsorption_x = false;
		b_adsorption_y = false;
		// This sets a 30-pixel snap radius. Every stage must find a candidate closer than this to
		// change x or y.
		float minx = 30;
		float miny = 30;
		float x = mp.x;
		float y = mp.y;
		bool b_find = false;
		// Exact points take priority. Only the point, intersection and segment stages set b_find,
		// so the ruler and axis stages that follow leave later stages free to run against their
		// narrowed limits.
		CheckAdsorptionPoint(mp, ref minx, ref miny, ref x, ref y, ref b_find);
		if (!b_find)
		{
			CheckAdsorptionPointXYBiaoChi(mp, ref minx, ref miny, ref x, ref y, ref b_find);
		}
		// The non-short-circuit & gives the same result as && here, because both operands are
		// plain bools.
		if (b_find == false & b_xy == true)
		{
			CheckAdsorptionPointXY(mp, ref minx, ref miny, ref x, ref y, ref b_find);
		}
		if (b_find == false & b_hv_inter == true)
		{
			CheckAdsorptionHVInterPoint(mp, ref minx, ref miny, ref x, ref y, ref b_find);
		}
		if (b_find == false & b_line == true)
		{
			CheckAdsorptionLine(mp, ref minx, ref miny, ref x, ref y, ref b_find);
		}
		// When nothing matched, x and y still hold mp, so the snapped position equals the pointer.
		// Both the snapped position and the raw position are converted to world coordinates for
		// callers.
		adsorption_sp = new Vector2(x, y);
		adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
		raypos_mm = ScreenToWorldPoint_Orthographic(mp, 0);
	}
	/// <summary>
	/// Raycasts up to 2000 units against the active viewer's mask layer. It returns the hit's
	/// CustomMesh, or the mesh that owns an inner brick, or else the mng of the custom area whose
	/// model group matches. fier is assigned from the hit even when null is returned later.
	/// </summary>
	CustomMesh RayMesh(UnityEngine.Vector2 v, ref ModelAttrModifier fier)
	{
		//正常方式碰撞检测
		Vector3 sp = new Vector3(v.x, v.y, 0);
		Ray ray = camera23D.ScreenPointToRay(sp);
		RaycastHit hit;
		int mask_layer = (int)ModelViewer.ActivateModelViewer.maskLayer;
		if (Physics.Raycast(ray, out hit, 2000, mask_layer))
		{
			Transform trans = hit.transform;
			if (trans == null)
			{
				return null;
			}
			fier = trans.GetComponent<ModelAttrModifier>();
			CustomMesh mesh_belong = trans.GetComponent<CustomMesh>();
			//兼容内部砖
			if (mesh_belong == null)
			{
				CustomPlaneBrickMesh pb = trans.GetComponent<CustomPlaneBrickMesh>();
				if (pb != null)
				{
					mesh_belong = pb.belong_;
				}
			}
			if (mesh_belong != null)
			{
				return mesh_belong;
			}
			//看这个物体是不是区域的主体，有ID才有效
			ModelGroupCtl modelGroupCtl = null;
			// A group controller is taken from the modifier's group, or otherwise searched for
			// from a SpellPlateAreaMng on the same object.
			if (fier.modelGroupCtl != null)
			{
				modelGroupCtl = fier.modelGroupCtl.GetHaveIDModelGroupCtl();
			}
			else
			{
				var spmng = fier.gameObject.GetComponent<SpellPlateAreaMng>();
				if (spmng != null)
				{
					modelGroupCtl = GetFirstMngByParent<ModelGroupCtl>(spmng.transform);
				}
			}
			
			if (modelGroupCtl != null)
			{
				for (int i = 0; i < zdy_areas.Count; i++)
				{
					CustomArea2D tz = zdy_areas[i];
					if (tz != null)
					{
						if (tz.CheckIsMyModel(modelGroupCtl))
						{
							return tz.mng;
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first object that reports a hit at the world point. Already chosen objects are
	/// tried first, so a selected object keeps priority over overlapping unselected ones. Each
	/// candidate must pass CheckShowRayByChoose before its own ray test is run.
	/// </summary>
	DrawObj2Dnew CheckRayObj<T>(List<T> target, List<DrawObj2Dnew> curent_choose, Vector2 w_point_mm, CameraBase camera) where T : DrawObj2Dnew
	{
		if (target == null)
		{
			return null;
		}
		if (curent_choose != null)
		{
			for (int i = 0; i < curent_choose.Count; i++)
			{
				if (curent_choose[i] != null)
				{
					if (CheckShowRayByChoose(curent_choose, curent_choose[i]))
					{
						if (curent_choose[i].CheckRayNew(w_point_mm, camera))
						{
							return curent_choose[i];
						}
					}
				}
			}
		}
		for (int i = 0; i < target.Count; i++)
		{
			if (target[i] != null)
			{
				if (CheckShowRayByChoose(curent_choose, target[i]))
				{
					if (target[i].CheckRayNew(w_point_mm, camera))
					{
						return target[i];
					}
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Returns null when the first chosen object already belongs to target, so picking within that
	/// list is skipped while one of its members is selected. Otherwise it performs the normal
	/// ordered pick.
	/// </summary>
	DrawObj2Dnew CheckRayLastObjByChoose<T>(List<T> target, List<DrawObj2Dnew> curent_choose, Vector2 w_point_mm, CameraBase camera) where T : DrawObj2Dnew
	{
		if (target != null)
		{
			if (curent_choose != null && curent_choose.Count > 0 && target.Contains<DrawObj2Dnew>(curent_choose[0]) == true)
			{
				return null;
			}
			else
			{
				return CheckRayObj(target, curent_choose, w_point_mm, camera);
			}
		}
		return null;
	}
	#endregion
}
