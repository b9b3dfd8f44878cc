/*
 * Provides the wooden door editor screen: it builds a door from catalogue parts in the shared
 * model viewer, and lets the user select, replace, delete, resize, retexture and save those parts.
 * Every accepted edit ends in RecordUndo. RecordUndo serialises the whole door from modelFrames
 * into a timestamped JSON file and pushes that file name onto undoManager. Undo and redo pop a
 * name and pass it to Execute, which deletes every model and rebuilds the door from that file.
 * Selection changes arrive through ClickEvt and go to JudgeSelect, which decides which toolbar
 * buttons and which move/zoom gizmo are shown. Part replacement collects the old and new groups in
 * two shared lists, and AddComponentFinish then deletes the old ones, selects the new ones and
 * records one undo step.
 */
using CommFun;
using Config;
using DG.Tweening;
using BelraDor;
using ZalreRen;
using ModelClass;
using SelectControl;
using Data.SpellPlate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.IO;
using UnityEngine.EventSystems;

public class WoodDoorEditView : UIBase
{
    /// <summary>
    /// Singleton reference set in Awake and cleared in OnDestroy.
    /// </summary>
    public static WoodDoorEditView Instance;
    /// <summary>
    /// Door size in millimetres, static so it is shared by every instance. Init copies it from the
    /// loaded frame, the Set* input handlers overwrite it, and it is used to refill the three size
    /// inputs.
    /// </summary>
    public static int currentWidth = 800, currentHeight = 2000, currentDepth = 33;

    [Header("菜单栏1")]
    public Toggle togModel;
    public Toggle togTexture;
    public Toggle togMaterial;
    public ModelSelectView modelSelectView;
    public Toggle togFrame;
    public Toggle togJCComponent;
    public Toggle togFJ;
    public ComponentListView componentList;
    public Button btnSaveScheme, btnSaveAsScheme;
    public Button returnBtn;//返回

    [Header("工具栏")]
    public Button btnUndo;//撤销
    public Button btnReverse;//还原
    public Toggle togOpenDoor;//开关门
    public Button btnSameStyle;//同类替换
    public Button btnRest;//重置视图
    public Button btnEdit;//编辑贴皮
    public Button btnDelete;//删除组件

    /// <summary>
    /// Serialised form of the door as of the last RecordUndo or Execute; its componentIDs and
    /// textureIDs drive the "currently used" markers in the component list.
    /// </summary>
    public ModelClass.ModelEdit currentDoor = new ModelClass.ModelEdit();
    /// <summary>
    /// Holds only undo file names, not door data; each name is resolved against ConfigInfo.UndoPath
    /// when it is undone or redone.
    /// </summary>
    public UndoManager<string> undoManager = new UndoManager<string>();
    public List<Config.Catalogue> slidingDoorCatalogues = new List<Config.Catalogue>();


    /// <summary>
    /// Refreshed from the model controller on every selection change. Callers read index 0 as the
    /// primary target, so they check Count first.
    /// </summary>
    [HideInInspector]
    public List<ModelGroupCtl> selectModelGroupCtls = new List<ModelGroupCtl>();
    /// <summary>
    /// True while Execute rebuilds the door from an undo file, so that RecordUndo ignores the edits
    /// the rebuild itself triggers; it is cleared only in the rebuild callback.
    /// </summary>
    public bool isExecute;
    /// <summary>
    /// Groups to select once AddComponentFinish runs; filled by SameStyle.
    /// </summary>
    List<ModelGroupCtl> willBeSelectModelGroupCtl = new List<ModelGroupCtl>();//将被选择的组件
    /// <summary>
    /// Groups that AddComponentFinish deletes after their replacements exist. Both add paths clear
    /// this list before filling it.
    /// </summary>
    List<ModelGroupCtl> willBeDeleteModelGroupCtl = new List<ModelGroupCtl>();//将被删除的组件

    List<ModelClass.ComponentType> types_V = new List<ModelClass.ComponentType>();
    List<ModelClass.ComponentType> types_H = new List<ModelClass.ComponentType>();

    public InputField inputShapeName, inputWidth, inputHeight, inputDepth;

    public Config.Catalogue currCatalogue;

    /// <summary>
    /// Root group of the current door (the complete door set), or null before any door is loaded.
    /// Every size, save and add operation starts from it.
    /// </summary>
    [HideInInspector]
    public ModelGroupCtl modelFrames;//门框及门套

    public Button btnRotateUV;
    public UIDragCtl dragChangeUV;
    public Button btnZoomUV;
    public UIDragCtl dragZoomUV;
    [Header("模型管理")]
    public RectTransform rectModelSelectWindow;
    public BasicComponent config;
    public RectTransform rectSaveWindow;

    /// <summary>
    /// Re-entrancy guard: while true, the open-door toggle listener and the move/zoom gizmo
    /// callbacks return without acting, so changes made by code are not treated as user input.
    /// </summary>
    [HideInInspector]
    public bool isSet;
    /// <summary>
    /// Set by OnChangeV so that closing the gizmo records exactly one undo step for the whole drag
    /// rather than one per frame.
    /// </summary>
    private bool isDrag;
    private bool isCloseFullScreen = false;

    /// <summary>
    /// Receives currentDoor each time it is rebuilt by RecordUndo or Execute.
    /// </summary>
    public Action<ModelClass.ModelEdit> ChangeDoorComponent;//改变门信息（保存设计方案时调用）

    /// <summary>
    /// Temporary selection-area group from SelectArea; while it exists RecordUndo skips recording,
    /// and InitSelectArea moves its children back out before deleting it.
    /// </summary>
    ModelGroupCtl selectAreaMGC;
    /// <summary>
    /// Groups that FCLComm reports as moving with the gizmo target; passed along on each resize so
    /// they follow, and null when no gizmo is active.
    /// </summary>
    List<ModelGroupCtl> linkageMGCs;//联动的组件

