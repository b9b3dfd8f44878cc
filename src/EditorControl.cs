/*
 * Provides the shared base for editor camera controllers: it tracks up to two pointers as
 * TempTouch slots, forwards pointer, scroll, click and key input to overridable hooks, sends each
 * listed EditorActionType from FunActionChangeData to a matching FunActionCmd_ hook, and builds
 * the top-bar button state map. Init must run first, because the manager it stores decides through
 * its state whether input is answered and through editor_editor_type whether editing commands run.
 * Touch slots are filled by the FunActionTouch and FunActionMouse entry points before their down
 * hooks run, and freed only after their up hooks run, so up handlers still see the pointer being
 * released. Static Find helpers walk from a raycast-hit ModelAttrModifier up the transform
 * hierarchy to collect the objects a catalogue item should affect. A list of
 * VideoRecord.RecordData snapshots plus an index gives undo and redo for recording data.
 */
using UnityEngine;
using UnityEngine.UI;
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Data.Common;
using BelraDor;
using ModelClass;
using static Mng.Plane;
using Config;
using Newtonsoft.Json;
using DG.Tweening;

/// <summary>
/// Most members here are empty virtual hooks or default-false checks. The base class supplies the
/// plumbing that decides when they run and what arguments they receive; the behaviour itself comes
/// from the overriding controller.
/// </summary>
public class EditorControl : EditorCamera {
    /// <summary>
    /// Raised only through CallActionNotifyUpdateObserveUI, with values a subclass chooses. Like
    /// the other three callbacks it is set to null in OnDestroyDo, so subscribers are released when
    /// the component is destroyed.
    /// </summary>
    public System.Action<bool, float, Vector3> ActionNotifyUpdateObserveUI = null;
    /// <summary>
    /// Raised on every touch, left-mouse and right-mouse down and up, on tab and info-panel flag
    /// changes, and from OnChangeChoose when a UI refresh is requested. Listeners should expect
    /// frequent calls that carry no payload.
    /// </summary>
    public System.Action ActionNotifyUpdateUI = null;
    /// <summary>
    /// Raised through CallActionNotifyCameraInfo with a CameraInfo supplied by a subclass; a null
    /// argument is passed on unchanged.
    /// </summary>
    public System.Action<CameraInfo> ActionNotifyCameraInfo = null;
    /// <summary>
    /// The base class does not invoke this itself; derived controllers raise it through
    /// CallActionAddHistory after they change data.
    /// </summary>
    public System.Action ActionAddHistory = null;
    /// <summary>
    /// Handed out by reference from GetDragRayObjs, so callers share this list and see any later
    /// changes to it. It can be null when nothing has assigned it.
    /// </summary>
    protected List<Transform> drag_ray_obj;

    /// <summary>
    /// First tracked pointer, either a touch finger or a mouse button. It is null between presses,
    /// and its presence alone is what CheckFirstTouch reports.
    /// </summary>
    protected TempTouch touch_first;
    /// <summary>
    /// Second tracked pointer. It survives only while exactly two touches are reported, so together
    /// with touch_first it marks a two-finger gesture.
    /// </summary>
    protected TempTouch touch_second;

    #region 可控制 函数群
    bool b_control_active { get; set; }
    /// <summary>
    /// Only stores the flag. Overrides can react to activation changes and call this base to keep
    /// the property in step.
    /// </summary>
    public virtual void SetControlActive(bool b) {
        this.b_control_active = b;
    }
    #endregion

