/*
 * Base class that holds pointer-tracking state for a camera controller; its lifecycle hooks and
 * Action* input handlers are empty, for subclasses to override. The touch helpers keep up to two
 * current and two previous pointer positions, plus a mousePosition that is the first pointer or
 * the midpoint of two. Callers refresh the current positions from a list of pointer ids, compute a
 * delta against the old ones, then copy current to old so the next event measures from there.
 */
using System.Collections.Generic;
using UnityEngine;
using static ModelViewer;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

//2d裱画控制基类
public class CustomWallControllerBase_ : CameraBase
{
    /// <summary>
    /// Starts at -1, which no list count equals, so the first comparison against a pointer count
    /// always differs.
    /// </summary>
    protected int old_touch_num = -1;
    protected Vector2? oldTouchPos1 = null;
    protected Vector2? oldTouchPos2 = null;
    protected Vector2? curTouchPos1 = null;
    protected Vector2? curTouchPos2 = null;

    //切换到2D状态
    public bool b_active { get; protected set; }
    //是否在截图中
    public bool b_screenshots_ing { get; protected set; }

    //创建时调用
    public virtual void OnAwakeDo()
    {

    }

    //销毁时调用
    public virtual void OnDestroyDo()
    {

    }

    //更新
    public virtual void OnUpdateDo()
    {

    }

    //初始化变量
    public virtual void InitVariable()
    {

    }

    //构建初始化界面
    public virtual void InitObj()
    {

    }

    //设置激活
    public void SetControllerActive(bool b)
    {
        this.b_active = b;
    }

    //设置截图时
    public void SetControllerScreenShoting(bool b)
    {
        this.b_screenshots_ing = b;
    }

    //切换到当前视图
    public virtual void ToActiveView(Action callback)
    {

    }

    public Vector3 mousePosition { get; private set; } //相当于触摸的位置
    public Vector3 old_mousePosition { get; protected set; }

    protected void SetMousePosition(Vector3 mpos)
    {
        this.mousePosition = mpos;
    }

    //多触点触摸
    protected Vector2 GetTouchPosition(int pointerId)
    {
        // Returns the screen position of the touch whose fingerId equals pointerId; when no touch
        // matches, as with a mouse pointer, the mouse position is used.
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).fingerId == pointerId)
                return Input.GetTouch(i).position;
        }
        return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }

    //设定鼠标位置
    private void SetMousePosition(List<int> touch_ids)
    {
        // An empty id list leaves mousePosition unchanged. One id uses the first position, and two
        // or more use the midpoint of the first two, so (100,200) and (300,400) give (200,300).
        if (touch_ids.Count == 1)
        {
            Vector3 pos = new Vector3(curTouchPos1.Value.x, curTouchPos1.Value.y, 0);
            SetMousePosition(pos);
        }
        else if (touch_ids.Count >= 2)
        {
            Vector2 vcur1 = this.curTouchPos1.Value;
            Vector2 vcur2 = this.curTouchPos2.Value;
            Vector2 ctmp = (vcur1 + vcur2) * 0.5f;
            SetMousePosition(new Vector3(ctmp.x, ctmp.y, 0));
        }
    }

    //更新坐标
    protected void UpdateCurTouchPosition(List<int> touch_ids)
    {
        for (int i = 0; i < touch_ids.Count; i++)
        {
            Vector2 v = GetTouchPosition(touch_ids[i]);
            // Only the first two ids are stored, and any further ids are ignored; a slot with no
            // id keeps its previous value.
            if (i == 0) curTouchPos1 = v;
            else if (i == 1) curTouchPos2 = v;
        }
        SetMousePosition(touch_ids);
    }

    //更新旧的坐标
    protected void UpdateOldTouchPosition()
    {
        oldTouchPos1 = curTouchPos1;
        oldTouchPos2 = curTouchPos2;
        old_mousePosition = this.mousePosition;
    }

    //更新坐标和旧坐标
    protected void UpdateCurOldTouchPosition(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);

        // Old is set equal to current, so the next delta starts at zero; callers use this on press
        // and release.
        oldTouchPos1 = curTouchPos1;
        oldTouchPos2 = curTouchPos2;
        old_mousePosition = this.mousePosition;
    }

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

    public virtual void ActionScroll(PointerEventData eventData)
    {

    }
}
