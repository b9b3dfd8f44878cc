/*
 * Drives a first-person walk-through view of a house plan. A player transform gets a
 * CharacterController and carries the camera as a child. Pointer, touch, mouse, wheel and keyboard
 * events are routed by `state` and `b_in_render` to door selection, door open/close, walking,
 * turning and pinch zoom. The pose lives in `xRotation`, `yRotation` and `camera_pos`;
 * `SetPlayerInfo` applies it to the transforms and `ExtractCameraInfo` saves it into
 * `doctrl.data.camerainfo` under view type 4. `SetManYouStartPlayerPoint` picks a start pose
 * facing a chosen plan object. `SetComponents` must run before any input, movement or `IntoView`,
 * since those use `player`, `controller` and `camera23D`.
 */
using System;
using System.Collections.Generic;
using ModelClass;
using UnityEngine;
using DrawObjs;
using System.Linq;
using UnityEngine.EventSystems;

public class SceneControllerMY : SceneControllerBase
{
    /// <summary>
    /// Walking speed in world units per second. `Move(Vector3)` multiplies every direction by
    /// `Time.deltaTime`, so this is a rate, not a per-call step.
    /// </summary>
    [SerializeField]
    private float movespeed = 1.4f;
    /// <summary>
    /// Downward acceleration. Each `Move(Vector3)` call adds a second controller move of `gravity *
    /// dt * dt` downward, which keeps the capsule pressed onto the floor.
    /// </summary>
    [SerializeField]
    private float gravity = 20f;

    /// <summary>
    /// Root that the CharacterController moves. `SetPlayerInfo` holds yaw on this transform and
    /// parents the camera under it.
    /// </summary>
    private Transform player;
    CharacterController controller;

    /// <summary>
    /// Pitch in degrees, applied to the camera locally. `CameraRotate` clamps it to ±70; it is
    /// saved to and restored from `camerainfo`.
    /// </summary>
    private float xRotation;
    /// <summary>
    /// Yaw in degrees, applied to the player so walking directions ignore pitch.
    /// </summary>
    private float yRotation;

    /// <summary>
    /// Raised by `SetCurentChoose` with the new selection, which may be null. `UnRegisteredEvent`
    /// clears it.
    /// </summary>
    public Action<DrawObjPerspective> OnActionChooseObj;

    /// <summary>
    /// Selects which handler a single-pointer event reaches. `free` handles clicks and selection;
    /// `ctrl_camera` moves or turns. A one-pointer drag in `free` switches to `ctrl_camera`, and
    /// releasing switches back to `free`.
    /// </summary>
    public SceneMYState state;

    /// <summary>
    /// The chosen object. `CheckRayObj` only ever returns door-type `ModelDWObj3D` objects, so a
    /// player click can only select a door.
    /// </summary>
    public DrawObjPerspective curent_choose { get; private set; }
    /// <summary>
    /// Ray hit recorded at press. It is compared with `up_obj` at release so that only a press and
    /// release on the same object counts as a click.
    /// </summary>
    private DrawObjPerspective down_obj;
    private DrawObjPerspective up_obj;
    /// <summary>
    /// Control handle under the pointer at press, found by `doctrl.CheckMousePosRayObjCtrl3D` for
    /// the current selection. While it is set, release acts on the handle instead of changing the
    /// selection.
    /// </summary>
    private CtlObjPerspective curent_choose_ctlsub;

    protected override void UnRegisteredEvent()
    {
        // Base unregistration runs first; then all choose listeners are dropped.
        base.UnRegisteredEvent();
        OnActionChooseObj = null;
    }

    protected override void OnStartDo()
    {
        base.OnStartDo();
    }

    protected override void OnTickDo()
    {
        base.OnTickDo();
    }

    protected override void OnDestroyDo()
    {
        // Unregisters after base teardown so no choose callback outlives the controller.
        base.OnDestroyDo();
        UnRegisteredEvent();
    }

