/*
 * Builds the catalogue trees for the spell plate editor's AI search in the same order as the plane
 * version: roots first, then the base dictionaries and the per-tab tables that read them. The
 * model root holds only the copied GeShanMuBan catalogue. The fangan root holds the YiXingPinBan
 * and MenPei_MenSuo catalogues, each added only when configured. Building those roots also stores
 * the GeShanMuBan and YiXingPinBan copies in gsmb and yxpb. Queries return null or -1 for any root
 * absent from config.
 */
using UnityEngine;
using System.Collections.Generic;
using Config;
using BelraDor;
using Data.House.Client;
using Tool;

namespace AISearch
{
    public class AISearchProductSpellPlate : AISearchProductBase
    {
        protected Config.Catalogue model = null;
        protected Config.Catalogue wenli = null;
        protected Config.Catalogue mat = null;
        protected Config.Catalogue fangan = null;
        protected Config.Catalogue yunku = null;
        /// <summary>
        /// Assigned by FindCatalogueModel and the same object placed under the model root.
        /// </summary>
        protected Config.Catalogue gsmb = null;
        /// <summary>
        /// Assigned by FindCatalogueFangAn and the same object placed under the fangan root.
        /// </summary>
        protected Config.Catalogue yxpb = null;

        public AISearchProductSpellPlate()
        {
            // Must precede the Init calls, which read the root fields it sets.
            InitPreset();

            InitDicCatalogueParent();
            InitDicCatalogue();
            InitLocalCatalogueKeysDic();

            InitTabCatalogue();
            InitTabCatalogueChoose();
        }

        /// <summary>
        /// 子id=>父id字典 
        /// </summary>
        protected override void InitDicCatalogueParent()
        {
            dic_catalogueid_parentid.Clear();
            InitDicCatalogueParent(model);
            InitDicCatalogueParent(wenli);
            InitDicCatalogueParent(mat);
            InitDicCatalogueParent(fangan);
            InitDicCatalogueParent(yunku);
        }
        /// <summary>
        /// catalogueid=>catalogue字典
        /// </summary>
        protected override void InitDicCatalogue()
        {
            dic_catalogueid_catalogue.Clear();
            InitDicCatalogue(model);
            InitDicCatalogue(wenli);
            InitDicCatalogue(mat);
            InitDicCatalogue(fangan);
            InitDicCatalogue(yunku);
        }
        protected override void InitLocalCatalogueKeysDic()
        {
            // Walks the four real roots only; yunku is left out here.
            dic_local_coms_keys.Clear();
            InitLocalCatalogueKeysDic(model);
            InitLocalCatalogueKeysDic(wenli);
            InitLocalCatalogueKeysDic(mat);
            InitLocalCatalogueKeysDic(fangan);
        }

