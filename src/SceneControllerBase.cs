/*
 * Base scene controller that links UI code, pointer input and one shared camera. Outside code
 * assigns the public Action hooks, and the protected wrappers call the hook that is set and then
 * the virtual CheckChooseState, so a derived controller can refresh its selection after each edit.
 * Unity's Start, Update and OnDestroy only forward to virtual hooks, and most commands and input
 * handlers have empty bodies for derived controllers to fill in. UpdateCurTouchPosition stores the
 * current pointer positions and UpdateOldTouchPosition copies them into the old ones; a drag delta
 * is the difference between the two. The camera code keeps an orthographic top view inside a ±50
 * unit canvas. It switches camera23D between orthographic and perspective with DOTween, passing
 * through a height where both projections frame the same area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Data.House.Client;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Empty virtual members are defaults: a derived controller overrides only the commands and input
/// its page uses, and reports edits back through the Call*, OnChange* and AddHistory wrappers.
/// </summary>
public class SceneControllerBase : CameraBase
{
    /// <summary>
    /// Each of these twenty-one hooks is null until outside code assigns it, and a plain assignment
    /// replaces any earlier subscriber. UnRegisteredEvent resets only the four hooks declared
    /// further down, not these.
    /// </summary>
    public Action ActionOnDeleteModel = null;
    public Action ActionOnDeleteHQB = null;
    public Action ActionOnRotateDWModelUV = null;
    public Action ActionOnRotateMeshUV = null;
    public Action ActionOnClearPlaneCustom = null;
    public Action ActionOnZoomCustomMeshUV = null;
    public Action ActionOnZoomDWModelUV = null;
    public Action ActionOnZoomModelUV = null;
    public Action ActionOnChangeJX_JieMian = null;
    public Action ActionOnChangeDWOpenState = null;
    public Action ActionOnChangeDWModel = null;
    public Action ActionOnChangeCustomMeshTexture = null;
    public Action ActionOnChangeDWModelTexture = null;
    public Action ActionOnChangeModelTexture = null;
    public Action ActionOnChangeCustomMeshMaterail = null;
    public Action ActionOnChangeDWModelMaterail = null;
    public Action ActionOnChangeModelMaterail = null;
    public Action ActionOnAddHQB = null;
    public Action ActionOnAddCustom = null;
    public Action ActionOnAddModel = null;
    public Action ActionOnAddCustomGuiZe = null;

    protected float time_fill_not_input;
    protected const float do_animation_time_not_input = 3f;

    /// <summary>
    /// Every Call* wrapper below follows this shape: run the hook if one is set, then call
    /// CheckChooseState even when no hook is set.
    /// </summary>
    protected void CallActionOnDeleteModel()
    {
        // The hook runs before CheckChooseState, so the derived controller re-checks its selection
        // after the listener has reacted. Nothing catches an exception thrown by the hook, so a
        // throwing subscriber also skips CheckChooseState.
        if (ActionOnDeleteModel != null)
        {
            ActionOnDeleteModel();
        }
        CheckChooseState();
    }

    protected void CallActionOnDeleteHQB()
    {
        if (ActionOnDeleteHQB != null)
        {
            ActionOnDeleteHQB();
        }
        CheckChooseState();
    }

    protected void CallActionOnRotateDWModelUV()
    {
        if (ActionOnRotateDWModelUV != null)
        {
            ActionOnRotateDWModelUV();
        }
        CheckChooseState();
    }

    protected void CallActionOnRotateMeshUV()
    {
        if (ActionOnRotateMeshUV != null)
        {
            ActionOnRotateMeshUV();
        }
        CheckChooseState();
    }

    protected void CallActionOnClearPlaneCustom()
    {
        if (ActionOnClearPlaneCustom != null)
        {
            ActionOnClearPlaneCustom();
        }
        CheckChooseState();
    }

    protected void CallActionOnZoomCustomMeshUV()
    {
        if (ActionOnZoomCustomMeshUV != null)
        {
            ActionOnZoomCustomMeshUV();
        }
        CheckChooseState();
    }

    protected void CallActionOnZoomDWModelUV()
    {
        if (ActionOnZoomDWModelUV != null)
        {
            ActionOnZoomDWModelUV();
        }
        CheckChooseState();
    }

    protected void CallActionOnZoomModelUV()
    {
        if (ActionOnZoomModelUV != null)
        {
            ActionOnZoomModelUV();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeJX_JieMian()
    {
        if (ActionOnChangeJX_JieMian != null)
        {
            ActionOnChangeJX_JieMian();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeDWOpenState()
    {
        if (ActionOnChangeDWOpenState != null)
        {
            ActionOnChangeDWOpenState();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeDWModel()
    {
        if (ActionOnChangeDWModel != null)
        {
            ActionOnChangeDWModel();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeCustomMeshTexture()
    {
        if (ActionOnChangeCustomMeshTexture != null)
        {
            ActionOnChangeCustomMeshTexture();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeDWModelTexture()
    {
        if (ActionOnChangeDWModelTexture != null)
        {
            ActionOnChangeDWModelTexture();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeModelTexture()
    {
        if (ActionOnChangeModelTexture != null)
        {
            ActionOnChangeModelTexture();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeCustomMeshMaterail()
    {
        if (ActionOnChangeCustomMeshMaterail != null)
        {
            ActionOnChangeCustomMeshMaterail();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeDWModelMaterail()
    {
        if (ActionOnChangeDWModelMaterail != null)
        {
            ActionOnChangeDWModelMaterail();
        }
        CheckChooseState();
    }

    protected void CallActionOnChangeModelMaterail()
    {
        if (ActionOnChangeModelMaterail != null)
        {
            ActionOnChangeModelMaterail();
        }
        CheckChooseState();
    }

    protected void CallActionOnAddHQB()
    {
        if (ActionOnAddHQB != null)
        {
            ActionOnAddHQB();
        }
        CheckChooseState();
    }

    protected void CallActionOnAddCustom()
    {
        if (ActionOnAddCustom != null)
        {
            ActionOnAddCustom();
        }
        CheckChooseState();
    }

    protected void CallActionOnAddModel()
    {
        if (ActionOnAddModel != null)
        {
            ActionOnAddModel();
        }
        CheckChooseState();
    }

    protected void CallActionOnAddCustomGuiZe()
    {
        if (ActionOnAddCustomGuiZe != null)
        {
            ActionOnAddCustomGuiZe();
        }
        CheckChooseState();
    }

    /// <summary>
    /// 对选中的房间使用风格包(增加自定义)
    /// </summary>
    /// <param name="colorPackage"></param>
    /// <param name="rs"></param>
    /// <param name="hitpos"></param>
    /// <param name="callback"></param>
    public void SetStyleBage(ModelClass.MatchColorPackage colorPackage,List<RoomMng> rs, Vector3? hitpos, Action callback)
    {
        

        // ApplyTextureID receives a completion lambda, so the texture-change notification and the
        // caller's callback run only when that lambda is invoked. hitpos may be null and is passed
        // on unchanged.
        Mng.StyleBage.ApplyTextureID(colorPackage,rs, hitpos, () => {
            // A style package counts as a custom-mesh texture change, so subscribers of
            // ActionOnChangeCustomMeshTexture hear about it before the caller's own callback runs.
            CallActionOnChangeCustomMeshTexture();
            if (callback != null)
            {
                callback();
            }
        });
    }

    //------------------------------------------------

    public bool b_active
    {
        // Written only by SetControllerActive, which also sets the component's enabled flag, so
        // the two stay in step when changed through that method.
        get;
        protected set;
    }

    public bool b_screenshots_ing
    {
        // Written only by SetControllerScreenShoting; this class does not read it itself.
        get;
        protected set;
    }

    public bool b_label_out
    {
        // Written only by SetControllerLableOut; this class does not read it itself.
        get;
        protected set;
    }

    /// <summary>
    /// Derived controllers assign this. While it is null, info returns null and the four house
    /// commands below return without doing anything.
    /// </summary>
    public DrawObjCtrl doctrl
    {
        get;
        protected set;
    }

    protected LayerInfo info
    {
        get
        {
            // Null-safe chain: info is null if doctrl or its mng is missing. Callers treat null as
            // "no layer data" and fall back to a size of 5 or a zero vector.
            if (doctrl == null)
            {
                return null;
            }
            if (doctrl.mng == null)
            {
                return null;
            }
            return doctrl.mng.info;
        }
    }

    /// <summary>
    /// The Unity messages are private and forward to virtual hooks, so derived classes override
    /// OnStartDo, OnTickDo and OnDestroyDo instead of declaring their own Start, Update or
    /// OnDestroy.
    /// </summary>
    void Start()
    {
        OnStartDo();
    }

    void OnDestroy()
    {
        OnDestroyDo();
    }

    void Update()
    {
        // Unity does not call Update on a disabled component, so SetControllerActive(false) also
        // stops OnTickDo.
        OnTickDo();
    }

    protected virtual void OnStartDo()
    {

    }

    protected virtual void OnTickDo()
    {

    }

    protected virtual void OnDestroyDo()
    {

    }

    /// <summary>
    /// Clears only the four hooks declared in the notification section below. It is virtual so
    /// derived controllers can drop their own subscriptions as well.
    /// </summary>
    protected virtual void UnRegisteredEvent()
    {
        OnActionChangeHouseData = null;
        OnActionChangeHouseDataAndModel = null;
        OnActionModelChange = null;
        ActionAddHistory = null;
    }

    public virtual void ClearChooseObj()
    {

    }

    /// <summary>
    /// UI界面中需要打开摄像机对应的UI
    /// </summary>
    public virtual void OnEnter()
    {

    }

    /// <summary>
    /// UI界面中关闭摄像机对应的UI
    /// </summary>
    public virtual void OnExit()
    {

    }

    public virtual void ChangeFillScreen()
    {

    }


    /// <summary>
    /// 头部初始化
    /// </summary>
    public virtual void OnChangeDataInit()
    {
    }

    //--------------------------------------

    /// <summary>
    /// 房间数据发生改变
    /// </summary>
    public Action OnActionChangeHouseData = null;

    /// <summary>
    /// Used by OnChangeHouseByUI and OnChangeStraightPrism; like the Call* wrappers, it runs
    /// CheckChooseState after the hook.
    /// </summary>
    protected void OnChangeHouseData()
    {
        if (OnActionChangeHouseData != null)
        {
            OnActionChangeHouseData();
        }
        CheckChooseState();
    }

    /// <summary>
    /// 房间数据发生改变
    /// </summary>
    public Action OnActionChangeHouseDataAndModel = null;

    /// <summary>
    /// The four house commands (clear, rotate, mirror, flip) report through this wrapper, not
    /// OnChangeHouseData.
    /// </summary>
    protected void OnChangeHouseDataAndModel()
    {
        if (OnActionChangeHouseDataAndModel != null)
        {
            OnActionChangeHouseDataAndModel();
        }
        CheckChooseState();
    }


    /// <summary>
    /// 记录到历史信息中
    /// </summary>
    public Action ActionAddHistory = null;

    //使用记录UI即可
    protected void AddHistory()
    {
        // Unlike the other wrappers, this one does not call CheckChooseState, so adding a history
        // entry does not trigger a selection re-check.
        if (ActionAddHistory != null)
        {
            ActionAddHistory();
        }
    }

    //墙体数据发生变化
    //1. yjx tjx 状态不可用
    private void NotiRoomYJX_TJX()
    {
        // With no layer data there are no rooms to notify.
        if (info == null)
        {
            return;
        }
        for (int i = 0; i < info.rooms.Count; i++)
        {
            RoomInfo ri = info.rooms[i];
            // A null room ends the whole method, not just this iteration, so rooms after a null
            // entry are not notified.
            if (ri == null)
            {
                return;
            }
            if (ri.yjx != null)
            {
                ri.yjx.NotiInitTrue();
            }
            if (ri.tjx != null)
            {
                ri.tjx.NotiInitTrue();
            }
        }
    }

    /// <summary>
    /// The rooms' yjx and tjx objects are notified first, so listeners of OnActionChangeHouseData
    /// run after that notification has happened.
    /// </summary>
    protected void OnChangeStraightPrism()
    {
        NotiRoomYJX_TJX();
        OnChangeHouseData();
    }


    /// <summary>
    /// 模型数据发生改变(机器编辑，贴图发生改变)
    /// 此时 RoomMngInfo 会收到通知
    /// </summary>
    public Action OnActionModelChange = null;

    /// <summary>
    /// Same shape as OnChangeHouseData but drives OnActionModelChange.
    /// </summary>
    protected void OnChangeModel()
    {
        if (OnActionModelChange != null)
        {
            OnActionModelChange();
        }
        CheckChooseState();
    }

    /// <summary>
    /// Empty here. Nearly every notification wrapper calls it last, so an override is the single
    /// place to bring selection state in line after any edit.
    /// </summary>
    public virtual void CheckChooseState()
    {

    }

    //-------------------------------------------

    /// <summary>
    /// 通知房间数据发生改变
    /// </summary>
    public void OnChangeHouseByUI()
    {
        // These three public methods let UI code raise the protected notifications.
        OnChangeHouseData();
    }

    /// <summary>
    /// 直棱柱处理
    /// </summary>
    public void OnChangeStraightPrismByUI()
    {
        OnChangeStraightPrism();
    }
    /// <summary>
    /// 模型数据发生改变
    /// </summary>    
    public void OnChangeModelByUI()
    {
        OnChangeModel();
    }

    //--------------------射线--------------------------

    public Vector3 mousePosition
    {
        // The setter is private, so derived classes change this only through SetMousePosition.
        get;
        private set;
    }

    /// <summary>
    /// A copy of mousePosition taken by UpdateOldTouchPosition or UpdateCurOldTouchPosition;
    /// comparing the two gives a drag delta.
    /// </summary>
    public Vector3 old_mousePosition
    {
        get;
        protected set;
    }

    //触屏
    protected int old_touch_num = -1;

    protected bool b_first = true;

    /// <summary>
    /// Needs UpdateCurTouchPosition to have filled curTouchPos1 (and curTouchPos2 for two or more
    /// ids) first, or .Value throws on null. With zero ids, mousePosition is left as it was.
    /// </summary>
    private void SetMousePosition(List<int> touch_ids)
    {
        if (touch_ids.Count == 1)
        {
            Vector3 pos = new Vector3(curTouchPos1.Value.x, curTouchPos1.Value.y, 0);
            SetMousePosition(pos, false);
            return;
        }
        if (touch_ids.Count >= 2)
        {
            // Two or more pointers move the single mouse position to the midpoint of the first
            // two. For example, touches at (100,200) and (300,400) give (200,300,0).
            Vector2 center = (curTouchPos1.Value + curTouchPos2.Value) * 0.5f;
            SetMousePosition(new Vector3(center.x, center.y, 0), false);
        }
    }

    /// <summary>
    /// Only the first two ids are stored; a third or later finger is read but not kept.
    /// </summary>
    protected void UpdateCurTouchPosition(List<int> touch_ids)
    {
        //先更新curTouchPos
        for (int i = 0; i < touch_ids.Count; i++)
        {
            Vector2 pos = GetTouchPosition(touch_ids[i]);
            if (i == 0)
            {
                curTouchPos1 = pos;
            }
            else if (i == 1)
            {
                curTouchPos2 = pos;
            }
        }
        SetMousePosition(touch_ids);
    }

    /// <summary>
    /// Call this after handling a move, so the next delta is measured from the position just used.
    /// </summary>
    protected void UpdateOldTouchPosition()
    {
        oldTouchPos1 = curTouchPos1;
        oldTouchPos2 = curTouchPos2;
        old_mousePosition = mousePosition;
    }

    /// <summary>
    /// Sets current and old positions to the same values, so the first drag delta after this call
    /// is zero; this suits the start of a press.
    /// </summary>
    protected void UpdateCurOldTouchPosition(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        oldTouchPos1 = curTouchPos1;
        oldTouchPos2 = curTouchPos2;
        old_mousePosition = mousePosition;
    }



    /// <summary>
    /// Finds the finger by id, not by index, because indices in Input.GetTouch can change as
    /// fingers lift.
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
        // If no touch has that id (for example, with a mouse and no touch screen), the mouse
        // position is used and its z is dropped.
        return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }

    /// <summary>
    /// These stay null until the first UpdateCurTouchPosition. curTouchPos2 is never cleared, so it
    /// keeps the last two-finger value after one finger lifts.
    /// </summary>
    protected Vector2? oldTouchPos1 = null;
    protected Vector2? oldTouchPos2 = null;
    protected Vector2? curTouchPos1 = null;
    protected Vector2? curTouchPos2 = null;

    //触屏操作
    public virtual void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    //鼠标左键
    public virtual void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    //鼠标中键
    public virtual void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    //鼠标右键
    public virtual void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public virtual void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    //鼠标滚轮
    public virtual void ActionScroll(PointerEventData eventData)
    {

    }

    //逻辑(每个页面针对主要对象需要进行的操作)
    public virtual void OnHistory()
    {

    }

    /// <summary>
    /// 房间相关
    /// </summary>
    public virtual void CtrlJuZhong()
    {

    }

    public virtual void CtrlChaoXiang()
    {

    }

    /// <summary>
    /// Command defaults do nothing, so a page whose controller does not override a command ignores
    /// that button.
    /// </summary>
    public virtual void CtrlShanChu()
    {
    }

    public virtual void CtrlRotate()
    {

    }

    public virtual void CtrlFuWei()
    {

    }

     public virtual void CtrlMirror()
     {
     }

    public virtual void CtrlCopy()
    {
    }

    public virtual void CtrlClearCustom()
    {
    }

    public virtual void CtrlChooseAll()
    {
    }

    public virtual void CtrlCancel()
    {
    }

    /// <summary>
    /// 提取自定义
    /// </summary>
    public virtual void CtrlExtractCustom(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {

    }

    /// <summary>
    /// 满铺UV
    /// </summary>
    public virtual void CtrlFillUV()
    {
    }

    /// <summary>
    /// 取消满铺UV 可用
    /// </summary>
    public virtual void CtrlUnFillUV()
    {
    }

    /// <summary>
    /// 编组
    /// </summary>
    public virtual void CtrlGroup()
    {

    }

    /// <summary>
    /// 取消编组
    /// </summary>
    public virtual void CtrlUnGroup()
    {

    }

    /// <summary>
    /// 保存为群组
    /// </summary>
    public virtual void CtrlSaveGroup(Action UICaptureScreenBefore,Action UICaptureScreenAfter)
    {

    }

    /// <summary>
    /// 自定义变换按钮操作
    /// </summary>
    public virtual void CtrlOnClickRotateUV()
    {

    }

    public virtual void CtrlOnClickZoomUV()
    {

    }

    public virtual void CtrlOnDragRotateUV(Vector2 v)
    {

    }

    public virtual void CtrlOnDragZoomUV(Vector2 v)
    {

    }

    /// <summary>
    /// 围合内相关
    /// </summary>
    public void CtrlClearHouse()
    {
        // With no doctrl there is no edit and no notification. Otherwise doctrl makes the change,
        // then house-and-model listeners and CheckChooseState run. No history entry is added here.
        if (doctrl == null)
        {
            return;
        }
        doctrl.CtrlClearHouse();
        OnChangeHouseDataAndModel();
    }

    /// <summary>
    /// Same guard-edit-notify pattern as CtrlClearHouse.
    /// </summary>
    public void CtrlRotateHouse()
    {
        if (doctrl == null)
        {
            return;
        }
        doctrl.CtrlRotateHouse();
        OnChangeHouseDataAndModel();
    }

    public void CtrlMirrorHouse()
    {
        if (doctrl == null)
        {
            return;
        }
        doctrl.CtrlMirrorHouse();
        OnChangeHouseDataAndModel();
    }

    public void CtrlFanZhuanHouse()
    {
        if (doctrl == null)
        {
            return;
        }
        doctrl.CtrlFanZhuanHouse();
        OnChangeHouseDataAndModel();
    }

    //---------------------------------
    public void SetControllerActive(bool b)
    {
        // b_active lets other code read the state, while enabled stops Unity from calling Update
        // on this component.
        b_active = b;
        enabled = b;
    }


    //标示正在截屏
    public void SetControllerScreenShoting(bool b)
    {
        b_screenshots_ing = b;
    }

    //标示情节LabelOut
    public void SetControllerLableOut(bool b)
    {
        b_label_out = b;
    }

    //------------------------------

    /// <summary>
    /// 是否加载家具
    /// 主要是组件家具和之前的格式不同
    /// </summary>
    /// <param name="b"></param>
    public virtual void OnSceneDataModelChange(bool b)
    {

    }

    //-----------------------------
    /// <summary>
    /// 定住时候，UI显示后，摄像机观察实体之前
    /// </summary>
    /// <param name="b_immediately"></param>
    public virtual void IntoView(Action action, bool b_immediately = false)
    {

    }

    /// <summary>
    /// 初始化摄像机角度的缺省值
    /// </summary>
    protected virtual void InitCameraInfo()
    {
    }

    protected virtual void InitDefaultCameraInfo()
    {
    }

    protected Vector3 camera_pos { get; set; }
    protected Vector3 camera_dir { get; set; }

    //------------------------------
    //2D图像
    protected float GetOrthographicSize()
    {
        // With no layer data, 5 is returned as is, without going through the clamp.
        if (info == null)
        {
            return 5;
        }
        Vector2 size = info.size;
        // Layer sizes are divided by 1000 to get scene units, the same factor
        // GetCameraTargetPosChange applies to center and height. For example, size (8000,6000)
        // gives 8, and 8 × 0.6 = 4.8, which is then clamped.
        float v1 = Mathf.Max(size.x, size.y) / 1000;

        const float k = 0.6f;
        float v2 = v1 * k;
        // This is reached when the larger side is 0, such as an empty layer, and falls back to 5.
        if (v2 == 0)
        {
            v2 = 5;
        }
        return CheckOrthographicCameraSize(v2);
    }
    private const float min_orthographicSize = 0.5f;

    public const float canvas_width = 25f;
    public const float canvas_height = 25f;
    /// <summary>
    /// Half-extents of the allowed top-view area: the camera clamps below keep the visible
    /// rectangle inside x and z from -50 to 50.
    /// </summary>
    public const float canvas_width_max = 50f;
    public const float canvas_height_max = 50f;

    /// <summary>
    /// The upper limit keeps the view's half-width (size × aspect) at or below 50 and its
    /// half-height at or below 50. At 1920x1080, 50 / 1.778 = 28.125 is the maximum, and 28.125 ×
    /// 1.778 = 50. At 1080x1920 the limit is 50. Anything below 0.5 becomes 0.5.
    /// </summary>
    protected float CheckOrthographicCameraSize(float size)
    {
        float sw = Screen.width;
        float sh = Screen.height;

        float v1 = canvas_width_max / (sw / sh);
        float v2 = Mathf.Min(canvas_width_max, v1);
        float min_size = min_orthographicSize;
        float max_size = v2;

        if (size < min_size)
        {
            size = min_size;
        }
        else if (size > max_size)
        {
            size = max_size;
        }
        return size;
    }

    protected void CheckSetOrthographicCameraSize(float size)
    {
        float v = CheckOrthographicCameraSize(size);
        camera23D.orthographicSize = v;
    }

    /// <summary>
    /// orthographicSize is half the visible height, and the half-width is that times the aspect.
    /// The top-down camera maps screen height to world z, so cut_h limits z and cut_w limits x. At
    /// size 10 and 1920x1080, x stays within ±32.22 and z within ±40. pos.y is kept.
    /// </summary>
    protected Vector3 CheckOrthographicCameraPosition(Vector3 pos)
    {       
        float sw = Screen.width;
        float sh = Screen.height;

        float size = camera23D.orthographicSize;

        float v1 = sw / sh * size;
        float cut_w = v1;
        float cut_h = size;

        float e = 0.000f;        
        float x = pos.x;
        float z = pos.z;
        // If cut_w were over 50, the two x checks would conflict and the later upper-bound check
        // would decide; sizes passed through CheckOrthographicCameraSize keep cut_w at or below
        // 50.
        if (x < -canvas_width_max + cut_w + e)
        {            
            x = -canvas_width_max + cut_w + e;
        }
        if (x > canvas_width_max - cut_w - e)
        {           
            x = canvas_width_max - cut_w - e;
        }
        if (z < -canvas_height_max + cut_h + e)
        {            
            z = -canvas_height_max + cut_h + e;
        }
        if (z > canvas_height_max - cut_h - e)
        {
            z = canvas_height_max - cut_h - e;
        }
        return new Vector3(x, pos.y, z);
    }

    protected void CheckSetOrthographicCameraPosition(Vector3 pos)
    {       
        camera23D.transform.position = CheckOrthographicCameraPosition(pos);
    }

    /// <summary>
    /// World-space corners of the allowed area, matching the ±25000 limits in CheckPoint.
    /// </summary>
    private Vector2 check_left_down_world_point = new Vector2(-25000, -25000);
    private Vector2 check_right_up_world_point = new Vector2(25000, 25000);

    /// <summary>
    /// Clamps a screen point to the rectangle between the screen projections of the two corners.
    /// The minimum checks come after the maximum checks, so if sp1 is not the lower-left corner,
    /// the lower bound wins.
    /// </summary>
    protected Vector2 CheckOrthographicScreenPoint(Vector2 mpos)
    {
        Vector2 sp1 = WorldToScreenPoint_Orthographic(check_left_down_world_point);
        Vector2 sp2 = WorldToScreenPoint_Orthographic(check_right_up_world_point);

        float x = mpos.x;
        float y = mpos.y;
        if (mpos.x > sp2.x)
        {
            x = sp2.x;
        }
        if (mpos.x < sp1.x)
        {
            x = sp1.x;
        }
        if (mpos.y > sp2.y)
        {
            y = sp2.y;
        }
        if (mpos.y < sp1.y)
        {
            y = sp1.y;
        }
        return new Vector2(x, y);
    }

    /// <summary>
    /// Allows a margin of 1 past ±25000: 25001 passes, 25001.5 fails.
    /// </summary>
    public bool CheckPoint(Vector2 wp)
    {
        if (wp.x > 25000 + 1)
        {
            return false;
        }
        if (wp.x < -25000 - 1)
        {
            return false;
        }
        if (wp.y > 25000 + 1)
        {
            return false;
        }
        if (wp.y < -25000 - 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The only writer of mousePosition, whose setter is private.
    /// </summary>
    protected void SetMousePosition(Vector3 mpos, bool b_orthographic_check = false)
    {

        if (b_orthographic_check)
        {
            mousePosition = mpos;
            return;
        }
        else
        {
            mousePosition = mpos;
        }

    }

    /// <summary>
    /// 获得相机目标位置 
    /// orthographicSize变化时候，target跟着变化
    /// 保证领地框架刚好贴合屏幕
    /// </summary>
    /// <returns></returns>
    protected Vector3 GetCameraTargetPosChange()
    {
        // Finds the height at which a perspective camera with the shared fieldOfView sees the same
        // half-height as the orthographic size. With fov 60, tan 30° = 0.577, so a size of 4.8
        // gives 8.31 plus the layer height / 1000, placed above the layer center.
        Vector3 target_pos = Vector3.zero;
        if (info == null)
        {
            return target_pos;
        }
        Vector2 center = info.center;
        Vector2 size = info.size;

        // Converts half the field of view from degrees to radians for Mathf.Tan.
        float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180);
        float hh = GetOrthographicSize();
        float pos_y = hh / tan + info.data.height / 1000;
        target_pos = new Vector3(center.x / 1000, pos_y, center.y / 1000);
        return target_pos;
    }

    //相机选择后的数据保存
    public virtual void ExtractCameraInfo()
    {
    }

    //相机的切换
    protected void ChangeCameraTypeOrthographic(float orthographicSize)
    {
        // A negative near plane lets the orthographic camera draw objects up to 100 units behind
        // it. The fixed (90,0,0) rotation looks straight down and replaces any rotation set just
        // before this call.
        camera23D.nearClipPlane = -100;
        camera23D.farClipPlane = 100;
        camera23D.orthographic = true;
        camera23D.orthographicSize = orthographicSize;
        camera23D.transform.eulerAngles = new Vector3(90, 0, 0);
    }

    /// <summary>
    /// Static, so all controllers share it. SetSliderValueFOV writes it, and the parameters with
    /// the same name in several methods below hide it inside those methods.
    /// </summary>
    protected static float fieldOfView = 60;

    /// <summary>
    /// Clip planes are reset each time the camera switches to perspective, because the orthographic
    /// setup uses -100 and 100.
    /// </summary>
    protected void ChangeCameraTypePerspective(float fieldOfView)
    {
        camera23D.orthographic = false;
        camera23D.fieldOfView = fieldOfView;
        camera23D.nearClipPlane = 0.01f;
        camera23D.farClipPlane = 400f;
    }

    /// <summary>
    /// 透视切2D时候距离的转换(centerPL时候需要)
    /// </summary>
    protected Vector3 GetCameraTargetPosChange(float fieldOfView, float orthographic)
    {
        // Same formula as the overload above, but with the field of view and half-height given by
        // the caller. The camera transitions use it as the meeting point, so the frame looks about
        // the same at the moment the projection changes.
        Vector3 target_pos = Vector3.zero;
        if (info == null)
        {
            return target_pos;
        }
        Vector2 center = info.center;
        Vector2 size = info.size;

        float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180);
        float pos_y = orthographic / tan + info.data.height / 1000;
        target_pos = new Vector3(center.x / 1000, pos_y, center.y / 1000);
        return target_pos;
    }


    /// <summary>
    /// With no camera23D the callback still runs at once, so callers can chain on it safely. Each
    /// tween lasts animation_time (0.3 s), so going from perspective to orthographic takes two
    /// steps, 0.6 s in total.
    /// </summary>
    protected void DoCamera2D(float orthographicSize, Vector3 pos, Vector3 dir, Action callback, bool b_immediately = false)
    {

        if (camera23D == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        Quaternion lookq = Quaternion.LookRotation(dir, Vector3.up);

        if (b_immediately)
        {
            camera23D.transform.position = pos;
            camera23D.transform.eulerAngles = lookq.eulerAngles;
            // This call sets the rotation to (90,0,0), replacing the lookq just applied on the
            // line above.
            ChangeCameraTypeOrthographic(orthographicSize);
            if (callback != null)
            {
                callback();
            }
            return;
        }

        if (camera23D.orthographic)
        {
            // Size, rotation and position tweens run in parallel for the same time. Only the
            // move's completion sets the final orthographic state and fires the callback.
            camera23D.DOOrthoSize(orthographicSize, animation_time);
            camera23D.transform.DORotateQuaternion(lookq, animation_time);
            camera23D.transform.DOMove(pos, animation_time).OnComplete(() =>
            {
                ChangeCameraTypeOrthographic(orthographicSize);
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            camera23D.transform.DORotateQuaternion(lookq, animation_time);

            // First the camera rises to the matching height over the layer center while still in
            // perspective, then switches to orthographic, then slides to pos. In this branch the
            // size is set at the switch, not tweened.
            Vector3 target_pos = GetCameraTargetPosChange(camera23D.fieldOfView, orthographicSize);
            camera23D.transform.DOMove(target_pos, animation_time).OnComplete(() =>
            {
                ChangeCameraTypeOrthographic(orthographicSize);
                camera23D.transform.DOMove(pos, animation_time).OnComplete(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
            });
        }
    }

    //fieldOfView: 摄像机视野 pos:摄像机位置 lookat_point:看向的点
    protected void DoCamera3D(float fieldOfView, Vector3 pos, Vector3 dir, Vector3 lookat_point, Action callback, bool b_immediately = false)
    {
        // Same null-camera and immediate rules as DoCamera2D.
        if (camera23D == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        Quaternion lookq = Quaternion.LookRotation(dir, Vector3.up);
        if (b_immediately)
        {
            camera23D.transform.position = pos;
            camera23D.transform.eulerAngles = lookq.eulerAngles;
            ChangeCameraTypePerspective(fieldOfView);
            if (callback != null)
            {
                callback();
            }
            return;
        }

        if (camera23D.orthographic == false)
        {
            // Starting from perspective, the camera rotates, then takes the new field of view and
            // clip planes, then moves, with linear easing on each step. The callback fires after
            // the move, 0.6 s in total.
            camera23D.transform.DORotate(lookq.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
            {
                ChangeCameraTypePerspective(fieldOfView);
                camera23D.transform.DOMove(pos, animation_time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
            });


        }
        else
        {
            // Starting from orthographic, the camera first moves to the height that matches its
            // current size, then switches to perspective, then moves and rotates in parallel. Here
            // the callback is tied to the rotation, and DOTween's default ease is used.
            float size = camera23D.orthographicSize;
            //取出三角角度
            Vector3 target_pos = GetCameraTargetPosChange(camera23D.fieldOfView, size);
            camera23D.transform.DOMove(target_pos, animation_time).OnComplete(() =>
            {
                ChangeCameraTypePerspective(fieldOfView);
                camera23D.transform.DOMove(pos, animation_time);
                camera23D.transform.DORotate(lookq.eulerAngles, animation_time).OnComplete(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
            });
        }
    }


    //把相机移动到点
    protected void DoCameraMY(float fieldOfView, Vector3 pos, Vector3 lookat_point, Action callback, bool b_immediately = false)
    {
        // Moves the camera to pos while keeping it pointed at lookat_point. The ray from the
        // moving camera toward the point is recomputed each frame.
        if (camera23D == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        if (b_immediately)
        {
            // The look direction here uses pos, so the camera faces the target from where it
            // lands.
            Vector3 lookdir = lookat_point - pos;
            Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);

            camera23D.transform.position = pos;
            camera23D.transform.eulerAngles = lookq.eulerAngles;
            ChangeCameraTypePerspective(fieldOfView);
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // This value is read before the branch but used only when the camera is orthographic.
        float size = camera23D.orthographicSize;
        if (camera23D.orthographic == false)
        {
            // Aims from where the camera is now, so it turns toward the target before it starts
            // moving.
            Vector3 lookdir = lookat_point - camera23D.transform.position;
            Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);

            camera23D.transform.DORotate(lookq.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
            {
                // lookdir and lookq are captured variables that the OnUpdate callback overwrites
                // each frame.
                camera23D.transform.DOMove(pos, animation_time).SetEase(Ease.Linear).OnUpdate(() =>
                {
                    lookdir = lookat_point - camera23D.transform.position;
                    float ang = GeometryHelper.Angle(lookdir.normalized, camera23D.transform.forward);
                    // The camera re-aims only while the target is less than 90° off its forward
                    // direction and more than 0.1 away. This stops it from turning round if it
                    // passes the point, and from jittering when it is almost there.
                    if (ang < 90 && lookdir.magnitude > 0.1f)
                    {
                        lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
                        camera23D.transform.eulerAngles = lookq.eulerAngles;
                    }
                }).OnComplete(() =>
                {
                    ChangeCameraTypePerspective(fieldOfView);
                    if (callback != null)
                    {
                        callback();
                    }
                });
            });
        }
        else
        {
            //取出三角角度
            Vector3 target_pos = GetCameraTargetPosChange(camera23D.fieldOfView, size);
            // Starting from orthographic, the camera first rises to the matching height, then aims
            // from that new position, switches to perspective and rotates, then moves with the
            // same per-frame re-aiming as the perspective branch.
            camera23D.transform.DOMove(target_pos, animation_time).OnComplete(() =>
            {
                Vector3 lookdir = lookat_point - camera23D.transform.position;
                Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);

                ChangeCameraTypePerspective(fieldOfView);
                camera23D.transform.DORotate(lookq.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    camera23D.transform.DOMove(pos, animation_time).SetEase(Ease.Linear).OnUpdate(() =>
                    {
                        lookdir = lookat_point - camera23D.transform.position;
                        if (GeometryHelper.Angle(lookdir.normalized, camera23D.transform.forward) < 90 && lookdir.magnitude > 0.1f)
                        {
                            lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
                            camera23D.transform.eulerAngles = lookq.eulerAngles;

                        }
                    }).OnComplete(() =>
                    {
                        ChangeCameraTypePerspective(fieldOfView);
                        if (callback != null)
                        {
                            callback();
                        }
                    });
                });
            });
        }
    }


    //------------------------

    //动画时间
    private const float animation_time = 0.3f;
    //最小FOV
    private const float min_fov = 30;
    //最大FOV
    private const float max_fov = 120;

    /// <summary>
    /// Maps a slider value from 0 to 1 linearly onto 30 to 120 degrees; for example, 0.5 gives 75.
    /// Values outside 0 to 1 are clamped first. In orthographic mode only the shared fieldOfView
    /// field changes, and GetCameraTargetPosChange() reads it.
    /// </summary>
    public void SetSliderValueFOV(float v)
    {
        if (v < 0)
        {
            v = 0;
        }
        if (v > 1)
        {
            v = 1;
        }
        float scale_fov = (max_fov - min_fov);
        fieldOfView = min_fov + v * scale_fov;

        if (camera23D.orthographic == false)
        {
            camera23D.fieldOfView = fieldOfView;
        }
    }

    /// <summary>
    /// The inverse of SetSliderValueFOV, clamped to 30 to 120: 75 gives (75 − 30) / 90 = 0.5.
    /// </summary>
    public float GetSliderValueFOV(float fov)
    {
        if (fov < min_fov)
        {
            fov = min_fov;
        }
        if (fov > max_fov)
        {
            fov = max_fov;
        }
        float scale_fov = (max_fov - min_fov);
        // Guards the division; it triggers only if the two FOV limits are equal.
        if (scale_fov == 0)
        {
            return 1;
        }
        return (fov - min_fov) / scale_fov;
    }

    public float GetSliderValueFOV()
    {
        return GetSliderValueFOV(fieldOfView);
    }




    /// <summary>
    /// A flag set by SetInRender and read back by CheckIsRender; this class gives it no other
    /// meaning.
    /// </summary>
    public bool b_in_render
    {
        get;
        protected set;
    }

    public void SetInRender(bool b)
    {
        b_in_render = b;
    }

    public bool CheckIsRender()
    {
        return b_in_render;
    }


    //其他函数
    //------------------------------------------------

    //将门窗的方向从 左上 = -1变成左上 =0 右上=1
    protected void TakeDoorWindowForwardType(CDoorWindow dw, WallInfo belong_info)
    {
        // The stored int is cast to the enum, recomputed, and written back only when the
        // calculation succeeds; otherwise dw.forward_type stays as it was.
        if (belong_info == null || belong_info.l_center == null)
        {
            return;
        }
        DWForwardType type = (DWForwardType)(dw.forward_type);
        bool b = GetDoorWindowForwardType(dw.length, dw.dis, belong_info, ref type);
        if (b)
        {
            dw.forward_type = (int)type;
        }
    }

    ////左上 = -1 左下 = -1 右上=1 右下=1 flag： 1 左上右上 -1 左下右下
    protected bool GetDoorWindowForwardType(float len,float dis, WallInfo belong_info, ref DWForwardType type)
    {
        // Chooses the end of the wall from the opening's distance along it, then compares the
        // wall's direction with the walls joined at that end to pick up or down. Returns false,
        // leaving type unchanged, when the wall has no center line or fewer than two path points.
        if (belong_info == null || belong_info.l_center == null)
        {
            return false;
        }
        //规则 1.和项（尾项）
        //规则2.反向和项(尾项)

        List<Vector2> path_paths = belong_info.l_center.GetPaths();
        if (path_paths == null || path_paths.Count < 2)
        {
            return false;
        }
        // The direction comes only from the first path segment, while the length uses the whole
        // path, so a bent wall is judged by its first leg.
        Vector2 path_dir = path_paths[1] - path_paths[0];

        float path_length = GeometryHelper.GetPathLength(path_paths);
        // Distances below half the length use the start joint; exactly half or more use the end
        // joint.
        if (dis < path_length / 2)
        {
            //尾项
            List<WallInfo> wi0 = belong_info.GetWallsConnectionStart();
            // A free start with no joined walls defaults to leftup.
            if (wi0 == null || wi0.Count == 0)
            {
                type = DWForwardType.leftup;
                return true;
            }
            // Starts at 360 so that any measured angle replaces it. If every neighbour is skipped
            // (itself, null or degenerate), both stay 360, the comparison is false, and the result
            // is leftdown.
            float angle_line_0 = 360;
            float angle_line_1 = 360;

            for (int i = 0; i < wi0.Count; i++)
            {
                if (wi0[i] != belong_info)
                {
                    if (wi0[i] == null)
                    {
                        continue;
                    }
                    if (wi0[i].l_center == null)
                    {
                        continue;
                    }
                    List<Vector2> wi0_paths = wi0[i].l_center.GetPaths();
                    if (wi0_paths == null || wi0_paths.Count < 2)
                    {
                        continue;
                    }
                    Vector2 wi0_dir = wi0_paths[1] - wi0_paths[0];
                    // A neighbour's first segment points away from its own start. If its start is
                    // not at this wall's start (within 1), the direction is flipped so it also
                    // points away from the shared joint, like path_dir.
                    if (GeometryHelper.CheckEqual(belong_info.l_center.start, wi0[i].l_center.start, 1) == false)
                    {
                        wi0_dir *= -1;
                    }

                    float a0 = GeometryHelper.AngleFromTo(path_dir, wi0_dir);
                    float a1 = GeometryHelper.AngleFromTo(wi0_dir, path_dir);
                    if (a0 < angle_line_0)
                    {
                        angle_line_0 = a0;
                    }
                    if (a1 < angle_line_1)
                    {
                        angle_line_1 = a1;
                    }
                }
            }
            // Compares the smallest turn from this wall to a neighbour with the smallest turn the
            // other way round; the side with the smaller turn decides, and a tie gives leftdown.
            if (angle_line_0 < angle_line_1)
            {
                type = DWForwardType.leftup;
            }
            else
            {
                type = DWForwardType.leftdown;
            }
            return true;
        }
        else
        {
            // The end joint mirrors the start case with -path_dir, which points back along the
            // wall from its end. No joined walls gives rightup.
            List<WallInfo> wi1 = belong_info.GetWallsConnectionEnd();
            if (wi1 == null || wi1.Count == 0)
            {
                type = DWForwardType.rightup;
                return true;
            }
            float angle_line_0 = 360;
            float angle_line_1 = 360;

            for (int i = 0; i < wi1.Count; i++)
            {
                if (wi1[i] != belong_info)
                {
                    if (wi1[i] == null)
                    {
                        continue;
                    }
                    if (wi1[i].l_center == null)
                    {
                        continue;
                    }
                    List<Vector2> wi1_paths = wi1[i].l_center.GetPaths();
                    if (wi1_paths == null || wi1_paths.Count < 2)
                    {
                        continue;
                    }
                    Vector2 wi1_dir = wi1_paths[1] - wi1_paths[0];
                    // Neighbours whose start is not at this wall's end are flipped so their
                    // direction points away from the joint.
                    if (GeometryHelper.CheckEqual(belong_info.l_center.end, wi1[i].l_center.start, 1) == false)
                    {
                        wi1_dir *= -1;
                    }

                    float a0 = GeometryHelper.AngleFromTo(-path_dir, wi1_dir);
                    float a1 = GeometryHelper.AngleFromTo(wi1_dir, -path_dir);
                    if (a0 < angle_line_0)
                    {
                        angle_line_0 = a0;
                    }
                    if (a1 < angle_line_1)
                    {
                        angle_line_1 = a1;
                    }
                }
            }
            // The mapping is reversed from the start side: a smaller forward turn gives rightdown,
            // and a tie gives rightup.
            if (angle_line_0 < angle_line_1)
            {
                type = DWForwardType.rightdown;
            }
            else
            {
                type = DWForwardType.rightup;
            }
            return true;
        }
    }
    //------------------------

    public T GetFirstMngByParent<T>(Transform t) where T : MonoBehaviour
    {
        // Checks t itself first, then each parent in turn, and returns null after the root. The
        // recursion depth equals the hierarchy depth.
        if (t == null)
        {
            return null;
        }
        T ret = t.GetComponent<T>();
        if (ret != null)
        {
            return ret;
        }
        if (t.parent == null)
        {
            return null;
        }
        return GetFirstMngByParent<T>(t.parent);
    }

    //------------------------

    public virtual void TakeCameraOnSaveBefore()
    {

    }

    /// <summary>
    /// An empty pair of hooks around saving; derived controllers can move the camera before the
    /// save and restore it afterwards.
    /// </summary>
    public virtual void TakeCameraOnSaveAfter()
    {

    }

    //-----------------------------------------------

}
