/*
 * Runs the AR placement screen, where catalogue items are placed on surfaces found by AR raycasts,
 * then selected, grouped, replaced or deleted. OnOpen calls Init, which enters AR, builds the root
 * model group and switches on the finished-product tab, so the list is filled. List clicks go to
 * the private AddComponent and drags go to DragAddComponent; both reach the public AddComponent or
 * AddFCL. Their load callbacks fill the pending select/delete lists, which
 * AddColumnArkOrComponentFinish then applies. Every selection change from the model controller
 * comes back through ClickEvt into JudgeSelect, which refreshes the buttons, the selection area,
 * the blend panel and the AR manipulation target.
 */
using ClientFrame;
using CommFun;
using DG.Tweening;
using Scheme;
using SelectControl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ModelClass;
using static ModelViewer;

/// <summary>
/// 视图，AR功能
/// </summary>
public class ARShowView : UIBase
{
    public Button btnClose;
    public Toggle togFullScreen;
    public CanvasGroup canvasGroup;
    public CanvasGroup canvasGroup_full;  //全屏时显示的导航栏
    public Image watermarkRect;
    public Toggle togFCL;                 //柜体toggle
    public Toggle togFinishedProduct;     //成品toggle
    public Toggle togJiaDian;             //家电toggle
    public Toggle togShiPin;              //饰品toggle

    /// <summary>
    /// 通用内容窗口
    /// </summary>
    public ComponentListView componentListView;
    //根组
    public ModelGroupCtl rootMgc;
    //选中的模型组(编辑)
    public List<ModelGroupCtl> selectMGCs;

    [Header("固定工具栏")]
    public Button btnScreenShot;
    public Toggle togOpenDoor;       //开关门
    public Toggle togAnimate;        //动画开关

    [Header("工具栏")]
    public CanvasGroup toolsCanvasGroup;    //工具栏容器组
    public Button btnSelectColumnArk;       //选择属于同一柜体按钮
    public Button btnCancelSelect;          //取消选中按钮
    public Button btnDeleteComponent;       //删除按钮

    //混合展示
    public BlendentView blendentView;

    /// <summary>
    /// New groups from the latest add, waiting in this list until AddColumnArkOrComponentFinish
    /// selects them; it is cleared at the start of each add and after it is used.
    /// </summary>
    private List<ModelGroupCtl> willBeSelectModelGroupCtl = new List<ModelGroupCtl>();
    /// <summary>
    /// Previously selected groups that a new component replaces; AddColumnArkOrComponentFinish
    /// deletes them once every replacement has loaded.
    /// </summary>
    private List<ModelGroupCtl> willBeDeleteModelGroupCtl = new List<ModelGroupCtl>();

    Tween itween;

    /// <summary>
    /// The 选框 group that SelectArea builds around a selection; InitSelectArea moves its children
    /// back to its parent and deletes it.
    /// </summary>
    [HideInInspector]
    public ModelGroupCtl selectAreaMGC;    //选区


    #region override
    //初始化是添加监听回调
    public void Awake()
    {
        // The close button only opens a confirmation dialog; AR is left in CloseAffirm.
        btnClose.onClick.AddListener(Close);
        // The cancel and column-ark buttons start hidden; JudgeSelect shows them when there is a
        // selection that needs them.
        btnCancelSelect.gameObject.SetActive(false);
        btnDeleteComponent.onClick.AddListener(DeleteComponent);
        // Clearing the selection raises the selection event, and that event refreshes the toolbar
        // through ClickEvt.
        btnCancelSelect.onClick.AddListener(() =>
        {
            ActivateModelViewer.modelCtrl.ClearSelected();
        });
        btnSelectColumnArk.gameObject.SetActive(false);
        btnSelectColumnArk.onClick.AddListener(SelectColumnArk);

        togFinishedProduct.onValueChanged.AddListener(FinishedProductMenu);
        togJiaDian.onValueChanged.AddListener(JiaDianMenu);
        togShiPin.onValueChanged.AddListener(ShiPinMenu);
        togFCL.onValueChanged.AddListener(FCLMenu);

        // The toggle's value is passed on as the open state, with the default non-immediate mode.
        togOpenDoor.onValueChanged.AddListener((isopen) => { OpenDoor(isopen); });
        togAnimate.onValueChanged.AddListener(SetAnimate);

        btnScreenShot.onClick.AddListener(ScreenShot);
        togFullScreen.onValueChanged.AddListener(isOK => { FullScreen(isOK); });

        // ClickEvt becomes the only path by which selection changes reach this view; OnDestroy
        // removes the handler again.
        ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += ClickEvt;
        ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = -1;
        // Hides the toolbar container at start if none of its buttons is shown.
        JudgeShowToolbar();

        // A null target leaves the blend panel with no model bound.
        blendentView.Init(null);
    }

