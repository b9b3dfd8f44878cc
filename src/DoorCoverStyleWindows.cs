/*
 * Edits how the selected doors and drawer fronts sit against their cabinets: the gap mode,
 * coverage on each side, opening angle and lock. Open filters the targets down to
 * ComponentType.平开门 and 抽面 items and collects their distinct cabinets and greatest thickness.
 * InitUI then fills the angle and lock controls, with isSet raised so the change handlers ignore
 * those updates. Turning on a gap-mode toggle does several things in order. It moves the doors in
 * depth and sets front spacing on the cabinets' boards. It then switches side toggles so that
 * SetUp, SetDown, SetLeft and SetRight resize each door against its nearest frame or board.
 * Finally it retracts overlapping parts or resets their retraction. Edits set isAmend, which Close
 * hands to the close callback before resetting it.
 */
using CommFun;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ModelAttrModifier;
using ModelClass;

public class DoorCoverStyleWindows : MonoBehaviour
{
    public Button close;
    public ScrollRect scrollRect;
    public InputField inputOpeningAngle;
    public Toggle togLock;
    public ThreeStateToggleCtl togLockThreeState;

    /// <summary>
    /// Turning one of these on runs NeiQian, NeiGai or WaiGai through the listeners added in Start;
    /// turning one off does nothing.
    /// </summary>
    public Toggle btnNei;
    public Toggle btnNeiGai;
    public Toggle btnWai;


    /// <summary>
    /// Each side has a group of three toggles: Nei, Ban and Quan pass 0, 1 and 2 to the side
    /// setter, covering none, half or all of the neighbouring board's depth.
    /// </summary>
    public ToggleGroup upTogGp;
    public Toggle upNei;
    public Toggle upBan;
    public Toggle upQuan;

    public ToggleGroup downTogGp;
    public Toggle downNei;
    public Toggle downBan;
    public Toggle downQuan;

    public ToggleGroup leftTogGp;
    public Toggle leftNei;
    public Toggle leftBan;
    public Toggle leftQuan;

    public ToggleGroup rightTogGp;
    public Toggle rightNei;
    public Toggle rightBan;
    public Toggle rightQuan;



    //柜体/板件最大厚度
    int doorMaxThick = 0;

    //更新
    public bool isAmend = false;

    /// <summary>
    /// Raised while code writes to the controls itself, so OpeningAngle and LockFun ignore the
    /// change events this causes.
    /// </summary>
    bool isSet = false;
    /// <summary>
    /// Shown in the angle field when the selected doors have different angles; OpeningAngle ignores
    /// input equal to it.
    /// </summary>
    const string differentChar = "-";

    /// <summary>
    /// Filled by Open with distinct ComponentType.平开门 and 抽面 items only.
    /// </summary>
    List<ModelGroupCtl> doorMGCs = new List<ModelGroupCtl>();
    /// <summary>
    /// Distinct cabinets of those doors, taken from GetCoumnArk; the gap-mode methods set front
    /// spacing on their boards.
    /// </summary>
    List<ModelGroupCtl> arkMGCs = new List<ModelGroupCtl>();
    /// <summary>
    /// Boards found next to doors by the side setters; AutoNeiTui and AutoWaiYan skip them. Cleared
    /// at the start of each gap-mode method.
    /// </summary>
    List<ModelGroupCtl> relevanceBanZi = new List<ModelGroupCtl>();

