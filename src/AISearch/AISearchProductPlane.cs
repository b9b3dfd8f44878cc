/*
 * Builds the catalogue trees that the plane editor's AI search browses, and answers tab, texture
 * and material queries from them. InitPreset fills the model, texture, material and fangan roots
 * from ConfigDataManger and wraps three of them under a yunku root. The base class's parent,
 * catalogue and local-key dictionaries and the per-tab root and first-leaf tables are then built
 * from those fields. The model root is rebuilt from catalogue 705 plus the children of
 * spellingABrickRoot, and the fangan root from the scene wall models plus catalogue 667. Later
 * queries such as GetAllLocalComs and GetModelCatalogues read the same fields and treat a root
 * missing from config as null.
 */
using UnityEngine;
using System.Collections.Generic;
using BelraDor;
using Data.House.Client;
using static ConfigDataManger;
using static PlaneEditorControlMng;
using Tool;

namespace AISearch
{
    public class AISearchProductPlane : AISearchProductBase
    {
        protected Config.Catalogue model = null;
        protected Config.Catalogue wenli = null;
        protected Config.Catalogue mat = null;
        protected Config.Catalogue fangan = null;
        protected Config.Catalogue yunku = null;
        protected Config.Catalogue gsmb = null;
        protected Config.Catalogue yxpb = null;

        public AISearchProductPlane()
        {
            // Must run first, because every Init call below reads the root fields it assigns.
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
            // Only the four real roots are walked here; yunku is left out, though the two
            // dictionaries above include it.
            dic_local_coms_keys.Clear();
            InitLocalCatalogueKeysDic(model);
            InitLocalCatalogueKeysDic(wenli);
            InitLocalCatalogueKeysDic(mat);
            InitLocalCatalogueKeysDic(fangan);
        }

        protected override void InitTabCatalogue()
        {
            dic_catalogue_local.Clear();
            // Only the jigsaw and zaoxing tabs get a root here; texture and material roots are
            // reached through GetTexCatalogues and GetMatCatalogues.
            dic_catalogue_local.Add(EditorTabType.e_plane_jigsaw, model);
            dic_catalogue_local.Add(EditorTabType.e_plane_zaoxing, fangan);
        }
        protected override void InitTabCatalogueChoose()
        {
            dic_catalogue_choose.Clear();
            // A root missing from config gives its tab no chosen leaf.
            dic_catalogue_choose.Add(EditorTabType.e_plane_jigsaw, model?.GetFirstLeaf());
            dic_catalogue_choose.Add(EditorTabType.e_plane_zaoxing, fangan?.GetFirstLeaf());
        }
        private void InitPreset()
        {
            model = FindCatalogueModel();
            wenli = FindCatalogueWenLi();
            mat = FindCatalogueMat();
            fangan = FindCatalogueFangAn();
            // Root with id -1 whose children are model, wenli and fangan as built, null entries
            // included; mat is not among them.
            yunku = new Config.Catalogue(-1, "云库", 0, null, new List<Config.Catalogue>() { model, wenli, fangan });
        }
        /// <summary>
        /// Cached per instance and rebuilt only while null, so a root missing from config is looked
        /// up again on the next call.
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
                // The configured children are discarded so the jigsaw tab shows only the entries
                // added below.
                model_root.children.Clear();
                // Catalogue 705, when configured, becomes the first child and goes through
                // CopyData like the root.
                Config.Catalogue maby = ConfigDataManger.Instance.GetCatalogueForID(705);
                if (maby != null)
                {
                    Config.Catalogue add = Tool.Copy.CopyData<Config.Catalogue>(maby);
                    model_root.children.Add(add);
                }
                if (ConfigDataManger.Instance.spellingABrickRoot != null)
                {
                    if (ConfigDataManger.Instance.spellingABrickRoot.children != null)
                    {
                        // These children are appended by reference without CopyData, so they are
                        // the same objects spellingABrickRoot holds.
                        model_root.children.AddRange(ConfigDataManger.Instance.spellingABrickRoot.children);
                    }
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
                // Configured children are replaced by a CopyData result for each non-null scene
                // wall model, in index order, followed by catalogue 667.
                fangan_root.children.Clear();
                if (ConfigDataManger.Instance.dicSceneWallModel != null)
                {
                    for (int i = 0; i < ConfigDataManger.Instance.dicSceneWallModel.Count; i++)
                    {
                        var one = ConfigDataManger.Instance.dicSceneWallModel[i];
                        if (one != null)
                        {
                            var one2 = Tool.Copy.CopyData<Config.Catalogue>(one);
                            if (one2 != null)
                            {
                                fangan_root.children.Add(one2);
                            }
                        }
                    }
                }
                Config.Catalogue maby = ConfigDataManger.Instance.GetCatalogueForID(667);
                if (maby != null)
                {
                    Config.Catalogue add = Tool.Copy.CopyData<Config.Catalogue>(maby);
                    if (add != null)
                    {
                        if (add.children != null)
                        {
                            // Only the first child with id 668 is removed; the break also stops
                            // the loop from running over the list after RemoveAt shifts it.
                            for (int i = 0; i < add.children.Count; i++)
                            {
                                if (add.children[i] != null)
                                {
                                    if (add.children[i].id == 668)
                                    {
                                        add.children.RemoveAt(i);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    fangan_root.children.Add(add);
                }
            }
            return fangan_root;
        }

        /// <summary>
        /// Zaoxing maps to the fangan root id and jigsaw to the model root id; any other tab, or a
        /// null model root, yields -1.
        /// </summary>
        public override long GetRootCatalogueID(EditorTabType tab)
        {
            if (tab == EditorTabType.e_plane_zaoxing)
            {
                if (model != null)
                {
                    return fangan.id;
                }
            }
            else if (tab == EditorTabType.e_plane_jigsaw)
            {
                if (model != null)
                {
                    return model.id;
                }
            }
            return -1;
        }

        /// <summary>
        /// Collects the catalogue ids under each non-null real root into one list through the
        /// base's GetCatalogueIDsByCatalogueID, then loads the components for those ids; yunku is
        /// not walked.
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
            // Covers the ref call replacing the list with null, giving an empty result instead.
            if (cids == null)
            {
                return new List<BasicComponent>();
            }
            return GetLoadComponentDicForCIDs(cids);
        }
        /// <summary>
        /// Returns the root's own children list, so changes made by a caller alter the tree this
        /// instance uses; tabs other than zaoxing and jigsaw get null.
        /// </summary>
        public override List<Config.Catalogue> GetModelCatalogues(EditorTabType t)
        {
            List<Config.Catalogue> clg = null;
            switch (t)
            {
                case EditorTabType.e_plane_zaoxing:
                    if (fangan != null)
                    {
                        clg = fangan.children;
                    }
                    break;
                case EditorTabType.e_plane_jigsaw:
                    if (model != null)
                    {
                        clg = model.children;
                    }
                    break;
            }
            return clg;
        }
        /// <summary>
        /// Null when the texture root is not configured; otherwise the texture root's own child
        /// list.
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
        /// Null when the material root is not configured; otherwise the material root's own child
        /// list.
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
        /// On every path out_curent_coms ends non-null and empty, created when the caller passed
        /// null; the controller checks only decide how early it returns.
        /// </summary>
        protected override void FindItemsAI(
            EditorControlMng c,
            ref List<BasicComponent> out_curent_coms
        )
        {
            PlaneEditorControlMng control = c as PlaneEditorControlMng;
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
        /// Returns null rather than an empty list, so a caller must handle null.
        /// </summary>
        public override List<string> FindAISearchKey(EditorControlMng c)
        {
            return null;
        }
    }
}
