/*
 * Drives the property panel for the selected model groups. InitInfoValue stores the selection in
 * targets and fills each field with the value the targets share, or "-" when they differ. It also
 * shows only the rows that suit the selected component types. Each field or button handler applies
 * its change to every target, mostly through FCLComm.SetModelGroupCtlInfo, then refreshes the
 * panel and raises OnChangeExter or OnChangeInter. The isSet flag is raised while the panel is
 * being filled, so handlers that check it ignore events that filling causes. Buttons for boards,
 * doors, structure, light strips, plates and deformation open child windows, and some of them
 * record an undo step when the child window reports a change.
 */
using System.Collections.Generic;
using System.Linq;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Data.SpellPlate;

public class ModelInfoWindow : MonoBehaviour
{
    /// <summary>
    /// Receives RecordUndo when a child window reports an amendment, and SetMoveAndZoom through the
    /// extra callback that DoorSet hands to the door style window.
    /// </summary>
    public FCLDesignCrl fclDesignCrl;

    public ScrollRect scrollRect;

    /// <summary>
    /// Shows the first target's ComponentName, or "_" when InitInfoValue is given an empty list.
    /// </summary>
    public Text titleName;

    /// <summary>
    /// Re-entrancy flag for proportional scaling. While one size handler scales the other two axes
    /// it is set, so the nested handlers return before their own lock-scale step and refresh.
    /// Scaling therefore does not recurse, and the outer handler refreshes the panel once.
    /// </summary>
    private bool setLockScale = false;
    public Toggle togLockScale;
    public Toggle togLeftLock;
    public InputField inputWidth;
    public Toggle togRightLock;
    public Toggle togUpLock;
    public InputField inputHeight;
    public Toggle togDownLock;
    public Toggle togFrontLock;
    public InputField inputDepth;
    public Toggle togBackLock;
    /// <summary>
    /// Option 0 of this dropdown is a label and options 1..n list targets[0].fixedSizes in order,
    /// so option n stands for fixedSizes[n - 1].
    /// </summary>
    public Dropdown dpdFixedSize;
    public InputField inputTileWidth;
    public InputField inputThickness;
    public InputField inputOffset;
    /// <summary>
    /// Display only: Start makes it non-interactable, and InitSizeValue fills it from GetTiltAngle
    /// while the row is shown.
    /// </summary>
    public InputField inputTiltAngle;
    public Button btnInfo;

    public InputField inputRotX;
    public InputField inputRotY;
    public Button btnRotY;
    public InputField inputRotZ;
    public InputField inputX;
    public InputField inputY;
    public InputField inputZ;

    public InputField inputRetreat;
    public InputField inputFootMargin;
    public InputField inputRotateZ;
    public Button btnEditMore; //可编辑信息
    public Button btnEditHide;

    public Toggle togColorSameDoor;
    public Button btnDoorSet;
    public Button btnArkSet;

    public DoorCoverStyleWindows doorCoverStyle;

    public Button btnCutFoot;
    public RectTransform rectBackboardAndCoverBoard;
    public Button btnBackBoard;
    public Button btnCoverBoard;
    public Button btnOutsideSkirt;

    public Button btnSpellPlateEdit;
    public Button btnPlateEdit;

    /// <summary>
    /// 灯带编辑
    /// </summary>
    public Toggle togLightEdit;
    /// <summary>
    /// 切角编辑
    /// </summary>
    public Toggle togCutEdit;
    public Button btnDeformed;

    [Header("套装门参数修改")]
    public RectTransform rectDoor;
    /// <summary>
    /// Front and back values for the set-door header; InitInfoValue fills them from
    /// FCLComm.IsHaveDoorHeader, and DoorcasingF and DoorcasingB apply edits.
    /// </summary>
    public InputField inputDoorcasingF, inputDoorcasingB;

    /// <summary>
    /// The selection being edited. InitInfoValue keeps the caller's list object itself rather than
    /// a copy, so later changes to that list are seen here. Most handlers index targets[0] and so
    /// need an earlier InitInfoValue call with a non-empty list.
    /// </summary>
    private List<ModelGroupCtl> targets;
    public LightEditWindow lightEditWindow;//灯带编辑窗口
    public BoardInfoWindow boardInfoWindow;
    public EditableInfoWindow editableInfoWindow;
    public StructureEditWindow structureEditWindow;
    public ComponentEditWindows componentEditWindows;
    public DeformedInfoWindow deformedInfoWindow;
    /// <summary>
    /// Written into a field when the targets hold different values. Every text handler returns on
    /// it, so committing an untouched mixed field changes nothing.
    /// </summary>
    const string differentChar = "-";
    /// <summary>
    /// Set by IsCanShowInfo when all targets share one positive componentId that has a local
    /// component record; the btnInfo click handler reads it.
    /// </summary>
    BasicComponent currentBC = null;

    [Header("转角柜信息")]
    public RectTransform rectCornerWindows;
    public InputField inputCornerX;
    public InputField inputCornerZ;

