/*
 * Builds and edits a closed decorative line inside an area mesh. InitLine turns the stored line
 * type and parameter string into a template outline. It then either repeats that outline through a
 * ZhenLieInfo array or places one copy at the template centre, storing each copy with its edge-bar
 * offset outlines as a NewAreaZLSinge. InitRoundDoffset derives a start depth and a depth span
 * from the area and its parent. InitRoundAllInfo closes each copy's outline, cuts it against the
 * kit's holes and lifts the results into 3D, so it needs both earlier methods to have run, and
 * InitRound builds the round mesh from those paths. The editing methods change the template line
 * and write its parameter string back into the stored data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.House;
using Data.House.Client;
using Data.Info;

public class NewCustomCloseLineMng : NewCustomLineMng
{
	/// <summary>
	/// Set by InitRoundDoffset when the parent depth is not beyond this area's depth;
	/// InitRoundAllInfo then reverses each closed outline before cutting it.
	/// </summary>
	private bool b_path_need_everse;
	private LineClose template_line { get; set; }
	private List<Vector2> template_paths { get; set; }
	/// <summary>
	/// Bounds of the single untransformed template outline, set only by InitTemplateBounds.
	/// </summary>
	protected float template_minx { get; set; }
	protected float template_maxx { get; set; }
	protected float template_miny { get; set; }
	protected float template_maxy { get; set; }
	/// <summary>
	/// Array layout built in InitLine; it stays null when the area data has no zl, and the rotate
	/// and mirror edits then skip it.
	/// </summary>
	private ZhenLieInfo zhenlie { get; set; }
	/// <summary>
	/// One entry per placed copy of the template; InitLine recreates it empty on every call.
	/// </summary>
	private List<NewCustomPlaneMesh.NewAreaZLSinge> singes { get; set; }
	/// <summary>
	/// Bounds over the points of all copies together; InitLine fills them only when the owning area
	/// mesh and its kit are found.
	/// </summary>
	protected float template_minx_zl { get; set; }
	protected float template_maxx_zl { get; set; }
	protected float template_miny_zl { get; set; }
	protected float template_maxy_zl { get; set; }

	public void InitLine()
	{
		// Replaced before any early return, so after a failed InitLine the list is empty rather
		// than stale.
		singes = new List<NewCustomPlaneMesh.NewAreaZLSinge>();

		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null)
		{
			return;
		}
		EdgeBarProfileBase b = null;
		// The profile is fetched only when the data says an edge bar exists; its width later sets
		// the inner and outer offset outlines.
		if (c.CheckEdgebar())
		{
			b = EdgeBarProfileBase.Get(c.GetEdgeBarProfileType(), c.GetEdgeBarProfileParString());
		}

		DCloseLine dclose = c.GetLine();
		if (dclose == null)
		{
			return;
		}
		template_line = LineClose.Get((EnumLineType)dclose.GetLineType(), dclose.GetLineParString());
		template_paths = template_line.GetPaths();
		InitTemplateBounds();

		// Copies are built only when both the owning area mesh and its kit exist; otherwise singes
		// stays empty and the _zl bounds keep their old values.
		NewCustomCloseLineAreaMesh areamesh = this.GetBelong<NewCustomCloseLineAreaMesh>();
		if (areamesh != null && areamesh.GetBelong<NewPlaneMeshKit>() != null)
		{
			CPlaneCustomCloseLineArea area_mng_data = areamesh.GetDataRef<CPlaneCustomCloseLineArea>();
			if (area_mng_data != null && area_mng_data.zl != null)
			{
				// Centre of the template box: x from 0 to 400 and y from 100 to 300 give (200,
				// 200), with w 400 and h 200.
				Vector2 move_dis = new Vector2((template_minx + template_maxx) * 0.5f , (template_miny + template_maxy) * 0.5f);
				int w = Mathf.RoundToInt(template_maxx - template_minx);
				int h = Mathf.RoundToInt(template_maxy - template_miny);
				Vector2 blwidth = Vector2.right;

				// The second list is a three-point marker carried through the array with the path:
				// the centre, a point 1000 along +X from it, and the area's start UV. After
				// transformation these give each copy's position, orientation and UV anchor.
				var ps2 = new List<List<Vector2>>()
				{
					template_paths,
					new List<Vector2>()
					{
						move_dis,
						move_dis + blwidth * 1000f,
						areamesh.GetStartUV()
					}
				};

				zhenlie = new ZhenLieInfo(this, area_mng_data.zl,
					ps2, move_dis, w, h);

				var temps = zhenlie.GetPolygons2(false);
				for (int i = 0; i < temps.Count; i++)
				{
					// Each result must hold the transformed path and the transformed marker; any
					// other shape is skipped.
					if (temps[i] == null ||  temps[i].Count != 2)
					{
						continue;
					}
					List<Vector2> path = temps[i][0];
					List<Vector2> pls = temps[i][1];
					if (path == null||pls == null || pls.Count != 3)
					{
						continue;
					}
					Vector2 basePos = pls[0], curpos = pls[1], clickpos = pls[2];

					// Direction from the moved centre to the moved +X marker is the copy's rotated
					// X axis.
					Vector2 c_preve = (curpos - basePos).normalized;
					Vector2 t_preve = basePos - move_dis;
					// Angle of the copy's transformed +X axis back to +X, so a copy rotated by 90
					// degrees gives 270: the rotation negated, which the users of dangle take off.
					float angle = GeometryHelper.AngleFromTo(c_preve, blwidth);
					List<List<Vector2>> originals = new List<List<Vector2>>() { path };
					Vector2 t = clickpos;

					NewCustomPlaneMesh.NewAreaZLSinge kk = null;
					if (b != null)
					{
						// Half the bar width goes on each side: the negative offset shrinks the
						// path inward and the positive one grows it outward, so a bar 40 wide
						// gives offsets of -20 and +20.
						float finaleyOffsetDistance = b.GetX() * 0.5f;
						List<List<Vector2>> p1_i = PlaneHelper.Cli.Offset(originals, -finaleyOffsetDistance);
						List<List<Vector2>> p2_o = PlaneHelper.Cli.Offset(originals, finaleyOffsetDistance);

						kk = new NewCustomPlaneMesh.NewAreaZLSinge(path, basePos, clickpos, angle, p1_i, p2_o, null);
					}
					else
					{
						kk = new NewCustomPlaneMesh.NewAreaZLSinge(path, basePos, clickpos, angle, null, null, null);
					}
					singes.Add(kk);
				}

				//1.路径  2. 起始点 偏移点
				if (ps2.Count == 2)
				{
					// The marker is dropped only after GetPolygons2 has used it, so ps2 and each
					// item's polygon are left with just the outline.
					ps2.RemoveAt(1);
				}
				for (int i = 0; i < zhenlie.items.Count; i++)
				{
					ZhenLieItemInfo it = zhenlie.items[i];
					if (it != null && it.polygon != null && it.polygon.Count == 2)
					{
						it.polygon.RemoveAt(1);
					}
				}
			}
			else
			{
				// Without an array, one copy sits at the template centre with angle 0 and the
				// start UV as its anchor.
				Vector2 move_dis = new Vector2((template_minx + template_maxx) * 0.5f, (template_miny + template_maxy) * 0.5f);
				NewCustomPlaneMesh.NewAreaZLSinge kk = null; 

				if (b != null)
				{
					float finaleyOffsetDistance = b.GetX() * 0.5f;
					List<List<Vector2>> originals = new List<List<Vector2>>() { template_paths };
					List<List<Vector2>> p1_i = PlaneHelper.Cli.Offset(originals, -finaleyOffsetDistance);
					List<List<Vector2>> p2_o = PlaneHelper.Cli.Offset(originals, finaleyOffsetDistance);

					kk = new NewCustomPlaneMesh.NewAreaZLSinge(template_paths, move_dis, areamesh.GetStartUV(), 0, p1_i, p2_o, null);
				}
				else
				{
					kk = new NewCustomPlaneMesh.NewAreaZLSinge(template_paths, move_dis, areamesh.GetStartUV(), 0, null, null, null);
				}
				singes.Add(kk);

			}
			// Union box of all copies' current outlines, later read through GetCurentMinXZL and
			// the related getters.
			List<Vector2> all = new List<Vector2>();
			for (int i = 0; i < singes.Count; i++)
			{
				if (singes[i] != null && singes[i].curent_pol != null)
				{
					all.AddRange(singes[i].curent_pol);
				}
			}

			template_minx_zl = GeometryHelper.GetMinX(all);
			template_maxx_zl = GeometryHelper.GetMaxX(all);
			template_miny_zl = GeometryHelper.GetMinY(all);
			template_maxy_zl = GeometryHelper.GetMaxY(all);

			all.Clear();
		}

	}
	/// <summary>
	/// Sets start_offset to the smaller of the two depths and d_offset to the gap between them. The
	/// parent depth is the belonging area's offset, or the kit's minimum offset when that area is
	/// missing or is the root. Area 20 with parent 50 gives start 20, d 30 and no reversal; area 50
	/// with parent 20 gives start 20, d -30, reversal, then d 30.
	/// </summary>
	public void InitRoundDoffset()
	{
		NewCustomCloseLineAreaMesh areamesh = this.GetBelong<NewCustomCloseLineAreaMesh>();
		if (areamesh == null)
		{
			return;
		}
		NewPlaneMeshKit kit = areamesh.GetBelong<NewPlaneMeshKit>();

		d_offset = 0;
		start_offset = 0;
		int start_offset_t = areamesh.GetOffset();
		int d_offset_t = kit.GetMinOffset();
		NewCustomPlaneMesh xx = areamesh.GetBelongArea();
		if (xx != null && !(xx is NewCustomRootPlaneMesh))
		{
			d_offset_t = xx.GetOffset();
		}

	
		start_offset = Mathf.Min(start_offset_t, d_offset_t);
		d_offset = d_offset_t - start_offset_t;

		
		// A gap of zero also sets reversal, but InitRound then declines to build the round.
		if (d_offset <= 0)
		{
			b_path_need_everse = true;
		}
		else
		{
			b_path_need_everse = false;
		}

		d_offset = Mathf.Abs(d_offset);
	}

	/// <summary>
	/// Reads singes from InitLine, and the reversal flag and start_offset from InitRoundDoffset. It
	/// writes paths and the eight prve_/next_ lists of the base class.
	/// </summary>
	public void InitRoundAllInfo()
	{
		NewCustomCloseLineAreaMesh areamesh =this.GetBelong<NewCustomCloseLineAreaMesh>();
		if (areamesh == null)
		{
			return;
		}
		NewPlaneMeshKit kit = areamesh.GetBelong<NewPlaneMeshKit>();
		if (kit == null)
		{
			return;
		}
		List<List<Vector2>> polygons = new List<List<Vector2>>();

		for (int i = 0; i < singes.Count; i++)
		{
			if (singes[i] != null && singes[i].curent_pol != null)
			{
				List<Vector2> t = new List<Vector2>();
				t.AddRange(singes[i].curent_pol);
				// Fewer than three points cannot form a polygon.
				if (t.Count < 3)
				{
					continue;
				}

				// Repeats the first point to close the ring, so Count-2 below is the last distinct
				// vertex.
				t.Add(t[0]);
				if (b_path_need_everse)
				{
					t.Reverse();
				}
				
				polygons.Add(t);
			}
		}

		List<List<Vector2>> all_path = new List<List<Vector2>>();
		List<Vector2> prve_round = new List<Vector2>();
		List<Vector2> next_round = new List<Vector2>();
		List<Vector2> prve_yinjiao = new List<Vector2>();
		List<Vector2> next_yinjiao = new List<Vector2>();
		List<Vector2> prve_yangjiao = new List<Vector2>();
		List<Vector2> next_yangjiao = new List<Vector2>();
		List<Vector2> prve_ebline = new List<Vector2>();
		List<Vector2> next_ebline = new List<Vector2>();
		// Holes from every key are merged into one list, and each outline is cut against all of
		// them.
		Dictionary<object, List<List<Vector2>>> hole2dic = kit.GetDWHole2Dic();
		List<List<Vector2>> hole2 = new List<List<Vector2>>();
		if (hole2dic != null)
		{
			foreach (var k in hole2dic)
			{
				if (k.Value != null)
				{
					hole2.AddRange(k.Value);
				}
			}
		}

		for (int i = 0; i < polygons.Count; i++)
		{
			List<Vector2> points = polygons[i];

			if (points != null && points.Count >= 3)
			{
				// Neighbours of the closing vertex: the last distinct vertex before it and the
				// second vertex after it, passed as start and end for every line kind. points[1]
				// is widened to Vector3 with z 0.
				Vector2 startPointProjection = points[points.Count - 2];
				Vector3 endPoint = points[1];
				//开始切割任务到临近区域
				PathLineCut.TakePathInfo(hole2, points, all_path,
					startPointProjection, endPoint,
					prve_yinjiao, next_yinjiao, startPointProjection, endPoint,
					prve_yangjiao, next_yangjiao, startPointProjection, endPoint,
					prve_round, next_round,
						startPointProjection, endPoint,
					prve_ebline, next_ebline);
			}
		}

		// The kit converts plane coordinates to 3D. All nine lists are then shifted along the
		// kit's forward axis by start_offset, so they sit at the nearer of the two depths.
		paths = kit.Vector2ToVector3(all_path);
		this.prve_round = kit.Vector2ToVector3(prve_round);
		this.next_round = kit.Vector2ToVector3(next_round);
		this.prve_yinjiao = kit.Vector2ToVector3(prve_yinjiao);
		this.next_yinjiao = kit.Vector2ToVector3(next_yinjiao);
		this.prve_yangjiao = kit.Vector2ToVector3(prve_yangjiao);
		this.next_yangjiao = kit.Vector2ToVector3(next_yangjiao);
		this.prve_ebline = kit.Vector2ToVector3(prve_ebline);
		this.next_ebline = kit.Vector2ToVector3(next_ebline);


		float m_offset = (start_offset);
		GeometryHelper.Move(kit.GetForward() * (m_offset), paths);
		GeometryHelper.Move(kit.GetForward() * (m_offset), this.prve_round);
		GeometryHelper.Move(kit.GetForward() * (m_offset), this.next_round);
		GeometryHelper.Move(kit.GetForward() * (m_offset), this.prve_yinjiao);
		GeometryHelper.Move(kit.GetForward() * (m_offset), this.next_yinjiao);
		GeometryHelper.Move(kit.GetForward() * (m_offset), this.prve_yangjiao);
		GeometryHelper.Move(kit.GetForward() * (m_offset), this.next_yangjiao);
		GeometryHelper.Move(kit.GetForward() * (m_offset), this.prve_ebline);
		GeometryHelper.Move(kit.GetForward() * (m_offset), this.next_ebline);
	}
	/// <summary>
	/// Enumerable.Min throws on an empty sequence, so template_paths needs at least one point; a
	/// null list leaves the previous bounds in place.
	/// </summary>
	protected void InitTemplateBounds()
	{
		if (template_paths == null)
		{
			return;
		}

		template_minx = template_paths.Min(v => v.x);
		template_maxx = template_paths.Max(v => v.x);
		template_miny = template_paths.Min(v => v.y);
		template_maxy = template_paths.Max(v => v.y);
	}

	protected override void InitRound()
	{
		CPlaneCustomRound round_data = GetDataRef<CPlaneCustomRound>();

		// Checks run in order, and the first failure breaks out and removes both round meshes. A
		// d_offset of 0 means there is no depth step, and paths needs a first outline of at least
		// two points.
		bool b_can_creat = true;
		do
		{
			if (round_data == null)
			{
				b_can_creat = false;
				break;
			}
			if (round_data.round == null)
			{
				b_can_creat = false;
				break;
			}
			if (round_data.round.plane == null)
			{
				b_can_creat = false;
				break;
			}
			if (this.profile == null)
			{
				b_can_creat = false;
				break;
			}
			if (d_offset == 0)
			{
				b_can_creat = false;
				break;
			}
			if (template_line == null)
			{
				b_can_creat = false;
				break;
			}
			if (paths == null)
			{
				b_can_creat = false;
				break;
			}
			if (paths.Count < 1)
			{
				b_can_creat = false;
				break;
			}
			if (paths[0].Count < 2)
			{
				b_can_creat = false;
				break;
			}
		} while (false);

		if (!b_can_creat)
		{
			//此处是多边形不支持阴性线条  因为阴线在圆角上造成不连续性
			//有其他造型与其重叠，因为重叠导致套线不连续
			NewMngBase.DestroyGameObject<NewRoundMesh>(ref round);
			NewMngBase.DestroyGameObject<NewRoundLightMesh>(ref roundlight);
			return;
		}

		// The round mesh is created or refreshed from the round plane data. The light mesh exists
		// only alongside a built round mesh and only when the data asks for it.
		NewMngBase.InitCreateDeleteDataMeshMngByData(this, ref round, round_data.round.plane);
		
		if (round != null)
		{
			round.Init();

			if (round_data.CheckHaveLightWith())
			{
				NewMngBase.InitCreateDeleteDataMeshMngByData(this, ref roundlight, round_data.round.plane);
				if (roundlight != null)
				{
					roundlight.Init();
				}
			}
			else
			{
				NewMngBase.DestroyGameObject<NewRoundLightMesh>(ref roundlight);
			}
		}
	}
    



	public ZhenLieInfo GetZhenLieInfo()
	{
		return zhenlie;
	}
	public LineClose GetLine()
	{
		return template_line;
	}
	/// <summary>
	/// Bounds of the single template, not of its copies.
	/// </summary>
	public float GetTemplateMinX()
	{
		return template_minx;
	}
	public float GetTemplateMaxX()
	{
		return template_maxx;
	}
	public float GetTemplateMinY()
	{
		return template_miny;
	}
	public float GetTemplateMaxY()
	{
		return template_maxy;
	}
	public List<NewCustomPlaneMesh.NewAreaZLSinge> GetSinges()
	{
		return singes;
	}
	/// <summary>
	/// Union bounds of all copies, as computed at the end of InitLine.
	/// </summary>
	public float GetCurentMinXZL()
	{
		return template_minx_zl;
	}
	public float GetCurentMaxXZL()
	{
		return template_maxx_zl;
	}
	public float GetCurentMinYZL()
	{
		return template_miny_zl;
	}
	public float GetCurentMaxYZL()
	{
		return template_maxy_zl;
	}



	#region 编辑piangy器


	//只支持移动端 不支持图纸
	public void Move(Vector2 dpos)
	{
		// Every edit below follows one pattern: change template_line, then store its parameter
		// string in the data. Singes, zhenlie outlines and the cached bounds are not rebuilt here;
		// only InitLine recomputes them.
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.Move(dpos);
		c.ChangeParString(template_line.par_str);
	}

	public void RotateByCtrlPoint(Vector2 w_point_mm)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		// Unlike Rotate(c, angle) and the mirrors, this does not update zhenlie.
		template_line.RotateByCtrlPoint(w_point_mm);
		c.ChangeParString(template_line.par_str);
	}

	//只支持移动端 不支持图纸
	public void Rotate(Vector2 c, int angle)
	{
		CPlaneCustomCloseLine c1 = GetDataRef<CPlaneCustomCloseLine>();
		if (c1 == null || template_line == null)
		{
			return;
		}

		template_line.Rotate(c, angle);
		c1.ChangeParString(template_line.par_str);
		// The array layout is rotated too, so the copies follow the template.
		if (zhenlie != null)
		{
			zhenlie.Rotate();
		}
	}

	//只支持移动端 不支持图纸
	public void MirrorX(int center)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.MirrorX(center);
		c.ChangeParString(template_line.par_str);
		if (zhenlie != null)
		{
			zhenlie.MirrorX();
		}
	}
	//只支持移动端 不支持图纸
	public void MirrorY(int center)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.MirrorY(center);
		c.ChangeParString(template_line.par_str);
		if (zhenlie != null)
		{
			zhenlie.MirrorY();
		}
	}

	//此处命令_嵌线样式
	public void ChangeCloseLineType(EnumLineType t)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null)
		{
			return;
		}


		// Only the type is stored and template_line is untouched, which is why there is no null
		// check on it.
		c.ChangeLineType(t);
	}

	//嵌线调整样式长度
	public void ChangeCloseLineLength(int v)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.ChangeCloseLineLength(v);
		c.ChangeParString(template_line.par_str);
	}

	//其他的编辑 _图标移动样式
	public void ChangeCloseLineWidth(int v)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.ChangeCloseLineWidth(v);
		c.ChangeParString(template_line.par_str);
	}

	//嵌线调整样式角度
	public void ChangeCloseLineAngle(int v)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.ChangeCloseLineAngle(v);
		c.ChangeParString(template_line.par_str);
	}

	//嵌线 调整样式 外部大小
	public void ChangeCloseLineJX_O(int v)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.ChangeCloseLineJX_O(v);
		c.ChangeParString(template_line.par_str);
	}
	public void ChangeCloseLineJX_ZDBX_Num(int v)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.ChangeCloseLineJX_ZDBX_Num(v);
		c.ChangeParString(template_line.par_str);
	}
	public void MoveCloseLineLength(Vector2 w_point_mm)
	{
		if (template_line == null)
		{
			return;
		}
		Vector2 up = template_line.up,
			dwon = template_line.down;
		// The distance is doubled and rounded: a handle 150.4 mm away gives 300.8, stored as 301.
		int v = Mathf.RoundToInt
		(GeometryHelper.GetDistance(up, dwon, w_point_mm) * 2);

		ChangeCloseLineLength(v);
	}
	public void MoveCloseLineWidth(Vector2 w_point_mm)
	{
		if (template_line == null)
		{
			return;
		}
		Vector2 left = template_line.left,
			right = template_line.right;
		int v = Mathf.RoundToInt
		(GeometryHelper.GetDistance(left, right, w_point_mm) * 2);

		ChangeCloseLineWidth(v);
	}
	public void MoveCloseLineJX_O(Vector2 w_point_mm)
	{
		if (template_line == null)
		{
			return;
		}

		// The distance from the centre is used as is, not doubled: 120.6 becomes 121.
		int v = Mathf.RoundToInt(UnityEngine.Vector2.Distance(template_line.center, w_point_mm));

		ChangeCloseLineJX_O(v);
	}


	//只支持移动端 不支持图纸 ((((危险 调用前必须创建压线数据
	public bool Rotate()
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return false;
		}

		// Fixed 45-degree step; the method returns false when the data or template is missing, so
		// the caller can tell nothing changed.
		template_line.Rotate(45);
		c.ChangeParString(template_line.par_str);

		return true;
	}

	public override void StretchMaxY(float min, float max, float d)
	{
		// These overrides ignore min and max and forward only the delta d.
		StretchMaxY(d);
	}

	public override void StretchMinY(float min, float max, float d)
	{
		StretchMinY(d);
	}

	public override void StretchMinX(float min, float max, float d)
	{
		StretchMinX(d);
	}

	public override void StretchMaxX(float min, float max, float d)
	{
		StretchMaxX(d);
	}



	public void StretchMaxY(float d)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.StretchMaxY(d);
		c.ChangeParString(template_line.par_str);
	}

	public void StretchMinY(float d)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.StretchMinY(d);
		c.ChangeParString(template_line.par_str);
	}

	public void StretchMinX(float d)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.StretchMinX(d);
		c.ChangeParString(template_line.par_str);
	}

	public void StretchMaxX(float d)
	{
		CPlaneCustomCloseLine c = GetDataRef<CPlaneCustomCloseLine>();
		if (c == null || template_line == null)
		{
			return;
		}

		template_line.StretchMaxX(d);
		c.ChangeParString(template_line.par_str);
	}


	#endregion
}
