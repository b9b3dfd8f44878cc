/*
 * Handles the editing actions of a cabinet design scene: joining, merging and splitting selected
 * groups, adding sliding doors, and routing a chosen catalogue item to an add routine. Routing is
 * first by classify type, then by the catalogue identity string. Most actions read the shared
 * selection lists (selectModelGroupCtls, selectColumnArks) and fill willBeSelectModelGroupCtl and
 * willBeDeleteModelGroupCtl. They then call AddColumnArkOrComponentFinish(true) to commit. Model
 * creation and data loading run through callbacks, so several methods keep a shared counter in a
 * closure and call the finish step when that counter reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using CommFun;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using static ModelViewer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ModelClass;

public partial class FCLDesignCrl : MonoBehaviour,IAIScene
{
    /// <summary>
    /// 拼接
    /// </summary>
    public void PiecenFun()
    {
        // Joining needs at least two selected groups and a non-null first one; otherwise nothing
        // happens and the pending lists keep their contents.
        if (selectModelGroupCtls.Count < 2|| selectModelGroupCtls[0] == null) return;
        // Both pending lists are emptied first, so the finish step commits only what this join
        // adds.
        willBeSelectModelGroupCtl.Clear();
        willBeDeleteModelGroupCtl.Clear();

        
        // The first selected group is copied, and the copy (ark) becomes the joined result. If the
        // copy comes back null, the join stops with both pending lists left empty.
        CopyComponent(selectModelGroupCtls[0], false, ark =>
        {
            if (ark == null)
            {
                return;
            }
            willBeSelectModelGroupCtl.Add(ark);
            // Every original is queued for deletion, while the copy is queued for selection.
            willBeDeleteModelGroupCtl.AddRange(selectModelGroupCtls);
            UIDesignCtl.Instance.Merge(selectModelGroupCtls,ark);

            foreach (var item in selectModelGroupCtls)
            {
                // Each original's child groups are moved onto the copy so they survive the
                // deletion of their old parent.
                var childs = item.GetChildsComponent<ModelGroupCtl>(true, true);
                foreach (var cmgt in childs)
                {
                    // Children with a componentId of zero or below are left where they are.
                    if(cmgt.componentId<=0) continue;
                    // A child under a 方向 group is moved to the transform of the same name under
                    // the copy. If Find returns nothing for that name, the child stays where it
                    // was.
                    if (cmgt.parentModelGroupCtl!=null && cmgt.parentModelGroupCtl.componentType==ComponentType.方向)
                    {
                        var targetTran = ark.thisTran.Find(cmgt.parentModelGroupCtl.name);
                        if (targetTran != null)
                        {
                            var targetMgc = targetTran.GetComponent<ModelGroupCtl>();
                            cmgt.ChangeParent(null, targetMgc, true, true);
                        }
                        
                    }
                    else
                    {
                        // Other children move only if their direct parent is this original. Deeper
                        // descendants travel with their own parent.
                        if(cmgt.parentModelGroupCtl!=item) continue;
                        cmgt.ChangeParent(null, ark, true, true);
                    }
                }
                
            }

            
            // The second group's position in the first group's local space decides whether and
            // along which axis an extra component is inserted. A local y offset under 0.036 takes
            // the first branch. Otherwise a local x offset under 0.036 takes the second. If
            // neither is that small, nothing is inserted.
            var vector3 = selectModelGroupCtls[0].thisTran.InverseTransformPoint(selectModelGroupCtls[1].thisTran.position);  
            if (Mathf.Abs(vector3.y) < 0.036f)
            {
                // The local component config with ID 3 is looked up and added to the groups below.
                var dic = ConfigDataManger.Instance.GetLocalComponentDicForID(3);
                // The sort reorders selectModelGroupCtls in place by world y, so index 0 may now
                // be a different group than the one copied above.
                selectModelGroupCtls.Sort((x, y) => { return x.thisTran.position.y.CompareTo(y.thisTran.position.y);});
                // num is shared by every callback in this loop. With three selected groups it
                // starts at 2, and the finish step runs when the second AddComponent callback
                // brings it to 0.
                var num = selectModelGroupCtls.Count-1;
                // The last group in sorted order gets no component, so n groups receive n-1
                // additions.
                for (var i = 0; i < selectModelGroupCtls.Count - 1; i++)
                {
                    var child1 = selectModelGroupCtls[i];
                    FCLComm.AddComponent(dic, child1, i1  =>
                    {
                        num -= 1;

                        if (num != 0) return;
                        
                        AddColumnArkOrComponentFinish(true);
                    });
                   
                }
                
            }
            else if (Mathf.Abs(vector3.x) < 0.036f)
            {
                // This branch uses config ID 2 and sorts by world x instead of y; its counting is
                // the same as the branch above.
                var dic1 = ConfigDataManger.Instance.GetLocalComponentDicForID(2);
                selectModelGroupCtls.Sort((x, y) => { return x.thisTran.position.x.CompareTo(y.thisTran.position.x);});

                var num = selectModelGroupCtls.Count-1;
                for (var i = 0; i < selectModelGroupCtls.Count - 1; i++)
                {
                    var child1 = selectModelGroupCtls[i];
                    FCLComm.AddComponent(dic1, child1, i1  =>
                    {
                        num -= 1;
                        if (num != 0) return;
                        
                        AddColumnArkOrComponentFinish(true);
                    });
                }

                
            }
            else
            {
                // With neither axis close enough, nothing is inserted and the join is committed at
                // once.
                AddColumnArkOrComponentFinish(true);
            }

        });
    }
    

    /// <summary>
    /// 合并
    /// </summary>
    public void MergeFun()
    {
        // Merging needs at least one selected group with a non-null first entry.
        if (selectModelGroupCtls.Count <1 || selectModelGroupCtls[0] == null) return;
        ModelGroupCtl parentArk = null;
        
        // When the first selection is a 抽面, the merge works on the faces' 外抽 or 内抽 parents, and
        // each parent is taken once. Faces without such a parent are ignored. For any other type,
        // the selection is merged as it is.
        var selectModelGroupCtlsTemporary = new List<ModelGroupCtl>();
        if (selectModelGroupCtls[0].componentType == ComponentType.抽面)
        {
            foreach (var item in selectModelGroupCtls)
            {
                if (item.parentModelGroupCtl != null && (item.parentModelGroupCtl.componentType == ComponentType.外抽 || item.parentModelGroupCtl.componentType == ComponentType.内抽))
                {
                    if (!selectModelGroupCtlsTemporary.Contains(item.parentModelGroupCtl))
                    {
                        selectModelGroupCtlsTemporary.Add(item.parentModelGroupCtl);
                    }
                }
            }
        }
        else
        {
            selectModelGroupCtlsTemporary.AddRange(selectModelGroupCtls);
        }


        var willBeDeleteModelGroupCtlTemporary = new List<ModelGroupCtl>();
        // The first non-null entry becomes the merge target, and Merge is called once with the
        // whole list. Every other entry, including a null one met before the target, goes on the
        // delete list.
        for (var index = 0; index < selectModelGroupCtlsTemporary.Count; index++)
        {
            if (parentArk == null && selectModelGroupCtlsTemporary[index] != null)
            {
                parentArk  =selectModelGroupCtlsTemporary[index];
                UIDesignCtl.Instance.Merge(selectModelGroupCtlsTemporary,parentArk);
            }
            else
            {
                willBeDeleteModelGroupCtlTemporary.Add(selectModelGroupCtlsTemporary[index]);
            }
        }

        // Stops when no target was found, for example when no selected face had a drawer parent.
        // Nothing is queued or committed in that case.
        if (parentArk == null) return;
        willBeSelectModelGroupCtl.Clear();
        // After a face merge the first 抽面 under the target is stretched to the target's width and
        // height, keeps its own thickness, and moves to the local origin. The merge has already
        // stopped if no selected face had a drawer parent.
        if (selectModelGroupCtls[0].componentType == ComponentType.抽面)
        {
            var list = parentArk.GetMGCsForChildOnType(ComponentType.抽面,true);
            if (list.Count > 0)
            {
                willBeSelectModelGroupCtl.Add(list[0]);
                list[0].SetSize(new Vector3(parentArk.zoomWidth,parentArk.zoomHigh,list[0].zoomThick));
                list[0].SetLocalPosition(Vector3.zero);
            }
            else
            {
                // If the target holds no 抽面, the target itself is selected instead.
                willBeSelectModelGroupCtl.Add(parentArk);
            }
            
        }
        else
        {
            willBeSelectModelGroupCtl.Add(parentArk);
        }

        // The delete list is replaced by the new list rather than added to, so deletions left over
        // from earlier actions are dropped.
        willBeDeleteModelGroupCtl = willBeDeleteModelGroupCtlTemporary;
        AddColumnArkOrComponentFinish(true);
    }

    /// <summary>
    /// 拆分
    /// </summary>
    public void SplitFun()
    {
        // Splitting needs at least one selected group.
        if (selectModelGroupCtls.Count < 1) return;
        // selectTargets refers to the same list object as the selection, not a copy.
        var selectTargets = selectModelGroupCtls;

        // If CanSplit rejects the selection, the method returns without opening any view.
        bool canSplit = UIDesignCtl.Instance.CanSplit(selectTargets, false);

        if (canSplit)
        {
            var rect = selectTargets[0].GetRectTransfromData(true);
            List<int> tluwidths = new List<int>();
            // Only 平开门 and 外框 targets get a width-based default. The rect width is rounded and
            // looked up with GetRangeStandard; for example, a width of 799.6 is looked up as 800.
            if (selectTargets[0].componentType == ComponentType.平开门 || selectTargets[0].componentType == ComponentType.外框)
            {
                tluwidths = ConfigDataManger.Instance.GetRangeStandard(Mathf.RoundToInt(rect.Width));

            }
            List<int> list2 = new List<int>();
            // The split view opens with one row, a seam of zero, and as many columns as the first
            // standard value. If there is no standard, it opens with one column.
            int rowNum = 1;
            int RankNum = 1;
            if (tluwidths != null && tluwidths.Count > 0)
            {

                RankNum = tluwidths[0];
            }
            Vector2Int? seamValue = Vector2Int.zero;

            // InitFrameView runs when the view opens. The split itself is carried out later
            // through the DrawerFaceSplit, which holds the targets and this controller as owner.
            UIMgr.Instance.Open("SplitSelectFrameView", false, new SplitFrameSetup { rect = rect, rowNum = rowNum, RankNum = RankNum, seamValue = seamValue, split = new DrawerFaceSplit { selectTargets = selectTargets, owner = this } }.InitFrameView);
        }
        else
        {
            return;
        }
    }

    #region

    /// <summary>
    /// 添加移门
    /// </summary>
    private void AddSlidingDoor(BasicComponent config)
    {
        // With no cabinet selected, hint 61 is shown and no door is added.
        if (selectColumnArks.Count == 0)
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("61"));
            });
            return;
        }

        // When CanAddYiMen rejects the selected cabinets, hint 127 is shown and no door is added.
        if (!FCLComm.CanAddYiMen(selectColumnArks))
        {
            Debug.LogError("转角柜不能添加门板");

            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("127"), 3);
            });
            return;
        }

        if (selectColumnArks.Count > 0)
        {
            // The door data is read from the JSON file at the component's path. Its name is then
            // replaced by the catalogue name before the per-cabinet work starts.
            var temporaryMDoorComponent =
                JsonHelper.ConvertClass<DoorComponent>(
                    CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(config, true))));

            temporaryMDoorComponent.doorName = config.name;
            AddSlidingDoor(config, temporaryMDoorComponent);
        }
    }


    public void AddSlidingDoor(BasicComponent config, DoorComponent door)
    {
        // _coumnArkNum counts the cabinets still in progress. Every path for a cabinet decrements
        // it, and the path that reaches zero runs JudgeSelect and the finish step. For example,
        // with two cabinets where the first is refused and the second gets its doors, the finish
        // step runs from the second cabinet's last door callback.
        int _coumnArkNum = selectColumnArks.Count;

        for (var index = 0; index < selectColumnArks.Count; index++)
        {
            var ark = selectColumnArks[index];
            List<ModelGroupCtl> arkDoorMgc = ark.doors;

            List<ModelGroupCtl> pingKaiChouOrMian = ark.GetPingKais();
            pingKaiChouOrMian.AddRange(ark.GetChouMians());
            List<ModelGroupCtl> yiMenOrManKuang = ark.GetYiMens();

            

            // A cabinet that already has hinged doors or drawer faces, and no sliding doors, is
            // refused with hint 60 and skipped.
            if (pingKaiChouOrMian.Count > 0 && yiMenOrManKuang.Count == 0)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("60"), 3);
                });

                _coumnArkNum--;
                if (_coumnArkNum == 0)
                {
                    JudgeSelect();
                    AddColumnArkOrComponentFinish(true);
                }

                continue;
            }


            // A cabinet without sliding doors gets a fresh set. The number of doors comes from
            // GetSlidingRangeStandard for its rounded inner width.
            if (ark.GetYiMens().Count == 0)
            {
                var ltuWidths = ConfigDataManger.Instance.GetSlidingRangeStandard(Mathf.RoundToInt(ark.GetRoomSize(false).x));

                // If no standard fits the width, a hint is shown, and the cabinet still uses up
                // one count.
                if (ltuWidths == null || ltuWidths.Count == 0)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>()
                            .SetInit(MultilingualManage.Instance.GetLanguageValueForID("56"), 3);
                    });
                    _coumnArkNum--;
                    if (_coumnArkNum == 0)
                    {
                        JudgeSelect();
                        AddColumnArkOrComponentFinish(true);
                    }
                }
                else
                {
                    // A single-door standard (value 1) creates nothing but still uses up one
                    // count.
                    if (ltuWidths[0] <= 1)
                    {
                        _coumnArkNum--;
                        if (_coumnArkNum == 0)
                        {
                            JudgeSelect();
                            AddColumnArkOrComponentFinish(true);
                        }
                    }
                    // For a standard above 1, that many doors are created, and all of them share
                    // one time-stamped name. doorNum counts the creation callbacks. With a
                    // standard of 3, the rail is added and the cabinet is counted as done only
                    // when the third successful callback arrives.
                    if (ltuWidths.Count > 0 && ltuWidths[0] > 1)
                    {
                        var doorName = "移门_" + CommFuns.GetStringForTimeForMS();
                        var doorNum = ltuWidths[0];
                        for (var i = 0; i < ltuWidths[0]; i++)
                        {
                            //创建移门
                            JsonConvertModel.Instance.JsonConvertSlidingDoor(door, ark.thisTran, doorName, null, null,
                                (model) =>
                                {
                                    //移门创建没有成功
                                    if (model == null)
                                    {
                                        return;
                                    }

                                    // Each created door is registered on the cabinet before the
                                    // count check, so the retract and rail steps see every door.
                                    ark.GetCoumnArk().AddMen(model);
                                    doorNum--;
                                    if (doorNum == 0)
                                    {
                                        //设置移门内缩
                                        ark.SetChildMGCAddRetract(FCLComm.addAlidingRetract);

                                        //添加移门轨道
                                        AddSlidingRail(ark);

                                        FCLComm.SetSlidingDoor(ark.GetCoumnArk());

                                        _coumnArkNum--;
                                        if (_coumnArkNum == 0)
                                        {

                                            JudgeSelect();
                                            AddColumnArkOrComponentFinish(true);
                                        }
                                    }
                                });
                        }
                    }
                }
            }
            else
            {
                // For a cabinet that already has doors, the doors are rebuilt into this list. Kept
                // doors and new replacements both end up in it, and it becomes the cabinet's door
                // list.
                List<ModelGroupCtl> endMenKuangTargets = new List<ModelGroupCtl>();
                // If the cabinet itself is not selected, only its selected doors are replaced and
                // the others are kept. If the cabinet is selected, or nothing at all is selected,
                // every door is considered.
                bool isSelectEnable = !selectModelGroupCtls.Contains(ark);
                Debug.Log("创建移门！·1111");
                for (var i = 0; i < arkDoorMgc.Count; i++)
                {
                    ModelGroupCtl child_mgo = arkDoorMgc[i];
                    bool isSelect = false;
                    if (isSelectEnable)
                    {
                        if (selectModelGroupCtls.Count > 0 && !selectModelGroupCtls.Contains(child_mgo))
                        {
                            endMenKuangTargets.Add(child_mgo);
                            continue;
                        }
                    }

                    // isSelect records that the old door was selected, so its replacement is
                    // selected too.
                    if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls.Contains(child_mgo))
                    {
                        isSelect = true;
                    }

                    // Only 移门 and 移门框 entries are replaced. Doors of any other type are kept as
                    // they are.
                    if (child_mgo.componentType == ComponentType.移门 ||
                        child_mgo.componentType == ComponentType.移门框)
                    {
                        Debug.Log("创建移门！");

                        // Each replacement gets the old door's name, local position and size.
                        JsonConvertModel.Instance.JsonConvertSlidingDoor(door, ark.thisTran, child_mgo.name,
                            child_mgo.GetLocalPositon(), new Vector3(child_mgo.zoomWidth, child_mgo.zoomHigh, child_mgo.zoomThick),
                            (model) =>
                            {
                                //移门创建没有成功
                                if (model == null)
                                {
                                    return;
                                }

                                //移门位置偏差
                                var plDiff = (child_mgo.GetCenterOffset() - model.GetCenterOffset()) / 1000;
                                model.SetLocalPosition(model.GetLocalPositon() + plDiff);

                                endMenKuangTargets.Add(model);
                                if (isSelect)
                                {
                                    willBeSelectModelGroupCtl.Add(model);
                                }

                                // The old door is queued for deletion only after its replacement
                                // exists.
                                willBeDeleteModelGroupCtl.Add(child_mgo);
                            });
                    }
                    else
                    {
                        endMenKuangTargets.Add(child_mgo);
                        continue;
                    }
                }

                // The list is assigned before the creation callbacks run. Replacements added in
                // those callbacks go into this same list object.
                ark.doors = endMenKuangTargets;
                _coumnArkNum--;
                if (_coumnArkNum == 0)
                {
                    JudgeSelect();
                    AddColumnArkOrComponentFinish(true);
                }
            }
        }
    }

    #endregion

    #region 添加构件

    /// <summary>
    /// 拖拽添加构件
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="classifyType"></param>
    /// <param name="arg3"></param>
    private void DragAddComponent(BasicComponent compontentConfig, ClassifyType classifyType, Vector2 arg3,
        Vector3? size)
    {
        // The raycast result is used only for logging; the branch taken depends on classifyType
        // alone.
        ActivateModelViewer.GetCameraRaycast(arg3, hit =>
        {
            Debug.Log("开始射线检测" + classifyType + "__" + (hit.collider != null));
            Debug.Log("添加柜体" + classifyType);

            var compontentType = classifyType;
            switch (compontentType)
            {
                case ClassifyType.材质:

                    // The selection is captured before the material loads, and the material is
                    // applied to that captured list. The check inside the callback reads the
                    // selection at callback time.
                    var selectLayerMam = ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList;
                    //材质
                    MaterialManager.Instance.GetMaterial(compontentConfig.id, mat =>
                    {
                        var selectChild = ModelViewer.ActivateModelViewer.modelCtrl.GetSelectedModelGroups();

                        // Undo is recorded whenever something is selected and the material loaded,
                        // whatever ChangMaterials returns.
                        if (selectChild.Count > 0 && mat != null)
                        {
                            FCLComm.ChangMaterials(compontentConfig, selectLayerMam);
                            RecordUndo();
                        }
                    });

                    break;
                case ClassifyType.纹理:

                    //纹理
                    var selectLayerMam2 = ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList;

                    // Only the first returned texture is applied, and undo is recorded only when
                    // ChangTexture reports a change.
                    MaterialManager.Instance.GetTexture2D(compontentConfig.id, tex =>
                    {
                        if (tex != null && tex.Count>0)
                        {
                            if (FCLComm.ChangTexture(tex[0],compontentConfig, selectLayerMam2))
                            {
                                RecordUndo();
                            }
                        }
                    });
                    break;
                case ClassifyType.异形板件:

                    // The plate shape is parsed from the component's JSON. It is applied to the
                    // first editable part of each selected group, and groups whose first entry is
                    // null are skipped.
                    if (FCLComm.IsCanPlateEdit(selectModelGroupCtls))
                    {
                        var cPlate = JsonHelper.ConvertClass<Data.Plate.CPlate>(
                            CommFuns.ReadJson(
                                CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig, true))));

                        if (cPlate != null)
                        {
                            foreach (var child in selectModelGroupCtls)
                            {
                                var cplateMam = child.GetCanPlateEditor();

                                if (cplateMam[0] == null)
                                {
                                    continue;
                                }
                                child.SetCPlate(cplateMam[0],cPlate);
                            }
                        }
                    }
                    else
                    {
                        // When the selection can't be plate-edited, hint 158 is shown instead.
                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.gameObject.GetComponent<HintInfoView>()
                                .SetInit(MultilingualManage.Instance.GetLanguageValueForID("158"), 3);
                        });
                        Debug.Log("不能进行异形编辑");
                    }
                    
                    break;

                case ClassifyType.自定义模型:
                    {
                        // A loaded custom model is added under rootMgc; a null result adds
                        // nothing.
                        CustomModelManager.Instance.LoadModelFromBC(compontentConfig, (path, obj1) =>
                        {
                            if (obj1 != null)
                            {
                                AddCustomModel(compontentConfig, obj1, rootMgc);
                            }
                        });
                    }
                    break;
                case ClassifyType.模型:
                    break;
                case ClassifyType.模型组:
                    break;
                case ClassifyType.None:
                    break;
                case ClassifyType.列柜:
                    {
                        // A catalogue identity equal to the text of 组合柜's GetHashCode value
                        // selects the combined-cabinet path; any other identity adds a single
                        // cabinet.
                        if (compontentConfig.GetCatalogue().identity == ColumuArkType.组合柜.GetHashCode()
                                .ToString())
                        {
                            AddCombineArk(compontentConfig);
                        }
                        else
                        {
                            //柜体库
                            AddColumnArk(compontentConfig);
                        }

                        return;
                    }
                case ClassifyType.移门DIY:
                    {
                        // Sliding doors dropped this way use the same path as choosing them from
                        // the catalogue.
                        AddSlidingDoor(compontentConfig);
                        break;
                    }
                case ClassifyType.配色包:
                    break;
                case ClassifyType.场景:
                    break;
                case ClassifyType.整柜:
                    break;
                case ClassifyType.规则:
                    break;
                case ClassifyType.风格包:
                    break;
                case ClassifyType.造型:
                    break;
            }
        });
    }
    
    /// <summary>
    /// 构件添加
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="classifyType"></param>
    /// <param name="size"></param>
    public void AddComponent(BasicComponent compontentConfig, ClassifyType classifyType, Vector3? size)
    {
        // The selection is captured before the texture loads, and the texture is applied to this
        // captured list.
        var selectCtrl = ActivateModelViewer.modelCtrl.selectMgr.SelectList;

        var compontentType = classifyType;
        switch (compontentType)
        {
            case ClassifyType.自定义模型:
                CustomModelManager.Instance.LoadModelFromBC(compontentConfig, (path, obj1) =>
                {
                    if (obj1 != null)
                    {
                        AddCustomModel(compontentConfig, obj1, rootMgc);
                    }
                });

                break;
            case ClassifyType.纹理:
                //纹理
                MaterialManager.Instance.GetTexture2D(compontentConfig.id, tex =>
                {
                    if (tex != null && tex.Count > 0)
                    {
                        if (FCLComm.ChangTexture(tex[0],compontentConfig, selectCtrl))
                        {
                            
                            RecordUndo();
                        }
                    }
                }, true,true);


                break;
                
            case ClassifyType.模型:

                // Paths without ".json" are added directly as a component to the selected groups.
                // A JSON path is read twice: once for its scheme type and once for its component
                // list.
                if (!compontentConfig.storage_path.Contains(".json"))
                {
                     AddComponent(compontentConfig, selectModelGroupCtls, rootMgc);
                }
                else
                {
                    var schemeContent =
                         CommFuns.ReadJson(
                             CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig, true)));

                    var schemeDataType = JsonHelper.ConvertClass<SchemeDataType>(schemeContent);
                    var modelEdit = JsonHelper.ConvertClass<ModelEdit>(schemeContent);

                    if (modelEdit != null && modelEdit.componentModels.Count > 0)
                    {
                        // Only the first component model is used. Its componentID must parse as a
                        // long; otherwise long.Parse throws.
                        var dic = ConfigDataManger.Instance.GetLocalComponentDicForID(
                            long.Parse(modelEdit.componentModels[0].componentID));

                        // Types 7, -1 and 9 all add the looked-up config with the first component
                        // model. Any other type is only logged.
                        switch (schemeDataType.type)
                        {
                            case 7:
                            case -1:

                                if (dic == null) break;
                                AddComponent(dic, selectModelGroupCtls, rootMgc, null, modelEdit.componentModels[0]);
                                break;

                            case 9:

                                if (dic == null) break;
                                AddComponent(dic, selectModelGroupCtls, rootMgc, null, modelEdit.componentModels[0]);
                                break;
                            default:
                                Debug.Log("未处理当前ID=" + schemeDataType.type);
                                break;
                        }
                    }
                }

                break;
            case ClassifyType.列柜:
                // Cabinets split between combined and single the same way as in the drag path.
                if (compontentConfig.GetCatalogue().identity == ColumuArkType.组合柜.GetHashCode().ToString())
                {
                    AddCombineArk(compontentConfig);
                }
                else
                {
                    AddColumnArk(compontentConfig);
                }

                break;
            case ClassifyType.移门DIY:
                AddSlidingDoor(compontentConfig);
                break;
            // Here the material is applied at once, and undo is recorded only when ChangMaterials
            // reports a change.
            case ClassifyType.材质:
                var selectLayerMam = ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList;
                //材质
                if (FCLComm.ChangMaterials(compontentConfig, selectLayerMam))
                {
                    RecordUndo();
                }

                break;
            case ClassifyType.异形板件:
                if (FCLComm.IsCanPlateEdit(selectModelGroupCtls))
                {
                    var cPlate = JsonHelper.ConvertClass<Data.Plate.CPlate>(
                        CommFuns.ReadJson(
                            CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig, true))));

                    if (cPlate != null)
                    {
                        foreach (var child in selectModelGroupCtls)
                        {
                            var cplateMam = child.GetCanPlateEditor();

                            // The null-conditional index treats a null editor list the same as a
                            // null first entry, and skips that group.
                            if (cplateMam?[0] == null)
                            {
                                continue;
                            }
                            child.SetCPlate(cplateMam[0],cPlate);
                        }

                        // Undo is recorded once after all groups are processed, and only when the
                        // plate data parsed.
                        RecordUndo();

                    }
                }
                else
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.gameObject.GetComponent<HintInfoView>()
                            .SetInit(MultilingualManage.Instance.GetLanguageValueForID("158"), 3);
                    });

                    Debug.Log("不能进行异形编辑");
                }

                break;
        }
    }

    /// <summary>
    /// 外部调用添加构件接口
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="targetMgcs"></param>
    /// <param name="root"></param>
    /// <param name="callBack">如果存在回调表示只需要添加构件，并不需要其他多余操作，回调中直接返回被添加的构件，不包含多余操作</param>
    /// <param name="cm"></param>
    public void AddComponent(BasicComponent compontentConfig, List<ModelGroupCtl> targetMgcs, ModelGroupCtl root, Action<ModelGroupCtl> callBack =null, ComponentModel cm =null, RaycastHit? hit =null )
    {
        // A null config ends the call at once and passes null to the callback, if one was given.
        if (compontentConfig == null)
        {
            callBack?.Invoke(null);
            return;
        }

        // isSet stays true until the data arrives. If the data is null, it is reset, the loading
        // view is closed and the callback gets null.
        isSet = true;
        // The component's data is fetched by ID. The loaded object goes to the dispatch overload,
        // and the loading view is closed after it.
        DataPool.Instance.GetData(compontentConfig.id, (_obj)=>
        {
            if (_obj == null)
            {
                Debug.LogError("_obj is null!");
                UIMgr.Instance.Close("LoadingView");
                isSet = false;
                callBack?.Invoke(null);
                return;
            }

            AddComponent(_obj, compontentConfig, targetMgcs, root, callBack, cm, hit);
            UIMgr.Instance.Close("LoadingView");
            isSet = false;
        },true);
    }

    private void AddComponent(object _obj, BasicComponent compontentConfig, List<ModelGroupCtl> targetMgc, ModelGroupCtl root, Action<ModelGroupCtl> callBack =null, ComponentModel cm =null, RaycastHit? hit =null)
    {
        // The catalogue identity string decides which add routine runs.
        var cataItemConfig = compontentConfig.GetCatalogue();
        
        if (cataItemConfig.identity == 106.ToString())
        {
            
            // For identity 106 with no cabinet selected and no callback, config 262918 dropped
            // with a hit onto a first target of componentId 167420 becomes a 斜收口. Any other drop
            // asks for confirmation with message 88. On confirmation, root is replaced by rootMgc
            // before adding.
            if (selectColumnArks.Count <= 0)
            {
                if (callBack == null)
                {
                    if (compontentConfig.id == 262918 && hit != null && targetMgc.Count>0 && targetMgc[0].componentId == 167420)
                    {
                        Debug.Log("添加斜收口！");
                        AddComponent_TriangleCutShut(_obj, compontentConfig, targetMgc, root, callBack, cm, hit);

                    }
                    else
                    {
                        UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
                        {
                            obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("88"),
                                (isOK) =>
                                {
                                    if (isOK)
                                    {
                                        root = rootMgc;
                                        AddComponent_WaiKuang(_obj, compontentConfig, targetMgc, root, callBack, cm,
                                            hit);
                                    }
                                });
                        });
                    }
                }
                else
                {
                    // With a callback, or with cabinets selected, the 外框 is added straight away
                    // under the given root.
                    AddComponent_WaiKuang(_obj, compontentConfig, targetMgc, root, callBack, cm, hit);
                }
            }
            else
            {
                AddComponent_WaiKuang(_obj, compontentConfig, targetMgc, root, callBack, cm, hit);
            }

            // Identity 106 never reaches the shared finish step at the end of this method.
            return;
        }
        else if (cataItemConfig.identity == 108.ToString())
        {
            // Identity 108 continues to the shared finish step below.
            AddComponent_ChouMian(_obj, compontentConfig, targetMgc, callBack, cm, hit);
        }
        else if (cataItemConfig.identity == 104.ToString())
        {
            // Identity 104 needs a selected cabinet, a selected area, or a callback; otherwise
            // hint 61 is shown and nothing is added.
            if (selectColumnArks.Count == 0 && selectAreaMGC == null && callBack == null)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>()
                        .SetInit(MultilingualManage.Instance.GetLanguageValueForID("61"), 3);
                });

                return;
            }

            AddComponent_PinKaiMen(_obj, compontentConfig, targetMgc, root, callBack, cm, hit);
        }
        else if (cataItemConfig.identity == 105.ToString() ||
                 cataItemConfig.identity == 126.ToString())
        {
            // Identities 105 and 126 get the same cabinet and CanAddYiMen checks as
            // AddSlidingDoor, with hints 61 and 127.
            if (selectColumnArks.Count == 0)
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("61"));
                });
                return;
            }

            if (!FCLComm.CanAddYiMen(selectColumnArks))
            {
                Debug.LogError("转角柜不能添加移门");
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("127"), 3);
                });
                return;
            }

            AddComponent_YiMen(_obj, compontentConfig, targetMgc, root , callBack, cm, hit);
        }
        else if (cataItemConfig.identity == 109.ToString())
        {
            AddComponent_LaShou(_obj, compontentConfig, targetMgc, callBack, cm, hit);
        }
        else if (cataItemConfig.identity == 210.ToString())
        {
            AddComponent_MianLaShou(_obj, compontentConfig, targetMgc, callBack, cm, hit);
            // Identities 210 and 209, and any unmatched identity, return here without reaching the
            // shared finish step.
            return;
        }
        else if (cataItemConfig.identity == 209.ToString())
        {
            AddComponent_DengDai(_obj, compontentConfig, targetMgc, callBack, cm, hit);
            return;
        }
        else
        {
            AddComponent_Other(_obj, compontentConfig, targetMgc, callBack, cm, hit);
            return;
        }

        // Reached only by identities 108 and 109, and by 104, 105 and 126 when their checks pass.
        // With a callback, the finish step is skipped and the caller gets only the bare component.
        if (callBack == null)
        {
            AddColumnArkOrComponentFinish(true);
        }
    }

    /// <summary>
    /// 添加斜收口
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="componentModel"></param>
    /// <param name="targetMgc"></param>
    /// <param name="root"></param>
    /// <param name="Call"></param>
    /// <param name="cm"></param>
    /// <param name="hit"></param>
    private void AddComponent_TriangleCutShut(object obj, BasicComponent componentModel, List<ModelGroupCtl> targetMgc,
        ModelGroupCtl root, Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null)
    {
        // num counts every target, matching or not, so the finish step runs once after the last
        // target. An empty list never runs it.
        var num = 0;
        //遍历所有选择子项
        for (var i = 0; i < targetMgc.Count; i++)
        {
            var tmgc = targetMgc[i];
            
            // Only targets with componentId 167420 receive a copy of the loaded object.
            if (tmgc!=null && tmgc.componentId == 167420) //挂板
            {
                var setGetNameHandle = UnityEngine.Object.Instantiate(obj as GameObject);
                var modelGroup = setGetNameHandle.GetComponent<ModelGroupCtl>();
                // The copy is added under the root group of root.
                ActivateModelViewer.AddModel(setGetNameHandle,
                    root.GetRootMGC().transform, true, true);
                // The copy sits half the target's height below the target's position, and takes
                // its size, rotation and mirror value. For example, a zoomHigh of 600 moves it
                // down 0.3.
                var position = tmgc.GetPositon() - Vector3.up * tmgc.zoomHigh / 2000;
                var size = new Vector3(tmgc.zoomWidth, tmgc.zoomHigh, tmgc.zoomThick);
                var euler = tmgc.EulerAngles;

                JsonConvertModel.Instance.ModelGroupInit(setGetNameHandle, componentModel, null, position, size, euler,
                    tmgc.mirrorXValue, 1);
                willBeSelectModelGroupCtl.Add(modelGroup);
                
                var childTile = modelGroup.GetTileMAM();
                if (childTile != null)
                {
                    foreach (var mam in childTile)
                    {
                        // Each tile part gets a space of half its width on the side set by
                        // mirrorXValue, right for 1 and left otherwise. For example, a width of
                        // 601 gives 300.5, which Mathf.RoundToInt rounds to 300.
                        if (modelGroup.mirrorXValue == 1)
                        {
                            mam.space_Right = Mathf.RoundToInt(mam.GetWidthness() / 2f);
                        }
                        else
                        {
                            mam.space_Left = Mathf.RoundToInt(mam.GetWidthness() / 2f);
                        }
                        // OnChangeScale is called with a unit scale so each part is updated with
                        // its new spacing.
                        mam.OnChangeScale(Vector3.one,true);
                    }
                }
                
            }

            num++;
            if (num == targetMgc.Count)
            {
                AddColumnArkOrComponentFinish(true);
            }
        }
    }

    #endregion
}
