/*
 * Applies a chosen catalogue component to scene objects by swapping whole models, door and window
 * models on walls, tile layouts on plane meshes, materials, textures, and ceiling or floor rule
 * data. Entry points take a target object directly or find one by a ray from a screen point, then
 * pick an overload by the target's runtime type. Most paths read the component's JSON from a path
 * built from its config, change or rebuild objects, and call a CallActionOn notification only when
 * something changed. Much of the work finishes in callbacks, and counters captured by those
 * lambdas decide when the last callback has returned.
 */
using Data.Common;
using Data.House.Client;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using DrawObjs;
using static Mng.Plane;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class SceneController3D : SceneControllerBase
{
	/// <summary>
	/// Swaps the door or window model of each sub whose manager belongs to a WallMng, and only for
	/// catalogues marked as a wall gap. b_change is read right after the loop, so only callbacks
	/// that have already run by then count toward the notification.
	/// </summary>
	private void ReplaceModel(ModelPCObj3D dw, BasicComponent compontentConfig)
	{
		if (dw == null) return;
		Config.Catalogue catalogue = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
		bool b_change = false;
		for (int i = 0; i < dw.subs.Count; i++)
		{
			ModelPCObj3D m = dw.subs[i];
			if (m == null) continue;
			if (m == null) continue;
			if (m.mng == null) continue;
			if ((m.mng.belong as WallMng) == null) continue;
			// The catalogue identity is a string, so it is compared with the numeric value of
			// wallGap written as text. Any other catalogue leaves every sub untouched.
			if (catalogue.identity == ((int)CatalogueSpecialClass.wallGap).ToString())
			{
				m.mng.ChangeDoorWindowModel(compontentConfig.id, m.index_bian, m.index, (bool b) =>
				{
					if(b)
                    {
						b_change = true;
                    }
				});
			}
		}
		if (b_change) CallActionOnChangeDWModel();
	}

	/// <summary>
	/// Non-DZG models are rebuilt from a single created group. DZG models are rebuilt from the
	/// component's FCL JSON. Either way the old object is swapped in place through m.Replace, then
	/// OnChangeModel runs.
	/// </summary>
	private void ReplaceModel(ModelObj3D m, BasicComponent compontentConfig)
	{
		if (m == null)
			return;
		 if (!m.CheckIsDZG())
		{
			// Only a model with exactly one group is replaced on this path. Zero or several groups
			// make the call do nothing.
			if (m.list.Count == 1)
			{
				SceneInterfaceFunHelper.CreateModel(compontentConfig, (_obj) =>
				{
					if(_obj != null)
                    {
						// A null result from CreateModel leaves m unchanged and sends no
						// notification.
						ModelObj3D t = new ModelObj3D(new List<ModelGroupCtl>() { _obj }) ;
						m.Replace(t);
						OnChangeModel();
					}
				});
			}
		}
		else
		{
			// The loading view stays open until AddFCL's completion callback closes it.
			UIMgr.Instance.Open("LoadingView");
			// Resolves the component's file path, maps it to its load-out location, reads the JSON
			// and parses it as FCL.
			var item = JsonHelper.ConvertClass<ModelClass.FCL>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
			long timeStamp = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);

			// Passes null where ReplaceZDG passes a size, so the FCL keeps its own dimensions.
			JsonConvertModel.Instance.AddFCL(item, null, null, true, (oldRoot, root, lists) =>
			{
				UIMgr.Instance.Close("LoadingView");
				ModelObj3D t = new ModelObj3D(lists);
				m.Replace(t);
				OnChangeModel();

			}, false, timeStamp);
		}
	}

	/// <summary>
	/// Does the same FCL rebuild as the DZG branch of ReplaceModel, but forwards an optional size
	/// to AddFCL. Non-DZG targets return at once.
	/// </summary>
	private void ReplaceZDG(ModelObj3D m, BasicComponent compontentConfig,Vector3?size)
	{
		if (m == null)
			return;
		if (!m.CheckIsDZG())
		{
			return;
		}
		UIMgr.Instance.Open("LoadingView");
		var item = JsonHelper.ConvertClass<ModelClass.FCL>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
		long timeStamp = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);

		JsonConvertModel.Instance.AddFCL(item, size, null, true, (oldRoot, root, lists) =>
		{
			UIMgr.Instance.Close("LoadingView");
			ModelObj3D t = new ModelObj3D(lists);
			m.Replace(t);
			OnChangeModel();
		}, false, timeStamp);
	}

	/// <summary>
	/// Rebuilds a non-DZG model from a group component. Each component model in the JSON is built
	/// under the scene's model root at unit scale. If the root is missing, nothing happens and no
	/// loading view opens.
	/// </summary>
	private void ReplaceGroupModel(ModelObj3D m, BasicComponent compontentConfig)
	{
		if (m == null)
			return;
		if (m.CheckIsDZG())
		{
			return;
		}
		ModelGroupCtl root = SceneInterfaceFunHelper.Model.GetModelRoot();
		if(root == null)
        {
			return;
        }
		UIMgr.Instance.Open("LoadingView");
		var item = JsonHelper.ConvertClass<CGroupModel.GroupModel>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
		long timeStamp = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);

		JsonConvertModel.Instance.JsonConvertOtherComponents(item.componentModels,root.transform, Vector3.one, true, lists =>
		{
			UIMgr.Instance.Close("LoadingView");
			ModelObj3D t = new ModelObj3D(lists);
			m.Replace(t);
			OnChangeModel();
		},timeStamp, true);
	}

	/// <summary>
	/// Asks every CustomPlaneMesh in m to switch to the component's model. c counts returned
	/// callbacks and b_change records any success.
	/// </summary>
	private void ReplaceMeshModel(MeshObj3D m, BasicComponent compontentConfig)
	{
		if (m == null) return;
		if (m.meshs == null) return;
		if (m.meshs.Count == 0) return;
		int c = 0;
		bool b_change = false;
		for (int i = 0; i < m.meshs.Count; i++)
		{
			CustomMesh mesh = m.meshs[i];
			if (mesh == null) continue;
			CustomPlaneMesh mesh1 = mesh as CustomPlaneMesh;
            if (mesh1 == null) continue;
            mesh1.ChangeMeshModel(compontentConfig.id,(b)=> {
				c++;
				if (b) b_change = true;
				});
			// This check runs inside the loop after each call, so it only sees callbacks that have
			// already run. For example, with 3 plane meshes whose callbacks run at once and return
			// false, true, false, c reaches 3 on the third pass with b_change true, and
			// CallActionOnAddHQB fires.
			if (c == m.meshs.Count && b_change)
			{
				CallActionOnAddHQB();
			}
        }
	}

	/// <summary>
	/// Only MeshObj3D targets get a custom layout. Every other type is ignored.
	/// </summary>
	private void ReplaceCustom(DrawObjPerspective target, BasicComponent compontentConfig)
	{
		if (target == null) return;
		if (target is MeshObj3D)
		{
			MeshObj3D mesh = target as MeshObj3D;
			ReplaceCustom(mesh, compontentConfig);
		}
	}

	#region public

	/// <summary>
	/// Casts a ray from the screen point with z set to 0. A miss does nothing; a hit is passed to
	/// ReplaceCustom.
	/// </summary>
	private void ReplaceCustom(BasicComponent compontentConfig, Vector2 v)
    {
        CheckRayObj(new Vector3(v.x, v.y, 0), (obj,hitobj) => {
            if (obj == null)
            {
                return;
            }

            ReplaceCustom(obj, compontentConfig);
        });
    }

    /// <summary>
    /// Decides whether to fill only the selected areas or the whole plane. If any plane mesh is not
    /// its kit's root, which means a sub-area is part of the selection, the user picks in a confirm
    /// dialog. Otherwise the whole kit is filled directly.
    /// </summary>
    private void ReplaceCustom(MeshObj3D m, BasicComponent compontentConfig)
	{
		if (m == null) return;
		if (m.meshs == null) return;
		if (compontentConfig == null) return;
		bool isall = false;
		for (int i = 0; i < m.meshs.Count; i++)
		{
			if (m.meshs[i] == null) continue;
			CustomPlaneMesh mesh = m.meshs[i] as CustomPlaneMesh;
			if (mesh == null) continue;
			// A mesh that differs from belong_.root is a cut area inside its kit and not the kit's
			// base plane.
			if (mesh != mesh.belong_.root)
			{
				isall = true;
				break;
			}
		}

		// Reports the outcome through AlertText, using one message id for success and another for
		// failure.
		Action<bool> act = (ok) =>
		{
			if (ok)
			{
				SceneInterfaceFunHelper.UI.AlertText(123,2f);
			}
			else
			{
				SceneInterfaceFunHelper.UI.AlertText(149, 2f);
			}
		};
		if (isall)
		{
			UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
			{
				AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("142"), "选中区域", "整个平面", (ison) =>
				{
					// When ison is true, only the selected areas are filled; otherwise the whole
					// plane is filled.
					if (ison)
					{
						ReplaceCustomArea(m.meshs, compontentConfig, act);
					}
					else
					{
						ReplaceCustomKit(m.meshs, compontentConfig, act);
					}
				});
			});
		}
		else
		{
			ReplaceCustomKit(m.meshs, compontentConfig, act);
		}
	}
	
	#endregion

    /// <summary>
    /// Applies a tile-house layout to each selected rectangular cut area. It keeps only meshes
    /// whose template outline passes the four-point rectangle check, drops duplicates, then drops
    /// any mesh that another listed mesh's CheckIsChilds reports. The action receives true only if
    /// at least one area was written.
    /// </summary>
    private void ReplaceCustomArea(List<CustomMesh> meshs, BasicComponent compontentConfig, Action<bool> action)
	{
        if (meshs == null || compontentConfig == null)
        {
			if (action != null) action.Invoke(false);
            return;
		}
		List<CustomPlaneMesh> planms = new List<CustomPlaneMesh>();
		for (int i = 0; i < meshs.Count; i++)
		{
			if (meshs[i] == null) continue;
			CustomPlaneMesh planme = meshs[i] as CustomPlaneMesh;
			if (planme == null) continue;
			if (Mng.Plane.Check.CheckIsRect(planme.template_outs, 4))
			{
				if (!planms.Contains(planme))
					planms.Add(planme);
			}
		}
		// After RemoveAt, i-- keeps the index on the element that moved into the freed slot, so no
		// entry is skipped.
		for (int i = 0; i < planms.Count; i++)
		{
			CustomPlaneMesh meh = planms[i];
			if (meh == null) continue;
			bool isremove = false;
			for (int k = 0; k < planms.Count; k++)
			{
				if (i == k)
				{
					continue;
				}
				CustomPlaneMesh planme = planms[k];
				if (planme == null) continue;
				if (planme.CheckIsChilds(meh))
				{
					isremove = true;
					break;
				}
			}
			if (isremove)
			{
				planms.RemoveAt(i);
				i--;
			}
		}

		// The same file is parsed twice: first as the base type to read belong_type, then, for
		// tile-house layouts only, as full plane data.
		CustomCombination.CustomCombinationBase cardbase = JsonHelper.ConvertClass<CustomCombination.CustomCombinationBase>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));

		if (cardbase.belong_type == (int)CatalogueSpecialClass.customTileHouse)
		{
			CustomCombination.Data.CustomCombinationPlaneData card = JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
			bool isSet = false;
			List<PlaneMeshKit> planeMeshKits = new List<PlaneMeshKit>();
			for (int i = 0; i < planms.Count; i++)
			{
				if (planms[i] == null)
				{
					continue;
				}
				PlaneMeshKit meshKit = planms[i].belong_;
				if (meshKit == null) continue;
				float minx = meshKit.zoom_jgg_minx;
				float maxx = meshKit.zoom_jgg_maxx;
				float miny = meshKit.zoom_jgg_miny;
				float maxy = meshKit.zoom_jgg_maxy;
				float width = maxx - minx;
				float height = maxy - miny;

				float et_minx = planms[i].template_minx;
				float et_maxx = planms[i].template_maxx;
				float et_miny = planms[i].template_miny;
				float et_maxy = planms[i].template_maxy;
				float? offset_minx = null;
				float? offset_maxx = null;
				float? offset_miny = null;
				float? offset_maxy = null;
				// Converts the area's template bounds into fractions of the kit's bounds. For
				// example, a kit from minx 0 to maxx 200 and an area from 50 to 150 give offsets
				// 0.25 and 0.75 and a width fraction of 0.5. A zero width leaves both offsets
				// null, so the difference passed to Apply is null too.
				if (width != 0)
				{
					offset_minx = (et_minx - minx) / width;
					offset_maxx = (et_maxx - minx) / width;
				}
				if (height != 0)
				{
					offset_miny = (et_miny - miny) / height;
					offset_maxy = (et_maxy - miny) / height;
				}
				// Meshes whose database is not a CPlaneCustomCutArea are skipped and do not count
				// toward isSet.
				CPlaneCustomCutArea planeCustomCutArea = planms[i].database as CPlaneCustomCutArea;
				if (planeCustomCutArea == null) continue;
				List<Vector2> ve = FPoint2.Conversion(card.pol);
				CustomCombination.Data.Apply(meshKit.data, planeCustomCutArea,
						card.plane, planms[i].template_outs, ve, true
					, offset_minx, offset_miny, offset_maxx - offset_minx, offset_maxy - offset_miny);
				isSet = true;
				if (!planeMeshKits.Contains(meshKit))
				{
					planeMeshKits.Add(meshKit);
				}
			}
			// Each changed kit is reinitialised once. Its info is flagged with NotiInitTrue before
			// its own Init, then the kit's Init runs, and a single CallActionOnAddCustom follows
			// for the whole batch.
			if (isSet)
			{
				for (int i = 0; i < planeMeshKits.Count; i++)
				{
					if (planeMeshKits[i] == null) continue;
					if (planeMeshKits[i].info != null)
					{
						planeMeshKits[i].info.NotiInitTrue();
						planeMeshKits[i].info.Init();
					}
					planeMeshKits[i].Init();
				}
				CallActionOnAddCustom();
			}
			if (action != null) action.Invoke(isSet);
		}
		else
		{
			if (action != null) action.Invoke(false);
		}
	}

	/// <summary>
	/// Applies a tile-house layout to whole planes. Each plane mesh is mapped to its root
	/// PlaneMeshKit, duplicates are dropped, and kits reported by another kit's CheckIsChilds are
	/// removed in the same way as in ReplaceCustomArea.
	/// </summary>
	private void ReplaceCustomKit(List<CustomMesh> meshs, BasicComponent compontentConfig, Action<bool> action)
	{
		if (meshs == null || compontentConfig == null)
		{
			if (action != null) action.Invoke(false);
			return;
		}
		List<PlaneMeshKit> planms = new List<PlaneMeshKit>();
		for (int i = 0; i < meshs.Count; i++)
		{
			if (meshs[i] == null) continue;
			CustomPlaneMesh planme = meshs[i] as CustomPlaneMesh;
            if (planme == null) continue;
			PlaneMeshKit meshKit = meshs[i].GetRootPlaneMeshKit();
			if (meshKit == null) continue;
			if (planms.Contains(meshKit)) continue;
			planms.Add(meshKit);
		}
		for (int i = 0; i < planms.Count; i++)
		{
			PlaneMeshKit meh = planms[i];
			if (meh == null) continue;
			bool isremove = false;
			for (int k = 0; k < planms.Count; k++)
			{
				if (i == k)
				{
					continue;
				}
				PlaneMeshKit planme = planms[k];
				if (planme == null) continue;
				if (planme.CheckIsChilds(meh))
				{
					isremove = true;
					break;
				}
			}
			if (isremove)
			{
				planms.RemoveAt(i);
				i--;
			}
		}

		CustomCombination.CustomCombinationBase cardbase = JsonHelper.ConvertClass<CustomCombination.CustomCombinationBase>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));

		if (cardbase.belong_type == (int)CatalogueSpecialClass.customTileHouse)
		{
			CustomCombination.Data.CustomCombinationPlaneData card = JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
			bool isSet = false;
			List<PlaneMeshKit> planeMeshKits = new List<PlaneMeshKit>();
			for (int i = 0; i < planms.Count; i++)
			{
				PlaneMeshKit m = planms[i];
				if (m == null) continue;
				// A kit is filled only when its zoom_jgg_list2 outline passes the four-point
				// rectangle check. The layout is applied over that whole outline, with no offsets.
				if (Mng.Plane.Check.CheckIsRect(m.zoom_jgg_list2, 4))
				{
					List<Vector2> ve = FPoint2.Conversion(card.pol);
					CustomCombination.Data.Apply(m.data, card.plane, m.zoom_jgg_list2, ve);
					isSet = true;
					if (!planeMeshKits.Contains(m))
					{
						planeMeshKits.Add(m);
					}
				}
			}
			if (isSet)
			{
				for (int i = 0; i < planeMeshKits.Count; i++)
				{
					if (planeMeshKits[i] == null) continue;
					if (planeMeshKits[i].info != null)
					{
						planeMeshKits[i].info.NotiInitTrue();
						planeMeshKits[i].info.Init();
					}
					planeMeshKits[i].Init();
				}
				CallActionOnAddCustom();
			}
			if (action != null) action.Invoke(isSet);
		}
		else
		{
			if (action != null) action.Invoke(false);
		}
	}

	/// <summary>
	/// Checks the runtime type in the order listed and calls only the first overload that matches.
	/// Types outside these four are ignored.
	/// </summary>
	private void ReplaceMaterail(DrawObjPerspective target, BasicComponent compontentConfig, ModelAttrModifier fier)
	{
		if (target == null) return;
		if (target is MeshObj3D)
		{
			MeshObj3D mesh = target as MeshObj3D;
			ReplaceMaterail(mesh, compontentConfig, fier);
		}
		else if (target is ModelDWObj3D)
		{
			ModelDWObj3D dw = target as ModelDWObj3D;
			ReplaceMaterail(dw, compontentConfig, fier);
		}
		else if (target is ModelPCObj3D)
		{
			ModelPCObj3D dw = target as ModelPCObj3D;
			ReplaceMaterail(dw, compontentConfig, fier);
		}
		else if (target is ModelObj3D)
		{
			ModelObj3D dw = target as ModelObj3D;
			ReplaceMaterail(dw, compontentConfig, fier);
		}
	}

	/// <summary>
	/// Notifies only when SetMaterialName reports a change.
	/// </summary>
	private void ReplaceMaterail(MeshObj3D mesh, BasicComponent compontentConfig, ModelAttrModifier fier)
	{
		if (mesh == null) return;
		if (mesh.SetMaterialName(compontentConfig, fier))
		{
			CallActionOnChangeCustomMeshMaterail();
		}
    }

    /// <summary>
    /// Changes the material of every door or window sub, or of m itself when it has no subs. c
    /// counts skipped entries and c1 counts returned callbacks. The notification fires when their
    /// sum reaches mods.Count, whatever each callback's result.
    /// </summary>
    private void ReplaceMaterail(ModelDWObj3D m, BasicComponent compontentConfig, ModelAttrModifier fier)
	{
		if (m == null) return;
		List<ModelDWObj3D> mods = null;
		if (m.subs == null || m.subs.Count == 0)
		{
			mods = new List<ModelDWObj3D>() { m };
		}
		else
		{
			mods = m.subs;
		}
		int c = 0;
		int c1 = 0;
		for (int i = 0; i < mods.Count; i++)
		{
			ModelDWObj3D obj = mods[i];
			if (obj == null || obj.mng == null || obj.model == null)
			{
				c++;
				continue;
			}
			obj.mng.ChangeDoorWindowMaterial(compontentConfig, fier, (b) =>
			{
				c1++;
				// For example, with 3 subs where the first has no mng, c becomes 1. The two
				// callbacks then raise c1 to 2, so the second callback sees 3 and fires.
				if (c + c1 == mods.Count)
				{
					CallActionOnChangeDWModelMaterail();
				}
			});
		}
	}

	/// <summary>
	/// Works on m's own manager only, ignoring any subs, and notifies only on a successful change.
	/// </summary>
	private void ReplaceMaterail(ModelPCObj3D m, BasicComponent compontentConfig, ModelAttrModifier fier)
	{
		if (m == null)return;
		if (m.mng == null) return;
		m.mng.ChangeDoorWindowMaterial(compontentConfig, fier, (b) =>
		{
			if(b)
            {
				CallActionOnChangeDWModelMaterail();
            }
		});
	}

	/// <summary>
	/// Changes the material on a regular model's modifiers. With no modifier, it gathers childMAMs
	/// from the ID-bearing group of every list entry. With one, it takes only that modifier's
	/// group. A missing group ends with datas null and returns without changes.
	/// </summary>
	private void ReplaceMaterail(ModelObj3D m, BasicComponent compontentConfig, ModelAttrModifier fier)
	{
		if (m == null)
			return;
		if (m.list == null || m.list.Count == 0)
		{
			return;
		}

		List<ModelAttrModifier> datas = null;
		if (fier == null)
		{
			datas = new List<ModelAttrModifier>();
			for (int i = 0; i < m.list.Count; i++)
			{
				if (m.list[i] == null) continue;
				ModelGroupCtl ctl = m.list[i].GetHaveIDModelGroupCtl(null);
				if (ctl == null) continue;
				datas.AddRange(ctl.childMAMs);
			}
		}
		else
		{
			ModelGroupCtl group = fier.modelGroupCtl?.GetHaveIDModelGroupCtl(null);
			datas = group?.GetMAMGroup(fier);
		}
		if (datas == null || datas.Count == 0) { return; }
		if (FCLComm.ChangMaterials(compontentConfig, datas))
		{
			CallActionOnChangeModelMaterail();
		}
	}

	/// <summary>
	/// With no target, the component's texture is loaded and its first texture goes to ChangTexture
	/// with the config alone. Otherwise the call goes to the overload for the target's type. Only
	/// the MeshObj3D path receives hitpos.
	/// </summary>
	private void ReplaceTexture(DrawObjPerspective target, BasicComponent compontentConfig, ModelAttrModifier fier, Vector3? hitpos)
	{
		if (target == null) 
        {
			MaterialManager.Instance.GetTexture2D(compontentConfig.id, (tex) =>
			{
				if (tex != null && tex.Count > 0 && tex[0] != null && ChangTexture(tex[0], compontentConfig))
				{
					CallActionOnChangeModelTexture();
				}
			}, true, true);
			return; 
        }
		if (target is MeshObj3D)
		{
			MeshObj3D mesh = target as MeshObj3D;
			ReplaceTexture(mesh, compontentConfig, fier, hitpos);
		}
		else if (target is ModelDWObj3D)
		{
			ModelDWObj3D dw = target as ModelDWObj3D;
			ReplaceTexture(dw, compontentConfig, fier);
		}
		else if (target is ModelPCObj3D)
		{
			ModelPCObj3D dw = target as ModelPCObj3D;
			ReplaceTexture(dw, compontentConfig, fier);
		}
		else if (target is ModelObj3D)
		{
			ModelObj3D dw = target as ModelObj3D;
			ReplaceTexture(dw, compontentConfig, fier);
		}
	}

	private void ReplaceTexture(MeshObj3D mesh, BasicComponent compontentConfig, ModelAttrModifier fier, Vector3?hitpos)
	{
		if (mesh == null) return;
		// Passes the hit position on with the modifier so SetTextureID can work out where the
		// texture lands. A change is reported only when its callback returns true.
		mesh.SetTextureID(compontentConfig, fier, hitpos, (b) => {
			if(b)
            {
				CallActionOnChangeCustomMeshTexture();
            }
        });
	}

	/// <summary>
	/// Uses the same skip-plus-callback counting as the door and window material change, but
	/// triggers the texture notification.
	/// </summary>
	private void ReplaceTexture(ModelDWObj3D m, BasicComponent compontentConfig, ModelAttrModifier fier)
	{
		if (m == null) return;
		List<ModelDWObj3D> mods = null;
		if (m.subs == null || m.subs.Count == 0)
		{
			mods = new List<ModelDWObj3D>() { m };
		}
		else
		{
			mods = m.subs;
		}
		int c = 0;
		int c1 = 0;
		for (int i = 0; i < mods.Count; i++)
		{
			ModelDWObj3D obj = mods[i];
			if (obj == null || obj.mng == null || obj.model == null)
			{
				c++;
				continue;
			}
			obj.mng.ChangeDoorWindowTexture(compontentConfig, fier,(b)=> {
				c1++;
				if (c + c1 == mods.Count)
				{
					CallActionOnChangeDWModelTexture();
				}
			});
		}
	}

	/// <summary>
	/// Unlike the material version, this path also covers subs. Only returned callbacks are
	/// counted, and the notification needs all mods.Count callbacks plus at least one success.
	/// </summary>
	private void ReplaceTexture(ModelPCObj3D m, BasicComponent compontentConfig, ModelAttrModifier fier)
	{
		if (m == null)
			return;
		List<ModelPCObj3D> mods = null;
		if (m.subs == null || m.subs.Count == 0)
		{
			mods = new List<ModelPCObj3D>() { m };
		}
		else
		{
			mods = m.subs;
		}
		int c = 0;
		bool b_change = false;
		for (int i = 0; i < mods.Count; i++)
		{
			ModelPCObj3D obj = mods[i];
			if (obj == null) continue;
			if (obj.mng == null)continue;
			obj.mng.ChangeDoorWindowTexture(compontentConfig, fier, (b) =>
			{
				c++;
				if (b)
				{
					b_change = true;
				}
				if (c == mods.Count && b_change)
				{
					CallActionOnChangeDWModelTexture();
				}
			});
		}
	}

	/// <summary>
	/// Collects modifiers in the same way as the regular-model material path, then loads the
	/// texture. datas is captured by the callback, and only the first loaded texture is applied.
	/// </summary>
	private void ReplaceTexture(ModelObj3D m, BasicComponent compontentConfig, ModelAttrModifier fier)
	{
		if (m == null)
			return;
		if (m.list == null || m.list.Count == 0)
		{
			return;
		}
		List<ModelAttrModifier> datas = null;
		if (fier == null)
		{
			datas = new List<ModelAttrModifier>();
			for (int i = 0; i < m.list.Count; i++)
			{
				if (m.list[i] == null) continue;
				ModelGroupCtl ctl = m.list[i].GetHaveIDModelGroupCtl(null);
				if (ctl == null) continue;
				datas.AddRange(ctl.childMAMs);
			}
		}
		else
		{
			ModelGroupCtl group = fier.modelGroupCtl?.GetHaveIDModelGroupCtl(null);
			datas = group?.GetMAMGroup(fier);
		}
		if (datas == null || datas.Count == 0) { return; }
		MaterialManager.Instance.GetTexture2D(compontentConfig.id, (tex) =>
		{
			if (tex != null && tex.Count > 0 && tex[0] != null && FCLComm.ChangTexture(tex[0], compontentConfig, datas))
			{
				CallActionOnChangeModelTexture();
			}
		}, true, true);
	}

    /// <summary>
    /// A click passes no modifier and no hit position, so a regular model gets the texture on all
    /// of its groups' modifiers.
    /// </summary>
    private void ReplaceTextrueClick(BasicComponent compontentConfig, DrawObjPerspective obj)
	{
		ReplaceTexture(obj, compontentConfig, null,null);
	}

	/// <summary>
	/// With no modifier, a regular model's whole set of groups takes the material.
	/// </summary>
	private void ReplaceMaterailClick(BasicComponent compontentConfig,DrawObjPerspective obj)
	{
		ReplaceMaterail(obj, compontentConfig, null);
	}

	/// <summary>
	/// Applies ceiling or floor rule data to a mesh object. It reads the component's belong_type,
	/// parses the file as offset rule data for customCeiling or customFloor only, and notifies when
	/// the mesh accepts the data along with the controller's info.
	/// </summary>
	private void SetCustomCombinationData(BasicComponent compontentConfig, DrawObjPerspective target)
	{
		if (target == null) return;
		if (target is MeshObj3D)
		{
			MeshObj3D mesh = target as MeshObj3D;
			if (mesh == null)
			{
				return;
			}
			if (mesh.meshs == null)
			{
				return;
			}
			CustomCombination.CustomCombinationBase cardbase = JsonHelper.ConvertClass<CustomCombination.CustomCombinationBase>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
			if (cardbase.belong_type == (int)CatalogueSpecialClass.customCeiling)
			{
				CustomCombination.Rules.CustomCombinationDataOffset dataceiling = JsonHelper.ConvertClass<CustomCombination.Rules.CustomCombinationDataOffset>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
				if (mesh.SetCustomCombinationData_Ceiling(info,dataceiling))
				{
					CallActionOnAddCustomGuiZe();
				}
			}
			else if(cardbase.belong_type == (int)CatalogueSpecialClass.customFloor)
			{
				CustomCombination.Rules.CustomCombinationDataOffset dataceiling = JsonHelper.ConvertClass<CustomCombination.Rules.CustomCombinationDataOffset>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
				if(mesh.SetCustomCombinationData_Ground(info, dataceiling))
                {
					CallActionOnAddCustomGuiZe();
				}
			}
		}
	}

    /// <summary>
    /// Unlike ReplaceCustom's ray, this one also returns the hit modifier and hit position. Those
    /// narrow the texture change to the part that was struck.
    /// </summary>
    private void ReplaceTextrueDrag(BasicComponent compontentConfig, Vector2 v)
    {
        CheckRayObj(new Vector3(v.x, v.y, 0), (obj,hitobj,hitpos) => {
            if (obj == null)
            {
                return;
            }
            ModelAttrModifier fier = hitobj;

            ReplaceTexture(obj, compontentConfig, fier,hitpos);
        });
    }
}