        protected override void InitTabCatalogue()
        {
            dic_catalogue_local.Clear();
            // The component tab is rooted at model and the fillway tab at fangan, the same pairing
            // GetRootCatalogueID uses.
            dic_catalogue_local.Add(EditorTabType.e_spell_plate_component, model);
            dic_catalogue_local.Add(EditorTabType.e_spell_plate_fillway, fangan);
        }
        protected override void InitTabCatalogueChoose()
        {
            dic_catalogue_choose.Clear();
            // A root missing from config gives its tab no chosen leaf.
            dic_catalogue_choose.Add(EditorTabType.e_spell_plate_component, model?.GetFirstLeaf());
            dic_catalogue_choose.Add(EditorTabType.e_spell_plate_fillway, fangan?.GetFirstLeaf());
        }
        private void InitPreset()
        {
            model = FindCatalogueModel();
            wenli = FindCatalogueWenLi();
            mat = FindCatalogueMat();
            fangan = FindCatalogueFangAn();
            // Root with id -1 over model, wenli and fangan as built, null entries included; mat is
            // not under it.
            yunku = new Config.Catalogue(-1, "云库", 0, null, new List<Config.Catalogue>() { model, wenli, fangan });
        }
        /// <summary>
        /// Cached per instance and rebuilt only while null, so a root missing from config is
        /// retried on the next call.
        /// </summary>
        Config.Catalogue model_root = null;
        private Config.Catalogue FindCatalogueModel()
        {
            if (model_root == null)
            {
                model_root = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Model_Root));
                if (model_root == null)
                {
                    return model_root;
                }
                // Configured children are discarded so this root holds only the GeShanMuBan copy
                // when it exists.
                model_root.children.Clear();
                gsmb = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_FangAn_GeShanMuBan));
                if (gsmb != null)
                {
                    model_root.children.Add(gsmb);
                }
            }
            return model_root;
        }
        Config.Catalogue wenli_root = null;
        private Config.Catalogue FindCatalogueWenLi()
        {
            if (wenli_root == null)
            {
                wenli_root = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Tex_Root));
            }
            return wenli_root;
        }
        Config.Catalogue mat_root = null;
        private Config.Catalogue FindCatalogueMat()
        {
            if (mat_root == null)
            {
                mat_root = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Mat_Root));
            }
            return mat_root;
        }
        Config.Catalogue fangan_root = null;
        private Config.Catalogue FindCatalogueFangAn()
        {
            if (fangan_root == null)
            {
                fangan_root = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_FangAn_Root));
                if (fangan_root == null)
                {
                    return fangan_root;
                }
                // Configured children are replaced by the YiXingPinBan and then the MenPei_MenSuo
                // catalogues, each skipped when absent.
                fangan_root.children.Clear();
                yxpb = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_FangAn_YiXingPinBan));
                if (yxpb != null)
                {
                    fangan_root.children.Add(yxpb);
                }
                Config.Catalogue add = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Model_MenPei_MenSuo));
                if (add != null)
                {
                    fangan_root.children.Add(add);
                }
            }
            return fangan_root;
        }

        /// <summary>
        /// Returns -1 for any other tab or when that tab's root is null.
        /// </summary>
        public override long GetRootCatalogueID(EditorTabType tab)
        {
            if (tab == EditorTabType.e_spell_plate_component)
            {
                if (model != null)
                {
                    return model.id;
                }
            }
            else if (tab == EditorTabType.e_spell_plate_fillway)
            {
                if (fangan != null)
                {
                    return fangan.id;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gathers catalogue ids beneath each non-null real root into one list and loads the
        /// components for them; yunku is not walked.
        /// </summary>
        protected override List<BasicComponent> GetAllLocalComs()
        {
            List<long> cids = new List<long>();
            if (model != null)
            {
                GetCatalogueIDsByCatalogueID(model.id, ref cids);
            }
            if (wenli != null)
            {
                GetCatalogueIDsByCatalogueID(wenli.id, ref cids);
            }
            if (mat != null)
            {
                GetCatalogueIDsByCatalogueID(mat.id, ref cids);
            }
            if (fangan != null)
            {
                GetCatalogueIDsByCatalogueID(fangan.id, ref cids);
            }
            if (cids == null)
            {
                return new List<BasicComponent>();
            }
            return GetLoadComponentDicForCIDs(cids);
        }
        public override List<Config.Catalogue> GetModelCatalogues(EditorTabType t)
        {
            List<Config.Catalogue> clg = null;
            // Tabs other than the two spell plate tabs get null.
            switch (t)
            {
                case EditorTabType.e_spell_plate_component:
                    if (fangan != null)
                    {
                        clg = fangan.children;
                    }
                    break;
                case EditorTabType.e_spell_plate_fillway:
                    if (model != null)
                    {
                        clg = model.children;
                    }
                    break;
            }
            return clg;
        }
        /// <summary>
        /// Null when the texture root is missing; otherwise its own child list.
        /// </summary>
        public override List<Config.Catalogue> GetTexCatalogues()
        {
            List<Config.Catalogue> clg = null;
            if (wenli != null)
            {
                clg = wenli.children;
            }
            return clg;
        }

        /// <summary>
        /// Null when the material root is missing; otherwise its own child list.
        /// </summary>
        public override List<Config.Catalogue> GetMatCatalogues()
        {
            List<Config.Catalogue> clg = null;
            if (mat != null)
            {
                clg = mat.children;
            }
            return clg;
        }

        /// <summary>
        /// On every path out_curent_coms ends non-null and empty; a null or non-spell-plate
        /// controller returns right after clearing.
        /// </summary>
        protected override void FindItemsAI(
            EditorControlMng c,
            ref List<BasicComponent> out_curent_coms
        )
        {
            SpellPlateEditorControlMng control = c as SpellPlateEditorControlMng;
            if (out_curent_coms == null)
            {
                out_curent_coms = new List<BasicComponent>();
            }
            out_curent_coms.Clear();
            if (control == null)
            {
                return;
            }
            if (control.curent_control == null)
            {
                return;
            }
        }
        /// <summary>
        /// Returns null, not an empty list.
        /// </summary>
        public override List<string> FindAISearchKey(EditorControlMng c)
        {
            return null;
        }
    }
}
