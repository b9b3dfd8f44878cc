/*
 * Drives a property panel for one or more selected open-line hole items. Show stores the list,
 * then fills the line type, spacing inputs, left/center/right toggles, direction toggle and the
 * array sub-panel, mostly from the first item. The user's edits are checked, clamped where needed,
 * and passed on through the public Action fields that the owner assigns; the panel never writes to
 * the items itself. b_init_ok is cleared while controls are being filled or rewritten, so that
 * value-changed events raised by that code are not sent out as user edits. The array sub-panel's
 * callbacks are relayed outward, and applying an array turns the array view off again.
 */
using System;
using System.Collections.Generic;
using DrawObjs;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICustomOpenLinePXInfo : UIChooseInfoBase
{
    /// <summary>
    /// Outgoing callbacks assigned by the owner before Show. Every call site uses ?.Invoke, so a
    /// callback left unassigned is simply skipped.
    /// </summary>
    public Action<int, int, int, int, int> ActionRectArray;
    public Action<int, int, int> ActionRingArray;
    public Action ActionClose;
    public Action<int, int, int, int, int> ActionRectArrayChange;
    public Action<int, int, int> ActionRingArrayChange;

    /// <summary>
    ///  修改孔位线类型
    /// </summary>
    public Action<Data.Common.EnumLineType> ActionChangeLineType;

    /// <summary>
    /// 修改孔位在线上的坐标,宽度
    /// </summary>
    public Action<int> ActionChangePX_Width;
    /// <summary>
    /// 修改孔位在线上的坐标,高度
    /// </summary>
    public Action<int> ActionChangePX_Height;
    /// <summary>
    /// 修改孔位在线上的位置,左  中  右
    /// </summary>
    public Action<int> ActionChangePX_Pos;
    /// <summary>
    /// 修改孔位在线上的方向,正  反
    /// </summary>
    public Action<bool> ActionChangePX_Dir;

    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private UILineGroup linegroup;
    [SerializeField]
    private Toggle tog_left;
    [SerializeField]
    private Toggle tog_center;
    [SerializeField]
    private Toggle tog_right;
    [SerializeField]
    private Toggle tog_dir;
    [SerializeField]
    private InputField input_px_kd;
    [SerializeField]
    private InputField input_px_gd;
    [SerializeField]
    private UIPlateArrayInfo array_info;
    [SerializeField]
    private GameObject obj_tog_show_array_group;
    [SerializeField]
    private Toggle tog_show_array_group;
    /// <summary>
    /// Set only by the array toggle's listener. Hide does not reset it, so a panel that is shown
    /// again reopens the array editor if it was left on.
    /// </summary>
    private bool b_show_array = false;

    /// <summary>
    /// The selected items. Only data[0] supplies the values shown in the controls, while the array
    /// check looks at every item.
    /// </summary>
    private List<CustomPXLineOpen2D> data;

    /// <summary>
    /// False while InitUI runs and while a clamped value is written back, so handlers ignore events
    /// caused by that code.
    /// </summary>
    private bool b_init_ok = false;

    /// <summary>
    /// Drops every outgoing callback so that a destroyed panel keeps no handlers of its owner
    /// alive.
    /// </summary>
    void OnDestroy()
    {
        ActionRectArray = null;
        ActionRingArray = null;
        ActionClose = null;
        ActionRectArrayChange = null;
        ActionRingArrayChange = null;
        ActionChangeLineType = null;
        ActionChangePX_Width = null;
        ActionChangePX_Height = null;
        ActionChangePX_Pos = null;
        ActionChangePX_Dir = null;
    }

    /// <summary>
    /// Listeners are added once here rather than in Show, so repeated Show calls do not stack
    /// duplicate listeners.
    /// </summary>
    void Awake()
    {
        InitEvent();
    }

    //最小孔径间距.
    const int min_width = 1;
    /// <summary>
    /// Both spacing handlers clamp to min_width..max_width, inclusive. For example, 250 becomes 100
    /// and 0 becomes 1.
    /// </summary>
    const int max_width = 100;
    const int min_hight = 1;
    const int max_hight = 100;

    #region 显示 & 隐藏 & 初始化.

    /// <summary>
    /// 显示.
    /// </summary>
    /// <param name="_data"></param>
    public void Show(List<CustomPXLineOpen2D> _data)
    {
        // The order matters: the panel is made visible and data is stored before Init, because
        // every Init step reads data.
        Show();
        data = _data;
        Init();
    }

    /// <summary>
    /// 隐藏.
    /// </summary>
    public void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        // ActionClose is invoked on every Hide, even when the panel is already hidden.
        ActionClose?.Invoke();
    }

    /// <summary>
    /// 显示.
    /// </summary>
    void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// 初始化.
    /// </summary>
    void Init()
    {
        // Setting controls inside InitUI raises their onValueChanged events, and the handlers
        // ignore those events while this flag is false.
        b_init_ok = false;
        InitUI();
        b_init_ok = true;
    }

    /// <summary>
    /// 初始化UI部分.
    /// </summary>
    void InitUI()
    {
        InitLineType();
        InitPXWidthHeight();
        InitPXPos();
        InitPXDir();
        InitUIZhenLie();
        InitSize();
    }

    void InitLineType()
    {
        // Falls back to straight when data is empty or any link from data[0] down to l is null.
        // Otherwise the stored integer type is cast to the enum.
        var type = Data.Common.EnumLineType.straight;
        if (data != null && data.Count != 0 && data[0] != null && data[0].line != null && data[0].line.data != null && data[0].line.data.l != null)
            type = (Data.Common.EnumLineType)data[0].line.data.l.type;
        linegroup.Init(type);
    }

    /// <summary>
    /// 初始化孔位间距UI.
    /// </summary>
    void InitPXWidthHeight()
    {
        if (data == null || data.Count == 0)
            return;
        var p = data[0];
        if (p == null)
            return;
        // Shows only the first item's width and height, even when other selected items differ.
        input_px_kd.text = p.GetPXWidth().ToString();
        input_px_gd.text = p.GetPXHeight().ToString();
    }

    /// <summary>
    /// 初始化孔位在线的位置UI.
    /// </summary>
    void InitPXPos()
    {
        // All three toggles are cleared first, so a stored position other than -1, 0 or 1 leaves
        // none of them selected.
        tog_left.isOn = false;
        tog_center.isOn = false;
        tog_right.isOn = false;

        if (data == null || data.Count == 0)
            return;
        var p = data[0];
        if (p == null)
            return;

        // -1 means left, 0 center and 1 right. These are the same values the toggle handlers send.
        int pos = p.GetPXPos();
        if (pos == 0)
        {
            tog_center.isOn = true; ;
            return;
        }
        else if (pos == -1)
        {
            tog_left.isOn = true; ;
            return;
        }
        else if (pos == 1)
        {
            tog_right.isOn = true; ;
            return;
        }


    }
    /// <summary>
    /// 初始化孔位方向
    /// </summary>
    void InitPXDir()
    {
        tog_dir.isOn = false;
        if (data == null || data.Count == 0)
            return;
        var p = data[0];
        if (p == null)
            return;
        if (p.GetReverse())
            tog_dir.isOn = true;
        else
            tog_dir.isOn = false;
    }

    void InitUIZhenLie()
    {
        // Both the array panel and its toggle row start hidden, so an empty selection leaves them
        // hidden.
        array_info.gameObject.SetActive(false);
        tog_show_array_group.transform.parent.gameObject.SetActive(false);

        if (data == null || data.Count == 0)
            return;

        // Collects the distinct PlaneCustomPXInfo three parents above each item's line. Items
        // whose chain has a null link are skipped.
        List<PlaneCustomPXInfo> pxs = new List<PlaneCustomPXInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null &&
                data[i].line != null &&
                data[i].line.parent != null &&
                data[i].line.parent.parent != null &&
                data[i].line.parent.parent.parent != null
                && pxs.Contains(data[i].line.parent.parent.parent) == false)
                pxs.Add(data[i].line.parent.parent.parent);
        }

        bool has_same = false;
        Data.Info.ZhenLieInfo same = null;
        // The toggle row appears only when every usable item shares one owner. Three items on the
        // same plane give one entry and the row shows; items on two planes give two entries and
        // the row hides.
        if (pxs.Count != 1)
        {
            has_same = false;
        }
        else
        {
            has_same = true;
            if (pxs[0] != null)
                same = pxs[0].zhenlie;
        }

        tog_show_array_group.transform.parent.gameObject.SetActive(has_same);

        array_info.gameObject.SetActive(false);
        // If the shared owner has no zhenlie, the toggle row still shows but the array panel stays
        // hidden.
        if (same == null)
            return;

        // With the toggle off, ActionClose is invoked here. This also happens on each Show,
        // because Init runs this method too.
        array_info.gameObject.SetActive(b_show_array);
        if (b_show_array == true)
            array_info.Init(same);
        else
            ActionClose?.Invoke();
    }

    #endregion

    #region 绑定UI.

    /// <summary>
    /// 绑定UI事件.
    /// </summary>
    void InitEvent()
    {
        linegroup.ActionOnChangeType = FunActionOnChangeLineType;

        input_px_kd.onEndEdit.AddListener(OnInputGTChangeKD);
        input_px_gd.onEndEdit.AddListener(OnInputGTChangeGD);

        tog_left.onValueChanged.AddListener(OnClickTogPosLeft);
        tog_center.onValueChanged.AddListener(OnClickTogPosCenter);
        tog_right.onValueChanged.AddListener(OnClickTogPosRight);
        tog_dir.onValueChanged.AddListener(OnClickTogDir);

        array_info.ActionRectArray = FunActionRectArray;
        array_info.ActionRingArray = FunActionRingArray;
        array_info.ActionClose = FunActionClose;
        array_info.ActionRectArrayChange = FunActionRectArrayChange;
        array_info.ActionRingArrayChange = FunActionRingArrayChange;

        // This listener is not gated by b_init_ok. Every change to the toggle re-runs
        // InitUIZhenLie.
        tog_show_array_group.onValueChanged.AddListener((b) =>
        {
            b_show_array = b;
            InitUIZhenLie();
        });

    }

    /// <summary>
    /// 阵列.
    /// </summary>
    void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        // Ignored during initialization. Turning the toggle off fires its listener only if it was
        // on; that hides the array panel and may itself invoke ActionClose before the array
        // callback runs.
        if (b_init_ok == false)
            return;
        tog_show_array_group.isOn = false;
        ActionRectArray?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
        ActionClose?.Invoke();
    }
    /// <summary>
    /// 阵列.
    /// </summary>
    void FunActionRingArray(int mirror, int r, int n)
    {
        if (b_init_ok == false)
            return;
        tog_show_array_group.isOn = false;
        ActionRingArray?.Invoke(mirror, r, n);
        ActionClose?.Invoke();
    }

    void FunActionClose()
    {
        tog_show_array_group.isOn = false;
        ActionClose?.Invoke();
    }

    /// <summary>
    /// The live-preview change callbacks are forwarded without the b_init_ok check.
    /// </summary>
    void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        ActionRectArrayChange?.Invoke(mirror, lie, hang, lie_magin, hang_magin);
    }

    void FunActionRingArrayChange(int mirror, int r, int n)
    {
        ActionRingArrayChange?.Invoke(mirror, r, n);
    }

    void FunActionOnChangeLineType(Data.Common.EnumLineType t)
    {
        if (!b_init_ok)
            return;
        ActionChangeLineType?.Invoke(t);
    }

    /// <summary>
    /// 修改孔位间距_孔距.
    /// </summary>
    /// <param name="s"></param>
    void OnInputGTChangeKD(string s)
    {
        if (!b_init_ok)
            return;
        StringHelper.SubString(ref s, 5);
        int num = 0;
        // Text that is not an integer is ignored and left in the field as typed.
        if (!int.TryParse(s, out num))
            return;
        if (num < min_width)
            num = min_width;
        if (num > max_width)
            num = max_width;

        // The clamped value is sent first, then written back to the field with b_init_ok cleared.
        // For example, typing 250 sends 100 and the field then shows 100.
        ActionChangePX_Width?.Invoke(num);

        b_init_ok = false;
        input_px_kd.text = num.ToString();
        b_init_ok = true;
    }

    /// <summary>
    /// 修改孔位间距_孔高.
    /// </summary>
    /// <param name="s"></param>
    void OnInputGTChangeGD(string s)
    {
        if (!b_init_ok)
            return;
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;
        // The height input is clamped with the same width bounds, 1 to 100.
        if (num < min_width)
            num = min_width;
        if (num > max_width)
            num = max_width;

        ActionChangePX_Height?.Invoke(num);

        b_init_ok = false;
        input_px_gd.text = num.ToString();
        b_init_ok = true;
    }

    /// <summary>
    /// 修改孔位在线的位置 左 中 右
    /// </summary>
    /// <param name="b"></param>
    public void OnClickTogPosLeft(bool b)
    {
        if (!b_init_ok)
            return;
        // Only a toggle turning on sends a value; the one turning off is ignored. Switching from
        // left to right therefore sends just 1.
        if (!b)
            return;
        ActionChangePX_Pos?.Invoke(-1);
    }

    /// <summary>
    /// 修改孔位在线的位置 左 中 右
    /// </summary>
    /// <param name="b"></param>
    public void OnClickTogPosCenter(bool b)
    {
        if (!b_init_ok)
            return;
        if (!b)
            return;
        ActionChangePX_Pos?.Invoke(0);
    }

    /// <summary>
    /// 修改孔位在线的位置 左 中 右
    /// </summary>
    /// <param name="b"></param>
    public void OnClickTogPosRight(bool b)
    {
        if (!b_init_ok)
            return;
        if (!b)
            return;
        ActionChangePX_Pos?.Invoke(1);
    }

    /// <summary>
    /// 修改孔位方向.
    /// </summary>
    /// <param name="b"></param>
    void OnClickTogDir(bool b)
    {
        if (!b_init_ok)
            return;

        // Unlike the position toggles, both states are sent: true for reversed, false for normal.
        ActionChangePX_Dir?.Invoke(b);
    }

    #endregion

}
