/*
 * Builds the data and child meshes for a wall's extra pieces that can be hidden or shown: the body
 * caps and bands, the repair pieces at the wall's start and end, and separate copies of the wall's
 * lower and upper planes. Init creates the child managers, then runs three stages. Each stage
 * first fills its public vertex and triangle lists and only then calls Init on its own children,
 * so the body thickness children can read vs_repair_body_mm back by finding this manager among
 * their parents. The HideShow methods each forward a visibility flag to one child.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewWallHideShowMng : NewMngBase, IMngInit
{
	private NewWallOtherBodyDownUp body_down_up;
	private NewWallOtherBodyThickTop body_thick_top;
	private NewWallOtherBodyThickBottom body_thick_Bottom;

	private NewWallOtherRepairStart repair_start;
	private NewWallOtherRepairStartDownUp repair_start_down_up;
	private NewWallOtherRepairStartThickTop repair_start_thick_top;
	private NewWallOtherRepairStartThickBottom repair_start_thick_Bottom;

	private NewWallOtherRepairEnd repair_end;
	private NewWallOtherRepairEndDownUp repair_end_down_up;
	private NewWallOtherRepairEndThickTop repair_end_thick_top;
	private NewWallOtherRepairEndThickBottom repair_end_thick_Bottom;

	private NewWallOtherWallPlane otehr_plane_down;
	private NewWallOtherWallPlane otehr_plane_up;

	/// <summary>
	/// Wall top-mesh vertices converted to 2D by InitBody and paired with ts_repair_body_mm; both
	/// stay null when no parent wall or usable top mesh is found.
	/// </summary>
	public List<Vector2> vs_repair_body_mm { get; private set; } = null;
	public List<int> ts_repair_body_mm { get; private set; } = null;

	/// <summary>
	/// Polygon traced by InitRepairStart; the vs and ts lists below hold its triangulation and stay
	/// null when the polygon has fewer than three points or triangulation gives null.
	/// </summary>
	public List<Vector2> pol_repair_start_mm { get; private set; } = null;
	public List<Vector2> vs_repair_start_mm { get; private set; } = null;
	public List<int> ts_repair_start_mm { get; private set; } = null;

	public List<Vector2> pol_repair_end_mm { get; private set; } = null;
	public List<Vector2> vs_repair_end_mm { get; private set; } = null;
	public List<int> ts_repair_end_mm { get; private set; } = null;

	public void Init()
	{
		// A render model creates no child managers, so every child field stays null and each
		// HideShow call does nothing.
		if (this.CheckIsRenderModel())
		{
			return;
		}

		NewWallHideShowMng.InitCreateMng<NewWallOtherBodyDownUp>(this, ref body_down_up);
		NewWallHideShowMng.InitCreateMng<NewWallOtherBodyThickTop>(this, ref body_thick_top);
		NewWallHideShowMng.InitCreateMng<NewWallOtherBodyThickBottom>(this, ref body_thick_Bottom);

		NewWallHideShowMng.InitCreateMng<NewWallOtherRepairStart>(this, ref repair_start);
		NewWallHideShowMng.InitCreateMng<NewWallOtherRepairStartDownUp>(this, ref repair_start_down_up);
		NewWallHideShowMng.InitCreateMng<NewWallOtherRepairStartThickTop>(this, ref repair_start_thick_top);
		NewWallHideShowMng.InitCreateMng<NewWallOtherRepairStartThickBottom>(this, ref repair_start_thick_Bottom);

		NewWallHideShowMng.InitCreateMng<NewWallOtherRepairEnd>(this, ref repair_end);
		NewWallHideShowMng.InitCreateMng<NewWallOtherRepairEndDownUp>(this, ref repair_end_down_up);
		NewWallHideShowMng.InitCreateMng<NewWallOtherRepairEndThickTop>(this, ref repair_end_thick_top);
		NewWallHideShowMng.InitCreateMng<NewWallOtherRepairEndThickBottom>(this, ref repair_end_thick_Bottom);

		NewWallHideShowMng.InitCreateMng<NewWallOtherWallPlane>(this, ref otehr_plane_down);
		NewWallHideShowMng.InitCreateMng<NewWallOtherWallPlane>(this, ref otehr_plane_up);

		// Each stage invokes its callback on every path, failures included, so its children are
		// always initialised, possibly from null data.
		this.InitBody(() =>
		{
			body_down_up.Init();
			body_thick_top.Init();
			body_thick_Bottom.Init();
		});
		this.InitRepairStart(() =>
		{
			repair_start.Init();
			repair_start_down_up.Init();
			repair_start_thick_top.Init();
			repair_start_thick_Bottom.Init();
		});
		this.InitRepairEnd(() =>
		{
			repair_end.Init();
			repair_end_down_up.Init();
			repair_end_thick_top.Init();
			repair_end_thick_Bottom.Init();
		});
		// The plane children are initialised only when a parent NewWallMng exists; otherwise they
		// are created but their Init is not called.
		var wall = this.FindMngByParents<NewWallMng>();
		if (wall != null)
		{
			otehr_plane_down.SetWallPlane(wall.GetPlaneDown());
			otehr_plane_up.SetWallPlane(wall.GetPlaneUp());
			otehr_plane_down.Init();
			otehr_plane_up.Init();
		}
	}

	private void InitBody(System.Action action)
	{
		// Cleared first so a run that finds no wall or mesh leaves null rather than data from an
		// earlier run.
		this.vs_repair_body_mm = null;
		this.ts_repair_body_mm = null;

		var wall = this.FindMngByParents<NewWallMng>();
		if (wall == null)
		{
			action?.Invoke();
			return;
		}

		var mesh = wall.GetTopMesh();
		if (mesh != null && mesh.vector3s_mm != null && mesh.triangles != null)
		{
			// Only the vertices are converted; the triangle indices still refer to them by
			// position, so both lists must keep the same order.
			this.vs_repair_body_mm = V32Helper.Vector3ToVector2UpDown(mesh.vector3s_mm);
			this.ts_repair_body_mm = mesh.triangles;
			action?.Invoke();
		}
		else
		{
			action?.Invoke();
		}
	}

	private void InitRepairStart(System.Action action)
	{
		this.vs_repair_start_mm = null;
		this.ts_repair_start_mm = null;

		var wall = this.FindMngByParents<NewWallMng>();
		if (wall == null)
		{
			action?.Invoke();
			return;
		}
		var house = this.FindMngByParents<NewHouseOneLayerMng>();
		if (house == null)
		{
			action?.Invoke();
			return;
		}
		// The start piece is bounded by the first centre sub-line, the last up-offset line and the
		// first down-offset line.
		var wcsls = wall.GetWallCenterSubLine();
		var wlu = wall.GetWallLinesUpOffsetRepair();
		var wld = wall.GetWallLinesDownOffsetRepair();
		if (wcsls == null || wcsls.Count == 0) { action?.Invoke(); return; }
		if (wlu == null || wlu.Count == 0) { action?.Invoke(); return; }
		if (wld == null || wld.Count == 0) { action?.Invoke(); return; }

		var ols_s = wcsls[0];
		var ols = wlu[wlu.Count - 1];
		var old_s = wld[0];
		if (ols_s == null || ols == null || old_s == null) { action?.Invoke(); return; }
		var cross_s = ols_s.start.v;
		var cross = Vector2.zero;
		var cross_old = Vector2.zero;
		var ol_e = ols.start.v;
		var ol_es = ols.end.v;
		var ol_s = old_s.start.v;
		var ol_ss = old_s.end.v;

		var s_ols = ols_s.start.pos;
		var e_ols = ols.end.pos;
		var s_old = old_s.start.pos;
		// Each line end is pushed along its own direction to the largest of the three pos values
		// so the corners line up. Example: s_ols 10, e_ols 30 and s_old 20 give max 30, so cross
		// stays at ol_es and cross_old moves 10 from ol_s towards ol_ss. For a zero-length line,
		// normalized is zero and the point does not move.
		var max = (float)Mathf.Max(s_ols, e_ols, s_old);
		cross = ol_es + (ol_e - ol_es).normalized * (max - e_ols);
		cross_old = ol_s + (ol_ss - ol_s).normalized * (max - s_old);

		// Points are added in the order ol_s, cross_old, cross, ol_es, cross_s. Each point is
		// skipped when CheckEqual with tolerance 1 matches it to the point just added; only
		// neighbours are compared, not the last point with the first.
		var pol = new List<Vector2>();
		pol.Add(ol_s);
		if (!GeometryHelper.CheckEqual(pol[pol.Count - 1], cross_old, 1f))
		{
			pol.Add(cross_old);
		}
		if (!GeometryHelper.CheckEqual(pol[pol.Count - 1], cross, 1f))
		{
			pol.Add(cross);
		}
		if (!GeometryHelper.CheckEqual(pol[pol.Count - 1], ol_es, 1f))
		{
			pol.Add(ol_es);
		}
		if (!GeometryHelper.CheckEqual(pol[pol.Count - 1], cross_s, 1f))
		{
			pol.Add(cross_s);
		}
		// Fewer than three distinct points cannot be triangulated, so the callback runs with the
		// start lists still null.
		if (pol.Count < 3)
		{
			action?.Invoke();
			return;
		}
		this.pol_repair_start_mm = pol;
		// The result arrives through the callback. The lists are kept only when both are non-null,
		// and the children are initialised either way.
		PlaneHelper.p2t.GetTrianglesNew(pol, null, (vs, ts) =>
		{
			if (vs != null && ts != null)
			{
				this.vs_repair_start_mm = vs;
				this.ts_repair_start_mm = ts;
			}
			action?.Invoke();
		});
	}

	private void InitRepairEnd(System.Action action)
	{
		this.vs_repair_end_mm = null;
		this.ts_repair_end_mm = null;

		var wall = this.FindMngByParents<NewWallMng>();
		if (wall == null)
		{
			action?.Invoke();
			return;
		}
		var house = this.FindMngByParents<NewHouseOneLayerMng>();
		if (house == null)
		{
			action?.Invoke();
			return;
		}
		var wcsls = wall.GetWallCenterSubLine();
		var wld = wall.GetWallLinesDownOffsetRepair();
		var wlu = wall.GetWallLinesUpOffsetRepair();
		if (wcsls == null || wcsls.Count == 0) { action?.Invoke(); return; }
		if (wld == null || wld.Count == 0) { action?.Invoke(); return; }
		if (wlu == null || wlu.Count == 0) { action?.Invoke(); return; }

		// Mirror of the start piece with the up and down roles swapped: the end of the last centre
		// sub-line, the last down-offset line and the first up-offset line.
		var ols_s = wcsls[wcsls.Count - 1];
		var ols = wld[wld.Count - 1];
		var old_s = wlu[0];
		if (ols_s == null || ols == null || old_s == null) { action?.Invoke(); return; }
		var cross_e = ols_s.end.v;
		var cross = Vector2.zero;
		var cross_old = Vector2.zero;
		var ol_e = ols.start.v;
		var ol_es = ols.end.v;
		var ol_s = old_s.start.v;
		var ol_ss = old_s.end.v;

		var e_ols_s = ols_s.end.pos;
		var e_ols = ols.end.pos;
		var s_old = old_s.start.pos;
		// Here the points move to the smallest pos. Example: e_ols_s 90, e_ols 70 and s_old 80
		// give min 70, so cross stays at ol_es and cross_old moves 10 from ol_s towards ol_ss.
		var min = (float)Mathf.Min(e_ols_s, e_ols, s_old);
		cross = ol_es + (ol_e - ol_es).normalized * (e_ols - min);
		cross_old = ol_s + (ol_ss - ol_s).normalized * (s_old - min);

		// Same order and neighbour de-duplication as the start polygon, ending at cross_e.
		var pol = new List<Vector2>();
		pol.Add(ol_s);
		if (!GeometryHelper.CheckEqual(pol[pol.Count - 1], cross_old, 1f))
		{
			pol.Add(cross_old);
		}
		if (!GeometryHelper.CheckEqual(pol[pol.Count - 1], cross, 1f))
		{
			pol.Add(cross);
		}
		if (!GeometryHelper.CheckEqual(pol[pol.Count - 1], ol_es, 1f))
		{
			pol.Add(ol_es);
		}
		if (!GeometryHelper.CheckEqual(pol[pol.Count - 1], cross_e, 1f))
		{
			pol.Add(cross_e);
		}
		if (pol.Count < 3)
		{
			action?.Invoke();
			return;
		}
		this.pol_repair_end_mm = pol;
		PlaneHelper.p2t.GetTrianglesNew(pol, null, (vs, ts) =>
		{
			if (vs != null && ts != null)
			{
				this.vs_repair_end_mm = vs;
				this.ts_repair_end_mm = ts;
			}
			action?.Invoke();
		});
	}

	/// <summary>
	/// Each HideShow method does nothing while its child is still null.
	/// </summary>
	public void HideShowBodyDownUp(bool b)
	{
		this.body_down_up?.HideShowMesh(b);
	}

	public void HideShowBodyThickTop(bool b)
	{
		this.body_thick_top?.HideShowMesh(b);
	}

	public void HideShowBodyThickBottom(bool b)
	{
		this.body_thick_Bottom?.HideShowMesh(b);
	}

	public void HideShowRepairStart(bool b)
	{
		this.repair_start?.HideShowMesh(b);
	}

	public void HideShowRepairStartDownUp(bool b)
	{
		this.repair_start_down_up?.HideShowMesh(b);
	}

	public void HideShowRepairStartThickTop(bool b)
	{
		this.repair_start_thick_top?.HideShowMesh(b);
	}

	public void HideShowRepairStartThickBottom(bool b)
	{
		this.repair_start_thick_Bottom?.HideShowMesh(b);
	}

	public void HideShowRepairEnd(bool b)
	{
		this.repair_end?.HideShowMesh(b);
	}

	public void HideShowRepairEndDownUp(bool b)
	{
		this.repair_end_down_up?.HideShowMesh(b);
	}

	public void HideShowRepairEndThickTop(bool b)
	{
		this.repair_end_thick_top?.HideShowMesh(b);
	}

	public void HideShowRepairEndThickBottom(bool b)
	{
		this.repair_end_thick_Bottom?.HideShowMesh(b);
	}

	public void HideShowOtherWallPlaneDown(bool b)
	{
		this.otehr_plane_down?.HideShowMesh(b);
	}

	public void HideShowOtherWallPlaneUp(bool b)
	{
		this.otehr_plane_up?.HideShowMesh(b);
	}
}
