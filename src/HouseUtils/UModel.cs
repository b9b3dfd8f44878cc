/*
 * Routes texture, material, UV-rotation and UV-zoom changes for models down to lists of attribute
 * modifiers and passes those lists to FCLComm. Each change accepts a single modifier, one model
 * group, a list of groups, or a list of such lists; the nested overloads fan out to the smaller
 * ones and report whether any part succeeded. A texture change first loads the texture through
 * MaterialManager.Instance.GetTexture2D and applies it inside that callback. The other changes run
 * immediately. The four-argument overloads act on the modifier when one is given and fall back to
 * the model or models otherwise.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HouseUtils
{
	public static class UModel
	{
		/// <summary>
		/// A modifier that belongs to a model group expands to the list the group's GetMAMGroup
		/// returns for it; a modifier without a group is wrapped in a one-element list.
		/// </summary>
		private static List<ModelAttrModifier> FindModelAttrModifiers(ModelAttrModifier fier)
		{
			if (fier == null)
			{
				return null;
			}
			List<ModelAttrModifier> list = null;
			ModelGroupCtl mAMGroup = fier.GetModelGroup(true);
			if (mAMGroup != null)
			{
				list = mAMGroup.GetMAMGroup(fier);
			}
			else
			{
				list = new List<ModelAttrModifier>
				{
					fier
				};
			}
			return list;
		}
		private static bool ChangeTexture(List<ModelAttrModifier> list, List<ZalrerenTexture2D> tex, BasicComponent compontentConfig)
		{
			if (list == null || list.Count == 0)
			{
				return false;
			}
			// Only the first loaded texture is applied; an empty texture list, or one whose first
			// entry is null, reports false without calling FCLComm.
			if (tex == null || tex.Count == 0 || tex[0] == null)
			{
				return false;
			}
			return FCLComm.ChangTexture(tex[0], compontentConfig, list);
		}
		private static bool ChangeTexture(ModelAttrModifier fier, List<ZalrerenTexture2D> tex, BasicComponent compontentConfig)
		{
			if (fier == null)
			{
				return false;
			}
			return ChangeTexture(FindModelAttrModifiers(fier), tex, compontentConfig);
		}
		private static bool ChangeTexture(ModelGroupCtl model, List<ZalrerenTexture2D> tex, BasicComponent compontentConfig)
		{
			if (model == null)
			{
				return false;
			}
			return ChangeTexture(model.childMAMs, tex, compontentConfig);
		}
		private static bool ChangeTexture(List<ModelGroupCtl> model, List<ZalrerenTexture2D> tex, BasicComponent compontentConfig)
		{
			if (model == null)
			{
				return false;
			}
			// Every group is processed even after a failure, and the result is true if at least
			// one group's change succeeded; the list-of-lists overloads below follow the same
			// rule.
			bool result = false;
			for (int i = 0; i < model.Count; i++)
			{
				if (ChangeTexture(model[i], tex, compontentConfig))
				{
					result = true;
				}
			}
			return result;
		}
		private static bool ChangeTexture(List<List<ModelGroupCtl>> model, List<ZalrerenTexture2D> tex, BasicComponent compontentConfig)
		{
			if (model == null)
			{
				return false;
			}
			bool result = false;
			for (int i = 0; i < model.Count; i++)
			{
				if (ChangeTexture(model[i], tex, compontentConfig))
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// The callback runs from inside the GetTexture2D callback, not before this method returns,
		/// unless the modifier is null, in which case it gets false at once.
		/// </summary>
		public static void ChangeTexture(ModelAttrModifier fier, BasicComponent compontentConfig, Action<bool> action)
		{
			if (fier == null)
			{
				action?.Invoke(false);
				return;
			}
			// The loaded textures are applied to the modifier's whole group, as
			// FindModelAttrModifiers resolves it.
			MaterialManager.Instance.GetTexture2D(compontentConfig.id, delegate(List<ZalrerenTexture2D> tex)
			{
				bool arg = ChangeTexture(fier, tex, compontentConfig);
				action?.Invoke(arg);
			}, true, true);
		}
		public static void ChangeTexture(ModelGroupCtl model, BasicComponent compontentConfig, Action<bool> action)
		{
			if (model == null)
			{
				action?.Invoke(false);
				return;
			}
			MaterialManager.Instance.GetTexture2D(compontentConfig.id, delegate(List<ZalrerenTexture2D> tex)
			{
				bool arg = ChangeTexture(model, tex, compontentConfig);
				action?.Invoke(arg);
			}, true, true);
		}
		public static void ChangeTexture(List<ModelGroupCtl> model, BasicComponent compontentConfig, Action<bool> action)
		{
			if (model == null)
			{
				action?.Invoke(false);
				return;
			}
			MaterialManager.Instance.GetTexture2D(compontentConfig.id, delegate(List<ZalrerenTexture2D> tex)
			{
				bool arg = ChangeTexture(model, tex, compontentConfig);
				action?.Invoke(arg);
			}, true, true);
		}
		public static void ChangeTexture(List<List<ModelGroupCtl>> model, BasicComponent compontentConfig, Action<bool> action)
		{
			if (model == null)
			{
				action?.Invoke(false);
				return;
			}
			MaterialManager.Instance.GetTexture2D(compontentConfig.id, delegate(List<ZalrerenTexture2D> tex)
			{
				bool arg = ChangeTexture(model, tex, compontentConfig);
				action?.Invoke(arg);
			}, true, true);
		}
		/// <summary>
		/// An empty modifier list reports false without reaching FCLComm, so a group with no child
		/// modifiers counts as a failure.
		/// </summary>
		private static bool ChangeMaterial(List<ModelAttrModifier> list, BasicComponent compontentConfig)
		{
			if (list == null || list.Count == 0)
			{
				return false;
			}
			return FCLComm.ChangMaterials(compontentConfig, list);
		}
		public static bool ChangeMaterial(ModelAttrModifier fier, BasicComponent compontentConfig)
		{
			if (fier == null)
			{
				return false;
			}
			return ChangeMaterial(FindModelAttrModifiers(fier), compontentConfig);
		}
		public static bool ChangeMaterial(ModelGroupCtl model, BasicComponent compontentConfig)
		{
			if (model == null)
			{
				return false;
			}
			return ChangeMaterial(model.childMAMs, compontentConfig);
		}
		public static bool ChangeMaterial(List<ModelGroupCtl> model, BasicComponent compontentConfig)
		{
			if (model == null)
			{
				return false;
			}
			bool result = false;
			for (int i = 0; i < model.Count; i++)
			{
				if (ChangeMaterial(model[i], compontentConfig))
				{
					result = true;
				}
			}
			return result;
		}
		public static bool ChangeMaterial(List<List<ModelGroupCtl>> model, BasicComponent compontentConfig)
		{
			if (model == null)
			{
				return false;
			}
			bool result = false;
			for (int i = 0; i < model.Count; i++)
			{
				if (ChangeMaterial(model[i], compontentConfig))
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Rotation follows the same resolution as materials: a single modifier expands to its
		/// group's modifiers, and a model uses its childMAMs.
		/// </summary>
		private static bool ChangeUVRotate(List<ModelAttrModifier> list)
		{
			if (list == null || list.Count == 0)
			{
				return false;
			}
			return FCLComm.ChangUVRotate(list);
		}
		public static bool ChangeUVRotate(ModelAttrModifier fier)
		{
			if (fier == null)
			{
				return false;
			}
			return ChangeUVRotate(FindModelAttrModifiers(fier));
		}
		public static bool ChangeUVRotate(ModelGroupCtl model)
		{
			if (model == null)
			{
				return false;
			}
			return ChangeUVRotate(model.childMAMs);
		}
		public static bool ChangeUVRotate(List<ModelGroupCtl> model)
		{
			if (model == null)
			{
				return false;
			}
			bool result = false;
			for (int i = 0; i < model.Count; i++)
			{
				if (ChangeUVRotate(model[i]))
				{
					result = true;
				}
			}
			return result;
		}
		public static bool ChangeUVRotate(List<List<ModelGroupCtl>> model)
		{
			if (model == null)
			{
				return false;
			}
			bool result = false;
			for (int i = 0; i < model.Count; i++)
			{
				if (ChangeUVRotate(model[i]))
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// UMesh also reaches this chain through the List&lt;ModelGroupCtl&gt; overload when it
		/// refits plane meshes.
		/// </summary>
		private static bool ChangeUVZoom(List<ModelAttrModifier> list)
		{
			if (list == null || list.Count == 0)
			{
				return false;
			}
			return FCLComm.ChangUVZoom(list);
		}
		public static bool ChangeUVZoom(ModelAttrModifier fier)
		{
			if (fier == null)
			{
				return false;
			}
			return ChangeUVZoom(FindModelAttrModifiers(fier));
		}
		public static bool ChangeUVZoom(ModelGroupCtl model)
		{
			if (model == null)
			{
				return false;
			}
			return ChangeUVZoom(model.childMAMs);
		}
		public static bool ChangeUVZoom(List<ModelGroupCtl> model)
		{
			if (model == null)
			{
				return false;
			}
			bool result = false;
			for (int i = 0; i < model.Count; i++)
			{
				if (ChangeUVZoom(model[i]))
				{
					result = true;
				}
			}
			return result;
		}
		public static bool ChangeUVZoom(List<List<ModelGroupCtl>> model)
		{
			if (model == null)
			{
				return false;
			}
			bool result = false;
			for (int i = 0; i < model.Count; i++)
			{
				if (ChangeUVZoom(model[i]))
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// A non-null modifier takes priority and the model argument is ignored; with both null,
		/// the model overload reports false through the callback.
		/// </summary>
		public static void ChangeTexture(ModelGroupCtl model, ModelAttrModifier fier, BasicComponent compontentConfig, Action<bool> action)
		{
			if (fier == null)
			{
				ChangeTexture(model, compontentConfig, action);
			}
			else
			{
				ChangeTexture(fier, compontentConfig, action);
			}
		}
		/// <summary>
		/// Material, rotation and zoom changes are synchronous, so these wrappers invoke the
		/// callback before returning.
		/// </summary>
		public static void ChangeMaterial(ModelGroupCtl model, ModelAttrModifier fier, BasicComponent compontentConfig, Action<bool> action)
		{
			if (fier == null)
			{
				bool arg = ChangeMaterial(model, compontentConfig);
				action?.Invoke(arg);
			}
			else
			{
				bool arg2 = ChangeMaterial(fier, compontentConfig);
				action?.Invoke(arg2);
			}
		}
		public static void ChangeUVRotate(ModelGroupCtl model, ModelAttrModifier fier, Action<bool> action)
		{
			if (fier == null)
			{
				bool arg = ChangeUVRotate(model);
				action?.Invoke(arg);
			}
			else
			{
				bool arg2 = ChangeUVRotate(fier);
				action?.Invoke(arg2);
			}
		}
		public static void ChangeUVZoom(ModelGroupCtl model, ModelAttrModifier fier, Action<bool> action)
		{
			if (fier == null)
			{
				bool arg = ChangeUVZoom(model);
				action?.Invoke(arg);
			}
			else
			{
				bool arg2 = ChangeUVZoom(fier);
				action?.Invoke(arg2);
			}
		}
		/// <summary>
		/// Same priority rule for a list of groups: a non-null modifier is changed alone, otherwise
		/// every group in the list is changed after one texture load.
		/// </summary>
		public static void ChangeTexture(List<ModelGroupCtl> model, ModelAttrModifier fier, BasicComponent compontentConfig, Action<bool> action)
		{
			if (fier == null)
			{
				ChangeTexture(model, compontentConfig, action);
			}
			else
			{
				ChangeTexture(fier, compontentConfig, action);
			}
		}
		public static void ChangeMaterial(List<ModelGroupCtl> model, ModelAttrModifier fier, BasicComponent compontentConfig, Action<bool> action)
		{
			if (fier == null)
			{
				bool arg = ChangeMaterial(model, compontentConfig);
				action?.Invoke(arg);
			}
			else
			{
				bool arg2 = ChangeMaterial(fier, compontentConfig);
				action?.Invoke(arg2);
			}
		}
		public static void ChangeUVRotate(List<ModelGroupCtl> model, ModelAttrModifier fier, Action<bool> action)
		{
			if (fier == null)
			{
				bool arg = ChangeUVRotate(model);
				action?.Invoke(arg);
			}
			else
			{
				bool arg2 = ChangeUVRotate(fier);
				action?.Invoke(arg2);
			}
		}
		public static void ChangeUVZoom(List<ModelGroupCtl> model, ModelAttrModifier fier, Action<bool> action)
		{
			if (fier == null)
			{
				bool arg = ChangeUVZoom(model);
				action?.Invoke(arg);
			}
			else
			{
				bool arg2 = ChangeUVZoom(fier);
				action?.Invoke(arg2);
			}
		}
	}
}
