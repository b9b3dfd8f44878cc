/*
 * Builds three extra meshes for a wall from its polygon area and the floor layer's heights. The
 * first is a pair of flat caps at the layer start and layer top that leave openings where doors,
 * windows or arched pieces cross those levels. The other two are bands swept along the wall
 * outline, one below the layer start and one above the layer top. Each Init clears its mesh, looks
 * up its house layer and wall (the bands also look up the NewWallHideShowMng parent), and collects
 * vertices, triangles and 2D points into shared lists. Unless it returns early, it then hands
 * these to InitMesh. The bands reuse body data that NewWallHideShowMng.InitBody fills before their
 * Init runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewWallOtherBodyDownUp : NewMeshOther
{
	public override void Init()
	{
		this.ClearMesh();
		var house = this.FindMngByParents<NewHouseOneLayerMng>();
		var wall = this.FindMngByParents<NewWallMng>();
		if (house == null || wall == null)
		{
			return;
		}
		var area = wall.GetPolygonAreas();
		if (area == null)
		{
			return;
		}

		var height_start = house.GetLayerStartHeight();
		var height = house.GetLayerHeight();
		this.ApplyMaterialDefualt();
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		List<Vector2> vs2d = new List<Vector2>();
		var listout = new List<List<Vector2>>();
		var listdown = new List<List<Vector2>>();
		// Openings are gathered from every wall of the layer: those at the top height go into
		// listout, those at the start height into listdown.
		FindAllHoles(house, height_start + height, height_start + 0, ref listout, ref listdown);
		if (listdown.Count == 0)
		{
			// With no opening at the start height, the wall's top mesh is reused as it is, placed
			// at height_start; vertices is still empty here, so its indices need no offset.
			var mesh = wall.GetTopMesh();
			if (mesh != null && mesh.vector3s_mm != null && mesh.triangles != null)
			{
				var v2d = V32Helper.Vector3ToVector2UpDown(mesh.vector3s_mm);
				var v3d = V32Helper.Vector2ToVector3UpDown(v2d, height_start + 0);
				vertices.AddRange(v3d);
				triangles.AddRange(mesh.triangles);
				vs2d.AddRange(v2d);
			}
		}
		else
		{
			// Otherwise each outer line's polygon is rebuilt: the area's holes and the openings
			// are combined by an even-odd union, then an even-odd difference is taken with that
			// polygon, and the result is split into outer rings and holes and triangulated.
			var ols = area.GetLinesOut();
			if (ols == null || ols.Count == 0)
			{
				return;
			}
			for (int ii = 0; ii < ols.Count; ii++)
			{
				var item = ols[ii];
				if (item != null)
				{
					//洞不一定是该区域中的，需要过滤
					var pol = area.FindSubLinePolygon(item);
					if (pol != null && pol.Count >= 3)
					{
						var sltos = PlaneHelper.Cli.DifferenceEvenOdd(PlaneHelper.Cli.UnionEvenOdd(area.FindSubLinePolygon(area.FindSubLinesPolygonHoles(item)), listdown), pol);
						List<List<Vector2>> outline = new List<List<Vector2>>();
						List<List<Vector2>> holine = new List<List<Vector2>>();
						PlaneHelper.p2t.GetOutAndHole(sltos, ref outline, ref holine);
						// count is taken before appending so that AddNumber can shift the new
						// indices past the vertices already collected. For example, with 12
						// vertices present, a triangle 0,1,2 becomes 12,13,14.
						var count = vertices.Count;
						var bo = PlaneHelper.p2t.GetTrianglesNew(outline, new List<List<List<Vector2>>>() { holine });
						if (bo != null)
						{
							var v3d = V32Helper.Vector2ToVector3UpDown(bo.points, height_start + 0);
							vertices.AddRange(v3d);
							triangles.AddRange(GeometryHelper.AddNumber(bo.triangles, count));
							vs2d.AddRange(bo.points);
						}
					}
				}
			}
		}

		// The top cap mirrors the start cap, using the bottom mesh and listout at height_start
		// plus height; the bottom mesh indices are offset here because the start cap vertices come
		// first.
		if (listout.Count == 0)
		{
			var mesh = wall.GetBottomMesh();
			if (mesh != null && mesh.vector3s_mm != null && mesh.triangles != null)
			{
				var v2d = V32Helper.Vector3ToVector2UpDown(mesh.vector3s_mm);
				var v3d = V32Helper.Vector2ToVector3UpDown(v2d, height_start + height);
				var count = vertices.Count;
				vertices.AddRange(v3d);
				triangles.AddRange(GeometryHelper.AddNumber(mesh.triangles, count));
				vs2d.AddRange(v2d);
			}
		}
		else
		{
			var ols = area.GetLinesOut();
			if (ols == null || ols.Count == 0)
			{
				// Returning here skips InitMesh, so the mesh stays as ClearMesh left it, even when
				// the start cap was already built.
				return;
			}
			for (int ii = 0; ii < ols.Count; ii++)
			{
				var item = ols[ii];
				if (item != null)
				{
					//洞不一定是该区域中的，需要过滤
					var pol = area.FindSubLinePolygon(item);
					if (pol != null && pol.Count >= 3)
					{
						var sltos = PlaneHelper.Cli.DifferenceEvenOdd(PlaneHelper.Cli.UnionEvenOdd(area.FindSubLinePolygon(area.FindSubLinesPolygonHoles(item)), listout), pol);
						List<List<Vector2>> outline = new List<List<Vector2>>();
						List<List<Vector2>> holine = new List<List<Vector2>>();
						PlaneHelper.p2t.GetOutAndHole(sltos, ref outline, ref holine);
						var count = vertices.Count;
						var bo = PlaneHelper.p2t.GetTrianglesNew(outline, new List<List<List<Vector2>>>() { holine });
						if (bo != null)
						{
							var v3d = V32Helper.Vector2ToVector3UpDown(bo.points, height_start + height);
							vertices.AddRange(v3d);
							triangles.AddRange(GeometryHelper.AddNumber(bo.triangles, count));
							vs2d.AddRange(bo.points);
						}
					}
				}
			}
		}

		this.InitMesh(vertices, triangles, vs2d);
	}

	/// <summary>
	/// Scans every wall of the layer, not only this one, which is why callers filter the holes by
	/// area.
	/// </summary>
	private static void FindAllHoles(NewHouseOneLayerMng house, float up_y, float down_y, ref List<List<Vector2>> holes_up, ref List<List<Vector2>> holes_down)
	{
		if (house == null)
		{
			return;
		}
		var ws = house.GetWalls();
		if (ws == null)
		{
			return;
		}
		for (int ii = 0; ii < ws.Count; ii++)
		{
			var item = ws[ii];
			if (item == null)
			{
				continue;
			}
			//窗、门洞高度判断
			var dws = item.GetDWMngs();
			if (dws != null)
			{
				for (int jj = 0; jj < dws.Count; jj++)
				{
					var item_dw = dws[jj];
					if (item_dw == null)
					{
						continue;
					}
					var pol = item_dw.GetDWPolygon();
					if (pol != null)
					{
						var pstart_y = item_dw.GetDWStartHeight();
						var pheight = item_dw.GetDWHeight();
						var devicespol = pol.FindDownPolygon();
						if (devicespol != null)
						{
							// An opening counts at a level when its vertical span, inclusive at
							// both ends, contains that level. Example: for a layer from 0 to 3000,
							// a door starting at 0 with height 2100 reaches 0 but not 3000, so it
							// goes only into holes_down; an opening spanning the whole layer goes
							// into both lists.
							if (pstart_y <= up_y && pstart_y + pheight >= up_y)
							{
								holes_up.Add(devicespol);
							}
							if (pstart_y <= down_y && pstart_y + pheight >= down_y)
							{
								holes_down.Add(devicespol);
							}
						}
					}
				}
			}
			//弧形洞上下口
			var pws = item.GetPCMngs();
			if (pws != null)
			{
				for (int jj = 0; jj < pws.Count; jj++)
				{
					var item_dw = pws[jj];
					if (item_dw == null)
					{
						continue;
					}
					var pol = item_dw.GetPCPolygon();
					if (pol != null)
					{
						var pstart_y = item_dw.GetPCStartHeight();
						var pheight = item_dw.GetPCHeight();
						// Arched pieces use separate polygons for the two levels: FindPCPlateUpUp
						// for the upper list and FindPCPlateDown for the lower.
						var up = pol.FindPCPlateUpUp();
						if (up != null)
						{
							if (pstart_y <= up_y && pstart_y + pheight >= up_y)
							{
								holes_up.Add(up);
							}
						}
						var down = pol.FindPCPlateDown();
						if (down != null)
						{
							if (pstart_y <= down_y && pstart_y + pheight >= down_y)
							{
								holes_down.Add(down);
							}
						}
					}
				}
			}
		}
	}
}

/// <summary>
/// Band along the wall outline below the layer start, capped at height_start minus Thickness.
/// </summary>
public class NewWallOtherBodyThickBottom : NewMeshOther
{
	//墙体厚度
	private const int Thickness = 100;
	public override void Init()
	{
		this.ClearMesh();
		var house = this.FindMngByParents<NewHouseOneLayerMng>();
		var wall = this.FindMngByParents<NewWallMng>();
		var bddmng = this.FindMngByParents<NewWallHideShowMng>();
		if (house == null || wall == null || bddmng == null)
		{
			return;
		}
		var area = wall.GetPolygonAreas();
		if (area == null)
		{
			return;
		}
		var height_start = house.GetLayerStartHeight();
		this.ApplyMaterialDefualt();
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		List<Vector2> vs2d = new List<Vector2>();
		if (bddmng.vs_repair_body_mm != null && bddmng.ts_repair_body_mm != null)
		{
			var v = V32Helper.Vector2ToVector3UpDown(bddmng.vs_repair_body_mm, height_start - Thickness);
			vertices.AddRange(v);
			triangles.AddRange(bddmng.ts_repair_body_mm);
			// Reversing the whole index list flips each triangle's winding, so this cap faces the
			// other way from the top band's cap. For example, 0,1,2,2,3,0 becomes 0,3,2,2,1,0.
			// This holds only because triangles was empty before these indices were added.
			triangles.Reverse();
			vs2d.AddRange(bddmng.vs_repair_body_mm);
		}
		// Cross-section swept along the path: a straight segment Thickness long along its second
		// axis.
		var p2d = new List<List<Vector2>>();
		p2d.Add(new List<Vector2>()
		{
			new Vector2(0,0),
			new Vector2(0,Thickness),
		});
		var lists = area.GetLinesOut();
		// With no outer lines, InitMesh is never reached, so the cap collected above is not
		// applied either.
		if (lists == null || lists.Count == 0)
		{
			return;
		}
		for (int ii = 0; ii < lists.Count; ii++)
		{
			var item = lists[ii];
			if (item != null)
			{
				var v2 = area.FindSubLinePolygon(item);
				if (v2 != null && v2.Count >= 3)
				{
					var v3 = V32Helper.Vector2ToVector3UpDown(v2, height_start - Thickness);
					// start and end lie one segment beyond each end of the path, mirroring the
					// second and second-to-last points. For example, v3[0] = (0,0,0) and v3[1] =
					// (10,0,0) give start = (-10,0,0).
					var start = v3[0] + (v3[0] - v3[1]);
					var end = v3[v3.Count - 1] + (v3[v3.Count - 1] - v3[v3.Count - 2]);
					PathMeshHelper.GetMeshData(v3, p2d, null, Vector3.up, start, end, ref vertices, ref triangles, ref vs2d);
				}
			}
		}
		this.InitMesh(vertices, triangles, vs2d);
	}
}

/// <summary>
/// Same band built at the layer top: the cap sits at height_start plus height plus Thickness and
/// keeps its original winding, while the path runs at height_start plus height.
/// </summary>
public class NewWallOtherBodyThickTop : NewMeshOther
{
	//墙体厚度
	private const int Thickness = 100;
	public override void Init()
	{
		this.ClearMesh();
		var house = this.FindMngByParents<NewHouseOneLayerMng>();
		var wall = this.FindMngByParents<NewWallMng>();
		var bddmng = this.FindMngByParents<NewWallHideShowMng>();
		if (house == null || wall == null || bddmng == null)
		{
			return;
		}
		var area = wall.GetPolygonAreas();
		if (area == null)
		{
			return;
		}
		var height_start = house.GetLayerStartHeight();
		var height = house.GetLayerHeight();
		this.ApplyMaterialDefualt();
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		List<Vector2> vs2d = new List<Vector2>();
		if (bddmng.vs_repair_body_mm != null && bddmng.ts_repair_body_mm != null)
		{
			var v = V32Helper.Vector2ToVector3UpDown(bddmng.vs_repair_body_mm, height_start + height + Thickness);
			vertices.AddRange(v);
			triangles.AddRange(bddmng.ts_repair_body_mm);
			vs2d.AddRange(bddmng.vs_repair_body_mm);
		}
		var p2d = new List<List<Vector2>>();
		p2d.Add(new List<Vector2>()
		{
			new Vector2(0,0),
			new Vector2(0,Thickness),
		});
		var lists = area.GetLinesOut();
		if (lists == null || lists.Count == 0)
		{
			return;
		}
		for (int ii = 0; ii < lists.Count; ii++)
		{
			var item = lists[ii];
			if (item != null)
			{
				var v2 = area.FindSubLinePolygon(item);
				if (v2 != null && v2.Count >= 3)
				{
					var v3 = V32Helper.Vector2ToVector3UpDown(v2, height_start + height);
					var start = v3[0] + (v3[0] - v3[1]);
					var end = v3[v3.Count - 1] + (v3[v3.Count - 1] - v3[v3.Count - 2]);
					PathMeshHelper.GetMeshData(v3, p2d, null, Vector3.up, start, end, ref vertices, ref triangles, ref vs2d);
				}
			}
		}
		this.InitMesh(vertices, triangles, vs2d);
	}
}
