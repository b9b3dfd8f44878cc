/*
 * Runs a first-person walk through the house model. A player transform is moved by a
 * CharacterController and carries the camera as a child, with yaw on the player and pitch on the
 * camera. Keyboard moves are polled in LateUpdate. Mouse and touch callbacks from the base class
 * pass through a two-mode state (free for clicking objects, ctrl_camera for dragging) and end in
 * rotation, panning, pinch zoom or selection. Entering the mode turns off the model root's enabled
 * colliders, and exiting turns those same ones back on. Position and angles are saved to
 * doctrl.data.camerainfo with view_type 4 and read back from there.
 */
using Data.House;
using DG.Tweening;
using DrawObjs;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ModelClass;





/// <summary>
/// 场景控制类
/// 负责处理玩家移动，以及相机视角
/// 此节点跟随相机移动
/// </summary>
public class SceneControllerMY_ : SceneControllerBase_
{
    /// <summary>
    /// Speed passed to Move as a per-second velocity; Move multiplies it by Time.deltaTime, and the
    /// scroll wheel scales it by a further 15.
    /// </summary>
    [SerializeField]
    private float movespeed = 1.4f;//移动速度


    /// <summary>
    /// Move turns this into a per-frame drop of gravity * deltaTime * deltaTime, because deltaTime
    /// is applied twice; at 60 fps, 20 gives about 0.0056 per call.
    /// </summary>
    [SerializeField]
    private float gravity = 20.0f;//重力大小

    /// <summary>
    /// Assigned only by SetComponents; while it is null, LateUpdate does nothing.
    /// </summary>
    Transform player;//玩家节点
    CharacterController controller;//角色控制器

    /// <summary>
    /// Holds exactly the colliders that OnEnter switched off, so OnExit re-enables those and leaves
    /// colliders that were already disabled untouched.
    /// </summary>
    List<Collider> hide_colliders = new List<Collider>();

    /// <summary>
    /// Eye height in scene units. It feeds SetPlayerInfo, controller.height and camera_pos.y, and
    /// it changes through GetSliderValue and NotifiedChangeHeightMY.
    /// </summary>
    private float height = 1.5f;//人眼睛离地面高度

    //摄像头朝向
    private float xRotation = 0;//绕X轴Y轴旋转
    /// <summary>
    /// Both angles are in degrees. xRotation is pitch, set on the camera's local angles and clamped
    /// to ±70 in CameraRotate. yRotation is yaw, set on the player and never wrapped. Both are
    /// stored in camerainfo.
    /// </summary>
    private float yRotation = 0;//绕Y轴Z轴旋转

    /// <summary>
    /// Set by SetManYouStartPlayerPoint at eye height and passed to DoCameraMY by IntoView as the
    /// point to face.
    /// </summary>
    protected Vector3 look_pos { get; set; }//看着某点坐标

    /// <summary>
    /// In free, a click selects; in ctrl_camera, drags move or turn the view. A drag in free
    /// switches to ctrl_camera, and a release in ctrl_camera switches back to free.
    /// </summary>
    public SceneMYState state;//当前场景控制模式

    #region  选着物体逻辑区
    //当前选中的物体实例
    public DrawObjPerspective curent_choose { get; private set; }
    /// <summary>
    /// Called by SetCurentChoose with the resulting selection, which can be null, whether or not
    /// the selection changed.
    /// </summary>
    public Action<DrawObjPerspective> OnActionChooseObj;//当选中物体时情况

    //按下时检测到的当前选中物体的控制点
    private DrawObjs.CtlObjPerspective curent_choose_ctlsub = null;

    /// <summary>
    /// Drops every selection subscriber so nothing is called on this controller once it is torn
    /// down; OnDestroyDo calls it.
    /// </summary>
    protected override void UnRegisteredEvent()
    {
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
        base.OnDestroyDo();
        UnRegisteredEvent();
    }

    #endregion

    #region 组件功能区
    /// <summary>
    /// 设置组件(玩家和相机)
    /// </summary>
    /// <param name="cam"></param>
    /// <param name="player"></param>
    public void SetComponents(Camera cam, Transform player, DrawObjCtrl_ doctrl)
    {
        this.player = player;
        camera23D = cam;
        // The controller created here performs all movement in Move, and its skinWidth is added to
        // the player's height in SetPlayerInfo.
        controller = this.player.gameObject.AddComponent<CharacterController>();
        controller.radius = 0.1f; //玩家的胶囊体半径,设置大会导致可以通过相机透过墙
        this.doctrl = doctrl;
    }
    #endregion

    #region 游戏生命周期区

    public override void OnEnter()
    {
        base.OnEnter();

        // Cleared first so that only colliders disabled by this entry are restored on exit.
        hide_colliders.Clear();

        // When either guard returns, the list stays empty and OnExit restores nothing.
        if (JsonConvertModel.Instance == null) //数据保护
            return;
        var modelroot = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (modelroot.transform == null)
            return;

        // The parameterless GetComponentsInChildren skips inactive objects, and the check below
        // skips colliders already off, so both kinds are left as they are.
        var collids = modelroot.gameObject.GetComponentsInChildren<Collider>();
        foreach (var c in collids)
        {
            if (c == null) continue;
            if (c.enabled)
            {
                hide_colliders.Add(c);
                c.enabled = false;
            }
        }

    }

