/*
 * Implements catalogue-driven component search for an editor on top of a Catalogue tree. It builds
 * lookup tables for id to node, child to parent and fixed keyword to catalogue ids, then resolves
 * a tab's chosen catalogue into its leaf catalogue ids and loads their local components through
 * ConfigDataManger. Remote components are fetched from APIRequest in pages and cached per
 * catalogue id. FindItems dispatches on the current control's tab: the search tab ranks local
 * components in match tiers and then lifts recently used ones to the front, and other catalogue
 * tabs list the chosen catalogue's components. AI recommendations are gathered from AIConfigMng
 * lines into priority-keyed buckets, which are flattened in ascending key order.
 */
using BelraDor;
using Operation;
using System;
using System.Collections.Generic;
using System.Linq;
using AI;
using AI.Config;
using Config;
using UnityEngine;

namespace AISearch
{
    /// <summary>
    /// Holds per-instance state: the catalogue maps, the keyword map, the remote page cache, the
    /// per-tab catalogues and the last result list. All start empty and are filled only through the
    /// parameterless Init hooks and the setters below.
    /// </summary>
    public class AISearchProductBase
    {
        /// <summary> <catalogue_id,parent_id> </summary>
        protected Dictionary<long, long> dic_catalogueid_parentid = new Dictionary<long, long>();
        /// <summary>
        /// Maps each registered catalogue id to its node. InitDicCatalogue fills it, and
        /// GetCatalogueByID, GetParentCatalogueByID and GetCatalogueIDsByCatalogueID read it.
        /// </summary>
        protected Dictionary<long, Catalogue> dic_catalogueid_catalogue = new Dictionary<long, Catalogue>();

        /// <summary>
        /// Depth-first walk that records each child's parent id. The node passed in gets no entry
        /// of its own, so upward lookups stop there. A child id already recorded is skipped
        /// together with its whole subtree, so the first parent seen wins and a repeated node
        /// cannot make the walk loop.
        /// </summary>
        protected void InitDicCatalogueParent(Catalogue ca)
        {
            if (ca == null) return;
            if (ca.children == null) return;

            for (int i = 0; i < ca.children.Count; i++)
            {
                if (ca.children[i] == null) continue;
                if (dic_catalogueid_parentid.ContainsKey(ca.children[i].id)) continue;
                else
                {
                    dic_catalogueid_parentid.Add(ca.children[i].id, ca.id);
                    InitDicCatalogueParent(ca.children[i]);
                }
            }
        }
        /// <summary>
        /// Hook that calls InitDicCatalogueParent(Catalogue) on root catalogues. The base version
        /// registers nothing, so parent lookups all return null or false.
        /// </summary>
        protected virtual void InitDicCatalogueParent()
        {
        }

        /// <summary>
        /// Pre-order walk that registers the node itself, including the starting node, before its
        /// children. An id that is already registered ends the walk at that point, so a duplicate
        /// id keeps the first node and its subtree is not visited again.
        /// </summary>
        protected void InitDicCatalogue(Catalogue ca)
        {
            if (ca == null) return;
            if (dic_catalogueid_catalogue.ContainsKey(ca.id)) return;
            dic_catalogueid_catalogue.Add(ca.id, ca);

            if (ca.children == null) return;
            for (int i = 0; i < ca.children.Count; i++)
            {
                if (ca.children[i] == null) continue;
                InitDicCatalogue(ca.children[i]);
            }
        }
        /// <summary>
        /// Hook that calls InitDicCatalogue(Catalogue) on root catalogues. Nothing is registered
        /// here in the base version.
        /// </summary>
        protected virtual void InitDicCatalogue()
        {
        }


        /// <summary>
        /// Maps a fixed keyword from GetKeyByType to the catalogue ids registered under it.
        /// FindItemsSearch uses it to pull whole catalogues when the search text equals a keyword
        /// exactly. Several ids can share one key, and registering the same catalogue twice appends
        /// its id twice.
        /// </summary>
        protected Dictionary<string, List<long>> dic_local_coms_keys = new Dictionary<string, List<long>>();
        /// <summary>
        /// Registers only the given node, not its descendants. Ids with no case in GetKeyByType
        /// give null and add nothing.
        /// </summary>
        protected void InitLocalCatalogueKeysDic(Catalogue target)
        {
            if (target == null) return;

            // The id is narrowed to int before the enum cast, so only the low 32 bits of the id
            // take part in the lookup.
            CatalogueIDEnum c = (CatalogueIDEnum)(int)target.id;
            var list = GetKeyByType(c);
            if (list == null) return;

            for (int i = 0; i < list.Count; i++)
            {
                var key = list[i];
                if (key == null) continue;

                if (dic_local_coms_keys.ContainsKey(key))
                {
                    // Appends to the existing bucket, which lets two catalogues that map to the
                    // same keyword both be returned for it.
                    dic_local_coms_keys[key].Add(target.id);
                }
                else
                {
                    dic_local_coms_keys.Add(key, new List<long>() { target.id });
                }
            }
        }
        /// <summary>
        /// Hook that calls InitLocalCatalogueKeysDic(Catalogue) for each catalogue that should be
        /// reachable by keyword. It is empty here.
        /// </summary>
        protected virtual void InitLocalCatalogueKeysDic()
        {
        }

        /// <summary>
        /// Hooks for filling dic_catalogue_local and dic_catalogue_choose. SetCurentChooseCatalogue
        /// can only update tabs that InitTabCatalogueChoose has already given an entry.
        /// </summary>
        protected virtual void InitTabCatalogue() { }
        protected virtual void InitTabCatalogueChoose() { }

