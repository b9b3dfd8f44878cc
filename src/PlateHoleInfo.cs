/*
 * Drives the property panel for one selected plate hole: Show(PlateHole2D) makes the panel
 * visible, stores the hole and rebuilds every row, input and sub-panel from the hole's data. Edits
 * typed into the panel are not applied to the data here; they are parsed, clamped and forwarded
 * through the public Action callbacks. Each rebuild clears all listeners and sub-panel delegates,
 * fills the inputs, rewires them, then applies sub-panel visibility, so repeated Show calls do not
 * stack handlers. Three toggles, wired once in Awake, keep at most one of the pivot, anchor and
 * array sub-panels open. Their flags also tell the hole whether its pivot and anchor may be
 * controlled.
 */
using UnityEngine;
using UnityEngine.UI;
using DrawObjs;
using Data;
using Data.Common;

/// <summary>
/// Inherits UIChooseInfoBase, which supplies the InitSize call made at the end of each rebuild.
/// </summary>
public class PlateHoleInfo : UIChooseInfoBase
{
    /// <summary>
    /// Receive anchor start and end ratios in the 0 to 1 range; the inputs show them as percent, so
    /// typing 25 invokes the callback with 0.25.
    /// </summary>
    public System.Action<float> ActionOnChangeHoleStartX;
    public System.Action<float> ActionOnChangeHoleEndX;
    public System.Action<float> ActionOnChangeHoleStartY;
    public System.Action<float> ActionOnChangeHoleEndY;

    /// <summary>
    /// Receive position, size and edge offsets in the units the inputs show, after clamping by the
    /// OnEndEdit handlers: position and edges to -5000..5000, length and width to 10..10000.
    /// </summary>
    public System.Action<float> ActionOnChangeHolePosX;
    public System.Action<float> ActionOnChangeHolePosY;
    public System.Action<float> ActionOnChangeHoleLength;
    public System.Action<float> ActionOnChangeHoleWidth;
    public System.Action<float> ActionOnChangeHoleTop;
    public System.Action<float> ActionOnChangeHoleBottom;
    public System.Action<float> ActionOnChangeHoleLeft;
    public System.Action<float> ActionOnChangeHoleRight;

    public System.Action<float> ActionOnChangeHolePivotX;
    public System.Action<float> ActionOnChangeHolePivotY;

    /// <summary>
    /// The type callback is handed straight to the chamfering group in InitEvent; the integer ones
    /// fire from the chamfer parameter inputs after a successful int parse.
    /// </summary>
    public System.Action<Data.Common.ChamferingType> ActionOnChangeHoleChamferingType;
    public System.Action<int> ActionOnChangeHoleChamferingArcR;
    public System.Action<int> ActionOnChangeHoleChamferingArcNum;
    public System.Action<int> ActionOnChangeHoleChamferingUnArcR;
    public System.Action<int> ActionOnChangeHoleChamferingUnArcNum;
    public System.Action<int> ActionOnChangeHoleChamferingCutPL;
    public System.Action<int> ActionOnChangeHoleChamferingCutNL;
    public System.Action<int> ActionOnChangeHoleChamferingOrthogonalPL;
    public System.Action<int> ActionOnChangeHoleChamferingOrthogonalNL;

    /// <summary>
    /// ActionOnChangeAnchor carries x start, x end, y start, y end as ratios;
    /// ActionOnChangePointAnchor carries a pivot x, y pair.
    /// </summary>
    public System.Action<float, float, float, float> ActionOnChangeAnchor;
    public System.Action<float, float> ActionOnChangePointAnchor;

    /// <summary>
    /// ActionRectArray and ActionRingArray fire after the array toggle is switched off, the Change
    /// pair pass straight through from the array panel, and ActionClose fires whenever the array
    /// sub-panel is found closed.
    /// </summary>
    public System.Action<int, int, int, int, int> ActionRectArray;
    public System.Action<int, int, int> ActionRingArray;
    public System.Action ActionClose;
    public System.Action<int, int, int, int, int> ActionRectArrayChange;
    public System.Action<int, int, int> ActionRingArrayChange;

    /// <summary>
    /// Used by Show and Hide to change visibility without deactivating the GameObject.
    /// </summary>
    [SerializeField] private CanvasGroup canvasGroup;

    /// <summary>
    /// Mutually exclusive toggles for the pivot, anchor and array sub-panels; their states are
    /// mirrored in the b_show flags.
    /// </summary>
    [SerializeField] private Toggle tog_show_point_group;
    [SerializeField] private Toggle tog_show_group;
    [SerializeField] private Toggle tog_show_array_group;

    /// <summary>
    /// Sub-panels whose callbacks are cleared and reassigned on each Show by ClearEvent and
    /// InitEvent.
    /// </summary>
    [SerializeField] private UIPlateArrayInfo array_info;
    [SerializeField] private UIAnchorPointGroup point_anchor_group;
    [SerializeField] private UIAnchorGroup anchor_group;
    [SerializeField] private UIChamferingGroup uIChamferingGroup;

    /// <summary>
    /// Rows for position, size and edge offsets; InitBaseUI activates only the subset that fits the
    /// hole's anchor layout.
    /// </summary>
    [SerializeField] private GameObject obj_posx;
    [SerializeField] private GameObject obj_posy;
    [SerializeField] private GameObject obj_length;
    [SerializeField] private GameObject obj_width;
    [SerializeField] private GameObject obj_top;
    [SerializeField] private GameObject obj_bottom;
    [SerializeField] private GameObject obj_left;
    [SerializeField] private GameObject obj_right;
    [SerializeField] private InputField input_posx;
    [SerializeField] private InputField input_posy;
    [SerializeField] private InputField input_length;
    [SerializeField] private InputField input_width;
    [SerializeField] private InputField input_top;
    [SerializeField] private InputField input_bottom;
    [SerializeField] private InputField input_left;
    [SerializeField] private InputField input_right;

