/*
 * Adds, replaces and edits components of a cabinet model held in modelFrames, and adjusts the
 * handles on its doors. The public AddComponent fetches a component asynchronously from DataPool
 * and requires a 外框 to exist before anything else is added. It asks for confirmation before
 * replacing an existing 外框, then passes the fetched object to a private AddComponent that
 * dispatches on the catalogue identity to per-type builders. The builders instantiate the loaded
 * prefab and attach it through ActivateModelViewer. They initialise it from a supplied
 * ComponentModel or from the config, queue replaced parts in willBeDeleteModelGroupCtl and their
 * successors in willBeSelectModelGroupCtl, and then call JudgeSelect. The handle commands act on
 * the handles that FCLComm.HaveLaShouForSelectMGC reports for selectModelGroupCtls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Config;
using BelraDor;
using Model;
using ModelClass;
using static ModelViewer;
using UIClass;
using UnityEngine;
public partial class CoumnArkDesignCtl : MonoBehaviour {
    /// <summary>
    /// A null compontentConfig gets a null callback at once. If the fetched data is null, an error
    /// is logged and CallBack is never invoked, so callers must not wait on it in that case.
    /// LoadingView opens before the fetch and closes first thing in its callback.
    /// </summary>
    public void AddComponent(BasicComponent compontentConfig, Action<ModelGroupCtl> CallBack, bool isSelect = true, bool isReplace = true, ComponentModel cm = null, RaycastHit? hit = null) {
        if (compontentConfig == null) {
            CallBack?.Invoke(null);
            return;
        }
        UIMgr.Instance.Open("LoadingView");
        DataPool.Instance.GetData(compontentConfig.id, delegate (object _obj) {
            UIMgr.Instance.Close("LoadingView");
            if (_obj == null) {
                Debug.LogError("加载失败：" + compontentConfig.id);
                return;
            }
            //判断是否新增的是外框	
            if (modelFrames == null && compontentConfig.GetComponentType() != ComponentType.外框) {
                //弹窗提示添加外框
                UIMgr.Instance.Open("HintFrameView", false, (obj) => {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("24"));
                });
                return;
            }
            // Adding a 外框 while one exists needs the user's confirmation; a refusal drops the
            // request and CallBack is not invoked.
            if (modelFrames != null && compontentConfig.GetComponentType() == ComponentType.外框) {
                //替换外框
                UIMgr.Instance.Open("AffirmFrameView", false, (objAff) => {
                    objAff.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("57"), (isTrue) => {
                        if (isTrue) {
                            // The private overload receives the already fetched object, so a
                            // confirmed replacement does not fetch the data again.
                            AddComponent(_obj, compontentConfig, CallBack, isSelect, isReplace, cm, hit);
                        }
                    }, null, false);
                });
                return;
            }
            AddComponent(_obj, compontentConfig, CallBack, isSelect, isReplace, cm, hit);
        }, true);
    }

    /// <summary> 添加配件 </summary>
    private void AddComponent(object _obj, BasicComponent compontentConfig, Action<ModelGroupCtl> callBack = null, bool isSelect = true, bool isReplace = true, ComponentModel cm = null, RaycastHit? hit = null) {
        Catalogue catalogue_ = compontentConfig.GetCatalogue();
        if (catalogue_.identity == CabinetData.CoumnArkType.WaiKuang.ToString())//外框
          {
            // The frame is built with or without a callback; AddComponent_WaiKuang itself runs the
            // finish step or the callback.
            AddComponent_WaiKuang(_obj, compontentConfig, callBack, cm, hit);
            return;
        } else if (catalogue_.identity == CabinetData.CoumnArkType.ChouMian.ToString())	//抽面
          {
            AddComponent_ChouMian(_obj, compontentConfig, callBack, cm, hit);
        } else if (catalogue_.identity == CabinetData.CoumnArkType.PingKaiMen.ToString()) //平开门
          {
            AddComponent_PinKaiMen(_obj, compontentConfig, callBack, cm, hit);
        } else if (catalogue_.identity == CabinetData.CoumnArkType.YiMen.ToString()  || catalogue_.identity == CabinetData.CoumnArkType.LvBoMen.ToString())	//移门
          {
            // YiMen and LvBoMen both pass this check. When FCLComm.CanAddYiMen rejects
            // modelFrames, hint 127 shows for 3 seconds, and neither the builder nor
            // AddComponentFinish runs.
            if (!FCLComm.CanAddYiMen(modelFrames)) {
                Debug.LogError("转角柜不能添加移门");
                UIMgr.Instance.Open("HintInfoView", false, (obj) => {
                    HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("127"), 3f);
                });
                return;
            }
            AddComponent_YiMen(_obj, compontentConfig, callBack, cm, hit);
        } else if (catalogue_.identity == CabinetData.CoumnArkType.LaShou.ToString())//拉手
          {
            AddComponent_LaShou(_obj, compontentConfig, callBack, cm, hit);
        } else {
            AddComponent_Other(_obj, compontentConfig, callBack, isSelect, isReplace, cm, hit);
            return;
        }
        // When a callback is given, the caller takes over after placement; AddComponentFinish runs
        // only for calls that pass no callback.
        if (callBack == null) {
            AddComponentFinish();
        }
    }
    /// <summary> 获取所有的某类型的模型 </summary>
    private List<ModelGroupCtl> GetModelGroupCtl(Transform parentTran, ComponentType type = ComponentType.None) {
        List<ModelGroupCtl> modelCtls = new List<ModelGroupCtl>();
        foreach (var item in parentTran.GetComponentsInChildren<ModelGroupCtl>()) {
            if (type == ComponentType.None || type == item.componentType) {
                modelCtls.Add(item);
            }
        }
        return modelCtls;
    }
    /// <summary> 添加移门模型 </summary>
    private void AddComponent_YiMen(object _obj, BasicComponent componentModel, Action<ModelGroupCtl> Call = null,
        ComponentModel cm = null, RaycastHit? hit = null) {
        // The external path reads selectModelGroupCtls[0] without a check, so it needs at least
        // one selected model. The door is attached only when that model's GetCoumnArk result is a
        // 外框; otherwise nothing is created and Call is not invoked.
        if (Call != null) {	//从外部调用
            ModelGroupCtl coumnArk_ = selectModelGroupCtls[0].GetCoumnArk();
            if (coumnArk_.componentType == ComponentType.外框) {
                GameObject model = Instantiate(_obj as GameObject);
                ModelGroupCtl mgc_ = model.GetComponent<ModelGroupCtl>();
                ActivateModelViewer.AddModel(model, coumnArk_.transform, true);
                // A supplied ComponentModel takes priority over the config for initialisation;
                // every builder below makes the same choice.
                if (cm != null) {
                    JsonConvertModel.Instance.ModelGroupInit(model, cm);
                } else {
                    JsonConvertModel.Instance.ModelGroupInit(model, componentModel, coumnArk_);
                }
                coumnArk_.GetCoumnArk().AddMen(mgc_);
                Call(mgc_);
            }
        } else {
            // Door lists are read from modelFrames, so this path needs a frame to be present.
            ModelGroupCtl boundStoneGc = modelFrames;
            //获取门板：判断门板是平开还是移门的
            List<ModelGroupCtl> doorMGCs = boundStoneGc.doors;
            // PingKai and ChouMian doors are pooled into one list, so the check below treats both
            // kinds alike.
            var selectKaiMGCLIs = boundStoneGc.GetPingKais();
            selectKaiMGCLIs.AddRange(boundStoneGc.GetChouMians());
            var selectYiMGCLIs = boundStoneGc.GetYiMens();
            //门板里有平开门板或者 抽面门板
            if (selectKaiMGCLIs.Count > 0 && selectYiMGCLIs.Count == 0) { //报错提示
                UIMgr.Instance.Open("HintInfoView", false, (obj) => {
                    HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("60"), 3f);
                });
                return;
            }
            if (boundStoneGc.GetYiMens().Count == 0) {
                // The room width is rounded to an integer for the lookup, and only the first entry
                // of the result is used, as the number of doors to lay out. A missing or empty
                // list shows hint 56. A first entry of 0 or 1 places nothing, but JudgeSelect
                // still runs.
                List<int> slidingSizeList = ConfigDataManger.Instance.GetSlidingRangeStandard(Mathf.RoundToInt(boundStoneGc.GetRoomSize(false).x));
                if (slidingSizeList == null || slidingSizeList.Count == 0) {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) => {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("56"), 3f);
                    });
                } else if (slidingSizeList.Count > 0 && slidingSizeList[0] > 1) {
                    var slidingSize = FCLComm.GetSlidingSize(boundStoneGc, slidingSizeList[0]);
                    Vector3 tempPos = FCLComm.GetSlidingStartPos(boundStoneGc);
                    // The first door's centre starts half a door in from the start position. Sizes
                    // are divided by 1000 for transform space and multiplied by 1000 again when
                    // written into cm.
                    Vector3 offset = new(slidingSize.x / 2, slidingSize.y / 2, 0);
                    offset = offset / 1000f + tempPos;
                    for (int i = 0; i < slidingSizeList[0]; i++) {
                        GameObject model_ = Instantiate(_obj as GameObject); var mgc_ = model_.GetComponent<ModelGroupCtl>();
                        ActivateModelViewer.AddModel(model_, boundStoneGc.thisTran, true);
                        int z_ = 5;
                        // Before scaling, even-indexed doors sit at z = realThick + 5 and odd ones
                        // at z = 2 × realThick + 12, which puts neighbours on two separate depths.
                        // With realThick 18 that gives 23 and 48, or 0.023 and 0.048 after
                        // scaling.
                        if (i % 2 == 1) {
                            z_ = Mathf.RoundToInt(mgc_.realThick * (i % 2) + 12);
                        }
                        Vector3 pos_ = Vector3.zero;
                        pos_ = offset + Vector3.forward * (mgc_.realThick + z_) / 1000;
                        Debug.Log("pos=" + (pos_ * 1000));
                        // cm is shared across iterations and overwritten on each pass, so after
                        // the loop it holds the last door's size and position.
                        slidingSize.z = mgc_.realThick;
                        Debug.Log("size=" + slidingSize);
                        if (cm != null) {
                            cm.SetSize(slidingSize);
                            cm.SetPos(pos_ * 1000);
                            JsonConvertModel.Instance.ModelGroupInit(model_, cm);
                        } else {
                            JsonConvertModel.Instance.ModelGroupInit(model_, componentModel, boundStoneGc, pos_, slidingSize);
                        }
                        boundStoneGc.GetCoumnArk().AddMen(mgc_);
                        // Each next door moves right by its width minus FCLComm.slidingShieldSize,
                        // so adjacent doors overlap by that amount. With a width of 800 and a
                        // shield size of 50, the step is 750, or 0.75 after scaling.
                        offset += new Vector3(slidingSize.x - FCLComm.slidingShieldSize, 0f, 0f) / 1000;
                    }
                    // The retract setting and the rail are applied once, after all doors exist.
                    // AddSlidingRail starts a separate asynchronous add.
                    boundStoneGc.SetChildMGCAddRetract(FCLComm.addAlidingRetract);
                    AddSlidingRail(boundStoneGc);
                }
                JudgeSelect();
            } else { //替换移门
                List<ModelGroupCtl> removeModelGroupCtl = new List<ModelGroupCtl>();
                // isAddYimen is true when the frame itself is not selected. In that case, if
                // anything is selected, unselected doors are kept as they are; the 移门 and 移门框
                // doors that pass this filter are rebuilt.
                bool isAddYimen = !selectModelGroupCtls.Contains(boundStoneGc);
                UnityEngine.Debug.Log("创建移门！·1111");
                // removeModelGroupCtl collects the list that replaces boundStoneGc.doors at the
                // end: kept doors and new YiMen doors in their original order. The old YiMen doors
                // go to willBeDeleteModelGroupCtl.
                for (int i = 0; i < doorMGCs.Count; i++) {
                    var doorMGC = doorMGCs[i];//被替换/添加的模型Ctl
                                              //如果是添加移门需要保留所有门板，判断移门门板是不是被选中的门板，如果被选中则替换，没选中则添加在一起
                                              //如果是移门替换则判断移门是否被选中，如果是被选中则替换， 没选中则保留


                    bool isSelect_ = false;
                    if (isAddYimen == true && selectModelGroupCtls.Count > 0 && !selectModelGroupCtls.Contains(doorMGC)) {
                        //当前是添加移门且点击的列表中的门板不包含该移门则保存
                        removeModelGroupCtl.Add(doorMGC);
                        continue;
                    }
                    if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls.Contains(doorMGC)) {
                        isSelect_ = true;
                    }
                    if (doorMGC.componentType == ComponentType.移门 || doorMGC.componentType == ComponentType.移门框) {
                        UnityEngine.Debug.Log("创建移门！");
                        GameObject model = Instantiate(_obj as GameObject);
                        ModelGroupCtl mgc_ = model.GetComponent<ModelGroupCtl>();
                        ActivateModelViewer.AddModel(model, boundStoneGc.thisTran, true);
                        // The replacement copies the old door's zoomed size, local position,
                        // rotation and mirror value, so it takes the same slot.
                        Vector3 size_ = new (doorMGC.zoomWidth, doorMGC.zoomHigh, doorMGC.zoomThick);
                        int mirrorX_ = doorMGC.mirrorXValue;//记录改变之前的左右镜像
                        if (cm != null) {
                            cm.SetSize(size_);
                            cm.SetPos(doorMGC.GetLocalPositon() * 1000);
                            cm.SetRot(doorMGC.transform.localEulerAngles);
                            cm.mirror_x = mirrorX_;
                            JsonConvertModel.Instance.ModelGroupInit(model, cm);
                        } else {
                            JsonConvertModel.Instance.ModelGroupInit(model, componentModel, boundStoneGc, doorMGC.GetLocalPositon(),
                                size_, doorMGC.transform.localEulerAngles, mirrorX_);
                        }
                        // The new door is shifted by the difference between the two centre offsets
                        // so its centre lands where the old one was. For example, an old offset of
                        // (10,0,0) and a new one of (0,0,0) move it 0.01 along x.
                        var offset_ = (doorMGC.GetCenterOffset() - mgc_.GetCenterOffset()) / 1000;
                        mgc_.SetLocalPosition(mgc_.GetLocalPositon() + offset_);
                        removeModelGroupCtl.Add(mgc_);
                        // Only doors that were selected pass their selection on to their
                        // replacement.
                        if (isSelect_) {
                            willBeSelectModelGroupCtl.Add(mgc_);
                        }
                        willBeDeleteModelGroupCtl.Add(doorMGC);
                    } else {
                        removeModelGroupCtl.Add(doorMGC);
                    }
                }
                boundStoneGc.doors = removeModelGroupCtl;
                JudgeSelect();
            }
            JudgeSelect();
        }
    }
    public void AddSlidingRail(ModelGroupCtl mgc) {
        // The rail is looked up by id 800 in the local config and sent through the public
        // AddComponent with no callback, so it loads asynchronously and goes through the same
        // frame checks.
        BasicComponent cm = ConfigDataManger.Instance.GetLocalComponentDicForID(800);
        if (cm != null) {
            AddComponent(cm, null);
        } else {
            Debug.LogError("当前无滑轨物体");
        }
    }
    /// <summary> 添加拉手 </summary>
    private void AddComponent_LaShou(object _obj, BasicComponent componentModel, Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null) {
        // On the external path the first selected model is the target. Its existing handles are
        // collected before the new handle is attached, so the deletion loop below removes only the
        // old ones.
        if (Call != null) {
            if (selectModelGroupCtls.Count == 0) {
                Debug.Log("没有传拉手的数据，"); return;
            }
            GameObject laShou = Instantiate(_obj as GameObject); var laShouMGCtl = laShou.GetComponent<ModelGroupCtl>();
            var tempMGCLis = selectModelGroupCtls[0].GetMGCsForChildOnType(ComponentType.拉手, true, true);
            // When a handle is selected, the new handle goes under that handle's parent model; any
            // other selected model receives the handle as its own child.
            if (selectModelGroupCtls[0].componentType == ComponentType.拉手) {
                ActivateModelViewer.AddModel(laShou, selectModelGroupCtls[0].parentModelGroupCtl.transform, true);
            } else {
                ActivateModelViewer.AddModel(laShou, selectModelGroupCtls[0].thisTran, true);
            }
            if (cm != null) {
                JsonConvertModel.Instance.ModelGroupInit(laShou, cm);
            } else {
                JsonConvertModel.Instance.ModelGroupInit(laShou, componentModel);
            }
            if (tempMGCLis.Count > 0) {
                for (int i = tempMGCLis.Count - 1; i >= 0; i--) {
                    DeleteComponent(tempMGCLis[i]);
                }
            }
            Call(laShouMGCtl);
            JudgeSelect();
        } else {
            // With nothing selected, or with the frame selected, each PingKai and ChouMian door of
            // the frame gets a handle, replacing any it already has.
            if (selectModelGroupCtls.Count == 0 || selectModelGroupCtls.Contains(modelFrames)) {
                //添加拉手
                List<ModelGroupCtl> selectMgcLIs = new (); selectMgcLIs.AddRange(modelFrames.GetPingKais());
                selectMgcLIs.AddRange(modelFrames.GetChouMians());
                int lengh = selectMgcLIs.Count;
                // When FCLComm.ModelGroupCtlContain reports that the selection and the frame's
                // doors overlap, doors outside the selection are skipped.
                var isSelect = FCLComm.ModelGroupCtlContain(selectModelGroupCtls, modelFrames.doors);
                if (lengh > 0) {
                    //添加平开门或抽屉拉手
                    for (int i = 0; i < modelFrames.doors.Count; i++) {
                        var item = modelFrames.doors[i];
                        if (item.componentType == ComponentType.平开门 || item.componentType == ComponentType.抽面) {
                            if (isSelect && selectModelGroupCtls.Count > 0 && !selectModelGroupCtls.Contains(item)) {
                                continue;
                            }
                            List<ModelGroupCtl> laShouLis = new List<ModelGroupCtl>();
                            laShouLis = GetModelGroupCtl(modelFrames.doors[i].transform, ComponentType.拉手);
                            // Each existing handle is replaced in place with the same zoomed size,
                            // local position and rotation. The old handle is queued in
                            // willBeDeleteModelGroupCtl, and the new one is queued for selection
                            // only if the old one was selected.
                            if (laShouLis.Count > 0) {	//替换拉手
                                foreach (var laMgc in laShouLis) {
                                    GameObject laShou = Instantiate(_obj as GameObject); var laShouMGCtl = laShou.GetComponent<ModelGroupCtl>();
                                    ActivateModelViewer.AddModel(laShou, modelFrames.doors[i].transform, true);
                                    Vector3 size = new Vector3(laMgc.zoomWidth, laMgc.zoomHigh, laMgc.zoomThick);
                                    if (cm != null) {
                                        cm.SetSize(size);
                                        cm.SetPos(laMgc.GetLocalPositon() * 1000);
                                        cm.SetRot(laMgc.transform.localEulerAngles);
                                        JsonConvertModel.Instance.ModelGroupInit(laShou, cm);
                                    } else {
                                        JsonConvertModel.Instance.ModelGroupInit(laShou, componentModel, modelFrames.doors[i],
                                            laMgc.GetLocalPositon(), size, laMgc.transform.localEulerAngles);
                                    }
                                    willBeDeleteModelGroupCtl.Add(laMgc);
                                    if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls.Contains(laMgc)) {
                                        willBeSelectModelGroupCtl.Add(laShouMGCtl);
                                    }
                                }
                            } else {	//添加拉手
                                // A new handle starts at the door's local origin, with no rotation
                                // and its own real size, and is then placed on a grid slot by door
                                // kind. LeftOrRight doors use RightCenter; UpOrDown doors use
                                // BottomCenter when mirrorYValue is 1 and TopCenter otherwise;
                                // ChouMian uses Center. Other directions leave it at the origin.
                                GameObject laShou = Instantiate(_obj as GameObject); var laShouMGCtl = laShou.GetComponent<ModelGroupCtl>();
                                laShouMGCtl.componentType = ComponentType.拉手;
                                ActivateModelViewer.AddModel(laShou, modelFrames.doors[i].transform, true);
                                Vector3 localPos = Vector3.zero, louRot = Vector3.zero;
                                Vector3 size = new(laShouMGCtl.realWidth, laShouMGCtl.realHigh, laShouMGCtl.realThick);
                                if (cm != null) {
                                    cm.SetSize(size);
                                    cm.SetPos(localPos * 1000);
                                    cm.SetRot(louRot);
                                    JsonConvertModel.Instance.ModelGroupInit(laShou, cm);
                                } else {
                                    JsonConvertModel.Instance.ModelGroupInit(laShou, componentModel, modelFrames.doors[i],
                                        localPos, size, louRot);
                                }
                                switch (modelFrames.doors[i].componentType) {
                                    case ComponentType.平开门:
                                        switch (modelFrames.doors[i].openDoorDirection) {
                                            case DoorDirection.LeftOrRight:// 左右开门
                                                SetLaShouPos(SpriteAlignment.RightCenter, laShouMGCtl);
                                                break;
                                            case DoorDirection.UpOrDown:// 上下开门
                                                if (item.mirrorYValue == 1) {
                                                    SetLaShouPos(SpriteAlignment.BottomCenter, laShouMGCtl);
                                                } else {
                                                    SetLaShouPos(SpriteAlignment.TopCenter, laShouMGCtl);
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case ComponentType.抽面:
                                        SetLaShouPos(SpriteAlignment.Center, laShouMGCtl);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            } else {
                //替换和添加拉手
                List<ModelGroupCtl> laShouLis = new List<ModelGroupCtl>();//被替换的拉手
                // Selected handles go straight into the replace list. Each selected PingKai or
                // ChouMian door adds its first handle child to that list, or adds itself to the
                // add list if it has no handle. Contains checks keep both lists free of
                // duplicates, and null entries are skipped.
                List<ModelGroupCtl> kaiOrChouMLis = new List<ModelGroupCtl>();//被添加拉手的门板
                for (int i = 0; i < selectModelGroupCtls.Count; i++) {
                    if (selectModelGroupCtls[i] != null) {
                        if (selectModelGroupCtls[i].componentType == ComponentType.拉手 && !laShouLis.Contains(selectModelGroupCtls[i])) {
                            laShouLis.Add(selectModelGroupCtls[i]);
                        }
                        if (selectModelGroupCtls[i].componentType == ComponentType.平开门 || selectModelGroupCtls[i].componentType == ComponentType.抽面) {
                            var temlis = selectModelGroupCtls[i].GetMGCsForChildOnType(ComponentType.拉手, true, false);
                            if (temlis.Count != 0 && temlis[0] != null) {
                                if (!laShouLis.Contains(temlis[0])) {
                                    laShouLis.Add(temlis[0]);
                                }
                            } else {
                                if (!kaiOrChouMLis.Contains(selectModelGroupCtls[i])) {
                                    kaiOrChouMLis.Add(selectModelGroupCtls[i]);
                                }
                            }
                        }
                    }
                }
                //先给没有拉手的门板添加拉手
                if (kaiOrChouMLis.Count > 0) {
                    for (int i = 0; i < kaiOrChouMLis.Count; i++) {
                        GameObject item_ = Instantiate(_obj as GameObject);
                        ModelGroupCtl mgc_ = item_.GetComponent<ModelGroupCtl>();
                        mgc_.componentType = ComponentType.拉手;
                        ActivateModelViewer.AddModel(item_, kaiOrChouMLis[i].transform, true);
                        Vector3 siz_ = Vector3.zero, localPos_ = Vector3.zero, rotationAngels_ = Vector3.zero;
                        siz_ = new(mgc_.realWidth, mgc_.realHigh, mgc_.realThick);
                        if (cm != null) {
                            cm.SetSize(siz_);
                            cm.SetPos(localPos_ * 1000);
                            cm.SetRot(rotationAngels_);
                            JsonConvertModel.Instance.ModelGroupInit(item_, cm);
                        } else {
                            JsonConvertModel.Instance.ModelGroupInit(item_, componentModel, kaiOrChouMLis[i],
                                localPos_, siz_, rotationAngels_);
                        }
                        switch (kaiOrChouMLis[i].componentType) {
                            case ComponentType.平开门:
                                switch (kaiOrChouMLis[i].openDoorDirection) {
                                    case DoorDirection.LeftOrRight:// 左右开门
                                        SetLaShouPos(SpriteAlignment.RightCenter, mgc_);
                                        break;
                                    case DoorDirection.UpOrDown:// 上下开门
                                        if (kaiOrChouMLis[i].mirrorYValue == 1) {
                                            SetLaShouPos(SpriteAlignment.BottomCenter, mgc_);
                                        } else {
                                            SetLaShouPos(SpriteAlignment.TopCenter, mgc_);
                                        }

                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case ComponentType.抽面:
                                SetLaShouPos(SpriteAlignment.Center, mgc_);
                                break;
                            default:
                                break;
                        }
                    }
                }
                int lengh = laShouLis.Count;
                if (lengh > 0) {
                    //替换拉手
                    for (int i = 0; i < lengh; i++) {
                        GameObject item_ = Instantiate(_obj as GameObject);
                        ModelGroupCtl mgc_ = item_.GetComponent<ModelGroupCtl>();
                        // Each replacement goes under the old handle's parent model and copies its
                        // zoomed size, local position and rotation. The old handle is only queued
                        // in willBeDeleteModelGroupCtl here, not removed.
                        ActivateModelViewer.AddModel(item_, laShouLis[i].parentModelGroupCtl.transform, true);
                        Vector3 siz_ = new (laShouLis[i].zoomWidth, laShouLis[i].zoomHigh, laShouLis[i].zoomThick);
                        if (cm != null) {
                            cm.SetSize(siz_);
                            cm.SetPos(laShouLis[i].GetLocalPositon() * 1000);
                            cm.SetRot(laShouLis[i].transform.localEulerAngles);
                            JsonConvertModel.Instance.ModelGroupInit(item_, cm);
                        } else {
                            JsonConvertModel.Instance.ModelGroupInit(item_, componentModel, laShouLis[i].parentModelGroupCtl,
                                laShouLis[i].GetLocalPositon(), siz_, laShouLis[i].transform.localEulerAngles);
                        }
                        willBeDeleteModelGroupCtl.Add(laShouLis[i]);
                        if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls.Contains(laShouLis[i])) {
                            willBeSelectModelGroupCtl.Add(mgc_);
                        }
                    }
                }
            }
            // JudgeSelect runs once, after every deletion and selection on this path has been
            // queued.
            JudgeSelect();
        }
    }

    /// <summary> 删除拉手 事件 </summary>
    public void DeleteLaShou() {
        // Deletes each non-null handle reported for the selection, then refreshes laShouSetCtl
        // with the same selection.
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) => {
            foreach (var laShou in laShous) {
                if (laShou != null) {
                    DeleteComponent(laShou);
                }
            }
            laShouSetCtl.SetShow(selectModelGroupCtls);
        });
    }
    /// <summary> 设置拉手角度 </summary>
    public void SetLaShouRotate(int angle = 90) {
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) => {
            foreach (var laShou in laShous) {
                if (laShou != null) {
                    // The angle is added to the current Z rotation, so calls accumulate: two calls
                    // with the default 90 turn a handle from 0 to 180.
                    var rotAngle_ = laShou.LocalEulerAngles + (new Vector3(0, 0, angle));
                    FCLComm.SetModelGroupCtlInfo(laShou, null, null, null, null, null, true, null, false, rotAngle_);
                }
            }
            // Move and zoom settings are refreshed only when the sole selected model is a handle.
            if (selectModelGroupCtls.Count == 1 && selectModelGroupCtls[0].componentType == ComponentType.拉手) {
                SetMoveAndZoom();
            }
        });
    }
    /// <summary> 位置对齐 上对齐 </summary>
    public void SetUpAlign() {
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) => {
            // Runs only with at least two handles and a first handle whose up vector is nearly
            // vertical (up.y above 0.9999). The first handle is the reference and is not moved.
            if (laShous.Count > 1 && laShous[0].thisTran.up.y > 0.9999f) {
                bool isUp = false;
                // The reference line is the first handle's top edge: GetP.y plus the part of
                // zoomHigh above the pivot, rounded to an integer. With GetP.y 1000, zoomHigh 120
                // and pivot y 0.5, the line is 1060.
                int line_ = Mathf.RoundToInt(laShous[0].GetP.y + laShous[0].zoomHigh * (1 - laShous[0].GetLocalPivot().y));//高加上中心点到下面的
                for (int i = 1; i < laShous.Count; i++) {
                    // A handle moves only if it is also upright and its parent's GetP.y lies
                    // within half the parent's zoomHigh of the line, so handles on doors far from
                    // that height stay put.
                    if (laShous[i].thisTran.up.y > 0.9999f && laShous[i].parentModelGroupCtl != null
                        && Mathf.Abs(laShous[i].parentModelGroupCtl.GetP.y - line_) <= laShous[i].parentModelGroupCtl.zoomHigh / 2f) {
                        Vector3 tempPos_ = laShous[i].GetPositon();
                        // The new y puts this handle's top edge on the line and is divided by 1000
                        // for SetPosition. A handle 100 high with pivot y 0.5 gets (1060 - 50) /
                        // 1000 = 1.01.
                        tempPos_.y = (line_ - laShous[i].zoomHigh * (1 - laShous[i].GetLocalPivot().y)) / 1000f;
                        laShous[i].SetPosition(tempPos_);
                        isUp = true;
                    }
                }
            }
        });
    }
    /// <summary> 位置对齐 下对齐 </summary>
    public void SetDownAlign() {
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) => {
            // The same guards as the top alignment apply: at least two handles, and an upright
            // first handle that stays fixed.
            if (laShous.Count > 1 && laShous[0].thisTran.up.y > 0.9999f) {
                bool isUp = false;
                // The line is taken from the first handle's position minus the height below its
                // pivot. Other handles are then offset by the same amount in the other direction.
                int line_ = Mathf.RoundToInt(laShous[0].GetP.y - laShous[0].zoomHigh * laShous[0].GetLocalPivot().y);
                for (int i = 1; i < laShous.Count; i++) {
                    if (laShous[i].thisTran.up.y > 0.9999f && laShous[i].parentModelGroupCtl != null
                        && Mathf.Abs(laShous[i].parentModelGroupCtl.GetP.y - line_) <= laShous[i].parentModelGroupCtl.zoomHigh / 2f) {
                        Vector3 tempPos_ = laShous[i].GetPositon();
                        // With GetP.y 1000, zoomHigh 120 and pivot y 0.5, the line is 940. A
                        // handle 100 high with pivot y 0.5 then gets (940 + 50) / 1000 = 0.99,
                        // which puts its bottom edge on the line.
                        tempPos_.y = (line_ + laShous[i].zoomHigh * laShous[i].GetLocalPivot().y) / 1000f;
                        laShous[i].SetPosition(tempPos_);
                        isUp = true;
                    }
                }
            }
        });
    }

    /// <summary> 设置拉手九宫格位置 </summary>
    public void SetLaShouPos(SpriteAlignment spriteA) {
        // Applies the grid slot to every handle reported for the selection through the per-handle
        // overload, then refreshes move and zoom only when one handle is the sole selection.
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) => {
            foreach (var laShou in laShous) {
                SetLaShouPos(spriteA, laShou);
            }
            if (selectModelGroupCtls.Count == 1 && selectModelGroupCtls[0].componentType == ComponentType.拉手) {
                SetMoveAndZoom();
            }
        });
    }
}
