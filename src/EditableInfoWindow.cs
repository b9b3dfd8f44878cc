/*
 * Edits the spacing of a ModelGroupCtl on each side and at its center along X, Y and Z, using
 * input fields and toggles. Open binds a target, shows only the axes and rows the target has
 * editables for, and fills the fields from its space values with isSet raised, so setup does not
 * count as an edit. Each end-of-edit handler turns the typed text into an int, writes it back to
 * the field, stores it on the target and calls OnChangeScale, then marks isAmend. A toggle that is
 * on pins its side to 0 and locks the field. Close hides the window and reports isAmend to the
 * callback Open received.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 组件空间大小编辑器
/// </summary>
public class EditableInfoWindow : MonoBehaviour
{
    /// <summary>
    /// Set only by Open when it gets a non-null group; every handler and toggle listener reads it,
    /// so they rely on Open having run first.
    /// </summary>
    private ModelGroupCtl target;//编辑对象
    public Button btnClose;//关闭该页面按钮
    /// <summary>
    /// Raised by any input handler that runs outside setup; Open and Close both clear it, and Close
    /// first passes it to the callback.
    /// </summary>
    public bool isAmend;//是否有需要修改的内容 

    /// <summary>
    /// Its content is rebuilt at the end of Open so the scroll area fits the rows Open just showed
    /// or hid.
    /// </summary>
    public ScrollRect scrollRect;
    #region 维度显示、输入控制
    /// <summary>
    /// Shown by Open only when the target has both a left and a right editable; the X fields are
    /// filled only while it is active.
    /// </summary>
    public RectTransform rectDirX;//X维度控制器选项

    public Text leftText;//左(名称)
    public Text xCenterText;//X轴中心(名称)
    public Text rightText;//右(名称)
    public InputField leftInput;//左(输入框)
    public InputField xCenterInput;//X轴中心(输入框)
    public InputField rightInput;//右(输入框)
    public Toggle togLeft;//左(选择器)
    public Toggle togXCenter;//X轴中心(选择器)
    public Toggle togRight;//右(选择器)

    public Text upText;//上(名称)
    public Text yCenterText;//Y轴中心(名称)
    public Text downText;//下(名称)
    /// <summary>
    /// Shown only when both up and down editables exist.
    /// </summary>
    public RectTransform rectDirY;//Y维度控制器选项
    public InputField upInput;//上(输入框)
    public InputField yCenterInput;//Y轴中心(输入框)
    public InputField downInput;//下(输入框)
    public Toggle togUp;//上(选择器)
    public Toggle togYCenter;//Y轴中心(选择器)
    public Toggle togDown;//下(选择器)

    public Text frontText;//前(名称)
    public Text zCenterText;//Z轴中心(名称)
    public Text backText;//后(名称)
    /// <summary>
    /// Shown only when both front and back editables exist.
    /// </summary>
    public RectTransform rectDirZ;//Z维度控制器选项
    public InputField frontInput;//前(输入框)
    public InputField zCenterInput;//Z轴中心(输入框)
    public InputField backInput;//后(输入框)
    public Toggle togFront;//前(选择器)
    public Toggle togZCenter;//Z轴中心(选择器)
    public Toggle togBack;//后(选择器)
    #endregion

    /// <summary>
    /// 是否处于赋值中
    /// </summary>
    private bool isSet = false;

    /// <summary>
    /// 添加事件
    /// </summary>
    private void Start()
    {
        //监听输入事件
        leftInput.onEndEdit.AddListener(LeftInput);
        // onEndEdit fires when the user finishes typing, and the toggle listeners below also
        // invoke it directly to push a value through the same handler.
        xCenterInput.onEndEdit.AddListener(XCenterInput);
        rightInput.onEndEdit.AddListener(RightInput);

        upInput.onEndEdit.AddListener(UpInput);
        yCenterInput.onEndEdit.AddListener(YCenterInput);
        downInput.onEndEdit.AddListener(DownInput);

        frontInput.onEndEdit.AddListener(FrontInput);
        zCenterInput.onEndEdit.AddListener(ZCenterInput);
        backInput.onEndEdit.AddListener(BackInput);
        //监听切换事件
        togLeft.onValueChanged.AddListener(delegate (bool isOn)
        {
            // Turning a toggle on pins its side to zero by sending "0" through the side's own
            // input handler, which stores it on the target, rescales and marks the window amended.
            if (isOn)
            {//当前选中左侧开关
                leftInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                // Turning it off restores the left editable's zoomWidth as the space, but only
                // while the center or right toggle is still on. For example, with left on and
                // center and right off, unchecking left falls to the else branch and the toggle is
                // switched back on, so the axis cannot end with all of its toggles off.
                if (togRight.isOn || togXCenter.isOn)
                    leftInput.onEndEdit.Invoke(target.Left_Editable.zoomWidth.ToString());
                else//如果左右都为false,自动切换为true
                {
                    togLeft.isOn = true;
                    // Setting isOn already notifies the listeners, and this call runs the listener
                    // with true once more. Both passes send 0 and lock the field, and the return
                    // skips the interactable line for this outer call.
                    togLeft.onValueChanged.Invoke(true);
                    return;
                }
            }
            // The field is editable only while its toggle is off, since an on toggle means the
            // value is fixed at 0.
            leftInput.interactable = !isOn;
        });
        // Same pattern as the left toggle, falling back to the center editable's zoomWidth when
        // switched off.
        togXCenter.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {//当前选中X轴中心线开关
                xCenterInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                if (togLeft.isOn || togRight.isOn)
                    xCenterInput.onEndEdit.Invoke(target.Center_Editable.zoomWidth.ToString());
                else//如果左右都为false,自动切换为true
                {
                    togXCenter.isOn = true;
                    togXCenter.onValueChanged.Invoke(true);
                    return;
                }
            }
            xCenterInput.interactable = !isOn;
        });
        // Same pattern, falling back to the right editable's zoomWidth.
        togRight.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {//当前选中右侧开关
                rightInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                if (togLeft.isOn || togXCenter.isOn)
                    rightInput.onEndEdit.Invoke(target.Right_Editable.zoomWidth.ToString());
                else//如果左右都为false,自动切换为true
                {
                    togRight.isOn = true;
                    togRight.onValueChanged.Invoke(true);
                    return;
                }
            }
            rightInput.interactable = !isOn;
        });

        // Y axis: the same pin-to-zero rule as X, with values taken from zoomHigh of the up,
        // center and down editables.
        togUp.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {//当前选中上侧开关
                upInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                if (togDown.isOn || togYCenter.isOn)
                    upInput.onEndEdit.Invoke(target.Up_Editable.zoomHigh.ToString());
                else//如果上下都为false,自动切换为true
                {
                    togUp.isOn = true;
                    togUp.onValueChanged.Invoke(true);
                    return;
                }
            }
            upInput.interactable = !isOn;
        });
        togYCenter.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {//当前选中Y轴中心线开关
                yCenterInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                if (togDown.isOn || togUp.isOn)
                    yCenterInput.onEndEdit.Invoke(target.Center_Editable.zoomHigh.ToString());
                else//如果上下都为false,自动切换为true
                {
                    togYCenter.isOn = true;
                    togYCenter.onValueChanged.Invoke(true);
                    return;
                }
            }
            yCenterInput.interactable = !isOn;
        });
        togDown.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {//当前选中下侧开关
                downInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                if (togYCenter.isOn || togUp.isOn)
                    downInput.onEndEdit.Invoke(target.Down_Editable.zoomHigh.ToString());
                else//如果上下都为false,自动切换为true
                {
                    togDown.isOn = true;
                    togDown.onValueChanged.Invoke(true);
                    return;
                }
            }
            downInput.interactable = !isOn;
        });

        // Z axis: the same rule, with zoomThick of the front, center and back editables.
        togFront.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {//当前选中前侧开关
                frontInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                if (togZCenter.isOn || togBack.isOn)
                    frontInput.onEndEdit.Invoke(target.Front_Editable.zoomThick.ToString());
                else//如果前后都为false,自动切换为true
                {
                    togFront.isOn = true;
                    togFront.onValueChanged.Invoke(true);
                    return;
                }
            }
            frontInput.interactable = !isOn;
        });
        togZCenter.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {//当前选中Z轴中心线开关
                zCenterInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                if (togFront.isOn || togBack.isOn)
                    zCenterInput.onEndEdit.Invoke(target.Center_Editable.zoomThick.ToString());
                else//如果前后都为false,自动切换为true
                {
                    togZCenter.isOn = true;
                    togZCenter.onValueChanged.Invoke(true);
                    return;
                }
            }
            zCenterInput.interactable = !isOn;
        });
        togBack.onValueChanged.AddListener(delegate (bool isOn)
        {
            if (isOn)
            {//当前选中后侧开关
                backInput.onEndEdit.Invoke(0.ToString());
            }
            else
            {
                if (togZCenter.isOn || togFront.isOn)
                    backInput.onEndEdit.Invoke(target.Back_Editable.zoomThick.ToString());
                else//如果前后都为false,自动切换为true
                {
                    togBack.isOn = true;
                    togBack.onValueChanged.Invoke(true);
                    return;
                }
            }
            backInput.interactable = !isOn;
        });
        btnClose.onClick.AddListener(Close);
    }
    /// <summary>
    /// 关闭编辑窗口
    /// </summary>
    public void Close()
    {
        // The window is hidden before the callback runs, so the callback sees it closed and may
        // call Open again.
        gameObject.SetActive(false);
        if (closeBack != null)
            closeBack(isAmend);
        // Clearing the callback after the call means a second Close reports nothing; isAmend is
        // reset so the next session starts unchanged.
        closeBack = null;
        isAmend = false;
    }
    #region 输入赋值
    /// <summary>
    /// 下侧输入
    /// </summary>
    /// <param name="arg0"></param>
    private void DownInput(string arg0)
    {
        // InputValueRange turns the raw text into an int using FCLComm.minValue, the target's
        // zoomHigh and the down editable's realHigh. The result is written back, so the field
        // always shows the number that gets stored.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomHigh, target.Down_Editable.realHigh);
        downInput.text = value.ToString();
        // During Open the field text is still rewritten, but the target is left untouched and
        // isAmend stays false.
        if (isSet)
            return;
        if (target != null)
        {
            target.space_Down = value;
            // OnChangeScale runs with the target's current size, so the new spacing applies
            // immediately rather than on close.
            target.OnChangeScale(target.GetSize, true);
        }
        isAmend = true;
    }
    /// <summary>
    /// 中心线输入
    /// </summary>
    /// <param name="arg0"></param>
    private void YCenterInput(string arg0)
    {
        // Same flow as DownInput, storing space_CenterY and using the center editable's realHigh.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomHigh, target.Center_Editable.realHigh);
        yCenterInput.text = value.ToString();
        if (isSet)
            return;
        if (target != null)
        {
            target.space_CenterY = value;
            target.OnChangeScale(target.GetSize, true);
        }
        isAmend = true;
    }
    /// <summary>
    /// 上侧输入
    /// </summary>
    /// <param name="arg0"></param>
    private void UpInput(string arg0)
    {
        // Same flow, storing space_Up and using the up editable's realHigh.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomHigh, target.Up_Editable.realHigh);
        upInput.text = value.ToString();
        if (isSet)
            return;
        if (target != null)
        {
            target.space_Up = value;
            target.OnChangeScale(target.GetSize, true);
        }
        isAmend = true;
    }

    /// <summary>
    /// 后侧输入
    /// </summary>
    /// <param name="arg0"></param>
    private void BackInput(string arg0)
    {
        // Same flow on the Z axis, with zoomThick and the back editable's realThick, storing
        // space_Back.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomThick, target.Back_Editable.realThick);
        backInput.text = value.ToString();
        if (isSet)
            return;
        if (target != null)
        {
            target.space_Back = value;
            target.OnChangeScale(target.GetSize, true);
        }
        isAmend = true;
    }
    /// <summary>
    /// 中心线输入
    /// </summary>
    /// <param name="arg0"></param>
    private void ZCenterInput(string arg0)
    {
        // Same flow, storing space_CenterZ and using the center editable's realThick.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomThick, target.Center_Editable.realThick);
        zCenterInput.text = value.ToString();
        if (isSet)
            return;
        if (target != null)
        {
            target.space_CenterZ = value;
            target.OnChangeScale(target.GetSize, true);
        }
        isAmend = true;
    }
    /// <summary>
    /// 前侧输入
    /// </summary>
    /// <param name="arg0"></param>
    private void FrontInput(string arg0)
    {
        // Same flow, storing space_Front and using the front editable's realThick.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomThick, target.Front_Editable.realThick);
        frontInput.text = value.ToString();
        if (isSet)
            return;
        if (target != null)
        {
            target.space_Front = value;
            target.OnChangeScale(target.GetSize, true);
        }
        isAmend = true;
    }

    /// <summary>
    /// 右侧输入
    /// </summary>
    /// <param name="arg0"></param>
    private void RightInput(string arg0)
    {
        // X axis flow, with zoomWidth and the right editable's realWidth, storing space_Right.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomWidth, target.Right_Editable.realWidth);
        rightInput.text = value.ToString();
        if (isSet)
            return;
        if (target != null)
        {
            target.space_Right = value;
            target.OnChangeScale(target.GetSize, true);
        }
        isAmend = true;
    }
    /// <summary>
    /// 中心线输入
    /// </summary>
    /// <param name="arg0"></param>
    private void XCenterInput(string arg0)
    {
        // Same flow, storing space_CenterX and using the center editable's realWidth.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomWidth, target.Center_Editable.realWidth);
        xCenterInput.text = value.ToString();
        if (isSet)
            return;
        if (target != null)
        {
            target.space_CenterX = value;
            target.OnChangeScale(target.GetSize,true);
        }
        isAmend = true;
    }
    /// <summary>
    /// 左侧输入
    /// </summary>
    /// <param name="arg0"></param>
    private void LeftInput(string arg0)
    {
        // Same flow, storing space_Left and using the left editable's realWidth.
        int value = CommFun.CommFuns.InputValueRange(arg0, FCLComm.minValue, target.zoomWidth, target.Left_Editable.realWidth);
        leftInput.text = value.ToString();
        if (isSet)
            return;
        if (target != null)
        {
            target.space_Left = value;
            target.OnChangeScale(target.GetSize, true);
        }
        isAmend = true;
    }
    #endregion
    /// <summary>
    /// Given by Open and called by Close with isAmend, then dropped.
    /// </summary>
    Action<bool> closeBack;
    /// <summary>
    /// 打开设置
    /// </summary>
    /// <param name="mgc"></param>
    public void Open(ModelGroupCtl mgc, Action<bool> _closeBack)
    {
        // The callback is stored even when mgc is null, so a later Close still reports to it.
        closeBack = _closeBack;
        isAmend = false;
        // With no group, all three axis panels are hidden. The method returns before the window is
        // shown and before target is replaced, so target keeps any earlier group.
        if (mgc == null)
        {
            rectDirX.gameObject.SetActive(false);
            rectDirY.gameObject.SetActive(false);
            rectDirZ.gameObject.SetActive(false);
            return;

        }
        target = mgc;
        // An axis appears only when both of its side editables exist; a center editable alone does
        // not show it.
        rectDirX.gameObject.SetActive(mgc.Left_Editable != null && target.Right_Editable != null);
        rectDirY.gameObject.SetActive(mgc.Up_Editable != null && target.Down_Editable != null);
        rectDirZ.gameObject.SetActive(mgc.Front_Editable != null && target.Back_Editable != null);

        // Center rows are hidden through the input's parent object, so anything else under that
        // parent is hidden too.
        xCenterInput.transform.parent.gameObject.SetActive(target.Center_Editable != null);
        yCenterInput.transform.parent.gameObject.SetActive(target.Center_Editable != null);
        zCenterInput.transform.parent.gameObject.SetActive(target.Center_Editable != null);
        // Labels take the editable's Prefix. The editables are tested through their implicit bool
        // conversion, and a missing label reference is skipped.
        if (leftText != null && target.Left_Editable)
            leftText.text = target.Left_Editable.Prefix;
        if (rightText != null && target.Right_Editable)
            rightText.text = target.Right_Editable.Prefix;
        if (upText != null && target.Up_Editable)
            upText.text = target.Up_Editable.Prefix;
        if (downText != null && target.Down_Editable)
            downText.text = target.Down_Editable.Prefix;
        if (frontText != null && target.Front_Editable)
            frontText.text = target.Front_Editable.Prefix;
        if (backText != null && target.Back_Editable)
            backText.text = target.Back_Editable.Prefix;
        if (target.Center_Editable != null)
        {
            if (xCenterText != null) xCenterText.text = target.Center_Editable.Prefix;
            if (yCenterText != null) yCenterText.text = target.Center_Editable.Prefix;
            if (zCenterText != null) zCenterText.text = target.Center_Editable.Prefix;
        }
            // Side rows follow the same rule as the center rows: one row for each editable that
            // exists.
            leftInput.transform.parent.gameObject.SetActive(mgc.Left_Editable != null);
        rightInput.transform.parent.gameObject.SetActive(mgc.Right_Editable != null);
        upInput.transform.parent.gameObject.SetActive(mgc.Up_Editable != null);
        downInput.transform.parent.gameObject.SetActive(mgc.Down_Editable != null);
        frontInput.transform.parent.gameObject.SetActive(mgc.Front_Editable != null);
        backInput.transform.parent.gameObject.SetActive(mgc.Back_Editable != null);
        // isSet stays true while the fields are filled below, so no input handler records setup as
        // an edit. The toggles are set without notifying their listeners, which would otherwise
        // rewrite the inputs or force a pin back on mid-setup.
        isSet = true;
        // activeSelf reflects the SetActive calls just above, so each block runs only for an axis
        // shown this time.
        if (rectDirX.gameObject.activeSelf)
        {
            leftInput.text = mgc.space_Left.ToString();
            // A stored space of 0 means the side is pinned, so its toggle is on and its field
            // locked. For example, space_Left 0 and space_Right 120 give a locked "0" on the left
            // and an editable "120" on the right with its toggle off.
            leftInput.interactable = mgc.space_Left != 0;
            rightInput.text = mgc.space_Right.ToString();
            rightInput.interactable = mgc.space_Right != 0;
            togLeft.SetIsOnWithoutNotify(mgc.space_Left == 0);
            // On X, a side toggle is usable only when its editable stretches on X or may change
            // width; the Y and Z side toggles get no such check here.
            togLeft.interactable = mgc.Left_Editable.isStretch_X || (mgc.Left_Editable.canChangedWidth );
            togRight.SetIsOnWithoutNotify(mgc.space_Right == 0);
            togRight.interactable = mgc.Right_Editable.isStretch_X || (mgc.Right_Editable.canChangedWidth );
            if (target.Center_Editable != null)
            {
                xCenterInput.text = mgc.space_CenterX.ToString();
                // A center field needs a non-zero space and a center that can stretch or change
                // width; the toggle uses only the second test.
                xCenterInput.interactable = mgc.space_CenterX != 0 && (target.Center_Editable.isStretch_X || (mgc.Center_Editable.canChangedWidth));
                togXCenter.SetIsOnWithoutNotify(mgc.space_CenterX == 0);
                togXCenter.interactable = target.Center_Editable.isStretch_X || (mgc.Center_Editable.canChangedWidth);
                // Activated only when a center exists; Open itself never deactivates it.
                togXCenter.gameObject.SetActive(true);
            }
        }
        if (rectDirY.gameObject.activeSelf)
        {
            upInput.text = mgc.space_Up.ToString();
            upInput.interactable = mgc.space_Up != 0;
            downInput.text = mgc.space_Down.ToString();
            downInput.interactable = mgc.space_Down != 0;
            togUp.SetIsOnWithoutNotify(mgc.space_Up == 0);
            togDown.SetIsOnWithoutNotify(mgc.space_Down == 0);
            if (target.Center_Editable != null)
            {
                yCenterInput.text = mgc.space_CenterY.ToString();
                // Same center rule on Y, using isStretch_Y or canChangedHigh.
                yCenterInput.interactable = mgc.space_CenterY != 0 && (mgc.Center_Editable.isStretch_Y || mgc.Center_Editable.canChangedHigh);
                togYCenter.SetIsOnWithoutNotify(mgc.space_CenterY == 0);
                togYCenter.interactable = target.Center_Editable.isStretch_Y || mgc.Center_Editable.canChangedHigh;
                togYCenter.gameObject.SetActive(true);
            }
        }
        if (rectDirZ.gameObject.activeSelf)
        {
            frontInput.text = mgc.space_Front.ToString();
            frontInput.interactable = mgc.space_Front != 0;
            backInput.text = mgc.space_Back.ToString();
            backInput.interactable = mgc.space_Back != 0;
            togFront.SetIsOnWithoutNotify(mgc.space_Front == 0);
            togBack.SetIsOnWithoutNotify(mgc.space_Back == 0);
            if (target.Center_Editable != null)
            {
                zCenterInput.text = mgc.space_CenterZ.ToString();
                // Same center rule on Z, using isStretch_Z or canChangedThick.
                zCenterInput.interactable = mgc.space_CenterZ != 0 && (mgc.Center_Editable.isStretch_Z || ( mgc.Center_Editable.canChangedThick));
                togZCenter.SetIsOnWithoutNotify(mgc.space_CenterZ == 0);
                togZCenter.interactable = mgc.Center_Editable.isStretch_Z || ( mgc.Center_Editable.canChangedThick);
                togZCenter.gameObject.SetActive(true);
            }
        }
        // The window is activated after filling, while isSet is still raised.
        gameObject.SetActive(true);
        // The layout is rebuilt now rather than on the next frame, so the scroll content matches
        // the rows just shown or hidden before the user sees it.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        // From here on, handler calls count as edits.
        isSet = false;
    }
}
