/*
 * Sets up the design scene's controls once in Awake: each button, toggle and drag control gets its
 * listener, most action buttons start hidden, and the panel functions are called with the current
 * toggle values so the first screen matches them. Awake also subscribes to selection, camera,
 * colour-package, save and network-save events and registers the scene with AIMng when one exists.
 * On the Windows player an InputKeyEvent is created and polled each LateUpdate, and its shortcuts
 * act only through on-screen buttons that are interactable and active. SetLight creates the sub-UI
 * manager on first use and fills the light view from rootMgc.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using SelectControl;
using UnityEngine.EventSystems;
using static ModelViewer;
using DG.Tweening;
using BelraDor;
using LeTai.TrueShadow;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Networking;
using System.IO;
using TMPro;
using uisub;
using UnityEngine.Rendering;
using Newtonsoft.Json.Linq;
public partial class FCLDesignCrl : MonoBehaviour, IAIScene{

    private AIMng.AIMsgResp lastAIMsgResp;
    private List<Color32> IDColor=new List<Color32>();
    private void Awake()
    {
        btnAIRender.onClick.AddListener(() =>
        {
            UIAIIcon.instance?.ActionClick?.Invoke();
        });
        types_V.Add(ModelClass.ComponentType.横板);
        types_V.Add(ModelClass.ComponentType.免拉手);


        types_H.Add(ModelClass.ComponentType.竖板);

        // Instance is assigned after the AI-render listener but before any other wiring, so later
        // steps in Awake can reach the scene through the static field.
        Instance = this;
        btnMerge.onClick.AddListener(MergeFun);
        btnPiecen.onClick.AddListener(PiecenFun);
        btnSplit.onClick.AddListener(SplitFun);
        btnDummyPlate.onClick.AddListener(DummyPlate);
        btnDummyPlate.gameObject.SetActive(false);
        btnLeftMove.onClick.AddListener(LeftMoveUI);
        btnRightMove.onClick.AddListener(RightMoveUI);
        // The listener is added before isOn is cleared, so ARMode(false) runs if the toggle was
        // on; if it was already off, no callback fires.
        ARTog.onValueChanged.AddListener(ARMode);
        ARTog.isOn = false;
        btnQuality.onClick.AddListener(()=>{
            UIMgr.Instance.Open("SetToolView",false,null);
        });

        #region copy delete

        btnCopyComponent.onClick.AddListener(CopyComponent);
        btnSameStyle.onClick.AddListener(SameStyle);
        btnDeleteComponent.onClick.AddListener(DeleteComponent);
        #endregion


        #region 模型
        // Before the model panel opens, the component list is given the component IDs the current
        // design uses. This step is skipped while currentFcl is null or the toggle is turning off.
        togModel.onValueChanged.AddListener(isOn => {
            if(isOn&&currentFcl!=null){
            componentListView.AddCurrentUsed(currentFcl.componentIDs);}
            ModelFun(isOn);
        });
        /// <summary>
        /// 信息配置单
        /// </summary>
        btnFCLInfo.onClick.AddListener(()=>{
            // With no rootMgc the click does nothing. The info window opens only when the root has
            // at least one 外框 child; otherwise hint "118" is shown.
            if(rootMgc!=null){
                if(rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外框).Count>0){
                fclInfoWindow.Open(rootMgc);}else{
                    PopupWindowManage.Instance.HintInfoWindow("118");
                }
            }
        });
        #endregion
        #region 纹理
        togTexture.onValueChanged.AddListener(isOn => {
            if(isOn&&currentFcl!=null){
            componentListView.AddCurrentUsed(currentFcl.textureIDs);}
            TextureFun(isOn);
        });
        #endregion
        #region 材质
        togMaterial.onValueChanged.AddListener(isOn => {
            if (isOn&&currentFcl!=null)
            {
                // The material panel passes null as its used-ID list, unlike the model and texture
                // panels, which pass the design's IDs.
                componentListView.AddCurrentUsed(null);
            }
            MaterialFun(isOn);
        });
        #endregion
        #region 还原 保存
        togScaveTools.isOn = false;

        // This leaves save-tools mode by clearing the toggle, so the handler below restores the
        // menu.
        btnDiTools.onClick.AddListener(()=>{togScaveTools.isOn = false;});
        // Save-tools mode swaps the menu and function bar for the save tools and frame.
        // SetAllTogglesOff(true) turns off every toggle in the view group and fires their
        // callbacks, so no view toggle stays on underneath.
        togScaveTools.onValueChanged.AddListener(isOn =>
        {
            menuObj?.gameObject.SetActive(!isOn);
            viewGroup.SetAllTogglesOff(true);
            tranFunUI.gameObject.SetActive(!isOn);
            tranScaveTools.gameObject.SetActive(isOn);
            tranSaveFrame.gameObject.SetActive(isOn);

        });
        togMenTransparent.onValueChanged.AddListener(FCLComm.SetMenTransparent);
        btnSaveScheme.onClick.AddListener(() => { SaveScheme();
        });
        btnSaveAsScheme.onClick.AddListener(() => {

           SaveAsScheme();
        });
        btnDrawCAD.onClick.AddListener(DrawCAD);


        btnQuote.onClick.AddListener(Quote);

        // In Unity, setting isOn to the value it already has fires no callback. The explicit
        // Invoke(false) makes the handler above run, so the menu and tool panels start in the
        // non-save layout.
        togScaveTools.isOn = false;
        togScaveTools.onValueChanged.Invoke(false);
        #endregion
        // The sellevel toggle may be unassigned, so its listener and visibility are set only when it
        // exists.
        if(togSellevel!=null){
        togSellevel.onValueChanged.AddListener(isOn=>{
            SellevelFun(isOn);
        });
        // 仅在 is_sellevel == 1 时显示 sellevel，否则隐藏
        togSellevel.gameObject.SetActive(ConfigDataManger.Instance.userInfoStatus != null && ConfigDataManger.Instance.userInfoStatus.is_sellevel == 1);
        }
        togComponent.onValueChanged.AddListener(isOn=>{
            ComponentFun(isOn);
        });
        //柱子
        togColumnArk.onValueChanged.AddListener(isOn => {
            ColumnArkFun(isOn);
        });
        //门表
        togDoorSheet.onValueChanged.AddListener(isOn => {
            DoorSheetFun(isOn);
        });

        togHardware.onValueChanged.AddListener(isOn => {
            HardwareFun(isOn);
        });
        //成品类
        togFinishedProduct.onValueChanged.AddListener(isOn => {
            FinishedProductsFun(isOn);
        });
        //模型、场景
        togScene.onValueChanged.AddListener(isOn => {
            RoomSceneFun(isOn);
        });
        //家电
        togJiaDian.onValueChanged.AddListener(isOn => {
            JiaDianFun(isOn);
        });
        //饰品
        togShiPin.onValueChanged.AddListener(isOn => {
            ShiPinFun(isOn);
        });
        //其他
        togQiTa.onValueChanged.AddListener(isOn => {
            QiTaFun(isOn);
        });

       

        // These two toggles may be unassigned; the null-conditional skips wiring them.
        togAI?.onValueChanged.AddListener(ShowAI);
        togSearch?.onValueChanged.AddListener(ShowSearch);

        //Y轴镜像
        mirrorXBtn.onClick.AddListener(MirrorXFun);
        mirrorYBtn.onClick.AddListener(MirrorYFun);

        //全屏
        togFullScreen.onValueChanged.AddListener((isOK) =>
        {
            FullScreen(isOK);
        });
        // The current selection is copied into selectOpenDoor before full screen opens.
        // isCloseFullScreen records that full screen was entered from here, and the explicit
        // Invoke runs FullScreen(true) even if the toggle was already on. Setting togOpenDoor_full
        // fires its handler, which calls OpenDoor(true, false).
        btnOpenDoor.onClick.AddListener(()=>{
            selectOpenDoor.Clear();
            selectOpenDoor.AddRange(selectModelGroupCtls);
            isCloseFullScreen=true;
            togFullScreen.isOn = true;
            togFullScreen.onValueChanged.Invoke(true);
            togOpenDoor_full.isOn=true;
        });
        togOpenDoor_full.onValueChanged.AddListener((isopen)=>{
            // Closing the door toggle leaves full screen only when full screen was entered through
            // btnOpenDoor; the flag is cleared so a later close does not do it again. OpenDoor
            // runs in either case.
            if(!isopen&&isCloseFullScreen){
                togFullScreen.isOn = false;
                togFullScreen.onValueChanged.Invoke(false);
                isCloseFullScreen=false;
            }
            OpenDoor(isopen,false);
        });

        /// <summary>
        /// 拼接
        /// </summary>
        averageUIBtn.onClick.AddListener(AverageUI);
        averageUIBtn.gameObject.SetActive(false);
        averageBtnV.onClick.AddListener(AverageV);
        averageBtnV.gameObject.SetActive(false);
        averageBtnH.onClick.AddListener(AverageH);
        averageBtnH.gameObject.SetActive(false);
        averageBtnUp.onClick.AddListener(AverageUp);
        averageBtnUp.gameObject.SetActive(false);
        averageBtnDown.onClick.AddListener(AverageDown);
        averageBtnDown.gameObject.SetActive(false);
        averageBtnLeft.onClick.AddListener(AverageLeft);
        averageBtnLeft.gameObject.SetActive(false);
        averageBtnRight.onClick.AddListener(AverageRight);
        averageBtnRight.gameObject.SetActive(false);
        //截图
        btnScreenShot.onClick.AddListener(ScreenShot);
        // 尺寸标记
        togSizeMark.onValueChanged.AddListener(SetSizeMark);
        btnSizeMarkLV.onClick.AddListener(SetSizeMarkLV);
        btnSizeMarkAdd.onClick.AddListener(AddSizeMark);
        // Add and subtract are bound to both click and long press, so holding the button repeats
        // the step.
        btnSizeMarkAdd.onLongPress.AddListener(AddSizeMark);
        btnSizeMarkSub.onClick.AddListener(SubSizeMark);
        btnSizeMarkSub.onLongPress.AddListener(SubSizeMark);
        btnSizeMarkSwitchColors.onClick.AddListener(SwitchColorsSizeMark);
        rectSizeMarkParent.gameObject.SetActive(false);
        //截图
        btnScreenShot_full.onClick.AddListener(ScreenShot);
        //成组、解组
        btnToGroup.onClick.AddListener(ToGroup);
        btnUnGroup.onClick.AddListener(UnGroup);
        btnToGroup.gameObject.SetActive(false);
        btnUnGroup.gameObject.SetActive(false);

        // The full-screen size-mark toggle shares SetSizeMark with togSizeMark.
        togSizeMark_full.onValueChanged.AddListener(SetSizeMark);
        #region 动画

        togAnimate_Full.onValueChanged.AddListener(SetAnimate);

        #endregion
        #region 撤销 反撤销 key
        btnUndo.onClick.AddListener(Undo);
        btnReverse.onClick.AddListener(ReverseUndo);
        #endregion
        // togRoom may be unassigned and gets a listener only when present. The initial
        // RoomSceneFun call below also runs only when it is present.
        if (togRoom != null)
        {
            togRoom.onValueChanged.AddListener(OnRoomTogChanged);
        }

        btnSplit.gameObject.SetActive(false);
        btnPiecen.gameObject.SetActive(false);
        btnMerge.gameObject.SetActive(false);
        btnLeftMove.gameObject.SetActive(false);
        btnRightMove.gameObject.SetActive(false);
        togDoorDir.gameObject.SetActive(false);
        laShouSetCtl.SetShow();
        mirrorYBtn.gameObject.SetActive(false);
        canvasGroup_full.gameObject.SetActive(false);
        btnSelectColumnArk.gameObject.SetActive(false);
        btnSelectColumnArk.onClick.AddListener(SelectColumnArk);
        btnSelectAll.gameObject.SetActive(false);
        btnSelectAll.onClick.AddListener(SelectAll);
        // Cancel clears the selection through the active model viewer, not through
        // selectModelGroupCtls.
        btnCancelSelect.onClick.AddListener(() => { ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(); });
        btnSelectDoorArk.gameObject.SetActive(false);
        btnSelectDoorArk.onClick.AddListener(SelectDoorArk);

        // Each rotate button ignores clicks while nothing is selected and passes the whole
        // selection list.
        btnLeftRotate.onClick.AddListener(() => { if (selectModelGroupCtls.Count > 0) LeftRotate(selectModelGroupCtls); });
        btnRightRotate.onClick.AddListener(() => { if (selectModelGroupCtls.Count > 0) RightRotate(selectModelGroupCtls); });
        btnUpRotate.onClick.AddListener(() => { if (selectModelGroupCtls.Count > 0) UpRotate(selectModelGroupCtls); });
        btnDownRotate.onClick.AddListener(() => { if (selectModelGroupCtls.Count > 0) DownRotate(selectModelGroupCtls); });
        btnRotateUV.onClick.AddListener(() => { ChangeUVDegree(); });
        // Each drag control is optional. When present, it is initialised with its change callback
        // and a 64×64 drag icon.
        if (dragChangeUV != null)
        {
            dragChangeUV.Init(DragChangeUVDegree,  _iconSize: Vector2.one * 64);
        }
        btnRotateUV.gameObject.SetActive(true);
        btnZoomUV.onClick.AddListener(() => { ChangeZoomUV(); });
        if (dragZoomUV != null)
        {
            dragZoomUV.Init(DragChangeZoomUV,  _iconSize: Vector2.one * 64);
        }
        btnRandomUV.onClick.AddListener(() => { ChangeRandomUV(); });
        if (dragRandomUV != null)
        {
            dragRandomUV.Init(DragChangeRandomUV,  _iconSize: Vector2.one * 64);
        }
        btnPlateEdit.onClick.AddListener(() =>
        {
        });
        if (btnAddAccessory != null)
        {
            btnAddAccessory.onClick.AddListener(AddAccessory);
        }
        if (dragPlateEdit != null)
        {
            dragPlateEdit.Init(DragPlateEdit,  _iconSize: Vector2.one * 64);
        }
        btnPlateEdit.gameObject.SetActive(false);
        btnZoomUV.gameObject.SetActive(true);
        btnRandomUV.gameObject.SetActive(true);
        
        togSeparate.onValueChanged.AddListener((isOn)=>{
            OnSeparateObject(isOn);
        });
        btnSaveColumnArk.gameObject.SetActive(false);
        btnSaveColumnArk.onClick.AddListener(SaveArk);
        btnSelectArea.gameObject.SetActive(false);
        btnSelectArea.onClick.AddListener(SelectArea);
        btnInterrupt.gameObject.SetActive(false);
        btnInterrupt.onClick.AddListener(Interrupt);

        btnFCLInfo.gameObject.SetActive(false);

        roomInfoWindow.gameObject.SetActive(false);
        btnLeftRotate.gameObject.SetActive(false);
        btnRightRotate.gameObject.SetActive(false);
        btnUpRotate.gameObject.SetActive(false);
        btnDownRotate.gameObject.SetActive(false);
        btnPanelModel.gameObject.SetActive(false);
        togDoorDir.onValueChanged.AddListener(DoorDir);
        btnPanelModel.onValueChanged.AddListener(PanelModel);

        btnAddSlidingDoor.gameObject.SetActive(false);
        btnAddSlidingDoor.onClick.AddListener(AddSlidingDoor);
        btnSubSlidingDoor.gameObject.SetActive(false);
        btnSubSlidingDoor.onClick.AddListener(SubSlidingDoor);
        // The reset button uses the same angle as the right-front view, (0, -30, 0).
        btnUnset.onClick.AddListener(()=>{
            UnSet(new Vector3(0, -30, 0));
        });
        // The three front views differ only in Y: 30, 0 and -30. Each view applies only when its
        // toggle turns on, so a toggle being switched off by another view causes no second UnSet.
        btnLFView.onValueChanged.AddListener((isOn)=>{
            if(isOn){
                UnSet(new Vector3(0, 30, 0));
            }
        });
        btnFView.onValueChanged.AddListener((isOn)=>{
            if(isOn){
                UnSet(new Vector3(0, 0, 0));
            }
        });
        btnRFView.onValueChanged.AddListener((isOn)=>{
            if(isOn){
                UnSet(new Vector3(0, -30, 0));
            }
        });


        // The S variants add -30 on X to the matching front view, e.g. left-front (0, 30, 0)
        // becomes (-30, 30, 0).
        btnLFSView.onValueChanged.AddListener((isOn)=>{
            if(isOn){
                UnSet(new Vector3(-30, 30, 0));
            }
        });
        btnFSView.onValueChanged.AddListener((isOn)=>{
            if(isOn){
                UnSet(new Vector3(-30, 0, 0));
            }
        });
        btnRFSView.onValueChanged.AddListener((isOn)=>{
            if(isOn){
                UnSet(new Vector3(-30, -30, 0));
            }
        });
        // togLight may be unassigned; only then is SetLight left unwired.
        if(togLight!=null){
        togLight.onValueChanged.AddListener(SetLight);}


        // The listeners above fire only on changes, so each panel function is called here with its
        // toggle's current value to apply the starting layout. The room scene is included only
        // when togRoom exists.
        FullScreen(false);
        btnCopyComponent.gameObject.SetActive(false);
        btnSameStyle.gameObject.SetActive(false);
        btnDeleteComponent.gameObject.SetActive(false);
        ModelFun(togModel.isOn);
        TextureFun(togTexture.isOn);
        MaterialFun(togMaterial.isOn);
        ComponentFun(togComponent.isOn);
        ColumnArkFun(togColumnArk.isOn);
        DoorSheetFun(togDoorSheet.isOn);
        FinishedProductsFun(togFinishedProduct.isOn);
        if (togRoom != null) RoomSceneFun(togRoom.isOn);
        UIDesignCtl.Instance.SetShow(true);
        togSeparate.gameObject.SetActive(false);
        btnCorrection.onClick.AddListener(Correction);
        togMultiSelect.gameObject.SetActive(false);
        // Multi-select is hidden, but MultiSelect still runs with the toggle's current value so
        // its state is applied.
        MultiSelect(togMultiSelect.isOn);
        // Changes to the viewer's selection are routed to ClickEvt.
        modelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds+=ClickEvt;

        // The undo manager is initialised before the camera click, drag and pinch handlers are
        // attached.
        InitUndoManager();

        modelViewer.cameraEvents.ActionClick += OnClickEvents;
        modelViewer.cameraEvents.ActionDrag += OnDragEvents;
        modelViewer.cameraEvents.ActionPinch += OnPinchEvents;
        modelSelectView.colorPackageSelect.InitCallBack(ChangeColorPackage);
        modelInfoWindow.OnChangeInter=OnChangeInter;
        modelInfoWindow.OnChangeExter=OnChangeExter;

        // The hint-sprite tween is built with an OnPause callback that hides the sprite and shows
        // aiOKObj, then paused straight away.
        AI_StepAnim = sceneHintSprite.DOSprite(AI_hintList, Ease.Linear, 0, true, false).OnPause(() =>
             {
                 sceneHintSprite.gameObject.SetActive(false);
                 if (aiOKObj != null)
                 {
                     aiOKObj.SetActive(true);
                 }

             }); ;
        AI_StepAnim.Pause();
        picAIEnd.gameObject.SetActive(false);
        downUiHintArr = GET_UIDOWN_Hits();
        topUiHintArr = GET_UITOP_Hits();
        aiHintArr = GET_UIAIARR();
        if (aiOKObj != null)
        {
            // aiOKObj is hidden after the Pause call above, so it starts hidden whatever the pause
            // callback did.
            aiOKObj.SetActive(false);
        }
        if (backGroundTran != null)
        {
            // Every MeshRenderer under the background transform is switched off at start, inactive
            // children included.
            foreach (MeshRenderer item in backGroundTran.GetComponentsInChildren<MeshRenderer>())
            {
                item.gameObject.SetActive(false);
            }
        }
        aiTitle.gameObject.SetActive(false);
      
        // 升级提示：使用全局 PopUpMsgManger 统一管理红点与弹窗，避免跨场景销毁导致的空引用
        try {
            PopUpMsgManger.Instance.indexTip = PopUpMsgManger.UpdataIndex.DesignScene;
            PopUpMsgManger.Instance.InitUpgradeInfo();
        }
        catch (Exception e) {
            Debug.LogWarning("PopUpMsgManger not available in FCLDesignCrl.Awake: " + e.Message);
        }
        // 成功保存提示：仅订阅一次，避免重复监听
        BelraDor.MsgManger.Instance.SaveOKAndChangeSchemeEvt -= OnSaveOKAndChangeScheme;
        BelraDor.MsgManger.Instance.SaveOKAndChangeSchemeEvt += OnSaveOKAndChangeScheme;

        // Each successful network save shows the secondary save popup.
        EventManager.Instance.AddEventLintener(EventSetting.NetWorkSaveSucceed, () =>
        {
            
            PopUpMsgManger.Instance.ShowSecondarySavePop();
        });
        searchTitleCtrl.Close();
        // Hotkeys exist only on the Windows player. Elsewhere inputKeyEvent stays null and
        // LateUpdate skips polling.
        if(App.Instance.platform==ZalreRenPlatform.WindowsPlayer){
        inputKeyEvent=new InputKeyEvent();
        InitEvent();}
        SetBlendentView();

        downComponentListView.Close();
        // Registering with AIMng is the last step of Awake and is skipped when there is no AIMng
        // instance.
        AIMng.instance?.AddScene(this);
    }
    /// <summary>
    /// 成功保存提示 once the saved scheme has become the current one.
    /// </summary>
    private void OnSaveOKAndChangeScheme()
    {
        PopupWindowManage.Instance.HintInfoWindow("9");
    }
    Coroutine aiCoroutine;
    /// <summary>
    /// The getter reads LoadModelTip.Instance on every access, so it follows whichever instance is
    /// current.
    /// </summary>
    LoadModelTip loadModelTip=>LoadModelTip.Instance;
    /// <summary>
    /// On the first call the sub-UI manager is created. Turning on shows the light view with a
    /// callback that wires it and fills it with environment, following, non-following and spot
    /// lights collected from rootMgc. Turning off only hides an existing view.
    /// </summary>
    private void SetLight(bool arg0)
    {
        if(uimug==null){
            uimug=UISubMng.Create();
        }
        if(arg0)
        {
            // A view kept from an earlier call is reactivated first, so it is visible while Show
            // runs its callback.
            if(uiLightSetView!=null){
            uiLightSetView.gameObject.SetActive(true);
            }
            uimug.Show<UILightSetView>(rectModelSelectWindow, SubUIName.UILightSetView, (t) =>
            {
                uiLightSetView = t;
                if (uiLightSetView != null)
                {
                    // After a model-light change, OnChangeInter runs and SetLight is called again
                    // with the toggle's state, which rebuilds the light lists and re-inits the
                    // view.
                    uiLightSetView.ActionChangeData = (a, b) =>
                    {
                        if (a == EditorActionType.ActionOnChangeModelLight)
                        {
                            OnChangeInter();
                            SetLight(togLight.isOn);
                        }
                    };
                    // Closing the view clears togLight, whose listener calls SetLight(false) to
                    // hide it.
                    uiLightSetView.ActionClose = () =>
                    {
                        togLight.isOn = false;
                    };
                    // The four lists start empty and are filled by reference in one pass over
                    // rootMgc.
                    List<LightData> environmentLightDatas = new List<LightData>();
                    List<LightData> modelFollowingLightDatas = new List<LightData>();
                    List<LightData> modelNotFollowingLightDatas = new List<LightData>(); 
                    List<LightEffectBase> modelSpotLightDatas = new List<LightEffectBase>();
                    FCLComm.SetModelLights(rootMgc, ref environmentLightDatas,ref modelFollowingLightDatas,ref modelNotFollowingLightDatas, ref modelSpotLightDatas);
                    uiLightSetView.Init(environmentLightDatas, modelFollowingLightDatas,modelNotFollowingLightDatas, modelSpotLightDatas);
                }
            });

        }
        else
        {
            if (uiLightSetView != null)
            {
                uiLightSetView.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Keys are checked only when InitEvent wired a handler, which happens only on the Windows
    /// player.
    /// </summary>
    private void LateUpdate()
    {
        if(inputKeyEvent!=null){
        inputKeyEvent.CheckEvents();}
    }
    void InitEvent(){

        // The hotkey panel is shown while Tab is held and hidden when Tab is released.
        inputKeyEvent.ActionInputKeyDown_Tab=()=>{
            objFCLHotKey?.gameObject.SetActive(true);
        };
        inputKeyEvent.ActionInputKeyUp_Tab=()=>{
            objFCLHotKey?.gameObject.SetActive(false);
        };
        inputKeyEvent.ActionInputKeyDown_Escape=InputKeyDownEscape;
        inputKeyEvent.ActionInputKeyDown_F=FunActionInputKeyDownF;
        inputKeyEvent.ActionInputKeyDown_Delete=InputKeyDownDelete;
        inputKeyEvent.ActionInputKey_Control_KeyDown_Z=FunActionInputKeyControlKeyDownZ;
        inputKeyEvent.ActionInputKey_Control_KeyDown_Y=FunActionInputKeyControlKeyDownY;
        inputKeyEvent.ActionInputKey_Control_KeyDown_C=FunActionInputKeyControlKeyDownC;

    }
    /// <summary>
    /// Ctrl+C presses the copy button. Like each shortcut below, it invokes the button only if it
    /// is interactable and active in the hierarchy, so a shortcut does nothing while its button is
    /// hidden or disabled.
    /// </summary>
    void FunActionInputKeyControlKeyDownC(){
        if(btnCopyComponent.interactable){
            if(btnCopyComponent.gameObject.activeSelf&&btnCopyComponent.gameObject.activeInHierarchy){
                btnCopyComponent.onClick.Invoke();
            }
        }
    }
    /// <summary>
    /// F presses the reset-view button, which applies the (0, -30, 0) view.
    /// </summary>
    void FunActionInputKeyDownF(){
        if(btnUnset.interactable){
            if(btnUnset.gameObject.activeSelf&&btnUnset.gameObject.activeInHierarchy){
                btnUnset.onClick.Invoke();
            }
        }
    }
    /// <summary>
    /// Ctrl+Y presses the redo button, which runs ReverseUndo.
    /// </summary>
    void FunActionInputKeyControlKeyDownY(){
        if(btnReverse.interactable){
            if(btnReverse.gameObject.activeSelf&&btnReverse.gameObject.activeInHierarchy){
                btnReverse.onClick.Invoke();
            }
        }
    }
    /// <summary>
    /// Ctrl+Z presses the undo button.
    /// </summary>
    void FunActionInputKeyControlKeyDownZ(){
        if(btnUndo.interactable){
            if(btnUndo.gameObject.activeSelf&&btnUndo.gameObject.activeInHierarchy){
                btnUndo.onClick.Invoke();
            }
        }
    }
    /// <summary>
    /// Delete presses the delete-component button, so it works only while that button is shown for
    /// the selection.
    /// </summary>
    void InputKeyDownDelete()
    {
        if(btnDeleteComponent.interactable){
            if(btnDeleteComponent.gameObject.activeSelf&&btnDeleteComponent.gameObject.activeInHierarchy){
                btnDeleteComponent.onClick.Invoke();
            }
        }
    }
    /// <summary>
    /// Escape presses the cancel-select button, which clears the model viewer's selection.
    /// </summary>
    void InputKeyDownEscape()
    {
        if(btnCancelSelect.interactable){
            if(btnCancelSelect.gameObject.activeSelf&&btnCancelSelect.gameObject.activeInHierarchy){
                btnCancelSelect.onClick.Invoke();
            }
        }
    }

}
