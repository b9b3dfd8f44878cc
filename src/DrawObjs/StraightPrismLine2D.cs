/*
 * Draws an editable line of a straight prism. InitInfo rebuilds one hit-testable segment for each
 * pair of neighbouring path points. For open lines it also adds handles at the start and end, plus
 * the shape nodes of arc, Bezier or sine lines. The Move methods pass a drag to the manager and
 * then rebuild: moving an end rebuilds every entry of the shared brthers list, while moving a node
 * rebuilds only this object.
 */
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;

namespace DrawObjs
{
	public class StraightPrismLine2D : DrawObj2Dnew
	{
		public List<StraightPrismLine2D> brthers { get; protected set; }

		public StraightPrismLineMng mng { get; protected set; }

		public CStraightPrismLine data { get; protected set; }

		/// <summary>
		/// data is read from mng.info.data only when a manager is given. InitInfo runs at once, so
		/// the shapes exist from construction.
		/// </summary>
		public StraightPrismLine2D(StraightPrismLineMng mng, List<StraightPrismLine2D> brthers)
		{
			this.mng = mng;
			this.brthers = brthers;
			if (this.mng != null)
			{
				data = this.mng.info.data;
			}
			InitInfo();
		}

		public override List<object> GetPrtObjs()
		{
			return new List<object> { data };
		}

		/// <summary>
		/// Clears first, so a missing manager, info or line leaves the object with no shapes.
		/// </summary>
		public override void InitInfo()
		{
			Clear();
			if (mng == null || mng.info == null)
			{
				return;
			}
			LineBase line = mng.info.line;
			if (line == null)
			{
				return;
			}
			List<Vector2> paths = line.GetPaths();
			int order = 10000;
			int w_ray_sp = 15;
			// With fewer than two path points no segments are made; three points give two
			// segments.
			if (paths.Count >= 2)
			{
				rayobj.Clear();
				for (int num = 0; num < paths.Count - 1; num++)
				{
					Vector2 p = paths[num];
					Vector2 v_mm_end = paths[num + 1];
					OrthographicLine_SP ray = new OrthographicLine_SP(p, v_mm_end, w_ray_sp, order);
					rayobj.AddRay(ray);
					rayobj.AddChoose(DrawColorType.color_yellow222, ray);
					rayobj.AddDefault(DrawColorType.color_black222, ray);
				}
			}
			if (ctrl_objs == null)
			{
				ctrl_objs = new List<OrthographicCtrlObj>();
			}
			// Handles are rebuilt from scratch on each call, so repeated rebuilds do not pile up
			// duplicates.
			ctrl_objs.Clear();
			int r_sp = 60;
			// Lines that are not LineOpen get segments but no handles.
			if (!(line is LineOpen))
			{
				return;
			}
			LineOpen line2 = line as LineOpen;
			if (line2 == null)
			{
				return;
			}
			AddPointCtrl(null, line2.start, ControlPointType.on_ctrl_straight_prism_line_start, DrawColorType.color_icon_choose, r_sp, order);
			AddPointCtrl(null, line2.end, ControlPointType.on_ctrl_straight_prism_line_end, DrawColorType.color_icon_choose, r_sp, order);
			// Shape nodes are coloured green so they stand apart from the end handles.
			if (line is LineOpenArc)
			{
				LineOpenArc line3 = line as LineOpenArc;
				if (line3 != null)
				{
					AddPointCtrl(null, line3.node, ControlPointType.on_ctrl_straight_prism_line_arc_node, DrawColorType.color_green222, r_sp, order);
				}
			}
			else if (line is LineBezier)
			{
				LineBezier line4 = line as LineBezier;
				if (line4 != null)
				{
					AddPointCtrl(null, line4.node1, ControlPointType.on_ctrl_straight_prism_line_bse_node1, DrawColorType.color_green222, r_sp, order);
					AddPointCtrl(null, line4.node2, ControlPointType.on_ctrl_straight_prism_line_bse_node2, DrawColorType.color_green222, r_sp, order);
				}
			}
			else if (line is LineOpenSin)
			{
				LineOpenSin line5 = line as LineOpenSin;
				if (line5 != null)
				{
					AddPointCtrl(null, line5.node, ControlPointType.on_ctrl_straight_prism_line_sin_node, DrawColorType.color_green222, r_sp, order);
				}
			}
		}

		/// <summary>
		/// After the manager moves the start, it rebuilds each non-null entry of brthers. This
		/// object is rebuilt only if it is in that list.
		/// </summary>
		public void MoveStart(Vector2 v_mm)
		{
			if (mng == null)
			{
				return;
			}
			mng.MoveStart(v_mm);
			if (brthers == null)
			{
				return;
			}
			for (int i = 0; i < brthers.Count; i++)
			{
				if (brthers[i] != null)
				{
					brthers[i].InitInfo();
				}
			}
		}

		/// <summary>
		/// Rebuilds in the same way as MoveStart, but moves the end point.
		/// </summary>
		public void MoveEnd(Vector2 v_mm)
		{
			if (mng == null)
			{
				return;
			}
			mng.MoveEnd(v_mm);
			if (brthers == null)
			{
				return;
			}
			for (int i = 0; i < brthers.Count; i++)
			{
				if (brthers[i] != null)
				{
					brthers[i].InitInfo();
				}
			}
		}

		/// <summary>
		/// A node move changes only this line's shape, so only this object is rebuilt.
		/// </summary>
		public void MoveArcNode(Vector2 v_mm)
		{
			if (mng == null)
			{
				return;
			}
			mng.MoveArcNode(v_mm);
			InitInfo();
		}

		public void MoveBSENode1(Vector2 v_mm)
		{
			if (mng == null)
			{
				return;
			}
			mng.MoveBSENode1(v_mm);
			InitInfo();
		}

		public void MoveBSENode2(Vector2 v_mm)
		{
			if (mng == null)
			{
				return;
			}
			mng.MoveBSENode2(v_mm);
			InitInfo();
		}

		public void MoveSinNode(Vector2 v_mm)
		{
			if (mng == null)
			{
				return;
			}
			mng.MoveSinNode(v_mm);
			InitInfo();
		}
	}
}
