/*
 * Finds candidate components for selected model groups by using config catalogues. GetSearch does
 * a plain substring match on component names and catalogue paths. GetAISearch dispatches on the
 * classify type and files results under fixed string keys, adding a key only when its list has
 * items. Schemes and models come from fixed catalogue ids, picked from the parent of the current
 * FCL catalogue and from the selection's component type, then loaded through ConfigDataManger.
 * Materials and textures are found by widening what the selection already uses to whole
 * catalogues. AddLong and AddBasicComponent keep the id and component lists free of repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Config;
using BelraDor;
using ModelClass;
using UnityEngine;

namespace AISearch
{
    public class AISearchProductFCL : AISearchProductBase
    {
        /// <summary>
        /// A component matches on its name first, and only when that fails is its catalogue path
        /// built and tested. For example, with the key "oak", a component whose name lacks "oak"
        /// but whose catalogue path contains it is still returned.
        /// </summary>
        public List<BasicComponent> GetSearch(string key)
        {
            // A null or empty key becomes "", which every string contains, so every component
            // whose name test runs is matched.
            if (String.IsNullOrEmpty(key)) key = "";

            var all = ConfigDataManger.Instance.localComponents;
            List<BasicComponent> results = new List<BasicComponent>();
            foreach (BasicComponent element in all)
            {
                if (element.name.Contains(key))
                {
                    AddBasicComponent(ref results, element);
                    continue;
                }

                // After a failed name test, components with no catalogue, or with a null or empty
                // path, are skipped.
                if (element.GetCatalogue() == null) continue;
                string path  = ConfigDataManger.Instance.GetStringPathForCatalogue(element.GetCatalogue());

                if (path == null) continue;
                if (path == "") continue;

                if (path.Contains(key))
                {
                    AddBasicComponent(ref results, element);
                }
                    
            }
            return results;
        }

        /// <summary>
        /// 获取ai 搜索，目标就部件组 和关键字 分类
        /// </summary>
        /// <param name="selectMGCs"></param>
        /// <param name="showWall"></param>
        /// <param name="haveTaoZhuangMen"></param>
        /// <param name="type"></param>
        public Dictionary<string, List<BasicComponent>> GetAISearch(List<ModelGroupCtl> selectMGCs, bool showWall = true, bool haveTaoZhuangMen = true, ModelClass.ClassifyType type = ModelClass.ClassifyType.模型)
        {
            // The dictionary is never null; with nothing found it is returned empty.
            Dictionary<string, List<BasicComponent>> _dic_results = new Dictionary<string, List<BasicComponent>>();
            switch (type)
            {
                case ModelClass.ClassifyType.模型:
                    {
                        List<BasicComponent> _schemes = GetSchemes(selectMGCs);
                        List<BasicComponent> _models = GetModel(selectMGCs, showWall, haveTaoZhuangMen);
                        // GetSchemes can return null, and the count checks cover that, so an empty
                        // or null list never gets a key.
                        bool _haveSchemes = _schemes != null && _schemes.Count > 0;
                        bool _haveModels = _models != null && _models.Count > 0;
                        if (_haveSchemes)
                        {
                            _dic_results.Add("方案", _schemes);
                        }

                        if (_haveModels)
                        {
                            _dic_results.Add("模型", _models);
                        }
                    }
                    break;
                case ModelClass.ClassifyType.纹理:
                    {
                        List<BasicComponent> _textures = GetTextureBC(selectMGCs);
                        bool _haveTextures = _textures != null && _textures.Count > 0;
                        if (_haveTextures)
                        {
                            _dic_results.Add("纹理", _textures);
                        }
                    }

                    break;
                case ModelClass.ClassifyType.材质:
                    // Unlike the other branches, an empty selection here falls back to every model
                    // group of the active viewer. With no active viewer or model controller, _mats
                    // stays empty and no key is added.
                    List<BasicComponent> _mats = new List<BasicComponent>();
                    // 如果是空的，默认就是选择全部
                    if (selectMGCs == null || selectMGCs.Count == 0)
                    {
                        if (ModelViewer.ActivateModelViewer != null && ModelViewer.ActivateModelViewer.modelCtrl != null)
                            _mats = GetMaterBC(ModelViewer.ActivateModelViewer.modelCtrl.GetAllModelGroups());
                    }
                    else
                    {
                        _mats = GetMaterBC(selectMGCs);
                    }

                    bool _haveMats = _mats != null && _mats.Count > 0;
                    if (_haveMats)
                    {
                        _dic_results.Add("材质", _mats);
                    }

                    break;
            }

            return _dic_results;
        }

        /// <summary>
        /// Returns an empty list when nothing is selected, and null for every path that does not
        /// reach a return with results, so callers see both. Results depend on all selected groups
        /// sharing one component type, and the frame case is the one that fills _cids here.
        /// </summary>
        private List<BasicComponent> GetSchemes(List<ModelGroupCtl> selectMGCs)
        {
            List<BasicComponent> s = new List<BasicComponent>();

            if (selectMGCs == null || selectMGCs.Count == 0)
                return s;

            // These are relative tolerances: width and depth may differ by 20% and height by 35%
            // of the first selected group's size.
            Vector3 _limit = new Vector3(0.2F, 0.35F, 0.2F);

            // The parent of the current FCL catalogue picks the fixed id set, because
            // GetCabinetArk and GetCataloguesForArk switch on its id.
            Catalogue _res = ConfigDataManger.Instance.curFCLCatalogue;
            Catalogue _parent = ConfigDataManger.Instance.GetCatalogueForID(_res.pid);

            List<long> _cids = new List<long>();

            // The type is read from the first group, which is valid only because
            // IsSameComponentType has passed.
            if (FCLComm.IsSameComponentType(selectMGCs))
            {
                switch (selectMGCs[0].componentType)
                {
                    case ComponentType.叉框:
                        break;
                    case ComponentType.移门:
                        break;
                    case ComponentType.外抽:
                        break;
                    case ComponentType.外框:
                        {
                            // An abnormal frame leaves the switch with no ids, so the method
                            // returns null.
                            if (selectMGCs[0].CheckAbnormalFrame() == true)
                            {
                                break;
                            }

                            // One group uses the per-group choice. Several groups use the merged
                            // set only when FCLComm.CanMerge allows it, and otherwise fall back to
                            // the first group's choice.
                            if (selectMGCs.Count == 1)
                            {
                                GetCataloguesForArk(_parent, selectMGCs[0], ref _cids);
                            }
                            else
                            {
                                if (FCLComm.CanMerge(selectMGCs) == true)
                                {
                                    GetCabinetArk(_parent, ref _cids);
                                }
                                else
                                {
                                    GetCataloguesForArk(_parent, selectMGCs[0], ref _cids);
                                }
                            }

                            // Size and zoom values all come from the first group, even when
                            // several are selected.
                            if (_cids.Count > 0)
                            {
                                Vector3 _size = selectMGCs[0].GetSize;

                                int _h = selectMGCs[0].zoomHigh;
                                int _w = selectMGCs[0].zoomWidth;

                                s = ConfigDataManger.Instance.GetLoadComponentDicForCIDs(_cids);

								// The loop runs backwards so that removing an entry does not shift
								// the entries still to be visited. For example, with size (1.0,
								// 2.0, 0.6), a component 1.25 wide is dropped because 0.25 > 0.2,
								// while one 2.6 high is kept because 0.6 <= 0.7. Depth uses the x
								// factor, which equals the z factor here.
								for (int i = s.Count - 1; i >= 0; i--) {
									if (Mathf.Abs(s[i].width - _size.x) > _size.x * _limit.x
									    || Mathf.Abs(s[i].height - _size.y) > _size.y * _limit.y
									    || Mathf.Abs(s[i].depth - _size.z) > _size.z * _limit.x) {
										s.Remove(s[i]);
									}
								}

                                // Survivors are ordered by how far their height is from zoomHigh,
                                // nearest first; OrderBy is stable, so ties keep their load order.
                                return s.ToList().OrderBy(v => { return Math.Abs(v.height - _h); }).ToList();
                            }
                        }
                        break;
                    case ComponentType.横板:
                    case ComponentType.竖板:
                    case ComponentType.平开门:
                    case ComponentType.抽面:
                    case ComponentType.平竖:
                        if (_cids.Count > 0)
                        {
                            s = ConfigDataManger.Instance.GetLoadComponentDicForCIDs(_cids);
                            return s;
                        }
                        break;
                    default:
                        break;
                }
            }

            return null;
        }


        /// <summary>
        /// A linear Contains check keeps cids free of repeats in insertion order.
        /// </summary>
        private void AddLong(ref List<long> cids, long id)
        {
            if (cids.Contains(id) == false)
            {
                cids.Add(id);
            }
        }

        /// <summary>
        /// Null targets and ones already in the list are skipped, using the list's equality test
        /// for BasicComponent.
        /// </summary>
        private void AddBasicComponent(ref List<BasicComponent> bcs, BasicComponent target)
        {
            if (!(target == null))
            {
                if (bcs.Contains(target) == false)
                {
                    bcs.Add(target);
                }
            }
        }

        /// <summary>
        /// Applies the same rule to each element; targets must not be null, since its Count is read
        /// first.
        /// </summary>
        private void AddBasicComponent(ref List<BasicComponent> bcs, List<BasicComponent> targets)
        {
            if (targets.Count > 0)
            {
                foreach (var element in targets)
                {
                    if (!(element == null))
                    {
                        if (bcs.Contains(element) == false)
                        {
                            bcs.Add(element);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the parent catalogue id to the ids for merged frames. Parents not listed, 87 among
        /// them, add nothing, so merged selections under them yield no schemes.
        /// </summary>
        private void GetCabinetArk(Catalogue parent, ref List<long> cids)
        {
            long _pid = parent.id;

            switch (_pid)
            {
                case 86:
                    AddLong(ref cids, 681);
                    AddLong(ref cids, 687);
                    break;
                case 88:
                    AddLong(ref cids, 682);
                    break;
                case 89:
                    AddLong(ref cids, 684);
                    break;
                case 90:
                    AddLong(ref cids, 683);
                    break;
                case 91:
                    AddLong(ref cids, 688);
                    break;
                case 92:
                    AddLong(ref cids, 685);
                    break;
                case 93:
                    AddLong(ref cids, 689);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Decides in this order: a group facing down gets only id 160; under parent 88, corner
        /// columns and height choose a small set; elsewhere, corner columns get 158 and 258;
        /// otherwise the parent-specific ids come first and the common set is appended. Because
        /// AddLong skips repeats, the parent block mostly changes only the order of ids, and it
        /// adds 629 under parent 92.
        /// </summary>
        private void GetCataloguesForArk(Catalogue parent, ModelGroupCtl mgc, ref List<long> cids)
        {
            _ = mgc.ZoomWidth;

            // Unity's Vector3 == compares approximately, so a forward vector very close to down
            // also counts.
            if (mgc.thisTran.forward == Vector3.down)
            {
                //  底板
                AddLong(ref cids, 160);
                return;
            }

            // Parent 88 returns before the shared block, so its groups never get the common id
            // list.
            if (parent.id == 88)
            {
                if (mgc.IsCornerColumnArk() == true)
                {
                    AddLong(ref cids, 159);
                    return;
                }

                // Groups whose GetP.y is below 1 get three ids, and higher ones get one.
                if (mgc.GetP.y < 1F)
                {
                    AddLong(ref cids, 148);
                    AddLong(ref cids, 150);
                    AddLong(ref cids, 613);
                }
                else
                {
                    AddLong(ref cids, 149);
                }

                return;
            }

            // Corner columns under any parent other than 88 stop here and also skip the common
            // list.
            if (mgc.IsCornerColumnArk() == true)
            {
                AddLong(ref cids, 158);
                AddLong(ref cids, 258);
                return;
            }

            long _pid = parent.id;

            switch (_pid)
            {
                case 86:
                    //实木
                    AddLong(ref cids, 104);
                    AddLong(ref cids, 252);
                    AddLong(ref cids, 105);
                    AddLong(ref cids, 131);
                    break;
                case 89:
                    //烤漆
                    AddLong(ref cids, 213);
                    AddLong(ref cids, 214);
                    AddLong(ref cids, 215);
                    break;
                case 90:
                    //石纹
                    AddLong(ref cids, 216);
                    AddLong(ref cids, 217);
                    AddLong(ref cids, 255);
                    break;
                case 91:
                    //肌理-绿
                    AddLong(ref cids, 221);
                    AddLong(ref cids, 222);
                    AddLong(ref cids, 262);
                    break;
                case 92:
                    //板木
                    AddLong(ref cids, 218);
                    AddLong(ref cids, 219);
                    AddLong(ref cids, 220);
                    //绿色板
                    AddLong(ref cids, 629);
                    break;
                case 93:
                    //肌理-灰
                    AddLong(ref cids, 223);
                    AddLong(ref cids, 224);
                    AddLong(ref cids, 260);
                    break;
                default:
                    break;
            }

            //实木
            AddLong(ref cids, 104);
            AddLong(ref cids, 252);
            AddLong(ref cids, 105);
            AddLong(ref cids, 131);
            //石纹
            AddLong(ref cids, 216);
            AddLong(ref cids, 217);
            AddLong(ref cids, 255);
            //烤漆
            AddLong(ref cids, 213);
            AddLong(ref cids, 214);
            AddLong(ref cids, 215);
            //板木
            AddLong(ref cids, 218);
            AddLong(ref cids, 219);
            AddLong(ref cids, 220);
            //肌理
            AddLong(ref cids, 221);
            AddLong(ref cids, 222);
            AddLong(ref cids, 223);
            AddLong(ref cids, 224);
            AddLong(ref cids, 260);
            AddLong(ref cids, 262);

            AddLong(ref cids, 628);
            AddLong(ref cids, 273);
            AddLong(ref cids, 608);
        }

        /// <summary>
        /// With no selection, the result depends only on the flags: without walls, one id picked by
        /// the parent catalogue; with walls, 249 or 248 depending on haveTaoZhuangMen. With a
        /// selection, components come from each group's own component and its associated ids, from
        /// component ids gathered from groups outside the excluded type list, and from fixed
        /// catalogue ids. The catalogue ids are loaded last and appended.
        /// </summary>
        private List<BasicComponent> GetModel(List<ModelGroupCtl> mgcs, bool showWall = true, bool haveTaoZhuangMen = true)
        {
            List<BasicComponent> s = new List<BasicComponent>();
            List<long> _cids = new List<long>();

            Catalogue _res = ConfigDataManger.Instance.curFCLCatalogue;
            Catalogue _parent = ConfigDataManger.Instance.GetCatalogueForID(_res.pid);

			// 如果是空的，默认就是搜索墙体的
			if (mgcs == null || mgcs.Count == 0)
            {
                // Parents that are not in this switch leave _cids empty.
                if (!showWall)
                {
                    switch (_parent.id)
                    {
                        case 86:
                        case 90:
                            if (_cids.Contains(406) == false)
                            {
                                _cids.Add(406);
                            }
                            break;
                        case 89:
                            if (_cids.Contains(587) == false)
                            {
                                _cids.Add(587);
                            }
                            break;
                        case 91:
                            if (_cids.Contains(453) == false)
                            {
                                _cids.Add(453);
                            }
                            break;
                        case 92:
                            if (_cids.Contains(590) == false)
                            {
                                _cids.Add(590);
                            }
                            break;
                        case 93:
                            if (_cids.Contains(586) == false)
                            {
                                _cids.Add(586);
                            }
                            break;
                        case 88:
                            if (_cids.Contains(413) == false)
                            {
                                _cids.Add(413);
                            }
                            break;
                    }
                }
                else
                {
                    if (haveTaoZhuangMen == true)
                    {
                        if (!_cids.Contains(249))
                        {
                            _cids.Add(249);
                        }
                    }
                    else
                    {
                        if (!_cids.Contains(248))
                        {
                            _cids.Add(248);
                        }
                    }
                }

                // The empty-selection path returns the loaded list directly, without the
                // de-duplication used below.
                s = ConfigDataManger.Instance.GetLoadComponentDicForCIDs(_cids);
                return s;
            }

            // _qids collects component ids, not catalogue ids; they are loaded and widened to
            // catalogues after the loop.
            List<long> _qids = new List<long>();
			foreach (var element in mgcs) {
				if (element == null) {
					continue;
				}
                if (element.componentType != ComponentType.外框 &&
                    element.componentType != ComponentType.套板 &&
                    element.componentType != ComponentType.套线 &&
                    element.componentType != ComponentType.横条 &&
                    element.componentType != ComponentType.门套 &&
                    element.componentType != ComponentType.门扇 &&
                    element.componentType != ComponentType.门楣 &&
                    element.componentType != ComponentType.门锁 &&
                    element.componentType != ComponentType.芯板 &&
                    element.componentType != ComponentType.竖条 &&
                    element.componentType != ComponentType.竖条 &&
                    element.componentType != ComponentType.套板 &&
                    element.componentType != ComponentType.墙体)
				{
                    // The two special types map to the same fixed ids here and again below, but
                    // AddLong keeps each id once.
                    if (element.componentType == ComponentType.移门框)
                    {
                        AddLong(ref _cids, 5);
                        AddLong(ref _cids, 277);
                    }
                    else if (element.componentType == ComponentType.套装门)
                    {
                        AddLong(ref _cids, 248);
                    }
                    else
                    {
                        // The group appends its own component ids to _qids.
                        element.GetComponentIDs(ref _qids);
                    }
                }

                // Only groups with a positive component id add their own component to s;
                // associated ids are loaded and merged without repeats.
                if (element.component != null && element.component.id > 0)
                {
                    // 这个部件不搜索关联
                    if (element.componentType == ComponentType.移门框)
                    {
                        AddLong(ref _cids, 5);
                        AddLong(ref _cids, 277);
                    }
                    else if (element.componentType == ComponentType.套装门)
                    {
                        AddLong(ref _cids, 248);
                    }
                    else
                    {
                        AddBasicComponent(ref s, element.component);
                        if (element.component.associated != null)
                        {
                            List<BasicComponent> _otherBCs = ConfigDataManger.Instance.GetLoadComponentDicForIDs(element.component.associated);
                            AddBasicComponent(ref s, _otherBCs);
                        }
                    }
                }
			}

			if (_qids.Count > 0)
			{
				// This extends the list built in the loop above, and then adds each loaded item's
				// catalogue id.
				List<BasicComponent> _loaded = ConfigDataManger.Instance.GetLoadComponentDicForIDs(_qids);
				AddBasicComponent(ref s, _loaded);
				foreach (var element in _loaded)
				{
					if (_cids.Contains(element.GetCID()) == false)
					{
						_cids.Add(element.GetCID());
					}
				}
			}

			// 做部件类型验证
			if (FCLComm.IsSameComponentType(mgcs) == true) {

				// Type-specific extras apply only when every selected group shares a type, and
				// that type is read from the first group.
				switch (mgcs[0].componentType)
				{
					case ComponentType.移门:
					case ComponentType.外抽:
						break;
					case ComponentType.墙体:
						// A wall group with a component id gets the two fixed ids. One without an
						// id is told apart by its name or its transform's name, and a name that
						// matches none of the tested values adds nothing.
						if (mgcs[0].componentId > 0)
						{
							//附赠模型

							AddLong(ref _cids, 248);
							AddLong(ref _cids, 249);
						}
						else
						{
							if (mgcs[0].name == "Down")
							{
								AddLong(ref _cids, 347);                    // 踢脚线
								AddLong(ref _cids, 431);                    // 上块口
								AddLong(ref _cids, 363);                    // 可编辑


							}

							if (mgcs[0].name == "Up")
							{
								AddLong(ref _cids, 365);                    // 定制底柜
								AddLong(ref _cids, 573);                    // 定制底柜
								AddLong(ref _cids, 575);                    // 定制底柜
								AddLong(ref _cids, 439);                    // 收口石膏线
								AddLong(ref _cids, 323);                    // 收口石膏线
							}

							if (mgcs[0].transform.name == "Behind"
							    || mgcs[0].transform.name == "Front"
							    || mgcs[0].transform.name == "Left"
							    || mgcs[0].transform.name == "Right")
							{
								//附赠模型

								AddLong(ref _cids, 248);
								AddLong(ref _cids, 249);

								AddLong(ref _cids, 364);
								AddLong(ref _cids, 438);
							}





						}
						break;
					case ComponentType.平开门:
					case ComponentType.抽面:
						// The callback adds each found handle's catalogue id once. When none is
						// found, two default ids are added with Add rather than AddLong. These ids
						// count only if the callback has run by the time _cids is loaded below.
						FCLComm.HaveLaShouForSelectMGC(mgcs, laShous =>
						{
							if (laShous.Count > 0)
							{
								foreach (var laShou in laShous.Where(laShou => laShou != null && laShou.component != null && !_cids.Contains(laShou.component.GetCID())))
								{
									_cids.Add(laShou.component.GetCID());
								}
							}
							else
							{
                                //加拉手部件默认
                                _cids.Add(56);
								_cids.Add(55);

							}
						});
						break;
					// The frame case adds fixed components by component id straight into s,
					// bypassing _cids; AddBasicComponent drops any lookup that gives null.
					case ComponentType.外框:
						// 附赠 后侧板 木芯板-石纹
						AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(2));

						// 附赠 顶板 木芯板-石纹
						AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(3));
						// 附赠 透光板
						AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(9));

						// 附赠 轨道灯 A1
						AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(788));
						// 吊线插座
						AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(4826));
						
						// 座垫
						AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(255));


						// Parent 89 adds two more components and 88 adds one; every other parent
						// adds nothing here.
						long _pid = _parent.id;

						switch (_pid)
						{
							case 86:
							case 87:
							case 90:
							case 91:
							case 92:
							case 93:
							case 599:
								break;
							case 89:
								AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(1072)); // 灯
								AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(1134)); // 插座
								break;
							case 88:
								// 优先选遮马板
								AddBasicComponent(ref s, ConfigDataManger.Instance.GetLocalComponentDicForID(8633)); // 遮马板
                                break;
						}


						break;
				}

            }

			// The catalogue ids from every source are loaded in one call and appended after the
			// components already in s, skipping repeats.
			if (_cids.Count > 0)
			{
                AddBasicComponent(ref s, ConfigDataManger.Instance.GetLoadComponentDicForCIDs(_cids));
            }

            return s;
        }

        /// <summary>
        /// Collects material names from all non-null groups, maps each to a component through
        /// MaterialManager, and loads every component in those components' catalogues. An empty
        /// selection gives an empty list, while no names or no ids give null.
        /// </summary>
        private List<BasicComponent> GetMaterBC(List<ModelGroupCtl> mgcs)
        {
            List<BasicComponent> s = new List<BasicComponent>();

            if (mgcs == null || mgcs.Count == 0)
                return s;

            List<string> mns = new List<string>();

            foreach (ModelGroupCtl element in mgcs)
            {
                if (element == null)
                    continue;

                element.GetMaterialNames(ref mns);
            }

            if (mns.Count > 0)
            {

                List<long> amns = new List<long>();

                foreach (var element in mns)
                {
                    BasicComponent _mnbc = MaterialManager.Instance.GetBCForMaterialName(element);

                    if (_mnbc != null)
                    {
                        // Two names whose components share a catalogue add that catalogue id once,
                        // so the result is the whole catalogue, not just the two components.
                        if (amns.Contains(_mnbc.GetCID()) == false)
                        {
                            amns.Add(_mnbc.GetCID());
                        }
                    }
                }

                foreach (var element in s)
                {
                    if (amns.Contains(element.GetCID()) == false)
                    {
                        amns.Add(element.GetCID());
                    }
                }

                if (amns.Count > 0)
                    return ConfigDataManger.Instance.GetLoadComponentDicForCIDs(amns);

                return null;
            }
            return null;
        }

        

        /// <summary>
        /// With no selection, this loads the ids of the list that ComponentListView currently uses
        /// and keeps those under the texture catalogue. Otherwise it gathers texture ids from each
        /// group's childMAMs, loads those components and widens them to every component in the same
        /// catalogues. It gives null when nothing is found.
        /// </summary>
        private List<BasicComponent> GetTextureBC(List<ModelGroupCtl> mgcs)
        {
            if (mgcs == null || mgcs.Count == 0)
            {
                // 取所有纹理
                return ConfigDataManger.Instance.FilterComponentsForCatalogue(ConfigDataManger.Instance.GetLoadComponentDicForIDs(ComponentListView.Instance.GetCurrentUsedList()), ConfigDataManger.Instance.textureCatalogue);
            }

            List<long> _s = new List<long>();

            foreach (var element in mgcs)
            {
                if (element == null)
                    continue;

                // childMAMs is walked without a null check, so each non-null group must have that
                // collection set.
                foreach (var cm in element.childMAMs)
                {
                    cm.GetTextureIDs(ref _s);
                }
            }

            if (_s.Count > 0)
            {

                // Texture ids are component ids, and they are loaded first only to learn their
                // catalogue ids.
                List<BasicComponent> _bss = ConfigDataManger.Instance.GetLoadComponentDicForIDs(_s);

                List<long> amns = new List<long>();

                foreach (var element in _bss)
                {
                    if (amns.Contains(element.GetCID()) == false)
                    {
                        amns.Add(element.GetCID());
                    }
                }



                // The catalogue ids keep first-seen order, so the result is grouped by catalogue
                // in the order the textures were found.
                if (amns.Count > 0)
                    return ConfigDataManger.Instance.GetLoadComponentDicForCIDs(amns);

                return null;
            }

            
            return null;
        }
    }
}
