/*
 * Drives a model showcase screen: Init checks component data through DataPool, then the private
 * LoadMode branches on the classify type and builds the model under the viewer's modelParent,
 * either directly from JSON or through the public LoadMode, which instantiates a cached prefab or
 * downloads an AssetBundle. Each successful build stores its group in currMGC, frames the camera
 * and calls SetInfo to fill the info panel. Toggles and buttons then act on currMGC and the
 * viewer: door and drawer animation, Animator playback, size marks, full screen, AR or photo
 * background, screenshots, editing and entering a house scene. Start and OnOpen subscribe to
 * selection and camera events that OnDestroy removes.
 */
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 模型展示（开放式柜体模式）
/// </summary>
public class ModelShowView : UIBase
{
    #region 参数

    /// <summary>
    /// Brand panel filled only by the ResWebSchemeInfo overload of Init, with name, phone, address
    /// and avatar from the scheme info.
    /// </summary>
    public InfoView infoView;
    public Button btnClose;
    Transform thisTran;
    /// <summary>
    /// Main UI group; FullScreen and both screenshot paths drop its alpha to 0, and the screenshot
    /// paths save the previous alpha and restore it once the image has been saved.
    /// </summary>
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Watermark shown in full screen and forced on during every capture, so it appears in the
    /// saved picture; its earlier active state is restored afterwards.
    /// </summary>
    public Image watermarkRect;
    public Toggle ARTog;
    public Button btnScreenShot;
    public Toggle togSizeMark;
    public Button btnUnset;
    public Toggle togOpenDoor;
    public Toggle togAnimate_Full;
    public Toggle togFullScreen;
    public ComponentListView componentListView;

    /// <summary>
    /// Counts how many times the doors have been closed; OpenDoor takes it modulo the number of
    /// sliding doors or sliding windows to pick the single one that moves, so successive open and
    /// close cycles step through them in turn.
    /// </summary>
    int openDoorCount = 0; //开关门讲究个左右

    /// <summary>
    /// Set by the private LoadMode and read by OnEdit to decide which editor to open.
    /// </summary>
    ModelClass.ClassifyType curClassify = ModelClass.ClassifyType.None;
    /// <summary>
    /// Generated plane object for the 造型 type; DeDestroyCustom destroys it before a new one is
    /// built and when the view closes.
    /// </summary>
    GameObject obj_custom;
    /// <summary>
    /// Component currently shown; GoScene and OnEdit pass it on, and SetInfo uses its name.
    /// </summary>
    BasicComponent currBC;
    /// <summary>
    /// Root ModelGroupCtl of the model currently shown; it is replaced by every load callback and
    /// may be null when a build fails.
    /// </summary>
    ModelGroupCtl currMGC;

    public CanvasGroup canvasGroupARHideUI;
    public Button btnEdit;

    public Button btnGoScene;

    public RectTransform rectInfo;
    public Text textBrand;
    public Text textName;
    public Text textSize;

    public BlendentView blendentView;

    Tween itween;
    /// <summary>
    /// Pending 8 second delayed call that restarts camera auto rotation; it is killed before a new
    /// one is created so at most one is waiting.
    /// </summary>
    Tween autoTween;
    #endregion

    /// <summary>
    /// Scene button, info panel and edit button stay hidden until the private LoadMode and SetInfo
    /// decide whether the loaded component needs them.
    /// </summary>
    private void Awake()
    {
        btnGoScene.gameObject.SetActive(false);
        rectInfo.gameObject.SetActive(false);
        btnEdit.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Toggle listeners fire whenever isOn changes, including when code sets isOn, so assigning
        // ARTog, togOpenDoor or togAnimate_Full elsewhere re-runs these handlers.
        togSizeMark.onValueChanged.AddListener(SetSizeMark);
        ARTog.onValueChanged.AddListener(ARMode);
        btnScreenShot.onClick.AddListener(ScreenShot);
        btnClose.onClick.AddListener(Close);
        btnUnset.onClick.AddListener(UnSet);
        togAnimate_Full.onValueChanged.AddListener(SetAnimate);
        ARTog.interactable = true;

        togFullScreen.onValueChanged.AddListener((isOK =>
        {
            FullScreen(isOK);
        }));

        togOpenDoor.onValueChanged.AddListener(isopen =>
        {
            OpenDoor(isopen);
        });
        btnEdit.onClick.AddListener(OnEdit);
        btnGoScene.onClick.AddListener(GoScene);
        // Selection is restricted to one non-group item while this view lives; OnDestroy puts
        // isGroup back to true and removes the ClickEvt handler added on the next line.
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.isGroup = false;
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += ClickEvt;
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = 1;
    }

    /// <summary>
    /// Only acts when a component is loaded. Close runs before the switch, so for every classify
    /// type the viewer is left and the loading view opened; only 列柜 then hides all pages and opens
    /// the column design view with currBC added to it.
    /// </summary>
    void OnEdit()
    {
        if (currBC != null)
        {
            Close();
            UIMgr.Instance.Open("LoadingView", false, obj1 =>
            {
                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
            });
            switch (curClassify)
            {
                case ModelClass.ClassifyType.列柜:
                    UIMgr.Instance.HideAllPage();
                    UIMgr.Instance.Open("ColumnArkDesignView", false, obj1 =>
                    {
                        obj1.GetComponent<CoumnArkDesignCtl>().Init(ConfigDataManger.Instance.columnArkCatalogue, ConfigDataManger.Instance.dicColumnArkSize, false);
                        obj1.GetComponent<CoumnArkDesignCtl>().AddColumnArk(currBC);
                    });
                    break;

                case ModelClass.ClassifyType.配色包:
                    break;

                case ModelClass.ClassifyType.造型:
                    break;

                case ModelClass.ClassifyType.移门DIY:
                    break;

                case ModelClass.ClassifyType.模型:
                    break;
            }
        }
    }