    /// <summary>
    /// Rows for the anchor start and end ratios, shown in every layout InitBaseUI chooses.
    /// </summary>
    [SerializeField] private GameObject obj_start_x;
    [SerializeField] private GameObject obj_end_x;
    [SerializeField] private GameObject obj_start_y;
    [SerializeField] private GameObject obj_end_y;
    [SerializeField] private InputField input_start_x;
    [SerializeField] private InputField input_end_x;
    [SerializeField] private InputField input_start_y;
    [SerializeField] private InputField input_end_y;


    /// <summary>
    /// List and title appear when the hole can be chamfered, plus at most one parameter row for the
    /// first point's chamfer type.
    /// </summary>
    [SerializeField] private GameObject obj_cham_pam_arc;
    [SerializeField] private GameObject obj_cham_pam_un_arc;
    [SerializeField] private GameObject obj_cham_pam_cut;
    [SerializeField] private GameObject obj_cham_pam_orthogonal;
    [SerializeField] private GameObject obj_cham_pam_list;
    [SerializeField] private GameObject obj_cham_pam_title;
    [SerializeField] private InputField input_arc_r;
    [SerializeField] private InputField input_arc_num;
    [SerializeField] private InputField input_un_arc_r;
    [SerializeField] private InputField input_un_arc_num;
    [SerializeField] private InputField input_cut_pl;
    [SerializeField] private InputField input_cut_nl;
    [SerializeField] private InputField input_orthogonal_pl;
    [SerializeField] private InputField input_orthogonal_nl;

    /// <summary>
    /// The hole being edited; null until Show is first called, so each Init step that reads it
    /// checks for null first.
    /// </summary>
    private PlateHole2D _data;

    /// <summary>
    /// Mirror the three toggles and are read by InitSubPlaneShowHide; each listener sets its own
    /// flag before switching the other toggles.
    /// </summary>
    private bool b_show_point_anchor = false;
    private bool b_show_anchor = false;
    private bool b_show_array = false;

