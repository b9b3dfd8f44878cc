/*
 * Drives the board-size panel for one cabinet group. Open takes a ModelGroupCtl, decides whether
 * the DingBaoCe/CeBaoDing row and the backboard row appear, and calls InitList to build one row
 * for each direction whose board list is non-empty. Turning on a row's name toggle can lead to
 * SetInfoWindow, which stores that board in the shared field board and fills the spacing,
 * thickness and widthness inputs from its first entry. Most end-edit handlers write the new value
 * to every ModelAttrModifier in board through a SetSpace* helper, then call SetInnerSpace.
 * SetInnerSpace updates the group's thickness on that side and shifts the spacing of neighbouring
 * boards whose footprint overlaps it. isAmend records that something changed, and Close hands it
 * to the callback that Open received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ModelClass;
using static FCLComm;
using Data.Plate;

/// <summary>
/// 板件尺寸控制器
/// </summary>
public class BoardInfoWindow : MonoBehaviour
{
    /// <summary>
    /// Open rebuilds this scroll view's content layout and then sizes the whole panel from the
    /// content height.
    /// </summary>
    public ScrollRect scrollRect;
    /// <summary>
    /// Row holding togDingBaoCe and togCeBaoDing. Open shows it only for column cabinets that have
    /// a 顶板 and at least one side board.
    /// </summary>
    public RectTransform rectDingCe;
    /// <summary>
    /// Each toggle runs DingBaoCe or CeBaoDing on the current target only when it turns on. Turning
    /// it off changes nothing.
    /// </summary>
    public Toggle togDingBaoCe, togCeBaoDing;
    /// <summary>
    /// Row for the backboard thickness input. Open shows it only for column cabinets that contain a
    /// 背板.
    /// </summary>
    public RectTransform rectBackboard;
    public InputField inputBackboard;

    /// <summary>
    /// Template row that stays inactive. InitList clones it into the same parent once for each
    /// board direction.
    /// </summary>
    public RectTransform rectTemp;

    /// <summary>
    /// Detail panel for one board. It is hidden on Awake and on Open, and a row's name toggle shows
    /// or hides it.
    /// </summary>
    public RectTransform rectInfoWindow;
    public ScrollRect scrollInfoRect;
    /// <summary>
    /// Clones made by the last InitList. The next InitList destroys them first, so rows from an
    /// earlier target do not pile up.
    /// </summary>
    private List<RectTransform> rectLists = new List<RectTransform>();

    /// <summary>
    /// Optional toggle. Awake and SetInfoWindow both check it for null before use.
    /// </summary>
    public Toggle togColorSameDoor;
    /// <summary>
    /// 四个方向留白
    /// </summary>
    public InputField inputLeft, inputRight, inputUp, inputDown, inputFront, inputBack;
    /// <summary>
    /// 宽度和厚度
    /// </summary>
    public InputField inputWidthness, inputThickness;
    /// <summary>
    /// Group being edited, set by Open. Handlers that read its zoomWidth, zoomHigh or zoomThick
    /// assume Open has already run.
    /// </summary>
    private ModelGroupCtl mgcTarget;
    /// <summary>
    /// Show toggle for each direction, taken from the latest InitList. SetInnerSpace reads it to
    /// switch 底板 and 底脚板 visibility from code.
    /// </summary>
    private Dictionary<BoardDirection, Toggle> togShows = new Dictionary<BoardDirection, Toggle>();
    /// <summary>
    /// Board direction and list shown in the detail panel, set by SetInfoWindow. Until a row is
    /// picked its Value is null, so the input handlers depend on a prior selection.
    /// </summary>
    private KeyValuePair<BoardDirection, List<ModelAttrModifier>> board;

    public Text widthText, hightText, depthText;

    public Button btnClose;

    /// <summary>
    /// Set to true by edits, passed to the close callback by Close, and cleared again by both Open
    /// and Close.
    /// </summary>
    public bool isAmend = false;
    /// <summary>
    /// While true, SetBackboard returns at once without reading the input.
    /// </summary>
    private bool isSet;
    private RectTransform _thisRect;
    /// <summary>
    /// Casts transform to RectTransform on first use and keeps the result for later calls.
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
    /// Listeners are added here and never removed, so each one is wired exactly once for the life
    /// of the component.
    /// </summary>
    void Awake()
    {
        rectTemp.gameObject.SetActive(false);

        rectInfoWindow.gameObject.SetActive(false);

        inputLeft.onEndEdit.AddListener(SetLeft);
        inputRight.onEndEdit.AddListener(SetRight);
        inputUp.onEndEdit.AddListener(SetUp);
        inputDown.onEndEdit.AddListener(SetDown);
        inputFront.onEndEdit.AddListener(SetFront);
        inputBack.onEndEdit.AddListener(SetBack);
        inputThickness.onEndEdit.AddListener(SetThickness);
        inputWidthness.onEndEdit.AddListener(SetWidthness);

        btnClose.onClick.AddListener(Close);

        // The lambda reads mgcTarget when the event fires, not when Awake runs, so it always acts
        // on whatever group Open set last.
        togDingBaoCe.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
                DingBaoCe(mgcTarget);
        });
        togCeBaoDing.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
                CeBaoDing(mgcTarget);
        });

        inputBackboard.onEndEdit.AddListener(SetBackboard);

        // The null-conditional skips wiring when the optional colour toggle is not assigned.
        togColorSameDoor?.onValueChanged.AddListener(SetColorSameDoor);
    }

    /// <summary>
    /// Copies the flag to every non-null entry of the current board and marks the panel amended. No
    /// spacing or thickness is recomputed.
    /// </summary>
    private void SetColorSameDoor(bool arg0)
    {
        foreach (var item in board.Value)
        {
            if (item != null)
                item.colorSameDoor = arg0;
        }
        isAmend = true;
    }

    /// <summary>
    /// Applies a new backboard thickness to every 背板 of the target and then sets their back
    /// spacing. It reads the list straight from mgcTarget.boardDic rather than from the panel's
    /// board, so it works even when no row has been picked.
    /// </summary>
    private void SetBackboard(string arg0)
    {
        if (isSet || mgcTarget == null) return;

        // InputValueRange receives the text, the range arguments 0 and 18, and the first 背板's
        // current zoomThick as the default. Indexing [0] needs at least one 背板, and Open only
        // shows this row when ContainBoard reports one.
        int newValue = CommFun.CommFuns.InputValueRange(arg0, 0, 18, mgcTarget.boardDic[BoardDirection.背板][0].zoomThick, false);
        // Writes the accepted number back so the field shows what was actually applied.
        inputBackboard.text = newValue.ToString();
        var item = new KeyValuePair<BoardDirection, List<ModelAttrModifier>>(BoardDirection.背板, mgcTarget.boardDic[BoardDirection.背板]);
        SetSpaceThickness(item.Value, newValue);
        // A backboard thinner than 18 gets a back spacing of 18, and a full 18 gets 0. For
        // example, typing 9 gives space_Back 18, while typing 18 gives space_Back 0.
        if (newValue < 18)
            SetSpaceBack(item.Value, 18);
        else
            SetSpaceBack(item.Value, 0);

        // Passing the 背板 pair makes SetInnerSpace recompute the group's front thickness and the
        // back spacing of the boards it overlaps.
        SetInnerSpace(mgcTarget, item);
    }


    /// <summary>
    /// Rearranges the joints between the 顶板 and the side boards for column cabinets with a
    /// non-empty 顶板 list. When IsDefaultCeBaoDingArk is true, every affected spacing is reset to 0.
    /// Otherwise the 顶板 gets a side spacing equal to the side board's realWidth, and that side
    /// board gets space_Up equal to minus the 顶板's realHigh. For example, a left side 18 wide and a
    /// top 18 high give the top space_Left 18 and the left side space_Up -18. Corner column
    /// cabinets also pair the 顶板 with 背板 on the front and 封板 on the back, using realThick. It
    /// neither calls SetInnerSpace nor sets isAmend.
    /// </summary>
    public void CeBaoDing(ModelGroupCtl _mgcTarget)
    {
        if (_mgcTarget == null || !_mgcTarget.IsColumnArk) return;
        if (_mgcTarget.boardDic.ContainsKey(BoardDirection.顶板) && _mgcTarget.boardDic[BoardDirection.顶板].Count > 0)
        {
            if (_mgcTarget.IsDefaultCeBaoDingArk)
            {
                if (_mgcTarget.boardDic.ContainsKey(BoardDirection.左侧板))
                {
                    SetSpaceLeft(_mgcTarget.boardDic[BoardDirection.顶板], 0);
                    SetSpaceUp(_mgcTarget.boardDic[BoardDirection.左侧板], 0);
                }

                if (_mgcTarget.boardDic.ContainsKey(BoardDirection.右侧板))
                {
                    SetSpaceRight(_mgcTarget.boardDic[BoardDirection.顶板], 0);
                    SetSpaceUp(_mgcTarget.boardDic[BoardDirection.右侧板], 0);
                }
                if (_mgcTarget.IsCornerColumnArk())
                {
                    if (_mgcTarget.boardDic.ContainsKey(BoardDirection.背板))
                    {
                        SetSpaceFront(_mgcTarget.boardDic[BoardDirection.顶板], 0);
                        SetSpaceUp(_mgcTarget.boardDic[BoardDirection.背板], 0);
                    }
                    if (_mgcTarget.boardDic.ContainsKey(BoardDirection.封板))
                    {
                        SetSpaceBack(_mgcTarget.boardDic[BoardDirection.顶板], 0);
                        SetSpaceUp(_mgcTarget.boardDic[BoardDirection.封板], 0);
                    }
                }
            }
            else
            {
                if (_mgcTarget.boardDic.ContainsKey(BoardDirection.左侧板))
                {
                    SetSpaceLeft(_mgcTarget.boardDic[BoardDirection.顶板], _mgcTarget.boardDic[BoardDirection.左侧板][0].realWidth);
                    SetSpaceUp(_mgcTarget.boardDic[BoardDirection.左侧板], -_mgcTarget.boardDic[BoardDirection.顶板][0].realHigh);
                }

                if (_mgcTarget.boardDic.ContainsKey(BoardDirection.右侧板))
                {
                    SetSpaceRight(_mgcTarget.boardDic[BoardDirection.顶板], _mgcTarget.boardDic[BoardDirection.右侧板][0].realWidth);
                    SetSpaceUp(_mgcTarget.boardDic[BoardDirection.右侧板], -_mgcTarget.boardDic[BoardDirection.顶板][0].realHigh);
                }
                if (_mgcTarget.IsCornerColumnArk())
                {
                    if (_mgcTarget.boardDic.ContainsKey(BoardDirection.背板))
                    {
                        SetSpaceFront(_mgcTarget.boardDic[BoardDirection.顶板], _mgcTarget.boardDic[BoardDirection.背板][0].realThick);
                        SetSpaceUp(_mgcTarget.boardDic[BoardDirection.背板], -_mgcTarget.boardDic[BoardDirection.顶板][0].realHigh);
                    }
                    if (_mgcTarget.boardDic.ContainsKey(BoardDirection.封板))
                    {
                        SetSpaceBack(_mgcTarget.boardDic[BoardDirection.顶板], _mgcTarget.boardDic[BoardDirection.封板][0].realThick);
                        SetSpaceUp(_mgcTarget.boardDic[BoardDirection.封板], -_mgcTarget.boardDic[BoardDirection.顶板][0].realHigh);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirror of CeBaoDing. When IsDefaultCeBaoDingArk is true, the 顶板 gets the negative side width
    /// or thickness and the side boards are raised by the 顶板's realHigh. Otherwise everything is
    /// reset to 0. Whichever arrangement matches the cabinet's default therefore yields zeros, and
    /// the other one yields offsets of one board size. For example, a left side with realWidth 18
    /// gives the top space_Left -18 here.
    /// </summary>
    public void DingBaoCe(ModelGroupCtl _mgcTarget)
    {
        if (_mgcTarget == null || !_mgcTarget.IsColumnArk) return;
        if (_mgcTarget.boardDic.ContainsKey(BoardDirection.顶板) && _mgcTarget.boardDic[BoardDirection.顶板].Count > 0
            && _mgcTarget.boardDic.ContainsKey(BoardDirection.顶板) && _mgcTarget.boardDic[BoardDirection.顶板].Count > 0)
        {
            if (_mgcTarget.IsDefaultCeBaoDingArk)
            {
                if (_mgcTarget.boardDic.ContainsKey(BoardDirection.左侧板))
                {
                    SetSpaceLeft(_mgcTarget.boardDic[BoardDirection.顶板], -_mgcTarget.boardDic[BoardDirection.左侧板][0].realWidth);
                    SetSpaceUp(_mgcTarget.boardDic[BoardDirection.左侧板], _mgcTarget.boardDic[BoardDirection.顶板][0].realHigh);
                }

                if (_mgcTarget.boardDic.ContainsKey(BoardDirection.右侧板))
                {
                    SetSpaceRight(_mgcTarget.boardDic[BoardDirection.顶板], -_mgcTarget.boardDic[BoardDirection.右侧板][0].realWidth);
                    SetSpaceUp(_mgcTarget.boardDic[BoardDirection.右侧板], _mgcTarget.boardDic[BoardDirection.顶板][0].realHigh);
                }

                if (_mgcTarget.IsCornerColumnArk())
                {
                    if (_mgcTarget.boardDic.ContainsKey(BoardDirection.背板))
                    {
                        SetSpaceFront(_mgcTarget.boardDic[BoardDirection.顶板], -_mgcTarget.boardDic[BoardDirection.背板][0].realThick);
                        SetSpaceUp(_mgcTarget.boardDic[BoardDirection.背板], _mgcTarget.boardDic[BoardDirection.顶板][0].realHigh);
                    }
                    if (_mgcTarget.boardDic.ContainsKey(BoardDirection.封板))
                    {
                        SetSpaceBack(_mgcTarget.boardDic[BoardDirection.顶板], -_mgcTarget.boardDic[BoardDirection.封板][0].realThick);
                        SetSpaceUp(_mgcTarget.boardDic[BoardDirection.封板], _mgcTarget.boardDic[BoardDirection.顶板][0].realHigh);
                    }
                }
            }
            else
            {
                if (_mgcTarget.boardDic.ContainsKey(BoardDirection.左侧板))
                {
                    SetSpaceLeft(_mgcTarget.boardDic[BoardDirection.顶板], 0);
                    SetSpaceUp(_mgcTarget.boardDic[BoardDirection.左侧板], 0);
                }

                if (_mgcTarget.boardDic.ContainsKey(BoardDirection.右侧板))
                {
                    SetSpaceRight(_mgcTarget.boardDic[BoardDirection.顶板], 0);
                    SetSpaceUp(_mgcTarget.boardDic[BoardDirection.右侧板], 0);
                }

                if (_mgcTarget.IsCornerColumnArk())
                {
                    if (_mgcTarget.boardDic.ContainsKey(BoardDirection.背板))
                    {
                        SetSpaceFront(_mgcTarget.boardDic[BoardDirection.顶板], 0);
                        SetSpaceUp(_mgcTarget.boardDic[BoardDirection.背板], 0);
                    }
                    if (_mgcTarget.boardDic.ContainsKey(BoardDirection.封板))
                    {
                        SetSpaceBack(_mgcTarget.boardDic[BoardDirection.顶板], 0);
                        SetSpaceUp(_mgcTarget.boardDic[BoardDirection.封板], 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取一个列表中后拉条中向后最小的距离
    /// </summary>
    /// <param name="mams"></param>
    /// <returns></returns>
    public int GetMinBackStretch_Y(List<ModelAttrModifier> mams)
    {
        // A null or empty list returns 0 before the loop.
        if (mams == null || mams.Count < 1) return 0;
        // Because res starts at 0, the result is the smaller of 0 and the lowest backStretch_Y.
        // For example, values {5, -3, 2} give -3, and {5, 2} give 0.
        int res = 0;
        foreach (var item in mams)
        {
            res = Mathf.Min(res, item.backStretch_Y);
        }
        return res;
    }

    /// <summary>
    /// 设置内部留白的位置
    /// </summary>
    /// <param name="mgcTarget"></param>
    /// <param name="_board"></param>
    public void SetInnerSpace(ModelGroupCtl mgcTarget, KeyValuePair<BoardDirection, List<ModelAttrModifier>> _board)
    {
        // A null or empty list returns without touching the thickness or isAmend. Visibility is
        // read from the first entry only.
        if (_board.Value == null || _board.Value.Count < 1) return;
        var isShow = _board.Value[0].isShow;

        // Combined bounds of every entry in this board. They are compared against each neighbour's
        // bounds, in metres, on the plane facing this side.
        var boundsMax = mgcTarget.GetBounds(_board.Value, true);
        Bounds? boundsItem = null;
        int rect_relation = -1;
        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        List<BoardDirection> bds = new List<BoardDirection>();

        // space_zero keeps the group's thickness on this side from before the update. The shift
        // branches compute the neighbour's old spacing minus space_zero plus the current
        // thickness, so the neighbour moves by the same amount.
        int space_zero = 0;
        int target_zero = 0;

        switch (_board.Key)
        {
            case BoardDirection.顶板:
                {
                    // The top thickness is zoomHigh + frontStretch_Y + space_Up - space_Down of
                    // the first 顶板. For example, 18 + 0 + 0 - 0 gives 18, and adding space_Down 5
                    // gives 13.
                    space_zero = mgcTarget.thickness_Up;
                    if (!isShow) mgcTarget.SetUpThickness(0);
                    else
                    {
                        int target_zero2 = _board.Value[0].zoomHigh + _board.Value[0].frontStretch_Y + _board.Value[0].space_Up - _board.Value[0].space_Down;
                        mgcTarget.SetUpThickness(target_zero2);
                    }
                    //底拉条影响留白设置
                    bds.Add(BoardDirection.右侧板);
                    bds.Add(BoardDirection.左侧板);
                    bds.Add(BoardDirection.背板);
                    bds.Add(BoardDirection.封板);
                    bds.Add(BoardDirection.前拉条);
                    bds.Add(BoardDirection.后拉条1);
                    // Top and bottom boards are compared against neighbours in the XZ plane, with
                    // a tolerance of ±0.001 passed to GetTwoRectangleRelation.
                    foreach (var bd in bds)
                    {
                        mams = mgcTarget.GetBoardMAMs(bd);
                        if (mams.Count > 0)
                        {
                            boundsItem = mgcTarget.GetBoardBounds(bd);
                            if (boundsItem.HasValue)
                            {
                                //查看相交的关系
                                rect_relation = FCLComm.GetTwoRectangleRelation(new Vector2(boundsMax.Value.min.x, boundsMax.Value.min.z), new Vector2(boundsMax.Value.max.x, boundsMax.Value.max.z), new Vector2(boundsItem.Value.min.x, boundsItem.Value.min.z), new Vector2(boundsItem.Value.max.x, boundsItem.Value.max.z), -0.001f, 0.001f);
                                //在内部
                                if (rect_relation > 0)
                                {
                                    // With the top shown, an overlapping neighbour gets space_Up =
                                    // thickness_Up - frontStretch_Y. For example, 18 - 0 gives 18.
                                    // With the top hidden, only its frontStretch_Y is cancelled.
                                    if (isShow)
                                    {
                                        target_zero = -mams[0].frontStretch_Y + mgcTarget.thickness_Up;
                                        SetSpaceUp(mams, target_zero);
                                    }
                                    else
                                    {
                                        target_zero = -mams[0].frontStretch_Y;
                                        SetSpaceUp(mams, target_zero);
                                    }

                                }
                            }
                        }
                    }
                    break;
                }
            case BoardDirection.底板:
                {
                    // Bottom case. Here space_zero is the group's thickness_Down before
                    // SetDownThickness runs.
                    space_zero = mgcTarget.thickness_Down;
                    if (!isShow)
                    {
                        if (togShows.ContainsKey(BoardDirection.底脚板))
                        {
                            // Hiding the 底板 also turns the 底脚板's Show toggle off. If that changes
                            // its value, Unity fires that toggle's listener, which runs
                            // SetInnerSpace for the 底脚板.
                            togShows[BoardDirection.底脚板].isOn = false;
                            // Bounds are scaled by 1000 to compare with zoomWidth. When the 底板
                            // spans all but less than MinBoardThickness/2 of the width, its
                            // backStretch_Y is cancelled through space_Down.
                            if (mgcTarget.zoomWidth - boundsMax.Value.size.x * 1000 < MinBoardThickness / 2)
                            {
                                target_zero = -mgcTarget.GetBoardMAMs(BoardDirection.底板)[0].backStretch_Y;
                                SetSpaceDown(mgcTarget.GetBoardMAMs(BoardDirection.底板), target_zero);
                            }
                        }
                        mgcTarget.SetDownThickness(0);
                    }
                    else
                    {
                        // The bottom thickness is zoomHigh + backStretch_Y + space_Down - space_Up
                        // of the first 底板.
                        var target_zero2 = _board.Value[0].zoomHigh + _board.Value[0].backStretch_Y + _board.Value[0].space_Down - _board.Value[0].space_Up;
                        mgcTarget.SetDownThickness(target_zero2);
                    }

                    //底拉条影响留白设置
                    bds = new List<BoardDirection>();
                    bds.Add(BoardDirection.右侧板);
                    bds.Add(BoardDirection.左侧板);
                    bds.Add(BoardDirection.背板);
                    bds.Add(BoardDirection.封板);
                    bds.Add(BoardDirection.后拉条2);
                    foreach (var bd in bds)
                    {
                        mams = mgcTarget.GetBoardMAMs(bd);
                        if (mams.Count > 0)
                        {
                            boundsItem = mgcTarget.GetBoardBounds(bd);
                            if (boundsItem.HasValue)
                            {
                                //查看相交的关系
                                rect_relation = FCLComm.GetTwoRectangleRelation(new Vector2(boundsMax.Value.min.x, boundsMax.Value.min.z), new Vector2(boundsMax.Value.max.x, boundsMax.Value.max.z), new Vector2(boundsItem.Value.min.x, boundsItem.Value.min.z), new Vector2(boundsItem.Value.max.x, boundsItem.Value.max.z), -0.001f, 0.001f);
                                //在内部
                                if (rect_relation > 0)
                                {
                                    // A hidden bottom, or a neighbour with no backStretch_Y, gets
                                    // space_Down = -backStretch_Y, which cancels the stretch.
                                    // Otherwise the neighbour's spacing is shifted. For example,
                                    // space_Down 10 with space_zero 18 and thickness_Down 25 gives
                                    // 10 - 18 + 25 = 17.
                                    if (!isShow || mams[0].backStretch_Y == 0) //后移目前无法被限制，因此默认不变
                                    {
                                        target_zero = -mams[0].backStretch_Y;
                                        SetSpaceDown(mams, target_zero);
                                    }
                                    else
                                    {
                                        target_zero = (int)Mathf.RoundToInt(mams[0].space_Down - space_zero + mgcTarget.thickness_Down);
                                        SetSpaceDown(mams, target_zero);
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            case BoardDirection.左侧板:
                {
                    // Left case. Side boards are compared against neighbours in the ZY plane.
                    space_zero = mgcTarget.thickness_Left;
                    if (!isShow) mgcTarget.SetLeftThickness(0);
                    else
                    {
                        // The left thickness is the board thickness + backStretch_X - space_Right
                        // + space_Left. For example, 18 + 0 - 0 + 2 gives 20.
                        var target_zero2 = _board.Value[0].GetBoardThickness() + _board.Value[0].backStretch_X - _board.Value[0].space_Right + _board.Value[0].space_Left;
                        mgcTarget.SetLeftThickness(target_zero2);
                    }

                    bds.Add(BoardDirection.顶板);
                    bds.Add(BoardDirection.封板);
                    bds.Add(BoardDirection.背板);
                    bds.Add(BoardDirection.底板);
                    bds.Add(BoardDirection.底脚板);
                    bds.Add(BoardDirection.前拉条);
                    bds.Add(BoardDirection.后拉条1);
                    bds.Add(BoardDirection.后拉条2);
                    foreach (var bd in bds)
                    {
                        mams = mgcTarget.GetBoardMAMs(bd);
                        if (mams.Count > 0)
                        {
                            boundsItem = mgcTarget.GetBoardBounds(bd);
                            if (boundsItem.HasValue)
                            {
                                //查看相交的关系
                                rect_relation = FCLComm.GetTwoRectangleRelation(new Vector2(boundsMax.Value.min.z, boundsMax.Value.min.y), new Vector2(boundsMax.Value.max.z, boundsMax.Value.max.y), new Vector2(boundsItem.Value.min.z, boundsItem.Value.min.y), new Vector2(boundsItem.Value.max.z, boundsItem.Value.max.y), -0.001f, 0.001f);
                                //在内部
                                Debug.Log(bd.ToString() + ":" + rect_relation);
                                if (rect_relation > 0)
                                {

                                    // Same pattern as the bottom case, using backStretch_X and the
                                    // neighbours' space_Left.
                                    if (!isShow || mams[0].backStretch_X == 0) //后移目前无法被限制，因此默认不变
                                    {
                                        target_zero = -mams[0].backStretch_X;
                                        SetSpaceLeft(mams, target_zero);
                                    }
                                    else
                                    {
                                        target_zero = (int)Mathf.RoundToInt(mams[0].space_Left - space_zero + mgcTarget.thickness_Left);
                                        SetSpaceLeft(mams, target_zero);
                                    }

                                }
                            }
                        }
                    }
                    break;
                }
            case BoardDirection.右侧板:
                {
                    space_zero = mgcTarget.thickness_Right;
                    if (!isShow) mgcTarget.SetRightThickness(0);
                    else
                    {
                        // The right thickness uses frontStretch_X where the left side uses
                        // backStretch_X, and the spacing signs are swapped.
                        var target_zero2 = _board.Value[0].GetBoardThickness() + _board.Value[0].frontStretch_X - _board.Value[0].space_Left + _board.Value[0].space_Right;
                        mgcTarget.SetRightThickness(target_zero2);
                    }

                    bds.Add(BoardDirection.顶板);
                    bds.Add(BoardDirection.封板);
                    bds.Add(BoardDirection.背板);
                    bds.Add(BoardDirection.底板);
                    bds.Add(BoardDirection.底脚板);
                    bds.Add(BoardDirection.前拉条);
                    bds.Add(BoardDirection.后拉条1);
                    bds.Add(BoardDirection.后拉条2);
                    foreach (var bd in bds)
                    {
                        mams = mgcTarget.GetBoardMAMs(bd);
                        if (mams.Count > 0)
                        {
                            boundsItem = mgcTarget.GetBoardBounds(bd);
                            if (boundsItem.HasValue)
                            {
                                //查看相交的关系
                                rect_relation = FCLComm.GetTwoRectangleRelation(new Vector2(boundsMax.Value.min.z, boundsMax.Value.min.y), new Vector2(boundsMax.Value.max.z, boundsMax.Value.max.y), new Vector2(boundsItem.Value.min.z, boundsItem.Value.min.y), new Vector2(boundsItem.Value.max.z, boundsItem.Value.max.y), -0.001f, 0.001f);
                                //在内部
                                if (rect_relation > 0)
                                {

                                    if (!isShow || mams[0].frontStretch_X == 0)
                                    {
                                        //非镜面或者前移为0，不发生改变
                                        if (mgcTarget.mirrorXValue == 1)
                                        {
                                            target_zero = -mams[0].frontStretch_X;
                                            SetSpaceRight(mams, target_zero);
                                        }
                                        else
                                        {
                                            target_zero = -mams[0].backStretch_X;
                                            SetSpaceRight(mams, target_zero);
                                        }

                                    }
                                    else
                                    {
                                        // Shifts the neighbour's space_Right by the change in the
                                        // group's right thickness, as in the other cases.
                                        target_zero = (int)Mathf.RoundToInt(mams[0].space_Right - space_zero + mgcTarget.thickness_Right);
                                        SetSpaceRight(mams, target_zero);
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            case BoardDirection.封板:
                {
                    // 封板 case. It drives the group's back thickness and the neighbours'
                    // space_Front, compared in the XY plane.
                    space_zero = mgcTarget.thickness_Back;
                    Debug.Log(space_zero + ":" + isShow);
                    if (!isShow) mgcTarget.SetBackThickness(0);
                    else
                    {
                        // The back thickness is zoomThick + frontStretch_Z + space_Front -
                        // space_Back of the first 封板.
                        var target_zero2 = _board.Value[0].zoomThick + _board.Value[0].frontStretch_Z + _board.Value[0].space_Front - _board.Value[0].space_Back;
                        mgcTarget.SetBackThickness(target_zero2);
                    }

                    bds.Add(BoardDirection.顶板);
                    bds.Add(BoardDirection.右侧板);
                    bds.Add(BoardDirection.左侧板);
                    bds.Add(BoardDirection.底板);
                    bds.Add(BoardDirection.底脚板);
                    foreach (var bd in bds)
                    {
                        mams = mgcTarget.GetBoardMAMs(bd);
                        if (mams.Count > 0)
                        {
                            boundsItem = mgcTarget.GetBoardBounds(bd);
                            if (boundsItem.HasValue)
                            {
                                //查看相交的关系
                                rect_relation = FCLComm.GetTwoRectangleRelation(new Vector2(boundsMax.Value.min.x, boundsMax.Value.min.y), new Vector2(boundsMax.Value.max.x, boundsMax.Value.max.y), new Vector2(boundsItem.Value.min.x, boundsItem.Value.min.y), new Vector2(boundsItem.Value.max.x, boundsItem.Value.max.y), -0.001f, 0.001f);
                                //在内部
                                if (rect_relation > 0)
                                {
                                    Debug.Log(bd.ToString() + ":" + mams[0].backStretch_Z + ":" + space_zero + ":" + mgcTarget.thickness_Back);
                                    // A hidden 封板, or a neighbour with no backStretch_Z, cancels
                                    // the stretch through space_Front. Otherwise space_Front
                                    // shifts by the change in thickness_Back.
                                    if (!isShow || mams[0].backStretch_Z == 0) //后移目前无法被限制，因此默认不变
                                    {
                                        target_zero = -mams[0].backStretch_Z;
                                        SetSpaceFront(mams, target_zero);
                                    }
                                    else
                                    {
                                        target_zero = (int)Mathf.RoundToInt(mams[0].space_Front - space_zero + mgcTarget.thickness_Back);
                                        SetSpaceFront(mams, target_zero);
                                    }

                                }
                            }
                        }
                    }
                    break;
                }
            case BoardDirection.背板:
                {
                    // 背板 case. It drives the group's front thickness and the neighbours'
                    // space_Back.
                    space_zero = mgcTarget.thickness_Front;
                    if (!isShow) mgcTarget.SetFrontThickness(0);
                    else
                    {
                        // If the 背板 has no bounds, the method returns here, so SetInfoSize and
                        // isAmend are skipped.
                        Bounds? bounds = mgcTarget.GetBoardBounds(BoardDirection.背板);
                        if (!bounds.HasValue) return;
                        // The front thickness is the group depth minus the 背板's nearest Z, in the
                        // same units. For example, a zoomThick of 560 and a min.z of 0.018 give
                        // 542.
                        var target_zero2 = Mathf.RoundToInt(mgcTarget.zoomThick - bounds.Value.min.z * 1000);
                        mgcTarget.SetFrontThickness(target_zero2);
                    }

                    bds.Add(BoardDirection.顶板);
                    bds.Add(BoardDirection.右侧板);
                    bds.Add(BoardDirection.左侧板);
                    bds.Add(BoardDirection.底板);
                    bds.Add(BoardDirection.底脚板);
                    foreach (var bd in bds)
                    {
                        mams = mgcTarget.GetBoardMAMs(bd);
                        if (mams.Count > 0)
                        {
                            boundsItem = mgcTarget.GetBoardBounds(bd);
                            //查看相交的关系
                            rect_relation = FCLComm.GetTwoRectangleRelation(new Vector2(boundsMax.Value.min.x, boundsMax.Value.min.y), new Vector2(boundsMax.Value.max.x, boundsMax.Value.max.y), new Vector2(boundsItem.Value.min.x, boundsItem.Value.min.y), new Vector2(boundsItem.Value.max.x, boundsItem.Value.max.y), -0.001f, 0.001f);
                            //在内部
                            if (rect_relation > 0)
                            {

                                // A hidden 背板, or a neighbour with no frontStretch_Z, gets
                                // space_Back = -frontStretch_Z. Otherwise space_Back shifts by the
                                // change in thickness_Front.
                                if (!isShow || mams[0].frontStretch_Z == 0)
                                {
                                    target_zero = -mams[0].frontStretch_Z;
                                    SetSpaceBack(mams, target_zero);
                                }
                                else
                                {
                                    target_zero = (int)Mathf.RoundToInt(mams[0].space_Back - space_zero + mgcTarget.thickness_Front);
                                    SetSpaceBack(mams, target_zero);
                                }

                            }
                        }
                    }
                    break;
                }
            // 底脚板 case. Instead of walking neighbours, it adjusts the 底板's bottom spacing and
            // visibility.
            case BoardDirection.底脚板:
                {
                    space_zero = mgcTarget.thickness_Down;
                    boundsItem = mgcTarget.GetBoardBounds(BoardDirection.底板);
                    mams = mgcTarget.GetBoardMAMs(BoardDirection.底板);
                    // Without 底板 bounds the method returns before touching togShows, SetInfoSize
                    // or isAmend.
                    if (!boundsItem.HasValue) return;

                    if (!isShow)
                    {
                        // When the 底脚板 is hidden and the 底板 is no more than MinBoardThickness/2
                        // narrower than the group, the 底板's backStretch_Y is cancelled.
                        if (boundsItem.Value.size.x * 1000 - mgcTarget.zoomWidth > -MinBoardThickness / 2f)
                        {
                            target_zero = -mgcTarget.GetBoardMAMs(BoardDirection.底板)[0].backStretch_Y;
                            SetSpaceDown(mgcTarget.GetBoardMAMs(BoardDirection.底板), target_zero);
                        }
                    }
                    else
                    {
                        if (togShows.ContainsKey(BoardDirection.底板))
                        {
                            // When it is shown, the 底板 is raised above it. For example, a 底脚板
                            // zoomHigh of 80, space_Down 0 and a 底板 backStretch_Y of 0 give the 底板
                            // space_Down 80.
                            target_zero = _board.Value[0].zoomHigh + _board.Value[0].space_Down - mams[0].backStretch_Y;
                            SetSpaceDown(mgcTarget.GetBoardMAMs(BoardDirection.底板), target_zero);
                            togShows[BoardDirection.底板].isOn = true;
                        }
                    }
                    // The explicit Invoke makes the 底板's Show listener run even when isOn did not
                    // change. That reapplies its visibility and reruns SetInnerSpace for the 底板.
                    // The lookup needs a 底板 row in togShows.
                    togShows[BoardDirection.底板].onValueChanged.Invoke(togShows[BoardDirection.底板].isOn);
                    break;
                }
        }

        // 刷新当前板件的尺寸显示
        SetInfoSize(mgcTarget, _board);
        isAmend = true;
    }

    /// <summary>
    /// Widthness uses the range arguments minSize and maxValue with a default of 18. Unlike the
    /// other inputs, it neither reruns SetInnerSpace nor sets isAmend.
    /// </summary>
    private void SetWidthness(string arg0)
    {
        int newValue = CommFun.CommFuns.InputValueRange(arg0, minSize, maxValue, 18, false);
        inputWidthness.text = newValue.ToString();
        SetSpaceWidthness(board.Value, newValue);
    }

    /// <summary>
    /// Every SetSpace* helper follows this pattern: assign the value to each entry, then call
    /// OnChangeScale(Vector3.one) on it. An empty list does nothing.
    /// </summary>
    private void SetSpaceWidthness(List<ModelAttrModifier> list, int Value)
    {
        foreach (var item in list)
        {
            item.Widthness = Value;
            item.OnChangeScale(Vector3.one);
        }
    }

    private void SetThickness(string arg0)
    {
        // Thickness uses the range arguments 5 and 36 with a default of 18. SetInnerSpace follows
        // because the side's group thickness depends on board thickness.
        int newValue = CommFun.CommFuns.InputValueRange(arg0, 5, 36, 18, false);
        inputThickness.text = newValue.ToString();
        SetSpaceThickness(board.Value, newValue);
        SetInnerSpace(mgcTarget, board);
    }

    public void SetSpaceThickness(List<ModelAttrModifier> list, int Value)
    {
        foreach (var item in list)
        {
            item.Thickness = Value;
            item.OnChangeScale(Vector3.one);
        }
    }

    public bool IsBoardMode()
    {
        // True only when an active ModelViewer exists and its selection is not a group. The
        // handlers use it to decide whether to sync the selection and the scheme panel.
        if (ModelViewer.ActivateModelViewer != null && !ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.isGroup)
            return true;
        return false;
    }

    private void SetBack(string arg0)
    {
        // The back spacing uses the range arguments -2000 and the group depth zoomThick, with a
        // default of 0. Order matters: the spacing is written before SetInnerSpace reads it, and
        // the scheme panel refreshes last.
        int newValue = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomThick, 0, false);
        inputBack.text = newValue.ToString();
        SetSpaceBack(board.Value, newValue);
        SetInnerSpace(mgcTarget, board);
        if (IsBoardMode() && UIDesignCtl.Instance != null && UIDesignCtl.Instance.uiSchemePanel != null && UIDesignCtl.Instance.uiSchemePanel.isOpen)
        {
            UIDesignCtl.Instance.uiSchemePanel.RefreshInfo(board.Value);
        }
    }

    public void SetSpaceBack(List<ModelAttrModifier> list, int Value)
    {
        foreach (var item in list)
        {
            item.space_Back = Value;
            item.OnChangeScale(Vector3.one);
        }
    }

    private void SetFront(string arg0)
    {
        // The front spacing has the same range and the same order of steps as SetBack.
        int newValue = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomThick, 0, false);
        inputFront.text = newValue.ToString();
        SetSpaceFront(board.Value, newValue);
        SetInnerSpace(mgcTarget, board);
        if (IsBoardMode() && UIDesignCtl.Instance != null && UIDesignCtl.Instance.uiSchemePanel != null && UIDesignCtl.Instance.uiSchemePanel.isOpen)
        {
            UIDesignCtl.Instance.uiSchemePanel.RefreshInfo(board.Value);
        }
    }

    public void SetSpaceFront(List<ModelAttrModifier> list, int Value)
    {
        foreach (var item in list)
        {
            item.space_Front = Value;
            item.OnChangeScale(Vector3.one);
        }
    }

    private void SetDown(string arg0)
    {
        // The down spacing uses the group height zoomHigh as its upper range argument.
        int newValue = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomHigh, 0, false);
        inputDown.text = newValue.ToString();
        SetSpaceDown(board.Value, newValue);
        SetInnerSpace(mgcTarget, board);
        if (IsBoardMode() && UIDesignCtl.Instance != null && UIDesignCtl.Instance.uiSchemePanel != null && UIDesignCtl.Instance.uiSchemePanel.isOpen)
        {
            UIDesignCtl.Instance.uiSchemePanel.RefreshInfo(board.Value);
        }
    }

    public void SetSpaceDown(List<ModelAttrModifier> list, int Value)
    {
        foreach (var item in list)
        {
            item.space_Down = Value;
            item.OnChangeScale(Vector3.one);
        }
    }

    private void SetUp(string arg0)
    {
        // The up spacing also uses zoomHigh as its upper range argument.
        int newValue = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomHigh, 0, false);
        inputUp.text = newValue.ToString();
        SetSpaceUp(board.Value, newValue);
        SetInnerSpace(mgcTarget, board);
        if (IsBoardMode() && UIDesignCtl.Instance != null && UIDesignCtl.Instance.uiSchemePanel != null && UIDesignCtl.Instance.uiSchemePanel.isOpen)
        {
            UIDesignCtl.Instance.uiSchemePanel.RefreshInfo(board.Value);
        }
    }

    public void SetSpaceUp(List<ModelAttrModifier> list, int Value)
    {
        foreach (var item in list)
        {
            item.space_Up = Value;
            item.OnChangeScale(Vector3.one);
        }
    }

    private void SetRight(string arg0)
    {
        // The right spacing uses the group width zoomWidth as its upper range argument.
        int newValue = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomWidth, 0, false);
        inputRight.text = newValue.ToString();
        SetSpaceRight(board.Value, newValue);
        SetInnerSpace(mgcTarget, board);
        if (IsBoardMode() && UIDesignCtl.Instance != null && UIDesignCtl.Instance.uiSchemePanel != null && UIDesignCtl.Instance.uiSchemePanel.isOpen)
        {
            UIDesignCtl.Instance.uiSchemePanel.RefreshInfo(board.Value);
        }
    }

    private void SetSpaceRight(List<ModelAttrModifier> list, int Value)
    {
        foreach (var item in list)
        {
            item.space_Right = Value;
            item.OnChangeScale(Vector3.one);
        }
    }

    private void SetLeft(string arg0)
    {
        // The left spacing uses zoomWidth as its upper range argument, like SetRight.
        int newValue = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomWidth, 0, false);
        inputLeft.text = newValue.ToString();
        SetSpaceLeft(board.Value, newValue);
        SetInnerSpace(mgcTarget, board);
        if (IsBoardMode() && UIDesignCtl.Instance != null && UIDesignCtl.Instance.uiSchemePanel != null && UIDesignCtl.Instance.uiSchemePanel.isOpen)
        {
            UIDesignCtl.Instance.uiSchemePanel.RefreshInfo(board.Value);
        }
    }

    private void SetSpaceLeft(List<ModelAttrModifier> list, int Value)
    {
        foreach (var item in list)
        {
            item.space_Left = Value;
            item.OnChangeScale(Vector3.one);
        }
    }

    public void Open(ModelGroupCtl mgc, Action<bool> _closeBack, BoardDirection bd = BoardDirection.None)
    {
        // A null group returns early and leaves the panel and the previous callback unchanged.
        if (mgc == null) return;
        rectTemp.gameObject.SetActive(false);
        closeBack = _closeBack;
        isAmend = false;
        mgcTarget = mgc;
        gameObject.SetActive(true);
        // The DingBaoCe/CeBaoDing row needs a column cabinet with a 顶板 and at least one side
        // board.
        if (mgcTarget.IsColumnArk && mgcTarget.ContainBoard(BoardDirection.顶板)
            && (mgcTarget.ContainBoard(BoardDirection.左侧板) || mgcTarget.ContainBoard(BoardDirection.右侧板)))
        {
            rectDingCe.gameObject.SetActive(true);
            // Setting both toggles to false fires their listeners with false, which do nothing, so
            // opening never rearranges boards.
            togDingBaoCe.isOn = false;
            togCeBaoDing.isOn = false;
        }
        else
        {
            rectDingCe.gameObject.SetActive(false);
        }
        //增加背板厚度设置，只允许单背板镶嵌
        if (mgcTarget.IsColumnArk && mgcTarget.ContainBoard(BoardDirection.背板))
        {
            // The backboard field starts from the first 背板's zoomThick.
            int newValue = mgcTarget.boardDic[BoardDirection.背板][0].zoomThick;
            inputBackboard.text = newValue.ToString();
            rectBackboard.gameObject.SetActive(true);
        }
        else
        {
            rectBackboard.gameObject.SetActive(false);
        }

        rectInfoWindow.gameObject.SetActive(false);
        // InitList only runs when boardDic has entries.
        if (mgcTarget.boardDic.Count > 0)
            InitList(mgcTarget.boardDic, bd);

        // 强制立刻更新UI布局，但是会导致一些不必要的问题
        if (scrollRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
            // The panel height is the content height plus 70, capped at 660. For example, content
            // of 500 gives 570, and content of 700 gives 660.
            thisRect.sizeDelta = new Vector2(thisRect.rect.width, Mathf.Min(scrollRect.content.rect.height + 70, 660));
        }
    }

    private void InitList(Dictionary<BoardDirection, List<ModelAttrModifier>> boardDic, BoardDirection bd = BoardDirection.None)
    {
        // togShows and the old rows are cleared first so that only the current target's toggles
        // remain.
        togShows.Clear();
        ZalreRen.UITools.DestroyList(ref rectLists);
        foreach (var _board in boardDic)
        {
            // This local board shadows the field and holds the list from GetBoardMAMs. The Show
            // listener passes it to SetInnerSpace, while the name toggle passes _board, the
            // dictionary entry.
            KeyValuePair<BoardDirection, List<ModelAttrModifier>> board = new KeyValuePair<BoardDirection, List<ModelAttrModifier>>(_board.Key, mgcTarget.GetBoardMAMs(_board.Key));
            if (board.Value.Count == 0)
            {
                continue;
            }
            var rect = GameObject.Instantiate<RectTransform>(rectTemp, rectTemp.parent);
            var tog = rect.Find("Name").GetComponent<Toggle>();
            // Turning the toggle on shows the detail panel. In board mode, boards that are not yet
            // selected are only passed to Select and SetInfoWindow is not called here;
            // already-selected boards go straight to SetInfoWindow. Turning it off hides the panel
            // and, in board mode, deselects the boards.
            tog.onValueChanged.AddListener((isOn) =>
                {
                    rectInfoWindow.gameObject.SetActive(isOn);
                    if (isOn)
                    {
                        if (IsBoardMode())
                        {
                            if (!ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.IsSelected(_board.Value))
                                ModelViewer.ActivateModelViewer.modelCtrl.Select(_board.Value, true);
                            else
                                SetInfoWindow(_board);
                        }
                        else
                            SetInfoWindow(_board);
                    }
                    else
                    {
                        if (IsBoardMode())
                        {
                            ModelViewer.ActivateModelViewer.modelCtrl.Select(_board.Value, false);
                        }
                    }
                });

            rect.name = _board.Key.ToString();
            var tex = tog.transform.Find("Label").GetComponent<Text>();
            string name = _board.Key.ToString();
            //只对角柜的背板和封板进行改名
            if (mgcTarget.IsCornerColumnArk())
            {
                switch (_board.Key)
                {
                    case BoardDirection.右侧板:
                        name = "右背板";
                        break;
                    case BoardDirection.封板:
                        name = BoardDirection.右侧板.ToString();
                        break;
                    case BoardDirection.背板:
                        name = "左背板";
                        break;
                }
            }
            tex.text = name;

            // 编辑界面
            Button btnEdit = rect.Find("Edit")?.GetComponent<Button>();
            Toggle togShow = rect.Find("Show").GetComponent<Toggle>();

            // The initial state is set before the listener is attached, so filling the row
            // triggers no callback.
            togShow.isOn = board.Value[0].isShow;
            // If a direction repeats, the latest toggle replaces the earlier one.
            if (!togShows.ContainsKey(_board.Key))
                togShows.Add(_board.Key, togShow);
            else
                togShows[_board.Key] = togShow;
            
            // Only boards whose own group object is active are shown or hidden. The Edit button
            // then follows the toggle, and SetInnerSpace recomputes spacing for the new
            // visibility.
            togShow.onValueChanged.AddListener((isOn) =>
                {
                    foreach (var _mam in _board.Value)
                    {
                        if (_mam.modelGroupCtl.gameObject.activeSelf)
                        {
                            _mam.gameObject.SetActive(isOn);
                            _mam.isShow = isOn;
                        }
                    }
                    if (btnEdit != null)
                    {
                        btnEdit.interactable = togShow.isOn;
                    }
                    SetInnerSpace(mgcTarget, board);
                });
            
            if (btnEdit != null)
            {
                // The Edit button appears only when IsCanPlateEdit returns an entry, and that
                // entry is the one edited.
                ModelAttrModifier mam = IsCanPlateEdit(_board.Value);
                btnEdit.gameObject.SetActive(mam != null);
                btnEdit.interactable = togShow.isOn;
                // Before opening PlateEditorView, the click hides every page, disables the model
                // camera, its events, model selection and the design canvas. Each completion
                // callback below restores them.
                btnEdit.onClick.AddListener(() =>
                {
                    UIMgr.Instance.HideAllPage();
                    ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(false);
                    ModelViewer.ActivateModelViewer.cameraEvents.enabled = false;
                    ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.None);
                    UIDesignCtl.Instance.SetCanvasGroupActivate(false);
                    UIMgr.Instance.Open("PlateEditorView", false, (obj) =>
                    {
                        CPlate cp = mam.GetCPlate();
                        // When the board has no CPlate yet, the editor starts from the rounded
                        // size returned by GetCPlateSize. Its first callback only marks the panel
                        // amended; the second applies the plate with SetCPlate and restores the
                        // view.
                        if (cp == null)
                        {
                            Vector3 outSize = GetCPlateSize(mam, _board.Key, ModelClass.ComponentType.None);
                            obj.GetComponent<PlateEditorView>().Init(Mathf.RoundToInt(outSize.x), Mathf.RoundToInt(outSize.y), Mathf.RoundToInt(outSize.z), (_cp) =>
                           {
                               isAmend = true;
                           }, (_cp) =>
                           {
                               mam.GetModelGroup(true)?.SetCPlate(mam, _cp, true);
                               App.Instance.EnterModelShow(true);
                               UIMgr.Instance.ShowTopHide(true);
                               ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                               ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                               ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                               UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                           }, mam.TextrueID);
                            return;
                        }
                        // When a CPlate exists, the editor starts from it. The first callback is
                        // empty; the second applies the plate, marks the panel amended and
                        // restores the view.
                        obj.GetComponent<PlateEditorView>().Init(cp, (_cp) =>
                            {

                            }, (_cp) =>
                            {
                                mam.GetModelGroup(true)?.SetCPlate(mam, _cp, true);
                                isAmend = true;
                                App.Instance.EnterModelShow(true);
                                UIMgr.Instance.ShowTopHide(true);
                                ModelViewer.ActivateModelViewer.ModelCamera.gameObject.SetActive(true);
                                ModelViewer.ActivateModelViewer.cameraEvents.enabled = true;
                                ModelViewer.ActivateModelViewer.SetModelSelectType(ModelViewer.ModelSelectType.Click);
                                UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                            }, mam.TextrueID);

                    });
                });
            }

            // Preselects the requested direction. The explicit Invoke(true) makes sure the name
            // toggle's listener runs even if isOn was already true.
            if (bd != BoardDirection.None && bd == _board.Key)
            {
                tog.interactable = false;
                tog.isOn = true;
                tog.interactable = true;
                tog.onValueChanged.Invoke(true);
            }

            // Tracked so that the next InitList destroys this row.
            rectLists.Add(rect);

            rect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 更改后刷新面板数据
    /// </summary>
    /// <param name="_board"></param>
    private void SetInfoWindow(KeyValuePair<BoardDirection, List<ModelAttrModifier>> _board)
    {
        // Every input handler acts on this stored board, and the first entry supplies all the
        // displayed values.
        board = _board;
        if (togColorSameDoor != null)
        {
            // interactable is switched off only while isOn is set, then restored.
            togColorSameDoor.interactable = false;
            togColorSameDoor.isOn = board.Value[0].colorSameDoor;
            togColorSameDoor.interactable = true;
        }

        inputLeft.text = board.Value[0].space_Left.ToString();
        inputRight.text = board.Value[0].space_Right.ToString();
        inputUp.text = board.Value[0].space_Up.ToString();
        inputDown.text = board.Value[0].space_Down.ToString();
        inputFront.text = board.Value[0].space_Front.ToString();
        inputBack.text = board.Value[0].space_Back.ToString();
        inputThickness.text = board.Value[0].GetBoardThickness().ToString();
        // The widthness row is shown only for boards whose diagonalType is not None. The text is
        // written only while the row is active.
        inputWidthness.transform.parent.gameObject.SetActive(board.Value[0].diagonalType != ModelClass.DiagonalType.None);
        if (inputWidthness.gameObject.activeInHierarchy)
            inputWidthness.text = board.Value[0].GetWidthness().ToString();

        SetInfoSize(mgcTarget, _board);

        // 强制立刻更新UI布局，但是会导致一些不必要的问题
        if (scrollInfoRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollInfoRect.content);
            // Same sizing rule as Open: content height plus 70, capped at 660.
            rectInfoWindow.sizeDelta = new Vector2(rectInfoWindow.rect.width, Mathf.Min(scrollInfoRect.content.rect.height + 70, 660));
        }
        // In board mode the move/zoom control is turned off, and the panel control receives the
        // six spacing handlers from this class, so edits made there run the same range and
        // SetInnerSpace path. SetEventsCameras(0) is then called.
        if (IsBoardMode())
        {
            if (UIDesignCtl.Instance != null)
            {
                UIDesignCtl.Instance?.SetMoveAndZoomCtl(false);
                UIDesignCtl.Instance?.SetPanelCtl(true, board.Value, SetFront, SetBack, SetLeft, SetRight, SetUp, SetDown);
            }
            RootManager.Instance?.SetEventsCameras(0);
        }
    }

    private void SetInfoSize(ModelGroupCtl mgcTarget, KeyValuePair<BoardDirection, List<ModelAttrModifier>> _board)
    {
        // Sizes come from the board's bounds multiplied by 1000 and rounded. For example, a width
        // of 0.0184 shows as 18. Without bounds all three fields show 0.
        var bounds = mgcTarget.GetBoardBounds(_board.Key);
        if (bounds.HasValue)
        {
            widthText.text = Mathf.RoundToInt(bounds.Value.size.x * 1000).ToString();
            hightText.text = Mathf.RoundToInt(bounds.Value.size.y * 1000).ToString();
            depthText.text = Mathf.RoundToInt(bounds.Value.size.z * 1000).ToString();
        }
        else
        {
            widthText.text = 0.ToString();
            hightText.text = 0.ToString();
            depthText.text = 0.ToString();
        }
    }

    /// <summary>
    /// Set by Open. Close invokes it once and then clears it, so a second Close does not call it
    /// again.
    /// </summary>
    private Action<bool> closeBack;
    public void Close()
    {
        gameObject.SetActive(false);
        // The callback runs before isAmend is reset, so it receives the real flag for this
        // session.
        closeBack?.Invoke(isAmend);
        closeBack = null;
        isAmend = false;
        if (UIDesignCtl.Instance != null)
        {
            UIDesignCtl.Instance?.SetPanelCtl(false);
        }
    }
}
