/*
 * Handles the controller's teardown, the viewer's pointer gestures, grouping of selections,
 * joining two selected groups with a plate, the error check, colour packages and the UV tools, and
 * sends most edits on to RecordUndo. Drag-style tools turn a screen point into a ModelAttrModifier
 * with ModelViewer.ActivateModelViewer.GetCameraRaycast, then climb to its owning group with
 * GetHaveIDModelGroupCtl (groups of type 墙体 are kept as they are) and show hint "158" when no
 * owner exists. The selection-based twins of those tools read selectMgr.SelectList instead. State
 * shared with the rest of the class includes selectModelGroupCtls, willBeSelectModelGroupCtl,
 * selectAreaMGC and rootMgc.
 */
using CommFun;
using Data.Plate;
using BelraDor;
using Newtonsoft.Json;
using PELDALIA.RoomScene;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 创建DIY方案的处理类
/// </summary>
public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// 销毁处理
    /// </summary>
    void OnDestroy()
    {
        // The viewer can already be gone while this controller is being destroyed, so the cleanup
        // is guarded. Removing the handlers stops the viewer's delegates from calling back into a
        // destroyed object, and isGroup is set back to true.
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.isGroup = true;
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionClick -= OnClickEvents;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionDrag -= OnDragEvents;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionPinch -= OnPinchEvents;
        }

        // Clears Instance, so anything that reads it afterwards sees null rather than a destroyed
        // controller.
        Instance = null;

        // The null-conditional call does nothing when no AIMng instance exists.
        AIMng.instance?.RemoveScene(this);
    }

    /// <summary>
    /// Pinch and drag have one effect, and only while the scale-tools toggle is on: they switch off
    /// every toggle in viewGroup. Passing true makes ToggleGroup raise onValueChanged for each
    /// toggle it turns off.
    /// </summary>
    void OnPinchEvents(float ped)
    {
        if (togScaveTools.isOn)
        {
            viewGroup.SetAllTogglesOff(true);
        }
    }

    void OnDragEvents(UnityEngine.EventSystems.PointerEventData ped)
    {
        if (togScaveTools.isOn)
        {
            viewGroup.SetAllTogglesOff(true);
        }
    }

    /// <summary>
    /// A click closes the scale tools and flips the full-screen overlay, and a right click also
    /// acts as the escape key.
    /// </summary>
    void OnClickEvents(UnityEngine.EventSystems.PointerEventData ped)
    {
        if (togScaveTools.isOn)
        {
            if (togMenTransparent.isOn)
            {
                // Invoke(false) runs the transparency listeners without changing
                // togMenTransparent.isOn itself, so the transparent effect is undone before the
                // scale tools close.
                togMenTransparent.onValueChanged.Invoke(false);
            }
            togScaveTools.isOn = false;
        }

        if (togFullScreen.isOn)
        {
            // Alpha is the visibility flag for the overlay. For example, alpha 1 is above 0.5, so
            // the overlay becomes hidden, stops being interactable and stops blocking raycasts;
            // the next click restores all three.
            if (canvasGroup_full.alpha > 0.5f)
            {
                canvasGroup_full.alpha = 0;
                canvasGroup_full.interactable = false;
                canvasGroup_full.blocksRaycasts = false;
            }
            else
            {
                canvasGroup_full.alpha = 1;
                canvasGroup_full.interactable = true;
                canvasGroup_full.blocksRaycasts = true;
            }
        }

        // Unity gives the right mouse button the pointerId -2, so a right click behaves like
        // pressing escape.
        if (ped.pointerId == -2)
            InputKeyDownEscape();
    }

    /// <summary>
    /// 获取从设计器通过外部传人的数据创建出的，组合群组对象
    /// </summary>
    void ToGroup()
    {
        // Grouping needs at least two selected groups; with fewer, or with no list, nothing
        // changes and no undo step is recorded.
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count < 2)
        {
            return;
        }

        // The timestamp is turned into a string and parsed back to a long, and every selected
        // group receives this same value as its shared group id.
        long id = long.Parse(CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
        foreach (ModelGroupCtl item in selectModelGroupCtls)
        {
            // Each group leaves any earlier group before it joins the new one, so a group never
            // carries two ids.
            item.UnGroupID();
            item.SetGroupID(id);
        }
        // Swapping the buttons lets the toolbar offer only the opposite action for the current
        // selection.
        btnToGroup.gameObject.SetActive(false);
        btnUnGroup.gameObject.SetActive(true);

        OnChangeInter();
    }

    /// <summary>
    /// 获取从设计器通过外部传人的数据创建出的，解组群组对象
    /// </summary>
    void UnGroup()
    {
        // Ungrouping has the same two-item minimum as grouping. It clears every selected group's
        // id and flips the buttons back.
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count < 2)
        {
            return;
        }

        foreach (ModelGroupCtl item in selectModelGroupCtls)
        {
            item.UnGroupID();
        }
        btnToGroup.gameObject.SetActive(true);
        btnUnGroup.gameObject.SetActive(false);

        OnChangeInter();
    }

    /// <summary>
    /// 批量底板
    /// </summary>
    void DummyPlate()
    {
        // Needs exactly two selected groups, and both must be non-null. The first selection is the
        // reference that the new or reused plate is placed against.
        if (selectModelGroupCtls.Count != 2)
        {
            return;
        }

        if (selectModelGroupCtls[0] == null || selectModelGroupCtls[1] ==null)
        {
            return;
        }

        // Each rectangle runs from its minimum corner (centre minus half size) to its maximum
        // corner (centre plus half size). FCLComm.IsNearForTwoRect compares the two rectangles
        // with the arguments 18f and 1f and returns the side on which the second rectangle lies
        // relative to the first.
        ModelClass.DirectionWorld direct = FCLComm.IsNearForTwoRect(selectModelGroupCtls[0].GetLP - selectModelGroupCtls[0].GetSize / 2f, selectModelGroupCtls[0].GetLP + selectModelGroupCtls[0].GetSize / 2f,
                                                selectModelGroupCtls[1].GetLP - selectModelGroupCtls[1].GetSize / 2f, selectModelGroupCtls[1].GetLP + selectModelGroupCtls[1].GetSize / 2f,18f,1f);

        ModelGroupCtl Model1MGC = null;
        // FCLComm.GetNearMGC looks for an existing group next to the first selection in that
        // direction and passes it to the callback, or null when none is found; 50 is passed
        // through as given.
        FCLComm.GetNearMGC(selectModelGroupCtls[0], direct, (mgc,value) =>
        {
            if (mgc != null)
            {
                // When the neighbour is a column ark, the callback stops, so nothing is placed and
                // no undo step is recorded.
                if (mgc.IsColumnArk)
                {
                    return;
                }
                Model1MGC = mgc;
            }
            else
            {
                // With no neighbour, a component is added to the first selection's column ark. Up
                // and Down use local component config 2, and Left and Right use config 3.
                switch (direct)
                {
                    case ModelClass.DirectionWorld.Up:
                    case ModelClass.DirectionWorld.Down:
                        FCLComm.AddComponent(ConfigDataManger.Instance.GetLocalComponentDicForID(2), selectModelGroupCtls[0].GetCoumnArk(), (mgc1) => {
                            Model1MGC = mgc1;
                        });
                        break;
                    case ModelClass.DirectionWorld.Left:
                    case ModelClass.DirectionWorld.Right:
                        FCLComm.AddComponent(ConfigDataManger.Instance.GetLocalComponentDicForID(3), selectModelGroupCtls[0].GetCoumnArk(), (mgc1) => {
                            Model1MGC = mgc1;
                        });
                        break;
                    default: break;
                }
            }

            // Placement runs only if Model1MGC is non-null at this point, whether it came from the
            // neighbour or from the AddComponent callback.
            if (Model1MGC != null)
            {
                // The plate keeps its own coordinates on two axes and moves along the chosen axis
                // to the first selection's edge, at half its size divided by 1000. For example,
                // with Up and a first selection whose GetSize.y is 600 and local y is 1.0, the new
                // y is 1.0 + 600/2000 = 1.3.
                Vector3 pos = Vector3.zero;
                switch (direct)
                {
                    case ModelClass.DirectionWorld.Up:
                        pos = new Vector3(Model1MGC.GetLocalPositon().x, selectModelGroupCtls[0].GetLocalPositon().y + selectModelGroupCtls[0].GetSize.y / 2000, Model1MGC.GetLocalPositon().z);
                        break;
                    case ModelClass.DirectionWorld.Down:
                        pos = new Vector3(Model1MGC.GetLocalPositon().x, selectModelGroupCtls[0].GetLocalPositon().y - selectModelGroupCtls[0].GetSize.y / 2000, Model1MGC.GetLocalPositon().z);
                        break;
                    case ModelClass.DirectionWorld.Left:
                        pos = new Vector3(selectModelGroupCtls[0].GetLocalPositon().x - selectModelGroupCtls[0].GetSize.x / 2000, Model1MGC.GetLocalPositon().y, Model1MGC.GetLocalPositon().z);
                        break;
                    case ModelClass.DirectionWorld.Right:
                        pos = new Vector3(selectModelGroupCtls[0].GetLocalPositon().x + selectModelGroupCtls[0].GetSize.x / 2000, Model1MGC.GetLocalPositon().y, Model1MGC.GetLocalPositon().z);
                        break;
                    default: break;
                }
                FCLComm.SetModelGroupCtlInfo(Model1MGC, pos,null,null,null,null,true,null,false);
                // The placed group is queued in willBeSelectModelGroupCtl before
                // AddColumnArkOrComponentFinish(true) runs.
                willBeSelectModelGroupCtl.Add(Model1MGC);
                AddColumnArkOrComponentFinish(true);
            }
        },50);
    }

    /// <summary>
    /// 差错检测
    /// </summary>
    void Correction()
    {
        // An empty model dictionary means there is nothing to check. Otherwise the check starts
        // from the child of modelParent whose name is the Root enum value.
        if (ModelViewer.ActivateModelViewer.modelCtrl.dicModel.Count < 1)
        {
            return;
        }

        Transform RootGO = ModelViewer.ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());
        if (RootGO != null)
        {
            ModelGroupCtl rootMGC = RootGO.GetComponent<ModelGroupCtl>();
            // The check runs as a coroutine, so the scene keeps rendering; the callback receives
            // the list of groups that failed.
            StartCoroutine(CorrectionAcrossAndGap(rootMGC,(list)=> {

                // When any group fails, hint "147" is shown and each failing group gets an
                // ErrorCheckHint component; when none fails, hint "123" is shown.
                if (list.Count >0)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) => {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("147"), 3);
                    });
                    foreach (ModelGroupCtl mgc in list)
                    {
                        ZalreRen.UITools.AddMissingComponent<ErrorCheckHint>(mgc.gameObject);
                    }
                }
                else
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) => {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("123"), 3);
                    });
                }

                // An undo step is recorded in both cases, so the check's marker components become
                // part of the history.
                RecordUndo();
            }));
        }
    }

    /// <summary>
    /// 差错检测
    /// </summary>
    /// <param name="rootMgc">根节点群组</param>
    /// <param name="callBack">回调处理</param>
    IEnumerator CorrectionAcrossAndGap(ModelGroupCtl rootMgc, Action<List<ModelGroupCtl>> callBack = null)
    {
        // Opens the loading view for the whole check; it is closed again just before the callback.
        UIMgr.Instance.Open("LoadingView", false, (obj) => {
            obj.gameObject.GetComponent<LoadingView>().Init("");
        });

        // mgcs holds the candidates to test, built one component type at a time in the fixed order
        // below; g2 is a reused buffer for each type's result.
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        List<ModelGroupCtl> g2 = new List<ModelGroupCtl>();

        //需要检测的类型
        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.横板);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.竖板);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.平竖);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.叉框);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.内抽);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外抽);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.酒格);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.楣板);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.围栏);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.衣通);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.台面);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.平开门);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        g2 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.抽面);
        if (g2.Count > 0)
        {
            mgcs.AddRange(g2);
        }

        //找出一级子物体有碰撞的

        List<ModelGroupCtl> checkMGCs = new List<ModelGroupCtl>();
        // The second type list is wider than the candidate list (it adds 外框, 移门, 功能件, 芯板, 横条 and
        // 竖条). These objects form the set that the candidates are tested against.
        types = new List<ModelClass.ComponentType>
        {
            ModelClass.ComponentType.横板, ModelClass.ComponentType.竖板, ModelClass.ComponentType.平竖,
            ModelClass.ComponentType.外框, ModelClass.ComponentType.叉框, ModelClass.ComponentType.内抽,
            ModelClass.ComponentType.台面, ModelClass.ComponentType.酒格, ModelClass.ComponentType.平开门,
            ModelClass.ComponentType.移门, ModelClass.ComponentType.外抽, ModelClass.ComponentType.抽面,
            ModelClass.ComponentType.衣通, ModelClass.ComponentType.功能件,ModelClass.ComponentType.芯板,
            ModelClass.ComponentType.横条,ModelClass.ComponentType.竖条,ModelClass.ComponentType.楣板,
            ModelClass.ComponentType.围栏
        };
        checkMGCs = rootMgc.GetMGCsForChildOnType(types, true, false, true);
        // When the root itself is a 外框, it is added to the test set, and the Contains guard keeps
        // it from being added twice.
        if (rootMgc.componentType == ModelClass.ComponentType.外框 && !checkMGCs.Contains(rootMgc))
        {
            checkMGCs.Add(rootMgc);
        }

        if (checkMGCs.Count > 0)
        {
            foreach (var mgc in checkMGCs)
            {
                // Moves the test set between SelectLayer and Default for the duration of the
                // check. The reversed call after the loop undoes this, and CheckAcrossAndGap is
                // given the SelectLayer layer.
                mgc.ChangeLayer("SelectLayer", "Default");
            }
        }

        List<ModelGroupCtl> errorMGCs = new List<ModelGroupCtl>();
        if (mgcs.Count > 0)
        {
            foreach (ModelGroupCtl mgc in mgcs)
            {
                if (mgc != null)
                {
                    // A candidate counts as an error when FCLComm.CheckAcrossAndGap returns false.
                    // The Contains guard means a group that appears under several types is
                    // reported only once.
                    if (!FCLComm.CheckAcrossAndGap(mgc, LayerMask.NameToLayer("SelectLayer")))
                    {
                        if (!errorMGCs.Contains(mgc))
                            errorMGCs.Add(mgc);
                    }
                }
                // The coroutine yields once for each candidate, null entries included, so 40
                // candidates take at least 40 frames.
                yield return new WaitForEndOfFrame();
            }
        }

        if (checkMGCs.Count > 0)
        {
            foreach (var mgc in checkMGCs)
            {
                mgc.ChangeLayer("Default", "SelectLayer");
            }
        }

        // The loading view closes before the callback runs, so the callback's hint window is not
        // covered by it.
        UIMgr.Instance.Close("LoadingView");

        if (callBack != null)
        {
            callBack(errorMGCs);
        }
    }

    /// <summary>
    /// 数据改动时，外部调用触发
    /// </summary>
    public void OnChangeInter()
    {
        // Called for changes made from within the scene, which only need an undo step.
        RecordUndo();
    }

    /// <summary>
    /// 数据改动时，UI调用触发
    /// </summary>
    public void OnChangeExter()
    {
        // Refreshes the column arks, the move/zoom handles and the size marks (matching the
        // toggle) before RecordUndo, so the UI reflects the new data when the undo step is
        // recorded.
        UIDesignCtl.Instance.SetColumnArks();

        SetMoveAndZoom();

        SetSizeMark(togSizeMark.isOn);

        RecordUndo();
    }

    /// <summary>
    /// 配色包拖拽应用
    /// </summary>
    public void ChangeColorPackageDrag(BasicComponent temp, Vector2 point)
    {
    }

    /// <summary>
    /// 点击[配色包]处理应用效果
    /// </summary>
    /// <param name="temp"></param>
    public void ChangeColorPackage(BasicComponent temp)
    {
        // A null package is only logged, and nothing is applied.
        if (temp == null)
        {
            Debug.Log("获取配色 BasicComponent is Null!");
            return;
        }

        // DataPool.CheckData is asked to confirm the package's resources before use. All work
        // happens in its callback, and a failure is only logged.
        DataPool.Instance.CheckData(temp, true, (isOK)=> {

            if (isOK)
            {
                ModelClass.ClassifyType classify = temp.GetClassifyType();

                Debug.Log("使用配色包！" + temp.id + ":" + temp.name);

                // A 配色包 applies to the scene's Root group, and a 风格包 applies to the room's group
                // when RoomCtrl exists. Any other classify type is ignored, and RecordUndo runs
                // only after the conversion reports completion.
                switch (classify)
                {
                    case ModelClass.ClassifyType.配色包:
                        Transform RootGO = ModelViewer.ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());
                        if (RootGO != null)
                        {
                            ModelGroupCtl rootMGC = RootGO.GetComponent<ModelGroupCtl>();
                            JsonConvertModel.Instance.ColorPackageConvert(temp, rootMGC, () =>
                            {
                                RecordUndo();
                            });

                        }
                        break;
                    case ModelClass.ClassifyType.风格包:
                        if (RoomCtrl.Instance != null)
                        {
                            JsonConvertModel.Instance.ColorPackageConvert(temp, RoomCtrl.Instance.mgc , () =>
                            {
                                RecordUndo();
                            });
                        }
                        break;
                    default: break;
                }
            }
            else
            {
                Debug.Log("获取资源失败！");
            }
        });
    }

    /// <summary>
    /// 处理配件关联处理
    /// </summary>
    void AddAccessory()
    {
        // Uses the class field rootMgc. For every 外框 group found, FCLComm.GetInterspaceForArk is
        // given the five plate and drawer types listed below.
        var mgcs = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外框, false, false);


        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>
        {
            ModelClass.ComponentType.横板, ModelClass.ComponentType.竖板, ModelClass.ComponentType.叉框,
            ModelClass.ComponentType.内抽, ModelClass.ComponentType.外抽
        };

        foreach (var mgc in mgcs)
        {
            FCLComm.GetInterspaceForArk(mgc, types);
        }
    }

    /// <summary>
    /// DIY方案编辑加ToolsEdit的处理
    /// 【需要注意的是：DIY方案编辑是没有主景墙的叉框的ToolsEdit，转换数据的时候，只获取了板件、普通组件、配件】
    /// </summary>
    /// <param name="point">触发处理时鼠标的点击位置</param>
    private void DragPlateEdit(Vector2 point)
    {
        // Plate editing starts from the object under the pointer. A miss, or a hit without a
        // ModelAttrModifier, ends silently.
        ModelViewer.ActivateModelViewer.GetCameraRaycast(point, (hit) =>
        {
            if (hit.transform == null)
            {
                return;
            }

            //获取MAM组件
            ModelAttrModifier targetMAM = hit.transform.GetComponent<ModelAttrModifier>();
            if (targetMAM == null)
            {
                return;
            }


            // Editing needs the owning group that carries an id; without one, hint "158" is shown.
            ModelGroupCtl haveIDMGC = targetMAM.modelGroupCtl.GetHaveIDModelGroupCtl();
            if (haveIDMGC == null)
            {
                PopupWindowManage.Instance.HintInfoWindow("158");
                return;
            }

            Vector3 size = Vector3.zero;

            //内抽、外框、叉框、只能加板件编辑工具(正反表面)
            if (haveIDMGC.componentType == ModelClass.ComponentType.外框 || haveIDMGC.componentType == ModelClass.ComponentType.叉框)
            {
                // For 外框 and 叉框, the board facing the hit side must be the only board in that
                // direction; if there are zero or several, hint "158" is shown.
                ModelClass.BoardDirection dir = targetMAM.GetBoardDirection();

                if (haveIDMGC.GetBoardMAMs(dir).Count != 1)
                {
                    PopupWindowManage.Instance.HintInfoWindow("158");
                    return;
                }

                size = FCLComm.GetCPlateSize(targetMAM, dir, haveIDMGC.componentType);
            }
            else
            {
                //加判断当前目标是否可以编辑
                if (!FCLComm.IsCanPlateEdit(new List<ModelGroupCtl>() { haveIDMGC}))
                {
                    PopupWindowManage.Instance.HintInfoWindow("158");
                    return;
                }

                size = FCLComm.GetCPlateSize(targetMAM, ModelClass.BoardDirection.None, haveIDMGC.componentType);
            }

            // The pages, the model camera, camera events, selection and the design canvas are all
            // switched off, so the 3D scene takes no input while the editor is open.
            UIMgr.Instance.HideAllPage();

            //设置相机和相机控制代码不可用
            ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(false);
            ModelViewer.ActivateModelViewer.cameraEvents.enabled = false;
            ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
            UIDesignCtl.Instance.SetCanvasGroupActivate(false);

            //唤起贴图编辑界面
            UIMgr.Instance.Open("PlateEditorView", false, (obj) => {

                //获取原始的横竖板数据
                CPlate originPlateData = targetMAM.GetCPlate();
                // With no CPlate yet, the editor starts from the board's rounded size and texture
                // id; otherwise it starts from the existing plate data.
                if (originPlateData == null)
                {
                    //选中的横板或竖板，无竖板数据且未赋过纹理
                    obj.GetComponent<PlateEditorView>().Init(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y), Mathf.RoundToInt(size.z), (_cp) => {

                        //applyCB

                    }, (_cp) => {

                        //saveCB

                        //设置横板或竖板的板块属性
                        haveIDMGC.SetCPlate(targetMAM, _cp);

                        // On save, the plate is stored on the owning group and an undo step is
                        // recorded. The camera, events, click selection and canvas are then turned
                        // back on, the reverse of what was disabled before the editor opened.
                        RecordUndo();

                        //返回设计界面
                        App.Instance.EnterModelShow(true);
                        UIMgr.Instance.ShowTopHide(true);
                        ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                        ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                        UIDesignCtl.Instance.SetCanvasGroupActivate(true);

                    }, targetMAM.TextrueID);
                }
                else
                {
                    //选中的物体，数据正常，可以读取
                    obj.GetComponent<PlateEditorView>().Init(originPlateData, (_cp) => {

                        //applyCB

                    }, (_cp) => {
                        //saveCB

                        //如果是横板或竖板，那么数据都是一个属性（单独成立的box）
                        haveIDMGC.SetCPlate(targetMAM, _cp);

                        // Same save path as the branch without plate data: store the plate, record
                        // undo, then restore the design view.
                        RecordUndo();

                        //返回设计界面
                        App.Instance.EnterModelShow(true);
                        UIMgr.Instance.ShowTopHide(true);
                        ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                        ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                        UIDesignCtl.Instance.SetCanvasGroupActivate(true);

                    }, targetMAM.TextrueID);
                }
            });
        });
    }

    /// <summary>
    /// 随机UV点击处理
    /// </summary>
    private void DragChangeRandomUV(Vector2 point)
    {
        ModelViewer.ActivateModelViewer.GetCameraRaycast(point, (hit) =>
        {
            if (hit.transform == null)
            {
                return;
            }

            //获取MAM组件
            ModelAttrModifier targetMAM = hit.transform.GetComponent<ModelAttrModifier>();
            if (targetMAM == null)
            {
                return;
            }

            // A hit that belongs to a group works on the group's set of ModelAttrModifiers for the
            // hit, while a hit with no group affects only itself.
            ModelGroupCtl mgc = targetMAM.modelGroupCtl;
            List<ModelAttrModifier> group = new List<ModelAttrModifier>();

            if (mgc != null)
            {
                // A 墙体 group is used as it is; any other group climbs to its owner with an id, and
                // hint "158" is shown if there is none.
                if (mgc.componentType != ModelClass.ComponentType.墙体)
                    mgc = mgc.GetHaveIDModelGroupCtl();
                if (mgc == null)
                {
                    PopupWindowManage.Instance.HintInfoWindow("158");
                    return;
                }

                group = mgc.GetMAMGroup(targetMAM);
            }
            else
            {
                mgc = targetMAM.GetComponentInParent<ModelGroupCtl>();
                group.Add(targetMAM);
            }

            // An undo step is recorded only when FCLComm.ChangeUVRandom reports a change.
            if (FCLComm.ChangeUVRandom(group))
            {
                RecordUndo();
            }
        });
    }

    /// <summary>
    /// UV缩放点击处理
    /// </summary>
    private void DragChangeZoomUV(Vector2 point)
    {
        ModelViewer.ActivateModelViewer.GetCameraRaycast(point, (hit) =>
        {
            if (hit.transform == null)
            {
                return;
            }

            //获取MAM组件
            ModelAttrModifier targetMAM = hit.transform.GetComponent<ModelAttrModifier>();
            if (targetMAM == null)
            {
                return;
            }

            // Same resolution as the random-UV drag, except that the group found here is also
            // passed to FCLComm.ChangUVZoom.
            ModelGroupCtl mgc = targetMAM.modelGroupCtl;
            List<ModelAttrModifier> group = new List<ModelAttrModifier>();

            if (mgc != null)
            {
                if (mgc.componentType != ModelClass.ComponentType.墙体)
                    mgc = mgc.GetHaveIDModelGroupCtl();
                if (mgc == null)
                {
                    PopupWindowManage.Instance.HintInfoWindow("158");
                    return;
                }

                group = mgc.GetMAMGroup(targetMAM);
            }
            else
            {
                // Without a direct group, the nearest ModelGroupCtl up the hierarchy is used, so
                // ChangUVZoom still receives a group.
                mgc = targetMAM.GetComponentInParent<ModelGroupCtl>();
                group.Add(targetMAM);
            }

            if (FCLComm.ChangUVZoom(mgc, group))
            {
                RecordUndo();
            }
        });
    }

    /// <summary>
    /// 随机UV点击处理
    /// </summary>
    private void ChangeRandomUV()
    {
        // The selection-based UV tools do nothing when the selection is empty, and they record
        // undo only when the FCLComm call reports a change.
        if (ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0)
        {
            if (FCLComm.ChangeUVRandom(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
            {
                RecordUndo();
            }
        }
    }

    /// <summary>
    /// UV缩放点击处理
    /// </summary>
    private void ChangeZoomUV()
    {
        if (ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0)
        {
            if (FCLComm.ChangUVZoom(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
            {
                RecordUndo();
            }
        }
    }

    /// <summary>
    /// UV旋转点击处理
    /// </summary>
    private void ChangeUVDegree()
    {
        if (ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0)
        {
            if (FCLComm.ChangUVRotate(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
            {
                RecordUndo();
            }
        }
    }

    /// <summary>
    /// UV旋转点击处理
    /// </summary>
    private void DragChangeUVDegree(Vector2 point)
    {
        ModelViewer.ActivateModelViewer.GetCameraRaycast(point, (hit) =>
        {
            if (hit.transform == null)
            {
                return;
            }

            //获取MAM组件
            ModelAttrModifier targetMAM = hit.transform.GetComponent<ModelAttrModifier>();
            if (targetMAM == null)
            {
                return;
            }

            // Same resolution as the other UV drags, but a hit with no group passes only the hit
            // itself and no group is looked up.
            ModelGroupCtl mgc = targetMAM.modelGroupCtl;
            List<ModelAttrModifier> group = new List<ModelAttrModifier>();

            if (mgc != null)
            {
                if (mgc.componentType != ModelClass.ComponentType.墙体)
                    mgc = mgc.GetHaveIDModelGroupCtl();
                if (mgc == null)
                {
                    PopupWindowManage.Instance.HintInfoWindow("158");
                    return;
                }

                group = mgc.GetMAMGroup(targetMAM);
            }
            else
            {
                group.Add(targetMAM);
            }

            if (FCLComm.ChangUVRotate(group))
            {
                RecordUndo();
            }
        });
    }

    /// <summary>
    /// 初始化区域惯导
    /// </summary>
    public void InitSelectArea()
    {
        // Dissolves the temporary area group. It is switched off, its children move to its parent
        // group, and only then is it deleted, so those children stay in the scene.
        if (selectAreaMGC != null)
        {
            selectAreaMGC.ChangeState(false);

            List<ModelGroupCtl> childs = selectAreaMGC.GetChildsComponent<ModelGroupCtl>();
            foreach(var mgc in childs)
            {
                mgc.ChangeParent(selectAreaMGC, selectAreaMGC.parentModelGroupCtl);
            }
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(selectAreaMGC);

            // The column arks are refreshed after the deletion. The size marks are updated whether
            // or not an area group existed.
            UIDesignCtl.Instance.SetColumnArks();
        }
        SetSizeMark(togSizeMark.isOn);
    }

    /// <summary>
    /// 处理选中的物体是一组物体时（滑轨、移门、移门扇），选择时处理
    /// </summary>
    private void SelectGroup()
    {
        // The extension applies only when at least one selected group is a 移门, 移门框 or 滑轨.
        bool isHaveOther = false;
        foreach (var selectMGC in selectModelGroupCtls)
        {
            if (selectMGC.componentType == ModelClass.ComponentType.移门 || selectMGC.componentType == ModelClass.ComponentType.移门框
                 || selectMGC.componentType == ModelClass.ComponentType.滑轨)
            {
                isHaveOther = true;
                break;
            }
        }

        if (isHaveOther)
        {
            // Only the first selection's column ark is searched, even if the selection spans
            // several arks.
            ModelGroupCtl arkMGC = selectModelGroupCtls[0].GetCoumnArk();
            List<ModelGroupCtl> doorGuideRailMGCs = new List<ModelGroupCtl>();

            //处理滑轨
            List<ModelGroupCtl> guideRails = arkMGC.GetMGCsForChildOnType(ModelClass.ComponentType.滑轨);
            // Every 滑轨 under that ark and every 移门 or 移门框 in its doors that is not already
            // selected is gathered. Because these are passed to the viewer's Select, picking any
            // one member brings the others in.
            if (guideRails.Count > 0)
            {
                foreach (var guideRail in guideRails)
                {
                    if (!selectModelGroupCtls.Contains(guideRail))
                    {
                        doorGuideRailMGCs.Add(guideRail);
                    }
                }
            }


            //处理移门、移门框
            foreach (var doorMGC in arkMGC.doors)
            {
                if (doorMGC.componentType == ModelClass.ComponentType.移门 || doorMGC.componentType == ModelClass.ComponentType.移门框)
                {
                    if (!selectModelGroupCtls.Contains(doorMGC))
                    {
                        doorGuideRailMGCs.Add(doorMGC);
                    }
                }
            }

            if (doorGuideRailMGCs.Count > 0)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Select(doorGuideRailMGCs, true);
            }
        }
    }
}
