/*
 * A base controller for a custom-wall editing view, built on CameraBase. It holds state flags that
 * outside code sets, a wide set of empty virtual editing commands and pointer hooks for subclasses
 * to override, and the touch tracking those hooks can share. UpdateCurTouchPosition reads up to
 * two fingers by id into curTouchPos1/2 and derives mousePosition from them.
 * UpdateOldTouchPosition then copies the current values into the old slots, so the next frame's
 * movement is current minus old. UpdateCurOldTouchPosition does both steps at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomWallControllerBase : CameraBase
{
    /// <summary>
    /// Starts at -1, which no real touch count can equal.
    /// </summary>
    protected int old_touch_num = -1;

    /// <summary>
    /// These stay null until UpdateCurTouchPosition fills them, and curTouchPos2 stays null until a
    /// list with a second id arrives.
    /// </summary>
    protected Vector2? oldTouchPos1 = null;
    protected Vector2? oldTouchPos2 = null;

    protected Vector2? curTouchPos1 = null;
    protected Vector2? curTouchPos2 = null;

    public bool b_active { get; protected set; }
    public bool b_screenshots_ing { get; protected set; }
    public bool b_save_ing { get; protected set; }
    public bool b_tiqu_ing { get; protected set; }

    public virtual void OnAwakeDo() { }
    public virtual void OnDestroyDo() { }
    public virtual void OnUpdateDo() { }

    public virtual void InitVariable() { }
    public virtual void InitObj() { }

    public virtual void OnCustomPlaneApplyZaoXingGetChoose(List<Data.House.Client.CPlaneSub> ps) { }

    /// <summary>
    /// Looks on t first and then on each ancestor in turn, returning the nearest component of type
    /// T. It returns null when t is null or the root is reached without a match.
    /// </summary>
    protected T GetFirstMngByParent<T>(Transform t)
      where T : MonoBehaviour
    {
        if(t == null) {
            return null;
        }
        T back = t.GetComponent<T>();
        if(back != null) {
            return back;
        }

        if(t.parent == null) {
            return null;
        }
        return GetFirstMngByParent<T>(t.parent);
    }

    /// <summary>
    /// Turning camera23D off and straight back on runs it through a fresh disable and enable.
    /// Deactivating only clears the flag and leaves the camera as it is.
    /// </summary>
    public void SetControllerActive(bool b)
    {
        this.b_active = b;

        if(b) {
            camera23D.enabled = false;
            camera23D.enabled = true;
        }
    }
    public virtual void ChangeFillScreen()
    {

    }
    /// <summary>
    /// These setters only record state. Nothing in this base class reads the flags back.
    /// </summary>
    public void SetControllerScreenShoting(bool b)
    {
        this.b_screenshots_ing = b;
    }
    public void SetControllerSaveing(bool b)
    {
        this.b_save_ing = b;
    }
    public void SetControllerTiQuing(bool b)
    {
        this.b_tiqu_ing = b;
    }



    //------------


    public virtual void FunActionRectArray(int mirror,int lie,int hang,int lie_magin,int hang_magin) { }          //短墙阵列矩形
    public virtual void FunFunActionRingArray(int mirror, int r, int n) { }        //短墙阵列圆形

    public virtual void FunActionOnChangeHoleZhenLieItemHide(bool b) { }
    public virtual void FunActionOnChangeHoleZhenLieItemPosX(int i) { }
    public virtual void FunActionOnChangeHoleZhenLieItemPosY(int i) { }
    public virtual void FunActionOnChangeHoleZhenLieItemAngle(int i) { }
    public virtual void FunActionOnChangeHoleZhenLieItemZoom(int i) { }

    public virtual void FunActionChangeLineType(Data.Common.EnumLineType t) { }
    public virtual void FunActionChangeLineLength(int i) { }
    public virtual void FunActionChangeLineWidth(int i) { }
    public virtual void FunActionChangeLineAngle(int i) { }
    public virtual void FunActionChangeLineJX_O(int i) { }
    public virtual void FunActionChangeLineJX_ZDBX_Num(int i) { }

    public virtual void FunActionChangePX_Width(int i) { }
    public virtual void FunActionChangePX_Height(int i) { }
    public virtual void FunActionChangePX_Pos(int i) { }
    public virtual void FunActionChangePX_Dir(bool b) { }

    public virtual void FunActionChangeSizeJgg(int v, byte pos) { }


    public virtual void CtrlFuWei() { }
    public virtual void CtrlChooseRotate() { }
    public virtual void CtrlChooseMirrorX() { }     //x轴镜像
    public virtual void CtrlChooseMirrorY() { }     //Y轴镜像
    public virtual void CtrlChooseCopy() { }
    public virtual void CtlDelete() { }
    public virtual void CtrlUnion() { }     //合并
    public virtual void CtrlSplit() { }     //平面分割
    public virtual void CtrlJunFenSP() { }     //平面均分四层
    public virtual void CtrlJunFenCZ() { }     //平面均分出柱
    public virtual void CtrlClear() { }
    public virtual void CtrlChooseAll() { }
    public virtual void CtrlFanXuan() { }
    public virtual void CtrlChangeLieEqualWidthAotuWall() { }    //元素厚统一
    public virtual void CtrlChangeHangEqualHeightAotuWall() { }  //元素高统一
    /// <summary>
    /// The base ignores the before and after callbacks. Overrides receive them from the caller to
    /// run around a screen capture.
    /// </summary>
    public virtual void Save(System.Action UICaptureScreenBefore, System.Action UICaptureScreenAfter) { }      //保存
    public virtual void SaveAs(System.Action UICaptureScreenBefore, System.Action UICaptureScreenAfter) { }     //另存为
    public virtual void ChuTu(System.Action UICaptureScreenBefore, System.Action UICaptureScreenAfter) { }      //出图
    public virtual void CtrlFillUV() { }
    public virtual void CtrlUnFillUV() { }
    public virtual void ApplyComponentClick(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? size) { }
    public virtual void ApplyComponentDrag(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size) { }
    public virtual void CtrlTongKuan() { }
    public virtual void CtrlCancel() { }
    public virtual void CtrlKuangXuan() { }
    public virtual void CtrlTiQu(System.Action UICaptureScreenBefore, System.Action UICaptureScreenAfter) { }
    public virtual void ToActiveView(System.Action callback) { }

    //-------------

    public Vector3 mousePosition { get; private set; } = new Vector3();
    /// <summary>
    /// Only UpdateOldTouchPosition, UpdateCurOldTouchPosition or subclasses change this, so it is
    /// the reference point for frame-to-frame deltas.
    /// </summary>
    public Vector3 old_mousePosition { get; protected set; } = new Vector3();
    protected void SetMousePosition(Vector3 mpos)
    {
        mousePosition = mpos;
    }

    /// <summary>
    /// Returns the live touch whose fingerId matches. If none matches, as with a mouse pointer id,
    /// it falls back to Input.mousePosition with z dropped.
    /// </summary>
    protected Vector2 GetTouchPosition(int pointerId)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).fingerId == pointerId)
            {
                return Input.GetTouch(i).position;
            }
        }
        return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }
    /// <summary>
    /// With one id, mousePosition becomes finger one at z 0. With two or more, it becomes the
    /// midpoint, e.g. (100,200) and (300,400) give (200,300). An empty list leaves it unchanged.
    /// The .Value reads throw if the matching slot is still null.
    /// </summary>
    void SetMousePosition(List<int> touch_ids)
    {
        if (touch_ids.Count == 1)
        {
            Vector3 pos = new Vector3(curTouchPos1.Value.x, curTouchPos1.Value.y, 0);
            SetMousePosition(pos);
        }
        if (touch_ids.Count >= 2)
        {
            Vector2 p1 = curTouchPos1.Value;
            Vector2 p2 = curTouchPos2.Value;

            Vector2 p = (p1 + p2) * 0.5f;
            SetMousePosition(new Vector3(p.x, p.y, 0));
        }

    }
    /// <summary>
    /// Only the first two ids are stored and any further ids are ignored. A slot with no id in the
    /// list keeps its last value, so going from two fingers to one leaves curTouchPos2 stale.
    /// </summary>
    protected void UpdateCurTouchPosition(List<int> touch_ids)
    {
        for(int i = 0; i < touch_ids.Count; ++i) {
            Vector2 pos = GetTouchPosition(touch_ids[i]);
            if(i == 0) {
                curTouchPos1 = pos;
            }
            else if(i == 1) {
                curTouchPos2 = pos;
            }
        }
        SetMousePosition(touch_ids);
    }

    /// <summary>
    /// Call this after a frame's movement has been handled. Calling it before would make the next
    /// delta measure from the wrong point.
    /// </summary>
    protected void UpdateOldTouchPosition()
    {
        oldTouchPos1 = curTouchPos1;
        oldTouchPos2 = curTouchPos2;
        old_mousePosition = mousePosition;
    }

    /// <summary>
    /// Makes old equal to current, so the first delta after this call is zero rather than a jump
    /// from a stale position.
    /// </summary>
    protected void UpdateCurOldTouchPosition(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        oldTouchPos1 = curTouchPos1;
        oldTouchPos2 = curTouchPos2;
        old_mousePosition = mousePosition;
    }

    /// <summary>
    /// These pointer hooks do nothing here. Subclasses get the event together with the list of
    /// active ids that UpdateCurTouchPosition expects.
    /// </summary>
    public virtual void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public virtual void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public virtual void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public virtual void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public virtual void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public virtual void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public virtual void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public virtual void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }
    public virtual void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {

    }
    /// <summary>
    /// Unlike the other hooks, scrolling receives no id list, so touch positions are not updated
    /// for it.
    /// </summary>
    public virtual void ActionScroll(PointerEventData eventData)
    {

    }
}