    /// <summary>
    /// Stores the camera, player and draw controller, and adds a new CharacterController to the
    /// player. A radius of 0.1 gives a thin collision capsule.
    /// </summary>
    public void SetComponents(Camera cam, Transform player, DrawObjCtrl doctrl)
    {
        this.player = player;
        this.camera23D = cam;
        controller = this.player.gameObject.AddComponent<CharacterController>();
        controller.radius = 0.1f; //玩家胖瘦
        this.doctrl = doctrl;
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void LateUpdate()
    {
        // Respawns the player after a fall. When the player drops below y = -1, the default start
        // pose is restored and reapplied, unless the controller is inactive or has no player yet.
        if (!b_active)
        {
            return;
        }
        if (player == null) {
            return;
        }
        if (player.transform.position.y < -1)
        {
            InitPlayerDefault();
            SetPlayerInfo();
        }
    }

    /// <summary>
    /// Casts a ray from the mouse position into the scene and maps the hit back to a draw object. A
    /// `ModelAttrModifier` hit resolves to its group's `GetHaveIDModelGroupCtl`. A hit without a
    /// group resolves through `SpellPlateAreaMng` to the first `ModelGroupCtl` below it. The draw
    /// object comes from `doctrl.FindDrawObj3D`. Only a `ModelDWObj3D` whose manager reports
    /// `CheckIsDoor` is returned; every other case yields null.
    /// </summary>
    private DrawObjPerspective CheckRayObj()
    {
        Ray ray = camera23D.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit))
        {
            Transform tt = hit.transform;
            if (tt != null)
            {
                ModelAttrModifier getmng = tt.GetComponent<ModelAttrModifier>();
                if (getmng != null)
                {
                    ModelGroupCtl getmodel = null;
                    if (getmng.modelGroupCtl != null)
                    {
                        getmodel = getmng.modelGroupCtl.GetHaveIDModelGroupCtl();
                    }
                    else
                    {
                        SpellPlateAreaMng spmng = getmng.gameObject.GetComponent<SpellPlateAreaMng>();
                        if (spmng != null)
                        {
                            getmodel = GetFirstMngByParent<ModelGroupCtl>(spmng.transform);
                        }
                    }
                    if (getmodel != null)
                    {
                        DrawObjPerspective drawobj = doctrl.FindDrawObj3D(getmodel);
                        if (drawobj != null)
                        {
                            if (drawobj is ModelDWObj3D)
                            {
                                ModelDWObj3D obj = (drawobj as ModelDWObj3D);
                                if (obj != null && obj.mng != null && obj.mng.CheckIsDoor())
                                {
                                    return drawobj;
                                }
                                return null;
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    public void SetState(SceneMYState state)
    {
        this.state = state;
    }

    /// <summary>
    /// Re-finds the selection after the draw objects change. The chosen object's `GetPrtObjs` list
    /// is tested with `GeometryHelper.CheckContains` against each entry of `doctrl.modeldwobjs3d`,
    /// and the first match becomes the selection. It is passed with `b_player_choose` false so that
    /// reselecting the same instance does not toggle it off. If nothing matches, or the selection
    /// is not a `ModelDWObj3D`, the selection is cleared.
    /// </summary>
    public override void CheckChooseState()
    {
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose is ModelDWObj3D)
        {
            ModelDWObj3D choose_modelobj = (curent_choose as ModelDWObj3D);
            if (choose_modelobj != null) {
                List<object> choose_objs = (choose_modelobj).GetPrtObjs();
                foreach (var kv in doctrl.modeldwobjs3d)
                {
                    ModelDWObj3D item = kv.Value;
                    if (item != null)
                    {
                        List<object> item_objs = (item).GetPrtObjs();
                        if (GeometryHelper.CheckContains(choose_objs, item_objs))
                        {
                            SetCurentChoose(item, false);
                            return;
                        }
                    }
                }
            }
        }
        SetCurentChoose(null);
    }

    public override void ClearChooseObj()
    {
        SetCurentChoose(null);
    }

    /// <summary>
    /// Applies toggle semantics. When the player picks the object already chosen, the selection
    /// becomes null; a programmatic call keeps it. Example: click door A (A chosen), click A again
    /// (none chosen). The event fires on every call, even when nothing changed.
    /// </summary>
    private void SetCurentChoose(DrawObjPerspective obj, bool b_player_choose = true)
    {
        if (curent_choose == obj)
        {
            if (b_player_choose)
            {
                curent_choose = null;
            }
            else
            {
                curent_choose = obj;
            }
        }
        else
        {
            curent_choose = obj;
        }
        if (OnActionChooseObj != null)
        {
            OnActionChooseObj(curent_choose);
        }
    }

    /// <summary>
    /// Records the press hit and any handle under the pointer for `OnFreeUpOne`. Nothing is
    /// recorded while `b_in_render` is set.
    /// </summary>
    private void OnFreeDownOne()
    {
        if (b_in_render)
        {
            return;
        }
        down_obj = CheckRayObj();
        curent_choose_ctlsub = doctrl.CheckMousePosRayObjCtrl3D(curent_choose);
    }

    /// <summary>
    /// Any drag in free mode hands control to camera movement, whether or not a handle was grabbed.
    /// </summary>
    private void OnFreeDragOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose_ctlsub != null)
        {
            SetState(SceneMYState.ctrl_camera);
        }
        else
        {
            SetState(SceneMYState.ctrl_camera);
        }
    }

    /// <summary>
    /// On release with a handle grabbed, an `open_close_dw` handle on a chosen `ModelDWObj3D`
    /// toggles its open state. `CallActionOnChangeDWOpenState` runs only when the callback reports
    /// true. Without a handle, the press and release hits must be the same object. Clicking empty
    /// space (both null) therefore clears the selection, and clicking the chosen door again
    /// deselects it.
    /// </summary>
    private void OnFreeUpOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose_ctlsub != null)
        {
            DrawObjPerspective obj = curent_choose;
            if (obj is ModelDWObj3D)
            {
                if (curent_choose_ctlsub != null && curent_choose_ctlsub.type == ControlPointType.open_close_dw)
                {
                    ModelDWObj3D dobj = obj as ModelDWObj3D;
                    if (dobj != null)
                    {
                        dobj.ChangeOpenCloseState(delegate (bool b)
                        {
                            if (b)
                            {
                                CallActionOnChangeDWOpenState();
                            }
                        });
                    }
                    return;
                }
            }
        }
        else
        {
            up_obj = CheckRayObj();
            if (down_obj == up_obj)
            {
                SetCurentChoose(down_obj);
            }
        }
    }

    private void OnCtrlCameraDownOne()
    {
    }

    private void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        // With no touches the input is a mouse drag, which walks by the pointer delta. One touch
        // turns the view. For two touches, the normalised per-finger deltas are compared.
        if (Input.touchCount == 0)
        {
            Move();
            return;
        }
        if (touch_ids.Count == 1)
        {
            CameraRotate();
        }
        else if (touch_ids.Count == 2)
        {
            Vector2 t1 = oldTouchPos1.Value;
            Vector2 t2 = oldTouchPos2.Value;

            Vector2 t11 = curTouchPos1.Value;
            Vector2 t22 = curTouchPos2.Value;

            Vector2 det1 = t11 - t1;
            Vector2 det2 = t22 - t2;

            // A positive dot product means both fingers moved roughly the same way, which pans.
            // Example: deltas (10,0) and (8,2) give a dot above 0, so it pans; (10,0) and (-10,0)
            // give -1, so it zooms.
            if (Vector2.Dot(det1.normalized, det2.normalized) > 0)
            {
                OnMoveCamreaDragTwo();
            }
            else
            {
                OnZoomCameraDragTwo();
            }
        }
    }

    //移动相机
    private void OnMoveCamreaDragTwo()
    {
        Move();
    }

    /// <summary>
    /// Zooms by walking. `bl` is the old finger distance divided by the new one, and the distance
    /// walked grows with how far it departs from 1. Example: spreading from 100 to 125 px gives bl
    /// 0.8, so it moves forward 4 × `movespeed`. Pinching from 100 to 80 px gives 1.25, so it moves
    /// back 5 × `movespeed`.
    /// </summary>
    private void OnZoomCameraDragTwo()
    {
        Vector2 t1 = oldTouchPos1.Value;
        Vector2 t2 = oldTouchPos2.Value;

        Vector2 t11 = curTouchPos1.Value;
        Vector2 t22 = curTouchPos2.Value;

        float oldD = Vector2.Distance(t1, t2);
        float curD = Vector2.Distance(t11, t22);

        float bl = oldD / curD;
        if (bl < 1)
        {
            MoveForward((1 - bl) * 20);
        }
        else if (bl > 1)
        {
            MoveBack((bl - 1) * 20);
        }
    }