    #region 优化
    /// <summary>
    /// 默认视角信息
    /// </summary>
    public CameraInfo default_camera_info { get; protected set; }
    /// <summary>
    /// 当前视角信息
    /// </summary>
    public CameraInfo curent_camera_info { get; protected set; }
    /// <summary>
    /// Returns a new CameraInfo with the six view fields copied, or null for null input. The stored
    /// current view is therefore a different object from the one the caller keeps editing.
    /// </summary>
    protected static CameraInfo CopyCameraInfo(CameraInfo camera_info) {
        if (camera_info == null) {
            return null;
        }
        CameraInfo last = new CameraInfo() {
            view_type = camera_info.view_type,
            orthographicSize = camera_info.orthographicSize,
            camera_pos = camera_info.camera_pos,
            camera_dir = camera_info.camera_dir,
            xRotation = camera_info.xRotation,
            yRotation = camera_info.yRotation,
        };
        return last;
    }
    /// <summary>
    /// A null argument is ignored and the previous current view is kept; otherwise the stored value
    /// is a fresh CameraInfo built by CopyCameraInfo, not the caller's instance.
    /// </summary>
    public virtual void SetCurentViewCameraInfo(CameraInfo camera_info) {
        if (camera_info == null) {
            return;
        }
        curent_camera_info = CopyCameraInfo(camera_info);
    }
    /// <summary>
    /// Empty in the base. default_camera_info has a protected setter, so only subclasses establish
    /// the default view here.
    /// </summary>
    public virtual void RefreshDefaultViewCameraInfo() {

    }
    /// <summary>
    /// Switches camera23D to orthographic projection with the given size, which is half the visible
    /// height in world units.
    /// </summary>
    protected static void ChangeCameraTypeOrthographic(Camera camera23D, float orthographicSize, Quaternion q) {
        // A negative near plane is allowed for orthographic cameras, so objects slightly behind
        // the camera position are still drawn. The resulting 2000-unit span also sets the ray
        // length used by CheckRayModelAttrModifier.
        camera23D.nearClipPlane = -1000;
        camera23D.farClipPlane = 1000f;
        camera23D.orthographic = true;
        camera23D.orthographicSize = orthographicSize;
        // Only the rotation is taken from q; the camera position is left unchanged.
        camera23D.transform.eulerAngles = q.eulerAngles;
        //分辨率改变时需要脚本重启 这样操作可以自动脚本执行
        camera23D.enabled = false;
        camera23D.enabled = true;
    }
    /// <summary>
    /// Switches to perspective with a narrow 0.01 to 400 clip range. Unlike the orthographic
    /// switch, rotation and position are not touched, so callers that need a new pose must set it
    /// separately.
    /// </summary>
    protected static void ChangeCameraTypePerspective(Camera camera23D, float fieldOfView) {
        camera23D.orthographic = false;
        camera23D.fieldOfView = fieldOfView;
        camera23D.nearClipPlane = 0.010f;
        camera23D.farClipPlane = 400.0f;
    }
    /// <summary>
    /// Moves point c along forward to the distance at which a perspective camera with this field of
    /// view sees the same half height as an orthographic camera of the given size: distance =
    /// orthographic / tan(fov / 2). Example: fov 60 gives tan 30° ≈ 0.577, so size 5 places the
    /// result about 8.66 units from c. forward is normalised first, so its length does not matter.
    /// </summary>
    protected static Vector3 GetCameraTargetPosChange(float fieldOfView, float orthographic, Vector3 c, Vector3 forward, float other_h) {
        other_h = 0;
        // Half the vertical field of view is converted from degrees to radians before the tangent
        // is taken. A field of view of 0 makes h zero and the distance infinite.
        float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180f);
        float target_center_to_camera_distance = orthographic / h + other_h;
        return c + forward.normalized * target_center_to_camera_distance;
    }
    /// <summary>
    /// Tweens the camera position with DOTween. OnComplete snaps to the exact target before running
    /// the callback, so the final pose does not depend on tween rounding. The callback runs only
    /// from OnComplete.
    /// </summary>
    protected void AnimationMove(System.Action callback, float time, Vector3 pos) {
        camera23D.transform.DOMove(pos, time).OnComplete(() => {
            camera23D.transform.position = pos;
            callback?.Invoke();
        });
    }
    /// <summary>
    /// Uses the same pattern for rotation: the Euler angles are reapplied exactly on completion,
    /// and then the callback runs.
    /// </summary>
    protected void AnimationRotate(System.Action callback, float time, Vector3 e) {
        camera23D.transform.DORotate(e, time).OnComplete(() => {
            camera23D.transform.eulerAngles = e;
            callback?.Invoke();
        });
    }
    /// <summary>
    /// Tweens orthographicSize, which has a visible effect only while the camera is orthographic.
    /// The size is set exactly on completion, before the callback.
    /// </summary>
    protected void AnimationOrthoSize(System.Action callback, float time, float size) {
        camera23D.DOOrthoSize(size, time).OnComplete(() => {
            camera23D.orthographicSize = size;
            callback?.Invoke();
        });
    }
    /// <summary>
    /// Empty view-refresh hooks for the 2D, 3D and MY views; subclasses fill them in.
    /// </summary>
    public virtual void RefreshView2D() {
    }
    public virtual void RefreshView3D() {
    }
    public virtual void RefreshViewMY() {
    }
    /// <summary>
    /// The base leaves both ref arguments unchanged, so callers get back whatever values they
    /// passed in.
    /// </summary>
    public virtual void GetCameraLastPosAndLookPointToMY(ref Vector2 player_pos, ref Vector2 lookat_point) {
    }
    #region 进到2D 3D 动画
    /// <summary>
    /// All seven base transitions ignore b_immediately and call the callback synchronously. Code
    /// that switches editor state around them, such as FunActionCmd_FuWei, therefore returns to its
    /// end state within the same call unless a subclass animates.
    /// </summary>
    public virtual void AnimationFuWei(System.Action callback, bool b_immediately) {
        //没有动画时调用的接口
        callback?.Invoke();
    }
    public virtual void Animation3DTo2D(System.Action callback, bool b_immediately) {
        //没有动画时调用的接口
        callback?.Invoke();
    }
    public virtual void AnimationMYTo2D(System.Action callback, bool b_immediately) {
        //没有动画时调用的接口
        callback?.Invoke();
    }
    public virtual void Animation2DTo3D(System.Action callback, bool b_immediately) {
        //没有动画时调用的接口
        callback?.Invoke();
    }
    public virtual void AnimationMYTo3D(System.Action callback, bool b_immediately) {
        //没有动画时调用的接口
        callback?.Invoke();
    }
    public virtual void Animation2DToMY(Vector2 player_pos, Vector2 lookat_point, System.Action callback, bool b_immediately) {
        //没有动画时调用的接口
        callback?.Invoke();
    }
    public virtual void Animation3DToMY(Vector2 player_pos, Vector2 lookat_point, System.Action callback, bool b_immediately) {
        //没有动画时调用的接口
        callback?.Invoke();
    }
    #endregion

    #region 通知
    /// <summary>
    /// The four Call wrappers use a null-conditional invoke, so subclasses can raise the events
    /// without checking for subscribers.
    /// </summary>
    protected void CallActionNotifyUpdateObserveUI(bool b, float f, Vector3 v) {
        ActionNotifyUpdateObserveUI?.Invoke(b, f, v);
    }
    protected void CallActionNotifyUpdateUI() {
        ActionNotifyUpdateUI?.Invoke();
    }
    protected void CallActionNotifyCameraInfo(CameraInfo info) {
        ActionNotifyCameraInfo?.Invoke(info);
    }
    protected void CallActionAddHistory() {
        ActionAddHistory?.Invoke();
    }
    #endregion

    #region  刷新

    /// <summary>
    /// Searches t and then each ancestor in turn, returning the nearest component of type T. It
    /// returns null when t is null or when the root is passed without a match. Example: for a mesh
    /// under Room under Layer, where only Layer carries T, the call recurses twice and returns
    /// Layer's component.
    /// </summary>
    public T GetFirstMngByParent<T>(Transform t) where T : MonoBehaviour {
        if (t == null) {
            return null;
        }
        T mng = t.GetComponent<T>();
        if (mng != null) {
            return mng;
        }
        if (t.parent == null) {
            return null;
        }
        return GetFirstMngByParent<T>(t.parent);
    }
    #region  相机
    /// <summary>
    /// Fixed default sky id; subclasses can override it to report another.
    /// </summary>
    public virtual long GetSkyID() {
        return 202724;
    }
    #endregion
    #endregion

    #region  检测选中

    /// <summary>
    /// 检测临时绘制和选中
    /// </summary>
    public void CheckLook() {
        // CheckLook is the public entry point. The actual check lives in the CheckObserve hook,
        // which is empty in the base.
        CheckObserve();
    }
    protected virtual void CheckObserve() {

    }

    #endregion
    #region 继承
    protected override void OnAwakeDo() {
        base.OnAwakeDo();

    }

    /// <summary>
    /// Clears all four callbacks so listeners are no longer invoked or kept alive by this
    /// component, then disposes the live recording data if there is any. The history snapshot list
    /// is not touched here.
    /// </summary>
    protected override void OnDestroyDo() {
        base.OnDestroyDo();
        ActionNotifyUpdateObserveUI = null;
        ActionNotifyUpdateUI = null;
        ActionNotifyCameraInfo = null;
        ActionAddHistory = null;
        if (recorddata != null) {
            recorddata.Destroy();
        }

    }

    protected override void OnUpdateDo() {
        base.OnUpdateDo();
    }

    protected override void OnLateUpdateDo() {
        base.OnLateUpdateDo();
    }

    protected override void OnPostRenderDo() {
        base.OnPostRenderDo();
    }
    #endregion



    #endregion
    #region 数据控制

    #region 状态切换通知
    /// <summary>
    /// Set only by Init through the private setter. Input gating, the top-bar state map and the
    /// recording helpers null-check it, but FunActionChangeData reads it directly.
    /// </summary>
    protected EditorControlMng controlmngbase {
        get;
        private set;
    }
    /// <summary>
    /// Must run before commands are dispatched. Overrides should call this base so that
    /// controlmngbase is set.
    /// </summary>
    public virtual void Init(EditorControlMng p) {
        controlmngbase = p;
    }

    public virtual void RefreshDrawObjs() {
    }
    #endregion

    #region 操作参数变量

    /// <summary>
    /// Flag for the sun and camera info panel. Every set raises ActionNotifyUpdateUI, even when the
    /// value does not change.
    /// </summary>
    public bool b_open_sun_camera_info {  get; protected set; }
    public void SetOpenSunCameraInfo(bool b) {
        b_open_sun_camera_info = b;
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Flips the current value through SetOpenSunCameraInfo, so the UI is notified on each toggle.
    /// </summary>
    public void ChangeOpenSunCameraInfo() {
        SetOpenSunCameraInfo(!b_open_sun_camera_info);
    }



    /// <summary>
    /// Follows the same pattern as the sun and camera flag, for the model light info panel.
    /// </summary>
    public bool b_open_model_light_info {  get; protected set; }
    public void SetOpenModelLightInfo(bool b) {
        b_open_model_light_info = b;
        CallActionNotifyUpdateUI();
    }
    public void ChangeOpenModelLightInfo() {
        SetOpenModelLightInfo(!b_open_model_light_info);
    }

    /// <summary>
    /// Main tab. SetTabType raises the UI notification only when the value actually changes.
    /// </summary>
    public EditorTabType tab_type { get; protected set; }
    //1 户型 选中主标签
    public void SetTabType(EditorTabType t) {
        // Returning early skips the UI notification when the same tab is selected again.
        if (tab_type == t) {
            return;
        }
        tab_type = t;
        CallActionNotifyUpdateUI();
    }
    public EditorTabType tab_type_other { get; protected set; }
    /// <summary>
    /// Toggles the secondary tab: setting the tab that is already set clears it to none, and any
    /// other value replaces it. Example: with e_search set, SetTabTypeOther(e_search) gives none,
    /// and a following SetTabTypeOther(e_AI) gives e_AI. The UI is notified in every case.
    /// </summary>
    public void SetTabTypeOther(EditorTabType t) {
        if (tab_type_other == t) {
            tab_type_other = EditorTabType.none;
        } else {
            tab_type_other = t;
        }
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Maps the main tab to its display title. none and any tab without a case return an empty
    /// string. The cut and polygon tabs of the plane set and the spell-plate set share the same
    /// titles.
    /// </summary>
    public string GetTitleByCurrentTab() {
        string title_page = "";
        switch (tab_type) {
            case EditorTabType.e_plane_cut:
                title_page = "切割"; break;
            case EditorTabType.e_plane_polygon:
                title_page = "图形"; break;
            case EditorTabType.e_plane_px:
                title_page = "平线"; break;
            case EditorTabType.e_plane_zaoxing:
                title_page = "造型"; break;
            case EditorTabType.e_plane_jigsaw:
                title_page = "拼砖"; break;
            case EditorTabType.e_house_3d_chengpin:
                title_page = "成品"; break;
            case EditorTabType.e_house_3d_dingzhi:
                title_page = "定制"; break;
            case EditorTabType.e_house_3d_yingzhuang:
                title_page = "硬装"; break;
            case EditorTabType.e_house_3d_dianqi:
                title_page = "电器"; break;
            case EditorTabType.e_house_3d_shipin:
                title_page = "饰品"; break;
            case EditorTabType.e_house_3d_wangpan:
                title_page = "网盘"; break;
            case EditorTabType.e_house_2d_wall:
                title_page = "墙体"; break;
            case EditorTabType.e_house_2d_door:
                title_page = "门"; break;
            case EditorTabType.e_house_2d_window:
                title_page = "窗"; break;
            case EditorTabType.e_house_2d_goujian:
                title_page = "构件"; break;
            case EditorTabType.e_house_2d_light:
                title_page = "灯具"; break;
            case EditorTabType.e_spell_plate_cut:
                title_page = "切割"; break;
            case EditorTabType.e_spell_plate_polygon:
                title_page = "图形"; break;
            case EditorTabType.e_spell_plate_component:
                title_page = "素材"; break;
            case EditorTabType.e_spell_plate_fillway:
                title_page = "参数格栅"; break;
            case EditorTabType.e_search:
                title_page = "搜索"; break;
            case EditorTabType.e_AI:
                title_page = "智能推荐"; break;
            case EditorTabType.none:
                break;
        }
        return title_page;
    }


    #endregion

    /// <summary>
    /// Returns the field itself, not a copy, and may return null.
    /// </summary>
    public List<Transform> GetDragRayObjs() {
        return drag_ray_obj;
    }
    #region 选中判断 加载选中判断
    /// <summary>
    /// Looks through target for the draw object that tracks the same source objects as old, judged
    /// by GeometryHelper.CheckContains on their GetPrtObjs lists. The first match receives old's
    /// temporary state through CopyTempState and is returned. A null or empty target, a null old,
    /// or no match yields null; null entries are skipped.
    /// </summary>
    protected T FindOldChoose<T>(List<T> target, GLDrawObj old)
        where T : GLDrawObj {
        if (target == null || target.Count == 0) {
            return null;
        }
        if (old == null) {
            return null;
        }
        //获取原始对象的追踪对象 对象追踪列表为null 证明是同一个对象
        List<object> list1 = old.GetPrtObjs();
        //对象追踪列表数量为0 可能会判断到所有对象
        T find = null;
        for (int i = 0; i < target.Count; i++) {
            T gody = target[i];
            if (gody == null) {
                continue;
            }
            List<object> list2 = gody.GetPrtObjs();
            if (GeometryHelper.CheckContains(list1, list2, true, true)) {
                // The state is copied before the loop ends, so the new object takes over old's
                // temporary state. Later entries are not examined, so the order of target decides
                // which candidate wins.
                gody.CopyTempState(old);
                find = gody;
                break;
            }
        }
        return find;
    }
    /// <summary>
    /// 检测选中状态
    /// </summary>
    /// <param name="b_init_ui"></param>
    public virtual void CheckChooseState(bool b_init_ui) {
    }

    /// <summary>
    /// 选中的墙体点
    /// </summary>
    protected void FindChooseByDataObj<T1, T2>(List<DBase> copys, List<T1> in_target, ref List<T2> out_target)
        where T1 : GLDrawObj
        where T2 : GLDrawObj {
        // Appends to out_target each element of in_target that is a T2 and whose
        // GetCDataObjsByData result appears in copys. Existing entries of out_target are kept, and
        // duplicates are not filtered. A null out_target is replaced by a new list, but a null
        // in_target or copys returns first and leaves out_target untouched, even when it is null.
        if (in_target == null) {
            return;
        }
        if (copys == null) {
            return;
        }
        if (out_target == null) {
            out_target = new List<T2>();
        }
        for (int i = 0; i < in_target.Count; i++) {
            // The as cast drops elements that are T1 but not T2, instead of throwing.
            T2 t2 = in_target[i] as T2;
            if (t2 != null) {
                var gld = t2.GetCDataObjsByData();
                if (gld != null && copys.Contains(gld)) {
                    out_target.Add(t2);
                }
            }
        }
    }
    #endregion
    #region 输入事件 响应方法
    #region 常规数据 检测和刷新
    /// <summary>
    /// 选中状态判断 再进行修改 
    /// 选择判断数量 之后 设置  GLDrawType  然后切换和控制UI
    /// </summary>
    protected void OnChangeChoose(bool b_init_ui) {
        // The subclass hook runs first, so the union state is settled before the UI refresh and
        // before AIMng hears about the change.
        OnChangeChooseTakeUnion();
        if (b_init_ui) {
            CallActionNotifyUpdateUI();
        }
        // AIMng is notified on every selection change, also when b_init_ui is false. The
        // null-conditional call skips it when no instance exists.
        AIMng.instance?.NotifiedOnChooseChange();
    }
    protected virtual void OnChangeChooseTakeUnion() { }

    #endregion

    #region 网络
    /// <summary>
    /// The base answer is false; subclasses return true when drawing a selection is allowed.
    /// </summary>
    public virtual bool CheckCanDrawChoose() {
        return false;
    }

    #endregion
    #endregion
    #endregion



    #region 手势
    /// <summary>
    /// Places the new pointer in the first free slot. When it joins an occupied slot, both are
    /// marked multi-touch only if Input.touchCount is exactly 2; otherwise touch_second is
    /// discarded. With both slots filled, a third pointer is ignored. Example: finger 0 then finger
    /// 1 gives two slots flagged multi-touch.
    /// </summary>
    void TouchDown(int touchid) {
        if (touch_first == null) {
            touch_first = new TempTouch(touchid);
            touch_first.UpdatePos();
            // This branch is reached when the first finger was lifted while the second stayed
            // down; the new pointer refills the first slot.
            if (touch_second != null) {
                // Input.touchCount counts touches only. A mouse press beside one finger therefore
                // sees a count of 1, and the mouse slot is dropped.
                if (Input.touchCount == 2) {
                    touch_first.MultiTouch();
                    touch_second.MultiTouch();
                } else {
                    touch_second = null;
                }
            }
        } else if (touch_second == null) {
            // The second slot follows the same two-pointer rule, so it survives only when exactly
            // two touches are active.
            touch_second = new TempTouch(touchid);
            touch_second.UpdatePos();
            if (touch_first != null) {
                if (Input.touchCount == 2) {
                    touch_first.MultiTouch();
                    touch_second.MultiTouch();
                } else {
                    touch_second = null;
                }
            }
        }
        // The UI is notified after every down, including an ignored third pointer, so
        // gesture-dependent UI can refresh.
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Only sets the dragged flag on the matching slot. Positions are refreshed by the FunAction
    /// drag entry points after their hooks run.
    /// </summary>
    void TouchDrag(int touchid) {
        if (touch_first != null && touch_first.touchid == touchid) {
            touch_first.Drag();
        } else if (touch_second != null && touch_second.touchid == touchid) {
            touch_second.Drag();
        }
    }
    /// <summary>
    /// Frees the slot that holds this pointer id. An unknown id changes nothing but still notifies
    /// the UI. Freeing the first slot leaves the second in place, so touch_second can exist without
    /// touch_first.
    /// </summary>
    void TouchUp(int touchid) {
        if (touch_first != null && touch_first.touchid == touchid) {
            touch_first = null;
        } else if (touch_second != null && touch_second.touchid == touchid) {
            touch_second = null;
        }
        CallActionNotifyUpdateUI();
    }
    protected enum SingePointType {
        touch, left_mouse, right_mouse
    }
    /// <summary>
    /// Per-pointer record holding the id, the position saved at the last UpdatePos, and whether the
    /// pointer has been dragged or has been part of a two-pointer gesture. Both flags only ever
    /// turn on.
    /// </summary>
    protected class TempTouch {
        public int touchid { get; private set; }
        /// <summary>
        /// Last saved screen position. Handlers read it before the entry point refreshes it, so
        /// GetTouchPosition() minus prvepos is the movement since the previous event.
        /// </summary>
        public Vector2 prvepos { get; private set; }
        public bool b_dragged { get; private set; }
        public bool b_multi_touch { get; private set; }
        /// <summary>
        /// Both flags start false; b_multi_touch keeps its default value.
        /// </summary>
        public TempTouch(int touchid) {
            this.touchid = touchid;
            b_dragged = false;
        }
        /// <summary>
        /// Finds the touch whose fingerId matches. Mouse pointer ids from the event system match no
        /// finger, so slots created by mouse presses report Input.mousePosition with z dropped.
        /// </summary>
        protected Vector2 GetTouchPosition(int pointerId) {
            for (int i = 0; i < Input.touchCount; i++) {
                if (Input.GetTouch(i).fingerId == pointerId) {
                    return Input.GetTouch(i).position;
                }
            }
            //没有找到相应的手指 按鼠标位置处理
            return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        public Vector2 GetTouchPosition() {
            return GetTouchPosition(touchid);
        }
        /// <summary>
        /// Called on creation and after each drag hook, which keeps prvepos one event behind the
        /// live position.
        /// </summary>
        public void UpdatePos() {
            prvepos = GetTouchPosition();
        }
        public void Drag() {
            b_dragged = true;
        }
        public void MultiTouch() {
            b_multi_touch = true;
        }
        /// <summary>
        /// True only for a press that never moved and never overlapped a second pointer, so up
        /// handlers can treat it as a tap.
        /// </summary>
        public bool CheckChoose() {
            return !b_dragged && !b_multi_touch;
        }
    }
    #endregion

    #region 优化手势判断

    /// <summary>
    /// 获取 本次触点位置
    /// </summary>
    /// <returns></returns>
    public Vector2? GetTouchFirstPos() {
        // Returns the live position, not prvepos, or null when no first pointer is held.
        if (touch_first == null) {
            return null;
        }
        return touch_first.GetTouchPosition();
    }
    public Vector2? GetTouchSecond() {
        if (touch_second == null) {
            return null;
        }
        return touch_second.GetTouchPosition();
    }
    public bool CheckFirstTouch() {
        if (touch_first == null) {
            return false;
        }
        return true;
    }
    public bool CheckSecondTouch() {
        if (touch_second == null) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// True when both slots are filled. CheckShowUI_Top_CtrlGroup uses this to hide the top bar
    /// during two-finger gestures.
    /// </summary>
    public bool CheckTwoTouch() {
        return (CheckFirstTouch() && CheckSecondTouch());
    }
    /// <summary>
    /// Input reaches the hooks only while the manager is in the free or load state. Any other
    /// state, such as animation during FunActionCmd_FuWei, blocks input, and so does a missing
    /// manager.
    /// </summary>
    protected bool CheckResponseInput() {
        if (controlmngbase == null) {
            return false;
        }
        if (controlmngbase.state == EditorState.free) {
            return true;
        } else if (controlmngbase.state == EditorState.load) {
            return true;
        }
        return false;
    }

    #endregion

    #region 输入事件 响应方法
    #region  响应主角输入
    /// <summary>
    /// Pointer tracking happens before the state check, so the slots stay consistent even while
    /// input is blocked. The down hook fires only when, after tracking, the first slot is held and
    /// the second is empty.
    /// </summary>
    public void FunActionTouchDown(PointerEventData eventData, List<int> touch_ids) {
        TouchDown(eventData.pointerId);
        if (!CheckResponseInput()) {
            return;
        }
        if (CheckFirstTouch()) {
            if (CheckSecondTouch() == false) {
                OnFirstTouchPointerDown(touch_ids);
            }
        }
    }

    /// <summary>
    /// The single-pointer drag hook runs when only the first slot is held, and the two-pointer hook
    /// when both are. Positions are refreshed after the hook so it can compare against prvepos.
    /// With only the second slot held, nothing is reported.
    /// </summary>
    public void FunActionTouchDrag(PointerEventData eventData, List<int> touch_ids) {
        TouchDrag(eventData.pointerId);
        if (!CheckResponseInput()) {
            return;
        }
        bool first = CheckFirstTouch();
        bool second = CheckSecondTouch();
        if (first && second == false) {
            OnFirstTouchPointerDrag(touch_ids);
            if (touch_first != null) {
                touch_first.UpdatePos();
            }
        } else if (first && second) {
            OnDoubleTouchDrag(touch_ids);
            if (touch_first != null) {
                touch_first.UpdatePos();
            }
            if (touch_second != null) {
                touch_second.UpdatePos();
            }
        }
    }
    /// <summary>
    /// The up hook runs before the slot is freed, so it can still query touch_first, for example
    /// through CheckChoose. Releasing the second pointer reaches no hook.
    /// </summary>
    public void FunActionTouchUp(PointerEventData eventData, List<int> touch_ids) {
        if (touch_first != null && touch_first.touchid == eventData.pointerId) {
            if (CheckResponseInput()) {
                OnFirstTouchPointerUp(touch_ids);
            }
        } else if (touch_second != null && touch_second.touchid == eventData.pointerId) {
            CheckResponseInput();
        }
        // Tracking is cleared even when input is blocked, so a release during an animation does
        // not leave a stuck slot.
        TouchUp(eventData.pointerId);
    }

    /// <summary>
    /// Mouse presses share the touch slots. With no other pointer held, the left button becomes
    /// touch_first and reports the mouse position. Unlike the touch entry, the hook fires whenever
    /// input is answered, regardless of which slots are filled.
    /// </summary>
    public void FunActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids) {
        TouchDown(eventData.pointerId);
        if (CheckResponseInput()) {
            OnMouseLeftPointerDown(touch_ids);
        }
    }

    /// <summary>
    /// TouchDrag is not called here, so the slot's dragged flag stays false during mouse drags.
    /// touch_first is still refreshed after the hook so delta computations work.
    /// </summary>
    public void FunActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids) {
        if (CheckResponseInput()) {
            OnMouseLeftPointerDrag(touch_ids);
            if (touch_first != null) {
                touch_first.UpdatePos();
            }
        }
    }
    /// <summary>
    /// The hook runs first and the slot is freed afterwards, mirroring the touch release.
    /// </summary>
    public void FunActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids) {
        if (CheckResponseInput()) {
            OnMouseLeftPointerUp(touch_ids);
        }
        TouchUp(eventData.pointerId);
    }

    public void FunActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids) {
        CheckResponseInput();
    }
    public void FunActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids) {
        CheckResponseInput();
    }
    public void FunActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids) {
        CheckResponseInput();
    }

    /// <summary>
    /// The right button follows the same pattern as the left: tracking first, then the hook when
    /// input is answered. Its drag also refreshes touch_first.
    /// </summary>
    public void FunActionMouseRightDown(PointerEventData eventData, List<int> touch_ids) {
        TouchDown(eventData.pointerId);
        if (CheckResponseInput()) {
            OnMouseRightPointerDown(touch_ids);
        }
    }

    public void FunActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids) {
        if (CheckResponseInput()) {
            OnMouseRightPointerDrag(touch_ids);
            if (touch_first != null) {
                touch_first.UpdatePos();
            }
        }
    }
    public void FunActionMouseRightUp(PointerEventData eventData, List<int> touch_ids) {
        if (CheckResponseInput()) {
            OnMouseRightPointerUp(touch_ids);
        }
        TouchUp(eventData.pointerId);
    }

    /// <summary>
    /// Scroll and click create no slot; they are forwarded only while input is answered.
    /// </summary>
    public void FunActionScroll(PointerEventData eventData) {
        if (CheckResponseInput()) {
            OnScroll(eventData);
        }
    }
    public void FunActionClick() {
        if (CheckResponseInput()) {
            OnClick();
        }
    }

    #endregion

    /// <summary>
    /// Keyboard hooks are public and not gated by CheckResponseInput. An override must check the
    /// editor state itself if it should ignore keys while the editor is busy.
    /// </summary>
    public virtual void FunActionInputKey_A_or_LeftArrow() { }
    public virtual void FunActionInputKey_D_or_RightArrow() { }
    public virtual void FunActionInputKey_W_or_UpArrow() { }
    public virtual void FunActionInputKey_S_or_DownArrow() { }
    public virtual void FunActionInputKey_Q() { }
    public virtual void FunActionInputKey_E() { }
    public virtual void FunActionInputKey_Z() { }
    public virtual void FunActionInputKey_C() { }
    public virtual void FunActionInputKeyDown_Space() { }

    #region 原始输入接口
    /// <summary>
    /// Raw input hooks, called by the FunAction entry points only after CheckResponseInput has
    /// passed.
    /// </summary>
    protected virtual void OnFirstTouchPointerDown(List<int> touch_ids) { }
    protected virtual void OnFirstTouchPointerDrag(List<int> touch_ids) { }
    protected virtual void OnFirstTouchPointerUp(List<int> touch_ids) { }
    protected virtual void OnMouseLeftPointerDown(List<int> touch_ids) { }
    protected virtual void OnMouseLeftPointerDrag(List<int> touch_ids) { }
    protected virtual void OnMouseLeftPointerUp(List<int> touch_ids) { }
    protected virtual void OnMouseRightPointerDown(List<int> touch_ids) { }
    protected virtual void OnMouseRightPointerDrag(List<int> touch_ids) { }
    protected virtual void OnMouseRightPointerUp(List<int> touch_ids) { }
    protected virtual void OnClick() { }
    protected virtual void OnScroll(PointerEventData eventData) { }
    protected virtual void OnDoubleTouchDrag(List<int> touch_ids) { }

    #endregion
    #endregion


    /// <summary>
    /// Parses s into last and, when bounds are given, clamps it into [min, max], returning true. A
    /// string that does not parse returns false, and int.TryParse leaves last as 0. Example: min 1,
    /// max 100 and "250" gives last 100 and true; "abc" gives last 0 and false.
    /// </summary>
    protected static bool StringToInt(string s, int? min, int? max, ref int last) {
        //去除空格
        StringHelper.SubString(ref s, 5);
        if (int.TryParse(s, out last) == false) {
            return false;
        }
        // The bounds are applied one after the other. If min exceeds max, the result ends at max.
        if (min != null && last < min.Value) {
            last = min.Value;
        }
        if (max != null && last > max.Value) {
            last = max.Value;
        }
        return true;
    }
    /// <summary>
    /// 统一方法
    /// 各个方法中加代码
    /// </summary>
    /// <param name="t"></param>
    /// <param name="pars"></param>
    public void FunActionChangeData(EditorActionType t, List<object> pars) {
        // editor_editor_type e_liulan turns editing commands off. controlmngbase is read without a
        // null check, so Init must have run before any command arrives.
        bool b_edit_state = (controlmngbase.editor_editor_type != EditorEditorType.e_liulan);
        switch (t) {
            case EditorActionType.e_chexiao: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_CheXiao(pars);
                    break;
                }
            case EditorActionType.e_huanyuan: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_HuanYuan(pars);
                    break;
                }
            // Runs in e_liulan mode as well. The cases without the edit gate are e_jietu, e_fuwei,
            // e_quality, e_show_biaochi_bool, e_animation_bool, e_opendoor_bool, e_show_bool,
            // e_alone_bool, e_model_light_bool, e_common_click_player_icon, the three component
            // click and drag cases, ActionCommonJGGChangeMagin, the four label cases and
            // e_house_model_buer. Every other case breaks out when editing is off.
            case EditorActionType.e_jietu: {
                    FunActionCmd_JieTu(pars);
                    break;
                }
            case EditorActionType.e_fuwei: {
                    FunActionCmd_FuWei(pars);
                    break;
                }
            case EditorActionType.e_new: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_New(pars);
                    break;
                }
            case EditorActionType.e_clear: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Clear(pars);
                    break;
                }
            case EditorActionType.e_mirror_x: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_MirrorX(pars);
                    break;
                }
            case EditorActionType.e_mirror_y: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_MirrorY(pars);
                    break;
                }
            case EditorActionType.e_kuangxuan: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_KuangXuan(pars);
                    break;
                }
            case EditorActionType.e_cancel: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Cancel(pars);
                    break;
                }
            case EditorActionType.e_belong: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Belong(pars);
                    break;
                }
            case EditorActionType.e_tiqu: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_TiQu(pars);
                    break;
                }
            case EditorActionType.e_tongkuan: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_TongKuan(pars);
                    break;
                }
            case EditorActionType.e_uvfill: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_FillUV(pars);
                    break;
                }
            case EditorActionType.e_un_uvfill: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_UnFillUV(pars);
                    break;
                }
            case EditorActionType.e_choose_all: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_AllChoose(pars);
                    break;
                }
            case EditorActionType.e_choose_other: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_OtherChoose(pars);
                    break;
                }
            case EditorActionType.e_fill_lie: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_LieFill(pars);
                    break;
                }
            case EditorActionType.e_fill_hang: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_HangFill(pars);
                    break;
                }
            case EditorActionType.e_union: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Union(pars);
                    break;
                }
            case EditorActionType.e_split: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Split(pars);
                    break;
                }
            case EditorActionType.e_junfen_shuiping: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_JunFenH(pars);
                    break;
                }
            case EditorActionType.e_junfen_chuizhi: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_JunFenV(pars);
                    break;
                }
            case EditorActionType.e_delete: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Delete(pars);
                    break;
                }
            case EditorActionType.e_rotate: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Rotate(pars);
                    break;
                }
            case EditorActionType.e_copy: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Copy(pars);
                    break;
                }
            case EditorActionType.e_quality: {
                    FunActionCmd_Quality(pars);
                    break;
                }
            case EditorActionType.e_set: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Set(pars);
                    break;
                }
            case EditorActionType.e_render: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Render(pars);
                    break;
                }
            case EditorActionType.e_ditu: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_DiTu(pars);
                    break;
                }
            case EditorActionType.e_editor: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Editor(pars);
                    break;
                }
            case EditorActionType.e_juzhong: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_JuZhong(pars);
                    break;
                }
            case EditorActionType.e_daduan: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_DaDuan(pars);
                    break;
                }
            case EditorActionType.e_change_forward: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_CaoXiang(pars);
                    break;
                }
            case EditorActionType.e_group: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Group(pars);
                    break;
                }
            case EditorActionType.e_ungroup: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_UnGroup(pars);
                    break;
                }
            case EditorActionType.e_savegroup: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SaveGroup(pars);
                    break;
                }
            case EditorActionType.e_cli_union: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_CliUnion(pars);
                    break;
                }
            case EditorActionType.e_cli_intersection: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_CliIntersection(pars);
                    break;
                }
            case EditorActionType.e_cli_difference: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_CliDifference(pars);
                    break;
                }
            case EditorActionType.e_un_cli: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_UnCli(pars);
                    break;
                }
            case EditorActionType.e_texie: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_TeXie(pars);
                    break;
                }
            case EditorActionType.e_record: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Record(pars);
                    break;
                }
            case EditorActionType.e_alignment_gap: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_AlignmeshtGap(pars);
                    break;
                }
            case EditorActionType.e_show_biaochi_bool: {
                    FunActionCmd_ShowLable(pars);
                    break;
                }
            // Unlike the ungated label toggle just above, showing points requires editing to be
            // allowed.
            case EditorActionType.e_show_point_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_ShowPoint(pars);
                    break;
                }
            case EditorActionType.e_animation_bool: {
                    FunActionCmd_Animation(pars);
                    break;
                }
            case EditorActionType.e_opendoor_bool: {
                    FunActionCmd_OpenDoor(pars);
                    break;
                }
            case EditorActionType.e_show_bool: {
                    FunActionCmd_Show(pars);
                    break;
                }
            case EditorActionType.e_alone_bool: {
                    FunActionCmd_Alone(pars);
                    break;
                }
            case EditorActionType.e_model_light_bool: {
                    FunActionCmd_ModelLight(pars);
                    break;
                }
            case EditorActionType.e_common_click_player_icon: {
                    FunActionCmd_Common_ClickIcon(pars);
                    break;
                }
            case EditorActionType.e_common_change_line_type_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeLineType(pars);
                    break;
                }
            case EditorActionType.e_common_change_closeline_length_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCloseLineLength(pars);
                    break;
                }
            case EditorActionType.e_common_change_closeline_width_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCloseLineWidth(pars);
                    break;
                }
            case EditorActionType.e_common_change_closeline_angle_string_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCloseLineAngle(pars);
                    break;
                }
            case EditorActionType.e_common_change_closeline_jx_o_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCloseLineJXO(pars);
                    break;
                }
            case EditorActionType.e_common_change_closeline_jx_zdbx_num_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCloseLineNumJXZDBX(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_cut_line: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickCutLine(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_cut_rect: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickCutRect(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_cut_zdbx: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickCutZDBX(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_cut_offset: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickCutOffset(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_cut_pianyi: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickCutPianYi(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_cut_h: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickCutH(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_cut_v: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickCutV(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_L: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickDrawStateL(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_ao: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickDrawStateAO(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_tu: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickDrawStateTU(pars);
                    break;
                }
            case EditorActionType.e_common_click_drawstate_sjx: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickDrawStateSJX(pars);
                    break;
                }
            case EditorActionType.e_common_click_tex_scanning: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickTexScanning(pars);
                    break;
                }
            case EditorActionType.e_common_click_polygon_rect_cut: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickPolygonRectCut(pars);
                    break;
                }
            case EditorActionType.e_common_click_polygon_ellipse_cut: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickPolygonEllipseCut(pars);
                    break;
                }
            case EditorActionType.e_common_click_polygon_wjx_cut: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickPolygonWJXCut(pars);
                    break;
                }
            case EditorActionType.e_common_click_line_px: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickLinePX(pars);
                    break;
                }
            case EditorActionType.e_common_click_polygon_rect_px: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickPolygonRectPX(pars);
                    break;
                }
            case EditorActionType.e_common_click_polygon_ellipse_px: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickPolygonEllipsePX(pars);
                    break;
                }
            case EditorActionType.e_common_click_polygon_wjx_px: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ClickPolygonWJXPX(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_type_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingType(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_arc_r_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingArcR(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_arc_num_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingArcNum(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_unarc_r_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingUnArcR(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_unarc_num_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingUnArcNum(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_cut_pl_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingCutPL(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_cut_nl_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingCutNL(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_orthogonal_pl_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingOrthogonalPL(pars);
                    break;
                }
            case EditorActionType.e_common_change_cham_orthogonal_nl_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeChamferingOrthogonalNL(pars);
                    break;
                }
            #region  自定义灯光面
            case EditorActionType.e_common_customlight_area_change_color_color_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightPlaneColor(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_area_change_intensity_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightPlaneIntensity(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_area_change_range_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightPlaneRange(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_area_change_color_int_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightPlane(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_area_state_bool_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightPlaneState(pars);
                    break;
                }
            #endregion
            #region  自定义灯光带
            case EditorActionType.e_common_customlight_ldd_change_color_color_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightLDDColor(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_ldd_change_intensity_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightLDDIntensity(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_ldd_change_range_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightLDDRange(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_ldd_change_color_int_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightLDD(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_ldd_state_bool_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightLDDState(pars);
                    break;
                }
            #endregion
            #region  自定义灯光 光带
            case EditorActionType.e_common_customlight_gt_change_color_color_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightEdgeBarColor(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_gt_change_intensity_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_gt_change_range_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightEdgeBarRange(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_gt_change_color_int_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightEdgeBar(pars);
                    break;
                }
            case EditorActionType.e_common_customlight_gt_state_bool_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCustomLightEdgeBarState(pars);
                    break;
                }
            #endregion
            case EditorActionType.e_house_begindrag_dwgj_icon_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_BeginDragIconDWGJ(pars);
                    break;
                }
            case EditorActionType.e_house_drag_dwgj_icon_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DragIconDWGJ(pars);
                    break;
                }
            case EditorActionType.e_house_enddrag_dwgj_icon_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_EndDragIconDWGJ(pars);
                    break;
                }
            case EditorActionType.e_house_click_dwgj_icon_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ClickIconDWGJ(pars);
                    break;
                }
            case EditorActionType.e_house_begindrag_model_icon_long: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_BeginDragIconModel(pars);
                    break;
                }
            case EditorActionType.e_house_drag_model_icon_long: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DragIconModel(pars);
                    break;
                }
            case EditorActionType.e_house_enddrag_model_icon_long: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_EndDragIconModel(pars);
                    break;
                }
            case EditorActionType.e_house_click_model_icon_long: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ClickIconModel(pars);
                    break;
                }
            case EditorActionType.e_house_wall_wallthickness_up_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeWallThicknessUp(pars);
                    break;
                }
            case EditorActionType.e_house_wall_wallthickness_down_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeWallThicknessDown(pars);
                    break;
                }
            case EditorActionType.e_house_wall_walltype_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeWallType(pars);
                    break;
                }
            case EditorActionType.e_house_room_name_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeRoomName(pars);
                    break;
                }
            case EditorActionType.e_house_room_type_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeRoomType(pars);
                    break;
                }
            case EditorActionType.e_common_yjxhave_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeYJXHave(pars);
                    break;
                }
            case EditorActionType.e_common_tjxhave_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeTJXHave(pars);
                    break;
                }
            case EditorActionType.e_common_yangjxhave_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeYangJXHave(pars);
                    break;
                }
            case EditorActionType.e_common_yjx_width_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeYJXWidth(pars);
                    break;
                }
            case EditorActionType.e_common_yjx_height_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeYJXHeight(pars);
                    break;
                }
            case EditorActionType.e_common_tjx_width_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeTJXWidth(pars);
                    break;
                }
            case EditorActionType.e_common_tjx_height_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeTJXHeight(pars);
                    break;
                }
            case EditorActionType.e_common_yangjx_width_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeYangJXWidth(pars);
                    break;
                }
            case EditorActionType.e_common_yangjx_height_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeYangJXHeight(pars);
                    break;
                }
            case EditorActionType.e_house_pc_lockupdown_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangePCLockUpDown(pars);
                    break;
                }
            case EditorActionType.e_house_pc_height_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangePCHeight(pars);
                    break;
                }
            case EditorActionType.e_house_pc_startheight_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangePCStartHeight(pars);
                    break;
                }
            case EditorActionType.e_house_straightprism_height_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeStraightPrismHeight(pars);
                    break;
                }
            case EditorActionType.e_house_straightprism_startheight_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeStraightPrismStartHeight(pars);
                    break;
                }
            case EditorActionType.e_house_straightprism_length_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeStraightPrismLength(pars);
                    break;
                }
            case EditorActionType.e_house_straightprism_width_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeStraightPrismWidth(pars);
                    break;
                }
            case EditorActionType.e_house_straightprism_lockleftright_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeStraightPrismAnchorLeftRight(pars);
                    break;
                }
            case EditorActionType.e_house_straightprism_lockforwardback_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeStraightPrismAnchorForwardBack(pars);
                    break;
                }
            case EditorActionType.e_house_straightprism_cut_not: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeStraightPrismCut(pars);
                    break;
                }
            case EditorActionType.ActionOnChangeStraightprismAngle_float_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_OnChangeStraightPrismAngle(pars);
                    break;
                }

            case EditorActionType.e_spellplate_area_fillway_parameter_string_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeAreaParameter(pars);
                    break;
                }
            case EditorActionType.e_spellplate_area_fillway_rotate_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeAreaWayRotate(pars);
                    break;
                }
            case EditorActionType.e_spellplate_area_use_pingban_not: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeAreaWayUsePingBan(pars);
                    break;
                }
            case EditorActionType.e_spellplate_area_allthick_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeAreaAllThick(pars);
                    break;
                }
            case EditorActionType.e_spellplate_area_isdoor_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeAreaIsDoor(pars);
                    break;
                }
            case EditorActionType.e_spellplate_area_opendoor_type_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeOpenDoorType(pars);
                    break;
                }
            case EditorActionType.e_common_gt_type_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeGTType(pars);
                    break;
                }
            case EditorActionType.e_common_gt_height_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeGTHeight(pars);
                    break;
                }
            case EditorActionType.e_common_gt_width_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeGTWidth(pars);
                    break;
                }
            case EditorActionType.e_common_change_config_offset_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ConfigOffset(pars);
                    break;
                }
            case EditorActionType.e_common_change_config_pianyi_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ConfigPianYi(pars);
                    break;
                }
            case EditorActionType.e_common_change_config_zdbx_num_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ConfigNumZDBX(pars);
                    break;
                }
            case EditorActionType.e_common_change_config_layerhigh_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ConfigLayerHigh(pars);
                    break;
                }
            case EditorActionType.e_common_change_config_wall_thickness_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ConfigWallThickness(pars);
                    break;
                }
            case EditorActionType.e_common_change_cut_area_size_h_string_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCutAreaSizeH(pars);
                    break;
                }
            case EditorActionType.e_common_change_cut_area_size_v_string_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeCutAreaSizeV(pars);
                    break;
                }
            case EditorActionType.e_spellplate_change_sag_forward_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeSagForward(pars);
                    break;
                }
            case EditorActionType.e_spellplate_change_sag_back_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeSagBack(pars);
                    break;
                }
            case EditorActionType.e_spellplate_change_fill_model_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_SpellPlate_ChangeFillType(pars);
                    break;
                }
            case EditorActionType.ActionDWLockUpDown: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWLockUpDown(pars);
                    break;
                }
            case EditorActionType.ActionDWLockStartEnd: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWLockStartEnd(pars);
                    break;
                }
            case EditorActionType.ActionDWChangeHeight: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWChangeHeight(pars);
                    break;
                }
            case EditorActionType.ActionDWChangeWidth: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWChangeWidth(pars);
                    break;
                }
            case EditorActionType.ActionDWChangeLDG: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWChangeLDG(pars);
                    break;
                }
            case EditorActionType.ActionDWChangeGXH: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWChangeGXH(pars);
                    break;
                }
            case EditorActionType.ActionDWChangeMenMeiQianH: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWChangeMenMeiQianH(pars);
                    break;
                }
            case EditorActionType.ActionDWChangeMenMeiHouH: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWChangeMenMeiHouH(pars);
                    break;
                }
            case EditorActionType.ActionDWChangeMenLockPos: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DWChangeMenLockPos(pars);
                    break;
                }
            case EditorActionType.ActionModelChangeWidth: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ModelChangeWidth(pars);
                    break;
                }
            case EditorActionType.ActionModelChangeHeight: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ModelChangeHeight(pars);
                    break;
                }
            case EditorActionType.ActionModelChangeThick: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ModelChangeThick(pars);
                    break;
                }
            case EditorActionType.ActionModelLockLeftRight: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ModelLockLeftRight(pars);
                    break;
                }
            case EditorActionType.ActionModelLockUpDown: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ModelLockUpDown(pars);
                    break;
                }
            case EditorActionType.ActionModelLockQianHou: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ModelLockQianHou(pars);
                    break;
                }
            case EditorActionType.ActionModelChangeSameProportion: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ModelChangeSameProportion(pars);
                    break;
                }
            case EditorActionType.ActionOnChangeModelStruct: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeModelStruct(pars);
                    break;
                }
            case EditorActionType.ActionOnChangeModelLight: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeModelLight(pars);
                    break;
                }
            case EditorActionType.ActionOnChangeModelAngle_int_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeModelAngle(pars);
                    break;
                }
            case EditorActionType.ActionAutoLightChange: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_AutoLightChange(pars);
                    break;
                }

            case EditorActionType.ActionClickRotateUV: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ClickRotateUV(pars);
                    break;
                }
            case EditorActionType.ActionDragEndRotateUV: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DragEndRotateUV(pars);
                    break;
                }
            case EditorActionType.ActionDragRotateUV: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DragRotateUV(pars);
                    break;
                }

            case EditorActionType.ActionClickZoomUV: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ClickZoomUV(pars);
                    break;
                }
            case EditorActionType.ActionDragEndZoomUV: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DragEndZoomUV(pars);
                    break;
                }
            case EditorActionType.ActionDragZoomUV: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DragZoomUV(pars);
                    break;
                }
            case EditorActionType.ActionClick_PSB_FGB: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_Click_PSB_FGB(pars);
                    break;
                }
            case EditorActionType.ActionDragEnd_PSB_FGB: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_DragEnd_PSB_FGB(pars);
                    break;
                }
            case EditorActionType.ActionDrag_PSB_FGB: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_Drag_PSB_FGB(pars);
                    break;
                }
            // The component cases skip the edit gate. Their wrappers check the parameter count
            // before unpacking.
            case EditorActionType.e_common_click_component: {
                    FunActionCmd_Common_ClickComponent(pars);
                    break;
                }
            case EditorActionType.e_common_drag_end_component: {
                    FunActionCmd_Common_DragEndComponent(pars);
                    break;
                }
            case EditorActionType.e_common_drag_component: {
                    FunActionCmd_Common_DragComponent(pars);
                    break;
                }
            case EditorActionType.ActionUpdateCameraTran_v3_ro: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_RecordUpdateCameraTran(pars);
                    break;
                }
            case EditorActionType.ActionChangeSkyID: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ChangeSkyID(pars);
                    break;
                }
            case EditorActionType.e_plane_change_area_offset_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Plane_ChangeOffset(pars);
                    break;
                }
            case EditorActionType.e_plane_change_jigsaw_par_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Plane_ChangeJigsawPar(pars);
                    break;
                }
            case EditorActionType.e_plane_change_px_width_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Plane_ChangePXWidth(pars);
                    break;
                }
            case EditorActionType.e_plane_change_px_height_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Plane_ChangePXHeight(pars);
                    break;
                }
            case EditorActionType.e_plane_change_px_pos_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Plane_ChangePXPos(pars);
                    break;
                }
            case EditorActionType.e_plane_change_px_reverse_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Plane_ChangePXReverse(pars);
                    break;
                }
            case EditorActionType.e_common_zhenlieitem_change_hide_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeZhenLieItemHide(pars);
                    break;
                }
            case EditorActionType.e_common_zhenlieitem_change_posx_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeZhenLieItemPosX(pars);
                    break;
                }
            case EditorActionType.e_common_zhenlieitem_change_posy_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeZhenLieItemPosY(pars);
                    break;
                }
            case EditorActionType.e_common_zhenlieitem_change_angle_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeZhenLieItemAngle(pars);
                    break;
                }
            case EditorActionType.e_common_zhenlieitem_change_zoom_string: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeZhenLieItemZoom(pars);
                    break;
                }
            case EditorActionType.e_common_zhenlie_change_int_string_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeZhenLie(pars);
                    break;
                }
            case EditorActionType.e_common_zhenlie_change_cancel_or_close: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangeZhenLieCancelOrClose(pars);
                    break;
                }
            case EditorActionType.e_plane_lieline_between_width: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Plane_ChangeLieLineBetweenWidth(pars);
                    break;
                }
            case EditorActionType.e_plane_hangeline_between_height: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Plane_ChangeHangLineBetweenHeight(pars);
                    break;
                }
            case EditorActionType.e_common_changed_model: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Common_ChangedModel(pars);
                    break;
                }
            case EditorActionType.e_house_show_outwall_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ShowOutWall(pars);
                    break;
                }
            case EditorActionType.e_house_show_dzg_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ShowDZG(pars);
                    break;
                }
            case EditorActionType.e_house_show_dwpc_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ShowDWPC(pars);
                    break;
                }
            case EditorActionType.e_house_show_model_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ShowModel(pars);
                    break;
                }
            case EditorActionType.e_house_show_all_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_House_ShowAll(pars);
                    break;
                }
            case EditorActionType.ActionCommonJGGChangeMagin: {
                    FunActionCmd_Common_ChangeJggMagin(pars);
                    break;
                }
            case EditorActionType.e_common_click_lable_level_change: {
                    FunActionCmd_Common_ClickLableLevelChange(pars);
                    break;
                }
            case EditorActionType.e_common_click_lable_size_sub: {
                    FunActionCmd_Common_ClickLableSizeSub(pars);
                    break;
                }
            case EditorActionType.e_common_click_lable_size_add: {
                    FunActionCmd_Common_ClickLableSizeAdd(pars);
                    break;
                }
            case EditorActionType.e_common_click_lable_color_change: {
                    FunActionCmd_Common_ClickLableColorChange(pars);
                    break;
                }
            case EditorActionType.e_house_model_buer: {
                    FunActionCmd_House_ClickModelBuer(pars);
                    break;
                }
            #region  拼板
            #region  拼板外边沿
            case EditorActionType.e_board_fill_type_int: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Board_ChangeFillType(pars);
                    break;
                }
            case EditorActionType.e_board_offset_fill_describe_par_string_data_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Board_ChangeFillPars(pars);
                    break;
                }
            case EditorActionType.e_board_line_open_describe_par_string_data_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Board_ChangeLineOpenPars(pars);
                    break;
                }
            case EditorActionType.e_board_line_close_describe_par_string_data_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Board_ChangeLineClosePars(pars);
                    break;
                }
            case EditorActionType.e_board_cham_describe_par_string_data_bool: {
                    if (!b_edit_state) {
                        break;
                    }
                    FunActionCmd_Board_ChangeChamPars(pars);
                    break;
                }
            #endregion
            #endregion
        }
    }

    /// <summary>
    /// Undo, redo and screenshot go straight to the manager and ignore pars; nothing happens
    /// without a manager.
    /// </summary>
    protected void FunActionCmd_CheXiao(List<object> pars) {
        controlmngbase?.FunActionCmd_CheXiao();
    }
    protected void FunActionCmd_HuanYuan(List<object> pars) {
        controlmngbase?.FunActionCmd_HuanYuan();
    }
    protected void FunActionCmd_JieTu(List<object> pars) {
        controlmngbase?.FunActionCmd_JieTu();
    }
    /// <summary>
    /// Puts the manager into the animation state, which makes CheckResponseInput refuse input, and
    /// returns it to free in the completion callback. With the base AnimationFuWei the callback
    /// runs at once. With an animated override, input stays blocked until the animation finishes.
    /// </summary>
    protected void FunActionCmd_FuWei(List<object> pars) {
        controlmngbase?.SetEditorState(EditorState.animation);
        this.AnimationFuWei(new System.Action(() => {
            controlmngbase?.SetEditorState(EditorState.free);
        }), false);
    }
    /// <summary>
    /// Empty hooks for the remaining commands. Each receives pars exactly as passed to
    /// FunActionChangeData and must validate it itself.
    /// </summary>
    protected virtual void FunActionCmd_New(List<object> pars) {
    }
    protected virtual void FunActionCmd_Clear(List<object> pars) {
    }
    protected virtual void FunActionCmd_MirrorX(List<object> pars) {
    }
    protected virtual void FunActionCmd_MirrorY(List<object> pars) {
    }
    protected virtual void FunActionCmd_KuangXuan(List<object> pars) {
    }
    protected virtual void FunActionCmd_Cancel(List<object> pars) {
    }
    protected virtual void FunActionCmd_Belong(List<object> pars) {
    }
    protected virtual void FunActionCmd_TiQu(List<object> pars) {
    }
    protected virtual void FunActionCmd_TongKuan(List<object> pars) {
    }
    protected virtual void FunActionCmd_FillUV(List<object> pars) {
    }
    protected virtual void FunActionCmd_UnFillUV(List<object> pars) {
    }
    protected virtual void FunActionCmd_AllChoose(List<object> pars) {
    }
    protected virtual void FunActionCmd_OtherChoose(List<object> pars) {
    }
    protected virtual void FunActionCmd_LieFill(List<object> pars) {
    }
    protected virtual void FunActionCmd_HangFill(List<object> pars) {
    }
    protected virtual void FunActionCmd_Union(List<object> pars) {
    }
    protected virtual void FunActionCmd_Split(List<object> pars) {
    }
    protected virtual void FunActionCmd_JunFenH(List<object> pars) {
    }
    protected virtual void FunActionCmd_JunFenV(List<object> pars) {
    }
    protected virtual void FunActionCmd_Delete(List<object> pars) {
    }
    protected virtual void FunActionCmd_Rotate(List<object> pars) {
    }
    protected virtual void FunActionCmd_Copy(List<object> pars) {
    }
    protected virtual void FunActionCmd_Quality(List<object> pars) {
    }
    protected virtual void FunActionCmd_Set(List<object> pars) {
    }
    protected virtual void FunActionCmd_Render(List<object> pars) {
    }
    protected virtual void FunActionCmd_DiTu(List<object> pars) {
    }
    protected virtual void FunActionCmd_Editor(List<object> pars) {
    }
    protected virtual void FunActionCmd_JuZhong(List<object> pars) {
    }
    protected virtual void FunActionCmd_DaDuan(List<object> pars) {
    }
    protected virtual void FunActionCmd_CaoXiang(List<object> pars) {
    }
    protected virtual void FunActionCmd_Group(List<object> pars) {
    }
    protected virtual void FunActionCmd_UnGroup(List<object> pars) {
    }
    protected virtual void FunActionCmd_SaveGroup(List<object> pars) {
    }
    protected virtual void FunActionCmd_CliUnion(List<object> pars) {
    }
    protected virtual void FunActionCmd_CliIntersection(List<object> pars) {
    }
    protected virtual void FunActionCmd_CliDifference(List<object> pars) {
    }
    protected virtual void FunActionCmd_UnCli(List<object> pars) {
    }
    protected virtual void FunActionCmd_TeXie(List<object> pars) {
    }
    protected virtual void FunActionCmd_AlignmeshtGap(List<object> pars) {
    }
    protected virtual void FunActionCmd_Record(List<object> pars) {
    }
    protected virtual void FunActionCmd_ShowLable(List<object> pars) {
    }
    protected virtual void FunActionCmd_ShowPoint(List<object> pars) {
    }
    protected virtual void FunActionCmd_Animation(List<object> pars) {
    }
    protected virtual void FunActionCmd_OpenDoor(List<object> pars) {
    }
    protected void FunActionCmd_Show(List<object> pars) {
    }
    protected virtual void FunActionCmd_Alone(List<object> pars) {
    }
    protected virtual void FunActionCmd_ModelLight(List<object> pars) {
    }

    protected virtual void FunActionCmd_Common_ClickIcon(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeLineType(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCloseLineLength(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCloseLineWidth(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCloseLineAngle(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCloseLineJXO(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCloseLineNumJXZDBX(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingType(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingArcR(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingArcNum(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingUnArcR(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingUnArcNum(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingCutPL(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingCutNL(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingOrthogonalPL(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeChamferingOrthogonalNL(List<object> pars) {
    }
    #region  自定义灯光面
    protected virtual void FunActionCmd_Common_ChangeCustomLightPlaneColor(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightPlaneIntensity(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightPlaneRange(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightPlane(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightPlaneState(List<object> pars) {
    }
    #endregion
    #region  自定义灯光带
    protected virtual void FunActionCmd_Common_ChangeCustomLightLDDColor(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightLDDIntensity(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightLDDRange(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightLDD(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightLDDState(List<object> pars) {
    }
    #endregion
    #region  自定义灯光光带
    protected virtual void FunActionCmd_Common_ChangeCustomLightEdgeBarColor(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightEdgeBarRange(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightEdgeBar(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCustomLightEdgeBarState(List<object> pars) {
    }
    #endregion
    protected virtual void FunActionCmd_House_BeginDragIconDWGJ(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DragIconDWGJ(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_EndDragIconDWGJ(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ClickIconDWGJ(List<object> pars) {
    }

    protected virtual void FunActionCmd_House_BeginDragIconModel(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DragIconModel(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_EndDragIconModel(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ClickIconModel(List<object> pars) {
    }

    protected virtual void FunActionCmd_House_ChangeWallThicknessUp(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeWallThicknessDown(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeWallType(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeRoomName(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeRoomType(List<object> pars) {
    }

    protected virtual void FunActionCmd_House_ChangeYJXHave(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeTJXHave(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeYangJXHave(List<object> pars) {
    }


    protected virtual void FunActionCmd_House_ChangeYJXWidth(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeYJXHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeTJXWidth(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeTJXHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeYangJXWidth(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeYangJXHeight(List<object> pars) {
    }

    protected virtual void FunActionCmd_House_ChangePCLockUpDown(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangePCHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangePCStartHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeStraightPrismHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeStraightPrismStartHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeStraightPrismLength(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeStraightPrismWidth(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeStraightPrismAnchorLeftRight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeStraightPrismAnchorForwardBack(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeStraightPrismCut(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_OnChangeStraightPrismAngle(List<object> pars) {
    }

    protected virtual void FunActionCmd_SpellPlate_ChangeAreaParameter(List<object> pars) {
    }
    protected virtual void FunActionCmd_SpellPlate_ChangeAreaWayRotate(List<object> pars) {
    }
    protected virtual void FunActionCmd_SpellPlate_ChangeAreaWayUsePingBan(List<object> pars) {
    }
    protected virtual void FunActionCmd_SpellPlate_ChangeAreaAllThick(List<object> pars) {
    }
    protected virtual void FunActionCmd_SpellPlate_ChangeAreaIsDoor(List<object> pars) {
    }
    protected virtual void FunActionCmd_SpellPlate_ChangeOpenDoorType(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeGTType(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeGTHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeGTWidth(List<object> pars) {
    }

    protected virtual void FunActionCmd_Common_ClickCutLine(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickCutRect(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickCutZDBX(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickCutOffset(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickCutPianYi(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickCutH(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickCutV(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickDrawStateL(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickDrawStateAO(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickDrawStateTU(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickDrawStateSJX(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickTexScanning(List<object> pars) {
    }


    protected virtual void FunActionCmd_Common_ClickPolygonRectCut(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickPolygonEllipseCut(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickPolygonWJXCut(List<object> pars) {
    }



    protected virtual void FunActionCmd_Common_ClickLinePX(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickPolygonRectPX(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickPolygonEllipsePX(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickPolygonWJXPX(List<object> pars) {
    }


    protected virtual void FunActionCmd_Common_ConfigOffset(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ConfigPianYi(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ConfigNumZDBX(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ConfigLayerHigh(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ConfigWallThickness(List<object> pars) {
    }

    protected virtual void FunActionCmd_Common_ChangeCutAreaSizeH(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeCutAreaSizeV(List<object> pars) {
    }

    protected virtual void FunActionCmd_SpellPlate_ChangeSagForward(List<object> pars) {
    }
    protected virtual void FunActionCmd_SpellPlate_ChangeSagBack(List<object> pars) {
    }
    protected virtual void FunActionCmd_SpellPlate_ChangeFillType(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWLockUpDown(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWLockStartEnd(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWChangeHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWChangeWidth(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWChangeLDG(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWChangeGXH(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWChangeMenMeiQianH(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWChangeMenMeiHouH(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_DWChangeMenLockPos(List<object> pars) {
    }

    protected virtual void FunActionCmd_House_ModelChangeWidth(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ModelChangeHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ModelChangeThick(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ModelLockLeftRight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ModelLockUpDown(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ModelLockQianHou(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ModelChangeSameProportion(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeModelStruct(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeModelLight(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeModelAngle(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_AutoLightChange(List<object> pars) {
    }

    /// <summary>
    /// Discards pars and calls the parameterless overload, which is the one subclasses override.
    /// </summary>
    protected void FunActionCmd_House_ClickRotateUV(List<object> pars) {
        FunActionCmd_House_ClickRotateUV();
    }
    protected virtual void FunActionCmd_House_ClickRotateUV() {
    }
    /// <summary>
    /// Requires exactly one parameter, unboxed as a Vector2. Any other count is ignored, while a
    /// single parameter of another type throws InvalidCastException.
    /// </summary>
    protected void FunActionCmd_House_DragEndRotateUV(List<object> pars) {
        if (pars == null || pars.Count != 1) {
            return;
        }
        Vector2 v = (Vector2)pars[0];
        FunActionCmd_House_DragEndRotateUV(v);
    }
    protected virtual void FunActionCmd_House_DragEndRotateUV(Vector2 v) {
    }

    /// <summary>
    /// Uses the same unpacking rule as the drag-end variant, forwarded to the per-frame rotate
    /// hook.
    /// </summary>
    protected void FunActionCmd_House_DragRotateUV(List<object> pars) {
        if (pars == null || pars.Count != 1) {
            return;
        }
        Vector2 v = (Vector2)pars[0];
        FunActionCmd_House_DragRotateUV(v);
    }
    protected virtual void FunActionCmd_House_DragRotateUV(Vector2 v) {
    }

    /// <summary>
    /// The zoom wrappers mirror the rotate ones: the click ignores pars, and each drag wrapper
    /// needs exactly one Vector2.
    /// </summary>
    protected void FunActionCmd_House_ClickZoomUV(List<object> pars) {
        FunActionCmd_House_ClickZoomUV();
    }
    protected virtual void FunActionCmd_House_ClickZoomUV() {
    }
    protected void FunActionCmd_House_DragEndZoomUV(List<object> pars) {
        if (pars == null || pars.Count != 1) {
            return;
        }
        Vector2 v = (Vector2)pars[0];
        FunActionCmd_House_DragEndZoomUV(v);
    }
    protected virtual void FunActionCmd_House_DragEndZoomUV(Vector2 v) {
    }

    protected void FunActionCmd_House_DragZoomUV(List<object> pars) {
        if (pars == null || pars.Count != 1) {
            return;
        }
        Vector2 v = (Vector2)pars[0];
        FunActionCmd_House_DragZoomUV(v);
    }
    protected virtual void FunActionCmd_House_DragZoomUV(Vector2 v) {
    }

    /// <summary>
    /// Accepts one or more parameters and uses only the first. A first entry that is not a
    /// BasicComponent is ignored silently through the as cast.
    /// </summary>
    protected void FunActionCmd_House_Click_PSB_FGB(List<object> pars) {
        if (pars == null || pars.Count == 0) {
            return;
        }
        BasicComponent bc = pars[0] as BasicComponent;
        if (bc == null) {
            return;
        }
        FunActionCmd_House_Click_PSB_FGB(bc);
    }
    protected virtual void FunActionCmd_House_Click_PSB_FGB(BasicComponent bc) {
    }
    /// <summary>
    /// Needs exactly two parameters. Unlike the click wrapper, a first entry that is not a
    /// BasicComponent becomes null and is still passed on, while the second entry must be a boxed
    /// Vector2.
    /// </summary>
    protected void FunActionCmd_House_DragEnd_PSB_FGB(List<object> pars) {
        if (pars == null || pars.Count != 2) {
            return;
        }
        BasicComponent bc = pars[0] as BasicComponent;
        Vector2 v = (Vector2)pars[1];
        FunActionCmd_House_DragEnd_PSB_FGB(bc, v);
    }
    protected virtual void FunActionCmd_House_DragEnd_PSB_FGB(BasicComponent bc, Vector2 v) {
    }

    protected void FunActionCmd_House_Drag_PSB_FGB(List<object> pars) {
        if (pars == null || pars.Count != 2) {
            return;
        }
        BasicComponent bc = pars[0] as BasicComponent;
        Vector2 v = (Vector2)pars[1];
        FunActionCmd_House_Drag_PSB_FGB(bc, v);
    }
    protected virtual void FunActionCmd_House_Drag_PSB_FGB(BasicComponent bc, Vector2 v) {
    }

    /// <summary>
    /// Needs exactly three parameters: a component (null if it is not a BasicComponent), a boxed
    /// ClassifyType, and a Vector3 or null.
    /// </summary>
    protected void FunActionCmd_Common_ClickComponent(List<object> pars) {
        if (pars == null || pars.Count != 3) {
            return;
        }
        BasicComponent arg1 = pars[0] as BasicComponent;
        ClassifyType arg2 = (ClassifyType)pars[1];
        // The cast to Vector3? accepts a null entry, so arg3 then arrives as a nullable with no
        // value.
        Vector3? arg3 = (Vector3?)pars[2];
        FunActionCmd_Common_ClickComponent(arg1, arg2, arg3);
    }
    protected virtual void FunActionCmd_Common_ClickComponent(BasicComponent arg1, ClassifyType arg2, Vector3? arg3) {
    }

    /// <summary>
    /// Four parameters: component, ClassifyType, Vector2 and an optional Vector3. Any other count
    /// is ignored.
    /// </summary>
    protected void FunActionCmd_Common_DragEndComponent(List<object> pars) {
        if (pars == null || pars.Count != 4) {
            return;
        }
        BasicComponent arg1 = pars[0] as BasicComponent;
        ClassifyType arg2 = (ClassifyType)pars[1];
        Vector2 arg3 = (Vector2)pars[2];
        Vector3? arg4 = (Vector3?)pars[3];
        FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, arg4);
    }
    protected virtual void FunActionCmd_Common_DragEndComponent(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? arg4) {
    }

    /// <summary>
    /// Same unpacking as the drag-end wrapper, forwarded to the per-frame drag hook.
    /// </summary>
    protected void FunActionCmd_Common_DragComponent(List<object> pars) {
        if (pars == null || pars.Count != 4) {
            return;
        }
        BasicComponent arg1 = pars[0] as BasicComponent;
        ClassifyType arg2 = (ClassifyType)pars[1];
        Vector2 arg3 = (Vector2)pars[2];
        Vector3? arg4 = (Vector3?)pars[3];
        FunActionCmd_Common_DragComponent(arg1, arg2, arg3, arg4);
    }
    protected virtual void FunActionCmd_Common_DragComponent(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? arg4) {
    }



    protected virtual void FunActionCmd_House_RecordUpdateCameraTran(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ChangeSkyID(List<object> pars) {
    }
    protected virtual void FunActionCmd_Plane_ChangeOffset(List<object> pars) {
    }
    protected virtual void FunActionCmd_Plane_ChangeJigsawPar(List<object> pars) {
    }
    protected virtual void FunActionCmd_Plane_ChangePXWidth(List<object> pars) {
    }
    protected virtual void FunActionCmd_Plane_ChangePXHeight(List<object> pars) {
    }
    protected virtual void FunActionCmd_Plane_ChangePXPos(List<object> pars) {
    }
    protected virtual void FunActionCmd_Plane_ChangePXReverse(List<object> pars) {
    }

    protected virtual void FunActionCmd_Common_ChangeZhenLieItemHide(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeZhenLieItemPosX(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeZhenLieItemPosY(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeZhenLieItemAngle(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeZhenLieItemZoom(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ChangeZhenLie(List<object> pars) {
    } 
    protected virtual void FunActionCmd_Common_ChangeZhenLieCancelOrClose(List<object> pars) {
    }

    protected virtual void FunActionCmd_Plane_ChangeLieLineBetweenWidth(List<object> pars) {
    }

    protected virtual void FunActionCmd_Plane_ChangeHangLineBetweenHeight(List<object> pars) {
    }

    protected virtual void FunActionCmd_Common_ChangedModel(List<object> pars) {
    }


    protected virtual void FunActionCmd_House_ShowOutWall(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ShowDZG(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ShowDWPC(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ShowModel(List<object> pars) {
    }

    protected virtual void FunActionCmd_House_ShowAll(List<object> pars) {
    }

    protected virtual void FunActionCmd_Common_ChangeJggMagin(List<object> pars) {
    }

    protected virtual void FunActionCmd_Common_ClickLableLevelChange(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickLableSizeSub(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickLableSizeAdd(List<object> pars) {
    }
    protected virtual void FunActionCmd_Common_ClickLableColorChange(List<object> pars) {
    }
    protected virtual void FunActionCmd_House_ClickModelBuer(List<object> pars) {
    }
    #region 拼板
    #region 拼板外边沿
    protected virtual void FunActionCmd_Board_ChangeFillType(List<object> pars) {
    }
    protected virtual void FunActionCmd_Board_ChangeFillPars(List<object> pars) {
    }
    protected virtual void FunActionCmd_Board_ChangeLineOpenPars(List<object> pars) {
    }
    protected virtual void FunActionCmd_Board_ChangeLineClosePars(List<object> pars) {
    }
    protected virtual void FunActionCmd_Board_ChangeChamPars(List<object> pars) {
    }

    #endregion
    #endregion
    #region 节点采集 绑定节点

    /// <summary>
    /// Fills last with the transforms that a catalogue item of the given type should apply to,
    /// starting from fier, the ModelAttrModifier under the pointer. Most cases try more specific
    /// finders first and fall back when one returns false. last must be non-null, because the
    /// finders add to it without a check. A null bc returns before anything is added, and an
    /// unlisted type adds nothing.
    /// </summary>
    protected static void FindRayObjsOnComponent(BasicComponent bc, ClassifyType type, ModelAttrModifier fier, ref List<Transform> last) {
        if (bc == null) {
            return;
        }
        // 纹理 and 材质 share the same three-step search; the other cases each use their own chain of
        // finders.
        switch (type) {
            // For textures the order is: bricks of the same product in a tiled plane, then the
            // texture group of the surface, then the plain custom mesh.
            case ClassifyType.纹理: {
                    //查找正在绘制的砖 和所有砖
                    if (FindNewCustomPlaneBrickMesh(fier, ref last)) {
                        break;
                    }
                    //查找相同部位，但是不带砖的 面
                    if (FindModelAttrModifier(fier, ref last)) {
                        break;
                    }
                    FindNewCustomMesh(fier, ref last);
                    break;
                }
            case ClassifyType.模型: {
                    // The catalogue entry is looked up by the component's cid, and its identity
                    // string picks the model branch. A missing entry adds nothing.
                    Catalogue cata = ConfigDataManger.Instance.GetCatalogueForID(bc.cid);
                    if (cata == null) {
                        break;
                    }
                    //板件造型
                    if (cata.identity == 137.ToString()) {
                        // Identity 137: a ModelGroupCtl of type 护墙板 first, otherwise a custom
                        // plane mesh that is a rectangle without child closes or cuts.
                        if (FindNewHQBModel(fier, ref last)) {
                            break;
                        }
                        FindNewCustomPlaneMeshRectNoChilds(fier, ref last);
                        break;
                    }
                    //门碰撞盒
                    else if (cata.identity == 135.ToString()) {
                        // Identity 135: the door model of the nearest door/window manager first,
                        // otherwise the wall that contains the hit.
                        if (FindDoorModel(fier, ref last)) {
                            break;
                        }
                        FindNewWallMng(fier, ref last);
                        break;
                    }
                    //窗碰撞盒
                    else if (cata.identity == 136.ToString()) {
                        // Identity 136: a window model, then a model from the window manager's
                        // start, end or repeated lists, then the wall.
                        if (FindWindowModel(fier, ref last)) {
                            break;
                        }
                        if (FindPCModel(fier, ref last)) {
                            break;
                        }
                        FindNewWallMng(fier, ref last);
                        break;
                    }
                    // Any other identity adds nothing.
                    break;
                }
            case ClassifyType.配色包: { //一组

                    // Collects a whole group of models that share a groupID, but only when that
                    // group contains a 外框 part.
                    FindModelDZG(fier, ref last);
                    break;
                }
            case ClassifyType.材质: {
                    //查找正在绘制的砖 和所有砖
                    if (FindNewCustomPlaneBrickMesh(fier, ref last)) {
                        break;
                    }
                    //查找相同部位，但是不带砖的 面
                    if (FindModelAttrModifier(fier, ref last)) {
                        break;
                    }
                    FindNewCustomMesh(fier, ref last);
                    break;
                }
            case ClassifyType.风格包: {//多组
                    
                    //基础 自定义拼接模型 NewCustomMesh
                    if (FindNewCustomMesh(fier, ref last)) {
                        // Everything else in this case builds on the custom mesh that was just
                        // found. The mesh is read from last[0], which is that mesh only when last
                        // was empty on entry.
                        int count = (last == null ? 0 : last.Count);
                        if (count == 0) {
                            break;
                        }
                        var t = last[0];
                        if (t == null) { 
                            break;
                        }
                        // Clearing here drops the mesh itself and any earlier entries. Only the
                        // room and its related objects remain when the case completes, and if any
                        // lookup below fails the list stays empty.
                        last.Clear();
                        //获取之上 哪些物体
                        NewCustomMesh m = t.GetComponent<NewCustomMesh>();
                        if (m == null) {
                            break;
                        }
                        // Walks up from the mesh to its room and then to the one-layer house
                        // manager. That manager's GetZhuzis, GetYanDaos, GetBaoGuans,
                        // GetHengLiangs, GetDiTais and GetHalfWalls lists are filtered down to the
                        // room below.
                        var room = m.FindBelongRoomByParents();
                        if (room == null) {
                            break;
                        }
                        var h1Mng = room.FindMngByParents<NewHouseOneLayerMng>();
                        if (h1Mng == null) {
                            break;
                        }
                        // The result is the room first, then its related wall planes and the six
                        // kinds of straight-prism managers inside it. AddList skips nulls and
                        // transforms already present.
                        last.Add(room.transform);
                        AddList<NewWallPlaneMng>(room.GetRelateWallPlanes(), ref last);
                        AddList<NewZhuziMng>(room.GetInRoomStraightPrismMng<NewZhuziMng>(h1Mng.GetZhuzis()), ref last);
                        AddList<NewYanDaoMng>(room.GetInRoomStraightPrismMng<NewYanDaoMng>(h1Mng.GetYanDaos()), ref last);
                        AddList<NewBaoGuanMng>(room.GetInRoomStraightPrismMng<NewBaoGuanMng>(h1Mng.GetBaoGuans()), ref last);
                        AddList<NewHengLiangMng>(room.GetInRoomStraightPrismMng<NewHengLiangMng>(h1Mng.GetHengLiangs()), ref last);
                        AddList<NewDiTaiMng>(room.GetInRoomStraightPrismMng<NewDiTaiMng>(h1Mng.GetDiTais()), ref last);
                        AddList<NewHalfWallMng>(room.GetInRoomStraightPrismMng<NewHalfWallMng>(h1Mng.GetHalfWalls()), ref last);

                        break;
                    }

                    break;
                }
            // Prefers a rectangular custom plane mesh without child closes or cuts, then falls
            // back to a rectangular NewPlaneMeshKit. A non-rectangular hit adds nothing.
            case ClassifyType.造型: { //复杂板件

                    //自定义绘制板件 NewCustomPlaneMeshRectNoChilds
                    if (FindNewCustomPlaneMeshRectNoChilds(fier, ref last)) {
                        break;
                    }
                    //小板件装饰
                    FindNewPlaneMeshKitRect(fier, ref last);
                    break;
                }
            case ClassifyType.线条_踢脚线:{
                    //踢脚线
                    FindNewTJXMesh(fier, ref last);
                    break;
                }
            case ClassifyType.线条_阴角线:{
                    //阴角线
                    FindNewYJXMesh(fier, ref last);
                    break;
                }
            case ClassifyType.线条_平线: {
                    //自定义摆放平线
                    FindNewPXMesh(fier, ref last);
                    break;
                }
            // Irregular plates take the aggregating NewCustomPlaneMesh as it is, without the
            // rectangle test.
            case ClassifyType.异形拼板://异形拼板
                //聚合父物体 NewCustomPlaneMesh
                FindNewCustomPlaneMesh(fier, ref last);
                break; 
            case ClassifyType.拼砖://拼砖
                FindNewCustomMesh(fier, ref last);
                break; 
            case ClassifyType.拼砖模板: //拼砖
                // Spell-plate templates: the area manager first, then a 护墙板 model group, then any
                // NewCustomPlaneMesh without a shape test.
                if (FindSpellPlateAreaMng(fier, ref last)) {
                    break;
                }
                if (FindNewHQBModel(fier, ref last)) {
                    break;
                }
                FindNewCustomPlaneMesh(fier, ref last);
                break;
            case ClassifyType.格栅模板: //格栅
                // Same order as the spell-plate template case, but the last fallback requires a
                // rectangular plane mesh without child closes or cuts.
                if (FindSpellPlateAreaMng(fier, ref last)) {
                    break;
                }
                if (FindNewHQBModel(fier, ref last)) {
                    break;
                }
                FindNewCustomPlaneMeshRectNoChilds(fier, ref last);
                break;
        }
    }
    /// <summary>
    /// UV changes target only the texture group of the surface or, failing that, the custom mesh;
    /// brick-level matching is not attempted.
    /// </summary>
    protected static void FindRayObjsOnChangeUV(ModelAttrModifier fier, ref List<Transform> last) {
        //查找相同部位，但是不带砖的 面
        if (FindModelAttrModifier(fier, ref last)) {
            return;
        }
        FindNewCustomMesh(fier, ref last);
    }
    /// <summary>
    /// MAM 
    /// //查找相同部位，但是不带砖的 面
    /// </summary>
    static bool FindModelAttrModifier(ModelAttrModifier fier, ref List<Transform> last) {
        // Adds the texture group of the nearest ModelAttrModifier at or above fier. A modifier
        // with canChangeTexture false returns false, so callers fall back to the next finder.
        // Without a model group, or with an empty group for this modifier, only that modifier is
        // added; otherwise every non-null group member is added.
        if (fier == null) {
            return false;
        }
        //检测父物体 地面游廊的墙体查找不到 材质
        ModelAttrModifier mam = FindClassBySelfOrParent<ModelAttrModifier>(fier.transform);
        if (mam == null) {
            return false;
        }
        if (mam.canChangeTexture == false) {
            return false;
        }
        ModelGroupCtl mgc = mam.GetModelGroup(true);
        if (mgc == null) {
            last.Add(mam.transform);
            return true;
        }
        // A null group and an empty group are treated the same, as an ungrouped surface.
        var group = mgc.GetMAMGroup(mam);
        int group_count = (group == null ? 0 : group.Count);
        if (group_count == 0) {
            last.Add(mam.transform);
            return true;
        }
        // Each member is added in group order, skipping null entries. Transforms already in last
        // are not filtered out.
        for (int i = 0; i < group_count; i++) {
            ModelAttrModifier f = group[i];
            if (f == null) {
                continue;
            }
            last.Add(f.transform);
        }
        return true;
    }
    /// <summary>
    /// Adds the nearest NewCustomMesh at or above fier. Returns false when fier is null or no such
    /// component exists.
    /// </summary>
    static bool FindNewCustomMesh(ModelAttrModifier fier, ref List<Transform> last) {
        //自定义砖块 NewCustomMesh 铺砖最后的部分 包含 
        if (fier == null) {
            return false;
        }
        NewCustomMesh m = FindClassBySelfOrParent<NewCustomMesh>(fier.transform);
        if (m == null) {
            return false;
        }
        last.Add(m.transform);
        return true;
    }
    /// <summary>
    /// 铺砖绘制 部分 NewCustomPlaneBrickMesh
    /// </summary>
    static bool FindNewCustomPlaneBrickMesh(ModelAttrModifier fier, ref List<Transform> last) {
        //自定义砖块 NewCustomPlaneBrickMesh
        if (fier == null) {
            return false;
        }
        // Finds the hit brick, reads its product index, and adds every brick of the owning
        // NewCustomPlaneMesh that has the same index. Example: bricks with indices 0, 1, 0 and a
        // hit on index 0 add the first and third bricks.
        NewCustomPlaneBrickMesh bm = FindClassBySelfOrParent<NewCustomPlaneBrickMesh>(fier.transform);
        if (bm == null) {
            return false;
        }
        int index = bm.GetProductIndex();
        NewCustomPlaneMesh cpm = bm.GetBelong<NewCustomPlaneMesh>();
        if (cpm == null) {
            return false;
        }
        List<NewCustomPlaneBrickMesh> bs = cpm.GetBricks();
        if (bs == null) {
            return false;
        }
        for (int i = 0; i < bs.Count; i++) {
            NewCustomPlaneBrickMesh m = bs[i];
            if (m == null) {
                continue;
            }
            if (m.GetProductIndex() == index) {
                last.Add(m.transform);
            }
        }
        // Returns true once the owner and its brick list exist, even if no brick matched, so the
        // texture and material cases then stop searching.
        return true;
    }
    /// <summary>
    /// Adds the nearest NewCustomPlaneMesh without any shape check.
    /// </summary>
    static bool FindNewCustomPlaneMesh(ModelAttrModifier fier, ref List<Transform> last) {
        //聚合父物体 NewCustomPlaneMesh
        if (fier == null) {
            return false;
        }
        NewCustomPlaneMesh m = FindClassBySelfOrParent<NewCustomPlaneMesh>(fier.transform);
        if (m == null) {
            return false;
        }
        last.Add(m.transform);
        return true;
    }
    /// <summary>
    /// Like FindNewCustomPlaneMesh, but adds the mesh only when its template outline passes
    /// Mng.Plane.Check.CheckIsRect with 4 as the second argument.
    /// </summary>
    static bool FindNewCustomPlaneMeshRect(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        NewCustomPlaneMesh m = FindClassBySelfOrParent<NewCustomPlaneMesh>(fier.transform);
        if (m == null) {
            return false;
        }
        var outsList = m.GetTemplateOuts2();
        if (outsList == null) {
            return false;
        }
        if (Mng.Plane.Check.CheckIsRect(outsList, 4) == false) {
            return false;
        }
        last.Add(m.transform);
        return true;
    }
    /// <summary>
    /// Adds the plane mesh only if its outline passes the rectangle test and both
    /// CheckNotHaveChildClose and CheckNotHaveChildCut hold. Any failed test returns false, so the
    /// caller tries its fallback.
    /// </summary>
    static bool FindNewCustomPlaneMeshRectNoChilds(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        NewCustomPlaneMesh m = FindClassBySelfOrParent<NewCustomPlaneMesh>(fier.transform);
        if (m == null) {
            return false;
        }
        var outsList = m.GetTemplateOuts2();
        if (outsList == null) {
            return false;
        }
        if (Mng.Plane.Check.CheckIsRect(outsList, 4) == false) {
            return false;
        }
        if (m.CheckNotHaveChildClose() == false) {
            return false;
        }
        if (m.CheckNotHaveChildCut() == false) {
            return false;
        }
        last.Add(m.transform);
        return true;
    }
    /// <summary>
    /// Adds the nearest NewPlaneMeshKit regardless of its shape.
    /// </summary>
    static bool FindNewPlaneMeshKit(ModelAttrModifier fier, ref List<Transform> last) {
        //小板件装饰
        if (fier == null) {
            return false;
        }
        NewPlaneMeshKit m = FindClassBySelfOrParent<NewPlaneMeshKit>(fier.transform);
        if (m == null) {
            return false;
        }
        last.Add(m.transform);
        return true;
    }
    /// <summary>
    /// Rectangular variant: the kit's template outline must pass CheckIsRect.
    /// </summary>
    static bool FindNewPlaneMeshKitRect(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        NewPlaneMeshKit m = FindClassBySelfOrParent<NewPlaneMeshKit>(fier.transform);
        if (m == null) {
            return false;
        }
        var outsList = m.GetTemplateOuts2();
        if (outsList == null) {
            return false;
        }
        if (Mng.Plane.Check.CheckIsRect(outsList, 4) == false) {
            return false;
        }
        last.Add(m.transform);
        return true;
    }
    static bool FindNewYJXMesh(ModelAttrModifier fier, ref List<Transform> last) {
        //阴角线
        if (fier == null) {
            return false;
        }
        // IYJXMesh is an interface, which FindClassBySelfOrParent accepts through its class
        // constraint. The transform to add is obtained through GetTransform on that interface.
        IYJXMesh m = FindClassBySelfOrParent<IYJXMesh>(fier.transform);
        if (m == null) {
            return false;
        }
        last.Add(m.GetTransform());
        return true;
    }
    static bool FindNewTJXMesh(ModelAttrModifier fier, ref List<Transform> last) {
        //踢脚线
        if (fier == null) {
            return false;
        }
        // The nearest NewTJXMesh at or above the hit is added unconditionally.
        NewTJXMesh m = FindClassBySelfOrParent<NewTJXMesh>(fier.transform);
        if (m == null) {
            return false;
        }
        last.Add(m.transform);
        return true;
    }
    static bool FindNewPXMesh(ModelAttrModifier fier, ref List<Transform> last) {
        //自定义摆放平线
        if (fier == null) {
            return false;
        }
        // The nearest NewPlaneCustomPXMesh at or above the hit is added unconditionally.
        NewPlaneCustomPXMesh px = FindClassBySelfOrParent<NewPlaneCustomPXMesh>(fier.transform);
        if (px == null) {
            return false;
        }
        last.Add(px.transform);
        return true;
    }
    /// <summary>
    /// Succeeds only when the nearest ModelGroupCtl at or above the hit has componentType 护墙板. A
    /// model group of another type ends the search rather than continuing to higher ancestors.
    /// </summary>
    static bool FindNewHQBModel(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        ModelGroupCtl mgc = FindClassBySelfOrParent<ModelGroupCtl>(fier.transform);
        if (mgc == null) {
            return false;
        }
        if (mgc.componentType != ComponentType.护墙板) {
            return false;
        }
        last.Add(mgc.transform);
        return true;
    }
    /// <summary>
    /// Adds the nearest SpellPlateAreaMng at or above the hit.
    /// </summary>
    static bool FindSpellPlateAreaMng(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        SpellPlateAreaMng sam = FindClassBySelfOrParent<SpellPlateAreaMng>(fier.transform);
        if (sam == null) {
            return false;
        }
        last.Add(sam.transform);
        return true;
    }
    /// <summary>
    /// The nearest NewDoorWindowDefualtMng must report CheckIsDoor, and its GetModel result is
    /// added instead of the manager itself.
    /// </summary>
    static bool FindDoorModel(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        NewDoorWindowDefualtMng mng = FindClassBySelfOrParent<NewDoorWindowDefualtMng>(fier.transform);
        if (mng == null) {
            return false;
        }
        if (mng.CheckIsDoor() == false) {
            return false;
        }
        ModelGroupCtl mgc = mng.GetModel();
        if (mgc == null) {
            return false;
        }
        last.Add(mgc.transform);
        return true;
    }
    /// <summary>
    /// Window counterpart of FindDoorModel, using CheckIsWindown.
    /// </summary>
    static bool FindWindowModel(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        NewDoorWindowDefualtMng mng = FindClassBySelfOrParent<NewDoorWindowDefualtMng>(fier.transform);
        if (mng == null) {
            return false;
        }
        if (mng.CheckIsWindown() == false) {
            return false;
        }
        ModelGroupCtl mgc = mng.GetModel();
        if (mgc == null) {
            return false;
        }
        last.Add(mgc.transform);
        return true;
    }
    /// <summary>
    /// Searches the window manager's start list, end list, GetManModels lists and GetRepairModels
    /// lists in that order. It adds the first model group that is fier itself or one of its
    /// ancestors.
    /// </summary>
    static bool FindPCModel(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        NewWindowPCMng mng = FindClassBySelfOrParent<NewWindowPCMng>(fier.transform);
        if (mng == null) {
            return false;
        }
        List<ModelGroupCtl> s = mng.GetStartModels();
        List<ModelGroupCtl> e = mng.GetEndModels();
        List<List<ModelGroupCtl>> r = mng.GetManModels();
        List<List<ModelGroupCtl>> w = mng.GetRepairModels();

        //找到模型
        Transform t = FindModel(fier, s);
        // Each search returns on its first hit, so at most one model is added.
        if (t != null) {
            last.Add(t.transform);
            return true;
        }
        t = FindModel(fier, e);
        if (t != null) {
            last.Add(t.transform);
            return true;
        }
        t = FindModel(fier, r);
        if (t != null) {
            last.Add(t.transform);
            return true;
        }
        t = FindModel(fier, w);
        if (t != null) {
            last.Add(t.transform);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks the nested lists in order, skipping null inner lists, and returns the first match.
    /// </summary>
    private static Transform FindModel(ModelAttrModifier fier, List<List<ModelGroupCtl>> list) {
        if (list == null || list.Count == 0) {
            return null;
        }
        for (int i = 0; i < list.Count; i++) {
            List<ModelGroupCtl> item = list[i];
            if (item != null) {
                Transform t = FindModel(fier, item);
                if (t != null) {
                    return t;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first model group in the list whose transform is fier's transform or one of its
    /// ancestors. Null entries are skipped, and no match gives null. fier must not be null here.
    /// </summary>
    private static Transform FindModel(ModelAttrModifier fier, List<ModelGroupCtl> list) {
        if (list == null || list.Count == 0) {
            return null;
        }
        for (int i = 0; i < list.Count; i++) {
            ModelGroupCtl mgc = list[i];
            if (mgc == null) {
                continue;
            }
            if (CheckIsSelfOrChild(fier.transform, mgc.transform)) {
                return mgc.transform;
            }
        }
        return null;
    }
    /// <summary>
    /// Adds the nearest NewWallMng. It is the last fallback for door and window items.
    /// </summary>
    static  bool FindNewWallMng(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        NewWallMng mng = FindClassBySelfOrParent<NewWallMng>(fier.transform);
        if (mng == null) {
            return false;
        }
        last.Add(mng.transform);
        return true;
    }
    /// <summary>
    /// Searches from the scene's model root rather than from fier's own parents. Among all child
    /// ModelGroupCtl of the root, the one containing fier selects a groupID; a groupID of 0 counts
    /// as ungrouped, and the method returns false.
    /// </summary>
    static bool FindModelDZG(ModelAttrModifier fier, ref List<Transform> last) {
        if (fier == null) {
            return false;
        }
        //全屋定制基础形状模型
        ModelGroupCtl rootModelGroupCtl = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (rootModelGroupCtl != null) {
            List<ModelGroupCtl> list = rootModelGroupCtl.GetChildsComponent<ModelGroupCtl>(false, true); 
            //找到模型
            Transform t = FindModel(fier, list);
            if (t != null) {
                ModelGroupCtl tmodel = t.GetComponent<ModelGroupCtl>();
                // Collects every model with the same non-zero groupID, in the order returned by
                // the root.
                if (tmodel != null && tmodel.groupID !=0) {
                    List<ModelGroupCtl> tlist = new List<ModelGroupCtl>();
                    for (int i = 0; i < list.Count; i++) {
                        ModelGroupCtl item = list[i];
                        if (item == null) {
                            continue;
                        }
                        if (item.groupID == tmodel.groupID) {
                            tlist.Add(item);
                        }
                    }
                    // The group is accepted only if at least one member has componentType 外框.
                    // Otherwise nothing is added and false is returned.
                    bool find_framework = false;
                    for (int j = 0; j < tlist.Count; j++) {
                        ModelGroupCtl item = tlist[j];
                        if (item == null) {
                            continue;
                        }
                        if (item.componentType == ComponentType.外框) {
                            find_framework = true;
                            break;
                        }
                    }
                    // All group members are added, including the one that was hit.
                    if (find_framework) {
                        for (int j = 0; j < tlist.Count; j++) {
                            ModelGroupCtl item = tlist[j];
                            if (item == null) {
                                continue;
                            }
                            last.Add(item.transform);
                        }
                        return true;
                    }
                }

            }
        }
        return false;
    }
    #region  辅助
    /// <summary>
    /// Same upward search as GetFirstMngByParent, but with a class constraint so that interfaces
    /// work. A null start, or walking past the root, returns null.
    /// </summary>
    static T FindClassBySelfOrParent<T>(Transform t) where T: class {
        if (t == null) {
            return null;
        }
        T m = t.GetComponent<T>();
        if (m != null) {
            return m;
        } 
        return FindClassBySelfOrParent<T>(t.parent);
    }
    /// <summary>
    /// True when parent is t or one of t's ancestors; either argument being null gives false.
    /// Example: for the chain Handle → Door → Wall with t = Handle and parent = Door, the check
    /// returns true after one step up.
    /// </summary>
    static bool CheckIsSelfOrChild(Transform t, Transform parent) {
        if (t == null && parent == null) {
            return false;
        }
        if (t == null || parent == null) {
            return false;
        }
        if (t == parent) {
            return true;
        }
        return CheckIsSelfOrChild(t.parent, parent);
    }
    /// <summary>
    /// Appends the transforms of target in order, skipping null managers and transforms already in
    /// last. A null target adds nothing, and last must already exist.
    /// </summary>
    static void AddList<T>(List<T> target, ref List<Transform> last) where T: NewMngBase {
        if (target == null) {
            return;
        }
        for (int i=0;i<target.Count; i++) { 
            T t = target[i];
            if (t == null) {
                continue;
            }
            // This duplicate check is the only deduplication among the ray-object helpers.
            if (last.Contains(t.transform)) {
                continue;
            }
            last.Add(t.transform);
        }
    }
    #endregion

    /// <summary>
    /// Casts a ray from a screen point through camera23D. On a hit, fier becomes the
    /// ModelAttrModifier on the hit transform, which may be null, and hitpos becomes the hit point.
    /// With no hit, both refs keep the caller's values.
    /// </summary>
    protected void CheckRayModelAttrModifier(Vector3 mouse_pos, ref ModelAttrModifier fier, ref Vector3? hitpos) {
        Ray ray = camera23D.ScreenPointToRay(mouse_pos);
        RaycastHit hit;
        // The mask comes from the active ModelViewer, so only colliders on its layers can be hit.
        // ActivateModelViewer must be set when this runs.
        int layermask = (int)ModelViewer.ActivateModelViewer.maskLayer;
        // The ray length equals the clip span: 2000 units in the orthographic setup (-1000 to
        // 1000) and 399.99 in the perspective one (0.01 to 400).
        float maxDistance = camera23D.farClipPlane - camera23D.nearClipPlane;
        if (Physics.Raycast(ray, out hit, maxDistance, layermask)) {
            Transform t = hit.transform;
            if (t == null) {
                return;
            }
            // Only the hit transform itself is checked for a modifier. The Find helpers then
            // search upward from whatever is found.
            fier = t.GetComponent<ModelAttrModifier>();
            hitpos = hit.point;
        }
    }
    #endregion




    /// <summary>
    /// Empty hooks for the top-bar cancel, box-select finish and submit actions.
    /// </summary>
    public virtual void FunActionTopCancelChoose() {

    }
    public virtual void FunActionKuangXuanFinish() {

    }
    public virtual void FunActionSubmit(bool v) {

    }
    /// <summary>
    /// The base completes immediately, so callers waiting on oncomplete continue.
    /// </summary>
    public virtual void FunActionChutu(System.Action oncomplete) {
        oncomplete?.Invoke();
    }

    /// <summary>
    /// Shorthand that treats the control as not selected.
    /// </summary>
    public static byte ToTopCtrlState(bool b_interactable) {
        return ToTopCtrlState(b_interactable, false);
    }
    /// <summary>
    /// Packs the two flags into one byte, with interactable counting 2 and selected counting 1,
    /// giving values 0 to 3. Example: interactable and not selected gives 2.
    /// </summary>
    public static byte ToTopCtrlState(bool b_interactable, bool b_selected) {
        if (b_interactable == false && b_selected == false) {
            return 0;
        }
        if (b_interactable == false && b_selected) {
            return 1;
        }
        if (b_interactable && b_selected == false) {
            return 2;
        }
        return 3;
    }
    /// <summary>
    /// Unpacks only the interactable flag; the selected flag is decoded into a discarded local.
    /// </summary>
    public static void ParTopCtrlState(byte state, ref bool b_interactable) {
        bool b = false;
        ParTopCtrlState(state, ref b_interactable, ref b);
    }
    /// <summary>
    /// Inverse of ToTopCtrlState. Any value above 2 is read as both flags true.
    /// </summary>
    public static void ParTopCtrlState(byte state, ref bool b_interactable, ref bool b_selected) {
        if (state == 0) {
            b_interactable = false;
            b_selected = false;
        } else if (state == 1) {
            b_interactable = false;
            b_selected = true;
        } else if (state == 2) {
            b_interactable = true;
            b_selected = false;
        } else {
            b_interactable = true;
            b_selected = true;
        }
    }

    /// <summary>
    /// Reused buffer for CheckShowUI_Top_CtrlGroup. The same instance is returned on every call and
    /// cleared at the start of the next, so callers must copy any entries they want to keep.
    /// </summary>
    Dictionary<EditorActionType, byte> dic_temp_top_ctrl_state = new Dictionary<EditorActionType, byte>();
    /// <summary>
    /// 底层公共实现 并转发到子 继承方法
    /// </summary>
    /// <returns></returns>
    public Dictionary<EditorActionType, byte> CheckShowUI_Top_CtrlGroup() {
        // Starts empty on each call. An empty map is the result whenever the bar should show
        // nothing.
        dic_temp_top_ctrl_state.Clear();

        if (controlmngbase == null) {
            return dic_temp_top_ctrl_state; 
        }
        // No controls are reported during a two-pointer gesture.
        if (CheckTwoTouch()) {
            //多指
            return dic_temp_top_ctrl_state;
        }
        // The busy states load, chutu, screenshot, animation, save and save_mask also produce an
        // empty map.
        var state = controlmngbase.state;
        if (state == EditorState.load
            || state == EditorState.chutu
            || state == EditorState.screenshot
            || state == EditorState.animation
            || state == EditorState.save
            || state == EditorState.save_mask) {
            return dic_temp_top_ctrl_state;
        }
        // The record, render and ditu editor types produce an empty map as well.
        var e2dt = controlmngbase.editor_editor_type;
        if (e2dt == EditorEditorType.e_record
            || e2dt == EditorEditorType.e_render
            || e2dt == EditorEditorType.e_ditu) {
            return dic_temp_top_ctrl_state;
        }

        //编辑、可以编辑的情况下
        bool b_can_edit = (e2dt != EditorEditorType.e_liulan);

        // In e_liulan mode only the JieTu, Quality, ShowLable, Animation, OpenDoor and Show hooks
        // run; all other hooks need editing. The hooks run in a fixed order and each writes its
        // own entries, so a later hook can overwrite a key set by an earlier one.
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_CheXiao(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_HuanYuan(ref dic_temp_top_ctrl_state);
        }
        CheckShowUI_Top_CtrlGroup_JieTu(ref dic_temp_top_ctrl_state);


        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_New(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Clear(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_MirrorX(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_MirrorY(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_KuangXuan(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Cancel(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Belong(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_AlignmeshtGap(ref dic_temp_top_ctrl_state);
        }
       
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_TiQu(ref dic_temp_top_ctrl_state);
        }
 
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_TongKuan(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_FillUV(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_UnFillUV(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_AllChoose(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_OtherChoose(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_LieFill(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_HangFill(ref dic_temp_top_ctrl_state);
        }

        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Union(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Split(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_JunFenH(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_JunFenV(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Delete(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Rotate(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Copy(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_CliUnion(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_CliIntersection(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_CliDifference(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_UnCli(ref dic_temp_top_ctrl_state);
        }
        
        CheckShowUI_Top_CtrlGroup_Quality(ref dic_temp_top_ctrl_state); 
        
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Set(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Render(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_DiTu(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Editor(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_JuZhong(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_DaDuan(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_CaoXiang(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Group(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_UnGroup(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_SaveGroup(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_TeXie(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Record(ref dic_temp_top_ctrl_state);
        }
        CheckShowUI_Top_CtrlGroup_ShowLable(ref dic_temp_top_ctrl_state);
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_ShowPoint(ref dic_temp_top_ctrl_state);
        }
        
        //开关
        CheckShowUI_Top_CtrlGroup_Animation(ref dic_temp_top_ctrl_state);
        CheckShowUI_Top_CtrlGroup_OpenDoor(ref dic_temp_top_ctrl_state);
        CheckShowUI_Top_CtrlGroup_Show(ref dic_temp_top_ctrl_state);
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_Alone(ref dic_temp_top_ctrl_state);
        }
        if (b_can_edit) {
            CheckShowUI_Top_CtrlGroup_ModelLigth(ref dic_temp_top_ctrl_state);
        }

        return dic_temp_top_ctrl_state;
    }

    /// <summary>
    /// Per-button hooks. Each adds its EditorActionType with a ToTopCtrlState byte, and a key left
    /// out means the map holds no state for that control.
    /// </summary>
    protected virtual void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last) {

    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last) {

    }
    protected virtual void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last) {

    }
    protected virtual void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last) {

    }


    protected virtual void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_CliUnion(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_CliIntersection(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_CliDifference(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_UnCli(ref Dictionary<EditorActionType, byte> last) {
    }

    protected virtual void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Group(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_UnGroup(ref Dictionary<EditorActionType, byte> last) {

    }
    protected virtual void CheckShowUI_Top_CtrlGroup_SaveGroup(ref Dictionary<EditorActionType, byte> last) {

    }
    protected virtual void CheckShowUI_Top_CtrlGroup_TeXie(ref Dictionary<EditorActionType, byte> last) {
    }


    protected virtual void CheckShowUI_Top_CtrlGroup_TiQu(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Belong(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_AlignmeshtGap(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Animation(ref Dictionary<EditorActionType, byte> last) {

    }
    protected virtual void CheckShowUI_Top_CtrlGroup_OpenDoor(ref Dictionary<EditorActionType, byte> last) {
    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Show(ref Dictionary<EditorActionType, byte> last) {

    }
    protected virtual void CheckShowUI_Top_CtrlGroup_Alone(ref Dictionary<EditorActionType, byte> last) {

    }
    protected virtual void CheckShowUI_Top_CtrlGroup_ModelLigth(ref Dictionary<EditorActionType, byte> last) {
    }


    /// <summary>
    /// Visibility checks for the side panels. Apart from the left icon group, the base reports
    /// nothing to show.
    /// </summary>
    public virtual bool CheckShowUI_Left() {
        return false; 
    }
    public virtual bool CheckShowUI_Left_IconGroup() {
        if (controlmngbase == null) {
            return false;
        }
        // During a screenshot the icon group is shown only when QualityManage's
        // screenshotsShowLogo is set. Without a manager it is hidden.
        if (controlmngbase.state == EditorState.screenshot && !QualityManage.Instance.screenshotsShowLogo) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// True as soon as any of the four content groups wants to show. They are checked in order, and
    /// the first true result ends the check.
    /// </summary>
    public virtual bool CheckShowUI_Left_ContentGroup() {
        if (CheckShowUI_Left_Content_ChooseInfoGroup()) {
            return true;
        }
        if (CheckShowUI_Left_Content_OtherGroup()) {
            return true;
        }
        if (CheckShowUI_Left_Content_SunCameraGroup()) {
            return true;
        }
        if (CheckShowUI_Left_Content_ModelLightGroup()) {
            return true;
        } 
        return false;
    }
    public virtual bool CheckShowUI_Left_Content_ChooseInfoGroup() {
        return false;
    }
    public virtual bool CheckShowUI_Left_Content_OtherGroup() {
        return false;
    }

    public virtual bool CheckShowUI_Left_Content_SunCameraGroup() {
        return false;
    }
    public virtual bool CheckShowUI_Left_Content_ModelLightGroup() {
        return false;
    }


    /// <summary>
    /// Non-virtual aggregate that is true if the light group, the texture-rotate group or the
    /// texture-zoom group shows.
    /// </summary>
    public bool CheckShowUI_Left_DownGroup() {
        if (CheckShowUI_Left_Down_LightGroup()) {
            return true;
        }
        if (CheckShowUI_Left_Down_TexRotateGroup()) {
            return true;
        }
        if (CheckShowUI_Left_Down_TexZoomGroup()) {
            return true;
        }
        return false;
    }
    public virtual bool CheckShowUI_Left_Down_LightGroup() {
        return false;
    }

    public virtual bool CheckShowUI_Left_Down_TexRotateGroup() {
        return false;
    }

    public virtual bool CheckShowUI_Left_Down_TexZoomGroup() {
        return false;
    }
    /// <summary>
    /// Non-virtual aggregate over six control-info hooks; the first one returning true ends the
    /// check.
    /// </summary>
    public bool CheckShowUI_Left_CtrlInfoGroup() {
        if (CheckShowUI_Left_CtrlInfo_OffsetGroup()) {
            return true;
        }
        if (CheckShowUI_Left_CtrlInfo_PianYiGroup()) {
            return true;
        }
        if (CheckShowUI_Left_CtrlInfo_ZDBXNumGroup()) {
            return true;
        }
        if (CheckShowUI_Left_CtrlInfo_LayerHighGroup()) {
            return true;
        }
        if (CheckShowUI_Left_CtrlInfo_WallThicknessGroup()) {
            return true;
        }
        if (CheckShowUI_Left_CtrlInfo_LableSet()) {
            return true;
        }
        return false;
    }

    public virtual bool CheckShowUI_Left_CtrlInfo_OffsetGroup() {

        return false;
    }
    public virtual bool CheckShowUI_Left_CtrlInfo_PianYiGroup() {

        return false;
    }
    public virtual bool CheckShowUI_Left_CtrlInfo_ZDBXNumGroup() {

        return false;
    }
    public virtual bool CheckShowUI_Left_CtrlInfo_LayerHighGroup() {
        return false;

    }
    public virtual bool CheckShowUI_Left_CtrlInfo_WallThicknessGroup() {
        return false;
    }
    public virtual bool CheckShowUI_Left_CtrlInfo_LableSet() {
        return false;
    }

    public virtual bool CheckShowUI_Right() {

        return false;
    }
    public virtual bool CheckShowUI_Right_TabGroup() {
        return false;
    }

    /// <summary>
    /// Either the catalogue list or the state list makes the content area visible.
    /// </summary>
    public bool CheckShowUI_Right_ContentGroup() {
        if (CheckShowUI_Right_CatalogueListGroup()) {
            return true;
        }
        if (CheckShowUI_Right_StateListGroup()) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Shows the lower right area for the view group, or when the submit hook fills a non-empty
    /// list. A hook that leaves the list null counts as nothing to show.
    /// </summary>
    public virtual bool CheckShowUI_Right_DownGroup() {
        if (CheckShowUI_Right_ViewGroup()) {
            return true;
        }
        List<EditorSibmitType> show_ts = null;
        CheckShowUI_Right_DrawSubmitGroup(ref show_ts);
        if (show_ts != null) {
            if (show_ts.Count > 0) {
                return true;
            }
        }

        return false;
    }
    public virtual bool CheckShowUI_Right_CatalogueListGroup() {
        return false;
    }
    public virtual bool CheckShowUI_Right_StateListGroup() {
        return false;
    }
    /// <summary>
    /// Subclasses assign show_ts with the submit types to display; the base leaves it as passed.
    /// </summary>
    public virtual void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts) {

    }
    public virtual bool CheckShowUI_Right_ViewGroup() {
        return false;
    }

    public virtual bool CheckShowUI_Right_Down() {
        return false;
    }

    public virtual bool CheckShowUI_MY() {

        return false;
    }




    public virtual bool CheckShowUI_Record() {

        return false;
    }
    public virtual bool CheckShowUI_Render() {

        return false;
    }
    public virtual bool CheckShowUI_ShowView() {

        return false;
    }

    /// <summary>
    /// Empty hooks that run around saving, for camera adjustments before and after the save.
    /// </summary>
    public virtual void TakeCameraOnSaveBefore() {

    }
    public virtual void TakeCameraOnSaveAfter() {

    }


    /// <summary>
    /// Chooses the AI search scene from the runtime type of this controller. A controller that is
    /// neither the 2D nor the 3D house type gives None.
    /// </summary>
    public AISearch.SearchType GetSearchType() {
        if (this is HouseEditorControl2D) {
            return AISearch.SearchType.Scene2D;
        } else if (this is HouseEditorControl3D) {
            return AISearch.SearchType.Scene3D;
        }
        return AISearch.SearchType.None;
    }


    #region 视频
    /// <summary>
    /// The live recording data, separate from the history entries. RecordDataSet replaces it with a
    /// copy of a history entry and destroys the previous one.
    /// </summary>
    protected VideoRecord.RecordData recorddata;
    public virtual VideoRecord.RecordData RecordDataGet() {
        return null;
    }
    /// <summary>
    /// Creates the recording data only once, and only when the manager and its light_mng both
    /// exist. The new data is also stored as the first history entry.
    /// </summary>
    protected void RecordDataCreate() {
        if (recorddata == null) {
            if (controlmngbase != null) {
                if (controlmngbase.light_mng != null) {
                    //新建一个数据 历史记录清空，数据初始化。
                    recorddata = new VideoRecord.RecordData(true);
                    // Seeds the history: the index moves from -1 to 0 with one entry, so undo
                    // stays unavailable until another snapshot is added.
                    RecordDataAddHistorys(recorddata);
                }
            }
        }
    }
    /// <summary>
    /// Starts true and is set back to true when the history is cleared. Subclasses read and reset
    /// it through the two accessors.
    /// </summary>
    bool b_record_initui = true;
    public bool RecordCheckInitUIState() {
        return b_record_initui;
    }
    public void RecordSetInitUIState(bool b) {
        b_record_initui = b;
    }
    /// <summary>
    /// Drops every entry after the current index, appends his.Copy(), and moves the index onto it.
    /// Example: with four entries and index 1, entries 2 and 3 are removed, the new snapshot lands
    /// at 2, and the index becomes 2. A null snapshot changes nothing.
    /// </summary>
    public void RecordDataAddHistorys(VideoRecord.RecordData his) {
        if (his == null) {
            return;
        }
        //1 Remove
        for (int i = record_history_index + 1; i < record_data_historys.Count; i++) {
            // Removing at i and stepping i back keeps the loop on the same position, so it deletes
            // until the list ends just after the current index.
            record_data_historys.RemoveAt(i);
            i--;
        }
        //2 copy data
        var add = his.Copy();
        // The history stores the result of his.Copy(), not his itself.
        record_data_historys.Add(add);

        record_history_index++;

    }
    /// <summary>
    /// Undo: at index 0 the callback gets null and nothing changes. Otherwise the index steps back
    /// and that entry is applied through RecordDataSet, whose callback receives the new live data.
    /// Example: index 2 of 3 becomes 1, and entry 1 is restored.
    /// </summary>
    public void RecordDataCheXiao(System.Action<VideoRecord.RecordData> callback) {
        if (record_history_index == 0) {
            callback?.Invoke(null);
            return;
        }
        record_history_index--;
        if (record_data_historys.Count <= record_history_index) {
            callback?.Invoke(null);
            return;
        }
        RecordDataSet(record_data_historys[record_history_index], callback);
    }
    /// <summary>
    /// Redo: at the last entry the callback gets null. Otherwise the index steps forward and that
    /// entry is restored the same way.
    /// </summary>
    public void RecordDataHuanYuan(System.Action<VideoRecord.RecordData> callback) {
        if (record_history_index == record_data_historys.Count - 1) {
            callback?.Invoke(null);
            return;
        }
        record_history_index++;
        if (record_data_historys.Count <= record_history_index) {
            callback?.Invoke(null);
            return;
        }
        RecordDataSet(record_data_historys[record_history_index], callback);

    }

    /// <summary>
    /// Snapshots for undo and redo. record_history_index marks the one currently applied and is -1
    /// before the first snapshot.
    /// </summary>
    List<VideoRecord.RecordData> record_data_historys = new List<VideoRecord.RecordData>();
    int record_history_index = -1;

    /// <summary>
    /// Destroys the current live data, installs newdata.Copy() as the new live data, then waits for
    /// UpdateTex to finish before refreshing frame-rate data and handing the result to callback.
    /// </summary>
    void RecordDataSet(VideoRecord.RecordData newdata, System.Action<VideoRecord.RecordData> callback) {

        //先将当前数据清掉
        if (recorddata != null) {
            recorddata.Destroy();
        }
        recorddata = newdata.Copy();
        // The callback runs only after UpdateTex calls back, so callers must not assume recorddata
        // is ready when RecordDataSet returns.
        recorddata.UpdateTex(this, camera23D, () => {
            recorddata.UpdateFramerateDatas();
            callback?.Invoke(recorddata);
        });
    }

    /// <summary>
    /// Undo is possible only when there is history and the index is above 0.
    /// </summary>
    public bool RecordCheckCanCheXiao() {
        if (record_data_historys == null || record_data_historys.Count == 0) {
            return false;
        }
        if (record_history_index > 0) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Redo is possible while the index is below the last entry.
    /// </summary>
    public bool RecordCheckCanHuanYuan() {
        if (record_data_historys == null || record_data_historys.Count == 0) {
            return false;
        }
        if (record_history_index == record_data_historys.Count - 1) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Restores the first snapshot. Then, in the callback, it drops all later entries, sets the
    /// index to 0 and marks the UI for re-initialisation. With no history it does nothing.
    /// </summary>
    public void RecordClearHisstory() {
        if (record_data_historys == null || record_data_historys.Count == 0) {
            return;
        }
        RecordDataSet(record_data_historys[0], (v) => {
            // The list is trimmed inside the callback, after the texture update, so the history
            // stays intact until the first entry has been applied.
            var f = record_data_historys[0];
            record_data_historys.Clear();
            record_data_historys.Add(f);
            record_history_index = 0;
            b_record_initui = true;
        });
    }
    #endregion
}
