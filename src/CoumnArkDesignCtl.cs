/*
 * Drives the cabinet design screen in Unity. Awake wires every button, toggle, dropdown and input
 * field to its handler, and hooks the active ModelViewer's selection and camera events to this
 * controller. It also publishes itself through the static Instance. DummyPlate fits a board
 * against the first of two selected group controllers, reusing a neighbour or adding a new
 * component. Correction runs the CorrectionAcrossAndGap coroutine: it gathers candidate child
 * groups by component type, moves the checkable groups onto SelectLayer, tests one candidate per
 * frame, restores the layers and reports the failures. The drag handlers raycast the drop point
 * and apply random or zoom UV changes to the model hit there.
 */
using Config;
using DG.Tweening;
using BelraDor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class CoumnArkDesignCtl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other code can reach the live controller; if more than one instance
    /// runs Awake, the last one to do so holds the reference.
    /// </summary>
    public static CoumnArkDesignCtl Instance;
    [HideInInspector]
    public Transform tranParent;
    /// <summary>
    /// Closed at the start of Awake; its OnChangeInter and OnChangeExter callbacks are pointed at
    /// this controller's handlers.
    /// </summary>
    [Header("信息窗口")] public ArkModelInfoWindow modelInfoWindow;
    bool isSet = false;
    private List<ModelGroupCtl> linkageMGCs; //联动的根板类
    public ComponentListView componentListView;
    public Text textCatalogueInfo;
    public Text textNameInfo;
    public InputField inputWidthInfo;
    public InputField inputHeightInfo;
    public InputField inputThickInfo;
    public Dropdown redactDropDown;
    public Button btnNewCoumnArk; 
    public Button btnDelete;
    public Button btnCopy;
    public Button btnUnset;
    public Button btnDummyPlate;
    public Button btnMerge;
    public Button btnSplit;
    public Button averageBtnV;
    public Button averageBtnH;
    public Button averageBtnUp;
    public Button averageBtnDown;
    public Button averageBtnLeft;
    public Button averageBtnRight;
    public Button btnInterrupt;
    public Button mirrorXBtn;
    public Button mirrorYBtn;
    public Button btnCorrection;
    [Header("保存工具界面")]
    public Transform tranSaveFrame;
    public Toggle togMenTransparent;
    public ToggleGroup viewGroup;
    public Toggle btnLFView;
    public Toggle btnFView;
    public Toggle btnRFView;
    public Toggle btnLFSView;
    public Toggle btnFSView;
    public Toggle btnRFSView;
    public Transform tranFunUI;
    public Toggle togScaveTools;
    public Button btnDiTools;
    public Transform tranScaveTools;
    public Button btnSaveScheme;
    public Button btnSaveAsScheme;
    public Button returnBtn;
    /// <summary>
    /// Root group controller checked by Correction, which does nothing while this is null; the
    /// new-scheme save button clears it before the models are rebuilt.
    /// </summary>
    ModelGroupCtl modelFrames;
    [Header("拉手定位")]
    public LaShouSetCtl laShouSetCtl;
    [Header("菜单栏1")]
    public Toggle togModel;
    public Toggle togTexture;
    public Toggle togMaterial;
    public ModelSelectView modelSelectView;
     public Button btnRotateUV;
    public UIDragCtl dragChangeUV;
    public Button btnZoomUV;
    public UIDragCtl dragZoomUV;
    public Button btnRandomUV;
    public UIDragCtl dragRandomUV;

    [Header("模型管理")]
    public RectTransform rectModelSelectWindow;
    public GameObject menuObj;
    public Toggle togJCComponent;
    public Toggle togDoorSheet;
    public Toggle togHardware;
    public Toggle togJiaDian;
    public Toggle togShiPin;

    public static int currentWidth; //宽
    public static int currentHeight; //高
    public static int currentThick; //厚

    public BasicComponent columnArkConfig;
    public Catalogue columnArkCatalogue;
    public RectTransform rectNewCoumnArk;
    public Dropdown dropDownCatalogue;
    /// <summary>
    /// When true, cancelling the new cabinet panel also calls ReturnAffirm; otherwise cancel only
    /// hides the panel.
    /// </summary>
    bool initNew;
    public Button btnCancel;
    public Button btnNewSave;

    //选中Toggle表示当前选中模型
    public Toggle togCoumnArkItem;

    [HideInInspector]
    public bool isClose;


    [HideInInspector]
    //选区的根板类
    public ModelGroupCtl selectAreaMGC;
    /// <summary>
    /// Runs the one-time wiring; types_V and types_H each receive one component type here before
    /// any handler is registered.
    /// </summary>
    void Awake()
    {
        types_V.Add(ModelClass.ComponentType.横板);
        types_H.Add(ModelClass.ComponentType.竖板);
        Instance = this;
        // Closed before its callbacks are assigned, so the window starts hidden whatever state it
        // was saved in.
        modelInfoWindow.Close();
        modelInfoWindow.OnChangeInter = OnChangeInter;
        modelInfoWindow.OnChangeExter = OnChangeExter;
        btnDiTools.onClick.AddListener(() =>
        {
            togScaveTools.isOn = false;
        });
        // Switches between the design menus and the save tools: turning the toggle on hides the
        // menu and function UI and shows the save tools and frame. Turning it off does the
        // reverse. Each change also clears the view toggles.
        togScaveTools.onValueChanged.AddListener((bool isOn) =>
        {
            menuObj.gameObject.SetActive(!isOn);
            // Clearing the view group fires each view toggle with false, and those handlers ignore
            // the off case, so no camera change comes from this line.
            viewGroup.SetAllTogglesOff(true);
            tranFunUI.gameObject.SetActive(!isOn);
            tranScaveTools.gameObject.SetActive(isOn);
            tranSaveFrame.gameObject.SetActive(isOn);
        });
        togMenTransparent.onValueChanged.AddListener(SetMenTransparent);
        btnSaveScheme.onClick.AddListener(SaveScheme);
        btnSaveAsScheme.onClick.AddListener(SaveAsScheme);
        returnBtn.onClick.AddListener(Return);
        btnDelete.onClick.AddListener(Delete);
        btnCopy.onClick.AddListener(CopyComponent);
        laShouSetCtl.SetShow(null);

        //菜单组

        togModel.onValueChanged.AddListener((bool isOn) =>
        {
            ModelFun(isOn);
        });
        togTexture.onValueChanged.AddListener((bool isOn) =>
        {
            TextureFun(isOn);
        });

        togMaterial.onValueChanged.AddListener((bool isOn) =>
        {
            MaterialFun(isOn);
        });

         btnRotateUV.onClick.AddListener(() =>
        {
            ChangeUVDegree();
        });
        if (dragChangeUV != null)
        {
            // Each drag control is initialised only if assigned, with its drop handler, no second
            // callback and a 64 by 64 size.
            dragChangeUV.Init(DragChangeUVDegree, null, Vector2.one * 64f);
        }
        btnRotateUV.gameObject.SetActive(true);
        btnZoomUV.onClick.AddListener(() =>
        {
            ChangeZoomUV();
        });
        if (dragZoomUV != null)
        {
            dragZoomUV.Init(DragChangeZoomUV, null, Vector2.one * 64f);
        }
        btnRandomUV.onClick.AddListener(() =>
        {
            ChangeRandomUV();
        });
        if (dragRandomUV != null)
        {
            dragRandomUV.Init(DragChangeRandomUV, null, Vector2.one * 64f);
        }
        // The unset button passes the same rotation as the right-front view, (0, -30, 0).
        btnUnset.onClick.AddListener(() =>
        {
            UnSet(new Vector3(0, -30, 0));
        });

        // Each view toggle passes a fixed rotation to UnSet only when switched on, so the handler
        // for the toggle being switched off does nothing. Example: the left-front top view sends
        // (-30, 30, 0), combining the -30 of the top views with the +30 of the left views.
        btnLFView.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
                UnSet(new Vector3(0, 30, 0));
        });
        btnFView.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
                UnSet(new Vector3(0, 0, 0));
        });

        btnRFView.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
                UnSet(new Vector3(0, -30, 0));
        });
        btnLFSView.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
                UnSet(new Vector3(-30, 30, 0));
        });

        btnFSView.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
                UnSet(new Vector3(-30, 0, 0));
        });

        btnRFSView.onValueChanged.AddListener((bool isOn) =>
        {
            if(isOn)
                UnSet(new Vector3(-30, -30, 0));
        });
        // Dummy plate, merge, split, copy and delete start hidden; the shown code only wires them
        // here.
        btnDummyPlate.onClick.AddListener(DummyPlate);
        btnDummyPlate.gameObject.SetActive(false);
        btnMerge.onClick.AddListener(MergeFun);
        btnMerge.gameObject.SetActive(false);
        btnSplit.onClick.AddListener(SplitFun);
        btnSplit.gameObject.SetActive(false);
        btnCopy.gameObject.SetActive(false);
        btnDelete.gameObject.SetActive(false);

        togJCComponent.onValueChanged.AddListener(ComponentFun);

        togDoorSheet.onValueChanged.AddListener(DoorSheetFun);

        togHardware.onValueChanged.AddListener(HardwareFun);

        togJiaDian.onValueChanged.AddListener(SelectComponent);

        togShiPin.onValueChanged.AddListener(SelectComponent);

        // Selection changes and camera click, drag and pinch events from the active model viewer
        // are routed here, so that viewer must exist before this Awake runs.
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += ClickEvt;
        ModelViewer.ActivateModelViewer.cameraEvents.ActionClick += OnClickEvents;
        ModelViewer.ActivateModelViewer.cameraEvents.ActionDrag += OnDragEvents;
        ModelViewer.ActivateModelViewer.cameraEvents.ActionPinch += OnPinchEvents;

        modelSelectView.colorPackageSelect.InitCallBack(ChangeColorPackage);

        btnNewCoumnArk.onClick.AddListener(() => { NewCoumnArk(false); });
        // Relies on UIDesignCtl.Instance already being assigned when this Awake runs.
        UIDesignCtl.Instance.SetShow(true);

        redactDropDown.onValueChanged.AddListener(RedactSelect);
        redactDropDown.gameObject.SetActive(false);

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

        inputWidthInfo.onEndEdit.AddListener(SetWidth);
        inputHeightInfo.onEndEdit.AddListener(SetHeight);
        inputThickInfo.onEndEdit.AddListener(SetThick);

        btnInterrupt.gameObject.SetActive(false);
        btnInterrupt.onClick.AddListener(Interrupt);

        mirrorXBtn.onClick.AddListener(MirrorXFun);
        mirrorYBtn.onClick.AddListener(MirrorYFun);
        // Cancel always hides the new cabinet panel and only returns from the screen when initNew
        // is set.
        btnCancel.onClick.AddListener(() =>
        {
            rectNewCoumnArk.gameObject.SetActive(false);
            if (initNew)
                ReturnAffirm();
        });

        // Clears the current config and root frame and deletes every model before SetScheme builds
        // from columnArkCatalogue, so the new scheme does not start from the old cabinet's
        // objects.
        btnNewSave.onClick.AddListener(()=> { 
            columnArkConfig = null;
            modelFrames = null;

            ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();
            SetScheme(columnArkCatalogue);
            rectNewCoumnArk.gameObject.SetActive(false);
        });

        dropDownCatalogue.onValueChanged.AddListener(SelectCatalogue);
        btnCorrection.onClick.AddListener(Correction);
        // Called last so JudgeSelect runs after all controls are wired; passing true sets the
        // selection limit to -1.
        MultiSelect(true);
    }
    /// <summary>
    /// Needs exactly two non-null selected group controllers. Each one's box is its local position
    /// plus or minus half its size, and IsNearForTwoRect (with 18f) gives the direction used. The
    /// board is then found or created next to the first selection on that side, positioned, queued
    /// for selection and finished through AddComponentFinish.
    /// </summary>
    private void DummyPlate()
    {
        if (selectModelGroupCtls.Count != 2 || selectModelGroupCtls[0] == null || selectModelGroupCtls[1] == null)
            return;

        ModelClass.DirectionWorld direct = FCLComm.IsNearForTwoRect(
            selectModelGroupCtls[0].GetLP - selectModelGroupCtls[0].GetSize / 2,
            selectModelGroupCtls[0].GetLP + selectModelGroupCtls[0].GetSize / 2,
            selectModelGroupCtls[1].GetLP - selectModelGroupCtls[1].GetSize / 2,
            selectModelGroupCtls[1].GetLP + selectModelGroupCtls[1].GetSize / 2,
            18f);
        // Set inside the callback, either by AddComponent's own callback or by reusing the
        // neighbour; positioning only happens if it is set by the time of the check below.
        ModelGroupCtl target = null;
        // Searches from the first selection in the chosen direction, passing 50. If nothing is
        // found, component ID 2 is added for Up or Down and ID 3 for Left or Right.
        FCLComm.GetNearMGC(selectModelGroupCtls[0], direct, (nearMgc, value) =>
        {
            if (nearMgc == null)
            {
                switch (direct)
                {
                    case ModelClass.DirectionWorld.Up:
                    case ModelClass.DirectionWorld.Down:
                        FCLComm.AddComponent(ConfigDataManger.Instance.GetLocalComponentDicForID(2),
                            selectModelGroupCtls[0].GetCoumnArk(),
                            (mgc) => { target = mgc; });
                        break;
                    case ModelClass.DirectionWorld.Left:
                    case ModelClass.DirectionWorld.Right:
                        FCLComm.AddComponent(ConfigDataManger.Instance.GetLocalComponentDicForID(3),
                            selectModelGroupCtls[0].GetCoumnArk(),
                            (mgc) => { target = mgc; });
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // A neighbour that is itself a column cabinet is never reused, and the method
                // stops without adding anything.
                if (nearMgc.IsColumnArk)
                    return;
                target = nearMgc;
            }
            if (target != null)
            {
                // Moves the target only along the axis of the direction and keeps its other
                // coordinates. The offset is half the first selection's size divided by 1000,
                // hence 2000f. Example: first selection at y = 0.5 with height 600 gives y = 0.5 +
                // 0.3 = 0.8 for Up, or 0.2 for Down.
                Vector3 pos = Vector3.zero;
                switch (direct)
                {
                    case ModelClass.DirectionWorld.Up:
                        pos = new Vector3(target.GetLocalPositon().x, selectModelGroupCtls[0].GetLocalPositon().y + selectModelGroupCtls[0].GetSize.y / 2000f, target.GetLocalPositon().z);
                        break;
                    case ModelClass.DirectionWorld.Down:
                        pos = new Vector3(target.GetLocalPositon().x, selectModelGroupCtls[0].GetLocalPositon().y - selectModelGroupCtls[0].GetSize.y / 2000f, target.GetLocalPositon().z);
                        break;
                    case ModelClass.DirectionWorld.Left:
                        pos = new Vector3(selectModelGroupCtls[0].GetLocalPositon().x - selectModelGroupCtls[0].GetSize.x / 2000f, target.GetLocalPositon().y, target.GetLocalPositon().z);
                        break;
                    case ModelClass.DirectionWorld.Right:
                        pos = new Vector3(selectModelGroupCtls[0].GetLocalPositon().x + selectModelGroupCtls[0].GetSize.x / 2000f, target.GetLocalPositon().y, target.GetLocalPositon().z);
                        break;
                    case ModelClass.DirectionWorld.Front:
                    case ModelClass.DirectionWorld.Back:
                        break;
                }
                FCLComm.SetModelGroupCtlInfo(target, pos, default, default, default, default, true, null, false);
                // The positioned board is queued in willBeSelectModelGroupCtl before
                // AddComponentFinish runs, which keeps that order.
                willBeSelectModelGroupCtl.Add(target);
                AddComponentFinish();
            }
        }, 50);
    }

    /// <summary>
    /// Needs a root frame. When the check finishes, a non-empty result shows message 147 for 3
    /// seconds and adds an ErrorCheckHint to every failing group, or leaves an existing one. An
    /// empty result shows message 123 instead.
    /// </summary>
    void Correction()
    {
        if (modelFrames == null)
            return;
        StartCoroutine(CorrectionAcrossAndGap(modelFrames, (mgcs) =>
        {
            if (mgcs.Count > 0)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("147"), 3f);
                });
                foreach (ModelGroupCtl mgc in mgcs)
                {
                    ZalreRen.UITools.AddMissingComponent<ErrorCheckHint>(mgc.gameObject);
                }
            }
            else
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("123"), 3f);
                });
            }
        }));
    }

    /// <summary>
    /// Coroutine that shows the loading view and then collects candidates from thirteen component
    /// types under the root. It moves the checkable groups onto SelectLayer, tests each candidate
    /// against that layer one per frame, then restores the layers and closes the loading view.
    /// Last, it passes the failing groups to callBack.
    /// </summary>
    IEnumerator CorrectionAcrossAndGap(ModelGroupCtl rootMgc, Action<List<ModelGroupCtl>> callBack = null)
    {
        UIMgr.Instance.Open("LoadingView", false,
            (obj) =>
            {
                obj.gameObject.GetComponent<LoadingView>().Init();
            });
        // Candidates are appended type by type, so a group returned for two types is checked
        // twice; the Contains test below keeps it out of the result twice.
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        //候选
        List<ModelGroupCtl> mgcs_1 = new List<ModelGroupCtl>();
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.横板, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.竖板, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.平竖, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.叉框, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.内抽, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外抽, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.酒格, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.楣板, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.围栏, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.衣通, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.台面, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.平开门, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);
        mgcs_1 = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.抽面, true, false);
        if (mgcs_1.Count > 0)
            mgcs.AddRange(mgcs_1);

        List<ModelGroupCtl> checkMGCs = new List<ModelGroupCtl>();
        //添加可检测模型
        List<ModelClass.ComponentType> checkTypes = new List<ModelClass.ComponentType>();
        checkTypes.Add(ModelClass.ComponentType.横板);
        checkTypes.Add(ModelClass.ComponentType.竖板);
        checkTypes.Add(ModelClass.ComponentType.平竖);
        checkTypes.Add(ModelClass.ComponentType.外框);
        checkTypes.Add(ModelClass.ComponentType.叉框);
        checkTypes.Add(ModelClass.ComponentType.内抽);
        checkTypes.Add(ModelClass.ComponentType.台面);
        checkTypes.Add(ModelClass.ComponentType.酒格);
        checkTypes.Add(ModelClass.ComponentType.平开门);
        checkTypes.Add(ModelClass.ComponentType.移门);
        checkTypes.Add(ModelClass.ComponentType.外抽);
        checkTypes.Add(ModelClass.ComponentType.抽面);
        checkTypes.Add(ModelClass.ComponentType.衣通);
        checkTypes.Add(ModelClass.ComponentType.功能件);
        checkTypes.Add(ModelClass.ComponentType.芯板);
        checkTypes.Add(ModelClass.ComponentType.横条);
        checkTypes.Add(ModelClass.ComponentType.竖条);
        checkTypes.Add(ModelClass.ComponentType.楣板);
        checkTypes.Add(ModelClass.ComponentType.围栏);
        checkMGCs = rootMgc.GetMGCsForChildOnType(checkTypes, true, false, true);
        // An outer-frame root is added to the checkable set by hand if the type query did not
        // return it.
        if(rootMgc.componentType == ModelClass.ComponentType.外框)
        {
            if(!checkMGCs.Contains(rootMgc))
                checkMGCs.Add(rootMgc);
        }

        if (checkMGCs.Count > 0)
        {
            foreach (var item in checkMGCs)
            {
                // Moves each checkable group onto SelectLayer so that the mask passed to
                // CheckAcrossAndGap can see them; the second block below reverses the two layer
                // names to put them back.
                item.ChangeLayer("SelectLayer", "Default");
            }
        }

        List<ModelGroupCtl> errorMGCs = new List<ModelGroupCtl>();

        if (mgcs.Count > 0)
        {
            foreach (ModelGroupCtl mgc in mgcs)
            {
                // A false result marks the candidate as failing; it is recorded at most once.
                if (!FCLComm.CheckAcrossAndGap(mgc, LayerMask.NameToLayer("SelectLayer")))
                {
                    if (!errorMGCs.Contains(mgc))
                        errorMGCs.Add(mgc);
                }
                // Waits for the end of the frame after every candidate, so a check of N candidates
                // spans N frames while the loading view stays open.
                yield return new WaitForEndOfFrame();
            }
        }

        if (checkMGCs.Count > 0)
        {
            foreach (var item in checkMGCs)
            {
                item.ChangeLayer("Default", "SelectLayer");
            }
        }

        // The loading view closes and the layers are restored before the callback, so the hint
        // from Correction appears after the check has cleaned up.
        UIMgr.Instance.Close("LoadingView");

        callBack?.Invoke(errorMGCs);
    }
    /// <summary>
    /// Sets the selection limit to -1 when v is true or 1 otherwise, then runs JudgeSelect so the
    /// controls match the new limit.
    /// </summary>
    void MultiSelect(bool v)
    {
        if (v)
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = -1;
        else
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = 1;
        JudgeSelect();
    }

    /// <summary>
    /// Raycasts the drop point and returns unless the hit object carries a ModelAttrModifier. If
    /// the modifier has a group controller, the whole modifier group from GetMAMGroup is
    /// randomised; otherwise only the hit modifier is.
    /// </summary>
    private void DragChangeRandomUV(Vector2 point)
    {
        ModelViewer.ActivateModelViewer.GetCameraRaycast(point, (hit) =>
        {
            if (hit.transform == null)
                return;
            ModelAttrModifier modifier = hit.transform.GetComponent<ModelAttrModifier>();
            if (modifier == null)
                return;
            var groupCtl = modifier.modelGroupCtl;
            List<ModelAttrModifier> modifiers = new List<ModelAttrModifier>();
            if (groupCtl != null)
            {
                // Wall groups keep their own controller; every other type is first walked to the
                // controller returned by GetHaveIDModelGroupCtl.
                if (groupCtl.componentType != ModelClass.ComponentType.墙体)
                    groupCtl = groupCtl?.GetHaveIDModelGroupCtl();
                modifiers = groupCtl.GetMAMGroup(modifier);
            }
            else {
                groupCtl = modifier.GetComponentInParent<ModelGroupCtl>();
                modifiers.Add(modifier);
            }
            

            FCLComm.ChangeUVRandom(modifiers);
        });
    }

    /// <summary>
    /// Same raycast and modifier gathering as the random drag, but ChangUVZoom also receives the
    /// group controller. Without a linked controller, that is the nearest ModelGroupCtl above the
    /// hit modifier.
    /// </summary>
    private void DragChangeZoomUV(Vector2 point)
    {
        ModelViewer.ActivateModelViewer.GetCameraRaycast(point, (hit) =>
        {
            if (hit.transform == null)
                return;
            ModelAttrModifier modifier = hit.transform.GetComponent<ModelAttrModifier>();
            if (modifier == null)
                return;
            var groupCtl = modifier.modelGroupCtl;
            List<ModelAttrModifier> modifiers = new List<ModelAttrModifier>();
            if (groupCtl != null)
            {
                // As with random UV, only non-wall groups are redirected through
                // GetHaveIDModelGroupCtl before the modifier group is read.
                if (groupCtl.componentType != ModelClass.ComponentType.墙体)
                    groupCtl = groupCtl?.GetHaveIDModelGroupCtl();
                modifiers = groupCtl.GetMAMGroup(modifier);
            }
            else
            {
                groupCtl = modifier.GetComponentInParent<ModelGroupCtl>();
                modifiers.Add(modifier);
            }
            FCLComm.ChangUVZoom(groupCtl, modifiers);
        });
    }

}
