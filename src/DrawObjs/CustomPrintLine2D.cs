/*
 * Builds the 2D editable drawings for three kinds of line geometry: a closed-line mosaic hole, an
 * open-line mosaic hole and a cut line. Each constructor stores its source object, takes that
 * object's data and calls InitInfo. InitInfo clears the rays and control objects and redraws the
 * path and its drag handles from the current geometry. The edit methods first write a dragged
 * point into the model and then call InitInfo again, so the drawing follows the model. MoveDraw
 * redraws with an offset and leaves the model unchanged.
 */
using Data.Common;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace DrawObjs
{
	//---------------- 闭合线马赛克 ----------------
	public class CustomPXLineClose2D : CustomPXLine
	{
		//1.public
		// 平板【自定义马赛克图元 --- 闭合线】
		public PlaneCustomPXMesh mesh { get; protected set; }

		// 平板【自定义马赛克透光部分 - 闭合线】
		public PlaneCustomPXCloseLineInfo line { get; protected set; }

		/// <summary>
		/// Taken from line.data in the constructor and left null when line is null; GetPrtObjs
		/// returns it as a single-item list, null or not.
		/// </summary>
		public DPlaneCustomPXCloseLine data { get; protected set; }


		//-----------构造函数--反初始化--初始化--
		public CustomPXLineClose2D(PlaneCustomPXCloseLineInfo line, PlaneCustomPXMesh mesh)
		{
			this.line = line;
			if (this.line != null) { data = this.line.data; }
			this.mesh = mesh;
			// Runs at construction, so the shapes and handles exist before any edit.
			InitInfo();
		}
		public override List<object> GetPrtObjs() { return new List<object>() { data, }; }
		/// <summary>
		/// Empties the rays and control objects as well as the base shapes; every rebuild starts
		/// from nothing, so handles never pile up across redraws.
		/// </summary>
		protected override void Clear()
		{
			base.Clear();
			rayobj.Clear();
			ctrl_objs.Clear();
		}
		public override void InitInfo()
		{
			InitInfo(Vector2.zero, Vector2.zero);
		}
		/// <summary>
		/// Every drawn point and handle is shifted by dpos_xf, which lets MoveDraw preview a drag
		/// without touching the geometry.
		/// </summary>
		private void InitInfo(Vector2 dpos, Vector2 dpos_xf)
		{
			Clear();
			// Returns right after clearing, so a hole with no line or no parent draws nothing at
			// all.
			if (line == null || line.parent == null) { return; }

			// 点
			if ((line.template_dic_paths2_zl != null))
			{
				// The dictionary values are lists of lists of polygons; nulls at each level are
				// skipped, and each remaining polygon is drawn as an outline.
				foreach (var wc in line.template_dic_paths2_zl)
				{
					var c_y = wc.Value;
					if (c_y != null)
					{
						for (int one = 0; one < c_y.Count; one++)
						{
							List<List<Vector2>> two_y = c_y[one];
							if (two_y != null)
							{
								for (int two = 0; two < two_y.Count; two++)
								{
									if (two_y[two] == null) { continue; }
									AddPolygonLine(two_y[two], DrawColorType.color_blue222, DrawColorType.color_black100, null, 8, 0, dpos_xf);
								}
							}
						}
					}
				}
			}

			// Without a template line, only the polygons above are drawn; no outline and no
			// handles are added.
			LineClose cloudGroove = line.template_line;
			if (cloudGroove == null) { return; }
			List<Vector2> points = cloudGroove.GetPaths();
			if (points != null)
			{
				AddPolygonLine(points, DrawColorType.color_choose_change, DrawColorType.color_black100, 15, 8, 0, dpos_xf);
			}

			List<ControlPointType> l_ctrl_xuanzhuan = new List<ControlPointType>();

			DrawColorType color_choose_change = DrawColorType.color_icon_choose;
			int w = cloudGroove.length, h = cloudGroove.width;
			// Integer division, e.g. length 301 and width 120 give radius 150; the rotate handle
			// then gets radius / 5 = 30.
			int radius = (System.Math.Max(w, h)) / 2;
			//旋转                                
			AddRotateCtrl(true, l_ctrl_xuanzhuan, cloudGroove.center + dpos_xf, -(cloudGroove.left - cloudGroove.right).normalized, 50, cloudGroove.angle, radius, radius / 5);

			int line_width = 10;

			// Max(w, h) / 5 is an integer division that truncates before rounding; the clamp keeps
			// it in 5..60, e.g. 20 gives 4, raised to 5, and 400 gives 80, capped at 60.
			int ctrl_point_drwa_radius = Mathf.RoundToInt((System.Math.Max(w, h)) / 5);
			if (ctrl_point_drwa_radius < 5) { ctrl_point_drwa_radius = 5; }
			if (ctrl_point_drwa_radius > 60) { ctrl_point_drwa_radius = 60; }
			// The handle at up drives width and the one at left drives length; every handle shares
			// the one control list with the rotate handle.
			AddCtrlCircular(l_ctrl_xuanzhuan, cloudGroove.up + dpos_xf, ctrl_point_drwa_radius, line_width, ControlPointType.on_ctrl_close_width, color_choose_change, DrawColorType.color_green90, true, 50);
			AddCtrlCircular(l_ctrl_xuanzhuan, cloudGroove.left + dpos_xf, ctrl_point_drwa_radius, line_width, ControlPointType.on_ctrl_close_length, color_choose_change, DrawColorType.color_red_a, true, 50);
			// Only an LineCloseWJX shape gets the third handle at its po point.
			if (cloudGroove is LineCloseWJX)
			{
				LineCloseWJX cloudGroove_wjx = cloudGroove as LineCloseWJX;
				if (cloudGroove_wjx != null)
				{
					AddCtrlCircular(l_ctrl_xuanzhuan, cloudGroove_wjx.po + dpos_xf, ctrl_point_drwa_radius, line_width, ControlPointType.on_ctrl_close_jx_o, color_choose_change, DrawColorType.color_blue90, true, 50);
				}
			}


		}
		/// <summary>
		/// The value GetDistance gives for the point against up and down is doubled and rounded,
		/// e.g. 62.3 gives 124.6, which rounds to 125; the line is resized and then redrawn.
		/// </summary>
		public void SetPlateHoleWholeLength(Vector2 w_point_mm)
		{
			if (line == null || line.template_line == null) { return; }
			Vector2 up = line.template_line.up;
			Vector2 down = line.template_line.down;
			int i_l = Mathf.RoundToInt(GeometryHelper.GetDistance(up, down, w_point_mm) * 2);
			line.ChangeCloseLineLength(i_l);
			InitInfo();
		}
		public void SetPlateHoleWholeWidth(Vector2 w_point_mm)
		{
			if (line == null || line.template_line == null) { return; }
			Vector2 left = line.template_line.left;
			Vector2 right = line.template_line.right;
			int i_l = Mathf.RoundToInt(GeometryHelper.GetDistance(left, right, w_point_mm) * 2);
			line.ChangeCloseLineWidth(i_l);
			InitInfo();
		}

		/// <summary>
		/// Plain center-to-point distance with no doubling, e.g. a point offset by (30, 40) from
		/// center gives 50.
		/// </summary>
		public void SetPlateHoleWholeJX_O(Vector2 w_point_mm)
		{
			if (line == null || line.template_line == null) { return; }
			Vector2 o = line.template_line.center;

			int i_l = Mathf.RoundToInt(Vector2.Distance(o, w_point_mm));
			line.ChangeCloseLineJX_O(i_l);
			InitInfo();
		}


		/// <summary>
		/// The order matters: the parent moves, then Init recomputes its geometry, and only then
		/// does InitInfo redraw from the new values.
		/// </summary>
		public void Move(Vector2 dpos, List<Vector2> anchor_rect = null, Vector2? anchor_mm = null)
		{
			if (line == null || line.parent == null) { return; }
			line.parent.Move(dpos, anchor_rect, anchor_mm);
			line.parent.Init();
			InitInfo();
		}
		/// <summary>
		/// Changes only the drawing; the next plain InitInfo call drops the offset again.
		/// </summary>
		public void MoveDraw(Vector2 dpos, Vector2 dpos_xf)
		{
			InitInfo(dpos, dpos_xf);
		}
		/// <summary>
		/// Same order as Move: rotate the parent, recompute it, then redraw.
		/// </summary>
		public void RotateByCtrlPoint(Vector2 w_point_mm)
		{
			if (line == null || line.parent == null) { return; }
			line.parent.RotateByCtrlPoint(w_point_mm);
			line.parent.Init();
			InitInfo();
		}

		/// <summary>
		/// The four bounds getters return 0 when there is no line and otherwise read the line's
		/// template values.
		/// </summary>
		public float GetBoundsMinXZhenLie()
		{
			if (line == null) { return 0; }
			return line.template_minx_zl;
		}
		public float GetBoundsMaxXZhenLie()
		{
			if (line == null) { return 0; }
			return line.template_maxx_zl;
		}
		public float GetBoundsMinYZhenLie()
		{
			if (line == null) { return 0; }
			return line.template_miny_zl;
		}
		public float GetBoundsMaxYZhenLie()
		{
			if (line == null) { return 0; }
			return line.template_maxy_zl;
		}
		public int GetPXWidth()
		{
			if (line == null) { return 0; }
			return line.GetPXWidth();
		}
		public int GetPXHeight()
		{
			if (line == null) { return 0; }
			return line.GetPXHeight();
		}
		public bool GetReverse()
		{
			if (line == null) { return false; }
			return line.GetReverse();
		}
		public int GetPXPos()
		{
			if (line == null) { return 0; }
			return line.GetPXPos();
		}

		/// <summary>
		/// Returns false when there is no line; otherwise it passes on the line's own result.
		/// </summary>
		public bool CtrlDelete()
		{
			if (line == null) { return false; }
			return line.CtrlDelete();
		}
	}



	//---------------- 开口线马赛克 ----------------
	public class CustomPXLineOpen2D : CustomPXLine
	{

		//1.public
		// 平板【自定义马赛克图元】
		public PlaneCustomPXMesh mesh { get; protected set; }

		// 平板【自定义马赛克透光部分 - 开口线】
		public PlaneCustomPXSingeOpenLineInfo line { get; protected set; }

		public DPlaneCustomPXSingeOpenLine data { get; protected set; }


		//-----------构造函数--反初始化--初始化--
		public CustomPXLineOpen2D(PlaneCustomPXSingeOpenLineInfo line, PlaneCustomPXMesh mesh)
		{
			this.line = line;
			if (this.line != null) { data = this.line.data; }
			this.mesh = mesh;
			InitInfo();
		}
		public override List<object> GetPrtObjs() { return new List<object>() { data, }; }
		protected override void Clear()
		{
			base.Clear();
			rayobj.Clear();
			ctrl_objs.Clear();
		}
		public override void InitInfo()
		{
			InitInfo(Vector2.zero, Vector2.zero);
		}
		private void InitInfo(Vector2 dpos, Vector2 dpos_xf)
		{
			Clear();
			// Needs two levels of parents; when either is missing, the drawing stays empty.
			if (line == null || line.parent == null || line.parent.parent == null) { return; }

			// Passed to every point handle as its upper size limit.
			int ctrl_point_drwa_radius_max = 10000;

			LineOpen cloudGroove = line.line;
			if (cloudGroove == null) { return; }

			if (ctrl_objs == null) { ctrl_objs = new List<OrthographicCtrlObj>(); }
			ctrl_objs.Clear();
			int ctrl_point_drwa_radius = 60;
			// A quarter of the start-end distance, capped at 60 and floored at 5, e.g. 100 gives
			// 25, 400 gives 100 and then 60, and 12 gives 3 and then 5.
			int point_drwa_radius = Mathf.RoundToInt(Vector2.Distance(line.line.start, line.line.end) / 4);
			if (point_drwa_radius < ctrl_point_drwa_radius) { ctrl_point_drwa_radius = point_drwa_radius; }
			if (ctrl_point_drwa_radius < 5) { ctrl_point_drwa_radius = 5; }


			// Only arc, Bezier and sine lines get node handles; any other LineOpen type draws just
			// its path.
			if (line.line is LineOpenArc)
			{
				LineOpenArc arc_line = line.line as LineOpenArc;
				if (arc_line != null)
				{
					AddPointCtrl(null, arc_line.node + dpos_xf, ControlPointType.on_move_arc_node, DrawColorType.color_green222, ctrl_point_drwa_radius, ctrl_point_drwa_radius_max);
				}
			}
			else if (line.line is LineBezier)
			{
				LineBezier bezier_line = line.line as LineBezier;
				if (bezier_line != null)
				{
					// The Bezier control polygon start, node1, node2, end is drawn dotted so the
					// handles can be seen against the curve.
					AddPathDottedLine(new List<Vector2>() { bezier_line.start + dpos_xf, bezier_line.node1 + dpos_xf, bezier_line.node2 + dpos_xf, bezier_line.end + dpos_xf, }, DrawColorType.color_green222, null, null, 2, 0);
					AddPointCtrl(null, bezier_line.node1 + dpos_xf, ControlPointType.on_move_bse_node1, DrawColorType.color_green222, ctrl_point_drwa_radius, ctrl_point_drwa_radius_max);
					AddPointCtrl(null, bezier_line.node2 + dpos_xf, ControlPointType.on_move_bse_node2, DrawColorType.color_green222, ctrl_point_drwa_radius, ctrl_point_drwa_radius_max);
				}
			}
			else if (line.line is LineOpenSin)
			{
				LineOpenSin sin_line = line.line as LineOpenSin;
				if (sin_line != null)
				{
					AddPointCtrl(null, sin_line.node + dpos_xf, ControlPointType.on_move_sin_node, DrawColorType.color_green222, ctrl_point_drwa_radius, ctrl_point_drwa_radius_max);
					Debug.Log(sin_line.node);
				}
			}


			List<Vector2> points = cloudGroove.GetPaths();
			if (points != null)
			{
				// The path is shifted by dpos + dpos_xf, while the handles above use dpos_xf
				// alone.
				AddPathLine(points, DrawColorType.color_choose_change, DrawColorType.color_black222, 15, 8, 0, dpos + dpos_xf);
			}

		}



		/// <summary>
		/// Only the data is changed here; nothing is redrawn.
		/// </summary>
		public void ChangeLineType(Data.Common.EnumLineType i)
		{
			if (data == null) { return; }
			data.ChangeLineType(i);
		}

		/// <summary>
		/// Does nothing unless the line is an arc. The node is set on the geometry, its parameter
		/// string is copied into data so the stored parameters match, and then the drawing is
		/// redrawn; the Bezier and sine variants below follow the same order.
		/// </summary>
		public void ChangeArcLineNode(Vector2 w_point_mm)
		{
			if (data == null || line == null || line.line == null) { return; }
			LineOpenArc cloudLines = line.line as LineOpenArc;
			if (cloudLines == null) { return; }
			cloudLines.SetNode(w_point_mm);
			data.ChangeParString(cloudLines.par_str);
			InitInfo();
		}
		public void ChangeBezierLineNode1(Vector2 w_point_mm)
		{
			if (data == null || line == null || line.line == null) { return; }
			LineBezier cloudLines = line.line as LineBezier;
			if (cloudLines == null) { return; }
			cloudLines.SetNode1(w_point_mm);
			data.ChangeParString(cloudLines.par_str);
			InitInfo();
		}
		public void ChangeBezierLineNode2(Vector2 w_point_mm)
		{
			if (data == null || line == null || line.line == null) { return; }
			LineBezier cloudLines = line.line as LineBezier;
			if (cloudLines == null) { return; }
			cloudLines.SetNode2(w_point_mm);
			data.ChangeParString(cloudLines.par_str);
			InitInfo();
		}

		public void ChangeSinLineNode(Vector2 w_point_mm)
		{
			if (data == null || line == null || line.line == null) { return; }
			LineOpenSin cloudLines = line.line as LineOpenSin;
			if (cloudLines == null) { return; }
			cloudLines.SetNode(w_point_mm);
			data.ChangeParString(cloudLines.par_str);
			InitInfo();
		}


		public void MoveDraw(Vector2 dpos, Vector2 dpos_xf)
		{
			InitInfo(dpos, dpos_xf);
		}
		public int GetPXWidth()
		{
			if (line == null) { return 0; }
			return line.GetPXWidth();
		}
		public int GetPXHeight()
		{
			if (line == null) { return 0; }
			return line.GetPXHeight();
		}
		public bool GetReverse()
		{
			if (line == null) { return false; }
			return line.GetReverse();
		}
		public int GetPXPos()
		{
			if (line == null) { return 0; }
			return line.GetPXPos();
		}


		/// <summary>
		/// These bounds come from the third ancestor of the line, and each getter returns 0 if any
		/// link in that chain is missing.
		/// </summary>
		public float GetBoundsMinXZhenLie()
		{
			if (line == null || line.parent == null || line.parent.parent == null || line.parent.parent.parent == null) { return 0; }
			return line.parent.parent.parent.minx_zl;
		}
		public float GetBoundsMaxXZhenLie()
		{
			if (line == null || line.parent == null || line.parent.parent == null || line.parent.parent.parent == null) { return 0; }
			return line.parent.parent.parent.maxx_zl;
		}
		public float GetBoundsMinYZhenLie()
		{
			if (line == null || line.parent == null || line.parent.parent == null || line.parent.parent.parent == null) { return 0; }
			return line.parent.parent.parent.miny_zl;
		}
		public float GetBoundsMaxYZhenLie()
		{
			if (line == null || line.parent == null || line.parent.parent == null || line.parent.parent.parent == null) { return 0; }
			return line.parent.parent.parent.maxy_zl;
		}

	}


	/// <summary>
	/// Draws a cut line owned by a CustomCutLineMng; every edit goes through the manager, and the
	/// drawing then rebuilds from mng.info.
	/// </summary>
	public class CustomLine2D : DrawObj2Dnew
	{

		//1.public
		// 切线控制对象
		public CustomCutLineMng mng { get; protected set; }

		public Data.House.Client.CPlaneCustomCutLine data { get; protected set; }


		//-----------构造函数--反初始化--初始化--
		public CustomLine2D(CustomCutLineMng mng)
		{
			this.mng = mng;
			// Read once at construction; later edits go through mng and do not replace this
			// reference.
			if (this.mng != null) { data = this.mng.info.data; }
			InitInfo();
		}
		public override List<object> GetPrtObjs() { return new List<object>() { data, }; }
		protected override void Clear()
		{
			base.Clear();
			rayobj.Clear();
			ctrl_objs.Clear();
		}
		public override void InitInfo()
		{
			Clear();
			if (mng == null || mng.info == null) { return; }

			int ctrl_point_drwa_radius_max = 10000;

			LineOpen cloudGroove = mng.info.template_line;
			if (cloudGroove == null) { return; }

			List<Vector2> points = cloudGroove.GetPaths();
			// A path with fewer than two points draws nothing, handles included.
			if (points.Count < 2) { return; }

			if (ctrl_objs == null) { ctrl_objs = new List<OrthographicCtrlObj>(); }
			ctrl_objs.Clear();
			int ctrl_point_drwa_radius = 60;
			// Same handle sizing as the open-line mosaic: a quarter of the start-end distance,
			// kept within 5..60.
			int point_drwa_radius = Mathf.RoundToInt(Vector2.Distance(cloudGroove.start, cloudGroove.end) / 4);
			if (point_drwa_radius < ctrl_point_drwa_radius) { ctrl_point_drwa_radius = point_drwa_radius; }
			if (ctrl_point_drwa_radius < 5) { ctrl_point_drwa_radius = 5; }

			if (cloudGroove is LineOpenArc)
			{
				LineOpenArc arc_line = cloudGroove as LineOpenArc;
				if (arc_line != null)
				{
					AddPointCtrl(null, arc_line.node, ControlPointType.on_move_arc_node, DrawColorType.color_green222, ctrl_point_drwa_radius, ctrl_point_drwa_radius_max);
				}
			}
			else if (cloudGroove is LineBezier)
			{
				LineBezier bezier_line = cloudGroove as LineBezier;
				if (bezier_line != null)
				{
					// Here the Bezier control polygon is a solid path of width 4 with no offset.
					AddPathLine(new List<Vector2>() { bezier_line.start, bezier_line.node1, bezier_line.node2, bezier_line.end, }, DrawColorType.color_green222, null, null, 4);
					AddPointCtrl(null, bezier_line.node1, ControlPointType.on_move_bse_node1, DrawColorType.color_green222, ctrl_point_drwa_radius, ctrl_point_drwa_radius_max);
					AddPointCtrl(null, bezier_line.node2, ControlPointType.on_move_bse_node2, DrawColorType.color_green222, ctrl_point_drwa_radius, ctrl_point_drwa_radius_max);
				}
			}
			else if (cloudGroove is LineOpenSin)
			{
				LineOpenSin sin_line = cloudGroove as LineOpenSin;
				if (sin_line != null)
				{
					AddPointCtrl(null, sin_line.node, ControlPointType.on_move_sin_node, DrawColorType.color_green222, ctrl_point_drwa_radius, ctrl_point_drwa_radius_max);
					Debug.Log(sin_line.node);
				}
			}
			// The main path is added last, after the handles.
			AddPathLine(points, DrawColorType.color_blue222, DrawColorType.color_black222, 15, 4, 50);
		}


		/// <summary>
		/// Passes the change to the manager without redrawing.
		/// </summary>
		public void ChangeLineType(Data.Common.EnumLineType i)
		{
			if (mng == null) { return; }
			mng.ChangeLineType(i);
		}

		/// <summary>
		/// The manager updates the geometry first; the redraw then reads the new node position.
		/// </summary>
		public void ChangeArcLineNode(Vector2 w_point_mm)
		{
			if (mng == null) { return; }
			mng.ChangeArcLineNode(w_point_mm);
			InitInfo();
		}
		public void ChangeBezierLineNode1(Vector2 w_point_mm)
		{
			if (mng == null) { return; }
			mng.ChangeBezierLineNode1(w_point_mm);
			InitInfo();
		}
		public void ChangeBezierLineNode2(Vector2 w_point_mm)
		{
			if (mng == null) { return; }
			mng.ChangeBezierLineNode2(w_point_mm);
			InitInfo();
		}

		public void ChangeSinLineNode(Vector2 w_point_mm)
		{
			if (mng == null) { return; }
			mng.ChangeSinLineNode(w_point_mm);
			InitInfo();
		}

	}

}
