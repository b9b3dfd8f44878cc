/*
 * Drives a right-hand tool panel whose toggles select a Custom2DState and whose input fields
 * supply numbers, and reports each choice outward through the public Action delegates. InitUI is
 * called per table type. It shows only that table's toggles, fills the inputs and checks the
 * toggle for the given state. b_init_ok stays false during that setup, so toggle changes made then
 * send nothing. After setup, the toggle handlers fall into three groups (cut, polygon, px): each
 * sends the chosen state when one of its toggles turns on, and sends free when the last toggle of
 * its group turns off. The input handlers clamp the typed value before passing it on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomWallViewRightCut : MonoBehaviour
{
    [SerializeField] private Toggle tog_draw_line;
    [SerializeField] private Toggle tog_draw_rect;
    [SerializeField] private Toggle tog_draw_zdbx;
    [SerializeField] private Toggle tog_draw_offset;
    [SerializeField] private Toggle tog_draw_offset_line;
    [SerializeField] private Toggle tog_draw_hxqg;
    [SerializeField] private Toggle tog_draw_zxqg;
    [SerializeField] private InputField input_zdbx_num;
    [SerializeField] private InputField input_offset_magin;
    [SerializeField] private InputField input_offset_line_magin;
    [SerializeField] private Toggle tog_draw_rect_ta;
    [SerializeField] private Toggle tog_draw_ellipse_ta;
    [SerializeField] private Toggle tog_draw_wjx_ta;
    [SerializeField] private Toggle tog_draw_tex;
    [SerializeField] private Toggle tog_draw_line_px;
    [SerializeField] private Toggle tog_draw_rect_ta_px;
    [SerializeField] private Toggle tog_draw_ellipse_ta_px;
    [SerializeField] private Toggle tog_draw_wjx_ta_px;
    [SerializeField] private Button btn_draw_cancel;
    [SerializeField] private Button btn_draw_ok;
    /// <summary>
    /// Receives the selected state and a flag. The cut and polygon toggles pass false; the px
    /// toggles, the OK button and each return to free pass true.
    /// </summary>
    public Action<Custom2DState, bool> ActionChangeState;
    /// <summary>
    /// These receive the clamped values from the three input fields: 3..30 for zdbx, ±5..±2000 with
    /// the sign kept for the offset margin, and 5..1000 for the offset line margin.
    /// </summary>
    public Action<int> ActionChangeNumZDBX;
    public Action<int> ActionChangeOffsetMagon;
    public Action<int> ActionChangeOffsetLineMagon;
    public Action ActionDrawCancel;
    [SerializeField] private RectTransform rect;

    /// <summary>
    /// Every UI handler returns at once while this is false. It starts false, so nothing is sent
    /// before the first InitUI.
    /// </summary>
    private bool b_init_ok = false;
    /// <summary>
    /// Bounds on the magnitude of the offset margin; the sign the user typed is kept.
    /// </summary>
    private const int min_offset = 5;
    private const int max_offset = 2000;


    private void Awake()
    {
        // Listeners are added only here, so InitUI can run many times without stacking duplicate
        // handlers.
        InitUIEvent();
    }
    private void OnDestroy()
    {
        // Clears the subscribers so the delegates hold no references to them after the panel is
        // destroyed.
        ActionChangeState = null;
        ActionChangeNumZDBX = null;
        ActionChangeOffsetMagon = null;
        ActionChangeOffsetLineMagon = null;
        ActionDrawCancel = null;
    }

    public void InitUI(int regular_num,int offset_magin, int offset_line_magin, Custom2DState t, CustomWallViewRight.CustomRightTableEnum table_type)
    {
        // Setting Toggle.isOn raises onValueChanged, so the guard must be off before InitState and
        // back on only after it. Otherwise each toggle reset there would send a state change.
        b_init_ok = false;
        InitItemShowHide(table_type);        
        InitUIText(regular_num, offset_magin, offset_line_magin);
        InitState(t);
        b_init_ok = true;
    }
    private void InitItemShowHide(CustomWallViewRight.CustomRightTableEnum table_type)
    {
        // Every toggle is hidden first, so switching table type never leaves the previous table's
        // toggles showing. The cases below reveal their own set; textrue, materail, model and any
        // other value show none.
        tog_draw_line.gameObject.SetActive(false);
        tog_draw_rect.gameObject.SetActive(false);
        tog_draw_zdbx.gameObject.SetActive(false);
        tog_draw_offset.gameObject.SetActive(false);
        tog_draw_offset_line.gameObject.SetActive(false);
        tog_draw_hxqg.gameObject.SetActive(false);
        tog_draw_zxqg.gameObject.SetActive(false);
        tog_draw_rect_ta.gameObject.SetActive(false);
        tog_draw_ellipse_ta.gameObject.SetActive(false);
        tog_draw_wjx_ta.gameObject.SetActive(false);
        tog_draw_tex.gameObject.SetActive(false);
        tog_draw_line_px.gameObject.SetActive(false);
        tog_draw_rect_ta_px.gameObject.SetActive(false);
        tog_draw_ellipse_ta_px.gameObject.SetActive(false);
        tog_draw_wjx_ta_px.gameObject.SetActive(false);
        switch (table_type)
        {
            case CustomWallViewRight.CustomRightTableEnum.cut:
                tog_draw_line.gameObject.SetActive(true);
                tog_draw_rect.gameObject.SetActive(true);
                tog_draw_zdbx.gameObject.SetActive(true);
                tog_draw_offset.gameObject.SetActive(true);
                tog_draw_offset_line.gameObject.SetActive(true);
                tog_draw_hxqg.gameObject.SetActive(true);
                tog_draw_zxqg.gameObject.SetActive(true);
                break;
            case CustomWallViewRight.CustomRightTableEnum.polygon:
                tog_draw_rect_ta.gameObject.SetActive(true);
                tog_draw_ellipse_ta.gameObject.SetActive(true);
                tog_draw_wjx_ta.gameObject.SetActive(true);
                break;
            case CustomWallViewRight.CustomRightTableEnum.px:                
                tog_draw_line_px.gameObject.SetActive(true);
                tog_draw_rect_ta_px.gameObject.SetActive(true);
                tog_draw_ellipse_ta_px.gameObject.SetActive(true);
                tog_draw_wjx_ta_px.gameObject.SetActive(true);
                break;
            case CustomWallViewRight.CustomRightTableEnum.textrue:
                break;
            case CustomWallViewRight.CustomRightTableEnum.materail:
                break;
            case CustomWallViewRight.CustomRightTableEnum.model:
                break;
            default:
                break;
        }
        // Visibility changes alter which children take part in the layout, so it is rebuilt now
        // rather than at the next layout pass, keeping sizes right in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }
    private void InitUIText(int regular_num, int offset_magin, int offset_line_magin)
    {
        // Writing InputField.text from code does not raise onEndEdit, so these values are shown as
        // given, without clamping or re-sending.
        input_zdbx_num.text = regular_num.ToString();
        input_offset_magin.text = offset_magin.ToString();
        input_offset_line_magin.text = offset_line_magin.ToString();
    }
    private void InitState(Custom2DState t)
    {
        // All toggles are cleared before the one matching t is set, so at most one is on
        // afterwards. A state with no case here, such as free, leaves every toggle off.
        tog_draw_line.isOn = false;
        tog_draw_rect.isOn = false;
        tog_draw_zdbx.isOn = false;
        tog_draw_offset.isOn = false;
        tog_draw_offset_line.isOn = false;
        tog_draw_hxqg.isOn = false;
        tog_draw_zxqg.isOn = false;
        tog_draw_ellipse_ta.isOn = false;
        tog_draw_rect_ta.isOn = false;
        tog_draw_wjx_ta.isOn = false;
        tog_draw_tex.isOn = false;
        tog_draw_line_px.isOn = false;
        tog_draw_ellipse_ta_px.isOn = false;
        tog_draw_rect_ta_px.isOn = false;
        tog_draw_wjx_ta_px.isOn = false;
        switch (t)
        {
            case Custom2DState.drawline_2d:
                tog_draw_line.isOn = true;
                break;
            case Custom2DState.drawrect_2d:
                tog_draw_rect.isOn = true;
                break;
            case Custom2DState.cut_regular_pol:
                tog_draw_zdbx.isOn = true;
                break;
            case Custom2DState.cut_offset:
                tog_draw_offset.isOn = true;
                break;
            case Custom2DState.offset_line:
                tog_draw_offset_line.isOn = true;
                break;
            case Custom2DState.cut_horizontal:
                tog_draw_hxqg.isOn = true;
                break;
            case Custom2DState.cut_vertical:
                tog_draw_zxqg.isOn = true;
                break;

            case Custom2DState.draw_ellipse_whole:
                tog_draw_ellipse_ta.isOn = true;
                break;
            case Custom2DState.draw_Rect_whole:
                tog_draw_rect_ta.isOn = true;
                break;
            case Custom2DState.draw_WJX_whole:
                tog_draw_wjx_ta.isOn = true;
                break;
            case Custom2DState.draw_aotu_tex:
                tog_draw_tex.isOn = true;
                break;

            case Custom2DState.draw_line_px:
                tog_draw_line_px.isOn = true;
                break;
            case Custom2DState.draw_polygon_rect_px:
                tog_draw_rect_ta_px.isOn = true;
                break;
            case Custom2DState.draw_polygon_ellipse_px:
                tog_draw_ellipse_ta_px.isOn = true;
                break;
            case Custom2DState.draw_polygon_wjx_px:
                tog_draw_wjx_ta_px.isOn = true;
                break;
        }
        // The cancel button's parent is hidden by default and shown only for the states listed
        // below, which include states with no toggle of their own, such as move_point or
        // ctrl_camera.
        btn_draw_cancel.transform?.parent?.gameObject?.SetActive(false);
        switch (t)
        {
            case Custom2DState.free:
            case Custom2DState.drawline_2d:
            case Custom2DState.drawrect_2d:
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
            case Custom2DState.cut_regular_pol:
            case Custom2DState.cut_offset:
            case Custom2DState.cut_horizontal:
            case Custom2DState.cut_vertical:
            case Custom2DState.move_point:
            case Custom2DState.move_point_px:
            case Custom2DState.move_custom_lie_line:
            case Custom2DState.move_custom_hang_line:
            case Custom2DState.move_line:
            case Custom2DState.ctrl_camera:
            case Custom2DState.offset_line:
            case Custom2DState.draw_line_px:
                btn_draw_cancel.transform?.parent?.gameObject?.SetActive(true);
                break;
            default:
                break;
        }
    }


    private void InitUIEvent()
    {
        tog_draw_line.onValueChanged.AddListener(OnClickTogDrawLine);
        tog_draw_rect.onValueChanged.AddListener(OnClickTogDrawRect);
        tog_draw_zdbx.onValueChanged.AddListener(OnClickTogCutZDBX);
        tog_draw_offset.onValueChanged.AddListener(OnClickTogCutOffset);
        tog_draw_offset_line.onValueChanged.AddListener(OnClickTogCutOffsetLine);
        tog_draw_hxqg.onValueChanged.AddListener(OnClickTogCutHX);
        tog_draw_zxqg.onValueChanged.AddListener(OnClickTogCutZX);
        input_zdbx_num.onEndEdit.AddListener(OnEndEditZDBXNum);
        input_offset_magin.onEndEdit.AddListener(OnEndEditOffsetMagin);
        input_offset_line_magin.onEndEdit.AddListener(OnEndEditOffsetLineMagin);
        tog_draw_ellipse_ta.onValueChanged.AddListener(OnClickTogDrawEllipseWhole);
        tog_draw_rect_ta.onValueChanged.AddListener(OnClickTogDrawRectWhole);
        tog_draw_wjx_ta.onValueChanged.AddListener(OnClickTogDrawWJXWhole);
        tog_draw_tex.onValueChanged.AddListener(OnClickTogDrawAotuTex);
        tog_draw_line_px.onValueChanged.AddListener(OnClickTogDrawLinePX);
        tog_draw_ellipse_ta_px.onValueChanged.AddListener(OnClickTogDrawEllipseWholePX);
        tog_draw_rect_ta_px.onValueChanged.AddListener(OnClickTogDrawRectWholePX);
        tog_draw_wjx_ta_px.onValueChanged.AddListener(OnClickTogDrawWJXWholePX);
        btn_draw_cancel.onClick.AddListener(OnClickButtonCancel);
        btn_draw_ok.onClick.AddListener(OnClickButtonOK);
    }

    #region 拆分
    private void OnClickTogDrawLine(bool b)
    {
        OnClickCutTog(b, Custom2DState.drawline_2d);
    }
    private void OnClickTogDrawRect(bool b)
    {
        OnClickCutTog(b, Custom2DState.drawrect_2d);
    }
    private void OnClickTogCutZDBX(bool b)
    {
        OnClickCutTog(b, Custom2DState.cut_regular_pol);
    }
    private void OnClickTogCutOffset(bool b)
    {
        OnClickCutTog(b, Custom2DState.cut_offset);
    }
    private void OnClickTogCutOffsetLine(bool b)
    {
        OnClickCutTog(b, Custom2DState.offset_line);
    }
    private void OnClickTogCutHX(bool b)
    {
        OnClickCutTog(b, Custom2DState.cut_horizontal);
    }
    private void OnClickTogCutZX(bool b)
    {
        OnClickCutTog(b, Custom2DState.cut_vertical);
    }
    /// <summary>
    /// Turning a cut toggle on sends t with false and shows the cancel panel. Turning one off sends
    /// free, and hides the panel, only when no cut toggle is still on. So if another cut toggle is
    /// already on at that moment, the off event sends nothing.
    /// </summary>
    private void OnClickCutTog(bool b, Custom2DState t)
    {
        if (!b_init_ok) return;
        if (b)
        {
            ActionChangeState?.Invoke(t, false);
            btn_draw_cancel.transform?.parent?.gameObject?.SetActive(true);
        }
        else
        {
            if (CheckAllTogIsFalse())
            {
                ActionChangeState?.Invoke(Custom2DState.free, true);
                btn_draw_cancel.transform?.parent?.gameObject?.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Looks only at the seven cut toggles; polygon and px toggles do not keep the cut group out of
    /// free.
    /// </summary>
    private bool CheckAllTogIsFalse()
    {
        if (tog_draw_line.isOn) return false;
        if (tog_draw_rect.isOn) return false;
        if (tog_draw_zdbx.isOn) return false;
        if (tog_draw_offset.isOn) return false;
        if (tog_draw_offset_line.isOn) return false;
        if (tog_draw_hxqg.isOn) return false;
        if (tog_draw_zxqg.isOn) return false;
        return true;
    }
    #endregion 拆分

    #region 多边形
    private void OnClickTogDrawEllipseWhole(bool b)
    {
        OnClickPolygonTog(b,Custom2DState.draw_ellipse_whole);
    }
    private void OnClickTogDrawRectWhole(bool b)
    {
        OnClickPolygonTog(b, Custom2DState.draw_Rect_whole);
    }
    private void OnClickTogDrawWJXWhole(bool b)
    {
        OnClickPolygonTog(b, Custom2DState.draw_WJX_whole);
    }
    private void OnClickTogDrawAotuTex(bool b)
    {
        OnClickPolygonTog(b, Custom2DState.draw_aotu_tex);
    }
    /// <summary>
    /// Includes tog_draw_tex, so that toggle being on also stops the polygon group from returning
    /// to free.
    /// </summary>
    private bool CheckAllTogIsFalsePolygon()
    {
        if (tog_draw_rect_ta.isOn) return false;
        if (tog_draw_ellipse_ta.isOn) return false;
        if (tog_draw_wjx_ta.isOn) return false;
        if (tog_draw_tex.isOn) return false;
        return true;
    }
    /// <summary>
    /// Follows the same pattern as OnClickCutTog for the polygon group, with two differences:
    /// turning a toggle on hides the cancel panel, and returning to free leaves the panel as it is.
    /// </summary>
    private void OnClickPolygonTog(bool b, Custom2DState t)
    {
        if (!b_init_ok) return;
        if (b)
        {
            ActionChangeState?.Invoke(t, false);
            btn_draw_cancel.transform?.parent?.gameObject?.SetActive(false);
        }
        else
        {
            if (CheckAllTogIsFalsePolygon())
            {
                ActionChangeState?.Invoke(Custom2DState.free, true);
            }
        }
    }
    #endregion 多边形

    #region 平行
    private void OnClickTogDrawLinePX(bool b)
    {
        OnClickPXTog(b, Custom2DState.draw_line_px);
    }
    private void OnClickTogDrawEllipseWholePX(bool b)
    {
        OnClickPXTog(b, Custom2DState.draw_polygon_ellipse_px);
    }
    private void OnClickTogDrawRectWholePX(bool b)
    {
        OnClickPXTog(b, Custom2DState.draw_polygon_rect_px);
    }
    private void OnClickTogDrawWJXWholePX(bool b)
    {
        OnClickPXTog(b, Custom2DState.draw_polygon_wjx_px);
    }
    private bool CheckAllTogIsFalsePX()
    {
        if (tog_draw_rect_ta_px.isOn) return false;
        if (tog_draw_ellipse_ta_px.isOn) return false;
        if (tog_draw_wjx_ta_px.isOn) return false;
        if (tog_draw_line_px.isOn) return false;
        return true;
    }
    /// <summary>
    /// Passes true with the chosen state, unlike the other two groups. Only draw_line_px shows the
    /// cancel panel; the three polygon px states and any other value hide it.
    /// </summary>
    private void OnClickPXTog(bool b, Custom2DState t)
    {
        if (!b_init_ok) return;
        if (b)
        {
            ActionChangeState?.Invoke(t, true);
            switch (t)
            {
                case Custom2DState.draw_line_px:
                    btn_draw_cancel.transform?.parent?.gameObject?.SetActive(true);
                    break;
                case Custom2DState.draw_polygon_ellipse_px:
                case Custom2DState.draw_polygon_rect_px:
                case Custom2DState.draw_polygon_wjx_px:
                    btn_draw_cancel.transform?.parent?.gameObject?.SetActive(false);
                    break;
                default:
                    btn_draw_cancel.transform?.parent?.gameObject?.SetActive(false);
                    break;
            }
        }
        else
        {
            // Free is sent only once no px toggle remains on; the cancel panel is not touched on
            // this path.
            if (CheckAllTogIsFalsePX())
            {
                ActionChangeState?.Invoke(Custom2DState.free, true);
            }
        }
    }
    #endregion 平行

    #region 按鈕 輸入框
    private void OnClickButtonCancel()
    {
        if (!b_init_ok) return;
        // Only raises the delegate. Toggles and the cancel panel are left as they are until the
        // subscriber or the next InitUI changes them.
        ActionDrawCancel?.Invoke();
    }
    private void OnClickButtonOK()
    {
        if (!b_init_ok) return;
        // Sends free with true to end the current tool; the toggles themselves are not reset here.
        ActionChangeState?.Invoke(Custom2DState.free, true);
    }
    private void OnEndEditZDBXNum(string s)
    {
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        int num = 0;
        // Abs runs before the parse check, but a failed parse returns anyway, so text like "abc"
        // sends nothing. Clamped values are written back to the field: "-2" becomes 2 and then 3,
        // and "45" becomes 30.
        bool b = int.TryParse(s, out num);
        num = Mathf.Abs(num);
        if (!b) return;
        if (num < 3)
        {
            num = 3;
            input_zdbx_num.text = num.ToString();
        }
        if (num > 30)
        {
            num = 30;
            input_zdbx_num.text = num.ToString();
        }
        ActionChangeNumZDBX?.Invoke(num);
    }
    private void OnEndEditOffsetMagin(string s)
    {
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num)) return;
        // Keeps the sign while raising small magnitudes to min_offset: "3" gives 5 and "-3" gives
        // -5. "0" counts as positive and gives 5.
        bool isZengda = num>=0?true:false;
        if (Mathf.Abs(num) < 5)
        {
            if (isZengda)
            {
                num = min_offset;
            }
            else
            {
                num = -min_offset;
            }
        }
        // Then clamps to ±max_offset, so "-2500" gives -2000 and "2500" gives 2000.
        if (num < -max_offset)
        {
            num = -max_offset;
        }
        if (num > max_offset)
        {
            num = max_offset;
        }
        ActionChangeOffsetMagon?.Invoke(num);
        // The guard is dropped while the value is written back, so any handler raised by the text
        // change returns early. Unlike the other two inputs, this field is rewritten even when the
        // value was not clamped.
        b_init_ok = false;
        input_offset_magin.text = num.ToString();
        b_init_ok = true;
    }
    private void OnEndEditOffsetLineMagin(string s)
    {
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        int num = 0;
        bool b = int.TryParse(s, out num);
        // The sign is discarded, then the value is clamped to 5..1000: "-3" becomes 3 and then 5,
        // and "1200" becomes 1000. A failed parse sends nothing.
        num = Mathf.Abs(num);
        if (!b) return;
        if (num < 5)
        {
            num = 5;
            input_offset_line_magin.text = num.ToString();
        }
        if (num > 1000)
        {
            num = 1000;
            input_offset_line_magin.text = num.ToString();
        }
        ActionChangeOffsetLineMagon?.Invoke(num);
    }
    #endregion 按鈕 輸入框
}
