/*
 * Queues world-space fills, solid lines and dashed lines given in millimetres, then draws them
 * with Unity's immediate-mode GL API. A frame's draw starts at DrawNew: it clears or creates the
 * four queues, lets a subclass refill them through the AddFill* methods from its DoAdd override,
 * and then emits triangles in one GL pass and everything else as quads in a second pass. Lines get
 * their width in screen units: each endpoint is projected to the screen, offset sideways there,
 * and projected back to world millimetres. The Draw*_Add_* helpers only emit vertices, so a caller
 * must already be inside a GL.Begin/GL.End block of the matching primitive type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GLBase : CameraBase
{
	/// <summary>
	/// Material used by SetPass in DrawObj; Awake replaces it for the three known pipelines and
	/// keeps the serialized value otherwise.
	/// </summary>
	[SerializeField]
	protected Material mat;
	/// <summary>
	/// Each entry is [List&lt;Vector3&gt; vertices in mm, Color, optional bool pulse flag]; the
	/// vertex count must be a multiple of 3 or the entry is skipped when drawn.
	/// </summary>
	protected List<List<object>> pol_fill_objs_world_triangles;
	/// <summary>
	/// Same layout as the triangle queue, but the vertex count must be a multiple of 4.
	/// </summary>
	protected List<List<object>> pol_fill_objs_world_quads;
	/// <summary>
	/// Each entry is [start mm, end mm, Color, optional int width, optional bool pulse flag];
	/// fields are read by position, so a later field requires all earlier ones.
	/// </summary>
	protected List<List<object>> line_fill_objs_worldpos_widthscreen;
	/// <summary>
	/// Each entry is [start mm, end mm, Color, width, gap, dash length, pulse flag], with trailing
	/// fields left out when they match the defaults.
	/// </summary>
	protected List<List<object>> line_dotted_fill_objs_worldpos_widthscreen;

	/// <summary>
	/// Scratch list reused by the clipping CutLine on each call; it holds the pieces of one segment
	/// while that segment is split against the screen edges.
	/// </summary>
	private List<List<Vector2>> temp_draw_screen_line = new List<List<Vector2>>();

	/// <summary>
	/// Default line width, dash gap and dash length in screen units; the draw-side readers fall
	/// back to the same values 4, 20 and 20 when a field is missing or not positive.
	/// </summary>
	protected const int line_default_w_sp = 4;
	protected const int line_dotted_default_magin_sp = 20;
	protected const int line_dotted_default_singe_sp = 20;
	/// <summary>
	/// Builds the material from the active pipeline before calling Init, so subclass setup in Init
	/// can rely on mat having been chosen.
	/// </summary>
	void Awake()
	{
		switch (App.Instance.renderingPipeline)
		{
			case ZalrerenRenderingPipeline.BRP:
				mat = new Material(Shader.Find("UI/Default"));
				break;
			case ZalrerenRenderingPipeline.URP:
				mat = new Material(Shader.Find("UI/Default"));
				break;
			case ZalrerenRenderingPipeline.HDRP:
				mat = new Material(Shader.Find("GUI/Text Shader"));
				break;
			// Any other pipeline value leaves mat as set in the inspector.
			default:
				break;
		}
		Init();
	}

	/// <summary>
	/// Hook for subclasses, run once from Awake after the material is set.
	/// </summary>
	protected virtual void Init() { }


	//------------------AND -------------------------------------------
	//填充-屏幕坐标系
	protected void DrawTriangle_Add_Screen(List<Vector2> list, List<int> trs, Color c)
	{
		GL.Color(c);
		DrawTriangle_Add_Screen(list, trs);
	}
	//虚线-屏幕坐标系
	protected void DrawDottedLine_Add_Screen(List<Vector2> list, bool b_close, float len, float magin, Color c)
	{
		GL.Color(c);
		DrawDottedLine_Add_Screen(list, b_close, len, magin);
	}
	//实现-屏幕
	protected void DrawLine_Add_Screen(List<Vector2> list, bool b_close, Color c)
	{
		GL.Color(c);
		DrawLine_Add_Screen(list, b_close);
	}
	//虚线
	protected void DrawDottedLine_Add_Screen(Vector2 p1, Vector2 p2, float len, float magin, Color c)
	{
		GL.Color(c);
		DrawDottedLine_Add_Screen(p1, p2, len, magin);
	}
	//填充
	protected void DrawTriangle_Add_Screen(Vector2 p1, Vector2 p2, Vector2 p3, Color c)
	{
		GL.Color(c);
		DrawTriangle_Add_Screen(p1, p2, p3);
	}
	//线
	protected void DrawLine_Add_Screen(Vector2 p1, Vector2 p2, Color c)
	{
		GL.Color(c);
		DrawLine_Add_Screen(p1, p2);
	}

	//----------------其他---------
	protected void DrawTriangle_Add_Screen(List<Vector2> list, List<int> trs)
	{
		// trs holds three indices per triangle into list; a count that is not a multiple of 3
		// makes the last partial group index past the end of trs.
		for (int i = 0; i < trs.Count; i += 3)
		{
			Vector2 p1 = list[trs[i]];
			Vector2 p2 = list[trs[i + 1]];
			Vector2 p3 = list[trs[i + 2]];
			DrawTriangle_Add_Screen(p1, p2, p3);
		}
	}
	protected void DrawDottedLine_Add_Screen(List<Vector2> list, bool b_close, float len, float magin)
	{
		for (int i = 0; i < list.Count; i++)
		{
			// The last point joins back to the first only when b_close is true; an empty list
			// draws nothing, and a single point with b_close draws a zero-length segment to
			// itself.
			if (i == list.Count - 1 && b_close == false) { }
			else
			{
				DrawDottedLine_Add_Screen(list[i], list[(i + 1) % list.Count], len, magin);
			}
		}
	}
	protected void DrawLine_Add_Screen(List<Vector2> list, bool b_close)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (i == list.Count - 1 && b_close == false) { }
			else
			{
				DrawLine_Add_Screen(list[i], list[(i + 1) % list.Count]);
			}
		}
	}

	//虚线
	protected void DrawDottedLine_Add_Screen(Vector2 p1, Vector2 p2, float len, float magin)
	{
		// Draws whole dash-plus-gap periods and then one final piece up to p2. Example: distance
		// 100, len 20, magin 20 gives len_magin 40 and c = 2, so dashes cover 0–20 and 40–60, and
		// the last call draws 80–100. len + magin must be positive for c to be meaningful.
		float dis = Vector2.Distance(p1, p2);
		Vector2 normal = p2 - p1;
		normal.Normalize();

		float len_magin = len + magin;
		float t2 = dis / (len_magin);
		int c = (int)t2;
		for (int i = 0; i < c; i++)
		{
			Vector2 start = p1 + normal * i * len_magin;
			Vector2 end = start + normal * len;
			DrawLine_Add_Screen(start, end);
		}
		// This final piece always runs to p2, so it can be shorter or longer than len depending on
		// the remainder.
		DrawLine_Add_Screen(p1 + normal * c * (len_magin), p2);
	}
	//填充
	protected void DrawTriangle_Add_Screen(Vector2 p1, Vector2 p2, Vector2 p3)
	{
		// Dividing by the screen size turns pixel positions into 0–1 coordinates, e.g. x = 960 on
		// a 1920-wide screen gives 0.5; the matrix set up by the caller decides how these are
		// placed.
		Vector2 s = new Vector2(Screen.width, Screen.height);
		GL.Vertex3(p1.x / s.x, p1.y / s.y, 0f);
		GL.Vertex3(p2.x / s.x, p2.y / s.y, 0f);
		GL.Vertex3(p3.x / s.x, p3.y / s.y, 0f);
	}
	//线
	protected void DrawLine_Add_Screen(Vector2 p1, Vector2 p2)
	{
		Vector2 s = new Vector2(Screen.width, Screen.height);
		GL.Vertex3(p1.x / s.x, p1.y / s.y, 0f);
		GL.Vertex3(p2.x / s.x, p2.y / s.y, 0f);
	}


	//填充-透视
	protected void DrawTriangle_Add_Perspective(List<Vector3> list, List<int> trs, Color c)
	{
		GL.Color(c);
		DrawTriangle_Add_Perspective(list, trs);
	}
	//虚线-透视
	protected void DrawDottedLine_Add_Perspective(List<Vector3> list, bool b_close, float len, float magin, Color c)
	{
		GL.Color(c);
		DrawDottedLine_Add_Perspective(list, b_close, len, magin);
	}
	//实现-透视
	protected void DrawLine_Add_Perspective(List<Vector3> list, bool b_close, Color c)
	{
		GL.Color(c);
		DrawLine_Add_Perspective(list, b_close);
	}
	//虚线
	protected void DrawDottedLine_Add_Perspective(Vector3 p1, Vector3 p2, float len, float magin, Color c)
	{
		GL.Color(c);
		DrawDottedLine_Add_Perspective(p1, p2, len, magin);
	}
	//填充
	protected void DrawTriangle_Add_Perspective(Vector3 p1, Vector3 p2, Vector3 p3, Color c)
	{
		GL.Color(c);
		DrawTriangle_Add_Perspective(p1, p2, p3);
	}
	//线
	protected void DrawLine_Add_Perspective(Vector3 p1, Vector3 p2, Color c)
	{
		GL.Color(c);
		DrawLine_Add_Perspective(p1, p2);
	}

	//----------------其他---------
	protected void DrawTriangle_Add_Perspective(List<Vector3> list, List<int> trs)
	{
		for (int i = 0; i < trs.Count; i += 3)
		{
			Vector3 p1 = list[trs[i]];
			Vector3 p2 = list[trs[i + 1]];
			Vector3 p3 = list[trs[i + 2]];
			DrawTriangle_Add_Perspective(p1, p2, p3);
		}
	}
	protected void DrawDottedLine_Add_Perspective(List<Vector3> list, bool b_close, float len, float magin)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (i == list.Count - 1 && b_close == false) { }
			else
			{
				DrawDottedLine_Add_Perspective(list[i], list[(i + 1) % list.Count], len, magin);
			}
		}
	}
	protected void DrawLine_Add_Perspective(List<Vector3> list, bool b_close)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (i == list.Count - 1 && b_close == false) { }
			else
			{
				DrawLine_Add_Perspective(list[i], list[(i + 1) % list.Count]);
			}
		}
	}

	//虚线
	protected void DrawDottedLine_Add_Perspective(Vector3 p1, Vector3 p2, float len, float magin)
	{
		float dis = Vector3.Distance(p1, p2);
		Vector3 normal = p2 - p1;
		normal.Normalize();

		float len_magin = len + magin;
		float t2 = dis / (len_magin);
		int c = (int)t2;
		for (int i = 0; i < c; i++)
		{
			Vector3 start = p1 + normal * i * len_magin;
			Vector3 end = start + normal * len;
			DrawLine_Add_Perspective(start, end);
		}
		DrawLine_Add_Perspective(p1 + normal * c * (len_magin), p2);
	}
	//填充
	protected void DrawTriangle_Add_Perspective(Vector3 p1, Vector3 p2, Vector3 p3)//世界坐标是mm所以要除1000
	{
		GL.Vertex3(p1.x / 1000f, p1.y / 1000f, p1.z / 1000f);
		GL.Vertex3(p2.x / 1000f, p2.y / 1000f, p2.z / 1000f);
		GL.Vertex3(p3.x / 1000f, p3.y / 1000f, p3.z / 1000f);
	}
	//线
	protected void DrawLine_Add_Perspective(Vector3 p1, Vector3 p2)
	{
		GL.Vertex3(p1.x / 1000f, p1.y / 1000f, p1.z / 1000f);
		GL.Vertex3(p2.x / 1000f, p2.y / 1000f, p2.z / 1000f);
	}



	//------------------------------
	//填充
	protected void DrawTriangle_Add_Orthographic(List<Vector2> list, List<int> trs, Color c, float y = 0)
	{
		GL.Color(c);
		DrawTriangle_Add_Orthographic(list, trs, y);
	}
	//虚线
	protected void DrawDottedLine_Add_Orthographic(List<Vector2> list, bool b_close, float len, float magin, Color c, float y = 0)
	{
		GL.Color(c);
		DrawDottedLine_Add_Orthographic(list, b_close, len, magin, y);
	}
	//实现
	protected void DrawLine_Add_Orthographic(List<Vector2> list, bool b_close, Color c, float y = 0)
	{
		GL.Color(c);
		DrawLine_Add_Orthographic(list, b_close, y);
	}
	//虚线
	protected void DrawDottedLine_Add_Orthographic(Vector2 p1, Vector2 p2, float len, float magin, Color c, float y = 0)
	{
		GL.Color(c);
		DrawDottedLine_Add_Orthographic(p1, p2, len, magin, y);
	}
	//填充
	protected void DrawTriangle_Add_Orthographic(Vector2 p1, Vector2 p2, Vector2 p3, Color c, float y = 0)
	{
		GL.Color(c);
		DrawTriangle_Add_Orthographic(p1, p2, p3, y);
	}
	//线
	protected void DrawLine_Add_Orthographic(Vector2 p1, Vector2 p2, Color c, float y = 0)
	{
		GL.Color(c);
		DrawLine_Add_Orthographic(p1, p2, y);
	}

	//----------------其他---------
	protected void DrawTriangle_Add_Orthographic(List<Vector2> list, List<int> trs, float y = 0)
	{
		for (int i = 0; i < trs.Count; i += 3)
		{
			Vector2 p1 = list[trs[i]];
			Vector2 p2 = list[trs[i + 1]];
			Vector2 p3 = list[trs[i + 2]];
			DrawTriangle_Add_Orthographic(p1, p2, p3, y);
		}
	}
	protected void DrawDottedLine_Add_Orthographic(List<Vector2> list, bool b_close, float len, float magin, float y = 0)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (i == list.Count - 1 && b_close == false) { }
			else
			{
				DrawDottedLine_Add_Orthographic(list[i], list[(i + 1) % list.Count], len, magin, y);
			}
		}
	}
	protected void DrawLine_Add_Orthographic(List<Vector2> list, bool b_close, float y = 0)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (i == list.Count - 1 && b_close == false) { }
			else
			{
				DrawLine_Add_Orthographic(list[i], list[(i + 1) % list.Count], y);
			}
		}
	}

	//虚线
	protected void DrawDottedLine_Add_Orthographic(Vector2 p1, Vector2 p2, float len, float magin, float y = 0)
	{
		// The len and magin arguments are replaced here, so every call uses dashes and gaps of 100
		// units whatever is passed in.
		len = 100f;
		magin = 100f;
		float dis = Vector2.Distance(p1, p2);
		Vector2 normal = p2 - p1;
		normal.Normalize();

		float len_magin = len + magin;
		float t2 = dis / (len_magin);
		int c = (int)t2;
		for (int i = 0; i < c; i++)
		{
			Vector2 start = p1 + normal * i * len_magin;
			Vector2 end = start + normal * len;
			DrawLine_Add_Orthographic(start, end, y);
		}
		DrawLine_Add_Orthographic(p1 + normal * c * (len_magin), p2, y);
	}
	//填充
	protected void DrawTriangle_Add_Orthographic(Vector2 p1, Vector2 p2, Vector2 p3, float y = 0)//世界坐标是mm所以要除1000
	{
		// The 2D point is laid on a horizontal plane: its x goes to world x, its y to world z, and
		// the y argument sets the height, all converted from millimetres.
		GL.Vertex3(p1.x / 1000f, y / 1000f, p1.y / 1000f);
		GL.Vertex3(p2.x / 1000f, y / 1000f, p2.y / 1000f);
		GL.Vertex3(p3.x / 1000f, y / 1000f, p3.y / 1000f);
	}
	//线
	protected void DrawLine_Add_Orthographic(Vector2 p1, Vector2 p2, float y = 0)
	{
		GL.Vertex3(p1.x / 1000f, y / 1000f, p1.y / 1000f);
		GL.Vertex3(p2.x / 1000f, y / 1000f, p2.y / 1000f);
	}
	//四边形
	protected void DrawQuads_Add_Orthographic(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float y)
	{
		// Emits four vertices and so needs a GL.QUADS block; the points should be given in order
		// around the quad.
		GL.Vertex3(p1.x / 1000f, y / 1000f, p1.y / 1000f);
		GL.Vertex3(p2.x / 1000f, y / 1000f, p2.y / 1000f);
		GL.Vertex3(p3.x / 1000f, y / 1000f, p3.y / 1000f);
		GL.Vertex3(p4.x / 1000f, y / 1000f, p4.y / 1000f);
	}



	//--------------------------------------------------------------------------
	private void DoClearDic()
	{
		// Creates each queue on first use and empties it afterwards, so entries never carry over
		// from one DrawNew to the next. The Add methods use these lists without null checks, so
		// they work only after the first DrawNew has begun, and anything added outside DoAdd is
		// dropped at the next DrawNew.
		if (pol_fill_objs_world_triangles == null)
		{
			pol_fill_objs_world_triangles = new List<List<object>>();
		}
		else
		{
			pol_fill_objs_world_triangles.Clear();
		}

		if (pol_fill_objs_world_quads == null)
		{
			pol_fill_objs_world_quads = new List<List<object>>();
		}
		else
		{
			pol_fill_objs_world_quads.Clear();
		}

		if (line_fill_objs_worldpos_widthscreen == null)
		{
			line_fill_objs_worldpos_widthscreen = new List<List<object>>();
		}
		else
		{
			line_fill_objs_worldpos_widthscreen.Clear();
		}

		if (line_dotted_fill_objs_worldpos_widthscreen == null)
		{
			line_dotted_fill_objs_worldpos_widthscreen = new List<List<object>>();
		}
		else
		{
			line_dotted_fill_objs_worldpos_widthscreen.Clear();
		}
	}

	/// <summary>
	/// Subclasses override this to queue the current frame's shapes with the AddFill* methods; it
	/// runs between clearing and drawing.
	/// </summary>
	protected virtual void DoAdd() { }
	private void AddTrianglesWorld(List<Vector3> list_mm, Color c, bool change_a = false)//世界坐标长度0--世界毫米
	{
		// The pulse flag is stored only when true, so the reader treats a two-element entry as not
		// pulsing.
		List<object> info = new List<object>() { list_mm, c };
		if (change_a)
		{
			info.Add(change_a);
		}
		pol_fill_objs_world_triangles.Add(info);
	}
	private void AddQuadsWorld(List<Vector3> list_mm, Color c, bool change_a = false)//世界坐标长度0--世界毫米
	{
		List<object> info = new List<object>() { list_mm, c };
		if (change_a)
		{
			info.Add(change_a);
		}
		pol_fill_objs_world_quads.Add(info);
	}

	public void AddFillWorld(Vector3 p1_mm, Vector3 p2_mm, Vector3 p3_mm, Vector3 p4_mm, Vector3 dpos_mm, Color c, bool change_a = false)
	{
		// The four corners are shifted by dpos_mm and queued as one quad, in the order given.
		List<Vector3> list_mm = new List<Vector3>() { p1_mm + dpos_mm, p2_mm + dpos_mm, p3_mm + dpos_mm, p4_mm + dpos_mm };
		AddQuadsWorld(list_mm, c, change_a);
	}

	public void AddFillWorld(List<Vector3> list_mm, List<int> trs, Vector3 dpos_mm, Color c, bool change_a = false)
	{
		List<Vector3> list = new List<Vector3>();
		// Expands the indexed mesh into a flat list of three vertices per triangle, each shifted
		// by dpos_mm, so the queue entry no longer depends on trs.
		for (int i = 0; i < trs.Count; i += 3)
		{
			Vector3 p1 = list_mm[trs[i]];
			Vector3 p2 = list_mm[trs[i + 1]];
			Vector3 p3 = list_mm[trs[i + 2]];
			list.Add(p1 + dpos_mm);
			list.Add(p2 + dpos_mm);
			list.Add(p3 + dpos_mm);
		}
		AddTrianglesWorld(list, c, change_a);
	}

	public void AddFillWorld(List<Vector3> list_mm, Vector3 dpos_mm, Color c, bool change_a = false)
	{
		List<Vector3> list = new List<Vector3>();
		// Takes list_mm as consecutive vertex triples; a count that is not a multiple of 3 reads
		// past the end of the list.
		for (int i = 0; i < list_mm.Count; i += 3)
		{
			Vector3 p1 = list_mm[i];
			Vector3 p2 = list_mm[i + 1];
			Vector3 p3 = list_mm[i + 2];
			list.Add(p1 + dpos_mm);
			list.Add(p2 + dpos_mm);
			list.Add(p3 + dpos_mm);
		}
		AddTrianglesWorld(list, c, change_a);
	}

	public void AddFillWorldLine(Vector3 p1_mm, Vector3 p2_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false)//dis,line_w_sp
	{
		// Width is stored only when it differs from the default, keeping the entry as short as the
		// reader allows.
		List<object> info = new List<object>() { p1_mm + dpos_mm, p2_mm + dpos_mm, c };
		if (line_w_sp != line_default_w_sp)
		{
			info.Add(line_w_sp);
		}

		// Because the pulse flag is read from a fixed position, a default width must still be
		// written first to fill its place.
		if (change_a)
		{
			if (line_w_sp == line_default_w_sp)
			{
				info.Add(line_w_sp);
			}
			info.Add(change_a);
		}
		line_fill_objs_worldpos_widthscreen.Add(info);
	}


	public void AddFillWorldLinePolygon(List<Vector3> pol_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false)
	{
		// Fewer than three points is not treated as a polygon and queues nothing; otherwise the
		// modulo closes the last point back to the first, giving Count segments.
		if (pol_mm == null || pol_mm.Count < 3)
			return;

		for (int i = 0; i < pol_mm.Count; i++)
		{
			Vector3 p1 = pol_mm[i];
			Vector3 p2 = pol_mm[(i + 1) % pol_mm.Count];
			AddFillWorldLine(p1, p2, dpos_mm, c, line_w_sp, change_a);
		}
	}

	public void AddFillWorldLinePolygon(List<List<Vector3>> pol_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false)
	{
		if (pol_mm == null) return;
		for (int i = 0; i < pol_mm.Count; i++)
		{
			AddFillWorldLinePolygon(pol_mm[i], dpos_mm, c, line_w_sp, change_a);
		}
	}

	public void AddFillWorldLinePath(List<Vector3> path_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false)//dis,line_w_sp
	{
		// A path stays open: n points queue n − 1 segments, and fewer than two queue none.
		if (path_mm == null || path_mm.Count < 2)
			return;

		for (int i = 0; i < path_mm.Count - 1; i++)
		{
			Vector3 p1 = path_mm[i];
			Vector3 p2 = path_mm[i + 1];
			AddFillWorldLine(p1, p2, dpos_mm, c, line_w_sp, change_a);
		}
	}

	public void AddFillWorldLinePath(List<List<Vector3>> path_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, bool change_a = false)
	{
		if (path_mm == null) return;
		for (int i = 0; i < path_mm.Count; i++)
		{
			AddFillWorldLinePath(path_mm[i], dpos_mm, c, line_w_sp, change_a);
		}
	}


	public void AddFillWorldDottedLine(Vector3 p1_mm, Vector3 p2_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false)//dis_magin, dis_single, line_w_sp
	{
		// Trailing fields are left out from the end: setting the pulse flag writes all four, a
		// non-default dash length writes three, a non-default gap writes two, and a non-default
		// width writes one.
		List<object> info = new List<object>() { p1_mm + dpos_mm, p2_mm + dpos_mm, c };
		if (change_a)
		{
			info.Add(line_w_sp);
			info.Add(magin_sp);
			info.Add(singe_sp);
			info.Add(change_a);
		}
		else if (singe_sp != line_dotted_default_singe_sp)
		{
			info.Add(line_w_sp);
			info.Add(magin_sp);
			info.Add(singe_sp);
		}
		else if (magin_sp != line_dotted_default_magin_sp)
		{
			info.Add(line_w_sp);
			info.Add(magin_sp);
		}
		else if (line_w_sp != line_default_w_sp)
		{
			info.Add(line_w_sp);
		}
		line_dotted_fill_objs_worldpos_widthscreen.Add(info);
	}

	public void AddFillWorldDottedLinePolygon(List<Vector3> pol_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false)
	{
		if (pol_mm == null || pol_mm.Count < 3)
			return;

		for (int i = 0; i < pol_mm.Count; i++)
		{
			Vector3 p1 = pol_mm[i];
			Vector3 p2 = pol_mm[(i + 1) % pol_mm.Count];
			AddFillWorldDottedLine(p1, p2, dpos_mm, c, line_w_sp, magin_sp, singe_sp, change_a);
		}
	}
	public void AddFillWorldDottedLinePolygon(List<List<Vector3>> pol_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false)
	{
		if (pol_mm == null) return;
		for (int i = 0; i < pol_mm.Count; i++)
		{
			AddFillWorldDottedLinePolygon(pol_mm[i], dpos_mm, c, line_w_sp, magin_sp, singe_sp, change_a);
		}
	}
	public void AddFillWorldDottedLinePath(List<Vector3> path_mm, Vector3 dpos_mm, Color c, int line_w_sp = line_default_w_sp, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false)
	{
		if (path_mm == null || path_mm.Count < 2)
			return;

		for (int i = 0; i < path_mm.Count - 1; i++)
		{
			Vector3 p1 = path_mm[i];
			Vector3 p2 = path_mm[i + 1];
			AddFillWorldDottedLine(p1, p2, dpos_mm, c, line_w_sp, magin_sp, singe_sp, change_a);
		}
	}
	public void AddFillWorldDottedLinePath(List<List<Vector3>> path_mm, Vector3 dpos_mm, Color c, int line_w_sp = 2, int magin_sp = line_dotted_default_magin_sp, int singe_sp = line_dotted_default_singe_sp, bool change_a = false)
	{
		if (path_mm == null) return;
		for (int i = 0; i < path_mm.Count; i++)
		{
			AddFillWorldDottedLinePath(path_mm[i], dpos_mm, c, line_w_sp, magin_sp, singe_sp, change_a);
		}
	}


	/// <summary>
	/// The order matters: queues are reset, refilled by the subclass, and then drawn, all in one
	/// call.
	/// </summary>
	public void DrawNew()
	{
		DoClearDic();
		DoAdd();
		DrawObj();
	}
	/// <summary>
	/// Triangles go out in their own pass; fills, solid lines and dashed lines share one GL.QUADS
	/// pass because each line segment is drawn as four-vertex quads.
	/// </summary>
	void DrawObj()
	{
		//绘制三角形
		GL.PushMatrix();
		mat.SetPass(0);
		GL.Begin(GL.TRIANGLES);
		// Sets a starting colour; each queued entry sets its own colour before its vertices.
		GL.Color(Color.red);
		DrawWorldFillTriangles(this.pol_fill_objs_world_triangles, this);
		GL.End();


		//绘制四边形
		GL.Begin(GL.QUADS);//---注意是四个坐标
		DrawWorldFillQuads(this.pol_fill_objs_world_quads, this);
		DrawWorldFillQuadsLine(this.line_fill_objs_worldpos_widthscreen, this);
		DrawWorldFillQuadsLineDotted(this.line_dotted_fill_objs_worldpos_widthscreen, this);
		GL.End();
		GL.PopMatrix();
	}
	private static void DrawWorldFillTriangles(List<List<object>> fill_objs_world_triangles, GLBase target)
	{
		// Entries that are malformed, have no colour, or have a vertex count that is not a
		// multiple of 3 are skipped rather than drawn.
		if (target == null) return;
		if (fill_objs_world_triangles == null || fill_objs_world_triangles.Count == 0)
			return;
		for (int i = 0; i < fill_objs_world_triangles.Count; i++)
		{
			var info = fill_objs_world_triangles[i];
			if (info == null || info.Count < 2)
				continue;

			var list_3D_mm = (List<Vector3>)info[0];
			var c = (Color?)info[1];
			bool change_a = false;
			if (info.Count > 2)//按数量Size 改变获取顺序
			{
				change_a = (bool)info[2];
			}

			if (c.HasValue == false || list_3D_mm == null || list_3D_mm.Count % 3 != 0)
				continue;
			GL.Color(GetColor(c.Value, change_a));
			for (int j = 0; j < list_3D_mm.Count; j += 3)
			{
				Vector3 p1 = list_3D_mm[j];
				Vector3 p2 = list_3D_mm[j + 1];
				Vector3 p3 = list_3D_mm[j + 2];
				// Queued positions are millimetres; dividing by 1000 gives world units.
				GL.Vertex(p1 / 1000f);
				GL.Vertex(p2 / 1000f);
				GL.Vertex(p3 / 1000f);
			}
		}
	}
	private static void DrawWorldFillQuads(List<List<object>> fill_objs_world_quads, GLBase target)
	{
		if (target == null) return;
		if (fill_objs_world_quads == null || fill_objs_world_quads.Count == 0)
			return;
		for (int i = 0; i < fill_objs_world_quads.Count; i++)
		{
			var info = fill_objs_world_quads[i];
			if (info == null || info.Count < 2)
				continue;

			var list_3D_mm = (List<Vector3>)info[0];
			var c = (Color?)info[1];
			bool change_a = false;
			if (info.Count > 2)//按数量Size 改变获取顺序
			{
				change_a = (bool)info[2];
			}

			if (c.HasValue == false || list_3D_mm == null || list_3D_mm.Count % 4 != 0)
				continue;

			GL.Color(GetColor(c.Value, change_a));
			for (int j = 0; j < list_3D_mm.Count; j += 4)
			{
				Vector3 p1 = list_3D_mm[j];
				Vector3 p2 = list_3D_mm[j + 1];
				Vector3 p3 = list_3D_mm[j + 2];
				Vector3 p4 = list_3D_mm[j + 3];
				GL.Vertex(p1 / 1000f);
				GL.Vertex(p2 / 1000f);
				GL.Vertex(p3 / 1000f);
				GL.Vertex(p4 / 1000f);
			}
		}
	}

	private static void DrawWorldFillQuadsLine(List<List<object>> line_objs_worldpos_widthscreen, GLBase target)
	{
		if (line_objs_worldpos_widthscreen == null || line_objs_worldpos_widthscreen.Count == 0)
			return;
		if (target == null) return;
		for (int i = 0; i < line_objs_worldpos_widthscreen.Count; i++)
		{
			var info = line_objs_worldpos_widthscreen[i];
			if (info == null || info.Count < 3)
				continue;

			var worldpos_1 = (Vector3?)info[0];
			var worldpos_2 = (Vector3?)info[1];
			var c = (Color?)info[2];

			if (c.HasValue == false || !worldpos_1.HasValue || !worldpos_2.HasValue)
				continue;

			// A missing or non-positive width falls back to 4 screen units.
			int w_sp = 4;
			if (info.Count > 3)
			{
				w_sp = (int)info[3];
				if (w_sp <= 0)
					w_sp = 4;
			}

			bool change_a = false;
			if (info.Count > 4)//按数量Size 改变获取顺序
			{
				change_a = (bool)info[4];
			}

			GL.Color(GetColor(c.Value, change_a));

			/*只考虑2维--3d二维是在地面也是.x .y*/
			Vector3 p1 = target.WorldMMToScreenPoint(worldpos_1.Value);
			Vector3 p2 = target.WorldMMToScreenPoint(worldpos_2.Value);
			Vector2 screen_p1 = new Vector2(p1.x, p1.y);
			// Rotating the screen-space direction gives the sideways vector used to widen the line
			// on screen, so its apparent width stays the same at any distance from the camera.
			Vector2 direction = GeometryHelper.Rotate((new Vector2(p2.x, p2.y) - screen_p1).normalized, 90);
			float w_sp_half = (float)w_sp * 0.5f;
			Vector3 dir = new Vector3(direction.x, direction.y, 0);
			// Corners go around the strip: start minus half width, start plus half width, end
			// plus, end minus. With width 4 each side is offset by 2 screen units.
			Vector3 sp1 = p1 - dir * w_sp_half;
			Vector3 sp2 = p1 + dir * w_sp_half;
			Vector3 sp3 = p2 + dir * w_sp_half;
			Vector3 sp4 = p2 - dir * w_sp_half;

			// The widened corners are turned back into world millimetres so they can be drawn in
			// the same world pass as the fills.
			Vector3 wp1 = target.ScreenToWorldPointMM(sp1);
			Vector3 wp2 = target.ScreenToWorldPointMM(sp2);
			Vector3 wp3 = target.ScreenToWorldPointMM(sp3);
			Vector3 wp4 = target.ScreenToWorldPointMM(sp4);

			// Heights are forced back to the endpoints' own y values so the strip stays at the
			// line's height instead of whatever height the screen-to-world conversion returns.
			wp1.y = worldpos_1.Value.y;
			wp2.y = worldpos_1.Value.y;
			wp3.y = worldpos_2.Value.y;
			wp4.y = worldpos_2.Value.y;

			GL.Vertex(wp1 / 1000f);
			GL.Vertex(wp2 / 1000f);
			GL.Vertex(wp3 / 1000f);
			GL.Vertex(wp4 / 1000f);
		}
	}
	private static void DrawWorldFillQuadsLineDotted(List<List<object>> line_dotted_fill_objs_worldpos_widthscreen, GLBase target)
	{
		if (line_dotted_fill_objs_worldpos_widthscreen == null || line_dotted_fill_objs_worldpos_widthscreen.Count == 0)
			return;
		if (target == null) return;

		// The screen rectangle, listed in order around the edge, used to clip each dashed segment.
		Vector2 left_bottom = new Vector2(0, 0);
		Vector2 left_top = new Vector2(0, Screen.height);
		Vector2 right_top = new Vector2(Screen.width, Screen.height);
		Vector2 right_bottom = new Vector2(Screen.width, 0);

		for (int i = 0; i < line_dotted_fill_objs_worldpos_widthscreen.Count; i++)
		{
			var info = line_dotted_fill_objs_worldpos_widthscreen[i];
			if (info == null || info.Count < 3)
				continue;

			var worldpos_1 = (Vector3?)info[0];
			var worldpos_2 = (Vector3?)info[1];
			var c = (Color?)info[2];

			if (c.HasValue == false || !worldpos_1.HasValue || !worldpos_2.HasValue)
				continue;

			int w_sp = 4;
			if (info.Count > 3)
			{
				w_sp = (int)info[3];
				if (w_sp <= 0) w_sp = 4;
			}

			// Missing or non-positive gap and dash lengths fall back to 20 screen units each.
			int magin_sp = 20;
			if (info.Count > 4)
			{
				magin_sp = (int)info[4];
				if (magin_sp <= 0) magin_sp = 20;
			}

			int single_sp = 20;
			if (info.Count > 5)
			{
				single_sp = (int)info[5];
				if (single_sp <= 0) single_sp = 20;
			}

			bool change_a = false;
			if (info.Count > 6)//按数量Size 改变获取顺序
			{
				change_a = (bool)info[6];
			}

			GL.Color(GetColor(c.Value, change_a));

			/*只考虑2维--3d二维是在地面也是.x .y*/
			Vector3 p1 = target.WorldMMToScreenPoint(worldpos_1.Value);
			Vector3 p2 = target.WorldMMToScreenPoint(worldpos_2.Value);

			Vector2 screen_p1 = new Vector2(p1.x, p1.y);
			Vector2 screen_p2 = new Vector2(p2.x, p2.y);

			// Segments with no visible piece on screen are skipped entirely; otherwise screen_p1
			// and screen_p2 are replaced by the clipped piece, which may run in the opposite
			// direction to the original segment.
			if (CutLine(ref screen_p1, ref screen_p2, left_bottom, left_top, right_top, right_bottom, target))
			{
				// The clipped start is rebuilt with z = 0, so the projected depth of the endpoint
				// is not carried into the dashes.
				p1 = new Vector3(screen_p1.x, screen_p1.y, 0);

				Vector2 direction = (screen_p2 - screen_p1).normalized;
				Vector2 direction2 = GeometryHelper.Rotate(direction, 90);
				float w_sp_half = w_sp * 0.5f;
				// The clipped length is rounded to whole screen units, and the dash positions
				// below step along it in integers.
				int lenA = Mathf.RoundToInt(Vector3.Distance(screen_p1, screen_p2));
				Vector3 dirA = new Vector3(direction.x, direction.y, 0);
				Vector3 dirB = new Vector3(direction2.x, direction2.y, 0);

				int len = 0;
				// Walks along the line drawing a dash then skipping a gap. Example: lenA 100, dash
				// 20, gap 20 gives dashes 0–20, 40–60 and 80–100, then len becomes 120 and the
				// loop stops; with lenA 50 the dashes are 0–20 and 40–50. Being a do-while, it
				// always emits at least one dash.
				do
				{
					int len1 = len;
					int len2 = len1 + single_sp;

					if (len2 > lenA)
					{
						len2 = lenA;
					}

					Vector3 sp1 = (p1 + dirA * len1 - dirB * w_sp_half);
					Vector3 sp2 = (p1 + dirA * len1 + dirB * w_sp_half);
					Vector3 sp3 = (p1 + dirA * len2 + dirB * w_sp_half);
					Vector3 sp4 = (p1 + dirA * len2 - dirB * w_sp_half);

					Vector3 wp1 = target.ScreenToWorldPointMM(sp1);
					Vector3 wp2 = target.ScreenToWorldPointMM(sp2);
					Vector3 wp3 = target.ScreenToWorldPointMM(sp3);
					Vector3 wp4 = target.ScreenToWorldPointMM(sp4);

					// Every dash takes the start height on its first two corners and the end
					// height on its last two, whatever its position along the line.
					wp1.y = worldpos_1.Value.y;
					wp2.y = worldpos_1.Value.y;
					wp3.y = worldpos_2.Value.y;
					wp4.y = worldpos_2.Value.y;

					GL.Vertex(wp1 / 1000f);
					GL.Vertex(wp2 / 1000f);
					GL.Vertex(wp3 / 1000f);
					GL.Vertex(wp4 / 1000f);

					// The next dash starts one gap past the end of this one.
					len = len2 + magin_sp;
				} while (len < lenA);
			}
		}
	}
	/// <summary>
	/// Clips the segment sp1–sp2 to the screen rectangle given by four corners. It splits the
	/// segment at its crossings with each edge, then keeps the first piece whose midpoint is
	/// strictly inside the screen and whose length is at least 1; returns false with sp1 and sp2
	/// unchanged when no piece qualifies.
	/// </summary>
	private static bool CutLine(ref Vector2 sp1, ref Vector2 sp2, Vector2 screen_p1, Vector2 screen_p2, Vector2 screen_p3, Vector2 screen_p4, GLBase target)
	{
		if (target == null) return false;
		target.temp_draw_screen_line.Clear();
		target.temp_draw_screen_line.Add(new List<Vector2>() { sp1, sp2 });

		// Each edge splits at most one piece, so a segment crossing the screen yields up to five
		// pieces, of which only the inside one passes the midpoint test.
		CutLine(screen_p1, screen_p2, target.temp_draw_screen_line);
		CutLine(screen_p2, screen_p3, target.temp_draw_screen_line);
		CutLine(screen_p3, screen_p4, target.temp_draw_screen_line);
		CutLine(screen_p4, screen_p1, target.temp_draw_screen_line);

		for (int i = 0; i < target.temp_draw_screen_line.Count; i++)
		{
			if (target.temp_draw_screen_line[i] == null)
				continue;
			if (target.temp_draw_screen_line[i].Count != 2)
				continue;
			Vector2 sp_1 = target.temp_draw_screen_line[i][0];
			Vector2 sp_2 = target.temp_draw_screen_line[i][1];
			Vector2 sp_3 = (sp_1 + sp_2) * 0.5f;
			// Testing the midpoint works because splitting at the edges leaves every piece wholly
			// inside or wholly outside the rectangle.
			if (sp_3.x > 0 && sp_3.x < Screen.width &&
				sp_3.y > 0 && sp_3.y < Screen.height && Vector2.Distance(sp_1, sp_2) >= 1)
			{
				target.temp_draw_screen_line.Clear();
				sp1 = sp_1;
				sp2 = sp_2;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Finds the first piece in lines that crosses the edge screen_p1–screen_p2, within the 0.01
	/// tolerance given to the intersection test, and replaces it with the two halves on either side
	/// of the crossing; pieces that do not cross are left as they are.
	/// </summary>
	private static void CutLine(Vector2 screen_p1, Vector2 screen_p2, List<List<Vector2>> lines)
	{
		Vector2 jiaodian = Vector2.zero;
		for (int i = 0; i < lines.Count; i++)
		{
			if (lines[i] == null || lines[i].Count != 2)
				continue;
			Vector2 screen_lp1 = lines[i][0];
			Vector2 screen_lp2 = lines[i][1];
			if (GeometryHelper.CheckSegmentIntersect(screen_lp1, screen_lp2, screen_p1, screen_p2, ref jiaodian, 0.01f))
			{
				// Both halves end at the crossing point, so the second half runs from the piece's
				// far end back towards its start. The new halves are appended before the old piece
				// is removed, which keeps the indices of earlier pieces unchanged.
				lines.Add(new List<Vector2>() { screen_lp1, jiaodian });
				lines.Add(new List<Vector2>() { screen_lp2, jiaodian });
				lines.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// When the pulse flag is set, replaces the alpha with a triangle wave that rises from 0 to 1
	/// over 0.8 seconds, falls back over the next 0.8, and is scaled to a peak of 0.4; the colour's
	/// own alpha is discarded.
	/// </summary>
	private static Color GetColor(Color c, bool change_a)
	{
		if (change_a)
		{
			float dur = 0.8f;
			// Example: at Time.time 1.2 the phase is 1.2, which is past 0.8, so ca = 1 − (1.5 − 1)
			// = 0.5, giving a final alpha of 0.2.
			float ca = Time.time % (dur * 2);
			if (ca < dur)
			{
				ca = ca / dur;
			}
			else
			{
				ca = 1.0f - (ca / dur - 1);
			}
			c.a = ca;
			c.a = c.a * 0.4f;
		}
		return c;
	}
}
