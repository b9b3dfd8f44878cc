/*
 * Runs the plane editor's commands for equalising width, filling and unfilling UV, extracting
 * selected areas into a saved scheme, merging areas and splitting areas with cut lines. Each
 * public command takes the current selection as 2D or 3D draw objects and picks its branch from
 * the type of the first element. It casts every element and skips the ones that do not match, and
 * where the work is per kit it groups meshes by their owning NewPlaneMeshKit. The work itself is
 * handed to mesh or kit methods, the objects that changed are re-initialised, and OnChangeData is
 * called. Extraction builds a temporary CPlane from the selection and wraps the screen capture in
 * hide and show callbacks, while splitting turns a dialog's answer into straight cut lines.
 */
using BelraDor;
using LitJson;
using System.Collections.Generic;
using System.IO;
using Tool;
using Data.House.Client;
using DG.Tweening;
using GLDraw;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using LeTai.TrueShadow;
using LitJson;
using Newtonsoft.Json.Schema;
using NPOI.SS.Formula.Functions;
using NPOI.SS.UserModel;
using NPOI.XWPF.UserModel;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.UnityUtils;
using System.Collections.Generic;
using System.Linq;
using TriLibCore;
using UIClass;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;
using File = System.IO.File;

/// <summary>
/// 平铺编辑器管理器
/// </summary>
public partial class PlaneEditorControlMng : EditorControlMng
{
	/// <summary>
	/// 统宽
	/// </summary>
	/// <param name="target"></param>
	public void FunActionCmd_TongKuan(List<GLDrawObj3D> target)
	{
		if (target == null)
		{
			return;
		}
		// With fewer than two objects there is nothing to match against, so the command does
		// nothing.
		if (target.Count < 2)
		{
			return;
		}
		// Only the first element's type chooses the branch. In this branch target[0]'s mesh is the
		// reference, and each later house mesh runs TongKuan against it and then Init to rebuild.
		if (target[0] is GLDrawObj3DHouseMesh)
		{
			var target_mesh = target[0] as GLDrawObj3DHouseMesh;
			if (target_mesh == null)
			{
				return;
			}
			if (target_mesh.mesh == null)
			{
				return;
			}
			for (int i = 1; i < target.Count; i++)
			{
				GLDrawObj3DHouseMesh item = target[i] as GLDrawObj3DHouseMesh;
				if (item != null)
				{
					item.mesh.TongKuan(target_mesh.mesh);
					item.mesh.Init();
				}
			}
			OnChangeData(false, false);
			return;
		}
		// In the kit branch every selected kit, the first one included, goes to
		// NewPlaneMeshKit.TongKuan in a single call, and only the kits it returns are
		// re-initialised.
		if (target[0] is GLDraw.GLDrawObj3DHouseKit)
		{
			List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
			for (int i = 0; i < target.Count; i++)
			{
				GLDrawObj3DHouseKit item = target[i] as GLDrawObj3DHouseKit;
				if (item != null)
				{
					if (item.mng != null)
					{
						kits.Add(item.mng);
					}
				}
			}
			var list = NewPlaneMeshKit.TongKuan(kits);
			// If TongKuan returns null, no kit is re-initialised but OnChangeData still runs.
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					var item = list[i];
					if (item == null)
					{
						continue;
					}
					item.Init();
				}
			}
			OnChangeData(false);
		}
	}
	/// <summary>
	/// 填充UV
	/// </summary>
	/// <param name="dic"></param>
	public void FunActionCmd_FillUV(Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>> dic)
	{
		if (dic == null)
		{
			return;
		}
		if (dic.Count == 0)
		{
			return;
		}
		// Within each kit, meshes are grouped by GetProductTextureID, and meshes without a texture
		// id are left out. For example, meshes A(5), B(7) and C(5) give two groups, {A,C} and {B},
		// and ChangeFillUV and InitMesh run once per group.
		foreach (var item in dic)
		{
			var list = item.Value;
			if (list == null)
			{
				continue;
			}
			if (list.Count == 0)
			{
				continue;
			}
			// dic_scene is rebuilt for every kit, so meshes that share a texture id but belong to
			// different kits are filled in separate groups.
			Dictionary<long, List<NewCustomPlaneMesh>> dic_scene = new Dictionary<long, List<NewCustomPlaneMesh>>();
			for (int i = 0; i < list.Count; i++)
			{
				var mesh = list[i];
				if (mesh == null)
				{
					continue;
				}
				long? scene_id = mesh.GetProductTextureID();
				if (scene_id == null)
				{
					continue;
				}
				if (dic_scene.ContainsKey(scene_id.Value))
				{
					dic_scene[scene_id.Value].Add(mesh);
				}
				else
				{
					dic_scene.Add(scene_id.Value, new List<NewCustomPlaneMesh>() { mesh });
				}
			}
			foreach (var scene_item in dic_scene)
			{
				var lst = scene_item.Value;
				if (lst == null)
				{
					continue;
				}
				if (lst.Count == 0)
				{
					continue;
				}
				NewCustomPlaneMesh.ChangeFillUV(lst);
				InitMesh(lst);
			}
		}
		// OnChangeData runs once after all kits are done, even when no group qualified.
		OnChangeData(false);
	}
	/// <summary>
	/// Collects the mng of each plane area under the kit from IGetKit, skipping areas that have no
	/// mng or no kit, then hands the grouping to the dictionary overload.
	/// </summary>
	public void FunActionCmd_FillUV(List<GLDrawObj2D> target)
	{
		if (target == null)
		{
			return;
		}
		if (target.Count == 0)
		{
			return;
		}
		if (target[0] is GLDrawObj2DPlaneAre)
		{
			Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>> dic = new Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>>();
			for (int i = 0; i < target.Count; i++)
			{
				GLDrawObj2DPlaneAre item = target[i] as GLDrawObj2DPlaneAre;
				if (item != null)
				{
					if (item.mng == null)
					{
						continue;
					}
					NewPlaneMeshKit kit = item.IGetKit();
					if (kit == null)
					{
						continue;
					}
					if (dic.ContainsKey(kit))
					{
						dic[kit].Add(item.mng);
					}
					else
					{
						dic.Add(kit, new List<NewCustomPlaneMesh>() { item.mng });
					}
				}
			}
			// An empty grouping returns before the overload runs, so OnChangeData is not called.
			if (dic.Count == 0)
			{
				return;
			}
			FunActionCmd_FillUV(dic);
		}
	}
	/// <summary>
	/// The 3D variant keeps only house meshes whose mesh is a NewCustomPlaneMesh and groups them by
	/// GetKit before delegating.
	/// </summary>
	public void FunActionCmd_FillUV(List<GLDrawObj3D> target)
	{
		if (target == null)
		{
			return;
		}
		if (target.Count == 0)
		{
			return;
		}
		if (target[0] is GLDrawObj3DHouseMesh)
		{
			Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>> dic = new Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>>();
			for (int i = 0; i < target.Count; i++)
			{
				GLDrawObj3DHouseMesh item = target[i] as GLDrawObj3DHouseMesh;
				if (item != null)
				{
					if (item.mesh == null)
					{
						continue;
					}
					NewCustomPlaneMesh mesh = item.mesh as NewCustomPlaneMesh;
					if (mesh == null)
					{
						continue;
					}
					NewPlaneMeshKit kit = item.GetKit();
					if (kit == null)
					{
						continue;
					}
					if (dic.ContainsKey(kit))
					{
						dic[kit].Add(mesh);
					}
					else
					{
						dic.Add(kit, new List<NewCustomPlaneMesh>() { mesh });
					}
				}
			}
			if (dic.Count == 0)
			{
				return;
			}
			FunActionCmd_FillUV(dic);
		}
	}
	/// <summary>
	/// 取消填充UV
	/// </summary>
	/// <param name="target"></param>
	public void FunActionCmd_UnFillUV(List<GLDrawObj2D> target)
	{
		if (target == null)
		{
			return;
		}
		if (target.Count == 0)
		{
			return;
		}
		// Un-filling needs no grouping. Each area's mesh is switched back with ChangeUnFillUV and
		// rebuilt on its own.
		if (target[0] is GLDrawObj2DPlaneAre)
		{
			for (int i = 0; i < target.Count; i++)
			{
				GLDrawObj2DPlaneAre item = target[i] as GLDrawObj2DPlaneAre;
				if (item != null)
				{
					if (item.mng == null)
					{
						continue;
					}
					item.mng.ChangeUnFillUV();
					item.mng.Init();
				}
			}
			OnChangeData(false);
		}
	}
	public void FunActionCmd_UnFillUV(List<GLDrawObj3D> target)
	{
		if (target == null)
		{
			return;
		}
		if (target.Count == 0)
		{
			return;
		}
		// Same per-mesh un-fill as the 2D variant, taking the mesh from each house mesh object.
		if (target[0] is GLDrawObj3DHouseMesh)
		{
			for (int i = 0; i < target.Count; i++)
			{
				GLDrawObj3DHouseMesh item = target[i] as GLDrawObj3DHouseMesh;
				if (item != null)
				{
					if (item.mesh == null)
					{
						continue;
					}
					item.mesh.ChangeUnFillUV();
					item.mesh.Init();
				}
			}
			OnChangeData(false);
		}
	}
	/// <summary>
	/// 检查是否在Meshs里面
	/// </summary>
	/// <param name="target"></param>
	/// <param name="meshs"></param>
	/// <returns></returns>
	static bool CheckAtMeshsPol(NewCustomPlaneMesh target, List<NewCustomPlaneMesh> meshs)
	{
		// Returns true as soon as GeometryHelper.CheckInPolygon accepts the listed mesh's outline
		// (first argument) together with the target's outline (second argument). A null target, a
		// null list or a missing target outline gives false.
		if (target == null)
		{
			return false;
		}
		if (meshs == null)
		{
			return false;
		}
		var target_pol = target.GetTemplateOuts2();
		if (target_pol == null)
		{
			return false;
		}
		for (int i = 0; i < meshs.Count; i++)
		{
			var item = meshs[i];
			if (item == null)
			{
				continue;
			}
			var item_pol = item.GetTemplateOuts2();
			if (item_pol == null)
			{
				continue;
			}
			if (GeometryHelper.CheckInPolygon(item_pol, target_pol))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 获取加入新的mesh
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="list"></param>
	static void GetInPolZDY<T>(List<T> list, List<NewCustomPlaneMesh> meshs, ref List<NewCustomPlaneMesh> temp) where T : NewCustomPlaneMesh
	{
		// Adds to temp each mesh from list that is not already in meshs or temp and that
		// CheckAtMeshsPol matches against meshs. The temp check stops a mesh from being added
		// twice when both the cut list and the close list feed the same temp.
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			var item = list[i];
			if (item == null)
			{
				continue;
			}
			if (meshs.Contains(item))
			{
				continue;
			}
			if (temp.Contains(item))
			{
				continue;
			}
			if (CheckAtMeshsPol(item, meshs))
			{
				temp.Add(item);
			}
		}
	}
	/// <summary>
	/// 显示关闭不相返的mesh
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="target"></param>
	/// <param name="meshs"></param>
	/// <param name="b_show"></param>
	static void TuQuHideShowOtherMesh<T1, T2>(List<T1> target, List<T2> meshs, bool b_show) where T1 : NewMngBase where T2 : NewMngBase
	{
		// Sets active state b_show on every object in target except those that are also in meshs.
		// A T1 that is not a T2 is never counted as selected, and a null meshs toggles all of
		// them.
		if (target == null)
		{
			return;
		}
		for (int i = 0; i < target.Count; i++)
		{
			var item = target[i];
			if (item == null)
			{
				continue;
			}
			if (meshs != null)
			{
				if (item is T2)
				{
					if (meshs.Contains(item as T2))
					{
						continue;
					}
				}
			}
			item.gameObject.SetActive(b_show);
		}
	}
	/// <summary>
	/// A cut line is left untouched when its left or right area is, by reference, one of the
	/// NewCustomCutLinePlaneMesh entries in meshs. Entries of other types are ignored in this
	/// search.
	/// </summary>
	static void TuQuHideShowOtherLine<T1, T2>(List<T1> target, List<T2> meshs, bool b_show) where T1 : NewCustomCutLineMng where T2 : NewMngBase
	{
		if (target == null)
		{
			return;
		}
		for (int i = 0; i < target.Count; i++)
		{
			var item = target[i];
			if (item == null)
			{
				continue;
			}
			bool b_find = false;
			if (meshs != null)
			{
				for (int j = 0; j < meshs.Count; j++)
				{
					var temp_mesh = meshs[j] as NewCustomCutLinePlaneMesh;
					if (temp_mesh == null)
					{
						continue;
					}
					if (item.GetAreaLeft() != null)
					{
						if (temp_mesh == item.GetAreaLeft())
						{
							b_find = true;
							break;
						}
					}
					if (item.GetAreaRight() != null)
					{
						if (temp_mesh == item.GetAreaRight())
						{
							b_find = true;
							break;
						}
					}
				}
			}
			if (b_find)
			{
				continue;
			}
			item.gameObject.SetActive(b_show);
		}
	}
	/// <summary>
	/// 提取多个Mesh
	/// </summary>
	/// <param name="target"></param>
	public void FunActionCmd_TiQu(List<GLDrawObj2D> target, System.Action<float, float, float, float> TakeUIOnCaptureScreenBeforeSub, System.Action TakeUIOnCaptureScreenAfterSub)
	{
		if (target == null)
		{
			return;
		}
		if (target.Count == 0)
		{
			return;
		}
		List<NewCustomPlaneMesh> meshs = new List<NewCustomPlaneMesh>();
		NewPlaneMeshKit kit = null;
		// Only non-root plane areas that have an mng are collected. Areas whose kit is null are
		// still added, but every non-null kit must be the same one.
		for (int i = 0; i < target.Count; i++)
		{
			var item = target[i] as GLDrawObj2DPlaneAre;
			if (item != null)
			{
				if (item.mng != null)
				{
					if (!item.CheckIsRoot())
					{
						meshs.Add(item.mng);
						var item_kit = item.IGetKit();
						if (item_kit != null)
						{
							if (kit == null)
							{
								kit = item_kit;
							}
							else if (kit != item_kit)
							{
								// Finding a second, different kit ends the command with nothing
								// saved.
								return;
							}
						}
					}
				}
			}
		}
		if (kit == null)
		{
			return;
		}
		if (meshs.Count == 0)
		{
			return;
		}
		// The kit's CPlane data supplies mb, the custom light and the cut lines for the temporary
		// plane built below.
		var base_dataref = kit.GetDataRef<CPlane>();
		if (base_dataref == null)
		{
			return;
		}
		// Custom cut and close areas whose outline lies inside a selected area are pulled into the
		// extraction. temp is appended only after both calls, so the second call compares against
		// the original selection only.
		List<NewCustomPlaneMesh> temp = new List<NewCustomPlaneMesh>();
		GetInPolZDY(kit.GetZdyCut(), meshs, ref temp);
		GetInPolZDY(kit.GetZdyClose(), meshs, ref temp);
		meshs.AddRange(temp);

		List<Vector2> all_pol = new List<Vector2>();
		for (int i = 0; i < meshs.Count; i++)
		{
			var item = meshs[i];
			if (item == null)
			{
				continue;
			}
			var item_pol = item.GetTemplateOuts2();
			if (item_pol == null)
			{
				continue;
			}
			all_pol.AddRange(item_pol);
		}
		// The four values are the bounding box of every outline vertex. For example, vertices
		// (0,0), (300,0) and (300,200) give x 0..300 and y 0..200, and At_Vector2s lists the
		// corners in the order (min,min), (min,max), (max,max), (max,min).
		var minx = all_pol.Min(new System.Func<Vector2, float>((v) => { return v.x; }));
		var maxx = all_pol.Max(new System.Func<Vector2, float>((v) => { return v.x; }));
		var miny = all_pol.Min(new System.Func<Vector2, float>((v) => { return v.y; }));
		var maxy = all_pol.Max(new System.Func<Vector2, float>((v) => { return v.y; }));
		var At_Vector2s = new List<Vector2>()
		{
			new Vector2(minx,miny),
			new Vector2(minx,maxy),
			new Vector2(maxx,maxy),
			new Vector2(maxx,miny),
		};
		// Before capture, the outer callback receives the bounds, the zdy root is hidden, and
		// every custom area and cut line outside the selection is hidden. TuQuAfterCapture
		// reverses each of these steps, and SaveAsScheme is given both callbacks.
		System.Action TuQuOnCapture = new System.Action(() =>
		{
			TakeUIOnCaptureScreenBeforeSub?.Invoke(minx,maxx,miny,maxy);
			kit.GetZdyRoot()?.gameObject.SetActive(false);
			TuQuHideShowOtherMesh(kit.GetZdyCut(), meshs, false);
			TuQuHideShowOtherMesh(kit.GetZdyClose(), meshs, false);
			TuQuHideShowOtherLine(kit.GetCutLines(), meshs, false);
		});
		System.Action TuQuAfterCapture = new System.Action(() =>
		{
			TakeUIOnCaptureScreenAfterSub?.Invoke();
			kit.GetZdyRoot()?.gameObject.SetActive(true);
			TuQuHideShowOtherMesh(kit.GetZdyCut(), meshs, true);
			TuQuHideShowOtherMesh(kit.GetZdyClose(), meshs, true);
			TuQuHideShowOtherLine(kit.GetCutLines(), meshs, true);
		});

		// The box size is rounded to whole units, so a width of 300.4 becomes 300.
		var width = Mathf.RoundToInt(maxx - minx);
		var height = Mathf.RoundToInt(maxy - miny);
		var need_price = 0;
		// The temporary CPlane takes mb and the custom light from the base data, plus the
		// CPlaneCustomCutArea data of each collected mesh.
		CPlane temp_cplane = new CPlane();
		temp_cplane.mb = base_dataref.mb;
		temp_cplane.SetCustomLight(base_dataref.GetCustomLight());
		for (int i = 0; i < meshs.Count; i++)
		{
			if (meshs[i] == null)
			{
				continue;
			}
			var item = meshs[i].GetDataRef<CPlaneCustomCutArea>();
			if (item != null)
			{
				temp_cplane.customs.Add(item);
			}
		}
		// A base cut line is kept only when its cut_line_id equals the line_id of some line in a
		// collected custom area. The inner break leaves the line loop, and the check after it
		// leaves the area loop.
		for (int i = 0; i < base_dataref.ls.Count; i++)
		{
			bool b_find = false;
			var item = base_dataref.ls[i];
			if (item != null)
			{
				for (int j = 0; j < temp_cplane.customs.Count; j++)
				{
					var son_item = temp_cplane.customs[j];
					if (son_item != null)
					{
						if (son_item.lines != null)
						{
							for (int w = 0; w < son_item.lines.Count; w++)
							{
								var ww = son_item.lines[w];
								if (ww != null)
								{
									if (ww.line_id == item.cut_line_id)
									{
										b_find = true;
										break;
									}
								}
							}
							if (b_find)
							{
								break;
							}
						}
					}
				}
				if (b_find)
				{
					temp_cplane.ls.Add(item);
				}
			}
		}
		// Close-line areas come from a separate GetDataRef type, so a mesh can end up in customs,
		// in close, in both or in neither.
		for (int i = 0; i < meshs.Count; i++)
		{
			if (meshs[i] == null)
			{
				continue;
			}
			var item = meshs[i].GetDataRef<CPlaneCustomCloseLineArea>();
			if (item != null)
			{
				temp_cplane.close.Add(item);
			}
		}
		// The editor stays in the save state until the callback handed to SaveAsScheme sets it
		// back to free.
		SetEditorState(EditorState.save);
		UITool.SaveCustomCombinationPlaneDataSub.SaveAsScheme(camera23D, null, At_Vector2s, belong_type, temp_cplane, TuQuOnCapture,
		TuQuAfterCapture, callback: delegate (BasicComponent com) { SetEditorState(EditorState.free); }, ChangeIDCallBack: OnChangeIDCallBack,
		width: width, height: height, depth: 0);
	}
	/// <summary>
	/// 提取3D
	/// </summary>
	/// <param name="target"></param>
	public void FunActionCmd_TiQu(List<GLDrawObj3D> target)
	{
	}
	/// <summary>
	/// 合并
	/// </summary>
	/// <param name="target"></param>
	public void FunActionCmd_Union(List<GLDrawObj2D> target)
	{
		if (target == null)
		{
			return;
		}
		if (target.Count == 0)
		{
			return;
		}
		// Only NewCustomCutLinePlaneMesh areas are grouped per kit; every other kind of area is
		// skipped.
		if (target[0] is GLDrawObj2DPlaneAre)
		{
			Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> dic = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>>();
			for (int i = 0; i < target.Count; i++)
			{
				GLDrawObj2DPlaneAre item = target[i] as GLDrawObj2DPlaneAre;
				if (item != null)
				{
					if (item.mng == null)
					{
						continue;
					}
					if (!(item.mng is NewCustomCutLinePlaneMesh))
					{
						continue;
					}
					var mesh = item.mng as NewCustomCutLinePlaneMesh;
					NewPlaneMeshKit kit = item.IGetKit();
					if (kit == null)
					{
						continue;
					}
					if (dic.ContainsKey(kit))
					{
						dic[kit].Add(mesh);
					}
					else
					{
						dic.Add(kit, new List<NewCustomCutLinePlaneMesh>() { mesh });
					}
				}
			}
			if (dic.Count == 0)
			{
				return;
			}
			foreach (var item in dic)
			{
				var kit = item.Key;
				var list = item.Value;
				if (kit == null)
				{
					continue;
				}
				if (list == null)
				{
					continue;
				}
				// A kit with fewer than two selected areas is left unmerged. The others call
				// UnionArea with a null second argument and then Init.
				if (list.Count < 2)
				{
					continue;
				}
				kit.UnionArea(list, null);
				kit.Init();
			}
			OnChangeData(false);
		}
	}
	/// <summary>
	/// 3D合并
	/// </summary>
	/// <param name="target"></param>
	public void FunActionCmd_Union(List<GLDrawObj3D> target)
	{
		if (target == null)
		{
			return;
		}
		if (target.Count == 0)
		{
			return;
		}
		if (target[0] is GLDrawObj3DHouseMesh)
		{
			Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> dic = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>>();
			for (int i = 0; i < target.Count; i++)
			{
				GLDrawObj3DHouseMesh item = target[i] as GLDrawObj3DHouseMesh;
				if (item != null)
				{
					if (item.mesh == null)
					{
						continue;
					}
					if (!(item.mesh is NewCustomCutLinePlaneMesh))
					{
						continue;
					}
					var mesh = item.mesh as NewCustomCutLinePlaneMesh;
					NewPlaneMeshKit kit = item.GetKit();
					if (kit == null)
					{
						continue;
					}
					if (dic.ContainsKey(kit))
					{
						dic[kit].Add(mesh);
					}
					else
					{
						dic.Add(kit, new List<NewCustomCutLinePlaneMesh>() { mesh });
					}
				}
			}
			if (dic.Count == 0)
			{
				return;
			}
			// The kit list goes by ref to CheckKits, which may change it. Each kit is then looked
			// up in dic again, and a kit missing from dic is skipped.
			List<NewPlaneMeshKit> kits = dic.Keys.ToList();
			CheckKits(ref kits);
			for (int i = 0; i < kits.Count; i++)
			{
				var kit = kits[i];
				if (kit == null)
				{
					continue;
				}
				var list = dic.ContainsKey(kit) ? dic[kit] : null;
				if (list == null)
				{
					continue;
				}
				if (list.Count < 2)
				{
					continue;
				}
				kit.UnionArea(list, null);
				kit.Init();
			}
			OnChangeData(false);
		}
	}
	/// <summary>
	/// 显示切割
	/// </summary>
	/// <param name="last"></param>
	void FunActionCmd_Split(List<NewCustomPlaneMesh> last, System.Action action)
	{
		// The first mesh's template X and Y set the dialog's initial size, with a 2×2 grid as the
		// default. When confirmed, the delegate builds cut lines for every mesh in last.
		if (last == null)
		{
			return;
		}
		if( last.Count == 0)
		{
			return;
		}
		var source_mesh = last.FirstOrDefault();
		if (source_mesh == null)
		{
			return;
		}
		var temp_x = source_mesh.GetTemplateX();
		var temp_y = source_mesh.GetTemplateY();
		var width = temp_x;
		var height = temp_y;
		var rowNum = 2;
		var RankNum = 2;
		UIMgr.Instance.Open("SplitSelectFrameView", false, delegate (GameObject uiobj)
		{
			uiobj.GetComponent<SplitSelectFrameView>().SetInit(new Vector2(width, height), rowNum, RankNum, delegate (Direction dic
				, int row, int rank
				, int sh
				, int sv)
			{
				//断开
				if (this is PlaneEditorControlCeilingMng)
				{
					// When this manager is a PlaneEditorControlCeilingMng, Up and Down are swapped
					// before any line is built, so the offset is measured from the opposite edge.
					if (dic == Direction.Up)
					{
						dic = Direction.Down;
					}
					else if (dic == Direction.Down)
					{
						dic = Direction.Up;
					}
				}
				// sh and sv are clamped to 0..50, so 70 becomes 50 and -3 becomes 0.
				if (sh < 0)
				{
					sh = 0;
				}
				if (sh > 50)
				{
					sh = 50;
				}
				if (sv < 0)
				{
					sv = 0;
				}
				if (sv > 50)
				{
					sv = 50;
				}
				var lines = new List<LineOpen>();
				for (int i = 0; i < last.Count; i++)
				{
					var item = last[i];
					if(item == null)
					{
						continue;
					}
					var minx = item.GetTemplateMinX();
					var maxx = item.GetTemplateMaxX();
					var miny = item.GetTemplateMinY();
					var maxy = item.GetTemplateMaxY();
					// In None mode, row and rank are counts: row−1 evenly spaced horizontal lines
					// and rank−1 vertical lines. For a 0..300 × 0..200 box with row 2 and rank 3,
					// this gives one line at y=100 and two lines at x=100 and x=200.
					switch (dic)
					{
						case Direction.None:
							var rx = (maxx - minx) * 1f / rank;
							var ry = (maxy - miny) * 1f / row;
							for (int j = 1; j < row; j++)
							{
								var start_v2 = new Vector2(minx, miny + j * ry);
								var end_v2 = new Vector2(maxx, miny + j * ry);
								var offer = LineOpen.Get(Data.Common.EnumLineType.straight, start_v2, end_v2);
								lines.Add(offer);
							}
							for (int j = 1; j < rank; j++)
							{
								var start_v2 = new Vector2(minx + j * rx, miny);
								var end_v2 = new Vector2(minx + j * rx, maxy);
								var offer = LineOpen.Get(Data.Common.EnumLineType.straight, start_v2, end_v2);
								lines.Add(offer);
							}
							break;
						// In the directional modes, row is a distance from an edge. Up draws one
						// line at maxy−row, so maxy 200 with row 30 gives y=170. A mesh whose
						// height is at most row is skipped, because continue moves to the next
						// mesh.
						case Direction.Up:
							if (maxy - miny <= row)
							{
								continue;
							}
							{
								var start_v2_1 = new Vector2(minx, maxy - row);
								var end_v2_1 = new Vector2(maxx, maxy - row);
								var offer1 = LineOpen.Get(Data.Common.EnumLineType.straight, start_v2_1, end_v2_1);
								lines.Add(offer1);
							}
							break;
						case Direction.Down:
							if (maxy - miny <= row)
							{ continue; }
							{
								var start_v2 = new Vector2(minx, miny + row);
								var end_v2 = new Vector2(maxx, miny + row);
								var offer2 = LineOpen.Get(Data.Common.EnumLineType.straight, start_v2, end_v2);
								lines.Add(offer2);
							}
							break;
						// Left and Right measure the width instead, drawing a vertical line row
						// units in from minx or from maxx.
						case Direction.Left:
							if (maxx - minx <= row)
							{ continue; }
							{
								var start_v2 = new Vector2(minx + row, miny);
								var end_v2 = new Vector2(minx + row, maxy);
								var offer3 = LineOpen.Get(Data.Common.EnumLineType.straight, start_v2, end_v2);
								lines.Add(offer3);
							}
							break;
						case Direction.Right:
							if (maxx - minx <= row)
							{ continue; }
							{
								var start_v2 = new Vector2(maxx - row, miny);
								var end_v2 = new Vector2(maxx - row, maxy);
								var offer4 = LineOpen.Get(Data.Common.EnumLineType.straight, start_v2, end_v2);
								lines.Add(offer4);
							}
							break;
					}
				}
				// The lines from all meshes pass through Line.SpirtLines together. Only after that
				// is action invoked and the result added with MngAddCutLine.
				lines = Line.SpirtLines(lines);
				action?.Invoke();
				MngAddCutLine(lines, 0, 0);
			});
		});
	}
	/// <summary>
	/// 显示切割
	/// </summary>
	/// <param name="last"></param>
	public void FunActionCmd_Split(List<GLDrawObj2D> last, System.Action action)
	{
		if (last == null)
		{
			return;
		}
		if (last.Count == 0)
		{
			return;
		}
		// Close-line areas and areas without an mng are left out, and the remaining meshes go to
		// the shared split.
		List<NewCustomPlaneMesh> meshs = new List<NewCustomPlaneMesh>();
		for (int i = 0; i < last.Count; i++)
		{
			GLDrawObj2DPlaneAre item = last[i] as GLDrawObj2DPlaneAre;
			if (item != null)
			{
				if (item.ICheckIsCloseAre())
				{
					continue;
				}
				var mesh = item.mng;
				if (mesh == null)
				{
					continue;
				}
				meshs.Add(mesh);
			}
		}
		FunActionCmd_Split(meshs, action);
	}
	/// <summary>
	/// 显示切割
	/// </summary>
	/// <param name="last"></param>
	public void FunActionCmd_Split(List<GLDrawObj3D> last, System.Action action)
	{
		if (last == null)
		{
			return;
		}
		if (last.Count == 0)
		{
			return;
		}
		// Meshes that are NewCustomCloseLineAreaMesh, or that are not NewCustomPlaneMesh, are left
		// out before the shared split.
		List<NewCustomPlaneMesh> meshs = new List<NewCustomPlaneMesh>();
		for (int i = 0; i < last.Count; i++)
		{
			GLDrawObj3DHouseMesh item = last[i] as GLDrawObj3DHouseMesh;
			if (item != null)
			{
				if (item.mesh is NewCustomCloseLineAreaMesh)
				{
					continue;
				}
				var mesh = item.mesh as NewCustomPlaneMesh;
				if (mesh == null)
				{
					continue;
				}
				meshs.Add(mesh);
			}
		}
		FunActionCmd_Split(meshs, action);
	}
}
