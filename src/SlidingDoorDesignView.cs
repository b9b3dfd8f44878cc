/*
 * Drives the sliding-door design screen: it wires toolbar buttons, catalogue tabs and size inputs
 * to operations on the door model held by the active ModelViewer, with modelFrames as the root
 * frame group and selectModelGroupCtls mirroring the viewer's current selection. Selection changes
 * arrive through ClickEvt, which re-reads the selected groups and lets JudgeSelect show only the
 * tools that fit them. Edits such as add, copy, delete, mirror, even spacing, resizing and UV
 * changes end in RecordUndo, which converts the frame into a DoorComponent, writes it to a JSON
 * file and pushes the file name onto undoManager. Undo and ReverseUndo hand such names to Execute,
 * which rebuilds the whole door from the file. New components go through AddModel, whose pending
 * deletions and selections are applied together in AddComponentFinish, and saving converts the
 * frame into a BasicComponent, captures a thumbnail and can upload it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Config;

/// <summary>
/// 客户端设计页面,主要操作面板
/// </summary>
public class SlidingDoorDesignView : UIBase
{
     // 实例化
    public static SlidingDoorDesignView Instance;


    /// <summary>
    /// Inspector references for the top menu: togModel, togTexture and togMaterial choose which
    /// catalogue componentList shows, while togFrame, togJCComponent and togFJ pick the model
    /// sub-catalogue, but only while the model tab is on.
    /// </summary>
    [Header("菜单栏1")]
    /// <summary>
    /// 切换模型按钮
    /// </summary>
    public Toggle togModel;
    /// <summary>
    /// 切换贴图按钮
    /// </summary>
    public Toggle togTexture;
    /// <summary>
    /// 切换材质按钮
    /// </summary>
    public Toggle togMaterial;
    /// <summary>
    /// 模型选择视图
    /// </summary>
    public ModelSelectView modelSelectView;
    /// <summary>
    /// 切换移门框按钮
    /// </summary>
    public Toggle togFrame;
    /// <summary>
    /// 切换结构件按钮
    /// </summary>
    public Toggle togJCComponent;
    /// <summary>
    /// 切换五金及附件按钮
    /// </summary>
    public Toggle togFJ;
    /// <summary>
    /// 构件列表
    /// </summary>
    public ComponentListView componentList;
    /// <summary>
    /// 保存方案
    /// </summary>
    public Button btnSaveScheme;
    /// <summary>
    /// 另存方案
    /// </summary>
    public Button btnSaveAsScheme;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button returnBtn;


    /// <summary>
    /// The selection tools below start hidden in Awake and are then shown or hidden by JudgeSelect
    /// to match whatever is currently selected.
    /// </summary>
    [Header("工具栏")]
    #region 设置栏
     /// <summary>
    /// 删除按钮
    /// </summary>
    public Button btnDelete;
    /// <summary>
    /// 复制按钮
    /// </summary>
    public Button btnCopy;

    /// <summary>
    /// X镜像
    /// </summary>
    public Button mirrorXBtn;
    /// <summary>
    /// Y镜像
    /// </summary>
    public Button mirrorYBtn;

    
    /// <summary>
    /// 上下均分
    /// </summary>
    public Button averageBtnV;
    /// <summary>
    /// 左右均分
    /// </summary>
    public Button averageBtnH;

    /// <summary>
    /// 上按钮
    /// </summary>
    public Button averageBtnUp;
    /// <summary>
    /// 下按钮
    /// </summary>
    public Button averageBtnDown;
    /// <summary>
    /// 左按钮
    /// </summary>
    public Button averageBtnLeft;
    /// <summary>
    /// 右按钮
    /// </summary>
    public Button averageBtnRight;
    /// <summary>
    /// 切换多选
    /// </summary>
    public Toggle togMultiSelect;
     /// <summary>
    /// 选区按钮
    /// </summary>
    public Button btnSelectArea;

    /// <summary>
    /// 编辑素材按钮
    /// </summary>
    public Button btnEdit;
    #endregion
    #region 其它按钮
    /// <summary>
    /// 回退按钮
    /// </summary>
    public Button btnRest;
    /// <summary>
    /// 是否正在执行操作
    /// </summary>
    public bool isExecute = false;
    /// <summary>
    /// 撤销按钮
    /// </summary>
    public Button btnUndo;
    /// <summary>
    /// 反撤销按钮
    /// </summary>
    public Button btnReverse;
    /// <summary>
    /// 设置方案名称
    /// </summary>
    public InputField inputShapeName;
    /// <summary>
    /// 设置宽
    /// </summary>
    public InputField inputWidth;
    /// <summary>
    /// 设置高
    /// </summary>
    public InputField inputHeight;
    /// <summary>
    /// 设置深
    /// </summary>
    public InputField inputDepth;
    // 当前构建能用的目录
    public Config.Catalogue slidingDoorCatalogue;
    // 撤销记录管理器
    public UndoManager<string> undoManager = new UndoManager<string>();
    /// <summary>
    /// 当前移门数据
    /// </summary>
    public ModelClass.DoorComponent currentDoor = new ModelClass.DoorComponent();
    /// <summary>
    /// 移门数据变化事件
    /// </summary>
    public Action<ModelClass.DoorComponent> ChangeDoorComponent;
    /// <summary>
    /// 移门目录列表
    /// </summary>
    public List<Config.Catalogue> slidingDoorCatalogues = new List<Config.Catalogue>();
    // 当前宽度
    public static int currentWidth = 800;
    // 当前高度
    public static int currentHeight = 2000;
    // 当前深度
    public static int currentDepth = 33;
    // 基础柜,框架
    [HideInInspector]
    public ModelGroupCtl modelFrames;
    #endregion
    #region uv调整
    /// <summary>
    /// UV角度调整按钮
    /// </summary>
    public Button btnRotateUV;
    /// <summary>
    /// UV角度调整拖拽
    /// </summary>
    public UIDragCtl dragChangeUV;
    /// <summary>
    /// UV缩放调整按钮
    /// </summary>
    public Button btnZoomUV;
    /// <summary>
    /// UV缩放调整拖拽
    /// </summary>
    public UIDragCtl dragZoomUV;
    #endregion
    #region 模型列表
    /// <summary>
    /// rectModelSelectWindow is active exactly while the model tab is on, because ModelFun sets its
    /// active state from the tab's value.
    /// </summary>
    [Header("模型管理")]
    // 模型列表窗口
    public RectTransform rectModelSelectWindow;
    #endregion
    #region 信息窗口
    /// <summary>
    /// modelInfoWindow is opened and filled by JudgeSelect when FCLComm.CanInitInfoValue accepts
    /// the selection, and it is refreshed by OnChangeV and OnEndChange while the move handle is
    /// dragged.
    /// </summary>
    [Header("信息窗口")]
    /// <summary>
    /// 模型信息窗口
    /// </summary>
    public ModelInfoWindow_SlidingDoor modelInfoWindow;
    // 配置
    public BelraDor.BasicComponent config;
    /// <summary>
    /// 当前所选中的移门门板数组
    /// </summary>
    [HideInInspector]
    public List<ModelGroupCtl> selectModelGroupCtls = new List<ModelGroupCtl>();
    // 方案保存界面
    public RectTransform rectSaveWindow;
    /// <summary>
    /// 当前是否设置inputfield的值中
    /// </summary>
    [HideInInspector]
    public bool isSet = false;
    #endregion

   
    /// <summary>
    /// 加载完成之后,初始化
    /// </summary>
    public void Awake()
    {

        // Enters model display mode; OnClose leaves it through ExitModelShow, and the finish
        // callback of the plate editor in EditComponent enters it again on return.
        App.Instance.EnterModelShow();

        // Instance is assigned before the rest of the setup so other code can reach this view
        // while it is alive; OnDestroy sets it back to null.
        Instance = this;

        // 添加横条类型判断
        types_V.Add(ModelClass.ComponentType.横条);
        // 添加竖条类型判断
        types_H.Add(ModelClass.ComponentType.竖条);

        // 事件
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += ClickEvt;


        // 初始化事件相机
        RootManager.Instance.SetEventsCameras(1);
        // 激活相机
        ModelViewer.ActivateModelViewer.SetCameraEvents(true);

        // Copy, delete and edit stay hidden until JudgeSelect finds a selection that supports
        // them; their click handlers are attached only once, here.
        btnCopy.gameObject.SetActive(false);
        btnDelete.gameObject.SetActive(false);
        btnDelete.onClick.AddListener(DeleteComponent);

        btnEdit.gameObject.SetActive(false);

        btnEdit.onClick.AddListener(EditComponent);

        btnCopy.onClick.AddListener(CopyComponent);
        // Rest only refocuses the camera and records nothing; Return asks for confirmation before
        // closing the view.
        btnRest.onClick.AddListener(Rest);
        returnBtn.onClick.AddListener(Return);
        #region 设置栏
        // 切换多选中选择
        togMultiSelect.gameObject.SetActive(false);
        // Lifts the selection count limit and runs JudgeSelect once with the still empty selection
        // list, which hides every selection tool and removes the move-and-zoom handle.
        MultiSelect(true);
        // 选择框
        togFrame.onValueChanged.AddListener(SelectFrame);
        // 结构件
        togJCComponent.onValueChanged.AddListener(SelectJCComponent);
        // 附件
        togFJ.onValueChanged.AddListener(SelectFJ);

        // Called directly because attaching a listener does not fire it; when both the model tab
        // and this toggle are already on at start, this fills componentList with the structural
        // catalogue.
        SelectJCComponent(togJCComponent.isOn);


        // Both mirror buttons act on every selected group, but stay hidden until
        // FCLComm.CanMirrorForSlidingDoor accepts the selection.
        mirrorXBtn.onClick.AddListener(MirrorXFun);
        mirrorYBtn.onClick.AddListener(MirrorYFun);


        mirrorXBtn.gameObject.SetActive(false);
        mirrorYBtn.gameObject.SetActive(false);
        // 水平方向设置均分
        averageBtnV.onClick.AddListener(AverageV);
        // Even-spacing buttons: averageBtnV spaces 横条 along Y and averageBtnH spaces 竖条 along X,
        // each shown only when its FCLComm check passes.
        averageBtnV.gameObject.SetActive(false);

        averageBtnH.onClick.AddListener(AverageH);
        averageBtnH.gameObject.SetActive(false);
        // 均分按钮初始化
        averageBtnUp.onClick.AddListener(AverageUp);
        // The up, down, left and right buttons space the bars on one side of the first selected
        // bar out to the frame's inner edge on that side; all four start hidden.
        averageBtnUp.gameObject.SetActive(false);
        averageBtnDown.onClick.AddListener(AverageDown);
        averageBtnDown.gameObject.SetActive(false);
        averageBtnLeft.onClick.AddListener(AverageLeft);
        averageBtnLeft.gameObject.SetActive(false);
        averageBtnRight.onClick.AddListener(AverageRight);
        averageBtnRight.gameObject.SetActive(false);
        #endregion
        #region 其它操作
        // 撤销
        btnUndo.onClick.AddListener(Undo);
        // 反撤销
        btnReverse.onClick.AddListener(ReverseUndo);

        // The selection-area button is shown only when FCLComm.SelectAreaForSlidingDoor accepts
        // the current selection.
        btnSelectArea.gameObject.SetActive(false);
        btnSelectArea.onClick.AddListener(SelectArea);
        #endregion
        #region 材质操作
        // 切换模型
        togModel.onValueChanged.AddListener((bool isOn) =>
        {
            // Before the model list is rebuilt, the IDs of components already used in currentDoor
            // go to componentList so it can mark them; the texture tab passes the door's texture
            // IDs and the material tab passes null.
            if (isOn && currentDoor != null)
            {
                componentList.AddCurrentUsed(currentDoor.componentIDs);
            }
            ModelFun(isOn);
        });
        // 切换纹理
        togTexture.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn && currentDoor != null)
            {
                componentList.AddCurrentUsed(currentDoor.textureIDs);

            }
            TextureFun(isOn);
        });
        // 切换材质
        togMaterial.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn && currentDoor != null)
            {
                componentList.AddCurrentUsed(null);
            }
            MaterialFun(isOn);
        });
        // The button form rotates UV on the whole current selection, while the drag form rotates
        // UV only on the group under the point where the drag ends.
        btnRotateUV.onClick.AddListener(() =>
        {
            ChangeUVDegree();
        });
        // dragChangeUV and dragZoomUV may be left unassigned in the inspector; then only the
        // button forms of the UV tools work.
        if (dragChangeUV != null)
        {
            // 初始化拖拽
            dragChangeUV.Init((Vector2 point) =>
            {
                // 调整UV角度
                DragChangeUVDegree(point);
            });
        }
        btnRotateUV.gameObject.SetActive(true);
        btnZoomUV.onClick.AddListener(() =>
        {
            ChangeZoomUV();
        });
        if (dragZoomUV != null)
        {
            // 初始化拖拽
            dragZoomUV.Init((Vector2 point) =>
            {
                // 调整UV缩放   
                DragChangeZoomUV(point);
            });
        }
        btnZoomUV.gameObject.SetActive(true);
 
        #endregion
        // Both save buttons stay disabled until Init runs with a frame loaded, since saving
        // converts modelFrames.
        btnSaveAsScheme.interactable = false;
        btnSaveScheme.interactable = false;
        btnSaveScheme.onClick.AddListener(SaveScheme);
        btnSaveAsScheme.onClick.AddListener(SaveAsScheme);

        // Size fields are applied on end of edit rather than on every keystroke, so each committed
        // value produces a single undo snapshot.
        inputWidth.onEndEdit.AddListener(SetWidth);
        inputHeight.onEndEdit.AddListener(SetHeight);
        inputDepth.onEndEdit.AddListener(SetDepth);

        // Undo and redo start disabled; InitUndoManager hooks the manager's state callbacks so the
        // buttons follow what the stacks hold.
        btnUndo.interactable = false;
        btnReverse.interactable = false;
        InitUndoManager();
    }
    /// <summary>
    /// 打开时切换模型
    /// </summary>
    public override void OnOpen()
    {
        // Re-runs the handler of each tab with its current value, so the catalogue list matches
        // the toggles every time the view opens; ModelFun with false also opens modelSelectView
        // and hides the model window.
        ModelFun(togModel.isOn);
        TextureFun(togTexture.isOn);
        MaterialFun(togMaterial.isOn);

        // UIDesignCtl is initialised on each open when it exists.
        if (UIDesignCtl.Instance != null)
        {
            UIDesignCtl.Instance.Init();
        }

        // The sizes are static, so values left from an earlier use of this view are shown until a
        // frame is loaded and Init overwrites them.
        inputWidth.text = currentWidth.ToString();
        inputHeight.text = currentHeight.ToString();
        inputDepth.text = currentDepth.ToString();

    }

    #region 设置栏
    /// <summary>
    /// Opens the plate editor for the first selected group: pages, the model camera, the model
    /// parent, camera events and the design canvas are switched off while EditorView is open, and
    /// the editor's finish callback switches them back on, stores the edited plate and records a
    /// step.
    /// </summary>
    public void EditComponent()
    {
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count == 0)
        {
            return;
        }
        UIMgr.Instance.HideAllPage();
        ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(false);
        ModelViewer.ActivateModelViewer.modelParent.gameObject.SetActive(false);
        ModelViewer.ActivateModelViewer.cameraEvents.enabled = false;
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
        UIDesignCtl.Instance.SetCanvasGroupActivate(false);
        UIMgr.Instance.Open("EditorView", false, (GameObject obj) =>
        {

            // Only the first editable attribute modifier of the first selected group is edited;
            // the ?. turns a null result of GetCanPlateEditor into a null target, which ends the
            // callback.
            ModelAttrModifier targetMAM = selectModelGroupCtls[0].GetCanPlateEditor()?.FirstOrDefault();
            if (targetMAM == null)
            {
                return;
            }
            // 首选从当前选择的板材中获得编辑板材的值
            Data.SpellPlate.CSpellPlate target = targetMAM.GetCSpellPlate();
            // Without a stored spell-plate the editor is seeded from the modifier's texture ID,
            // material name and zoom sizes; otherwise it opens on the stored plate, so earlier
            // plate edits carry over.
            if (target == null)
            {
                EditorView Editor = obj.GetComponent<EditorView>();
                if (Editor != null)
                {
                    // 注册选择退出事件
                    Editor.ActionOnUIClose = () =>
                    {

                    };
                    // 初始化设计页面
                    Editor.InitSpellPlate(targetMAM.TextrueID, targetMAM.MaterName, targetMAM.zoomWidth, targetMAM.zoomHigh, targetMAM.zoomThick, null, (Data.SpellPlate.CSpellPlate data) =>
                    {
                        // Restores what EditComponent switched off, and only if the viewer and the
                        // UI manager still exist when the editor finishes.
                        if (ModelViewer.ActivateModelViewer != null && UIMgr.Instance != null)
                        {
                            App.Instance.EnterModelShow();
                            targetMAM.SetCSpellPlate(data);
                            UIMgr.Instance.ShowTopHide();
                            ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                            ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                            ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);

                            ModelViewer.ActivateModelViewer.modelParent.gameObject.SetActive(true);
                            UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                            // The snapshot is taken after SetCSpellPlate and after the view is
                            // restored, so the whole plate edit becomes one undo step.
                            RecordUndo();
                        }

                    }, EditorWhereInType.e_choose_editr);
                }
            }
            else
            {
                EditorView Editor = obj.GetComponent<EditorView>();
                if (Editor != null)
                {
                    // 注册选择退出事件
                    Editor.ActionOnUIClose = () =>
                    {

                    };
                    // 初始化设计页面
                    Editor.InitSpellPlate(target, null, (Data.SpellPlate.CSpellPlate data) =>
                    {
                        if (ModelViewer.ActivateModelViewer != null && UIMgr.Instance != null)
                        {
                            App.Instance.EnterModelShow();
                            targetMAM.SetCSpellPlate(data);
                            UIMgr.Instance.ShowTopHide();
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
    /// Fills componentList with the texture catalogue, passing both the click handler AddComponent
    /// and the drag handler DragAddComponent; when the tab turns off the list is left as it is.
    /// </summary>
    private void TextureFun(bool arg0)
    {
        if (arg0)
        {

            componentList.Init(ConfigDataManger.Instance.textureCatalogue, AddComponent, null, DragAddComponent);
        }
    }

    /// <summary>
    /// Same as TextureFun, but with the material dictionary as the source.
    /// </summary>
    private void MaterialFun(bool arg0)
    {
        if (arg0)
        {
            componentList.Init(ConfigDataManger.Instance.dicMaterialInfo, AddComponent, null, DragAddComponent);
        }
    }

    /// <summary>
    /// With the model tab on, each of the three category toggles that is on calls
    /// componentList.Init in turn, so if several were on the last one checked, the attachment
    /// catalogue, would decide the list; only click-to-add is wired for models, no drag handler.
    /// </summary>
    private void ModelFun(bool arg0)
    {
        if (arg0)
        {
            modelSelectView.Close();
            if (togJCComponent.isOn)
            {
                componentList.Init(ConfigDataManger.Instance.JCComponent_YiMen, AddComponent);
            }
            if (togFrame.isOn)
            {
                componentList.Init(ConfigDataManger.Instance.frame_YiMen, AddComponent);
            }
            if (togFJ.isOn)
            {
                componentList.Init(ConfigDataManger.Instance.FJ_YiMen, AddComponent);
            }
        }
        else
        {
            // With the model tab off, modelSelectView is opened when assigned, and the model
            // selection window is hidden below.
            if(modelSelectView!=null)
                modelSelectView.Open();
        }
      

        rectModelSelectWindow.gameObject.SetActive(arg0);
    }
    #endregion
    #region 撤销反撤销部分
    /// <summary>
    /// 清除操作步骤
    /// </summary>
    public void ClearUndoManager()
    {
        // Deletes the undo folder and the undo index file on disk before clearing the stacks;
        // OnClose calls this, so snapshot files of a session are removed when the view closes.
        CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.UndoPath));
        CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.Undojson));
        undoManager.Clear();
    }
    /// <summary>
    /// Connects the manager's availability callbacks to the interactable state of the undo and redo
    /// buttons.
    /// </summary>
    private void InitUndoManager()
    {
        undoManager.UndoStateChanged = UndoStateChanged;
        undoManager.ReverseUndoStateChanged = ReverseUndoStateChanged;
    }

    /// <summary>
    /// Pushes the given file names in array order, creating a manager first if none exists; like
    /// RecordUndo, the name pushed last is treated as the newest step.
    /// </summary>
    public void InitUndoManager(System.IO.FileInfo[] files)
    {
        if (undoManager == null)
        {
            undoManager = new UndoManager<string>();
        }

        foreach (var fileInfo in files)
        {
            undoManager.Push(fileInfo.Name);
        }
    }

    private void ReverseUndoStateChanged(bool obj)
    {
        btnReverse.interactable = obj;
    }

    private void UndoStateChanged(bool obj)
    {
        btnUndo.interactable = obj;
    }

    /// <summary>
    /// 撤销按钮事件
    /// </summary>
    private void Undo()
    {
        // undoManager.Undo gives the snapshot file name to restore, relative to UndoPath; an empty
        // or null result means nothing is restored.
        string path = undoManager?.Undo();
        Debug.Log("Undo path=" + path);
        if (!string.IsNullOrEmpty(path))
        {
            Execute(path, false);
        }
    }

    /// <summary>
    /// 反撤销按钮事件
    /// </summary>
    private void ReverseUndo()
    {
        string path = undoManager?.ReverseUndo();
        if (!string.IsNullOrEmpty(path))
        {
            Execute(path);
        }
    }



    /// <summary>
    /// 撤销方法
    /// </summary>
    /// <param name="path"></param>
    public void Execute(string path, bool isInit = false)
    {
        // RecordUndo returns at once while isExecute is set, so nothing done during the rebuild
        // writes a new snapshot or empties the redo stack; the flag is cleared in the build
        // callback.
        isExecute = true;
        // The scene is emptied completely, because each snapshot describes the whole door and is
        // rebuilt rather than patched.
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();
        // Replaces currentDoor with the snapshot, and ChangeDoorComponent listeners get the
        // restored data before the 3D rebuild starts.
        currentDoor = ZalreRen.JsonHelper.ConvertClass<ModelClass.DoorComponent>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.UndoPath + "/" + path)));
        if (ChangeDoorComponent != null)
        {
            ChangeDoorComponent.Invoke(currentDoor);
        }

        // The rebuilt frame gets a name built from the current time in milliseconds and is placed
        // half its height above the origin: a zoomHigh of 2000 gives Y 2000 / 2 / 1000 = 1.0.
        string frameName = "移门_" + CommFun.CommFuns.GetStringForTimeForMS();
        Vector3 framePoint = new Vector3(0, (currentDoor.doorComponent.zoomHigh / 2f) / 1000f, 0);
        JsonConvertModel.Instance.JsonConvertSlidingDoor(currentDoor, ModelViewer.ActivateModelViewer.modelParent, frameName, framePoint, null, (ModelGroupCtl _modelGrouCtl) =>
        {
            if (_modelGrouCtl == null)
            {
                return;
            }

            // The new root becomes modelFrames, and Init copies its sizes into the static current
            // sizes and the input fields before EndOperation refreshes the list marks.
            modelFrames = _modelGrouCtl;
            Init();
            isExecute = false;
            EndOperation(currentDoor);
        }, true);
    }

    /// <summary>
    /// 记录步骤
    /// </summary>
    public void RecordUndo()
    {
        // No snapshot is written while Execute rebuilds, while a selection-area box exists, or
        // before a frame is loaded.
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

        // 获得转换结果
        if (modelFrames == null)
        {
            return;
        }

        // The snapshot is always converted from the live frame, so currentDoor and the
        // ChangeDoorComponent listeners see the state after the edit.
        currentDoor = ModelConvertJson.DoorComponentConvert(modelFrames, null);
        if (ChangeDoorComponent != null)
        {
            ChangeDoorComponent.Invoke(currentDoor);
        }


        string jsonContent = ZalreRen.JsonHelper.ConvertJson<ModelClass.DoorComponent>(currentDoor);
        // Each snapshot file is named after the current time in milliseconds plus .json and saved
        // under UndoPath.
        string fileInfo = CommFun.CommFuns.GetStringForTimeForMS() + ".json";
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.UndoPath + "/" + fileInfo), jsonContent);
        Debug.Log("保存撤销步骤！！" + fileInfo);
        // Any new step ends redo: every name left in reverseStack is popped and its file deleted
        // before the new name is pushed, so after a fresh edit there is nothing to redo.
        while (undoManager.reverseStack.Count > 0)
        {
            string path = undoManager.reverseStack.Pop();
            CommFun.CommFuns.DeleteFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.UndoPath + "/" + path));
        }
        undoManager.Push(fileInfo);
        EndOperation(currentDoor);

    }

    private void EndOperation(ModelClass.DoorComponent door)
    {
        // Passes the door's component IDs to DataPool.Clear, refreshes the used marks in
        // componentList for whichever tab is on, then calls QualityManage.RenderProbe after the
        // change.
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

    /// <summary>
    /// 构造函数
    /// 通过Sample加载
    /// </summary>
    public void Init()
    {
        // Copies the frame's width, height and thickness into the static current sizes and, when a
        // config exists for the frame's component ID, shows its name in inputShapeName.
        if (modelFrames != null)
        {
            currentWidth = modelFrames.zoomWidth;
            currentHeight = modelFrames.zoomHigh;
            currentDepth = modelFrames.zoomThick;
            BelraDor.BasicComponent compontentConfig = ConfigDataManger.Instance.GetLocalComponentDicForID(modelFrames.componentId);
            if (compontentConfig != null)
            {
                inputShapeName.text = compontentConfig.name;
            }
        }
        // Restores event camera mode 1, hides the save window, refreshes the size fields and
        // camera focus, and enables both save buttons only when a frame exists.
        RootManager.Instance.SetEventsCameras(1);
        rectSaveWindow.gameObject.SetActive(false);
        InitInfo();
        SetCamera();
        btnSaveAsScheme.interactable = modelFrames != null;
        btnSaveScheme.interactable = modelFrames != null;
    }
    /// <summary>
    /// 设置相机焦点
    /// </summary>
    public void SetCamera()
    {
        ModelViewer.ActivateModelViewer.CameraFocus();
    }
    /// <summary>
    /// 初始化输入框信息
    /// </summary>
    public void InitInfo()
    {
        // Writes the static sizes into the fields; the size setters call this after their value
        // has been converted, so the field shows the value actually applied.
        inputWidth.text = currentWidth.ToString();
        inputHeight.text = currentHeight.ToString();
        inputDepth.text = currentDepth.ToString();
    }

    /// <summary>
    /// 所选中的柜子门板
    /// </summary>
    private List<ModelGroupCtl> willBeSelectModelGroupCtl = new List<ModelGroupCtl>();
    /// <summary>
    /// 删除柜子门板列表
    /// </summary>
    private List<ModelGroupCtl> willBeDeleteModelGroupCtl = new List<ModelGroupCtl>();
    /// <summary>
    /// 更改选中
    /// </summary>
    /// <param name="_selecteds"></param>
    /// <param name="IsSelected"></param>
    private void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        // The event's own arguments are ignored; the selected groups are re-read from the model
        // controller, so selectModelGroupCtls always holds whole groups rather than single
        // modifiers, and it is a new list each time.
        selectModelGroupCtls = ModelViewer.ActivateModelViewer.modelCtrl.GetSelectedModelGroups();
        JudgeSelect();
    }
    /// <summary>
    /// 所选中的柜子
    /// </summary>
    private ModelGroupCtl selectAreaMGC;
    // 横条类型
    List<ModelClass.ComponentType> types_V = new List<ModelClass.ComponentType>();
    // 竖条类型
    List<ModelClass.ComponentType> types_H = new List<ModelClass.ComponentType>();
    // 操作部分显示
    public void JudgeSelect()
    {
        // Empty selection: every selection tool is hidden, event camera mode 1 is set and the
        // move-and-zoom handle is removed.
        if (selectModelGroupCtls.Count == 0)
        {
            // A selection-area box left from SelectArea is dissolved when the selection empties,
            // putting its children back under their parent, and a step is recorded.
            if (selectAreaMGC != null)
            {
                InitSelectArea();
                RecordUndo();
            }
            // 没有选中的话，复制 删除 镜像 均分 不能用
            btnCopy.gameObject.SetActive(false);
            btnDelete.gameObject.SetActive(false);
            mirrorXBtn.gameObject.SetActive(false);
            mirrorYBtn.gameObject.SetActive(false);
            // 没有选中 ，初始化事件切片机开启
            RootManager.Instance.SetEventsCameras(1);
            // 没有选中 重置自由旋转操作
            // 没有选中 重置摄像机移动操作
            InitMoveAndZoom();

            averageBtnV.gameObject.SetActive(false);
            averageBtnH.gameObject.SetActive(false);
            averageBtnUp.gameObject.SetActive(false);
            averageBtnDown.gameObject.SetActive(false);
            averageBtnLeft.gameObject.SetActive(false);
            averageBtnRight.gameObject.SetActive(false);
            btnSelectArea.gameObject.SetActive(false);
            btnEdit.gameObject.SetActive(false);
        }
        else
        {
            // 有选中
            // 判断自由旋转操作开启

            if (selectModelGroupCtls.Count == 1)
            {
                // 有且仅有一个物体选中
                // 结构件 芯板时 自由旋转端点 开启
                if (FCLComm.CanMoveAndZoom(selectModelGroupCtls[0]))
                {
                    // 框架禁用自由旋转端点
                    if (selectModelGroupCtls[0].componentType != ModelClass.ComponentType.移门框)
                    {
                        // Only a single selected group that FCLComm.CanMoveAndZoom accepts gets
                        // the move handle, and not the 移门框 itself; the frame and multi-selections
                        // clear the handle.
                        InitMoveAndZoom(selectModelGroupCtls[0]);
                    }
                    else
                    {
                        // 判断自由旋转操作关闭
                        InitMoveAndZoom();
                    }
                }
                // Copy and plate edit are offered only when exactly one group is selected, each
                // gated by its own FCLComm check.
                btnCopy.gameObject.SetActive(FCLComm.CanCopyForSlidingDoor(selectModelGroupCtls[0]));
                btnEdit.gameObject.SetActive(FCLComm.IsCanPlateEdit(selectModelGroupCtls));
            }
            else
            {
                // 有多个物体选中
                // 判断自由旋转操作关闭
                btnEdit.gameObject.SetActive(false);
                InitMoveAndZoom();
                btnCopy.gameObject.SetActive(false);
            }
            mirrorXBtn.gameObject.SetActive(FCLComm.CanMirrorForSlidingDoor(selectModelGroupCtls));
            mirrorYBtn.gameObject.SetActive(FCLComm.CanMirrorForSlidingDoor(selectModelGroupCtls));


            // 根据物体类型判断是否可以删除
            if (selectModelGroupCtls[0].componentType != ModelClass.ComponentType.移门框)
            {
                // Delete is decided by the first selected group alone: when it is the 移门框 the
                // button is hidden even if other groups are selected too.
                btnDelete.gameObject.SetActive(true);
            }
            else
            {
                btnDelete.gameObject.SetActive(false);
            }


            btnSelectArea.gameObject.SetActive(FCLComm.SelectAreaForSlidingDoor(selectModelGroupCtls));

            // The checks for the Y-direction buttons get types_V, filled with 横条 in Awake, and
            // those for the X-direction buttons get types_H, filled with 竖条.
            averageBtnV.gameObject.SetActive(FCLComm.CanAverageV(selectModelGroupCtls, types_V));
            averageBtnH.gameObject.SetActive(FCLComm.CanAverageH(selectModelGroupCtls, types_H));
            averageBtnUp.gameObject.SetActive(FCLComm.CanAverageUp(selectModelGroupCtls, types_V));
            averageBtnDown.gameObject.SetActive(FCLComm.CanAverageDown(selectModelGroupCtls, types_V));
            averageBtnLeft.gameObject.SetActive(FCLComm.CanAverageLeft(selectModelGroupCtls, types_H));
            averageBtnRight.gameObject.SetActive(FCLComm.CanAverageRight(selectModelGroupCtls, types_H));
        }

        // 判断参数编辑开启
        if (FCLComm.CanInitInfoValue(selectModelGroupCtls))
        {
            // 有选中，或者选中柜框 可以编辑尺寸参数
            modelInfoWindow.Open();
            // The info window is opened or closed after the tool buttons, for both the empty and
            // the non-empty selection.
            modelInfoWindow.InitInfoValue(selectModelGroupCtls);
        }
        else
        {
            // 否则 修改参数禁用
            modelInfoWindow.Close();
        }
    }

    /// <summary>
    /// 镜头复位按钮事件
    /// </summary>
    private void Rest()
    {
        ModelViewer.ActivateModelViewer.CameraFocus();
    }
    /// <summary>
    /// 镜像X
    /// </summary>
    private void MirrorXFun()
    {
        if (selectModelGroupCtls.Count == 0)
        {
            return;
        }
        // Mirrors every selected group on X; SetMoveAndZoom then rebuilds the handle for the first
        // group under isSet so the handle callbacks ignore the reset, and a step is recorded.
        foreach (var mgc in selectModelGroupCtls)
        {
            mgc.SetXMirror(-1);
        }
        // 重新判断镜像按钮 显示情况
        SetMoveAndZoom();
        RecordUndo();
    }
    /// <summary>
    /// 镜像Y
    /// </summary>
    private void MirrorYFun()
    {
        if (selectModelGroupCtls.Count == 0)
        {
            return;
        }
        // Same as MirrorXFun on the Y axis.
        foreach (var mgc in selectModelGroupCtls)
        {
            mgc.SetYMirror(-1);
        }

        // 重新判断镜像按钮 显示情况
        SetMoveAndZoom();
        RecordUndo();
    }

    /// <summary>
    /// 删除构件
    /// </summary>
    public void DeleteComponent()
    {
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count == 0)
        {
            return;
        }
        // Works on a copy of the selection so panels can be added to the delete list without
        // changing selectModelGroupCtls.
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        mgcs.AddRange(selectModelGroupCtls);
        bool isHave = false;
        foreach (var mgc in selectModelGroupCtls)
        {
            // When any selected group is a 芯板, 横条 or 竖条, every 芯板 under the frame is deleted along
            // with it, since AddModel lays panels out in the gaps between bars.
            if (mgc.componentType == ModelClass.ComponentType.芯板 || mgc.componentType == ModelClass.ComponentType.横条 || mgc.componentType == ModelClass.ComponentType.竖条)
            {
                isHave = true;
                break;
            }
        }
        if (isHave && modelFrames != null)
        {
            List<ModelGroupCtl> haveMgcs = modelFrames.GetMGCsForChildOnType(ModelClass.ComponentType.芯板);
            foreach (var mgc in haveMgcs)
            {
                if (mgcs.Contains(mgc) == false)
                {
                    mgcs.Add(mgc);
                }
            }
        }
        // 删除数组数据
        DeleteComponent(mgcs);
        // 置空选择队列
        selectModelGroupCtls.Clear();
        RootManager.Instance.SetEventsCameras(1);
        RecordUndo();
    }
    /// <summary>
    /// 删除构建
    /// </summary>
    /// <param name="mgc"></param>
    private void DeleteComponent(ModelGroupCtl mgc)
    {
        if (mgc == null)
        {
            return;
        }
        // Deletes child groups first, recursively, so each nested group goes through
        // modelCtrl.Delete before its parent.
        List<ModelGroupCtl> haves = mgc.GetChildsComponent<ModelGroupCtl>(true, true);
        if (haves.Count > 0)
        {
            // 循环删除子结构
            foreach (var have in haves)
            {
                DeleteComponent(have);
            }
        }
        // 执行删除
        if (mgc != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(mgc);
        }
    }
    /// <summary>
    /// 删除构建
    /// </summary>
    /// <param name="listMGCs"></param>
    private void DeleteComponent(List<ModelGroupCtl> listMGCs)
    {
        // 倒序循环删除 防止错误
        if (listMGCs.Count <= 0)
        {
            return;
        }
        // Walks the list from the end; a 选框 entry first has its children moved back to their
        // parent by InitSelectArea before it is deleted.
        for (int i = listMGCs.Count - 1; i >= 0; i--)
        {
            if (listMGCs[i] == null)
            {
                continue;
            }
            // 判断是否是选区操作
            if (listMGCs[i].componentType == ModelClass.ComponentType.选框)
            {
                // 是选区操作的话 初始化选区
                InitSelectArea();
            }
            // 执行删除
            DeleteComponent(listMGCs[i]);
        }
    }

    /// <summary>
    /// 初始化选区
    /// </summary>
    private void InitSelectArea()
    {
        // Moves each child group of the selection-area box back under the box's parent group, then
        // deletes the box, so the grouped components survive.
        if (selectAreaMGC != null)
        {
            List<ModelGroupCtl> haves = selectAreaMGC.GetChildsComponent<ModelGroupCtl>(false, true);
            foreach (var have in haves)
            {
                have.ChangeParent(selectAreaMGC, selectAreaMGC.parentModelGroupCtl);
            }
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(selectAreaMGC);
        }
    }
    /// <summary>
    /// 选区
    /// </summary>
    private void SelectArea()
    {
        // Needs at least one selected group; FCLComm.GetSelectAreaMGC builds or reuses the box
        // around the groups the selection encloses.
        if (selectModelGroupCtls.Count < 1)
        {
            return;
        }
        // 备份当前选择的构建
        List<ModelGroupCtl> _bakSelects = selectModelGroupCtls;
        // 根据当前点选的构建，找到所包围的构建，并转移至创建的选框中去
        selectAreaMGC = FCLComm.GetSelectAreaMGC(selectModelGroupCtls, selectAreaMGC);
        // The old list is kept in _bakSelects because ClickEvt assigns a new list to
        // selectModelGroupCtls on every selection change; the box is selected and the groups it
        // gathered are deselected.
        ModelViewer.ActivateModelViewer.modelCtrl.Select(selectAreaMGC, true);
        ModelViewer.ActivateModelViewer.modelCtrl.Select(_bakSelects, false);
    }

    /// <summary>
    /// 切换多选
    /// </summary>
    /// <param name="arg0"></param>
    private void MultiSelect(bool arg0)
    {
        if (arg0)
        {
            // -1 removes the limit on selected groups and 1 allows just one; JudgeSelect then
            // refreshes the tools.
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = -1;
        }
        else
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = 1;
        }
        JudgeSelect();
    }
    /// <summary>
    /// 复制构建
    /// </summary>
    public void CopyComponent()
    {
        // Only the first selected group is copied, and nothing happens when its componentId is 0.
        if (selectModelGroupCtls.Count <= 0 || selectModelGroupCtls[0]== null|| selectModelGroupCtls[0].componentId == 0)
        {
            // 如果没有选中的 或者 选中的为计算的构建 复制无效
            return;
        }
        CopyComponent(selectModelGroupCtls[0]);
    }

    public void CopyComponent(ModelGroupCtl target, Action<ModelGroupCtl> Call = null)
    {
        // This overload tests componentType for 0 instead; the copy is built from the config
        // looked up by the target's component ID, not cloned from the scene object.
        if (target == null || target.componentType == 0)
        {
            Debug.Log("所选对象为空或者ID为0");
            return;
        }
        AddModel(ConfigDataManger.Instance.GetLocalComponentDicForID(target.componentId), (ModelGroupCtl _mgc) =>
        {
            if (_mgc == null)
            {
                return;
            }
            // The copy is placed one width along the original's right axis, or one height along
            // its up axis when it stretches on X; for a width of 600 the offset is 600 / 1000 =
            // 0.6.
            if (_mgc.isStretch_X == false)
            {
                _mgc.SetLocalPosition(target.transform.localPosition + target.transform.right * target.zoomWidth / 1000);
            }
            else
            {
                _mgc.SetLocalPosition(target.transform.localPosition + target.transform.up * target.zoomHigh / 1000);
            }
            // Size, mirror values and local rotation are copied from the original after the copy
            // is placed.
            _mgc.SetSize(new Vector3(target.zoomWidth, target.zoomHigh, target.zoomThick), true, true);
            _mgc.SetXMirror(target.mirrorXValue);
            _mgc.SetYMirror(target.mirrorYValue);
            _mgc.SetLocalRotation(target.transform.localEulerAngles);
            // Without a callback the copy is queued for selection and AddComponentFinish selects
            // it and records a step; with a callback the caller places the copy itself, as
            // AreaPanelSplit does.
            if (Call == null)
            {
                // 更改选择 激活自由旋转操作
                List<ModelAttrModifier> mams = _mgc.GetChildsComponent<ModelAttrModifier>();
                willBeSelectModelGroupCtl.Add(_mgc);
                AddComponentFinish();
            }
            else
            {
                Call(_mgc);
            }
        }, false, false);
    }
    /// <summary>
    /// 水平方向构建均分
    /// </summary>
    private void AverageV()
    {
        // Single selection: a 移门框 spaces all its 横条 evenly, a single 横条 opens SplitAreaView to
        // split the gap around it; the method returns after this case.
        if (selectModelGroupCtls.Count == 1)
        {
            ModelGroupCtl target = selectModelGroupCtls[0];
            if (target != null)
            {
                switch (target.componentType)
                {
                    case ModelClass.ComponentType.移门框:
                        List<ModelGroupCtl> mgcs = target.GetMGCsForChildOnType(ModelClass.ComponentType.横条);
                        // Panels are deleted before the bars move, since they fill the gaps
                        // between bars.
                        if (mgcs.Count > 0)
                        {
                            // 移动前删除芯板
                            DeleteXinBan();
                            // Bars are sorted by Y so each keeps its place in the order while
                            // moving.
                            mgcs.Sort((ModelGroupCtl x, ModelGroupCtl y) =>
                            {
                                return x.GetLP_Y - y.GetLP_Y;
                            });
                            // The inner height plus one bar height is split into count + 1 steps,
                            // starting from the lower inner edge minus half a bar, shifted by the
                            // frame's centre offset. Example: inner height 1900, bar height 20,
                            // three bars: round(1920 / 4) = 480, so bars sit 480, 960 and 1440
                            // above startPoint, divided by 1000.
                            int interval = Mathf.RoundToInt((target.GetRoomSize().y + mgcs[0].zoomHigh) / (mgcs.Count + 1));
                            Vector3 startPoint = new Vector3(0, target.thickness_Down - mgcs[0].zoomHigh / 2 - (target.zoomHigh / 2f - target.GetCenterOffset().y), 0) / 1000f;
                            for (int i = 0; i < mgcs.Count; i++)
                            {
                                // Each bar keeps its own X and Z; only Y is set.
                                Vector3 point = Vector3.up * interval * (i + 1) / 1000f + (new Vector3(mgcs[i].GetLocalPositon().x, 0, mgcs[i].GetLocalPositon().z)) + startPoint;
                                FCLComm.SetModelGroupCtlInfo(mgcs[i], point, isLocal: true);
                            }
                            RecordUndo();
                        }
                        break;
                    case ModelClass.ComponentType.横条:
                        if (modelFrames != null)
                        {
                            ModelClass.AreaInfo areaInfo = null;
                            List<ModelClass.ComponentType> litTypes = new List<ModelClass.ComponentType>();
                            litTypes.Add(ModelClass.ComponentType.横条);
                            litTypes.Add(ModelClass.ComponentType.竖条);
                            // Looks for the free area around the selected 横条 among the frame's
                            // bars; when none is found a hint text from MultilingualManage is
                            // shown and nothing changes.
                            areaInfo = FCLComm.GetInterspaceForArk(modelFrames, litTypes, target.GetLP, target);
                            if (areaInfo == null)
                            {
                                UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
                                {
                                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("141"), 3);
                                });
                                return;
                            }
                            UIMgr.Instance.Open("SplitAreaView", false, (GameObject obj) =>
                            {
                                // SplitAreaView gets the area size, the axis, the bar height and
                                // 18; the count it returns goes to AreaPanelSplit, and on success
                                // the copies become the selection and the original bar is deleted,
                                // so one bar is replaced by num - 1 evenly spaced bars.
                                obj.GetComponent<SplitAreaView>().Init(areaInfo.Size, GridLayoutGroup.Axis.Vertical, target.zoomHigh, (int num) =>
                                 {
                                     Debug.Log("均分数量为:" + num);
                                    AreaPanelSplit(areaInfo, GridLayoutGroup.Axis.Vertical, num, target, (bool isOK, List<ModelGroupCtl> newMgcs) =>
                                      {
                                          if (isOK)
                                          {
                                              willBeSelectModelGroupCtl = newMgcs;
                                              willBeDeleteModelGroupCtl.Add(target);
                                              AddComponentFinish();
                                          }
                                      });
                                }, 18);
                            });
                        }
                        break;
                }
            }
            return;
        }

        // Two selected 横条 stay put and every sibling 横条 strictly between them is spaced evenly.
        // Example: Y 0.2 and 1.0 with three bars between gives (1.0 - 0.2) / 4 = 0.2, placing them
        // at 0.4, 0.6 and 0.8 in list order.
        if (selectModelGroupCtls.Count == 2)
        {
            if (selectModelGroupCtls[0].componentType == ModelClass.ComponentType.横条)
            {
                float min = Mathf.Min(selectModelGroupCtls[0].GetLocalPositon().y, selectModelGroupCtls[1].GetLocalPositon().y);
                float max = Mathf.Max(selectModelGroupCtls[0].GetLocalPositon().y, selectModelGroupCtls[1].GetLocalPositon().y);
                // Candidates are the 横条 under the parent of the first selected bar.
                List<ModelGroupCtl> mgcs = selectModelGroupCtls[0].parentModelGroupCtl.GetMGCsForChildOnType(ModelClass.ComponentType.横条);
                List<ModelGroupCtl> betweens = new List<ModelGroupCtl>();
                for (int i = 0; i < mgcs.Count; i++)
                {
                    if (mgcs[i].GetLocalPositon().y > min && mgcs[i].GetLocalPositon().y < max)
                    {
                        betweens.Add(mgcs[i]);
                    }
                }
                if (betweens.Count == 0)
                {
                    return;
                }
                float interval = (max - min) / (betweens.Count + 1);
                for (int i = 0; i < betweens.Count; i++)
                {
                    Vector3 point = Vector3.up * interval * (i + 1) + (new Vector3(betweens[i].GetLocalPositon().x, min, betweens[i].GetLocalPositon().z));
                    FCLComm.SetModelGroupCtlInfo(betweens[i], point, isLocal: true);
                }
                RecordUndo();
            }
        }
        else
        {
            // Three or more selected 横条 are sorted by Y; the lowest and highest stay, and the
            // inner ones are spaced between them. Example: Y 0, 0.1, 0.5 and 0.9 give interval
            // 0.3, moving the middle two to 0.3 and 0.6.
            if (selectModelGroupCtls[0].componentType == ModelClass.ComponentType.横条)
            {
                selectModelGroupCtls.Sort((ModelGroupCtl x, ModelGroupCtl y) =>
                {
                    return x.GetLP_Y - y.GetLP_Y;
                });
                float min = selectModelGroupCtls[0].GetLocalPositon().y;
                float max = selectModelGroupCtls[selectModelGroupCtls.Count - 1].GetLocalPositon().y;
                float interval = (max - min) / (selectModelGroupCtls.Count - 1);
                for (int i = 1; i < selectModelGroupCtls.Count - 1; i++)
                {
                    Vector3 point = Vector3.up * interval * i + (new Vector3(selectModelGroupCtls[i].GetLocalPositon().x, min, selectModelGroupCtls[i].GetLocalPositon().z));
                    FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[i], point, isLocal: true);
                }
                RecordUndo();
            }
        }
    }
    /// <summary>
    /// Requests number - 1 copies of the target through CopyComponent and positions them only once
    /// the last one has reported back, spacing them across the area with the target's own width
    /// counted in.
    /// </summary>
    private void AreaPanelSplit(ModelClass.AreaInfo areaInfo, GridLayoutGroup.Axis axis, int number, ModelGroupCtl traget, Action<bool, List<ModelGroupCtl>> callBack)
    {
        if (areaInfo == null || traget == null)
        {
            callBack(false, null);
            return;
        }
        if (modelFrames == null)
        {
            callBack(false, null);
            return;
        }
        List<ModelGroupCtl> banJians = new List<ModelGroupCtl>();
        int interval = 0;
        Vector3 startPoint = Vector3.zero;
        // banJians collects copies in the order their callbacks arrive, and the Count check makes
        // the positioning block run exactly once, whether the callbacks come back at once or
        // later.
        for (int i = 0; i < number - 1; i++)
        {
            CopyComponent(traget, (ModelGroupCtl mgc) =>
            {
                banJians.Add(mgc);
                if (banJians.Count == number - 1)
                {
                    switch (axis)
                    {
                        case GridLayoutGroup.Axis.Horizontal:
                            // Horizontal: interval is (area width + bar width) / number, rounded,
                            // starting from the area's left edge inside the frame minus half a
                            // bar. Example: area 1000 wide, bar 20, number 4 gives round(1020 / 4)
                            // = 255, so three copies at 255, 510 and 765 from startPoint.
                            interval = Mathf.RoundToInt((areaInfo.Size.x + traget.zoomWidth) / (number));
                            startPoint = new Vector3(-modelFrames.zoomWidth / 2f + modelFrames.thickness_Left + areaInfo.minPoint.x - traget.zoomWidth / 2f, 0, 0) / 1000f;
                            for (int j = 0; j < banJians.Count; j++)
                            {
                                Vector3 point = Vector3.right * interval * (j + 1) / 1000f + (new Vector3(0, traget.GetLocalPositon().y, traget.GetLocalPositon().z)) + startPoint;
                                FCLComm.SetModelGroupCtlInfo(banJians[j], point, isLocal: true);
                            }
                            break;
                        case GridLayoutGroup.Axis.Vertical:
                            // Vertical: the same with heights, with startPoint built from the
                            // frame's lower thickness, the area's lower edge and the frame's
                            // centre offset.
                            interval = Mathf.RoundToInt((areaInfo.Size.y + traget.zoomHigh) / (number));
                            startPoint = new Vector3(0, modelFrames.thickness_Down + areaInfo.minPoint.y - traget.zoomHigh / 2 + (modelFrames.GetCenterOffset().y - modelFrames.zoomHigh / 2), 0) / 1000f;
                            for (int j = 0; j < banJians.Count; j++)
                            {
                                Vector3 point = Vector3.up * interval * (j + 1) / 1000f + (new Vector3(traget.GetLocalPositon().x, 0, traget.GetLocalPositon().z)) + startPoint;
                                FCLComm.SetModelGroupCtlInfo(banJians[j], point, isLocal: true);
                            }
                            break;
                    }
                    // Reports success with the copies; the callers delete the original target
                    // afterwards.
                    callBack(true, banJians);
                }
            });
        }
    }

    /// <summary>
    /// 垂直方向构建均分
    /// </summary>
    private void AverageH()
    {
        // Same structure as AverageV on the X axis with 竖条: a frame spaces all its 竖条 across the
        // inner width, a single 竖条 opens SplitAreaView horizontally, and selected 竖条 space the
        // ones between them.
        if (selectModelGroupCtls.Count == 1)
        {
            ModelGroupCtl target = selectModelGroupCtls[0];
            if (target != null)
            {
                switch (target.componentType)
                {
                    case ModelClass.ComponentType.移门框:
                        List<ModelGroupCtl> mgcs = target.GetMGCsForChildOnType(ModelClass.ComponentType.竖条);
                        if (mgcs.Count > 0)
                        {
                            DeleteXinBan();
                            mgcs.Sort((ModelGroupCtl x, ModelGroupCtl y) =>
                            {
                                return x.GetLP_X - y.GetLP_X;
                            });

                            // Example: inner width 760, bar width 40, two bars: round(800 / 3) =
                            // 267, so X offsets 267 and 534 from startPoint, the left inner edge
                            // minus half a bar, divided by 1000.
                            int interval = Mathf.RoundToInt((target.GetRoomSize().x + mgcs[0].zoomWidth) / (mgcs.Count + 1));
                            Vector3 startPoint = new Vector3(-target.zoomWidth / 2f + target.thickness_Left - mgcs[0].zoomWidth / 2f, 0, 0) / 1000f;
                            for (int i = 0; i < mgcs.Count; i++)
                            {
                                Vector3 point = Vector3.right * interval * (i + 1) / 1000f + (new Vector3(0, mgcs[i].GetLocalPositon().y, mgcs[i].GetLocalPositon().z)) + startPoint;
                                FCLComm.SetModelGroupCtlInfo(mgcs[i], point, isLocal: true);
                            }
                            RecordUndo();
                        }
                        break;
                    case ModelClass.ComponentType.竖条:
                        if (modelFrames != null)
                        {
                            ModelClass.AreaInfo areaInfo = null;
                            List<ModelClass.ComponentType> litTypes = new List<ModelClass.ComponentType>();
                            litTypes.Add(ModelClass.ComponentType.横条);
                            litTypes.Add(ModelClass.ComponentType.竖条);
                            areaInfo = FCLComm.GetInterspaceForArk(modelFrames, litTypes, target.GetLP, target);
                            if (areaInfo == null)
                            {
                                UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
                                {
                                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("141"), 3);
                                });
                                return;
                            }
                            UIMgr.Instance.Open("SplitAreaView", false, (GameObject obj) =>
                            {
                                obj.GetComponent<SplitAreaView>().Init(areaInfo.Size, GridLayoutGroup.Axis.Horizontal, target.zoomWidth, (int num) =>
                                {
                                    Debug.Log("均分数量为:" + num);
                                    AreaPanelSplit(areaInfo, GridLayoutGroup.Axis.Horizontal, num, target, (bool isOK, List<ModelGroupCtl> newMgcs) =>
                                    {
                                        if (isOK)
                                        {
                                            willBeSelectModelGroupCtl = newMgcs;
                                            willBeDeleteModelGroupCtl.Add(target);
                                            AddComponentFinish();
                                        }
                                    });
                                }, 18);
                            });
                        }
                        break;
                }
            }
            return;
        }
        // Two selected 竖条 stay put and the sibling 竖条 strictly between their X values are spaced
        // evenly, as in AverageV.
        if (selectModelGroupCtls.Count == 2)
        {
            if (selectModelGroupCtls[0].componentType == ModelClass.ComponentType.竖条)
            {
                float min = Mathf.Min(selectModelGroupCtls[0].GetLocalPositon().x, selectModelGroupCtls[1].GetLocalPositon().x);
                float max = Mathf.Max(selectModelGroupCtls[0].GetLocalPositon().x, selectModelGroupCtls[1].GetLocalPositon().x);
                List<ModelGroupCtl> mgcs = selectModelGroupCtls[0].parentModelGroupCtl.GetMGCsForChildOnType(ModelClass.ComponentType.竖条);
                List<ModelGroupCtl> betweens = new List<ModelGroupCtl>();
                for (int i = 0; i < mgcs.Count; i++)
                {
                    if (mgcs[i].GetLocalPositon().x > min && mgcs[i].GetLocalPositon().x < max)
                    {
                        betweens.Add(mgcs[i]);
                    }
                }
                if (betweens.Count == 0)
                {
                    return;
                }
                float interval = (max - min) / (betweens.Count + 1);
                for (int i = 0; i < betweens.Count; i++)
                {
                    Vector3 point = Vector3.right * interval * (i + 1) + (new Vector3(min, betweens[i].GetLocalPositon().y, betweens[i].GetLocalPositon().z));
                    FCLComm.SetModelGroupCtlInfo(betweens[i], point, isLocal: true);
                }
                RecordUndo();
            }
        }
        else
        {
            // Three or more selected 竖条 are sorted by X; the outermost stay and the inner ones are
            // spaced between them.
            if (selectModelGroupCtls[0].componentType == ModelClass.ComponentType.竖条)
            {
                selectModelGroupCtls.Sort((ModelGroupCtl x, ModelGroupCtl y) =>
                {
                    return x.GetLP_X - y.GetLP_X;
                });
                float min = selectModelGroupCtls[0].GetLocalPositon().x;
                float max = selectModelGroupCtls[selectModelGroupCtls.Count - 1].GetLocalPositon().x;
                float interval = (max - min) / (selectModelGroupCtls.Count - 1);
                for (int i = 1; i < selectModelGroupCtls.Count - 1; i++)
                {
                    Vector3 point = Vector3.right * interval * i + (new Vector3(min, selectModelGroupCtls[i].GetLocalPositon().y, selectModelGroupCtls[i].GetLocalPositon().z));
                    FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[i], point, isLocal: true);
                }
                RecordUndo();
            }
        }
    }
    /// <summary>
    /// 上按钮事件
    /// </summary>
    private void AverageUp()
    {
        // Spaces every 横条 above the first selected bar between that bar and the frame's upper
        // inner limit; nothing happens unless the bar's parent is the 移门框.
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count < 1)
        {
            return;
        }
        ModelGroupCtl parent = selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.移门框)
        {
            return;
        }
        float min = selectModelGroupCtls[0].GetLocalPositon().y;
        // Upper limit: frame height minus half the top thickness, shifted by the centre offset.
        // Example: zoomHigh 2000, thickness_Up 60, offset 0: 2.0 - 0.03 - 1.0 = 0.97; with the
        // selected bar at 0.37 and two bars above, interval 0.2 places them at 0.57 and 0.77 in
        // list order.
        float max = parent.zoomHigh / 1000f - parent.thickness_Up / 2000f - (parent.zoomHigh / 2f - parent.GetCenterOffset().y) / 1000f;
        List<ModelGroupCtl> haves = parent.GetMGCsForChildOnType(ModelClass.ComponentType.横条);
        List<ModelGroupCtl> betweens = new List<ModelGroupCtl>();
        for (int i = 0; i < haves.Count; i++)
        {
            if (haves[i].GetLocalPositon().y > min)
            {
                betweens.Add(haves[i]);
            }
        }
        if (betweens.Count == 0)
        {
            return;
        }
        float interval = (max - min) / (betweens.Count + 1);
        for (int i = 0; i < betweens.Count; i++)
        {
            Vector3 point = Vector3.up * interval * (i + 1) + (new Vector3(betweens[i].GetLocalPositon().x, min, betweens[i].GetLocalPositon().z));
            FCLComm.SetModelGroupCtlInfo(betweens[i], point, isLocal: true);
        }
        RecordUndo();
    }
    /// <summary>
    /// 下按钮事件
    /// </summary>
    private void AverageDown()
    {
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count < 1)
        {
            return;
        }
        ModelGroupCtl parent = selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.移门框)
        {
            return;
        }
        // Lower limit: bottom thickness minus half of FCLComm.minSize, with the same centre shift;
        // bars below the selected one are spaced from this limit up to the selected bar.
        float min = (parent.thickness_Down / 1000f - FCLComm.minSize / 2000f - (parent.zoomHigh / 2f - parent.GetCenterOffset().y) / 1000f);
        float max = selectModelGroupCtls[0].GetLocalPositon().y;
        List<ModelGroupCtl> haves = parent.GetMGCsForChildOnType(ModelClass.ComponentType.横条);
        List<ModelGroupCtl> betweens = new List<ModelGroupCtl>();
        for (int i = 0; i < haves.Count; i++)
        {
            if (haves[i].GetLocalPositon().y < max)
            {
                betweens.Add(haves[i]);
            }
        }
        if (betweens.Count == 0)
        {
            return;
        }
        float interval = (max - min) / (betweens.Count + 1);
        for (int i = 0; i < betweens.Count; i++)
        {
            Vector3 point = Vector3.up * interval * (i + 1) + (new Vector3(betweens[i].GetLocalPositon().x, min, betweens[i].GetLocalPositon().z));
            FCLComm.SetModelGroupCtlInfo(betweens[i], point, isLocal: true);
        }
        RecordUndo();
    }
    /// <summary>
    /// 左按钮事件
    /// </summary>
    private void AverageLeft()
    {
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count < 1)
        {
            return;
        }
        ModelGroupCtl parent = selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.移门框)
        {
            return;
        }
        // Left limit: minus half the frame width plus half the left thickness. Example: width 800,
        // thickness_Left 60: -0.4 + 0.03 = -0.37; 竖条 left of the selected one are spaced between
        // it and this limit.
        float min = (-parent.zoomWidth / 2000f + parent.thickness_Left / 2000f);
        float max = selectModelGroupCtls[0].GetLocalPositon().x;
        Debug.Log("min=" + min.ToString() + "maxX= " + max.ToString());
        List<ModelGroupCtl> haves = parent.GetMGCsForChildOnType(ModelClass.ComponentType.竖条);
        List<ModelGroupCtl> betweens = new List<ModelGroupCtl>();
        for (int i = 0; i < haves.Count; i++)
        {
            if (haves[i].GetLocalPositon().x < max)
            {
                betweens.Add(haves[i]);
            }
        }
        if (betweens.Count == 0)
        {
            return;
        }
        float interval = (max - min) / (betweens.Count + 1);
        for (int i = 0; i < betweens.Count; i++)
        {
            Vector3 point = Vector3.right * interval * (i + 1) + (new Vector3(min, betweens[i].GetLocalPositon().y, betweens[i].GetLocalPositon().z));
            FCLComm.SetModelGroupCtlInfo(betweens[i], point, isLocal: true);
        }
        RecordUndo();
    }
    /// <summary>
    /// 右按钮事件
    /// </summary>
    private void AverageRight()
    {
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count < 1)
        {
            return;
        }
        ModelGroupCtl parent = selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.移门框)
        {
            return;
        }
        // Here min holds the right limit and max the selected bar's X, so (min - max) stays
        // positive and bars to the right are placed outward from the selected bar. Example: limit
        // 0.37, bar at 0.07, two bars: interval 0.1, placing them at 0.17 and 0.27.
        float min = (parent.zoomWidth / 2000f - parent.thickness_Right / 2000f);
        float max = selectModelGroupCtls[0].GetLocalPositon().x;
        List<ModelGroupCtl> haves = parent.GetMGCsForChildOnType(ModelClass.ComponentType.竖条);
        List<ModelGroupCtl> betweens = new List<ModelGroupCtl>();
        for (int i = 0; i < haves.Count; i++)
        {
            if (haves[i].GetLocalPositon().x > max)
            {
                betweens.Add(haves[i]);
            }
        }
        if (betweens.Count == 0)
        {
            return;
        }
        float interval = (min - max) / (betweens.Count + 1);
        for (int i = 0; i < betweens.Count; i++)
        {
            Vector3 point = Vector3.right * interval * (i + 1) + (new Vector3(max, betweens[i].GetLocalPositon().y, betweens[i].GetLocalPositon().z));
            FCLComm.SetModelGroupCtlInfo(betweens[i], point, isLocal: true);
        }
        RecordUndo();
    }

    /// <summary>
    /// 输入方案深度
    /// </summary>
    /// <param name="arg0"></param>
    private void SetDepth(string arg0)
    {
        // The text is turned into a number by InputValueRange with 9 and 50 as the range and 32 as
        // the last argument; that number replaces the field text and currentDepth, and the frame
        // is resized to all three current sizes.
        int tValue = CommFun.CommFuns.InputValueRange(arg0, 9, 50, 32);
        inputDepth.text = tValue.ToString();
        currentDepth = tValue;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentDepth), false, true);
        }
        InitInfo();
        SetCamera();
        RecordUndo();
    }

    /// <summary>
    /// 输入方案高度
    /// </summary>
    /// <param name="arg0"></param>
    private void SetHeight(string arg0)
    {
        // Same pattern with 300, 3000 and 2100; the frame is also moved so its centre sits at half
        // the new height, for example 2100 / 2000 = 1.05.
        int tValue = CommFun.CommFuns.InputValueRange(arg0, 300, 3000, 2100);
        inputHeight.text = tValue.ToString();
        currentHeight = tValue;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentDepth), false, true);
            modelFrames.SetPosition(new Vector3(0, currentHeight, 0) / 2000);
        }
        InitInfo();
        SetCamera();
        RecordUndo();
    }

    /// <summary>
    /// 输入方案宽度
    /// </summary>
    /// <param name="arg0"></param>
    private void SetWidth(string arg0)
    {
        // Same pattern with 100, 3000 and 800; a width change needs no move because the frame
        // stays centred on X.
        int tValue = CommFun.CommFuns.InputValueRange(arg0, 100, 3000, 800);
        inputWidth.text = tValue.ToString();
        currentWidth = tValue;
        if (modelFrames != null)
        {
            modelFrames.SetSize(new Vector3(currentWidth, currentHeight, currentDepth), false, true);
        }
        InitInfo();
        SetCamera();
        RecordUndo();
    }
    /// <summary>
    /// 切换橱柜框的事件
    /// </summary>
    /// <param name="arg0"></param>
    private void SelectFrame(bool arg0)
    {
        // Category toggles rebuild the list only while the model tab is on; switching a category
        // off does nothing.
        if (arg0 && togModel.isOn)
        {
            ModelFun(true);
        }
    }
    /// <summary>
    /// 切换结构件
    /// </summary>
    /// <param name="arg0"></param>
    private void SelectJCComponent(bool arg0)
    {
        if (arg0 && togModel.isOn)
        {
            ModelFun(true);
        }
    }

    /// <summary>
    /// 切换附件
    /// </summary>
    /// <param name="arg0"></param>
    private void SelectFJ(bool arg0)
    {
        if (arg0 && togModel.isOn)
        {
            ModelFun(true);

        }
    }
    /// <summary>
    /// 删除芯板
    /// </summary>
    private void DeleteXinBan()
    {
        // 移动之前先删掉方案子部件中的芯板
        if (modelFrames != null)
        {
            // Removes every 芯板 under the frame; called before bars are moved or added, because
            // panels fill the gaps between bars.
            List<ModelGroupCtl> mgcs = modelFrames.GetMGCsForChildOnType(ModelClass.ComponentType.芯板);
            DeleteComponent(mgcs);
        }
    }
    #endregion
    #region 方案管理
    /// <summary>
    /// 配置数据
    /// </summary>
    /// <param name="_config"></param>
    public void AddSlidingDoorDesign(BelraDor.BasicComponent _config)
    {
        // Loads a saved door: keeps the config and its catalogue, empties the scene, reads the
        // door JSON from the component's local path and sets doorName to the config's name.
        config = _config;
        slidingDoorCatalogue = ConfigDataManger.Instance.GetCatalogueForID(config.cid);

        ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();

        RootManager.Instance.SetEventsCameras(1);
        ModelClass.DoorComponent Originaldata = ZalreRen.JsonHelper.ConvertClass<ModelClass.DoorComponent>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(config))));
        Originaldata.doorName = _config.name;
        // The loading view stays up until the build callback closes it, also when the build
        // returns null.
        UIMgr.Instance.Open("LoadingView", false);
        string frameName = "移门_" + CommFun.CommFuns.GetStringForTimeForMS();
        // Same placement as in Execute: the frame's centre is half its height above the origin.
        Vector3 framePoint = new Vector3(0, (Originaldata.doorComponent.zoomHigh / 2f) / 1000f, 0);
        JsonConvertModel.Instance.JsonConvertSlidingDoor(Originaldata, ModelViewer.ActivateModelViewer.modelParent, frameName, framePoint, null, (ModelGroupCtl _modelGrouCtl) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (_modelGrouCtl == null)
            {
                return;
            }

            // After Init, AddComponentFinish records the loaded door as the first undo step.
            modelFrames = _modelGrouCtl;
            Init();
            AddComponentFinish();
        }, true);
    }
    #endregion
    #region  构件管理
    /// <summary>
    /// 拖拽添加构件
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="classifyType"></param>
    /// <param name="arg3"></param>
    /// <param name="size"></param>
    private void DragAddComponent(BelraDor.BasicComponent compontentConfig, ModelClass.ClassifyType classifyType, Vector2 arg3, Vector3? size)
    {
        // Raycasts from the drop point; the hit must carry a ModelAttrModifier. If the hit's group
        // has a group with an ID above it, the whole modifier group from GetMAMGroup is changed,
        // otherwise only the hit modifier; dropping a model does nothing here.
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
            //当前选中的模型的所存在的ModelGroupCtl是否含有ID 可以找到所选中物体的父物体一下去找ModelGroupCtl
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
                case ModelClass.ClassifyType.模型:
                    break;
                case ModelClass.ClassifyType.纹理:
                    // The texture arrives through a callback and only the first returned texture
                    // is applied; a step is recorded only when FCLComm.ChangTexture reports true.
                    MaterialManager.Instance.GetTexture2D(compontentConfig.id, (List<ZalrerenTexture2D> tex) =>
                    {
                        if (tex != null && tex.Count > 0)
                        {
                            if (FCLComm.ChangTexture(tex[0], compontentConfig, selectMams))
                                RecordUndo();
                        }
                    }, true, true);
                    break;

                case ModelClass.ClassifyType.材质:
                    if (FCLComm.ChangMaterials(compontentConfig, selectMams))
                        RecordUndo();
                    break;
            }
        });
    }

    /// <summary>
    /// 点击添加构件
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="classify"></param>
    /// <param name="size"></param>
    public void AddComponent(BelraDor.BasicComponent compontentConfig, ModelClass.ClassifyType classify, Vector3? size)
    {
        // Click path: models go to AddModel without a callback, so they are selected and recorded
        // there; textures and materials apply to the current selection list and record when
        // FCLComm reports a change.
        switch (classify)
        {
            case ModelClass.ClassifyType.模型:
                AddModel(compontentConfig, null);
                break;
            case ModelClass.ClassifyType.纹理:
                MaterialManager.Instance.GetTexture2D(compontentConfig.id, (List<ZalrerenTexture2D> tex) =>
                {
                    if (tex != null && tex.Count > 0)
                    {
                        if (FCLComm.ChangTexture(tex[0], compontentConfig, ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
                            RecordUndo();
                    }
                }, true, true);
                break;

            case ModelClass.ClassifyType.材质:
                if (FCLComm.ChangMaterials(compontentConfig, ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
                    RecordUndo();
                break;
        }
    }
    /// <summary>
    /// 更改模型材质
    /// </summary>
    /// <param name="tb"></param>
    /// <param name="modelAttrs"></param>
    private void ChangMaterials(BelraDor.BasicComponent tb, List<ModelAttrModifier> modelAttrs)
    {
        // Looks up a material by the config's name and applies it to each modifier; a step is
        // recorded as soon as one entry is non-null.
        Material mater = MaterialManager.Instance.GetTestMater(tb.name);
        bool isRecord = false;
        foreach (var item in modelAttrs)
        {
            item.modelGroupCtl.GetHaveIDModelGroupCtl();
            if (item != null)
            {
                item.ChangeMaterial(mater);
                isRecord = true;
            }
        }
        if (isRecord)
        {
            RecordUndo();
        }
    }
    /// <summary>
    /// 生成模型
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="Call"></param>
    /// <param name="isSelect"></param>
    /// <param name="isReplace"></param>
    public void AddModel(BelraDor.BasicComponent compontentConfig, Action<ModelGroupCtl> Call, bool isSelect = true, bool isReplace = true)
    {
        // A null config still reports back through Call(null), so a caller waiting on a copy gets
        // an answer.
        if (compontentConfig == null)
        {
            if (Call != null)
            {
                Call(null);
            }
            return;
        }
        // 当callback为空，且判断选择为空的情况
        // 当为不覆盖型且callback不为空无判断
        UIMgr.Instance.Open("LoadingView", false);
        // The loading view covers the fetch of the model data for the config's ID from DataPool,
        // and a null result is logged and ends the call.
        DataPool.Instance.GetData(compontentConfig.id, (object _obj) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (_obj == null)
            {
                Debug.LogError("加载失败：" + compontentConfig.id);
                return;
            }

            ModelClass.ComponentType type = ConfigDataManger.Instance.GetComponentType(compontentConfig);
            // Any component other than a 移门框 needs a frame; without modelFrames it is refused and
            // a hint is shown.
            if (modelFrames == null && type != ModelClass.ComponentType.移门框)
            {
                UIMgr.Instance.Open("HintFrameView", false, (GameObject obj1) =>
                {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("24"));
                });

                // 没有框架，使用非移门框的构件生成失败
                return;
            }
            // A new 移门框 while the current frame has child groups asks for confirmation, because
            // the private AddModel deletes all models before placing the new frame.
            if (modelFrames != null && type == ModelClass.ComponentType.移门框 && modelFrames.GetChildsComponent<ModelGroupCtl>().Count > 0)
            {
                UIMgr.Instance.Open("AffirmFrameView", false, (GameObject objAff) =>
                {
                    objAff.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("57"), (bool isTrue) =>
                    {
                        if (isTrue)
                        {
                            // 存在其它构件，切换框架的话
                            AddModel(_obj, type, compontentConfig, isSelect, Call, isReplace);
                        }
                    });
                });
                return;
            }
            AddModel(_obj, type, compontentConfig, isSelect, Call, isReplace);
        });
    }

    /// <summary>
    /// 添加模型的真实执行方法
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="type"></param>
    /// <param name="compontentConfig"></param>
    /// <param name="isSelect"></param>
    /// <param name="Call"></param>
    /// <param name="isReplace"></param>
    private void AddModel(object _obj, ModelClass.ComponentType type, BelraDor.BasicComponent compontentConfig, bool isSelect, Action<ModelGroupCtl> Call, bool isReplace = true)
    {
        // Copy path, taken whenever a callback is given: the object goes under the parent of the
        // first selected group, panels are removed first if that group is a bar, and the callback
        // does the positioning.
        if (Call != null)
        {
            // 结构件生成 复制构件处理
            if (selectModelGroupCtls[0].componentType == ModelClass.ComponentType.横条 || selectModelGroupCtls[0].componentType == ModelClass.ComponentType.竖条)
            {
                DeleteXinBan();
            }
            Vector3? localPoint = null;
            Vector3? size = null;
            Vector3? rotate = null;

            ModelGroupCtl mgcPatent = selectModelGroupCtls[0].parentModelGroupCtl;

            // ModelGroupInit gets no position, size or rotation here, since the callback sets
            // them.
            GameObject obj = Instantiate(_obj as GameObject);
            ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
            ModelViewer.ActivateModelViewer.AddModel(obj, mgcPatent.transform, true, true);
            JsonConvertModel.Instance.ModelGroupInit(obj, compontentConfig, modelFrames, localPoint, size, rotate);
            Call(mgc);
            return;
        }

        // A new frame replaces the whole scene; config is cleared, so a later SaveScheme goes to
        // SaveAsScheme. The frame is centred at half of currentHeight (2000 gives Y 1.0) and sized
        // to the current width and height while keeping its own thickness.
        if (type == ModelClass.ComponentType.移门框)
        {
            GameObject obj = GameObject.Instantiate(_obj as GameObject);
            ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
            config = null;
            ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();
            ModelViewer.ActivateModelViewer.AddModel(obj, ModelViewer.ActivateModelViewer.modelParent, true, true);
            modelFrames = mgc;
            Vector3 localPoint = new Vector3(0, currentHeight / 2f, 0) / 1000f;
            JsonConvertModel.Instance.ModelGroupInit(obj, compontentConfig, null, localPoint, new Vector3(currentWidth, currentHeight, currentDepth));
            if (mgc != null)
            {
                mgc.SetSize(new Vector3(currentWidth, currentHeight, mgc.zoomThick), false, true);
            }
            Init();
        }
        else
        {
            // 素材构件生成 更改构件处理
            if (selectModelGroupCtls.Count > 0)
            {
                // Replacement: each selected group of the same type gets a new instance with the
                // position, size and rotation of the old group's nearest group with an ID.
                for (var i = 0; i < selectModelGroupCtls.Count; i++)
                {
                    ModelGroupCtl mgc = selectModelGroupCtls[i];
                    Vector3? localPoint = null;
                    Vector3? size = null;
                    Vector3? rotate = null;
                    if (mgc != null && type == mgc.componentType)
                    {
                        GameObject obj = GameObject.Instantiate(_obj as GameObject);
                        ModelGroupCtl NmGc = obj.GetComponent<ModelGroupCtl>();
                        ModelGroupCtl hmgc = mgc.GetHaveIDModelGroupCtl();
                        localPoint = hmgc.GetLocalPositon();
                        size = new Vector3(hmgc.zoomWidth, hmgc.zoomHigh, hmgc.zoomThick);
                        rotate = hmgc.transform.localEulerAngles;
                        if (isReplace)
                        {
                            // With isReplace the old group is queued for deletion; a group whose
                            // component ID is 0 is replaced through its parent group.
                            if (mgc.componentId == 0)
                            {
                                willBeDeleteModelGroupCtl.Add(mgc.parentModelGroupCtl);
                            }
                            else
                            {
                                willBeDeleteModelGroupCtl.Add(mgc);
                            }
                        }
                        ModelViewer.ActivateModelViewer.AddModel(obj, modelFrames.thisTran, true, true);
                        JsonConvertModel.Instance.ModelGroupInit(obj, compontentConfig, modelFrames, localPoint, size, rotate);

                        // 如果生成构件为所选中构件下 更改对象，记录需要勾选的构件
                        if (isSelect)
                        {
                            willBeSelectModelGroupCtl.Add(NmGc);
                        }
                    }
                    else
                    {
                        // Selected groups of another type stay selected.
                        if (isSelect)
                        {
                            willBeSelectModelGroupCtl.Add(mgc);
                        }
                    }
                }
            }
            else
            {
                // Nothing selected, bar: panels are removed and the bar is placed at the vertical
                // middle of the inner space. Example: zoomHigh 2000, thickness_Up 40,
                // thickness_Down 60: 1900 / 2 + 60 - 1000 = 10, so Y 0.01.
                if (type == ModelClass.ComponentType.横条 || type == ModelClass.ComponentType.竖条)
                {
                    // 在框中添加横竖条，移除芯板
                    DeleteXinBan();
                    Vector3? localPoint = (new Vector3(0, (modelFrames.zoomHigh - modelFrames.thickness_Up - modelFrames.thickness_Down) / 2 + modelFrames.thickness_Down - modelFrames.zoomHigh / 2f, 0) / 1000f);
                    Vector3? size = null;
                    Vector3? rotate = null;
                    // 生成构件，并赋值基础信息
                    GameObject obj = GameObject.Instantiate(_obj as GameObject);
                    ModelGroupCtl newmgc = obj.GetComponent<ModelGroupCtl>();
                    ModelViewer.ActivateModelViewer.AddModel(obj, modelFrames.thisTran, true, true);
                    JsonConvertModel.Instance.ModelGroupInit(obj, compontentConfig, modelFrames, localPoint, size, rotate);
                    if (isSelect)
                    {
                        willBeSelectModelGroupCtl.Add(newmgc);

                    }
                }
                else if (type == ModelClass.ComponentType.芯板)
                {
                    // Panel with panels present: every existing 芯板 is replaced in place, so all
                    // panels change together.
                    List<ModelGroupCtl> haveMgcs = modelFrames.GetMGCsForChildOnType(ModelClass.ComponentType.芯板);
                    // 同时改变所有芯板的材质
                    if (haveMgcs.Count > 0)
                    {
                        // 当已存在至少一个芯板的时候
                        for (var i = 0; i < haveMgcs.Count; i++)
                        {
                            ModelGroupCtl mgc = haveMgcs[i];
                            Vector3? localPoint = null;
                            Vector3? size = null;
                            Vector3? rotate = null;
                            if (mgc != null)
                            {
                                GameObject obj = GameObject.Instantiate(_obj as GameObject);
                                ModelGroupCtl NmGc = obj.GetComponent<ModelGroupCtl>();
                                ModelGroupCtl hmgc = mgc.GetHaveIDModelGroupCtl();
                                localPoint = hmgc.GetLocalPositon();
                                size = new Vector3(hmgc.zoomWidth, hmgc.zoomHigh, hmgc.zoomThick);
                                rotate = hmgc.transform.localEulerAngles;
                                willBeDeleteModelGroupCtl.Add(mgc);
                                ModelViewer.ActivateModelViewer.AddModel(obj, modelFrames.thisTran, true, true);

                                JsonConvertModel.Instance.ModelGroupInit(obj, compontentConfig, modelFrames, localPoint, size, rotate);

                            }
                        }
                    }
                    else
                    {
                        // 当没有已存在芯板的时候 需要自动添加芯板构建
                        List<ModelClass.ComponentType> litTypes = new List<ModelClass.ComponentType>();
                        litTypes.Add(ModelClass.ComponentType.横条);
                        litTypes.Add(ModelClass.ComponentType.竖条);

                        // No panels yet: one panel is made for each gap between bars wider and
                        // taller than FCLComm.minSize, sized to the gap at the prefab's own
                        // thickness.
                        List<ModelClass.AreaInfo> areaInfos = FCLComm.GetInterspaceForSlidingDoor(modelFrames, litTypes);
                        Vector2 areaInfoSize = Vector2.zero;
                        Vector3 roomInfo = modelFrames.GetRoomSize();
                        Vector2 glassThick = new Vector2(modelFrames.thickness_Left, modelFrames.thickness_Down);
                        foreach (var areaInfo in areaInfos)
                        {
                            areaInfoSize = areaInfo.maxPoint - areaInfo.minPoint;
                            if (areaInfoSize.x > FCLComm.minSize && areaInfoSize.y > FCLComm.minSize)
                            {
                                // 生成构件，并赋值基础信息
                                GameObject obj = GameObject.Instantiate(_obj as GameObject);
                                ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                                // Gap coordinates are inside the frame, with Y taken from the
                                // inner height downward. Example: inner height 1900, gap from 0 to
                                // 950, frame height 2000, bottom thickness 50: 1900 - 475 - 1000 +
                                // 50 = 475, so Y 0.475.
                                Vector3? localPoint = (new Vector3(
                                    (areaInfo.maxPoint + areaInfo.minPoint).x / 2 - modelFrames.zoomWidth / 2f + glassThick.x,
                                    roomInfo.y - (areaInfo.maxPoint + areaInfo.minPoint).y / 2 - modelFrames.zoomHigh / 2f + glassThick.y,
                                    0) / 1000.0f);
                                Vector3? size = new Vector3(areaInfoSize.x, areaInfoSize.y, mgc.realThick);
                                Vector3? rotate = null;
                                ModelViewer.ActivateModelViewer.AddModel(obj, modelFrames.thisTran, true, true);
                                JsonConvertModel.Instance.ModelGroupInit(obj, compontentConfig, modelFrames, localPoint, size, rotate);
                            }
                        }
                    }
                }
                else if (type == ModelClass.ComponentType.拉手)
                {
                    // 拉手
                    Vector3? localPoint = (new Vector3(0, (modelFrames.zoomHigh - modelFrames.thickness_Up - modelFrames.thickness_Down) / 2 + modelFrames.thickness_Down - modelFrames.zoomHigh / 2f, modelFrames.thickness_Back - modelFrames.zoomThick / 2f) / 1000.0f);
                    // The handle above sits at the inner vertical middle like a bar and at the
                    // frame's back thickness in depth; size and rotation come from the prefab.
                    Vector3? size = null;
                    Vector3? rotate = null;
                    // 生成构件，并赋值基础信息
                    GameObject obj = GameObject.Instantiate(_obj as GameObject);
                    ModelGroupCtl newmgc = obj.GetComponent<ModelGroupCtl>();
                    ModelViewer.ActivateModelViewer.AddModel(obj, modelFrames.thisTran, true, true);
                    JsonConvertModel.Instance.ModelGroupInit(obj, compontentConfig, modelFrames, localPoint, size, rotate);
                    if (isSelect)
                    {
                        willBeSelectModelGroupCtl.Add(newmgc);
                    }
                }
            }
        }
        // Every path except the copy path ends here, applying queued deletions and selections and
        // recording one step.
        AddComponentFinish();
    }
    /// <summary>
    /// Deletes queued groups from the end of the list, then replaces the selection with the queued
    /// groups, then records a step; both queues are empty afterwards.
    /// </summary>
    private void AddComponentFinish()
    {
        if (willBeDeleteModelGroupCtl.Count > 0)
        {
            for (var i = willBeDeleteModelGroupCtl.Count - 1; i >= 0; i--)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Delete(willBeDeleteModelGroupCtl[i]);
            }
  
            willBeDeleteModelGroupCtl.Clear();
            willBeDeleteModelGroupCtl = new List<ModelGroupCtl>();
        }
        if (willBeSelectModelGroupCtl.Count > 0)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
            foreach (var item in willBeSelectModelGroupCtl)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Select(ModelViewer.ActivateModelViewer.modelCtrl.GetMAMForMGC(item), true);
            }
            willBeSelectModelGroupCtl.Clear();
        }
        RecordUndo();
    }
    #endregion
    #region 自由旋转15度操作
    /// <summary>
    /// Rebuilds the handle for the first selected group with isSet raised, so OnChangeV and
    /// OnEndChange ignore any callbacks fired while the handle is reset.
    /// </summary>
    public void SetMoveAndZoom()
    {
        isSet = true;
        InitMoveAndZoom(selectModelGroupCtls[0]);
        isSet = false;
    }
    // 初始化拖拽自由旋转
    private List<ModelGroupCtl> linkageMGCs;
    /// <summary>
    /// With a target, the linked groups for the drag are looked up, the handle is activated with
    /// OnChangeV and OnEndChange, and event camera mode 0 is set. Without one the handle is
    /// removed, and if a drag changed anything a step is recorded, so drags reach undo when the
    /// handle is cleared rather than at the end of each drag.
    /// </summary>
    private void InitMoveAndZoom(ModelGroupCtl target = null)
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
                UIDesignCtl.Instance.SetMoveAndZoomCtl(false, null, null, null, null, null);
            }
            if (isDrag)
            {
                RecordUndo();
                isDrag = false;
            }
        }
    }
    private bool isDrag = false;
    /// <summary>
    /// 拖拽结束回调事件
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    private void OnEndChange(Vector2 arg1, Vector2 arg2)
    {
        // At the end of a drag the info window is refreshed and BooleanRTExe runs; recording waits
        // for the next handle reset.
        if (isSet)
        {
            return;
        }
        if (selectModelGroupCtls.Count > 0)
        {
            modelInfoWindow.InitInfoValue(selectModelGroupCtls[0]);
        }
        ModelViewer.ActivateModelViewer.BooleanRTExe();
    }
    // 修改自由旋转拖拽实现
    private void OnChangeV(Vector2 arg1, Vector2 arg2)
    {
        // arg2 carries the new size and arg1 the handle position in the local space of the handle
        // rect.
        if (isSet)
        {
            return;
        }

        if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls[0] != null)
        {
            // 判断是否是移动修改长宽 并且构件是横竖条构件 需要删除芯板
            if (selectModelGroupCtls[0].componentType == ModelClass.ComponentType.横条 || selectModelGroupCtls[0].componentType == ModelClass.ComponentType.竖条)
            {
                // 移动前删除芯板
                DeleteXinBan();
            }

            // Size is applied first, rounded to whole units (799.6 becomes 800), then position;
            // both pass linkageMGCs so the linked groups follow.
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, Mathf.RoundToInt(arg2.x), Mathf.RoundToInt(arg2.y),null,null,false,linkageMGCs);
            // 改变位置
            Vector3 newLocalPoint = UIDesignCtl.Instance.activateScheme.rectMoveAndZoomV.TransformPoint(new Vector3(arg1.x, arg1.y));
            // The rect-local point is turned into a world point, and GetPointForCenter maps it to
            // a position for the group.
            Vector3 point = selectModelGroupCtls[0].GetPointForCenter(newLocalPoint);

            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], point, null, null, null, null, false, linkageMGCs);
            modelInfoWindow.InitInfoValue(selectModelGroupCtls[0]);
            // Marks that a drag changed the model, so the next handle reset records it.
            isDrag = true;
        }
    }
    #endregion
    #region 方案保存，另存
    /// <summary>
    /// 保存方案 
    /// </summary>
    public void SaveScheme()
    {
        // Mode -1 saves straight over the current config, mode 1 with owner set asks before
        // overwriting, and any other mode, mode 0 or no config falls back to Save As.
        if (config != null && config.mode != 0)
        {
            if (config.mode == -1)
            {
                _SaveScheme(config.name, config, slidingDoorCatalogue);
            }

            else if (config.mode == 1 && config.owner)
            {
                UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("79"), (bool isOK) =>
                    {
                        if (isOK)
                        {
                            _SaveScheme(config.name, config, slidingDoorCatalogue);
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
    /// 打开方案保存窗口
    /// </summary>
    public void SaveAsScheme()
    {
        UIMgr.Instance.Open("SaveColumnArkView", false, (GameObject ca) =>
        {
            // The dialog gets the sliding-door catalogue tree and the current catalogue; its
            // result saves under the chosen name and catalogue with no existing config.
            ca.gameObject.GetComponent<SaveColumnArkView>().Init(ConfigDataManger.Instance.slidingDoorCatalogue, slidingDoorCatalogue, (Config.Catalogue catalogue, string str, bool? isFixedColor, List<string> tags) =>
            {
                Debug.Log("当前选择的目录是：" + catalogue.GetName() + " 名称=" + str);
                _SaveScheme(str, null, catalogue, isFixedColor, tags);
            }, true);
        });
    }
    /// <summary>
    /// 保存方案
    /// </summary>
    /// <param name="name"></param>
    /// <param name="catalogue"></param>
    private void _SaveScheme(string name, BelraDor.BasicComponent _config, Config.Catalogue catalogue, bool? isFixedColor = null, List<string> tags = null)
    {
        // Clears the selection and moves the camera at once to a fixed view of the door's centre
        // before the thumbnail is taken.
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        ModelViewer.ActivateModelViewer.cameraCtrl.SetBestLookPoint(new Vector3(0, currentHeight / 2000f, 0), new Vector3(0, 180, 0), null, LookSpeed.Immediately);
        ModelGroupCtl mgc = ModelViewer.ActivateModelViewer.modelParent.GetComponentInChildren<ModelGroupCtl>();
        // The first ModelGroupCtl under modelParent is converted into the new config, with the
        // existing config, or null for Save As, passed to the converter.
        config = ModelConvertJson.SlidingDoorConvert(mgc, name, catalogue, _config, isFixedColor, tags);
        slidingDoorCatalogue = catalogue;
        // UI canvases and the design controls are hidden while the camera renders the thumbnail
        // and shown again in its callback.
        UIMgr.Instance.SetCanvasGroup(0);
        UIDesignCtl.Instance.SetShow(false);
        CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ModelViewer.ActivateModelViewer.ModelCamera, (Texture2D texture) =>
        {
            byte[] bytes = texture.EncodeToPNG();
            // The PNG is written to the path held in config.thumbnail.
            CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(config.thumbnail), bytes);
            UIMgr.Instance.SetCanvasGroup(1);
            UIDesignCtl.Instance.SetShow(true);
            Init();

            UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
            {
                obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"), (bool isOK) =>
                {
                    if (isOK)
                    {
                        // The config is uploaded only after the user confirms, and replaced by the
                        // returned info when the upload reports success.
                        ExUploadManager.instance.UpdataComponent(config, (bool isOK1, BelraDor.BasicComponent updateInfo) =>
                        {
                            if (isOK1)
                            {
                                config = updateInfo;
                            }
                            Debug.Log("config=" + config.id);
                        });
                    }
                });
            });
        }, 512);
    }
    /// <summary>
    /// 返回
    /// </summary>
    public void Return()
    {
        // Asks for confirmation before ReturnAffirm closes this view and shows the hidden pages
        // again.
        UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (bool isSucc) =>
            {
                if (isSucc)
                {
                    ReturnAffirm();
                }
            });
        });
     
    }
    private void ReturnAffirm()
    {
        UIMgr.Instance.Close("SlidingDoorDesignView");
        UIMgr.Instance.ShowAllHide();
    }
    #endregion
    #region VU拖拽调节
    /// <summary>
    /// 拖拽调整UV缩放
    /// </summary>
    private void DragChangeZoomUV(Vector2 point)
    {
        // Raycasts at the drop point and changes UV zoom on the hit group's modifiers; when the
        // modifier has no group, its nearest parent group and only the hit modifier are used. A
        // step is recorded only when the change reports true.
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
                mgc = mam.GetComponentInParent<ModelGroupCtl>();
                selectMams.Add(mam);
            }

            if (FCLComm.ChangUVZoom(mgc, selectMams))
            {
                RecordUndo();
            }
        });
    }
    /// <summary>
    /// 调整UV缩放
    /// </summary>
    private void ChangeZoomUV()
    {
        // The button form works on the whole selection list and records only when FCLComm reports
        // a change.
        if (ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0 && FCLComm.ChangUVZoom(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
        {
            RecordUndo();
        }
    }
    /// <summary>
    /// 改变柜子UV角度
    /// </summary>
    private void ChangeUVDegree()
    {
        // Same as ChangeZoomUV for UV rotation.
        if (ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0 && FCLComm.ChangUVRotate(ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList))
        {
            RecordUndo();
        }
    }
    /// <summary>
    /// 拖拽改变柜子UV角度
    /// </summary>
    /// <param name="point"></param>
    private void DragChangeUVDegree(Vector2 point)
    {
        // Drag form of the rotation: the hit modifier's group, or the hit modifier alone, is
        // rotated and a step recorded on success.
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
    #endregion
    #region UI销毁逻辑
    //关闭界面方法
    private void OnDestroy()
    {
        // Unsubscribes from selection events only while the viewer still exists, then drops the
        // static Instance.
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
        }
        Instance = null;
    }
    public override void OnClose()
    {
        // Deletes the undo files and clears the stacks, leaves model display mode and closes the
        // design controls.
        ClearUndoManager();
        App.Instance.ExitModelShow();
        UIDesignCtl.Instance.Close();
    }

    #endregion
}