    //主要由外向内改变主模型的信息时调用的回调
    public System.Action OnChangeInter;
    //由内向外改变主模型的信息时调用的回调
    public System.Action OnChangeExter;
    /// <summary>
    /// True while InitInfoValue writes into the controls. Handlers that test it return at once, so
    /// values the panel writes itself are not applied back to the models.
    /// </summary>
    private bool isSet = false;
    private RectTransform _thisRect;
    /// <summary>
    /// The window's RectTransform, cast once on first use and cached; ShowThisWindow toggles it and
    /// InitInfoValue resizes it.
    /// </summary>
    private RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = transform as RectTransform;
            }
            return _thisRect;
        }
    }
    /// <summary>
    /// Wires every control to its handler once. Text fields use onEndEdit, so a value is applied
    /// when editing ends, not on each keystroke. Optional controls are null-checked and skipped
    /// when not assigned in the scene.
    /// </summary>
    void Start()
    {
        inputCornerX.onEndEdit.AddListener(SetCornerX);
        inputCornerZ.onEndEdit.AddListener(SetCornerZ);
        inputWidth.onEndEdit.AddListener(SetWidth);
        inputHeight.onEndEdit.AddListener(SetHeight);
        inputDepth.onEndEdit.AddListener(SetDepth);
        inputRotX.onEndEdit.AddListener(SetRotX);
        btnRotY.onClick.AddListener(SetRotY90);
        inputRotY.onEndEdit.AddListener(SetRotY);
        inputRotZ.onEndEdit.AddListener(SetRotZ);
        inputX.onEndEdit.AddListener(SetX);
        inputY.onEndEdit.AddListener(SetY);
        inputZ.onEndEdit.AddListener(SetZ);
        inputRetreat.onEndEdit.AddListener(SetRetreat);
        inputFootMargin.onEndEdit.AddListener(SetFootMargin);
        if (inputRotateZ != null)
        {
            inputRotateZ.onEndEdit.AddListener(SetRotateZ);
        }
        btnEditMore.onClick.AddListener(EditMore);
        btnEditHide.onClick.AddListener(EditStructure);

        inputTileWidth.onEndEdit.AddListener(SetTileWidth);
        inputThickness.onEndEdit.AddListener(SetThickness);
        inputOffset.onEndEdit.AddListener(SetOffset);
        // The tilt angle is derived from the tile modifiers, so the field is shown but cannot be
        // edited.
        inputTiltAngle.interactable = false;
        togColorSameDoor?.onValueChanged.AddListener(SetColorSameDoor);
        if (btnInfo != null)
        {
            // The handler repeats the seller and child-account test. IsCanShowInfo assigns
            // currentBC before making that test, so currentBC can be set for a component whose
            // info view must stay closed.
            btnInfo.onClick.AddListener(() =>
            {
                if (currentBC != null && currentBC.seller_id != 0 && ConfigDataManger.Instance.userInfoStatus.info.is_child == false)
                {
                    UIMgr.Instance.Open("ComponentInfoView", false, (GameObject obj1) =>
                    {
                        obj1.GetComponent<ComponentInfoView>().Init(currentBC);
                    });
                }
            });
        }
        if (btnCutFoot != null)
        {
            btnCutFoot.onClick.AddListener(CutFootFun);
        }
        if (dpdFixedSize != null)
        {
            dpdFixedSize.onValueChanged.AddListener(FixedSize);
        }
        if (btnDoorSet != null)
        {
            btnDoorSet.onClick.AddListener(DoorSet);
        }
        if (btnArkSet != null)
        {
            btnArkSet.onClick.AddListener(() =>
            {
                ArkSet();
            });
        }
        if (rectBackboardAndCoverBoard != null)
        {
            btnBackBoard.onClick.AddListener(SetBackBoard);
            btnCoverBoard.onClick.AddListener(CoverBoard);
            btnOutsideSkirt?.onClick.AddListener(OutsideSkirt);
        }
        inputDoorcasingF?.onEndEdit.AddListener(DoorcasingF);
        inputDoorcasingB?.onEndEdit.AddListener(DoorcasingB);
        btnPlateEdit?.onClick.AddListener(PlateEdit);
        btnSpellPlateEdit?.onClick.AddListener(SpellPlateEdit);
        togLightEdit?.onValueChanged.AddListener(SetLightEdit);
        togCutEdit?.onValueChanged.AddListener(SetCutEdit);
        btnDeformed.onClick.AddListener(DeformedFun);
    }
    void DeformedFun()
    {
        // Acts as a toggle: a click opens the deformation window on the first target when it is
        // hidden, and closes it otherwise. Edits made in that window raise OnChangeInter.
        if (deformedInfoWindow.gameObject.activeSelf == false)
        {
            //形变编辑
            deformedInfoWindow.Open(targets[0], () => { OnChangeInter?.Invoke(); });
        }
        else
        {
            deformedInfoWindow.Close();
        }
    }
    private void DoorcasingF(string arg0)
    {
        if (targets.Count != 1 && targets[0] == null)
        {
            return;
        }
        // Ignores end-edit events raised while the panel is being filled.
        if (isSet)
        {
            return;
        }
        targets[0].GetMGCsForChildOnType(ModelClass.ComponentType.套线, false, true);
        // The text is kept within 1..10000 through InputValueRange, with 0 as its fourth argument.
        // The result is written back so the field shows the value actually used, then applied to
        // the front side through FCLComm.SetDoorCover.
        int heather = CommFun.CommFuns.InputValueRange(arg0, 1, 10000, 0, false);
        inputDoorcasingF.text = heather.ToString();
        FCLComm.SetDoorCover(targets[0], heather, ModelClass.DirectionWorld.Front);
        OnChangeInter?.Invoke();
    }
    private void DoorcasingB(string arg0)
    {
        if (targets.Count != 1 && targets[0] == null)
        {
            return;
        }
        if (isSet)
        {
            return;
        }
        targets[0].GetMGCsForChildOnType(ModelClass.ComponentType.套线, false, true);
        // Same steps as DoorcasingF, but applied to the back side.
        int heatherB = CommFun.CommFuns.InputValueRange(arg0, 1, 10000, 0, false);
        inputDoorcasingB.text = heatherB.ToString();
        FCLComm.SetDoorCover(targets[0], heatherB, ModelClass.DirectionWorld.Back);
        OnChangeInter?.Invoke();
    }
    private void SetCutEdit(bool isOn)
    {
        // Turning the toggle on opens the component edit window; turning it off closes it.
        // InitInfoValue resets this toggle to off whenever the panel is filled.
        if (isOn == true)
        {
            if (targets.Count != 1 && targets[0] == null)
            {
                return;
            }
            ComponentBase componentBaseT = null;
            // The loop keeps going after a match, so the last child modifier of targets[0] that
            // carries a BooleanRTCtl is edited. componentBaseT stays null when no child has one.
            foreach (ModelAttrModifier item in targets[0].childMAMs)
            {
                if (item.GetComponent<BooleanRTCtl>() != null)
                {
                    componentBaseT = item;
                }
            }
            componentEditWindows.Open(componentBaseT, () => { OnChangeInter?.Invoke(); });
        }
        else
        {
            componentEditWindows?.Close();
        }
    }
    private void SetLightEdit(bool isOn)
    {
        // Opens the light strip window for the whole selection, not just targets[0]. Its edits
        // raise OnChangeInter.
        if (isOn == true)
        {
            //编辑灯带
            lightEditWindow.Open(targets, () => { OnChangeInter?.Invoke(); });
        }
        else
        {
            lightEditWindow.Close();
        }
    }
    void SpellPlateEdit()
    {
        // Needs at least one target; only the first target's first plate-editable modifier is
        // edited.
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        // Hides the pages, model camera, model parent, camera events, click selection and design
        // canvas group so the editor owns the screen. The completion callback turns them back on.
        UIMgr.Instance.HideAllPage();
        ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(false);
        ModelViewer.ActivateModelViewer.modelParent.gameObject.SetActive(false);
        ModelViewer.ActivateModelViewer.cameraEvents.enabled = false;
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
        UIDesignCtl.Instance.SetCanvasGroupActivate(false);
        UIMgr.Instance.Open("EditorView", false, (obj) =>
        {
            ModelAttrModifier targetMAM = targets[0].GetCanPlateEditor()?[0];
            if (targetMAM == null)
            {
                return;
            }
            CSpellPlate cSpellPlate = targetMAM.GetCSpellPlate();
            // With no stored spell plate, a new one starts from the modifier's texture, material
            // and zoom sizes; otherwise the stored CSpellPlate is reopened.
            if (cSpellPlate == null)
            {
                EditorView editorIos = obj.GetComponent<EditorView>();
                if (editorIos != null)
                {
                    // The close action is a no-op; the scene is restored only in the completion
                    // callback.
                    editorIos.ActionOnUIClose = () =>
                    {
                        return;
                    };
                    editorIos.InitSpellPlate(targetMAM.TextrueID, targetMAM.MaterName, targetMAM.zoomWidth, targetMAM.zoomHigh, targetMAM.zoomThick, null, (CSpellPlate data) =>
                    {
                        // Restores the scene only when the viewer and the UI manager still exist
                        // at the moment the editor finishes.
                        if (ModelViewer.ActivateModelViewer != null && UIMgr.Instance != null)
                        {
                            targetMAM.SetCSpellPlate(data, true);
                            //编辑完成后添加一个颜色设置窗体
                            UIMgr.Instance.ShowTopHide(true);
                            App.Instance.EnterModelShow(true, null);
                            ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                            ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                            ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                            ModelViewer.ActivateModelViewer.modelParent.gameObject.SetActive(true);
                            UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                            // Only the new-plate path clears the selection after restoring the
                            // view.
                            ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);
                            OnChangeInter?.Invoke();
                        }
                    }, EditorWhereInType.e_choose_editr);
                }
            }
            else
            {
                EditorView editorIos = obj.GetComponent<EditorView>();
                if (editorIos != null)
                {
                    editorIos.ActionOnUIClose = () =>
                    {
                        return;
                    };
                    editorIos.InitSpellPlate(cSpellPlate, null, (CSpellPlate data) =>
                    {
                        if (ModelViewer.ActivateModelViewer != null && UIMgr.Instance != null)
                        {
                            targetMAM.SetCSpellPlate(data, true);
                            App.Instance.EnterModelShow(true, null);

                            //编辑完成后添加一个颜色设置窗体
                            UIMgr.Instance.ShowTopHide(true);
                            App.Instance.EnterModelShow(true, null);
                            ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                            ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                            ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                            ModelViewer.ActivateModelViewer.modelParent.gameObject.SetActive(true);
                            UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                            OnChangeInter?.Invoke();
                        }
                    }, EditorWhereInType.e_choose_editr);
                }
            }
        });
    }

    void PlateEdit()
    {
        // Same hand-off as SpellPlateEdit, but it opens PlateEditorView and leaves the model
        // parent visible.
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        UIMgr.Instance.HideAllPage();
        ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(false);
        ModelViewer.ActivateModelViewer.cameraEvents.enabled = false;
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
        UIDesignCtl.Instance.SetCanvasGroupActivate(false);
        UIMgr.Instance.Open("PlateEditorView", false, (obj) =>
      {
          ModelAttrModifier targetMAM = targets[0].GetCanPlateEditor()?[0];
          if (targetMAM == null)
          {
              return;
          }
          Data.Plate.CPlate cPlate = targetMAM.GetCPlate();

          if (cPlate == null)
          {
              // For a new plate, the size from FCLComm.GetCPlateSize is rounded per axis before
              // Init, so 599.6 becomes 600.
              Vector3 cpl = FCLComm.GetCPlateSize(targetMAM, ModelClass.BoardDirection.None, targets[0].componentType);
              // The first callback is empty. Only the second stores the plate through
              // targets[0].SetCPlate, raises OnChangeInter and restores the view.
              obj.GetComponent<PlateEditorView>().Init((int)Mathf.Round(cpl.x), (int)Mathf.Round(cpl.y), (int)Mathf.Round(cpl.z), (Data.Plate.CPlate _cp) =>
              {
              }, (Data.Plate.CPlate _cp) =>
               {
                   targets[0].SetCPlate(targetMAM, _cp);
                   OnChangeInter?.Invoke();
                   App.Instance.EnterModelShow(true, null);
                   UIMgr.Instance.ShowTopHide(true);
                   ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                   ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                   ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                   UIDesignCtl.Instance.SetCanvasGroupActivate(true);
               }, targetMAM.TextrueID);
          }
          else
          {
              obj.GetComponent<PlateEditorView>().Init(cPlate, (Data.Plate.CPlate _cp) =>
              {
              }, (Data.Plate.CPlate _cp) =>
              {
                  targets[0].SetCPlate(targetMAM, _cp);
                  OnChangeInter?.Invoke();
                  App.Instance.EnterModelShow(true, null);
                  UIMgr.Instance.ShowTopHide(true);
                  ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                  ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                  ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                  UIDesignCtl.Instance.SetCanvasGroupActivate(true);
              }, targetMAM.TextrueID);
          }
      });
    }

    public long GetColorSameDoor(ModelGroupCtl target, bool sameDoor)
    {
        // Finds the texture to copy, starting from target's root group. When sameDoor is true it
        // searches the 平开门 children, otherwise the 外框 children. It returns the first child
        // modifier TextrueID that is above 0, changeable and has colorSameDoor false, and returns
        // 0 when target, the root or any match is missing.
        if (target != null)
        {
            ModelGroupCtl modelGroupCtl = target.GetRootMGC();
            List<ModelGroupCtl> modelGroupCtls = new List<ModelGroupCtl>();
            if (modelGroupCtl != null)
            {
                if (sameDoor)
                {
                    modelGroupCtls = modelGroupCtl.GetMGCsForChildOnType(ModelClass.ComponentType.平开门, true, false);
                }
                else
                {
                    modelGroupCtls = modelGroupCtl.GetMGCsForChildOnType(ModelClass.ComponentType.外框, true, false);
                }
                if (modelGroupCtls.Count > 0)
                {
                    foreach (var item in modelGroupCtls)
                    {
                        foreach (var items in item.childMAMs)
                        {
                            if (items != null && !items.colorSameDoor && items.canChangeTexture && items.TextrueID > 0)
                            {
                                return items.TextrueID;
                            }
                        }
                    }
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// 颜色同门会影响到所有的板件,此处做特殊处理
    /// </summary>
    /// <param name="arg0"></param>
    private void SetColorSameDoor(bool arg0)
    {
        // Applies the toggle to each target. Types 平开门, 抽面, 翻板门 and 平竖 set the flag and texture on
        // every child modifier. A 外框 that is not a corner column ark changes only its 封板 boards.
        // Other types are skipped.
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            if (target != null)
            {
                // The texture id is looked up per target from that target's own root, so targets
                // under different roots can get different textures.
                long id = GetColorSameDoor(target, arg0);
                switch (target.componentType)
                {
                    case ModelClass.ComponentType.平开门:
                    case ModelClass.ComponentType.抽面:
                    case ModelClass.ComponentType.翻板门:
                    case ModelClass.ComponentType.平竖:
                        {
                            foreach (var item in target.childMAMs)
                            {
                                item.colorSameDoor = arg0;
                                item.InitTexture(id);
                            }
                        }; break;
                    case ModelClass.ComponentType.外框:
                        {
                            if (!target.IsCornerColumnArk())
                            {
                                if (target.boardDic.ContainsKey(ModelClass.BoardDirection.封板))
                                {
                                    if (target.boardDic[ModelClass.BoardDirection.封板] != null)
                                    {
                                        foreach (var item in target.boardDic[ModelClass.BoardDirection.封板])
                                        {
                                            item.colorSameDoor = arg0;
                                            item.InitTexture(id);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    default: continue;
                }
            }
        }
        // Refills the panel from the changed models, then raises OnChangeExter.
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    /// <summary>
    /// 转角柜的转角变换
    /// </summary>
    /// <param name="arg0"></param>
    private void SetCornerX(string arg0)
    {
        // For corner column arks, each target is changed in turn.
        if (isSet)
        {
            return;
        }
        if (targets == null || targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        foreach (var target in targets)
        {
            int oldW = target.ZoomWidth;
            int oldZW = target.zoomWidth;
            // The new width is held within minSize..current ZoomWidth, so it can only shrink or
            // stay, with zoomWidth as the fourth argument. The left corner part then grows by oldW
            // - changedW, the width that was removed.
            int changedW = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minSize, target.ZoomWidth, target.zoomWidth, false);
            // Written back inside the loop, so after several targets the field shows the value
            // used for the last one.
            inputCornerX.text = changedW.ToString();
            target.SetWidth(changedW, false);
            target.SetLeftCornerWidth(oldW - changedW);

            // The model shifts along its right axis by half the change, scaled by 1/1000. Example:
            // zoomWidth 900 set to 700 gives (900 - 700) / 2000 = 0.1 along right.
            Vector3 outOffset = target.GetLocalPositon() + target.thisTran.right * (oldZW - changedW) / 2000;
            FCLComm.SetModelGroupCtlInfo(target, outOffset, null, null, null, null, true);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetCornerZ(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets == null || targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        foreach (var target in targets)
        {
            int oldTick = target.ZoomThick;
            int oldZW = target.zoomThick;
            // The depth is held within minSize..current ZoomThick, and the right corner part takes
            // the removed depth.
            int changedW = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minSize, target.ZoomThick, target.zoomThick, false);
            inputCornerZ.text = changedW.ToString();
            target.SetThick(changedW, false);
            target.SetRightCornerWidth(oldTick - changedW);
            // Unlike SetCornerX, the shift along forward is the full change scaled by 1/1000.
            // Example: 600 set to 500 moves 0.1.
            Vector3 outOffset = target.GetLocalPositon() + target.thisTran.forward * (oldZW - changedW) / 1000;
            FCLComm.SetModelGroupCtlInfo(target, outOffset, null, null, null, null, true);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetCornerWindows(bool show, List<ModelGroupCtl> targets)
    {
        // Shows or hides the corner block; it fills both corner fields only when shown and a list
        // is given.
        rectCornerWindows.gameObject.SetActive(show);
        if (show && targets != null)
        {
            inputCornerX.text = GetCornerX(targets);
            inputCornerZ.text = GetCornerZ(targets);
        }
    }
    /// <summary>
    /// 设置应壁柜
    /// </summary>
    private void SetBackBoard()
    {
        // Moves each 平竖 target to the back of its column ark, then shortens the ark's child parts
        // so they stop at the board.
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            // Local Z becomes (ark depth - board depth) / 1000, while X and Y are kept. Example:
            // ark 600 and board 18 give Z 0.582.
            Vector3 outOffset = new Vector3(target.GetLocalPositon().x, target.GetLocalPositon().y, (target.GetCoumnArk().zoomThick - target.zoomThick) / 1000f);
            FCLComm.SetModelGroupCtlInfo(target, outOffset, null, null, null, null, true);
            //将壁柜层板对齐后板
            List<ModelGroupCtl> childFloor = target.GetCoumnArk().GetChildsComponent<ModelGroupCtl>();
            foreach (var item in childFloor)
            {
                // Skips parts with no positive componentId, as well as 平竖 and 切角 parts.
                if (item.componentId > 0 && item.componentType != ModelClass.ComponentType.平竖 && item.componentType != ModelClass.ComponentType.切角)
                {
                    // dF measures how far the child reaches past the board's new Z: its Z, plus
                    // the share of its depth beyond its pivot, minus the board position. Example:
                    // child Z 0, depth 600, pivot z 0, ark 600, board 18 gives dF = 600 - 582 =
                    // 18.
                    int dF = Mathf.RoundToInt(item.GetLP_Z + item.zoomThick * (1 - item.GetLocalPivot().z) - (target.GetCoumnArk().zoomThick - target.zoomThick));
                    if (dF > 0)
                    {
                        // The depth shrinks by dF while the position moves by dF weighted by (0.5
                        // - centre offset / depth). With a centred pivot that is half of dF, so
                        // one face of the child stays where it was.
                        outOffset = item.GetLocalPositon() + item.transform.forward * dF * (0.5f - item.GetCenterOffset().z / item.zoomThick) / 1000;
                        FCLComm.SetModelGroupCtlInfo(item, outOffset, null, null, item.zoomThick - dF, null, true);
                    }
                }
            }
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    /// <summary>
    /// 封板封至挂板后
    /// </summary>
    private void CoverBoard()
    {
        // Puts each 平竖 target at local Z 0 with X and Y kept, then shortens the ark's child parts
        // that overlap it.
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            Vector3 outOffset = new Vector3(target.GetLocalPositon().x, target.GetLocalPositon().y, 0);
            FCLComm.SetModelGroupCtlInfo(target, outOffset, null, null, null, null, true);
            //将壁柜层板对齐后板
            List<ModelGroupCtl> childFloor = target.GetCoumnArk().GetChildsComponent<ModelGroupCtl>();
            foreach (var item in childFloor)
            {
                if (item.componentId > 0 && item.componentType != ModelClass.ComponentType.平竖 && item.componentType != ModelClass.ComponentType.切角)
                {
                    // dF is the board depth minus the child's near extent (its Z plus its depth
                    // times the pivot z). Example: board 18 and a child at Z 0 with pivot z 0 give
                    // dF 18.
                    int dF = Mathf.RoundToInt((target.zoomThick) - (item.GetLP_Z + item.zoomThick * item.GetLocalPivot().z));
                    if (dF > 0)
                    {
                        // Continuing the example, the depth drops by 18 and the child moves 18 *
                        // (1 - 0) / 1000 = 0.018 along its forward axis.
                        outOffset = item.GetLocalPositon() + item.transform.forward * dF * (1 - item.GetLocalPivot().z) / 1000;
                        FCLComm.SetModelGroupCtlInfo(item, outOffset, null, null, item.zoomThick - dF, null, true);
                    }
                }
            }
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    /// <summary>
    /// 外侧裙编辑
    /// </summary>
    private void OutsideSkirt()
    {
        // Turns each target into a skirt that matches its column ark's foot board.
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            ModelGroupCtl columnArk = target.GetCoumnArk();
            // Targets whose ark has no foot board get 0, and non-ark parents get null; both are
            // skipped.
            int? margin = GetFootMargin(columnArk);
            if (margin != null && margin.Value > 0)
            {
                // This is the new local position, not an offset. Example: margin 100 and depth 18
                // give (0, 0.05, -0.018). Width then becomes the ark width, height the margin, and
                // the texture UV is turned 90°.
                Vector3 moveOut = new Vector3(0, (float)margin / 2f, -target.zoomThick) / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, moveOut, columnArk.zoomWidth, margin, null, null, true);
                FCLComm.ChangUVDegree(target.childMAMs, 90);
            }
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void ArkSet(ModelClass.BoardDirection bd = ModelClass.BoardDirection.None)
    {
        // Hides this panel while the board window is open on targets[0] and shows it again when
        // that window closes. bd lets InitInfoValue open it on a given board direction.
        if (boardInfoWindow != null && targets != null && targets.Count > 0)
        {
            ShowThisWindow(false);
            boardInfoWindow?.Open(targets[0], (isAmend) =>
            {
                ShowThisWindow(true);
                if (isAmend)
                {
                    fclDesignCrl.RecordUndo();
                }
            }, bd);
        }
    }
    private void DoorSet()
    {
        // Opens the door style window for the whole selection. This panel is shown again on close,
        // undo is recorded if amended, and the extra callback runs SetMoveAndZoom.
        if (doorCoverStyle != null)
        {
            ShowThisWindow(false);
            doorCoverStyle.Open(targets, (isAmend) =>
             {
                 ShowThisWindow(true);
                 if (isAmend)
                 {
                     fclDesignCrl.RecordUndo();
                 }
             },
             () => { fclDesignCrl.SetMoveAndZoom(); });
        }
    }
    private void FixedSize(int num)
    {
        // Index 0 is the label option, so num must be 1..targets[0].fixedSizes.Count. Example: num
        // 2 applies fixedSizes[1]. The upper bound is checked against targets[0] only.
        if (isSet)
        {
            return;
        }
        if (targets == null || targets.Count < 1 || num == 0 || num > targets[0].fixedSizes.Count)
        {
            return;
        }
        foreach (var target in targets)
        {
            target.SetSize(target.fixedSizes[num - 1], true);
            // For a 墙体, every child group gets the wall's new depth after the resize.
            if (target.componentType == ModelClass.ComponentType.墙体)
            {
                List<ModelGroupCtl> modelGroupCtls = target.GetChildsComponent<ModelGroupCtl>();
                if (modelGroupCtls.Count > 0)
                {
                    foreach (var item in modelGroupCtls)
                    {
                        FCLComm.SetModelGroupCtlInfo(item, null, null, null, target.zoomThick, null, false, null, true);
                    }
                }
            }
        }
        // Refreshes only the size fields. InitInfoValue would clear and rebuild the dropdown and
        // reset its selection to the label.
        InitSizeValue(targets, true);
        OnChangeExter?.Invoke();
    }
    /// <summary>
    /// Written by the FCLComm.CutFootFun callback, so it is true when any target's cut succeeded
    /// by the time the hint is chosen.
    /// </summary>
    bool isCut = false;
    private void CutFootFun()
    {
        // isCut is cleared first so the hint reflects only this click. One hint is shown when any
        // target was cut, with OnChangeInter raised; a different hint is shown otherwise.
        isCut = false;
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            CutFootFun(target);
        }
        if (isCut)
        {
            UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("123"), 2);
            });
            OnChangeInter?.Invoke();
        }
        else
        {
            UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("124"), 2);
            });
        }
    }
    private void CutFootFun(ModelGroupCtl cut)
    {
        // Passes this part's minimum and maximum points, and every 外框 found under the scene's Root
        // group, to FCLComm.CutFootFun. Nothing is cut when no Root child exists under the model
        // parent.
        List<Vector3> vector3s = cut.GetMinAndMaxPoint();
        Transform root = ModelViewer.ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());
        if (root != null)
        {
            List<ModelGroupCtl> F_FWKs = root.GetComponent<ModelGroupCtl>().GetMGCsForChildOnType(ModelClass.ComponentType.外框, false, false);
            FCLComm.CutFootFun(vector3s, F_FWKs, (bool isOK) =>
            {
                isCut = isCut || isOK;
            });
        }
    }
    /// <summary>
    /// 数据编辑
    /// </summary>
    void EditStructure()
    {
        // Opens only when targets[0] has components that can be hidden; InitInfoValue shows this
        // button only for a single such target.
        if (targets[0].canHideComponents.Count > 0)
        {
            ShowThisWindow(false);
            structureEditWindow.Open(targets[0], (isAmend) =>
            {
                ShowThisWindow(true);
                if (isAmend)
                {
                    fclDesignCrl.RecordUndo();
                }
            });
        }
    }
    /// <summary>
    /// 隐藏该信息窗体
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowThisWindow(bool isShow)
    {
        // Hides or shows the whole panel while a child window takes its place.
        thisRect.gameObject.SetActive(isShow);
    }
    void EditMore()
    {
        // Opens only for an editable first target; undo is recorded if the child window reports an
        // amendment.
        if (targets[0].IsEditable == true)
        {
            ShowThisWindow(false);
            editableInfoWindow.Open(targets[0], (isAmend) =>
            {
                ShowThisWindow(true);
                if (isAmend)
                {
                    fclDesignCrl.RecordUndo();
                }
            });
        }
    }
    private void SetFootMargin(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // The fourth argument comes from targets[0]'s first foot board, so this needs that board
        // to exist. InitInfoValue shows the row only when every target has one. The range is
        // 0..600.
        int changed = CommFun.CommFuns.InputValueRange(arg0, 0, 600, targets[0].boardDic[ModelClass.BoardDirection.底脚板][0].zoomHigh, false);
        inputFootMargin.text = changed.ToString();
        foreach (var target in targets)
        {
            //判断上下板是否存在
            if (target.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && target.boardDic[ModelClass.BoardDirection.底脚板].Count > 0)
            {
                // The foot board's upper spacing changes by its real height minus the new value,
                // and the bottom board's lower spacing by the opposite amount. Example: real
                // height 100 with input 80 gives +20 and -20. The inner space is then recomputed.
                boardInfoWindow.SetSpaceUp(target.boardDic[ModelClass.BoardDirection.底脚板], target.boardDic[ModelClass.BoardDirection.底脚板][0].realHigh - changed);
                if (target.boardDic.ContainsKey(ModelClass.BoardDirection.底板) && target.boardDic[ModelClass.BoardDirection.底板].Count > 0)
                {
                    boardInfoWindow.SetSpaceDown(target.boardDic[ModelClass.BoardDirection.底板], changed - target.boardDic[ModelClass.BoardDirection.底脚板][0].realHigh);
                    boardInfoWindow.SetInnerSpace(target, new KeyValuePair<ModelClass.BoardDirection, List<ModelAttrModifier>>(ModelClass.BoardDirection.底板, target.boardDic[ModelClass.BoardDirection.底板]));
                }
            }
        }
        OnChangeExter?.Invoke();
    }
    private void SetRetreat(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Parsed as a float and rounded up, so "12.1" becomes 13.
        int changed = Mathf.CeilToInt(float.Parse(arg0));
        foreach (var target in targets)
        {
            // Keeps the value below the parent's depth minus its front thickness. Example: parent
            // 600 and front 18 turn 600 into 581. The clamped value carries on to the following
            // targets.
            if (target.parentModelGroupCtl != null && changed >= target.parentModelGroupCtl.zoomThick - target.parentModelGroupCtl.thickness_Front)
            {
                changed = target.parentModelGroupCtl.zoomThick - target.parentModelGroupCtl.thickness_Front - 1;
            }
            FCLComm.SetModelGroupCtlInfo(target, null, null, null, null, changed, false);
        }
        // The field is then refreshed by InitInfoValue, which writes GetZ into it.
        inputRetreat.text = changed.ToString();
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetRotateZ(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Unlike SetRotZ, the angle is not folded into 0..359 before being written into the Z
        // rotation.
        int changed = Mathf.CeilToInt(float.Parse(arg0));
        inputRotateZ.text = changed.ToString();
        foreach (var target in targets)
        {
            Vector3 rVector3 = new Vector3(target.LocalEulerAngles.x, target.LocalEulerAngles.y, changed);
            FCLComm.SetModelGroupCtlInfo(target, null, null, null, null, null, true, null, false, rVector3);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetZ(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Rounded up and divided by 1000 to give the new local Z, with X and Y kept. Example:
        // "1234.2" becomes 1235, so Z is 1.235.
        int changed = Mathf.CeilToInt(float.Parse(arg0));
        inputZ.text = changed.ToString();
        foreach (var target in targets)
        {
            Vector3 moveOut = new Vector3(target.GetLocalPositon().x, target.GetLocalPositon().y, changed / 1000f);
            FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetY(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        int changed = Mathf.CeilToInt(float.Parse(arg0));
        inputY.text = changed.ToString();
        foreach (var target in targets)
        {
            // X and Z are read from thisTran.localPosition here, while SetX and SetZ read the kept
            // axes from GetLocalPositon().
            Vector3 moveOut = new Vector3(target.thisTran.localPosition.x, changed / 1000f, target.thisTran.localPosition.z);
            FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetX(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Example: "250.2" becomes 251, shown in the field, and every target moves to local X
        // 0.251.
        int changed = Mathf.CeilToInt(float.Parse(arg0));
        inputX.text = changed.ToString();
        foreach (var target in targets)
        {
            Vector3 moveOut = new Vector3(changed / 1000f, target.GetLocalPositon().y, target.GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);

        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetRotX(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Folds the angle into 0..359. Example: -450 rounds to -450, % 360 gives -90, +360 gives
        // 270. 720 becomes 0.
        int changed = Mathf.CeilToInt(float.Parse(arg0));
        if (Mathf.Abs(changed) >= 360)
        {
            changed %= 360;
        }
        if (changed < 0)
        {
            changed += 360;
        }
        inputRotX.text = changed.ToString();
        foreach (var target in targets)
        {
            // Only the X angle is replaced; Y and Z come from each target's own LocalEulerAngles.
            Vector3 rVector3 = new Vector3((float)changed, target.LocalEulerAngles.y, target.LocalEulerAngles.z);
            FCLComm.SetModelGroupCtlInfo(target, null, null, null, null, null, true, null, false, rVector3);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetRotY90()
    {
        // Each click turns every target by 90° about its own Y axis. The right-side product uses
        // the world rotation, and its world Euler angles are passed as the rotation. For an
        // unrotated model, Y goes 0, 90, 180, 270.
        foreach (var target in targets)
        {
            Quaternion quaternion = Quaternion.Euler(new Vector3(0, 90, 0));
            Vector3 euler = (target.transform.rotation * quaternion).eulerAngles;
            FCLComm.SetModelGroupCtlInfo(target, null, null, null, null, null, true, null, false, euler);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetRotY(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Same folding as SetRotX, applied to the Y angle only.
        int changed = Mathf.CeilToInt(float.Parse(arg0));
        if (Mathf.Abs(changed) >= 360)
        {
            changed %= 360;
        }
        if (changed < 0)
        {
            changed += 360;
        }
        inputRotY.text = changed.ToString();
        foreach (var target in targets)
        {
            Vector3 rVector3 = new Vector3(target.LocalEulerAngles.x, changed, target.LocalEulerAngles.z);
            FCLComm.SetModelGroupCtlInfo(target, null, null, null, null, null, true, null, false, rVector3);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetRotZ(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Same folding as SetRotX, applied to the Z angle only.
        int changed = Mathf.CeilToInt(float.Parse(arg0));
        if (Mathf.Abs(changed) >= 360)
        {
            changed %= 360;
        }
        if (changed < 0)
        {
            changed += 360;
        }
        inputRotZ.text = changed.ToString();
        foreach (var target in targets)
        {
            Vector3 rVector3 = new Vector3(target.LocalEulerAngles.x, target.LocalEulerAngles.y, changed);
            FCLComm.SetModelGroupCtlInfo(target, null, null, null, null, null, true, null, false, rVector3);
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    int GetMiniZoomThick()
    {
        // Returns the largest minimum depth among all targets, but never less than
        // FCLComm.minValue, so one value fits every target.
        int mini = FCLComm.minValue;
        foreach (var target in targets)
        {
            mini = Mathf.Max(mini, FCLComm.GetMinimumSize(target, false).z);
        }
        return mini;
    }
    private void SetDepth(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Rounded up, then made positive: "-12.3" rounds to -12 and becomes 12. It is then raised
        // to the shared minimum.
        int changed = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
        int mini = GetMiniZoomThick();
        if (changed < mini)
        {
            changed = mini;
        }

        inputDepth.text = changed.ToString();
        foreach (var target in targets)
        {
            int oldZ = target.zoomThick;
            // A corner column ark changes its right corner part and moves its position; other
            // parts change their depth through SetModelGroupCtlInfo.
            if (target.IsCornerColumnArk())
            {
                int oldW = target.ZoomThick;
                int dF = changed - oldW;
                target.SetRightCornerWidth(changed - oldZ);
                //前后改变
                Vector3 oLocalDirection = target.parentModelGroupCtl.thisTran.InverseTransformDirection(target.transform.forward);
                // The direction is the model's forward axis in the parent's space. With the front
                // lock the model moves the full dF / 1000; with neither lock it moves half; with
                // the back lock it stays put.
                if (togFrontLock.isOn)
                {
                    Vector3 moveOut = target.GetLocalPositon() + oLocalDirection * dF / 1000f;
                    FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                }
                else
                {
                    if (!togBackLock.isOn)
                    {
                        Vector3 moveOut = target.GetLocalPositon() + oLocalDirection * dF / 2000f;
                        FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                    }
                }
            }
            else
            {
                // The depth is set first, so the centre-offset ratio below uses the new depth
                // while dF is the change from oldZ.
                FCLComm.SetModelGroupCtlInfo(target, null, null, null, changed, null, false, null, true);
                int dF = changed - oldZ;
                Debug.Log("DepthOffset=" + dF);
                Vector3 oLocalDirection = target.parentModelGroupCtl.thisTran.InverseTransformDirection(target.transform.forward);

                // With a centred pivot, the front lock moves +dF/2, the back lock moves -dF/2 and
                // no lock does not move. Example: 500 to 600 with the front lock moves 0.05 along
                // forward, so the locked face stays put.
                if (togFrontLock.isOn)
                {
                    Vector3 moveOut = target.GetLocalPositon() + oLocalDirection * dF * (0.5f - target.GetCenterOffset().z / target.zoomThick) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                }
                else
                {
                    if (togBackLock.isOn)
                    {
                        Vector3 moveOut = target.GetLocalPositon() - oLocalDirection * dF * (0.5f + target.GetCenterOffset().z / target.zoomThick) / 1000f;
                        FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                    }
                    else
                    {
                        Vector3 moveOut = target.GetLocalPositon() - oLocalDirection * dF * (target.GetCenterOffset().z / target.zoomThick) / 1000f;
                        FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                    }
                }
            }
            //等比缩放
            if (togLockScale.gameObject.activeInHierarchy && togLockScale.isOn)
            {
                // Only when the lock row is shown, which CanLockScale allows for a single target.
                // Example: real size 1000×2000×500 with depth set to 750 gives ratio 1.5, so width
                // 1500 and height 3000.
                if (!setLockScale)
                {
                    setLockScale = true;
                    float ratio = (float)target.zoomThick / (float)target.realThick;
                    SetWidth(Mathf.RoundToInt(target.realWidth * ratio).ToString());
                    SetHeight(Mathf.RoundToInt(target.realHigh * ratio).ToString());
                    setLockScale = false;
                }
                else
                {
                    // Reached by the nested call that SetWidth or SetHeight makes. It leaves
                    // before refreshing, because the outer handler refreshes once it has finished.
                    return;
                }
            }
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    private void SetOffset(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Accepts -maxValue..maxValue, with 0 as the fourth argument.
        int changed = CommFun.CommFuns.InputValueRange(arg0, -FCLComm.maxValue, FCLComm.maxValue, 0, true);
        inputOffset.text = changed.ToString();
        foreach (var target in targets)
        {
            var mams = target.GetTileMAM();
            if (mams != null)
            {
                foreach (var mam in mams)
                {
                    // The spacing field depends on the diagonal type: 前后交叉 uses left or right,
                    // 左右交叉 uses down or up, chosen by the mirror value, and 上下交叉 uses front.
                    // GetOffset reads back through the same choice.
                    switch (mam.diagonalType)
                    {
                        case ModelClass.DiagonalType.前后交叉:
                            {
                                if (target.mirrorXValue == 1)
                                {
                                    mam.space_Left = changed;
                                }
                                else
                                {
                                    mam.space_Right = changed;
                                }
                            }; break;
                        case ModelClass.DiagonalType.左右交叉:
                            {
                                if (target.mirrorYValue == 1)
                                {
                                    mam.space_Down = changed;
                                }
                                else
                                {
                                    mam.space_Up = changed;
                                }
                            }; break;
                        case ModelClass.DiagonalType.上下交叉: mam.space_Front = changed == 0 ? 0 : changed; break;
                        case ModelClass.DiagonalType.None: break;
                    }
                    // Rebuilds each modifier at unit scale, so the new spacing takes effect.
                    mam.OnChangeScale(Vector3.one, true);
                }
            }
        }
        // Unlike the size handlers, this does not refill the panel and raises OnChangeInter.
        OnChangeInter?.Invoke();
    }
    private void SetTileWidth(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // The tile width is held within minValue..maxValue, with minValue as the fourth argument.
        // It is set on every tile modifier, which is then rebuilt.
        int txt = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, FCLComm.minValue, false);
        inputTileWidth.text = txt.ToString();
        foreach (var target in targets)
        {
            var mams = target.GetTileMAM();
            if (mams != null)
            {
                foreach (var mam in mams)
                {
                    if (mam != null)
                    {
                        mam.Widthness = txt;
                        mam.OnChangeScale(Vector3.one, true);
                    }
                }
            }
        }
        InitInfoValue(targets, true);
        OnChangeInter?.Invoke();
    }
    private void SetThickness(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Same steps as SetTileWidth, but for board thickness, with minSize as the fourth
        // argument.
        int txt = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, FCLComm.minSize, false);
        inputThickness.text = txt.ToString();
        foreach (var target in targets)
        {
            var mams = target.GetTileMAM();
            if (mams != null)
            {
                foreach (var mam in mams)
                {
                    if (mam != null)
                    {
                        mam.Thickness = txt;
                        mam.OnChangeScale(Vector3.one, true);
                    }
                }
            }
        }

        InitInfoValue(targets, true);
        OnChangeInter?.Invoke();
    }
    int GetMiniZoomWidth()
    {
        // Returns the largest minimum width among all targets, but never less than
        // FCLComm.minValue.
        int mini = FCLComm.minValue;
        foreach (var target in targets)
        {
            mini = Mathf.Max(mini, FCLComm.GetMinimumSize(target, false).x);
        }
        return mini;
    }
    private void SetWidth(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Rounded up, made positive and raised to the shared minimum width, as SetDepth does for
        // depth.
        int changed = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
        int mini = GetMiniZoomWidth();
        if (changed < mini)
        {
            changed = mini;
        }
        inputWidth.text = changed.ToString();
        foreach (var target in targets)
        {
            int oldZ = target.zoomWidth;
            if (target.IsCornerColumnArk())
            {
                int oldW = target.ZoomWidth;
                int dF = changed - oldW;
                // For a corner column ark, the left corner part grows by the width change. The
                // left lock moves it the full dF / 1000 along its right axis, no lock moves it
                // half, and the right lock leaves it.
                target.SetLeftCornerWidth(changed - oldZ);
                //左右改变
                Vector3 oLocalDirection = target.parentModelGroupCtl.thisTran.InverseTransformDirection(target.transform.right);
                if (togLeftLock.isOn)
                {
                    Vector3 moveOut = target.GetLocalPositon() + oLocalDirection * dF / 1000f;
                    FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                }
                else
                {
                    if (!togRightLock.isOn)
                    {
                        Vector3 moveOut = target.GetLocalPositon() + oLocalDirection * dF / 2000f;
                        FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                    }
                }
            }
            else
            {
                // The width is set before dF and the offset ratio are taken, so the ratio uses the
                // new width.
                FCLComm.SetModelGroupCtlInfo(target, null, changed, null, null, null, false, null, true);
                int dF = changed - oldZ;
                Vector3 oLocalDirection = target.parentModelGroupCtl.thisTran.InverseTransformDirection(target.transform.right);
                if (togLeftLock.isOn)
                {
                    // With a centred pivot, the left lock moves +dF/2 along right, the right lock
                    // -dF/2, and no lock 0. Example: 600 to 800 with the left lock moves 0.1.
                    Vector3 moveOut = target.GetLocalPositon() + oLocalDirection * dF * (0.5f - target.GetCenterOffset().x / target.zoomWidth) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                }
                else
                {
                    if (togRightLock.isOn)
                    {
                        Vector3 moveOut = target.GetLocalPositon() - oLocalDirection * dF * (0.5f + target.GetCenterOffset().x / target.zoomWidth) / 1000f;
                        FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                    }
                    else
                    {
                        Vector3 moveOut = target.GetLocalPositon() - oLocalDirection * dF * (target.GetCenterOffset().x / target.zoomWidth) / 1000f;
                        FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                    }
                }
            }
            //等比缩放
            if (togLockScale.gameObject.activeInHierarchy && togLockScale.isOn)
            {
                // Scales height and depth by the new width over the real width. Example: real
                // 1000×2000×500 set to width 500 gives ratio 0.5, so height 1000 and depth 250.
                if (!setLockScale)
                {
                    setLockScale = true;
                    float ratio = (float)target.zoomWidth / (float)target.realWidth;
                    SetHeight(Mathf.RoundToInt(target.realHigh * ratio).ToString());
                    SetDepth(Mathf.RoundToInt(target.realThick * ratio).ToString());
                    setLockScale = false;
                }
                else
                {
                    return;
                }
            }
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    int GetMiniZoomHeight()
    {
        // Returns the largest minimum height among all targets, but never less than
        // FCLComm.minValue.
        int mini = FCLComm.minValue;
        foreach (var target in targets)
        {
            mini = Mathf.Max(mini, FCLComm.GetMinimumSize(target, false).y);
        }
        return mini;
    }
    private void SetHeight(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (targets.Count == 0)
        {
            return;
        }
        if (arg0 == differentChar)
        {
            return;
        }
        // Rounded up, made positive and raised to the shared minimum height.
        int changed = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
        int mini = GetMiniZoomHeight();
        if (changed < mini)
        {
            changed = mini;
        }
        inputHeight.text = changed.ToString();
        foreach (var target in targets)
        {
            int oldZ = target.zoomHigh;
            // The height never goes below 1, even if the shared minimum is 0.
            if (changed == 0)
            {
                changed = 1;
            }
            FCLComm.SetModelGroupCtlInfo(target, null, null, changed, null, null, false, null, true);

            int dF = changed - oldZ;
            Vector3 oLocalDirection = target.parentModelGroupCtl.thisTran.InverseTransformDirection(target.transform.up);
            // With a centred pivot, the up lock moves -dF/2 along up and the down lock +dF/2.
            // Example: 2000 to 2200 with the down lock moves 0.1 up, so the bottom stays put.
            if (togUpLock.isOn)
            {
                //向下改变
                Vector3 moveOut = Vector3.zero;
                moveOut = target.GetLocalPositon() - oLocalDirection * dF * (0.5f + target.GetCenterOffset().y / target.zoomHigh) / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
            }
            else
            {
                if (togDownLock.isOn)
                {
                    //向上改变
                    Vector3 moveOut = Vector3.zero;
                    moveOut = target.GetLocalPositon() + oLocalDirection * dF * (0.5f - target.GetCenterOffset().y / target.zoomHigh) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                }
                else
                {
                    Vector3 moveOut = Vector3.zero;
                    moveOut = target.GetLocalPositon() - oLocalDirection * dF * (target.GetCenterOffset().y / target.zoomHigh) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(target, moveOut, null, null, null, null, true);
                }
            }

            // Scales width and depth by the new height over the real height, using the same
            // setLockScale guard as SetWidth.
            if (togLockScale.gameObject.activeInHierarchy && togLockScale.isOn)
            {
                if (!setLockScale)
                {
                    setLockScale = true;
                    float ratio = (float)target.zoomHigh / (float)target.realHigh;
                    SetWidth(Mathf.RoundToInt(target.realWidth * ratio).ToString());
                    SetDepth(Mathf.RoundToInt(target.realThick * ratio).ToString());
                    setLockScale = false;
                }
                else
                {
                    return;
                }
            }
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    string GetCornerX(List<ModelGroupCtl> _modelGroupCtl)
    {
        // Compares each target's width with the first one and returns "-" on the first mismatch.
        // The getters below follow the same pattern. An empty list leaves the nullable empty, and
        // reading .Value then throws, so InitInfoValue returns before calling them on an empty
        // list.
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            if (changedW == null)
            {
                //进行初始赋值
                changedW = item.zoomWidth;
            }
            else
            {
                //进行前后判断
                if (changedW.Value != item.zoomWidth)
                {
                    return differentChar;
                }
            }
        }
        return changedW.Value.ToString();
    }
    string GetCornerZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            if (changedW == null)
            {
                //进行初始赋值
                changedW = item.zoomThick;
            }
            else
            {
                //进行前后判断
                if (changedW.Value != item.zoomThick)
                {
                    return differentChar;
                }
            }
        }
        return changedW.Value.ToString();
    }
    string GetZoomWidth(List<ModelGroupCtl> _modelGroupCtl)
    {
        // Fills the width field. The first value comes from ZoomWidth, and the others are compared
        // against zoomWidth.
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            //容器尺寸
            if (changedW == null)
            {
                //进行初始赋值
                changedW = item.ZoomWidth;
            }
            else
            {
                //进行前后判断
                if (changedW.Value != item.zoomWidth)
                {
                    return differentChar;
                }
            }
        }
        return changedW.Value.ToString();
    }
    string GetZoomHigh(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            //容器尺寸
            if (changedW == null)
            {
                //进行初始赋值
                changedW = item.ZoomHigh;
            }
            else
            {
                //进行前后判断
                if (changedW.Value != item.zoomHigh)
                {
                    return differentChar;
                }
            }
        }
        return changedW.Value.ToString();
    }
    string GetTiltAngle(List<ModelGroupCtl> _modelGroupCtl)
    {
        // Each tile modifier's angle is rounded first, so 44.6 and 45.4 both count as 45. A target
        // with no modifiers adds nothing, and InitSizeValue reads this only while the row is
        // shown.
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            var mams = item.GetTileMAM();
            if (mams != null)
            {
                foreach (var mam in mams)
                {
                    if (mam != null)
                    {
                        if (changedW == null)
                        {
                            //进行初始赋值
                            changedW = Mathf.RoundToInt(mam.GetTiltAngle());
                        }
                        else
                        {
                            //进行前后判断
                            if (changedW.Value != Mathf.RoundToInt(mam.GetTiltAngle()))
                            {
                                return differentChar;
                            }
                        }
                    }
                }
            }
        }
        return changedW.Value.ToString();
    }
    /// <summary>
    /// 斜板间距(不同方向交叉件偏移值不一致)
    /// </summary>
    /// <param name="_modelGroupCtl"></param>
    /// <returns></returns>
    string GetOffset(List<ModelGroupCtl> _modelGroupCtl)
    {
        // The first value uses the same diagonal-type and mirror choice that SetOffset writes to.
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            var mams = item.GetTileMAM();
            if (mams != null)
            {
                foreach (var mam in mams)
                {
                    if (mam != null)
                    {
                        if (changedW == null)
                        {
                            switch (mam.diagonalType)
                            {
                                case ModelClass.DiagonalType.None: break;
                                case ModelClass.DiagonalType.前后交叉:
                                    {
                                        if (item.mirrorXValue == 1)
                                        {
                                            changedW = mam.space_Left;
                                        }
                                        else
                                        {
                                            changedW = mam.space_Right;
                                        }
                                    }
                                    break;
                                case ModelClass.DiagonalType.左右交叉:
                                    {
                                        if (item.mirrorYValue == 1)
                                        {
                                            changedW = mam.space_Down;
                                        }
                                        else
                                        {
                                            changedW = mam.space_Up;
                                        }
                                    }
                                    break;
                                case ModelClass.DiagonalType.上下交叉: changedW = mam.space_Front; break;
                                default: break;
                            }
                        }
                        else
                        {
                            //进行前后判断
                            if (item.mirrorXValue == 1)
                            {
                                if (changedW.Value == mam.space_Right)
                                {
                                    continue;
                                }
                                else
                                {
                                    return differentChar;
                                }
                            }
                            else
                            {
                                //进行前后判断
                                if (changedW.Value != mam.space_Left)
                                {
                                    return differentChar;
                                }
                            }
                        }
                    }
                }
            }
        }
        return changedW.Value.ToString();
    }
    string GetTileWidth(List<ModelGroupCtl> _modelGroupCtl)
    {
        // Reads each tile modifier's current tile width and returns "-" when they differ.
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            var mams = item.GetTileMAM();
            if (mams != null)
            {
                foreach (var mam in mams)
                {
                    if (mam != null)
                    {
                        if (changedW == null)
                        {
                            //进行初始赋值
                            changedW = mam.GetWidthness();
                        }
                        else
                        {
                            //进行前后判断
                            if (changedW.Value != mam.GetWidthness())
                            {
                                return differentChar;
                            }
                        }
                    }
                }
            }
        }
        return changedW.Value.ToString();
    }
    string GetThickness(List<ModelGroupCtl> _modelGroupCtl)
    {
        // Reads each tile modifier's board thickness and returns "-" when they differ.
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            var mams = item.GetTileMAM();
            if (mams != null)
            {
                foreach (var mam in mams)
                {
                    if (mam != null)
                    {
                        if (changedW == null)
                        {
                            //进行初始赋值
                            changedW = mam.GetBoardThickness();
                        }
                        else
                        {
                            //进行前后判断
                            if (changedW.Value != mam.GetBoardThickness())
                            {
                                return differentChar;
                            }
                        }
                    }
                }
            }
        }
        return changedW.Value.ToString();
    }
    string GetZoomThick(List<ModelGroupCtl> _modelGroupCtl)
    {
        // Fills the depth field. The first value comes from ZoomThick, and the others are compared
        // against zoomThick.
        int? changedW = null;
        foreach (var item in _modelGroupCtl)
        {
            //容器尺寸
            if (changedW == null)
            {
                //进行初始赋值
                changedW = item.ZoomThick;
            }
            else
            {
                //进行前后判断
                if (changedW.Value != item.zoomThick)
                {
                    return differentChar;
                }
            }
        }
        return changedW.Value.ToString();
    }
    string GetRotX(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changed = null;
        foreach (var item in _modelGroupCtl)
        {
            // Angles are rounded before comparison, so 89.6 and 90.2 both show 90.
            if (changed == null)
            {
                //进行初始赋值
                changed = Mathf.RoundToInt(item.LocalEulerAngles.x);
            }
            else
            {
                //进行前后判断
                if (changed != Mathf.RoundToInt(item.LocalEulerAngles.x))
                {
                    return differentChar;
                }
            }
        }
        return changed.Value.ToString();
    }
    string GetRotY(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changed = null;
        foreach (var item in _modelGroupCtl)
        {
            if (changed == null)
            {
                //进行初始赋值
                changed = Mathf.RoundToInt(item.LocalEulerAngles.y);
            }
            else
            {
                //进行前后判断
                if (changed != Mathf.RoundToInt(item.LocalEulerAngles.y))
                {
                    return differentChar;
                }
            }
        }
        return changed.Value.ToString();
    }
    string GetRotZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changed = null;
        foreach (var item in _modelGroupCtl)
        {
            if (changed == null)
            {
                //进行初始赋值
                changed = Mathf.RoundToInt(item.LocalEulerAngles.z);
            }
            else
            {
                //进行前后判断
                if (changed != Mathf.RoundToInt(item.LocalEulerAngles.z))
                {
                    return differentChar;
                }
            }
        }
        return changed.Value.ToString();
    }
    string GetX(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changed = null;
        foreach (var item in _modelGroupCtl)
        {
            // Compares the integer local X from GetLP_X. GetY and GetZ do the same for their axes.
            if (changed == null)
            {
                //进行初始赋值
                changed = item.GetLP_X;
            }
            else
            {
                //进行前后判断
                if (changed != item.GetLP_X)
                {
                    return differentChar;
                }
            }
        }
        return changed.Value.ToString();
    }
    string GetY(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changed = null;
        foreach (var item in _modelGroupCtl)
        {
            if (changed == null)
            {
                //进行初始赋值
                changed = item.GetLP_Y;
            }
            else
            {
                //进行前后判断
                if (changed != item.GetLP_Y)
                {
                    return differentChar;
                }
            }
        }
        return changed.Value.ToString();
    }
    string GetRZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        // Same as GetRotZ; it feeds the optional inputRotateZ field.
        int? changed = null;
        foreach (var item in _modelGroupCtl)
        {
            if (changed == null)
            {
                //进行初始赋值
                changed = Mathf.RoundToInt(item.LocalEulerAngles.z);
            }
            else
            {
                //进行前后判断
                if (changed != Mathf.RoundToInt(item.LocalEulerAngles.z))
                {
                    return differentChar;
                }
            }
        }
        return changed.Value.ToString();
    }
    string GetZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changed = null;
        foreach (var item in _modelGroupCtl)
        {
            if (changed == null)
            {
                //进行初始赋值
                changed = item.GetLP_Z;
            }
            else
            {
                //进行前后判断
                if (changed != item.GetLP_Z)
                {
                    return differentChar;
                }
            }
        }
        return changed.Value.ToString();
    }
    string GetFootMargin(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? changed = null;
        foreach (var item in _modelGroupCtl)
        {
            //限定条件底脚板
            if (item.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && item.boardDic[ModelClass.BoardDirection.底脚板].Count > 0)
            {
                // Targets without a foot board are skipped. The first foot board height of each
                // remaining target is compared.
                if (changed == null)
                {
                    //进行初始赋值
                    changed = item.boardDic[ModelClass.BoardDirection.底脚板][0].zoomHigh;
                }
                else
                {
                    //进行前后判断
                    if (changed != item.boardDic[ModelClass.BoardDirection.底脚板][0].zoomHigh)
                    {
                        return differentChar;
                    }
                }
            }
        }
        return changed.Value.ToString();
    }
    public int? GetFootMargin(ModelGroupCtl _modelGroupCtl)
    {
        // Returns null for anything that is not a column ark, 0 for a column ark without a foot
        // board, and otherwise the height of its first foot board.
        if (_modelGroupCtl.IsColumnArk)
        {
            if (_modelGroupCtl.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && _modelGroupCtl.boardDic[ModelClass.BoardDirection.底脚板].Count > 0)
            {
                return _modelGroupCtl.boardDic[ModelClass.BoardDirection.底脚板][0].zoomHigh;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 当前模式是否是板件编辑模式
    /// </summary>
    /// <returns></returns>
    public bool IsBoardMode()
    {
        // True when a viewer is active and its selection is not in group mode.
        if (ModelViewer.ActivateModelViewer != null && !ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.isGroup)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 初始化信息窗体的各项信息
    /// </summary>
    /// <param name="_modelGroupCtl"></param>
    /// <param name="activate">是否可激活,不可激活的话剩输入值显示而已</param>
    public void InitInfoValue(ModelGroupCtl _modelGroupCtl, bool activate = true)
    {
        // Wraps one model into a list for the list overload. In board mode, when the first
        // selected board has a direction, the board window opens straight away on that direction.
        // isSet stays raised until that is done.
        isSet = true;
        var l = new List<ModelGroupCtl>();
        l.Add(_modelGroupCtl);
        InitInfoValue(l, activate);
        if (IsBoardMode() && ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList != null && ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0)
        {
            ModelClass.BoardDirection boardDirection = ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList[0].GetBoardDirection();
            if (boardDirection != ModelClass.BoardDirection.None)
            {
                //板件模式下,当前选择的板件是封板等特殊类型,直接弹出更多设置
                ArkSet(boardDirection);
            }
        }
        isSet = false;
    }
    private bool CanChangedX(List<ModelGroupCtl> _modelGroupCtl)
    {
        // False as soon as any non-null target is neither stretchable in X nor allowed to change
        // width. Null entries are skipped.
        foreach (var item in _modelGroupCtl)
        {
            if (item != null)
            {
                if (!item.isStretch_X && !item.canChangedWidth)
                {
                    return false;
                }
            }
        }
        return true;
    }
    private bool CanChangedY(List<ModelGroupCtl> _modelGroupCtl)
    {
        foreach (var item in _modelGroupCtl)
        {
            if (item != null)
            {
                if (!item.isStretch_Y && !item.canChangedHigh)
                {
                    return false;
                }
            }
        }
        return true;
    }
    private bool CanRot(List<ModelGroupCtl> _modelGroupCtl)
    {
        // True only when every non-null target is a 灯带, or when there are none. It decides whether
        // the Y rotation row is shown.
        foreach (var item in _modelGroupCtl)
        {
            if (item != null)
            {
                if (item.componentType != ModelClass.ComponentType.灯带)
                {
                    return false;
                }
            }
        }
        return true;
    }
    private bool CanChangedZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        foreach (var item in _modelGroupCtl)
        {
            if (item != null)
            {
                if (!item.isStretch_Z && !item.canChangedThick)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Fills the size, tile, position and rotation fields from the getters and sets their
    /// interactability. Each size field can be edited only when activate is true and every target
    /// allows that axis. Tile rows are read only while shown, which keeps their getters off empty
    /// data.
    /// </summary>
    void InitSizeValue(List<ModelGroupCtl> _modelGroupCtl, bool activate = true)
    {
        //container size
        inputWidth.text = GetZoomWidth(_modelGroupCtl);
        inputWidth.interactable = activate && CanChangedX(_modelGroupCtl);
        inputHeight.text = GetZoomHigh(_modelGroupCtl);
        inputHeight.interactable = activate && CanChangedY(_modelGroupCtl);
        inputDepth.text = GetZoomThick(_modelGroupCtl);
        inputDepth.interactable = activate && CanChangedZ(_modelGroupCtl);

        if (inputThickness.gameObject.activeInHierarchy)
        {
            inputThickness.text = GetThickness(_modelGroupCtl);
        }
        if (inputTileWidth.gameObject.activeInHierarchy)
        {
            inputTileWidth.text = GetTileWidth(_modelGroupCtl);
        }
        if (inputOffset.gameObject.activeInHierarchy)
        {
            inputOffset.text = GetOffset(_modelGroupCtl);
        }
        if (inputTiltAngle.gameObject.activeInHierarchy)
        {
            inputTiltAngle.text = GetTiltAngle(_modelGroupCtl);
        }
        //pos
        bool canRot = CanRot(_modelGroupCtl);
        // The Y rotation row is shown only when every target is a light strip; the X and Z
        // rotation fields are filled either way.
        inputRotY.transform.parent.gameObject.SetActive(canRot);
        //姿态角
        inputRotX.text = GetRotX(_modelGroupCtl);
        inputRotY.text = GetRotY(_modelGroupCtl);
        inputRotZ.text = GetRotZ(_modelGroupCtl);
        inputX.text = GetX(_modelGroupCtl);
        inputX.interactable = activate;
        inputY.text = GetY(_modelGroupCtl);
        inputY.interactable = activate;
        inputZ.text = GetZ(_modelGroupCtl);
        inputZ.interactable = activate;
        if (inputRotateZ != null)
        {
            inputRotateZ.text = GetRZ(_modelGroupCtl);
        }
    }
    /// <summary>
    /// 是否应显示转角窗体
    /// </summary>
    /// <param name="targets"></param>
    /// <returns></returns>
    bool ShowCornerWindows(List<ModelGroupCtl> targets)
    {
        // True only when the list is non-empty and every item is a corner column ark.
        if (targets == null || targets.Count == 0)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (!item.IsCornerColumnArk())
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 是否支持锁定等比缩放
    /// </summary>
    /// <param name="modelGroupCtls"></param>
    /// <returns></returns>
    bool CanLockScale(List<ModelGroupCtl> modelGroupCtls)
    {
        // Needs exactly one non-null target; FCLComm.CanLockScale then decides.
        if (modelGroupCtls == null || modelGroupCtls.Count != 1 || modelGroupCtls[0] == null)
        {
            return false;
        }
        return FCLComm.CanLockScale(modelGroupCtls[0]);
    }
    /// <summary>
    /// 初始化信息窗体的各项信息
    /// </summary>
    /// <param name="activate">是否可激活,不可激活的话剩输入值显示而已</param>    
    public void InitInfoValue(List<ModelGroupCtl> _modelGroupCtl, bool activate = true)
    {
        //container id
        if (_modelGroupCtl.Count == 0)
        {
            // On an empty list, only the title changes; targets and every other control keep their
            // previous state.
            if (titleName != null)
            {
                titleName.text = "_";
            }
            Debug.LogError("_modelGroupCtl is Zero!");
            return;
        }
        // Stores the selection and then updates each row in turn. The isSet flag stays raised
        // until the end, so toggle and dropdown events raised by the updates are ignored by
        // handlers that check it.
        targets = _modelGroupCtl;
        SetCornerWindows(ShowCornerWindows(_modelGroupCtl), _modelGroupCtl);
        isSet = true;
        if (titleName != null)
        {
            titleName.text = _modelGroupCtl[0].ComponentName;
        }
        gameObject.SetActive(true);
        btnEditMore.interactable = activate;
        btnEditHide.interactable = activate;
        //裁切状态
        if (btnCutFoot != null)
        {
            // Cutting is offered only when every target is a 横梁 or a 柱子.
            btnCutFoot.gameObject.SetActive(IsCanCutFoot(targets));
        }
        if (btnInfo != null)
        {
            // currentBC is cleared first so a previous selection's component cannot leak. The
            // result of IsCanShowInfo is not used; only its side effect on currentBC is.
            currentBC = null;
            IsCanShowInfo(targets);
        }
        //是否支持等比
        togLockScale.transform.parent.gameObject.SetActive(CanLockScale(_modelGroupCtl));
        //转角柜信息
        SetCornerWindows(ShowCornerWindows(_modelGroupCtl), _modelGroupCtl);
        //固定高度
        if (dpdFixedSize != null)
        {
            //获取是否可以显示固定尺寸
            bool canFixedSize = IsCanFixedSize(targets);
            // Rebuilt from targets[0].fixedSizes, with one option per size such as "600*2000*500".
            // Setting value to 0 selects the label, which FixedSize ignores.
            dpdFixedSize.gameObject.SetActive(canFixedSize);
            if (canFixedSize == true)
            {
                dpdFixedSize.ClearOptions();
                List<string> slist = new List<string>();
                slist.Add("可选尺寸:");
                for (int i = 0; i < targets[0].fixedSizes.Count; i++)
                {
                    Vector3 vector3 = targets[0].fixedSizes[i];
                    slist.Add(vector3.x.ToString() + "*" + vector3.y.ToString() + "*" + vector3.z.ToString());
                }
                dpdFixedSize.AddOptions(slist);
                dpdFixedSize.value = 0;
            }
        }
        // More editing is offered only for a single editable target, and structure editing only
        // for a single target with hideable components.
        btnEditMore?.gameObject.SetActive(targets.Count == 1 && targets[0].IsEditable == true);
        btnEditHide?.gameObject.SetActive(targets.Count == 1 && targets[0].canHideComponents.Count > 0);
        // The separate Z rotation row is always hidden here; GetRZ still fills it in
        // InitSizeValue.
        inputRotateZ?.transform.parent.gameObject.SetActive(false);

        inputRetreat.transform.parent.gameObject.SetActive(IsCanSetRetreat(targets));
        //可以显示设置柜子
        btnArkSet?.gameObject.SetActive(targets.Count == 1 && targets[0].boardDic.Count > 0);
        // The foot margin row needs a foot board on every target; its text then comes from the
        // list GetFootMargin.
        if (IsCanSetFootMargin(targets))
        {
            inputFootMargin.transform.parent.gameObject.SetActive(true);
            inputFootMargin.text = GetFootMargin(targets);
        }
        else
        {
            inputFootMargin.transform.parent.gameObject.SetActive(false);
        }

        // Tile rows are shown only for a single target that has tile modifiers. The tile width row
        // also needs the first modifier to be 前后交叉 and not stretchable in X or Z.
        if (targets.Count == 1 && targets[0].GetTileMAM() != null)
        {
            List<ModelAttrModifier> modelAttrModifiers = targets[0].GetTileMAM();
            inputThickness?.transform.parent.gameObject.SetActive(true);
            inputTiltAngle?.transform.parent.gameObject.SetActive(true);
            inputOffset?.transform.parent.gameObject.SetActive(true);
            if ((modelAttrModifiers.Count > 0) && modelAttrModifiers[0].diagonalType == ModelClass.DiagonalType.前后交叉 && !modelAttrModifiers[0].isStretch_Z
                && !modelAttrModifiers[0].isStretch_X)
            {
                inputTileWidth?.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                inputTileWidth?.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            inputTileWidth?.transform.parent.gameObject.SetActive(false);
            inputThickness?.transform.parent.gameObject.SetActive(false);
            inputTiltAngle?.transform.parent.gameObject.SetActive(false);
            inputOffset?.transform.parent.gameObject.SetActive(false);
        }
        //套装门参数修改
        if (targets[0].componentType == ModelClass.ComponentType.套装门)
        {
            Vector2Int vector2Int = Vector2Int.zero;
            // IsHaveDoorHeader fills x with the front value and y with the back value when the
            // header exists.
            bool isActive = FCLComm.IsHaveDoorHeader(targets[0], ref vector2Int);
            rectDoor?.gameObject.SetActive(isActive);
            if (isActive == true)
            {
                inputDoorcasingF.text = vector2Int.x.ToString();
                inputDoorcasingB.text = vector2Int.y.ToString();
            }
        }
        else
        {
            rectDoor?.gameObject.SetActive(false);
        }
        btnDeformed.gameObject.SetActive(FCLComm.CanDeformed(targets));
        //门板颜色同步
        if (togColorSameDoor != null)
        {
            // The callback decides whether the row is visible and, if so, what the toggle shows.
            IsCanColorSameDoor(targets, (isShow, isOn) =>
            {
                togColorSameDoor.transform.parent.gameObject.SetActive(isShow);
                if (isShow)
                {
                    togColorSameDoor.isOn = isOn.Value;
                }
            });
        }
        //门板样式修改
        if (btnDoorSet != null)
        {
            btnDoorSet.gameObject.SetActive(IsCanSetDoor(targets));
        }
        //后板与封板
        if (rectBackboardAndCoverBoard != null)
        {
            rectBackboardAndCoverBoard.gameObject.SetActive(IsCanSetBackAndCover(targets));
        }
        //平板编辑
        btnPlateEdit?.gameObject.SetActive(FCLComm.IsCanPlateEdit(targets));
        //拼板编辑
        btnSpellPlateEdit?.gameObject.SetActive(false);
        //灯带编辑
        if (togLightEdit != null)
        {
            bool showP = FCLComm.CanLightEdit(targets);
            togLightEdit.transform.gameObject.SetActive(showP);
            // Resetting to off fires the toggle's listener when the value changes, which closes an
            // open light edit window. The cut toggle below behaves the same way.
            togLightEdit.isOn = false;
        }
        //切角编辑
        togCutEdit?.transform.gameObject.SetActive(_modelGroupCtl.Count == 1 && _modelGroupCtl[0].componentType == ModelClass.ComponentType.切角);
        if (togCutEdit != null)
        {
            togCutEdit.isOn = false;
        }
        //退墙处理
        inputRetreat.text = GetZ(_modelGroupCtl);
        // The retreat field shows the integer local Z from GetZ.
        inputRetreat.interactable = activate;
        //size
        InitSizeValue(_modelGroupCtl, activate);

        // The layout is rebuilt immediately so the content height is current. The window is then
        // the content height plus 70, capped at 575. Example: 400 gives 470, and 600 gives 575.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        thisRect.sizeDelta = new Vector2(thisRect.rect.width, Mathf.Min(scrollRect.content.rect.height + 70, 575));
        isSet = false;
    }
    /// <summary>
    /// 是否可以执行配色同门
    /// </summary>
    /// <param name="targets"></param>
    void IsCanColorSameDoor(List<ModelGroupCtl> targets, System.Action<bool, bool?> CallBack)
    {
        // The first target of type 平竖, 竖板, 横板 or 叉框 with a non-null first child modifier shows the
        // row, and its colorSameDoor sets the toggle. Otherwise the row is hidden.
        if (targets == null || targets.Count < 1)
        {
            CallBack.Invoke(false, null);
            return;
        }
        foreach (var item in targets)
        {
            switch (item.componentType)
            {
                //满足条件检测当前是否为执行配色同门操作
                case ModelClass.ComponentType.平竖:
                case ModelClass.ComponentType.竖板:
                case ModelClass.ComponentType.横板:
                case ModelClass.ComponentType.叉框:
                    {
                        if (item.childMAMs[0] != null)
                        {
                            CallBack.Invoke(true, item.childMAMs[0].colorSameDoor);
                            return;
                        }
                    }; break;
                default: break;
            }
        }
        CallBack.Invoke(false, null);
    }
    /// <summary>
    /// 是否可以显示背板与封板
    /// </summary>
    /// <param name="targets"></param>
    /// <returns></returns>
    bool IsCanSetBackAndCover(List<ModelGroupCtl> targets)
    {
        // True only when every target is a 平竖.
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (item.componentType != ModelClass.ComponentType.平竖)
            {
                return false;
            }
        }
        return true;
    }
    bool IsCanSetDoor(List<ModelGroupCtl> targets)
    {
        // True only when every target is a 平开门 or a 抽面.
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (item.componentType != ModelClass.ComponentType.平开门 && item.componentType != ModelClass.ComponentType.抽面)
            {
                return false;
            }
        }
        return true;
    }
    bool IsCanSetArk(List<ModelGroupCtl> targets)
    {
        // True only when every target is a 外框.
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (item.componentType != ModelClass.ComponentType.外框)
            {
                return false;
            }
        }
        return true;
    }

    bool IsCanShowInfo(List<ModelGroupCtl> targets)
    {
        if (targets.Count < 1)
        {
            return false;
        }
        // All targets must share one positive componentId. currentBC is looked up before the
        // seller test, so it can be set even when this returns false.
        long componentId = targets[0].componentId;
        if (componentId <= 0)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (componentId != item.componentId)
            {
                return false;
            }
        }
        currentBC = ConfigDataManger.Instance.GetLocalComponentDicForID(componentId);
        if (currentBC == null)
        {
            return false;
        }
        if (currentBC.seller_id != 0 && ConfigDataManger.Instance.userInfoStatus.info.is_child == false)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    bool IsCanSetRetreat(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            // Retreat is hidden when any target is a column ark or a 套装门.
            if (item.IsColumnArk || item.componentType == ModelClass.ComponentType.套装门)
            {
                return false;
            }
        }
        return true;
    }
    bool IsCanAmendThickness(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            // Each target must be a 横板 stretchable in Y, a 竖板 stretchable in X, or a 平竖
            // stretchable in Z.
            if ((item.componentType != ModelClass.ComponentType.横板 || item.isStretch_Y == false) && (item.componentType != ModelClass.ComponentType.竖板 || item.isStretch_X == false)
                && (item.componentType != ModelClass.ComponentType.平竖 || item.isStretch_Z == false))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 是否可设置底脚板
    /// </summary>
    /// <param name="targets"></param>
    /// <returns></returns>
    bool IsCanSetFootMargin(List<ModelGroupCtl> targets)
    {
        // Every target needs at least one foot board; a single target without one hides the row.
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        //满足条件当有底脚板
        foreach (var item in targets)
        {
            if (!item.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) || item.boardDic[ModelClass.BoardDirection.底脚板].Count < 1)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 是否可以设置固定尺寸
    /// </summary>
    /// <param name="targets"></param>
    /// <returns></returns>
    bool IsCanFixedSize(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 0)
        {
            return false;
        }
        foreach (var item in targets)
        {
            // Every target needs fixed sizes and the same componentId as targets[0], so the sizes
            // listed from targets[0] apply to all.
            if (item.fixedSizes.Count == 0 || item.componentId != targets[0].componentId)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 是否可以裁切
    /// </summary>
    /// <param name="targets"></param>
    /// <returns></returns>
    bool IsCanCutFoot(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 0)
        {
            return false;
        }
        foreach (var item in targets)
        {
            // Any target other than a 横梁 or a 柱子 hides the cut button.
            if (item.componentType != ModelClass.ComponentType.横梁 && item.componentType != ModelClass.ComponentType.柱子)
            {
                return false;
            }
        }
        return true;
    }
    public void Open()
    {
        // Shows the panel and closes the child windows that can be open, except the component edit
        // window.
        gameObject.SetActive(true);
        boardInfoWindow?.Close();
        lightEditWindow?.Close();
        editableInfoWindow?.Close();
        structureEditWindow?.Close();
        deformedInfoWindow?.Close();
        doorCoverStyle?.Close();
    }
    public void Close()
    {
        // Closes every child window, including the component edit window, before hiding the panel.
        boardInfoWindow.Close();
        editableInfoWindow.Close();
        structureEditWindow.Close();
        componentEditWindows?.Close();
        lightEditWindow?.Close();
        deformedInfoWindow?.Close();
        doorCoverStyle?.Close();

        gameObject.SetActive(false);
    }
}