        /// <summary>
        /// Remote components per catalogue id. The outer list index is the page number in request
        /// order, and each inner list holds one response. GetYunKuComs flattens these pages.
        /// </summary>
        protected Dictionary<long, List<List<BasicComponent>>> dic_yunku_coms = new Dictionary<long, List<List<BasicComponent>>>();
        /// <summary>
        /// Page count reported by the latest response for each id. When an id has no entry,
        /// RequestNextOnePage assumes one page, so the first request always goes out.
        /// </summary>
        protected Dictionary<long, int> dic_yunku_coms_all_page = new Dictionary<long, int>();


        /// <summary>
        /// Multiplied by the number of pages already held to get the offset of the next remote
        /// request.
        /// </summary>
        protected const int countOnePage = 12;

        /// <summary>
        /// Guarantees that dic_yunku_coms[id] exists and is non-null, so RequestNextOnePage can
        /// index it and capture it directly.
        /// </summary>
        private void CheckYunKu(long id)
        {
            if (dic_yunku_coms == null) dic_yunku_coms = new Dictionary<long, List<List<BasicComponent>>>();
            if (!dic_yunku_coms.ContainsKey(id)) dic_yunku_coms.Add(id, new List<List<BasicComponent>>());
            if (dic_yunku_coms[id] == null) dic_yunku_coms[id] = new List<List<BasicComponent>>();
        }

        /// <summary>
        /// Climbs the parent map starting from child and returns true if target is any ancestor.
        /// Example with parents 5→3 and 3→1: (1,5) finds 3, which is not 1, recurses with 3, finds
        /// 1 and returns true. It returns false as soon as an id has no parent entry, so child
        /// itself never counts as its own ancestor.
        /// </summary>
        protected bool CheckCatalogueIsChild(long target, long child)
        {
            if (dic_catalogueid_parentid == null) return false;
            if (!dic_catalogueid_parentid.ContainsKey(child)) return false;
            var parent = dic_catalogueid_parentid[child];
            if (parent == target) return true;

            return CheckCatalogueIsChild(target, parent);
        }

        /// <summary>
        /// Concatenates all cached pages for id into a new list in page order, skipping null pages.
        /// It returns an empty list when nothing has been fetched.
        /// </summary>
        private List<BasicComponent> GetYunKuComs(long id)
        {
            List<BasicComponent> list = new List<BasicComponent>();
            if (dic_yunku_coms == null) return list;
            if (!dic_yunku_coms.ContainsKey(id)) return list;
            List<List<BasicComponent>> temp = dic_yunku_coms[id];
            if (temp == null) return list;
            for (int i = 0; i < temp.Count; i++)
            {
                if (temp[i] == null) continue;
                list.AddRange(temp[i]);
            }
            return list;
        }

