/*
 * Builds and edits the 2D drawing of a U-shaped bay window attached to a wall, kept in a CWindowPC
 * with two leg lengths (lens) and three widths (ws). CheckData repairs or creates that data with
 * default values. Check then fills the four allowed-length fields from the current wall. InitInfo
 * clears the drawing and rebuilds it from the data. Setters follow the order CheckData, change the
 * data, Check, then InitInfo. The public ChangeStart and ChangeEnd pick a line group by
 * forward_type, while ChangeStart_ and ChangeEnd_ project the cursor onto the neighbouring wall
 * and write a clamped length.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
	/// <summary>
	/// winpc_U 飘窗
	/// </summary>
	public class GLDrawObj2DHousePC_U : GLDrawObj2DHousePC
	{
		/// <summary>
		/// Default length for each of the two legs, used whenever lens is missing or does not hold
		/// exactly two values.
		/// </summary>
		private const int ys_len1 = 600;
		private const int ys_len2 = 600;
		/// <summary>
		/// Default for each of the three widths in ws.
		/// </summary>
		private const int p_w = 500;

		/// <summary>
		/// Allowed range for lens[0], written by reference in Check and used by ChangeStart_ to
		/// bound a dragged start length; the end_ pair does the same for lens[1].
		/// </summary>
		int start_min_len;
		int start_max_len;
		int end_min_len;
		int end_max_len;

		public GLDrawObj2DHousePC_U(CWindowPC data, NewWallMng belong) : base()
		{
			// The data is assigned before CheckData so that existing lists are kept and only
			// missing or wrongly sized ones are replaced.
			this.data = data;
			//检验数据合法性
			CheckData();

			this.type = DWGJType.e_win_pc_U;

			this.old_belong = belong;
			this.cur_belong = belong;

			// Check must run after cur_belong is set, because the length ranges are computed from
			// that wall.
			Check();

			//创建基本
			this.InitInfo();
		}

		public override void InitInfo()
		{
			this.Clear();
			// Clear has already run, so every early return below leaves an empty drawing rather
			// than stale geometry.
			if (data == null)
			{
				return;
			}
			//多边形
			var lens = data.lens;
			var ws = data.ws;

			// Exactly two lengths and three widths are required; any other count leaves nothing
			// drawn.
			if (lens == null || lens.Count != 2)
			{
				return;
			}
			if (ws == null || ws.Count != 3)
			{
				return;
			}

			var height = 240;

			//多边形点
			this.info = null;
			
			// With a wall, the polygon comes from the layer manager, the wall and the data;
			// without one it is built from the coat, the mouse world position and the raw lens and
			// ws.
			if (this.cur_belong != null)
			{
				info = new HelperClass.PCPolygon(this.cur_belong.FindMngByParents<NewHouseOneLayerMng>(), this.cur_belong.FindMngByParents<NewWallMng>(), data);
			}
			else
			{
				info = new HelperClass.PCPolygonNotBelong(DWGJType.e_win_pc_U, data.coat, this.mouse_wpos, lens, ws);
			}

			this.AddPCBaseDraw();
			//3个顶点坐标
			this.AddPCPoint();
			//多边形内侧射线
			this.AddRayControlChangeWidth(height);
		}

		public override void SetBelong(NewWallMng belong, bool b_initinfo = true, bool b_auto_change_forward = true)
		{
			CheckData();

			this.cur_belong = belong;
			// forward_type is recomputed only when attached and auto-forward is on: 1 when
			// CheckForwardPC passes, 2 otherwise, and ChangeStart and ChangeEnd branch on it.
			if (this.cur_belong != null && b_auto_change_forward)
			{
				if (!CheckForwardPC())
				{
					data.forward_type = 2;
				}
				else
				{
					data.forward_type = 1;
				}
			}
			Check();
			if (b_initinfo)
			{
				InitInfo();
			}
		}

		public override void SetLens(int length, int index, bool b_initinfo = true, bool b_checklegal = true)
		{
			CheckData();
			// An index other than 0 or 1 changes no length, yet Check and InitInfo still run.
			if (index == 0)
			{
				data.lens[0] = length;
			}
			else if (index == 1)
			{
				data.lens[1] = length;
			}
			// Passing false keeps the ranges from the last Check.
			if (b_checklegal)
			{
				Check();
			}
			if (b_initinfo)
			{
				InitInfo();
			}
		}

		public override void SetBoolS2E(bool b, bool b_initinfo = true)
		{
			CheckData();
			data.b_s_to_e = b;
			if (b_initinfo)
			{
				InitInfo();
			}
		}

		protected override void CheckData()
		{
			if (data == null)
			{
				// New data is created only when none exists; the two checks below then also repair
				// lists on data that already existed.
				this.CreateData((int)DWGJType.e_win_pc_U, (byte)1, false, new List<int>() { ys_len1, ys_len2 }, new List<int>() { p_w, p_w, p_w }, ys_high, 600);
			}
			if (data.lens == null || data.lens.Count != 2)
			{
				data.lens = new List<int>() { ys_len1, ys_len2 };
			}
			if (data.ws == null || data.ws.Count != 3)
			{
				data.ws = new List<int>() { p_w, p_w, p_w };
			}
		}

		private void Check()
		{
			// Fills the four range fields by reference for the current wall, which may be null.
			GLDrawObj2DHouseDWPC.CheckPCInfoU(cur_belong, data, ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);
		}


		public override void ChangeStart(Vector2 cur_wp, ref bool b_change)
		{
			if (this.data == null)
			{
				return;
			}
			if (this.mng == null)
			{
				return;
			}
			var polygon = this.mng.GetPCPolygon();
			if (polygon == null)
			{
				return;
			}
			// With forward_type 1 the start handle moves the start against the down line group;
			// otherwise the handles swap, so dragging the start moves the end along the up line
			// group.
			if (data.forward_type == 1)
			{
				this.ChangeStart(cur_wp, ref b_change, polygon.FindDownLineGroup());
			}
			else
			{
				this.ChangeEnd(cur_wp, ref b_change, polygon.FindUpLineGroup());
			}
		}

		public override void ChangeEnd(Vector2 cur_wp, ref bool b_change)
		{
			if (this.data == null)
			{
				return;
			}
			var polygon = this.mng.GetPCPolygon();
			if (polygon == null)
			{
				return;
			}
			if (data.forward_type == 1)
			{
				this.ChangeEnd(cur_wp, ref b_change, polygon.FindDownLineGroup());
			}
			else
			{
				this.ChangeStart(cur_wp, ref b_change, polygon.FindUpLineGroup());
			}
		}

		private void ChangeStart_(Vector2 cur_wp, ref bool b_change)
		{
			if (this.cur_belong == null)
			{
				return;
			}
			//找当前墙线 + 当前墙线的起点顺序上一个墙线，合为一个真实的墙线
			var mng = this.cur_belong.FindMngByParents<NewHouseOneLayerMng>();
			if (mng == null)
			{
				return;
			}
			if (data == null)
			{
				return;
			}
			if (data.lens == null || data.lens.Count != 2)
			{
				return;
			}

			var start_p = this.cur_belong.GetWallLineStart();
			Vector2 other_p = Vector2.zero;
			Vector2 same_p = start_p;

			// The walls meeting at the start point; the one before the current wall in list order,
			// wrapping around, is taken as its neighbour, e.g. index 0 of 3 gives (0 - 1 + 3) % 3
			// = 2.
			var wallmgs = mng.FindWallsByPoint(this.cur_belong.GetWallLineStart());
			if (wallmgs.Count == 0)
			{
				return;
			}
			int index = wallmgs.IndexOf(this.cur_belong);
			if (index == -1)
			{
				return;
			}
			var tmp_belong = wallmgs[(index - 1 + wallmgs.Count) % wallmgs.Count];
			var start = tmp_belong.GetWallLineStart();
			var end = tmp_belong.GetWallLineEnd();
			// other_p becomes the neighbour's far end; if neither end matches the shared point it
			// stays zero.
			if (GeometryHelper.CheckEqual(start, same_p))
			{
				other_p = end;
			}
			else if (GeometryHelper.CheckEqual(end, same_p))
			{
				other_p = start;
			}

			//主线方向
			var tmp_forward = (other_p - same_p);
			tmp_forward.Normalize();
			//垂直
			var tmp_cross_forward = GeometryHelper.Rotate(tmp_forward, 90);
			tmp_cross_forward.Normalize();
			//可变范围线
			var tmp_ray_target = same_p + tmp_forward.normalized * start_min_len;
			var tmp_ray_target2 = same_p + tmp_forward.normalized * start_max_len;
			//垂直变化射线
			Vector2 tmp_ray = cur_wp + tmp_cross_forward * 100;

			//变化射线与可变范围线相交
			Vector2 out_wallLineCrossP = Vector2.zero;
			// A line through the cursor perpendicular to the neighbour is intersected with the
			// range line; the 100 only supplies a second point, and a parallel result aborts the
			// drag.
			if (!GeometryHelper.CheckStraightIntersect(tmp_ray_target, tmp_ray_target2, cur_wp, tmp_ray, ref out_wallLineCrossP, 0.01f))
			{
				return;
			}
			//不在可变范围线段内，选择点到两个端点的距离，距离较小的端点作为变化线交点
			if (!GeometryHelper.CheckAtSegment(tmp_ray_target, tmp_ray_target2, out_wallLineCrossP))
			{
				// A hit outside the range snaps to the nearer end, e.g. with range 300 to 900 and
				// a hit 1000 from the shared point, distances 700 and 100 pick the 900 end.
				var dis1 = Vector2.Distance(out_wallLineCrossP, tmp_ray_target);
				var dis2 = Vector2.Distance(out_wallLineCrossP, tmp_ray_target2);
				if (dis1 < dis2)
				{
					out_wallLineCrossP = tmp_ray_target;
				}
				else
				{
					out_wallLineCrossP = tmp_ray_target2;
				}
			}
			//计算变化射线交点与端点距离
			var length_change = Mathf.RoundToInt(Vector2.Distance(out_wallLineCrossP, same_p));
			//设置数据
			data.lens[0] = length_change;
			// The length is written without calling Check, then the drawing is rebuilt.
			InitInfo();
		}

		private void ChangeEnd_(Vector2 cur_wp, ref bool b_change)
		{
			if (this.cur_belong == null)
			{
				return;
			}
			//找当前墙线 + 当前墙线的终点顺序下一个墙线，合为一个真实的墙线
			var mng = this.cur_belong.FindMngByParents<NewHouseOneLayerMng>();
			if (mng == null)
			{
				return;
			}
			if (data == null)
			{
				return;
			}
			if (data.lens == null || data.lens.Count != 2)
			{
				return;
			}

			var start_p = this.cur_belong.GetWallLineStart();
			var end_p = this.cur_belong.GetWallLineEnd();
			Vector2 other_p = Vector2.zero;
			Vector2 same_p = end_p;

			var wallmgs = mng.FindWallsByPoint(this.cur_belong.GetWallLineEnd());
			if (wallmgs.Count == 0)
			{
				return;
			}
			int index = wallmgs.IndexOf(this.cur_belong);
			if (index == -1)
			{
				return;
			}
			// At the end point the next wall in list order is used, wrapping around, e.g. index 2
			// of 3 gives 0.
			var tmp_belong = wallmgs[(index + 1) % wallmgs.Count];
			var start = tmp_belong.GetWallLineStart();
			var end = tmp_belong.GetWallLineEnd();
			if (GeometryHelper.CheckEqual(start, same_p))
			{
				other_p = end;
			}
			else if (GeometryHelper.CheckEqual(end, same_p))
			{
				other_p = start;
			}

			//主线方向
			var tmp_forward = (other_p - same_p);
			tmp_forward.Normalize();
			//垂直
			var tmp_cross_forward = GeometryHelper.Rotate(tmp_forward, 90);
			tmp_cross_forward.Normalize();
			//可变范围线
			var tmp_ray_target = same_p + tmp_forward.normalized * end_min_len;
			var tmp_ray_target2 = same_p + tmp_forward.normalized * end_max_len;
			//垂直变化射线
			Vector2 tmp_ray = cur_wp + tmp_cross_forward * 100;

			//变化射线与可变范围线相交
			Vector2 out_wallLineCrossP = Vector2.zero;
			if (!GeometryHelper.CheckStraightIntersect(tmp_ray_target, tmp_ray_target2, cur_wp, tmp_ray, ref out_wallLineCrossP, 0.01f))
			{
				return;
			}
			//不在可变范围线段内，选择点到两个端点的距离，距离较小的端点作为变化线交点
			if (!GeometryHelper.CheckAtSegment(tmp_ray_target, tmp_ray_target2, out_wallLineCrossP))
			{
				var dis1 = Vector2.Distance(out_wallLineCrossP, tmp_ray_target);
				var dis2 = Vector2.Distance(out_wallLineCrossP, tmp_ray_target2);
				if (dis1 < dis2)
				{
					out_wallLineCrossP = tmp_ray_target;
				}
				else
				{
					out_wallLineCrossP = tmp_ray_target2;
				}
			}
			//计算变化射线交点与端点距离
			var length_change = Mathf.RoundToInt(Vector2.Distance(out_wallLineCrossP, same_p));
			//设置数据
			data.lens[1] = length_change;
			// Same flow as ChangeStart_, but it writes lens[1] bounded by the end range.
			InitInfo();
		}
	}
}
