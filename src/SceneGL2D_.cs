/*
 * Draws the 2D plan view with immediate-mode GL each time Draw runs while the controller is
 * active: a reference grid, wall lines, door/window and other icons, wall points, straight prisms
 * and their lines, and last the currently chosen object. Object lists come from doctrl, and mode
 * flags and the selection come from drawController, both set by SetComponents before drawing.
 * Every per-category pass skips the object equal to curent_choose, so DrawChooseObj paints it
 * once, after all others. Each GL batch follows one pattern: mat.SetPass(0), PushMatrix, Begin,
 * vertices, End, PopMatrix.
 */
using UnityEngine;
using System.Collections.Generic;
using DrawObjs;
using TMPro;

public class SceneGL2D_ : SceneGL3DBase 
{
	/// <summary>
	/// Supplies the active flag, drawing state, screenshot flag and current selection, all read on
	/// every frame.
	/// </summary>
	private SceneController2D_ drawController = null;

	/// <summary>
	/// Source of the wall, door/window, wall point and prism lists drawn in OnDrawAway; a null list
	/// is skipped without drawing that group.
	/// </summary>
	private DrawObjCtrl_ doctrl = null;

	public void SetComponents(Camera cam, SceneController2D_ controller,DrawObjCtrl_ doctrl)
	{
		this.camera23D = cam;

		this.drawController = controller;

		this.doctrl		    = doctrl;
	}

	/// <summary>
	/// Order matters: scene content is issued first and the selection last, so the chosen object's
	/// GL output comes after everything else.
	/// </summary>
	public override void Draw()
	{
		if (!drawController.b_active)
		{
			return;
		}

		OnDrawAway();
		// Only the free state has a branch, and OnFreeDraw adds nothing after its null check;
		// every other state falls through.
		switch (drawController.drawstate)
		{
			case Scene2DState.free:
				{
					OnFreeDraw();
				}break;
			default:
				break;
		}

		DrawChooseObj();
	}

	/// <summary>
	/// Replaces y with 5000 whatever the input, e.g. (10, -3, 20) becomes (10, 5000, 20).
	/// </summary>
	protected override Vector3 MovePoint(Vector3 p) 
	{
		p.y = 5000;
		return p;	
	}
	private void OnDrawAway()
	{
		DrawCanDrawArea();

		DrawHouseWallLines();

		DrawHouseDoorWindows();
		DrawHouseWallPoints();

		DrawStraightPrism2D();
		DrawStraightPrismLine2D();
	}
    private void DrawCanDrawArea()
	{
		if (drawController == null)
		{
			return;
		}

		// The grid is omitted while a screenshot is being taken, so it does not appear in
		// captures.
		if (drawController.b_screenshots_ing)
		{
			return;
		}

		float spacing = 1000;

		// With spacing 1000, 25000 / 1000 rounds to 25, so the loops below run i = -25..25 and
		// produce 51 lines per direction spanning -25000..25000.
		int count_x = Mathf.RoundToInt(25000 / spacing);

		int count_y = Mathf.RoundToInt(25000 / spacing);

		Color color_0 = (Color)SkinManage.Instance.GetSkinColor(5);

		Color color_1 = (Color)SkinManage.Instance.GetSkinColor(3);

		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.LINES);

		GL.Color(color_0);

		for (int i = -count_x; i <= count_x; i++)
		{
			DrawLine_Add_Orthographic(new Vector2(-25000, i * spacing), new Vector2(25000, i * spacing), -100);
		}

		for (int i = -count_y; i <= count_y; i++)
		{
			DrawLine_Add_Orthographic(new Vector2(i * spacing, -25000), new Vector2(i * spacing, 25000), -100);
		}

		{
			// The two axes through the origin are redrawn in color_1 after the grid, so they cover
			// the grid lines at i = 0.
			GL.Color(color_1);

			DrawLine_Add_Orthographic(new Vector2(-25000, 0), new Vector2(25000, 0), -100);
		}

		{
			GL.Color(color_1);

			DrawLine_Add_Orthographic(new Vector2(0, -25000), new Vector2(0, 25000), -100);
		}