        /// <summary>
        /// Fixed table from a catalogue enum value to a new one-element keyword list, so callers
        /// may modify the result. Values with no case give null. ID_Tex_Ground_DiZhuan and
        /// ID_Tex_Ground_DiBan map to the same keyword, so searching that keyword returns both
        /// catalogues.
        /// </summary>
        protected List<string> GetKeyByType(CatalogueIDEnum t)
        {
            List<string> key = null;

            switch (t)
            {
                case CatalogueIDEnum.ID_Model_Root:
                    key = new List<string>() { "模型" };
                    break;
                case CatalogueIDEnum.ID_Tex_Root:
                    key = new List<string>() { "纹理" };
                    break;
                case CatalogueIDEnum.ID_Mat_Root:
                    key = new List<string>() { "材质" };
                    break;
                case CatalogueIDEnum.ID_FangAn_Root:
                    key = new List<string>() { "方案" };
                    break;
                case CatalogueIDEnum.ID_Model_YingZhuang:
                    key = new List<string>() { "硬装" };
                    break;
                case CatalogueIDEnum.ID_Model_YingZhuang_Door:
                    key = new List<string>() { "门" };
                    break;
                case CatalogueIDEnum.ID_Model_YingZhuang_Window:
                    key = new List<string>() { "窗" };
                    break;
                case CatalogueIDEnum.ID_Model_YingZhuang_Other:
                    key = new List<string>() { "硬装其他" };
                    break;
                case CatalogueIDEnum.ID_Model_YingZhuang_QiangBan:
                    key = new List<string>() { "硬装墙板" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin:
                    key = new List<string>() { "成品" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Bed:
                    key = new List<string>() { "床" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Bed_ShiMu:
                    key = new List<string>() { "实木床" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Bed_BuYi:
                    key = new List<string>() { "布艺床" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Bed_PiYi:
                    key = new List<string>() { "皮艺床" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Bed_ShangXia:
                    key = new List<string>() { "上下床" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Bed_ChuangTouGui:
                    key = new List<string>() { "床头柜" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Desk:
                    key = new List<string>() { "桌子" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Chair:
                    key = new List<string>() { "椅子" };
                    break;
                case CatalogueIDEnum.ID_Model_ChengPin_Sofa:
                    key = new List<string>() { "沙发" };
                    break;
                case CatalogueIDEnum.ID_Model_DianQi:
                    key = new List<string>() { "电器" };
                    break;
                case CatalogueIDEnum.ID_Model_ShiPin:
                    key = new List<string>() { "饰品" };
                    break;
                case CatalogueIDEnum.ID_FangAn_DZG:
                    key = new List<string>() { "定制柜" };
                    break;
                case CatalogueIDEnum.ID_FangAn_GeShanMuBan:
                    key = new List<string>() { "格栅模板" };
                    break;
                case CatalogueIDEnum.ID_FangAn_DingQiang:
                    key = new List<string>() { "顶墙方案" };
                    break;
                case CatalogueIDEnum.ID_FangAn_YiXingPinBan:
                    key = new List<string>() { "异形拼板" };
                    break;
                case CatalogueIDEnum.ID_FangAn_GuiZe:
                    key = new List<string>() { "规则" };
                    break;
                case CatalogueIDEnum.ID_FangAn_GuiZe_Ground:
                    key = new List<string>() { "地面造型" };
                    break;
                case CatalogueIDEnum.ID_FangAn_GuiZe_Ceiling:
                    key = new List<string>() { "吊顶" };
                    break;
                case CatalogueIDEnum.ID_FangAn_XianTiao:
                    key = new List<string>() { "线条" };
                    break;
                case CatalogueIDEnum.ID_FangAn_XianTiao_YJX:
                    key = new List<string>() { "阴角线截面" };
                    break;
                case CatalogueIDEnum.ID_FangAn_XianTiao_TJX:
                    key = new List<string>() { "踢脚线截面" };
                    break;
                case CatalogueIDEnum.ID_FangAn_XianTiao_PX:
                    key = new List<string>() { "平线截面" };
                    break;
                case CatalogueIDEnum.ID_Tex_BanCai_MuWen:
                    key = new List<string>() { "纹理木纹" };
                    break;
                case CatalogueIDEnum.ID_Tex_DingQiang:
                    key = new List<string>() { "纹理顶墙" };
                    break;
                case CatalogueIDEnum.ID_Tex_Ground_DiZhuan:
                    key = new List<string>() { "纹理地板" };
                    break;
                case CatalogueIDEnum.ID_Tex_Ground_DiBan:
                    key = new List<string>() { "纹理地板" };
                    break;
                case CatalogueIDEnum.ID_Tex_YanBan:
                    key = new List<string>() { "纹理岩板" };
                    break;
                default:
                    break;
            }

            return key;
        }

        /// <summary>
        /// Expands id into its leaf catalogue ids and loads the local components of those leaves.
        /// An unregistered id yields an empty id list rather than null.
        /// </summary>
        protected List<BasicComponent> GetLocalComsByCatalogueID(long id)
        {
            List<long> ids = GetCatalogueIDsByCatalogueID(id);
            if (ids == null) return new List<BasicComponent>();
            return GetLoadComponentDicForCIDs(ids);
        }

        /// <summary>
        /// Supplies the whole local pool that FindItemsSearch, ProductFilter and
        /// FindComponentByLables scan. It is null in the base version.
        /// </summary>
        protected virtual List<BasicComponent> GetAllLocalComs()
        {
            return null;
        }

        /// <summary>
        /// Returns cached remote pages when any exist. Otherwise it requests one page and then
        /// reports the refreshed cache, or the empty list if no page could be requested. Once
        /// anything is cached, later calls return it without fetching more pages. The callback runs
        /// at once on a cache hit and later, from the request callback, otherwise.
        /// </summary>
        protected void GetYunComsByCatalogueID(long id, Action<List<BasicComponent>> callback)
        {
            List<BasicComponent> list = GetYunKuComs(id);
            if (list != null && list.Count > 0)
            {
                if (callback != null) callback(list);
                return;
            }

            RequestNextOnePage(id, (b) =>
            {
                if (b)
                {
                    list = GetYunKuComs(id);
                    if (callback != null) callback(list);
                }
                else
                {
                    if (callback != null) callback(list);
                }
            });
        }

        /// <summary>
        /// Returns null when the tab has no entry; the stored entry itself may also be null.
        /// </summary>
        public Catalogue GetTabChooseCatalogue(EditorTabType tab)
        {
            if (dic_catalogue_choose == null) return null;
            if (!dic_catalogue_choose.ContainsKey(tab)) return null;
            return dic_catalogue_choose[tab];
        }

        /// <summary>
        /// Builds the chain from the tab's root catalogue down to its chosen catalogue, placed
        /// root-first at the front of list. Anything already in list ends up after the new entries.
        /// Nothing is added when the tab has no chosen catalogue.
        /// </summary>
        public void GetChooseCatalogueHierarchy(EditorTabType tab, ref List<Catalogue> list)
        {
            if (list == null) list = new List<Catalogue>();
            var l = GetTabChooseCatalogue(tab);
            if (l == null) return;

            GetChooseCatalogueHierarchy(GetRootCatalogueID(tab), l, ref list);
        }

        /// <summary>
        /// Inserts choose at the front, then climbs to the parent until root_id is reached. Example
        /// with root 1 and chain 7→4→1: it inserts 7, then 4, then 1 and stops, giving [1,4,7]. If
        /// root_id is never met, for example -1, it climbs until a parent lookup returns null, so
        /// the list starts at the topmost registered ancestor.
        /// </summary>
        private void GetChooseCatalogueHierarchy(long root_id, Catalogue choose, ref List<Catalogue> list)
        {
            if (choose == null) return;
            list.Insert(0, choose);
            if (root_id == choose.id) return;

            var parent = GetParentCatalogueByID(choose.id);
            GetChooseCatalogueHierarchy(root_id, parent, ref list);
        }

        /// <summary>
        /// Root catalogue id for a tab, used as the stop point in GetChooseCatalogueHierarchy. It
        /// is -1 here, which matches no catalogue.
        /// </summary>
        public virtual long GetRootCatalogueID(EditorTabType tab)
        {
            return -1;
        }

        /// <summary>
        /// Returns the tab's top catalogue from dic_catalogue_local, or null when the tab is
        /// absent.
        /// </summary>
        public Catalogue GetTabCatalogue(EditorTabType tab)
        {
            if (dic_catalogue_local == null) return null;
            if (!dic_catalogue_local.ContainsKey(tab)) return null;
            return dic_catalogue_local[tab];
        }

        public Catalogue GetCatalogueByID(long id)
        {
            if (dic_catalogueid_catalogue == null) return null;
            if (!dic_catalogueid_catalogue.ContainsKey(id)) return null;
            return dic_catalogueid_catalogue[id];
        }

        /// <summary>
        /// Uses two lookups, child to parent id and then parent id to node. It returns null if
        /// either map lacks the entry, which happens at a root or when the parent was never passed
        /// through InitDicCatalogue.
        /// </summary>
        public Catalogue GetParentCatalogueByID(long id)
        {
            if (dic_catalogueid_parentid == null) return null;
            if (!dic_catalogueid_parentid.ContainsKey(id)) return null;

            var parent_id = dic_catalogueid_parentid[id];
            if (dic_catalogueid_catalogue == null) return null;
            if (!dic_catalogueid_catalogue.ContainsKey(parent_id)) return null;
            return dic_catalogueid_catalogue[parent_id];
        }

        /// <summary>
        /// Collects leaf catalogue ids under catalogue_id in depth-first order, and a node with no
        /// children counts as its own leaf. Example: 2 has children 5 (a leaf) and 6 (with children
        /// 8 and 9), giving [5,8,9]. Unregistered ids, including unregistered children, contribute
        /// nothing.
        /// </summary>
        protected List<long> GetCatalogueIDsByCatalogueID(long catalogue_id)
        {
            List<long> ids = new List<long>();
            GetCatalogueIDsByCatalogueID(catalogue_id, ref ids);
            return ids;
        }
        /// <summary>
        /// Appends to ids in place, so ids must be non-null. Children are looked up by id in
        /// dic_catalogueid_catalogue rather than followed as objects, so the node registered under
        /// a child's id is the one that gets expanded.
        /// </summary>
        protected void GetCatalogueIDsByCatalogueID(long catalogue_id, ref List<long> ids)
        {
            if (!dic_catalogueid_catalogue.ContainsKey(catalogue_id)) return;
            Catalogue ca = dic_catalogueid_catalogue[catalogue_id];
            if (ca == null) return;

            if (ca.children == null || ca.children.Count == 0)
            {
                ids.Add(catalogue_id);
            }
            else
            {
                for (int i = 0; i < ca.children.Count; i++)
                {
                    if (ca.children[i] == null) continue;
                    GetCatalogueIDsByCatalogueID(ca.children[i].id, ref ids);
                }
            }
        }

        /// <summary>
        /// Catalogue lists for the model, texture and material pickers. These three virtuals return
        /// null here.
        /// </summary>
        public virtual List<Catalogue> GetModelCatalogues(EditorTabType t)
        {
            return null;
        }

        public virtual List<Catalogue> GetTexCatalogues()
        {
            return null;
        }

        public virtual List<Catalogue> GetMatCatalogues()
        {
            return null;
        }

        /// <summary>
        /// Replaces the chosen catalogue only for tabs that already have an entry and returns false
        /// otherwise, so a tab cannot be added here. Passing null clears the choice, after which
        /// FindItems reports no catalogue.
        /// </summary>
        public bool SetCurentChooseCatalogue(EditorTabType tab, Catalogue cur)
        {
            if (dic_catalogue_choose.ContainsKey(tab))
            {
                dic_catalogue_choose[tab] = cur;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches the next remote page for id. The offset is the number of pages held times
        /// countOnePage, so holding 2 pages gives start 24. It reports false without a request once
        /// the page count from the latest response (1 before any response) has been reached. On
        /// success it stores the new pagecount, appends the response as the next page and reports
        /// true.
        /// </summary>
        private void RequestNextOnePage(long id, Action<bool> callback)
        {
            CheckYunKu(id);
            // This list instance is captured by the response lambda, so the page is appended to
            // the same list stored in dic_yunku_coms.
            var temp = dic_yunku_coms[id];
            int allpage = 1;
            if (dic_yunku_coms_all_page.ContainsKey(id))
            {
                allpage = dic_yunku_coms_all_page[id];
            }

            if (temp.Count >= allpage)
            {
                if (callback != null) callback(false);
                return;
            }

            GlobalComponent auv = new GlobalComponent();
            auv.cateid = id;
            auv.start = (temp.Count * countOnePage);
            auv.pagesize = 12;
            auv.keywords = "";
            // Each response becomes one page even if it is short, because the number of stored
            // pages, not the number of items, drives the next offset.
            APIRequest.Instance.GetGlobalComponents(auv, (list, requestBase) =>
            {
                if (this == null)
                {
                    if (callback != null) callback(false);
                    return;
                }
                if (dic_yunku_coms_all_page.ContainsKey(id))
                {
                    dic_yunku_coms_all_page[id] = requestBase.pagecount;
                }
                else
                {
                    dic_yunku_coms_all_page.Add(id, requestBase.pagecount);
                }
                temp.Add(list);
                if (callback != null) callback(true);
            });
        }

        /// <summary>
        /// Answers synchronously with false and a null list.
        /// </summary>
        public void AddRequest(EditorControlMng con, Action<bool, List<BasicComponent>> callback)
        {
            if (callback != null) callback(false, null);
        }

        /// <summary>
        /// Fills curent_coms for the current control's tab and reports (catalogue, catalogue-tab
        /// flag, list). The search and AI tabs report a null catalogue and false. Other tabs report
        /// true, with a null catalogue and a null list when nothing is chosen. The list handed over
        /// is curent_coms itself, so the search path clears that same instance on the next search.
        /// </summary>
        public void FindItems(EditorControlMng con, Action<Catalogue, bool, List<BasicComponent>> callback)
        {
            if (con == null || con.curent_control == null)
            {
                if (callback != null) callback(null, false, null);
                return;
            }
            var tab = con.curent_control.tab_type;
            if (tab == EditorTabType.e_search)
            {
                FindItemsSearch(con, ref curent_coms);
                if (callback != null) callback(null, false, curent_coms);
            }
            else if (tab == EditorTabType.e_AI)
            {
                FindItemsAI(con, ref curent_coms);
                if (callback != null) callback(null, false, curent_coms);
            }
            else
            {
                var cur = GetTabChooseCatalogue(tab);
                if (cur == null)
                {
                    if (callback != null) callback(null, true, null);
                    return;
                }
                else
                {
                    curent_coms = GetLocalComsByCatalogueID(cur.id);
                    if (callback != null) callback(cur, true, curent_coms);
                }
            }
        }

        /// <summary>
        /// Counterpart of FindItems driven by tab_type_other. It serves only the AI tab, and any
        /// other value gets (null, false, null).
        /// </summary>
        public void FindItemsOther(EditorControlMng con, Action<Catalogue, bool, List<BasicComponent>> callback)
        {
            if (con == null || con.curent_control == null)
            {
                if (callback != null) callback(null, false, null);
                return;
            }
            var tab = con.curent_control.tab_type_other;
            if (tab == EditorTabType.e_AI)
            {
                FindItemsAI(con, ref curent_coms);
                if (callback != null) callback(null, false, curent_coms);
            }
            else
            {
                if (callback != null) callback(null, false, null);
                return;
            }
        }

        /// <summary>
        /// Builds results in tiers, each adding only components not yet present. The tiers are:
        /// catalogues whose keyword equals the text, exact matches on name, id or a label,
        /// substring matches in either direction, then any shared character. Within a tier, order
        /// follows the pool as sorted by ConfigDataManger.SortList. At the end, recently used
        /// components are lifted to the front.
        /// </summary>
        protected void FindItemsSearch(EditorControlMng con, ref List<BasicComponent> out_curent_coms)
        {
            if (out_curent_coms == null) out_curent_coms = new List<BasicComponent>();
            out_curent_coms.Clear();
            if (con == null || con.curent_control == null) return;

            string key = SearchDataManage.Instance.GetCurrSearch(con.GetSearchType());
            List<BasicComponent> search_list = GetAllLocalComs();
            ConfigDataManger.Instance.SortList(ref search_list);
            // A null search text lists the whole sorted pool. An empty text is not null: every id
            // string contains the empty string, so the substring tier then admits every non-null
            // component.
            if (key == null)
            {
                AddList(ref out_curent_coms, search_list);
            }
            else
            {
                // A text that equals a fixed keyword pulls every component of the catalogues
                // registered under it ahead of all name-based matches.
                if (dic_local_coms_keys.ContainsKey(key))
                {
                    var blist = dic_local_coms_keys[key];
                    if (blist != null)
                    {
                        for (int i = 0; i < blist.Count; i++)
                        {
                            var c0 = GetLocalComsByCatalogueID(blist[i]);
                            AddList(ref out_curent_coms, c0);
                        }

                    }
                }
                List<BasicComponent> temp = new List<BasicComponent>();
                for (int i = 0; i < search_list.Count; i++)
                {
                    var c = search_list[i];
                    if (c == null) continue;

                    // AddList removes duplicates, so components already pulled in by the keyword
                    // tier are not added twice.
                    if (CheckStringEqualsAll(key, c))
                    {
                        temp.Add(c);
                    }
                }
                AddList(ref out_curent_coms, temp);

                temp.Clear();
                for (int i = 0; i < search_list.Count; i++)
                {
                    var c = search_list[i];
                    if (c == null) continue;
                    // Skips components already placed in a higher tier, so each one appears only
                    // at its best tier.
                    if (out_curent_coms.Contains(c)) continue;
                    if (CheckStringContains(key, c))
                    {
                        temp.Add(c);
                    }
                }
                AddList(ref out_curent_coms, temp);

                temp.Clear();
                for (int i = 0; i < search_list.Count; i++)
                {
                    var c = search_list[i];
                    if (c == null) continue;
                    if (out_curent_coms.Contains(c)) continue;
                    // Loosest tier: the text "ab" matches a name "bc" because the two share the
                    // character 'b'.
                    if (CheckStringOverlap(key, c))
                    {
                        temp.Add(c);
                    }
                }
                AddList(ref out_curent_coms, temp);

                temp.Clear();
            }

            //添加最近使用
            PriorityHistory(ref out_curent_coms, 3);
        }

        /// <summary>
        /// Moves up to num recently used components to the front, newest first. It walks the num
        /// newest ids from oldest to newest, moving each one found to index 0. Example with
        /// newest-first usage A, B, C and results [x, C, A]: i=2 gives [C, x, A], i=1 finds no B,
        /// and i=0 gives [A, C, x]. Ids that are not in the list are never added.
        /// </summary>
        protected void PriorityHistory(ref List<BasicComponent> out_curent_coms, int num = 3)
        {
            var dic = Operation.OperationDataManage.Instance.GetLatestUsedComponentTime();
            if (dic == null) return;

            var key_list = dic.Keys.ToList();
            // Orders ids by recorded time, largest first, so index 0 is the most recent use.
            key_list = key_list.OrderByDescending(i => dic[i]).ToList();
            if (key_list == null) return;
            if (num <= 0) return;
            for (int i = num - 1; i >= 0; i--)
            {
                if (i >= key_list.Count) continue;
                long uid = key_list[i];
                for (int j = 0; j < out_curent_coms.Count; j++)
                {
                    var com = out_curent_coms[j];
                    if (com == null) continue;

                    if (uid == com.id)
                    {
                        out_curent_coms.RemoveAt(j);
                        out_curent_coms.Insert(0, com);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Base behavior: creates the list if it is null and leaves it empty.
        /// </summary>
        protected virtual void FindItemsAI(EditorControlMng con, ref List<BasicComponent> out_curent_coms)
        {
            if (out_curent_coms == null) out_curent_coms = new List<BasicComponent>();
            out_curent_coms.Clear();
        }

        /// <summary>
        /// Search keys derived for AI lookup; none here.
        /// </summary>
        public virtual List<string> FindAISearchKey(EditorControlMng c)
        {
            return null;
        }

        /// <summary>
        /// Appends non-null items from list that are not already in out_target, keeping their
        /// order. A null out_target is left null rather than created. Duplicates are found with
        /// List.Contains, so each add scans the whole target.
        /// </summary>
        protected void AddList(ref List<BasicComponent> out_target, List<BasicComponent> list)
        {
            if (out_target == null) return;
            if (list == null) return;
            for (int i = 0; i < list.Count; i++)
            {
                var ii = list[i];
                if (ii == null) continue;
                if (!out_target.Contains(ii)) out_target.Add(ii);
            }
        }

        /// <summary>
        /// Flattens priority buckets in ascending key order, so lower numbers rank first. Example:
        /// {2:[c], 0:[a,b]} gives a, b, c. A component found in several buckets keeps the position
        /// from its lowest key.
        /// </summary>
        protected void AddList(ref List<BasicComponent> out_curent_coms, Dictionary<int, List<BasicComponent>> dic)
        {
            if (dic == null) return;
            var key = dic.Keys.ToList();
            if (key == null) return;
            key = key.OrderBy(i => i).ToList();
            for (int i = 0; i < key.Count; i++)
            {
                var k = key[i];
                if (dic.ContainsKey(k))
                {
                    var list = dic[k];
                    if (list == null) continue;
                    if (list.Count == 0) continue;
                    AddList(ref out_curent_coms, list);
                }
            }
        }

        /// <summary>
        /// 成品检索过滤
        /// </summary>
        /// <param name="out_curent_coms"></param>
        private void ProductFilter(ref List<BasicComponent> out_curent_coms)
        {
            // Keeps only components whose id is in the local pool, and drops nulls too. The index
            // steps back after each removal so the following item is not skipped. A null pool
            // yields no ids, which empties the list.
            if (out_curent_coms == null || out_curent_coms.Count == 0) return;

            var product_ids = GetIDsByProducts(GetAllLocalComs());

            for (int i = 0; i < out_curent_coms.Count; i++)
            {
                var com = out_curent_coms[i];
                if (com == null)
                {
                    out_curent_coms.RemoveAt(i);
                    i--;
                }
                else
                {
                    bool b = product_ids.Contains(com.id);
                    if (!b)
                    {
                        out_curent_coms.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Lists local components from the usage-count map, most used first. Ids with no local
        /// component are skipped, and the list is not cut to a fixed length.
        /// </summary>
        protected List<BasicComponent> FindCommonUseComponent()
        {
            List<BasicComponent> temp = new List<BasicComponent>();

            Dictionary<long, int> his_ctrls_num_dic = OperationDataManage.Instance.GetUseComponent();
            if (his_ctrls_num_dic == null) return temp;

            List<long> uses = his_ctrls_num_dic.Keys.ToList();
            uses = uses.OrderByDescending((v) => { return his_ctrls_num_dic[v]; }).ToList();

            int tem_nu = uses.Count;
            for (int i = 0; i < tem_nu; i++)
            {
                if (i >= uses.Count) continue;
                BasicComponent c = GetLocalComponentDicForID(uses[i]);
                if (c == null) continue;
                temp.Add(c);
            }

            return temp;
        }

        /// <summary>
        /// Filters the usage-ordered list in place, dropping nulls and any component whose classify
        /// type is not the model type, and stepping the index back after each removal.
        /// </summary>
        protected List<BasicComponent> FindCommonUseComponentModel()
        {
            var list = FindCommonUseComponent();
            if (list == null) return list;

            for (int i = 0; i < list.Count; i++)
            {
                BasicComponent com = list[i];
                if (com == null || (com.GetClassifyType() != ModelClass.ClassifyType.模型))
                {
                    list.RemoveAt(i);
                    i--;
                }
            }

            return list;
        }

        /// <summary>
        /// Concatenates the matches for each label in label order. A component carrying two of the
        /// listed labels appears twice. A null label list gives null, and an empty one gives an
        /// empty list.
        /// </summary>
        protected List<BasicComponent> FindComponentByLables(List<string> lables)
        {
            if (lables == null) return null;

            List<BasicComponent> list = new List<BasicComponent>();

            for (int i = 0; i < lables.Count; i++)
            {
                var ll = FindComponentByLables(lables[i]);
                if (ll != null && ll.Count > 0) list.AddRange(ll);
            }

            return list;
        }

        /// <summary>
        /// Scans the sorted local pool for components that report the label through HaveLabel,
        /// keeping pool order. It returns null for a null label or a null pool and an empty list
        /// when nothing matches.
        /// </summary>
        protected List<BasicComponent> FindComponentByLables(string lable)
        {
            if (lable == null) return null;
            var local_coms = GetAllLocalComs();
            ConfigDataManger.Instance.SortList(ref local_coms);
            if (local_coms == null) return null;

            var ll = new List<BasicComponent>();
            for (int i = 0; i < local_coms.Count; i++)
            {
                var com = local_coms[i];
                if (com == null) continue;
                if (com.HaveLabel(lable)) ll.Add(com);

            }
            return ll;
        }




        /// <summary>
        /// Static wrappers around the ConfigDataManger singleton; the enum overloads convert to
        /// long and forward.
        /// </summary>
        protected static Catalogue GetCatalogueForID(CatalogueIDEnum id)
        {
            return GetCatalogueForID((long)id);
        }
        protected static Catalogue GetCatalogueForID(long id)
        {
            return ConfigDataManger.Instance.GetCatalogueForID(id);
        }
        protected static List<BasicComponent> GetLocalComponentForCID(CatalogueIDEnum t)
        {
            return GetLocalComponentForCID((long)t);
        }
        protected static List<BasicComponent> GetLocalComponentForCID(long id)
        {
            return ConfigDataManger.Instance.GetLocalComponentForCID(id);
        }
        public static BasicComponent GetLocalComponentDicForID(long id)
        {
            return ConfigDataManger.Instance.GetLocalComponentDicForID(id);
        }
        /// <summary>
        /// Returns an empty list for null ids without calling ConfigDataManger.
        /// </summary>
        public List<BasicComponent> GetLoadComponentDicForCIDs(List<long> ids)
        {
            if (ids == null) return new List<BasicComponent>();
            return ConfigDataManger.Instance.GetLoadComponentDicForCIDs(ids);
        }

        /// <summary>
        /// Plain string equality; a null on either side gives false.
        /// </summary>
        private static bool CheckStringEqualsAll(string s, string target)
        {
            if (s == null || target == null) return false;

            if (target == s) return true;

            return false;
        }

        /// <summary>
        /// True when target contains s, using the ordinal match of string.Contains(string).
        /// </summary>
        private static bool CheckStringContains(string s, string target)
        {
            if (s == null || target == null) return false;

            if (target.Contains(s))
                return true;

            return false;
        }

        /// <summary>
        /// True if any character of target occurs in s, compared one UTF-16 unit at a time. An
        /// empty target never matches.
        /// </summary>
        private static bool CheckStringOverlap(string s, string target)
        {
            if (s == null || target == null) return false;

            for (int i = 0; i < target.Length; i++)
            {
                if (s.Contains(target[i].ToString())) return true;
            }

            return false;
        }

        /// <summary>
        /// Exact match of the text against the name, the decimal id text or any label.
        /// </summary>
        private static bool CheckStringEqualsAll(string s, BelraDor.BasicComponent target)
        {
            if (s == null || target == null) return false;
            if (CheckStringEqualsAll(s, target.name) || CheckStringEqualsAll(s, target.id.ToString()))
            {
                return true;
            }

            if (target.labels != null)
            {
                for (int j = 0; j < target.labels.Count; j++)
                {
                    if (CheckStringEqualsAll(s, target.labels[j]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Substring match in both directions over name, id text and labels. The key "12" matches
        /// id 3120, and the key "bed frame" matches the name "bed".
        /// </summary>
        private static bool CheckStringContains(string s, BelraDor.BasicComponent target)
        {
            if (s == null || target == null) return false;

            if (CheckStringContains(s, target.name) || CheckStringContains(s, target.id.ToString()) ||
                CheckStringContains(target.name, s) || CheckStringContains(target.id.ToString(), s))
            {
                return true;
            }

            if (target.labels != null)
            {
                for (int j = 0; j < target.labels.Count; j++)
                {
                    if (CheckStringContains(s, target.labels[j]) || CheckStringContains(target.labels[j], s))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Shared-character test in both directions over name, id text and labels. A single common
        /// character is enough, so short keys match broadly.
        /// </summary>
        private static bool CheckStringOverlap(string s, BelraDor.BasicComponent target)
        {
            if (s == null || target == null) return false;

            if (CheckStringOverlap(s, target.name) || CheckStringOverlap(s, target.id.ToString()) ||
                CheckStringOverlap(target.name, s) || CheckStringOverlap(target.id.ToString(), s))
            {
                return true;
            }

            if (target.labels != null)
            {
                for (int j = 0; j < target.labels.Count; j++)
                {
                    if (CheckStringOverlap(s, target.labels[j]) || CheckStringOverlap(target.labels[j], s))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Last result list handed to FindItems and FindItemsOther callers. The search path refills
        /// the same instance in place.
        /// </summary>
        protected List<BasicComponent> curent_coms = new List<BasicComponent>();
        /// <summary>
        /// Tab to top catalogue, read by GetTabCatalogue; filled by InitTabCatalogue.
        /// </summary>
        protected Dictionary<EditorTabType, Catalogue> dic_catalogue_local = new Dictionary<EditorTabType, Catalogue>();
        /// <summary>
        /// Tab to currently chosen catalogue. FindItems lists its leaves, and
        /// SetCurentChooseCatalogue updates only keys already present.
        /// </summary>
        protected Dictionary<EditorTabType, Catalogue> dic_catalogue_choose = new Dictionary<EditorTabType, Catalogue>();


        /// <summary>
        /// Returns distinct ids in first-seen order, skipping null items. Null input gives an empty
        /// list. Duplicates are checked with List.Contains, so the cost grows with the square of
        /// the count.
        /// </summary>
        protected static List<long> GetIDsByProducts(List<BasicComponent> target)
        {
            List<long> ids = new List<long>();
            if (target == null) return ids;
            for (int i = 0; i < target.Count; i++)
            {
                var t = target[i];
                if (t == null) continue;
                if (ids.Contains(t.id)) continue;

                ids.Add(t.id);
            }

            return ids;
        }

        /// <summary>
        /// Looks up the AI config line for the four key strings. It returns null when AIConfigMng
        /// has no data loaded.
        /// </summary>
        protected AIClassDataLine GetAIClassDataLine(string AIConfigEditorConKeys, string AIConfigEditorViewKeys, string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys)
        {
            var dd = AI.Config.AIConfigMng.Instance.GetData();
            if (dd == null) return null;
            return dd.GetAIConfigLine(AIConfigEditorConKeys, AIConfigEditorViewKeys, AIConfigTargetStateKeys, AIConfigTargetTypeKeys);
        }
        /// <summary>
        /// Same lookup, additionally passing a component id, a catalogue id and labels to
        /// GetAIConfigLine.
        /// </summary>
        protected AIClassDataLine GetAIClassDataLine(string AIConfigEditorConKeys, string AIConfigEditorViewKeys, string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys
                                                , long comid, long caid, List<string> lables)
        {
            var dd = AI.Config.AIConfigMng.Instance.GetData();
            if (dd == null) return null;
            return dd.GetAIConfigLine(AIConfigEditorConKeys, AIConfigEditorViewKeys, AIConfigTargetStateKeys, AIConfigTargetTypeKeys,
                comid, caid, lables);
        }

        /// <summary>
        /// Looks up a line and merges its recommendations into dic. It leaves dic untouched when no
        /// config data is loaded.
        /// </summary>
        protected void FindAIRecommendedComs(ref Dictionary<int, List<BasicComponent>> dic, string AIConfigEditorConKeys, string AIConfigEditorViewKeys, string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys)
        {
            var dd = AI.Config.AIConfigMng.Instance.GetData();
            if (dd == null) return;
            var line = dd.GetAIConfigLine(AIConfigEditorConKeys, AIConfigEditorViewKeys, AIConfigTargetStateKeys, AIConfigTargetTypeKeys);
            FindAIRecommendedComs(line, ref dic);
        }
        /// <summary>
        /// Same as the four-key overload, with the component id, catalogue id and labels passed on
        /// to the line lookup.
        /// </summary>
        protected void FindAIRecommendedComs(ref Dictionary<int, List<BasicComponent>> dic, string AIConfigEditorConKeys, string AIConfigEditorViewKeys, string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys,
                                            long comid, long caid, List<string> lables)
        {
            var dd = AI.Config.AIConfigMng.Instance.GetData();
            if (dd == null) return;
            var line = dd.GetAIConfigLine(AIConfigEditorConKeys, AIConfigEditorViewKeys, AIConfigTargetStateKeys, AIConfigTargetTypeKeys,
                comid, caid, lables);
            FindAIRecommendedComs(line, ref dic);
        }

        /// <summary>
        /// Merges three recommendation sources into dic, keyed by each entry's priority value:
        /// single components by id, all local components of a catalogue, and components carrying a
        /// label. Entries that resolve to null are skipped. dic must be non-null. Duplicates across
        /// sources are kept here and are removed only when AddList flattens the buckets.
        /// </summary>
        protected void FindAIRecommendedComs(AIClassDataLine line, ref Dictionary<int, List<BasicComponent>> dic)
        {
            if (line == null) return;

            if (line.recommended_ids != null)
            {
                foreach (var v0 in line.recommended_ids)
                {
                    long id = v0.Key;
                    int p = v0.Value;
                    BasicComponent c = GetLocalComponentDicForID(id);
                    if (c == null) continue;
                    if (dic.ContainsKey(p))
                    {
                        dic[p].Add(c);
                    }
                    else
                    {
                        dic.Add(p, new List<BasicComponent>() { c });
                    }
                }
            }

            if (line.recommended_ca_ids != null)
            {
                foreach (var v1 in line.recommended_ca_ids)
                {
                    long cid = v1.Key;
                    int p = v1.Value;
                    List<BasicComponent> cl = GetLocalComponentForCID(cid);
                    if (cl == null) continue;
                    if (dic.ContainsKey(p))
                    {
                        dic[p].AddRange(cl);
                    }
                    else
                    {
                        // Copied so that later AddRange calls on this bucket write to a list owned
                        // by dic, not to the list returned by GetLocalComponentForCID.
                        List<BasicComponent> l = new List<BasicComponent>();
                        l.AddRange(cl);
                        dic.Add(p, l);
                    }
                }
            }

            if (line.recommended_lables != null)
            {
                foreach (var v2 in line.recommended_lables)
                {
                    string lable = v2.Key;
                    int p = v2.Value;
                    List<BasicComponent> ll = FindComponentByLables(lable);
                    if (ll == null) continue;
                    if (dic.ContainsKey(p))
                    {
                        dic[p].AddRange(ll);
                    }
                    else
                    {
                        // Stores the list directly, since FindComponentByLables builds a new one
                        // on each call.
                        dic.Add(p, ll);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the same line and dictionary as FindAIRecommendedComs but leaves dic unchanged.
        /// </summary>
        protected void FindAIRecommendedComsOther(AIClassDataLine line, ref Dictionary<int, List<BasicComponent>> dic)
        {

        }
    }
}