    /// <summary>
    /// Selection handler: on select the colour panel is given the whole model group currMGC, then
    /// the Prefix of the first selected modifier narrows it to that part; on deselect the panel is
    /// cleared with null.
    /// </summary>
    void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        if (IsSelected)
        {
            blendentView.Init(currMGC);
            if (_selecteds.Count >= 1 && _selecteds[0] != null)
            {
                blendentView?.SetSelectPrefix(_selecteds[0].Prefix);
            }
        }
        else
        {
            blendentView.Init(null);
        }
    }

    /// <summary>
    /// Undoes the subscriptions made in Start and OnOpen; the null check on the active viewer
    /// avoids touching a viewer that is already gone when this view is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.isGroup = true;
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionDown -= CancelAutoRotate;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionUp -= AutoRotate;
        }
    }
    /// <summary>
    /// 测量开关
    /// </summary>
    /// <param name="arg0"></param>
    public void SetSizeMark(bool arg0)
    {
        // Applies or removes size marks on the current model group; SetInfo calls it again after
        // each load while the toggle is on, so a newly loaded model also gets marks.
        UIDesignCtl.Instance.SetSizeMarkForTargets(arg0, currMGC);
    }

    /// <summary>
    /// Slides the three info texts from x = -500, where SetInfo parks them, to x = 0 in 0.1 s each,
    /// with delays of 0, 0.1 and 0.2 s so they arrive one after another and all are in place after
    /// 0.3 s.
    /// </summary>
    void SetInfoTween()
    {
        textBrand.rectTransform.DOAnchorPos3DX(0, 0.1f);
        textName.rectTransform.DOAnchorPos3DX(0, 0.1f).SetDelay(0.1f);
        textSize.rectTransform.DOAnchorPos3DX(0, 0.1f).SetDelay(0.2f);
    }
    /// <summary>
    /// 设置大小弹出框
    /// </summary>
    public void SetInfo()
    {
        // Called after every successful load; texts are moved off to x = -500 first so the
        // slide-in tween replays for each model.
        UIDesignCtl.Instance.SetColumnArks();

        textBrand.rectTransform.anchoredPosition = new Vector2(-500, 0);
        textName.rectTransform.anchoredPosition = new Vector2(-500, 0);
        textSize.rectTransform.anchoredPosition = new Vector2(-500, 0);
        rectInfo.gameObject.SetActive(true);
        if (currBC != null)
        {

            if (togSizeMark.isOn)
            {
                SetSizeMark(true);
            }

            textName.text = currBC.name;

            // The brand line is always set to an empty string here.
            string brands = "";
            textBrand.text = brands;
            SetInfoTween();
        }

        if (currMGC != null)
        {
            // Size is shown from the scaled dimensions, for example 800*2000*600mm; the open-door
            // and animation toggles are then shown only when FCLComm reports the model supports
            // them.
            textSize.text = $"{currMGC.ZoomWidth}*{currMGC.ZoomHigh}*{currMGC.ZoomThick}mm";
            //开门按钮控制
            togOpenDoor.gameObject.SetActive(FCLComm.CanOpenDoor(currMGC));
            //产品动画按钮控制
            togAnimate_Full.gameObject.SetActive(FCLComm.CanAnimate(currMGC));
        }
    }

    private void GoScene()
    {
        Debug.Log("打开场景代码");
        // Camera position and forward are read before Close runs, so EnterHouse receives the view
        // the user was looking at when the button was pressed.
        Vector3 cameraPos = ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.transform.position;
        Vector3 cameraDir = ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.transform.forward;

        if (currMGC != null)
        {
            // When a model group exists, its scaled width and height are written back into currBC
            // so the component enters the house with the size shown here.
            currBC.width = currMGC.zoomWidth;
            currBC.height = currMGC.ZoomHigh;
        }

        Close();
        ModelToHouseHelper.EnterHouse(currBC, cameraPos, cameraDir);
    }

    /// <summary>
    /// 开关门
    /// </summary>
    /// <param name="isOpen"></param>
    private void OpenDoor(bool isOpen, bool immediately = false)
    {
        // The toggle is locked while doors move so a second click cannot start an opposite
        // animation midway; it is unlocked after 2 s, or at once when immediately is true.
        togOpenDoor.interactable = false;

        //动画优化
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();

        // Each direct child of modelParent is treated as a separate model group and animated
        // independently.
        for (int i = 0; i < ModelViewer.ActivateModelViewer.modelParent.childCount; i++)
        {
            ModelGroupCtl modelGroupCtlParent = ModelViewer.ActivateModelViewer.modelParent.GetChild(i).GetComponent<ModelGroupCtl>();
            if (modelGroupCtlParent != null)
            {
                // Hinged doors and sliding doors are merged into one list, and count indexes that
                // merged list. With three sliding doors and no hinged ones, openDoorCount 0 moves
                // index 0; after a close the count is 1 and the next open moves index 1, then 2,
                // then back to 0.
                List<ModelGroupCtl> yimenList = modelGroupCtlParent.GetPingKais();
                yimenList.AddRange(modelGroupCtlParent.GetYiMens());
                if (yimenList.Count > 0)
                {
                    int count = 0;
                    foreach (var item in yimenList)
                    {
                        // Every unlocked hinged door with a JiaoLianCtl opens or closes together,
                        // each with 1f as the third argument.
                        if (item.componentType == ModelClass.ComponentType.平开门 && !item.isLock)
                        {
                            JiaoLianCtl huaGuiCtl = item.GetComponent<JiaoLianCtl>();
                            if (huaGuiCtl != null)
                            {
                                huaGuiCtl.Open(isOpen, immediately, 1f);
                            }
                        }
                        if (item.componentType == ModelClass.ComponentType.移门 || item.componentType == ModelClass.ComponentType.移门框)
                        {
                            if (openDoorCount % yimenList.Count == count)
                            {
                                HuaGuiCtl huaGuiCtl = item.GetComponent<HuaGuiCtl>();
                                if (huaGuiCtl != null)
                                {
                                    huaGuiCtl.Open(isOpen, immediately, 0.8f);
                                }
                            }
                        }

                        count++;
                    }
                }

                // Drawers are animated only when the group has no sliding doors.
                if (modelGroupCtlParent.GetYiMens().Count == 0)
                {
                    //打开抽
                    List<ModelGroupCtl> modelGroupCtls = new List<ModelGroupCtl>();
                    List<ModelClass.ComponentType> componentTypes = new List<ModelClass.ComponentType>();
                    componentTypes.Add(ModelClass.ComponentType.外抽);
                    componentTypes.Add(ModelClass.ComponentType.内抽);
                    modelGroupCtls = modelGroupCtlParent.GetMGCsForChildOnType(componentTypes, true, true, true);
                    // Sorted by GetLP_Y in descending order (y minus x), so the highest drawer
                    // comes first. The third argument grows with the position: for four drawers it
                    // is 0.2, 0.4, 0.6 and 0.8.
                    modelGroupCtls.Sort((x, y) => y.GetLP_Y - x.GetLP_Y);
                    for (int k = 0; k < modelGroupCtls.Count; k++)
                    {
                        ChouTiCtl chouTiCtl = modelGroupCtls[k].GetComponent<ChouTiCtl>();
                        //抽
                        List<ModelGroupCtl> modelGroupCtls1 = modelGroupCtls[k].GetMGCsForChildOnType(ModelClass.ComponentType.抽面, true, false);

                        if (chouTiCtl != null)
                        {
                            // A drawer moves when it has no drawer front or when its first front
                            // is not locked.
                            if (modelGroupCtls1.Count <= 0 || (!modelGroupCtls1[0].isLock))//抽屉没上锁才执行动画
                            {
                                chouTiCtl.Open(isOpen, immediately, (k + 1) * 0.8f / modelGroupCtls.Count);
                            }
                        }

                    }
                }

                // Door and window animators sit on the group root itself. If the first one uses a
                // sliding mode, only the one at index openDoorCount modulo their count moves;
                // otherwise all of them open or close together.
                DoorWindowAnimCtl[] doorWindowAnimCtls = modelGroupCtlParent.GetComponents<DoorWindowAnimCtl>();

                if (doorWindowAnimCtls.Length != 0)
                {
                    if (doorWindowAnimCtls[0].doorWindowMode == DoorWindowAnimCtl.DoorWindowMode.上滑 || doorWindowAnimCtls[0].doorWindowMode == DoorWindowAnimCtl.DoorWindowMode.下滑
                    || doorWindowAnimCtls[0].doorWindowMode == DoorWindowAnimCtl.DoorWindowMode.左滑 || doorWindowAnimCtls[0].doorWindowMode == DoorWindowAnimCtl.DoorWindowMode.右滑)
                    {
                        for (int j = 0; j < doorWindowAnimCtls.Length; j++)
                        {
                            if (openDoorCount % doorWindowAnimCtls.Length == j)
                            {
                                doorWindowAnimCtls[j].Open(isOpen, immediately, 1f);
                            }
                        }
                    }
                    else
                    {
                        foreach (var doorWindowAnimCtl in doorWindowAnimCtls)
                        {
                            doorWindowAnimCtl.Open(isOpen, immediately, 1f);
                        }
                    }
                }
            }
        }

        // Two seconds is the wait used for the animated case before the toggle accepts input
        // again.
        if (!immediately ) 
        {
            //2S后按钮设置为可以点击
            DOVirtual.DelayedCall(2, () =>
            {
                togOpenDoor.interactable = true;
            });
        }
        else
        {
            togOpenDoor.interactable = true;
        }

        // Only closing advances the counter, so the door that was opened is the same one that
        // closes, and the next open picks the following door.
        if (!isOpen)
        {
            openDoorCount++;
        }
    }

    /// <summary>
    /// 全屏开关
    /// </summary>
    /// <param name="isFullScreen"></param>
    private void FullScreen(bool isFullScreen)
    {
        // Hides or restores the main UI as a whole: alpha, interaction and raycasts change
        // together, so hidden controls cannot be clicked. In AR the detected planes are hidden in
        // full screen and shown again when it ends.
        itween?.Kill();
        if (isFullScreen)
        {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            watermarkRect.gameObject.SetActive(true);
            if (ARManager.Instance.isAR)
            {
                ARManager.Instance.SetAllPlanesActive(false);
            }
        }
        else
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
            watermarkRect.gameObject.SetActive(false);
            if (ARManager.Instance.isAR)
            {
                ARManager.Instance.SetAllPlanesActive(true);
            }
        }
    }

    /// <summary>
    /// 截屏
    /// </summary>
    public void ScreenShot()
    {
        Debug.Log("editor || windowsPlayer model");
        // A null or empty path from the save dialog stops the capture before any UI state is
        // changed.
        ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");

        if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath)) return;

        // K2 always uses the normal capture; K4 uses the large camera render except in AR. Other
        // quality values, or a missing QualityManage, save nothing.
        if (QualityManage.Instance != null)
        {
            switch (QualityManage.Instance.currentScreenshotsQuality)
            {
                case ScreenshotsQuality.K2:
                    StartCoroutine(NewScreenShot());
                    break;
                case ScreenshotsQuality.K4:
                    if (ARTog.isOn)
                    {
                        //AR界面，同样使用普通清晰度的截图使用NewScreenShot
                        StartCoroutine(NewScreenShot());
                    }
                    else
                    {
                        ScreenShotIE();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Saves the UI alpha, watermark state and auto-rotate state, hides the UI, shows the watermark
    /// and stops rotation. Waiting for the end of frame lets that frame render with these settings
    /// before the screen is grabbed; the callback saves the JPEG at quality 100 and restores every
    /// saved value.
    /// </summary>
    IEnumerator NewScreenShot()
    {

        float _alpha = canvasGroup.alpha;
        canvasGroup.alpha = 0;
        bool showLog = watermarkRect.gameObject.activeSelf;
        bool isRotate = ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.isAutoRotate;
        CancelAutoRotate();
        watermarkRect.gameObject.SetActive(true);

        yield return new WaitForEndOfFrame();

        CaptureScreenCtl.Instance.CaptureScreen(tex =>
        {
            if (ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100),
                SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
            {
                Debug.Log("￥￥￥￥￥出图成功");
            }
            else
            {
                Debug.Log("￥￥￥￥￥出图失败");
            }
            canvasGroup.alpha = _alpha;
            watermarkRect.gameObject.SetActive(showLog);
            // Rotation is not resumed at once: AutoRotate only schedules a restart 8 s later.
            if (isRotate)
            {
                AutoRotate();
            }
        });
    }

    /// <summary>
    /// Large render of the model camera. It hides the UI and stops rotation like NewScreenShot,
    /// then changes canvas and camera setup according to the rendering pipeline, captures after a
    /// delay, and reverses those changes in the capture callback.
    /// </summary>
    void ScreenShotIE()
    {
        float _alpha = canvasGroup.alpha;
        canvasGroup.alpha = 0;
        bool showLog = watermarkRect.gameObject.activeSelf;
        bool isRotate = ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.isAutoRotate;
        CancelAutoRotate();
        watermarkRect.gameObject.SetActive(true);
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                // For the built-in pipeline the UI canvas and background canvas are moved onto the
                // model camera, its clear flags set to SolidColor, and the UI and 3DUI layers
                // added to its culling mask, so the watermark and overlays appear in the model
                // camera's render.
                UIMgr.UICanvas.worldCamera = ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera;
                ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.clearFlags = CameraClearFlags.SolidColor;
                ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera;
                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.planeDistance = 1;
                UIMgr.UICanvas.renderMode = RenderMode.WorldSpace;//UI层改为全部渲染
                ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.cullingMask |= 1 << LayerMask.NameToLayer("UI");
                ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.cullingMask |= 1 << LayerMask.NameToLayer("3DUI");//将UI和3DUI加入渲染
                break;
            case ZalrerenRenderingPipeline.URP:

                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.worldCamera = UIMgr.UICanvas.worldCamera;
                break;
            case ZalrerenRenderingPipeline.HDRP:
                break;
            default:
                break;
        }

        // The capture waits 0.5 s after the setup changes above before rendering the big picture.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            CaptureScreenCtl.Instance.CameraScreenShotBigPicture(ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera,
                text =>
                {
                    if (ClientFrame.NativeManager.instance.SaveDataToGallery(text.EncodeToJPG(100),
                        SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
                    {
                        Debug.Log("￥￥￥￥￥出图成功");
                    }
                    else
                    {
                        Debug.Log("￥￥￥￥￥出图失败");
                    }

                    switch (App.Instance.renderingPipeline)
                    {
                        case ZalrerenRenderingPipeline.BRP:
                            // Undoes the built-in pipeline setup: plane distance 100 on the UI
                            // camera, UI and 3DUI layers removed from the model camera, clear
                            // flags back to Depth, and the background canvas back on the
                            // background camera.
                            UIMgr.UICanvas.planeDistance = 100;
                            UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                            UIMgr.UICanvas.worldCamera = UIMgr.UICamera;
                            ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("3DUI"));
                            ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("UI"));
                            ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.clearFlags = CameraClearFlags.Depth;
                            ModelViewer.ActivateModelViewer.bjCanvas.worldCamera = ModelViewer.ActivateModelViewer.bjCamera;
                            break;
                        case ZalrerenRenderingPipeline.URP:
                            UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                            break;
                        case ZalrerenRenderingPipeline.HDRP:
                            break;
                        default:
                            break;
                    }
                    //切换到渲染前场景
                    if (!ARTog.isOn)
                    {
                        App.Instance.EnterModelShow(true);
                    }
                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.Render();
                    canvasGroup.alpha = _alpha;
                    watermarkRect.gameObject.SetActive(showLog);
                    if (isRotate)
                    {
                        AutoRotate();
                    }
                });
        });
    }

    /// <summary>
    /// Second canvas group that ARMode hides while the AR toggle is on, with interaction and
    /// raycasts turned off along with alpha.
    /// </summary>
    void SetARHideUI(bool hideUI)
    {
        if (hideUI)
        {
            canvasGroupARHideUI.alpha = 0;
            canvasGroupARHideUI.interactable = false;
            canvasGroupARHideUI.blocksRaycasts = false;
        }
        else
        {
            canvasGroupARHideUI.alpha = 1;
            canvasGroupARHideUI.interactable = true;
            canvasGroupARHideUI.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// The reset button is disabled while the toggle is on. On IOS and WeChat, turning it on asks
    /// whether to use AR or add a background picture; other platforms go straight to picking a
    /// background picture.
    /// </summary>
    void ARMode(bool arg0)
    {
        SetARHideUI(arg0);
        CancelAutoRotate();
        btnUnset.interactable = !arg0;
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.IOS:
            case ZalreRenPlatform.WeChat:
                if (arg0)
                {
                    UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
                    {
                        obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("94"), "使用AR", "添加背景",
                            iSSucc =>
                            {
                                if (iSSucc)
                                {
                                    // AR hides the viewer's background object, so the camera feed
                                    // is what shows behind the model.
                                    ARManager.Instance.EnterAR(true);
                                    ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(false);
                                }
                                else
                                {

                                    // For a picture background the model camera field of view is
                                    // set to 30; turning the toggle off later restores
                                    // currentViewFOV from QualityManage.
                                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = 30;

                                    //选图
                                    SDKCall.instance.CallPhoto(tex =>
                                    {
                                        // A null texture means no picture was chosen; setting
                                        // ARTog.isOn to false fires its listener, which runs
                                        // ARMode(false) and restores the default background and
                                        // field of view.
                                        if (tex == null)
                                        {
                                            ARTog.isOn = false;
                                        }
                                        else
                                        {
                                            ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(true);
                                            ModelViewer.ActivateModelViewer.ChangeDT(tex);
                                        }
                                    });
                                }
                            });
                    });
                }
                else
                {
                    // Leaving AR shows the background object again and ChangeDT without a texture
                    // returns it to the default background.
                    ARManager.Instance.ExitAR();
                    ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(true);
                    ModelViewer.ActivateModelViewer?.ChangeDT();
                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = (float)QualityManage.Instance.currentViewFOV;
                }
                break;
            case ZalreRenPlatform.Android_UnPhone:
            case ZalreRenPlatform.PC:
            case ZalreRenPlatform.IPad:
            case ZalreRenPlatform.PC_UnPhone:
            default:
                if (arg0)
                {
                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = 30;

                    //选图
                    SDKCall.instance.CallPhoto(tex =>
                    {
                        if (tex == null)
                        {
                            ARTog.isOn = false;
                        }
                        else
                        {
                            ModelViewer.ActivateModelViewer.ChangeDT(tex);
                        }
                    });
                }
                else
                {
                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = (float)QualityManage.Instance.currentViewFOV;
                    ModelViewer.ActivateModelViewer.ChangeDT();
                }
                break;
        }


    }

    /// <summary>
    /// 放回最初位置
    /// </summary>
    void UnSet()
    {
        // Frames the whole modelParent with the same camera call used after each load, bringing
        // the view back to its starting angle.
        ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
    }

    /// <summary>
    /// 关闭自动旋转
    /// </summary>
    public void CancelAutoRotate()
    {
        // Kills any pending restart as well as the running rotation; it is bound to the camera's
        // ActionDown, so touching the view stops rotation.
        autoTween?.Kill();
        ModelViewer.ActivateModelViewer.cameraCtrl.AutoRotateSwitch(false);
    }

    /// <summary>
    /// 开启自动旋转
    /// </summary>
    public void AutoRotate()
    {
        // No auto rotation in AR. Bound to the camera's ActionUp, so rotation resumes 8 s after
        // the user lets go; killing the old tween first restarts the wait on each release.
        if (ARTog.isOn)
        {
            return;
        }
        autoTween?.Kill();
        autoTween = DOVirtual.DelayedCall(8, () =>
          {
              ModelViewer.ActivateModelViewer.cameraCtrl.AutoRotateSwitch(true);
          });
    }

    /// <summary>
    /// 动画播放开关
    /// </summary>
    void SetAnimate(bool arg0)
    {
        // Sets the Animator bool Play on every model group returned by the model controller;
        // groups without an Animator on the same object are skipped.
        var modelGroups = ModelViewer.ActivateModelViewer.modelCtrl.GetAllModelGroups();

        foreach (var item in modelGroups)
        {
            var m_rotator = item.GetComponent<Animator>();
            if (m_rotator != null)
            {
                m_rotator.SetBool("Play", arg0);
            }
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    void Exit()
    {
        // Same teardown as Close except that App.ExitModelShow is not called. AR is switched off
        // first so the background and field of view are back to normal before the view closes.
        if (ARTog.isOn)
        {
            Debug.Log("退出设计界面，关闭ar功能");
            ARMode(false);//关闭AR功能
        }
        UIDesignCtl.Instance.Close();
        CancelAutoRotate();
        DeDestroyCustom();
        UIMgr.Instance.Close("ModelShowView");
        UIMgr.Instance.ShowTopHide(true);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    void Close()
    {
        // AR is switched off before leaving so its background and field of view are restored; then
        // design tools close, rotation stops, model show mode ends, the custom plane is destroyed
        // and the top UI shown again.
        if (ARTog.isOn)
        {
            Debug.Log("退出设计界面，关闭ar功能");
            ARMode(false);//关闭AR功能
        }
        UIDesignCtl.Instance.Close();
        CancelAutoRotate();
        App.Instance.ExitModelShow();
        DeDestroyCustom();
        UIMgr.Instance.Close("ModelShowView");
        UIMgr.Instance.ShowTopHide(true);
    }

    public override void OnClose()
    {
    }

    /// <summary>
    /// DestroyImmediate removes the custom plane within the same call, and the field is cleared so
    /// a repeated call does nothing.
    /// </summary>
    void DeDestroyCustom()
    {
        if (obj_custom != null)
        {
            DestroyImmediate(obj_custom);
            obj_custom = null;
        }
    }

    /// <summary>
    /// Clears the colour panel, starts the first 8 s auto-rotate wait, and binds camera input to
    /// rotation control; these bindings are removed in OnDestroy.
    /// </summary>
    public override void OnOpen()
    {
        blendentView.Init(null);
        UIDesignCtl.Instance.Init();
        AutoRotate();
        ModelViewer.ActivateModelViewer.cameraEvents.ActionDown += CancelAutoRotate;
        ModelViewer.ActivateModelViewer.cameraEvents.ActionUp += AutoRotate;
        App.Instance.EnterModelShow(true);
        thisTran = transform;
        var litCode = ModelViewer.ActivateModelViewer.ModelCamera.gameObject.GetComponent<CameraCtrlLight>().light;
    }
    /// <summary>
    /// 加载列表中的模型
    /// </summary>
    /// <param name="bc"></param>
    public void LoadMode(BasicComponent bc, bool isLocal = true, ModelClass.ComponentModel cm = null)
    {
        // Loads one component into the viewer. With isLocal the prefab is taken from DataPool by
        // id; otherwise the component record is requested and its AssetBundle downloaded. When cm
        // is given, the group is initialised from that model data instead of from bc.
        if (isLocal)
        {
            if (bc == null)
            {
                return;
            }
            // A null result from the pool closes the view; a null bc returns before any request is
            // made.
            DataPool.Instance.GetData(bc.id, _obj =>
              {
                  if (_obj != null)
                  {

                      // The pooled object is instantiated, so the cached prefab itself is never
                      // placed in the scene.
                      GameObject obj = GameObject.Instantiate(_obj as GameObject);
                      currMGC = obj.GetComponent<ModelGroupCtl>();
                      ModelViewer.ActivateModelViewer.AddModel(obj, ModelViewer.ActivateModelViewer.modelParent);

                      if (cm != null)
                      {
                          JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                      }
                      else
                      {
                          JsonConvertModel.Instance.ModelGroupInit(obj, bc);
                      }


                      currMGC.OnChangeScale(currMGC.GetSize);
                      // Sizes are in millimetres, so dividing by 1000 gives scene units: height
                      // 2000 with a pivot y of 0.5 raises the group by 1.0.
                      currMGC.SetLocalPosition(Vector3.up * currMGC.zoomHigh * currMGC.GetLocalPivot().y / 1000);
                      if (!ARTog.isOn)
                      {
                          ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
                      }
                      //数据加载成功
                      SetInfo();
                  }
                  else
                  {
                      Close();
                  }
              });
            // Ends the local path; the result arrives later through the DataPool callback.
            return;
        }
        else
        {
            //下载获取
            ReComponent rec = new ReComponent(bc.id);//通过该配件查询具体的身子
            // The component record gives storage_path, which is turned into the bundle URL; a null
            // record closes the view, while a failed download passes null and nothing is loaded.
            APIRequest.Instance.GetComponentItem(rec, basic =>
            {
                if (basic != null)
                {
                    string urlPath = CommFun.CommFuns.GetUrlForFileName(basic.storage_path);
                    StartCoroutine(GetAssetBundle(urlPath, request =>
                    {
                        if (request != null)
                        {
                            // Only the first asset in the bundle is used and instantiated; this
                            // has to happen inside the callback because GetAssetBundle unloads
                            // bundles right after the callback returns.
                            GameObject obj = Instantiate(request.LoadAllAssets()[0] as GameObject);

                            ModelViewer.ActivateModelViewer.AddModel(obj, ModelViewer.ActivateModelViewer.modelParent);

                            if (cm != null)
                            {
                                JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(obj, bc);
                            }


                            currMGC = obj.GetComponent<ModelGroupCtl>();

                            currMGC.SetLocalPosition(Vector3.up * currMGC.zoomHigh * currMGC.GetLocalPivot().y / 1000);

                            if (!ARTog.isOn)
                            {
                                ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
                            }

                            SetInfo();
                        }
                    }));
                }
                else
                {
                    Close();
                }
            });
        }
    }

    /// <summary>
    /// 下载AssetBundle
    /// </summary>
    /// <param name="url"></param>
    /// <param name="cb"></param>
    /// <returns></returns>
    public IEnumerator GetAssetBundle(string url, Action<AssetBundle> cb)
    {
        // Downloads an AssetBundle with a 300 second timeout and hands it to cb, or null on any
        // failed result.
        var uwr = UnityWebRequestAssetBundle.GetAssetBundle(url);
        uwr.timeout = 300;
        yield return uwr.SendWebRequest();
        if (uwr.result != UnityWebRequest.Result.Success)
        {
            cb?.Invoke(null);
        }
        else
        {
            // On success cb is invoked directly without a null check, so callers must pass a
            // callback.
            var assetBundle = DownloadHandlerAssetBundle.GetContent(uwr);
            cb.Invoke(assetBundle);
        }
        uwr.Dispose();

        // 卸载资源，因为图片加载到assetbundle是从磁盘加载到内存的，所以不用进行卸载处理不用卸载
        AssetBundle.UnloadAllAssetBundles(false);
    }

    /// <summary>
    /// Main loading switch called after DataPool confirms the data. It resets the scene button and
    /// edit button, stores bc and the classify type, then builds the model according to the type.
    /// </summary>
    void LoadMode(BasicComponent bc, ModelClass.ClassifyType classifyType = ModelClass.ClassifyType.None, bool isLocal = true)
    {

        rectInfo.gameObject.SetActive(false);
        btnGoScene.gameObject.SetActive(false);
        // The go-to-scene button appears only for local components whose cid is a finished product
        // or falls under one of the three GoodsCategoryType values checked.
        if ((ConfigDataManger.Instance.IsFinishedProduct(bc.cid) || ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(bc.cid, (long)GoodsCategoryType.分体式空调) || ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(bc.cid, (long)GoodsCategoryType.立柜式空调) || ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(bc.cid, (long)GoodsCategoryType.中央空调室内机)) && isLocal)
        {
            btnGoScene.gameObject.SetActive(true);
        }

        curClassify = classifyType;
        currBC = bc;

        btnEdit.gameObject.SetActive(false);

        switch (curClassify)
        {
            case ModelClass.ClassifyType.模型:

                // A storage path containing .json is a scheme file whose type field chooses the
                // loader; any other path is loaded as a plain component.
                if (bc.storage_path.Contains(".json"))
                {

                    string json = CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true)));

                    ModelClass.SchemeDataType schemeType = JsonHelper.ConvertClass<ModelClass.SchemeDataType>(json);
                    switch (schemeType.type)
                    {
                        case (int)ModelClass.ProductType.Unknown:
                        case (int)ModelClass.ProductType.ModelEdit://花式材质
                            // Unknown and ModelEdit schemes load the component named by the first
                            // component model, looked up by its id through long.Parse, and pass
                            // that model data on so it overrides the defaults.
                            ModelClass.ModelEdit modelEdit = JsonHelper.ConvertClass<ModelClass.ModelEdit>(json);
                            if (modelEdit != null && modelEdit.componentModels.Count > 0)
                            {
                                BasicComponent basicComponent = ConfigDataManger.Instance.GetLocalComponentDicForID(long.Parse(modelEdit.componentModels[0].componentID));
                                LoadMode(basicComponent, isLocal, modelEdit.componentModels[0]);
                            }
                            break;
                        case (int)ModelClass.ProductType.WoodDoor://花式木门
                            ModelClass.ModelEdit modelEditWoodDoor = JsonHelper.ConvertClass<ModelClass.ModelEdit>(json);
                            if (modelEditWoodDoor != null && modelEditWoodDoor.componentModels != null && modelEditWoodDoor.componentModels.Count > 0)
                            {
                                // Wood door schemes build the group straight from the first
                                // component model; a null result closes the view, otherwise the
                                // door animation is set up before framing and SetInfo.
                                JsonConvertModel.Instance.JsonConvertComponentModel(modelEditWoodDoor.componentModels[0], ModelViewer.ActivateModelViewer.modelParent, null, true, (modelGroup) =>
                                {
                                    currMGC = modelGroup;
                                    if (modelGroup != null)
                                    {
                                        FCLComm.InitWoodDoorAnimation(modelGroup);
                                        if (!ARTog.isOn)
                                        {
                                            ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
                                        }
                                        //数据加载成功
                                        SetInfo();
                                    }
                                    else
                                    {
                                        Close();
                                    }
                                }, true);
                            }
                            break;
                        default:
                            // Unhandled scheme types are only logged, so nothing is shown.
                            Debug.Log("未处理当前ID=" + schemeType.type.ToString());
                            break;
                    }



                }
                else
                {
                    LoadMode(bc, isLocal);
                }

                break;
            case ModelClass.ClassifyType.列柜:
                {
                    // The edit button is shown for 列柜 only when the user is logged in.
                    btnEdit.gameObject.SetActive(ConfigDataManger.Instance.isAlreadyLogin);
                    string identity = ConfigDataManger.Instance.GetCatalogueForID(bc.cid).identity;
                    // A catalogue identity equal to the numeric value of 组合柜 hands the component
                    // to FCLShowView; this view closes itself and returns before any model is
                    // built here.
                    if (identity == ((int)ModelClass.ColumuArkType.组合柜).ToString())
                    {
                        UIMgr.Instance.Close("ModelShowView");
                        UIMgr.Instance.HideAllPage();
                        ModelClass.FCL fcl = JsonHelper.ConvertClass<ModelClass.FCL>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true))));
                        UIDesignCtl.Instance.Init();
                        UIMgr.Instance.Open("FCLShowView", false, obj =>
                        {
                            obj.GetComponent<FCLShowView>().AddFCL(null, fcl, bc);
                        });
                        return;
                    }

                    // Other column cabinets are built from their JSON at the origin with zero
                    // rotation, sized by the shell component.
                    ModelClass.ColumnArk columnArk = JsonHelper.ConvertClass<ModelClass.ColumnArk>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true))));
                    //列柜根据尺寸自适应空间则
                    Vector3 size = columnArk.shellComponent.GetSize;

                    //列柜位置
                    Vector3 pos = Vector3.zero;
                    //列柜姿态//目前设置为0
                    Vector3 rotation = Vector3.zero;
                    JsonConvertModel.Instance.JsonConvertColumnArkForFCL(columnArk, ModelViewer.ActivateModelViewer.modelParent, pos, size, rotation, (modelGroup) =>
                    {
                        currMGC = modelGroup;
                        if (modelGroup != null)
                        {
                            if (!ARTog.isOn)
                            {
                                ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
                            }
                            //数据加载成功
                            SetInfo();
                        }
                        else
                        {
                            Close();
                        }
                    }, true);
                }
                break;
            case ModelClass.ClassifyType.移门DIY:

                ModelClass.DoorComponent mt = JsonHelper.ConvertClass<ModelClass.DoorComponent>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true))));

                // The door data takes the component's name, and the group name gets a millisecond
                // time string so each build gets its own name; it is built at the origin with the
                // door component's size.
                mt.doorName = bc.name;
                Vector3 size8 = mt.doorComponent.GetSize;
                Vector3 size9 = Vector3.zero;

                string modeGroupName = "移门_" + CommFun.CommFuns.GetStringForTimeForMS();

                JsonConvertModel.Instance.JsonConvertSlidingDoor(mt, ModelViewer.ActivateModelViewer.modelParent, modeGroupName, size9, size8, (modelGroup) =>
                {
                    currMGC = modelGroup;
                    if (modelGroup != null)
                    {
                        if (!ARTog.isOn)
                        {
                            ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
                        }
                        //数据加载成功
                        SetInfo();
                    }
                    else
                    {
                        Close();
                    }
                }, true);

                break;
            case ModelClass.ClassifyType.造型:

                // The previous custom plane is removed first so only one exists under modelParent.
                DeDestroyCustom();
                CustomCombination.Data.CustomCombinationPlaneData customCombinationPlaneData = JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true))));


                if (customCombinationPlaneData != null)
                {
                    if (customCombinationPlaneData.pol == null)
                    {
                        // A missing outline defaults to a 4000 by 2800 rectangle.
                        int width = 4000;
                        int height = 2800;
                        List<Vector2> temppols = new() { new Vector2(0, 0), new Vector2(width, 0), new Vector2(width, height), new Vector2(0, height) };
                        customCombinationPlaneData.pol = Data.Common.FPoint2.Conversion(temppols);
                    }

                    List<Vector2> pols = Data.Common.FPoint2.Conversion(customCombinationPlaneData.pol);
                    float min_x = GeometryHelper.GetMinX(pols);
                    float max_x = GeometryHelper.GetMaxX(pols);
                    float min_y = GeometryHelper.GetMinY(pols);
                    float max_y = GeometryHelper.GetMaxY(pols);

                    // The anchor is the middle of the bounding box in x and its lowest y. For the
                    // default rectangle, min_x 0, max_x 4000 and min_y 0 give centre (2000, 0), so
                    // the plane moves by (-2000, 0), which is (-2, 0, 0) after dividing by 1000.
                    Vector2 center = new((min_x + max_x) * 0.5f, min_y);
                    Vector2 pos = Vector2.zero - center;

                    NewPlaneMeshKitUpDown new_kit = new GameObject("kit").AddComponent<NewPlaneMeshKitUpDown>();
                    new_kit.SetDataRef(customCombinationPlaneData.plane);
                    new_kit.SetPlaneType(PlaneType.ground);
                    new_kit.SetDataBase(pols, 0, Vector3.up, null);
                    new_kit.Init();
                    obj_custom = new_kit.gameObject;
                    obj_custom.transform.SetParent(ModelViewer.ActivateModelViewer.modelParent);
                    // The plane is built with an up normal and then rotated -90 degrees about X
                    // under modelParent.
                    obj_custom.transform.localEulerAngles = new(-90, 0, 0);
                    obj_custom.transform.localPosition = new Vector3(pos.x, pos.y, 0) / 1000;

                    //AR界面需要单独设置模型展示的朝向位置等参数
                    if (!ARTog.isOn)
                    {
                        // Outside AR a reference box tells the camera what to frame: for the
                        // default rectangle it sits at (0, 1.4, 0) with scale (4, 2.8, 1), then
                        // the default focus is applied.
                        Vector3 referpos = new Vector3(0, (max_y - min_y) * 0.5f, 0) / 1000;
                        Vector3 referscale = new Vector3(max_x - min_x, max_y - min_y, 1) / 1000;
                        ModelViewer.ActivateModelViewer.SetReferModel(referpos, referscale, Vector3.zero);
                        ModelViewer.ActivateModelViewer.DefaultSelectFocus(LookSpeed.Smooth);
                    }

                }
                break;
            case ModelClass.ClassifyType.模型组:

                //文件获取自定义组合
                CGroupModel.GroupModel gp = JsonHelper.ConvertClass<CGroupModel.GroupModel>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true))));

                // The current timestamp is passed to the group conversion together with the
                // component models.
                long ftime = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);

                JsonConvertModel.Instance.JsonConvertOtherComponents(gp.componentModels, ModelViewer.ActivateModelViewer.modelParent, Vector3.one, true, (lists) =>
                {
                    // When all parts are built the loading view is closed and the group placed at
                    // the origin; this branch does not call SetInfo.
                    UIMgr.Instance.Close("LoadingView");
                    DrawObjs.ModelObj3D md = new(lists);
                    md.SetGroupPosition(Vector3.zero);
                }, ftime);
                break;
            case ModelClass.ClassifyType.配色包:
                break;
        }
    }
    /// <summary>
    /// 加载自定义造型
    /// </summary>
    /// <param name="obj"></param>
    public void Init(GameObject obj, BasicComponent bc)
    {
        // Places a ready-made object in the viewer; a null object returns before anything changes.
        if (obj == null)
        {
            return;
        }
        ModelViewer.ActivateModelViewer.AddModel(obj, ModelViewer.ActivateModelViewer.modelParent);
        ModelGroupCtl modelGroup = obj.GetComponent<ModelGroupCtl>();
        if (modelGroup != null)
        {

            JsonConvertModel.Instance.ModelGroupInit(obj, bc);
            // The group is raised by half its height so its centre sits above the origin: height
            // 2400 gives 1.2.
            modelGroup.SetPosition(Vector3.up * modelGroup.zoomHigh / 2 / 1000);

        }
        if (!ARTog.isOn)
        {
            ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Smooth, LookDirection.TargetReverseDirection, ModelViewer.ActivateModelViewer.modelParent.gameObject);
        }
    }
    /// <summary>
    /// 加载自定义图纸
    /// </summary>
    /// <param name="info"></param>
    public void Init(ResWebSchemeInfo info, ModelClass.ClassifyType classifyType = ModelClass.ClassifyType.None, bool isLocal = true)
    {
        //品牌信息
        infoView.Init(info.fullname, info.store_phone, info.address, info.avatar);

        Init(info.data, classifyType, isLocal);
    }
    /// <summary>
    /// 加载模型
    /// </summary>
    /// <param name="bc"></param>
    public void Init(BasicComponent bc, ModelClass.ClassifyType classifyType = ModelClass.ClassifyType.None, bool isLocal = true, List<BasicComponent> list = null)
    {
        // Loads bc once DataPool.CheckData reports success; when isOk is false nothing is loaded
        // and the view stays as it is.
        RootManager.Instance.SetEventsCameras((int)EventCamera.CameraType.EventCameraLow);

        // The component list is shown only when a list is passed.
        componentListView.gameObject.SetActive(list != null);
        if (list != null)
        {
            componentListView.Init(list, (_bc, _classifyType, _size) =>
            {
                // Picking another entry resets the door and animation toggles, whose listeners run
                // when they were on, then deletes all models and clears texture, data and asset
                // caches before checking and loading the new component with the isLocal from this
                // call.
                togOpenDoor.isOn = false;
                togAnimate_Full.isOn = false;
                ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();
                MaterialManager.Instance.ClearTexturePool();
                DataPool.Instance.Clear();
                MaterialManager.Instance.Init(!ConfigDataManger.Instance.isAlreadyLogin);
                App.Instance.UnloadUnusedAssets();
                DataPool.Instance.CheckData(_bc, true, isOk =>
                {
                    if (isOk)
                    {
                        LoadMode(_bc, _classifyType, isLocal);
                    }
                });

                CancelAutoRotate();
            });
        }
        DataPool.Instance.CheckData(bc, true, isOk =>
        {
            if (isOk)
            {
                LoadMode(bc, classifyType, isLocal);
            }
        });
    }
}
