/*
 * Applies texture, material, UV-rotation and UV-fit changes to lists of custom meshes. Each public
 * method drops null entries and reports success through a callback or a bool. Jigsaw plane meshes
 * are handled apart from other meshes: a texture or material change sets only their gap texture
 * ID. The UV-zoom path groups eligible plane meshes by owning kit and product texture ID, then
 * either resets each group to the default mapping or stretches one mapping over the group's
 * combined outline. It also passes the models attached to those meshes to UModel.ChangeUVZoom and
 * rebuilds each attached model's stored component afterwards.
 */
using static CustomAnimation;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

namespace HouseUtils
{
	public static class UMesh
	{
		/// <summary>
		/// Sets the component's id as the texture of every non-null mesh; an empty or null list
		/// reports false and touches nothing.
		/// </summary>
		public static void ChangeTexture(List<NewCustomMesh> target, BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, Vector3? hitpos, System.Action<bool> action)
		{
			if (target == null || target.Count == 0)
			{
				action?.Invoke(false);
				return;
			}
			List<NewCustomPlaneMesh> jigsawMeshes = new List<NewCustomPlaneMesh>();
			List<NewCustomMesh> otherMeshes = new List<NewCustomMesh>();
			// Jigsaw plane meshes and all other meshes are collected separately because they take
			// the new id in different ways.
			for (int i = 0; i < target.Count; i++)
			{
				if (!(target[i] == null))
				{
					NewCustomPlaneMesh newCustomPlaneMesh = target[i] as NewCustomPlaneMesh;
					if (newCustomPlaneMesh != null && newCustomPlaneMesh.CheckIsJigsaw())
					{
						jigsawMeshes.Add(newCustomPlaneMesh);
					}
					else
					{
						otherMeshes.Add(target[i]);
					}
				}
			}
			for (int j = 0; j < jigsawMeshes.Count; j++)
			{
				// Jigsaw meshes take the id as their gap texture and are rebuilt with Init, while
				// the other meshes get it through SetTextureID at index 0 with no Init call here.
				jigsawMeshes[j].SetGapTextureID(compontentConfig.id);
				jigsawMeshes[j].Init();
			}
			for (int k = 0; k < otherMeshes.Count; k++)
			{
				otherMeshes[k].SetTextureID(compontentConfig.id, 0);
			}
			// The callback fires before RunAnimation and reports true whenever the list was
			// non-empty, even if every entry was null; only the non-jigsaw meshes and the hit
			// position go to RunAnimation.
			action?.Invoke(true);
			Ani.RunAnimation(otherMeshes, hitpos);
		}
		/// <summary>
		/// Splits the meshes the same way as ChangeTexture, but non-jigsaw meshes take the
		/// component's name as a material at index 0 and are re-initialised, and no animation runs.
		/// </summary>
		public static void ChangeMaterial(List<NewCustomMesh> target, BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, Vector3? hitpos, System.Action<bool> action)
		{
			if (target == null || target.Count == 0)
			{
				action?.Invoke(false);
				return;
			}
			List<NewCustomPlaneMesh> jigsawMeshes = new List<NewCustomPlaneMesh>();
			List<NewCustomMesh> otherMeshes = new List<NewCustomMesh>();
			for (int i = 0; i < target.Count; i++)
			{
				if (!(target[i] == null))
				{
					NewCustomPlaneMesh newCustomPlaneMesh = target[i] as NewCustomPlaneMesh;
					if (newCustomPlaneMesh != null && newCustomPlaneMesh.CheckIsJigsaw())
					{
						jigsawMeshes.Add(newCustomPlaneMesh);
					}
					else
					{
						otherMeshes.Add(target[i]);
					}
				}
			}
			for (int j = 0; j < jigsawMeshes.Count; j++)
			{
				jigsawMeshes[j].SetGapTextureID(compontentConfig.id);
				jigsawMeshes[j].Init();
			}
			for (int k = 0; k < otherMeshes.Count; k++)
			{
				otherMeshes[k].SetMaterialName(compontentConfig.name, 0);
				otherMeshes[k].Init();
			}
			action?.Invoke(true);
		}
		public static bool ChangeUVRotate(NewCustomMesh target)
		{
			if (target == null)
			{
				return false;
			}
			target.AddValueRotate();
			target.Init();
			return true;
		}
		/// <summary>
		/// Rotates each entry and returns true if at least one entry was non-null; it does not stop
		/// early, so every mesh is rotated.
		/// </summary>
		public static bool ChangeUVRotate(List<NewCustomMesh> target)
		{
			if (target == null || target.Count == 0)
			{
				return false;
			}
			bool result = false;
			for (int i = 0; i < target.Count; i++)
			{
				if (ChangeUVRotate(target[i]))
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Builds kit → product texture ID → meshes, keeping only non-null, non-jigsaw meshes that
		/// have an owning kit and a texture ID at index 0. Returns null for a null or empty list,
		/// and an empty map if nothing qualifies.
		/// </summary>
		private static Dictionary<NewPlaneMeshKit, Dictionary<long, List<NewCustomPlaneMesh>>> GetFillUVMeshDic(List<NewCustomPlaneMesh> target)
		{
			if (target == null || target.Count == 0)
			{
				return null;
			}
			Dictionary<NewPlaneMeshKit, Dictionary<long, List<NewCustomPlaneMesh>>> dictionary = new Dictionary<NewPlaneMeshKit, Dictionary<long, List<NewCustomPlaneMesh>>>();
			for (int i = 0; i < target.Count; i++)
			{
				NewCustomPlaneMesh newCustomPlaneMesh = target[i];
				if (!(newCustomPlaneMesh == null) && !newCustomPlaneMesh.CheckIsJigsaw())
				{
					NewPlaneMeshKit belong = newCustomPlaneMesh.GetBelong<NewPlaneMeshKit>();
					if (!(belong == null))
					{
						long? productTextureID = newCustomPlaneMesh.GetProductTextureID(0);
						if (productTextureID.HasValue)
						{
							long value = productTextureID.Value;
							if (dictionary.ContainsKey(belong))
							{
								if (dictionary[belong].ContainsKey(value))
								{
									// The Contains check keeps a mesh listed twice in the input
									// from landing twice in its group, so its UVs are changed only
									// once.
									if (!dictionary[belong][value].Contains(newCustomPlaneMesh))
									{
										dictionary[belong][value].Add(newCustomPlaneMesh);
									}
								}
								else
								{
									dictionary[belong].Add(value, new List<NewCustomPlaneMesh>
									{
										newCustomPlaneMesh
									});
								}
							}
							else
							{
								Dictionary<long, List<NewCustomPlaneMesh>> dictionary2 = new Dictionary<long, List<NewCustomPlaneMesh>>();
								dictionary2.Add(value, new List<NewCustomPlaneMesh>
								{
									newCustomPlaneMesh
								});
								dictionary.Add(belong, dictionary2);
							}
						}
					}
				}
			}
			return dictionary;
		}
		private static void ChangeUVInfo(NewCustomPlaneMesh mesh, float u_start, float v_start, float u_zoom, float v_zoom)
		{
			if (mesh == null)
			{
				return;
			}
			mesh.SetStartU(u_start);
			mesh.SetStartV(v_start);
			mesh.SetZoomU(u_zoom);
			mesh.SetZoomV(v_zoom);
			mesh.Init();
		}
		private static void ChangeUVInfo(List<NewCustomPlaneMesh> meshs, float u_start, float v_start, float u_zoom, float v_zoom)
		{
			if (meshs == null)
			{
				return;
			}
			for (int i = 0; i < meshs.Count; i++)
			{
				ChangeUVInfo(meshs[i], u_start, v_start, u_zoom, v_zoom);
			}
		}
		private static void DefaultUVInfo(NewCustomPlaneMesh mesh)
		{
			if (mesh == null)
			{
				return;
			}
			ChangeUVInfo(mesh, 0f, 0f, 1f, 1f);
		}
		/// <summary>
		/// Maps the mesh's template bounds onto its size. For template X from 2 to 6 and length 2:
		/// u_start = 2 and u_zoom = 4 / 2 = 2. A zero length or width skips the change, which
		/// avoids dividing by zero.
		/// </summary>
		private static void FillUVInfo(NewCustomPlaneMesh mesh)
		{
			if (mesh == null)
			{
				return;
			}
			float length = mesh.length;
			float width = mesh.width;
			if (length != 0f && width != 0f)
			{
				float templateMinX = mesh.GetTemplateMinX();
				float templateMaxX = mesh.GetTemplateMaxX();
				float templateMinY = mesh.GetTemplateMinY();
				float templateMaxY = mesh.GetTemplateMaxY();
				float u_start = templateMinX;
				float v_start = templateMinY;
				float spanX = templateMaxX - templateMinX;
				float spanY = templateMaxY - templateMinY;
				float u_zoom = spanX / length;
				float v_zoom = spanY / width;
				ChangeUVInfo(mesh, u_start, v_start, u_zoom, v_zoom);
			}
		}
		/// <summary>
		/// Gathers every model attached to the meshes, applies the list overload of
		/// UModel.ChangeUVZoom to all of them at once, and then rebuilds each CMeshModel key's com
		/// from the first model in its list.
		/// </summary>
		private static void TempZoomHQB(List<NewCustomPlaneMesh> meshs)
		{
			if (meshs == null)
			{
				return;
			}
			List<ModelGroupCtl> models = new List<ModelGroupCtl>();
			for (int i = 0; i < meshs.Count; i++)
			{
				NewCustomPlaneMesh newCustomPlaneMesh = meshs[i];
				if (!(newCustomPlaneMesh == null))
				{
					Dictionary<CMeshModel, List<ModelGroupCtl>> modelsDic = newCustomPlaneMesh.GetModelsDic();
					if (modelsDic != null)
					{
						foreach (KeyValuePair<CMeshModel, List<ModelGroupCtl>> item in modelsDic)
						{
							if (item.Value != null)
							{
								models.AddRange(item.Value);
							}
						}
					}
				}
			}
			UModel.ChangeUVZoom(models);
			for (int j = 0; j < meshs.Count; j++)
			{
				NewCustomPlaneMesh newCustomPlaneMesh2 = meshs[j];
				if (!(newCustomPlaneMesh2 == null))
				{
					Dictionary<CMeshModel, List<ModelGroupCtl>> modelsDic2 = newCustomPlaneMesh2.GetModelsDic();
					if (modelsDic2 == null)
					{
						continue;
					}
					// This pass runs after the zoom change, so each component is converted from
					// the models' updated state; keys with a null or empty model list keep their
					// old com.
					foreach (KeyValuePair<CMeshModel, List<ModelGroupCtl>> item2 in modelsDic2)
					{
						if (item2.Key != null && item2.Value != null && item2.Value.Count > 0)
						{
							item2.Key.com = ModelConvertJson.ConvertComponent(item2.Value[0], false, null);
						}
					}
				}
			}
		}
		/// <summary>
		/// Unlike the single-mesh overload, the group version also runs TempZoomHQB before
		/// resetting to start 0 and zoom 1.
		/// </summary>
		private static void DefaultUVInfo(List<NewCustomPlaneMesh> meshs)
		{
			if (meshs == null)
			{
				return;
			}
			TempZoomHQB(meshs);
			ChangeUVInfo(meshs, 0f, 0f, 1f, 1f);
		}
		private static void FillUVInfo(List<NewCustomPlaneMesh> meshs)
		{
			if (meshs == null)
			{
				return;
			}
			if (meshs.Count == 0)
			{
				return;
			}
			// The first mesh's length and width serve the whole group, so a null first entry or a
			// zero size leaves every mesh in the group unchanged.
			NewCustomPlaneMesh newCustomPlaneMesh = meshs[0];
			if (newCustomPlaneMesh == null)
			{
				return;
			}
			float length = newCustomPlaneMesh.length;
			float width = newCustomPlaneMesh.width;
			if (length != 0f && width != 0f)
			{
				// The bounds cover the template outlines of all meshes, so one mapping spans the
				// group. Outline X values 0–3 on one mesh and 3–8 on another, with length 4, give
				// u_start 0 and u_zoom 8 / 4 = 2.
				List<Vector2> allOuts = new List<Vector2>();
				for (int i = 0; i < meshs.Count; i++)
				{
					if (!(meshs[i] == null))
					{
						List<Vector2> templateOuts = meshs[i].GetTemplateOuts2();
						if (templateOuts != null)
						{
							allOuts.AddRange(templateOuts);
						}
					}
				}
				float minX = GeometryHelper.GetMinX(allOuts);
				float maxX = GeometryHelper.GetMaxX(allOuts);
				float minY = GeometryHelper.GetMinY(allOuts);
				float maxY = GeometryHelper.GetMaxY(allOuts);
				float u_start = minX;
				float v_start = minY;
				float spanX = maxX - minX;
				float spanY = maxY - minY;
				float u_zoom = spanX / length;
				float v_zoom = spanY / width;
				TempZoomHQB(meshs);
				ChangeUVInfo(meshs, u_start, v_start, u_zoom, v_zoom);
			}
		}
		/// <summary>
		/// With b_fill null, the mapping toggles: a mesh that reports zoom is reset to the default,
		/// and any other mesh is fitted. True means fit and false means reset. The result is true
		/// for any non-null mesh.
		/// </summary>
		public static bool ChangeUVZoom(NewCustomPlaneMesh target, bool? b_fill)
		{
			if (target == null)
			{
				return false;
			}
			bool useDefault = false;
			if (!b_fill.HasValue)
			{
				useDefault = target.CheckIsZoom();
			}
			else
			{
				useDefault = !b_fill.Value;
			}
			if (useDefault)
			{
				DefaultUVInfo(target);
			}
			else
			{
				FillUVInfo(target);
			}
			return true;
		}
		public static bool ChangeUVZoom(List<NewCustomPlaneMesh> target, bool? b_fill)
		{
			if (target == null)
			{
				return false;
			}
			bool useDefault = false;
			// When toggling, one zoomed mesh anywhere in the list is enough to reset every group,
			// so all groups change in the same direction.
			if (!b_fill.HasValue)
			{
				for (int i = 0; i < target.Count; i++)
				{
					if (!(target[i] == null) && target[i].CheckIsZoom())
					{
						useDefault = true;
						break;
					}
				}
			}
			else
			{
				useDefault = !b_fill.Value;
			}
			// Meshes that are jigsaw or lack a kit or texture ID are left out; if none remain,
			// nothing changes and the result is false.
			Dictionary<NewPlaneMeshKit, Dictionary<long, List<NewCustomPlaneMesh>>> fillUVMeshDic = GetFillUVMeshDic(target);
			if (fillUVMeshDic == null || fillUVMeshDic.Count == 0)
			{
				return false;
			}
			foreach (KeyValuePair<NewPlaneMeshKit, Dictionary<long, List<NewCustomPlaneMesh>>> item in fillUVMeshDic)
			{
				if (item.Value == null)
				{
					continue;
				}
				foreach (KeyValuePair<long, List<NewCustomPlaneMesh>> item2 in item.Value)
				{
					if (item2.Value != null)
					{
						if (useDefault)
						{
							DefaultUVInfo(item2.Value);
						}
						else
						{
							FillUVInfo(item2.Value);
						}
					}
				}
			}
			return true;
		}
	}
}