    private void OnRotateCameraUpOne()
    {
        // Ending a camera gesture returns to `free`, so the next press is treated as a possible
        // click.
        SetState(SceneMYState.free);
    }

    /// <summary>
    /// Press entry point for both touch and left mouse. It first captures current and old
    /// positions. In render mode it only takes the camera path.
    /// </summary>
    private void OnPointerDownOne(List<int> touch_ids) {
        UpdateCurOldTouchPosition(touch_ids);
        if (b_in_render)
        {
            OnCtrlCameraDownOne();
            UpdateOldTouchPosition();
            return;
        }

        // True for two or more simultaneous pointers. Multi-pointer presses take only the camera
        // path, and only in the `free` and `ctrl_choose_obj` states.
        bool b_2d_2 = touch_ids.Count >= 2;
        if (!b_2d_2)
        {
            UpdateOldTouchPosition();
            switch (state)
            {
                case SceneMYState.free:
                    OnFreeDownOne();
                    break;
                case SceneMYState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
            }
        }

        if (b_2d_2)
        {
            UpdateOldTouchPosition();
            switch (state)
            {
                case SceneMYState.free:
                case SceneMYState.ctrl_choose_obj:
                    OnCtrlCameraDownOne();
                    break;
            }
        }
        // The baseline is refreshed again at the end so the first drag measures its delta from
        // this press.
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Drag entry point. `Move` and `CameraRotate` read the delta between old and current
    /// positions, so the baseline must be reset after every handled frame.
    /// </summary>
    private void OnDragOne(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        // When fingers are added or lifted, the tracked positions jump. Such a frame only resyncs
        // the baseline and does nothing else. Example: a second finger landing would otherwise
        // register as a large pan or zoom.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }
        if (b_in_render)
        {
            OnCtrlCameraDragOne(touch_ids);
            UpdateOldTouchPosition();
            return;
        }

        bool b_2d_2 = touch_ids.Count >= 2;
        if (!b_2d_2)
        {
            switch (state)
            {
                case SceneMYState.free:
                    OnFreeDragOne();
                    break;
                case SceneMYState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }
        }

        // A second finger in free mode first switches to `ctrl_camera`. Later two-pointer drags
        // then pan or zoom.
        if (b_2d_2)
        {
            switch (state)
            {
                case SceneMYState.free:
                    SetState(SceneMYState.ctrl_camera);
                    break;
                case SceneMYState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }
        }
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Release entry point. It mirrors the press routing and returns camera states to `free`. In
    /// `free` with a single pointer it finishes a click through `OnFreeUpOne`.
    /// </summary>
    private void OnPointerUpOne(List<int> touch_ids) {
        UpdateCurOldTouchPosition(touch_ids);
        if (b_in_render)
        {
            OnRotateCameraUpOne();
            UpdateOldTouchPosition();
            return;
        }

        bool b_2d_2 = touch_ids.Count >= 2;
        if (!b_2d_2)
        {
            switch (state)
            {
                case SceneMYState.free:
                    OnFreeUpOne();
                    break;
                case SceneMYState.ctrl_camera:
                    OnRotateCameraUpOne();
                    break;
            }
        }

        if (b_2d_2)
        {
            switch (state)
            {
                case SceneMYState.free:
                case SceneMYState.ctrl_choose_obj:
                    OnRotateCameraUpOne();
                    break;
            }
        }
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Each key handler calls one `Move(Vector3)`, which applies a `movespeed * Time.deltaTime`
    /// step along the player's yaw axes.
    /// </summary>
    public void ActionGetKey_A_LeftArrow()
    {
        MoveLeft();
    }

    public void ActionGetKey_D_RightArrow()
    {
        MoveRight();
    }

    public void ActionGetKey_W_UpArrow()
    {
        MoveForward();
    }

    public void ActionGetKey_S_DownArrow()
    {
        MoveBack();
    }

    public override void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }

    public override void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }

    public override void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }

    public override void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }

    public override void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }

    public override void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }

    public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    /// <summary>
    /// Right mouse only turns the view, so a press just sets the baseline for the following drag.
    /// </summary>
    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
    }

    /// <summary>
    /// Turns the view on a right-button drag regardless of `state` and `b_in_render`. It uses the
    /// same resync rule as `OnDragOne` when the pointer count changes.
    /// </summary>
    public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }

        CameraRotate();
        UpdateOldTouchPosition();
    }

    public override void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
    }

    public override void ActionScroll(PointerEventData eventData)
    {
        float bl = Input.GetAxis("Mouse ScrollWheel");
        // The wheel axis reads 0 when idle, so no move is issued. A positive value moves along the
        // camera's forward.
        if (bl != 0)
        {
            // Scrolling moves along the camera's forward at 15 × movespeed
            // per wheel unit.
            Vector3 dir = camera23D.transform.forward * bl * movespeed * 15;
            Move(dir);
        }
    }

    /// <summary>
    /// Moves into this view. Without a camera, the callback runs immediately. Otherwise
    /// `DoCameraMY` takes the camera to `camera_pos` and `look_pos` with `fieldOfView`, optionally
    /// at once. On completion the camera is re-parented to the player, the pose is saved into the
    /// data, and then the caller's action runs.
    /// </summary>
    public override void IntoView(Action action, bool b_immediately = false)
    {
        if (camera23D == null) {
            if(action != null) {
                action();
            }
            return;
        }

        Vector3 old_euler = player.eulerAngles;
        player.eulerAngles = new Vector3(xRotation, yRotation, 0);
        Vector3 forr = player.transform.forward;
        player.eulerAngles = old_euler;

        Vector3 pos = camera_pos;
        Vector3 t_pos = new Vector3(pos.x, height, pos.z);
        // The capsule height follows the eye height so the player fits under the ceiling limit
        // given by `GetMaxHeight`.
        controller.height = height;

        Action action_back = delegate ()
        {
            SetPlayerInfo();

            ExtractCameraInfo();

            if (action != null)
            {
                action();
            }
        };
        DoCameraMY(fieldOfView, camera_pos, look_pos, action_back, b_immediately);
        // Cleared so later `InitCameraInfo` calls keep the current pose instead of resetting to
        // the default.
        b_first = false;
    }

    /// <summary>
    /// Applies the stored pose. The capsule centre is set at half the eye height, raised by
    /// `skinWidth`, and yaw goes on the player. The camera is parented with pitch only, at local y
    /// of half the height. Example: height 1.2 puts the player at 0.6 and the camera 0.6 above it,
    /// so the eye is near 1.2. Unit scale keeps local offsets equal to world units.
    /// </summary>
    private void SetPlayerInfo() {
        Vector3 pos = camera_pos;
        Vector3 t_pos = new Vector3(pos.x, height * 0.5f, pos.z);
        player.transform.localScale = Vector3.one;
        player.position = (t_pos + new Vector3(0, controller.skinWidth, 0));
        player.eulerAngles = new Vector3(0, yRotation, 0);

        camera23D.transform.parent = player;
        camera23D.transform.localEulerAngles = new Vector3(xRotation, 0, 0);
        camera23D.transform.localPosition = new Vector3(0, height * 0.5f, 0);
    }

    /// <summary>
    /// Lowest eye height in world units; it is also subtracted from the house height in
    /// `GetMaxHeight`.
    /// </summary>
    private const float min_h = 0.2f;
    /// <summary>
    /// Current eye height in world units. `IntoView` and `NotifiedChangeHeightMY` copy it into the
    /// capsule.
    /// </summary>
    private float height = 1.2f;
    /// <summary>
    /// Sets the eye height from a world value and returns its slider position. The value is capped
    /// at the maximum and mapped linearly so that `min_h` gives 0 and the maximum gives 1. Example:
    /// max 2.6 and h 1.2 give (1.2 - 0.2) / 2.4 ≈ 0.417. A zero range returns 1 instead of dividing
    /// by zero.
    /// </summary>
    public float GetSliderValueHeight(float h) {
        float maxh = GetMaxHeight();
        if (h > maxh) {
            h = maxh;
        }
        height = h;
        float range = (maxh - min_h);
        if (range == 0) {
            return 1;
        }
        return (height - min_h) / range;
    }

    /// <summary>
    /// Inverse of `GetSliderValueHeight`. Example: max 2.6 and f 0.5 give 0.2 + 0.5 × 2.4 = 1.4.
    /// </summary>
    public float GetCameraHeightBySliderValue(float f) {
        float range = (GetMaxHeight() - min_h);
        return min_h + f * range;
    }

    /// <summary>
    /// Ceiling-based limit. The house height is in plan units, so dividing by 1000 gives world
    /// units, and `min_h` is subtracted. Example: 2800 gives 2.6. When the draw controller, its
    /// data or the house is missing, it falls back to 2.5.
    /// </summary>
    private float GetMaxHeight() {
        if (doctrl == null) {
            return 2.5f;
        }
        if (doctrl.data == null) {
            return 2.5f;
        }
        if (doctrl.house_client == null) {
            return 2.5f;
        }
        return (doctrl.house_client.height * 1.0f / 1000f) - min_h;
    }

    /// <summary>
    /// Slider callback. It converts the value to a height, resizes the capsule and repositions the
    /// player and camera right away.
    /// </summary>
    public void NotifiedChangeHeightMY(float f) {
        height = GetCameraHeightBySliderValue(f);
        controller.height = height;
        SetPlayerInfo();
    }

    /// <summary>
    /// Turns by the first pointer's delta. A drag across the full screen width yaws 180° and across
    /// the full height pitches 90°. Example: 96 px on a 1920 px wide screen adds 4.8° of yaw.
    /// Dragging upward lowers `xRotation`, tilting the view up, within ±70°. The new pose is
    /// applied and `camera_pos` is updated.
    /// </summary>
    private void CameraRotate()
    {
        float disx = 0;
        float disy = 0;
        Vector2 t1 = oldTouchPos1.Value;
        Vector2 t11 = curTouchPos1.Value;

        disx = t11.x - t1.x;
        disy = t11.y - t1.y;

        disx = GetRotateDisRight(disx);
        disy = GetRotateDisUp(disy);

        xRotation -= disy;
        xRotation = Mathf.Clamp(xRotation, -70, 70);
        yRotation += disx;
        
        SetPlayerInfo();
        ExtractCameraInfoLocal();
    }

    /// <summary>
    /// Without a camera the pixel delta is returned unscaled.
    /// </summary>
    float GetRotateDisRight(float f)
    {
        if (camera23D == null) {
            return f;
        }
        return f / Screen.width * 180;
    }

    float GetRotateDisUp(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        return f / Screen.height * 90;
    }

    /// <summary>
    /// Walks by the first pointer's delta. Vertical drag maps onto the camera's forward and
    /// horizontal drag onto its right. The result is normalised, so speed is `movespeed` however
    /// long the drag; a zero delta gives no movement.
    /// </summary>
    private void Move()
    {
        float disx = 0;
        float disy = 0;
        Vector2 t1 = oldTouchPos1.Value;
        Vector2 t11 = curTouchPos1.Value;

        disx = t11.x - t1.x;
        disy = t11.y - t1.y;

        var move_dir = camera23D.transform.forward * disy + camera23D.transform.right * disx;

        move_dir = move_dir.normalized * movespeed;
        Move(move_dir);
    }

    /// <summary>
    /// Moves the capsule through the CharacterController so walls and floors block it. The walk
    /// step and the gravity step are separate `Move` calls. Example: dt 0.02 and gravity 20 give a
    /// 0.008 downward step. Afterwards the camera's world position is stored in `camera_pos`.
    /// </summary>
    private void Move(Vector3 dir)
    {
        controller.Move(dir * Time.deltaTime);
        Vector3 added_velocity = Vector3.zero;
        added_velocity.y -= gravity * Time.deltaTime;
        controller.Move(added_velocity * Time.deltaTime);

        ExtractCameraInfoLocal();
    }

    /// <summary>
    /// Uses the player's forward, which carries yaw only. Walking stays level however far the
    /// camera is pitched. `bl` scales the step for pinch zoom.
    /// </summary>
    private void MoveForward(float bl = 1.0f)
    {
        Move(player.transform.forward * movespeed * bl);
    }

    private void MoveBack(float bl = 1.0f)
    {
        Move(-player.transform.forward * movespeed * bl);
    }

    private void MoveLeft()
    {
        Move(-player.transform.right * movespeed);
    }

    private void MoveRight()
    {
        Move(player.transform.right * movespeed);
    }

    /// <summary>
    /// Joystick input: x strafes and y walks forward. The vector is not normalised, so a partial
    /// tilt walks slower.
    /// </summary>
    public void MoveRocker(Vector2 dir)
    {
        Move((player.transform.right * dir.x + player.transform.forward * dir.y) * movespeed);
    }

    /// <summary>
    /// Target point for `IntoView`, in world units at eye height. `SetManYouStartPlayerPoint` sets
    /// it.
    /// </summary>
    protected Vector3 look_pos { get; set; }

    public void Init() {

    }

    /// <summary>
    /// A true argument saves the current pose into the scene data. A false argument resets to the
    /// default start pose.
    /// </summary>
    public override void OnSceneDataModelChange(bool b) {
        if (b) {
            ExtractCameraInfo();
        }
        else {
            InitDefaultCameraInfo();
        }
    }

    /// <summary>
    /// Restores a saved pose only when the stored view type is 4, the type `ExtractCameraInfo`
    /// writes. Missing data or any other view type resets to the default, but only while `b_first`
    /// is set. After the first entry the current pose is kept.
    /// </summary>
    protected override void InitCameraInfo()
    {
        base.InitCameraInfo();
        if (doctrl == null || doctrl.data == null || doctrl.data.camerainfo == null || doctrl.data.camerainfo.view_type < 2)
        {
            if (b_first)
            {
                InitDefaultCameraInfo();
            }
        }
        else {
            if (doctrl.data.camerainfo.view_type == 4)
            {
                camera_pos = doctrl.data.camerainfo.camera_pos.ToVector3();
                xRotation = doctrl.data.camerainfo.xRotation;
                yRotation = doctrl.data.camerainfo.yRotation;
            }
            else {
                if (b_first)
                {
                    InitDefaultCameraInfo();
                }
            }
        }
    }

    protected override void InitDefaultCameraInfo()
    {
        base.InitDefaultCameraInfo();
        InitPlayerDefault();
    }

    /// <summary>
    /// Persists the pose. It creates `camerainfo` when absent and writes view type 4, the camera's
    /// world position (the eye, not the feet) and both angles. It does nothing without a camera,
    /// controller or data.
    /// </summary>
    public override void ExtractCameraInfo()
    {
        if (camera23D == null)
        {
            return;
        }
        if (doctrl == null)
        {
            return;
        }
        if (doctrl.data == null)
        {
            return;
        }
        if (doctrl.data.camerainfo == null)
        {
            doctrl.data.camerainfo = new CameraInfo();
        }
        doctrl.data.camerainfo.view_type = 4;
        doctrl.data.camerainfo.camera_pos = new Data.Common.FPoint3(camera23D.transform.position);
        doctrl.data.camerainfo.xRotation = xRotation;
        doctrl.data.camerainfo.yRotation = yRotation;
    }

    /// <summary>
    /// Updates only the in-memory `camera_pos`; the scene data is not touched.
    /// </summary>
    protected void ExtractCameraInfoLocal()
    {
        camera_pos = camera23D.transform.position;
    }

    /// <summary>
    /// Resets to the plan's start point, or to the given room's start point. Plan units are divided
    /// by 1000 to get world units, and both angles are zeroed so the view faces world forward. It
    /// does nothing without `info`.
    /// </summary>
    private void InitPlayerDefault(RoomInfo curent_room = null) {
        if (info == null) {
            return;
        }
        Vector2 t_v = info.GetPlayerStartPos();
        if (curent_room != null) {
            t_v = curent_room.player_start_pos;
        }
        xRotation = 0;
        yRotation = 0;
        camera_pos = new Vector3(t_v.x / 1000f,height,t_v.y/1000f);
    }

    //进入漫游方式
    public void SetManYouStartPlayerPoint(object choose_obj) {
        if (info == null) {
            return;
        }
        Vector2 look_obj_pos = Vector2.zero;
        Vector2 dir = Vector2.zero;
        Vector2 start_player = Vector2.zero;

        RoomInfo target_room_info = null;
        if (choose_obj == null)
        {
            target_room_info = null;
        }
        else if (choose_obj is IconDW2D)
        {
            IconDW2D target = (choose_obj as IconDW2D);
            target_room_info = LookAtTarget(target);
            if (target != null)
            {
                look_obj_pos = (target.wp1 + (target.wp2 - target.wp1).normalized * target.dis);
            }
        }
        else if (choose_obj is IconPC2D)
        {
            IconPC2D target = (choose_obj as IconPC2D);
            target_room_info = LookAtTarget(target);
            if (target != null && target.info != null)
            {
                look_obj_pos = (target.info.dw_start_point + target.info.dw_end_point) * 0.5f;
            }
        }
        else if (choose_obj is WallSegmentPoint2D)
        {
            WallSegmentPoint2D target = (choose_obj as WallSegmentPoint2D);
            target_room_info = LookAtTarget(target);
            if (target != null)
            {
                look_obj_pos = target.point;
            }
        }
        else if (choose_obj is WallLine2D)
        {
            WallLine2D target = (choose_obj as WallLine2D);
            target_room_info = LookAtTarget(target);
            if (target != null && target.wall != null && target.wall.data != null && target.wall.data.line != null && target.wall.data.line.start != null && target.wall.data.line.end != null)
            {
                look_obj_pos = (target.wall.data.line.start.ToVector2() + target.wall.data.line.end.ToVector2()) * 0.5f;
            }
        }
        else if (choose_obj is RoomObj2D)
        {
            RoomObj2D target = (choose_obj as RoomObj2D);
            target_room_info = LookAtTarget(target);
            if (target != null && target.room != null)
            {
                look_obj_pos = target.room.player_start_pos;
            }
        }
        else if (choose_obj is MeshObj3D)
        {
            MeshObj3D target = (choose_obj as MeshObj3D);
            target_room_info = LookAtTarget(target);
            if (target != null && target.meshs != null)
            {
                Vector3 cc = target.GetAnchor() * 1000;
                look_obj_pos = new Vector2(cc.x, cc.z);
            }
        }
        else if (choose_obj is ModelObj3D)
        {
            ModelObj3D target = (choose_obj as ModelObj3D);
            target_room_info = LookAtTarget(target);
            if (target != null)
            {
                look_obj_pos = new Vector2(target.anchor.x, target.anchor.z) * 1000;
            }
        }
        else if (choose_obj is ModelObj2D)
        {
            ModelObj2D target = (choose_obj as ModelObj2D);
            target_room_info = LookAtTarget(target);
            if (target != null)
            {
                look_obj_pos = target.anchor2d;
            }
        }
        else if (choose_obj is ModelDWObj3D)
        {
            ModelDWObj3D target = (choose_obj as ModelDWObj3D);
            if (target != null && target.subs != null && target.subs.Count > 0) {
                // For a `ModelDWObj3D` or `ModelPCObj3D` that has subs, its last sub stands in for
                // it in both the room lookup and the look point.
                target = target.subs[target.subs.Count - 1];
            }
            target_room_info = LookAtTarget(target);
            if (target != null && target.model != null)
            {
                Vector3 cc = target.model.transform.position;
                look_obj_pos = new Vector2(cc.x, cc.z) * 1000;
            }
        }
        else if (choose_obj is ModelPCObj3D)
        {
            ModelPCObj3D target = (choose_obj as ModelPCObj3D);
            if (target != null && target.subs != null && target.subs.Count > 0)
            {
                target = target.subs[target.subs.Count - 1];
            }
            target_room_info = LookAtTarget(target);
            if (target != null && target.model != null)
            {
                Vector3 cc = target.model.transform.position;
                look_obj_pos = new Vector2(cc.x, cc.z) * 1000;
            }
        }
        else if (choose_obj is StraightPrism2D)
        {
            StraightPrism2D target = (choose_obj as StraightPrism2D);
            target_room_info = LookAtTarget(target);
            if (target != null)
            {
                look_obj_pos = target.c;
            }
        }
        else if (choose_obj is StraightPrismLine2D)
        {
            StraightPrismLine2D target = (choose_obj as StraightPrismLine2D);
            Vector2 dd = Vector2.zero;
            target_room_info = LookAtTarget(target, ref dd);
            if (target != null)
            {
                look_obj_pos = dd;
            }
        }
        // Finds the room edge nearest the look point. Edges are read as a closed loop, so the last
        // vertex joins the first. An edge counts only when both end angles toward the point are
        // under 135°, meaning the point lies roughly alongside it. The edge rotated 90° becomes
        // the normal. If no edge qualifies, the normal stays `Vector2.up`.
        if (target_room_info != null)
        {
            List<Vector2> room_pol_v = target_room_info.pol_in_vs;
            Vector2 look_dir = Vector2.up;
            float found_min_dis = float.MaxValue;
            for (int i_i = 0; i_i < room_pol_v.Count; i_i++) {
                Vector2 i = room_pol_v[i_i];
                Vector2 j = room_pol_v[(i_i + 1) % room_pol_v.Count];
                float dis = GeometryHelper.GetDistance(i, j, look_obj_pos);
                if (dis < found_min_dis)
                {
                    if ((Vector2.Angle(j - i, look_obj_pos - i) < 135) && (Vector2.Angle(i - j, look_obj_pos - j) < 135) )
                    {
                        found_min_dis = dis;
                        look_dir = GeometryHelper.Rotate(j - i, 90).normalized;
                    }
                }
            }
            CheckLookDirAndStartPoint_(room_pol_v, look_obj_pos, look_dir, ref dir, ref start_player);
        }
        else
        {
            dir = Vector2.up;
            look_obj_pos = info.GetPlayerStartPos() + dir * 1000;
            start_player = info.GetPlayerStartPos();
        }
        // Converts plan units to world units. Both points are then set at eye height, so the
        // derived pitch is 0 and only the yaw depends on the look direction.
        start_player /= 1000f;
        look_obj_pos /= 1000f;
        camera_pos = new Vector3(start_player.x, height, start_player.y);
        look_pos = new Vector3(look_obj_pos.x, height, look_obj_pos.y);

        Vector3 euler = Quaternion.LookRotation((look_pos - camera_pos).normalized, Vector3.up).eulerAngles;
        xRotation = euler.x;
        yRotation = euler.y;
    }

    /// <summary>
    /// Chooses where to stand. Rays of 1,000,000 plan units run from the look point along the
    /// normal and at ±45°, each in both directions, for six rays in all. For each ray, `CheckInter`
    /// gives the nearest valid wall crossing, and the farthest of these wins. The player stands
    /// midway between it and the look point, facing the point. Example: a crossing 4000 away puts
    /// the player 2000 from the object. If no ray hits, the ref values are left unchanged.
    /// </summary>
    private void CheckLookDirAndStartPoint_(List<Vector2> pol, Vector2 lookpoint, Vector2 normal, ref Vector2 dir, ref Vector2 playerpoint) {
        Vector2 check_down_dir = normal;
        Vector2 check_down_rotate45_dir = GeometryHelper.Rotate(check_down_dir, 45);
        Vector2 check_down_nrotate45_dir = GeometryHelper.Rotate(check_down_dir, -45);
        int len = 1000000;
        Vector2 check_down_dir_end = lookpoint + check_down_dir * len;
        Vector2 check_down_dir_end2 = lookpoint - check_down_dir * len;
        Vector2 check_down_rotate45_dir_end = lookpoint + check_down_rotate45_dir * len;
        Vector2 check_down_rotate45_dir_end2 = lookpoint - check_down_rotate45_dir * len;
        Vector2 check_down_nrotate45_dir_end = lookpoint + check_down_nrotate45_dir * len;
        Vector2 check_down_nrotate45_dir_end2 = lookpoint - check_down_nrotate45_dir * len;
        List<Vector2> ends = new List<Vector2>() {
            check_down_dir_end,
            check_down_dir_end2,
            check_down_rotate45_dir_end,
            check_down_rotate45_dir_end2,
            check_down_nrotate45_dir_end,
            check_down_nrotate45_dir_end2
        };

        Vector2 check_inter = Vector2.zero;
        Vector2 iner1 = Vector2.zero;
        float found_max = 0;
        for (int j = 0; j < ends.Count; j++)
        {
            if (CheckInter(pol, lookpoint, ends[j], ref iner1))
            {
                float d = Vector2.Distance(iner1, lookpoint);
                if (d > found_max)
                {
                    found_max = d;
                    check_inter = iner1;
                }
            }
        }
        if (found_max > 0)
        {
            playerpoint = (check_inter + lookpoint) * 0.5f;
            dir = (lookpoint - check_inter).normalized;
        }
    }

    /// <summary>
    /// Finds the nearest crossing of segment p0–p1 with the polygon's edges, reading the edges as a
    /// closed loop. A crossing counts only when the midpoint between it and p0 lies inside the
    /// polygon, which rejects paths that leave the room. It must also be at least 200 plan units
    /// from p0, which skips the wall the look point sits on. It returns false and leaves `iner1`
    /// unchanged when nothing qualifies.
    /// </summary>
    private bool CheckInter(List<Vector2> pol, Vector2 p0, Vector2 p1, ref Vector2 iner1) {
        bool returnb = false;
        float found_min_dis = float.MaxValue;
        for (int i = 0; i < pol.Count; i++) {
            Vector2 ii = pol[i];
            Vector2 jj = pol[(i + 1) % pol.Count];
            Vector2 inter = Vector2.zero;
            if (GeometryHelper.CheckSegmentIntersect(p0,p1,ii,jj,ref inter)) {
                if (GeometryHelper.CheckInPolygon(pol,(inter + p0) * 0.5f)) {
                    float d = Vector2.Distance(inter, p0);
                    if (!(d < 200) && d < found_min_dis)
                    {
                        iner1 = inter;
                        found_min_dis = d;
                        returnb = true;
                    }
                }
            }
        }
        return returnb;
    }

    /// <summary>
    /// Room for an `IconDW2D`. It finds the wall that `BLL.Find.FindDWBelongWallInfo` gives for the
    /// target's data, then the rooms on that wall, and returns the one with the largest area. A
    /// room must have area above 0 to be picked. Any missing input returns null.
    /// </summary>
    private RoomInfo LookAtTarget(IconDW2D target)
    {
        if (info == null)
        {
            return null;
        }
        if (target == null)
        {
            return null;
        }
        if (doctrl == null)
        {
            return null;
        }
        if (doctrl.mng == null)
        {
            return null;
        }
        WallInfo belong_wall_info = BLL.Find.FindDWBelongWallInfo(info, target.data);
        List<RoomInfo> belong_rooms_info = BLL.Find.FindWallInfoBelongRoomInfo(info, belong_wall_info);
        float found = 0;
        RoomInfo returnv = null;
        for (int j = 0; j < belong_rooms_info.Count; j++)
        {
            RoomInfo item = belong_rooms_info[j];
            if (item != null)
            {
                if (item.area > found)
                {
                    returnv = item;
                    found = item.area;
                }
            }
        }
        return returnv;
    }

    /// <summary>
    /// Same lookup as the `IconDW2D` overload, using the `IconPC2D` target's data: the largest-area
    /// room on its wall.
    /// </summary>
    private RoomInfo LookAtTarget(IconPC2D target)
    {
        if (info == null)
        {
            return null;
        }
        if (target == null)
        {
            return null;
        }
        if (doctrl == null)
        {
            return null;
        }
        if (doctrl.mng == null)
        {
            return null;
        }
        WallInfo belong_wall_info = BLL.Find.FindDWBelongWallInfo(info, target.data);
        List<RoomInfo> belong_rooms_info = BLL.Find.FindWallInfoBelongRoomInfo(info, belong_wall_info);

        float found = 0;
        RoomInfo returnv = null;
        for (int j = 0; j < belong_rooms_info.Count; j++)
        {
            RoomInfo item = belong_rooms_info[j];
            if (item != null)
            {
                if (item.area > found)
                {
                    returnv = item;
                    found = item.area;
                }
            }
        }
        return returnv;
    }

    /// <summary>
    /// Collects the rooms of every wall meeting at the point and returns the largest by area. A
    /// room listed twice does not change the result.
    /// </summary>
    private RoomInfo LookAtTarget(WallSegmentPoint2D target)
    {
        if (info == null)
        {
            return null;
        }
        if (target == null)
        {
            return null;
        }
        if (doctrl == null)
        {
            return null;
        }
        if (doctrl.mng == null)
        {
            return null;
        }
        List<RoomInfo> belong_rooms_info = new List<RoomInfo>();
        for (int i = 0; i < target.walls.Count; i++)
        {
            WallInfo wall = target.walls[i];
            if (wall != null)
            {
                belong_rooms_info.AddRange(BLL.Find.FindWallInfoBelongRoomInfo(info, wall));
            }
        }
        float found = 0;
        RoomInfo returnv = null;
        for (int j = 0; j < belong_rooms_info.Count; j++)
        {
            RoomInfo item = belong_rooms_info[j];
            if (item != null)
            {
                if (item.area > found)
                {
                    returnv = item;
                    found = item.area;
                }
            }
        }
        return returnv;
    }

    /// <summary>
    /// Room for a `WallLine2D`: the room that the wall's manager reports, or null when the manager
    /// or room is absent.
    /// </summary>
    private RoomInfo LookAtTarget(WallLine2D target)
    {
        if (info == null)
        {
            return null;
        }
        if (target == null)
        {
            return null;
        }
        if (doctrl == null)
        {
            return null;
        }
        if (doctrl.mng == null)
        {
            return null;
        }
        WallMng w_mng = doctrl.mng.FindWallMng(target.wall);
        if (w_mng == null)
        {
            return null;
        }
        RoomMng r_mng = w_mng.FindBelongRoomMng();
        if (r_mng != null)
        {
            return r_mng.info;
        }
        return null;
    }

    /// <summary>
    /// A `RoomObj2D` supplies its own room directly.
    /// </summary>
    private RoomInfo LookAtTarget(RoomObj2D target)
    {
        if (info == null)
        {
            return null;
        }
        if (target == null)
        {
            return null;
        }
        return target.room;
    }

    /// <summary>
    /// Room for a `MeshObj3D`, decided by its first mesh only. It returns null when there are no
    /// meshes or the first has no transform.
    /// </summary>
    private RoomInfo LookAtTarget(MeshObj3D target)
    {
        if (target == null)
        {
            return null;
        }
        if (target.meshs == null)
        {
            return null;
        }
        if (target.meshs.Count == 0)
        {
            return null;
        }
        CustomMesh mesh = target.meshs[0];
        if (mesh.transform == null)
        {
            return null;
        }
        if (info == null)
        {
            return null;
        }
        RoomMng r_mng = mesh.FindBelongRoomMng();
        if (r_mng != null)
        {
            return r_mng.info;
        }
        return null;
    }

    /// <summary>
    /// Delegates to the model's own `GetInRoomInfo` for the current plan.
    /// </summary>
    private RoomInfo LookAtTarget(ModelObj3D target)
    {
        if (target == null)
        {
            return null;
        }
        return target.GetInRoomInfo(info);
    }

    /// <summary>
    /// Room that the model's manager reports through `FindBelongRoomMng`.
    /// </summary>
    private RoomInfo LookAtTarget(ModelDWObj3D target)
    {
        if (info == null)
        {
            return null;
        }
        if (target == null)
        {
            return null;
        }
        if (target.mng == null)
        {
            return null;
        }
        RoomMng r_mng = target.mng.FindBelongRoomMng();
        if (r_mng != null)
        {
            return r_mng.info;
        }
        return null;
    }

    /// <summary>
    /// Same as the `ModelDWObj3D` overload, but it also requires the manager's info and data to be
    /// present.
    /// </summary>
    private RoomInfo LookAtTarget(ModelPCObj3D target)
    {
        if (info == null)
        {
            return null;
        }
        if (target == null || target.mng == null || target.mng.info == null || target.mng.info.data == null)
        {
            return null;
        }
        RoomMng r_mng = target.mng.FindBelongRoomMng();
        if (r_mng != null)
        {
            return r_mng.info;
        }
        return null;
    }

    /// <summary>
    /// Returns the first room, in `info.rooms` order, whose inner polygon contains the prism centre
    /// and none of whose hole polygons does. The hole lists from every dictionary entry are merged
    /// before testing.
    /// </summary>
    private RoomInfo LookAtTarget(StraightPrism2D target)
    {
        if (info == null)
        {
            return null;
        }
        Vector2 c = target.c;
        for (int i = 0; i < info.rooms.Count; i++) {
            RoomInfo item = info.rooms[i];
            if (item != null) {
                if (GeometryHelper.CheckInPolygon(item.pol_in_vs, c))
                {
                    List<List<Vector2>> holes_pols2 = new List<List<Vector2>>();
                    foreach (var kv in item.holes_pols2)
                    {
                        if (kv.Value != null)
                        {
                            holes_pols2.AddRange(kv.Value);
                        }
                    }
                    bool b_in_hole_pols = false;
                    for (int h_i = 0; h_i < holes_pols2.Count; h_i++) {
                        if (GeometryHelper.CheckInPolygon(holes_pols2[h_i], c))
                        {
                            b_in_hole_pols = true;
                            break;
                        }
                    }
                    if (!b_in_hole_pols) {
                        return item;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Also outputs, through `c`, the bounding-box centre of the line path, which the caller uses
    /// as the look point. Example: path (0,0), (4000,0), (4000,2000) gives c = (2000,1000). The
    /// room test then matches the `StraightPrism2D` overload.
    /// </summary>
    private RoomInfo LookAtTarget(StraightPrismLine2D target, ref Vector2 c)
    {
        if (info == null)
        {
            return null;
        }
        if (target == null)
        {
            return null;
        }
        if (target.mng == null)
        {
            return null;
        }
        if (target.mng.info == null)
        {
            return null;
        }
        if (target.mng.info.line == null)
        {
            return null;
        }
        List<Vector2> line_path = target.mng.info.line.GetPaths();
        float minx = GeometryHelper.GetMinX(line_path);
        float maxx = GeometryHelper.GetMaxX(line_path);
        float miny = GeometryHelper.GetMinY(line_path);
        float maxy = GeometryHelper.GetMaxY(line_path);
        c = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
        Vector2 currentc = c;
        for (int i = 0; i < info.rooms.Count; i++)
        {
            RoomInfo item = info.rooms[i];
            if (item != null)
            {
                if (GeometryHelper.CheckInPolygon(item.pol_in_vs, currentc))
                {
                    List<List<Vector2>> holes_pols2 = new List<List<Vector2>>();
                    foreach (var kv in item.holes_pols2)
                    {
                        if (kv.Value != null)
                        {
                            holes_pols2.AddRange(kv.Value);
                        }
                    }
                    bool b_in_hole_pols = false;
                    for (int h_i = 0; h_i < holes_pols2.Count; h_i++)
                    {
                        if (GeometryHelper.CheckInPolygon(holes_pols2[h_i], currentc))
                        {
                            b_in_hole_pols = true;
                            break;
                        }
                    }
                    if (!b_in_hole_pols)
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same containment-minus-holes room test as for `StraightPrism2D`, applied to the model's 2D
    /// anchor.
    /// </summary>
    private RoomInfo LookAtTarget(ModelObj2D target)
    {
        if (info == null)
        {
            return null;
        }
        Vector2 c = target.anchor2d;
        for (int i = 0; i < info.rooms.Count; i++)
        {
            RoomInfo item = info.rooms[i];
            if (item != null)
            {
                if (GeometryHelper.CheckInPolygon(item.pol_in_vs, c))
                {
                    List<List<Vector2>> holes_pols2 = new List<List<Vector2>>();
                    foreach (var kv in item.holes_pols2)
                    {
                        if (kv.Value != null)
                        {
                            holes_pols2.AddRange(kv.Value);
                        }
                    }
                    bool b_in_hole_pols = false;
                    for (int h_i = 0; h_i < holes_pols2.Count; h_i++)
                    {
                        if (GeometryHelper.CheckInPolygon(holes_pols2[h_i], c))
                        {
                            b_in_hole_pols = true;
                            break;
                        }
                    }
                    if (!b_in_hole_pols)
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }
}
