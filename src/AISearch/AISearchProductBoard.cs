/*
 * Builds the catalogue trees that the board search works over. It takes copies of the model,
 * texture, material and plan roots from config, groups model, texture and plan under a synthetic
 * root with id -1, and fills the base class lookup tables from those trees. The constructor order
 * matters because each Init step reads the fields that InitPreset sets. Only the component and
 * fill-way tabs get a catalogue and a default leaf, and the AI lookups clear their output and
 * return nothing.
 */
using BelraDor;
using Config;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

namespace AISearch {
	/// <summary>
	/// AI sell board.
	/// </summary>
	public class AISearchProductBoard : AISearchProductBase {
		// The current list of model directories
		protected Catalogue model;

		// The current list of textures
		protected Catalogue wenli;

		// The current list of materials
		protected Catalogue mat;

		// The current list of plans
		protected Catalogue fangan;

		// The current yunku list
		protected Catalogue yunku;

		/// <summary>
		/// Copy of the new-plate catalogue root made in FindCatalogueFangAn; it stays null when the
		/// plan root is missing or when that copy gives null.
		/// </summary>
		protected Config.Catalogue template;

		/// <summary>
		/// Cached root copies: each Find method copies from config only while its field is null, so
		/// later calls return the same instance.
		/// </summary>
		private Config.Catalogue model_root;
		private Config.Catalogue wenli_root;
		private Config.Catalogue mat_root;
		private Config.Catalogue fangan_root;

		/// <summary>
		/// InitPreset must run first: every later step reads model, wenli, mat, fangan and yunku.
		/// </summary>
		public AISearchProductBoard() {
			InitPreset();


			// Both maps are cleared and refilled from all five trees, yunku included, so the
			// synthetic root and its children all get entries.
			InitDicCatalogueParent();
			InitDicCatalogue();
			
			// Initialize the Library Catalog Key Table
			InitLocalCatalogueKeysDic();

			// Initialize the current library catalog
			InitTabCatalogue();

			// Initialize the current library selection
			InitTabCatalogueChoose();
		}
		protected override void InitDicCatalogueParent() {
			dic_catalogueid_parentid.Clear();
			InitDicCatalogueParent(model);
			InitDicCatalogueParent(wenli);
			InitDicCatalogueParent(mat);
			InitDicCatalogueParent(fangan);
			InitDicCatalogueParent(yunku);
		}
		protected override void InitDicCatalogue() {
			dic_catalogueid_catalogue.Clear();
			InitDicCatalogue(model);
			InitDicCatalogue(wenli);
			InitDicCatalogue(mat);
			InitDicCatalogue(fangan);
			InitDicCatalogue(yunku);
		}

		/// <summary>
		/// Unlike the two maps above, this table leaves out yunku, so only the four copied roots
		/// feed it.
		/// </summary>
		protected override void InitLocalCatalogueKeysDic() {
			dic_local_coms_keys.Clear();
			InitLocalCatalogueKeysDic(model);
			InitLocalCatalogueKeysDic(wenli);
			InitLocalCatalogueKeysDic(mat);
			InitLocalCatalogueKeysDic(fangan);
		}
		
		/// <summary>
		/// Only two tabs are mapped, so any other tab has no entry in dic_catalogue_local.
		/// </summary>
		protected override void InitTabCatalogue() {
			dic_catalogue_local.Clear();
			dic_catalogue_local.Add(EditorTabType.e_spell_plate_component, model);
			dic_catalogue_local.Add(EditorTabType.e_spell_plate_fillway, fangan);
		}
		protected override void InitTabCatalogueChoose() {
			dic_catalogue_choose.Clear();
			// The ?. means a missing root stores a null selection for that tab instead of
			// throwing.
			dic_catalogue_choose.Add(EditorTabType.e_spell_plate_component, model?.GetFirstLeaf());
			dic_catalogue_choose.Add(EditorTabType.e_spell_plate_fillway, fangan?.GetFirstLeaf());
		}

		private void InitPreset() {
			model = FindCatalogueModel();
			wenli = FindCatalogueWenLi();
			mat = FindCatalogueMat();
			fangan = FindCatalogueFangAn();

			// The synthetic root holds model, wenli and fangan but not mat, and any of the three
			// may be a null entry in its child list.
			yunku = new Catalogue(-1, "云库", 0, null, new List<Catalogue>() {
				model, wenli, fangan
			});
		}