    /// <summary>
    /// 开关门
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="immediately"></param>
    private void OpenDoor(bool isOpen, bool immediately = false)
    {
        // The animation flag is set at once when opening; when closing it stays true for 2 more
        // seconds before the delayed call clears it.
        if (isOpen)
        {
            FCLComm.IsAnimation = true;
        }
        else
        {
            DOVirtual.DelayedCall(2f, () => { FCLComm.IsAnimation = false; });
        }
        // Selection is dropped before doors move, and JudgeSelect then updates the buttons and the
        // selection area for the empty selection.
        ActivateModelViewer.modelCtrl.ClearSelected();
        JudgeSelect();
        // Only children of the root that are outer frames (外框) or custom models (自定义模型) are handed
        // to the door routine.
        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
        types.Add(ModelClass.ComponentType.外框);
        types.Add(ModelClass.ComponentType.自定义模型);
        FCLComm.OpenDoor(rootMgc.GetMGCsForChildOnType(types), isOpen, immediately);
    }

    /// <summary>
    /// 设置动画播放
    /// </summary>
    /// <param name="arg0"></param>
    private void SetAnimate(bool arg0)
    {
        // Sets the Animator bool "Play" on every model group the controller reports; groups
        // without an Animator, or whose object is inactive in the hierarchy, are skipped and keep
        // their earlier value.
        foreach (var item in ActivateModelViewer.modelCtrl.GetAllModelGroups())
        {
            Animator an = item.GetComponent<Animator>();
            if (an != null && an.gameObject.activeInHierarchy)
            {
                an.SetBool("Play", arg0);
            }
        }
    }

    /// <summary>
    /// Asks the SDK for a save path for a "jpg" file; when the path comes back null or empty
    /// nothing is captured, and any exception is only logged.
    /// </summary>
    public void ScreenShot()
    {
        try
        {
            Debug.Log($"editor || windowsPlayer model");
            NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");

            if (!string.IsNullOrEmpty(NativeManager.windowsSavePath))
            {
                // The capture runs as a coroutine because it must wait for the end of the frame.
                StartCoroutine(NewScreenShot());
            }
            return;
        }
        catch (Exception exp)
        {
            Debug.Log($"error={exp}");
        }
    }

