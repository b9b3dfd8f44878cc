/*
 * Routes the current selection to one of several sub-panels. Each Show overload is picked by the
 * list's element type: it makes this canvas visible, hides every sub-panel, hands the chosen
 * sub-panel this class's matching callbacks, and shows it. The area overload also chooses by the
 * runtime type of the first item's mng. Because callbacks are copied at Show time, the owner must
 * assign the public Action fields before calling Show for them to reach the sub-panel.
 */
using System.Collections.Generic;
using DrawObjs;
using UnityEngine;
using UnityEngine.Events;

public class UICustomWallInfo : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private UICustomRootPlaneInfo choose_custom_root_plane_info;
    [SerializeField]
    private UICustomCutPlaneInfo choose_custom_cut_plane_info;
    [SerializeField]
    private UICustomClosePlaneInfo choose_custom_close_plane_info;
    [SerializeField]
    private UICustomWallLineInfo choose_custom_line_info;
    [SerializeField]
    private UICustomWallLieInfo choose_custom_lie_info;
    [SerializeField]
    private UICustomWallHangInfo choose_custom_hang_info;
    [SerializeField]
    private PlateHoleZhenLieItemInfo choose_zhenlie_item_info;
    [SerializeField]
    private UICustomClosePXInfo choose_px_close_info;
    [SerializeField]
    private UICustomOpenLinePXInfo choose_px_openLine_info;

    /// <summary>
    /// Array callbacks shared by the hole-line and close-plane sub-panels. The delegate is copied
    /// on each Show, so reassigning it later does not reach a sub-panel that is already showing.
    /// </summary>
    public System.Action<int, int, int, int, int> ActionRectArray;
    public System.Action<int, int, int> ActionRingArray;
    public System.Action ActionClose;
    public System.Action<int, int, int, int, int> ActionRectArrayChange;
    public System.Action<int, int, int> ActionRingArrayChange;

    /*----------编辑坐标.----------*/
    public System.Action<bool> ActionOnChangeHoleZhenLieItemHide;
    /// <summary>
    /// Passed to the hole array item panel by the PlateHoleZhenLieItem2D overload.
    /// </summary>
    public System.Action<int> ActionOnChangeHoleZhenLieItemPosX;
    public System.Action<int> ActionOnChangeHoleZhenLieItemPosY;
    public System.Action<int> ActionOnChangeHoleZhenLieItemAngle;
    public System.Action<int> ActionOnChangeHoleZhenLieItemZoom;

    /// <summary>
    ///  修改孔位线类型
    /// </summary>
    public System.Action<Data.Common.EnumLineType> ActionChangeLineType;
    /// <summary>
    /// 修改线的长度
    /// </summary>
    public System.Action<int> ActionChangeLineLength;
    /// <summary>
    /// 修改线的粗度
    /// </summary>
    public System.Action<int> ActionChangeLineWidth;
    /// <summary>
    /// 修改线的角度
    /// </summary>
    public System.Action<int> ActionChangeLineAngle;
    /// <summary>
    /// 修改封闭线线的第一个角度
    /// </summary>
    public System.Action<int> ActionChangeLineJX_O;
    /// <summary>
    /// 修改封闭线线的指定倍数
    /// </summary>
    public System.Action<int> ActionChangeLineJX_ZDBX_Num;
    /// <summary>
    /// 修改孔位在线上的坐标_宽度
    /// </summary>
    public System.Action<int> ActionChangePX_Width;
    /// <summary>
    /// 修改孔位在线上的坐标_高度
    /// </summary>
    public System.Action<int> ActionChangePX_Height;
    /// <summary>
    /// 修改孔位在线上的位置,左  中  右
    /// </summary>
    public System.Action<int> ActionChangePX_Pos;
    /// <summary>
    /// 修改孔位在线上的方向,正  反
    /// </summary>
    public System.Action<bool> ActionChangePX_Dir;



    #region 内部 & 显示.

    /// <summary>
    /// 隐藏.
    /// </summary>
    public void Hide()
    {
        // Every sub-panel is hidden before this canvas is hidden. The open-line panel's Hide
        // invokes its current ActionClose.
        HideAll();
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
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
    /// 隐藏所有的UI.
    /// </summary>
    void HideAll()
    {
        // Every Show overload calls this. Sub-panels that clear their callbacks in Hide, such as
        // the root plane panel, lose them here until their next Show.
        choose_custom_root_plane_info.Hide();
        choose_custom_cut_plane_info.Hide();
        choose_custom_line_info.Hide();
        choose_custom_lie_info.Hide();
        choose_custom_hang_info.Hide();
        choose_custom_close_plane_info.Hide();
        choose_zhenlie_item_info.Hide(); ;
        choose_px_close_info.Hide();
        choose_px_openLine_info.Hide();
    }

    public void Show(List<CustomPXLineOpen2D> data)
    {
        Show();
        // HideAll runs before the new callbacks are assigned, so the open-line panel's Hide
        // invokes whichever ActionClose it held from earlier.
        HideAll();
        // Assigned before Show(data), because that panel's initialization may already invoke
        // ActionClose.
        choose_px_openLine_info.ActionRectArray = ActionRectArray;
        choose_px_openLine_info.ActionRingArray = ActionRingArray;
        choose_px_openLine_info.ActionClose = ActionClose;
        choose_px_openLine_info.ActionRectArrayChange = ActionRectArrayChange;
        choose_px_openLine_info.ActionRingArrayChange = ActionRingArrayChange;
        choose_px_openLine_info.ActionChangeLineType = ActionChangeLineType;
        choose_px_openLine_info.ActionChangePX_Width = ActionChangePX_Width;
        choose_px_openLine_info.ActionChangePX_Height = ActionChangePX_Height;
        choose_px_openLine_info.ActionChangePX_Pos = ActionChangePX_Pos;
        choose_px_openLine_info.ActionChangePX_Dir = ActionChangePX_Dir;

        choose_px_openLine_info.Show(data);
    }
    public void Show(List<CustomPXLineClose2D> data)
    {
        Show();
        HideAll();
        choose_px_close_info.ActionRectArray = ActionRectArray;
        choose_px_close_info.ActionRingArray = ActionRingArray;
        choose_px_close_info.ActionClose = ActionClose;
        choose_px_close_info.ActionRectArrayChange = ActionRectArrayChange;
        choose_px_close_info.ActionRingArrayChange = ActionRingArrayChange;

        choose_px_close_info.ActionChangeLineType = ActionChangeLineType;
        choose_px_close_info.ActionChangeLineLength = ActionChangeLineLength;
        choose_px_close_info.ActionChangeLineWidth = ActionChangeLineWidth;
        choose_px_close_info.ActionChangeLineAngle = ActionChangeLineAngle;
        choose_px_close_info.ActionChangeLineJX_O = ActionChangeLineJX_O;
        choose_px_close_info.ActionChangeLineJX_ZDBX_Num = ActionChangeLineJX_ZDBX_Num;
        choose_px_close_info.ActionChangePX_Width = ActionChangePX_Width;
        choose_px_close_info.ActionChangePX_Height = ActionChangePX_Height;
        choose_px_close_info.ActionChangePX_Pos = ActionChangePX_Pos;
        choose_px_close_info.ActionChangePX_Dir = ActionChangePX_Dir;

        choose_px_close_info.Show(data);
    }


    /// <summary>
    /// 围.
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="ActionOnChange">改变板块布局.</param>
    /// <param name="ActionOnChangeRootOffsetNewCut">改变出切割线.</param>
    public void Show(List<CustomArea2D> _data,
        System.Action ActionOnChange,
        System.Action<int> ActionOnChangeRootOffsetNewCut)
    {
        // A missing first item or mng hides the whole panel. Otherwise the first matching mng type
        // wins, in the order root, cut line, close line. Any other mng type leaves the panel as it
        // was.
        if (_data == null || _data.Count == 0 ||
            _data[0] == null ||
            _data[0].mng == null)
        {
            Hide();
            return;
        }
        if (_data[0].mng is CustomRootPlaneMesh)
        {
            Show();
            HideAll();

            choose_custom_root_plane_info.Show(_data, ActionOnChange, ActionOnChangeRootOffsetNewCut);
            return;
        }
        if (_data[0].mng is CustomCutLinePlaneMesh)
        {
            Show();
            HideAll();

            choose_custom_cut_plane_info.Show(_data, ActionOnChange);
            return;
        }
        if (_data[0].mng is CustomCloseLineAreaMesh)
        {
            Show();
            HideAll();

            // Here the array callbacks are assigned after Show, so they are not yet in place while
            // that sub-panel runs its own Show.
            choose_custom_close_plane_info.Show(_data, ActionOnChange);
            // 阵列.
            choose_custom_close_plane_info.ActionRectArray = ActionRectArray;
            choose_custom_close_plane_info.ActionRingArray = ActionRingArray;
            choose_custom_close_plane_info.ActionClose = ActionClose;
            choose_custom_close_plane_info.ActionRectArrayChange = ActionRectArrayChange;
            choose_custom_close_plane_info.ActionRingArrayChange = ActionRingArrayChange;
            return;
        }
    }


    /// <summary>
    /// 孔坐标.
    /// </summary>
    /// <param name="_data"></param>
    public void Show(List<PlateHoleZhenLieItem2D> _data)
    {
        Show();
        HideAll();

        choose_zhenlie_item_info.ActionOnChangeHoleZhenLieItemHide = ActionOnChangeHoleZhenLieItemHide;
        choose_zhenlie_item_info.ActionOnChangeHoleZhenLieItemPosX = ActionOnChangeHoleZhenLieItemPosX;
        choose_zhenlie_item_info.ActionOnChangeHoleZhenLieItemPosY = ActionOnChangeHoleZhenLieItemPosY;
        choose_zhenlie_item_info.ActionOnChangeHoleZhenLieItemAngle = ActionOnChangeHoleZhenLieItemAngle;
        choose_zhenlie_item_info.ActionOnChangeHoleZhenLieItemZoom = ActionOnChangeHoleZhenLieItemZoom;

        choose_zhenlie_item_info.Show(_data);

    }

    /// <summary>
    /// 线.
    /// </summary>
    /// <param name="_data"></param>
    public void Show(List<CustomLine2D> _data, System.Action ActionOnChange)
    {
        Show();
        HideAll();

        choose_custom_line_info.Show(_data, ActionOnChange);
    }

    /// <summary>
    /// Both the CustomLie and CustomHang overloads take a parameter named ActionChangeWidth. The
    /// hang panel receives it as its height callback.
    /// </summary>
    public void Show(List<CustomLie> _data, System.Action<int> ActionChangeWidth)
    {
        Show();
        HideAll();

        choose_custom_lie_info.Show(_data, ActionChangeWidth);
    }

    public void Show(List<CustomHang> _data, System.Action<int> ActionChangeWidth)
    {
        Show();
        HideAll();

        choose_custom_hang_info.Show(_data, ActionChangeWidth);
    }

    #endregion

}
