/*
 * Builds a decorative strip mesh by sweeping a cross-section profile along an open or closed line
 * that a child line manager owns. Init runs a fixed order: it reads the profile and picks the line
 * manager from the data, builds the single and arrayed line paths, and prepares the ZhenLieInfo
 * from the template bounds. The mesh is built only once the default material has been found.
 * InitMesh then sweeps the profile along the manager's 3D paths and also keeps flat 2D footprint
 * polygons per side key, replicated through TakeZhenLie2. Edit calls either write into the
 * CPlaneCustomPX data or are forwarded to the line manager and the ZhenLieInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewPlaneCustomPXMesh : NewPlanePathMesh {
	/// <summary>
	/// Holds either an open-line or a closed-line manager, or null when the data has neither;
	/// almost every geometric call is forwarded to it and silently does nothing while it is null.
	/// </summary>
	private NewPlaneCustomPXLineMng line;
	public PXProfileBase profile { get; private set; }
	private Data.Info.ZhenLieInfo zhenlie { get; set; }
	/// <summary>
	/// Filled by InitMesh with one entry per key of the line's template_dic_paths2 (keys 0, -1 and
	/// 1 are handled), holding the flat polygons covered by the profile width around each template
	/// path.
	/// </summary>
	public Dictionary<int, List<List<Vector2>>> template_dic_paths2_offsetpol { get; protected set; }
	/// <summary>
	/// Same keys as template_dic_paths2_offsetpol, but each entry is the result of TakeZhenLie2 on
	/// those polygons, so it holds one polygon set per arrayed copy.
	/// </summary>
	public Dictionary<int, List<List<List<Vector2>>>> template_dic_paths2_zl_offsetpol { get; protected set; }
	/// <summary>
	/// The steps depend on each other: the ZhenLieInfo needs the line's template paths and bounds,
	/// and InitZhenLieLinePath needs the ZhenLieInfo to exist.
	/// </summary>
	public override void Init() {
		InitProfile();
		InitLineInfo();
		InitSingeLinePath();
		InitZhenLie();
		InitZhenLieLinePath();
		CheckCreateProducts(1);
		// InitMesh runs inside this callback, so mesh building waits until the material lookup
		// calls back.
		NewCustomMesh.FindMaterailDefault(this, () => {
			InitMesh();
		});
	}
	private void InitProfile() {
		// The profile is rebuilt from the data's type and parameter string, so width and height
		// edits become visible only after Init runs again.
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return; }
		profile = PXProfileBase.Get(idata.type, idata.par_string);
	}
	/// <summary>
	/// An open line in the data wins over a closed one. If the current manager is the other kind,
	/// it is destroyed first so that a manager of the right type can be created or refreshed from
	/// the data.
	/// </summary>
	protected void InitLineInfo() {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return; }
		if (idata.ol != null) {
			NewPlaneCustomPXOpenLineMng so_ol = line as NewPlaneCustomPXOpenLineMng;
			if (so_ol == null) { NewMngBase.DestroyGameObject(ref line); }
			NewMngBase.InitCreateDeleteDataMngByData(this, ref so_ol, idata.ol);
			line = so_ol;
		} else if (idata.cl != null) {
			NewPlaneCustomPXCloseLineMng so_cl = line as NewPlaneCustomPXCloseLineMng;
			if (so_cl == null) { NewMngBase.DestroyGameObject(ref line); }
			NewMngBase.InitCreateDeleteDataMngByData(this, ref so_cl, idata.cl);
			line = so_cl;
		} else {
			line = null;
		}
	}
	protected void InitSingeLinePath() {
		if (line == null) { return; }
		line.InitSingeLinePath();
	}
	protected void InitZhenLie() {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return; }
		if (line == null) { return; }
		// The ZhenLieInfo gets the template bounding box as a centre and size; for example minx 0,
		// maxx 100, miny 20, maxy 60 gives centre (50, 40), width 100 and height 40.
		zhenlie = new Data.Info.ZhenLieInfo(this, idata.zl, line.template_paths2,
			new Vector2((line.template_minx + line.template_maxx) / 2, (line.template_miny + line.template_maxy) / 2),
			line.template_maxx - line.template_minx, line.template_maxy - line.template_miny);
	}
	protected void InitZhenLieLinePath() {
		if (line == null) { return; }
		line.InitZhenLieLinePath();
	}
	/// <summary>
	/// This overload collects the inputs and hands them to the inherited InitMesh overload. It then
	/// rebuilds both footprint dictionaries from scratch, so results from an earlier run are
	/// replaced.
	/// </summary>
	protected void InitMesh() {
		NewPlaneMeshKit kit = this.GetBelong<NewPlaneMeshKit>(); if (kit == null) { return; }
		if (line == null) { return; }
		forward = kit.GetForward();
		Dictionary<int, List<List<Vector3>>> dic3_paths3 = line.GetPaths3();
		Dictionary<int, List<Vector3>> dic_prves3 = line.GetPathPrve3();
		Dictionary<int, List<Vector3>> dic_nexts3 = line.GetPathNext3();
		// If any of the three path dictionaries is missing, nothing is built and the footprint
		// dictionaries keep their previous contents.
		if (dic3_paths3 == null || dic_prves3 == null || dic_nexts3 == null) { return; }
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>();
		if (idata == null) { return; }
		PXProfileBase pro = profile;
		if (pro == null) { return; }
		List<List<Vector2>> paths = pro.GetPaths();
		List<List<Vector2>> paths_pol = pro.GetPathsClosePol();
		float x = pro.GetX();
		// The profile width x is used both for the sweep and as the offset distance of the
		// footprints below.
		InitMesh(dic3_paths3, paths, paths_pol, dic_prves3, dic_nexts3, x, CheckIsReverse());
		if (line != null) {
			template_dic_paths2_offsetpol = new();
			template_dic_paths2_zl_offsetpol = new();
			bool cn = CheckIsReverse();
			if (line is NewPlaneCustomPXOpenLineMng) {
				// For an open line, each path becomes one closed outline: an offset copy joined to
				// a reversed second edge. Key 0 centres the band, for example x = 20 gives edges
				// at +10 and -10. Keys -1 and 1 place a full-width band on one side of the path.
				foreach (var ie in line.template_dic_paths2) {
					int key = ie.Key;
					List<List<Vector2>> list = ie.Value;
					if (list == null) { continue; }
					List<List<Vector2>> tar_list2 = new();
					for (int j = 0; j < list.Count; j++) {
						if (list[j] == null) { continue; }
						if (cn) {
							// When CheckIsReverse is true, the offset signs for keys -1 and 1 are
							// swapped compared with the other branch, so the band falls on the
							// opposite side; key 0 is symmetric and unchanged.
							if (key == 0) {
								List<Vector2> tar1 = GeometryHelper.OffsetPathOnly(list[j], +x / 2);
								List<Vector2> tar2 = GeometryHelper.OffsetPathOnly(list[j], -x / 2);
								tar2.Reverse();
								tar1.AddRange(tar2);
								tar_list2.Add(tar1);
							} else if (key == -1) {
								List<Vector2> tar1 = GeometryHelper.OffsetPathOnly(list[j], +x);
								List<Vector2> tar2 = new List<Vector2>(); tar2.AddRange(list[j]); tar2.Reverse();
								tar1.AddRange(tar2);
								tar_list2.Add(tar1);
							} else if (key == 1) {
								List<Vector2> tar1 = GeometryHelper.OffsetPathOnly(list[j], -x);
								List<Vector2> tar2 = new List<Vector2>(); tar2.AddRange(list[j]); tar2.Reverse();
								tar1.AddRange(tar2);
								tar_list2.Add(tar1);
							}
						} else {
							if (key == 0) {
								List<Vector2> tar1 = GeometryHelper.OffsetPathOnly(list[j], +x / 2);
								List<Vector2> tar2 = GeometryHelper.OffsetPathOnly(list[j], -x / 2);
								tar2.Reverse();
								tar1.AddRange(tar2);
								tar_list2.Add(tar1);
							} else if (key == -1) {
								List<Vector2> tar1 = GeometryHelper.OffsetPathOnly(list[j], -x);
								List<Vector2> tar2 = new List<Vector2>(); tar2.AddRange(list[j]); tar2.Reverse();
								tar1.AddRange(tar2);
								tar_list2.Add(tar1);
							} else if (key == 1) {
								List<Vector2> tar1 = GeometryHelper.OffsetPathOnly(list[j], +x);
								List<Vector2> tar2 = new List<Vector2>(); tar2.AddRange(list[j]); tar2.Reverse();
								tar1.AddRange(tar2);
								tar_list2.Add(tar1);
							}
						}
					}
					// Dictionary.Add cannot meet a duplicate here, because the keys come from
					// another dictionary and the target was newly created above.
					template_dic_paths2_offsetpol.Add(key, tar_list2);
					// This local shadows the ZhenLieInfo property; TakeZhenLie2 still reads the
					// property.
					List<List<List<Vector2>>> zhenlie = TakeZhenLie2(tar_list2, false);
					template_dic_paths2_zl_offsetpol.Add(key, zhenlie);
				}
			} else if (line is NewPlaneCustomPXCloseLineMng) {
				// For a closed line, each path gives two separate polygon outlines (the two offset
				// rings, or an offset ring plus the original) instead of one concatenated outline.
				// Empty paths are skipped.
				foreach (var ie in line.template_dic_paths2) {
					int key = ie.Key;
					List<List<Vector2>> list = ie.Value;
					if (list == null) { continue; }
					List<List<Vector2>> tar_list2 = new();
					for (int j = 0; j < list.Count; j++) {
						if (list[j] == null) { continue; }
						if (list[j].Count == 0) { continue; }
						// Works on a copy without the path's first point, so the template path
						// itself is not changed.
						List<Vector2> list2 = new(); list2.AddRange(list[j]); list2.RemoveAt(0);
						if (cn) {
							if (key == 0) {
								List<Vector2> tar11 = GeometryHelper.OffsetPolOnly(list2, +x / 2);
								List<Vector2> tar12 = GeometryHelper.OffsetPolOnly(list2, -x / 2);
								tar_list2.Add(tar11);
								tar_list2.Add(tar12);
							} else if (key == -1) {
								List<Vector2> tar11 = GeometryHelper.OffsetPolOnly(list2, +x);
								List<Vector2> tar12 = new(); tar12.AddRange(list2);
								tar_list2.Add(tar11);
								tar_list2.Add(tar12);
							} else if (key == 1) {
								List<Vector2> tar11 = GeometryHelper.OffsetPolOnly(list2, -x);
								List<Vector2> tar12 = new(); tar12.AddRange(list2);
								tar_list2.Add(tar11);
								tar_list2.Add(tar12);
							}
						} else {
							if (key == 0) {
								List<Vector2> tar11 = GeometryHelper.OffsetPolOnly(list2, +x / 2);
								List<Vector2> tar12 = GeometryHelper.OffsetPolOnly(list2, -x / 2);
								tar_list2.Add(tar11);
								tar_list2.Add(tar12);
							} else if (key == -1) {
								List<Vector2> tar11 = GeometryHelper.OffsetPolOnly(list2, -x);
								List<Vector2> tar12 = new(); tar12.AddRange(list2);
								tar_list2.Add(tar11);
								tar_list2.Add(tar12);
							} else if (key == 1) {
								List<Vector2> tar11 = GeometryHelper.OffsetPolOnly(list2, +x);
								List<Vector2> tar12 = new(); tar12.AddRange(list2);
								tar_list2.Add(tar11);
								tar_list2.Add(tar12);
							}
						}
					}
					template_dic_paths2_offsetpol.Add(key, tar_list2);
					List<List<List<Vector2>>> zhenlie = TakeZhenLie2(tar_list2, false);
					template_dic_paths2_zl_offsetpol.Add(key, zhenlie);
				}
			}
		}
	}
	/// <summary>
	/// True only for ceiling, doorwindowtop and straightprism_down planes; it is also false when no
	/// owning kit is found.
	/// </summary>
	private bool CheckIsReverse() {
		NewPlaneMeshKit kit = this.GetBelong<NewPlaneMeshKit>(); if (kit == null) { return false; }
		PlaneType tar_type = kit.GetPlaneType();
		switch (tar_type) {
			case PlaneType.ceiling:
			case PlaneType.doorwindowtop:
			case PlaneType.straightprism_down:
				return true;
			default:
				return false;
		}
	}
	public bool CheckLineXLengthZero() {
		if (line == null) { return false; }
		return line.CheckLineXLengthZero();
	}
	public bool CheckLineYLengthZero() {
		if (line == null) { return false; }
		return line.CheckLineYLengthZero();
	}
	public bool SetPXType(long id) {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return false; }
		return idata.SetType(id);
	}
	/// <summary>
	/// The profile returns an updated parameter string and the data stores it; false comes back
	/// when either the data or the profile is missing.
	/// </summary>
	public bool SetPXWidth(int i) {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return false; }
		if (profile == null) { return false; }
		return idata.SetParString(profile.SetX(i));
	}
	public bool SetPXHeight(int i) {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return false; }
		if (profile == null) { return false; }
		return idata.SetParString(profile.SetY(i));
	}
	public void SetSProduct(long p_id, string mat_name, byte index = 0) {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return; }
		idata.SetProduct(p_id, mat_name, index);
	}
	/// <summary>
	/// Keeps the material name already stored at this index and only swaps the texture id; with no
	/// name stored, the fixed default name below is used.
	/// </summary>
	public void SetProductTextureID(long p_id, byte index) {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return; }
		string g_mat_name = idata.GetProductMaterialName(index);
		if (g_mat_name == string.Empty) { g_mat_name = "陶瓷_亚光"; }
		idata.SetProduct(p_id, g_mat_name, index);
	}
	public void SetProductMaterialName(string mat_name, byte index) {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return; }
		long? g_p_id = idata.GetProductTextureID(index);
		// With no texture id stored at this index, a fixed fallback id is written together with
		// the new material name.
		if (g_p_id == null) { g_p_id = 5158; }
		idata.SetProduct((long)g_p_id, mat_name, index);
	}
	/// <summary>
	/// Removal goes through the owning kit, which receives the data object rather than this mesh.
	/// </summary>
	public bool Delete() {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return false; }
		NewPlaneMeshKit kit = this.GetBelong<NewPlaneMeshKit>(); if (kit == null) { return false; }
		return kit.Delete(idata);
	}

	public void CtrlRotateUV() {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return; }
		idata.AddValueRotate();
	}
	public void StretchMaxY(float min, float max, float d) {
		if (line == null) { return; }
		line.StretchMaxY(min, max, d);
	}
	public void StretchMinY(float min, float max, float d) {
		if (line == null) { return; }
		line.StretchMinY(min, max, d);
	}
	public void StretchMinX(float min, float max, float d) {
		if (line == null) { return; }
		line.StretchMinX(min, max, d);
	}
	public void StretchMaxX(float min, float max, float d) {
		if (line == null) { return; }
		line.StretchMaxX(min, max, d);
	}
	public override List<NewCustomMesh> FindBortherMesh() {
		List<NewCustomMesh> tar = new();
		NewPlaneMeshKit kit = this.GetBelong<NewPlaneMeshKit>(); if (kit == null) { return tar; }
		List<NewPlaneCustomPXMesh> all_meshs = kit.GetPXs(); if (all_meshs == null) { return tar; }
		tar.AddRange(all_meshs);
		return tar;
	}
	/// <summary>
	/// Without a ZhenLieInfo or its zl settings, the target is returned as the only element, which
	/// means a single unarrayed copy. A null target comes back as a one-element list that holds
	/// null.
	/// </summary>
	public List<List<List<Vector2>>> TakeZhenLie2(List<List<Vector2>> target, bool contains_hide) {
		if (target == null) { return new List<List<List<Vector2>>> { target }; }
		if (zhenlie == null || zhenlie.zl == null) { return new List<List<List<Vector2>>> { target }; }
		return zhenlie.GetZhenLie2(target, contains_hide);
	}
	public void ChangeCloseLineType(Data.Common.EnumLineType t) {
		if (line == null) { return; }
		line.ChangeCloseLineType(t);
	}
	public void ChangeCloseLineLength(int v) {
		if (line == null) { return; }
		line.ChangeCloseLineLength(v);
	}
	public void ChangeCloseLineWidth(int v) {
		if (line == null) { return; }
		line.ChangeCloseLineWidth(v);
	}
	public void ChangeCloseLineAngle(int v) {
		if (line == null) { return; }
		line.ChangeCloseLineAngle(v);
	}
	public void ChangeCloseLineJX_O(int v) {
		if (line == null) { return; }
		line.ChangeCloseLineJX_O(v);
	}
	public void ChangeCloseLineJX_ZDBX_Num(int v) {
		if (line == null) { return; }
		line.ChangeCloseLineJX_ZDBX_Num(v);
	}
	/// <summary>
	/// The ZhenLieInfo is rotated as well as the line so that the arrayed copies stay aligned with
	/// the moved line; Move does not touch it.
	/// </summary>
	public void Rotate(Vector2 c, int angle) {
		if (line == null) { return; }
		line.Rotate(c, angle);
		if (zhenlie != null) { zhenlie.Rotate(); }
	}
	public void MirrorX(int center) {
		if (line == null) { return; }
		line.MirrorX(center);
		if (zhenlie != null) { zhenlie.MirrorX(); }
	}
	/// <summary>
	/// This parameterless overload works only for closed lines and returns false for open lines or
	/// when no line exists.
	/// </summary>
	public bool Rotate() {
		NewPlaneCustomPXCloseLineMng l = line as NewPlaneCustomPXCloseLineMng; if (l == null) { return false; }
		return l.Rotate();
	}
	public void MirrorY(int center) {
		if (line == null) { return; }
		line.MirrorY(center);
		if (zhenlie != null) { zhenlie.MirrorY(); }
	}
	public void Move(Vector2 dpos) {
		if (line == null) { return; }
		line.Move(dpos);
	}
	public void RotateByCtrlPoint(Vector2 w_point_mm) {
		if (line == null) { return; }
		line.RotateByCtrlPoint(w_point_mm);
	}
	public Data.Info.ZhenLieInfo GetZhenLieInfo() {
		return zhenlie;
	}
	/// <summary>
	/// The profile width is rounded to whole units, for example 19.6 becomes 20; 0 is returned when
	/// there is no profile.
	/// </summary>
	public int GetPXWidth() {
		if (profile == null) { return 0; }
		return Mathf.RoundToInt(profile.GetX());
	}
	public int GetPXHeight() {
		if (profile == null) { return 0; }
		return Mathf.RoundToInt(profile.GetY());
	}
	// 获取实际生成的路径，由于状态改变xy会变化，所以这边要返回的是实时状态的，不能使用模板状态的
	public Dictionary<int, List<List<Vector3>>> GetPaths3() {
		// These return the manager's live dictionaries directly, so callers see later changes and
		// must not modify them.
		if (line == null) { return null; }
		return line.zoom_jgg_dic_paths3;
	}
	public Dictionary<int, List<Vector3>> GetPathPrve3() {
		if (line == null) { return null; }
		return line.zoom_jgg_dic_prves3;
	}
	public Dictionary<int, List<Vector3>> GetPathNext3() {
		if (line == null) { return null; }
		return line.zoom_jgg_dic_nexts3;
	}
	public NewPlaneCustomPXLineMng GetLineMng() {
		return line;
	}
	/// <summary>
	/// The four ZL bounds return 0 when no line exists, which cannot be told apart from a real
	/// bound of 0.
	/// </summary>
	public float GetCurentMinXZL() {
		if (line == null) { return 0; }
		return line.GetCurentMinXZL();
	}
	public float GetCurentMaxXZL() {
		if (line == null) { return 0; }
		return line.GetCurentMaxXZL();
	}
	public float GetCurentMinYZL() {
		if (line == null) { return 0; }
		return line.GetCurentMinYZL();
	}
	public float GetCurentMaxYZL() {
		if (line == null) { return 0; }
		return line.GetCurentMaxYZL();
	}
	public Data.House.Client.CPlaneCustomPX Copy(Vector2 dpos) {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return null; }
		// The owning kit is looked up through the parents here rather than through GetBelong as in
		// the other methods.
		NewPlaneMeshKit kit = FindMngByParents<NewPlaneMeshKit>(); if (kit == null) { return null; }
		return kit.Copy(idata, dpos);
	}
	/// <summary>
	/// Sets the ZhenLie type and its parameter string in one data call; the ZhenLieInfo is rebuilt
	/// only when Init runs again.
	/// </summary>
	public bool SetZhenLieAndParString(Data.Common.ZhenLieType t, string par) {
		Data.House.Client.CPlaneCustomPX idata = GetDataRef<Data.House.Client.CPlaneCustomPX>(); if (idata == null) { return false; }
		return idata.SetZhenLieAndParString(t, par);
	}
}
