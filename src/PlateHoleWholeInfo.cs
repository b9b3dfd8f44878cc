/*
 * Edits one selected PlateHoleWhole2D through a panel. Show stores the object, fills the input
 * fields from its data and then rebinds every listener. Each edit is parsed, clamped and passed
 * out through the public Action fields, and the panel writes to the object only through
 * SetCanCtrlAnchor. Two toggles switch between an anchor sub-panel and an array sub-panel, and at
 * most one is on at a time; their state lives in b_show_anchor and b_show_array. Callbacks from
 * the array sub-panel are passed outward, and its confirm and close also turn the array toggle
 * off.
 */
using DrawObjs;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlateHoleWholeInfo : UIChooseInfoBase
{
    [SerializeField]
    CanvasGroup canvasGroup;
    [SerializeField]
    Toggle tog_show_group;
    [SerializeField]
    Toggle tog_show_array_group;

    [SerializeField]
    UIPlateArrayInfo array_info;
    
    [SerializeField]
    UIAnchorGroup anchor_group;
    [SerializeField]
    UILineGroup linegroup;

    [SerializeField]
    InputField input_posx;
    [SerializeField]
    InputField input_posy;
    [SerializeField]
    InputField input_length;
    [SerializeField]
    InputField input_width;
    [SerializeField]
    InputField input_angel;
    [SerializeField]
    InputField input_jx_o;
    [SerializeField]
    InputField input_jx_num;
    [SerializeField]
    InputField input_zdbx_num;

    [SerializeField]
    InputField input_anchor_x;
    [SerializeField]
    InputField input_anchor_y;

    [SerializeField]
    GameObject obj_par_zdbx;
    [SerializeField]
    GameObject obj_par_ellipse;
    [SerializeField]
    GameObject obj_par_jx;

    /// <summary>
    /// BLX and BLY receive the anchor as a ratio from 0 to 1, converted from the percent typed in
    /// the field; for example, "50" becomes 0.5f.
    /// </summary>
    public Action<float> ActionOnChangeHoleWholeBLX;
    public Action<float> ActionOnChangeHoleWholeBLY;

    /// <summary>
    /// PosX and PosY receive whole numbers: the parsed value is clamped to ±5000 and rounded, then
    /// passed as a float.
    /// </summary>
    public Action<float> ActionOnChangeHoleWholePosX;
    public Action<float> ActionOnChangeHoleWholePosY;
    public Action<int> ActionOnChangeHoleWholeLength;
    public Action<int> ActionOnChangeHoleWholeWidth;
    public Action<int> ActionOnChangeHoleWholeAngel;
    public Action<int> ActionOnChangeHoleWholeJX_O;
    public Action<int> ActionOnChangeHoleWholeJX_ZDBX_Num;
    public Action<Data.Common.EnumLineType> ActionOnChangeHoleWholeLineType;
    /// <summary>
    /// Receives the (x, y) ratio pair for the preset picked in anchor_group.
    /// </summary>
    public Action<float,float> ActionOnChangeHoleWholeAnchor;


    /// <summary>
    /// ActionRectArray and ActionRingArray fire when the array sub-panel confirms, and the panel
    /// then closes it; the ...Change variants below fire on each live edit and leave the panel
    /// open.
    /// </summary>
    public Action<int,int,int,int,int> ActionRectArray;
    public Action<int,int,int> ActionRingArray;
    public Action ActionClose;

    public Action<int, int, int, int, int> ActionRectArrayChange;
    public Action<int, int, int> ActionRingArrayChange;
    /// <summary>
    /// Keeps the two toggles mutually exclusive. Turning one on sets the other off, which runs the
    /// other listener with false if it was on, and both listeners end in InitSubPlaneShowHide.
    /// Turning a toggle off leaves the other alone, so both can be off.
    /// </summary>
    private void Awake()
    {
        tog_show_group.onValueChanged.AddListener((b) =>
        {
            b_show_anchor = b;
            if (b)
            {
                tog_show_array_group.isOn = !b;
            }
            InitSubPlaneShowHide();
        });
        tog_show_array_group.onValueChanged.AddListener((b) =>
        {
            b_show_array = b;
            if (b)
            {
                tog_show_group.isOn = !b;
            }
            InitSubPlaneShowHide();
        });
    }
    /// <summary>
    /// Hides through the CanvasGroup rather than deactivating, so the GameObject and its listeners
    /// stay alive.
    /// </summary>
    public void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;

    }
    void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    PlateHoleWhole2D _data;
    /// <summary>
    /// _data must be stored before Init, because every Init step reads it. Its data must not be
    /// null, because InitUIPos reads it directly.
    /// </summary>
    public void Show(PlateHoleWhole2D _data)
    {
        Show();
        this._data = _data;
        Init();
    }
    /// <summary>
    /// ActionClose can fire more than once in this call. Turning off a toggle that was on runs its
    /// listener, and InitSubPlaneShowHide fires ActionClose again while the array toggle is off.
    /// </summary>
    public void HideOnChooseNull()
    {
        if (ActionClose != null) { ActionClose(); }
        tog_show_group.isOn = false;
        tog_show_array_group.isOn = false;
        array_info.HideOnChooseNull();
    }
    void Init()
    {
        InitUI();
    }
    /// <summary>
    /// ClearEvent runs first because AddListener appends, so repeated Show calls would otherwise
    /// stack duplicate handlers. InitSubPlaneShowHide runs after InitEvent so that array_info
    /// already has its callbacks when it is initialised.
    /// </summary>
    void InitUI()
    {
        ClearEvent();
        InitBaseUI();
        InitUIAnchor();
        InitLineUI();
        InitUIPos();
        InitEvent();
        InitSubPlaneShowHide();
        InitSize();
    }
    void InitBaseUI()
    {
        if(_data == null||_data.data == null)
        {
            return;
        }
        // Anchors are stored as ratios and shown as whole percents; for example, 0.5 is shown as
        // "50".
        input_anchor_x.text = (_data.data.x_anchor * 100).ToString("f0");
        input_anchor_y.text = (_data.data.y_anchor * 100).ToString("f0");
    }
    /// <summary>
    /// Uses a strict tolerance of 0.01: 0.495 matches 0.5, but 0.49 does not, because the
    /// difference of 0.01 is not less than 0.01.
    /// </summary>
    bool CheckQE(float f1,float f2)
    {
        if(Mathf.Abs(f1-f2) < 0.01f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Maps the anchor pair to one of the nine presets, and the first match wins. A pair typed
    /// through the percent fields, such as (0.3, 0.7), matches none and selects none.
    /// </summary>
    void InitUIAnchor()
    {
        if(_data == null||_data.data == null)
        {
            return;
        }
        float x = _data.data.x_anchor;
        float y = _data.data.y_anchor;

        if (CheckQE(x, 0) && CheckQE(y, 0))
        {
            anchor_group.Init(AnchorGroupType.leftdown);
            return;
        }
        if (CheckQE(x, 0.5f) && CheckQE(y, 0))
        {
            anchor_group.Init(AnchorGroupType.downcenter);
            return;
        }
        if (CheckQE(x, 1) && CheckQE(y, 0))
        {
            anchor_group.Init(AnchorGroupType.rightdown);
            return;
        }
        if (CheckQE(x, 1) && CheckQE(y, 0.5f))
        {
            anchor_group.Init(AnchorGroupType.rightcenter);
            return;
        }
        if (CheckQE(x, 1) && CheckQE(y, 1))
        {
            anchor_group.Init(AnchorGroupType.rightup);
            return;
        }
        if (CheckQE(x, 0.5f) && CheckQE(y, 1))
        {
            anchor_group.Init(AnchorGroupType.upcenter);
            return;
        }
        if (CheckQE(x, 0) && CheckQE(y, 1))
        {
            anchor_group.Init(AnchorGroupType.leftup);
            return;
        }
        if (CheckQE(x, 00) && CheckQE(y, 0.5f))
        {
            anchor_group.Init(AnchorGroupType.leftcenter);
            return;
        }
        if (CheckQE(x, 0.5f) && CheckQE(y, 0.5f))
        {
            anchor_group.Init(AnchorGroupType.center);
            return;
        }
        anchor_group.Init(AnchorGroupType.none);
    }
    /// <summary>
    /// These flags are set only by the toggle listeners, so they carry over from one Show call to
    /// the next.
    /// </summary>
    bool b_show_anchor;
    bool b_show_array;
    /// <summary>
    /// Applies both flags: it activates the anchor group and lets the object control its anchor,
    /// and it activates array_info and initialises it from zhenlie when that exists. Whenever the
    /// array flag is off, ActionClose fires, and that includes every Show call.
    /// </summary>
    void InitSubPlaneShowHide()
    {
        anchor_group.gameObject.SetActive(b_show_anchor);
        if(_data != null) { _data.SetCanCtrlAnchor(b_show_anchor); }

        array_info.gameObject.SetActive(b_show_array);
        if (b_show_array)
        {
            if (_data != null&&_data.data != null)
            {
                if(_data.data.zhenlie != null)
                {
                    array_info.Init(_data.data.zhenlie);
                    return;
                }
            }
        }
        else
        {
            if (ActionClose != null) { ActionClose(); }
        }
    }

    /// <summary>
    /// Turns off all three parameter rows; InitLineUI then turns on only the row that matches the
    /// line's subclass.
    /// </summary>
    void HideLineObjs()
    {
        obj_par_zdbx.gameObject.SetActive(false);
        obj_par_ellipse.gameObject.SetActive(false);
        obj_par_jx.gameObject.SetActive(false);
    }
    void InitUIPos()
    {
        input_posx.text = _data.data.posx.ToString("f0");
        input_posy.text = _data.data.posy.ToString("f0");
    }
    /// <summary>
    /// Leaves every parameter row hidden when any nested level or the line is null. An ellipse
    /// shows no extra row.
    /// </summary>
    void InitLineUI()
    {
        HideLineObjs();
        if(_data == null ||_data.data == null ||_data.data.data == null)
        {
            return;
        }
            
        LineClose line = _data.data.line;
        if(line == null)
        {
            return;
        }
        // The line type is stored as a number in the nested data and is cast to the enum here.
        Data.Common.EnumLineType t = (Data.Common.EnumLineType)_data.data.data.t;
        linegroup.Init(t);
        input_length.text = line.length.ToString();
        input_width.text = line.width.ToString();
        input_angel.text = line.angle.ToString();

        // The is check comes before as, so t_z cannot be null inside this branch.
        if (line is LineCloseRect)
        {
            LineCloseRect t_z = line as LineCloseRect;
            obj_par_zdbx.gameObject.SetActive(true);
            if(t_z != null)
            {
                input_zdbx_num.text = t_z.n.ToString();
            }
        }
        else if (line is LineCloseEllipse)
        {

        }
        else if(line is LineCloseWJX)
        {
            LineCloseWJX t_jx = line as LineCloseWJX;
            obj_par_jx.gameObject.SetActive(true);
            if(t_jx != null)
            {
                input_jx_o.text = t_jx.o.ToString();
                input_jx_num.text = t_jx.n.ToString();
            }
        }
    }
    void InitEvent()
    {
        // These delegates are assigned with =, so each one replaces the previous handler, while
        // the input listeners below are appended.
        linegroup.ActionOnChangeType = FunActionOnChangeLineType;
        anchor_group.ActionOnChangeType = FunActionOnChangeTypeAnchor;

        array_info.ActionRectArray = FunActionRectArray;
        array_info.ActionRingArray = FunActionRingArray;
        array_info.ActionClose = FunActionClose;

        array_info.ActionRectArrayChange = FunActionRectArrayChange;
        array_info.ActionRingArrayChange = FunActionRingArrayChange;

        input_posx.onEndEdit.AddListener(OnEndEditPosX);
        input_posy.onEndEdit.AddListener(OnEndEditPosY);
        input_length.onEndEdit.AddListener(OnEndEditLength);
        input_width.onEndEdit.AddListener(OnEndEditWidth);
        input_angel.onEndEdit.AddListener(OnEndEditAngle);
        input_jx_o.onEndEdit.AddListener(OnEndEditJX_O);
        input_jx_num.onEndEdit.AddListener(OnEndEditJX_ZDBX_Num);
        // The star and polygon count fields share one handler and one action; only one of those
        // rows is visible at a time.
        input_zdbx_num.onEndEdit.AddListener(OnEndEditJX_ZDBX_Num);

        input_anchor_x.onEndEdit.AddListener(OnEndEditAnchorXBL);
        input_anchor_y.onEndEdit.AddListener(OnEndEditAnchorYBL);
    }
    void ClearEvent()
    {
        linegroup.ActionOnChangeType = null;
        anchor_group.ActionOnChangeType = null;

        array_info.ActionRectArray = null;
        array_info.ActionRingArray = null;
        array_info.ActionClose = null;

        array_info.ActionRectArrayChange = null;
        array_info.ActionRingArrayChange = null;


        input_posx.onEndEdit.RemoveAllListeners();
        input_posy.onEndEdit.RemoveAllListeners();
        input_length.onEndEdit.RemoveAllListeners();
        input_width.onEndEdit.RemoveAllListeners();
        input_angel.onEndEdit.RemoveAllListeners();
        input_jx_o.onEndEdit.RemoveAllListeners();
        input_jx_num.onEndEdit.RemoveAllListeners();
        input_zdbx_num.onEndEdit.RemoveAllListeners();

        input_posy.onEndEdit.RemoveAllListeners();
        input_anchor_x.onEndEdit.RemoveAllListeners();
        input_anchor_y.onEndEdit.RemoveAllListeners();
    }
    /// <summary>
    /// Turns a preset into its (x, y) ratio; for example, rightcenter becomes (1, 0.5). none sends
    /// nothing.
    /// </summary>
    void FunActionOnChangeTypeAnchor(AnchorGroupType t)
    {
        switch(t)
        {
            case AnchorGroupType.none:
                break;
            case AnchorGroupType.leftup:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(0f,1f);
                }
                break;
            case AnchorGroupType.upcenter:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(0.5f, 1f);
                }
                break;
            case AnchorGroupType.rightup:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(1f, 1f);
                }
                break;
            case AnchorGroupType.rightcenter:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(1f, 0.5f);
                }
                break;
            case AnchorGroupType.rightdown:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(1f, 0f);
                }
                break;
            case AnchorGroupType.downcenter:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(0.5f, 0f);
                }
                break;
            case AnchorGroupType.leftdown:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(0f, 0f);
                }
                break;
            case AnchorGroupType.leftcenter:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(0f, 0.5f);
                }
                break;
            case AnchorGroupType.center:
                if (ActionOnChangeHoleWholeAnchor != null)
                {
                    ActionOnChangeHoleWholeAnchor(0.5f, 0.5f);
                }
                break;
        }
    }
    void FunActionOnChangeLineType(Data.Common.EnumLineType t)
    {
        if (ActionOnChangeHoleWholeLineType != null)
        {
            ActionOnChangeHoleWholeLineType(t);
        }
    }
    /// <summary>
    /// Turning the toggle off first runs its listener, which fires ActionClose through
    /// InitSubPlaneShowHide if it was on. The array is then forwarded and ActionClose fires again.
    /// </summary>
    void FunActionRectArray(int mirror,int lie,int hang,int lie_magin,int hang_magin)
    {
        tog_show_array_group.isOn = false;
        if (ActionRectArray != null)
        {
            ActionRectArray(mirror,lie,hang,lie_magin,hang_magin);
        }
        if (ActionClose != null)
        {
            ActionClose();
        }
    }
    void FunActionRingArray(int mirror,int r,int n)
    {
        tog_show_array_group.isOn = false;
        if (ActionRingArray != null)
        {
            ActionRingArray(mirror,r,n);
        }
        if (ActionClose != null)
        {
            ActionClose();
        }
    }
    void FunActionClose()
    {
        tog_show_array_group.isOn = false;
        if (ActionClose != null)
        {
            ActionClose();
        }
    }
    /// <summary>
    /// Live edits are passed straight on and leave the toggles untouched, so the sub-panel stays
    /// open.
    /// </summary>
    void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        if (ActionRectArrayChange != null)
        {
            ActionRectArrayChange(mirror, lie, hang, lie_magin, hang_magin);
        }
    }
    void FunActionRingArrayChange(int mirror, int r, int n)
    {
        if (ActionRingArrayChange != null)
        {
            ActionRingArrayChange(mirror, r, n);
        }
    }
    /// <summary>
    /// The text goes by ref through StringHelper.SubString with 5 and is then parsed. Unparsable
    /// text sends nothing, and the field keeps what was typed. For example, 7000 becomes 5000 and
    /// 12.6 is rounded to 13.
    /// </summary>
    void OnEndEditPosX(string s)
    {
        StringHelper.SubString(ref s, 5);
        float f = 0;
        if (!float.TryParse(s, out f))
        {
            return;
        }
        if (f < -5000f)
        {
            f = -5000f;
        }
        if (f > 5000f)
        {
            f = 5000f;
        }
        if (ActionOnChangeHoleWholePosX != null)
        {
            ActionOnChangeHoleWholePosX(Mathf.RoundToInt(f));
        }
    }
    void OnEndEditPosY(string s)
    {
        StringHelper.SubString(ref s, 5);
        float f = 0;
        if (!float.TryParse(s, out f))
        {
            return;
        }
        if (f < -5000f)
        {
            f = -5000f;
        }
        if (f > 5000f)
        {
            f = 5000f;
        }
        if (ActionOnChangeHoleWholePosY != null)
        {
            ActionOnChangeHoleWholePosY(Mathf.RoundToInt(f));
        }
    }
    /// <summary>
    /// The sign is dropped and the value is clamped to 10–10000; for example, "-3" becomes 3 and
    /// then 10.
    /// </summary>
    void OnEndEditLength(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);
        if(i < 10)
        {
            i = 10;
        }
        if (i > 10000)
        {
            i = 10000;
        }
        if(ActionOnChangeHoleWholeLength != null)
        {
            ActionOnChangeHoleWholeLength(i);
        }
    }
    void OnEndEditWidth(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);
        if (i < 10)
        {
            i = 10;
        }
        if (i > 10000)
        {
            i = 10000;
        }
        if (ActionOnChangeHoleWholeWidth != null)
        {
            ActionOnChangeHoleWholeWidth(i);
        }
    }
    /// <summary>
    /// The angle is not clamped, so any integer that parses is passed on.
    /// </summary>
    void OnEndEditAngle(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        if (ActionOnChangeHoleWholeAngel != null)
        {
            ActionOnChangeHoleWholeAngel(i);
        }
    }
    /// <summary>
    /// The sign is dropped and the value is clamped to 5–10000.
    /// </summary>
    void OnEndEditJX_O(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);
        if (i < 5)
        {
            i = 5;
        }
        if (i > 10000)
        {
            i = 10000;
        }
        if (ActionOnChangeHoleWholeJX_O != null)
        {
            ActionOnChangeHoleWholeJX_O(i);
        }
    }
    /// <summary>
    /// The sign is dropped and the count is clamped to 3–20; for example, "25" becomes 20 and "-2"
    /// becomes 3.
    /// </summary>
    void OnEndEditJX_ZDBX_Num(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);
        if (i < 3)
        {
            i = 3;
        }
        if (i > 20)
        {
            i = 20;
        }
        if (ActionOnChangeHoleWholeJX_ZDBX_Num != null)
        {
            ActionOnChangeHoleWholeJX_ZDBX_Num(i);
        }
    }
    /// <summary>
    /// Takes a percent, drops its sign, caps it at 100 and sends it as a ratio; for example, "150"
    /// becomes 1.0 and "-25" becomes 0.25.
    /// </summary>
    void OnEndEditAnchorXBL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);
        if (i > 100)
        {
            i = 100;
        }
        if(ActionOnChangeHoleWholeBLX != null)
        {
            ActionOnChangeHoleWholeBLX(i*0.01f);
        }
    }
    void OnEndEditAnchorYBL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);
        if (i > 100)
        {
            i = 100;
        }
        if (ActionOnChangeHoleWholeBLY != null)
        {
            ActionOnChangeHoleWholeBLY(i * 0.01f);
        }
    }
}