    /// <summary>
    /// Wires every button, toggle, drag handle and input field once; the save buttons start
    /// disabled and Init enables them once a door frame exists.
    /// </summary>
    public void Awake()
    {
        App.Instance.EnterModelShow(true);

        Instance = this;
        types_V.Add(ModelClass.ComponentType.横条);
        types_H.Add(ModelClass.ComponentType.竖条);
        // Subscribes to selection changes of the shared viewer; OnDestroy removes this handler.
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += ClickEvt;
        RootManager.Instance.SetEventsCameras(1);
        ModelViewer.ActivateModelViewer.SetCameraEvents(true);
        btnDelete.gameObject.SetActive(false);
        btnDelete.onClick.AddListener(DeleteComponent);
        btnEdit.gameObject.SetActive(false);
        btnEdit.onClick.AddListener(EditComponent);

        btnRest.onClick.AddListener(Rest);
        returnBtn.onClick.AddListener(Return);

        // isSet lets AddComponent switch the toggle off without running this handler, so it can
        // close the door immediately instead.
        togOpenDoor.onValueChanged.AddListener((isOK) =>
        {
            if (isSet)
            {
                return;
            }
            OpenDoor(isOK);
        });

        // Enables multiple selection (AllowSelectionCount -1) and runs JudgeSelect once with the
        // empty initial selection to hide the selection-dependent buttons.
        MultiSelect(true);


        btnUndo.onClick.AddListener(Undo);
        btnReverse.onClick.AddListener(ReverseUndo);

        #region 功能面板

        #region 模型管理
        togModel.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                if (currentDoor != null)
                {
                    componentList.AddCurrentUsed(currentDoor.componentIDs);
                }
            }
            ModelFun(isOn);
        });

        #endregion

        /// <summary>
        /// 面料管理
        /// </summary>
        #region 面料管理

        togTexture.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                if (currentDoor != null)
                {
                    componentList.AddCurrentUsed(currentDoor.textureIDs);
                }
            }
            TextureFun(isOn);
        });

        #endregion

        /// <summary>
        /// 材料管理
        /// </summary>
        #region 材料管理

        togMaterial.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                if (currentDoor != null)
                {
                    componentList.AddCurrentUsed(null);
                }
            }
            MaterialFun(isOn);
        });



        #endregion

        #endregion


        // Disabled until Init finds a loaded frame, since _SaveScheme returns early without one.
        btnSaveAsScheme.interactable = false;

        btnSaveScheme.interactable = false;
        btnSaveScheme.onClick.AddListener(SaveScheme);
        btnSaveAsScheme.onClick.AddListener(SaveAsScheme);
        btnSameStyle.onClick.AddListener(SameStyle);


        #region 旋转按钮
        btnRotateUV.onClick.AddListener(() =>
        {
            ChangeUVDegree();
        });


        if (dragChangeUV != null)
        {
            dragChangeUV.Init((point) =>
            {
                DragChangeUVDegree(point);
            }, null);
        }

        btnRotateUV.gameObject.SetActive(true);
        #endregion


        #region 缩放按钮

        btnZoomUV.onClick.AddListener(() =>
        {
            ChangeZoomUV();
        });


        if (dragZoomUV != null)
        {
            dragZoomUV.Init((point) =>
            {
                DragChangeZoomUV(point);
            }, null);
        }

        btnZoomUV.gameObject.SetActive(true);


        #endregion
        #region 输入尺寸
        inputWidth.onEndEdit.AddListener(SetWidth);
        inputHeight.onEndEdit.AddListener(SetHeight);
        inputDepth.onEndEdit.AddListener(SetDepth);
        #endregion


        // Both history buttons start disabled; from then on the undo manager's state callbacks set
        // by InitUndoManager keep them in step.
        btnUndo.interactable = false;
        btnReverse.interactable = false;
        InitUndoManager();
    }

    /// <summary>
    /// Re-runs each tab handler with its current toggle state so the component list matches
    /// whichever tab is on, then refills the size inputs from the static dimensions.
    /// </summary>
    public override void OnOpen()
    {
        ModelFun(togModel.isOn);
        TextureFun(togTexture.isOn);
        MaterialFun(togMaterial.isOn);
        if (UIDesignCtl.Instance != null)
        {
            UIDesignCtl.Instance.Init();
        }


        inputWidth.text = currentWidth.ToString();
        inputHeight.text = currentHeight.ToString();
        inputDepth.text = currentDepth.ToString();

    }

    /// <summary>
    /// Clears the selection first so no gizmo stays on a part that is about to move, then passes
    /// only the door frame to FCLComm.OpenDoor. FCLComm.IsAnimation turns on at once when opening
    /// and turns off two seconds after closing, on a DOTween delayed call that ignores time scale.
    /// </summary>
    void OpenDoor(bool isOpen, bool immediately = false)
    {
        if (isOpen)
        {
            FCLComm.IsAnimation = true;
        }
        else
        {
            DOVirtual.DelayedCall(2, () =>
            {
                FCLComm.IsAnimation = false;
            }, true);


        }
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        JudgeSelect();
        List<ModelGroupCtl> doors = new List<ModelGroupCtl>();
        if (modelFrames != null)
        {
            doors.Add(modelFrames);
        }
        FCLComm.OpenDoor(doors, isOpen, immediately, 1);
    }

    /// <summary>
    /// Fills the component list with the texture catalogue; clicks go to AddComponent and drops
    /// onto the model go to DragAddComponent.
    /// </summary>
    private void TextureFun(bool arg0)
    {
        if (arg0)
        {
            componentList.Init(ConfigDataManger.Instance.textureCatalogue, AddComponent, null, DragAddComponent);
        }
    }

    /// <summary>
    /// Same as TextureFun but with the material dictionary, so clicks and drops arrive as material
    /// changes.
    /// </summary>
    private void MaterialFun(bool arg0)
    {
        if (arg0)
        {
            componentList.Init(ConfigDataManger.Instance.dicMaterialInfo, AddComponent, null, DragAddComponent);
        }
    }

    /// <summary>
    /// When on, closes the model selector and lists the frame, core, lock and eyebrow wood-door
    /// catalogues in that order, with no drag handler. When off, reopens the selector. The
    /// selection window rect always follows the toggle.
    /// </summary>
    private void ModelFun(bool arg0)
    {
        if (arg0)
        {
            modelSelectView.Close();
            List<Catalogue> catalogues = new List<Catalogue>();
            catalogues.AddRange(ConfigDataManger.Instance.frame_WoodDoor);
            catalogues.AddRange(ConfigDataManger.Instance.core_WoodDoor);
            catalogues.AddRange(ConfigDataManger.Instance.lock_WoodDoor);
            catalogues.AddRange(ConfigDataManger.Instance.eyebrow_WoodDoor);
            componentList.Init(catalogues, AddComponent);
        }
        else if (modelSelectView != null)
        {
            modelSelectView.Open(true, true);
        }
        rectModelSelectWindow.gameObject.SetActive(arg0);
    }
    /// <summary>
    /// Copies the first selected part onto every other selected part. The first part is serialised
    /// once, and for each other part that data is given the target's position, rotation, size and a
    /// new name, a copy is added under the first part's parent, and the target is queued for
    /// deletion. With 3 selected, 2 copies are made and the second callback reaches count 2 (= 3 -
    /// 1), which triggers AddComponentFinish.
    /// </summary>
    public void SameStyle()
    {
        if (selectModelGroupCtls.Count < 2)
        {
            return;
        }
        willBeSelectModelGroupCtl.Clear();
        willBeDeleteModelGroupCtl.Clear();
        List<ModelGroupCtl> selects = new List<ModelGroupCtl>();
        selects.AddRange(selectModelGroupCtls);
        // The source part stays selected after the swap, together with every copy that is created.
        willBeSelectModelGroupCtl.Add(selects[0]);
        int count = 0;
        ModelClass.ComponentModel component = ModelConvertJson.ConvertComponent(selects[0]);
        for (int i = 1; i < selects.Count; i++)
        {
            ModelGroupCtl selected = selects[i];
            component.SetPos(selected.GetLP);
            component.SetRot(selected.LocalEulerAngles);
            component.SetSize(selected.GetSize);
            component.name = selected.componentType.ToString() + "_" + CommFuns.GetStringForTimeForMS();
            willBeDeleteModelGroupCtl.Add(selects[i]);
            // Runs asynchronously; count goes up for each callback, whether or not a group came
            // back.
            FCLComm.AddComponent(selects[0].component, selects[0].parentModelGroupCtl, (mgc) =>
            {
                count++;
                if (mgc != null)
                {
                    willBeSelectModelGroupCtl.Add(mgc);
                    // Mirror state is not part of the serialised data, so each copy is flipped on
                    // X and Y until it matches the part it replaces.
                    if (selected.mirrorXValue != mgc.mirrorXValue)
                    {
                        mgc.SetXMirror(-1);
                    }
                    if (selected.mirrorYValue != mgc.mirrorYValue)
                    {
                        mgc.SetYMirror(-1);
                    }

                    if (count == selects.Count - 1)
                    {
                        AddComponentFinish();
                    }
                }
            }, component);
        }
    }

    #region 重做
    /// <summary>
    /// Deletes the undo folder and the exported undo JSON from disk and then empties the in-memory
    /// stacks, so no stale file names can point at deleted files.
    /// </summary>
    public void ClearUndoManager()
    {
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath));
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.Undojson));
        undoManager.Clear();
    }
    /// <summary>
    /// Routes the manager's availability changes to the Undo and Redo buttons' interactable state.
    /// </summary>
    void InitUndoManager()
    {
        undoManager.UndoStateChanged = UndoStateChanged;
        undoManager.ReverseUndoStateChanged = ReverseUndoStateChanged;

    }

    /// <summary>
    /// 加载导出的撤销记录
    /// </summary>
    /// <param name="files"></param>
    public void InitUndoManager(FileInfo[] files)
    {
        if (undoManager == null)
        {
            undoManager = new UndoManager<string>();
        }
        // Pushes names in array order, so the last file in the array becomes the first one undone;
        // the files themselves are not read here.
        foreach (FileInfo node in files)
        {
            undoManager.Push(node.Name);
        }
    }


    void ReverseUndoStateChanged(bool obj)
    {
        btnReverse.interactable = obj;
    }

    void UndoStateChanged(bool obj)
    {
        btnUndo.interactable = obj;
    }

    /// <summary>
    /// Steps back one undo entry and rebuilds the door from the file name returned. An empty or
    /// null name means there is nothing to undo.
    /// </summary>
    void Undo()
    {
        string ID = undoManager?.Undo();
        Debug.Log("Undo path=" + ID);
        if (!string.IsNullOrEmpty(ID))
        {
            Execute(ID);
        }
    }


    void ReverseUndo()
    {
        string ID = undoManager?.ReverseUndo();
        if (!string.IsNullOrEmpty(ID))
        {
            Execute(ID);
        }
    }

    /// <summary>
    /// Rebuilds the door from one undo file. It clears the selection, deletes every model,
    /// deserialises the ModelEdit, notifies listeners, then converts only componentModels[0] (the
    /// frame with its children) under the model parent. When conversion finishes it restores
    /// modelFrames, refreshes the UI, re-arms the door animation and updates the used-component
    /// markers.
    /// </summary>
    public void Execute(string path, bool isInit = false)
    {

        isExecute = true;
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();
        // The path is relative to ConfigInfo.UndoPath, matching how RecordUndo saves, for example
        // "<UndoPath>/<timestamp>.json".
        currentDoor = JsonHelper.ConvertClass<ModelClass.ModelEdit>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath + "/" + path)));
        ChangeDoorComponent?.Invoke(currentDoor);
        // With no component models nothing is rebuilt, so isExecute stays true.
        if (currentDoor.componentModels.Count>0)
        {
            JsonConvertModel.Instance.JsonConvertComponentModel(currentDoor.componentModels[0], ModelViewer.ActivateModelViewer.modelParent, null, true, (_modelGrouCtl) =>
            {
                if (_modelGrouCtl == null)
                {
                    return;
                }
                modelFrames = _modelGrouCtl;
                Init();
                isExecute = false;
                FCLComm.InitWoodDoorAnimation(modelFrames);
                EndOperation(currentDoor);
            });
        }
    }


    /// <summary>
    /// Takes a snapshot of the current door as one undo step. It is skipped during an Execute
    /// rebuild, when no undo manager exists, while a selection-area group exists, or when no frame
    /// is loaded.
    /// </summary>
    public void RecordUndo()
    {
        if (isExecute)
        {
            return;
        }
        if (undoManager == null)
        {
            Debug.LogError("未初始化！");
            return;
        }

        if (selectAreaMGC != null)
        {
            return;
        }


        if (modelFrames == null)
        {
            return;
        }
        // Serialises the whole frame hierarchy into a ModelEdit; the 9 and true are passed to
        // ModelConvertJson unchanged.
        currentDoor = ModelConvertJson.ConvertModelEdit(modelFrames, 9, true);
        if (ChangeDoorComponent != null)
        {
            ChangeDoorComponent(currentDoor);
        }


        string jsonStr = JsonHelper.ConvertJson<ModelClass.ModelEdit>(currentDoor);

        // The file name is a millisecond timestamp plus ".json". The same name is the key pushed
        // to undoManager and later joined with UndoPath by Execute.
        string time = CommFuns.GetStringForTimeForMS() + ".json";
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath + "/" + time), jsonStr);
        Debug.Log("保存撤销步骤！！" + time);

        // A new edit invalidates the redo branch: each pending redo name is popped and its file is
        // deleted before the new step is pushed.
        while (undoManager.reverseStack.Count > 0)
        {
            var node = undoManager.reverseStack.Pop();
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath + "/" + node));
        }
        undoManager.Push(time);
        EndOperation(currentDoor);

    }

    /// <summary>
    /// Refreshes the component list's "currently used" markers with IDs from the door: component
    /// IDs on the model tab, texture IDs on the texture tab, and none otherwise. It also passes the
    /// component IDs to DataPool.Clear and re-renders the reflection probe.
    /// </summary>
    private void EndOperation(ModelEdit door)
    {
        DataPool.Instance.Clear(door.componentIDs);
        if (togModel.isOn)
        {
            componentList.AddCurrentUsed(door.componentIDs);
        }
        else if (togTexture.isOn)
        {
            componentList.AddCurrentUsed(door.textureIDs);
        }
        else
        {
            componentList.AddCurrentUsed(null);
        }
        QualityManage.Instance.RenderProbe();
    }

    #endregion

    /// <summary>
    /// Copies the frame's zoom width, height and thickness into the static dimensions, shows the
    /// frame's catalogue name if its local config is found, hides the save window, refreshes the
    /// inputs, refocuses the camera and enables saving only when a frame exists.
    /// </summary>
    public void Init()
    {
        if (this.modelFrames != null)
        {
            currentWidth = modelFrames.zoomWidth;
            currentHeight = modelFrames.zoomHigh;
            currentDepth = modelFrames.zoomThick;
            BasicComponent basieComponentTable = ConfigDataManger.Instance.GetLocalComponentDicForID(modelFrames.componentId);
            if (basieComponentTable != null)
            {
                inputShapeName.text = basieComponentTable.name;
            }
        }
        RootManager.Instance.SetEventsCameras(1);
        rectSaveWindow.gameObject.SetActive(false);
        InitInfo();
        SetCamera();
        btnSaveAsScheme.interactable = modelFrames != null;
        btnSaveScheme.interactable = modelFrames != null;
    }


    public void SetCamera()
    {
        ModelViewer.ActivateModelViewer.CameraFocus();
    }

    /// <summary>
    /// 初始化信息（左下角）
    /// </summary>
    public void InitInfo()
    {
        inputWidth.text = currentWidth.ToString();
        inputHeight.text = currentHeight.ToString();
        inputDepth.text = currentDepth.ToString();

    }

    /// <summary>
    /// Ignores the event arguments and reads the full selection from the model controller, so
    /// selectModelGroupCtls always mirrors the viewer.
    /// </summary>
    void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        selectModelGroupCtls = ModelViewer.ActivateModelViewer.modelCtrl.GetSelectedModelGroups();
        JudgeSelect();
    }

    /// <summary>
    /// 判断选择数量
    /// </summary>
    public void JudgeSelect()
    {
        // With nothing selected, any selection-area group is first dissolved back into its parent
        // and a step recorded. Then the selection-only buttons are hidden and the move/zoom gizmo
        // is closed, which records a pending drag.
        if (selectModelGroupCtls.Count == 0)
        {
            if (selectAreaMGC != null)
            {
                InitSelectArea();
                RecordUndo();
            }

            btnSameStyle.gameObject.SetActive(false);
            btnDelete.gameObject.SetActive(false);
            RootManager.Instance.SetEventsCameras(1);
            InitMoveAndZoom();
            List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
            if (modelFrames != null)
            {
                mgcs.Add(modelFrames);
            }

            btnEdit.gameObject.SetActive(false);
            return;
        }

        else if (selectModelGroupCtls.Count == 1)
        {
            // For a single selection the gizmo is offered only for a door lock that FCLComm allows
            // to move and zoom; any other part closes it.
            btnSameStyle.gameObject.SetActive(false);
            if (FCLComm.CanMoveAndZoom(selectModelGroupCtls[0]))
            {
                if (selectModelGroupCtls[0].componentType == ComponentType.门锁)
                {
                    InitMoveAndZoom(selectModelGroupCtls[0]);
                }
                else
                {
                    InitMoveAndZoom();
                }
            }
            // The edit-veneer button appears only when FCLComm says the selection can be
            // plate-edited.
            btnEdit.gameObject.SetActive(FCLComm.IsCanPlateEdit(selectModelGroupCtls));
        }
        else
        {
            // With two or more parts selected, same-style replacement is offered when FCLComm
            // allows it, and the gizmo is closed because it only handles one target.
            btnSameStyle.gameObject.SetActive(FCLComm.CanSameStyle(selectModelGroupCtls));
            btnEdit.gameObject.SetActive(false);
            InitMoveAndZoom();
        }
        // Only reached with at least one selection. Delete is hidden when the first selected part
        // is the whole door set, so the root frame cannot be deleted this way.
        if (selectModelGroupCtls[0].componentType == ComponentType.套装门)
        {
            btnDelete.gameObject.SetActive(false);
        }
        else
        {
            btnDelete.gameObject.SetActive(true);
        }
    }


    private void Rest()
    {
        ModelViewer.ActivateModelViewer.CameraFocus();
    }


    /// <summary>
    /// Flips each selected part on X, then rebuilds the gizmo for the first part under isSet so its
    /// new bounds do not feed back as a resize, and records one undo step.
    /// </summary>
    void MirrorXFun()
    {
        if (selectModelGroupCtls.Count == 0)
        {
            return;
        }
        foreach (ModelGroupCtl node in selectModelGroupCtls)
        {
            node.SetXMirror(-1);
        }
        SetMoveAndZoom();
        RecordUndo();
    }

    /// <summary>
    /// Same as MirrorXFun, but flips on the Y axis.
    /// </summary>
    void MirrorYFun()
    {
        if (selectModelGroupCtls.Count == 0)
        {
            return;
        }
        foreach (ModelGroupCtl node in selectModelGroupCtls)
        {
            node.SetYMirror(-1);
        }
        SetMoveAndZoom();
        RecordUndo();
    }

    /// <summary>
    /// Opens the veneer editor for the first plate-editable part of the first selected group. The
    /// 3D view, its camera events and model selection are disabled while the editor is open. Both
    /// result callbacks save the plate data on the part, restore the view and record an undo step.
    /// </summary>
    public void EditComponent()
    {
        if (selectModelGroupCtls == null)
        {
            return;
        }
        if (selectModelGroupCtls.Count == 0)
        {
            return;
        }
        // The viewer is hidden before the editor opens; it is restored only in the result
        // callbacks.
        UIMgr.Instance.HideAllPage();
        ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(false);
        ModelViewer.ActivateModelViewer.modelParent.gameObject.SetActive(false);
        ModelViewer.ActivateModelViewer.cameraEvents.enabled = false;
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
        UIDesignCtl.Instance.SetCanvasGroupActivate(false);

        UIMgr.Instance.Open("EditorView", false, (UnityEngine.GameObject obj) =>
        {
            // Evaluated only after EditorView has opened; if no editable part is found, the viewer
            // stays hidden.
            ModelAttrModifier targetMAM = selectModelGroupCtls[0].GetCanPlateEditor()?.FirstOrDefault();
            if (targetMAM == null)
            {
                return;
            }
            // A part without plate data opens the editor from its texture, material and zoom size;
            // a part with plate data opens the editor from that data.
            CSpellPlate SpellPlate = targetMAM?.GetCSpellPlate();
            if (SpellPlate == null)
            {
                EditorView editView = obj.GetComponent<EditorView>();
                if (editView != null)
                {
                    editView.ActionOnUIClose = () =>
                    {

                    };
                    editView.InitSpellPlate(targetMAM.TextrueID, targetMAM.MaterName, targetMAM.zoomWidth, targetMAM.zoomHigh, targetMAM.zoomThick, null, (data) =>
                    {
                        if (ModelViewer.ActivateModelViewer != null && UIMgr.Instance != null)
                        {
                            targetMAM.SetCSpellPlate(data);
                            UIMgr.Instance.ShowTopHide(true);
                            App.Instance.EnterModelShow(true);
                            ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                            ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                            ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                            ModelViewer.ActivateModelViewer.modelParent.gameObject.SetActive(true);
                            UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                            // Only this branch clears the selection before recording, so the
                            // selection does not open a gizmo on a part that was just edited.
                            ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
                            RecordUndo();
                        }
                    }, EditorWhereInType.e_choose_editr);
                }
            }
            else
            {
                EditorView editView = obj.GetComponent<EditorView>();
                if (editView != null)
                {
                    editView.ActionOnUIClose = () =>
                    {

                    };
                    editView.InitSpellPlate(SpellPlate, null, (data) =>
                    {
                        if (ModelViewer.ActivateModelViewer != null && UIMgr.Instance != null)
                        {
                            targetMAM.SetCSpellPlate(data);
                            App.Instance.EnterModelShow(true);
                            UIMgr.Instance.ShowTopHide(true);
                            App.Instance.EnterModelShow(true);
                            ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                            ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                            ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                            ModelViewer.ActivateModelViewer.modelParent.gameObject.SetActive(true);
                            UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                            RecordUndo();
                        }
                    }, EditorWhereInType.e_choose_editr);
                }
            }
        });
    }



    /// <summary>
    /// 删除组件
    /// </summary>
    public void DeleteComponent()
    {
        // Deletes the selected parts and records one undo step.
        if (selectModelGroupCtls == null)
        {
            return;
        }
        if (selectModelGroupCtls.Count == 0)
        {
            return;
        }
        List<ModelGroupCtl> willDelecteMGCs = new List<ModelGroupCtl>();
        willDelecteMGCs.AddRange(selectModelGroupCtls);
        bool isHave = false;
        foreach (ModelGroupCtl mgc in selectModelGroupCtls)
        {
            // Selecting any door header makes the deletion include every header under the frame
            // and clears the door cover setting.
            if (mgc.componentType == ModelClass.ComponentType.门楣)
            {
                isHave = true;
                break;
            }
        }
        if (isHave)
        {
            if (modelFrames != null)
            {
                // Duplicates are skipped because the selected headers are already in the list.
                List<ModelGroupCtl> limnelMGCs = modelFrames.GetMGCsForChildOnType(ComponentType.门楣, true, false);
                foreach (ModelGroupCtl mgc in limnelMGCs)
                {
                    if (!willDelecteMGCs.Contains(mgc))
                    {
                        willDelecteMGCs.Add(mgc);
                    }
                }
            }

            // Called with the frame even when modelFrames is null; FCLComm receives 0 and
            // DirectionWorld.None.
            FCLComm.SetDoorCover(modelFrames, 0, DirectionWorld.None);
        }

        // Works from a copy taken before deletion, so clearing selectModelGroupCtls afterwards
        // does not affect it.
        DeleteComponent(willDelecteMGCs);
        selectModelGroupCtls.Clear();

        RootManager.Instance.SetEventsCameras(1);

        RecordUndo();
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="mgc"></param>
    void DeleteComponent(ModelGroupCtl mgc)
    {
        if (mgc == null)
        {
            return;
        }
        // Child groups are deleted depth-first before their parent, so every descendant is removed
        // through the model controller as well.
        List<ModelGroupCtl> ms = mgc.GetChildsComponent<ModelGroupCtl>(true, true);
        if (ms.Count > 0)
        {
            foreach (ModelGroupCtl node in ms)
            {
                DeleteComponent(node);
            }
        }
        if (mgc != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(mgc);
        }

    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="listMGCs"></param>
    void DeleteComponent(List<ModelGroupCtl> listMGCs)
    {
        if (listMGCs.Count <= 0)
        {
            return;
        }

        // Walks backwards, so the last listed group is deleted first.
        for (int i = listMGCs.Count - 1; i >= 0; i--)
        {
            if (listMGCs[i] != null)
            {
                // A selection-area group has its children moved back to its parent before it is
                // deleted, so deleting the area does not also delete the parts it wrapped.
                if (listMGCs[i].componentType == ComponentType.选框)
                {
                    InitSelectArea();
                }
                DeleteComponent(listMGCs[i]);
            }
        }
    }

    /// <summary>
    /// Moves each direct child of the selection area to the area's own parent, then deletes the
    /// area group. selectAreaMGC itself is not reset here.
    /// </summary>
    void InitSelectArea()
    {
        if (selectAreaMGC != null)
        {
            List<ModelGroupCtl> children = selectAreaMGC.GetChildsComponent<ModelGroupCtl>(false);
            foreach (ModelGroupCtl child in children)
            {
                child.ChangeParent(selectAreaMGC, selectAreaMGC.parentModelGroupCtl);
            }
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(selectAreaMGC);
        }
    }

    /// <summary>
    /// Builds or reuses a group around the current selection, selects it exclusively, then adds the
    /// individual parts to the selection without clearing it.
    /// </summary>
    void SelectArea()
    {
        if (selectModelGroupCtls.Count < 1)
        {
            return;
        }
        List<ModelGroupCtl> selects = selectModelGroupCtls;
        selectAreaMGC = FCLComm.GetSelectAreaMGC(selectModelGroupCtls, selectAreaMGC);
        ModelViewer.ActivateModelViewer.modelCtrl.Select(selectAreaMGC, true);
        //添加到选中组里
        ModelViewer.ActivateModelViewer.modelCtrl.Select(selects, false);
    }


    /// <summary>
    /// 多选
    /// </summary>
    /// <param name="arg0"></param>
    void MultiSelect(bool arg0)
    {

        // AllowSelectionCount is set to -1 when multiple selection is on and to 1 when it is off;
        // JudgeSelect then re-evaluates the buttons for the new mode.
        if (arg0)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = -1;
        }
        else
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = 1;
        }
        JudgeSelect();
    }


    /// <summary>
    /// 修改厚度
    /// </summary>
    /// <param name="arg0"></param>
    private void SetDepth(string arg0)
    {
        // CommFuns.InputValueRange gets the text with 9, 50 and 32. The value it returns is
        // written back to the field, stored and applied to the frame together with the current
        // width and height, so the field always shows the value actually used.
        int value = CommFuns.InputValueRange(arg0, 9, 50, 32);
        inputDepth.text = value.ToString();
        currentDepth = value;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentDepth), false, true);
        }
        InitInfo();
        SetCamera();
        RecordUndo();
    }
    /// <summary>
    /// 修改高度
    /// </summary>
    /// <param name="arg0"></param>
    private void SetHeight(string arg0)
    {
        // Height uses 300, 3000 and 2100 with the same InputValueRange pattern.
        int value = CommFuns.InputValueRange(arg0, 300, 3000, 2100);
        inputHeight.text = value.ToString();
        currentHeight = value;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentDepth), false, true);
            // Keeps the frame's centre at half its height in metres: 2100 mm gives 2100 / 2000 =
            // 1.05 units up, so the door's bottom stays at the origin.
            modelFrames.SetPosition(Vector3.up * currentHeight / 2000);
        }
        InitInfo();
        SetCamera();
        RecordUndo();
    }
    /// <summary>
    /// 修改宽度
    /// </summary>
    /// <param name="arg0"></param>
    private void SetWidth(string arg0)
    {
        // Width uses 100, 3000 and 800; width changes do not move the frame.
        int value = CommFuns.InputValueRange(arg0, 100, 3000, 800);
        inputWidth.text = value.ToString();
        currentWidth = value;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentDepth), false, true);
        }
        InitInfo();
        SetCamera();
        RecordUndo();
    }

    /// <summary>
    /// Refreshes the model list when this category toggle turns on while the model tab is active;
    /// SelectJCComponent and SelectFJ below do the same.
    /// </summary>
    void SelectFrame(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }
        }
    }
    void SelectJCComponent(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }
        }
    }
    void SelectFJ(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }
        }
    }

    /// <summary>
    /// 删除芯板
    /// </summary>
    void DeleteXinBan()
    {
        // Removes every core panel under the frame. OnChangeV calls this before resizing a
        // horizontal or vertical bar.
        if (modelFrames != null)
        {
            List<ModelGroupCtl> xbs = modelFrames.GetMGCsForChildOnType(ComponentType.芯板, true, false);
            DeleteComponent(xbs);
        }
    }

    #region 企业方案初始化
    /// <summary>
    /// Loads a saved wood door design. It stores its config and catalogue, clears the viewer, reads
    /// the JSON from the component's local path and rebuilds componentModels[0] behind a loading
    /// view. Then it calls Init and AddComponentFinish, which arms the animation and records the
    /// first undo step.
    /// </summary>
    public void AddWoodDoorDesign(BasicComponent _config)
    {
        config = _config;
        currCatalogue = config.GetCatalogue();

        ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();
        RootManager.Instance.SetEventsCameras(1);
        // A missing or empty file skips the rebuild, which leaves the viewer empty.
        ModelClass.ModelEdit door = JsonHelper.ConvertClass<ModelClass.ModelEdit>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(config))));
        if (door != null && door.componentModels.Count > 0)
        {
            UIMgr.Instance.Open("LoadingView");
            JsonConvertModel.Instance.JsonConvertComponentModel(door.componentModels[0], ModelViewer.ActivateModelViewer.modelParent, null, true, (_modelGrouCtl) =>
            {
                UIMgr.Instance.Close("LoadingView");
                if (_modelGrouCtl == null)
                {
                    return;
                }
                modelFrames = _modelGrouCtl;
                Init();
                AddComponentFinish();
            });

        }
    }
    #endregion

    #region 拖拽添加 
    /// <summary>
    /// Handles a catalogue item dropped on the 3D view. It raycasts at the drop point, finds the
    /// hit part and widens it to the part group of the nearest group that has an ID. Then it
    /// applies a texture or a material to that group and records undo only if FCLComm reports a
    /// change. Other classify types do nothing.
    /// </summary>
    void DragAddComponent(BasicComponent compontentConfig, ModelClass.ClassifyType classifyType, Vector2 arg3, Vector3? size = null)
    {
        ModelViewer.ActivateModelViewer.GetCameraRaycast(arg3, (RaycastHit hit) =>
        {
            if (hit.transform == null)
            {
                return;
            }
            ModelAttrModifier mam = hit.transform.GetComponent<ModelAttrModifier>();
            if (mam == null)
            {
                return;
            }
            List<ModelAttrModifier> selectMams = new List<ModelAttrModifier>();
            // Without such a group only the hit part is changed.
            ModelGroupCtl mgc = mam.modelGroupCtl?.GetHaveIDModelGroupCtl();
            if (mgc != null)
            {
                selectMams = mgc.GetMAMGroup(mam);
            }
            else
            {
                selectMams.Add(mam);
            }
            switch (classifyType)
            {
                case ModelClass.ClassifyType.纹理:

                    // Texture loading is asynchronous; only the first returned texture is applied.
                    MaterialManager.Instance.GetTexture2D(compontentConfig.id, (tex) =>
                    {
                        if (tex != null && tex.Count > 0)
                        {
                            if (FCLComm.ChangTexture(tex[0], compontentConfig, selectMams))
                            {
                                RecordUndo();
                            }
                        }
                    });
                    break;
                case ModelClass.ClassifyType.材质:
                    if (FCLComm.ChangMaterials(compontentConfig, selectMams))
                    {
                        RecordUndo();
                    }

                    break;


            }

        });
    }
    #endregion

    #region 添加组件
    /// <summary>
    /// Handles a click in the component list. A texture or material is applied to the current
    /// viewer selection, and a model is added or replaced through AddModel.
    /// </summary>
    public void AddComponent(BasicComponent compontentConfig, ModelClass.ClassifyType classify, Vector3? size)
    {
        // An open door is closed immediately before any change. isSet hides the toggle change from
        // its listener, which would otherwise start the animated close.
        if (togOpenDoor.isOn)
        {
            isSet = true;
            togOpenDoor.isOn = false;
            isSet = false;
            OpenDoor(false, true);
        }
        switch (classify)
        {
            case ModelClass.ClassifyType.纹理:
                MaterialManager.Instance.GetTexture2D(compontentConfig.id, (tex) =>
                {
                    if (tex != null && tex.Count > 0)
                    {
                        if (FCLComm.ChangTexture(tex[0], compontentConfig, ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
                        {
                            RecordUndo();
                        }
                    }
                });
                break;
            case ModelClass.ClassifyType.模型:
                AddModel(compontentConfig, null);

                break;
            case ModelClass.ClassifyType.材质:

                if (FCLComm.ChangMaterials(compontentConfig, ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
                {
                    RecordUndo();
                }
                break;


        }
    }


    /// <summary>
    /// Applies the named test material to each non-null part, updates a plate-area manager's
    /// material name where one exists, and records a single undo step if at least one part changed.
    /// </summary>
    void ChangMaterials(BasicComponent tb, List<ModelAttrModifier> modelAttrs)
    {
        Material material = MaterialManager.Instance.GetTestMater(tb.name);
        bool isOK = false;
        foreach (ModelAttrModifier modelAttr in modelAttrs)
        {
            if (modelAttr != null)
            {
                modelAttr.ChangeMaterial(material);

                isOK = true;
                SpellPlateAreaMng spellPlateAreaMng = modelAttr.GetComponent<SpellPlateAreaMng>();
                if (spellPlateAreaMng != null)
                {
                    spellPlateAreaMng.SetMaterialName(tb.name);
                }
            }
        }
        if (isOK)
        {
            RecordUndo();
        }

    }

    /// <summary>
    /// 添加模型
    /// </summary>
    /// <param name="compontentConfig"></param>
    public void AddModel(BasicComponent compontentConfig, Action<ModelGroupCtl> Call, bool isSelect = true, bool isReplace = true)
    {
        // With no config, the callback gets null and nothing loads.
        if (compontentConfig == null)
        {
            if (Call != null)
            {
                Call(null);
            }
            return;
        }
        UIMgr.Instance.Open("LoadingView");
        // Read before the asynchronous load, so the callback can check the type.
        ComponentType classifyType = ConfigDataManger.Instance.GetComponentType(compontentConfig);

        DataPool.Instance.GetData(compontentConfig.id, (_obj) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (_obj == null)
            {
                Debug.LogError("加载失败：" + compontentConfig.id);
                return;
            }
            // Parts other than a complete door set need an existing frame; without one a hint
            // dialog opens with language entry "24" and nothing is added.
            if (modelFrames == null && classifyType != ComponentType.套装门)
            {
                UIMgr.Instance.Open("HintFrameView", false, (obj1) =>
                {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("24"));
                    return;
                });
                return;
            }
            else
            {

                AddModel(_obj, compontentConfig, isSelect, Call, isReplace);
            }
        }, true, false);
    }

    /// <summary>
    /// 添加模型
    /// </summary>
    /// <param name="_obj">模型</param>
    /// <param name="compontentConfig">配置</param>
    /// <param name="isSelect">是否马上选中</param>
    /// <param name="Call">完成回调</param>
    /// <param name="isReplace">是否替换同级</param>
    void AddModel(System.Object _obj, BasicComponent compontentConfig, bool isSelect, Action<ModelGroupCtl> Call, bool isReplace = true)
    {
        // Adds or replaces a part by type. A door set replaces the frame and keeps its leaves; a
        // leaf or lock replaces every existing one of its kind in place or creates one at a
        // default spot; a header replaces existing headers or is placed above the trim. Other
        // types change nothing here.
        ComponentType classifyType = ConfigDataManger.Instance.GetComponentType(compontentConfig);
        willBeSelectModelGroupCtl.Clear();
        willBeDeleteModelGroupCtl.Clear();
        List<ModelGroupCtl> sh = null;
        Vector3 size = Vector3.zero;

        if (modelFrames != null)
        {
            // Existing leaves are found before any change, so the door-set branch can move them
            // into the new frame.
            sh = modelFrames.GetMGCsForChildOnType(ComponentType.门扇, true, true);
        }
        if (classifyType == ComponentType.套装门)
        {

            if (modelFrames != null)
            {
                willBeDeleteModelGroupCtl.Add(modelFrames);
            }
            // The new frame is added before the old one is deleted; the old frame is only queued
            // in willBeDeleteModelGroupCtl.
            GameObject door = GameObject.Instantiate(_obj as GameObject);
            ModelGroupCtl modelFrame = door.GetComponent<ModelGroupCtl>();
            modelFrame.InitInfo(compontentConfig);
            ModelViewer.ActivateModelViewer.AddModel(door, ModelViewer.ActivateModelViewer.modelParent);//初始化添加组件


            modelFrames = modelFrame;
            // Initialised with the prefab's real size, because size is still Vector3.zero at this
            // point.
            JsonConvertModel.Instance.ModelGroupInit(door, compontentConfig, null, size, modelFrame.GetRealSize, null, 1, 1);//初始化之后再添加（否则会渲染模型）

            if (sh != null && sh.Count > 0 && modelFrame != null)
            {
                Vector3 room = modelFrames.GetRoomSize(false);
                foreach (ModelGroupCtl node in sh)
                {
                    if (node.componentId > 0)
                    {
                        // Leaf position in metres: half the opening height up, and half the depth
                        // difference forward. For a 2000 mm opening, a 120 mm frame and a 40 mm
                        // leaf this gives (0, 1.0, 0.04).
                        size = Vector3.up * room.y / 2000 + Vector3.forward * ((modelFrames.zoomThick - node.realThick) / 2000f);
                        // Only leaves with a positive component ID are moved into the new frame
                        // and resized to the opening.
                        node.ChangeParent(node.parentModelGroupCtl, modelFrame);
                        FCLComm.SetModelGroupCtlInfo(node, size
                            , Mathf.RoundToInt(room.x), Mathf.RoundToInt(room.y), Mathf.RoundToInt(room.z));
                    }
                }
            }
            Init();

        }
        else if (classifyType == ComponentType.门扇)
        {

            if (modelFrames != null)
            {
                if (sh != null && sh.Count > 0)
                {
                    foreach (ModelGroupCtl node in sh)
                    {
                        // Locks are collected before the old leaf is queued for deletion, so they
                        // can be moved onto the replacement.
                        List<ModelGroupCtl> locks = node.GetMGCsForChildOnType(ComponentType.门锁, true, true);
                        willBeDeleteModelGroupCtl.Add(node);
                        ModelGroupCtl mgc = GameObject.Instantiate(_obj as GameObject).GetComponent<ModelGroupCtl>();
                        mgc.InitInfo(compontentConfig);
                        ModelViewer.ActivateModelViewer.AddModel(mgc.gameObject, modelFrames.thisTran);
                        Vector3 _size = node.GetSize;
                        size = node.GetLocalPositon();
                        // The replacement takes the old leaf's local position and size, so
                        // replacing keeps the layout.
                        JsonConvertModel.Instance.ModelGroupInit(mgc.gameObject, compontentConfig, modelFrames, size, _size, null, 1, 1);
                        foreach (ModelGroupCtl _lock in locks)
                        {
                            if (_lock.componentId > 0)
                            {
                                // Locks with a positive component ID move to the new leaf; other
                                // locks stay on the old leaf and are deleted with it.
                                _lock.ChangeParent(_lock.parentModelGroupCtl, mgc);
                            }
                        }
                    }
                }
                else
                {
                    ModelGroupCtl mgc = GameObject.Instantiate(_obj as GameObject).GetComponent<ModelGroupCtl>();
                    mgc.InitInfo(compontentConfig);
                    ModelViewer.ActivateModelViewer.AddModel(mgc.gameObject, modelFrames.thisTran);
                    // With no leaf yet, the new leaf fills the frame's opening in width and height
                    // and keeps its own thickness.
                    Vector3 _size = new Vector3(modelFrames.GetRoomSize(false).x, modelFrames.GetRoomSize(false).y, mgc.realThick);
                    // Same placement as in the door-set branch: half the opening height up,
                    // centred in depth against the frame thickness.
                    size = Vector3.up * _size.y / 2000 + Vector3.forward * ((modelFrames.zoomThick - mgc.realThick) / 2000f);
                    Debug.Log("size=" + _size);
                    JsonConvertModel.Instance.ModelGroupInit(mgc.gameObject, compontentConfig, modelFrames, size, _size, null, 1, 1);
                }

            }
            else
            {
                Debug.Log("未添加门套");
                return;
            }
        }
        else if (classifyType == ComponentType.门锁)
        {
            List<ModelGroupCtl> locks = null;
            if (sh != null && sh.Count > 0)
            {
                foreach (ModelGroupCtl node in sh)
                {
                    if (node != null)
                    {
                        // Each existing lock on a leaf is replaced at its local position, and the
                        // new lock takes the leaf's thickness.
                        locks = node.GetMGCsForChildOnType(ComponentType.门锁, false, false);
                        if (locks != null && locks.Count > 0)
                        {
                            foreach (ModelGroupCtl _lock in locks)
                            {
                                willBeDeleteModelGroupCtl.Add(_lock);
                                ModelGroupCtl s = GameObject.Instantiate(_obj as GameObject).GetComponent<ModelGroupCtl>();
                                s.InitInfo(compontentConfig);
                                ModelViewer.ActivateModelViewer.AddModel(s.gameObject, node.thisTran);
                                size = _lock.GetLocalPositon();
                                JsonConvertModel.Instance.ModelGroupInit(s.gameObject, compontentConfig, node, size, null, null, 1, 1);
                                s.SetThick(node.zoomThick);
                            }
                        }
                        else
                        {
                            ModelGroupCtl s = GameObject.Instantiate(_obj as GameObject).GetComponent<ModelGroupCtl>();
                            s.InitInfo(compontentConfig);
                            ModelViewer.ActivateModelViewer.AddModel(s.gameObject, node.thisTran);
                            // A first lock goes from the leaf's minimum corner 50 mm across, 1000
                            // mm up and half the leaf thickness deep. For a 40 mm leaf the offset
                            // is (0.05, 1.0, 0.02).
                            size = node.GetMinAndMaxPoint()[0] + new Vector3(50, 1000, node.zoomThick / 2f) / 1000;
                            JsonConvertModel.Instance.ModelGroupInit(s.gameObject, compontentConfig, node, size, null, null, 1, 1);
                            s.SetThick(node.zoomThick);
                        }
                    }
                }
            }
            else
            {
                Debug.Log("未添加门板，不能添加门锁");
                return;
            }


        }
        else if (classifyType == ComponentType.门楣)
        {
            if (modelFrames != null)
            {
                // Existing headers are replaced one by one, keeping their local position, size and
                // rotation.
                List<ModelGroupCtl> mgcs = modelFrames.GetMGCsForChildOnType(ComponentType.门楣, false, false);
                if (mgcs != null && mgcs.Count > 0)
                {

                    foreach (ModelGroupCtl mgc in mgcs)
                    {
                        willBeDeleteModelGroupCtl.Add(mgc);
                        ModelGroupCtl m = GameObject.Instantiate(_obj as GameObject).GetComponent<ModelGroupCtl>();
                        m.InitInfo(compontentConfig);
                        ModelViewer.ActivateModelViewer.AddModel(m.gameObject, modelFrames.thisTran);
                        size = mgc.GetLocalPositon();
                        Vector3 _size = mgc.GetSize;
                        Vector3 euler = mgc.LocalEulerAngles;
                        JsonConvertModel.Instance.ModelGroupInit(m.gameObject, compontentConfig, modelFrames, size, _size, euler, 1, 1);

                    }
                }
                else
                {
                    // With no header yet, each trim group under the frame gets one above it, and
                    // the trim parts are shifted by -500 in the up direction by SetMAMRetreat.
                    List<ModelGroupCtl> mgcs1 = modelFrames.GetMGCsForChildOnType(ComponentType.套线, false, true);
                    if (mgcs1.Count > 0)
                    {
                        foreach (ModelGroupCtl mgc in mgcs1)
                        {
                            FCLComm.SetMAMRetreat(mgc.childMAMs, -500, DirectionWorld.Up);
                            ModelGroupCtl m = GameObject.Instantiate(_obj as GameObject).GetComponent<ModelGroupCtl>();
                            m.InitInfo(compontentConfig);
                            ModelViewer.ActivateModelViewer.AddModel(m.gameObject, modelFrames.thisTran);

                            Vector3 euler =Vector3.zero;
                            // The header spans the inner width and is 500 mm tall: an 800 mm frame
                            // with 60 mm left and right trims gives 680 x 500 at the header's own
                            // thickness.
                            Vector3 _size = new Vector3(modelFrames.zoomWidth - mgc.thickness_Left - mgc.thickness_Right, 500, m.realThick);
                            // Trim on the negative Z side gets a header at -thickness/2; otherwise
                            // it is rotated 180 degrees and placed at +thickness/2. Height is
                            // zoomHigh + 250 - top trim, for example (2100 + 250 - 60) / 1000 =
                            // 2.29.
                            if (mgc.GetLP_Z < 0)
                            {
                                size = new Vector3(0, modelFrames.zoomHigh + _size.y / 2 - mgc.thickness_Up, -modelFrames.zoomThick / 2f) / 1000;
                            }
                            else
                            {
                                euler = new Vector3(0, 180, 0);
                                size = new Vector3(0, modelFrames.zoomHigh + _size.y / 2 - mgc.thickness_Up, modelFrames.zoomThick / 2f) / 1000;
                            }
                            JsonConvertModel.Instance.ModelGroupInit(m.gameObject, compontentConfig, modelFrames, size, _size, euler, 1, 1);
                        }
                    }
                   
                    SetCamera();
                }

            }
            else
            {
                Debug.Log("未添加门套");
                return;
            }
        }

        // Reached by every branch that did not return early, including types that matched no
        // branch.
        AddComponentFinish();
    }
    /// <summary>
    /// Completes a replacement: it deletes the queued groups, selects the queued new ones, then
    /// waits one frame before re-arming the door animation and recording one undo step on the
    /// rebuilt hierarchy.
    /// </summary>
    private void AddComponentFinish()
    {

        if (willBeDeleteModelGroupCtl.Count > 0)
        {
            // Deletes in reverse order; the list is then replaced with a new instance.
            for (int i = willBeDeleteModelGroupCtl.Count - 1; i >= 0; i--)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Delete(willBeDeleteModelGroupCtl[i]);
            }
            willBeDeleteModelGroupCtl.Clear();
            willBeDeleteModelGroupCtl = new List<ModelGroupCtl>();
        }
        if (willBeSelectModelGroupCtl.Count > 0)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
            foreach (ModelGroupCtl node in willBeSelectModelGroupCtl)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Select( ModelViewer.ActivateModelViewer.modelCtrl.GetMAMForMGC(node), true);
            }
            willBeSelectModelGroupCtl.Clear();
        }
      
        // The wait lets the newly created groups settle before they are serialised.
        GameManager.Instance.WaitAFrame(() =>
        {
            FCLComm.InitWoodDoorAnimation(modelFrames);
            RecordUndo();
        });
    }

    #endregion

    #region 镜像
    /// <summary>
    /// Rebuilds the gizmo on the first selected part, with isSet on so the callbacks fired by
    /// rebuilding are ignored. The caller must ensure something is selected.
    /// </summary>
    public void SetMoveAndZoom()
    {
        isSet = true;
        InitMoveAndZoom(selectModelGroupCtls[0]);
        isSet = false;
    }
    #endregion

    #region 位移和缩放
    /// <summary>
    /// With a target, the gizmo opens on it with resize and end callbacks, its linked groups are
    /// cached, and SetEventsCameras(0) is used. Without one, the gizmo closes, the links are
    /// dropped, and any drag since it opened is recorded as one undo step.
    /// </summary>
    void InitMoveAndZoom(ModelGroupCtl target = null)
    {
        if (target != null)
        {
            linkageMGCs = FCLComm.GetLinkageMGCs(target);
            if (UIDesignCtl.Instance != null)
            {
                UIDesignCtl.Instance.SetMoveAndZoomCtl(true, target, OnChangeV, null, null, OnEndChange);
            }
            Debug.Log("SetEventsCameras=0");
            RootManager.Instance.SetEventsCameras(0);
        }
        else
        {
            linkageMGCs = null;
            if (UIDesignCtl.Instance != null)
            {
                UIDesignCtl.Instance.SetMoveAndZoomCtl(false);
            }
            if (isDrag)
            {
                RecordUndo();
                isDrag = false;
            }
        }
    }

    /// <summary>
    /// Runs BooleanRTExe on the viewer at the end of a gizmo change, unless the change came from
    /// code.
    /// </summary>
    void OnEndChange(Vector2 arg1, Vector2 arg2)
    {
        if (isSet)
        {
            return;
        }
        ModelViewer.ActivateModelViewer.BooleanRTExe();
    }

    /// <summary>
    /// Applies a gizmo change to the first selected part. The new size (arg2 rounded to whole
    /// units) is applied first. Then the gizmo-local point arg1 is converted to world space and
    /// then to the part's centre position, so a resize does not move the part's centre. Linked
    /// groups follow both changes.
    /// </summary>
    void OnChangeV(Vector2 arg1, Vector2 arg2)
    {
        if (isSet)
        {
            return;
        }
        if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls[0] != null)
        {
            // Core panels are removed before a horizontal or vertical bar changes.
            if (selectModelGroupCtls[0].componentType == ComponentType.横条
                || selectModelGroupCtls[0].componentType == ComponentType.竖条)
            {
                //先删除芯板再设置横竖条
                DeleteXinBan();
            }
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, Mathf.RoundToInt(arg2.x), Mathf.RoundToInt(arg2.y), null, null, false, linkageMGCs);
            Vector3 point = UIDesignCtl.Instance.activateScheme.rectMoveAndZoomV.transform.TransformPoint(new Vector3(arg1.x, arg1.y, 0));
            Vector3 newPoint = selectModelGroupCtls[0].GetPointForCenter(point);
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], newPoint, null, null, null, null, false, linkageMGCs);
            isDrag = true;
        }
    }
    #endregion

    #region 保存

    /// <summary>
    /// Chooses how to save. With no config or mode 0 it saves as a new scheme; with mode -1 it
    /// overwrites directly; with mode 1 it overwrites after confirmation with language entry "79",
    /// only if config.owner is set; any other case saves as new.
    /// </summary>
    public void SaveScheme()
    {
        if (config != null && config.mode != 0)
        {
            if (config.mode == -1)
            {
                _SaveScheme(config.name, config, currCatalogue);
            }
            else if (config.mode == 1 && config.owner)
            {
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("79"), (isOK) =>
                    {
                        if (isOK)
                        {
                            _SaveScheme(config.name, config, currCatalogue);
                        }
                    });
                });

            }
            else
            {
                SaveAsScheme();
            }
        }
        else
        {
            SaveAsScheme();
        }
    }
    /// <summary>
    /// Opens the save dialog on the suit-door catalogue tree with the current catalogue preset,
    /// then saves under the chosen name and catalogue with no existing config, so a new component
    /// is created.
    /// </summary>
    public void SaveAsScheme()
    {
        UIMgr.Instance.Open("SaveColumnArkView", false, (ca) =>
        {
            ca.gameObject.GetComponent<SaveColumnArkView>().Init(ConfigDataManger.Instance.suitDoorRoot?.children, currCatalogue, (catalogue, str, isFixedColor, tags) =>
            {
                Debug.Log("当前选择的目录是：" + catalogue.GetName() + " 名称=" + str);
                _SaveScheme(str, null, catalogue, isFixedColor, tags);

            });
            return;
        });
    }

    /// <summary>
    /// Saves the current door: it converts it into a component config, takes a 512 thumbnail, and
    /// after confirmation with language entry "81" uploads the config, keeping the server's copy if
    /// the upload succeeds.
    /// </summary>
    void _SaveScheme(string name, BasicComponent _config, Catalogue catalogue, bool? isFixedColor = null, List<string> tags = null)
    {
        if (modelFrames == null)
        {
            return;
        }

        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        // Uses the first ModelGroupCtl found under the model parent, not modelFrames.
        ModelGroupCtl modelFrame = ModelViewer.ActivateModelViewer.modelParent.GetComponentInChildren<ModelGroupCtl>();

        Bounds? bounds = modelFrame.GetBounds(modelFrame.childMAMs, false, false);
        // Points the camera from 180 degrees at half the door's bounds height, immediately, so the
        // thumbnail shows the whole door.
        ModelViewer.ActivateModelViewer.cameraCtrl.SetBestLookPoint(new Vector3(0, bounds.Value.size.y / 2, 0), new Vector3(0, 180, 0), null, LookSpeed.Immediately);
        config = ModelConvertJson.WoodDoorConvert(modelFrame, _config, name, catalogue, isFixedColor);
        currCatalogue = catalogue;
        UIMgr.Instance.SetCanvasGroup(0);
        UIDesignCtl.Instance.SetShow(false);
        // All UI is hidden for the capture and shown again in the callback before the confirmation
        // opens.
        CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ModelViewer.ActivateModelViewer.ModelCamera, (texture) =>
        {
            byte[] bytes = texture.EncodeToPNG();
            CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(config.thumbnail), bytes);
            UIMgr.Instance.SetCanvasGroup(1);
            UIDesignCtl.Instance.SetShow(true);
            Init();
            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {

                obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"), (isOK) =>
                {
                    if (isOK)
                    {
                        // On failure config keeps the locally converted value, so a later save
                        // uses that.
                        ExUploadManager.instance.UpdataComponent(config,
                           (bool isOK1, BasicComponent updateInfo) =>
                           {
                               if (isOK1)
                               {
                                   config = updateInfo;

                               }

                               Debug.Log("config=" + config.id);
                           }
                            );
                    }
                });
            });
        }, 512);
    }

    #endregion

    /// <summary>
    /// Asks for confirmation with language entry "126" before leaving; cancelling keeps the editor
    /// open.
    /// </summary>
    public void Return()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (isSucc) =>
            {
                if (isSucc)
                {
                    ReturnAffirm();
                }
            });
        });

    }

    /// <summary>
    /// Closes this view by its registered name; OnClose then clears the undo files and leaves model
    /// display.
    /// </summary>
    private void ReturnAffirm()
    {
        UIMgr.Instance.Close("WoodDoorEditView");

        UIMgr.Instance.ShowAllHide();
    }

    //拖拽更改uv缩放
    private void DragChangeZoomUV(Vector2 point)
    {
        // Raycasts at the drag point and passes the hit part's group, or the nearest parent group
        // together with only that part, to FCLComm.ChangUVZoom; records undo only if it reports a
        // change.
        ModelViewer.ActivateModelViewer.GetCameraRaycast(point, (RaycastHit hit) =>
        {
            if (hit.transform == null)
            {
                return;
            }
            ModelAttrModifier mam = hit.transform.GetComponent<ModelAttrModifier>();
            if (mam == null)
            {
                return;
            }
            ModelGroupCtl mgc = mam.modelGroupCtl;
            List<ModelAttrModifier> selectMams = new List<ModelAttrModifier>();
            if (mgc != null)
            {
                selectMams = mgc.GetMAMGroup(mam);
            }
            else
            {
                // ChangUVZoom here takes a group as well, so the parent group is looked up when
                // the part has no direct group.
                mgc = mam.GetComponentInParent<ModelGroupCtl>();
                selectMams.Add(mam);

            }
            if (FCLComm.ChangUVZoom(mgc, selectMams))
            {
                RecordUndo();
            }
        });
    }


    //更改uv缩放
    private void ChangeZoomUV()
    {
        //判断是否有选中物体
        if (!(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0))
        {
            return;
        }

        //更改zoom
        if (FCLComm.ChangUVZoom(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
        {
            // Records one step for the whole selection, only when FCLComm reports that something
            // changed.
            RecordUndo();
        }
    }


    //更改uv旋转
    private void ChangeUVDegree()
    {
        //判断是否有选中物体
        if (!(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0))
        {
            return;
        }

        //更改旋转
        if (FCLComm.ChangUVRotate(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
        {
            RecordUndo();
        }
    }
    //拖拽更改uv旋转
    private void DragChangeUVDegree(Vector2 point)
    {
        // Same raycast and grouping as DragChangeZoomUV, but rotation needs only the parts, so
        // there is no parent-group lookup.
        ModelViewer.ActivateModelViewer.GetCameraRaycast(point, (RaycastHit hit) =>
        {
            if (hit.transform == null)
            {
                return;
            }
            ModelAttrModifier mam = hit.transform.GetComponent<ModelAttrModifier>();
            if (mam == null)
            {
                return;
            }
            ModelGroupCtl mgc = mam.modelGroupCtl;
            List<ModelAttrModifier> selectMams = new List<ModelAttrModifier>();
            if (mgc != null)
            {

                selectMams = mgc.GetMAMGroup(mam);
            }
            else
            {
                selectMams.Add(mam);
            }
            if (FCLComm.ChangUVRotate(selectMams))
            {
                RecordUndo();
            }
        });
    }

    /// <summary>
    /// Unsubscribes from the viewer's selection event only while a viewer still exists, then
    /// releases the singleton.
    /// </summary>
    private void OnDestroy()
    {
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
        }

        Instance = null;
    }

    /// <summary>
    /// Deletes the undo files and history, leaves model display and closes the design controller
    /// when the view closes.
    /// </summary>
    public override void OnClose()
    {
        ClearUndoManager();
        App.Instance.ExitModelShow();
        UIDesignCtl.Instance.Close();
    }


}
