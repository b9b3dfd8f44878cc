/*
 * Edits six per-side spacing values of one modifier or of every modifier in a group. Open records
 * the target group, collects the modifiers and fills the fields from the first one. Each field's
 * end-edit handler converts the text with InputValueRange and writes the result back to the field.
 * It then applies the value to every collected modifier through FCLComm.SetMAMRetreat for that
 * direction and invokes the callback given to Open. Open must run before any edit, since the
 * handlers read mgcTarget.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComponentEditWindows : MonoBehaviour
{
    public InputField inputLeft;
    public InputField inputRight;
    public InputField inputUp;
    public InputField inputDown;
    public InputField inputFront;
    public InputField inputBack;

    /// <summary>
    /// Every edit is applied to these modifiers; the list is refilled on each Open.
    /// </summary>
    List<ModelAttrModifier> currMAMs = new List<ModelAttrModifier>();
    private ModelGroupCtl mgcTarget;

    /// <summary>
    /// True only while SetInfoWindow writes the fields, so a handler running then returns without
    /// applying anything.
    /// </summary>
    private bool isInit = false;
    private System.Action callBack;

    public void Start()
    {
        inputLeft.onEndEdit.AddListener(SetLeft);
        inputRight.onEndEdit.AddListener(SetRight);
        inputUp.onEndEdit.AddListener(SetUp);
        inputDown.onEndEdit.AddListener(SetDown);
        inputFront.onEndEdit.AddListener(SetFront);
        inputBack.onEndEdit.AddListener(SetBack);
    }



    public void Open(ComponentBase componentBase, System.Action Call)
    {
        callBack = Call;
        // The zoom sizes that bound the inputs come from the group returned by
        // GetHaveIDModelGroupCtl, which may differ from the component's own group.
        mgcTarget = componentBase.modelGroupCtl.GetHaveIDModelGroupCtl();
        currMAMs.Clear();
        // Unity's Object bool conversion is true only when the cast succeeds and the object still
        // exists. A modifier adds itself, a group adds its childMAMs, and any other type leaves
        // the list empty.
        if (componentBase as ModelAttrModifier)
        {
            currMAMs.Add(componentBase as ModelAttrModifier);
        }
        else if (componentBase as ModelGroupCtl)
        {
            currMAMs.AddRange((componentBase as ModelGroupCtl).childMAMs);
        }
        this.gameObject.SetActive(true);
        SetInfoWindow();
    }


    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    private void SetInfoWindow()
    {
        isInit = true;
        // The fields show the first modifier's values; with no modifiers they keep their earlier
        // text.
        if (currMAMs.Count > 0)
        {
            this.inputLeft.text = currMAMs[0].space_Left.ToString();
            this.inputRight.text = currMAMs[0].space_Right.ToString();
            this.inputUp.text = currMAMs[0].space_Up.ToString();
            this.inputDown.text = currMAMs[0].space_Down.ToString();
            this.inputFront.text = currMAMs[0].space_Front.ToString();
            this.inputBack.text = currMAMs[0].space_Back.ToString();
        }
        isInit = false;
    }


    private void SetBack(string arg0)
    {
        if (isInit == true) return;
        // InputValueRange gets -2000 and an axis size of the target: zoomThick here and for front,
        // zoomHigh for up and down, zoomWidth for left and right. The result is written back so
        // the field shows the value that was applied.
        int value = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomThick, 0);
        inputBack.text = value.ToString();
        FCLComm.SetMAMRetreat(currMAMs, value, ModelClass.DirectionWorld.Back);
        callBack?.Invoke();
    }

    private void SetFront(string arg0)
    {
        if (isInit == true) return;
        int value = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomThick, 0);
        inputFront.text = value.ToString();
        FCLComm.SetMAMRetreat(currMAMs, value, ModelClass.DirectionWorld.Front);
        callBack?.Invoke();
    }

    private void SetDown(string arg0)
    {
        if (isInit == true) return;
        int value = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomHigh, 0);
        inputDown.text = value.ToString();
        FCLComm.SetMAMRetreat(currMAMs, value, ModelClass.DirectionWorld.Down);
        callBack?.Invoke();
    }

    private void SetUp(string arg0)
    {
        if (isInit == true) return;
        int value = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomHigh, 0);
        inputUp.text = value.ToString();
        FCLComm.SetMAMRetreat(currMAMs, value, ModelClass.DirectionWorld.Up);
        callBack?.Invoke();
    }

    private void SetRight(string arg0)
    {
        if (isInit == true) return;
        int value = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomWidth, 0);
        inputRight.text = value.ToString();
        FCLComm.SetMAMRetreat(currMAMs, value, ModelClass.DirectionWorld.Right);
        callBack?.Invoke();
    }

    private void SetLeft(string arg0)
    {
        if (isInit == true) return;
        int value = CommFun.CommFuns.InputValueRange(arg0, -2000, mgcTarget.zoomWidth, 0);
        inputLeft.text = value.ToString();
        FCLComm.SetMAMRetreat(currMAMs, value, ModelClass.DirectionWorld.Left);
        callBack?.Invoke();
    }
}
