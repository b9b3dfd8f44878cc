/*
 * Shows the size and local position of the currently selected sliding-door model groups in input
 * fields, and writes user edits back to them. InitInfoValue stores the selection in targets and
 * fills every field, showing "-" wherever the selected items disagree. Each edit handler follows
 * the same path: parse the text, clamp it, apply it to each target through
 * FCLComm.SetModelGroupCtlInfo, call SetMoveAndZoom, refill the fields with InitInfoValue, and
 * usually record an undo step. The shared slidingDoorDesignView.isSet flag is raised around every
 * text write made by code, so value-changed handlers ignore those writes. Size edits also shift
 * position according to the lock toggles, and the percentage buttons open PercentageView to place
 * a single child inside its parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//管理信息窗口显示的类，拥有各种模块窗口
public class ModelInfoWindow_SlidingDoor : MonoBehaviour
{
    /// <summary>
    /// Besides SetMoveAndZoom and RecordUndo, this view owns the isSet flag. Every handler returns
    /// early while it is true, and this class sets it around each write to an input's text so that
    /// the write does not re-enter a handler.
    /// </summary>
    public SlidingDoorDesignView slidingDoorDesignView;

    /// <summary>
    /// The current selection, replaced by InitInfoValue. Every edit is applied to each entry, while
    /// the percentage buttons act only when there is exactly one entry.
    /// </summary>
    [SerializeField] private List<ModelGroupCtl> targets = new List<ModelGroupCtl>();
    //名称
    public Text titleName;

    [Header("左边锁和框宽")]
    public Toggle togLeftLock;
    public InputField inputWidth;

    [Header("右边锁")]
    public Toggle togRightLock;

    [Header("上面锁")]
    public Toggle togUpLock;
    public InputField inputHeight;

    [Header("下面锁")]
    public Toggle togDownLock;

    [Header("前边锁")]
    public Toggle togFrontLock;
    public InputField inputDepth;

    [Header("后边锁")]
    public Toggle togBackLock;

    [Header("比例按钮")]
    public Button btnPerX;


    public InputField inputX;

    [Header("比例按钮")]
    public Button btnPerY;


    public InputField inputY;

    [Header("比例按钮")]
    public Button btnPerZ;


    public InputField inputZ;
    
    public InputField inputRetreat;
    /// <summary>
    /// Shown when the selected items have different values. The handlers treat it as "no change",
    /// so committing a mixed field leaves the models untouched.
    /// </summary>
    private const string differentChar = "-";

    private void Awake()
    {
        // Size fields react only on end of edit, so a size changes once per commit. The X/Y/Z
        // fields also listen to onValueChanged, so position moves live while the user types.
        inputWidth.onEndEdit.AddListener(SetWidth);
        inputHeight.onEndEdit.AddListener(SetHeight);
        inputDepth.onEndEdit.AddListener(SetDepth);

        inputX.onEndEdit.AddListener(SetX);
        inputX.onValueChanged.AddListener(SetXChanged);

        inputY.onEndEdit.AddListener(SetY);
        inputY.onValueChanged.AddListener(SetYChanged);

        inputZ.onEndEdit.AddListener(SetZ);
        inputZ.onValueChanged.AddListener(SetZChanged);

        inputRetreat.onEndEdit.AddListener(SetRetreat);
        // The null-conditional calls let these buttons be left unassigned. The buttons stay hidden
        // until InitInfoValue decides which one applies to the selection.
        btnPerX?.onClick.AddListener(SetPerX);
        btnPerY?.onClick.AddListener(SetPerY);
        btnPerZ?.onClick.AddListener(SetPerZ);
        btnPerX?.gameObject.SetActive(false);
        btnPerY?.gameObject.SetActive(false);
        btnPerZ?.gameObject.SetActive(false);
    }

    private void SetPerZ()
    {
        // The same single-child-with-component-parent test that InitInfoValue uses to show the
        // buttons.
        if (targets.Count == 1 && targets[0].parentModelGroupCtl != null && targets[0].parentModelGroupCtl.componentId > 0)
        {
            // Converts the child's local Z into a percentage of the parent's room depth. The
            // offset is measured from the parent's back frame thickness after shifting by the
            // centre offset and half the zoomed thickness, then rounded up.
            int per = Mathf.CeilToInt((targets[0].GetLP.z + targets[0].parentModelGroupCtl.GetCenterOffset().z +
                                 targets[0].parentModelGroupCtl.zoomThick / 2f -
                                 targets[0].parentModelGroupCtl.thickness_Back) * 100 / targets[0].parentModelGroupCtl.GetRoomSize().z);
            UIMgr.Instance.Open("PercentageView", false, (obj) =>
            {
                PercentageView percentageView = obj.GetComponent<PercentageView>();
                percentageView.SetInit(per, (value) =>
                {
                    // This is the inverse of the percentage formula. Writing inputZ.text fires
                    // onValueChanged, so SetZChanged moves the model live while the slider is
                    // dragged.
                    int depthInt = Mathf.RoundToInt((value / 100) * targets[0].parentModelGroupCtl.GetRoomSize().z +
                                  targets[0].parentModelGroupCtl.thickness_Back -
                                  targets[0].parentModelGroupCtl.GetCenterOffset().z -
                                  targets[0].parentModelGroupCtl.zoomThick / 2f);
                    inputZ.text = depthInt.ToString();
                }, (valueEnd) =>
                {
                    // When the drag ends, onEndEdit is invoked by hand so that SetZ runs and
                    // records a single undo step for the whole drag.
                    inputZ.onEndEdit.Invoke(inputZ.text);
                });
            });
        }
    }

    private void SetPerY()
    {
        if (targets.Count == 1 && targets[0].parentModelGroupCtl != null && targets[0].parentModelGroupCtl.componentId > 0)
        {
            // Same percentage conversion as for Z, using height, the bottom thickness and room
            // height.
            int per = Mathf.CeilToInt((targets[0].GetLP.y + targets[0].parentModelGroupCtl.GetCenterOffset().y +
                                 targets[0].parentModelGroupCtl.zoomHigh / 2f -
                                 targets[0].parentModelGroupCtl.thickness_Down) * 100 / targets[0].parentModelGroupCtl.GetRoomSize().y);
            UIMgr.Instance.Open("PercentageView", false, (obj) =>
            {
                PercentageView percentageView = obj.GetComponent<PercentageView>();
                percentageView.SetInit(per, (value) =>
                {
                    Debug.Log("valueY=" + value);
                    // Inverse conversion. Setting inputY.text triggers SetYChanged for a live
                    // move.
                    int heightInt = Mathf.RoundToInt((value / 100) * targets[0].parentModelGroupCtl.GetRoomSize().y +
                                  targets[0].parentModelGroupCtl.thickness_Down -
                                  targets[0].parentModelGroupCtl.GetCenterOffset().y -
                                  targets[0].parentModelGroupCtl.zoomHigh / 2f);
                    inputY.text = heightInt.ToString();
                }, (valueEnd) =>
                {
                    inputY.onEndEdit.Invoke(inputY.text);
                });
            });
        }
    }

    private void SetPerX()
    {
        if (targets.Count == 1 && targets[0].parentModelGroupCtl != null && targets[0].parentModelGroupCtl.componentId > 0)
        {
            // Worked example: with local x 100, centre offset 0, zoomWidth 20, thickness_Left 10
            // and room width 1000, (100 + 0 + 10 - 10) * 100 / 1000 gives 10 percent.
            int per = Mathf.CeilToInt((targets[0].GetLP.x + targets[0].parentModelGroupCtl.GetCenterOffset().x +
                                 targets[0].parentModelGroupCtl.zoomWidth / 2f -
                                 targets[0].parentModelGroupCtl.thickness_Left) * 100f / targets[0].parentModelGroupCtl.GetRoomSize().x);
            UIMgr.Instance.Open("PercentageView", false, (obj) =>
            {
                PercentageView percentageView = obj.GetComponent<PercentageView>();
                percentageView.SetInit(per, (value) =>
                {
                    // Round trip of the example: 10 / 100 * 1000 + 10 - 0 - 10 gives 100, which is
                    // back to the original local x.
                    int widthInt = Mathf.RoundToInt((value / 100) * targets[0].parentModelGroupCtl.GetRoomSize().x +
                                  targets[0].parentModelGroupCtl.thickness_Left -
                                  targets[0].parentModelGroupCtl.GetCenterOffset().x -
                                  targets[0].parentModelGroupCtl.zoomWidth / 2f);
                    inputX.text = widthInt.ToString();
                }, (valueEnd) =>
                {
                    inputX.onEndEdit.Invoke(inputX.text);
                });
            });
        }
    }

    void SetRetreat(string arg0)
    {
        // Ignores writes made while isSet is raised and does nothing when there is no selection.
        if (slidingDoorDesignView.isSet || targets.Count == 0) return;
        if(arg0 ==differentChar)return;
        // Rounds up, so "12.1" becomes 13.
        int inputThick = Mathf.CeilToInt(float.Parse(arg0)) ;
        foreach (var target in targets)
        {
            if (target.parentModelGroupCtl != null)
            {
                // Keeps the value below the parent's zoomed thickness minus its front frame. For
                // example, a limit of 600 - 18 = 582 turns an input of 600 into 581. inputThick is
                // never raised again, so with several targets, later ones receive the smallest
                // clamp reached so far.
                if(inputThick >= target.parentModelGroupCtl.zoomThick - target.parentModelGroupCtl.thickness_Front)
                {
                    inputThick = target.parentModelGroupCtl.zoomThick - target.parentModelGroupCtl.thickness_Front - 1;
                }
            }
            else
            {
                if (inputThick >= target.zoomThick)
                {
                    inputThick = target.zoomThick - 1;
                }
            }
            // The clamped value is passed as the sixth argument, and the four nulls leave the
            // other settings unchanged.
            FCLComm.SetModelGroupCtlInfo(target, null, null, null, null, inputThick);
        }
        // Shows the clamped value without re-entering the handlers.
        slidingDoorDesignView.isSet = true;
        inputRetreat.text = inputThick.ToString();
        slidingDoorDesignView.isSet = false;
        slidingDoorDesignView.SetMoveAndZoom();
        InitInfoValue(targets);
        slidingDoorDesignView.RecordUndo();
    }

    void SetZChanged(string arg0)
    {
        if (slidingDoorDesignView.isSet || targets.Count == 0) return;
        // Empty text is skipped because it appears while the user is clearing the field and
        // float.Parse would throw on it.
        if(arg0 ==differentChar || string.IsNullOrEmpty(arg0))return;
        int ZPos = Mathf.CeilToInt(float.Parse(arg0)) ;
        // Replaces the typed text with the rounded-up integer. The isSet guard stops that write
        // from calling this method again.
        slidingDoorDesignView.isSet = true;
        inputZ.text = ZPos.ToString();
        slidingDoorDesignView.isSet = false;
        foreach (var target in targets)
        {
            Vector3 _pos = new Vector3(target.GetLocalPositon().x,
                target.GetLocalPositon().y,
                ZPos / 1000.0f);
            FCLComm.SetModelGroupCtlInfo(target, _pos, isLocal: true);
        }
        // InitInfoValue afterwards rewrites all fields from the models, so any adjustment made by
        // SetModelGroupCtlInfo becomes visible.
        slidingDoorDesignView.SetMoveAndZoom();
        InitInfoValue(targets);
    }

    void SetZ(string arg0)
    {
        // The live handler has usually applied this value already. Committing re-applies it, which
        // changes nothing, and then records one undo step.
        SetZChanged(arg0);
        slidingDoorDesignView.RecordUndo();
    }

    void SetYChanged(string arg0)
    {
        if (slidingDoorDesignView.isSet || targets.Count == 0) return;
        if(arg0 ==differentChar || string.IsNullOrEmpty(arg0))return;
        int YPos = Mathf.CeilToInt(float.Parse(arg0)) ;
        slidingDoorDesignView.isSet = true;
        inputY.text = YPos.ToString();
        slidingDoorDesignView.isSet = false;
        foreach (var target in targets)
        {
            // Keeps X and Z, reading them directly from thisTran.localPosition.
            Vector3 _pos = new Vector3(target.thisTran.localPosition.x,
                YPos / 1000.0f,
                target.thisTran.localPosition.z);
            FCLComm.SetModelGroupCtlInfo(target, _pos, isLocal: true);
        }
        slidingDoorDesignView.SetMoveAndZoom();
        InitInfoValue(targets);
    }

    void SetY(string arg0)
    {
        SetYChanged(arg0);
        slidingDoorDesignView.RecordUndo();
    }

    void SetXChanged(string arg0)
    {
        if (slidingDoorDesignView.isSet || targets.Count == 0) return;
        if(arg0 ==differentChar || string.IsNullOrEmpty(arg0))return;
        int XPos = Mathf.CeilToInt(float.Parse(arg0)) ;
        slidingDoorDesignView.isSet = true;
        inputX.text = XPos.ToString();
        slidingDoorDesignView.isSet = false;
        foreach (var target in targets)
        {
            Vector3 _pos = new Vector3(XPos / 1000.0f,
                target.GetLocalPositon().y,
                target.GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(target, _pos, isLocal: true);
        }
        slidingDoorDesignView.SetMoveAndZoom();
        InitInfoValue(targets);
    }

    void SetX(string arg0)
    {
        SetXChanged(arg0);
        slidingDoorDesignView.RecordUndo();
    }

    void SetDepth(string arg0)
    {
        if (slidingDoorDesignView.isSet || targets.Count == 0) return;
        if(arg0 ==differentChar)return;
        foreach (var target in targets)
        {
            // The old thickness is captured before the resize so that the change in size (diffOff)
            // can be computed.
            int tempthick = target.zoomThick;
            // Negative input is made positive and 0 becomes 1, so a thickness is at least 1. For
            // example, "-50" becomes 50.
            int inputThick = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0))) ;
            if (inputThick == 0)
            {
                inputThick = 1;
            }
            slidingDoorDesignView.isSet = true;
            // Shows the normalised value, inside the guard.
            inputDepth.text = inputThick.ToString();
            slidingDoorDesignView.isSet = false;
            FCLComm.SetModelGroupCtlInfo(target, thick: inputThick);

            int diffOff = inputThick - tempthick;//负数往小值移动,正数往大值移动   如果为4 说明是两侧都会移动2毫米，也就是对应1  如果为1 说明是两侧都会移动0.5毫米，也就是对应0.5
            Debug.Log("DepthOffset=" + diffOff);
            // The lock toggles are checked in order, so with both on, the front lock wins over the
            // back lock.
            if (togFrontLock.isOn)
            {
                //另一侧像0侧移动
                Vector3 posV3 = Vector3.zero;
                // With centre offset 0 and thickness going from 400 to 404, the position moves by
                // 4 * 0.5 / 1000 = 0.002 along forward. A non-zero centre offset changes that
                // fraction.
                posV3 = target.GetLocalPositon() + Vector3.forward * diffOff * (0.5f - (target.GetCenterOffset().z / target.zoomThick)) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
            else if (togBackLock.isOn)
            {
                Vector3 posV3 = Vector3.zero;
                // The mirror of the front lock. With offset 0 the position moves by -diffOff / 2
                // thousandths.
                posV3 = target.GetLocalPositon() - Vector3.forward * diffOff * (0.5f + (target.GetCenterOffset().z / target.zoomThick)) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
            else
            {
                Vector3 posV3 = Vector3.zero;
                // With no lock and centre offset 0 the position does not move, so the size grows
                // around the pivot. Only an offset pivot causes a shift.
                posV3 = target.GetLocalPositon() - Vector3.forward * diffOff * ((target.GetCenterOffset().z / target.zoomThick)) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
        }
        slidingDoorDesignView.SetMoveAndZoom();
        InitInfoValue(targets);
        slidingDoorDesignView.RecordUndo();
    }

    void SetHeight(string arg0)
    {
        if (slidingDoorDesignView.isSet || targets.Count == 0) return;
        if(arg0 ==differentChar)return;
        foreach (var target in targets)
        {
            int templeftwidth = target.zoomHigh;
            // This local is named inputWidth but holds the height. It hides the field of the same
            // name, which is why the text is written to inputHeight.
            int inputWidth = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0))) ;
            if (inputWidth == 0)
            {
                inputWidth = 1;
            }
            slidingDoorDesignView.isSet = true;
            inputHeight.text = inputWidth.ToString();
            slidingDoorDesignView.isSet = false;
            FCLComm.SetModelGroupCtlInfo(target, high: inputWidth);

            int diffOff = inputWidth - templeftwidth;
            // Up lock is checked before down lock. The up branch subtracts and the down branch
            // adds, which is the reverse of the sign pattern used in the depth and width branches.
            if (togUpLock.isOn)
            {
                //下面像上面移动
                Vector3 posV3 = Vector3.zero;
                posV3 = target.GetLocalPositon() - Vector3.up * diffOff * ((0.5f + (target.GetCenterOffset().y / target.zoomHigh))) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
            else if (togDownLock.isOn)
            {
                Vector3 posV3 = Vector3.zero;
                posV3 = target.GetLocalPositon() + Vector3.up * diffOff * ((0.5f - (target.GetCenterOffset().y / target.zoomHigh))) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
            else
            {
                Vector3 posV3 = Vector3.zero;
                posV3 = target.GetLocalPositon() - Vector3.up * diffOff * ((target.GetCenterOffset().y / target.zoomHigh)) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
        }
        slidingDoorDesignView.SetMoveAndZoom();
        InitInfoValue(targets);
        slidingDoorDesignView.RecordUndo();
    }

    void SetWidth(string arg0)
    {
        if (slidingDoorDesignView.isSet || targets.Count == 0) return;
        if(arg0 ==differentChar)return;
        foreach (var target in targets)
        {
            int templeftwidth = target.zoomWidth;
            int inputWidth = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0))) ;
            if (inputWidth == 0)
            {
                inputWidth = 1;
            }
            slidingDoorDesignView.isSet = true;
            // The local inputWidth hides the field, so "this." is needed to reach the InputField.
            this.inputWidth.text = inputWidth.ToString();
            slidingDoorDesignView.isSet = false;
            FCLComm.SetModelGroupCtlInfo(target, width: inputWidth);

            int diffOff = inputWidth - templeftwidth;
            // Left lock wins over right lock when both are on. With centre offset 0, the left lock
            // shifts +diffOff / 2 and the right lock -diffOff / 2 thousandths.
            if (togLeftLock.isOn)
            {
                //右边像左边移动
                Vector3 posV3 = Vector3.zero;
                posV3 = target.GetLocalPositon() + Vector3.right * diffOff * (0.5f - (target.GetCenterOffset().x / target.zoomWidth)) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
            else if (togRightLock.isOn)
            {
                Vector3 posV3 = Vector3.zero;
                posV3 = target.GetLocalPositon() - Vector3.right * diffOff * (0.5f + (target.GetCenterOffset().x / target.zoomWidth)) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
            else
            {
                Vector3 posV3 = Vector3.zero;
                posV3 = target.GetLocalPositon() - Vector3.right * diffOff * ((target.GetCenterOffset().x / target.zoomWidth)) * 1f / 1000f;
                FCLComm.SetModelGroupCtlInfo(target, posV3, isLocal: true);
            }
        }
        slidingDoorDesignView.SetMoveAndZoom();
        InitInfoValue(targets);
        slidingDoorDesignView.RecordUndo();
    }

    /// <summary>
    /// Returns the shared value as text, or "-" as soon as one item differs; for example, widths
    /// 600, 600, 800 give "-". The list must not be empty, because value.Value would then throw;
    /// InitInfoValue checks the count before calling.
    /// </summary>
    string GetZoomWidth(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? value = null;
        foreach (var target in _modelGroupCtl)
        {
            if (!value.HasValue)
            {
                value = target.zoomWidth;
            }
            else
            {
                if (value.Value != target.zoomWidth)
                {
                    return differentChar;
                }
            }
        }
        return value.Value.ToString();
    }

    string GetZoomHigh(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? value = null;
        foreach (var target in _modelGroupCtl)
        {
            if (!value.HasValue)
            {
                value = target.zoomHigh;
            }
            else
            {
                if (value.Value != target.zoomHigh)
                {
                    return differentChar;
                }
            }
        }
        return value.Value.ToString();
    }

    string GetZoomThick(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? value = null;
        foreach (var target in _modelGroupCtl)
        {
            if (!value.HasValue)
            {
                value = target.zoomThick;
            }
            else
            {
                if (value.Value != target.zoomThick)
                {
                    return differentChar;
                }
            }
        }
        return value.Value.ToString();
    }

    /// <summary>
    /// Compares the integer GetLP_X values, so positions that differ only below that precision
    /// count as equal.
    /// </summary>
    string GetX(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? value = null;
        foreach (var target in _modelGroupCtl)
        {
            if (!value.HasValue)
            {
                value = target.GetLP_X;
            }
            else
            {
                if (value.Value != target.GetLP_X)
                {
                    return differentChar;
                }
            }
        }
        return value.Value.ToString();
    }

    string GetY(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? value = null;
        foreach (var target in _modelGroupCtl)
        {
            if (!value.HasValue)
            {
                value = target.GetLP_Y;
            }
            else
            {
                if (value.Value != target.GetLP_Y)
                {
                    return differentChar;
                }
            }
        }
        return value.Value.ToString();
    }

    string GetZ(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? value = null;
        foreach (var target in _modelGroupCtl)
        {
            if (!value.HasValue)
            {
                value = target.GetLP_Z;
            }
            else
            {
                if (value.Value != target.GetLP_Z)
                {
                    return differentChar;
                }
            }
        }
        return value.Value.ToString();
    }
    /// <summary>
    /// 初始化信息文本的值
    /// </summary>
    public void InitInfoValue(ModelGroupCtl _modelGroupCtl, bool activate = true)
    {
        // Wraps a single model in a new list, so targets then holds that list.
        List<ModelGroupCtl> datas = new List<ModelGroupCtl>();
        datas.Add(_modelGroupCtl);
        InitInfoValue(datas, activate);
    }
    /// <summary>
    /// 初始化信息文本的值
    /// </summary>
    public void InitInfoValue(List<ModelGroupCtl> _modelGroupCtl, bool activate = true)
    {
        // An empty list clears the title, logs, and returns without changing targets or the
        // fields.
        if (_modelGroupCtl.Count == 0)
        {
            if (titleName != null)
            {
                titleName.text = "";
            }

            Debug.LogError("_modelGroupCtl is Zero!");
            return;
        }
        if (titleName != null)
        {
            titleName.text = _modelGroupCtl[0].ComponentName;
        }

        // Keeps the caller's list object itself, not a copy, so later changes to that list also
        // change what the handlers edit.
        targets = _modelGroupCtl;
        if (targets.Count == 1 && targets[0].parentModelGroupCtl != null && targets[0].parentModelGroupCtl.componentId > 0)
        {
            // Only a single child of a component parent gets a percentage button. ComponentType.竖条
            // gets X, ComponentType.横条 gets Y, and Z is always hidden.
            btnPerX?.gameObject.SetActive(targets[0].componentType == ModelClass.ComponentType.竖条);
            btnPerY?.gameObject.SetActive(targets[0].componentType == ModelClass.ComponentType.横条);
            btnPerZ?.gameObject.SetActive(false);
        }
        else
        {
            btnPerX?.gameObject.SetActive(false);
            btnPerY?.gameObject.SetActive(false);
            btnPerZ?.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);

        // Raised for the whole refill, because each text write fires onValueChanged, and the X/Y/Z
        // handlers would otherwise move the models and call this method again.
        slidingDoorDesignView.isSet = true;
        inputWidth.text = GetZoomWidth(_modelGroupCtl);
        // Only the first item's stretch flags decide whether the size fields are editable for the
        // whole selection.
        inputWidth.interactable = activate && _modelGroupCtl[0].isStretch_X;

        inputHeight.text = GetZoomHigh(_modelGroupCtl);
        inputHeight.interactable = activate && _modelGroupCtl[0].isStretch_Y;

        inputDepth.text = GetZoomThick(_modelGroupCtl);
        inputDepth.interactable = activate && _modelGroupCtl[0].isStretch_Z;

        inputX.text = GetX(_modelGroupCtl);
        inputX.interactable = activate;

        inputY.text = GetY(_modelGroupCtl);
        inputY.interactable = activate;

        inputZ.text = GetZ(_modelGroupCtl);
        inputZ.interactable = activate;
        // The retreat row is hidden when GetCoumnArk returns the item itself.
        if (targets[0].GetCoumnArk()==targets[0])
        {
            inputRetreat.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            inputRetreat.transform.parent.gameObject.SetActive(true);
        }
        
        // The retreat field shows the same value as the Z field.
        inputRetreat.text = GetZ(_modelGroupCtl);
        inputRetreat.interactable = activate;
        
        slidingDoorDesignView.isSet = false;
    }
    public void Open()
    {
        // Open and Close only toggle visibility and leave targets and the field contents as they
        // were.
        gameObject.SetActive(true);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
