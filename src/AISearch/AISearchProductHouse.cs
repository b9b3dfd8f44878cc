/*
 * Builds the home-decoration catalogue trees for an AI suggestion search, then turns the editor's
 * current 3D selection into component lists or search keywords. The constructor copies the model,
 * texture, material and scheme roots from configuration. It rebuilds the model root from its
 * cabinet, hard-decoration, appliance, decoration and cloud-disk branches, and the scheme root
 * from the custom-cabinet branch alone. It then fills the base-class dictionaries and the per-tab
 * root and default-leaf maps from those copies. FindItemsAI and FindAISearchKey each run the
 * HouseEditorControl3D selection through an ordered if/else chain, where the first true check
 * picks one helper that appends catalogue components or keywords. The size-fit helpers start from
 * every local component returned by GetAllLocalComs and keep only models whose size fits a chosen
 * desk, chair or side gap.
 */
using BelraDor;
using GLDraw;
using System.Collections.Generic;
using UnityEngine;


namespace AISearch
{
    //家装的AI识别
    public class AISearchProductHouse : AISearchProductBase
    {
        /// <summary>家装分类-模型</summary>
        protected Config.Catalogue model;
        /// <summary>家装分类-纹理</summary>
        protected Config.Catalogue wenli;
        /// <summary>家装分类-材质</summary>
        protected Config.Catalogue mat;
        /// <summary>家装分类-方案</summary>
        protected Config.Catalogue fangan;
        /// <summary>家装分类-云库</summary>
        protected Config.Catalogue yunku;
        /// <summary>家装分类-成品柜</summary>
        protected Config.Catalogue cp;
        /// <summary>家装分类-硬装</summary>
        protected Config.Catalogue yz;
        /// <summary>家装分类-电器</summary>
        protected Config.Catalogue dq;
        /// <summary>家装分类-饰品</summary>
        protected Config.Catalogue sp;
        /// <summary>家装分类-网盘</summary>
        protected Config.Catalogue wp;
        /// <summary>家装分类-定制柜</summary>
        protected Config.Catalogue dzg;
        /// <summary>
        ///【家装】
        /// 需要读取的根分类
        /// 根据预设自己写，为了和启动Init中分类读取一致        
        /// </summary>
        private Config.Catalogue model_root, wenli_root, mat_root, fangan_root;

