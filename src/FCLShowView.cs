/*
 * Shows one FCL scheme in the model viewer and drives the controls around it. Init and OnRefresh
 * store the catalogue, component list and chosen component, then AddFCL clears the current models,
 * pools and room, works out a scale from the size entered in the filter window, and loads the FCL
 * through JsonConvertModel; AddFCLComplete then fills the info panel, frames the camera on the
 * loaded bounds and, in Render mode, starts rendering. The filter window lets the user pick a
 * second-level catalogue and enter width, height and depth, and FiltrateOK narrows the component
 * list, where picking an entry loads its FCL through the same AddFCL path. Toggles drive doors,
 * size marks, Animator playback, a faded UI, AR or a photo backdrop, and room visibility. Close
 * asks for confirmation, and CloseAffirm, also used before editing, leaves AR and closes the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZalreRen;
using UnityEngine.SceneManagement;
using Scheme;
using Newtonsoft.Json;
using PELDALIA.RoomScene;
using BelraDor;
using CommFun;
using ModelClass;

public class FCLShowView : UIBase
{

    /// <summary>
    /// Filled only when AddFCL receives a ResWebSchemeInfo.
    /// </summary>
    public InfoView infoView;

    public Button CloseButton;
    public CanvasGroup canvasGroup;
    public Toggle togOpenDoor;//开合门or巡回动画
    public Toggle ARTog;
    public Button btnUnset;//回归原来位置
    public Toggle togSizeMark;
    public Toggle togAnimate;
    public Toggle togFullScreen;
    public Toggle togRoom;//内景开关

    //追加，为了判断开关ar，隐藏场景UI
    //方案一整张置灰
    public CanvasGroup canvasGroupARHideUI;

    /// <summary>
    /// Root group of the loaded scheme, set in the JsonConvertModel callback; AddFCL destroys the
    /// previous one before loading the next, and UnSet, OpenDoor, SetInfo and AddFCLComplete read
    /// it.
    /// </summary>
    [HideInInspector]
    public ModelGroupCtl rootMgc;

    /// <summary>
    /// Full list given to Init; FiltrateOK filters from this list each time, and OnRefresh hands it
    /// back to Init.
    /// </summary>
    private List<BasicComponent> currList;//当前组件集合
    private List<BasicComponent> currShows;//当前筛选组件集合

    /// <summary>
    /// Prefills the W/H/D inputs; SetInfo sets it from the loaded root, and SelectScenedSimple
    /// replaces it with a catalogue's default search size when one exists.
    /// </summary>
    private UnityEngine.Vector3Int currSize = Vector3Int.zero;//当前方案尺寸
    public BasicComponent currBC;//当前选中组件
    private FCL fcl;
    /// <summary>
    /// Starts as zero rather than null, so AddFCL always enters its scale branch, where a zero size
    /// leaves every axis at 1.
    /// </summary>
    private Vector3Int? currInputSize = Vector3Int.zero;//当前输入尺寸

    /////
    public Button btnEdit;
    public ComponentListView componentListView;
    public RectTransform rectInfo;
    public Text textName, textSize;
    private Config.Catalogue currOneCatalogue;//当前一级分类
    private Config.Catalogue currTwoCatalogue;//当前二级分类



    public Button btnFiltrate;//筛选
    public RectTransform rectWindows;
    public Dropdown dropChoose;
    public InputField inputW, inputH, inputD;
    public Button btnCancel, btnOK;

    /// <summary>
    /// The running fade of canvasGroup, kept so the next toggle can stop it before starting the
    /// other fade.
    /// </summary>
    private Tween itween;
    void Awake()
    {
        btnEdit.gameObject.SetActive(false);
        rectInfo.gameObject.SetActive(false);
        btnEdit.onClick.AddListener(OnEdit);
        rectWindows.gameObject.SetActive(false);
        btnFiltrate.onClick.AddListener(FiltrateFun);
        btnFiltrate.gameObject.SetActive(false);
        btnOK.onClick.AddListener(FiltrateOK);
        btnCancel.onClick.AddListener(FiltrateCancel);
        // These listeners do nothing; the inputs are read only when OK is pressed.
        inputW.onEndEdit.AddListener((value) => { });
        inputH.onEndEdit.AddListener((value) => { });
        inputD.onEndEdit.AddListener((value) => { });
        dropChoose.onValueChanged.AddListener(SelectScenedSimple);
        // Overrides the hide above, leaving the edit button visible exactly when the user is
        // logged in.
        btnEdit.gameObject.SetActive(ConfigDataManger.Instance.isAlreadyLogin);
    }

    //取消筛选
    private void FiltrateCancel()
    {
        rectWindows.gameObject.SetActive(false);
    }
    //选择简单场景
    private void SelectScenedSimple(int num)
    {
        // InitSimple builds the dropdown in the order of currOneCatalogue.children, so the index
        // maps straight into that list.
        currTwoCatalogue = currOneCatalogue.children[num];
        if (ConfigDataManger.Instance.dicDefaultSearch.ContainsKey(currTwoCatalogue.id))
        {
            // Without a default-size entry for this catalogue, the inputs keep whatever they held.
            currSize = ConfigDataManger.Instance.dicDefaultSearch[currTwoCatalogue.id];
            inputW.text = currSize.x.ToString();
            inputH.text = currSize.y.ToString();
            inputD.text = currSize.z.ToString();
        }
        RefreshPropertys(currTwoCatalogue.identity);
    }
    private void RefreshPropertys(string id)
    {
        // A depth of 0 makes AddFCL take its frame-size branch (size.z not above 0) and keeps the
        // z scale at 1.
        if (int.Parse(id) == 1000)
        {//行为桌
            inputD?.transform.parent.gameObject.SetActive(false);
            inputD.text = 0.ToString();
            return;
        }
        inputD?.transform.parent.gameObject.SetActive(true);
    }
    //筛选并显示组件
    private void FiltrateOK()
    {
        // Each input must hold integer text for int.Parse; the size kept here scales the next
        // scheme AddFCL loads and is passed on by OnEdit.
        currInputSize = new Vector3Int(int.Parse(inputW.text), int.Parse(inputH.text), int.Parse(inputD.text));
        currShows = ConfigDataManger.Instance.GetProjectForSize(currList, currInputSize.Value, currTwoCatalogue);
        InitList(currShows);
        rectWindows.gameObject.SetActive(false);
    }
    //筛选
    private void FiltrateFun()
    {
        rectWindows.gameObject.SetActive(true);
        InitSimple();
    }
    //初始化简单方案
    private void InitSimple()
    {
        // Init must have set the first-level catalogue before the filter window can list its
        // children.
        if (currOneCatalogue == null)
        {
            Debug.Log("currOneCatalogue is null");
            return;
        }
        inputW.text = currSize.x.ToString();
        inputH.text = currSize.y.ToString();
        inputD.text = currSize.z.ToString();
        List<string> list = new List<string>();
        List<Config.Catalogue> sdsl = currOneCatalogue.children;
        // Stays 0 when nothing is chosen yet or the current second-level id is not among the
        // children, so the first child is picked.
        int chooseForNum = 0;
        for (int i = 0; i < sdsl.Count; i++)
        {
            list.Add(sdsl[i].GetName());
            if (currTwoCatalogue != null)
            {
                if (sdsl[i].id == currTwoCatalogue.id)
                {
                    chooseForNum = i;
                }
            }
        }
        dropChoose.options.Clear();
        dropChoose.AddOptions(list);
        // Called directly so inputs and depth visibility refresh even when the index is unchanged,
        // since assigning value raises onValueChanged only when it differs.
        SelectScenedSimple(chooseForNum);
        dropChoose.value = chooseForNum;
    }

    private void OnEdit()
    {
        if (currBC != null)
        {
            // This view is closed first; the loading view opens and the edit call follows 0.5
            // seconds later with the component and entered size.
            CloseAffirm();
            UIMgr.Instance.Open("LoadingView", false, (obj1) =>
            {
                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true, false);
            });
            DOVirtual.DelayedCall(0.5f, () =>
            {
                GameManager.Instance.OnClickFCL(currBC, currInputSize);
            });
        }
    }
    public override void OnOpen()
    {
        App.Instance.EnterModelShow(true);
        CloseButton.onClick.AddListener(Close);
        togOpenDoor.onValueChanged.AddListener(OpenDoor);
        togSizeMark.onValueChanged.AddListener(SetSizeMark);
        togAnimate.onValueChanged.AddListener(SetAnimate);
        btnUnset.onClick.AddListener(UnSet);
        ARTog.onValueChanged.AddListener(ARMode);
        // Set after its listener is added, so an AR toggle that was on runs ARMode(false) here.
        ARTog.isOn = false;
        if (togRoom != null)
        {
            togRoom.onValueChanged.AddListener(SetRoomShow);
        }
        togFullScreen.onValueChanged.AddListener(isOK => FullScreen(isOK));
    }

    void FullScreen(bool isFullScreen)
    {
        if (itween != null)
        {
            // Kill does not run the old tween's OnComplete, so an unfinished fade never changes
            // the AR planes afterwards.
            itween.Kill();
        }
        if (isFullScreen)
        {
            // Fades out over one second, and AR planes are hidden only once the fade has finished.
            itween = canvasGroup.DOFade(0, 1).OnComplete(() =>
            {
                //控制AR下的平面显示与隐藏
                if (ARManager.Instance.isAR)
                {
                    ARManager.Instance.SetAllPlanesActive(false);
                }
            });
        }
        else
        {
            itween = canvasGroup.DOFade(1, 1).OnComplete(() =>
            {
                //控制AR下的平面显示与隐藏
                if (ARManager.Instance.isAR)
                {
                    ARManager.Instance.SetAllPlanesActive(true);
                }
            });
        }
    }

    /// <summary>
    /// 显示/隐藏标记
    /// </summary>
    /// <param name="arg0"></param>
    public void SetSizeMark(bool arg0)
    {

        // The room toggle's state is passed along so the marks follow whether the room is shown.
        UIDesignCtl.Instance.SetSizeMark(arg0, 0, togRoom.isOn);


    }

    private void UnSet()
    {
        // The look point sits above the root position by zoomHigh / 2000; for example zoomHigh
        // 2400 lifts it by 1.2.
        ModelViewer.ActivateModelViewer.cameraCtrl.SetBestLookPoint(new Vector3(0, rootMgc.zoomHigh / 2000f, 0) + rootMgc.GetPositon(), new Vector3(5, 150, 0));
    }
    //开启事件动画
    private void SetAnimate(bool arg0)
    {
        List<ModelGroupCtl> ModelGroups = ModelViewer.ActivateModelViewer.modelCtrl.GetAllModelGroups();
        foreach (ModelGroupCtl item in ModelGroups)
        {
            // Only groups carrying an Animator are affected, and all get the same Play value.
            Animator animator = item.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetBool("Play", arg0);
            }
        }
    }
    /// <summary>
    /// 设置info界面动效
    /// </summary>
    private void SetInfoTween()
    {
        // Both texts slide to x = 0 in 0.1 seconds, the size text starting 0.1 seconds later;
        // SetInfo first moves them to x = -500 so they slide in.
        textName.rectTransform.DOAnchorPos3DX(0, .1f);
        textSize.rectTransform.DOAnchorPos3DX(0, .1f).SetDelay(.1f);
    }
    public void SetInfo()
    {
        textName.rectTransform.anchoredPosition = new Vector2(-500, 0);
        textSize.rectTransform.anchoredPosition = new Vector2(-500, 0);
        rectInfo.gameObject.SetActive(true);
        if (currBC != null)
        {
            textName.text = currBC.name;
        }
        if (rootMgc != null)
        {


            // Keeps the filter window prefilled with the loaded size; widths 1200, 2400 and 600
            // show as "1200*2400*600mm".
            currSize = new Vector3Int(rootMgc.ZoomWidth, rootMgc.ZoomHigh, rootMgc.ZoomThick);
            textSize.text = rootMgc.ZoomWidth.ToString() + "*" + rootMgc.ZoomHigh.ToString() + "*" + rootMgc.ZoomThick.ToString() + "mm";
        }
        SetInfoTween();
    }
    public override void OnClose()
    {
    }

    public override void OnRefresh()
    {
        // Reloads from the stored catalogue, component, FCL and full list.
        Init(currOneCatalogue, currBC, fcl, currList);
    }
    public void Init(Config.Catalogue catalogue, BasicComponent bc, FCL _fcl, List<BasicComponent> list = null)
    {
        currOneCatalogue = catalogue;

        btnFiltrate.gameObject.SetActive(ConfigDataManger.Instance.isAlreadyLogin);

        currList = list;
        // A null config makes AddFCL take its component path, so bc must not be null there.
        AddFCL(null, _fcl, bc);
        InitList(list);
    }
    //初始化组件列表
    private void InitList(List<BasicComponent> list = null)
    {
        // A null list hides the component list panel entirely.
        componentListView.gameObject.SetActive(list != null);
        if (list != null)
        {
            componentListView.Init(list, (bc, classifyType, size) =>
            {
                // Only when CheckData reports success is the component's FCL read from its local
                // JSON file and loaded, replacing the current scheme.
                DataPool.Instance.CheckData(bc, true, (isOk) =>
                {
                    if (isOk)
                    {
                        FCL tFcl = ZalreRen.JsonHelper.ConvertClass<FCL>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(bc, true))));
                        AddFCL(null, tFcl, bc);
                    }
                });
            });
        }
    }
    public void AddFCL(ResWebSchemeInfo config, FCL _fcl, BasicComponent bc = null)
    {
        rectInfo.gameObject.SetActive(false);
        if (config != null)
        {
            currBC = config.data;
            infoView.Init(config.fullname, config.store_phone, config.address, config.avatar);
        }
        else
        {
            currBC = bc;
            // The second-level catalogue follows the loaded component, which InitSimple uses to
            // preselect the dropdown.
            currTwoCatalogue = ConfigDataManger.Instance.GetCatalogueForID(currBC.GetCID());
        }

        fcl = _fcl;
        Vector3 scale = Vector3.one;
        if (currInputSize != null)
        {
            Vector3 size = currInputSize.Value;
            Vector3 fclSize = new Vector3(currBC.width, currBC.height, currBC.depth);
            if (size.z > 0)
            {
                // With a depth given, the size comes from the Down side: width from its zoomWidth,
                // height from the main frame, depth from its zoomHigh; with no Down side the
                // component's own width, height and depth stay.
                foreach (var item in fcl.fCLSides)
                {
                    if (item.direction == SchemeDirection.Down.ToString())
                    {
                        fclSize = new Vector3(item.frames.zoomWidth, fcl.frames.zoomHigh, item.frames.zoomHigh);
                        break;
                    }
                }
            }
            else
            {
                fclSize = new Vector3(fcl.frames.zoomWidth, fcl.frames.zoomHigh, fcl.frames.zoomThick);
            }
            Debug.Log("size=" + size + " fclSize=" + fclSize);
            // Each axis scales only when both sizes are positive, else 1; entered 1200, 2400, 0
            // against frames 600, 2400, 500 gives (2, 1, 1).
            scale = new Vector3(fclSize.x > 0 && size.x > 0 ? size.x / fclSize.x : 1, fclSize.y > 0 && size.y > 0 ? size.y / fclSize.y : 1, fclSize.z > 0 && size.z > 0 ? size.z / fclSize.z : 1);
        }
        // Turning these off runs the listeners of any that were on, before the old models are
        // removed.
        togOpenDoor.isOn = false;
        togAnimate.isOn = false;
        togFullScreen.isOn = false;
        togSizeMark.isOn = false;
        // All loaded models, the room, texture and data pools are cleared and materials reset
        // before the new load begins.
        ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();
        //删除房间信息
        if (rootMgc != null)
        {
            DestroyImmediate(rootMgc.gameObject);
        }

        MaterialManager.Instance.ClearTexturePool();
        DataPool.Instance.Clear();
        MaterialManager.Instance.Init(!ConfigDataManger.Instance.isAlreadyLogin);
        App.Instance.UnloadUnusedAssets();
        // Event cameras stay at 0 while loading and are set back to 1 in AddFCLComplete.
        RootManager.Instance.SetEventsCameras(0);
        UIMgr.Instance.Open("LoadingView");
        // Loading is asynchronous; rootMgc and the closing of the loading view wait for this
        // callback.
        JsonConvertModel.Instance.AddFCL(fcl, scale, callBack: (_roots, _rootMgc, listMgcs) =>
        {
            rootMgc = _rootMgc;
            UIMgr.Instance.Close("LoadingView");
            //初始化
            AddFCLComplete();
        });
    }
    private void AddFCLComplete()
    {
        SetInfo();
        UIDesignCtl.Instance.SetColumnArks();
        RootManager.Instance.SetEventsCameras(1);
        //定位AM
        if (rootMgc != null)
        {
            List<UnityEngine.Vector3> list = new List<UnityEngine.Vector3>();
            //获取所有单个柜子组件
            List<ModelGroupCtl> mgcs = rootMgc.GetChildsComponent<ModelGroupCtl>();
            // Bounds come from the child cabinet groups when any exist, otherwise from the root
            // itself.
            if (mgcs.Count > 0)
            {
                list = FCLComm.GetMiniAndMaxPoint(mgcs);
            }
            else
            {
                list = rootMgc.GetMinAndMaxPoint();
            }
            if (list.Count > 1)
            {
                // The first point is taken as minimum and the second as maximum; (0,0,0) and
                // (1,2,0.6) give centre (0.5,1,0.3) and size (1,2,0.6).
                ModelViewer.ActivateModelViewer.SetReferModel((list[0] + list[1]) / 2, list[1] - list[0], Vector3.zero);
            }
        }
        // SetRoomShow sets the reflection probe again when the room is shown.
        QualityManage.Instance.SetRefProbe(null);
        ZalreRenRunMode currRunModel = App.Instance.runModel;
        switch (currRunModel)
        {
            // Other run modes get no default camera focus.
            case ZalreRenRunMode.Standard:
                ModelViewer.ActivateModelViewer.DefaultSelectFocus(LookSpeed.Smooth);
                break;
            case ZalreRenRunMode.Render:
                ModelViewer.ActivateModelViewer.DefaultSelectFocus(LookSpeed.Immediately);
                OctaneZalrerenCtl.Instance.StartRenderScheme();
                break;
        }
    }
    private void Close()
    {
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (isSucc) =>
            {
                // Only a confirmed answer closes the view.
                if (isSucc)
                {
                    CloseAffirm();
                }
            });
        });
    }
    private void CloseAffirm()
    {
        // AR is left before the view closes so the camera and backdrop are restored.
        if (ARTog.isOn)
        {
            Debug.Log("退出设计界面，关闭ar功能");
            ARMode(false);
        }
        UIDesignCtl.Instance.Close();
        UIMgr.Instance.Close("FCLShowView");
        UIMgr.Instance.ShowTopHide(true);
        App.Instance.ExitModelShow();
    }
    //关于巡回动画和开合门的处理
    private void OpenDoor(bool isOpen)
    {
        if (isOpen)
        {
            // The flag is set at once when opening but cleared only after the same 2 seconds the
            // toggle stays locked.
            FCLComm.IsAnimation = true;
        }
        else
        {
            DOVirtual.DelayedCall(2, () => { FCLComm.IsAnimation = false; });
        }
        // Locked for 2 seconds so a new open or close cannot start mid-animation.
        togOpenDoor.interactable = false;
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        List<ComponentType> typeList = new List<ComponentType>();
        typeList.Add(ComponentType.外框);
        typeList.Add(ComponentType.自定义模型);
        // Only children of the two listed types have their doors moved.
        List<ModelGroupCtl> mgcList = rootMgc.GetMGCsForChildOnType(typeList);
        FCLComm.OpenDoor(mgcList, isOpen, false);

        // The room's groups get the same door state when a room exists.
        if (PELDALIA.RoomScene.RoomCtrl.Instance != null)
        {
            FCLComm.OpenDoor(PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetChildsComponent<ModelGroupCtl>(true, true), isOpen, false);
        }
        DOVirtual.DelayedCall(2, () => { togOpenDoor.interactable = true; });
    }


    //控制箭头隐藏和提示隐藏
    private void SetARHideUI(bool hideUI)
    {
        //方案一，整体隐藏纹理控制
        if (hideUI)
        {
            // Besides hiding it, interaction and raycasts are switched off so the hidden UI takes
            // no taps.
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

    // 正常
    public void ARMode(bool arg0)
    {
        // The scene UI hides whenever AR is on, on every platform.
        SetARHideUI(arg0);
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.UIOSIG1:
            case ZalreRenPlatform.UIOSIG2:
                // On these two platforms the user chooses between AR and a photo backdrop; either
                // answer turns the room off.
                if (arg0)
                {
                    UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
                    {
                        obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("94"), "使用AR", "添加背景", (iSSucc) =>
                        {
                            togRoom.isOn = false;
                            if (iSSucc)
                            {
                                ARManager.Instance.EnterAR(true);
                                ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(false);
                            }
                            else
                            {
                                ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = (float)QualityManage.Instance.currentViewFOV;
                                SDKCall.instance.CallPhoto((tex) =>
                                {
                                    if (tex == null)
                                    {
                                        // No photo turns the toggle back off, which runs
                                        // ARMode(false) and restores the view.
                                        ARTog.isOn = false;
                                        return;
                                    }
                                    ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(true);
                                    ModelViewer.ActivateModelViewer.ChangeDT(tex, UnityEngine.UI.AspectRatioFitter.AspectMode.FitInParent);
                                }, true);
                            }
                        });
                    });
                }
                else
                {
                    // Leaving AR shows the backdrop again, clears its picture and restores the
                    // quality field of view.
                    ARManager.Instance.ExitAR();
                    if (ModelViewer.ActivateModelViewer != null)
                        ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(true);
                    ModelViewer.ActivateModelViewer?.ChangeDT(null, UnityEngine.UI.AspectRatioFitter.AspectMode.FitInParent);
                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = (float)QualityManage.Instance.currentViewFOV;
                }
                break;
            default:
                if (arg0)
                {
                    // Elsewhere a photo becomes the backdrop with a 30-degree field of view; the
                    // room is turned off without waiting for the photo.
                    SDKCall.instance.CallPhoto((tex) =>
                    {
                        if (tex == null)
                        {
                            ARTog.isOn = false;
                            return;
                        }
                        ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = 30;
                        ModelViewer.ActivateModelViewer.ChangeDT(tex, UnityEngine.UI.AspectRatioFitter.AspectMode.FitInParent);
                    }, true);
                    togRoom.isOn = false;
                }
                else
                {
                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = (float)QualityManage.Instance.currentViewFOV;
                    ModelViewer.ActivateModelViewer.ChangeDT(null, UnityEngine.UI.AspectRatioFitter.AspectMode.FitInParent);
                }
                break;
        }
    }

    void SetRoomShow(bool isShow)
    {
        // With no room nothing changes, not even the reflection probe.
        if(RoomCtrl.Instance == null)
        {
            return;
        }
        if (isShow)
        {
            // The reflection probe is fitted to the room's bounds while it is shown.
            SpaceInfo spaceInfo = new SpaceInfo(RoomCtrl.Instance?.mgc.GetMinAndMaxPoint());
            QualityManage.Instance.SetRefProbe(spaceInfo);
        }
        else
        {
            QualityManage.Instance.SetRefProbe(null);
        }
        RoomCtrl.Instance?.CheckWall();
        RoomCtrl.Instance?.gameObject.SetActive(isShow);
        if (!isShow)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.Select(RoomCtrl.Instance?.mgc?.childMAMs, true);
        }

        // Size marks are redrawn because they depend on togRoom.isOn.
        SetSizeMark(togSizeMark.isOn);

    }

}
