/*
 * Builds a Unity plane mesh for a closed-line area whose template outline is repeated into several
 * copies by info.TakeZhenLie2. SetData attaches the area data and owning PlaneMeshKit, and Init
 * creates the border-line manager and triangulates the unrepeated template for the label centre.
 * Each InitCase rebuild calls GetZhengLieD to measure how every copy is shifted, turned and
 * scaled, then lays out each copy with that transform and either merges the triangles into one
 * mesh, builds jigsaw bricks, or places models. Mirror and Change methods forward to info and then
 * call NotiUpdateTrue on the owner, while Move methods only forward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomCloseLineAreaMesh : CustomPlaneMesh
{
	public CustomCloseLineAreaInfo info { get; protected set; }

	public CustomCloseLineMng line { get; protected set; }

	public void SetData(CustomCloseLineAreaInfo info, PlaneMeshKit kit)
	{
		// Both fields get the same object: infobase is what inherited paths such as
		// InitCaseHaveBusinessModel test, and info is the typed reference the methods here use.
		infobase = info;
		this.info = info;
		SetBelong(kit);
		belong_ = kit;
		// Starts empty; __CreateHQBModel callbacks fill it, one list of controllers per
		// CMeshModel.
		models = new Dictionary<Data.House.Client.CMeshModel, List<ModelGroupCtl>>();
	}

	public override void Init()
	{
		base.Init();
		// Runs after base.Init and before triangulation; InitRoundLine makes the line manager only
		// once, so repeated Init calls reuse it.
		InitRoundLine();
		// Holes are merged under the even-odd rule and handed to the triangulator as a single hole
		// group.
		List<List<Vector2>> playerPolys = PlaneHelper.Cli.UnionEvenOdd(last_template_hole);
		TriangleInfo triangleInfo = PlaneHelper.p2t.GetTrianglesNew(last_template_outs, new List<List<List<Vector2>>> { playerPolys });
		area_singe_points = triangleInfo.points;
		area_singe_ts = triangleInfo.triangles;
		// The label centre comes from the template before any copy transform, so it sits inside
		// the original shape.
		lable_center = GeometryHelper.GetLableCenter(area_singe_points, area_singe_ts);
	}

	/// <summary>
	/// Measures each copy's transform by sending a reference segment through TakeZhenLie2 and
	/// comparing what comes back. The segment starts at the template bounding-box centre and runs
	/// 1000 units along +x, so the copy's length over 1000 is its scale. Example: a returned
	/// segment from (300,100) to (300,2100) with centre (100,100) gives offset (200,0), zoom 2, and
	/// the angle from (0,1) to +x. The lists get one entry per copy index, and center is set to the
	/// template centre.
	/// </summary>
	private void GetZhengLieD(ref global::UnityEngine.Vector2 center, ref global::System.Collections.Generic.List<global::UnityEngine.Vector2> poss, ref global::System.Collections.Generic.List<float> angles, ref global::System.Collections.Generic.List<float> zooms)
	{
		poss = new global::System.Collections.Generic.List<global::UnityEngine.Vector2>();
		angles = new global::System.Collections.Generic.List<float>();
		zooms = new global::System.Collections.Generic.List<float>();
		global::UnityEngine.Vector2 right = global::UnityEngine.Vector2.right;
		global::UnityEngine.Vector2 templateCenter = new global::UnityEngine.Vector2((info.template_minx + info.template_maxx) * 0.5f, (info.template_miny + info.template_maxy) * 0.5f);
		global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::UnityEngine.Vector2>> lines = new global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::UnityEngine.Vector2>> { new global::System.Collections.Generic.List<global::UnityEngine.Vector2> { templateCenter, templateCenter + right * 1000f } };
		global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::UnityEngine.Vector2>>> copies = info.TakeZhenLie2(lines, false);
		for (int i = 0; i < copies.Count; i++)
		{
			// Any copy that does not come back as exactly one two-point segment records no offset,
			// no turn and scale 1, so the list indices keep lining up with the TakeZhenLie2 copy
			// indices that callers use.
			if (copies[i] != null && copies[i] != null && copies[i].Count == 1 && copies[i][0].Count == 2)
			{
				global::UnityEngine.Vector2 segStart = copies[i][0][0];
				global::UnityEngine.Vector2 segEnd = copies[i][0][1];
				float copyZoom = global::UnityEngine.Vector2.Distance(segEnd, segStart) / 1000f;
				global::UnityEngine.Vector2 normalized = (segEnd - segStart).normalized;
				global::UnityEngine.Vector2 copyOffset = segStart - templateCenter;
				float copyAngle = GeometryHelper.AngleFromTo(normalized, right);
				poss.Add(copyOffset);
				angles.Add(copyAngle);
				zooms.Add(copyZoom);
			}
			else
			{
				poss.Add(global::UnityEngine.Vector2.zero);
				angles.Add(0f);
				zooms.Add(1f);
			}
		}
		center = templateCenter;
	}

	/// <summary>
	/// Turns target about center by minus dangle, then shifts it by dpos; when target equals center
	/// the result is center + dpos.
	/// </summary>
	private global::UnityEngine.Vector2 ToZhenLie(global::UnityEngine.Vector2 target, global::UnityEngine.Vector2 center, global::UnityEngine.Vector2 dpos, float dangle)
	{
		global::UnityEngine.Vector2 fromCenter = target - center;
		fromCenter = GeometryHelper.Rotate(fromCenter, 0f - dangle);
		return center + dpos + fromCenter;
	}

	protected override void InitCaseHaveBusinessModel()
	{
		DestroyModels();
		if (!(belong == null) && infobase != null)
		{
			PlaneMeshKit planeMeshKit = belong as PlaneMeshKit;
			if (!(planeMeshKit == null))
			{
				float zoomU = GetZoomU();
				float zoomV = GetZoomV();
				float roatate = GetRoatate();
				float startU = GetStartU();
				float startV = GetStartV();
				// Integer division after rounding counts whole quarter turns: 270.4 gives 3, and
				// 45 gives 0.
				int rota = Mathf.RoundToInt(roatate) / 90;
				float off = offset + planeMeshKit.plane_start_offset;
				global::UnityEngine.Vector2 uv_zero = new global::UnityEngine.Vector2(startU, startV);
				// When this is false, copies still add triangles to the mesh but no model is
				// created for them.
				bool b_isrect = infobase.CheckCanCreateModel();
				// Bounds of zoom_jgg_outs, rounded to integers, give the model width and height
				// before each copy's zoom is applied.
				int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(zoom_jgg_outs));
				int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(zoom_jgg_outs));
				int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(zoom_jgg_outs));
				int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(zoom_jgg_outs));
				CheckCreateProducts(1);
				DestroyHighlightEffect();
				DestroyBricks();
				// The geometry and models are built only inside the material callback, after the
				// existing models, highlight and bricks have been cleared.
				FindMaterailDefault(this, delegate
				{
					List<List<global::UnityEngine.Vector2>> templateOuts = last_template_outs;
					List<List<global::UnityEngine.Vector2>> templateHoles = PlaneHelper.Cli.UnionEvenOdd(last_template_hole);
					global::UnityEngine.Vector2 center = global::UnityEngine.Vector2.zero;
					List<global::UnityEngine.Vector2> poss = null;
					List<float> angles = null;
					List<float> zooms = null;
					GetZhengLieD(ref center, ref poss, ref angles, ref zooms);
					// The copies here and the lists from GetZhengLieD come from the same
					// TakeZhenLie2 call on the same info, so index i refers to the same copy in
					// both.
					List<List<List<global::UnityEngine.Vector2>>> copies = info.TakeZhenLie2(templateOuts, false);
					List<global::UnityEngine.Vector3> mergedVs = new List<global::UnityEngine.Vector3>();
					List<int> mergedTs = new List<int>();
					List<global::UnityEngine.Vector2> mergedUvs = new List<global::UnityEngine.Vector2>();
					for (int i = 0; i < copies.Count; i++)
					{
						List<List<global::UnityEngine.Vector2>> copyOuts = copies[i];
						if (copyOuts == null)
						{
							continue;
						}
						// Identity defaults cover a copy index that has no measured entry.
						global::UnityEngine.Vector2 dpos = global::UnityEngine.Vector2.zero;
						float dangle = 0f;
						float dzoom = 1f;
						if (poss.Count > i)
						{
							dpos = poss[i];
						}
						if (angles.Count > i)
						{
							dangle = angles[i];
						}
						if (zooms.Count > i)
						{
							dzoom = zooms[i];
						}
						// The UV origin is moved into the copy's frame, and the copy's turn is
						// added to the texture rotation, so the pattern follows the copy.
						global::UnityEngine.Vector2 uvStart = ToZhenLie(uv_zero, center, dpos, dangle);
						List<global::UnityEngine.Vector3> copyVs = new List<global::UnityEngine.Vector3>();
						List<int> copyTs = new List<int>();
						List<global::UnityEngine.Vector2> copyUvs = new List<global::UnityEngine.Vector2>();
						__InitMeshJigsawNone(planeMeshKit, off, zoomU, zoomV, roatate + dangle, uvStart.x, uvStart.y, copyOuts, new List<List<List<global::UnityEngine.Vector2>>> { templateHoles }, ref copyVs, ref copyTs, ref copyUvs);
						// Indices from each copy are shifted by the vertices already merged: if
						// the first copy added 4 vertices, the second copy's index 0 becomes 4.
						int count = mergedVs.Count;
						mergedVs.AddRange(copyVs);
						mergedTs.AddRange(GeometryHelper.AddNumber(copyTs, count));
						mergedUvs.AddRange(copyUvs);
						Data.House.Client.CMeshModel firstHQBData = GetFirstHQBData();
						if (!b_isrect)
						{
							continue;
						}
						// The model is centred at the copy's centre, sized from the rounded bounds
						// times the copy's zoom, and turned by minus the copy angle.
						__CreateHQBModel(base.transform, planeMeshKit, firstHQBData, center + dpos, (float)(maxx - minx) * dzoom, (float)(maxy - miny) * dzoom, 0f - dangle, rota, off, delegate(Data.House.Client.CMeshModel c, ModelGroupCtl mt)
						{
							if (mt != null)
							{
								// Several copies can share one CMeshModel, so controllers are
								// appended to its existing list, and null results are dropped.
								if (models.ContainsKey(c))
								{
									models[c].Add(mt);
								}
								else
								{
									models.Add(c, new List<ModelGroupCtl> { mt });
								}
							}
						});
					}
					// One mesh holds all copies; OnUpdateFinish follows only after the mesh is
					// set.
					InitMesh(mergedVs, mergedTs, mergedUvs);
					OnUpdateFinish();
				});
			}
		}
	}

	protected override void InitCaseHaveCustomLight()
	{
		if (belong == null)
		{
			return;
		}
		PlaneMeshKit planeMeshKit = belong as PlaneMeshKit;
		if (!(planeMeshKit == null))
		{
			// The light case uses fixed 1000 by 1000 UV extents with no zoom, rotation or start
			// offset, instead of the configured values.
			length = 1000f;
			width = 1000f;
			float zoomU = 1f;
			float zoomV = 1f;
			float roatate = 0f;
			float startU = 0f;
			float start = 0f;
			float off = offset + planeMeshKit.plane_start_offset;
			global::UnityEngine.Vector2 uv_zero = new global::UnityEngine.Vector2(startU, start);
			CheckCreateProducts(1);
			DestroyModels();
			DestroyBricks();
			List<List<global::UnityEngine.Vector2>> templateOuts = last_template_outs;
			List<List<global::UnityEngine.Vector2>> templateHoles = PlaneHelper.Cli.UnionEvenOdd(last_template_hole);
			global::UnityEngine.Vector2 center = global::UnityEngine.Vector2.zero;
			List<global::UnityEngine.Vector2> poss = null;
			List<float> angles = null;
			List<float> zooms = null;
			GetZhengLieD(ref center, ref poss, ref angles, ref zooms);
			List<List<List<global::UnityEngine.Vector2>>> copies = info.TakeZhenLie2(templateOuts, false);
			List<global::UnityEngine.Vector3> mergedVs = new List<global::UnityEngine.Vector3>();
			List<int> mergedTs = new List<int>();
			List<global::UnityEngine.Vector2> mergedUvs = new List<global::UnityEngine.Vector2>();
			for (int i = 0; i < copies.Count; i++)
			{
				List<List<global::UnityEngine.Vector2>> copyOuts = copies[i];
				if (copyOuts == null)
				{
					continue;
				}
				global::UnityEngine.Vector2 dpos = global::UnityEngine.Vector2.zero;
				float dangle = 0f;
				if (poss.Count > i)
				{
					dpos = poss[i];
				}
				if (angles.Count > i)
				{
					dangle = angles[i];
				}
				global::UnityEngine.Vector2 uvStart = ToZhenLie(uv_zero, center, dpos, dangle);
				List<global::UnityEngine.Vector3> copyVs = new List<global::UnityEngine.Vector3>();
				List<int> copyTs = new List<int>();
				List<global::UnityEngine.Vector2> copyUvs = new List<global::UnityEngine.Vector2>();
				__InitMeshJigsawNone(planeMeshKit, off, zoomU, zoomV, roatate + dangle, uvStart.x, uvStart.y, copyOuts, new List<List<List<global::UnityEngine.Vector2>>> { templateHoles }, ref copyVs, ref copyTs, ref copyUvs);
				int count = mergedVs.Count;
				mergedVs.AddRange(copyVs);
				mergedTs.AddRange(GeometryHelper.AddNumber(copyTs, count));
				mergedUvs.AddRange(copyUvs);
				// InitMesh runs after every copy with the merged lists so far, so the final call
				// carries all copies.
				InitMesh(mergedVs, mergedTs, mergedUvs);
			}
			// Render-model mode sets up its lighting right away; otherwise the mesh waits for the
			// light material before InitMeshLight and OnUpdateFinish.
			if (CheckIsRenderModel())
			{
				DestroyHighlightEffect();
				Not_UNITY_WEBGL_InitRenderCustomLight();
				OnUpdateFinish();
			}
			else
			{
				FindMaterailLight(this, delegate
				{
					InitMeshLight();
					OnUpdateFinish();
				});
			}
		}
	}

	protected override void InitCaseHaveJigsaw()
	{
		if (belong == null)
		{
			return;
		}
		PlaneMeshKit planeMeshKit = belong as PlaneMeshKit;
		if (!(planeMeshKit == null))
		{
			GetZoomU();
			GetZoomV();
			float roatate = GetRoatate();
			float startU = GetStartU();
			float startV = GetStartV();
			global::UnityEngine.Vector2 uv_zero = new global::UnityEngine.Vector2(startU, startV);
			DestroyBricks();
			// The jigsaw is built from the configured type and parameters, and its product count
			// decides how many products CheckCreateProducts prepares.
			jigsaw = JigsawBase.Get((Data.House.Client.JigsawType)GetJigsawType(), GetJigsawPar());
			CheckCreateProducts(jigsaw.GetNeedProductNum());
			DestroyModels();
			DestroyHighlightEffect();
			CheckCreateGapProduct();
			FindMaterailGap(this, delegate
			{
				List<List<global::UnityEngine.Vector2>> templateOuts = last_template_outs;
				global::UnityEngine.Vector2 center = global::UnityEngine.Vector2.zero;
				List<global::UnityEngine.Vector2> poss = null;
				List<float> angles = null;
				List<float> zooms = null;
				GetZhengLieD(ref center, ref poss, ref angles, ref zooms);
				List<List<List<global::UnityEngine.Vector2>>> copies = info.TakeZhenLie2(templateOuts, false);
				List<List<global::UnityEngine.Vector2>> playerPoly = PlaneHelper.Cli.UnionEvenOdd(last_template_hole);
				List<JigsawBase.JigsawInfo> copyInfos = new List<JigsawBase.JigsawInfo>();
				if (jigsaw != null)
				{
					for (int i = 0; i < copies.Count; i++)
					{
						if (copies[i] != null)
						{
							global::UnityEngine.Vector2 dpos = global::UnityEngine.Vector2.zero;
							float dangle = 0f;
							if (poss.Count > i)
							{
								dpos = poss[i];
							}
							if (angles.Count > i)
							{
								dangle = angles[i];
							}
							global::UnityEngine.Vector2 firstPos = ToZhenLie(uv_zero, center, dpos, dangle);
							// Here the copy's turn is subtracted from the layout rotation, while
							// the mesh paths add dangle to the UV rotation.
							JigsawBase.JigsawInfo copyInfo = jigsaw.GetJigsawBricks(copies[i], playerPoly, firstPos, roatate - dangle);
							// Only non-null copies add an entry, so copyInfos can be shorter than
							// copies and its indices need not match copy indices.
							copyInfos.Add(copyInfo);
						}
					}
				}
				InitMeshJigsawGap(copyInfos);
				// Bricks from every copy go through one InitMeshJigsawBricks call, and the lists
				// it returns are passed on to InitMeshJigsawBricksUnio.
				InitMeshJigsawBricks(copyInfos, delegate(List<List<CustomPlaneBrickMesh>> lists)
				{
					InitMeshJigsawBricksUnio(lists);
				});
				OnUpdateFinish();
			});
		}
	}

	protected override void InitCaseNoJigsaw()
	{
		if (belong == null)
		{
			return;
		}
		PlaneMeshKit planeMeshKit = belong as PlaneMeshKit;
		if (planeMeshKit == null)
		{
			return;
		}
		CheckCreateProducts(1);
		DestroyModels();
		DestroyHighlightEffect();
		DestroyBricks();
		// The same layout as the custom-light path, but with the configured UV zoom, rotation and
		// start, inside the default-material callback.
		FindMaterailDefault(this, delegate
		{
			float zoomU = GetZoomU();
			float zoomV = GetZoomV();
			float roatate = GetRoatate();
			float startU = GetStartU();
			float start = GetStartV();
			float off = offset + planeMeshKit.plane_start_offset;
			global::UnityEngine.Vector2 uv_zero = new global::UnityEngine.Vector2(startU, start);
			CheckCreateProducts(1);
			DestroyModels();
			DestroyBricks();
			List<List<global::UnityEngine.Vector2>> templateOuts = last_template_outs;
			List<List<global::UnityEngine.Vector2>> templateHoles = PlaneHelper.Cli.UnionEvenOdd(last_template_hole);
			global::UnityEngine.Vector2 center = global::UnityEngine.Vector2.zero;
			List<global::UnityEngine.Vector2> poss = null;
			List<float> angles = null;
			List<float> zooms = null;
			GetZhengLieD(ref center, ref poss, ref angles, ref zooms);
			List<List<List<global::UnityEngine.Vector2>>> copies = info.TakeZhenLie2(templateOuts, false);
			List<global::UnityEngine.Vector3> mergedVs = new List<global::UnityEngine.Vector3>();
			List<int> mergedTs = new List<int>();
			List<global::UnityEngine.Vector2> mergedUvs = new List<global::UnityEngine.Vector2>();
			for (int i = 0; i < copies.Count; i++)
			{
				List<List<global::UnityEngine.Vector2>> copyOuts = copies[i];
				if (copyOuts == null)
				{
					continue;
				}
				global::UnityEngine.Vector2 dpos = global::UnityEngine.Vector2.zero;
				float dangle = 0f;
				if (poss.Count > i)
				{
					dpos = poss[i];
				}
				if (angles.Count > i)
				{
					dangle = angles[i];
				}
				global::UnityEngine.Vector2 uvStart = ToZhenLie(uv_zero, center, dpos, dangle);
				List<global::UnityEngine.Vector3> copyVs = new List<global::UnityEngine.Vector3>();
				List<int> copyTs = new List<int>();
				List<global::UnityEngine.Vector2> copyUvs = new List<global::UnityEngine.Vector2>();
				__InitMeshJigsawNone(planeMeshKit, off, zoomU, zoomV, roatate + dangle, uvStart.x, uvStart.y, copyOuts, new List<List<List<global::UnityEngine.Vector2>>> { templateHoles }, ref copyVs, ref copyTs, ref copyUvs);
				int count = mergedVs.Count;
				mergedVs.AddRange(copyVs);
				mergedTs.AddRange(GeometryHelper.AddNumber(copyTs, count));
				mergedUvs.AddRange(copyUvs);
				InitMesh(mergedVs, mergedTs, mergedUvs);
			}
			OnUpdateFinish();
		});
	}

	/// <summary>
	/// Creates one model for a CMeshModel and places it on the plane. Every failure (null data,
	/// null com, a componentID that is not a long, unknown component, no object, no ModelGroupCtl)
	/// still invokes callback with a null controller, so the caller hears about each attempt.
	/// Creation is handed to CreateModelDW, which reports back through a delegate.
	/// </summary>
	protected static void __CreateHQBModel(Transform p, PlaneMeshKit k, Data.House.Client.CMeshModel com, global::UnityEngine.Vector2 center, float size_x, float size_y, float angle, int r, float offset, Action<Data.House.Client.CMeshModel, ModelGroupCtl> callback)
	{
		if (com == null)
		{
			callback?.Invoke(com, null);
			return;
		}
		if (com == null || com.com == null)
		{
			callback?.Invoke(com, null);
			return;
		}
		long result = -1L;
		if (!long.TryParse(com.com.componentID, out result))
		{
			callback?.Invoke(com, null);
			return;
		}
		global::BelraDor.BasicComponent basicComponent = SceneInterfaceFunHelper.GetBasicComponent(result);
		if (basicComponent == null)
		{
			callback?.Invoke(com, null);
			return;
		}
		SceneInterfaceFunHelper.CreateModelDW(basicComponent, com.com, delegate(global::UnityEngine.GameObject _obj)
		{
			if (_obj == null)
			{
				callback?.Invoke(com, null);
			}
			else
			{
				ModelGroupCtl modelCtl = _obj.GetComponent<ModelGroupCtl>();
				if (modelCtl == null)
				{
					callback?.Invoke(com, null);
				}
				else
				{
					global::UnityEngine.Vector3 modelPos = k.Vector2ToVector3(center);
					modelPos += k.forward * offset;
					// LookRotation against the plane's forward gives the base facing; the z angle
					// then adds r quarter turns plus angle in degrees.
					global::UnityEngine.Vector3 eulerAngles = global::UnityEngine.Quaternion.LookRotation(-k.forward, k.up).eulerAngles;
					modelCtl.transform.eulerAngles = eulerAngles;
					modelCtl.transform.eulerAngles = new global::UnityEngine.Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z + (float)(r * 90) + angle);
					// Plane coordinates are divided by 1000 when turned into the world position.
					modelCtl.transform.position = modelPos / 1000f;
					// With an odd count of quarter turns the model lies across, so width and
					// height swap: r = 1 with sizes 600 and 300 calls SetSize(300, 600, depth).
					if (r % 2 == 0)
					{
						int depth = Mathf.RoundToInt(modelCtl.zoomThick);
						modelCtl.SetSize(new global::UnityEngine.Vector3(size_x, size_y, depth), true, true);
					}
					else
					{
						int depth = Mathf.RoundToInt(modelCtl.zoomThick);
						modelCtl.SetSize(new global::UnityEngine.Vector3(size_y, size_x, depth), true, true);
					}
					// The model is parented to p only after its world pose and size are set.
					modelCtl.transform.parent = p;
					callback?.Invoke(com, modelCtl);
				}
			}
		}, p);
	}

	/// <summary>
	/// Triangulates one outline set with its hole groups and returns vertices, indices and UVs
	/// through the ref lists. Vertices are lifted into 3D and pushed along the plane's forward by
	/// offset; UVs are computed from the 2D points with this mesh's length and width, and the
	/// triangle order is then adjusted against the forward direction.
	/// </summary>
	protected void __InitMeshJigsawNone(PlaneMeshKit k, float offset, float zu, float zv, float ro, float su, float sv, List<List<global::UnityEngine.Vector2>> outs, List<List<List<global::UnityEngine.Vector2>>> holes_group_need_union_, ref List<global::UnityEngine.Vector3> vs, ref List<int> ts, ref List<global::UnityEngine.Vector2> uvs)
	{
		TriangleInfo trianglesNew = PlaneHelper.p2t.GetTrianglesNew(outs, holes_group_need_union_);
		ts = trianglesNew.triangles;
		vs = k.Vector2ToVector3(trianglesNew.points);
		GeometryHelper.Move(k.GetForward() * offset, vs);
		uvs = PlaneHelper.Plane.GetUV(trianglesNew.points, length, width, zu, zv, ro, su, sv);
		PlaneHelper.Plane.TakePlaneTrianglesSort(vs, k.GetForward(), ref ts);
	}

	private void InitRoundLine()
	{
		// Creates the line manager on a new child object only when none exists, giving it
		// info.lineinfo and this mesh.
		if (!(line != null))
		{
			line = CreateGameObject().AddComponent<CustomCloseLineMng>();
			line.SetData(info.lineinfo, this);
			line.Init();
		}
	}

	/// <summary>
	/// Returns null until Init has created the line manager; FindYangJiao and FindCEdgeBar follow
	/// the same rule.
	/// </summary>
	public Data.House.Client.CHornyLine FindYinJiao()
	{
		if (line == null)
		{
			return null;
		}
		return line.FindYinJiao();
	}

	public Data.House.Client.CHornyLine FindYangJiao()
	{
		if (line == null)
		{
			return null;
		}
		return line.FindYangJiao();
	}

	public Data.House.Client.CEdgeBar FindCEdgeBar()
	{
		if (line == null)
		{
			return null;
		}
		return line.FindCEdgeBar();
	}

	public override List<CustomMesh> FindBortherMesh()
	{
		if (belong != null)
		{
			List<CustomMesh> siblings = new List<CustomMesh>();
			// With a PlaneMeshKit owner the siblings are its zdys_close list; any other non-null
			// owner yields an empty list rather than the base result.
			if (belong is PlaneMeshKit)
			{
				PlaneMeshKit planeMeshKit = belong as PlaneMeshKit;
				if (planeMeshKit != null)
				{
					siblings.AddRange(planeMeshKit.zdys_close);
				}
			}
			return siblings;
		}
		return base.FindBortherMesh();
	}

	/// <summary>
	/// Mirroring changes only the data; the mesh is rebuilt when the owner handles NotiUpdateTrue.
	/// </summary>
	public override void MirrorX(int center)
	{
		if (info == null)
		{
			return;
		}
		info.MirrorX(center);
		if (belong != null)
		{
			belong.NotiUpdateTrue();
		}
	}

	public override void MirrorY(int center)
	{
		if (info == null)
		{
			return;
		}
		info.MirrorY(center);
		if (belong != null)
		{
			belong.NotiUpdateTrue();
		}
	}

	protected override void RefreshLDDLight()
	{
		if (line == null)
		{
			return;
		}
		line.InitLDDLight();
	}

	protected override void RefreshEdgeBarLight()
	{
		if (line == null)
		{
			return;
		}
		line.InitEdgeBarLight();
	}

	public void ChangeCloseLineType(Data.Common.EnumLineType t)
	{
		if (info == null)
		{
			return;
		}
		info.ChangeCloseLineType(t);
		if (belong != null)
		{
			belong.NotiUpdateTrue();
		}
	}

	public void ChangeCloseLineLength(int v)
	{
		if (info == null)
		{
			return;
		}
		info.ChangeCloseLineLength(v);
		if (belong != null)
		{
			belong.NotiUpdateTrue();
		}
	}

	public void ChangeCloseLineWidth(int v)
	{
		if (info == null)
		{
			return;
		}
		info.ChangeCloseLineWidth(v);
		if (belong != null)
		{
			belong.NotiUpdateTrue();
		}
	}

	public void ChangeCloseLineAngle(int v)
	{
		if (info == null)
		{
			return;
		}
		info.ChangeCloseLineAngle(v);
		if (belong != null)
		{
			belong.NotiUpdateTrue();
		}
	}

	public void ChangeCloseLineJX_O(int v)
	{
		if (info == null)
		{
			return;
		}
		info.ChangeCloseLineJX_O(v);
		if (belong != null)
		{
			belong.NotiUpdateTrue();
		}
	}

	public void ChangeCloseLineJX_ZDBX_Num(int v)
	{
		if (info == null)
		{
			return;
		}
		info.ChangeCloseLineJX_ZDBX_Num(v);
		if (belong != null)
		{
			belong.NotiUpdateTrue();
		}
	}

	/// <summary>
	/// Unlike the Change methods, the Move methods do not call NotiUpdateTrue on the owner.
	/// </summary>
	public void MoveCloseLineLength(global::UnityEngine.Vector2 w_point_mm)
	{
		if (info != null)
		{
			info.MoveCloseLineLength(w_point_mm);
		}
	}

	public void MoveCloseLineWidth(global::UnityEngine.Vector2 w_point_mm)
	{
		if (info != null)
		{
			info.MoveCloseLineWidth(w_point_mm);
		}
	}

	public void MoveCloseLineJX_O(global::UnityEngine.Vector2 w_point_mm)
	{
		if (info != null)
		{
			info.MoveCloseLineJX_O(w_point_mm);
		}
	}

	/// <summary>
	/// Returns false when no data is attached; otherwise returns whatever info.Rotate reports.
	/// </summary>
	public bool Rotate()
	{
		if (info == null)
		{
			return false;
		}
		return info.Rotate();
	}

	/// <summary>
	/// Returns null when no data is attached; otherwise returns the area data from info.Copy for
	/// the given shift.
	/// </summary>
	public Data.House.Client.CPlaneCustomCloseLineArea Copy(global::UnityEngine.Vector2 dpos)
	{
		if (info == null)
		{
			return null;
		}
		return info.Copy(dpos);
	}
}