        //父分类初始化
        public AISearchProductHouse() : base()
        {
            // InitPreset has to run first. Besides model, wenli, mat, fangan and yunku, it assigns
            // cp, yz, dq, sp and wp inside FindCatalogueModel and dzg inside FindCatalogueFangAn.
            // Every later step reads these fields, so moving it down would leave the dictionaries
            // and tab maps built from null fields.
            InitPreset();
            // The parent-link and id-to-catalogue dictionaries are built from the copied trees
            // InitPreset just produced, not from the raw configured catalogues.
            InitDicCatalogueParent();
            InitDicCatalogue();
            // The local component key lookup walks model, wenli, mat and fangan; yunku is not
            // passed here, although the two dictionaries above include it.
            InitLocalCatalogueKeysDic();
            // The tab maps come last: InitTabCatalogue stores each tab's branch catalogue and
            // InitTabCatalogueChoose stores that branch's first leaf, both read from fields set
            // during InitPreset.
            InitTabCatalogue();
            InitTabCatalogueChoose();
        }
        /// <summary>[-- 初始化：父分类 联合字典 --]</summary>
        override protected void InitDicCatalogueParent()
        {
            // The dictionary is cleared first so it only holds entries from the current trees.
            // yunku is passed last, and its children are the same model, wenli and fangan objects
            // already walked, so those subtrees are visited a second time under the synthetic 云库
            // root.
            dic_catalogueid_parentid.Clear();
            //【模型】
            InitDicCatalogueParent(model);
            //【纹理】
            InitDicCatalogueParent(wenli);
            //【材质】
            InitDicCatalogueParent(mat);
            //【方案】
            InitDicCatalogueParent(fangan);
            //【云库】
            InitDicCatalogueParent(yunku);
        }
        /// <summary>[-- 初始化：分类 联合字典 --]</summary>
        override protected void InitDicCatalogue()
        {
            // Uses the same five roots in the same order as the parent map. mat is reached only
            // through its own call, because yunku groups model, wenli and fangan but not mat.
            dic_catalogueid_catalogue.Clear();
            //【模型】
            InitDicCatalogue(model);
            //【纹理】
            InitDicCatalogue(wenli);
            //【材质】
            InitDicCatalogue(mat);
            //【方案】
            InitDicCatalogue(fangan);
            //【云库】
            InitDicCatalogue(yunku);
        }
        /// <summary>[-- 初始化：查找所有本地组件 联合字典 --]</summary>
        override protected void InitLocalCatalogueKeysDic()
        {
            dic_local_coms_keys.Clear();
            InitLocalCatalogueKeysDic(model);
            InitLocalCatalogueKeysDic(wenli);
            InitLocalCatalogueKeysDic(mat);
            InitLocalCatalogueKeysDic(fangan);
        }
        /// <summary>[-- 分类-词库列表 --]</summary>
        override protected void InitTabCatalogue()
        {
            // One entry per house 3D tab maps to the branch catalogue captured during InitPreset.
            // The fields are added without a null check, so a branch missing from configuration
            // gives its tab a null value rather than no entry.
            dic_catalogue_local.Clear();
            dic_catalogue_local.Add(EditorTabType.e_house_3d_chengpin, cp);
            dic_catalogue_local.Add(EditorTabType.e_house_3d_dingzhi, dzg);
            dic_catalogue_local.Add(EditorTabType.e_house_3d_yingzhuang, yz);
            dic_catalogue_local.Add(EditorTabType.e_house_3d_dianqi, dq);
            dic_catalogue_local.Add(EditorTabType.e_house_3d_shipin, sp);
            dic_catalogue_local.Add(EditorTabType.e_house_3d_wangpan, wp);
        }
        /// <summary>[-- 分类-默认选中的叶子分类 --]</summary>
        override protected void InitTabCatalogueChoose()
        {
            // The default selection for each tab is the first leaf of its branch. The
            // null-conditional call means a missing branch still gets a key with a null value
            // instead of throwing.
            dic_catalogue_choose.Clear();
            dic_catalogue_choose.Add(EditorTabType.e_house_3d_chengpin, cp?.GetFirstLeaf());
            dic_catalogue_choose.Add(EditorTabType.e_house_3d_dingzhi, dzg?.GetFirstLeaf());
            dic_catalogue_choose.Add(EditorTabType.e_house_3d_yingzhuang, yz?.GetFirstLeaf());
            dic_catalogue_choose.Add(EditorTabType.e_house_3d_dianqi, dq?.GetFirstLeaf());
            dic_catalogue_choose.Add(EditorTabType.e_house_3d_shipin, sp?.GetFirstLeaf());
            dic_catalogue_choose.Add(EditorTabType.e_house_3d_wangpan, wp?.GetFirstLeaf());
        }
        /// <summary>[-- 第0步 预设 数据 --]</summary>
        private void InitPreset()
        {
            //【模型】
            model = FindCatalogueModel();
            //【纹理】
            wenli = FindCatalogueWenLi();
            //【材质】
            mat = FindCatalogueMat();
            //【方案】
            fangan = FindCatalogueFangAn();
            //【云库】
            yunku = new Config.Catalogue(-1, "云库", 0, null, new List<Config.Catalogue> { model, wenli, fangan });
        }
        /// <summary>[-- 预设  硬装 的分类 --]</summary>
        private List<Config.Catalogue> YinZhuangCatalogue()
        {
            // Assembles the children that replace yz's configured children in FindCatalogueModel.
            // Configured catalogues are looked up by fixed ids and skipped when absent. 顶面, 地面, 墙面
            // and 隔断 are synthetic groups built here with ids -2 to -5, and each collects several
            // configured catalogues as its children.
            List<Config.Catalogue> list = new List<Config.Catalogue>();
            //空白房间
            {
                // The braces give each block its own cur. A lookup that returns null is simply
                // left out, so the list can be shorter than the number of blocks.
                var cur = GetCatalogueForID(248);// 户型模板-房间户型
                if (cur != null)
                {
                    list.Add(cur);
                }
            }
            //墙
            {
                var cur = GetCatalogueForID(249);// 户型模板-墙
                if (cur != null)
                {
                    list.Add(cur);
                }
            }
            //顶面
            {
                // The synthetic ceiling group is added to the list even when both lookups fail, so
                // a 顶面 entry with no configured children still appears.
                Config.Catalogue catalogue = new Config.Catalogue(-2, "顶面", 0, null, null);
                {
                    var cur = GetCatalogueForID(470);// 硬装配线-线条
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                {
                    var cur = GetCatalogueForID(665);// 方案-顶面
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                list.Add(catalogue);
            }
            //地面
            {
                // Same pattern for the floor group, id -3: line catalogue first, then the floor
                // scheme, and the group is appended unconditionally.
                Config.Catalogue catalogue = new Config.Catalogue(-3, "地面", 0, null, null);
                {
                    var cur = GetCatalogueForID(471);// 硬装配线-线条
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                {
                    var cur = GetCatalogueForID(744);// 方案-地面
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                list.Add(catalogue);
            }
            //墙面
            {
                // Wall-surface group, id -4, collecting the line, window-sill and plaster-line
                // catalogues.
                Config.Catalogue catalogue = new Config.Catalogue(-4, "墙面", 0, null, null);
                {
                    var cur = GetCatalogueForID(395);// 硬装配线-线条
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                {
                    var cur = GetCatalogueForID(322);// 构件-窗台板
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                list.Add(catalogue);
                {
                    var cur = GetCatalogueForID(499);// 构件-石膏线
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                {
                    var cur = GetCatalogueForID(666);// 方案-墙面
                    if (cur != null)
                    {
                        list.Add(cur);
                    }
                }
            }
            //隔断
            {
                // Partition group, id -5, holding the line catalogue and the glass-partition
                // catalogue.
                Config.Catalogue catalogue = new Config.Catalogue(-5, "隔断", 0, null, null);
                {
                    var cur = GetCatalogueForID(417);// 硬装配线-线条
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                {
                    var cur = GetCatalogueForID(700);// 构件-玻璃隔断
                    if (cur != null)
                    {
                        catalogue.children.Add(cur);
                    }
                }
                list.Add(catalogue);
            }
            //地台
            {
                // Configured catalogues without a synthetic wrapper, such as the platform scheme
                // and the ceiling catalogue below, sit directly at the top level of the list.
                var cur = GetCatalogueForID(667);// 方案-地台
                if (cur != null)
                {
                    list.Add(cur);
                }
            }
            //吊顶
            {
                var cur = GetCatalogueForID(426);// 硬装配线-吊顶
                if (cur != null)
                {
                    list.Add(cur);
                }
            }
            // The returned order follows the blocks above and becomes the order of yz's children,
            // which GetModelCatalogues returns for the hard-decoration tab.
            return list;
        }
        /// <summary>[-- 查找分类-模型 --]</summary>
        private Config.Catalogue FindCatalogueModel()
        {
            // The build runs only while model_root is null. If the configured root lookup fails,
            // model_root stays null and cp, yz, dq, sp and wp are not assigned, so a later call
            // would try again.
            if (model_root == null)
            {
                // The root is copied with Tool.Copy.CopyData, and its children are cleared right
                // after so the tree is rebuilt only from the branches chosen below rather than
                // from every configured child.
                model_root = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Model_Root));
                if (model_root == null) { return model_root; }
                model_root.children.Clear();
                // Each branch is copied as well. wp does not come from an id lookup: it is copied
                // from ConfigDataManger.Instance.customizeModelCatalogueRoot.
                cp = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Model_ChengPin));
                yz = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Model_YingZhuang));
                dq = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Model_DianQi));
                sp = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Model_ShiPin));
                wp = Tool.Copy.CopyData<Config.Catalogue>(ConfigDataManger.Instance.customizeModelCatalogueRoot);
                //【cp】成品柜
                if (cp != null)
                {
                    // The 组合 scheme catalogue is copied and appended as an extra child of the
                    // cabinet branch, so the 成品柜 tab also lists group schemes. This happens only
                    // when cp itself was found.
                    Config.Catalogue catalogue = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_FangAn_ZuHe));
                    if (catalogue != null)
                    {
                        cp.children.Add(catalogue);
                    }
                    // Branches are attached in the order cp, yz, dq, sp, wp. A branch whose lookup
                    // returned null is left out, so model_root can end up with fewer than five
                    // children.
                    model_root.children.Add(cp);
                }
                //【yz】硬装
                if (yz != null)
                {
                    // yz's configured children are discarded and replaced by the list from
                    // YinZhuangCatalogue, whose entries come straight from GetCatalogueForID
                    // without going through Tool.Copy.CopyData.
                    yz.children.Clear();
                    yz.children.AddRange(YinZhuangCatalogue());
                    model_root.children.Add(yz);
                }
                //【dq】电器
                if (dq != null)
                {
                    model_root.children.Add(dq);
                }
                //【sp】饰品
                if (sp != null)
                {
                    model_root.children.Add(sp);
                }
                //【wp】网盘
                if (wp != null)
                {
                    model_root.children.Add(wp);
                }
            }
            // Returns the cached root, or null when the configured model root was not found.
            return model_root;
        }
        /// <summary>[-- 查找分类-纹理 --]</summary>
        private Config.Catalogue FindCatalogueWenLi()
        {
            if (wenli_root == null)
            {
                // The texture root is a plain copy that keeps its configured children, unlike the
                // model and scheme roots, which are emptied and rebuilt.
                wenli_root = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Tex_Root));
            }
            return wenli_root;
        }
        /// <summary>[-- 查找分类-材质 --]</summary>
        private Config.Catalogue FindCatalogueMat()
        {
            if (mat_root == null)
            {
                // Same as the texture root: copied once, configured children kept, and null
                // returned when the configured root is absent.
                mat_root = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_Mat_Root));
            }
            return mat_root;
        }
        /// <summary>[-- 查找分类-方案 --]</summary>
        private Config.Catalogue FindCatalogueFangAn()
        {
            if (fangan_root == null)
            {
                // The scheme root is copied and emptied, then given only the custom-cabinet
                // branch, so fangan's tree holds just 定制柜. dzg is assigned here as a side effect.
                fangan_root = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_FangAn_Root));
                // Returning early here leaves dzg unassigned, which makes the 定制柜 tab map to null
                // and GetRootCatalogueID return -1 for it.
                if (fangan_root == null) { return fangan_root; }
                fangan_root.children.Clear();
                dzg = Tool.Copy.CopyData<Config.Catalogue>(GetCatalogueForID(CatalogueIDEnum.ID_FangAn_DZG));
                if (dzg != null)
                {
                    fangan_root.children.Add(dzg);
                }
            }
            return fangan_root;
        }
        // 获取RootID
        public override long GetRootCatalogueID(EditorTabType tab)
        {
            // Maps a house 3D tab to the id of its branch root. A null branch, or any tab outside
            // these six, ends at the final return -1. Example: with cp null, e_house_3d_chengpin
            // skips the inner return, breaks out of the switch and returns -1.
            switch (tab)
            {
                case EditorTabType.e_house_3d_chengpin:
                    {
                        //成品柜
                        if (cp != null)
                        {
                            return cp.id;
                        }
                    }
                    break;
                case EditorTabType.e_house_3d_dingzhi:
                    {
                        //定制柜
                        return dzg != null ? dzg.id : -1;
                    }
                case EditorTabType.e_house_3d_yingzhuang:
                    {
                        //硬装
                        if (yz != null)
                        {
                            return yz.id;
                        }
                    }
                    break;
                case EditorTabType.e_house_3d_dianqi:
                    {
                        //电器
                        if (dq != null)
                        {
                            return dq.id;
                        }
                    }
                    break;
                case EditorTabType.e_house_3d_shipin:
                    {
                        //饰品
                        if (sp != null)
                        {
                            return sp.id;
                        }
                    }
                    break;
                case EditorTabType.e_house_3d_wangpan:
                    {
                        //网盘
                        return wp != null ? wp.id : -1;
                    }
            }
            return -1;
        }
        /// <summary>[-- 单个-先获取所有-排序后，再筛选本地组件 --]</summary>
        override protected List<BasicComponent> GetAllLocalComs()
        {
            // Collects every catalogue id under the four roots into one list, model first and
            // scheme last. yunku is not walked here, and each root is skipped when its field is
            // null.
            List<long> cids = new List<long>();
            // 模型
            if (model != null)
            {
                GetCatalogueIDsByCatalogueID(model.id, ref cids);
            }
            // 纹理
            if (wenli != null)
            {
                GetCatalogueIDsByCatalogueID(wenli.id, ref cids);
            }
            // 材质
            if (mat != null)
            {
                GetCatalogueIDsByCatalogueID(mat.id, ref cids);
            }
            // 方案
            if (fangan != null)
            {
                GetCatalogueIDsByCatalogueID(fangan.id, ref cids);
            }
            // cids is passed by ref to GetCatalogueIDsByCatalogueID, so this check also covers the
            // list being replaced with null; an empty list is returned in that case.
            if (cids == null) { return new List<BasicComponent>(); }
            // Components for all collected catalogue ids are loaded in one call. The size-fit
            // helpers further down start from this list.
            var out_list = GetLoadComponentDicForCIDs(cids);
            return out_list;
        }
        //【获取】部分分类--模型  ————————————————
        public override List<Config.Catalogue> GetModelCatalogues(EditorTabType t)
        {
            // Returns the branch's own children list rather than a copy, so a caller that edits it
            // changes the tree that the tab maps also point into. null is returned for a missing
            // branch or for any other tab.
            List<Config.Catalogue> out_list = null;
            switch (t)
            {
                case EditorTabType.e_house_3d_chengpin:
                    if (cp != null)
                    {
                        out_list = cp.children;
                    }
                    break;
                case EditorTabType.e_house_3d_dingzhi:
                    if (dzg != null)
                    {
                        out_list = dzg.children;
                    }
                    break;
                case EditorTabType.e_house_3d_yingzhuang:
                    if (yz != null)
                    {
                        out_list = yz.children;
                    }
                    break;
                case EditorTabType.e_house_3d_dianqi:
                    if (dq != null)
                    {
                        out_list = dq.children;
                    }
                    break;
                case EditorTabType.e_house_3d_shipin:
                    if (sp != null)
                    {
                        out_list = sp.children;
                    }
                    break;
                case EditorTabType.e_house_3d_wangpan:
                    if (wp != null)
                    {
                        out_list = wp.children;
                    }
                    break;
            }
            return out_list;
        }

        //【获取】部分分类--纹理  ————————————————
        public override List<Config.Catalogue> GetTexCatalogues()
        {
            // Returns wenli's children list itself, or null when no texture root was found.
            List<Config.Catalogue> out_list = null;
            if (wenli != null)
            {
                out_list = wenli.children;
            }

            return out_list;
        }

        //【获取】部分分类--材质  ————————————————
        public override List<Config.Catalogue> GetMatCatalogues()
        {
            // Returns mat's children list itself, or null when no material root was found.
            List<Config.Catalogue> out_list = null;
            if (mat != null)
            {
                out_list = mat.children;
            }
            return out_list;
        }

        /// <summary>[-- 参考控制器获取可能参考的组件 --]</summary>
        override protected void FindItemsAI(EditorControlMng c, ref List<BasicComponent> out_curent_coms)
        {
            // The controller must be a HouseEditorControlMng whose current control is a
            // HouseEditorControl3D. Otherwise the method returns with an empty list.
            HouseEditorControlMng m = c as HouseEditorControlMng;
            // The list is created when null and always cleared, so earlier results never survive,
            // even when one of the early returns below fires.
            if (out_curent_coms == null)
            {
                out_curent_coms = new List<BasicComponent>();
            }
            out_curent_coms.Clear();
            if (m == null)
            {
                return;
            }
            HouseEditorControl3D c3 = m.curent_control as HouseEditorControl3D;
            if (c3 == null)
            {
                return;
            }
            // The checks run in a fixed priority, and the first true test decides the branch. A
            // selection matching several tests only gets the first helper's results. The
            // house-level checks for no door, window, sofa or bed are reached only when no
            // selection test matched, and FindItemsAIOther handles everything else.
            if (c3.AI_CheckChooseHQB())
            {
                //【滑轨板】
                FindItemsAIChooseHQB(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseDoor())
            {
                //【门】
                FindItemsAIChooseDoor(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseWindow() || c3.AI_CheckChoosePC())
            {
                //【窗户+飘窗】
                FindItemsAIChooseWindow(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseCustomMeshWall())
            {
                //【墙体】
                FindItemsAIChooseCustomMeshWall(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseCustomMeshGround())
            {
                //【地面】
                FindItemsAIChooseCustomMeshGround(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseCustomMeshCeiling())
            {
                //【顶面】
                FindItemsAIChooseCustomMeshCeiling(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseCustomMeshJX())
            {
                //【线条】
                FindItemsAIChooseCustomMeshJX(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseCustomMeshTJX())
            {
                //【线条】
                FindItemsAIChooseCustomMeshTJX(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseCustomMeshPX())
            {
                //【线条】
                FindItemsAIChooseCustomMeshPX(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseCustomMeshMKS())
            {
                //【石材】
                FindItemsAIChooseCustomMeshMKS(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseCustomMeshCTS())
            {
                //【石材】
                FindItemsAIChooseCustomMeshCTS(ref out_curent_coms);
            }
            else if (c3.AI_CheckChooseModel())
            {
                //【模型/组合】
                FindItemsAIChooseModel(m, c3, ref out_curent_coms);
            }
            else if (m.AI_CheckHouseIsNoDoor())
            {
                //【无门推荐】
                FindItemsAIHouseIsNoDoor(ref out_curent_coms);
            }
            else if (m.AI_CheckHouseIsNoWin())
            {
                //【无窗推荐】
                FindItemsAIHouseIsNoWin(ref out_curent_coms);
            }
            else if (m.AI_CheckHouseIsNoSofa())
            {
                //【无沙发推荐】
                FindItemsAIHouseIsNoSofa(ref out_curent_coms);
            }
            else if (m.AI_CheckHouseIsNoBed())
            {
                //【无床推荐】
                FindItemsAIHouseIsNoBed(ref out_curent_coms);
            }
            else
            {
                FindItemsAIOther(ref out_curent_coms);
            }
            // Material suggestions are appended after whichever branch ran, and after that
            // branch's PriorityHistory call, so they come last and are not ranked together with
            // the branch results.
            FindItemsAIMaterail(c3, ref out_curent_coms);
        }
        /// <summary>【滑轨板】</summary>
        private void FindItemsAIChooseHQB(ref List<BasicComponent> out_curent_coms)
        {
            // Slide-rail board: wall-panel models, the grille and one-shape spell-board schemes,
            // then wood-grain board textures. The order of the AddList calls sets the order
            // PriorityHistory receives.
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_YingZhuang_QiangBan);
            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_GeShanMuBan);
            List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_YiXingPinBan);
            List<BasicComponent> list_4 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_BanCai_MuWen);
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            AddList(ref out_curent_coms, list_3);
            AddList(ref out_curent_coms, list_4);
            // PriorityHistory runs once after all sources are merged, so it works on the whole
            // combined list rather than on each source separately.
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【门】</summary>
        private void FindItemsAIChooseDoor(ref List<BasicComponent> out_curent_coms)
        {
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_YingZhuang_Door);
            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_BanCai_MuWen);
            // Label-based results come from the labels built by FindDoor_MayAssociatedLables, are
            // looked up through FindComponentByLables, and are appended after both catalogue
            // lists.
            var list_11 = FindDoor_MayAssociatedLables();
            var list_12 = FindComponentByLables(list_11);
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            AddList(ref out_curent_coms, list_12);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【窗户+飘窗】</summary>
        private void FindItemsAIChooseWindow(ref List<BasicComponent> out_curent_coms)
        {
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_YingZhuang_Window);
            // Curtains are found by the 窗帘 label rather than by a catalogue id, and they follow
            // the window models.
            List<BasicComponent> list_2 = FindComponentByLables("窗帘");
            var list_11 = FindWin_MayAssociatedLables();
            var list_12 = FindComponentByLables(list_11);
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            AddList(ref out_curent_coms, list_12);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【墙体】</summary>
        private void FindItemsAIChooseCustomMeshWall(ref List<BasicComponent> out_curent_coms)
        {
            // Wall: wall schemes, wall-panel models, wall and ceiling textures, then components
            // labelled 壁灯.
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_DingQiang_Wall);
            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_YingZhuang_QiangBan);
            List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_DingQiang);
            List<BasicComponent> list_4 = FindComponentByLables("壁灯");
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            AddList(ref out_curent_coms, list_3);
            AddList(ref out_curent_coms, list_4);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【地面】</summary>
        private void FindItemsAIChooseCustomMeshGround(ref List<BasicComponent> out_curent_coms)
        {
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_GuiZe_Ground);
            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_DingQiang_Ground);
            // PinFa components are fetched third but appended last, after both floor texture
            // lists, so they follow the tiles and boards in the merged list.
            List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_PinFa);
            List<BasicComponent> list_4 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_Ground_DiZhuan);
            List<BasicComponent> list_5 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_Ground_DiBan);
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            AddList(ref out_curent_coms, list_4);
            AddList(ref out_curent_coms, list_5);
            AddList(ref out_curent_coms, list_3);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【顶面】</summary>
        private void FindItemsAIChooseCustomMeshCeiling(ref List<BasicComponent> out_curent_coms)
        {
            // Ceiling: regular ceiling schemes, the ceiling variant of the 定墙 schemes, wall and
            // ceiling textures, then components labelled 吸顶灯.
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_GuiZe_Ceiling);
            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_DingQiang_Ceiling);
            List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_DingQiang);
            List<BasicComponent> list_4 = FindComponentByLables("吸顶灯");
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            AddList(ref out_curent_coms, list_3);
            AddList(ref out_curent_coms, list_4);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【线条】</summary>
        private void FindItemsAIChooseCustomMeshJX(ref List<BasicComponent> out_curent_coms)
        {
            // Each of the three line variants (JX, TJX, PX) draws from a single scheme catalogue
            // of its own type.
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_XianTiao_YJX);
            AddList(ref out_curent_coms, list_1);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【线条】</summary>
        private void FindItemsAIChooseCustomMeshTJX(ref List<BasicComponent> out_curent_coms)
        {
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_XianTiao_TJX);
            AddList(ref out_curent_coms, list_1);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【线条】</summary>
        private void FindItemsAIChooseCustomMeshPX(ref List<BasicComponent> out_curent_coms)
        {
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_XianTiao_PX);
            AddList(ref out_curent_coms, list_1);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【石材】</summary>
        private void FindItemsAIChooseCustomMeshMKS(ref List<BasicComponent> out_curent_coms)
        {
            // MKS stone: components labelled 大理石 first, then floor tile and floor board textures.
            List<BasicComponent> list_1 = FindComponentByLables("大理石");
            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_Ground_DiZhuan);
            List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_Ground_DiBan);
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            AddList(ref out_curent_coms, list_3);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【石材】</summary>
        private void FindItemsAIChooseCustomMeshCTS(ref List<BasicComponent> out_curent_coms)
        {
            // CTS stone: components labelled 大理石, then the 岩板 texture catalogue.
            List<BasicComponent> list_1 = FindComponentByLables("大理石");
            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_YanBan);
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            PriorityHistory(ref out_curent_coms);
        }
        /// <summary>【无门推荐】</summary>
        private void FindItemsAIHouseIsNoDoor(ref List<BasicComponent> out_curent_coms)
        {
            // Door models are ranked by PriorityHistory before the common-use models are appended,
            // so those general items always stay behind the targeted ones.
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_YingZhuang_Door);
            AddList(ref out_curent_coms, list_1);
            PriorityHistory(ref out_curent_coms);
            List<BasicComponent> list_3 = FindCommonUseComponentModel();
            AddList(ref out_curent_coms, list_3);
        }
        /// <summary>【无窗推荐】</summary>
        private void FindItemsAIHouseIsNoWin(ref List<BasicComponent> out_curent_coms)
        {
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_YingZhuang_Window);
            AddList(ref out_curent_coms, list_1);
            PriorityHistory(ref out_curent_coms);
            List<BasicComponent> list_3 = FindCommonUseComponentModel();
            AddList(ref out_curent_coms, list_3);
        }
        /// <summary>【无沙发推荐】</summary>
        private void FindItemsAIHouseIsNoSofa(ref List<BasicComponent> out_curent_coms)
        {
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Sofa);
            AddList(ref out_curent_coms, list_1);
            PriorityHistory(ref out_curent_coms);
            List<BasicComponent> list_3 = FindCommonUseComponentModel();
            AddList(ref out_curent_coms, list_3);
        }
        /// <summary>【无床推荐】</summary>
        private void FindItemsAIHouseIsNoBed(ref List<BasicComponent> out_curent_coms)
        {
            // Four bed sub-catalogues are merged and ranked together, then common-use models are
            // appended unranked, following the same pattern as the other house-level cases.
            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Bed_ShiMu);
            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Bed_BuYi);
            List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Bed_PiYi);
            List<BasicComponent> list_4 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Bed_ShangXia);
            AddList(ref out_curent_coms, list_1);
            AddList(ref out_curent_coms, list_2);
            AddList(ref out_curent_coms, list_3);
            AddList(ref out_curent_coms, list_4);
            PriorityHistory(ref out_curent_coms);
            List<BasicComponent> list_5 = FindCommonUseComponentModel();
            AddList(ref out_curent_coms, list_5);
        }
        /// <summary>【其他】</summary>
        private void FindItemsAIOther(ref List<BasicComponent> out_curent_coms)
        {
            // Fallback when no selection or house check matched: only common-use components, with
            // no PriorityHistory pass.
            List<BasicComponent> list_2 = FindCommonUseComponent();
            AddList(ref out_curent_coms, list_2);
        }
        /// <summary>【检查模型是否含有标签】</summary>
        private bool CheckTargetModelHaveLable(GLDrawObj3DHouseModel item, string lable, ref ModelGroupCtl mgc)
        {
            // Returns true for the first group entry whose component has the label, and stores
            // that entry in mgc. On false, mgc is left as passed in. A null item or a null group
            // list counts as no match.
            if (item == null || item.list == null)
            {
                return false;
            }
            for (int i = 0; i < item.list.Count; ++i)
            {
                ModelGroupCtl m = item.list[i];
                if (m != null && m.component != null)
                {
                    if (m.component.HaveLabel(lable))
                    {
                        mgc = m;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>【模型/组合】</summary>
        private void FindItemsAIChooseModel(HouseEditorControlMng con, HouseEditorControl3D c3, ref List<BasicComponent> out_curent_coms)
        {
            // An empty selection leaves the list as FindItemsAI cleared it, and also skips the
            // common-use top-up and PriorityHistory below.
            List<GLDrawObj3D> choose = c3.curent_choose;
            if (choose == null || choose.Count == 0)
            {
                return;
            }
            // issmt becomes true once any selected item is a custom cabinet. PriorityHistory is
            // then skipped for the whole result, so the size-filtered cabinet schemes keep the
            // order they were added in.
            bool issmt = false;//跳过历史优先
            for (int i = 0; i < choose.Count; i++)
            {
                // Items that are not GLDrawObj3DHouseModel, or that have no group list, add
                // nothing.
                GLDrawObj3DHouseModel item = choose[i] as GLDrawObj3DHouseModel;
                if (item != null && item.list != null)
                {
                    if (item.CheckIsDZG())//【定制柜】
                    {
                        issmt = true;
                        // Custom cabinet: the scheme type of the item's groups selects catalogue
                        // ids through ConfigDataManger. Components are loaded for those ids and
                        // filtered by GetProjectForSize using zoomWidth, zoomHigh and zoomThick as
                        // a Vector3Int, and wood-grain textures follow.
                        Scheme.SchemeType type = FCLComm.GetSchemeType(item.list);
                        List<long> cs_ids = ConfigDataManger.Instance.GetCatalogueIDsForSchemeType(type);
                        List<BasicComponent> list_1 = ConfigDataManger.Instance.GetLoadComponentDicForCIDs(cs_ids);
                        list_1 = ConfigDataManger.Instance.GetProjectForSize(list_1, new Vector3Int(item.zoomWidth, item.zoomHigh, item.zoomThick));
                        List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_BanCai_MuWen);
                        AddList(ref out_curent_coms, list_1);
                        AddList(ref out_curent_coms, list_2);
                    }
                    else if (item.CheckIsSpellPlate())//【拼板】
                    {
                        // Spell plate: the same two spell-board scheme catalogues and wood-grain
                        // textures as the slide-rail board case, without a PriorityHistory call
                        // here.
                        List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_GeShanMuBan);
                        List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_YiXingPinBan);
                        List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_Tex_BanCai_MuWen);
                        AddList(ref out_curent_coms, list_1);
                        AddList(ref out_curent_coms, list_2);
                        AddList(ref out_curent_coms, list_3);
                    }
                    else
                    {
                        //【组合】
                        List<BasicComponent> group_ccoms = GetLocalComponentForCID(CatalogueIDEnum.ID_FangAn_ZuHe);
                        // Any other item is treated as a group. The 组合 scheme catalogue comes
                        // first, then three passes over its group entries add associated,
                        // same-catalogue and same-label components.
                        AddList(ref out_curent_coms, group_ccoms);
                        // First pass: each component's associated ids are resolved through
                        // GetLocalComponentDicForID and added one at a time with Add, skipping ids
                        // that have no local component.
                        for (int x = 0; x < item.list.Count; ++x)
                        {
                            ModelGroupCtl m = item.list[x];
                            if (m != null && m.component != null)
                            {
                                if (m.component.associated != null)
                                {
                                    for (int j = 0; j < m.component.associated.Count; ++j)
                                    {
                                        BasicComponent bc = GetLocalComponentDicForID(m.component.associated[j]);
                                        if (bc != null)
                                        {
                                            out_curent_coms.Add(bc);
                                        }
                                    }
                                }
                            }
                        }
                        // Second pass: every local component in each member's own catalogue cid.
                        for (int k = 0; k < item.list.Count; ++k)
                        {
                            ModelGroupCtl m = item.list[k];
                            if (m != null && m.component != null)
                            {
                                List<BasicComponent> list_1 = GetLocalComponentForCID(m.component.cid);
                                AddList(ref out_curent_coms, list_1);
                            }
                        }
                        // Third pass: components sharing each member's labels, looked up through
                        // FindComponentByLables.
                        for (int k = 0; k < item.list.Count; ++k)
                        {
                            ModelGroupCtl m = item.list[k];
                            if (m != null && m.component != null)
                            {
                                List<BasicComponent> list_1 = FindComponentByLables(m.component.labels);
                                AddList(ref out_curent_coms, list_1);
                            }
                        }
                        // These hold the entry found by CheckTargetModelHaveLable. Only mgc1 and
                        // mgc2 are read afterwards, by the desk and chair size-fit helpers.
                        ModelGroupCtl m_cl = null;
                        ModelGroupCtl m_xdd = null;
                        ModelGroupCtl m_bd = null;
                        ModelGroupCtl mgc1 = null;
                        ModelGroupCtl mgc2 = null;
                        // Only the first matching label, in the order 窗帘, 吸顶灯, 壁灯, 桌子, 椅子, adds
                        // its extra suggestions for this item. A group containing both a curtain
                        // and a desk gets only the curtain set.
                        if (CheckTargetModelHaveLable(item, "窗帘", ref m_cl))
                        {
                            List<BasicComponent> list_1 = FindComponentByLables("窗帘");
                            List<BasicComponent> list_2 = FindComponentByLables(FindCurtain_MayAssociatedLables());
                            AddList(ref out_curent_coms, list_1);
                            AddList(ref out_curent_coms, list_2);
                        }
                        else if (CheckTargetModelHaveLable(item, "吸顶灯", ref m_xdd))
                        {
                            List<BasicComponent> list_1 = FindComponentByLables("吸顶灯");
                            List<BasicComponent> list_2 = FindComponentByLables(FindLightXiDingDeng_MayAssociatedLables());
                            AddList(ref out_curent_coms, list_1);
                            AddList(ref out_curent_coms, list_2);
                        }
                        else if (CheckTargetModelHaveLable(item, "壁灯", ref m_bd))
                        {
                            List<BasicComponent> list_1 = FindComponentByLables("壁灯");
                            List<BasicComponent> list_2 = FindComponentByLables(FindLightBiDeng_MayAssociatedLables());
                            AddList(ref out_curent_coms, list_1);
                            AddList(ref out_curent_coms, list_2);
                        }
                        else if (CheckTargetModelHaveLable(item, "桌子", ref mgc1))
                        {
                            // Desk: chairs, desks and decorations, then the models that fit the
                            // desk's footprint according to FindDesk_AccommodateModels.
                            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Chair);// 类别1-椅子
                            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Desk);// 类别1-桌子
                            List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ShiPin);//类别5-饰品装饰
                            List<BasicComponent> list_4 = FindDesk_AccommodateModels(mgc1);
                            AddList(ref out_curent_coms, list_1);
                            AddList(ref out_curent_coms, list_2);
                            AddList(ref out_curent_coms, list_3);
                            AddList(ref out_curent_coms, list_4);
                        }
                        else if (CheckTargetModelHaveLable(item, "椅子", ref mgc2))
                        {
                            // Chair: the same three catalogues with desks first, then the models
                            // that fit the chair's footprint.
                            List<BasicComponent> list_1 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Desk);// 类别1-桌子
                            List<BasicComponent> list_2 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ChengPin_Chair);// 类别1-椅子
                            List<BasicComponent> list_3 = GetLocalComponentForCID(CatalogueIDEnum.ID_Model_ShiPin);//类别5-饰品装饰
                            List<BasicComponent> list_4 = FindChair_AccommodateModels(mgc2);
                            AddList(ref out_curent_coms, list_1);
                            AddList(ref out_curent_coms, list_2);
                            AddList(ref out_curent_coms, list_3);
                            AddList(ref out_curent_coms, list_4);
                        }
                    }
                }
            }
            // Top-up: when fewer than 10 components were gathered across all chosen items,
            // common-use models are appended. Example: 7 gathered triggers it, while 10 skips it.
            // The top-up runs before PriorityHistory, so it is ranked too when issmt is false.
            if (out_curent_coms.Count < 10)
            {
                List<BasicComponent> list_1 = FindCommonUseComponentModel();
                AddList(ref out_curent_coms, list_1);
            }
            if (!issmt)
            {
                PriorityHistory(ref out_curent_coms);
            }
        }
        /// <summary>【材质】</summary>
        private void FindItemsAIMaterail(HouseEditorControl3D c3, ref List<BasicComponent> out_curent_coms)
        {
            if (c3 == null)
            {
                return;
            }
            // Material catalogue ids come from the 3D control. Each id's local components are
            // appended with AddRange in the order the ids are returned, and a null result for an
            // id is skipped.
            List<long> list_1 = c3.AI_FindMaterailCIDs();
            for (int i = 0; i < list_1.Count; ++i)
            {
                List<BasicComponent> list_2 = GetLocalComponentForCID(list_1[i]);
                if (list_2 != null)
                {
                    out_curent_coms.AddRange(list_2);
                }
            }
        }

        /// <summary>[-- 参考控制器获取可能参考的关键词 --]</summary>
        public override List<string> FindAISearchKey(EditorControlMng c)
        {
            // The keyword list is always new. A non-house controller, or a current control that is
            // not HouseEditorControl3D, returns it empty.
            List<string> out_list = new List<string>();
            HouseEditorControlMng m = c as HouseEditorControlMng;
            if (m == null)
            {
                return out_list;
            }
            HouseEditorControl3D c3 = m.curent_control as HouseEditorControl3D;
            if (c3 == null)
            {
                return out_list;
            }
            // A first-match chain like FindItemsAI's, but the model-kind checks (curtain, ceiling
            // light, wall light, custom cabinet, desk, chair) come before the surface checks, and
            // there is no slide-rail or no-window branch. With no fallback branch, an unmatched
            // case returns an empty list.
            if (c3.AI_CheckChooseDoor())
            {
                //【门】
                FindItemsAIChooseDoor(ref out_list);
            }
            else if (c3.AI_CheckChooseWindow() || c3.AI_CheckChoosePC())
            {
                //【窗户+飘窗】
                FindItemsAIChooseWindow(ref out_list);
            }
            else if (c3.AI_CheckChooseModelCurtain())
            {
                //【模型-窗帘】
                FindItemsAIChooseModelCurtain(ref out_list);
            }
            else if (c3.AI_CheckChooseModelLightXiDing())
            {
                //【模型-吸顶灯】
                FindItemsAIChooseModelLightXiDing(ref out_list);
            }
            else if (c3.AI_CheckChooseModelLightBi())
            {
                //【模型-壁灯】
                FindItemsAIChooseModelLightBi(ref out_list);
            }
            else if (c3.AI_CheckChooseModelDZG())
            {
                //【模型-定制柜】
                FindItemsAIChooseModelDZG(ref out_list);
            }
            else if (c3.AI_CheckChooseModelDesk())
            {
                //【模型-桌】
                FindItemsAIChooseModelDesk(ref out_list);
            }
            else if (c3.AI_CheckChooseModelChair())
            {
                //【模型-椅】
                FindItemsAIChooseModelChair(ref out_list);
            }
            else if (c3.AI_CheckChooseCustomMeshWall())
            {
                //【墙体】
                FindItemsAIChooseCustomMeshWall(ref out_list);
            }
            else if (c3.AI_CheckChooseCustomMeshGround())
            {
                //【地面】
                FindItemsAIChooseCustomMeshGround(ref out_list);
            }
            else if (c3.AI_CheckChooseCustomMeshCeiling())
            {
                //【顶面】
                FindItemsAIChooseCustomMeshCeiling(ref out_list);
            }
            else if (c3.AI_CheckChooseCustomMeshJX())
            {
                //【线条】
                FindItemsAIChooseCustomMeshJX(ref out_list);
            }
            else if (c3.AI_CheckChooseCustomMeshTJX())
            {
                //【线条】
                FindItemsAIChooseCustomMeshTJX(ref out_list);
            }
            else if (c3.AI_CheckChooseCustomMeshPX())
            {
                //【线条】
                FindItemsAIChooseCustomMeshPX(ref out_list);
            }
            else if (c3.AI_CheckChooseCustomMeshMKS())
            {
                //【石材】
                FindItemsAIChooseCustomMeshMKS(ref out_list);
            }
            else if (c3.AI_CheckChooseCustomMeshCTS())
            {
                //【石材】
                FindItemsAIChooseCustomMeshCTS(ref out_list);
            }
            else if (m.AI_CheckHouseIsNoDoor())
            {
                //【无门推荐】
                FindItemsAIHouseIsNoDW(ref out_list);
            }
            else if (m.AI_CheckHouseIsNoSofa())
            {
                //【无沙发推荐】
                FindItemsAIHouseIsNoSofa(ref out_list);
            }
            else if (m.AI_CheckHouseIsNoBed())
            {
                //【无床推荐】
                FindItemsAIHouseIsNoBed(ref out_list);
            }
            return out_list;
        }
        /// <summary>【获取 关键词】</summary>
        private void FindItemsAIChoose(ref List<string> out_list, List<CatalogueIDEnum> list)
        {
            // For each catalogue type only the first key from GetKeyByType is used, and a key
            // already in out_list is not added again. Types with a null or empty key list are
            // skipped. Example: if two types both list the same key first, out_list gains it once.
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; ++i)
            {
                List<string> list_11 = GetKeyByType(list[i]);
                if (list_11 != null && list_11.Count != 0)
                {
                    string ss = list_11[0];
                    if (!out_list.Contains(ss))
                    {
                        out_list.Add(ss);
                    }
                }
            }
        }
        /// <summary>【获取 关键词】</summary>
        private void FindItemsAIChoose(ref List<string> out_list, List<string> list)
        {
            // Delegates each label to the single-string overload, so the null and duplicate rules
            // there apply to every label.
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; ++i)
            {
                FindItemsAIChoose(ref out_list, list[i]);
            }
        }
        /// <summary>【获取 关键词】</summary>
        private void FindItemsAIChoose(ref List<string> out_list, string s)
        {
            // A null out_list, a null string or a string already present is a no-op, so each
            // keyword appears once, in the order it was first seen.
            if (out_list == null)
            {
                return;
            }
            if (s == null)
            {
                return;
            }
            if (out_list.Contains(s))
            {
                return;
            }
            out_list.Add(s);
        }
        /// <summary>【门】</summary>
        private void FindItemsAIChooseDoor(ref List<string> out_curent_coms)
        {
            // Door keywords: the first key of the door-model and wood-grain types, then the
            // door-associated labels.
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Model_YingZhuang_Door,
                CatalogueIDEnum.ID_Tex_BanCai_MuWen
            });
            FindItemsAIChoose(ref out_curent_coms, FindDoor_MayAssociatedLables());
        }
        /// <summary>【窗户 和 飘窗】</summary>
        private void FindItemsAIChooseWindow(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Model_YingZhuang_Window
            });
            // 窗帘 is added as a literal keyword rather than looked up through GetKeyByType.
            FindItemsAIChoose(ref out_curent_coms, "窗帘");
            FindItemsAIChoose(ref out_curent_coms, FindWin_MayAssociatedLables());
        }
        /// <summary>【模型-窗帘】</summary>
        private void FindItemsAIChooseModelCurtain(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, "窗帘");
            FindItemsAIChoose(ref out_curent_coms, FindCurtain_MayAssociatedLables());
        }
        /// <summary>【模型-吸顶灯】</summary>
        private void FindItemsAIChooseModelLightXiDing(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, "吸顶灯");
            FindItemsAIChoose(ref out_curent_coms, FindLightXiDingDeng_MayAssociatedLables());
        }
        /// <summary>【模型-壁灯】</summary>
        private void FindItemsAIChooseModelLightBi(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, "壁灯");
            FindItemsAIChoose(ref out_curent_coms, FindLightBiDeng_MayAssociatedLables());
        }
        /// <summary>【模型-定制柜】</summary>
        private void FindItemsAIChooseModelDZG(ref List<string> out_curent_coms)
        {
            // Custom-cabinet keywords: the custom-cabinet scheme type and the decoration model
            // type.
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_FangAn_DZG,
                CatalogueIDEnum.ID_Model_ShiPin
            });
        }
        /// <summary>【模型-桌】</summary>
        private void FindItemsAIChooseModelDesk(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Model_ChengPin_Chair,
                CatalogueIDEnum.ID_Model_ChengPin_Desk,
                CatalogueIDEnum.ID_Model_ShiPin
            });
        }
        /// <summary>【模型-椅】</summary>
        private void FindItemsAIChooseModelChair(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Model_ChengPin_Desk,
                CatalogueIDEnum.ID_Model_ChengPin_Chair,
                CatalogueIDEnum.ID_Model_ShiPin
            });
        }
        /// <summary>【墙体】</summary>
        private void FindItemsAIChooseCustomMeshWall(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_FangAn_DingQiang,
                CatalogueIDEnum.ID_Model_YingZhuang_QiangBan,
                CatalogueIDEnum.ID_Tex_DingQiang
            });
        }
        /// <summary>【地面】</summary>
        private void FindItemsAIChooseCustomMeshGround(ref List<string> out_curent_coms)
        {
            // Ground keywords: the regular ground scheme, then the floor tile and floor board
            // texture types.
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_FangAn_GuiZe_Ground,
                CatalogueIDEnum.ID_Tex_Ground_DiZhuan,
                CatalogueIDEnum.ID_Tex_Ground_DiBan,
            });
        }
        /// <summary>【顶面】</summary>
        private void FindItemsAIChooseCustomMeshCeiling(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_FangAn_GuiZe_Ceiling,
                CatalogueIDEnum.ID_Tex_DingQiang,
            });
        }

        /// <summary>【线条】</summary>
        private void FindItemsAIChooseCustomMeshJX(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_FangAn_XianTiao_YJX,
            });
        }
        /// <summary>【线条】</summary>
        private void FindItemsAIChooseCustomMeshTJX(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_FangAn_XianTiao_TJX,
            });
        }
        /// <summary>【线条】</summary>
        private void FindItemsAIChooseCustomMeshPX(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_FangAn_XianTiao_PX,
            });
        }
        /// <summary>【石材】</summary>
        private void FindItemsAIChooseCustomMeshMKS(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Tex_Ground_DiZhuan,
                CatalogueIDEnum.ID_Tex_Ground_DiBan,
            });
        }
        /// <summary>【石材】</summary>
        private void FindItemsAIChooseCustomMeshCTS(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Tex_YanBan,
            });
        }
        /// <summary>【无门推荐】</summary>
        private void FindItemsAIHouseIsNoDW(ref List<string> out_curent_coms)
        {
            // Used for the no-door case in FindAISearchKey, so both door and window keys are
            // offered together.
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Model_YingZhuang_Door,
                CatalogueIDEnum.ID_Model_YingZhuang_Window,
            });
        }
        /// <summary>【无沙发推荐】</summary>
        private void FindItemsAIHouseIsNoSofa(ref List<string> out_curent_coms)
        {
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Model_ChengPin_Sofa,
            });
        }
        /// <summary>【无床推荐】</summary>
        private void FindItemsAIHouseIsNoBed(ref List<string> out_curent_coms)
        {
            // Uses the parent bed catalogue type, while the component search for this case draws
            // from four bed sub-catalogues.
            FindItemsAIChoose(ref out_curent_coms, new List<CatalogueIDEnum>
            {
                CatalogueIDEnum.ID_Model_ChengPin_Bed,
            });
        }


        /// <summary>【获取 与门关联的标签】</summary>
        private List<string> FindDoor_MayAssociatedLables()
        {
            List<string> list = new List<string>();
            return list;
        }
        /// <summary>【获取 与窗和飘窗的标签】</summary>
        private List<string> FindWin_MayAssociatedLables()
        {
            List<string> list = new List<string>();
            return list;
        }
        /// <summary>【获取 与窗帘关联的标签】</summary>
        private List<string> FindCurtain_MayAssociatedLables()
        {
            List<string> list = new List<string>();
            return list;
        }
        /// <summary>【获取 与吸顶灯关联的标签】</summary>
        private List<string> FindLightXiDingDeng_MayAssociatedLables()
        {
            List<string> list = new List<string>();
            return list;
        }
        /// <summary>【获取 与壁灯关联的标签】</summary>
        private List<string> FindLightBiDeng_MayAssociatedLables()
        {
            List<string> list = new List<string>();
            return list;
        }
        /// <summary>【模型-定制柜】获取可容纳 组件】</summary>
        private List<BasicComponent> FindDingZhiGui_CanAccommodateModels(HouseEditorControlMng con, GLDrawObj3DHouseModel m)
        {
            // Returns null when the model, the controller or the controller's mng is missing,
            // while the other size-fit helpers return a list in the normal case.
            if (m == null)
            {
                return null;
            }
            if (con == null || con.mng == null)
            {
                return null;
            }
            // Both gaps start at float.MaxValue. If the model's room cannot be found, they stay
            // there and every model with nonzero width and depth passes the filter below.
            float dis_left = float.MaxValue;
            float dis_right = float.MaxValue;
            {
                // 模型 - 方向
                Vector3 dir = m.right;
                // 模型 - 中坐标
                Vector3 c3 = m.box_center * 1000f;
                // 模型 - 宽
                int szm_width = m.zoomWidth;
                // 模型 - 的房间
                NewRoomMng room = m.GetInRoomInfo(con.mng);
                // The room polygon plus each pillar's polygon form the boundary set the side rays
                // are tested against. Before this, box_center is scaled by 1000.
                if (room != null)
                {
                    List<List<Vector2>> list_in_vs = new List<List<Vector2>>();
                    list_in_vs.Add(room.GetRoomPolygon());
                    // 模型 - 的柱子
                    List<NewZhuziMng> list_zhuzi = con.mng.GetZhuzis();
                    if (list_zhuzi != null)
                    {
                        for (int i = 0; i < list_zhuzi.Count; ++i)
                        {
                            if (list_zhuzi[i] != null)
                            {
                                list_in_vs.Add(list_zhuzi[i].GetPolygon());
                            }
                        }
                    }
                    // Each side gap is measured along m.right and its opposite, starting half of
                    // zoomWidth from the center, which is the model's side face. Example: width
                    // 800 gives an offset of 400, so a wall hit 1500 from the center leaves a gap
                    // of 1100.
                    dis_left = GetDis(c3, dir, (float)szm_width * 0.5f, list_in_vs);
                    dis_right = GetDis(c3, -dir, (float)szm_width * 0.5f, list_in_vs);
                }
            }
            // The candidate pool is every local component from GetAllLocalComs, ordered through
            // SortList before filtering, so the output keeps that sorted order.
            List<BasicComponent> list = GetAllLocalComs();
            ConfigDataManger.Instance.SortList(ref list);
            List<BasicComponent> list_out = new List<BasicComponent>();
            for (int i = 0; i < list.Count; ++i)
            {
                BasicComponent cm = list[i];
                // Only 模型-class components with nonzero width and depth are considered.
                if (cm == null || cm.GetClassifyType() != ModelClass.ClassifyType.模型 || cm.width == 0 || cm.depth == 0)//宽度不能为0。
                {
                    continue;
                }
                // A candidate is kept when its width fits either gap; depth is not compared.
                // Example: with gaps of 1100 and 300, a width of 900 passes through the left gap.
                if (cm.width <= dis_left || cm.width <= dis_right)
                {
                    list_out.Add(cm);
                }
            }
            return list_out;
        }
        /// <summary>【得到实际 距离】</summary>
        //c3 坐标3
        //dir3 方向3
        //d 偏移距离
        //pol_in_vs 所有多边形 内边的 点集
        static private float GetDis(Vector3 c3, Vector3 dir3, float d, List<List<Vector2>> pol_in_vs)
        {
            // A null polygon set means no boundary at all, reported as float.MaxValue.
            if (pol_in_vs == null)
            {
                return float.MaxValue;
            }
            // Works in the XZ plane: y is dropped from both center and direction, and the
            // direction is normalized so p2 lies 100000 units from p1.
            Vector2 dir = new Vector2(dir3.x, dir3.z).normalized;
            Vector2 p1 = new Vector2(c3.x, c3.z);
            Vector2 p2 = p1 + (dir * 100000f);
            float dis = float.MaxValue;
            Vector2? pos = default;
            for (int j = 0; j < pol_in_vs.Count; ++j)
            {
                for (int i = 0; i < pol_in_vs[j].Count; ++i)
                {
                    Vector2 a1 = pol_in_vs[j][i];
                    // The modulo wraps the last vertex back to the first, closing each polygon.
                    // Each edge is tested for a crossing with the segment p1 to p2.
                    Vector2 a2 = pol_in_vs[j][(i + 1) % pol_in_vs[j].Count];
                    Vector2 pos_t = Vector2.zero;
                    if (GeometryHelper.CheckSegmentIntersect(p1, p2, a1, a2, ref pos_t))
                    {
                        // The distance is taken from the offset point p1 + dir * d, not from p1.
                        // The nearest crossing over all polygons is kept.
                        float disd = Vector2.Distance(p1 + (dir * d), pos_t);
                        if (disd < dis)
                        {
                            dis = disd;
                            pos = pos_t;
                        }
                    }
                }
            }
            // pos stays null when no edge crossed the segment, so float.MaxValue is returned in
            // that case.
            if (pos != null)
            {
                return dis;
            }
            return float.MaxValue;
        }
        /// <summary>【模型-桌】可容纳组件</summary>
        private List<BasicComponent> FindDesk_AccommodateModels(ModelGroupCtl m)
        {
            // Returns null for a missing group entry or a missing component.
            if (m == null)
            {
                return null;
            }
            if (m.component == null)
            {
                return null;
            }
            // 模型 - 桌的 宽 深
            int szm_width = m.component.width;
            int szm_depth = m.component.depth;
            // 模型 - 组件可容纳模型
            List<BasicComponent> list_1 = GetAllLocalComs();
            ConfigDataManger.Instance.SortList(ref list_1);
            List<BasicComponent> list_3 = new List<BasicComponent>();
            for (int i = 0; i < list_1.Count; ++i)
            {
                BasicComponent cm = list_1[i];
                if (cm == null || cm.GetClassifyType() != ModelClass.ClassifyType.模型 || cm.width == 0 || cm.depth == 0)//宽度不能为0。
                {
                    continue;
                }
                // The fit test allows a 90-degree turn. Example: desk 1200x600, candidate 500x700.
                // Upright, 700 > 600 fails; turned, 500 <= 600 and 700 <= 1200 passes.
                if ((cm.width <= szm_width && cm.depth <= szm_depth) || (cm.width <= szm_depth && cm.depth <= szm_width))
                {
                    list_3.Add(cm);
                }
            }
            return list_3;
        }
        /// <summary>【模型-椅】可容纳组件</summary>
        private List<BasicComponent> FindChair_AccommodateModels(ModelGroupCtl m)
        {
            if (m == null)
            {
                return null;
            }
            if (m.component == null)
            {
                return null;
            }
            // 模型 - 椅的 宽 深
            int szm_width = m.component.width;
            int szm_depth = m.component.depth;
            // 模型 - 组件可容纳模型
            List<BasicComponent> list_1 = GetAllLocalComs();
            ConfigDataManger.Instance.SortList(ref list_1);
            List<BasicComponent> list_3 = new List<BasicComponent>();
            for (int i = 0; i < list_1.Count; ++i)
            {
                BasicComponent cm = list_1[i];
                if (cm == null || cm.GetClassifyType() != ModelClass.ClassifyType.模型 || cm.width == 0 || cm.depth == 0)//宽度不能为0。
                {
                    continue;
                }
                // Same fit rule against the chair's footprint, including the turned case, so only
                // models no larger than the chair in either orientation are kept.
                if ((cm.width <= szm_width && cm.depth <= szm_depth) || (cm.width <= szm_depth && cm.depth <= szm_width))
                {
                    list_3.Add(cm);
                }
            }
            return list_3;
        }
    }
}
