/*
 * Lets the user edit the overall sizes of a floor-plan unit group, with one input panel for YiGui
 * schemes and one for ChuGui schemes. Open takes the root group and InitArk sorts its 外框 children
 * into cabinets, lower and upper units, and left, right and top fillers. Init then writes the
 * current sizes into the active panel while isSet is raised. Each onEndEdit handler clamps its
 * input, resizes groups through SetModelGroupCtlsSize or FCLComm.SetMGCSizeOffset, and then
 * notifies fclDesignCrl. A missing filler is created through FCLComm.AddComponent callbacks, and
 * the follow-up resizing runs in the callback that brings a countdown to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using static ModelViewer;
using BelraDor;
using System.Collections.Generic;
using System;

/// <summary>
/// 户型模式下的FCL的尺寸修改，分 端封，衣柜，橱柜 共3种。
/// 【封】逻辑下的柜体全都沿用公规的逻辑
/// </summary>
public class FCLInfoWindow : MonoBehaviour
{
    /// <summary>
    /// The foot and back board handlers call RecordUndo on this controller. The dimension handlers
    /// call its OnChangeExter after they change the model.
    /// </summary>
    public FCLDesignCrl fclDesignCrl;
    public Button btnClose;
    /// <summary>
    /// InitArk sets this from the root's children through FCLComm.GetSchemeType. Init uses it to
    /// decide which panel is shown and filled; for any other scheme type neither panel is shown.
    /// </summary>
    Scheme.SchemeType schemeType;//类别 衣柜 橱柜
    [Header("衣柜模式")]
    public RectTransform rectYG;
    public InputField inputAllWidth;
    public InputField inputAllHeight;
    public InputField inputAllThick;
    public InputField inputDiGuiHeight;
    public InputField inputLeftShut;//左封板厚度
    public InputField inputRightShut;
    public InputField inputUpShut;
    public InputField inputFootMargin;//底脚板高度
    public InputField inputBackboard;//背板厚度
    [Header("橱柜模式")]
    public RectTransform rectCG;
    public InputField inputAllWidthCG;//柜体整体宽度
    public InputField inputAllHeightCG;
    public InputField inputDiGuiHeightCG;//地柜高度
    public InputField inputDiGuiThickCG;
    public InputField inputShangGuiHeightCG;
    public InputField inputShangGuiThickCG;
    public InputField inputLeftShutCG;//左封板厚度
    public InputField inputRightShutCG;
    public InputField inputUpShutCG;
    public InputField inputFootMarginCG;//底脚板高度
    public InputField inputBackboardCG;//背板厚度
    /// <summary>
    /// Open computes this from the 外框 children against Vector3.forward. When it is false, Init
    /// makes the left and right filler fields read-only in both panels.
    /// </summary>
    bool isSameDirection;
    /// <summary>
    /// Raised only while Init writes the field texts. Every handler returns at once while it is
    /// set, so filling the panel never resizes the model.
    /// </summary>
    bool isSet;
    /// <summary>
    /// GetFootMargin and GetBackboard show this when the units disagree. SetFootMargin and
    /// SetBackboard ignore input equal to it, so leaving the placeholder unedited leaves the boards
    /// untouched.
    /// </summary>
    const string differentChar = "-";

    [HideInInspector]
    public ModelGroupCtl rootMgc;//整体根节点，户型模式下的FCL上墙，实际尺寸就是整体根节点
    RectTransform _thisRect;
    /// <summary>
    /// Casts transform once and caches the result in _thisRect.
    /// </summary>
    RectTransform thisRect { get { return _thisRect ?? (_thisRect = transform as RectTransform); } }

    /// <summary>
    /// Holds every cabinet plus every non-cabinet piece that InitArk did not take as a left, right
    /// or top filler. Most handlers refuse to run while this list is empty.
    /// </summary>
    public List<ModelGroupCtl> arkMgc = new List<ModelGroupCtl>();
    public List<ModelGroupCtl> upShutMgc = new List<ModelGroupCtl>();
    public List<ModelGroupCtl> leftShutMgc = new List<ModelGroupCtl>();
    public List<ModelGroupCtl> rightShutMgc = new List<ModelGroupCtl>();
    /// <summary>
    /// Holds only cabinets whose boardDic has a non-empty 底脚板 list. A non-cabinet piece never lands
    /// here.
    /// </summary>
    public List<ModelGroupCtl> haveFootMargin = new List<ModelGroupCtl>();//地柜
    /// <summary>
    /// diGuiMgc and shangGuiMgc split arkMgc by local height (GetLP_Y below 500 or not), so
    /// together they hold the same groups as arkMgc.
    /// </summary>
    public List<ModelGroupCtl> diGuiMgc = new List<ModelGroupCtl>();
    public List<ModelGroupCtl> shangGuiMgc = new List<ModelGroupCtl>();
    /// <summary>
    /// Scratch list shared by ShangGuiThickCG and DiGuiHeightCG. Each of them clears it before
    /// refilling, and Close clears it too.
    /// </summary>
    List<ModelGroupCtl> targets = new List<ModelGroupCtl>();
    public BoardInfoWindow boardInfoWindow;
    public Action OnChangeExter;
    /// <summary>
    /// Binds each field's onEndEdit to its handler, so a handler runs when the user finishes
    /// typing. The foot and back fields of both panels share SetFootMargin and SetBackboard,
    /// because those two handlers act on haveFootMargin and arkMgc whatever the scheme.
    /// </summary>
    public void Awake()
    {
        btnClose.onClick.AddListener(Close);
        inputAllWidth.onEndEdit.AddListener(AllWidth);
        inputAllHeight.onEndEdit.AddListener(AllHeight);
        inputAllThick.onEndEdit.AddListener(AllThick);
        inputDiGuiHeight.onEndEdit.AddListener(DiGuiHeight);
        inputLeftShut.onEndEdit.AddListener(LeftShut);
        inputRightShut.onEndEdit.AddListener(RightShut);
        inputUpShut.onEndEdit.AddListener(UpShut);
        inputFootMargin.onEndEdit.AddListener(SetFootMargin);
        inputBackboard.onEndEdit.AddListener(SetBackboard);

        inputAllWidthCG.onEndEdit.AddListener(AllWidthCG);
        inputAllHeightCG.onEndEdit.AddListener(AllHeightCG);
        inputDiGuiHeightCG.onEndEdit.AddListener(DiGuiHeightCG);
        inputDiGuiThickCG.onEndEdit.AddListener(DiGuiThickCG);
        inputShangGuiHeightCG.onEndEdit.AddListener(ShangGuiHeightCG);
        inputShangGuiThickCG.onEndEdit.AddListener(ShangGuiThickCG);
        inputLeftShutCG.onEndEdit.AddListener(LeftShutCG);
        inputRightShutCG.onEndEdit.AddListener(RightShutCG);
        inputUpShutCG.onEndEdit.AddListener(UpShutCG);
        inputFootMarginCG.onEndEdit.AddListener(SetFootMargin);
        inputBackboardCG.onEndEdit.AddListener(SetBackboard);
    }

    /// <summary>
    /// Order matters here. rootMgc must be set before SetRootSize and before Init, which returns
    /// early while it is null. isSameDirection is computed before Init because Init reads it to
    /// lock the side filler fields. The window becomes visible only after the fields are filled.
    /// </summary>
    public void Open(ModelGroupCtl root)
    {
        rootMgc = root;
        rootMgc.SetRootSize();
        List<ModelGroupCtl> children = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外框, true, false);
        isSameDirection = FCLComm.IsSameDirection(children, Vector3.forward);
        Init();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Empties every classification list and drops the root, so the next Open starts from a fresh
    /// InitArk. A handler that fires after this point finds rootMgc null or arkMgc empty and does
    /// nothing.
    /// </summary>
    public void Close()
    {
        upShutMgc.Clear();
        leftShutMgc.Clear();
        rightShutMgc.Clear();
        haveFootMargin.Clear();
        arkMgc.Clear();
        targets.Clear();
        diGuiMgc.Clear();
        shangGuiMgc.Clear();
        rootMgc = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the visible panel from the live model. Each text comes from the root's zoom sizes,
    /// from bounding boxes, or from the first member of a classified list.
    /// </summary>
    void Init()
    {
        if (rootMgc == null)
        {
            return;
        }
        // While this flag is up, any handler reached during the text writes below returns without
        // acting.
        isSet = true;
        // Must run first: schemeType and all the lists used below come from InitArk.
        InitArk();
        rectCG.gameObject.SetActive(schemeType==Scheme.SchemeType.ChuGui);
        rectYG.gameObject.SetActive(schemeType ==Scheme.SchemeType.YiGui);
        switch (schemeType)
        {
            case Scheme.SchemeType.ChuGui:
                inputAllWidthCG.text = rootMgc.zoomWidth.ToString();
                inputAllHeightCG.text = rootMgc.ZoomHigh.ToString();
                // The lower and upper height and depth come from the first unit of each list, and
                // read 0 when the list is empty. GetGuiTiHeightCG and GetGuiTiThickCG carry the
                // details.
                inputDiGuiHeightCG.text =GetGuiTiHeightCG(diGuiMgc);
                inputDiGuiThickCG.text = GetGuiTiThickCG(diGuiMgc);
                inputShangGuiHeightCG.text =GetGuiTiHeightCG(shangGuiMgc);
                inputShangGuiThickCG.text = GetGuiTiThickCG(shangGuiMgc);
                inputLeftShutCG.interactable = isSameDirection;
                inputLeftShutCG.text = GetLeftShut(leftShutMgc);
                inputRightShutCG.interactable = isSameDirection;
                inputRightShutCG.text = GetRightShut(rightShutMgc);
                inputUpShutCG.text = GetUpShut(upShutMgc);
                // The foot row is hidden when no cabinet has a 底脚板 board. GetFootMargin is only
                // called on a non-empty list, which this check provides.
                if (haveFootMargin.Count > 0)
                {
                    inputFootMarginCG.transform.parent.gameObject.SetActive(true);
                    inputFootMarginCG.text = GetFootMargin(haveFootMargin);
                }
                else
                {
                    inputFootMarginCG.transform.parent.gameObject.SetActive(false);
                }
                inputBackboardCG.text = GetBackboard(arkMgc);
                break;
            case Scheme.SchemeType.YiGui:
                inputAllWidth.text = rootMgc.zoomWidth.ToString();
                inputAllHeight.text = rootMgc.ZoomHigh.ToString();
                if (arkMgc.Count > 0)
                {
                    List<Vector3> values = FCLComm.GetMiniAndMaxPoint(arkMgc);
                    // Depth is the z extent of the cabinets' combined bounding box, scaled by 1000
                    // and rounded. For example, min z 0.0 and max z 0.6 show "600".
                    inputAllThick.text = Mathf.RoundToInt((values[1].z - values[0].z) * 1000).ToString();
                }
                else
                {
                    inputAllThick.text = 0.ToString();
                }
                Debug.Log("diGuiMgc.Count=" + diGuiMgc.Count+" shangGuiMgc.Count="+shangGuiMgc.Count);
                if (diGuiMgc.Count > 0)
                {
                    List<Vector3> values = FCLComm.GetMiniAndMaxPoint(diGuiMgc);
                    // Lower height is the y extent of the lower units' combined bounding box,
                    // scaled by 1000. For example, a span of 0.8 shows "800".
                    inputDiGuiHeight.text = Mathf.RoundToInt((values[1].y - values[0].y) * 1000).ToString();
                    // The field is editable only when upper units exist, every lower unit has the
                    // same zoom height, and the lower span is below the root's ZoomHigh minus 100.
                    inputDiGuiHeight.interactable = shangGuiMgc.Count > 0 && FCLComm.IsSameZoomHeight(diGuiMgc) && values[1].y - values[0].y < rootMgc.ZoomHigh - 100;
                }
                else
                {
                    // Without lower units the field shows 0 and is locked, since DiGuiHeight needs
                    // at least one lower unit.
                    inputDiGuiHeight.text = 0.ToString();
                    inputDiGuiHeight.interactable = false;
                }
                inputLeftShut.text = GetLeftShut(leftShutMgc);
                inputLeftShut.interactable = isSameDirection;
                inputRightShut.text = GetRightShut(rightShutMgc);
                inputRightShut.interactable = isSameDirection;
                inputUpShut.text = GetUpShut(upShutMgc);
                if (haveFootMargin.Count > 0)
                {
                    inputFootMargin.transform.parent.gameObject.SetActive(true);
                    inputFootMargin.text = GetFootMargin(haveFootMargin);
                }
                else
                {
                    inputFootMargin.transform.parent.gameObject.SetActive(false);
                }
                inputBackboard.text = GetBackboard(arkMgc);
                break;
        }
        // Dropping the flag lets later user edits reach the handlers again.
        isSet = false;
    }

    /// <summary>
    /// Rebuilds every classification list from the root's current 外框 children. Init runs it on each
    /// Open, so it sees fillers added or deleted since the last Open.
    /// </summary>
    void InitArk()
    {
        upShutMgc.Clear();
        leftShutMgc.Clear();
        rightShutMgc.Clear();
        haveFootMargin.Clear();
        arkMgc.Clear();
        diGuiMgc.Clear();
        shangGuiMgc.Clear();
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        children = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外框, false, false);
        //判断柜体类型以及封板方向柜体
        schemeType = FCLComm.GetSchemeType(children);
        foreach (ModelGroupCtl mgc in children)
        {
            // A non-cabinet piece is tested in this order: far left and taller than wide, then far
            // right and taller than wide, then far top and wider than tall. For example, a piece
            // at the far left that is 2400 high and 18 wide becomes a left filler. A piece that
            // fails all three tests is treated like a cabinet and lands in arkMgc.
            if (!ConfigDataManger.Instance.IsArk(mgc.component.cid))
            {//不是柜体，封板或封板
                if (FCLComm.IsFarLeft(mgc, children) && mgc.ZoomHigh > mgc.ZoomWidth)
                {//最左边的封板
                    leftShutMgc.Add(mgc);
                }
                else if (FCLComm.IsFarRight(mgc, children) && mgc.ZoomHigh > mgc.ZoomWidth)
                {//最右边的封板
                    rightShutMgc.Add(mgc);
                }
                else if (FCLComm.IsFarTop(mgc, children) && mgc.ZoomHigh < mgc.ZoomWidth)
                {//最上边的封板
                    upShutMgc.Add(mgc);
                }
                else
                {
                    arkMgc.Add(mgc);
                    // Local height below 500 counts as lower, anything else as upper. A unit with
                    // GetLP_Y 0 is lower, and one with GetLP_Y 1500 is upper.
                    if (mgc.GetLP_Y < 500)
                    {
                        diGuiMgc.Add(mgc);
                    }
                    else
                    {
                        shangGuiMgc.Add(mgc);
                    }
                }
            }
            else
            {//柜体
                // Only cabinets with at least one 底脚板 board enter haveFootMargin, which drives the
                // foot height row and SetFootMargin.
                if (mgc.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && mgc.boardDic[ModelClass.BoardDirection.底脚板].Count > 0)
                {
                    haveFootMargin.Add(mgc);
                }
                // Every cabinet joins arkMgc whether or not it has a foot board.
                arkMgc.Add(mgc);
                //判断地柜和上柜
                if (mgc.GetLP_Y < 500)
                {
                    diGuiMgc.Add(mgc);
                }
                else
                {
                    shangGuiMgc.Add(mgc);
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as one group has a non-empty 底脚板 list. A null or empty list gives
    /// false.
    /// </summary>
    bool IsCanSetFootMargin(List<ModelGroupCtl> targets)
    {
        if (targets == null || targets.Count < 1)
        {
            return false;
        }
        foreach (ModelGroupCtl mgc in targets)
        {
            if (mgc.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && mgc.boardDic[ModelClass.BoardDirection.底脚板].Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Changes the foot board height of every cabinet in haveFootMargin. It adjusts each cabinet's
    /// board spaces through boardInfoWindow and does not resize the cabinet group.
    /// </summary>
    void SetFootMargin(string arg0)
    {
        if (isSet) return;
        // Without foot boards there is nothing to change. Input equal to the placeholder means the
        // user left the mixed state untouched.
        if (haveFootMargin.Count == 0 || arg0 == differentChar) return;
        // Minus signs are stripped, so "-80" is read as 80 and a negative height cannot reach the
        // clamp.
        if (arg0.Contains("-"))
        {
            arg0 = arg0.Replace("-", "");
        }
        // Clamped to 0..600, and the first foot board's current zoomHigh is passed as the default
        // value.
        int value = CommFun.CommFuns.InputValueRange(arg0, 0, 600, haveFootMargin[0].boardDic[ModelClass.BoardDirection.底脚板][0].zoomHigh, false);
        inputFootMargin.text = value.ToString();
        foreach (ModelGroupCtl _mgc in haveFootMargin)
        {
            if (_mgc.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && _mgc.boardDic[ModelClass.BoardDirection.底脚板].Count > 0)
            {
                // The foot board's space is moved by its current realHigh minus the new value. The
                // bottom board moves by the opposite amount, and then the inner space is
                // recomputed. For example, with realHigh 100 and a new value of 80, SetSpaceUp
                // gets 20 and SetSpaceDown gets -20.
                boardInfoWindow.SetSpaceUp(_mgc.boardDic[ModelClass.BoardDirection.底脚板],_mgc.boardDic[ModelClass.BoardDirection.底脚板][0].realHigh-value);
                // A cabinet without a 底板 board only gets its foot board adjusted.
                if (_mgc.boardDic.ContainsKey(ModelClass.BoardDirection.底板) && _mgc.boardDic[ModelClass.BoardDirection.底板].Count > 0)
                {
                    KeyValuePair<ModelClass.BoardDirection, List<ModelAttrModifier>> _pair = new(ModelClass.BoardDirection.底板, _mgc.boardDic[ModelClass.BoardDirection.底板]);
                    boardInfoWindow.SetSpaceDown(_mgc.boardDic[ModelClass.BoardDirection.底板], value-_mgc.boardDic[ModelClass.BoardDirection.底脚板][0].realHigh);
                    boardInfoWindow.SetInnerSpace(_mgc, _pair);
                }
            }
        }
        // Undo is recorded once, after all cabinets have been updated, rather than once per
        // cabinet.
        fclDesignCrl.RecordUndo(false);//记录历史
    }

    void SetBackboard(string arg0)
    {
        // The field shows differentChar when the back panels differ. Leaving that text unedited
        // must change nothing.
        if (isSet || arkMgc == null || arkMgc.Count < 1 || arg0 == differentChar) return;
        // Back panel thickness is clamped to 0..18. The back panel of the first unit that has one
        // is the fallback; with none, there is no panel to change.
        ModelGroupCtl backMgc = arkMgc.Find(m => m.boardDic.ContainsKey(ModelClass.BoardDirection.背板) && m.boardDic[ModelClass.BoardDirection.背板].Count > 0);
        // With no 背板 board anywhere there is no panel to change.
        if (backMgc == null) return;
        // The clamp runs once, and the same value is then applied to every cabinet below.
        int value = CommFun.CommFuns.InputValueRange(arg0, 0, 18, backMgc.boardDic[ModelClass.BoardDirection.背板][0].zoomThick, false);
        inputBackboard.text = value.ToString();
        foreach (ModelGroupCtl _mgc in arkMgc)
        {
            if (_mgc.boardDic.ContainsKey(ModelClass.BoardDirection.背板) && _mgc.boardDic[ModelClass.BoardDirection.背板].Count > 0)
            {
                KeyValuePair<ModelClass.BoardDirection, List<ModelAttrModifier>> _pair = new(ModelClass.BoardDirection.背板, _mgc.boardDic[ModelClass.BoardDirection.背板]);
                // Each back board gets the new thickness. A thickness below 18 sets the back space
                // to 18, and a full 18 sets it to 0. For example, 9 gives a 9 thick board with
                // back space 18. The inner space is then recomputed from the updated boards.
                boardInfoWindow.SetSpaceThickness(_mgc.boardDic[ModelClass.BoardDirection.背板], value);
                if (value < 18)
                {
                    boardInfoWindow.SetSpaceBack(_pair.Value, 18);
                }
                else
                {
                    boardInfoWindow.SetSpaceBack(_pair.Value, 0);
                }
                boardInfoWindow.SetInnerSpace(_mgc, _pair);
            }
        }
        // Undo is recorded once, after every back board has changed.
        fclDesignCrl.RecordUndo(false);//记录历史
    }

    /// <summary>
    /// Returns the shared zoomHigh of the first 底脚板 board in each group, or differentChar at the
    /// first mismatch. For example, heights 100, 100, 80 give "-". Groups without foot boards are
    /// skipped, so at least one group must have a foot board for a value to exist.
    /// </summary>
    string GetFootMargin(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? value = null;
        foreach (var mgc in _modelGroupCtl)
        {
            if (mgc.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && mgc.boardDic[ModelClass.BoardDirection.底脚板].Count > 0)
            {
                if (value.HasValue)
                {
                    if (value.Value != mgc.boardDic[ModelClass.BoardDirection.底脚板][0].zoomHigh)
                    {
                        return differentChar;
                    }
                }
                else
                {
                    value = mgc.boardDic[ModelClass.BoardDirection.底脚板][0].zoomHigh;
                }
            }
        }
        return value.Value.ToString();
    }

    /// <summary>
    /// Resizes a set of groups as one rigid block along a single axis. It wraps them in a temporary
    /// DragFrame group, applies FCLComm.SetMGCSizeOffset to that wrapper, and then unwraps them.
    /// The value is the target size of the whole block in thousandths of a scene unit, not a delta.
    /// Every group is expected to share the parent of mgcs[0], because the wrapper is created and
    /// positioned in that parent's space.
    /// </summary>
    public static void SetModelGroupCtlsSize(List<ModelGroupCtl> mgcs, ModelClass.DirectionWorld direction, int value)
    {
		// An empty or null set is a no-op, so callers may pass filler lists that have no members.
		if (mgcs == null || mgcs.Count == 0) return;
        // Bounds of all groups in the parent's local space: index 0 holds the minimum corner and
        // index 1 the maximum corner.
        List<Vector3> valueList = FCLComm.GetMiniAndMaxPoint(mgcs);
        ModelGroupCtl root = null;
        ModelGroupCtl parent = mgcs[0].parentModelGroupCtl;
        root = GameObject.Instantiate(UIMgr.LoadPrefab("DragFrame/DragFrame"), parent.thisTran).GetComponent<ModelGroupCtl>();
        ModelViewer.ActivateModelViewer.AddModel(root.gameObject, parent.thisTran);
        root.Init();
        root.ChangeParent(null, parent);
        root.gameObject.SetActive(true);
        // The wrapper sits at the centre of the bounds with zero local rotation, so its axes match
        // the parent's axes.
        root.SetPosition((valueList[0] + valueList[1]) / 2);
        root.SetLocalRotation(Vector3.zero);
        //记录下最小包围盒相对root的位置
        Vector3 minValue = parent.thisTran.TransformPoint(valueList[0]);
        Vector3 maxValue = parent.thisTran.TransformPoint(valueList[1]);
        Vector3 size = new Vector3(Mathf.Abs(maxValue.x - minValue.x), Mathf.Abs(maxValue.y - minValue.y), Mathf.Abs(maxValue.z - minValue.z));
        // The size is stored in thousandths, rounded. For example, a world span of 0.6 becomes
        // 600.
        root.SetSize(new Vector3(Mathf.RoundToInt(size.x*1000), Mathf.RoundToInt(size.y * 1000), Mathf.RoundToInt(size.z * 1000)), false, true);
        foreach (var mgc in mgcs)
        {
            // Reparenting the groups under the wrapper makes the wrapper's resize carry them
            // along.
            mgc.ChangeParent(mgc.parentModelGroupCtl, root);
        }
        int offset=0;
        // The direction only chooses which dimension the offset is measured on. Up or Down uses
        // height, Left or Right uses width, and Front or Back uses depth. For example, a block 600
        // wide with value 582 and Right gives an offset of -18. Any other direction leaves the
        // offset at 0 and skips the resize.
        switch (direction)
        {
            case ModelClass.DirectionWorld.Up:
            case ModelClass.DirectionWorld.Down:
                offset = value - root.ZoomHigh;
                FCLComm.SetMGCSizeOffset(root, direction, offset);
                break;
            case ModelClass.DirectionWorld.Left:
            case ModelClass.DirectionWorld.Right:
                offset= value - root.ZoomWidth;
                FCLComm.SetMGCSizeOffset(root, direction, offset);
                break;
            case ModelClass.DirectionWorld.Front:
            case ModelClass.DirectionWorld.Back:
                offset= value - root.ZoomThick;
                FCLComm.SetMGCSizeOffset(root, direction, offset);
                break;
        }
		// The groups move back from the wrapper to the wrapper's parent, which is their original
		// parent, before the wrapper is deleted.
		foreach (var mgc in mgcs)
        {
            mgc.ChangeParent(root, root.parentModelGroupCtl);
        }
        // The wrapper is only needed during the resize and is removed with modelCtrl.Delete.
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(root);
    }

    /// <summary>
    /// ChuGui top filler. A value of 0 removes the fillers. A positive value either creates fillers
    /// over the topmost units or resizes the existing ones, and then refits the units and the top
    /// pieces of the side fillers below them.
    /// </summary>
    void UpShutCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int number = 0;//上封板高度
        // The total and upper heights are read from the panel fields, not from the model, so those
        // fields must hold valid integers that match the model.
        int all = int.Parse(inputAllHeightCG.text);//整体高度
        int shangHeight = int.Parse(inputShangGuiHeightCG.text);
        //如果柜体宽度高度和进退相等，且正面看矩形，取消上封板
        number = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minUIValue, 400, 0, true);
        // Only cabinets and other arkMgc members are searched for the topmost units. Fillers are
        // not included.
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0)
        {
            children.AddRange(arkMgc);
        }
        List<ModelGroupCtl> upMGCs = FCLComm.GetFarTop(children);//获取最上方的柜体
        // With no filler wanted, the fillers are deleted. Upper units are raised so their tops
        // meet the total height: for example, with total 2400 a 700 high wall unit is placed at y
        // 1.7. Full-height units are stretched upward by total - GetLP_Y - zoomHigh instead.
        if (number == 0)
        {
            if (upShutMgc.Count > 0)
            {
                ActivateModelViewer.modelCtrl.Delete(upShutMgc);
                upShutMgc.Clear();
            }
            foreach (var up in upMGCs)
            {
                if (shangGuiMgc.Contains(up)) up.SetLocalPosition(new Vector3(up.GetLocalPositon().x, (all - up.zoomHigh) / 1000f, up.GetLocalPositon().z));
                else FCLComm.SetMGCSizeOffset(up, ModelClass.DirectionWorld.Up, all - up.GetLP_Y - up.zoomHigh);
            }
            // The top piece of each side filler is refitted downward by (shangHeight + number) -
            // (total - GetLP_Y). For example, with total 2400, shangHeight 700, number 50 and a
            // piece at 1500, the offset is 750 - 900 = -150.
            foreach (var item in FCLComm.GetFarTop(leftShutMgc))
            {
                FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, shangHeight + number - (all - item.GetLP_Y));
            }
            foreach (var item in FCLComm.GetFarTop(rightShutMgc))
            {
                FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, shangHeight + number - (all - item.GetLP_Y));
            }
            fclDesignCrl.OnChangeExter();
            return;
        }
        // No top filler yet, so one is created per topmost unit, and a corner unit gets two.
        if (upShutMgc == null || upShutMgc.Count == 0)
        {
            // The component fetched by this fixed id is the one instantiated for every new top
            // filler.
            BasicComponent footBoard = ConfigDataManger.Instance.GetLocalComponentDicForID(96395);
            if (upMGCs != null || upMGCs.Count != 0)
            {
                // num counts the topmost units still waiting for their fillers. The refit of units
                // and side fillers runs only in the callback that brings it to zero, so it sees
                // every new filler in upShutMgc.
                int num = upMGCs.Count;
                foreach (var up in upMGCs)
                {
                    // An ordinary unit gets one filler as wide as the unit. It sits zoomHigh -
                    // number above the unit's position and is pushed forward by DoorExceed. Its
                    // depth is reduced by the same amount, and it copies the unit's rotation. For
                    // example, with a 720 high unit and number 50, the raise is 0.67.
                    if (!up.IsCornerColumnArk())
                    {
                        FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc) =>
                        {
                            num--;
                            if (mgc != null)
                            {
                                int _sizeExceed = up.DoorExceed();
                                // The filler copies the unit's groupID, so it shares that unit's
                                // group.
                                mgc.groupID = up.groupID;
                                FCLComm.SetModelGroupCtlInfo(mgc, pos: up.GetLocalPositon()+
                                up.thisTran.forward*_sizeExceed/1000f+ Vector3.up * (up.zoomHigh - number) /1000f, high:number, width: up.zoomWidth, thick: up.ZoomThick-_sizeExceed, rot: up.EulerAngles);
                                upShutMgc.Add(mgc);
                                if (num == 0)
                                {
                                    foreach (var mgcIn in upMGCs)
                                    {
                                        // Wall units are moved down under the filler; full-height
                                        // units are shrunk instead.
                                        if (shangGuiMgc.Contains(mgcIn)) mgcIn.SetLocalPosition(new Vector3(mgcIn.GetLocalPositon().x, (all - number - mgcIn.zoomHigh) / 1000f, mgcIn.GetLocalPositon().z));
                                        else FCLComm.SetMGCSizeOffset(mgcIn, ModelClass.DirectionWorld.Up, all - mgcIn.GetLP_Y - number - mgcIn.zoomHigh);
                                    }
                                    foreach (var item in FCLComm.GetFarTop(leftShutMgc))
                                    {
                                        FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, shangHeight + number - (all - item.GetLP_Y));
                                    }
                                    foreach (var item in FCLComm.GetFarTop(rightShutMgc))
                                    {
                                        FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, shangHeight + number - (all - item.GetLP_Y));
                                    }
                                    fclDesignCrl.OnChangeExter();
                                }
                            }
                        });
                    }
                    else
                    {
                        // A corner unit gets two fillers, one per wing. num is only decremented in
                        // the inner callback, so each corner unit still counts once.
                        FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc) =>
                        {
                            if (mgc != null)
                            {
                                int _sizeExceed = up.DoorExceed();
                                mgc.groupID = up.groupID;
                                // The first wing filler is GetLeftCornerWidth wide and is shifted
                                // against the unit's right axis by (zoomWidth + leftCornerWidth) /
                                // 2000. For example, 900 and 300 give a shift of 0.6.
                                FCLComm.SetModelGroupCtlInfo(mgc, pos: up.GetLocalPositon() + up.thisTran.forward * _sizeExceed / 1000f +
                                up.thisTran.up * (up.zoomHigh - number) /1000f- up.thisTran.right*(up.zoomWidth+ up.GetLeftCornerWidth())/2000f, width: up.GetLeftCornerWidth(), high: number, thick: up.ZoomThick - _sizeExceed, rot: up.EulerAngles);
                                upShutMgc.Add(mgc);
                                FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc1) =>
                                {
                                    num--;
                                    if (mgc1 != null)
                                    {
                                        mgc1.groupID = up.groupID;
                                        // The second wing filler is turned 90° about y, is
                                        // GetRightCornerWidth wide, and spans the unit's zoomWidth
                                        // minus DoorExceed in depth.
                                        FCLComm.SetModelGroupCtlInfo(mgc1,
                                            pos: up.GetLocalPositon()-up.thisTran.right*up.zoomWidth/2000f -up.thisTran.right* _sizeExceed / 1000f+ up.thisTran.up * (up.zoomHigh - number) / 1000f- up.thisTran.forward*up.GetRightCornerWidth()/2000f,
                                            width: up.GetRightCornerWidth(), high: number, thick: up.zoomWidth- _sizeExceed, rot: up.EulerAngles+Vector3.up*90);
                                        upShutMgc.Add(mgc1);
                                        if (num == 0)
                                        {
                                            foreach (var mgcIn in upMGCs)
                                            {
                                                // In this corner path every topmost unit is resized
                                                // upward, with no separate move for wall units.
                                                FCLComm.SetMGCSizeOffset(mgcIn, ModelClass.DirectionWorld.Up, all - mgcIn.GetLP_Y - number - mgcIn.zoomHigh);
                                            }
                                            foreach (var item in FCLComm.GetFarTop(leftShutMgc))
                                            {
                                                FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, shangHeight + number - (all - item.GetLP_Y));
                                            }
                                            foreach (var item in FCLComm.GetFarTop(rightShutMgc))
                                            {
                                                FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, shangHeight + number - (all - item.GetLP_Y));
                                            }
                                            fclDesignCrl.OnChangeExter();
                                        }
                                    }
                                });
                            }
                        });
                    }
                }
            }
        }
        else
        {
            //设置所有上方柜体的高度
            foreach (var up in upMGCs)
            {
                // The filler already exists, so no new component is needed. Wall units are moved
                // so their tops end number below the total height, and full-height units are
                // shrunk to reach the same line.
                if (shangGuiMgc.Contains(up)) up.SetLocalPosition(new Vector3(up.GetLocalPositon().x, (all - up.zoomHigh - number) / 1000f, up.GetLocalPositon().z));
                else FCLComm.SetMGCSizeOffset(up, ModelClass.DirectionWorld.Up, all - up.GetLP_Y - number - up.zoomHigh);
            }
            foreach (var item in FCLComm.GetFarTop(leftShutMgc))
            {
                FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, shangHeight + number - (all - item.GetLP_Y));
            }
            foreach (var item in FCLComm.GetFarTop(rightShutMgc))
            {
                FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, shangHeight + number - (all - item.GetLP_Y));
            }
            // The filler block is resized last, down to the new height, after the units under it
            // have been moved.
            SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Down, number);
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// ChuGui right filler. The cabinets, left fillers and top fillers form one block. A right
    /// filler is created, resized or removed, and the block is refit so that left filler + block +
    /// right filler matches the total width field.
    /// </summary>
    void RightShutCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        // The total width and left filler width come from the panel fields, which must parse as
        // integers.
        int all = int.Parse(inputAllWidthCG.text); int left = int.Parse(inputLeftShutCG.text);
        int number = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minUIValue, 400, 0, true);
        // The block is everything except the right fillers themselves.
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0)
        {
            children.AddRange(arkMgc);
        }
        if (leftShutMgc.Count > 0)
        {
            children.AddRange(leftShutMgc);
        }
        if (upShutMgc.Count > 0)
        {
            children.AddRange(upShutMgc);
        }
        // Removing the filler lets the block stretch right to the full total width.
        if (number == 0)
        {
            if (rightShutMgc.Count > 0)
            {
                ActivateModelViewer.modelCtrl.Delete(rightShutMgc);
                rightShutMgc.Clear();
            }
            SetModelGroupCtlsSize(children, ModelClass.DirectionWorld.Right, all - number);
            fclDesignCrl.OnChangeExter();
            return;
        }
        if (rightShutMgc == null || rightShutMgc.Count == 0)
        {
            // The component fetched by this fixed id is the one instantiated for every new side
            // filler.
            BasicComponent footBoard = ConfigDataManger.Instance.GetLocalComponentDicForID(30695);
            // Each rightmost piece of the block gets its own filler.
            List<ModelGroupCtl> rights = FCLComm.GetFaRight(children);
            if (rights != null || rights.Count != 0)
            {
                // The final resizes run only in the last callback to finish, once every new filler
                // is in rightShutMgc.
                int num = rights.Count;
                foreach (var right in rights)
                {
                    FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc) =>
                    {
                        num--;
                        if (mgc != null)
                        {
                            mgc.groupID = right.groupID;
                            // The filler takes its height from the piece's bounding box. Its x
                            // position is the box minimum plus zoomWidth/1000 - number/2000. For
                            // example, zoomWidth 600 and number 18 give 0.591. This ChuGui version
                            // does not offset the filler for DoorExceed.
                            ModelClass.SpaceInfo _spaceInfo = new(right.GetMinAndMaxPoint(false));
                            FCLComm.SetModelGroupCtlInfo(mgc, pos: _spaceInfo.minPoint +
                            new Vector3(right.zoomWidth / 1000f - number / 2000f, 0, 0), width: number, high: Mathf.RoundToInt(_spaceInfo.Size.y * 1000), thick: right.ZoomThick);
                            rightShutMgc.Add(mgc);
                            if (num == 0)
                            {
                                // The fillers are set to the requested width, and the cabinets and
                                // top fillers shrink to total - right - left. For example, 3000 -
                                // 20 - 18 gives 2962.
                                SetModelGroupCtlsSize(rightShutMgc, ModelClass.DirectionWorld.Left, number);
                                SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Right, all - number - left);
                                SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Right, all - number - left);
                                fclDesignCrl.OnChangeExter();
                            }
                        }
                    });
                }
            }
        }
        else
        {
            // With fillers already present, only widths change: the cabinets first, then the
            // fillers, then the top fillers.
            SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Right, all - number - left);
            SetModelGroupCtlsSize(rightShutMgc, ModelClass.DirectionWorld.Left, number);
            SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Right, all - number - left);
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// ChuGui upper unit depth. Only the topmost cabinets under 1500 high are resized, so
    /// full-height units keep their depth. Fillers above and beside them are moved in z by the
    /// depth change.
    /// </summary>
    void ShangGuiThickCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        // Collects the top pieces of both side fillers plus all top fillers; these are the parts
        // shifted in z below.
        List<ModelGroupCtl> all = new List<ModelGroupCtl>();
        List<ModelGroupCtl> faShangGuiMgc = FCLComm.GetFarTop(leftShutMgc);
        if (faShangGuiMgc.Count > 0) all.AddRange(faShangGuiMgc);
        faShangGuiMgc = FCLComm.GetFarTop(rightShutMgc);
        if (faShangGuiMgc.Count > 0) all.AddRange(faShangGuiMgc);
        if (upShutMgc.Count > 0) all.AddRange(upShutMgc);
        List<ModelGroupCtl> arks = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0) arks.AddRange(arkMgc);
        List<ModelGroupCtl> farMgc = FCLComm.GetFarTop(arks);
        targets.Clear();
        foreach (var far in farMgc)
        {
            if (far.ZoomHigh < 1500)
            {
                targets.Add(far);
            }
        }
        if (targets.Count > 0)
        {
            // The depth before the edit is read from the first target and used as the reference
            // for the z shift.
            int lastThick = targets[0].zoomThick;
            int _value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, targets[0].zoomThick, false);
            foreach (var up in targets)
            {
                // Each target gets the new depth through an offset toward its back.
                FCLComm.SetMGCSizeOffset(up, ModelClass.DirectionWorld.Back, _value - up.zoomThick);
            }
            foreach (var item in all)
            {
                // Fillers move by (old - new) / 1000 in local z. For example, a change from 350 to
                // 400 shifts them by -0.05.
                item.SetLocalPosition(new Vector3(item.GetLocalPositon().x, item.GetLocalPositon().y, item.GetLocalPositon().z - (_value - lastThick) / 1000f));
            }
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// ChuGui left filler. It mirrors RightShutCG: the block is the cabinets, right fillers and top
    /// fillers, and left filler + block + right filler must match the total width field.
    /// </summary>
    void LeftShutCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int all = int.Parse(inputAllWidthCG.text); int right = int.Parse(inputRightShutCG.text);
        int number = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minUIValue, 400, 0, true);
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0)
        {
            children.AddRange(arkMgc);
        }
        if (rightShutMgc.Count > 0)
        {
            children.AddRange(rightShutMgc);
        }
        if (upShutMgc.Count > 0)
        {
            children.AddRange(upShutMgc);
        }
        if (number == 0)
        {
            if (leftShutMgc.Count > 0)
            {
                ActivateModelViewer.modelCtrl.Delete(leftShutMgc);
                leftShutMgc.Clear();
            }
            // Removing the filler lets the block stretch left to the full total width. The right
            // fillers are part of that block, so they are set back to the right field's width
            // afterward.
            SetModelGroupCtlsSize(children, ModelClass.DirectionWorld.Left, all - number);
            if (rightShutMgc.Count > 0)
            {
                var rightWidth= rightShutMgc[0].zoomWidth;
                var _right = right;
                SetModelGroupCtlsSize(rightShutMgc, ModelClass.DirectionWorld.Left, right);
            }
            fclDesignCrl.OnChangeExter();
            return;
        }
        if (leftShutMgc == null || leftShutMgc.Count == 0)
        {
            BasicComponent footBoard = ConfigDataManger.Instance.GetLocalComponentDicForID(30695);
            List<ModelGroupCtl> lefts = FCLComm.GetFaLeft(children);
            if (lefts != null || lefts.Count != 0)
            {
                int num = lefts.Count;
                foreach (var left in lefts)
                {
                    FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc) =>
                    {
                        num--;
                        if (mgc != null)
                        {
                            mgc.groupID = left.groupID;
                            // A new left filler is mirrored on x before it is positioned.
                            mgc.SetXMirror(-1);
                            ModelClass.SpaceInfo _spaceInfo = new(left.GetMinAndMaxPoint(false));
                            // The filler's x position is the piece's bounding box minimum plus
                            // half its width, so its left face lines up with the piece's left
                            // side. For example, number 18 gives 0.009.
                            FCLComm.SetModelGroupCtlInfo(mgc, pos: _spaceInfo.minPoint +
                            new Vector3(number/2000f, 0, 0), width: number, high: Mathf.RoundToInt(_spaceInfo.Size.y * 1000), thick: left.zoomThick);
                            leftShutMgc.Add(mgc);
                            if (num == 0)
                            {
                                // The fillers are set to the requested width, and the cabinets and
                                // top fillers shrink to total - left - right.
                                SetModelGroupCtlsSize(leftShutMgc, ModelClass.DirectionWorld.Right, number);
                                SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Left, all - number - right);
                                SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Left, all - number - right);
                                fclDesignCrl.OnChangeExter();
                            }
                        }
                    });
                }
            }
        }
        else
        {
            // With fillers already present, the cabinets and top fillers are resized before the
            // left fillers.
            SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Left, all - number - right);
            SetModelGroupCtlsSize(leftShutMgc, ModelClass.DirectionWorld.Right, number);
            SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Left, all - number - right);
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// Reports the first unit's depth as the depth of the whole list, or "0" when the list is
    /// empty. Units after the first are not compared.
    /// </summary>
    string GetGuiTiThickCG(List<ModelGroupCtl> _modelGroupCtl)
    {
        if (_modelGroupCtl == null || _modelGroupCtl.Count == 0)
        {
            return 0.ToString();
        }
        else
        {
            return _modelGroupCtl[0].zoomThick.ToString();
        }
    }

    /// <summary>
    /// Reports the first unit's height for the whole list, or "0" when the list is empty.
    /// </summary>
    string GetGuiTiHeightCG(List<ModelGroupCtl> _modelGroupCtl)
    {
        if (_modelGroupCtl == null || _modelGroupCtl.Count == 0)
        {
            return 0.ToString();
        }
        else
        {
            return _modelGroupCtl[0].zoomHigh.ToString();
        }
    }

    /// <summary>
    /// ChuGui upper unit height. Each upper unit is placed so its top meets the underside of the
    /// top filler, and then takes the new height. The top pieces of the side fillers are refitted
    /// to the same band.
    /// </summary>
    void ShangGuiHeightCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        if (shangGuiMgc.Count > 0)
        {
            // The top filler height and total height come from the panel fields.
            int upshutNum = int.Parse(inputUpShutCG.text);
            int all = int.Parse(inputAllHeightCG.text);
            // The first upper unit's current height is passed as the default value.
            int number = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, shangGuiMgc[0].zoomHigh, false);
            foreach (var up in shangGuiMgc)
            {
                // Bottom at total - top filler - new height. For example, 2400 - 50 - 700 places
                // the unit at y 1.65, and the height offset then brings it to 700.
                up.SetLocalPosition(new Vector3(up.GetLocalPositon().x, (all - upshutNum - number) / 1000f, up.GetLocalPositon().z));
                FCLComm.SetMGCSizeOffset(up, ModelClass.DirectionWorld.Up, number - up.zoomHigh);
            }
            //左右封板位置高度更新
            foreach (var item in FCLComm.GetFarTop(leftShutMgc))
            {
                // Same refit as in UpShutCG, using the new upper height.
                FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, upshutNum + number - (all - item.GetLP_Y));
            }
            foreach (var item in FCLComm.GetFarTop(rightShutMgc))
            {
                FCLComm.SetMGCSizeOffset(item, ModelClass.DirectionWorld.Down, upshutNum + number - (all - item.GetLP_Y));
            }
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// ChuGui lower unit depth. The lowest cabinets get the new depth, with no height filter, and
    /// the bottom pieces of both side fillers move in z by the depth change.
    /// </summary>
    void DiGuiThickCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        List<ModelGroupCtl> all = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0) all.AddRange(arkMgc);
        List<ModelGroupCtl> arks = FCLComm.GetFarDown(all);
        List<ModelGroupCtl> leftRightMgc = new List<ModelGroupCtl>();
        List<ModelGroupCtl> leftFarDownMgc = FCLComm.GetFarDown(leftShutMgc);
        if (leftFarDownMgc.Count > 0) leftRightMgc.AddRange(leftFarDownMgc);
        List<ModelGroupCtl> rightFarDownMgc = FCLComm.GetFarDown(rightShutMgc);
        if (rightFarDownMgc.Count > 0) leftRightMgc.AddRange(rightFarDownMgc);
        if (arks.Count > 0)
        {
            // The depth before the edit comes from the first lowest cabinet and sets the size of
            // the z shift.
            int lastThick = arks[0].zoomThick;
            int _value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, arks[0].zoomThick, false);
            foreach (var up in arks)
            {
                FCLComm.SetMGCSizeOffset(up, ModelClass.DirectionWorld.Back, _value - up.zoomThick);
            }
            foreach (var item in leftRightMgc)
            {
                // Side filler pieces move by (old - new) / 1000 in local z. For example, 560 to
                // 600 moves them by -0.04.
                item.SetLocalPosition(new Vector3(item.GetLocalPositon().x, item.GetLocalPositon().y, item.GetLocalPositon().z - (_value - lastThick) / 1000f));
            }
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// ChuGui lower unit height. The lowest 外框 children come straight from the root rather than
    /// from diGuiMgc, so fillers can be included.
    /// </summary>
    void DiGuiHeightCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        List<ModelGroupCtl> farMgc = FCLComm.GetFarDown(rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外框, false,false));
        targets.Clear();
        foreach (var far in farMgc)
        {
            // Only pieces under 1500 high are resized, so full-height units and tall fillers keep
            // their height.
            if (far.ZoomHigh < 1500)
            {
                targets.Add(far);
            }
        }
        if (targets.Count > 0)
        {
            int _value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, targets[0].zoomHigh, false);
            foreach (var up in targets)
            {
                // Each target grows or shrinks upward by new - current. For example, 720 to 800
                // adds 80.
                FCLComm.SetMGCSizeOffset(up, ModelClass.DirectionWorld.Up, _value - up.zoomHigh);
            }
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// ChuGui overall width. It works the same way as AllWidth: the root is resized, the side
    /// fillers are restored to the widths in their fields, and the cabinets absorb the difference
    /// on each side.
    /// </summary>
    void AllWidthCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int _value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, rootMgc.ZoomWidth, false);
        //记录下左封/右封相比来说增量
        int left = int.Parse(inputLeftShutCG.text);
        // The filler widths are read from the fields before the root resize so they can be
        // restored afterward.
        int right = int.Parse(inputRightShutCG.text);
        rootMgc.SetWidth(_value, true);
        // The cabinet bounds are measured after the root has been resized, and give the width the
        // corrections start from.
        ModelClass.SpaceInfo arkSpaceInfo = new(FCLComm.GetMiniAndMaxPoint(arkMgc));
        int uiLeftOffset = 0, uiRightOffset = 0;
        if (leftShutMgc.Count > 0)
        {
            // The correction is the filler's width after the root resize minus its field width.
            // For example, 20 against 18 gives 2, which the cabinets take back on the left.
            uiLeftOffset = leftShutMgc[0].zoomWidth - left;
            SetModelGroupCtlsSize(leftShutMgc, ModelClass.DirectionWorld.Right, left);
        }
        if (rightShutMgc.Count > 0)
        {
            uiRightOffset = rightShutMgc[0].zoomWidth - right;
            SetModelGroupCtlsSize(rightShutMgc, ModelClass.DirectionWorld.Left, right);
        }
        //从中间柜体的角度计算，向左边扩大，向右边扩大
        if (arkMgc.Count > 0)
        {
            // The cabinets extend left by the left correction, then right by both corrections. The
            // second target includes the left correction because the first call has already added
            // it. For example, 2900 with corrections 2 and 3 becomes 2902 and then 2905.
            SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Left, Mathf.RoundToInt(arkSpaceInfo.Size.x*1000) + uiLeftOffset);
            SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Right, Mathf.RoundToInt(arkSpaceInfo.Size.x * 1000) + uiLeftOffset+uiRightOffset);
        }
        fclDesignCrl.OnChangeExter();
    }

    /// <summary>
    /// ChuGui overall height. The root is resized, and then the top fillers, side filler pieces,
    /// upper units and lower units are laid out again from the bottom up using the heights in the
    /// fields.
    /// </summary>
    void AllHeightCG(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int all = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, rootMgc.ZoomHigh, false);
        // The top filler, upper and lower heights are read from the fields before any change, and
        // these are the heights the layout below keeps.
        int up = int.Parse(inputUpShutCG.text);
        int shang = int.Parse(inputShangGuiHeightCG.text);
        int di = int.Parse(inputDiGuiHeightCG.text);
        int shangOther = int.Parse(inputAllHeightCG.text);
        rootMgc.SetHigh(all,true);
        foreach (var item in upShutMgc)
        {
            // The top fillers sit at total - top height and take exactly that height.
            item.SetLocalPosition(new Vector3(item.GetLocalPositon().x, (all - up) / 1000f, item.GetLocalPositon().z));
            item.SetHigh(up, false);
        }
        List<ModelGroupCtl> lefts = new List<ModelGroupCtl>();
        List<ModelGroupCtl> leftFarDownMgc = FCLComm.GetFarTop(leftShutMgc);
        if (leftFarDownMgc.Count > 0)
        {
            lefts.AddRange(leftFarDownMgc);
        }
        List<ModelGroupCtl> rightFarDownMgc = FCLComm.GetFarTop(rightShutMgc);
        if (rightFarDownMgc.Count > 0)
        {
            lefts.AddRange(rightFarDownMgc);
        }
        foreach (var item in lefts)
        {
            // The top pieces of the side fillers span the upper band plus the top filler. For
            // example, 2400, 50 and 700 place them at 1.65 with height 750.
            item.SetLocalPosition(new Vector3(item.GetLocalPositon().x, (all - up-shang) / 1000f, item.GetLocalPositon().z));
            item.SetHigh(up+ shang, false);
        }
        foreach (var item in shangGuiMgc)
        {
            // Upper units share the bottom line total - top - upper height and take the upper
            // height.
            item.SetLocalPosition(new Vector3(item.GetLocalPositon().x, (all - up - shang) / 1000f, item.GetLocalPositon().z));
            item.SetHigh(shang, false);
        }
        foreach (var item in diGuiMgc)
        {
            // Lower units under 1500 high are moved to the floor and set to the lower height.
            // Taller units are left unchanged.
            if (item.ZoomHigh < 1500)
            {
                item.SetLocalPosition(new Vector3(item.GetLocalPositon().x, 0 , item.GetLocalPositon().z));
                item.SetHigh(di, false);
            }
        }
        List<ModelGroupCtl> leftRightMgc = new List<ModelGroupCtl>();
        List<ModelGroupCtl> leftFarDownMgc1 = FCLComm.GetFarDown(leftShutMgc);
        if (leftFarDownMgc1.Count > 0)
        {
            leftRightMgc.AddRange(leftFarDownMgc1);
        }
        List<ModelGroupCtl> rightFarDownMgc1 = FCLComm.GetFarDown(rightShutMgc);
        if (rightFarDownMgc.Count > 0)
        {
            leftRightMgc.AddRange(rightFarDownMgc1);
        }
        foreach (var item in leftRightMgc)
        {
            // The bottom pieces of the side fillers are moved to the floor and match the lower
            // height.
            item.SetLocalPosition(new Vector3(item.GetLocalPositon().x, 0, item.GetLocalPositon().z));
            item.SetHigh(di, false);
        }
        fclDesignCrl.OnChangeExter();
    }

    /// <summary>
    /// YiGui overall depth. The cabinets are resized as one block toward the back, and the fillers
    /// are moved in z by the change.
    /// </summary>
    void AllThick(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        // Minus signs are removed, so negative input reads as its absolute value.
        if (arg0.Contains("-"))
        {
            arg0 = arg0.Replace("-", "");
        }
        // The first cabinet's depth before the edit sets the size of the z shift.
        int lastThick = arkMgc[0].zoomThick;
        int _value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, rootMgc.ZoomThick, false);
        // The block's total depth becomes the new value, not the depth of each cabinet.
        SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Back, _value);
        List<ModelGroupCtl> all = new List<ModelGroupCtl>();
        if (leftShutMgc.Count > 0)
        {
            all.AddRange(leftShutMgc);
        }
        if (rightShutMgc.Count > 0)
        {
            all.AddRange(rightShutMgc);
        }
        if (upShutMgc.Count > 0)
        {
            all.AddRange(upShutMgc);
        }
        foreach (var item in all)
        {
            // Fillers move by (old - new) / 1000 in z. For example, 600 to 550 moves them by
            // +0.05.
            item.SetLocalPosition(new Vector3(item.GetLocalPositon().x, item.GetLocalPositon().y, item.GetLocalPositon().z - (_value - lastThick) / 1000f));
        }
        fclDesignCrl.OnChangeExter();
    }

    /// <summary>
    /// YiGui overall height. The root and the cabinet block are resized under the top filler. When
    /// the lower height is editable, the lower units keep their height and the upper units take up
    /// the change.
    /// </summary>
    void AllHeight(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int up = int.Parse(inputUpShut.text);
        int? current = null;
        int dgZoomHigh = up + 100;//预设地柜高度最小值为上封板+100
        bool dgUsable = false;
        // With both lower and upper units present, the minimum becomes top + current lower span +
        // 50, so the upper units keep at least 50. For example, 50 + 800 + 50 gives 900.
        if (diGuiMgc.Count > 0 && shangGuiMgc.Count > 0)
        {
            List<Vector3> values = FCLComm.GetMiniAndMaxPoint(diGuiMgc);
            current = Mathf.RoundToInt((values[1].y - values[0].y) * 1000);
            dgZoomHigh = up + current.Value + 50;
            dgUsable = shangGuiMgc.Count > 0 && FCLComm.IsSameZoomHeight(diGuiMgc) && values[1].y - values[0].y < rootMgc.ZoomHigh - up - 18;
        }
        // Input below the minimum computed above is not accepted.
        int _value = CommFun.CommFuns.InputValueRange(arg0, dgZoomHigh, FCLComm.maxValue, rootMgc.ZoomHigh, false);
        List<ModelGroupCtl> arks = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0) arks.AddRange(arkMgc);
        rootMgc.SetHigh(_value,true);
        // The cabinets fill everything under the top filler, and the filler is set back to its own
        // height. For example, 2400 - 50 gives 2350.
        SetModelGroupCtlsSize(arks, ModelClass.DirectionWorld.Up, _value-up);
        SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Down, up);
        if (current.HasValue&& dgUsable)
        {
            // The lower block keeps its height, and the upper block takes the remainder. For
            // example, 2400 - 50 - 800 gives 1550.
            SetModelGroupCtlsSize(diGuiMgc, ModelClass.DirectionWorld.Up, current.Value);
            SetModelGroupCtlsSize(shangGuiMgc, ModelClass.DirectionWorld.Down, _value - up - current.Value);
        }
        fclDesignCrl.OnChangeExter();
    }

    /// <summary>
    /// YiGui lower unit height. Lower and upper units split the height under the top filler, so
    /// raising one shrinks the other.
    /// </summary>
    void DiGuiHeight(string arg0)
    {
        if (isSet || rootMgc == null || diGuiMgc.Count < 1) return;
        List<Vector3> values = FCLComm.GetMiniAndMaxPoint(diGuiMgc);
        int current = Mathf.RoundToInt((values[1].y - values[0].y) * 1000);
        //输入规则：整体高度-（上方封板+上柜最小高度50）
        int all = int.Parse(inputAllHeight.text);
        int up = int.Parse(inputUpShut.text);
        // The range is 100 to total - top - 50, which keeps at least 50 for the upper units. For
        // example, 2400 and 50 give a maximum of 2300.
        int _value = CommFun.CommFuns.InputValueRange(arg0, 100, all - up - 50, current, false);
        SetModelGroupCtlsSize(diGuiMgc, ModelClass.DirectionWorld.Up, _value);
        // The upper block takes what is left. For example, 2400 - 50 - 900 gives 1450.
        SetModelGroupCtlsSize(shangGuiMgc, ModelClass.DirectionWorld.Down, all - up - _value);
        fclDesignCrl.OnChangeExter();
    }

    /// <summary>
    /// Reports the first top filler's height, or "0" when there is none.
    /// </summary>
    string GetUpShut(List<ModelGroupCtl> _modelGroupCtl)
    {
        if (_modelGroupCtl == null || _modelGroupCtl.Count == 0)
        {
            return 0.ToString();
        }
        //上封板高度
        return _modelGroupCtl[0].zoomHigh.ToString();
    }

    /// <summary>
    /// Returns the thickness of the first 背板 board, or differentChar at the first cabinet that
    /// differs. It returns "0" when no cabinet has a back board. Null entries are skipped.
    /// </summary>
    string GetBackboard(List<ModelGroupCtl> arks)
    {
        if (arks == null || arks.Count == 0) return 0.ToString();
        int? back = null;
        foreach (var item in arks)
        {
            if (item != null && item.boardDic.ContainsKey(ModelClass.BoardDirection.背板) && item.boardDic[ModelClass.BoardDirection.背板].Count > 0)
            {
                if (!back.HasValue)
                {
                    back = item.boardDic[ModelClass.BoardDirection.背板][0].zoomThick;
                }
                else
                {
                    if (back.Value != (item.boardDic[ModelClass.BoardDirection.背板][0].zoomThick))
                    {
                        return differentChar;
                    }
                }
            }
        }
        if (back.HasValue) return back.Value.ToString();
        return 0.ToString();
    }

    /// <summary>
    /// 上封板修改规则
    /// 上方封板存在，则直接修改上方封板的高度,最上方柜体的高度，剩余的减去上方封板为其他柜体的高度
    /// 上方封板不存在，通过封板添加规则添加上方封板
    /// 如果是角柜需要修改柜体缩放
    /// </summary>
    void UpShut(string arg0)
    {
        // This YiGui version does not tell wall units from full-height ones: every topmost unit is
        // resized in height, and the side fillers are not refitted.
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int number = 0;//上封板高度
        int all = int.Parse(inputAllHeight.text);//整体高度
        //如果柜体宽度高度和进退相等，且正面看矩形，取消上封板
        number = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minUIValue, 400, 0, true);
        // Only arkMgc members are searched for the topmost units. Fillers are not included.
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0)
        {
            children.AddRange(arkMgc);
        }
        List<ModelGroupCtl> upMGCs = FCLComm.GetFarTop(children);//获取最上方的柜体
        if (number == 0)
        {
            if (upShutMgc.Count > 0)
            {
                ActivateModelViewer.modelCtrl.Delete(upShutMgc);
                upShutMgc.Clear();
            }
            foreach (var up in upMGCs)
            {
                // Without a filler, each topmost unit grows to the total height. For example,
                // total 2400 with a unit at 0 that is 2300 high adds 100.
                FCLComm.SetMGCSizeOffset(up, ModelClass.DirectionWorld.Up, all - up.GetLP_Y - up.zoomHigh);
            }
            fclDesignCrl.OnChangeExter();
            return;
        }
        if (upShutMgc == null || upShutMgc.Count == 0)
        {
            BasicComponent footBoard = ConfigDataManger.Instance.GetLocalComponentDicForID(96395);
            if (upMGCs != null || upMGCs.Count != 0)
            {
                // The units are resized only in the last callback to finish, once every new filler
                // exists.
                int num = upMGCs.Count;
                foreach (var up in upMGCs)
                {
                    if (!up.IsCornerColumnArk())
                    {
                        FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc) =>
                        {
                            num--;
                            if (mgc != null)
                            {
                                int _sizeExceed = up.DoorExceed();
                                mgc.groupID = up.groupID;
                                // Same placement as the ChuGui top filler: raised by zoomHigh -
                                // number and pushed forward by DoorExceed, with the same width,
                                // rotation and groupID as the unit.
                                FCLComm.SetModelGroupCtlInfo(mgc, pos: up.GetLocalPositon() +
                                up.thisTran.forward*_sizeExceed/1000f+ Vector3.up * (up.zoomHigh - number)/1000f, width: up.zoomWidth,
                                high: number, thick: up.ZoomThick-_sizeExceed, rot: up.EulerAngles);
                                upShutMgc.Add(mgc);
                                if (num == 0)
                                {
                                    foreach (var mgcIn in upMGCs)
                                    {
                                        FCLComm.SetMGCSizeOffset(mgcIn, ModelClass.DirectionWorld.Up, all - mgcIn.GetLP_Y - number - mgcIn.zoomHigh);
                                    }
                                    fclDesignCrl.OnChangeExter();
                                }
                            }
                        });
                    }
                    else
                    {
                        FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc) =>
                        {
                            if (mgc != null)
                            {
                                int _sizeExceed = up.DoorExceed();
                                mgc.groupID = up.groupID;
                                // Corner units get two wing fillers placed as in UpShutCG. num
                                // drops only in the second callback.
                                FCLComm.SetModelGroupCtlInfo(mgc, pos: up.GetLocalPositon() + up.thisTran.forward * _sizeExceed / 1000f +
                                up.thisTran.up * (up.zoomHigh - number) /1000f - up.thisTran.right*(up.zoomWidth + up.GetLeftCornerWidth())/2000f,
                                width: up.GetLeftCornerWidth(), high: number, thick: up.ZoomThick - _sizeExceed, rot: up.EulerAngles);
                                upShutMgc.Add(mgc);
                                FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc1) =>
                                {
                                    num--;
                                    if (mgc1 != null)
                                    {
                                        mgc1.groupID = up.groupID;
                                        FCLComm.SetModelGroupCtlInfo(mgc1,
                                            pos: up.GetLocalPositon() - up.thisTran.right * up.zoomWidth / 2000f- up.thisTran.right * _sizeExceed / 1000f + up.thisTran.up * (up.zoomHigh - number) / 1000f - up.thisTran.forward * up.GetRightCornerWidth() / 2000f,
                                            width: up.GetRightCornerWidth(), high: number, thick: up.zoomWidth - _sizeExceed, rot: up.EulerAngles + Vector3.up * 90);
                                        upShutMgc.Add(mgc1);
                                        if (num == 0)
                                        {
                                            foreach (var mgcIn in upMGCs)
                                            {
                                                FCLComm.SetMGCSizeOffset(mgcIn, ModelClass.DirectionWorld.Up, all - mgcIn.GetLP_Y - number - mgcIn.zoomHigh);
                                            }
                                            fclDesignCrl.OnChangeExter();
                                        }
                                    }
                                });
                            }
                        });
                    }
                }
            }
        }
        else
        {
            //设置所有上方柜体的高度
            foreach (var up in upMGCs)
            {
                // Each topmost unit ends number below the total height. For example, 2400 and 60
                // with a unit at 0 bring its top to 2340.
                FCLComm.SetMGCSizeOffset(up, ModelClass.DirectionWorld.Up, all - up.GetLP_Y - number - up.zoomHigh);
            }
            // The existing fillers are resized to the new height after the units have been refit.
            SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Down, number);
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// Reports the first right filler's width, or "0" when there is none. Other right fillers are
    /// assumed to match it.
    /// </summary>
    string GetRightShut(List<ModelGroupCtl> _modelGroupCtl)
    {
        if (_modelGroupCtl == null || _modelGroupCtl.Count == 0)
        {
            return 0.ToString();
        }
        //右封高度，所有右封高度统一
        return _modelGroupCtl[0].ZoomWidth.ToString();
    }

    /// <summary>
    /// YiGui right filler. It follows RightShutCG, except that each new filler is pushed forward by
    /// the piece's DoorExceed and made shallower by the same amount.
    /// </summary>
    void RightShut(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int all = int.Parse(inputAllWidth.text);
        int left = int.Parse(inputLeftShut.text);
        int number = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minUIValue, 400, 0, true);
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0)
        {
            children.AddRange(arkMgc);
        }
        if (leftShutMgc.Count > 0)
        {
            children.AddRange(leftShutMgc);
        }
        if (upShutMgc.Count > 0)
        {
            children.AddRange(upShutMgc);
        }
        if (number == 0)
        {
            if (rightShutMgc.Count > 0)
            {
                ActivateModelViewer.modelCtrl.Delete(rightShutMgc);
                rightShutMgc.Clear();
            }
            // Removing the filler lets the remaining block stretch right to the total width.
            SetModelGroupCtlsSize(children, ModelClass.DirectionWorld.Right, all - number);
            fclDesignCrl.OnChangeExter();
            return;
        }
        if (rightShutMgc == null || rightShutMgc.Count == 0)
        {
            BasicComponent footBoard = ConfigDataManger.Instance.GetLocalComponentDicForID(30695);
            List<ModelGroupCtl> rights = FCLComm.GetFaRight(children);
            if (rights != null || rights.Count != 0)
            {
                int num = rights.Count;
                foreach (var right in rights)
                {
                    FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc) =>
                    {
                        num--;
                        if (mgc != null)
                        {      
                            int _sizeExceed = right.DoorExceed();
                            mgc.groupID = right.groupID;
                            ModelClass.SpaceInfo _spaceInfo = new(right.GetMinAndMaxPoint(false));
                            // For example, ZoomThick 600 and DoorExceed 20 give a filler 580 deep,
                            // moved 0.02 along the piece's forward axis.
                            FCLComm.SetModelGroupCtlInfo(mgc, pos: _spaceInfo.minPoint + right.thisTran.forward*_sizeExceed/1000f +
                            new Vector3(right.zoomWidth / 1000f - number / 2000f, 0, 0), width: number, high: Mathf.RoundToInt(_spaceInfo.Size.y * 1000), thick: right.ZoomThick- _sizeExceed);
                            rightShutMgc.Add(mgc);
                            if (num == 0)
                            {
                                // The new fillers are set to the requested width, and the cabinets
                                // and top fillers shrink to total - right - left.
                                SetModelGroupCtlsSize(rightShutMgc, ModelClass.DirectionWorld.Left, number);
                                SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Right, all - number - left);
                                SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Right, all - number - left);
                                fclDesignCrl.OnChangeExter();
                            }
                        }
                    });
                }
            }
        }
        else
        {
            // Existing fillers: the cabinets are resized first, then the fillers, then the top
            // fillers.
            SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Right, all - number - left);
            SetModelGroupCtlsSize(rightShutMgc, ModelClass.DirectionWorld.Left, number);
            SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Right, all - number - left);
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// Reports the first left filler's width, or "0" when there is none.
    /// </summary>
    string GetLeftShut(List<ModelGroupCtl> _modelGroupCtl)
    {
        if (_modelGroupCtl == null || _modelGroupCtl.Count == 0)
        {
            return 0.ToString();
        }
        //左封高度，所有左封高度统一
        return _modelGroupCtl[0].ZoomWidth.ToString();
    }

    /// <summary>
    /// YiGui left filler. It mirrors RightShut and, like it, offsets new fillers for DoorExceed.
    /// </summary>
    void LeftShut(string arg0)
    {
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int all = int.Parse(inputAllWidth.text);
        int right = int.Parse(inputRightShut.text);
        int number = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minUIValue, 400, 0, true);
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        if (arkMgc.Count > 0)
        {
            children.AddRange(arkMgc);
        }
        if (rightShutMgc.Count > 0)
        {
            children.AddRange(rightShutMgc);
        }
        if (upShutMgc.Count > 0)
        {
            children.AddRange(upShutMgc);
        }
        if (number == 0)
        {
            if (leftShutMgc.Count > 0)
            {
                ActivateModelViewer.modelCtrl.Delete(leftShutMgc);
                leftShutMgc.Clear();
            }
            // The right fillers are part of the stretched block, so they are set back to the right
            // field's width afterward.
            SetModelGroupCtlsSize(children, ModelClass.DirectionWorld.Left, all - number);
            if (rightShutMgc.Count > 0)
            {
                var rightWidth = rightShutMgc[0].zoomWidth;
                var _right = right;
                SetModelGroupCtlsSize(rightShutMgc, ModelClass.DirectionWorld.Left, right);
            }
            fclDesignCrl.OnChangeExter();
            return;
        }
        if (leftShutMgc == null || leftShutMgc.Count == 0)
        {
            BasicComponent footBoard = ConfigDataManger.Instance.GetLocalComponentDicForID(30695);
            List<ModelGroupCtl> lefts = FCLComm.GetFaLeft(children);
            if (lefts != null || lefts.Count != 0)
            {
                int num = lefts.Count;
                foreach (var left in lefts)
                {
                    FCLComm.AddComponent(footBoard, rootMgc, (ModelGroupCtl mgc) =>
                    {
                        num--;
                        if (mgc != null)
                        {        
                            int _sizeExceed = left.DoorExceed();
                            mgc.groupID = left.groupID;
                            // The new left filler is mirrored on x before it is placed.
                            mgc.SetXMirror(-1);
                            ModelClass.SpaceInfo _spaceInfo = new(left.GetMinAndMaxPoint(false));
                            FCLComm.SetModelGroupCtlInfo(mgc, pos: _spaceInfo.minPoint +
                                left.thisTran.forward * _sizeExceed / 1000f + new Vector3(number/2000f, 0, 0), width: number, high: Mathf.RoundToInt(_spaceInfo.Size.y * 1000), thick: left.zoomThick- _sizeExceed);
                            leftShutMgc.Add(mgc);
                            if (num == 0)
                            {
                                // The new fillers are set to the requested width, and the cabinets
                                // and top fillers shrink to total - left - right.
                                SetModelGroupCtlsSize(leftShutMgc, ModelClass.DirectionWorld.Right, number);
                                SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Left, all - number - right);
                                SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Left, all - number - right);
                                fclDesignCrl.OnChangeExter();
                            }
                        }
                    });
                }
            }
        }
        else
        {
            // Existing fillers: the cabinets and top fillers are resized before the left fillers.
            SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Left, all - number - right);
            SetModelGroupCtlsSize(upShutMgc, ModelClass.DirectionWorld.Left, all - number - right);
            SetModelGroupCtlsSize(leftShutMgc, ModelClass.DirectionWorld.Right, number);
            fclDesignCrl.OnChangeExter();
        }
    }

    /// <summary>
    /// 整体柜体，宽度
    /// </summary>
    void AllWidth(string arg0)
    {
        // The clamp uses FCLComm's shared limits, with the root's current width as the default.
        if (isSet || rootMgc == null || arkMgc.Count < 1) return;
        int _value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, FCLComm.maxValue, rootMgc.ZoomWidth, false);
        //记录下左封/右封相比来说增量
        int left = int.Parse(inputLeftShut.text);
        // The filler widths from the fields are read before the root resize so they can be
        // restored afterward.
        int right = int.Parse(inputRightShut.text);
        rootMgc.SetWidth(_value, true);
        ModelClass.SpaceInfo arkSpaceInfo = new(FCLComm.GetMiniAndMaxPoint(arkMgc));
        int uiLeftOffset = 0, uiRightOffset = 0;
        if (leftShutMgc.Count > 0)
        {
            // The correction is the filler's width after the root resize minus its field width.
            // For example, 21 against 18 gives 3, which the cabinets take back.
            uiLeftOffset= leftShutMgc[0].zoomWidth - left;
            SetModelGroupCtlsSize(leftShutMgc, ModelClass.DirectionWorld.Right, left);
        }
        if (rightShutMgc.Count > 0)
        {
            uiRightOffset = rightShutMgc[0].zoomWidth- right;
            SetModelGroupCtlsSize(rightShutMgc, ModelClass.DirectionWorld.Left, right);
        }
        //从中间柜体的角度计算，向左边扩大，向右边扩大
        if (arkMgc.Count > 0)
        {
            // The cabinets extend left, then right by both corrections, since the first call
            // already added the left correction. For example, 2900 with corrections 3 and 0
            // becomes 2903 and stays 2903.
            SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Left, Mathf.RoundToInt(arkSpaceInfo.Size.x * 1000) +uiLeftOffset);
            SetModelGroupCtlsSize(arkMgc, ModelClass.DirectionWorld.Right, Mathf.RoundToInt(arkSpaceInfo.Size.x * 1000) + uiLeftOffset + uiRightOffset);
        }
        fclDesignCrl.OnChangeExter();
    }
}