    /// <summary>
    /// Wires the toggles once for the component's lifetime. Setting isOn on another toggle fires
    /// its onValueChanged when the value changes, so switching one on turns the others off through
    /// their own listeners, each clearing its flag and rerunning InitSubPlaneShowHide before the
    /// first listener reruns it with the final state.
    /// </summary>
    private void Awake()
    {
        tog_show_point_group.onValueChanged.AddListener((b) =>
        {
            b_show_point_anchor = b;
            // Only the on transition enforces exclusivity; switching a toggle off leaves the
            // others alone. Because the flag was set first, the nested calls triggered here
            // already see it as true.
            if (b)
            {
                tog_show_group.isOn = !b;
                tog_show_array_group.isOn = !b;
            }
            InitSubPlaneShowHide();
        });
        tog_show_group.onValueChanged.AddListener((b) =>
        {
            b_show_anchor = b;
            if (b)
            {
                tog_show_point_group.isOn = !b;
                tog_show_array_group.isOn = !b;
            }
            InitSubPlaneShowHide();
        });
        tog_show_array_group.onValueChanged.AddListener((b) =>
        {
            b_show_array = b;
            if (b)
            {
                tog_show_point_group.isOn = !b;
                tog_show_group.isOn = !b;
            }
            InitSubPlaneShowHide();
        });
    }
    /// <summary>
    /// The GameObject stays active, so Awake's listeners and the stored hole survive; the panel
    /// just becomes invisible and stops taking pointer input.
    /// </summary>
    public void Hide()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
    }
    /// <summary>
    /// Visibility half of Show(PlateHole2D); it runs before the data is stored and the UI rebuilt.
    /// </summary>
    private void Show()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }
    /// <summary>
    /// Can be called again with another hole while visible; each call rebuilds the whole panel from
    /// that hole.
    /// </summary>
    public void Show(PlateHole2D _data)
    {
        Show();
        this._data = _data;
        Init();
    }
    /// <summary>
    /// Used when nothing is chosen. ActionClose fires first; then each toggle that was on is
    /// switched off, its listener reruns InitSubPlaneShowHide, and with the array flag off that
    /// invokes ActionClose again, so ActionClose handlers must tolerate repeated calls.
    /// </summary>
    public void HideOnChooseNull()
    {
        ActionClose?.Invoke();
        tog_show_group.isOn = false;
        tog_show_point_group.isOn = false;
        tog_show_array_group.isOn = false;
        array_info.HideOnChooseNull();
    }
    private void Init()
    {
        InitUI();
    }
    /// <summary>
    /// ClearEvent must run before InitEvent, because UnityEvent.AddListener keeps earlier listeners
    /// and a second Show would otherwise fire each callback twice per edit. Inputs are filled while
    /// their listeners are removed, so filling never echoes values back out.
    /// </summary>
    private void InitUI()
    {
        ClearEvent();
        InitBaseUI();
        InitUIAnchorPoint();
        InitUIAnchor();
        InitChamferingUI();
        InitEvent();
        // Runs after the rows are rebuilt so an array panel whose toggle is already on is
        // reinitialised with the new hole's array data.
        InitSubPlaneShowHide();
        InitSize();
    }
    /// <summary>
    /// Clears every position and ratio row so InitBaseUI can then show just the subset for the
    /// current layout.
    /// </summary>
    private void HideAll()
    {
        obj_start_x.SetActive(false);
        obj_end_x.SetActive(false);
        obj_start_y.SetActive(false);
        obj_end_y.SetActive(false);

        obj_posx.SetActive(false);
        obj_posy.SetActive(false);
        obj_length.SetActive(false);
        obj_width.SetActive(false);
        obj_top.SetActive(false);
        obj_bottom.SetActive(false);
        obj_left.SetActive(false);
        obj_right.SetActive(false);
    }
    /// <summary>
    /// Each axis is judged alone: equal start and end x shows position x and length, unequal shows
    /// left and right; equal y shows position y and width, unequal shows top and bottom. The four
    /// percent ratio rows appear in all four combinations, and numbers are rounded to whole values
    /// by the f0 format.
    /// </summary>
    private void InitBaseUI()
    {
        if (_data == null || _data.data == null) { return; }
        HideAll();

        // These use exact equality, whereas InitUIAnchor's preset matching goes through the 0.01
        // tolerance of CheckQE.
        bool b_start_end_xeq = _data.data.blx_start == _data.data.blx_end;
        bool b_start_end_yeq = _data.data.bly_start == _data.data.bly_end;

        // Both axes fixed: ratios, both positions and both sizes, with no edge offsets.
        if (b_start_end_xeq && b_start_end_yeq)
        {
            obj_start_x.SetActive(true);
            obj_end_x.SetActive(true);
            obj_start_y.SetActive(true);
            obj_end_y.SetActive(true);
            obj_posx.SetActive(true);
            obj_posy.SetActive(true);
            obj_length.SetActive(true);
            obj_width.SetActive(true);

            // Multiplying by 100 gives the percent the ratio handlers expect back, e.g. 0.5 shows
            // 50 and typing 50 later sends 0.5; 0.333 shows 33.
            input_start_x.text = (_data.data.blx_start * 100f).ToString("f0");
            input_end_x.text = (_data.data.blx_end * 100f).ToString("f0");
            input_start_y.text = (_data.data.bly_start * 100f).ToString("f0");
            input_end_y.text = (_data.data.bly_end * 100f).ToString("f0");

            input_posx.text = _data.data.posx.ToString("f0");
            input_posy.text = _data.data.posy.ToString("f0");
            input_length.text = _data.data.length.ToString("f0");
            input_width.text = _data.data.width.ToString("f0");
        }
        else if (b_start_end_xeq)
        {
            obj_start_x.SetActive(true);
            obj_end_x.SetActive(true);
            obj_start_y.SetActive(true);
            obj_end_y.SetActive(true);

            obj_posx.SetActive(true);
            obj_length.SetActive(true);
            obj_top.SetActive(true);
            obj_bottom.SetActive(true);

            input_start_x.text = (_data.data.blx_start * 100f).ToString("f0");
            input_end_x.text = (_data.data.blx_end * 100f).ToString("f0");
            input_start_y.text = (_data.data.bly_start * 100f).ToString("f0");
            input_end_y.text = (_data.data.bly_end * 100f).ToString("f0");

            input_posx.text = _data.data.posx.ToString("f0");
            input_length.text = _data.data.length.ToString("f0");
            input_top.text = _data.data.top.ToString("f0");
            input_bottom.text = _data.data.bottom.ToString("f0");
        }
        else if (b_start_end_yeq)
        {
            obj_start_x.SetActive(true);
            obj_end_x.SetActive(true);
            obj_start_y.SetActive(true);
            obj_end_y.SetActive(true);

            obj_posy.SetActive(true);
            obj_width.SetActive(true);
            obj_left.SetActive(true);
            obj_right.SetActive(true);

            input_start_x.text = (_data.data.blx_start * 100f).ToString("f0");
            input_end_x.text = (_data.data.blx_end * 100f).ToString("f0");
            input_start_y.text = (_data.data.bly_start * 100f).ToString("f0");
            input_end_y.text = (_data.data.bly_end * 100f).ToString("f0");

            input_posy.text = _data.data.posy.ToString("f0");
            input_width.text = _data.data.width.ToString("f0");
            input_left.text = _data.data.left.ToString("f0");
            input_right.text = _data.data.right.ToString("f0");
        }
        else
        {
            // Neither axis fixed, e.g. ratios 0 and 100 on both axes: ratios plus top, bottom,
            // left and right.
            obj_start_x.SetActive(true);
            obj_end_x.SetActive(true);
            obj_start_y.SetActive(true);
            obj_end_y.SetActive(true);
            obj_top.SetActive(true);
            obj_bottom.SetActive(true);
            obj_left.SetActive(true);
            obj_right.SetActive(true);

            input_start_x.text = (_data.data.blx_start * 100f).ToString("f0");
            input_end_x.text = (_data.data.blx_end * 100f).ToString("f0");
            input_start_y.text = (_data.data.bly_start * 100f).ToString("f0");
            input_end_y.text = (_data.data.bly_end * 100f).ToString("f0");

            input_top.text = _data.data.top.ToString("f0");
            input_bottom.text = _data.data.bottom.ToString("f0");
            input_left.text = _data.data.left.ToString("f0");
            input_right.text = _data.data.right.ToString("f0");
        }
    }

    /// <summary>
    /// True when the values differ by less than 0.01, e.g. 0.495 and 0.5 (difference 0.005) match
    /// while 0.48 and 0.5 (0.02) do not; used to match stored pivots and ratios against preset
    /// values.
    /// </summary>
    private bool CheckQE(float f1, float f2)
    {
        float c = Mathf.Abs(f1 - f2);
        if (c < 0.01f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Maps the stored pivot to a preset of the pivot group; the first matching combination wins
    /// and anything else selects none. FunActionOnChangeTypeAnchorPoint performs the reverse
    /// mapping, so a preset chosen there is recognised here on the next rebuild.
    /// </summary>
    private void InitUIAnchorPoint()
    {
        if (_data == null || _data.data == null) { return; }

        float pivotx = _data.data.pivotx;
        float pivoty = _data.data.pivoty;

        // Corners and edge centers are tested from bottom-left round to left-center, then center;
        // presets lie at least 0.5 apart, so at most one can match under the 0.01 tolerance.
        if (CheckQE(pivotx, 0f) && CheckQE(pivoty, 0f))
        {
            point_anchor_group.Init(AnchorPointGroupType.leftdown);
            return;
        }
        if (CheckQE(pivotx, 0.5f) && CheckQE(pivoty, 0f))
        {
            point_anchor_group.Init(AnchorPointGroupType.downcenter);
            return;
        }
        if (CheckQE(pivotx, 1f) && CheckQE(pivoty, 0f))
        {
            point_anchor_group.Init(AnchorPointGroupType.rightdown);
            return;
        }
        if (CheckQE(pivotx, 1f) && CheckQE(pivoty, 0.5f))
        {
            point_anchor_group.Init(AnchorPointGroupType.rightcenter);
            return;
        }
        if (CheckQE(pivotx, 1f) && CheckQE(pivoty, 1f))
        {
            point_anchor_group.Init(AnchorPointGroupType.rightup);
            return;
        }
        if (CheckQE(pivotx, 0.5f) && CheckQE(pivoty, 1f))
        {
            point_anchor_group.Init(AnchorPointGroupType.upcenter);
            return;
        }
        if (CheckQE(pivotx, 0f) && CheckQE(pivoty, 1f))
        {
            point_anchor_group.Init(AnchorPointGroupType.leftup);
            return;
        }
        if (CheckQE(pivotx, 0f) && CheckQE(pivoty, 0.5f))
        {
            point_anchor_group.Init(AnchorPointGroupType.leftcenter);
            return;
        }
        if (CheckQE(pivotx, 0.5f) && CheckQE(pivoty, 0.5f))
        {
            point_anchor_group.Init(AnchorPointGroupType.center);
            return;
        }
        // Any other pivot, e.g. 0.3, 0.7, selects none.
        point_anchor_group.Init(AnchorPointGroupType.none);
    }
    /// <summary>
    /// Maps the anchor ratios to an anchor group preset. With both axes fixed it tests the nine
    /// point presets; with one axis fixed it only recognises a full 0 to 1 span on the other, e.g.
    /// x 0.5/0.5 with y 0/1 gives stretch_v_center while y 0.2/0.8 falls through; with neither
    /// fixed only 0 to 1 on both gives stretch.
    /// </summary>
    private void InitUIAnchor()
    {
        if (_data == null || _data.data == null) { return; }

        bool b_start_end_xeq = _data.data.blx_start == _data.data.blx_end;
        bool b_start_end_yeq = _data.data.bly_start == _data.data.bly_end;
        if (b_start_end_xeq && b_start_end_yeq)
        {
            float blx = _data.data.blx_start;
            float bly = _data.data.bly_start;
            if (CheckQE(blx, 0f) && CheckQE(bly, 0f))
            {
                anchor_group.Init(AnchorGroupType.leftdown);
                return;
            }
            if (CheckQE(blx, 0.5f) && CheckQE(bly, 0f))
            {
                anchor_group.Init(AnchorGroupType.downcenter);
                return;
            }
            if (CheckQE(blx, 1f) && CheckQE(bly, 0f))
            {
                anchor_group.Init(AnchorGroupType.rightdown);
                return;
            }
            if (CheckQE(blx, 1f) && CheckQE(bly, 0.5f))
            {
                anchor_group.Init(AnchorGroupType.rightcenter);
                return;
            }
            if (CheckQE(blx, 1f) && CheckQE(bly, 1f))
            {
                anchor_group.Init(AnchorGroupType.rightup);
                return;
            }
            if (CheckQE(blx, 0.5f) && CheckQE(bly, 1f))
            {
                anchor_group.Init(AnchorGroupType.upcenter);
                return;
            }
            if (CheckQE(blx, 0f) && CheckQE(bly, 1f))
            {
                anchor_group.Init(AnchorGroupType.leftup);
                return;
            }
            if (CheckQE(blx, 0f) && CheckQE(bly, 0.5f))
            {
                anchor_group.Init(AnchorGroupType.leftcenter);
                return;
            }
            if (CheckQE(blx, 0.5f) && CheckQE(bly, 0.5f))
            {
                anchor_group.Init(AnchorGroupType.center);
                return;
            }

        }
        else if (b_start_end_xeq)
        {
            float blx = _data.data.blx_start;
            // A fixed x matches only when y spans exactly 0 to 1 within tolerance; the fixed x
            // value then picks left, center or right.
            if (CheckQE(blx, 0f) && CheckQE(_data.data.bly_start, 0f) && CheckQE(_data.data.bly_end, 1f))
            {
                anchor_group.Init(AnchorGroupType.stretch_v_left);
                return;
            }
            if (CheckQE(blx, 0.5f) && CheckQE(_data.data.bly_start, 0f) && CheckQE(_data.data.bly_end, 1f))
            {
                anchor_group.Init(AnchorGroupType.stretch_v_center);
                return;
            }
            if (CheckQE(blx, 1f) && CheckQE(_data.data.bly_start, 0f) && CheckQE(_data.data.bly_end, 1f))
            {
                anchor_group.Init(AnchorGroupType.stretch_v_right);
                return;
            }
        }
        else if (b_start_end_yeq)
        {
            // Mirror of the fixed x case, with the fixed y value picking down, center or up.
            float bly = _data.data.bly_start;
            if (CheckQE(bly, 0f) && CheckQE(_data.data.blx_start, 0f) && CheckQE(_data.data.blx_end, 1f))
            {
                anchor_group.Init(AnchorGroupType.stretch_h_down);
                return;
            }
            if (CheckQE(bly, 0.5f) && CheckQE(_data.data.blx_start, 0f) && CheckQE(_data.data.blx_end, 1f))
            {
                anchor_group.Init(AnchorGroupType.stretch_h_center);
                return;
            }
            if (CheckQE(bly, 1f) && CheckQE(_data.data.blx_start, 0f) && CheckQE(_data.data.blx_end, 1f))
            {
                anchor_group.Init(AnchorGroupType.stretch_h_up);
                return;
            }
        }
        else
        {
            // Both axes spanning: only the full 0 to 1 rectangle is a preset.
            if (CheckQE(_data.data.blx_start, 0f) && CheckQE(_data.data.blx_end, 1f) && CheckQE(_data.data.bly_start, 0f) && CheckQE(_data.data.bly_end, 1f))
            {
                anchor_group.Init(AnchorGroupType.stretch);
                return;
            }
        }

        // Reached by every branch that found no preset, including a fixed point that is not one of
        // the nine.
        anchor_group.Init(AnchorGroupType.none);
    }
    /// <summary>
    /// Shows or hides each sub-panel from the flags and passes the pivot and anchor flags to the
    /// hole. With the array flag on, the array panel is reloaded from zhenlie when present; with it
    /// off ActionClose is invoked, so it also fires on pivot or anchor toggle changes and on every
    /// rebuild while the array panel is closed.
    /// </summary>
    private void InitSubPlaneShowHide()
    {
        point_anchor_group.gameObject.SetActive(b_show_point_anchor);
        anchor_group.gameObject.SetActive(b_show_anchor);
        if (_data != null) { _data.SetCanCtrlPivot(b_show_point_anchor); }
        if (_data != null) { _data.SetCanCtrlAnchor(b_show_anchor); }
        array_info.gameObject.SetActive(b_show_array);
        // When zhenlie is null the array panel is shown but not reinitialised.
        if (b_show_array)
        {
            if (_data != null && _data.data != null && _data.data.zhenlie != null)
            {
                array_info.Init(_data.data.zhenlie);
            }
        }
        else
        {
            ActionClose?.Invoke();
        }
    }
    private void HideChamObjs()
    {
        obj_cham_pam_arc.gameObject.SetActive(false);
        obj_cham_pam_un_arc.gameObject.SetActive(false);
        obj_cham_pam_cut.gameObject.SetActive(false);
        obj_cham_pam_orthogonal.gameObject.SetActive(false);
        obj_cham_pam_list.gameObject.SetActive(false);
        obj_cham_pam_title.gameObject.SetActive(false);
    }
    /// <summary>
    /// Rebuilds the chamfer rows from the first point's chamfer only; settings on other points are
    /// not read. Rows are hidden before the null check so a previous hole's parameters never stay
    /// visible.
    /// </summary>
    private void InitChamferingUI()
    {
        HideChamObjs();
        if (_data == null || _data.data == null) { return; }

        // Holes that fail CheckCanChamfering keep the whole chamfer section hidden.
        if (!_data.data.CheckCanChamfering())
        {
            return;
        }
        obj_cham_pam_list.gameObject.SetActive(true);
        obj_cham_pam_title.gameObject.SetActive(true);

        // With chamfering allowed but no readable first-point chamfer, list and title stay visible
        // and the type selector is not reinitialised.
        if (_data.data.points == null || _data.data.points.Count == 0) { return; }
        if (_data.data.points[0] == null) { return; }
        if (_data.data.points[0].cham == null) { return; }

        // The stored integer is cast to ChamferingType; a value outside the enum reaches the
        // default case and shows no parameter row.
        Data.Common.ChamferingType cham_t = (Data.Common.ChamferingType)_data.data.points[0].cham.t;
        string cham_str = _data.data.points[0].cham.str;

        // Each case parses the stored string into two integers that start at 0, fills the matching
        // pair of inputs and shows only that type's row; none shows no row.
        uIChamferingGroup.Init(cham_t);
        switch (cham_t)
        {
            case Data.Common.ChamferingType.none:
                break;
            case Data.Common.ChamferingType.arc:
                int r = 0;
                int num = 0;
                ChamferingArc.ParsingString(cham_str, ref r, ref num);
                input_arc_r.text = r.ToString();
                input_arc_num.text = num.ToString();
                obj_cham_pam_arc.gameObject.SetActive(true);
                break;
            case Data.Common.ChamferingType.arc_un:
                int r_un = 0;
                int num_un = 0;
                ChamferingArcUn.ParsingString(cham_str, ref r_un, ref num_un);
                input_un_arc_r.text = r_un.ToString();
                input_un_arc_num.text = num_un.ToString();
                obj_cham_pam_un_arc.gameObject.SetActive(true);
                break;
            case Data.Common.ChamferingType.cut:
                int cut_pl = 0;
                int cut_nl = 0;
                ChamferingCut.ParsingString(cham_str, ref cut_pl, ref cut_nl);
                input_cut_pl.text = cut_pl.ToString();
                input_cut_nl.text = cut_nl.ToString();
                obj_cham_pam_cut.gameObject.SetActive(true);
                break;
            case Data.Common.ChamferingType.orthogonal:
                int orthogonal_pl = 0;
                int orthogonal_nl = 0;
                ChamferingOrthogonal.ParsingString(cham_str, ref orthogonal_pl, ref orthogonal_nl);
                input_orthogonal_pl.text = orthogonal_pl.ToString();
                input_orthogonal_nl.text = orthogonal_nl.ToString();
                obj_cham_pam_orthogonal.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Delegates are copied at assignment, so ActionOnChangeHoleChamferingType must already be set
    /// when Show runs; a later assignment reaches the chamfering group only after the next Show.
    /// </summary>
    private void InitEvent()
    {
        uIChamferingGroup.ActionOnChangeType = ActionOnChangeHoleChamferingType;
        // Anchor and pivot presets go through local converters that turn the enum into ratio
        // values.
        anchor_group.ActionOnChangeType = FunActionOnChangeTypeAnchor;
        point_anchor_group.ActionOnChangeType = FunActionOnChangeTypeAnchorPoint;

        // Commit and close are routed through local handlers that also switch the array toggle
        // off; the Change callbacks are passed straight through.
        array_info.ActionRectArray = FunActionRectArray;
        array_info.ActionRingArray = FunActionRingArray;
        array_info.ActionClose = FunActionClose;
        array_info.ActionRectArrayChange = FunActionRectArrayChange;
        array_info.ActionRingArrayChange = FunActionRingArrayChange;

        input_start_x.onEndEdit.AddListener(OnEndEditStartXBL);
        input_end_x.onEndEdit.AddListener(OnEndEditEndXBL);
        input_start_y.onEndEdit.AddListener(OnEndEditStartYBL);
        input_end_y.onEndEdit.AddListener(OnEndEditEndYBL);

        input_top.onEndEdit.AddListener(OnEndEditTop);
        input_bottom.onEndEdit.AddListener(OnEndEditBottom);
        input_left.onEndEdit.AddListener(OnEndEditLeft);
        input_right.onEndEdit.AddListener(OnEndEditRight);

        input_posx.onEndEdit.AddListener(OnEndEditPosX);
        input_posy.onEndEdit.AddListener(OnEndEditPosY);
        input_length.onEndEdit.AddListener(OnEndEditLength);
        input_width.onEndEdit.AddListener(OnEndEditWidth);


        input_arc_r.onEndEdit.AddListener(OnEndEditArcR);
        input_arc_num.onEndEdit.AddListener(OnEndEditArcNum);
        input_un_arc_r.onEndEdit.AddListener(OnEndEditUnArcR);
        input_un_arc_num.onEndEdit.AddListener(OnEndEditUnArcNum);
        input_cut_pl.onEndEdit.AddListener(OnEndEditCutPL);
        input_cut_nl.onEndEdit.AddListener(OnEndEditCutNL);
        input_orthogonal_pl.onEndEdit.AddListener(OnEndEditOrthogonalPL);
        input_orthogonal_nl.onEndEdit.AddListener(OnEndEditOrthogonalNL);
    }
    /// <summary>
    /// Must cover every delegate and listener InitEvent sets, since InitUI relies on it to prevent
    /// duplicates; a new input wired in one method needs the other too.
    /// </summary>
    private void ClearEvent()
    {
        uIChamferingGroup.ActionOnChangeType = null;
        anchor_group.ActionOnChangeType = null;
        point_anchor_group.ActionOnChangeType = null;

        array_info.ActionRectArray = null;
        array_info.ActionRingArray = null;
        array_info.ActionClose = null;
        array_info.ActionRectArrayChange = null;
        array_info.ActionRingArrayChange = null;

        input_start_x.onEndEdit.RemoveAllListeners();
        input_end_x.onEndEdit.RemoveAllListeners();
        input_start_y.onEndEdit.RemoveAllListeners();
        input_end_y.onEndEdit.RemoveAllListeners();
        input_top.onEndEdit.RemoveAllListeners();
        input_bottom.onEndEdit.RemoveAllListeners();
        input_left.onEndEdit.RemoveAllListeners();
        input_right.onEndEdit.RemoveAllListeners();
        input_posx.onEndEdit.RemoveAllListeners();
        input_posy.onEndEdit.RemoveAllListeners();
        input_length.onEndEdit.RemoveAllListeners();
        input_width.onEndEdit.RemoveAllListeners();
        input_arc_r.onEndEdit.RemoveAllListeners();
        input_arc_num.onEndEdit.RemoveAllListeners();
        input_un_arc_r.onEndEdit.RemoveAllListeners();
        input_un_arc_num.onEndEdit.RemoveAllListeners();
        input_cut_pl.onEndEdit.RemoveAllListeners();
        input_cut_nl.onEndEdit.RemoveAllListeners();
        input_orthogonal_pl.onEndEdit.RemoveAllListeners();
        input_orthogonal_nl.onEndEdit.RemoveAllListeners();
    }
    /// <summary>
    /// Values go out as x start, x end, y start, y end, the same pairs InitUIAnchor reads: leftup
    /// gives 0, 0, 1, 1, which InitUIAnchor maps back to leftup, and stretch gives 0, 1, 0, 1. none
    /// sends nothing.
    /// </summary>
    private void FunActionOnChangeTypeAnchor(AnchorGroupType t)
    {
        switch (t)
        {
            case AnchorGroupType.none:
                break;
            case AnchorGroupType.leftup:
                ActionOnChangeAnchor?.Invoke(0f, 0f, 1f, 1f);
                break;
            case AnchorGroupType.upcenter:
                ActionOnChangeAnchor?.Invoke(0.5f, 0.5f, 1f, 1f);
                break;
            case AnchorGroupType.rightup:
                ActionOnChangeAnchor?.Invoke(1f, 1f, 1f, 1f);
                break;
            case AnchorGroupType.rightcenter:
                ActionOnChangeAnchor?.Invoke(1f, 1f, 0.5f, 0.5f);
                break;
            case AnchorGroupType.rightdown:
                ActionOnChangeAnchor?.Invoke(1f, 1f, 0f, 0f);
                break;
            case AnchorGroupType.downcenter:
                ActionOnChangeAnchor?.Invoke(0.5f, 0.5f, 0f, 0f);
                break;
            case AnchorGroupType.leftdown:
                ActionOnChangeAnchor?.Invoke(0f, 0f, 0f, 0f);
                break;
            case AnchorGroupType.leftcenter:
                ActionOnChangeAnchor?.Invoke(0f, 0f, 0.5f, 0.5f);
                break;
            case AnchorGroupType.center:
                ActionOnChangeAnchor?.Invoke(0.5f, 0.5f, 0.5f, 0.5f);
                break;
            case AnchorGroupType.stretch_h_up:
                // Horizontal stretch spans x from 0 to 1 with both y values at one edge, e.g.
                // stretch_h_center is 0, 1, 0.5, 0.5.
                ActionOnChangeAnchor?.Invoke(0, 1f, 1f, 1f);
                break;
            case AnchorGroupType.stretch_h_center:
                ActionOnChangeAnchor?.Invoke(0, 1f, 0.5f, 0.5f);
                break;
            case AnchorGroupType.stretch_h_down:
                ActionOnChangeAnchor?.Invoke(0, 1f, 0f, 0f);
                break;
            case AnchorGroupType.stretch_v_left:
                ActionOnChangeAnchor?.Invoke(0f, 0f, 0, 1f);
                break;
            case AnchorGroupType.stretch_v_center:
                ActionOnChangeAnchor?.Invoke(0.5f, 0.5f, 0, 1f);
                break;
            case AnchorGroupType.stretch_v_right:
                ActionOnChangeAnchor?.Invoke(1f, 1f, 0, 1f);
                break;
            case AnchorGroupType.stretch:
                ActionOnChangeAnchor?.Invoke(0, 1f, 0, 1f);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Sends an x, y pivot pair, e.g. rightcenter gives 1, 0.5; each pair is one InitUIAnchorPoint
    /// recognises again.
    /// </summary>
    private void FunActionOnChangeTypeAnchorPoint(AnchorPointGroupType t)
    {
        switch (t)
        {
            case AnchorPointGroupType.leftup:
                ActionOnChangePointAnchor?.Invoke(0, 1);
                break;
            case AnchorPointGroupType.upcenter:
                ActionOnChangePointAnchor?.Invoke(0.5f, 1);
                break;
            case AnchorPointGroupType.rightup:
                ActionOnChangePointAnchor?.Invoke(1f, 1);
                break;
            case AnchorPointGroupType.rightcenter:
                ActionOnChangePointAnchor?.Invoke(1f, 0.5f);
                break;
            case AnchorPointGroupType.rightdown:
                ActionOnChangePointAnchor?.Invoke(1f, 0);
                break;
            case AnchorPointGroupType.downcenter:
                ActionOnChangePointAnchor?.Invoke(0.5f, 0);
                break;
            case AnchorPointGroupType.leftdown:
                ActionOnChangePointAnchor?.Invoke(0, 0);
                break;
            case AnchorPointGroupType.leftcenter:
                ActionOnChangePointAnchor?.Invoke(0, 0.5f);
                break;
            case AnchorPointGroupType.center:
                ActionOnChangePointAnchor?.Invoke(0.5f, 0.5f);
                break;
            // auto and none send no pivot change.
            case AnchorPointGroupType.auto:
                break;
            case AnchorPointGroupType.none:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each chamfer parameter handler passes the text by reference to StringHelper.SubString with
    /// 5, then parses it as int; text that int.TryParse rejects sends nothing. Parsed values are
    /// forwarded unclamped.
    /// </summary>
    private void OnEndEditArcR(string s)
    {
        StringHelper.SubString(ref s, 5);

        int v;
        if (!int.TryParse(s, out v))
        {
            return;
        }

        ActionOnChangeHoleChamferingArcR?.Invoke(v);
    }
    private void OnEndEditArcNum(string s)
    {
        StringHelper.SubString(ref s, 5);

        int v;
        if (!int.TryParse(s, out v))
        {
            return;
        }

        ActionOnChangeHoleChamferingArcNum?.Invoke(v);
    }
    private void OnEndEditUnArcR(string s)
    {
        StringHelper.SubString(ref s, 5);

        int v;
        if (!int.TryParse(s, out v))
        {
            return;
        }

        ActionOnChangeHoleChamferingUnArcR?.Invoke(v);
    }
    private void OnEndEditUnArcNum(string s)
    {
        StringHelper.SubString(ref s, 5);

        int v;
        if (!int.TryParse(s, out v))
        {
            return;
        }

        ActionOnChangeHoleChamferingUnArcNum?.Invoke(v);
    }
    private void OnEndEditCutPL(string s)
    {
        StringHelper.SubString(ref s, 5);

        int v;
        if (!int.TryParse(s, out v))
        {
            return;
        }

        ActionOnChangeHoleChamferingCutPL?.Invoke(v);
    }
    private void OnEndEditCutNL(string s)
    {
        StringHelper.SubString(ref s, 5);

        int v;
        if (!int.TryParse(s, out v))
        {
            return;
        }

        ActionOnChangeHoleChamferingCutNL?.Invoke(v);
    }
    private void OnEndEditOrthogonalPL(string s)
    {
        StringHelper.SubString(ref s, 5);

        int v;
        if (!int.TryParse(s, out v))
        {
            return;
        }

        ActionOnChangeHoleChamferingOrthogonalPL?.Invoke(v);
    }
    private void OnEndEditOrthogonalNL(string s)
    {
        StringHelper.SubString(ref s, 5);

        int v;
        if (!int.TryParse(s, out v))
        {
            return;
        }

        ActionOnChangeHoleChamferingOrthogonalNL?.Invoke(v);
    }

    /// <summary>
    /// Switching the toggle off, if it was on, reruns InitSubPlaneShowHide, which hides the array
    /// panel and invokes ActionClose; so ActionClose fires before the rectangle callback and again
    /// after it.
    /// </summary>
    private void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        tog_show_array_group.isOn = false;
        ActionRectArray?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
        ActionClose?.Invoke();
    }
    /// <summary>
    /// Same order for a ring array: toggle off, ring callback, then ActionClose.
    /// </summary>
    private void FunActionRingArray(int mirror, int r, int n)
    {
        tog_show_array_group.isOn = false;
        ActionRingArray?.Invoke(mirror, r, n);
        ActionClose?.Invoke();
    }
    /// <summary>
    /// Closing goes through the toggle so the flag, panel visibility and the hole's control state
    /// change together.
    /// </summary>
    private void FunActionClose()
    {
        tog_show_array_group.isOn = false;
        ActionClose?.Invoke();
    }
    /// <summary>
    /// Change callbacks leave the toggle on, so the array panel stays open.
    /// </summary>
    private void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        ActionRectArrayChange?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
    }
    private void FunActionRingArrayChange(int mirror, int r, int n)
    {
        ActionRingArrayChange?.Invoke(mirror, r, n);
    }

    /// <summary>
    /// Ratio handlers read a percent, take its absolute value, cap it at 100 and send it as a 0 to
    /// 1 ratio: -30 gives 0.3, 150 gives 1.0. Unparseable text sends nothing.
    /// </summary>
    private void OnEndEditStartXBL(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        // Negative input is flipped rather than rejected, so -30 means 30 percent.
        v = Mathf.Abs(v);
        if (v > 100f)
        {
            v = 100f;
        }
        ActionOnChangeHoleStartX?.Invoke(v * 0.01f);
    }
    private void OnEndEditEndXBL(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        v = Mathf.Abs(v);
        if (v > 100f)
        {
            v = 100f;
        }
        ActionOnChangeHoleEndX?.Invoke(v * 0.01f);
    }
    private void OnEndEditStartYBL(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        v = Mathf.Abs(v);
        if (v > 100f)
        {
            v = 100f;
        }
        ActionOnChangeHoleStartY?.Invoke(v * 0.01f);
    }
    private void OnEndEditEndYBL(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        v = Mathf.Abs(v);
        if (v > 100f)
        {
            v = 100f;
        }
        ActionOnChangeHoleEndY?.Invoke(v * 0.01f);
    }
    /// <summary>
    /// Edge offsets keep their sign and are clamped to -5000..5000, e.g. -6000 sends -5000 and
    /// 123.4 passes unchanged.
    /// </summary>
    private void OnEndEditTop(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        if (v < -5000f)
        {
            v = -5000f;
        }
        if (v > 5000f)
        {
            v = 5000f;
        }
        ActionOnChangeHoleTop?.Invoke(v);
    }
    private void OnEndEditBottom(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        if (v < -5000f)
        {
            v = -5000f;
        }
        if (v > 5000f)
        {
            v = 5000f;
        }
        ActionOnChangeHoleBottom?.Invoke(v);
    }
    private void OnEndEditLeft(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        if (v < -5000f)
        {
            v = -5000f;
        }
        if (v > 5000f)
        {
            v = 5000f;
        }
        ActionOnChangeHoleLeft?.Invoke(v);
    }
    private void OnEndEditRight(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        if (v < -5000f)
        {
            v = -5000f;
        }
        if (v > 5000f)
        {
            v = 5000f;
        }
        ActionOnChangeHoleRight?.Invoke(v);
    }
    /// <summary>
    /// Positions use the same signed -5000..5000 clamp as the edge offsets.
    /// </summary>
    private void OnEndEditPosX(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        if (v < -5000f)
        {
            v = -5000f;
        }
        if (v > 5000f)
        {
            v = 5000f;
        }
        ActionOnChangeHolePosX?.Invoke(v);
    }
    private void OnEndEditPosY(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        if (v < -5000f)
        {
            v = -5000f;
        }
        if (v > 5000f)
        {
            v = 5000f;
        }
        ActionOnChangeHolePosY?.Invoke(v);
    }
    /// <summary>
    /// Length drops the sign, then clamps to 10..10000: 5 becomes 10, -20 becomes 20, 20000 becomes
    /// 10000.
    /// </summary>
    private void OnEndEditLength(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        v = Mathf.Abs(v);
        if (v < 10f)
        {
            v = 10f;
        }
        if (v > 10000f)
        {
            v = 10000;
        }
        ActionOnChangeHoleLength?.Invoke(v);
    }
    /// <summary>
    /// Width follows the same rules as length.
    /// </summary>
    private void OnEndEditWidth(string s)
    {
        StringHelper.SubString(ref s, 5);

        float v = 0f;
        if (!float.TryParse(s, out v))
        {
            return;
        }
        v = Mathf.Abs(v);
        if (v < 10f)
        {
            v = 10f;
        }
        if (v > 10000f)
        {
            v = 10000;
        }
        ActionOnChangeHoleWidth?.Invoke(v);
    }
}
