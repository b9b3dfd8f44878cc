/*
 * A first-person walk-through view: a runtime "player" object with a CharacterController carries
 * the camera as a child, so walking collides with house geometry and drops onto floors. Keys,
 * touch drags, pinches, scroll and a joystick become movement vectors for CameraMove or angle
 * changes to xRotation/yRotation. Position, angles, player_height and player_start_height are the
 * shared state: TempDataApplyCamera rebuilds the transforms from them, UpdateCameraInfoByTempData
 * copies them into curent_camera_info, and CameraToTempData reads a placed camera back into them.
 * OnAwakeDo must create the player before any move, and Init must set controlmng before max_h or
 * the 2D entry animation is used.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Data.Common;
using System;
using DG.Tweening;

public class EditorControlMY : EditorControlPerspective
{
    /// <summary>
    /// Lowest allowed player height, also used as the controller's step offset.
    /// </summary>
    private const float min_h = 0.30f;
    /// <summary>
    /// Remembers which view the user entered from; ReturnView hands it back.
    /// </summary>
    EditorViewType intomy_from_where = EditorViewType.e_2d;
    /// <summary>
    /// Capsule height; the camera sits half of it above the capsule centre, i.e. at the top, so
    /// this is also eye height.
    /// </summary>
    protected float player_height = 1.2f;//影响高度
    /// <summary>
    /// World y of the capsule's bottom (minus skin width), recomputed after every move.
    /// </summary>
    protected float player_start_height = 0;
    protected Vector3 look_pos = Vector3.zero;//人物碰撞点
    float movespeed = 1.4f;
    protected float xRotation = 0;
    protected float yRotation = 0;
    float gravity = 20f;
    /// <summary>
    /// Capsule centre position; TempDataApplyCamera keeps x and z but rebuilds y from
    /// player_start_height.
    /// </summary>
    protected Vector3 curent_camera_pos_m = Vector3.zero;
    protected Transform player;
    protected CharacterController controller;
    //碰撞人物


    //表示相机被激活的状态
    public override void SetControlActive(bool b)
    {
        base.SetControlActive(b);
        // The capsule is disabled together with the view, so it takes no part in collisions while
        // another view is active.
        controller.enabled = b;
    }
    private float max_h
    {
        get
        {
            // At least 2.8, or the layer's house height converted from millimetres if taller; e.g.
            // 3000 mm gives 3.0.
            return Mathf.Max(2.8f, controlmng.GetLayerHouseHeightMM() / 1000f);
        }
    }
    //设置最后一次view的状态信息
    public override void SetCurentViewCameraInfo(ModelClass.CameraInfo camera_info)
    {
        base.SetCurentViewCameraInfo(camera_info);
        if (camera_info == null)
            return;
        this.xRotation = camera_info.xRotation;
        this.yRotation = camera_info.yRotation;
        this.curent_camera_pos_m = camera_info.camera_pos.ToVector3();
    }
    //旋转
    protected void CameraRotate()
    {
        if (touch_first == null)
            return;
        Vector2 old_pos = touch_first.prvepos;
        Vector2 new_pos = touch_first.GetTouchPosition();
        float x = new_pos.x - old_pos.x;
        float y = new_pos.y - old_pos.y;
        // A drag across the full screen width turns 180 degrees of yaw; across the full height, 90
        // degrees of pitch.
        x = GetRotateDisRight(x);
        y = GetRotateDisUp(y);
        // Dragging upward lowers xRotation, which tilts the view up.
        xRotation -= y;
        // Euler x read back from a transform is in 0..360, so it is wrapped first; e.g. 350
        // becomes -10 before the clamp.
        var tempfloat = xRotation;
        //在-180~180内旋转
        while (tempfloat < -180f) { tempfloat += 360f; }
        while (tempfloat > 180f) { tempfloat -= 360f; }
        //在一定角度内旋转
        xRotation = Mathf.Clamp(tempfloat, -85f, 85f);

        yRotation += x;
        // Apply to the transforms first, then store the same values as the current view info.
        TempDataApplyCamera();
        UpdateCameraInfoByTempData();
    }
    //双指滑动,old_c为两指一始点均值,new_c为两者最后位置均值
    private void CameraDoubleDragMove(Vector2 old_c, Vector2 new_c)
    {
        float x = new_c.x - old_c.x;
        float y = new_c.y - old_c.y;
        // Vertical finger motion walks forward/back along the player's yaw and horizontal motion
        // strafes; only the direction is kept, so speed is always movespeed.
        Vector3 dir = player.forward * y + player.right * x;
        dir = dir.normalized * movespeed;
        CameraMove(dir);
    }
    //移动
    protected void CameraMove()
    {
        float x = 0;
        float y = 0;
        var old_pos = touch_first.prvepos;
        var new_pos = touch_first.GetTouchPosition();
        x = new_pos.x - old_pos.x;
        y = new_pos.y - old_pos.y;
        // Uses the camera's own axes, which include pitch, so the vector can have a vertical part;
        // the controller resolves it against colliders.
        Vector3 dir = camera23D.transform.forward * y + camera23D.transform.right * x;
        dir = dir.normalized * movespeed;
        CameraMove(dir);
    }
    //通过向量来移动
    private void CameraMove(Vector3 dir)
    {
        // Starts each move from the stored centre rather than wherever the transform was last
        // left.
        player.position = curent_camera_pos_m;
        controller.Move(dir * Time.deltaTime);//在水平方向移动

        // One fixed downward step per call rather than accumulated velocity; at dt 0.0167 this is
        // about (0,-1.33,0)*dt, roughly 0.022 down, stopping on whatever floor the controller
        // hits.
        Vector3 gr = Vector3.down;
        gr.y -= gravity * Time.deltaTime;
        controller.Move(gr * Time.deltaTime);//在重力方向移动

        // Because controller.center is zero, the transform is the capsule centre; e.g. y 0.68,
        // height 1.2, skin 0.08 gives floor 0.
        player_start_height = controller.transform.position.y - player_height * 0.5f - controller.skinWidth;

        // Stores the collision-resolved position, not the requested one.
        curent_camera_pos_m = player.position;
        TempDataApplyCamera();
        UpdateCameraInfoByTempData();
    }
    //向前走
    private void MoveForward(float bl = 1f)
    {
        // bl scales the step; pinch gestures pass large factors.
        CameraMove(player.forward * movespeed * bl);
    }
    //向后走
    private void MoveBack(float bl = 1f)
    {
        CameraMove((-player.forward) * movespeed * bl);
    }
    //向左走
    private void MoveLeft()
    {
        CameraMove(-player.right * movespeed);
    }
    //向右走
    private void MoveRight()
    {
        CameraMove(player.right * movespeed);
    }
    //摇杆调用移动
    public void MoveRocker(Vector2 dir)
    {
        // Joystick components are not normalised, so a half tilt walks at half speed.
        CameraMove((player.right * dir.x + player.forward * dir.y) * movespeed);
    }
    //旋转距离计算
    private float GetRotateDisRight(float f)
    {
        // With no camera the raw pixel delta is returned unchanged.
        if (camera23D == null)
            return f;
        return f / Screen.width * 180;
    }
    //旋转距离计算
    private float GetRotateDisUp(float f)
    {
        if (camera23D == null)
            return f;
        return f / Screen.height * 90;
    }
    //根据数据来
    protected void UpdateCameraInfoByTempData()
    {
        if (camera23D == null)
            return;
        // Tags the saved info with view type 4 so SetCurentViewCameraInfo can later restore
        // position and angles.
        curent_camera_info.view_type = 4;//记住视口
        curent_camera_info.camera_pos = new FPoint3(curent_camera_pos_m);//记住相机位置
        curent_camera_info.xRotation = xRotation;
        curent_camera_info.yRotation = yRotation;
    }

    //根据数据生成移动数据(数据--->数值)
    void TempDataApplyCamera()
    {
        // Shape is reapplied each time so height changes from the setters take effect immediately.
        controller.stepOffset = min_h;
        controller.radius = 0.1f;
        controller.skinWidth = 0.08f;
        controller.height = player_height;
        player.transform.localScale = Vector3.one;

        player.eulerAngles = new Vector3(0, yRotation, 0);

        // Centre y = floor + skin + half height; e.g. floor 0, skin 0.08, height 1.2 gives 0.68.
        player.position = new Vector3(curent_camera_pos_m.x, player_start_height + controller.skinWidth + player_height * 0.5f, curent_camera_pos_m.z);

        // Yaw lives on the parent player; the camera keeps only pitch locally, raised half a
        // height to the capsule top.
        camera23D.transform.parent = player;
        camera23D.transform.localEulerAngles = new Vector3(xRotation, 0, 0);
        camera23D.transform.localPosition = new Vector3(0, player_height * 0.5f, 0);
    }

    //记录相机数据
    void CameraToTempData()
    {
        // Inverse of TempDataApplyCamera: the centre is taken as half a height below the camera.
        curent_camera_pos_m = camera23D.transform.position - new Vector3(0, player_height * 0.5f, 0);//记录人物中心位置=相机位置下移半个身高
        xRotation = camera23D.transform.eulerAngles.x;
        yRotation = camera23D.transform.eulerAngles.y;//记录y轴旋转=相机朝向
    }

    #region ------------------指令响应-------
    public void FunActionCmd_House_RecordUpdateCameraTran(Vector3 pos_m, Quaternion q)
    {
        // Moves the capsule by the offset first so collision and floor detection run, then snaps
        // the camera exactly to the requested pose.
        CameraMove(pos_m - camera23D.transform.position);
        camera23D.transform.position = pos_m;
        camera23D.transform.rotation = q;
        // Height is derived from the requested eye y; e.g. y 1.6, skin 0.08, floor 0 gives 1.52,
        // without clamping to min_h..max_h.
        player_height = pos_m.y - controller.skinWidth - player_start_height;
        CameraToTempData();
        TempDataApplyCamera();
        UpdateCameraInfoByTempData();
    }

    public void ReturnView(Action<EditorViewType> action)
    {
        action?.Invoke(intomy_from_where);
    }

    //2d到室内
    public override void Animation2DToMY(Vector2 player_pos2, Vector2 lookat_point2, Action callback, bool b_immediately)
    {
        // The requested points are placed at the current eye height so the initial look direction
        // is level.
        Vector3 player_pos = new Vector3(player_pos2.x, player_height, player_pos2.y);
        Vector3 lookat_point = new Vector3(lookat_point2.x, player_height, lookat_point2.y);
        intomy_from_where = EditorViewType.e_2d;
        // Immediate entry places and aims the camera in one step, switches to perspective and
        // reads the pose back into state.
        if (b_immediately == true)
        {
            camera23D.transform.position = player_pos;

            Vector3 lookdir = lookat_point - camera23D.transform.position;
            Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
            camera23D.transform.eulerAngles = lookq.eulerAngles;
            EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
            CameraToTempData();
            TempDataApplyCamera();
            callback?.Invoke();
            return;
        }

        // A position derived from the camera's current field of view, orthographic size and the
        // manager's target centre, reversed 2D forward and height.
        float fov = camera23D.fieldOfView;
        float size = camera23D.orthographicSize;
        Vector3 targetpos = EditorControl.GetCameraTargetPosChange(fov, size, controlmng.target_center_m,
            -controlmng.camera_2d_forward, controlmng.other_h_m);

        // A chained sequence: move out, switch to perspective, turn toward the look point, then
        // glide to the player position; callback runs only once all steps finish.
        camera23D.transform.DOMove(targetpos, 0.3f).OnComplete(() =>
        {
            EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
            //到室内去
            Vector3 lookdir = lookat_point - camera23D.transform.position;
            Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
            camera23D.transform.DORotate(lookq.eulerAngles, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Re-aims every frame of the glide so the camera keeps facing the look point while
                // it approaches.
                camera23D.transform.DOMove(player_pos, min_h).SetEase(Ease.Linear).OnUpdate(() =>
                {
                    //缩小过程
                    lookdir = lookat_point - camera23D.transform.position;
                    lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
                    camera23D.transform.eulerAngles = lookq.eulerAngles;
                }).OnComplete(() =>
                {
                    EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
                    CameraToTempData();
                    TempDataApplyCamera();
                    callback?.Invoke();
                });
            });
        });
    }
    //3d到室内
    public override void Animation3DToMY(Vector2 player_pos2, Vector2 lookat_point2, Action callback, bool b_immediately)
    {
        // Entry from 3D skips the move-out phase; the immediate branch here does not call
        // ChangeCameraTypePerspective.
        Vector3 player_pos = new Vector3(player_pos2.x, player_height, player_pos2.y);
        Vector3 lookat_point = new Vector3(lookat_point2.x, player_height, lookat_point2.y);
        intomy_from_where = EditorViewType.e_3d;
        if (b_immediately == true)
        {
            camera23D.transform.position = player_pos;

            Vector3 lookdir = lookat_point - camera23D.transform.position;
            Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
            camera23D.transform.eulerAngles = lookq.eulerAngles;
            CameraToTempData();
            TempDataApplyCamera();
            callback?.Invoke();
            return;
        }

        Vector3 lookdir2 = lookat_point - camera23D.transform.position;
        Quaternion lookq2 = Quaternion.LookRotation(lookdir2.normalized, Vector3.up);
        camera23D.transform.DORotate(lookq2.eulerAngles, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            //复位
            camera23D.transform.DOMove(player_pos, 0.3f).SetEase(Ease.Linear).OnUpdate(() =>
            {
                lookdir2 = lookat_point - camera23D.transform.position;
                lookq2 = Quaternion.LookRotation(lookdir2.normalized, Vector3.up);
                camera23D.transform.eulerAngles = lookq2.eulerAngles;
            }).OnComplete(() =>
            {
                EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
                CameraToTempData();
                TempDataApplyCamera();
                callback?.Invoke();
            });
        });
    }
    #endregion

    #region -------------------------高度--------------------------
    //得到人物高度
    public float GetPlayerHeight()
    {
        return player_height;
    }
    //得到高度的比例
    public float GetPlayerHeightBL(float target)
    {
        // Maps a height onto 0..1 over min_h..max_h without clamping; with max 2.8, a height of
        // 1.2 gives 0.9/2.5 = 0.36.
        var a = max_h - min_h;
        if (a == 0)
            return 0;
        return (target - min_h) / a;
    }
    //得到高度的比例
    public float GetPlayerHeightBL()
    {
        return GetPlayerHeightBL(player_height);
    }
    //按比例控制高度
    public void SetPlayerHeightByBL(float bl)
    {
        // The ratio is clamped to 0..1; 0.5 with max 2.8 gives 0.3 + 1.25 = 1.55.
        if (bl < 0)
            bl = 0;
        if (bl > 1f)
            bl = 1f;
        float delta = max_h - min_h;
        player_height = min_h + delta * bl;
        TempDataApplyCamera();
    }
    public void SetPlayerHeight(float h)
    {
        // Clamped to min_h..max_h; only the transforms are updated, not curent_camera_info.
        if (h < min_h)
            h = min_h;
        if (h > max_h)
            h = max_h;
        player_height = h;
        TempDataApplyCamera();
    }
    #endregion
    //绕过碰撞
    public virtual void CeiliongIgnoreCollisionPlayer() { }
    protected void IgnoreCollisionPlayer(GameObject g)
    {
        if (g == null)
            return;
        // Each collider under g is excluded from collision with the player capsule so it can be
        // walked through.
        var cs = g.GetComponentsInChildren<Collider>();
        if (cs == null)
            return;

        for (int i = 0; i < cs.Length; i++)
        {
            if (cs[i] == null)
                continue;
            Physics.IgnoreCollision(cs[i], controller);
        }
    }


    #region -------------------EditorControl函数-------------------
    EditorControlMng controlmng
    {
        get; set;
    }
    public override void Init(EditorControlMng p)
    {
        base.Init(p);

        // Kept for max_h and the 2D entry animation.
        controlmng = p;
    }
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();

        // The capsule is created here and left disabled until SetControlActive(true); its height
        // of 1.5 is replaced by player_height on the next TempDataApplyCamera.
        player = new GameObject().transform;
        player.gameObject.name = "player";
        player.gameObject.layer = LayerMask.NameToLayer("House");
        controller = player.gameObject.AddComponent<CharacterController>();
        controller.slopeLimit = 45;
        controller.stepOffset = min_h;
        controller.skinWidth = 0.08f;
        controller.minMoveDistance = 0.001f;
        controller.center = Vector3.zero;
        controller.radius = 0.1f;
        controller.height = 1.5f;

        controller.enabled = false;

    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    protected override void OnLateUpdateDo()
    {
        base.OnLateUpdateDo();
        //比较smart的解决瞬间的掉落问题
        if (player != null && player.transform.position.y < -1)
        {
            player_start_height = 0;
            SetCurentViewCameraInfo(default_camera_info);
            TempDataApplyCamera();
        }
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        if (player != null)
        {
            UnityEngine.Object.Destroy(player.gameObject);
        }
    }
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }
	#endregion

	#region 输入
	public override void FunActionInputKey_A_or_LeftArrow()
    {
        // Every key handler first checks CheckResponseInput and does nothing if it refuses.
        if (!CheckResponseInput())
            return;
        MoveLeft();
    }
    public override void FunActionInputKey_D_or_RightArrow()
    {
        if (!CheckResponseInput())
            return;
        MoveRight();
    }
    public override void FunActionInputKey_W_or_UpArrow()
    {
        if (!CheckResponseInput())
            return;
        MoveForward();
    }
    public override void FunActionInputKey_S_or_DownArrow()
    {
        if (!CheckResponseInput())
            return;
        MoveBack();
    }

    public override void FunActionInputKey_Q()
    {
        if (!CheckResponseInput())
            return;
        // Q raises and E lowers by 0.05, still clamped by SetPlayerHeight, then the UI is told to
        // refresh.
        SetPlayerHeight(player_height + 0.05f);
        CallActionNotifyUpdateUI();
    }
    public override void FunActionInputKey_E()
    {
        if (!CheckResponseInput())
            return;
        SetPlayerHeight(player_height - 0.05f);
        CallActionNotifyUpdateUI();
    }
    public override void FunActionInputKey_Z()
    {
        if (!CheckResponseInput())
            return;
        // Z and C turn 1.5 degrees per call, left and right respectively.
        yRotation -= 1.5f;
        TempDataApplyCamera();
        UpdateCameraInfoByTempData();
    }
    public override void FunActionInputKey_C()
    {
        if (!CheckResponseInput())
            return;
        yRotation += 1.5f;
        TempDataApplyCamera();
        UpdateCameraInfoByTempData();
    }
    //缩放
    protected override void OnScroll(PointerEventData eventData)
    {
        var axis = Input.GetAxis("Mouse ScrollWheel");
        // Not normalised, so speed follows the wheel; axis 0.1 gives 0.1*1.4*15 = 2.1 units per
        // second times deltaTime.
        var dir = player.forward * axis * movespeed * 15;
        CameraMove(dir);
    }

    //双指滑动
    protected override void OnDoubleTouchDrag(List<int> touch_ids)
    {
        if (touch_first == null || touch_second == null)
            return;
        Vector2 oldp1 = touch_first.prvepos;
        Vector2 oldp2 = touch_second.prvepos;
        Vector2 newp1 = touch_first.GetTouchPosition();
        Vector2 newp2 = touch_second.GetTouchPosition();
        Vector2 dir1 = newp1 - oldp1;
        Vector2 dir2 = newp2 - oldp2;
        // Fingers moving in roughly the same direction pan; otherwise the gesture is treated as a
        // pinch.
        if (Vector2.Dot(dir1.normalized, dir2.normalized) > 0)
        {
            Vector2 oldc = (oldp1 + oldp2) * 0.5f;
            Vector2 newc = (newp1 + newp2) * 0.5f;
            CameraDoubleDragMove(oldc, newc);
            return;
        }

        float old_d = Vector2.Distance(oldp1, oldp2);
        float new_d = Vector2.Distance(newp1, newp2);
        // Spreading fingers makes bl < 1 and walks forward; e.g. distance 100 to 125 gives 0.8, so
        // MoveForward(4) moves at 5.6 units per second.
        float bl = old_d / new_d;
        if (bl < 1)
        {
            MoveForward((1 - bl) * 20);
        }
        else if (bl > 1)
        {
            MoveBack((bl - 1) * 20);
        }
    }
    #endregion
}
