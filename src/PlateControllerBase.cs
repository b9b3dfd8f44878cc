/*
 * Base class for the plate view's camera controllers, built on CameraBase. It passes Unity's
 * Start, Update and OnDestroy to virtual hooks and uses DOTween to animate camera23D between a
 * top-down orthographic view and a perspective view. It also records pointer positions for the
 * touch and mouse hooks. Most public members are empty virtual handlers that subclasses override
 * for editing commands. A touch gesture's current and previous positions live in shared fields, so
 * subclasses must refresh them in order: current first, then old.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlateControllerBase : CameraBase
{
    /// <summary>
    /// Default perspective angle in degrees. Methods that take a parameter named fieldOfView use
    /// that parameter instead of this constant.
    /// </summary>
    protected const float fieldOfView = 60;
    [SerializeField] protected PlateController plateController;
    /// <summary>
    /// Length in seconds of each tween below. A two-step view switch takes twice this, 0.6 s.
    /// </summary>
    private const float animation_time = 0.3f;

    /// <summary>
    /// 控制器的激活状态
    /// </summary>
    public bool b_active { get; protected set; }
    /// <summary>
    /// 是否正在截图
    /// </summary>
    public bool b_screenshots_ing { get; protected set; }
    /// <summary>
    /// 标尺是否移出
    /// </summary>
    public bool b_label_out { get; protected set; }

    /// <summary>
    /// The Unity message methods are private, so subclasses customise startup, per-frame work and
    /// teardown by overriding the matching On...Do hook.
    /// </summary>
    private void Start()
    {
        OnStartDo();
    }
    private void OnDestroy()
    {
        OnDestroyDo();
    }
    private void Update()
    {
        OnTickDo();
    }
    protected virtual void OnStartDo() { }
    protected virtual void OnTickDo() { }
    protected virtual void OnDestroyDo() { }
    #region 进入查看
    /// <summary>
    /// The base does nothing and never invokes action. Any completion callback comes from an
    /// override.
    /// </summary>
    public virtual void IntoView(Action action)
    { }

    #endregion
    #region 选中状态

    /// <summary>
    /// 显示选中状态
    /// </summary>
    public virtual void CheckChooseState()
    { }
    #endregion

    #region 截图前后

    /// <summary>
    /// Empty hooks around screen capture and camera saving. Overrides can hide or restore UI and
    /// camera state before and after.
    /// </summary>
    public virtual void TakeUIOnCaptureScreenBefore()
    { }

    public virtual void TakeUIOnCaptureScreenAfter()
    { }

    public virtual void TakeCameraOnSaveBefore()
    { }

    public virtual void TakeCameraOnSaveAfter()
    { }
    #endregion

    #region 查看模式
    /// <summary>
    /// A near plane of -100 and a far plane of 100 keep geometry up to 100 units behind or in front
    /// of the camera visible. Euler (90,0,0) points the camera straight down, replacing any
    /// rotation tweened before this call.
    /// </summary>
    protected void ChangeCameraTypeOrthographic(float orthographicSize)
    {
        camera23D.nearClipPlane = -100;
        camera23D.farClipPlane = 100;
        camera23D.orthographic = true;
        camera23D.orthographicSize = orthographicSize;
        camera23D.transform.eulerAngles = new Vector3(90, 0, 0);
    }
    /// <summary>
    /// Only the projection changes here. Position and rotation stay as they are.
    /// </summary>
    protected void ChangeCameraTypePerspective(float fieldOfView)
    {
        camera23D.orthographic = false;
        camera23D.fieldOfView = fieldOfView;
        camera23D.nearClipPlane = 0.01f;
        camera23D.farClipPlane = 400;
    }
    /// <summary>
    /// Finds the camera position where a perspective frustum of the given angle shows the same
    /// half-height as an orthographic size, so a projection switch there hardly changes the image.
    /// Height = orthographic / tan(fov/2) + thickness/1000. The plate centre is divided by 1000 for
    /// x and z. If plateController, its mng or mng.info is null, it returns Vector3.zero.
    /// </summary>
    protected Vector3 GetCameraTargetPosChange(float fieldOfView, float orthographic)
    {
        Vector3 targetPos = Vector3.zero;
        if (plateController == null || plateController.mng == null || plateController.mng.info == null)
        {
            return targetPos;
        }
        Vector2 center = plateController.mng.info.GetCenter();
        float length = plateController.mng.info.GetLength();
        float width = plateController.mng.info.GetWidth();
        int thickness = plateController.mng.info.GetThickness();
        // Tangent of the half-angle, with degrees turned into radians. Example: fov 60 gives tan
        // 30° ≈ 0.577, so orthographic 2 with thickness 20 gives y ≈ 3.464 + 0.02 = 3.484.
        float fieldOfViewa = Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180.0f);
        float curOrthographic = orthographic / fieldOfViewa + thickness / 1000f;
        targetPos = new Vector3(center.x / 1000f, curOrthographic, center.y / 1000f);
        return targetPos;
    }
    /// <summary>
    /// Switches to the orthographic view and invokes callback when the animation ends. With no
    /// camera, callback runs at once so callers never wait.
    /// </summary>
    protected void DoCamera2D(float orthographicSize, Vector3 pos, Vector3 dir, Action callback)
    {
        if (camera23D == null)
        {
            callback?.Invoke();

            return;
        }
        Quaternion q = Quaternion.LookRotation(dir, Vector3.up);
        if (camera23D.orthographic)
        {
            //动画
            camera23D.DOOrthoSize(orthographicSize, animation_time);
            // Size, rotation and move tweens share one duration and run together. Only the move's
            // completion triggers finalising.
            camera23D.transform.DORotateQuaternion(q, animation_time);
            camera23D.transform.DOMove(pos, animation_time).OnComplete(() =>
            {
                // This final call snaps rotation to straight down, so the camera ends looking down
                // even when dir points elsewhere.
                ChangeCameraTypeOrthographic(orthographicSize);
                callback?.Invoke();
                return;
            });
        }
        else
        {
            camera23D.transform.DORotateQuaternion(q, animation_time);
            // While still perspective, the camera moves to the height that matches the target
            // orthographic size, using its current angle. The projection switch then happens with
            // little visible jump, and a second move goes to pos.
            Vector3 targetPos = GetCameraTargetPosChange(camera23D.fieldOfView, orthographicSize);
            camera23D.transform.DOMove(targetPos, animation_time).OnComplete(() =>
            {
                ChangeCameraTypeOrthographic(orthographicSize);
                camera23D.transform.DOMove(pos, animation_time).OnComplete(() =>
                {
                    callback?.Invoke();
                    return;
                });
            });
        }
    }
    /// <summary>
    /// Switches to the perspective view with the given angle and invokes callback when done. With
    /// no camera, callback runs at once.
    /// </summary>
    protected void DoCamera3D(float fieldOfView, Vector3 pos, Vector3 dir, Action callback)
    {
        if (camera23D == null)
        {
            callback?.Invoke();

            return;
        }
        Quaternion q = Quaternion.LookRotation(dir, Vector3.up);
        if (camera23D.orthographic == false)
        {
            //动画
            var tween0 = camera23D.transform.DORotate(q.eulerAngles, animation_time, RotateMode.Fast);
            tween0.SetEase(Ease.Linear);
            tween0.OnComplete(() =>
            {
                ChangeCameraTypePerspective(fieldOfView);
                var tween1 = camera23D.transform.DOMove(pos, animation_time);
                tween1.SetEase(Ease.Linear);
                tween1.OnComplete(() =>
                {
                    callback?.Invoke();
                    return;
                }); ;
            });
        }
        else
        {
            // Before switching, the current orthographic size is read so the camera can move to
            // the matching perspective height at its stored angle.
            float orthographicSize = camera23D.orthographicSize;
            Vector3 targetPos = GetCameraTargetPosChange(camera23D.fieldOfView, orthographicSize);
            camera23D.transform.DOMove(targetPos, animation_time).OnComplete(() =>
            {
                ChangeCameraTypePerspective(fieldOfView);
                // Move and rotation run in parallel. Only the rotation's completion triggers
                // callback.
                camera23D.transform.DOMove(pos, animation_time);
                camera23D.transform.DORotate(q.eulerAngles, animation_time, RotateMode.Fast).OnComplete(() =>
                {
                    callback?.Invoke();
                    return;
                }); ;
            });
        }
    }
    #endregion

    #region 事件处理
    /// <summary>
    /// Pointer position in screen pixels with z = 0, refreshed from the tracked touch positions.
    /// </summary>
    public Vector3 mousePosition { get; private set; }
    public Vector3 old_mousePosition { get; protected set; }
    /// <summary>
    /// Looks for the touch with this fingerId. If none matches, for example a mouse pointer, it
    /// returns Input.mousePosition.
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
    /// One id uses curTouchPos1. Two or more use the midpoint of the first two, e.g. (100,200) and
    /// (300,400) give (200,300). An empty list leaves mousePosition unchanged. It reads .Value, so
    /// the positions must already be set.
    /// </summary>
    private void SetMousePosition(List<int> touch_ids)
    {
        if (touch_ids.Count == 1)
        {
            Vector3 temp = new Vector3(curTouchPos1.Value.x, curTouchPos1.Value.y, 0);
            SetMousePosition(temp);
        }
        else if (touch_ids.Count >= 2)
        {
            Vector2 pos1 = curTouchPos1.Value;
            Vector2 pos2 = curTouchPos2.Value;
            Vector2 mid = (pos1 + pos2) * 0.5f;
            SetMousePosition(new Vector3(mid.x, mid.y, 0));
        }
    }
    /// <summary>
    /// Stores mpos in mousePosition for either value of b_orthographic_check.
    /// </summary>
    protected void SetMousePosition(Vector3 mpos, bool b_orthographic_check = false)
    {
        if (b_orthographic_check)
        {
            mousePosition = mpos;
        }
        else
        {
            mousePosition = mpos;
        }
    }
    /// <summary>
    /// Nullable so a slot stays null until a touch fills it. Only the first two pointers are
    /// tracked.
    /// </summary>
    protected System.Nullable<Vector2> oldTouchPos1, oldTouchPos2;
    protected System.Nullable<Vector2> curTouchPos1, curTouchPos2;
    /// <summary>
    /// Ids after the second are ignored. With one id, curTouchPos2 keeps whatever it held before.
    /// </summary>
    protected void UpdateCurTouchPosition(List<int> touch_ids)
    {
        for (int i = 0; i < touch_ids.Count; i++)
        {
            var touchPos = GetTouchPosition(touch_ids[i]);
            if (i == 0)
                curTouchPos1 = touchPos;
            else if (i == 1)
                curTouchPos2 = touchPos;
        }
        SetMousePosition(touch_ids);
    }
    /// <summary>
    /// Call after handling a drag frame so the next frame's delta is measured from this frame's
    /// positions.
    /// </summary>
    protected void UpdateOldTouchPosition()
    {
        oldTouchPos1 = curTouchPos1;
        oldTouchPos2 = curTouchPos2;
        old_mousePosition = mousePosition;
    }
    /// <summary>
    /// For down events it refreshes current positions and copies them to old, so the first drag
    /// delta starts at zero.
    /// </summary>
    protected void UpdateCurOldTouchPosition(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        oldTouchPos1 = curTouchPos1;
        oldTouchPos2 = curTouchPos2;
        old_mousePosition = mousePosition;
    }
    /// <summary>
    /// Empty pointer hooks. touch_ids lists the active pointer ids that GetTouchPosition resolves.
    /// </summary>
    public virtual void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    { }
    public virtual void ActionScroll(PointerEventData eventData)
    { }
    #endregion

    #region 外部事件
    /// <summary>
    /// These setters only store flags. Nothing in this class reads them; subclasses decide what
    /// they gate.
    /// </summary>
    public void SetControllerActive(bool b)
    {
        b_active = b;
    }
    public void SetControllerScreenShoting(bool b)
    {
        b_screenshots_ing = b;
    }
    /// <summary>
    /// Empty hook for changing fill-screen mode.
    /// </summary>
    public virtual void ChangeFillScreen()
    {
    }
    public void SetControllerLableOut(bool b)
    {
        b_label_out = b;
    }
    /// <summary>
    /// Empty handlers for edits to a selected hole's properties. Each receives the new value.
    /// </summary>
    public virtual void FunActionOnChangeHoleWholeBLX(float f)
    { }
    public virtual void FunActionOnChangeHoleWholeBLY(float f)
    { }
    public virtual void FunActionOnChangeHoleWholePosX(float f)
    { }
    public virtual void FunActionOnChangeHoleWholePosY(float f)
    { }
    public virtual void FunActionOnChangeHoleWholeLength(int f)
    { }
    public virtual void FunActionOnChangeHoleWholeWidth(int f)
    { }
    public virtual void FunActionOnChangeHoleWholeAngel(int f)
    { }
    public virtual void FunActionOnChangeHoleWholeWJX_O(int f)
    { }
    public virtual void FunActionOnChangeHoleWholeJX_ZDBX_Num(int f)
    { }
    public virtual void FunActionOnChangeHoleWholeLineType(Data.Common.EnumLineType t)
    { }
    public virtual void FunActionOnChangeHoleWholeAnchor(float ax, float ay)
    { }
    public virtual void FunActionOnChangeAnchor(float minx, float maxx, float miny, float maxy)
    { }
    public virtual void FunActionOnChangePointAnchor(float x, float y)
    { }
    /// <summary>
    /// Empty handlers for chamfer settings of the selected object.
    /// </summary>
    public virtual void ChangeChooseObjChamferingType(Data.Common.ChamferingType t)
    { }
    public virtual void ChangeChooseObjChamferingArcR(int v)
    { }
    public virtual void ChangeChooseObjChamferingArcNum(int v)
    { }
    public virtual void ChangeChooseObjChamferingUnArcR(int v)
    { }
    public virtual void ChangeChooseObjChamferingUnArcNum(int v)
    { }
    public virtual void ChangeChooseObjChamferingCutPL(int v)
    { }
    public virtual void ChangeChooseObjChamferingCutNL(int v)
    { }
    public virtual void ChangeChooseObjChamferingOrthogonalPL(int v)
    { }
    public virtual void ChangeChooseObjChamferingOrthogonalNL(int v)
    { }
    /// <summary>
    /// Empty setters for plate dimensions and hole bounds, positions, sizes, pivots and edges.
    /// </summary>
    public virtual void SetPlateLenth(int v)
    { }
    public virtual void SetPlateWidth(int v)
    { }
    public virtual void SetPlateThickness(int v)
    { }
    public virtual void SetPlateHoleStartX(float f)
    { }
    public virtual void SetPlateHoleEndX(float f)
    { }
    public virtual void SetPlateHoleStartY(float f)
    { }
    public virtual void SetPlateHoleEndY(float f)
    { }
    public virtual void SetPlateHolePosX(float f)
    { }
    public virtual void SetPlateHolePosY(float f)
    { }
    public virtual void SetPlateHoleLength(float f)
    { }
    public virtual void SetPlateHoleWidth(float f)
    { }
    public virtual void SetPlateHolePivotX(float f)
    { }
    public virtual void SetPlateHolePivotY(float f)
    { }
    public virtual void SetPlateHoleTop(float f)
    { }
    public virtual void SetPlateHoleBottom(float f)
    { }
    public virtual void SetPlateHoleLeft(float f)
    { }
    public virtual void SetPlateHoleRight(float f)
    { }
    /// <summary>
    /// Empty hooks for array commands, named by their trailing comments.
    /// </summary>
    public virtual void CtrlZhenLieDaSan()//针列打散
    {
    }
    public virtual void CtrlDeleteZhenLie()//删除针列
    {
    }
    /// <summary>
    /// -1 means no touch count recorded yet. This class never reads it.
    /// </summary>
    protected int old_touch_num = -1;
    public virtual void CtrlZhenLie()//针列
    {
    }
    /// <summary>
    /// Empty hooks for rectangular and ring arrays and for edits to their items.
    /// </summary>
    public virtual void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)//矩阵阵列
    {
    }
    public virtual void FunFunActionRingArray(int mirror, int r, int n)//环形阵列
    {
    }
    public virtual void FunActionOnChangeHoleZhenLieItemHide(bool b)
    { }
    public virtual void FunActionOnChangeHoleZhenLieItemPosX(int i)
    { }
    public virtual void FunActionOnChangeHoleZhenLieItemPosY(int i)
    { }
    public virtual void FunActionOnChangeHoleZhenLieItemAngle(int i)
    { }
    public virtual void FunActionOnChangeHoleZhenLieItemZoom(int i)
    { }
    public virtual void FunActionOnChangeLineType(Data.Common.EnumLineType i)
    { }
    /// <summary>
    /// Empty hooks for mirroring, flipping, breaking, deleting, undoing, rotating, copying, UV fill
    /// and reset.
    /// </summary>
    public virtual void CtrlMirrorSelf()//镜像 上下
    {
    }
    public virtual void CtrlFanZhuanSelf()//翻转 左右
    {
    }
    public virtual void CtrlDaDuan()//打断
    {
    }
    public virtual void CtrlDelete()//删除
    {
    }
    public virtual void CtrlCancel()//撤销
    {
    }
    public virtual void CtrlRotate()//旋转
    {
    }
    public virtual void CtrlCopy()//复制
    {

    }
    public virtual void CtrlFillUV()//填充UV
    {
    }
    public virtual void CtrlUnFillUV()//取消填充UV
    {
    }
    public virtual void CtrlFuWei()//复位
    {
    }
    /// <summary>
    /// Not virtual: it only sets b_label_out through SetControllerLableOut.
    /// </summary>
    public void CtrlBiaoChi(bool b)//标尺
    {
        SetControllerLableOut(b);
    }
    #endregion
}