    /// <summary>
    /// Hides both UI layers and forces the watermark on for one capture, then restores their
    /// earlier state in the capture callback.
    /// </summary>
    private IEnumerator NewScreenShot()
    {
        // The current alphas and watermark state are saved so the callback can restore them
        // exactly, not to fixed values.
        float _alpha = canvasGroup.alpha;
        canvasGroup.alpha = 0f;
        float _alphaFull = canvasGroup_full.alpha;
        canvasGroup_full.alpha = 0f;
        bool showLog = watermarkRect.gameObject.activeSelf;
        watermarkRect.gameObject.SetActive(true);

        // Waiting for the end of the frame lets the hidden UI and shown watermark be rendered
        // before the screen is read.
        yield return new WaitForEndOfFrame();
        CaptureScreenCtl.Instance.CaptureScreen((tex) =>
        {
            // The texture is encoded as JPG at quality 100 and handed to the native gallery save;
            // success or failure is only logged.
            if (NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
            {
                Debug.Log("￥￥￥￥￥出图成功");
            }
            else
            {
                Debug.Log("￥￥￥￥￥出图失败");
            }
            // Restoring runs inside the callback, so the UI stays hidden until the capture has
            // delivered its texture.
            canvasGroup.alpha = _alpha;
            canvasGroup_full.alpha = _alphaFull;
            watermarkRect.gameObject.SetActive(showLog);
        });
    }

    /// <summary>
    /// 视图销毁时移除监听
    /// </summary>
    private void OnDestroy()
    {
        // Unhooks from the viewer only if it still exists when this view is destroyed.
        if (ActivateModelViewer != null)
        {
            ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
            ActivateModelViewer.cameraEvents.ActionClick -= OnClickEvents;
        }
    }

    /// <summary>
    /// Any click routed here clears the current selection.
    /// </summary>
    private void OnClickEvents(UnityEngine.EventSystems.PointerEventData ped)
    {
        ActivateModelViewer.modelCtrl.ClearSelected();
    }
    #endregion

    /// <summary>
    /// 隐藏/显示UI
    /// </summary>
    /// <param name="isFullScreen"></param>
    private void FullScreen(bool isFullScreen)
    {
        if (itween != null)
        {
            // Passing true completes the tween before killing it, so its end state is applied
            // rather than left halfway.
            TweenExtensions.Kill(itween, true);
        }
        // Full-screen changes start from an empty selection, and JudgeSelect then hides the
        // selection-dependent buttons.
        ActivateModelViewer.modelCtrl.ClearSelected();
        JudgeSelect();
        canvasGroup.interactable = !isFullScreen;
        canvasGroup.blocksRaycasts = !isFullScreen;
        // The watermark is shown only in full-screen mode, together with hiding the main UI and AR
        // planes and turning off click selection.
        watermarkRect.gameObject.SetActive(isFullScreen);
        if (isFullScreen)
        {
            canvasGroup.alpha = 0f;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            ARManager.Instance?.SetAllPlanesActive(false);
            // With click selection off, taps in full-screen mode do not change the selection.
            ActivateModelViewer.modelCtrl.ClickSelect.isOpen = false;
        }
        else
        {
            Debug.Log("取消全屏");
            canvasGroup.alpha = 1f;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
            ARManager.Instance?.SetAllPlanesActive(true);
            ActivateModelViewer.modelCtrl.ClickSelect.isOpen = true;
        }
    }

    /// <summary>
    /// 设置全屏显示内容的是否显示
    /// 包括：出图，镜头按钮，确定按钮，全屏按钮，水印开关
    /// </summary>
    /// <param name="isFull"></param>
    private void SetFullTool(bool isFull)
    {
        canvasGroup_full.gameObject.SetActive(isFull);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        ARManager.Instance.EnterAR(false);
        //获取3d模型根组
        rootMgc = JsonConvertModel.Instance.InitRoot(Vector3.one * 1000f);
        // Called from OnOpen; the root group is created at 1000 on each axis, and placed items are
        // later positioned at raycast hits, not relative to this origin.
        ActivateModelViewer.bjTran.gameObject.SetActive(false);
        // Unity raises onValueChanged only when the value changes, so the list is filled here only
        // if the finished-product toggle was off.
        togFinishedProduct.isOn = true;
    }

    /// <summary>
    /// 家电选中事件
    /// </summary>
    /// <param name="arg0"></param>
    private void JiaDianMenu(bool arg0)
    {
        // Each tab handler reloads the shared list only when its toggle turns on; turning a toggle
        // off leaves the list as it was.
        if (arg0)
        {
            componentListView.Init(ConfigDataManger.Instance.jiaDians, AddComponent, null, DragAddComponent);
        }
    }

    /// <summary>
    /// 删除
    /// </summary>
    private void DeleteComponent()
    {
        // Does nothing with no selection; the list is copied first because deleting can change the
        // selection.
        if (selectMGCs == null || selectMGCs.Count == 0) return;
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        mgcs.AddRange(selectMGCs);
        // When the first selected item is the selection area, its children are deleted with it.
        if (selectMGCs[0].componentType == ModelClass.ComponentType.选框)
        {
            mgcs.AddRange(selectMGCs[0].GetChildsComponent<ModelGroupCtl>());
        }
        DeleteComponent(mgcs);
        // The stored selection is emptied directly, without waiting for a selection event.
        selectMGCs.Clear();
    }

    /// <summary>
    /// 删除柜体/组件
    /// </summary>
    /// <param name="listMGCs"></param>
    private void DeleteComponent(List<ModelGroupCtl> listMGCs)
    {
        // Walks the list backwards and skips null entries; boolean-operation children are
        // destroyed first, then the item by type.
        if (listMGCs.Count <= 0) return;
        for (int i = listMGCs.Count - 1; i >= 0; i--)
        {
            if (listMGCs[i] != null)
            {
                //删除布尔运算的组件
                List<BooleanRTCtl> brCtls = listMGCs[i].GetChildsComponent<BooleanRTCtl>();
                // BooleanRTCtl children have their models destroyed before the group itself is
                // removed.
                if (brCtls.Count > 0)
                {
                    foreach (var item in brCtls)
                    {
                        item.DestroyModel();
                    }
                }
                // A selection area is unpacked by InitSelectArea before deletion, so its children
                // go back under the area's parent.
                if (listMGCs[i].componentType == ModelClass.ComponentType.选框)
                {
                    InitSelectArea();
                }
                //如果是货柜则直接删除
                if (listMGCs[i].componentType == ModelClass.ComponentType.外框)
                {
                    // Outer frames go straight to the single-item delete; other items are first
                    // taken out of their column ark.
                    DeleteComponent(listMGCs[i]);
                    continue;
                }
                else
                {
                    //删除列柜中的组件
                    listMGCs[i].GetCoumnArk().DeleteComponent(listMGCs[i]);
                    DeleteComponent(listMGCs[i]);
                }
            }
        }
    }

    /// <summary>
    /// 选中饰品
    /// </summary>
    /// <param name="arg0"></param>
    private void ShiPinMenu(bool arg0)
    {
        if (arg0)
        {
            componentListView.Init(ConfigDataManger.Instance.shiPins, AddComponent, null, DragAddComponent);
        }
    }

    /// <summary>
    /// 成品选中事件
    /// </summary>
    /// <param name="arg0"></param>
    private void FinishedProductMenu(bool arg0)
    {
        // The finished-product list is the one Init opens by default.
        if (arg0)
        {
            componentListView.Init(ConfigDataManger.Instance.dicFinishedProducts, AddComponent, null, DragAddComponent);
        }
    }

    /// <summary>
    /// 组件分类页面
    /// </summary>
    /// <param name="arg0"></param>
    private void FCLMenu(bool arg0)
    {
        if (arg0)
        {
            componentListView.Init(ConfigDataManger.Instance.fclCatalogueRoot.children, AddComponent, null, DragAddComponent);
        }
    }

    /// <summary>
    /// 拖拽添加组件
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="classifyType"></param>
    /// <param name="arg3"></param>
    /// <param name="arg4"></param>
    private void DragAddComponent(BelraDor.BasicComponent compontentConfig, ModelClass.ClassifyType classifyType, Vector2 arg3, Vector3? arg4)
    {
        // Places a dragged catalogue item at the AR surface under the drag's screen point; if the
        // raycast hits nothing, no item is added.
        if (compontentConfig == null) return;
        Vector3? _point = ARManager.Instance.GetARRaycastPointForScreenPoint(arg3);
        if (_point != null)
        {
            // ARManager.ActionDown is called only after a surface hit has been found.
            ARManager.Instance.ActionDown();
            switch (classifyType)
            {
                // A whole cabinet (整柜) is loaded from its JSON file through AddFCL; the selection
                // is cleared first so only the new cabinet ends up selected.
                case ClassifyType.整柜:
                    ActivateModelViewer.modelCtrl.ClearSelected();
                    AddFCL(compontentConfig, rootMgc, _point);
                    break;
                // 饰品属性 and 补充项 items are ignored when dragged.
                case ClassifyType.饰品属性:
                    break;
                case ClassifyType.补充项:
                    break;
                case ClassifyType.模型:
                    ActivateModelViewer.modelCtrl.ClearSelected();
                    // A storage path containing ".json" points to a saved edit, not to a model
                    // file; its first component ID and first component model are used.
                    if (compontentConfig.storage_path.Contains(".json"))
                    {
                        var data = ZalreRen.JsonHelper.ConvertClass<ModelClass.ModelEdit>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
                        if (data != null && data.componentModels.Count > 0)
                        {
                            BelraDor.BasicComponent bc = ConfigDataManger.Instance.GetLocalComponentDicForID(data.componentIDs[0]);
                            // If the edit's first component ID is not found in the local
                            // catalogue, nothing is added.
                            if (bc == null) return;
                            AddComponent(bc, null, rootMgc, null, _point, data.componentModels[0]);
                        }
                    }
                    else
                    {
                        // A plain model is added under the root at the hit point, without
                        // replacing anything.
                        AddComponent(compontentConfig, null, rootMgc, null, _point);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 添加柜体
    /// </summary>
    private void AddFCL(BelraDor.BasicComponent config, ModelGroupCtl root, Vector3? _point = null)
    {
        // The cabinet description is read from the local file for this catalogue entry; if it
        // cannot be parsed, a message (language ID "160") is shown for 3 seconds and nothing
        // loads.
        FCL fCL = ZalreRen.JsonHelper.ConvertClass<FCL>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(config))));
        if (fCL == null)
        {
            UIMgr.Instance.Open("HintInfoView", false, obj =>
            {
                obj.gameObject.GetComponent<HintInfoView>().SetInit(string.Format(MultilingualManage.Instance.GetLanguageValueForID("160")), 3f);
            });
            return;
        }
        // The current time is passed to the cabinet load as the group ID of its parts.
        long timeStampTicks = CommFuns.GetTimeStampForDateTime(DateTime.Now);
        // Loading is asynchronous; everything after it runs in the callback once the whole cabinet
        // is built.
        JsonConvertModel.Instance.AddFCL(fCL, null, null, true, (roots, _RootMgc, listMgcs) =>
        {
            Debug.Log("整柜加载完成！");
            UIMgr.Instance.Close("LoadingView");
            // With no parts returned, only the loading view is closed and nothing is selected or
            // moved.
            if (listMgcs != null)
            {
                willBeSelectModelGroupCtl.Clear();
                willBeSelectModelGroupCtl.AddRange(listMgcs);
                // Passes false for the record flag, then selects the new parts; SelectArea then
                // wraps them in a selection area.
                AddColumnArkOrComponentFinish(false);

                SelectArea();
                //摆放位置更改
                if (selectAreaMGC != null && _point != null)
                {
                    Debug.Log("进行选区设置！");
                    // zoomHigh is divided by 2000, half of it converted to scene units, so the
                    // area's position sits half its height above the hit; a height of 800 lifts it
                    // 0.4.
                    selectAreaMGC.SetPosition(_point.Value + Vector3.up * selectAreaMGC.zoomHigh / 2000f);
                }
                else
                {
                    Debug.Log("未进行选区设置！");
                }
                if (ARManager.Instance != null)
                {
                    ARManager.Instance?.SetShow(true, _point);
                }
            }
        }, groupID: timeStampTicks);
    }

    /// <summary>
    /// 添加组件
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="classifyType"></param>
    /// <param name="arg3"></param>
    private void AddComponent(BelraDor.BasicComponent compontentConfig, ClassifyType classifyType, Vector3? arg3)
    {
        // Handles a click on a list item. With a selection, every selected group is replaced by
        // the new item; without one, the item goes onto the AR surface at the screen centre.
        if (compontentConfig == null) return;
        if (selectMGCs != null && selectMGCs.Count > 0)
        {
            switch (classifyType)
            {
                // Clicking places only 模型 entries; whole cabinets, 饰品属性 and 补充项 entries do nothing
                // here.
                case ClassifyType.None:
                case ClassifyType.整柜:
                case ClassifyType.饰品属性:
                case ClassifyType.补充项:
                    break;
                case ClassifyType.模型:
                    // A ".json" entry uses the first component of its saved edit, as in
                    // DragAddComponent.
                    if (compontentConfig.storage_path.Contains(".json"))
                    {
                        var data = ZalreRen.JsonHelper.ConvertClass<ModelClass.ModelEdit>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
                        if (data != null && data.componentModels.Count > 0)
                        {
                            BelraDor.BasicComponent bc = ConfigDataManger.Instance.GetLocalComponentDicForID(data.componentIDs[0]);
                            if (bc == null) return;
                            AddComponent(bc, selectMGCs, rootMgc, null, null, data.componentModels[0]);
                        }
                    }
                    else
                    {
                        AddComponent(compontentConfig, selectMGCs, rootMgc);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Raycasts from the screen centre, for example (540, 960) on a 1080×1920 screen; a
            // miss adds nothing.
            Vector3? _point = ARManager.Instance.GetARRaycastPointForScreenPoint(new Vector2(Screen.width, Screen.height) / 2);
            if (_point != null)
            {
                switch (classifyType)
                {
                    case ClassifyType.None:
                    case ClassifyType.整柜:
                    case ClassifyType.饰品属性:
                    case ClassifyType.补充项:
                        break;
                    case ClassifyType.模型:
                        if (compontentConfig.storage_path.Contains(".json"))
                        {
                            var data = ZalreRen.JsonHelper.ConvertClass<ModelClass.ModelEdit>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
                            if (data != null && data.componentModels.Count > 0)
                            {
                                BelraDor.BasicComponent bc = ConfigDataManger.Instance.GetLocalComponentDicForID(data.componentIDs[0]);
                                if (bc == null) return;
                                AddComponent(bc, null, rootMgc, null, _point, data.componentModels[0]);
                            }
                        }
                        else
                        {
                            // This branch is reached only with selectMGCs null or empty, so the
                            // public overload takes its no-target path.
                            AddComponent(compontentConfig, selectMGCs, rootMgc, null, _point);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 添加组件
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="targetMgcs"></param>
    /// <param name="root"></param>
    /// <param name="callBack"></param>
    public void AddComponent(BelraDor.BasicComponent compontentConfig, List<ModelGroupCtl> targetMgcs, ModelGroupCtl root, Action<ModelGroupCtl> callBack = null, Vector3? _pos = null, ComponentModel cm = null)
    {
        // A null config still invokes the callback with null, so callers waiting on it are not
        // left hanging.
        if (compontentConfig == null)
        {
            if (callBack != null)
                callBack(null);
            return;
        }
        // Both pending lists are reset so that leftovers from an earlier add are not selected or
        // deleted.
        willBeSelectModelGroupCtl.Clear();
        willBeDeleteModelGroupCtl.Clear();
        if (targetMgcs != null && targetMgcs.Count > 0)
        {
            // One copy is created per target, and the countdown lets the finish step run once,
            // after the last load; with 3 targets it runs on the third callback.
            int length = targetMgcs.Count;
            willBeSelectModelGroupCtl.Clear();
            foreach (var target in targetMgcs)
            {
                // The callback passed in by the caller is never invoked on this path or the
                // single-item path.
                FCLComm.AddComponent(compontentConfig, root, (mgc) =>
                {
                    length--;
                    willBeDeleteModelGroupCtl.Add(target);
                    willBeSelectModelGroupCtl.Add(mgc);
                    // Each copy takes its target's local position and euler angles, so it appears
                    // where the replaced item stood.
                    FCLComm.SetModelGroupCtlInfo(mgc, target.GetLocalPositon(), null, null, null, null, true, null, true, target.LocalEulerAngles);
                    // Only the final load shows the AR content and runs the finish step, which
                    // then deletes the queued targets and selects the copies.
                    if (length == 0)
                    {
                        if (ARManager.Instance != null)
                        {
                            ARManager.Instance?.SetShow(true, _pos);
                        }
                        AddColumnArkOrComponentFinish();
                        Debug.Log("添加完成");
                    }
                }, cm);
            }
        }
        else
        {
            // Without targets, one item is added; if a point is given, it is placed on it before
            // being selected.
            FCLComm.AddComponent(compontentConfig, root, (mgc) =>
            {
                willBeSelectModelGroupCtl.Add(mgc);
                if (_pos != null)
                {
                    // The box centre (pivot + centre offset) goes half the height above the hit
                    // point, so the model stands on the surface whatever its pivot.
                    Vector3 _offPoint = mgc.GetCenterOffset() / 1000f;
                    // Offset and height are given in thousandths of a scene unit; with a centre
                    // offset (0, 400, 0) and zoomHigh 800, the result is hit - 0.4 + 0.4, which is
                    // exactly the hit point.
                    Vector3 posPoint = _pos.Value - _offPoint + Vector3.up * mgc.zoomHigh / 2000f;
                    FCLComm.SetModelGroupCtlInfo(mgc, posPoint);
                }
                if (ARManager.Instance != null)
                {
                    ARManager.Instance?.SetShow(true, _pos);
                }
                AddColumnArkOrComponentFinish();
            }, cm);
        }
    }

    /// <summary>
    /// 添加成功后刷新其他状态
    /// </summary>
    private void AddColumnArkOrComponentFinish(bool record = true)
    {
        // Called after every add; applies the pending lists filled by the load callbacks.
        if (willBeDeleteModelGroupCtl.Count > 0)
        {
            // Replaced targets are deleted last-to-first; each is run through DeleteComponent and
            // also passed to the model controller's Delete.
            for (int i = willBeDeleteModelGroupCtl.Count - 1; i >= 0; i--)
            {
                DeleteComponent(willBeDeleteModelGroupCtl[i]);
                ActivateModelViewer.modelCtrl.Delete(willBeDeleteModelGroupCtl[i]);
            }
            willBeDeleteModelGroupCtl.Clear();
        }
        if (willBeSelectModelGroupCtl.Count > 0)
        {
            // The selection is cleared before the new groups are selected, so the old targets do
            // not stay selected.
            ActivateModelViewer.modelCtrl.ClearSelected(true);
            List<ModelAttrModifier> modifier = new List<ModelAttrModifier>();
            foreach (var mgc in willBeSelectModelGroupCtl)
            {
                // Each new group supplies its own selectable modifiers; if none are found, nothing
                // is selected.
                modifier.AddRange(mgc.SelectMAMs());
            }
            if (modifier.Count > 0)
            {
                ActivateModelViewer.modelCtrl.Select(modifier, true);
            }
            willBeSelectModelGroupCtl.Clear();
        }
        else
        {
            // When nothing new was added, the handler is run again on the current selection so the
            // buttons still refresh.
            ClickEvt(ActivateModelViewer.modelCtrl.selectMgr.SelectList, true);
        }

    }
    /// <summary>
    /// 选中同列柜中的组件
    /// </summary>
    private void SelectColumnArk()
    {
        // Expects selectMGCs to be non-null; an empty selection does nothing.
        if (selectMGCs.Count == 0) return;

        // Collects the distinct column arks that own the selected items.
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        foreach (var item in selectMGCs)
        {
            ModelGroupCtl mgc = item.GetCoumnArk();
            if (!mgcs.Contains(mgc))
            {
                mgcs.Add(mgc);
            }
        }
        if (mgcs.Count > 0)
        {
            List<ModelGroupCtl> value = new List<ModelGroupCtl>();
            foreach (ModelGroupCtl item in mgcs)
            {
                if (item == null) continue;
                // Arks with a nonzero groupID expand to all siblings under the same parent that
                // share that ID; ID 0 selects just the ark itself.
                if (item.groupID != 0)
                {
                    ModelGroupCtl parent = item.parentModelGroupCtl;
                    List<ModelGroupCtl> children;
                    if (parent != null)
                    {
                        children = parent.GetChildsComponent<ModelGroupCtl>();
                        foreach (ModelGroupCtl child in children)
                        {
                            if (child.groupID == item.groupID)
                            {
                                if (!value.Contains(child))
                                    value.Add(child);
                            }
                        }
                    }
                }
                else if (!value.Contains(item))
                    value.Add(item);
            }
            // The previous selection is replaced by the collected arks rather than added to.
            ActivateModelViewer.modelCtrl.ClearSelected();
            ActivateModelViewer.modelCtrl.Select(value, true);
        }
    }
    /// <summary>
    /// 在3D场景中删除组件
    /// </summary>
    /// <param name="mgc"></param>
    private void DeleteComponent(ModelGroupCtl mgc)
    {
        // Deletes a group and its descendants one by one: children with a nonzero componentId are
        // deleted first, depth-first, then the group itself.
        if (mgc == null) return;
        List<ModelGroupCtl> listChildMgcs = mgc.GetChildsComponent<ModelGroupCtl>(true, true);
        if (listChildMgcs.Count > 0)
        {
            foreach (ModelGroupCtl groupCtl in listChildMgcs)
            {
                if (groupCtl != null && groupCtl.componentId != 0)
                {
                    DeleteComponent(groupCtl);
                }
            }
        }
        if (mgc != null)
        {
            if (mgc.componentType == ModelClass.ComponentType.外框)
            {//如果是货柜则直接删除
                ActivateModelViewer.modelCtrl.Delete(mgc);
                // After an outer frame is removed, the column-ark list in UIDesignCtl is rebuilt.
                UIDesignCtl.Instance.SetColumnArks();
            }
            else
            {
                //删除列柜中的组件
                mgc.GetCoumnArk().DeleteComponent(mgc);
                ActivateModelViewer.modelCtrl.Delete(mgc);
            }
        }
    }

    /// <summary>
    /// 点击触发事件
    /// </summary>
    /// <param name="_selecteds"></param>
    /// <param name="IsSelected"></param>
    private void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        // The event arguments are ignored; the selection is always read again from the model
        // controller, so this list matches what the controller holds.
        selectMGCs = ActivateModelViewer.modelCtrl.GetSelectedModelGroups();
        JudgeSelect();
    }

    /// <summary>
    /// 判断是否选中
    /// </summary>
    public void JudgeSelect()
    {
        // Expects selectMGCs to be non-null. Cancel shows for any selection; delete shows only
        // when FCLComm allows it for the whole set.
        btnCancelSelect.gameObject.SetActive(selectMGCs.Count > 0);
        btnDeleteComponent.gameObject.SetActive(FCLComm.CanDeleteComponentForAR(selectMGCs));

        // An empty selection also takes down any selection area, clears the AR manipulation target
        // and unbinds the blend panel.
        if (selectMGCs.Count == 0)
        {
            if (selectAreaMGC != null)
            {//如果没选中任何模型则取消选区
                Debug.Log("去掉选区");
                InitSelectArea();
            }
            ARManager.Instance?.SetSpawnedObject(null);
            btnSelectColumnArk.gameObject.SetActive(false);
            blendentView?.Init(null);
        }
        else
        {
            // The column-ark button is shown or hidden according to FCLComm.SelectColumnArk.
            btnSelectColumnArk.gameObject.SetActive(FCLComm.SelectColumnArk(selectMGCs));

            // A selection area is built only when FCLComm.IsSameGroupID reports the selected items
            // as one group.
            if (FCLComm.IsSameGroupID(selectMGCs))
            {
                Debug.Log("调用选区1");
                SelectArea();
            }

            // Only a single item directly under the root becomes the AR manipulation target and is
            // bound to the blend panel; any other selection unbinds the panel.
            if (selectMGCs.Count == 1 && selectMGCs[0].parentModelGroupCtl != null && selectMGCs[0].parentModelGroupCtl.componentType == ModelClass.ComponentType.Root)
            {
                ARManager.Instance?.SetSpawnedObject(selectMGCs[0].gameObject);
                blendentView?.Init(selectMGCs[0]);
            }
            else
            {
                blendentView?.Init(null);
            }
        }
        JudgeShowToolbar();
    }

    /// <summary>
    /// 判断是否显示工具栏
    /// </summary>
    private void JudgeShowToolbar()
    {
        // The toolbar is shown and clickable only if at least one child under it is shown;
        // otherwise it is hidden and lets input pass through.
        if (FCLComm.IsChildHaveShow(toolsCanvasGroup.transform))
        {
            toolsCanvasGroup.alpha = 1;
            toolsCanvasGroup.interactable = true;
            toolsCanvasGroup.blocksRaycasts = true;
        }
        else
        {
            toolsCanvasGroup.alpha = 0;
            toolsCanvasGroup.interactable = false;
            toolsCanvasGroup.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// 选区
    /// </summary>
    private void SelectArea()
    {
        // At most one area exists at a time; with one present, or nothing selected, this returns
        // at once.
        if (selectAreaMGC != null) return;
        if (selectMGCs.Count < 1 || selectMGCs[0] == null) return;
        // Sliding-door parts pull in their siblings before the area is built, so the area can
        // contain them.
        SelectGroup();
        // This holds the same list object, not a copy; if selectMGCs is reassigned during the next
        // calls, the local still refers to the earlier list.
        List<ModelGroupCtl> selectMGCs_cope = selectMGCs;
        selectAreaMGC = FCLComm.GetSelectAreaMGC(selectMGCs, selectAreaMGC);
        // The area is selected with the true flag and the collected items with false, in that
        // order.
        ActivateModelViewer.modelCtrl.Select(selectAreaMGC, true);
        ActivateModelViewer.modelCtrl.Select(selectMGCs_cope, false);
    }

    /// <summary>
    /// 当选中移门/移门框的时候，选中同柜的滑轨和所有移门
    /// </summary>
    private void SelectGroup()
    {
        // Looks for any selected sliding door (移门), sliding-door frame (移门框) or rail (滑轨).
        bool isSelect = false;
        foreach (var item in selectMGCs)
        {
            if (item.componentType == ModelClass.ComponentType.移门 || item.componentType == ModelClass.ComponentType.移门框 || item.componentType == ModelClass.ComponentType.滑轨)
            {
                isSelect = true;
                break;
            }
        }
        if (isSelect)
        {
            // Only the column ark of the first selected item is searched, even if others belong to
            // other arks.
            ModelGroupCtl columnArk = selectMGCs[0].GetCoumnArk();
            List<ModelGroupCtl> add = new List<ModelGroupCtl>();
            // Rails and the ark's sliding doors and frames that are not yet selected are gathered;
            // they are selected only if at least one was found.
            List<ModelGroupCtl> guiDao = columnArk.GetMGCsForChildOnType(ModelClass.ComponentType.滑轨);
            if (guiDao.Count > 0)
            {
                foreach (var item in guiDao)
                {
                    if (!selectMGCs.Contains(item))
                    {
                        add.Add(item);
                    }
                }
            }

            foreach (var item in columnArk.doors)
            {
                if (item.componentType == ModelClass.ComponentType.移门 || item.componentType == ModelClass.ComponentType.移门框)
                {
                    if (!selectMGCs.Contains(item))
                    {
                        add.Add(item);
                    }
                }
            }
            if (add.Count > 0)
            {
                ActivateModelViewer.modelCtrl.Select(add, true);
            }
        }
    }

    /// <summary>
    /// 选区折叠
    /// </summary>
    public void InitSelectArea()
    {
        // Each child of the area is moved back under the area's parent before the area itself is
        // deleted, so the children stay in the scene.
        if (selectAreaMGC != null)
        {
            var mgcs = selectAreaMGC.GetChildsComponent<ModelGroupCtl>();
            foreach (var item in mgcs)
            {
                item.ChangeParent(selectAreaMGC, selectAreaMGC.parentModelGroupCtl, true, false);
            }
            ActivateModelViewer.modelCtrl.Delete(selectAreaMGC);
        }
    }



    private void Close()
    {
        // The close request waits for the confirmation dialog (language ID "126"); only a positive
        // answer leaves AR.
        UIMgr.Instance.Open("AffirmFrameView", false, obj =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (isSucc) =>
            {
                if (isSucc)
                {
                    CloseAffirm();
                }
            });
        });
    }

    private void CloseAffirm()
    {
        Debug.Log("关闭ar功能");
        // Exits AR, closes this view, shows the hidden UI again and ends the model display on the
        // app, in that order.
        ARManager.Instance.ExitAR();
        UIMgr.Instance.Close("ARShowView");
        UIMgr.Instance.ShowAllHide();
        App.Instance.ExitModelShow();
    }

    /// <summary>
    /// Opening the view always runs Init, so AR is entered and a new root is built each time the
    /// view opens.
    /// </summary>
    public override void OnOpen()
    {
        Init();
    }

    /// <summary>
    /// Closing the view exits AR on ARManager.
    /// </summary>
    public override void OnClose()
    {
        ARManager.Instance.ExitAR();
    }
}