		GL.End();

		GL.PopMatrix();
	}
	private void OnFreeDraw()
	{
		if (drawController == null)
		{
			return;
		}
	}

	private void DrawHouseWallPoints()
	{
		if (doctrl == null)
		{
			return;
		}

		if (doctrl.wallpoints2D == null)
		{
			return;
		}

		List<WallSegmentPoint2D> icons = doctrl.wallpoints2D;

		for (int i = 0; i < icons.Count; i++)
		{
			WallSegmentPoint2D icon = icons[i];

			if (icon == null)
			{
				continue;
			}

			DrawDrawObjDefault(icon);
		}
	}
	private void DrawHouseDoorWindows()
	{
		if (doctrl == null)
		{
			return;
		}

		if (doctrl.dws2D != null)
		{
			// Door/window icons and the IconPC2D list are handled independently: a null list skips
			// only its own group, and null entries are skipped one by one.
			List<IconDW2D> icons = doctrl.dws2D;

			for (int i = 0; i < icons.Count; i++)
			{
				IconDW2D icon = icons[i];

				if (icon == null)
				{
					continue;
				}

				DrawDrawObjDefault(icon);
			}
		}

		if (doctrl.pcs2D != null)
		{
			List<IconPC2D> icons = doctrl.pcs2D;

			for (int i = 0; i < icons.Count; i++)
			{
				IconPC2D icon = icons[i];

				if (icon == null)
				{
					continue;
				}

				DrawDrawObjDefault(icon);
			}
		}
	}
	private void DrawHouseWallLines()
	{
		if (doctrl == null)
		{
			return;
		}

		if (doctrl.walllines2D == null)
		{
			return;
		}

		List<WallLine2D> icons = doctrl.walllines2D;

		// Entries are not null-checked here; DrawDrawObjDefault returns on a null icon.
		for (int i = 0; i < icons.Count; i++)
		{
			WallLine2D icon = icons[i];

			DrawDrawObjDefault(icon);
		}
	}
	private void DrawChooseObj()
	{
		if (drawController == null)
		{
			return;
		}

		if (drawController.curent_choose == null)
		{
			return;
		}

		// Outside screenshots and the two fill-screen states the selection gets its highlight
		// style plus its controls; otherwise only its default style is drawn, so captures and
		// full-screen views show it like any other object.
		if (!drawController.b_screenshots_ing && drawController.drawstate != Scene2DState.fill_screen && drawController.drawstate != Scene2DState.fill_screen_ui)
		{
			DrawDrawObjChoose(drawController.curent_choose);

			DrawDrawObjChooseNew(drawController.curent_choose);
		}
		else
		{
			DrawDrawObj_Orthographic(drawController.curent_choose.draw_default);
		}
	}

	/// <summary>
	/// Fills a disk of radius 15 screen pixels at the controller's adsorption_sp screen point.
	/// </summary>
	private void DrawRayPointInfo()
	{
		if (drawController == null)
		{
			return;
		}

		Vector2 sp = drawController.adsorption_sp;

		DrawPointByScreenPoint(sp, 15, DrawConfig.raypoint_fill_color);
	}
	/// <summary>
	/// When b_adsorption_x is set, draws a dotted line over the full screen height at
	/// adsorption_sp.x; the screen end points are converted to world coordinates first, and 8 and 4
	/// are passed as dotted length and margin.
	/// </summary>
	private void DrawAdsorptionX()
	{
		if (drawController == null)
		{
			return;
		}

		if (!drawController.b_adsorption_x)
		{
			return;
		}

		float px = drawController.adsorption_sp.x;

		Vector2 p1 = new Vector2(px, 0);

		Vector2 p2 = new Vector2(px, Screen.height);

		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.LINES);

		DrawDottedLine_Add_Orthographic(ScreenToWorldPoint_Orthographic(p1),
										 ScreenToWorldPoint_Orthographic(p2),
										 8, 4, DrawConfig.cur_wall_line_color, 5555);

		GL.End();

		GL.PopMatrix();
	}
	/// <summary>
	/// Horizontal counterpart of DrawAdsorptionX: spans 0..Screen.width at adsorption_sp.y and is
	/// shown only when b_adsorption_y is set.
	/// </summary>
	private void DrawAdsorptionY()
	{
		if (drawController == null)
		{
			return;
		}

		if (!drawController.b_adsorption_y)
		{
			return;
		}

		float py = drawController.adsorption_sp.y;

		Vector2 p1 = new Vector2(0, py);

		Vector2 p2 = new Vector2(Screen.width, py);

		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.LINES);

		DrawDottedLine_Add_Orthographic(ScreenToWorldPoint_Orthographic(p1),
										 ScreenToWorldPoint_Orthographic(p2),
										 8, 4, DrawConfig.cur_wall_line_color, 5555);

		GL.End();

		GL.PopMatrix();
	}
	/// <summary>
	/// Draws the default style unless the object is the current selection, which DrawChooseObj
	/// draws instead.
	/// </summary>
	private void DrawDrawObjDefault(DrawObj2D icon)
	{
		if (icon == null)
		{
			return;
		}

		if (drawController == null)
		{
			return;
		}

		if (icon != drawController.curent_choose)
		{
			DrawDrawObj_Orthographic(icon.draw_default);
		}
	}
	/// <summary>
	/// Highlight style and ray_control are drawn only when icon is the current selection.
	/// </summary>
	private void DrawDrawObjChoose(DrawObj2D icon)
	{
		if (icon == null)
		{
			return;
		}

		if (drawController == null)
		{
			return;
		}

		if (icon == drawController.curent_choose)
		{
			DrawDrawObj_Orthographic(icon.draw_choose);

			DrawDrawObj_Orthographic(icon.ray_control);
		}
	}
	
	//绘制一个点
	private void DrawPointByScreenPoint(Vector2 co, float r, Color c)
	{
		// 36 rim vertices spaced 360 / 36 = 10 degrees apart, each being start_pos (1,0) rotated
		// and scaled by r pixels around co.
		int vt_count = 36;

		float d = 360f / vt_count;

		Vector2 start_pos = new Vector2(1, 0);
		List<Vector2> pts = new List<Vector2>();
		for (int i = 0; i < vt_count; i++)
		{
			Vector2 pos = co + GeometryHelper.Rotate(start_pos, i * d) * r;
			pts.Add(pos);
		}

		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.TRIANGLES);
		Vector2 center = ScreenToWorldPoint_Orthographic(co);
		// Each wedge joins two consecutive rim points to the centre; (i + 1) % Count makes the
		// last wedge reuse vertex 0, closing the disk. Points are converted from screen to world
		// before drawing.
		for (int i = 0; i < pts.Count; i++)
		{
			Vector2 spt = ScreenToWorldPoint_Orthographic(pts[i]);
			Vector2 ept = ScreenToWorldPoint_Orthographic(pts[(i + 1) % pts.Count]);

			DrawTriangle_Add_Orthographic(ept, spt, center, c, 5555);
		}

		GL.End();

		GL.PopMatrix();
	}
	/// <summary>
	/// Builds a rectangle thickness wide centred on p1–p2: e.g. p1 (0,0), p2 (100,0), thickness 20
	/// gives corners at (0,±10) and (100,±10). If p1 equals p2 the direction normalises to zero and
	/// the rectangle collapses to a point.
	/// </summary>
	private void DrawWallRect(Vector2 p1, Vector2 p2, int thickness,
							Color c_fill, Color c_line, float dotted_len = 8, float dotted_magin = 4)
	{
		Vector2 ps = p1;
		Vector2 pe = p2;

		Vector2 dir = pe - ps;
		dir.Normalize();
		Vector2 dir_vt = GeometryHelper.Rotate(dir, 90);//90度 为法线方向

		List<Vector2> pts = new List<Vector2>()
		{
			ps + dir_vt *thickness *0.5f,
			pe + dir_vt *thickness *0.5f,
			pe - dir_vt *thickness *0.5f,
			ps - dir_vt *thickness *0.5f

		};

		// Two triangles, 0-2-1 and 2-0-3, split the quad along the 0–2 diagonal.
		List<int> ts = new List<int>()
		{
			0,2,1,2,0,3
		};

		//draw rect
		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.TRIANGLES);

		DrawTriangle_Add_Orthographic(pts, ts, c_fill, 5555);

		GL.End();

		GL.PopMatrix();

		//draw line
		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.LINES);

		// The outline is drawn closed (true) around the four corners, then a dotted centre line
		// runs from p1 to p2.
		DrawLine_Add_Orthographic(pts, true, c_line, 5555);

		DrawDottedLine_Add_Orthographic(p1, p2, dotted_len, dotted_magin, c_line, 5555);

		GL.End();

		GL.PopMatrix();
	}

	protected void DrawDrawObj_Orthographic(List<DrawInfoOrthographic> objs)
	{
		if (objs == null)
		{
			return;
		}

		for (int i = 0; i < objs.Count; i++)
		{
			DrawDrawObj_Orthographic(objs[i]);
		}
	}
	protected void DrawDrawObj_Orthographic(DrawInfoOrthographic obj)
	{
		if (obj == null)
		{
			return;
		}
		// Dispatches on runtime type; objects that are neither fill nor line info are ignored.
		if (obj is DrawFillInfoOrthographic)
		{
			DrawDrawObjFill_Orthographic(obj as DrawFillInfoOrthographic);
		}
		else if (obj is DrawLineInfoOrthographic)
		{
			DrawDrawObjLine_Orthographic(obj as DrawLineInfoOrthographic);
		}
	}
	
	protected void DrawDrawObjFill_Orthographic(DrawFillInfoOrthographic obj)
	{
		if (obj == null)
		{
			return;
		}

		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.TRIANGLES);

		GL.Color(DrawConfig.GetColorByType(obj.color_type));

		{
			// draw_ts holds indices into draw_points_mm, three per triangle, and obj.y is passed
			// as the last argument.
			List<Vector2> vts = obj.draw_points_mm;

			List<int> ts = obj.draw_ts;

			DrawTriangle_Add_Orthographic(vts, ts, obj.y);
		}

		GL.End();

		GL.PopMatrix();
	}
	protected void DrawDrawObjLine_Orthographic(DrawLineInfoOrthographic obj)
	{
		if (obj == null)
		{
			return;
		}

		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.LINES);
		GL.Color(DrawConfig.GetColorByType(obj.color_type));
		// Each entry of draw_lines_mm is its own open polyline (false), so separate lines are not
		// joined end to start.
		for (int j = 0; j < obj.draw_lines_mm.Count; j++)
		{
			List<Vector2> vts = obj.draw_lines_mm[j];

			DrawLine_Add_Orthographic(vts, false, obj.y);
		}
		GL.End();

		GL.PopMatrix();
	}

	protected void DrawDrawObj_Orthographic(List<CtlObjOrthographic> objs)
	{
		if (objs == null)
		{
			return;
		}

		for (int i = 0; i < objs.Count; i++)
		{
			DrawDrawObj_Orthographic(objs[i]);
		}
	}
	protected void DrawDrawObj_Orthographic(CtlObjOrthographic obj)
	{
		if (obj == null)
		{
			return;
		}

		// Control objects are drawn only in their draw_choose style.
		DrawDrawObj_Orthographic(obj.draw_choose);
	}


	//Draw StraightPrism
	private void DrawStraightPrismLine2D()
	{
		if (drawController == null)
		{
			return;
		}
		if (doctrl == null)
		{
			return;
		}

		if (doctrl.straight_prisms_line == null)
		{
			return;
		}

		List<StraightPrismLine2D> icons = doctrl.straight_prisms_line;

		for (int i = 0; i < icons.Count; i++)
		{
			StraightPrismLine2D icon = icons[i];

			if (icon == null)
			{
				continue;
			}

			// The selected prism line is skipped here so that DrawChooseObj draws it once, last.
			if (icon == drawController.curent_choose)
			{
				continue;
			}

			DrawOrthographicRayObj(icon.rayobj.default_dic);
		}
	}
	private void DrawStraightPrism2D()
	{
		if (drawController == null)
		{
			return;
		}
		if (doctrl == null)
		{
			return;
		}

		if (doctrl.straight_prisms == null)
		{
			return;
		}

		List<StraightPrism2D> icons = doctrl.straight_prisms;

		for (int i = 0; i < icons.Count; i++)
		{
			StraightPrism2D icon = icons[i];

			if (icon == null)
			{
				continue;
			}

			if (icon == drawController.curent_choose)
			{
				continue;
			}

			DrawOrthographicRayObj(icon.rayobj.default_dic);
		}
	}



	//新的绘制方法
	private void DrawDrawObjChooseNew(DrawObj2D icon)
	{
		if (icon == null)
		{
			return;
		}

		if (drawController == null)
		{
			return;
		}

		// Only DrawObj2Dnew objects carry rayobj and ctrl_objs; other selections return here and
		// rely on DrawDrawObjChoose alone.
		DrawObj2Dnew icon_new = icon as DrawObj2Dnew;

        if (icon_new == null)
        {
			return;
        }

		// The body's choose_dic is drawn first and then each control object's default_dic, so the
		// controls are issued after the body.
		DrawOrthographicRayObj(icon_new.rayobj.choose_dic);

		for (int i = 0; i < icon_new.ctrl_objs.Count; i++)
		{
			DrawOrthographicRayObj(icon_new.ctrl_objs[i].default_dic);
		}
	}
	protected void DrawOrthographicRayObj(Dictionary<DrawColorType, List<OrthographicObjBase>> default_dic)
	{
		if (default_dic == null)
		{
			return;
		}

		// Each key is the colour type applied to every object in its list.
		foreach (var kv in default_dic)
		{

			for (int i = 0; i < kv.Value.Count; i++)
			{
				DrawOrthographicRayObj(kv.Key, kv.Value[i]);
			}
		}
	}
	protected void DrawOrthographicRayObj(DrawColorType t, OrthographicObjBase item)
	{
		if (item == null)
		{
			return;
		}

		// Check receives this renderer before the type test, so it runs even for items that match
		// neither fill type and are then not drawn.
		item.Check(this);

		OrthographicFill fill = item as OrthographicFill;
		OrthographicFillLine fill_line = item as OrthographicFillLine;

        // OrthographicFill is tested first, so an item matching both casts is drawn only as a
        // fill.
        if (fill != null)
        {
			DrawDrawObjDrawObj2Dnew(t,fill);
        }
		else if (fill_line != null)
        {
			DrawDrawObjDrawObj2Dnew(t,fill_line);
        }
	}
	protected void DrawDrawObjDrawObj2Dnew(DrawColorType ct, OrthographicFillLine obj)
	{
		if (obj == null)
		{
			return;
		}

		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.LINES);
		GL.Color(DrawConfig.GetColorByType(ct));
		for (int j = 0; j < obj.draw_lines_mm.Count; j++)
		{
			List<Vector2> vts = obj.draw_lines_mm[j];

			// order_mm is cast to float and takes the place of the y value used by the older draw
			// info.
			DrawLine_Add_Orthographic(vts, false, (float)obj.order_mm);
		}
		GL.End();

		GL.PopMatrix();
	}
	protected void DrawDrawObjDrawObj2Dnew(DrawColorType ct, OrthographicFill obj)
	{
		if (obj == null)
		{
			return;
		}

		mat.SetPass(0);

		GL.PushMatrix();

		GL.Begin(GL.TRIANGLES);

		GL.Color(DrawConfig.GetColorByType(ct));

		{
			List<Vector2> vts = obj.draw_points_mm;

			List<int> ts = obj.draw_ts;

			DrawTriangle_Add_Orthographic(vts, ts, (float)obj.order_mm);
		}

		GL.End();

		GL.PopMatrix();
	}

}