    public override void OnExit()
    {
        base.OnExit();

        // Unity's null check also skips colliders destroyed while the mode was active.
        for (int i = 0; i < hide_colliders.Count; i++)
        {
            var c = hide_colliders[i];
            if (c == null) continue;
            c.enabled = true;
        }

    }
    private void LateUpdate()
    {
        if (!b_active)
            return;

        if (player == null)//组件未初始化时
            return;

        // Falling below y = -1 resets the view to the default start (yaw and pitch zero) and
        // places the player there again.
        if (player.transform.position.y < -1)
        {
            InitPlayerDefault();
            SetPlayerInfo();

        }

        // The keys are checked independently. Holding W and D calls Move twice in one frame, and
        // each call applies its own gravity step.
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            MoveLeft();
        }
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            MoveRight();
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            MoveForward();
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            MoveBack();
        }

    }

    #endregion

    #region 公共方法区

    /// <summary>
    /// 点击检查物体是否能通过屏幕检测
    /// </summary>
    private DrawObjs.DrawObjPerspective CheckRayObj()
    {
        RaycastHit hit;
        // Casts from the mouse position through camera23D and takes the nearest hit. The hit is
        // mapped up to its ModelGroupCtl and then to doctrl's draw object, and only a ModelDWObj3D
        // is returned; anything else gives null.
        if (UnityEngine.Physics.Raycast(camera23D.ScreenPointToRay(Input.mousePosition), out hit))
        {
            var clickObject = hit.transform;
            if (clickObject != null)
            {
                var mgtctl = clickObject.GetComponentInParent<ModelGroupCtl>();
                if (mgtctl != null)
                {
                    var draw_obj_3d = this.doctrl.FindDrawObj3D(mgtctl);
                    if (draw_obj_3d != null)
                    {
                        if (draw_obj_3d is ModelDWObj3D)
                        {
                            return draw_obj_3d;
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
    /// 检查是否需要切换选中状态
    /// </summary>
    protected override void CheckChooseState()
    {
        // Only a MeshObj3D selection can be handed on. The selection moves to the first entry of
        // doctrl.modeldwobjs3d whose GetPrtObjs passes GeometryHelper.CheckContains against the
        // mesh's own. Passing false keeps that object selected even if it is already the current
        // one.
        if (curent_choose == null)
            return;

        if (curent_choose is MeshObj3D)
        {
            var curentmesh = curent_choose as MeshObj3D;
            if (curentmesh != null)
            {
                var prtobjs = curentmesh.GetPrtObjs();//子级隶属于当前选中物体的拥有物体
                foreach (var o in doctrl.modeldwobjs3d)
                {
                    var v = o.Value;
                    if (v != null)
                    {
                        var mprtobjs = v.GetPrtObjs();
                        if (GeometryHelper.CheckContains(prtobjs, mprtobjs, true))
                        {
                            SetCurentChoose(v, false);
                            return;
                        }
                    }
                }
            }

        }

        // Any other case, including a selection that is not a mesh or a mesh with no match, clears
        // the selection and notifies listeners.
        SetCurentChoose(null, true);
    }


    /// <summary>
    /// 清除选中状态
    /// </summary>
    public override void ClearChooseObj()
    {
        // With true and null, a current selection becomes null and an empty one stays null; either
        // way listeners receive null.
        SetCurentChoose(null, true);
    }

    /// <summary>
    /// 设置当前选中物体
    /// </summary>
    private void SetCurentChoose(DrawObjs.DrawObjPerspective obj, bool b_player_choose = true)
    {
        // A player choice toggles: choosing the object that is already selected deselects it, so a
        // click on the same object selects it and a second click clears it. A programmatic choice
        // (false) always keeps the object.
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
            OnActionChooseObj(curent_choose);

    }

    #region 临时模式下操作

    /// <summary>
    /// 鼠标左键按下，点击物体，物体被选中
    /// </summary>
    private void OnFreeDownOne()
    {
        // Both results are kept until release: down_obj is compared with the object under the
        // pointer on release, and curent_choose_ctlsub decides whether the release acts on a
        // control point instead of selecting.
        down_obj = CheckRayObj();
        curent_choose_ctlsub = doctrl.CheckMousePosRayObjCtrl3D(curent_choose);
    }

    private DrawObjs.DrawObjPerspective down_obj = null; //点击时存储
    private DrawObjs.DrawObjPerspective up_obj = null; //抬起时存储
    /// <summary>
    /// Any movement while pressed in free mode switches to camera control. The release then goes to
    /// OnRotateCameraUpOne, so a press that moved never selects.
    /// </summary>
    private void OnFreeDragOne()
    {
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
    /// 鼠标左键抬起，点击物体，并且上一坐标和当前坐标物体一直，物体被选中
    /// </summary>
    private void OnFreeUpOne()
    {
        // A press that started on a control point of the current selection skips selection. An
        // open_close_dw point on a ModelDWObj3D toggles its open or closed state, and any other
        // point type does nothing.
        if (curent_choose_ctlsub != null)
        {
            var obj = curent_choose;
            if (obj is ModelDWObj3D && curent_choose_ctlsub.type == ControlPointType.open_close_dw)
            {
                var m = obj as ModelDWObj3D;
                if (m != null)
                {
                    m.ChangeOpenCloseState();
                }
            }

            return;
        }

        //抬起时检测是否选中物体
        up_obj = CheckRayObj();
        // Selection needs the same object under the pointer on press and on release. If both
        // raycasts return null, SetCurentChoose(null, true) runs, so clicking empty space clears
        // the selection.
        if (down_obj == up_obj)
        {
            SetCurentChoose(down_obj, true);

        }
    }


    private void OnCtrlCameraDownOne()
    {

    }

    /// <summary>
    /// 控制摄像机拖动一个手指
    /// </summary>
    /// <param name="touch_ids"></param>
    private void OnCtrlCameraDragOne(List<int> touch_ids)
    {

        // Mouse drags (no touches) pan. One finger turns the view. Two fingers compare each
        // finger's own movement: a positive dot product (both moving the same way, e.g. both
        // right, dot 1) pans; opposite or perpendicular movement (dot ≤ 0, also when one finger is
        // still and its normalized delta is zero) zooms.
        if (Input.touchCount == 0)
        {
            Move();
        }
        else
        {

            if (touch_ids.Count == 1)
            { 
                CameraRotate();
            }
            else if (touch_ids.Count == 2)
            {
                Vector2 pointAOld = oldTouchPos1.Value;
                Vector2 pointBOld = oldTouchPos2.Value;
                Vector2 pointANew = curTouchPos1.Value;
                Vector2 pointBNew = curTouchPos2.Value;

                // Despite their names, dirOld is finger one's movement and dirCurrent is finger
                // two's.
                var dirOld = pointANew - pointAOld;
                var dirCurrent = pointBNew - pointBOld;
                var dotMultiply = Vector2.Dot(dirOld.normalized, dirCurrent.normalized);
                if (dotMultiply > 0)
                {
                    
                    OnMoveCamreaDragTwo();
                }
                else
                {
                    OnZoomCameraDragTwo();
                }
            }

        }
    }

    /// <summary>
    /// 控制摄像机拖动两个手平移动
    /// </summary>
    private void OnMoveCamreaDragTwo()
    {
        // Move reads only the first touch's old and current positions, so a two-finger pan follows
        // finger one.
        Move();
    }

    /// <summary>
    /// 控制摄像机拖动两个手指缩放
    /// </summary>
    private void OnZoomCameraDragTwo()
    {
        Vector2 pointNew1 = curTouchPos1.Value;
        Vector2 pointNew2 = curTouchPos2.Value;
        var dirCurrent = pointNew1 - pointNew2;
        var distCurrent = dirCurrent.magnitude;

        Vector2 pointOld1 = oldTouchPos1.Value;
        Vector2 pointOld2 = oldTouchPos2.Value;
        var dirOld = pointOld1 - pointOld2;
        var distOld = dirOld.magnitude;

        // Spreading the fingers from 100 to 125 px gives 0.8, which calls MoveForward(0.2 * 20 =
        // 4), a velocity of 4 * movespeed. Pinching from 125 to 100 gives 1.25, which calls
        // MoveBack(5). Equal spacing gives 1 and no move.
        float zoomMultiply = distOld / distCurrent;//以此数值判断拉远拉近
        if (zoomMultiply < 1f)
        {
            MoveForward((1f - zoomMultiply) * 20f);
        }
        else if (zoomMultiply > 1f)
        {
            MoveBack((zoomMultiply - 1f) * 20f);
        }
    }

    /// <summary>
    /// 鼠标右键抬起，摄像机停止控制，模式转规划模式
    /// </summary>
    private void OnRotateCameraUpOne()
    {
        // Going back to free means the next single press raycasts for selection again.
        SetState(SceneMYState.free);
    }
    #endregion

    #region 输入方法

    /// <summary>
    /// 鼠标左键按下/一个或以上手指触屏，场景控制模式改变
    /// </summary>
    /// <param name="eventData"></param>
    private void OnPointerDownOne(List<int> touch_ids)
    {
        // Both position pairs are synced to the press first, and old positions are refreshed again
        // at the end, so the first drag measures its delta from the press point. With two or more
        // pointers only OnCtrlCameraDownOne runs, so an added finger never starts a selection
        // raycast.
        UpdateCurOldTouchPosition(touch_ids);
        if (touch_ids.Count < 2)
        {
            UpdateOldTouchPosition();
            switch (state)
            {
                //规划模式下的点击
                case SceneMYState.free:
                    OnFreeDownOne();
                    break;
                //非规划模式下的点击
                case SceneMYState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
            }
        }
        if (touch_ids.Count >= 2)
        {
            //防止未抬起第一个手指
            UpdateOldTouchPosition();
            if (state == SceneMYState.free || state == SceneMYState.ctrl_camera)
            {
                OnCtrlCameraDownOne();
            }
        }
        //刷新记录上一次触摸位置
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// 鼠标左键移动一个手指或以上，场景根据状态作交互
    /// 移动的过程中因为真机双指按下事件不会触发，这样会导致Input.GetTouch不准确
    /// start按下的手指是0，move按下的手指是1，所以要进行判断
    /// 改为不获取Input.GetTouch，使用临时变量存储
    /// </summary>
    /// <param name="eventData"></param>
    private void OnDragOne(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);

        // When the finger count changes, the count is recorded, the old positions are resynced and
        // the event is dropped. That way no delta is taken between positions recorded under a
        // different finger count.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }

        // In free mode, the event that switches to ctrl_camera applies no movement; moving starts
        // with the next drag event.
        if (touch_ids.Count < 2)
        {
            switch (state)
            {
                //当从规划模式手指移动
                case SceneMYState.free:
                    OnFreeDragOne();
                    break;

                //当从控制摄像机模式手指移动
                case SceneMYState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }

        }
        // In free mode, two or more pointers also only switch state on this event.
        if (touch_ids.Count >= 2)
        {
            switch (state)
            {
                case SceneMYState.free:
                    SetState(SceneMYState.ctrl_camera);
                    break;
                //当从控制摄像机模式手指移动
                case SceneMYState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }

        }

        // Refreshed after handling, so each drag event uses only the movement since the previous
        // event.
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// 鼠标左键抬起/1个或多个手指触摸移除，场景根据状态作交互改变
    /// </summary>
    /// <param name="eventData"></param>
    /// <param name="touch_ids"></param>
    private void OnPointerUpOne(List<int> touch_ids)
    {
        // With one pointer in free mode, a release completes a click (selection or a control
        // point). In ctrl_camera, and with any pointer count of two or more, a release returns to
        // free.
        UpdateCurOldTouchPosition(touch_ids);
        if (touch_ids.Count < 2)
        {
            switch (state)
            {
                //规划模式下的左键抬起
                case SceneMYState.free:
                    OnFreeUpOne();
                    break;

                //控制摄像机下的左键抬起
                case SceneMYState.ctrl_camera:
                    OnRotateCameraUpOne();
                    break;
            }
        }
        if (touch_ids.Count >= 2)
        {
            if (state == SceneMYState.free || state == SceneMYState.ctrl_camera)
            {
                OnRotateCameraUpOne();
            }
        }
        UpdateOldTouchPosition();
    }

    #endregion

    /// <summary>
    /// Touch and left-mouse events share the same three handlers, so a left-button drag behaves
    /// like a one-finger drag without touches, which pans.
    /// </summary>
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

    /// <summary>
    /// The middle button is ignored in this mode.
    /// </summary>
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
    /// Only positions are synced; state is left alone, so right-button rotation works without
    /// entering ctrl_camera.
    /// </summary>
    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
    }

    /// <summary>
    /// Rotates on every right-drag event in any state, after the same finger-count resync that
    /// OnDragOne uses.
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
        // Moves along this component's own forward axis, not the player's. A scroll value of 0.1
        // with movespeed 1.4 gives a velocity of 2.1, which Move scales by deltaTime.
        float scrollValue = Input.GetAxis("Mouse ScrollWheel");
        if (scrollValue != 0)
        {
            Vector3 dir = transform.forward * scrollValue * movespeed * 15f;
            Move(dir);
        }
    }


    #endregion

    #region 设计相关屏幕显示



    /// <summary>
    /// 进入漫游模式
    /// </summary>
    public override void IntoView(Action action, bool b_render = false)
    {
        // Without a camera only the callback runs, so callers still continue.
        if (camera23D == null)
        {
            if (action != null)
                action();
            return;
        }

        var old_angles = player.eulerAngles;
        player.eulerAngles = new Vector3(xRotation, yRotation, 0);
        var forward = player.transform.forward;

        player.eulerAngles = old_angles;

        var al = camera_pos;
        var new_camera_pos = new Vector3(al.x, height, al.z);
        // The capsule takes the eye height before the camera move; SetPlayerInfo puts the player's
        // centre at half of it.
        controller.height = height;
        // After DoCameraMY, this places the player, parents the camera and writes the view into
        // camerainfo, then runs the caller's action.
        Action reset_action = () =>
        {
            SetPlayerInfo();
            ExtractCameraInfo();

            if (action != null)
                action();
         };


        DoCameraMY(60f, camera_pos, look_pos, reset_action, b_render);

        // Once set, InitCameraInfo no longer falls back to the default start when no stored view
        // exists.
        b_first = false;
    }

    /// <summary>
    /// Only x and z of camera_pos are used. With height 1.5, the player's centre sits at 0.75 +
    /// skinWidth and the child camera at a local 0.75 above it, so the eye is at 1.5 + skinWidth.
    /// Scale is reset to one so those local offsets are in world units.
    /// </summary>
    private void SetPlayerInfo()
    {
        var al = camera_pos;
        var new_craner_pos = new Vector3(al.x, height * 0.5f, al.z);

        //人物复原大小
        player.transform.localScale = Vector3.one;
        //位置为人眼和地面相加之和一半的高度
        player.position = new_craner_pos + new Vector3(0, controller.skinWidth, 0);
        player.eulerAngles = new Vector3(0, yRotation, 0);
        //相机为子节点
        camera23D.transform.parent = player;
        camera23D.transform.localEulerAngles = new Vector3(xRotation, 0, 0);//根据竖旋转角度抬头低头视角调整
        camera23D.transform.localPosition = new Vector3(0, height * 0.5f, 0);//相机在玩家眼睛高度
    }


    /// <summary>
    /// 根据高度
    /// </summary>
    public float GetSliderValue(float h)
    {
        // Clamps h to the top limit, stores it as the eye height and returns its fraction of the
        // min_h to max range. For a 2800 ceiling the max is 2.6, so h = 1.5 gives (1.5 - 0.2) /
        // 2.4 ≈ 0.54. The player moves only on the next SetPlayerInfo.
        var max_height = GetMaxHeight();
        if (h > max_height)
            h = max_height;

        height = h;

        float len = max_height - min_h;
        // A zero range would divide by zero, so it reports full scale instead.
        if (len == 0) return 1;

        return (height - min_h) / len;
    }

    /// <summary>
    /// 最大高度
    /// </summary>
    /// <returns></returns>
    float GetMaxHeight()
    {
        // Falls back to 2.5 when any link in the chain is missing.
        if (doctrl == null)
        {
            return 2.5f;
        }

        if (doctrl.data == null)
        {
            return 2.5f;
        }

        if (doctrl.house_client == null)
        {
            return 2.5f;
        }


        // house_client.height is read in thousandths of a scene unit and the result stays min_h
        // below it; 2800 gives 2.8 - 0.2 = 2.6.
        return doctrl.house_client.height * 1.0f / 1000 - min_h;
    }

    /// <summary>
    /// 最低高度
    /// </summary>
    const float min_h = 0.2f;

    /// <summary>
    /// Inverse of GetSliderValue: f = 0 gives 0.2, and f = 0.5 with a 2.6 max gives 0.2 + 0.5 * 2.4
    /// = 1.4. Unlike GetSliderValue, it also resizes the capsule and re-places the player right
    /// away.
    /// </summary>
    public void NotifiedChangeHeightMY(float f)
    {
        var max_height = GetMaxHeight();
        float len = max_height - min_h;

        height = min_h + f * len;

        controller.height = height;

        SetPlayerInfo();
    }

    #endregion

    #region 具体相机操作

    /// <summary>
    /// 相机旋转
    /// </summary>
    private void CameraRotate()
    {
        // Uses the first pointer's delta since the previous event. A full screen width of drag
        // turns 180° of yaw and a full height turns 90° of pitch, so 96 px on a 1920 px screen
        // gives 9°. Dragging up lowers xRotation, which tilts the view up.
        float distanceRight = 0f;
        float distanceUp = 0f;

        Vector2 pointA = oldTouchPos1.Value;
        Vector2 pointB = curTouchPos1.Value;
        distanceRight = pointB.x - pointA.x;
        distanceUp = pointB.y - pointA.y;


        distanceRight = GetRotateDisRight(distanceRight);
        distanceUp = GetRotateDisUp(distanceUp);

        xRotation -= distanceUp;
        xRotation = Mathf.Clamp(xRotation, -70, 70);


        yRotation += distanceRight;

        SetPlayerInfo();
        ExtractCameraInfoLocal();
    }

    private float GetRotateDisRight(float f)
    {
        // Without a camera the pixel delta is returned unscaled.
        if (camera23D == null)
            return f;

        return f / Screen.width * 180;
    }

    private float GetRotateDisUp(float f)
    {
        if (camera23D == null)
            return f;

        return f / Screen.height * 90;
    }

    #region 移动操作

    /// <summary>
    /// 前后左右移动
    /// </summary>
    void Move()
    {
        // A vertical drag maps to the camera's forward axis (pitch included) and a horizontal drag
        // to its right axis. Normalizing makes the speed movespeed whatever the drag length; a
        // zero delta normalizes to zero and only gravity applies.
        float distanceRight = 0f;
        float distanceUp = 0f;

        Vector2 pointA = oldTouchPos1.Value;
        Vector2 pointB = curTouchPos1.Value;
        distanceRight = pointB.x - pointA.x;
        distanceUp = pointB.y - pointA.y;
        Vector3 dir = camera23D.transform.forward * distanceUp + camera23D.transform.right * distanceRight;

        dir = dir.normalized * movespeed;
        Move(dir);
    }

    void Move(Vector3 dir)
    {
        // The CharacterController resolves collisions on each call. The second call is a separate
        // downward step, so the player settles onto the floor. camera_pos then follows the
        // camera's new world position.
        controller.Move(dir * Time.deltaTime);
        //模拟控制重力
        Vector3 gravityMove = Vector3.zero;
        gravityMove.y -= gravity * Time.deltaTime;
        controller.Move(gravityMove * Time.deltaTime);

        ExtractCameraInfoLocal();
    }

    void MoveForward(float bl = 1f)
    {
        // bl scales the speed; pinch zoom passes values such as 4 or 5, and keys use 1.
        Move(player.transform.forward * movespeed * bl);
    }


    void MoveBack(float bl = 1f)
    {
        Move(-player.transform.forward * movespeed * bl);
    }

    void MoveLeft()
    {
        Move(-player.transform.right * movespeed);
    }

    void MoveRight()
    {
        Move(player.transform.right * movespeed);
    }

    /// <summary>
    /// Joystick input along the player's own axes: x strafes and y moves forward. The length of dir
    /// scales the speed, and pitch has no effect because the player carries only yaw.
    /// </summary>
    public void MoveRocker(Vector2 dir)
    {
        Move((player.transform.right * dir.x + player.transform.forward * dir.y) * movespeed);
    }

    #endregion

    #endregion



    #region 具体业务
    public void Init()
    {

    }

    #region 基础功能
    public override void OnSceneDataModelChange(bool b)
    {
        // true stores the current view in the data; false resets to the room start.
        if (b)
        {
            ExtractCameraInfo();
        }
        else
        {
            InitDefaultCameraInfo();
        }
    }

    protected override void InitCameraInfo()
    {
        base.InitCameraInfo();

        // Only view_type 4 (the value ExtractCameraInfo writes) restores position and angles.
        // Missing data or any other type falls back to the default start only before IntoView has
        // cleared b_first; after that, the current view is kept.
        if (doctrl == null || doctrl.data == null || doctrl.data.camerainfo == null || doctrl.data.camerainfo.view_type < 2)
        {
            if (b_first)
                InitDefaultCameraInfo();
        }
        else
        {
            if (doctrl.data.camerainfo.view_type == 4)
            {

                // The stored position is the camera's world position, eye height included, but
                // SetPlayerInfo uses only its x and z.
                camera_pos = doctrl.data.camerainfo.camera_pos.ToVector3();
                xRotation = doctrl.data.camerainfo.xRotation;
                yRotation = doctrl.data.camerainfo.yRotation;
            }
            else
            {
                if (b_first)
                    InitDefaultCameraInfo();
            }
        }

    }


    protected override void InitDefaultCameraInfo()
    {
        base.InitDefaultCameraInfo();

        InitPlayerDefault();

    }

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

        // Creates the record on first save so later loads find view_type 4.
        if (doctrl.data.camerainfo == null)
            doctrl.data.camerainfo = new ModelClass.CameraInfo();

        doctrl.data.camerainfo.view_type = 4;
        doctrl.data.camerainfo.camera_pos = new Data.Common.FPoint3(camera23D.transform.position);
        doctrl.data.camerainfo.xRotation = xRotation;
        doctrl.data.camerainfo.yRotation = yRotation;

    }

    protected void ExtractCameraInfoLocal()
    {
        // Keeps camera_pos in step with the camera after every move or turn without writing to the
        // data model.
        camera_pos = camera23D.transform.position;
    }

    private void InitPlayerDefault(RoomInfo curent_room = null)
    {
        // With no info, position and angles are left unchanged.
        if (info == null)
            return;
        var player_pos = info.GetPlayerStartPos();
        if (curent_room != null)
        {
            player_pos = curent_room.player_start_pos;
        }
        xRotation = 0;
        yRotation = 0f;
        // Plan coordinates are in thousandths of a scene unit and plan y maps to scene z; a start
        // of (3500, 2000) becomes (3.5, height, 2.0). With zero angles the view faces +Z.
        camera_pos = new Vector3(player_pos.x / 1000f, height, player_pos.y / 1000f);//相机在人眼高度
    }

    /// <summary>
    /// 设置漫游的初始点
    /// </summary>
    public void SetManYouStartPlayerPoint(object choose_obj)
    {
        // Each branch finds the object's room and a target point in plan units (thousandths); 3D
        // anchors and positions are multiplied by 1000 to convert. Without a room, the view starts
        // at info's start point facing plan +y, with the target 1000 units (one scene unit) ahead.
        // Both points then go back to scene units at eye height.
        if (info == null)
            return;

        Vector2 target_pos = Vector2.zero;
        Vector2 dir_pos = Vector2.zero;
        Vector2 playerpos = Vector2.zero;

        RoomInfo room_chose = null;
        if (choose_obj == null)
        {
            room_chose = null;
        }
        else if (choose_obj is DrawObjs.IconDW2D)
        {
            var c = choose_obj as DrawObjs.IconDW2D;
            room_chose = LookAtTarget(c);
            if (c != null)
                target_pos = c.wp1 + (c.wp2 - c.wp1).normalized * c.dis;

        }
        else if (choose_obj is DrawObjs.IconPC2D)
        {
            var c = choose_obj as DrawObjs.IconPC2D;
            room_chose = LookAtTarget(c);
            if (c != null && c.info != null)
                target_pos = (c.info.dw_start_point + c.info.dw_end_point) * 0.5f;
        }
        else if (choose_obj is DrawObjs.WallSegmentPoint2D)
        {
            var c = choose_obj as DrawObjs.WallSegmentPoint2D;
            room_chose = LookAtTarget(c);
            if (c != null)
                target_pos = c.point;
        }
        else if (choose_obj is DrawObjs.WallLine2D)
        {
            var c = choose_obj as DrawObjs.WallLine2D;
            room_chose = LookAtTarget(c);
            if (c != null && c.wall != null && c.wall.data != null && c.wall.data.line != null && c.wall.data.line.start != null && c.wall.data.line.end != null)
                target_pos = (c.wall.data.line.start.ToVector2() + c.wall.data.line.end.ToVector2()) * 0.5f;
        }
        else if (choose_obj is DrawObjs.RoomObj2D)
        {
            var c = choose_obj as DrawObjs.RoomObj2D;
            room_chose = LookAtTarget(c);
            if (c != null && c.room != null)
                target_pos = c.room.player_start_pos;
        }
        else if (choose_obj is DrawObjs.MeshObj3D)
        {
            var c = choose_obj as MeshObj3D;
            room_chose = LookAtTarget(c);
            if (c != null && c.meshs != null)
            {
                var a = c.GetAnchor();
                a *= 1000;
                target_pos = new Vector2(a.x, a.z);
            }
        }
        else if (choose_obj is DrawObjs.ModelObj3D)
        {
            var c = choose_obj as ModelObj3D;

            room_chose = LookAtTarget(c);
            if (c != null)
            {
                target_pos = new Vector2(c.anchor.x, c.anchor.z) * 1000;
            }

        }
        else if (choose_obj is DrawObjs.ModelDWObj3D)
        {
            var c = choose_obj as ModelDWObj3D;

            // For objects with subs, the last sub supplies both the room and the target position.
            if (c != null && c.subs != null && c.subs.Count > 0)
            {
                c = c.subs[c.subs.Count - 1];
            }

            room_chose = LookAtTarget(c);
            if (c != null && c.model != null)
            {
                var pos = c.model.transform.position;
                target_pos = new Vector2(pos.x, pos.z) * 1000;
            }

 
        }
        else if (choose_obj is DrawObjs.ModelPCObj3D)
        {
            var c = choose_obj as ModelPCObj3D;

            if (c != null && c.subs != null && c.subs.Count > 0)
            {
                c = c.subs[c.subs.Count - 1];
            }
            room_chose = LookAtTarget(c);
            if (c != null && c.model != null)
            {
                var pos = c.model.transform.position;
                target_pos = new Vector2(pos.x, pos.z) * 1000;
            }
        }

        if(room_chose != null)
        {
            var pol = room_chose.pol_in_vs;
            // Searches the room outline for the farthest open view of the target and fills in the
            // start point and facing.
            CheckLookDirAndStartPoint_(pol, target_pos, ref dir_pos, ref playerpos);
        }
        else
        {
            dir_pos = Vector2.up;
            target_pos = info.GetPlayerStartPos() + dir_pos * 1000;
            playerpos = info.GetPlayerStartPos();
        }

        playerpos /= 1000;
        target_pos /= 1000;

        //设置初始相机位置
        camera_pos = new Vector3(playerpos.x, height, playerpos.y);
        //设置到达的目标位置
        look_pos = new Vector3(target_pos.x, height, target_pos.y);

        // Both points share the same height, so the pitch comes out as zero. The yaw follows
        // LookRotation: a target straight ahead along +Z gives 0° and one along +X gives 90°.
        var dir = Quaternion.LookRotation((look_pos - camera_pos).normalized, Vector3.up).eulerAngles;
        xRotation = dir.x;
        yRotation = dir.y;
    }

    private void CheckLookDirAndStartPoint(List<Vector2> pol, Vector2 lookpoint, ref Vector2 dir, ref Vector2 playerpoint)
    {
        // Tests four lines through lookpoint at 0°, 45°, 90° and 135°, each reaching 950 units
        // (far minus move) to either side.
        var dir0 = Vector2.right;
        var dir1 = GeometryHelper.Rotate(dir0, 45);
        var dir2 = GeometryHelper.Rotate(dir0, 90);
        var dir3 = GeometryHelper.Rotate(dir0, 135);

        int far = 1000;
        int move = 50;

        var p1 = lookpoint + dir0 * far - dir0 * move;
        var p2 = lookpoint - dir0 * far + dir0 * move;
        var p3 = lookpoint + dir1 * far - dir1 * move;
        var p4 = lookpoint - dir1 * far + dir1 * move;
        var p5 = lookpoint + dir2 * far - dir2 * move;
        var p6 = lookpoint - dir2 * far + dir2 * move;
        var p7 = lookpoint + dir3 * far - dir3 * move;
        var p8 = lookpoint - dir3 * far + dir3 * move;

        var iners1 = Vector2.zero;
        var iners2 = Vector2.zero;
        var inert1 = Vector2.zero;
        var inert2 = Vector2.zero;
        var maxdis = 0f;
        // For each line, CheckInter finds the nearest edge crossing on each side, and the line
        // with the longest span between them is kept.
        CheckInter(pol, lookpoint, p1, p2, ref inert1, ref inert2);
        var dis = Vector2.Distance(inert1, inert2);
        if (dis > maxdis)
        {
            maxdis = dis;
            iners1 = inert1;
            iners2 = inert2;
        }

        CheckInter(pol, lookpoint, p3, p4, ref inert1, ref inert2);
        dis = Vector2.Distance(inert1, inert2);
        if (dis > maxdis)
        {
            maxdis = dis;
            iners1 = inert1;
            iners2 = inert2;
        }

        CheckInter(pol, lookpoint, p5, p6, ref inert1, ref inert2);
        dis = Vector2.Distance(inert1, inert2);
        if (dis > maxdis)
        {
            maxdis = dis;
            iners1 = inert1;
            iners2 = inert2;
        }

        CheckInter(pol, lookpoint, p7, p8, ref inert1, ref inert2);
        dis = Vector2.Distance(inert1, inert2);
        if (dis > maxdis)
        {
            maxdis = dis;
            iners1 = inert1;
            iners2 = inert2;
        }

        // The player goes halfway between lookpoint and the farther crossing, facing along the
        // line toward the other crossing. If no span is found, dir and playerpoint are left as
        // passed in.
        if (maxdis > 0)
        {
            var len1 = Vector2.Distance(iners1, lookpoint);
            var len2 = Vector2.Distance(lookpoint, iners2);

            if (len1 > len2)
            {
                playerpoint = (iners1 + lookpoint) * 0.5f;
                dir = (iners2 - iners1).normalized;
            }
            else
            {
                playerpoint = (iners2 + lookpoint) * 0.5f;
                dir = (iners1 - iners2).normalized;
            }

        }

    }

    private void CheckLookDirAndStartPoint_(List<Vector2> pol, Vector2 lookpoint, ref Vector2 dir, ref Vector2 playerpoint)
    {
        // Casts eight rays from lookpoint, 45° apart, each 1,000,000 units long, so they cross any
        // room outline.
        var dir0 = Vector2.right;
        var dir1 = GeometryHelper.Rotate(dir0, 45);
        var dir2 = GeometryHelper.Rotate(dir0, 90);
        var dir3 = GeometryHelper.Rotate(dir0, 135);

        int far = 1000000;

        var p1 = lookpoint + dir0 * far;
        var p2 = lookpoint - dir0 * far;
        var p3 = lookpoint + dir1 * far;
        var p4 = lookpoint - dir1 * far;
        var p5 = lookpoint + dir2 * far;
        var p6 = lookpoint - dir2 * far;
        var p7 = lookpoint + dir3 * far;
        var p8 = lookpoint - dir3 * far;

        List<Vector2> check = new List<Vector2> { p1 ,p2 ,p3 ,p4 ,p5 ,p6 ,p7 ,p8 };


        var iners1 = Vector2.zero;//默认朝向最远点
        var inert2 = Vector2.zero;
        var maxdis = 0f;
        // Keeps the farthest of the valid first hits, so the player starts where the room offers
        // the longest view of the target.
        for (int i = 0; i < check.Count; i++)
        {
            if (CheckInter(pol, lookpoint, check[i], ref inert2))
            {
                var dis = Vector2.Distance(inert2, lookpoint);
                if (dis > maxdis)
                {
                    maxdis = dis;
                    iners1 = inert2;
                }
            }
        }

        // Halfway back along that ray, facing lookpoint. A target with a farthest hit 4000 away
        // puts the player 2000 from it. With no valid hit, the outputs stay as passed in.
        if (maxdis > 0)
        {
            playerpoint = (iners1 + lookpoint) * 0.5f;
            dir = (lookpoint - iners1).normalized;
        }

    }

    private bool CheckInter(List<Vector2> pol, Vector2 p0, Vector2 p1, Vector2 p2, ref Vector2 iner1, ref Vector2 iner2)
    {
        var b1 = false;
        var b2 = false;

        var minlen1 = float.MaxValue;
        var minlen2 = float.MaxValue;

        // Each edge runs from a vertex to the next, wrapping from the last to the first. An edge
        // crossed by p0→p1 is not tested against p0→p2.
        for (int i = 0; i < pol.Count; i++)
        {
            var p3 = pol[i];
            var p4 = pol[(i + 1) % pol.Count];

            Vector2 iner = Vector2.zero;
            if (GeometryHelper.CheckSegmentIntersect(p0, p1, p3, p4, ref iner))
            {
                var len1 = Vector2.Distance(iner, p0);
                if (len1 < minlen1)
                {
                    iner1 = iner;
                    minlen1 = len1;
                    b1 = true;
                }
            }
            else if (GeometryHelper.CheckSegmentIntersect(p0, p2, p3, p4, ref iner))
            {
                var len2 = Vector2.Distance(iner, p0);
                if (len2 < minlen2)
                {
                    iner2 = iner;
                    minlen2 = len2;
                    b2 = true;
                }
            }
        }

        // True only when both sides were hit and the midpoint of the two nearest hits lies inside
        // pol.
        if (b1 && b2 && GeometryHelper.CheckInPolygon(pol, (iner1 + iner2) * 0.5f))
        {
            return true;
        }

        return false;
    }

    private bool CheckInter(List<Vector2> pol, Vector2 p0, Vector2 p1, ref Vector2 iner1)
    {
        var b1 = false;//是否在多边形内

        var min_len = float.MaxValue;
        // 200 plan units is 0.2 scene units; a hit this close, such as the wall the target sits
        // on, is skipped.
        float min_dis = 200f; //小于0.2m则无效
        for (int i = 0; i < pol.Count; i++)
        {
            var p3 = pol[i];
            var p4 = pol[(i + 1) % pol.Count];

            Vector2 iner = Vector2.zero;
            // The midpoint between p0 and the hit must be inside pol, so the span to the hit runs
            // through the room.
            if (GeometryHelper.CheckSegmentIntersect(p0, p1, p3, p4, ref iner) && GeometryHelper.CheckInPolygon(pol,(iner + p0)*0.5f))
            {
                var len1 = Vector2.Distance(iner, p0);
                if (len1 < min_dis) continue;
                if (len1 < min_len)
                {
                    iner1 = iner;
                    min_len = len1;
                    b1 = true;
                }
            }
            
        }

        return b1;
    }



    private RoomInfo LookAtTarget(IconDW2D target)
    {
        if (info == null)
            return null;
        if (target == null)
            return null;
        if (doctrl == null)
            return null;

        if (doctrl.mng == null)
            return null;

        // Finds the wall holding target.data and the rooms along that wall, and keeps the room
        // with the largest area. A room with area 0 or less is never chosen, and an empty list
        // gives null.
        var find_wall = BLL.Find.FindDWBelongWallInfo(this.info, target.data);
        List<RoomInfo> room_list = BLL.Find.FindWallInfoBelongRoomInfo(info, find_wall);
        var big_area = 0f;
        RoomInfo ret = null;
        for (int i = 0; i < room_list.Count; i++)
        {
            var room = room_list[i];
            if (room != null)
            {
                if (room.area > big_area)
                {
                    ret = room;
                    big_area = room.area;
                }
            }
        }

        return ret;
    }

    private RoomInfo LookAtTarget(IconPC2D target)
    {
        if (info == null)
            return null;
        if (target == null)
            return null;
        if (doctrl == null)
            return null;

        if (doctrl.mng == null)
            return null;

        // Same lookup as the IconDW2D overload: the wall holding target.data, then the largest
        // room along it.
        var find_wall = BLL.Find.FindDWBelongWallInfo(this.info, target.data);
        List<RoomInfo> room_list = BLL.Find.FindWallInfoBelongRoomInfo(info, find_wall);
        var big_area = 0f;
        RoomInfo ret = null;
        for (int i = 0; i < room_list.Count; i++)
        {
            var room = room_list[i];
            if (room != null)
            {
                if (room.area > big_area)
                {
                    ret = room;
                    big_area = room.area;
                }
            }
        }

        return ret;
    }

    private RoomInfo LookAtTarget(WallSegmentPoint2D target)
    {
        if (info == null)
            return null;
        if (target == null)
            return null;
        if (doctrl == null)
            return null;

        if (doctrl.mng == null)
            return null;

        // Rooms of every wall meeting at the point are pooled. Duplicates do no harm, since only a
        // strictly larger area replaces the pick.
        List<RoomInfo> room_list = new List<RoomInfo>();
        for (int i = 0; i < target.walls.Count; i++)
        {
            var wall = target.walls[i];
            if (wall != null)
            {
                room_list.AddRange(BLL.Find.FindWallInfoBelongRoomInfo(info, wall));
            }
        }
        var big_area = 0f;
        RoomInfo ret = null;
        for (int i = 0; i < room_list.Count; i++)
        {
            var room = room_list[i];
            if (room != null)
            {
                if (room.area > big_area)
                {
                    ret = room;
                    big_area = room.area;
                }
            }
        }

        return ret;
    }

    private RoomInfo LookAtTarget(WallLine2D target)
    {
        if (info == null)
            return null;
        if (target == null)
            return null;
        if (doctrl == null)
            return null;

        if (doctrl.mng == null)
            return null;

        // Goes through the wall manager, so the result is the one room that FindBelongRoomMng
        // reports.
        var wallmng = this.doctrl.mng.FindWallMng(target.wall);
        if (wallmng == null)
            return null;

        var roommng = wallmng.FindBelongRoomMng();
        if (roommng != null)
        {
            return roommng.info;
        }


        return null;
    }

    private RoomInfo LookAtTarget(RoomObj2D target)
    {
        if (info == null)
            return null;
        if (target == null)
            return null;

        // A room object maps directly to its own room.
        return target.room;
    }

    private RoomInfo LookAtTarget(MeshObj3D target)
    {
        if (target == null)
            return null;

        if (target.meshs == null)
            return null;

        if (target.meshs.Count == 0)
            return null;

        // Uses only the first mesh's room.
        var tf = target.meshs[0].transform;

        if (tf == null)
            return null;

        if (info == null)
            return null;

        var mesh = target.meshs[0];
        var belong_room = mesh.FindBelongRoomMng();
        if (belong_room != null)
        {
            return belong_room.info;
        }

        return null;
    }

    private RoomInfo LookAtTarget(ModelObj3D target)
    {
        if (info == null)
            return null;

        // The anchor converts to plan units, so (1.2, 0, 3.4) becomes (1200, 3400). The first room
        // in info.rooms whose outline holds the point and none of whose hole polygons does is
        // returned.
        Vector2 pos = new Vector2(target.anchor.x * 1000, target.anchor.z * 1000);
        for (int i = 0; i < info.rooms.Count; i++)
        {
            var r = info.rooms[i];
            if (r != null)
            {
                if (GeometryHelper.CheckInPolygon(r.pol_in_vs, pos))
                {
                    List<List<Vector2>> holes = new List<List<Vector2>>();
                    // Collects the hole polygons from every holes_pols2 entry with a non-null
                    // value.
                    foreach (var hs in r.holes_pols2)
                    {
                        if (hs.Value != null)
                            holes.AddRange(hs.Value);
                    }
                    bool b_inhole = false;
                    for (int j = 0; j < holes.Count; j++)
                    {
                        if (GeometryHelper.CheckInPolygon(holes[j], pos))
                        {
                            b_inhole = true;
                            break;//在镂空内
                        }
                    }

                    if (!b_inhole)
                    {
                        return r;
                    }

                }
            }
        }


        return null;
    }

    private RoomInfo LookAtTarget(DrawObjs.ModelDWObj3D target)
    {
        if (info == null)
            return null;
        if (target == null)
            return null;

        if (target.mng == null)
            return null;
        // Relies on the object's manager to name its room.
        var belongroom = target.mng.FindBelongRoomMng();
        if (belongroom != null)
        {
            return belongroom.info;
        }

        return null;
    }
    private RoomInfo LookAtTarget(DrawObjs.ModelPCObj3D target)
    {
        if (info == null)
            return null;
        // Unlike the ModelDWObj3D overload, this also requires mng.info and its data.
        if (target == null || target.mng == null || target.mng.info == null || target.mng.info.data == null)
            return null;

        var belongroom = target.mng.FindBelongRoomMng();
        if (belongroom != null)
        {
            return belongroom.info;
        }


        return null;
    }

    #endregion
    #endregion

}
