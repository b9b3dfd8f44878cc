/*
 * Edits the size, position, board and appearance values of the currently selected ModelGroupCtl
 * objects and writes them back to the model. InitInfoValue stores the selection in targets,
 * decides which rows are visible and fills every field; while it runs, isSet is true so the
 * listeners wired in Start ignore the events its own writes cause. Each setter reads one field,
 * clamps it, applies it to every target (mostly through FCLComm.SetModelGroupCtlInfo), refreshes
 * through InitInfoValue and then raises OnChangeExter or OnChangeInter. Side windows open with
 * this one hidden, and their close callbacks show it again.
 */
using DG.Tweening;
using BelraDor;
using Model;
using ModelClass;
using static ModelViewer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One panel serves single and multiple selections. Where the targets disagree on a value, the
/// field shows differentChar instead of a number.
/// </summary>
public class ArkModelInfoWindow : MonoBehaviour
{
    public ScrollRect scrollRect;
    public Text titleName;
    /// <summary>
    /// Re-entry flag for the lock-scale blocks in SetWidth, SetHeight and SetDepth. The outer call
    /// sets it before calling the other two setters, so their own lock-scale blocks return at once
    /// instead of recursing.
    /// </summary>
    bool setLockScale = false;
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
    public Dropdown dpdFixedSize;
    public InputField inputThickness;
    public InputField inputOffset;
    public InputField inputTiltAngle;
    public Button btnInfo;
    public InputField inputX;
    public InputField inputY;
    public InputField inputZ;
    public InputField inputRetreat;
    public InputField inputFootMargin;
    public Button btnEditMore;
    public Button btnEditHide;
    public Toggle togColorSameDoor;
    public Button btnDoorSet;
    public Button btnArkSet;
    public DoorCoverStyleWindows doorCoverStyle;
    public RectTransform rectBackboardAndCoverBoard;
    public Button btnBackBoard;
    public Button btnCoverBoard;
    public Button btnOutsideSkirt;
    public Button btnPlateEdit;
    /// <summary>
    /// Lazily cached RectTransform of this panel, used to hide and show the panel around side
    /// windows and to resize it to its content.
    /// </summary>
    RectTransform _thisRect;
    RectTransform thisRect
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
    public Toggle togCutEdit;
    /// <summary>
    /// The current selection, assigned only by InitInfoValue(List). Most handlers read
    /// targets.Count without a null check, so they rely on InitInfoValue having run first.
    /// </summary>
    List<ModelGroupCtl> targets;
    public BoardInfoWindow boardInfoWindow;
    public EditableInfoWindow editableInfoWindow;
    public StructureEditWindow structureEditWindow;
    public ComponentEditWindows componentEditWindows;
    /// <summary>
    /// Shown by every Get* helper when the targets disagree. Each setter returns when it receives
    /// this text, so confirming an untouched mixed field changes nothing.
    /// </summary>
    const string differentChar = "-";
    /// <summary>
    /// Filled as a side effect of IsCanShowInfo and read when btnInfo is clicked.
    /// </summary>
    BelraDor.BasicComponent currentBC;
    /// <summary>
    /// Wires every UI listener once. Fields that may be left unassigned in the inspector are
    /// null-checked or called with ?., and the rest are expected to be set.
    /// </summary>
    void Start()
    {
        inputCornerX.onEndEdit.AddListener(SetCornerX);
        inputCornerZ.onEndEdit.AddListener(SetCornerZ);
        inputWidth.onEndEdit.AddListener(SetWidth);
        inputHeight.onEndEdit.AddListener(SetHeight);
        inputDepth.onEndEdit.AddListener(SetDepth);
        inputX.onEndEdit.AddListener(SetX);
        inputY.onEndEdit.AddListener(SetY);
        inputZ.onEndEdit.AddListener(SetZ);
        inputRetreat.onEndEdit.AddListener(SetRetreat);
        inputFootMargin.onEndEdit.AddListener(SetFootMargin);
        btnEditMore.onClick.AddListener(EditMore);
        btnEditHide.onClick.AddListener(EditStructure);
        inputThickness.onEndEdit.AddListener(SetThickness);
        inputOffset.onEndEdit.AddListener(SetOffset);
        // Tilt angle is display-only: it has no listener and is filled by InitSizeValue.
        inputTiltAngle.interactable = false;
        if (btnInfo != null)
        {
            btnInfo.onClick.AddListener(() =>
            {
                // Repeats the IsCanShowInfo test at click time: a component with a non-zero
                // seller_id, for a user whose info is not is_child.
                if (currentBC != null && currentBC.seller_id != 0 && !ConfigDataManger.Instance.userInfoStatus.info.is_child)
                {
                    UIMgr.Instance.Open("ComponentInfoView", obj1 =>
                    {
                        obj1.GetComponent<ComponentInfoView>().Init(currentBC);
                    });
                }
            });
        }
        if (togColorSameDoor != null) togColorSameDoor.onValueChanged.AddListener(SetColorSameDoor);
        if (dpdFixedSize != null)
        {
            dpdFixedSize.onValueChanged.AddListener(FixedSize);
        }
        if (btnDoorSet != null) btnDoorSet.onClick.AddListener(DoorSet);
        if (btnArkSet != null) btnArkSet.onClick.AddListener(ArkSet);
        // The back-board and cover-board buttons get listeners only when their container rect is
        // assigned. The container's visibility is later driven by IsCanSetBackAndCover.
        if (rectBackboardAndCoverBoard != null)
        {
            btnBackBoard.onClick.AddListener(SetBackBoard);
            btnCoverBoard.onClick.AddListener(CoverBoard);
            btnOutsideSkirt?.onClick.AddListener(OutsideSkirt);
        }
        btnPlateEdit?.onClick.AddListener(PlateEdit);
        togCutEdit?.onValueChanged.AddListener(SetCutEdit);
    }
    /// <summary>
    /// Turning the toggle on needs exactly one target. The toggle is shown only for a single 切角
    /// target.
    /// </summary>
    void SetCutEdit(bool isOn)
    {
        if (isOn)
        {
            if (targets.Count != 1) return;
            ComponentBase componentBase = null;
            // The loop does not break, so when several children carry a BooleanRTCtl the last one
            // wins. When none does, null is passed on.
            foreach (var item in targets[0].childMAMs)
            {
                if (item.GetComponent<BooleanRTCtl>() != null)
                {
                    componentBase = item;
                }
            }
            componentEditWindows.Open(componentBase, () =>
            {
                OnChangeInter?.Invoke();
            });
        }
        else
        {
            // Turning the toggle off closes the component edit window. InitInfoValue resets the
            // toggle to off, which reaches this branch when the toggle was on.
            componentEditWindows?.Close();
        }
    }
    /// <summary>
    /// Opens the plate editor for the first target. The model camera, its events, model selection
    /// and the design canvas are all disabled first, and only the confirm callback turns them back
    /// on.
    /// </summary>
    void PlateEdit()
    {
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        UIMgr.Instance.HideAllPage();
        ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(false);
        ModelViewer.ActivateModelViewer.cameraEvents.enabled = false;
        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelSelectType.None);
        UIDesignCtl.Instance.SetCanvasGroupActivate(false);
        UIMgr.Instance.Open("PlateEditorView", obj =>
        {
            // Only the first plate-editable modifier of the first target is edited. If there is
            // none, the callback returns without initialising the view.
            ModelAttrModifier targetMAM = targets[0].GetCanPlateEditor()?.FirstOrDefault();
            if (targetMAM == null)
            {
                return;
            }
            Data.Plate.CPlate cp = targetMAM.GetCPlate();
            // When the modifier has no plate yet, the editor starts from a blank plate sized by
            // FCLComm.GetCPlateSize, with each axis rounded to an int. Otherwise the existing
            // plate is passed in.
            if (cp == null)
            {
                Vector3 cPlateSize = FCLComm.GetCPlateSize(targetMAM, BoardDirection.None, targets[0].componentType);
                obj.GetComponent<PlateEditorView>().Init(Mathf.RoundToInt(cPlateSize.x), Mathf.RoundToInt(cPlateSize.y), Mathf.RoundToInt(cPlateSize.z),
                    (Data.Plate.CPlate _cp) =>
                    {

                    },
                    (Data.Plate.CPlate _cp) =>
                    {
                        // The confirm callback stores the plate on the target, raises
                        // OnChangeInter, re-enters model show and reverses each UI step taken
                        // before the view opened. The first callback is left empty.
                        targets[0].SetCPlate(targetMAM, _cp, true);
                        OnChangeInter?.Invoke();
                        App.Instance.EnterModelShow(true);
                        UIMgr.Instance.ShowTopHide(true);
                        ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                        ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                        ModelViewer.ActivateModelViewer.SetModelSelectType(ModelSelectType.Click);
                        UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                    }, targetMAM.TextrueID
                    );
                return;
            }
            obj.GetComponent<PlateEditorView>().Init(cp,
                (Data.Plate.CPlate _cp) =>
                {

                },
                (Data.Plate.CPlate _cp) =>
                {
                    targets[0].SetCPlate(targetMAM, _cp, true);
                    OnChangeInter?.Invoke();
                    App.Instance.EnterModelShow(true);
                    UIMgr.Instance.ShowTopHide(true);
                    ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                    ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                    ModelViewer.ActivateModelViewer.SetModelSelectType(ModelSelectType.Click);
                    UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                }, targetMAM.TextrueID
                );
        });
    }
    /// <summary>
    /// 获取此柜子的统一门材质ID，0表示没有
    /// </summary>
    public long GetColorSameDoor(ModelGroupCtl target, bool sameDoor)
    {
        if (target != null)
        {
            ModelGroupCtl root = target.GetRootMGC();
            // This local list shadows the targets field, so the search never changes the
            // selection.
            List<ModelGroupCtl> targets = new List<ModelGroupCtl>();
            if (root != null)
            {
                if (sameDoor)
                {
                    targets = root.GetMGCsForChildOnType(ComponentType.平开门, true, false);
                }
                else
                {
                    targets = root.GetMGCsForChildOnType(ComponentType.外框, true, false);
                }
                if (targets.Count > 0)
                {
                    foreach (var t in targets)
                    {//有同门材质
                        foreach (var c in t.childMAMs)
                        {
                            if (c != null)
                            {
                                if (!c.colorSameDoor && c.canChangeTexture && c.TextrueID > 0)
                                {
                                    return c.TextrueID;
                                }
                            }
                        }
                    }
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// arg0 does two jobs: it sets each modifier's colorSameDoor flag, and it picks the source of
    /// the texture. When true, the texture comes from 平开门 groups; when false, from 外框 groups. In
    /// either case every affected modifier is re-textured with the ID found, which may be 0.
    /// </summary>
    void SetColorSameDoor(bool arg0)//设置颜色与门板一致
    {
        // Writing togColorSameDoor.isOn inside InitInfoValue raises onValueChanged, and this guard
        // keeps that write from being applied back to the model.
        if (isSet) return;
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            if (target != null)
            {
                long firstDoorTextureId = GetColorSameDoor(target, arg0);
                // Face-type groups apply the flag to all their child modifiers. Other types are
                // handled only by the 外框 branch below.
                switch (target.componentType)
                {
                    case ComponentType.平开门:
                    case ComponentType.推拉门:
                    case ComponentType.抽面:
                    case ComponentType.平竖:
                        foreach (var item in target.childMAMs)
                        {
                            item.colorSameDoor = arg0;
                            item.InitTexture(firstDoorTextureId);
                        }
                        break;
                    default:

                        break;
                }
                if (target.componentType == ComponentType.外框)
                {
                    // For a 外框 that is not a corner column ark, only its 封板 boards follow the
                    // setting.
                    if (!target.IsCornerColumnArk() && target.boardDic.ContainsKey(BoardDirection.封板) && target.boardDic[BoardDirection.封板] != null)
                    {
                        foreach (var item in target.boardDic[BoardDirection.封板])
                        {
                            item.colorSameDoor = arg0;
                            item.InitTexture(firstDoorTextureId);
                        }
                    }
                }
            }
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }

    /// <summary>
    /// Listeners are told about changes through one of two events. Thickness, foot margin, plate
    /// and cut edits raise OnChangeInter; position, size, corner, colour and board-placement edits
    /// raise OnChangeExter.
    /// </summary>
    public System.Action OnChangeInter;
    public System.Action OnChangeExter;

    /// <summary>
    /// Opens the board window for the first target only, with this panel hidden. The panel is shown
    /// again whatever isAmend reports, and no values are refreshed here.
    /// </summary>
    void ArkSet()
    {
        if (boardInfoWindow != null)
        {
            thisRect.gameObject.SetActive(false);
            boardInfoWindow?.Open(targets[0], (bool isAmend) =>
            {
                thisRect.gameObject.SetActive(true);
            });
        }
    }
    [Header("转角柜信息")]
    public RectTransform rectCornerWindows;
    public InputField inputCornerX;
    public InputField inputCornerZ;
    /// <summary>
    /// Each target clamps the input separately through InputValueRange, between FCLComm.minSize and
    /// 2400, with its current left corner width passed as the fallback. The field ends up showing
    /// the last target's result.
    /// </summary>
    void SetCornerX(string arg0)
    {
        if (isSet) return;
        if (targets == null || targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        foreach (var item in targets)
        {
            int valueNumber = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minSize, 2400, item.GetLeftCornerWidth(), false);
            inputCornerX.text = valueNumber.ToString();
            item.SetLeftCornerWidth(valueNumber);
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }
    /// <summary>
    /// Same as SetCornerX, applied to the right corner width.
    /// </summary>
    void SetCornerZ(string arg0)
    {
        if (isSet) return;
        if (targets == null || targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        foreach (var item in targets)
        {
            int valueNumber = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minSize, 2400, item.GetRightCornerWidth(), false);
            inputCornerZ.text = valueNumber.ToString();
            item.SetRightCornerWidth(valueNumber);
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }
    /// <summary>
    /// Returns the shared left corner width as text, or differentChar at the first mismatch. For
    /// widths 600, 600 the result is "600"; for 600, 600, 450 it is "-". The list must be
    /// non-empty, because num.Value is read at the end.
    /// </summary>
    string GetCornerX(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (num == null)
            {
                num = item.GetLeftCornerWidth();
            }
            else if (num.Value != item.GetLeftCornerWidth())
            {
                return differentChar;
            }
        }
        return num.Value.ToString();
    }

    /// <summary>
    /// Same agreement pattern as GetCornerX, applied to the right corner width.
    /// </summary>
    string GetCornerZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (num == null)
            {
                num = item.GetRightCornerWidth();
            }
            else if (num.Value != item.GetRightCornerWidth())
            {
                return differentChar;
            }
        }
        return num.Value.ToString();
    }
    /// <summary>
    /// Hides or shows the corner row. The corner inputs are filled only when the row is shown.
    /// </summary>
    void SetCornerWindows(bool show, List<ModelGroupCtl> targets)
    {
        rectCornerWindows.gameObject.SetActive(show);
        if (show && targets != null)
        {
            inputCornerX.text = GetCornerX(targets);
            inputCornerZ.text = GetCornerZ(targets);
        }
    }
    /// <summary>
    /// Places each target at local z = (column ark depth − target depth) / 1000. It then shortens
    /// any numbered non-平竖 child of the ark that reaches past that plane. Example: an ark 600 deep
    /// with a target 18 deep puts the target at 582. A child at z 300, depth 300 and pivot z 0 ends
    /// at 600, so regressValue is 18: its thickness becomes 282 and it shifts along its forward
    /// axis.
    /// </summary>
    void SetBackBoard()
    {
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            Vector3 targetPosition = new Vector3(target.GetLocalPositon().x, target.GetLocalPositon().y, (target.GetCoumnArk().zoomThick - target.zoomThick) / 1000f);
            FCLComm.SetModelGroupCtlInfo(target, targetPosition);
            foreach (var doorMGC in target.GetCoumnArk().GetChildsComponent<ModelGroupCtl>(false, true))
            {
                if (doorMGC.componentId > 0 && doorMGC.componentType != ComponentType.平竖)
                {
                    int regressValue = Mathf.RoundToInt(doorMGC.GetLP_Z + doorMGC.zoomThick * (1 - doorMGC.GetLocalPivot().z) - (target.GetCoumnArk().zoomThick - target.zoomThick));
                    if (regressValue > 0)
                    {
                        // The shift is regressValue scaled by (0.5 − centre offset z / thickness)
                        // and divided by 1000, the same scale used for every position in this
                        // class.
                        targetPosition = doorMGC.GetLocalPositon() + doorMGC.transform.forward * regressValue * (0.5f - doorMGC.GetCenterOffset().z / doorMGC.zoomThick) / 1000;
                        FCLComm.SetModelGroupCtlInfo(doorMGC, targetPosition, thick: doorMGC.zoomThick - regressValue);
                    }
                }
            }
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();

    }
    /// <summary>
    /// Moves each target to local z 0, then trims every numbered non-平竖 child of its column ark
    /// whose near side lies inside the target's depth. Example: a target 18 deep and a child at z
    /// 10 with pivot z 0 give regressValue 8, so that child loses 8 of thickness.
    /// </summary>
    void CoverBoard()
    {
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            Vector3 targetPosition = new Vector3(target.GetLocalPositon().x, target.GetLocalPositon().y, 0);
            FCLComm.SetModelGroupCtlInfo(target, targetPosition);
            foreach (var doorMGC in target.GetCoumnArk().GetChildsComponent<ModelGroupCtl>(false, true))
            {
                if (doorMGC.componentId > 0 && doorMGC.componentType != ComponentType.平竖)
                {
                    int regressValue = Mathf.RoundToInt(target.zoomThick - (doorMGC.GetLP_Z + doorMGC.zoomThick * doorMGC.GetLocalPivot().z));
                    if (regressValue > 0)
                    {
                        // The child moves by regressValue scaled by (1 − pivot z) along its
                        // forward axis, divided by 1000.
                        targetPosition = doorMGC.GetLocalPositon() + doorMGC.transform.forward * regressValue * (1 - doorMGC.GetLocalPivot().z) / 1000;
                        FCLComm.SetModelGroupCtlInfo(doorMGC, targetPosition, thick: doorMGC.zoomThick - regressValue);
                    }
                }
            }
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();

    }
    /// <summary>
    /// 外挑脚
    /// </summary>
    void OutsideSkirt()
    {
        if (targets == null || targets.Count < 1)
        {
            return;
        }
        foreach (var target in targets)
        {
            ModelGroupCtl columnArk = target.GetCoumnArk();
            int? footMargin = GetFootMargin(columnArk);
            if (footMargin != null && footMargin.Value > 0)
            {
                // Example: a margin of 100 and a target depth of 18 give the position (0, 0.05,
                // −0.018). The ark's zoomWidth and the margin are passed as the next two size
                // arguments.
                Vector3 targetPosition = new Vector3(0, footMargin.Value / 2f, -target.zoomThick) / 1000;
                FCLComm.SetModelGroupCtlInfo(target, targetPosition, columnArk.zoomWidth, footMargin.Value);
            }
        }
        InitInfoValue(targets, true);
        OnChangeExter?.Invoke();
    }
    /// <summary>
    /// Hands the whole selection to the door cover style window, with this panel hidden until the
    /// window's close callback runs. The third callback is empty.
    /// </summary>
    void DoorSet()
    {
        if (doorCoverStyle != null)
        {
            thisRect.gameObject.SetActive(false);
            doorCoverStyle.Open(targets, (bool isAmend) =>
            {
                thisRect.gameObject.SetActive(true);
            }, () =>
            {
            });
        }
    }
    /// <summary>
    /// Option 0 of the dropdown is the label row that InitInfoValue adds, so option n maps to
    /// fixedSizes[n − 1]. Selecting 0, or an index past the first target's list, does nothing. Each
    /// target then reads its own list; IsCanFixedSize has already required a shared componentId.
    /// </summary>
    void FixedSize(int num)
    {
        if (isSet) return;
        if (targets == null || targets.Count < 1 || num == 0 || num > targets[0].fixedSizes.Count) return;
        foreach (var target in targets)
        {
            Vector3 fixedSize = target.fixedSizes[num - 1];
            target.SetSize(fixedSize);
            // When a 墙体 is resized, each child group gets the wall's new zoomThick as its
            // thickness.
            if (target.componentType == ComponentType.墙体)
            {
                List<ModelGroupCtl> childs = target.GetChildsComponent<ModelGroupCtl>();
                if (childs.Count > 0)
                {
                    foreach (var child in childs)
                    {
                        FCLComm.SetModelGroupCtlInfo(child, thick: target.zoomThick);
                    }
                }
            }
        }
        // Only the size fields are refreshed after a fixed-size pick, not the whole panel.
        InitSizeValue(targets);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }

    /// <summary>
    /// The input is clamped to ±FCLComm.MaxBoardThickness with 0 as the fallback, and may be
    /// negative. On a target with mirrorXValue 1 the value goes to space_Right, otherwise to
    /// space_Left, matching how GetOffset reads it back.
    /// </summary>
    void SetOffset(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        int valueNumber = CommFun.CommFuns.InputValueRange(arg0, -FCLComm.MaxBoardThickness, FCLComm.MaxBoardThickness, 0, true);
        inputOffset.text = valueNumber.ToString();
        foreach (var item in targets)
        {
            List<ModelAttrModifier> modifiers = item.GetTileMAM();
            if (modifiers != null)
            {
                foreach (var modifier in modifiers)
                {
                    if (item.mirrorXValue == 1)
                    {
                        modifier.space_Right = valueNumber;
                    }
                    else
                    {
                        modifier.space_Left = valueNumber;
                    }
                    // OnChangeScale(Vector3.one) makes each modifier re-apply its geometry with
                    // the new spacing.
                    modifier.OnChangeScale(Vector3.one);
                }
            }
        }
    }
    /// <summary>
    /// The input is clamped to 0–600, with the first target's first 底脚板 zoomHigh as the fallback.
    /// That board must exist; IsCanSetFootMargin shows the row only when every target has one.
    /// </summary>
    void SetFootMargin(string arg0)
    {
        if (isSet) return;
        if (targets == null || targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        int valueNumber = CommFun.CommFuns.InputValueRange(arg0, 0, 600, targets[0].boardDic[BoardDirection.底脚板][0].zoomHigh, false);
        inputFootMargin.text = valueNumber.ToString();
        foreach (var target in targets)
        {
            if (target.boardDic.ContainsKey(BoardDirection.底脚板) && target.boardDic[BoardDirection.底脚板].Count > 0)
            {
                // The foot boards get the remainder (realHigh − input) as upper space, and the
                // bottom board gets the opposite amount as lower space. Example: realHigh 100 and
                // input 80 give +20 up and −20 down.
                boardInfoWindow.SetSpaceUp(target.boardDic[BoardDirection.底脚板], target.boardDic[BoardDirection.底脚板][0].realHigh - valueNumber);
                if (target.boardDic.ContainsKey(BoardDirection.底板) && target.boardDic[BoardDirection.底板].Count > 0)
                {
                    KeyValuePair<BoardDirection, List<ModelAttrModifier>> pairInfo = new KeyValuePair<BoardDirection, List<ModelAttrModifier>>(BoardDirection.底板, target.boardDic[BoardDirection.底板]);
                    boardInfoWindow.SetSpaceDown(target.boardDic[BoardDirection.底板]
                        , valueNumber - target.boardDic[BoardDirection.底脚板][0].realHigh);
                    // SetInnerSpace then recalculates the inner space that depends on the moved
                    // bottom board.
                    boardInfoWindow.SetInnerSpace(target, pairInfo);
                }
            }
        }
        OnChangeInter?.Invoke();
    }
    /// <summary>
    /// The input is clamped between the minimum and maximum board thickness, with FCLComm.minSize
    /// as the fallback. It is written to every child modifier of every target, not only to tile
    /// modifiers.
    /// </summary>
    void SetThickness(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        int valueNumber = CommFun.CommFuns.InputValueRange(arg0, FCLComm.MinBoardThickness, FCLComm.MaxBoardThickness, FCLComm.minSize, false);
        inputThickness.text = valueNumber.ToString();
        foreach (var item in targets)
        {
            foreach (var MAM in item.childMAMs)
            {
                MAM.Thickness = valueNumber;
                MAM.OnChangeScale(Vector3.one);
            }
        }
        InitInfoValue(targets, true);
        if (OnChangeInter != null) OnChangeInter.Invoke();
    }

    /// <summary>
    /// Available only when the first target has components that can be hidden. InitInfoValue shows
    /// this button only for a single such target.
    /// </summary>
    void EditStructure()
    {
        if (targets[0].canHideComponents.Count > 0)
        {
            thisRect.gameObject.SetActive(false);
            structureEditWindow.Open(targets[0], (bool isAmend) =>
            {
                thisRect.gameObject.SetActive(true);
            });
        }
    }

    /// <summary>
    /// Opens the editable-info window for the first target, with this panel hidden until it closes.
    /// InitInfoValue shows the button only for a single editable target.
    /// </summary>
    void EditMore()
    {
        if (targets[0].IsEditable)
        {
            gameObject.SetActive(false);
            editableInfoWindow.Open(targets[0], (bool isAmend) =>
            {
                gameObject.SetActive(true);
            });
        }
    }

    /// <summary>
    /// The text goes through float.Parse, which throws on text that is not a number, and is then
    /// rounded up. "12.1" becomes 13 and "−12.9" becomes −12. The result divided by 1000 becomes
    /// local z, while x and y are kept.
    /// </summary>
    void SetZ(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }

        int valueNumber = Mathf.CeilToInt(float.Parse(arg0));
        inputZ.text = valueNumber.ToString();
        foreach (var target in targets)
        {
            Vector3 targetPosition = new Vector3(target.GetLocalPositon().x, target.GetLocalPositon().y, valueNumber / 1000f);
            FCLComm.SetModelGroupCtlInfo(target, targetPosition);
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }

    /// <summary>
    /// Each target with a parent caps the value at one below the parent's depth minus its front
    /// thickness. Example: a depth of 560 and a front of 18 cap the value at 541. valueNumber is
    /// carried from one target to the next, so a value capped for one target stays capped for the
    /// rest.
    /// </summary>
    void SetRetreat(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        int valueNumber = Mathf.CeilToInt(float.Parse(arg0));
        foreach (var item in targets)
        {
            if (item.parentModelGroupCtl != null)
            {
                if (valueNumber >= item.parentModelGroupCtl.zoomThick - item.parentModelGroupCtl.thickness_Front)
                {
                    valueNumber = item.parentModelGroupCtl.zoomThick - item.parentModelGroupCtl.thickness_Front - 1;
                }
            }
            else if (item.parentModelGroupCtl != null && valueNumber >= item.parentModelGroupCtl.zoomThick)
            {
                valueNumber = item.parentModelGroupCtl.zoomThick - 1;
            }
            FCLComm.SetModelGroupCtlInfo(item, retract: valueNumber);
        }
        // The field is written after the loop, so it shows the value used for the last target.
        inputRetreat.text = valueNumber.ToString();
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }

    /// <summary>
    /// Unlike SetX and SetZ, the kept x and z are read straight from thisTran.localPosition rather
    /// than from GetLocalPositon.
    /// </summary>
    void SetY(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }

        int valueNumber = Mathf.CeilToInt(float.Parse(arg0));
        inputY.text = valueNumber.ToString();
        foreach (var item in targets)
        {
            Vector3 targetPosition = new Vector3(item.thisTran.localPosition.x, valueNumber / 1000f, item.thisTran.localPosition.z);
            FCLComm.SetModelGroupCtlInfo(item, targetPosition);
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }

    /// <summary>
    /// Same parse-and-round-up as SetZ, applied to local x.
    /// </summary>
    void SetX(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        int valueNumber = Mathf.CeilToInt(float.Parse(arg0));
        inputX.text = valueNumber.ToString();
        foreach (var item in targets)
        {
            Vector3 targetPosition = new Vector3(valueNumber / 1000f, item.GetLocalPositon().y, item.GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(item, targetPosition);
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }
    /// <summary>
    /// Returns the largest of FCLComm.minValue and each target's minimum depth, so a depth entered
    /// for several targets is raised to the strictest minimum.
    /// </summary>
    int GetMiniZoomThick()
    {
        int maxSize = FCLComm.minValue;
        foreach (var target in targets)
        {
            maxSize = Mathf.Max(maxSize, FCLComm.GetMinimumSize(target).z);
        }
        return maxSize;
    }
    /// <summary>
    /// The text is parsed, rounded up and made positive, then raised to GetMiniZoomThick. "−300"
    /// becomes 300, and becomes 350 if that is the minimum.
    /// </summary>
    void SetDepth(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        int valueNumber = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
        int miniThick = GetMiniZoomThick();
        if (valueNumber < miniThick)
        {
            valueNumber = miniThick;
        }
        inputDepth.text = valueNumber.ToString();
        foreach (var item in targets)
        {
            int thisThick = item.zoomThick;
            // For a corner column ark, the depth changes the right corner width instead of the
            // thickness. The ark then shifts by the full difference from ZoomThick under front
            // lock, by half of it with no lock, and not at all under back lock.
            if (item.IsCornerColumnArk())
            {
                int leftThick = item.ZoomThick;
                int syncRig = valueNumber - leftThick;
                item.SetRightCornerWidth(valueNumber - thisThick);
                // The item's forward axis is expressed in parent space, so adding it to the local
                // position moves along the item's own depth even when it is rotated.
                Vector3 dirVec = item.thisTran.parent.InverseTransformDirection(item.transform.forward);
                if (togFrontLock.isOn)
                {
                    Vector3 targetPosition = item.GetLocalPositon() + dirVec * syncRig / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
                else if (togBackLock.isOn)
                {
                }
                else
                {
                    Vector3 targetPosition = item.GetLocalPositon() + dirVec * syncRig / 2000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
            }
            else
            {
                FCLComm.SetModelGroupCtlInfo(item, thick: valueNumber);
                int thicknessDiffer = valueNumber - thisThick;
                Debug.Log("DepthOffset=" + thicknessDiffer);
                Vector3 dirVec = item.thisTran.parent.InverseTransformDirection(item.transform.forward);
                if (togFrontLock.isOn)
                {

                    // Adds diff·(0.5 − centre offset/depth) along forward. With a zero offset, a
                    // depth change from 500 to 600 shifts the item by 50, which leaves the face on
                    // the −forward side at −250.
                    Vector3 targetPosition = item.GetLocalPositon() + dirVec * thicknessDiffer * (0.5f - item.GetCenterOffset().z / item.zoomThick) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
                else if (togBackLock.isOn)
                {
                    // Moves the other way by diff·(0.5 + offset/depth), which keeps the +forward
                    // face in place.
                    Vector3 targetPosition = item.GetLocalPositon() - dirVec * thicknessDiffer * (0.5f + item.GetCenterOffset().z / item.zoomThick) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
                else
                {
                    // With no lock only the offset term moves the item, so a centred item grows
                    // equally in both directions.
                    Vector3 targetPosition = item.GetLocalPositon() - dirVec * thicknessDiffer * (item.GetCenterOffset().z / item.zoomThick) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
            }
            // Lock scale is visible only for a single target (CanLockScale). rate = new depth /
            // realThick is applied to the real width and height. Example: a real size of
            // 800×2000×500 with a new depth of 600 gives rate 1.2, so width 960 and height 2400.
            // The nested calls return at their own lock block, before refreshing, and this call
            // refreshes once afterwards.
            if (togLockScale.gameObject.activeSelf && togLockScale.isOn)
            {
                if (!setLockScale)
                {
                    setLockScale = true;
                    float lockRate = item.zoomThick * 1f / item.realThick;
                    SetWidth(Mathf.RoundToInt(item.realWidth * lockRate).ToString());
                    SetHeight(Mathf.RoundToInt(item.realHigh * lockRate).ToString());
                    setLockScale = false;
                }
                else
                {
                    return;
                }
            }
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }
    /// <summary>
    /// Same as GetMiniZoomThick, using the x of each minimum size.
    /// </summary>
    int GetMiniZoomWidth()
    {
        int maxSize = FCLComm.minValue;
        foreach (var target in targets)
        {
            maxSize = Mathf.Max(maxSize, FCLComm.GetMinimumSize(target).x);
        }
        return maxSize;
    }
    /// <summary>
    /// Width follows the same steps as SetDepth, using the right axis, the left and right lock
    /// toggles, and the left corner width for corner column arks.
    /// </summary>
    void SetWidth(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        int valueNumber = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
        int miniWidth = GetMiniZoomWidth();
        if (valueNumber < miniWidth)
        {
            valueNumber = miniWidth;
        }
        inputWidth.text = valueNumber.ToString();
        foreach (var item in targets)
        {
            int thisWidth = item.zoomWidth;
            if (item.IsCornerColumnArk())
            {
                int leftWidth = item.ZoomWidth;
                int syncRig = valueNumber - leftWidth;
                // Under left lock a corner ark shifts by the full difference from ZoomWidth, under
                // right lock it stays put, and with no lock it shifts by half.
                item.SetLeftCornerWidth(valueNumber - thisWidth);
                Vector3 dirVec = item.thisTran.parent.InverseTransformDirection(item.transform.right);
                if (togLeftLock.isOn)
                {
                    Vector3 targetPosition = item.GetLocalPositon() + dirVec * syncRig / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
                else if (togRightLock.isOn)
                {
                }
                else
                {
                    Vector3 targetPosition = item.GetLocalPositon() + dirVec * syncRig / 2000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
            }
            else
            {
                FCLComm.SetModelGroupCtlInfo(item, width: valueNumber);
                int widthDiffer = valueNumber - thisWidth;
                Vector3 dirVec = item.thisTran.parent.InverseTransformDirection(item.transform.right);
                if (togLeftLock.isOn)
                {
                    // Adds diff·(0.5 − offset/width) along right, which keeps the left face fixed,
                    // mirroring the right-lock case below.
                    Vector3 targetPosition = item.GetLocalPositon() + dirVec * widthDiffer * (0.5f - item.GetCenterOffset().x / item.zoomWidth) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
                else if (togRightLock.isOn)
                {
                    // Moving the other way by diff·(0.5 + centreOffset/width) keeps the right face still.
                    Vector3 targetPosition = item.GetLocalPositon() - dirVec * widthDiffer * (0.5f + item.GetCenterOffset().x / item.zoomWidth) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
                else
                {
                    Vector3 targetPosition = item.GetLocalPositon() - dirVec * widthDiffer * (item.GetCenterOffset().x / item.zoomWidth) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, targetPosition);
                }
            }
            // Here the rate comes from width: new width / realWidth scales the real height and
            // depth through SetHeight and SetDepth.
            if (togLockScale.gameObject.activeSelf && togLockScale.isOn)
            {
                if (!setLockScale)
                {
                    setLockScale = true;
                    float lockRate = item.zoomWidth * 1f / item.realWidth;
                    SetHeight(Mathf.RoundToInt(item.realHigh * lockRate).ToString());
                    SetDepth(Mathf.RoundToInt(item.realThick * lockRate).ToString());
                    setLockScale = false;
                }
                else
                {
                    return;
                }
            }
        }

        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }
    /// <summary>
    /// Same as GetMiniZoomThick, using the y of each minimum size.
    /// </summary>
    int GetMiniZoomHeight()
    {
        int maxSize = FCLComm.minValue;
        foreach (var target in targets)
        {
            maxSize = Mathf.Max(maxSize, FCLComm.GetMinimumSize(target).y);
        }
        return maxSize;
    }
    /// <summary>
    /// Height has no corner-ark branch. The same parse, round-up and minimum steps apply, and any 0
    /// that reaches the loop is raised to 1.
    /// </summary>
    void SetHeight(string arg0)
    {
        if (isSet) return;
        if (targets.Count == 0 || arg0 == differentChar)
        {
            return;
        }
        int valueNumber = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
        int miniHigh = GetMiniZoomHeight();
        if (valueNumber < miniHigh)
        {
            valueNumber = miniHigh;
        }

        inputHeight.text = valueNumber.ToString();
        foreach (var item in targets)
        {
            int thisHigh = item.zoomHigh;
            if (valueNumber == 0)
            {
                valueNumber = 1;
            }
            FCLComm.SetModelGroupCtlInfo(item, high: valueNumber);
            int heightDiffer = valueNumber - thisHigh;
            Vector3 dirVec = item.thisTran.parent.InverseTransformDirection(item.transform.up);
            // Under up lock the item moves down by diff·(0.5 + offset/height). Example: with a
            // zero offset, 700 → 720 moves it by −10, so the top stays at +350.
            if (togUpLock.isOn)
            {
                Vector3 targetPosition = Vector3.zero;
                targetPosition = item.GetLocalPositon() - dirVec * heightDiffer * (0.5f + item.GetCenterOffset().y / item.zoomHigh) / 1000f;
                FCLComm.SetModelGroupCtlInfo(item, targetPosition);
            }
            else if (togDownLock.isOn)
            {
                Vector3 targetPosition = Vector3.zero;
                targetPosition = item.GetLocalPositon() + dirVec * heightDiffer * (0.5f - item.GetCenterOffset().y / item.zoomHigh) / 1000f;
                FCLComm.SetModelGroupCtlInfo(item, targetPosition);
            }
            else
            {
                Vector3 targetPosition = Vector3.zero;
                targetPosition = item.GetLocalPositon() - dirVec * heightDiffer * (item.GetCenterOffset().y / item.zoomHigh) / 1000f;
                FCLComm.SetModelGroupCtlInfo(item, targetPosition);
            }
            // rate = new height / realHigh scales the real width and depth.
            if (togLockScale.gameObject.activeSelf && togLockScale.isOn)
            {
                if (!setLockScale)
                {
                    setLockScale = true;
                    float lockRate = item.zoomHigh * 1f / item.realHigh;
                    SetWidth(Mathf.RoundToInt(item.realWidth * lockRate).ToString());
                    SetDepth(Mathf.RoundToInt(item.realThick * lockRate).ToString());
                    setLockScale = false;
                }
                else
                {
                    return;
                }
            }
        }
        InitInfoValue(targets, true);
        if (OnChangeExter != null) OnChangeExter.Invoke();
    }
    /// <summary>
    /// Same agreement pattern as GetCornerX, applied to the width. Height and depth below follow it
    /// too.
    /// </summary>
    string GetZoomWidth(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (num == null)
            {
                num = item.ZoomWidth;
            }
            else if (num.Value != item.zoomWidth)
            {
                return differentChar;
            }
        }
        return num.Value.ToString();
    }
    string GetZoomHigh(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (num == null)
            {
                num = item.ZoomHigh;
            }
            else if (num.Value != item.zoomHigh)
            {
                return differentChar;
            }
        }
        return num.Value.ToString();
    }
    string GetZoomThick(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (num == null)
            {
                num = item.ZoomThick;
            }
            else if (num.Value != item.zoomThick)
            {
                return differentChar;
            }
        }
        return num.Value.ToString();
    }
    /// <summary>
    /// Goes through every tile modifier of every target and compares angles after rounding, so 29.6
    /// and 30.4 both count as 30.
    /// </summary>
    string GetTiltAngle(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (var item in _modelGroupCtl)
        {
            List<ModelAttrModifier> modifiers = item.GetTileMAM();
            if (modifiers != null)
            {
                foreach (var modifier in modifiers)
                {
                    if (num == null)
                    {
                        num = Mathf.RoundToInt(modifier.GetTiltAngle());
                    }
                    else if (num.Value != Mathf.RoundToInt(modifier.GetTiltAngle()))
                    {
                        return differentChar;
                    }
                }

            }
        }
        return num.Value.ToString();
    }
    /// <summary>
    /// Compares the board thickness of every non-null tile modifier across all targets.
    /// </summary>
    string GetThickness(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (var item in _modelGroupCtl)
        {
            List<ModelAttrModifier> modifiers = item.GetTileMAM();
            if (modifiers != null)
            {
                foreach (var modifier in modifiers)
                {
                    if (modifier != null)
                    {
                        if (num == null)
                        {
                            num = modifier.GetBoardThickness();
                        }
                        else if (num.Value != modifier.GetBoardThickness())
                        {
                            return differentChar;
                        }
                    }
                }

            }
        }
        return num.Value.ToString();
    }

    /// <summary>
    /// Reads space_Right or space_Left per target according to its mirrorXValue, so mirrored and
    /// unmirrored targets are compared on their own sides.
    /// </summary>
    string GetOffset(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (var item in _modelGroupCtl)
        {
            List<ModelAttrModifier> modifiers = item.GetTileMAM();
            if (modifiers != null)
            {
                foreach (var modifier in modifiers)
                {
                    if (modifier != null && modifier != null)
                    {
                        if (num == null)
                        {
                            if (item.mirrorXValue == 1)
                            {
                                num = modifier.space_Right;
                            }
                            else
                            {
                                num = modifier.space_Left;
                            }
                        }
                        else
                        {
                            if (item.mirrorXValue == 1)
                            {
                                if (num.Value == modifier.space_Right)
                                {
                                    continue;
                                }
                                return differentChar;
                            }
                            else if (num.Value == modifier.space_Left)
                            {
                                continue;
                            }
                            return differentChar;
                        }
                    }
                }

            }
        }
        return num.Value.ToString();
    }
    /// <summary>
    /// Compares the integer local positions that GetLP_X, GetLP_Y and GetLP_Z return. GetY and GetZ
    /// below do the same.
    /// </summary>
    string GetX(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (num == null)
            {
                num = item.GetLP_X;
            }
            else if (num.Value != item.GetLP_X)
            {
                return differentChar;
            }
        }
        return num.Value.ToString();
    }
    string GetY(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (num == null)
            {
                num = item.GetLP_Y;
            }
            else if (num.Value != item.GetLP_Y)
            {
                return differentChar;
            }
        }
        return num.Value.ToString();
    }
    string GetZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (num == null)
            {
                num = item.GetLP_Z;
            }
            else if (num.Value != item.GetLP_Z)
            {
                return differentChar;
            }
        }
        return num.Value.ToString();
    }

    /// <summary>
    /// Only targets that have 底脚板 boards take part, and each is compared on the zoomHigh of its
    /// first such board.
    /// </summary>
    string GetFootMargin(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? num = null;
        foreach (ModelGroupCtl item in _modelGroupCtl)
        {
            if (item.boardDic.ContainsKey(BoardDirection.底脚板) && item.boardDic[BoardDirection.底脚板].Count > 0)
            {
                if (num == null)
                {
                    num = item.boardDic[BoardDirection.底脚板][0].zoomHigh;
                }
                else if (num.Value != item.boardDic[BoardDirection.底脚板][0].zoomHigh)
                {
                    return differentChar;
                }
            }
        }
        return num.Value.ToString();
    }
    /// <summary>
    /// Returns null for anything that is not a column ark, 0 for a column ark without 底脚板 boards,
    /// and otherwise the first such board's zoomHigh.
    /// </summary>
    public int? GetFootMargin(ModelGroupCtl _modelGroupCtl)
    {
        if (_modelGroupCtl.IsColumnArk)
        {
            if (_modelGroupCtl.boardDic.ContainsKey(BoardDirection.底脚板) && _modelGroupCtl.boardDic[BoardDirection.底脚板].Count > 0)
            {
                return _modelGroupCtl.boardDic[BoardDirection.底脚板][0].zoomHigh;
            }
            return 0;
        }
        return null;
    }

    /// <summary>
    /// True while fields are written from code, and every setter returns at once while it is set.
    /// Toggle.isOn and Dropdown.value raise onValueChanged when assigned, so without this flag a
    /// refresh would be applied back to the model.
    /// </summary>
    bool isSet = false;
    /// <summary>
    /// Wraps one group in a list so it takes the same path as a multi-selection.
    /// </summary>
    public void InitInfoValue(ModelGroupCtl _modelGroupCtl, bool activate = true)
    {
        isSet = true;
        List<ModelGroupCtl> _modelGroupCtls = new List<ModelGroupCtl>();
        _modelGroupCtls.Add(_modelGroupCtl);
        InitInfoValue(_modelGroupCtls, activate);
        isSet = false;
    }
    /// <summary>
    /// Width can be edited only when every non-null target either stretches in X or allows width
    /// changes. An empty list gives true. The Y and Z versions below follow the same rule.
    /// </summary>
    bool CanChangedX(List<ModelGroupCtl> _modelGroupCtl)
    {
        foreach (var item in _modelGroupCtl)
        {
            if (item != null)
            {
                if (item.isStretch_X == false && item.canChangedWidth == false)
                {
                    return false;
                }
            }

        }
        return true;
    }
    bool CanChangedY(List<ModelGroupCtl> _modelGroupCtl)
    {
        foreach (var item in _modelGroupCtl)
        {
            if (item != null)
            {
                if (item.isStretch_Y == false && item.canChangedHigh == false)
                {
                    return false;
                }
            }
        }
        return true;
    }
    bool CanChangedZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        foreach (var item in _modelGroupCtl)
        {
            if (item != null)
            {
                if (item.isStretch_Z == false && item.canChangedThick == false)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Any 外框 in the selection makes the size and position fields read-only in InitSizeValue.
    /// </summary>
    bool HaveArk(List<ModelGroupCtl> _modelGroupCtl)
    {
        if (_modelGroupCtl == null) return false;
        if (_modelGroupCtl.Count == 0) return false;
        foreach (var item in _modelGroupCtl)
        {
            if (item.componentType == ComponentType.外框)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The thickness, offset and tilt fields are filled only if they are active in the hierarchy,
    /// so this has to run after InitInfoValue sets their rows' visibility.
    /// </summary>
    void InitSizeValue(List<ModelGroupCtl> _modelGroupCtl, bool activate = true)
    {
        inputWidth.text = GetZoomWidth(_modelGroupCtl);
        inputWidth.interactable = activate && CanChangedX(_modelGroupCtl) && !HaveArk(_modelGroupCtl);
        inputHeight.text = GetZoomHigh(_modelGroupCtl);
        inputHeight.interactable = activate && CanChangedY(_modelGroupCtl) && !HaveArk(_modelGroupCtl);
        inputDepth.text = GetZoomThick(_modelGroupCtl);
        inputDepth.interactable = activate && CanChangedZ(_modelGroupCtl) && !HaveArk(_modelGroupCtl);
        if (inputThickness.gameObject.activeInHierarchy)
        {
            inputThickness.text = GetThickness(_modelGroupCtl);
        }
        if (inputOffset.gameObject.activeInHierarchy)
        {
            inputOffset.text = GetOffset(_modelGroupCtl);
        }
        if (inputTiltAngle.gameObject.activeInHierarchy)
        {
            inputTiltAngle.text = GetTiltAngle(_modelGroupCtl);
        }
        inputX.text = GetX(_modelGroupCtl);
        inputX.interactable = activate && !HaveArk(_modelGroupCtl);
        inputY.text = GetY(_modelGroupCtl);
        inputY.interactable = activate && !HaveArk(_modelGroupCtl);
        inputZ.text = GetZ(_modelGroupCtl);
        inputZ.interactable = activate && !HaveArk(_modelGroupCtl);
    }
    /// <summary>
    /// True only when there is at least one target and every one of them is a corner column ark.
    /// </summary>
    bool ShowCornerWindows(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count == 0) return false;
        foreach (var item in targets)
        {
            if (!item.IsCornerColumnArk()) return false;
        }
        return true;
    }
    /// <summary>
    /// Lock scale is offered only for a single target that stretches on no axis but can change all
    /// three sizes.
    /// </summary>
    bool CanLockScale(List<ModelGroupCtl> modelGroupCtls)
    {
        if (modelGroupCtls == null || modelGroupCtls.Count != 1 || modelGroupCtls[0] == null) return false;
        if (!modelGroupCtls[0].isStretch_X && !modelGroupCtls[0].isStretch_Y && !modelGroupCtls[0].isStretch_Z && modelGroupCtls[0].canChangedHigh
            && modelGroupCtls[0].canChangedWidth && modelGroupCtls[0].canChangedThick)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Main refresh, and also called by setters after they apply a change. An empty list clears the
    /// title, logs an error and returns before targets is replaced. The steps run in order: select
    /// and show the panel, choose visible rows, rebuild layout, then fill size fields last, all
    /// with isSet raised.
    /// </summary>
    public void InitInfoValue(List<ModelGroupCtl> _modelGroupCtl, bool activate = true)
    {
        if (_modelGroupCtl.Count == 0)
        {
            if (titleName != null)
            {
                titleName.text = "";
            }
            Debug.LogError("_modelGroupCtl is Zero!");
            return;
        }
        SetCornerWindows(ShowCornerWindows(_modelGroupCtl), _modelGroupCtl);
        isSet = true;
        if (titleName != null)
        {
            titleName.text = _modelGroupCtl[0].ComponentName;
        }
        targets = _modelGroupCtl;
        gameObject.SetActive(true);
        btnEditMore.interactable = activate;
        btnEditHide.interactable = activate;
        if (btnInfo != null)
        {
            // currentBC is cleared and then set again, if a matching component exists, by
            // IsCanShowInfo. The bool that call returns is not used here.
            currentBC = null;
            IsCanShowInfo(targets);
        }
        togLockScale.transform.parent.gameObject.SetActive(CanLockScale(_modelGroupCtl));
        SetCornerWindows(ShowCornerWindows(_modelGroupCtl), _modelGroupCtl);
        if (dpdFixedSize != null)
        {
            bool canFixed = IsCanFixedSize(targets);
            dpdFixedSize.gameObject.SetActive(canFixed);
            if (canFixed)
            {
                // Option 0 is a label, followed by one "x*y*z" entry per fixed size of the first
                // target, such as "600*720*560". The value is reset to the label while isSet is
                // raised, so it is not applied.
                dpdFixedSize.ClearOptions();
                List<string> options = new List<string>();
                options.Add("可选尺寸:");
                for (int i = 0; i < targets[0].fixedSizes.Count; i++)
                {
                    Vector3 fixedSize = targets[0].fixedSizes[i];
                    options.Add(fixedSize.x + "*" + fixedSize.y + "*" + fixedSize.z);
                }
                dpdFixedSize.AddOptions(options);
                dpdFixedSize.value = 0;
            }
        }
        btnEditMore?.gameObject.SetActive(targets.Count == 1 && targets[0].IsEditable);
        btnEditHide?.gameObject.SetActive(targets.Count == 1 && targets[0].canHideComponents.Count>0);
        inputRetreat.transform.parent.gameObject.SetActive(IsCanSetRetreat(targets));
        btnArkSet?.gameObject.SetActive(targets.Count == 1 && targets[0].IsColumnArk);
        if (IsCanSetFootMargin(targets))
        {
            inputFootMargin.transform.parent.gameObject.SetActive(true);
            inputFootMargin.text = GetFootMargin(targets);
        }
        else
        {
            inputFootMargin.transform.parent.gameObject.SetActive(false);
        }
        // The thickness, tilt and offset rows appear only for a single target that has tile
        // modifiers.
        if (targets.Count == 1 && (targets[0].GetTileMAM() != null))
        {
            inputThickness?.transform.parent.gameObject.SetActive(true);
            inputTiltAngle?.transform.parent.gameObject.SetActive(true);
            inputOffset?.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            inputThickness?.transform.parent.gameObject.SetActive(false);
            inputTiltAngle?.transform.parent.gameObject.SetActive(false);
            inputOffset?.transform.parent.gameObject.SetActive(false);
        }
        if (togColorSameDoor != null)
        {
            IsCanColorSameDoor(targets, (isShow, isOn) =>
            {
                togColorSameDoor.transform.parent.gameObject.SetActive(isShow);
                if (isShow)
                {
                    togColorSameDoor.isOn = isOn.Value;
                }
            });
        }
        if (btnDoorSet != null)
        {
            btnDoorSet.gameObject.SetActive(IsCanSetDoor(targets));
        }
        if (rectBackboardAndCoverBoard != null)
        {
            rectBackboardAndCoverBoard.gameObject.SetActive(IsCanSetBackAndCover(targets));
        }
        btnPlateEdit?.gameObject.SetActive(FCLComm.IsCanPlateEdit(targets));
        // The cut-edit toggle is shown only for a single 切角 target and is reset to off on every
        // refresh. SetCutEdit has no isSet guard, so if the toggle was on, this closes the
        // component edit window.
        togCutEdit?.transform.gameObject.SetActive(_modelGroupCtl.Count == 1 && _modelGroupCtl[0].componentType == ComponentType.切角);
        if (togCutEdit != null)
        {
            togCutEdit.isOn = false;
        }
        // The retreat field is filled from the same local-Z value that inputZ shows.
        inputRetreat.text = GetZ(_modelGroupCtl);
        inputRetreat.interactable = activate;
        // The layout is rebuilt at once so the content height reflects the rows just shown or
        // hidden. The panel height is then content + 70, capped at 565: content of 420 gives 490,
        // and 600 gives 565.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        thisRect.sizeDelta = new Vector2(thisRect.rect.width, Mathf.Min(scrollRect.content.rect.height + 70, 565f));
        InitSizeValue(_modelGroupCtl, activate);
        isSet = false;
    }
    /// <summary>
    /// True only when every target is a 横板 stretching in Y, a 竖板 stretching in X, or a 平竖
    /// stretching in Z.
    /// </summary>
    bool IsCanAmendThickness(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (!((item.componentType == ComponentType.横板 && item.isStretch_Y) || (item.componentType == ComponentType.竖板 && item.isStretch_X) || (item.componentType == ComponentType.平竖 && item.isStretch_Z)))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The first 平竖 target decides the result: the toggle is shown and set to its first child
    /// modifier's colorSameDoor. With no such target the row is hidden and null is passed. That
    /// target's childMAMs must be non-empty.
    /// </summary>
    void IsCanColorSameDoor(List<ModelGroupCtl> targets, System.Action<bool, bool?> CallBack)
    {
        if (targets == null || targets.Count < 1)
        {
            CallBack.Invoke(false, null);
            return;
        }
        foreach (var item in targets)
        {
            if (item.componentType == ComponentType.平竖 && item.childMAMs[0] != null)
            {
                CallBack.Invoke(true, item.childMAMs[0].colorSameDoor);
                return;
            }
        }
        CallBack.Invoke(false, null);
    }
    /// <summary>
    /// Back-board and cover-board actions are offered only when every target is a 平竖.
    /// </summary>
    bool IsCanSetBackAndCover(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (item.componentType != ComponentType.平竖)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Door settings are offered only when every target is a 平开门 or a 抽面.
    /// </summary>
    bool IsCanSetDoor(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (item.componentType != ComponentType.平开门 && item.componentType != ComponentType.抽面)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Needs all targets to share one positive componentId. currentBC is kept even when the result
    /// is false because of seller_id or is_child, which is why the click handler checks again.
    /// </summary>
    bool IsCanShowInfo(List<ModelGroupCtl> targets)
    {
        if (targets.Count < 1)
        {
            return false;
        }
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
        else
        {
            if (currentBC.seller_id != 0)
            {
                if (ConfigDataManger.Instance.userInfoStatus.info.is_child)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

    }
    /// <summary>
    /// Retreat is offered only when no target is a column ark.
    /// </summary>
    bool IsCanSetRetreat(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (item.IsColumnArk)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Foot margin is offered only when every target has at least one 底脚板 board.
    /// </summary>
    bool IsCanSetFootMargin(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (!(item.boardDic.ContainsKey(BoardDirection.底脚板) && item.boardDic[BoardDirection.底脚板].Count >= 1))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Fixed sizes are offered only when every target has a non-empty fixedSizes list and the same
    /// componentId as the first target.
    /// </summary>
    bool IsCanFixedSize(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 0)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (item.fixedSizes.Count == 0 || item.componentId != targets[0].componentId)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// True only when every target is a 横梁 or a 柱子.
    /// </summary>
    bool IsCanCutFoot(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 0)
        {
            return false;
        }
        foreach (var item in targets)
        {
            if (item.componentType != ComponentType.横梁 && item.componentType != ComponentType.柱子)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Shows the panel and closes the side windows. Field values come only from InitInfoValue.
    /// </summary>
    public void Open()
    {
        gameObject.SetActive(true);
        boardInfoWindow.Close();
        editableInfoWindow.Close();
        structureEditWindow.Close();
        if (doorCoverStyle != null)
        {
            doorCoverStyle.Close();
        }
    }

    /// <summary>
    /// Closes every side window, including the component edit window, before hiding the panel.
    /// </summary>
    public void Close()
    {
        boardInfoWindow?.Close();
        editableInfoWindow?.Close();
        structureEditWindow?.Close();
        componentEditWindows?.Close();
        if (doorCoverStyle != null)
        {
            doorCoverStyle.Close();
        }
        gameObject.SetActive(false);
    }
}