		/// <summary>
		/// The copied model root has its children cleared, so the model catalogue is the root node
		/// alone. A missing root returns null, and because model_root stays null the copy is tried
		/// again on the next call.
		/// </summary>
		private Catalogue FindCatalogueModel() {
			if (model_root == null) {
				model_root = Tool.Copy.CopyData(GetCatalogueForID(CatalogueIDEnum.ID_Model_Root));

				if (model_root != null) {
					model_root.children.Clear();
				} else {
					return model_root;
				}
			}

			return model_root;
		}

		/// <summary>
		/// Nothing is cleared here, so the texture copy keeps its whole subtree.
		/// </summary>
		private Catalogue FindCatalogueWenLi() {
			if (wenli_root == null) {
				wenli_root = Tool.Copy.CopyData(GetCatalogueForID(CatalogueIDEnum.ID_Tex_Root));
			}
			return wenli_root;
		}

		private Catalogue FindCatalogueMat() {
			if (mat_root == null) {
				mat_root = Tool.Copy.CopyData(GetCatalogueForID(CatalogueIDEnum.ID_Mat_Root));
			}

			return mat_root;
		}

		/// <summary>
		/// A missing plan root gives null, as the model root does. The new-plate template copy
		/// becomes the only child.
		/// </summary>
		private Catalogue FindCatalogueFangAn() {
			if (fangan_root == null) {
				fangan_root = Tool.Copy.CopyData(GetCatalogueForID(CatalogueIDEnum.ID_FangAn_Root));
				if (fangan_root == null) {
					return fangan_root;
				}
				fangan_root.children.Clear();

				// The template comes from a different config entry than the plan root; when it
				// copies to null, the plan root is left with no children.
				template = Tool.Copy.CopyData(ConfigDataManger.Instance.cNewPlateCatalogueRoot);

				if (template != null) {
					fangan_root.children.Add(template);
				}
			}

			return fangan_root;
		}

		/// <summary>
		/// Only the board-template tab maps to a root, and that root is the model catalogue; every
		/// other case gives -1.
		/// </summary>
		public override long GetRootCatalogueID(EditorTabType tab) {
			if (tab == EditorTabType.e_board_template) {
				if (model != null) {
					return model.id;
				}
				return -1;
			}

			return -1;
		}

		/// <summary>
		/// Gathers the catalogue ids under each non-null copied root into one list and loads the
		/// components for those ids; yunku is not walked.
		/// </summary>
		protected override List<BasicComponent> GetAllLocalComs() {
			List<long> _s = new List<long>();
			if(model != null) {
				GetCatalogueIDsByCatalogueID(model.id, ref _s);
			}
			if(wenli != null) {
				GetCatalogueIDsByCatalogueID(wenli.id, ref _s);
			}
			if(mat != null) {
				GetCatalogueIDsByCatalogueID(mat.id, ref _s);
			}
			if(fangan != null) {
				GetCatalogueIDsByCatalogueID(fangan.id, ref _s);
			}
			if(_s == null) {
				return new List<BasicComponent>();
			}
			return GetLoadComponentDicForCIDs(_s);
		}


		#region 当前 目录数据
		/// <summary>
		/// For the board-template tab, this returns the plan root's live children list, which holds
		/// at most the template copy. Other tabs and a missing plan root give null.
		/// </summary>
		public override List<Catalogue> GetModelCatalogues(EditorTabType t) {
			List<Config.Catalogue> result = null;

			if (t == EditorTabType.e_board_template) {
				if (fangan != null) {
					result = fangan.children;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the texture root's live children list, not a copy, or null when no texture root
		/// was copied.
		/// </summary>
		public override List<Catalogue> GetTexCatalogues() {
			List<Catalogue> result = null;
			if (wenli != null) {
				result = wenli.children;
			}
			return result;
		}

		public override List<Catalogue> GetMatCatalogues() {
			List<Catalogue> result = null;

			if (mat != null) {
				result = mat.children;
			}

			return result;
		}
		#endregion
		
		#region AI 查找模型相关
		/// <summary>
		/// The out list is created if it is null and always cleared, so the caller gets an empty
		/// list whether or not the controller is a SpellPlateEditorControlMng.
		/// </summary>
		protected override void FindItemsAI(EditorControlMng c, ref List<BasicComponent> out_curent_coms) {
			SpellPlateEditorControlMng m = c as SpellPlateEditorControlMng;
			if(out_curent_coms == null) {
				out_curent_coms = new List<BasicComponent>();
			}
			out_curent_coms.Clear();

			if(m == null) {
				return;
			}
			if(m.curent_control == null) {
				return;
			}
		}

		/// <summary>
		/// Gives null, not an empty list, for every controller.
		/// </summary>
		public override List<string> FindAISearchKey(EditorControlMng c) {
			return null;
		}
		#endregion
	}
}