    private RectTransform _thisRect;
    /// <summary>
    /// Lazily caches this window's RectTransform, which InitUI uses to fit the window to its
    /// content.
    /// </summary>
    RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = this.transform as RectTransform;
            }
            return _thisRect;
        }
    }

    /// <summary>
    /// When null, the gap-mode methods skip setting board front spacing.
    /// </summary>
    public BoardInfoWindow boardInfoWindow;

    /// <summary>
    /// Clears every toggle before hiding. This fires change events with false, which the handlers
    /// ignore, so closing edits nothing.
    /// </summary>
    public void Close()
    {
        upTogGp.SetAllTogglesOff();
        downTogGp.SetAllTogglesOff();
        leftTogGp.SetAllTogglesOff();
        rightTogGp.SetAllTogglesOff();
        btnNei.isOn = false;
        btnNeiGai.isOn = false;
        btnWai.isOn = false;


        this.gameObject.SetActive(false);

        // Reports whether anything changed since Open, then drops the callback so it fires at most
        // once per Open.
        closeBack?.Invoke(isAmend);
        closeBack = null;

        isAmend = false;
    }

    /// <summary>
    /// Each handler acts only when its toggle turns on, so clearing a group never triggers an edit.
    /// </summary>
    void Start()
    {
        close.onClick.AddListener(Close);
        inputOpeningAngle.onEndEdit.AddListener(OpeningAngle);
        togLock.onValueChanged.AddListener(LockFun);

        //门缝类型切换
        btnNei.onValueChanged.AddListener((bool ison) => {
            if (ison) NeiQian();
        });
        btnNeiGai.onValueChanged.AddListener((bool ison) => {
            if (ison) NeiGai();
        });
        btnWai.onValueChanged.AddListener((bool ison) => {
            if (ison) WaiGai();
        });

        //改变顶板 底板 顶脚板等
        upNei.onValueChanged.AddListener((bool ison) => {
            if (ison) SetUp(0);
        });
        upBan.onValueChanged.AddListener((bool ison) => {
            if (ison) SetUp(1);
        });
        upQuan.onValueChanged.AddListener((bool ison) => {
            if (ison) SetUp(2);
        });

        downNei.onValueChanged.AddListener((bool ison) => {
            if (ison) SetDown(0);
        });
        downBan.onValueChanged.AddListener((bool ison) => {
            if (ison) SetDown(1);
        });
        downQuan.onValueChanged.AddListener((bool ison) => {
            if (ison) SetDown(2);
        });

        leftNei.onValueChanged.AddListener((bool ison) => {
            if (ison) SetLeft(0);
        });
        leftBan.onValueChanged.AddListener((bool ison) => {
            if (ison) SetLeft(1);
        });
        leftQuan.onValueChanged.AddListener((bool ison) => {
            if (ison) SetLeft(2);
        });

        rightNei.onValueChanged.AddListener((bool ison) => {
            if (ison) SetRight(0);
        });
        rightBan.onValueChanged.AddListener((bool ison) => {
            if (ison) SetRight(1);
        });
        rightQuan.onValueChanged.AddListener((bool ison) => {
            if (ison) SetRight(2);
        });
    }

    #region 开启角度
    /// <summary>
    /// Skipped while isSet, with no doors, or when the field still holds the mixed marker. The text
    /// goes through InputValueRange with bounds 1 and 179, and the result is written back so the
    /// field shows the value actually applied.
    /// </summary>
    void OpeningAngle(string arg0)
    {
        if (isSet) return;
        if (doorMGCs.Count == 0 || arg0 == differentChar) return;
        int angle = CommFun.CommFuns.InputValueRange(arg0, 1, 179, 85, false);
        inputOpeningAngle.text = angle.ToString();

        foreach (var item in doorMGCs)
        {
            // Only 平开门 items with an OpenAnimationBase get the angle; 抽面 items are left alone.
            if (item != null && item.componentType == ComponentType.平开门)
            {
                OpenAnimationBase ca = item.gameObject.GetComponent<OpenAnimationBase>();
                if (ca != null) ca.maxAngle = angle;
            }
        }

        isAmend = true;
        OnChangeAct?.Invoke();
    }
    #endregion

    #region 锁定修改
    /// <summary>
    /// Applies the lock to every 平开門-or-抽面 item in the list and disables the angle field while
    /// locked. isAmend is set only if at least one item changed; OnChangeAct is not raised here.
    /// </summary>
    void LockFun(bool arg0)
    {
        if (isSet) return;
        int count = 0;
        foreach (var item in doorMGCs)
        {
            if (item.componentType == ComponentType.平开门 || item.componentType == ComponentType.抽面)
            {
                item.isLock = arg0;
                count++;
            }
        }
        inputOpeningAngle.interactable = !togLock.isOn;
        if (count > 0) isAmend = true;
    }


    /// <summary>
    /// Requires a non-empty list, since targets[0] is read first. If any 平开门 differs from the first
    /// item's lock, the control shows the mixed state and togLock is left alone. Otherwise togLock
    /// is set under isSet, so LockFun does not rewrite the doors.
    /// </summary>
    void InitLock(List<ModelGroupCtl> targets)
    {
        bool islock = targets[0].isLock;
        foreach (var item in targets)
        {
            if (item.componentType == ComponentType.平开门)
            {
                if (islock != item.isLock)
                {
                    togLockThreeState.SetThreeState(true);
                    return;
                }
            }
        }
        togLockThreeState.SetThreeState(false);
        isSet = true;
        togLock.isOn = islock;
        isSet = false;
    }

    #endregion

    #region 顶部设定
    /// <summary>
    /// Value 0, 1 or 2 sets how much of the board above each door it covers: offset = round(Value /
    /// 2 × depth − overstep). For example, with a depth of 18 and an overstep of 0, Value 2 gives
    /// 18, Value 1 gives 9 and Value 0 gives 0.
    /// </summary>
    void SetUp(int Value)
    {
        if (doorMGCs.Count < 1) return;
        foreach (var item in doorMGCs)
        {
            FCLComm.GetNearMGC(item, DirectionWorld.Up, (ModelGroupCtl mgc, int overstep) => {
                if (mgc != null)
                {
                    if (mgc.componentType == ComponentType.外框)
                    {
                        int width = mgc.thickness_Up;
                        // For a 外框, the first top board's zoomHigh replaces thickness_Up as the
                        // depth when such a board exists.
                        if (mgc.boardDic.ContainsKey(BoardDirection.顶板) && mgc.boardDic[BoardDirection.顶板].Count > 0) width = mgc.boardDic[BoardDirection.顶板][0].zoomHigh;
                        int offset = Mathf.RoundToInt(Value / 2.0f * width - overstep);
                        FCLComm.SetMGCSizeOffset(item, DirectionWorld.Up, offset);
                    }
                    else if (mgc.componentType == ComponentType.横板)
                    {
                        // A 横板 neighbour is recorded so that the retraction passes leave it in
                        // place.
                        if (!relevanceBanZi.Contains(mgc)) relevanceBanZi.Add(mgc);
                        int offset = Mathf.RoundToInt(Value / 2.0f * mgc.zoomHigh - overstep);
                        FCLComm.SetMGCSizeOffset(item, DirectionWorld.Up, offset);
                    }
                }
            }, 50);
        }
        // Runs once after the loop, not once per door.
        isAmend = true;
        OnChangeAct?.Invoke();
    }
    #endregion
    #region 底部设定
    /// <summary>
    /// Mirrors SetUp for the bottom, using thickness_Down or the first 底板's zoomHigh.
    /// </summary>
    void SetDown(int Value)
    {
        if (doorMGCs.Count < 1) return;
        foreach (var item in doorMGCs)
        {
            FCLComm.GetNearMGC(item, DirectionWorld.Down, (ModelGroupCtl mgc, int overstep) => {
                if (mgc != null)
                {
                    if (mgc.componentType == ComponentType.外框)
                    {
                        int width = mgc.thickness_Down;
                        if (mgc.boardDic.ContainsKey(BoardDirection.底板) && mgc.boardDic[BoardDirection.底板].Count > 0) width = mgc.boardDic[BoardDirection.底板][0].zoomHigh;
                        int offset = Mathf.RoundToInt(Value / 2.0f * width - overstep);
                        FCLComm.SetMGCSizeOffset(item, DirectionWorld.Down, offset);
                    }
                    else if (mgc.componentType == ComponentType.横板)
                    {
                        if (!relevanceBanZi.Contains(mgc)) relevanceBanZi.Add(mgc);
                        int offset = Mathf.RoundToInt(Value / 2.0f * mgc.zoomHigh - overstep);
                        FCLComm.SetMGCSizeOffset(item, DirectionWorld.Down, offset);
                    }
                }
            }, 50);
        }
        isAmend = true;
        OnChangeAct?.Invoke();
    }
    #endregion

    #region 左侧设定

    /// <summary>
    /// The left-side counterpart matches 竖板 rather than 横板 and measures depth with zoomWidth, from
    /// thickness_Left or the first 左侧板.
    /// </summary>
    void SetLeft(int Value)
    {
        if (doorMGCs.Count < 1) return;
        foreach (var item in doorMGCs)
        {
            FCLComm.GetNearMGC(item, DirectionWorld.Left, (ModelGroupCtl mgc, int overstep) => {
                if (mgc != null)
                {
                    if (mgc.componentType == ComponentType.外框)
                    {
                        int counterep = mgc.thickness_Left;
                        if (mgc.boardDic.ContainsKey(BoardDirection.左侧板) && mgc.boardDic[BoardDirection.左侧板].Count > 0) counterep = mgc.boardDic[BoardDirection.左侧板][0].zoomWidth;
                        int offset = Mathf.RoundToInt(Value / 2.0f * counterep - overstep);
                        FCLComm.SetMGCSizeOffset(item, DirectionWorld.Left, offset);
                    }
                    else if (mgc.componentType == ComponentType.竖板)
                    {
                        if (!relevanceBanZi.Contains(mgc)) relevanceBanZi.Add(mgc);
                        int offset = Mathf.RoundToInt(Value / 2.0f * mgc.zoomWidth - overstep);
                        FCLComm.SetMGCSizeOffset(item, DirectionWorld.Left, offset);
                    }
                }
            }, 50);
        }
        isAmend = true;
        OnChangeAct?.Invoke();
    }


    #endregion
    #region 右侧设定

    /// <summary>
    /// Mirrors SetLeft on the right, using thickness_Right or the first 右侧板's zoomWidth.
    /// </summary>
    void SetRight(int Value)
    {
        if (doorMGCs.Count < 1) return;
        foreach (var item in doorMGCs)
        {
            FCLComm.GetNearMGC(item, DirectionWorld.Right, (ModelGroupCtl mgc, int overstep) => {
                if (mgc != null)
                {
                    if (mgc.componentType == ComponentType.外框)
                    {
                        int width = mgc.thickness_Right;
                        if (mgc.boardDic.ContainsKey(BoardDirection.右侧板) && mgc.boardDic[BoardDirection.右侧板].Count > 0) width = mgc.boardDic[BoardDirection.右侧板][0].zoomWidth;
                        int offset = Mathf.RoundToInt(Value / 2.0f * width - overstep);
                        FCLComm.SetMGCSizeOffset(item, DirectionWorld.Right, offset);
                    }
                    else if (mgc.componentType == ComponentType.竖板)
                    {
                        if (!relevanceBanZi.Contains(mgc)) relevanceBanZi.Add(mgc);
                        int offset = Mathf.RoundToInt(Value / 2.0f * mgc.zoomWidth - overstep);
                        FCLComm.SetMGCSizeOffset(item, DirectionWorld.Right, offset);
                    }
                }
            }, 50);
        }
        isAmend = true;
        OnChangeAct?.Invoke();
    }

    #endregion

    #region 外面设定
    /// <summary>
    /// Set by Open and invoked by Close with isAmend, then cleared.
    /// </summary>
    Action<bool> closeBack;
    /// <summary>
    /// Raised by the angle edit and the side setters; the gap-mode methods reach it only through
    /// the side setters they switch on.
    /// </summary>
    Action OnChangeAct;

    /// <summary>
    /// Resets isAmend, stores the callbacks and rebuilds the door and cabinet lists; other
    /// component types are dropped. The window is shown only when some door remains, but InitUI
    /// runs either way.
    /// </summary>
    public void Open(List<ModelGroupCtl> targets, Action<bool> _closeBack, Action _OnChangeAct)
    {
        //更新检测归0
        isAmend = false;
        //检测柜体
        if (targets.Count < 0) return;
        closeBack = _closeBack;
        OnChangeAct = _OnChangeAct;

        doorMGCs.Clear();
        arkMGCs.Clear();
        doorMaxThick = 0;
        foreach (var item in targets)
        {
            if (item.componentType == ComponentType.平开门 || item.componentType == ComponentType.抽面)
            {
                if (!doorMGCs.Contains(item))
                {
                    // Several doors in one cabinet add that cabinet once.
                    if (!arkMGCs.Contains(item.GetCoumnArk()))
                    {
                        arkMGCs.Add(item.GetCoumnArk());
                    }
                    doorMGCs.Add(item);
                    // Tracks the thickest door; doors of 18 and 22 give 22, which NeiGai uses as
                    // front spacing.
                    doorMaxThick = Mathf.Max(doorMaxThick, item.zoomThick);
                }
            }
        }
        if (doorMGCs.Count > 0) this.gameObject.SetActive(true);
        InitUI(doorMGCs);
    }

    /// <summary>
    /// The angle and lock rows appear only when a 平开门 is present.
    /// </summary>
    void InitUI(List<ModelGroupCtl> targets)
    {
        isSet = true;
        bool haveDoor = FCLComm.HaveComponentType(targets, ComponentType.平开门);
        togLockThreeState.transform.parent.gameObject.SetActive(haveDoor);
        inputOpeningAngle.transform.parent.gameObject.SetActive(haveDoor);
        if (haveDoor)
        {
            InitLock(targets);
            inputOpeningAngle.text = GetOpeningAngle(doorMGCs);

            inputOpeningAngle.interactable = !togLock.isOn;
        }

        isSet = false;
        if (scrollRect != null)
        {
            // Rebuilds the layout now so that content.rect.height is current. The window height
            // becomes content plus 70, capped at 550: a content height of 300 gives 370, and 600
            // gives 550.
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
            thisRect.sizeDelta = new Vector2(thisRect.rect.width, Mathf.Min(scrollRect.content.rect.height + 70, 550));
        }
    }

    /// <summary>
    /// Returns the maxAngle shared by every 平开门 that has an OpenAnimationBase. It returns "-" as
    /// soon as two differ, or when no item has one.
    /// </summary>
    public string GetOpeningAngle(List<ModelGroupCtl> targets)
    {
        int? result = null;
        foreach (ModelGroupCtl mgc in targets)
        {
            if (mgc != null && mgc.componentType == ComponentType.平开门)
            {
                OpenAnimationBase ca = mgc.gameObject.GetComponent<OpenAnimationBase>();
                if (ca != null)
                {
                    if (result == null)
                        result = ca.maxAngle;
                    else if (result.Value != ca.maxAngle)
                        return differentChar;
                }
            }
        }
        return result.HasValue ? result.Value.ToString() : differentChar;
    }
    #endregion


    #region 内推
    /// <summary>
    /// Compares only x and y of the first two points from GetMinAndMaxPoint for each door and the
    /// part, with tolerances of ±0.001; a positive relation counts as overlap.
    /// </summary>
    bool IntersectWithDoor(ModelGroupCtl com)
    {
        foreach (var item in doorMGCs)
        {
            var rs = item.GetMinAndMaxPoint(false, true);
            var cs = com.GetMinAndMaxPoint(false, true);
            if (FCLComm.GetTwoRectangleRelation(new Vector2(rs[0].x, rs[0].y), new Vector2(rs[1].x, rs[1].y), new Vector2(cs[0].x, cs[0].y), new Vector2(cs[1].x, cs[1].y), -0.001f, 0.001f) > 0) return true;
        }
        return false;
    }
    /// <summary>
    /// Scans every part of each door's cabinet except the excluded types. A part is retracted by
    /// that door's zoomThick when it meets all of these: local z within the door's thickness, a
    /// positive componentId, not a recorded neighbour board, and overlapping a door. A cabinet
    /// holding several selected doors is scanned once per door.
    /// </summary>
    void AutoNeiTui()
    {
        foreach (var item in doorMGCs)
        {
            var cs = item.GetCoumnArk().GetChildsComponent<ModelGroupCtl>(false, true);
            foreach (var com in cs)
            {
                if (com.componentType != ComponentType.平开门 && com.componentType != ComponentType.移门框 && com.componentType != ComponentType.滑轨 && com.componentType != ComponentType.移门 && com.componentType != ComponentType.抽面 && com.componentType != ComponentType.切角)
                {
                    if (com.GetLP.z <= item.zoomThick && com.componentId > 0 && !relevanceBanZi.Contains(com))
                    {
                        if (IntersectWithDoor(com)) com.SetRetract(item.zoomThick);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets retraction to 0 for parts whose local z lies within twice the door thickness; a door
    /// of 18 gives z up to 36. Unlike AutoNeiTui, it includes 滑轨 parts and any componentId, and
    /// makes no overlap test.
    /// </summary>
    public void AutoWaiYan()
    {
        foreach (var item in doorMGCs)
        {
            var cs = item.GetCoumnArk().GetChildsComponent<ModelGroupCtl>(false, true);
            foreach (var com in cs)
            {
                if (com.componentType != ComponentType.平开门 && com.componentType != ComponentType.移门框 && com.componentType != ComponentType.移门 && com.componentType != ComponentType.抽面 && com.componentType != ComponentType.切角)
                {
                    if (com.GetLP.z <= item.zoomThick * 2f && !relevanceBanZi.Contains(com))
                    {
                        com.SetRetract(0);
                    }
                }
            }
        }
    }

    #endregion

    #region 门缝内盖

    void NeiGai()
    {
        if (doorMGCs.Count < 1) return;
        relevanceBanZi.Clear();

        foreach (ModelGroupCtl mgc in doorMGCs)
        {
            switch (mgc.componentType)
            {
                case ComponentType.平开门:
                    // Keeps x and y and sets local z to zoomThick / 1000, so a thickness of 18
                    // gives 0.018.
                    FCLComm.SetModelGroupCtlInfo(mgc, new Vector3(mgc.GetLocalPositon().x, mgc.GetLocalPositon().y, mgc.zoomThick / 1000.0f));
                    break;
                case ComponentType.抽面:
                    // The drawer front itself is not moved. Its 外抽 or 内抽 parent is moved instead,
                    // using the front's thickness.
                    ModelGroupCtl fCapMGC = mgc.parentModelGroupCtl;
                    if (fCapMGC != null && (fCapMGC.componentType == ComponentType.外抽 || fCapMGC.componentType == ComponentType.内抽))
                    {
                        FCLComm.SetModelGroupCtlInfo(fCapMGC, new Vector3(fCapMGC.GetLocalPositon().x, fCapMGC.GetLocalPositon().y, mgc.zoomThick / 1000.0f));
                    }
                    break;

                default:
                    break;
            }
        }

        // The top, bottom and 底脚板 boards of each cabinet get doorMaxThick as front spacing;
        // NeiQian and WaiGai pass 0.
        if (arkMGCs.Count > 0 && boardInfoWindow != null)
        {
            foreach (var item in arkMGCs)
            {
                //获取顶板
                List<ModelAttrModifier> MAMs = item.GetBoardMAMs(BoardDirection.顶板);
                List<ModelAttrModifier> MAMs1 = item.GetBoardMAMs(BoardDirection.底板);
                List<ModelAttrModifier> MAMs2 = item.GetBoardMAMs(BoardDirection.底脚板);
                boardInfoWindow.SetSpaceFront(MAMs, doorMaxThick);
                boardInfoWindow.SetSpaceFront(MAMs1, doorMaxThick);
                boardInfoWindow.SetSpaceFront(MAMs2, doorMaxThick);
            }
        }

        // The toggles are cleared first, so switching them on always runs SetUp and the other
        // side handlers, which refill relevanceBanZi. That list is cleared above, and AutoNeiTui
        // must run after these lines so it can skip those boards.
        upTogGp.SetAllTogglesOff();
        downTogGp.SetAllTogglesOff();
        leftTogGp.SetAllTogglesOff();
        rightTogGp.SetAllTogglesOff();
        // Leaves the top and bottom at full coverage (Value 2) and the left and right at none
        // (Value 0).
        upQuan.isOn = true;
        downQuan.isOn = true;
        leftNei.isOn = true;
        rightNei.isOn = true;
        AutoNeiTui();
        isAmend = true;
    }

    /// <summary>
    /// 内嵌
    /// </summary>
    void NeiQian()
    {
        // Sets the same door depth as NeiGai but zero front spacing and Value 0 on all four sides,
        // then runs the same retraction pass.
        if (doorMGCs.Count < 1) return;

        relevanceBanZi.Clear();
        foreach (ModelGroupCtl mgc in doorMGCs)
        {
            switch (mgc.componentType)
            {
                case ComponentType.平开门:
                    FCLComm.SetModelGroupCtlInfo(mgc, new Vector3(mgc.GetLocalPositon().x, mgc.GetLocalPositon().y, mgc.zoomThick / 1000.0f));
                    break;
                case ComponentType.抽面:
                    ModelGroupCtl fCapMGC = mgc.parentModelGroupCtl;
                    if (fCapMGC != null && (fCapMGC.componentType == ComponentType.外抽 || fCapMGC.componentType == ComponentType.内抽))
                    {
                        FCLComm.SetModelGroupCtlInfo(fCapMGC, new Vector3(fCapMGC.GetLocalPositon().x, fCapMGC.GetLocalPositon().y, mgc.zoomThick / 1000.0f));
                    }
                    break;

                default:
                    break;
            }
        }

        if (arkMGCs.Count > 0 && boardInfoWindow != null)
        {
            foreach (var item in arkMGCs)
            {
                //获取顶板
                List<ModelAttrModifier> MAMs = item.GetBoardMAMs(BoardDirection.顶板);
                List<ModelAttrModifier> MAMs1 = item.GetBoardMAMs(BoardDirection.底板);
                List<ModelAttrModifier> MAMs2 = item.GetBoardMAMs(BoardDirection.底脚板);
                boardInfoWindow.SetSpaceFront(MAMs, 0);
                boardInfoWindow.SetSpaceFront(MAMs1, 0);
                boardInfoWindow.SetSpaceFront(MAMs2, 0);
            }
        }

        //标记对应value
        upTogGp.SetAllTogglesOff();
        downTogGp.SetAllTogglesOff();
        leftTogGp.SetAllTogglesOff();
        rightTogGp.SetAllTogglesOff();
        // With Value 0, each door's offset is just −overstep.
        upNei.isOn = true;
        downNei.isOn = true;
        leftNei.isOn = true;
        rightNei.isOn = true;

        AutoNeiTui();
        isAmend = true;
    }

    /// <summary>
    /// 外盖
    /// </summary>
    void WaiGai()
    {
        // Moves doors, or their drawer boxes, back to z 0, clears front spacing and sets full
        // coverage on all four sides. It then resets retraction with AutoWaiYan instead of
        // retracting parts.
        if (doorMGCs.Count < 1) return;
        relevanceBanZi.Clear();
        foreach (ModelGroupCtl mgc in doorMGCs)
        {
            switch (mgc.componentType)
            {
                case ComponentType.平开门:
                    FCLComm.SetModelGroupCtlInfo(mgc, new Vector3(mgc.GetLocalPositon().x, mgc.GetLocalPositon().y, 0));
                    break;
                case ComponentType.抽面:
                    ModelGroupCtl fCapMGC = mgc.parentModelGroupCtl;
                    if (fCapMGC != null && (fCapMGC.componentType == ComponentType.外抽 || fCapMGC.componentType == ComponentType.内抽))
                    {
                        FCLComm.SetModelGroupCtlInfo(fCapMGC, new Vector3(fCapMGC.GetLocalPositon().x, fCapMGC.GetLocalPositon().y, 0));
                    }
                    break;

                default:
                    break;
            }
        }

        if (arkMGCs.Count > 0 && boardInfoWindow != null)
        {
            foreach (var item in arkMGCs)
            {
                //获取顶板
                List<ModelAttrModifier> MAMs = item.GetBoardMAMs(BoardDirection.顶板);
                List<ModelAttrModifier> MAMs1 = item.GetBoardMAMs(BoardDirection.底板);
                List<ModelAttrModifier> MAMs2 = item.GetBoardMAMs(BoardDirection.底脚板);
                boardInfoWindow.SetSpaceFront(MAMs, 0);
                boardInfoWindow.SetSpaceFront(MAMs1, 0);
                boardInfoWindow.SetSpaceFront(MAMs2, 0);
            }
        }

        // Clearing first makes turning each Quan toggle on a real change, so every side setter
        // runs.
        upTogGp.SetAllTogglesOff();
        downTogGp.SetAllTogglesOff();
        leftTogGp.SetAllTogglesOff();
        rightTogGp.SetAllTogglesOff();
        upQuan.isOn = true;
        downQuan.isOn = true;
        leftQuan.isOn = true;
        rightQuan.isOn = true;
        AutoWaiYan();
        isAmend = true;
    }
    #endregion

}
