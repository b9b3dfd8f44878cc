/*
 * Drives a perspective camera that orbits a wall kit, and tracks which mesh groups are selected.
 * Touch and mouse events arrive at the Action* overrides, which refresh the tracked pointer
 * positions and then branch on drawstate. In free state, a press records a hit object, a drag
 * switches to ctrl_camera, and a release toggles the selection. In ctrl_camera state, drags pan,
 * rotate or zoom until no pointer remains. The camera pose is rotate_center plus three signed
 * offsets along the camera's own axes and two Euler angles, which CheckCamera writes back.
 * InitVariable must run before InitObj, and InitObj needs the parent set through SetParent.
 */
using System.Collections.Generic;
using UnityEngine;
using static ModelViewer;
using UnityEngine.UI;
using System;
using DG.Tweening;
using DrawObjs;
using UnityEngine.EventSystems;

//自定义2.5d样式控制器
public class CustomWallController3D : CustomWallControllerBase
{
    //选中物体的发生了改变
    public Action<List<DrawObjPerspective>> OnActionChooseObj;

    //2D状态发生了改变事件
    public Action<Custom3DState> OnActionChangeState;

    //父控制器
    public CustomWallController parent { get; private set; }
    //2D模式状态
    public Custom3DState drawstate { get; protected set; }
    //当前选中物体的集合
    public List<DrawObjPerspective> curent_choose { get; private set; }
    //当前所有模型集合
    public List<MeshObj3D> meshs { get; private set; }

    //按下时被选中的物体
    private DrawObjPerspective down_obj;

    //旋转的中心点
    private Vector3 rotate_center;

    //default
    private float init_dis_forward;
    /// <summary>
    /// Default pose, filled once by InitDefaultCameraInfoBase and copied into the cur_ fields;
    /// nothing else reads these values.
    /// </summary>
    private float init_dis_right;
    private float init_dis_up;
    private float init_xRotation;
    private float init_yRotation;

    //cur
    private float cur_dis_forward;
    /// <summary>
    /// Live camera pose: signed offsets from rotate_center along the camera's forward, right and up
    /// axes, plus pitch and yaw in degrees. CheckGetCameraPos clamps the offsets, and CameraRotate
    /// clamps the pitch.
    /// </summary>
    private float cur_dis_right;
    private float cur_dis_up;
    private float cur_xRotation;
    private float cur_yRotation;

    /// <summary>
    /// Bounds applied to all three offsets in CheckGetCameraPos, so the camera never sits more than
    /// 100 units from rotate_center along any of its axes.
    /// </summary>
    private float min_dis = -100;
    private float max_dis = 100;
    /// <summary>
    /// Read only when a pinch hits no collider; each unit of pinch ratio above 1 then adds 0.3 * 20
    /// = 6 to cur_dis_forward.
    /// </summary>
    private float move_speed = 0.3f;
    /// <summary>
    /// A scroll axis value of 0.1 becomes 0.4, which OnScroll subtracts from cur_dis_forward; that
    /// moves the camera 0.4 units along its forward axis.
    /// </summary>
    private float ScrollWheel_speed = 4f;

    /// <summary>
    /// Makes InitDefaultCameraInfoBase compute the default pose on the first InitObj only, so later
    /// rebuilds keep the current view. It is cleared before the parent check, so a first call
    /// without a parent leaves the pose at zero from then on.
    /// </summary>
    private bool b_first = true;

    /// <summary>
    /// Length in seconds of each DOTween stage in ToActiveView.
    /// </summary>
    private const float animation_time = 0.3f;

    //创建时调用
    public override void OnAwakeDo()
    {

    }

    //销毁时调用
    public override void OnDestroyDo()
    {
        // Clears both event delegates, so no handler is invoked after destruction.
        OnActionChooseObj = null;
        OnActionChangeState = null;
    }

    //更新
    public override void OnUpdateDo()
    {

    }

    //设置状态
    public void SetState(Custom3DState state)
    {
        // The event fires on every call, even when the state does not change.
        this.drawstate = state;
        if (OnActionChangeState != null) OnActionChangeState(this.drawstate);
    }

    //设置父级
    public void SetParent(CustomWallController p)
    {
        this.parent = p;
    }

    //初始化变量
    public override void InitVariable()
    {
        // InitMeshDrawObjs and AddCurentChoose call methods on these lists without null checks, so
        // this must run before them.
        this.drawstate = Custom3DState.free;
        this.curent_choose = new List<DrawObjPerspective>();
        this.meshs = new List<MeshObj3D>();
    }

    //构建初始化界面
    public override void InitObj()
    {
        // Meshes are collected before the camera defaults are set; both steps return early when
        // there is no parent.
        InitMeshDrawObjs();
        InitDefaultCameraInfoBase();
    }

    //初始化物品信息
    private void InitObjInfo()
    {
        // Calls InitInfo on each mesh group, skipping null entries; a null list does nothing.
        if (this.meshs == null) return;
        for (int i = 0; i < this.meshs.Count; i++)
        {
            if (this.meshs[i] == null) continue;
            this.meshs[i].InitInfo();
        }
    }

    //初始化模型
    private void InitMeshDrawObjs()
    {
        // The list is cleared first, so repeated InitObj calls rebuild it rather than append to
        // it; with no parent or kit it stays empty.
        this.meshs.Clear();
        if (parent == null) return;
        if (parent.kit == null) return;
        // Passing true includes inactive children, so hidden meshes also become groups.
        CustomMesh[] ms = parent.kit.gameObject.GetComponentsInChildren<CustomMesh>(true);
        foreach (CustomMesh m in ms)
        {
            if (m == null) continue;
            if (m is RoundLightMesh) continue;
            if (m.gameObject == null) continue;
            //只取第一层级
            bool b = CheckCareMesh(m);
            if (!b) continue;
            // Each kept mesh becomes its own single-member group; the constructor's second
            // argument is null.
            MeshObj3D draw_obj = new MeshObj3D(new List<CustomMesh>() { m }, null);
            this.meshs.Add(draw_obj);
        }
    }

    //检测是都是关心的模型
    private bool CheckCareMesh(HouseComBase m)
    {
        // Walks up the belong chain. A mesh is kept when the chain reaches a null owner without
        // passing an OtherPlaneMeshKitUpDown or OtherPlaneMeshKitStraight. For example, a mesh
        // owned by a Straight kit returns false, while a mesh whose owner has no owner returns
        // true. Only owners are tested, never m itself.
        if (m == null) return false;
        HouseComBase b = m.belong;
        if (b == null) return true;
        if (b is OtherPlaneMeshKitUpDown) return false;
        if (b is OtherPlaneMeshKitStraight) return false;
        return CheckCareMesh(b);
    }

    //射线模型
    private CustomMesh RayMesh(Vector2 v, ref ModelAttrModifier fier)
    {
        // Casts from the screen point up to 2000 units, against ActivateModelViewer.maskLayer
        // only.
        Vector3 pos = new Vector3(v.x, v.y, 0);
        Ray r = camera23D.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(r, out hit, 2000f, (int)ActivateModelViewer.maskLayer))
        {
            Transform t = hit.transform;
            if (t == null) return null;
            // The ModelAttrModifier on the hit transform is passed back to the caller through
            // fier.
            fier = t.GetComponent<ModelAttrModifier>();
            // If the hit belongs to a model group that has an ID, the result is the first
            // CustomCutLinePlaneMesh in meshs that claims that group, or null if none does.
            // Otherwise the result is the CustomMesh on the hit transform itself.
            ModelGroupCtl mgc = fier.modelGroupCtl?.GetHaveIDModelGroupCtl();
            if (mgc != null)
            {
                for (int i = 0; i < this.meshs.Count; i++)
                {
                    MeshObj3D t1 = this.meshs[i];
                    if (t1 != null)
                    {
                        for (int j = 0; j < t1.meshs.Count; j++)
                        {
                            CustomCutLinePlaneMesh t2 = t1.meshs[j] as CustomCutLinePlaneMesh;
                            if (t2 == null) continue;
                            if (t2.models == null) continue;
                            if (t2.CheckHQBIsBelong(mgc)) return t2;
                        }
                    }
                }
                return null;
            }
            else return t.GetComponent<CustomMesh>();
        }
        return null;
    }

    //射线物体
    private DrawObjPerspective CheckRayMeshObj(Vector3 mouse_pos)
    {
        return null;
    }

    //通过模型找到当前物体
    public MeshObj3D FindDrawObj3D(CustomMesh m)
    {
        // Linear search that returns the first group whose mesh list contains m; a null m, a null
        // list or no match returns null.
        if (m == null) return null;
        if (this.meshs == null) return null;
        for (int i = 0; i < this.meshs.Count; i++)
        {
            if (this.meshs[i] != null && this.meshs[i].meshs != null &&
                this.meshs[i].meshs.Contains(m)) return this.meshs[i];
        }
        return null;
    }

    //普通状态
    private void OnFreeDownOne()
    {
        // The object found at press time is kept until release, when OnFreeUpOne toggles it in the
        // selection.
        this.down_obj = CheckRayMeshObj(Input.mousePosition);
    }

    //自由状态拖拽
    private void OnFreeDragOne()
    {
        // Any drag in free state hands control to the camera. That drag does not move the camera;
        // the next one does. A press that drags therefore never reaches OnFreeUpOne and selects
        // nothing.
        SetState(Custom3DState.ctrl_camera);
    }

    //自由状态点击
    private void OnFreeUpOne()
    {
        // A press released without a drag toggles down_obj; a null down_obj normally clears the
        // whole selection.
        AddCurentChoose(this.down_obj);
    }

    //操作相机状态
    private void OnCtrlCameraDownOne()
    {

    }

    //操作相机状态拖拽
    private void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        // A touchCount of zero means the drag comes from the mouse, which pans. One touch rotates,
        // and two touches pan or zoom depending on how the fingers move.
        if (Input.touchCount == 0)//鼠标
        {
            CameraMove();
        }
        else
        {
            if (touch_ids.Count == 1) CameraRotate();
            else
            {
                if (touch_ids.Count == 2)
                {
                    Vector2 gita1 = oldTouchPos1.Value;
                    Vector2 gita2 = oldTouchPos2.Value;
                    Vector2 cura1 = curTouchPos1.Value;
                    Vector2 cura2 = curTouchPos2.Value;
                    Vector2 dira = cura1 - gita1;
                    Vector2 dirb = cura2 - gita2;

                    // A positive dot product of the two unit movement vectors means the fingers
                    // move roughly together, which pans; a dot product of zero or less zooms. For
                    // example, (1,0) and (0.8,0.6) give 0.8 and pan, while (1,0) and (-1,0) give
                    // -1 and zoom. A finger that did not move normalizes to zero, which gives 0
                    // and zooms.
                    if (Vector2.Dot(dira.normalized, dirb.normalized) > 0f) OnMoveCamreaDragTwo();
                    else OnZoomCameraDragTwo();
                }
            }
        }
    }

    private void OnMoveCamreaDragTwo()
    {
        CameraMove();
    }
    private void OnZoomCameraDragTwo()
    {
        Vector2 gita1 = oldTouchPos1.Value;
        Vector2 gita2 = oldTouchPos2.Value;
        Vector2 cura1 = curTouchPos1.Value;
        Vector2 cura2 = curTouchPos2.Value;
        float oldtd = Vector2.Distance(gita1, gita2);
        float curtd = Vector2.Distance(cura1, cura2);
        // Ratio of the previous finger spacing to the current one: spreading from 100 to 200
        // pixels gives 0.5, and pinching from 200 to 100 gives 2. A current spacing of 0 makes the
        // ratio infinite, and CheckGetCameraPos then clamps the result to max_dis.
        float distd = oldtd / curtd;

        // Ray through the midpoint of the previous finger positions, so the zoom step grows with
        // the distance to whatever lies under the pinch.
        Ray r = camera23D.ScreenPointToRay((gita1 + gita2) * 0.5f);

        RaycastHit hit;

        if (Physics.Raycast(r, out hit, 1000f, (int)ActivateModelViewer.maskLayer))
        {
            float d = Vector3.Distance(this.camera23D.transform.position, hit.point);
            // Floored at 0.1 so a pinch right against a surface still moves the camera.
            if (d < 0.1f) d = 0.1f;
            if (this.cur_dis_forward > 0)
            {
                // The step is d times the change in ratio. With d = 5 and distd = 0.5 (fingers
                // spread), cur_dis_forward drops by 2.5, which moves the camera 2.5 units along
                // its forward axis; distd = 1 leaves it unchanged.
                if (distd < 1)
                {
                    //缩小
                    this.cur_dis_forward -= d * (1 - distd);
                }
                else if (distd > 1)
                {
                    //放大
                    this.cur_dis_forward += d * (distd - 1);
                }
            }
            else
            {
                if (distd < 1)
                {
                    //缩小
                    this.cur_dis_forward -= d * (1 - distd);
                }
                else if (distd > 1)
                {
                    //放大
                    this.cur_dis_forward += d * (distd - 1);
                }
            }
        }
        else
        {
            // With nothing under the pinch, a ratio of 2 adds 6 and moves the camera back, and a
            // ratio of 0.5 subtracts 3.
            this.cur_dis_forward += this.move_speed * 20 * (distd - 1f);
        }

        CheckCamera();
    }

    //操作相机状态点击
    private void OnCtrlCameraUpOne(List<int> touch_ids)
    {
        // Camera mode ends only when the release leaves an empty touch_ids; lifting one of two
        // fingers keeps it.
        if (touch_ids.Count != 0) return;
        SetState(Custom3DState.free);
    }

    /// <summary>
    /// Touch events and left-mouse events share the same three handlers, so both drive selection
    /// and the camera in the same way.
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

    public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {

    }

    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        // Right-button drags rotate in any state without changing drawstate; the press only sets
        // the old and current positions.
        UpdateCurOldTouchPosition(touch_ids);
    }

    public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);

        // When the pointer count changes, the previous positions are reset and this event is
        // skipped, so the jump of a newly added pointer is not read as motion.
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
        OnScroll(eventData);
    }

    //当按下时
    private void OnPointerDownOne(List<int> touch_ids)
    {
        // Old and current positions are set equal, so the first drag measures from the press
        // point.
        UpdateCurOldTouchPosition(touch_ids);

        bool twotouch = touch_ids.Count >= 2;

        // Only one of these two blocks runs, and each dispatches the same way on drawstate; any
        // other state is ignored.
        if (!twotouch)
        {
            switch (this.drawstate)
            {
                case Custom3DState.free:
                    OnFreeDownOne();
                    break;
                case Custom3DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
            }
        }

        if (twotouch)
        {
            switch (this.drawstate)
            {
                case Custom3DState.free:
                    OnFreeDownOne();
                    break;
                case Custom3DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
            }
        }

        // Stored again after the handler so the next event measures from this point.
        UpdateOldTouchPosition();
    }

    //当拖拽时
    private void OnDragOne(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);

        // Same pointer-count guard as the right-button drag.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }

        bool twotouch = touch_ids.Count >= 2;
        if (!twotouch)
        {
            switch (this.drawstate)
            {
                case Custom3DState.free:
                    OnFreeDragOne();
                    break;
                case Custom3DState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }
        }

        if (twotouch)
        {
            switch (this.drawstate)
            {
                case Custom3DState.free:
                    OnFreeDragOne();
                    break;
                case Custom3DState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }
        }

        UpdateOldTouchPosition();
    }

    //当点击时
    private void OnPointerUpOne(List<int> touch_ids)
    {
        // With an empty touch_ids the stored positions keep their last values, because
        // UpdateCurTouchPosition writes only the entries that exist.
        UpdateCurOldTouchPosition(touch_ids);

        bool twotouch = touch_ids.Count >= 2;
        if (!twotouch)
        {
            switch (this.drawstate)
            {
                case Custom3DState.free:
                    OnFreeUpOne();
                    break;
                case Custom3DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
            }
        }
        if (twotouch)
        {
            switch (this.drawstate)
            {
                case Custom3DState.free:
                    OnFreeUpOne();
                    break;
                case Custom3DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
            }
        }

        UpdateOldTouchPosition();
    }

    //滚轮滚动
    private void OnScroll(PointerEventData eventData)
    {
        if (camera23D == null) return;

        // The scroll amount is read from Input.GetAxis; eventData is not used.
        float scroll = Input.GetAxis("Mouse ScrollWheel") * this.ScrollWheel_speed;
        if (scroll != 0)
        {
            this.cur_dis_forward -= scroll;
            CheckCamera();
        }
    }

    //相机移动
    private void CameraMove()
    {
        // Pans using only the first pointer's motion, converted from pixels to world units at the
        // current forward distance.
        if (camera23D == null) return;
        float dis_right = 0;
        float dis_up = 0;
        Vector2 old = oldTouchPos1.Value;
        Vector2 cur = curTouchPos1.Value;
        dis_right = cur.x - old.x;
        dis_up = cur.y - old.y;
        dis_right = GetMoveDisRight(dis_right);
        dis_up = GetMoveDisUp(dis_up);

        // Any non-zero step smaller than 0.05 units is raised to 0.05 in its own direction, so
        // slow drags still pan; exactly zero stays zero. For example, 0.01 becomes 0.05 and -0.2
        // stays -0.2.
        if (dis_right < 0 && dis_right > -0.05f) dis_right = -0.05f;
        if (dis_right > 0 && dis_right < 0.05f) dis_right = 0.05f;
        if (dis_up < 0 && dis_up > -0.05f) dis_up = -0.05f;
        if (dis_up > 0 && dis_up < 0.05f) dis_up = 0.05f;

        // CheckGetCameraPos subtracts these offsets, so dragging right moves the camera left and
        // the scene appears to follow the pointer.
        this.cur_dis_right += dis_right;
        this.cur_dis_up += dis_up;
        CheckCamera();
    }

    //获得移动距离
    private float GetMoveDisRight(float f)
    {
        if (camera23D == null) return f;
        if (this.cur_dis_forward == 0) return 0;
        // res is the visible world height at distance |cur_dis_forward|, computed as
        // 2·tan(fov/2)·distance. With a 60-degree fov and distance 10, res ≈ 11.55, so a 100-pixel
        // drag on a 1000-pixel-high screen moves about 1.15 units. Horizontal motion also divides
        // by Screen.height because Unity's fieldOfView is vertical, so one pixel maps to the same
        // length on both axes.
        float res = Mathf.Tan(this.camera23D.fieldOfView * 0.5f * Mathf.PI / 180) * Mathf.Abs(this.cur_dis_forward) * 2;
        return f / Screen.height * res;
    }

    private float GetMoveDisUp(float f)
    {
        if (camera23D == null) return f;
        if (this.cur_dis_forward == 0) return 0;
        float res = Mathf.Tan(this.camera23D.fieldOfView * 0.5f * Mathf.PI / 180) * Mathf.Abs(this.cur_dis_forward) * 2;
        return f / Screen.height * res;
    }

    //相机旋转
    private void CameraRotate()
    {
        // InitDiss first rebuilds the offsets from the camera's current transform, so the orbit
        // continues from wherever the camera is, including after a pan or a tween.
        InitDiss();
        float dis_right = 0;
        float dis_up = 0;
        Vector2 old = oldTouchPos1.Value;
        Vector2 cur = curTouchPos1.Value;
        dis_right = cur.x - old.x;
        dis_up = cur.y - old.y;
        // A full screen-width drag turns the yaw by 540 degrees, and a full screen-height drag
        // changes the pitch by 180. For example, 192 pixels on a 1920-pixel-wide screen is 54
        // degrees.
        dis_right = GetRotateDisRight(dis_right);
        dis_up = GetRotateDisUp(dis_up);
        // Dragging up lowers the pitch; the pitch is kept within ±70 degrees while the yaw is
        // unbounded.
        this.cur_xRotation -= dis_up;
        this.cur_yRotation += dis_right;
        this.cur_xRotation = Mathf.Clamp(this.cur_xRotation, -70, 70);
        CheckCamera();
    }

    //获得旋转角度
    private float GetRotateDisRight(float f)
    {
        if (camera23D == null) return f;
        return f / Screen.width * 180 * 3;
    }

    private float GetRotateDisUp(float f)
    {
        if (camera23D == null) return f;
        return f / Screen.height * 180;
    }

    //检测修正相机位置
    private void CheckCamera()
    {
        if (camera23D == null) return;
        // Angles are set before position because CheckGetCameraPos reads the transform's forward,
        // right and up vectors, which must already reflect the new rotation.
        camera23D.transform.eulerAngles = CheckGetCameraEulerAngles();
        camera23D.transform.position = CheckGetCameraPos();
    }

    //检测获得角度
    private Vector3 CheckGetCameraEulerAngles()
    {
        return new Vector3(cur_xRotation, cur_yRotation, 0);
    }

    //检测获得位置
    private Vector3 CheckGetCameraPos()
    {
        // The stored offsets themselves are clamped, so the limits carry into later steps.
        if (this.cur_dis_forward < min_dis) this.cur_dis_forward = min_dis;
        if (this.cur_dis_forward > max_dis) this.cur_dis_forward = max_dis;
        if (this.cur_dis_right < min_dis) this.cur_dis_right = min_dis;
        if (this.cur_dis_right > max_dis) this.cur_dis_right = max_dis;
        if (this.cur_dis_up < min_dis) this.cur_dis_up = min_dis;
        if (this.cur_dis_up > max_dis) this.cur_dis_up = max_dis;
        // With right and up at 0, the camera looks straight at rotate_center from cur_dis_forward
        // units away.
        return rotate_center - this.camera23D.transform.forward * this.cur_dis_forward - this.camera23D.transform.right * this.cur_dis_right - this.camera23D.transform.up * this.cur_dis_up;
    }

    //初始化中心点旋转
    private void InitDiss()
    {
        // Each offset comes from GeometryHelper.GetPlaneToPointDestance for one camera axis. It is
        // negated when the direction to rotate_center is more than 90 degrees from that axis,
        // which matches the signs CheckGetCameraPos subtracts.
        this.cur_dis_forward = GeometryHelper.GetPlaneToPointDestance(this.camera23D.transform.forward, this.camera23D.transform.position, this.rotate_center);
        if (GeometryHelper.Angle((this.rotate_center - this.camera23D.transform.position).normalized, this.camera23D.transform.forward) > 90) this.cur_dis_forward *= -1;
        this.cur_dis_right = GeometryHelper.GetPlaneToPointDestance(this.camera23D.transform.right, this.camera23D.transform.position, this.rotate_center);
        if (GeometryHelper.Angle((this.rotate_center - this.camera23D.transform.position).normalized, this.camera23D.transform.right) > 90) this.cur_dis_right *= -1;
        this.cur_dis_up = GeometryHelper.GetPlaneToPointDestance(this.camera23D.transform.up, this.camera23D.transform.position, this.rotate_center);
        if (GeometryHelper.Angle((this.rotate_center - this.camera23D.transform.position).normalized, this.camera23D.transform.up) > 90) this.cur_dis_up *= -1;
    }

    //初始化默认的参数
    private void InitDefaultCameraInfoBase()
    {
        if (!this.b_first) return;
        this.b_first = false;
        if (this.parent == null) return;
        Vector2 center = this.parent.center;
        Vector2 bound = this.parent.bound;
        // Parent values are divided by 1000. The pivot sits at the parent's center in x and z, and
        // halfway between start_y and bound.y in height. For example, center (2000, 3000), start_y
        // 0 and bound.y 2400 give (2, 1.2, 3).
        this.rotate_center = new Vector3(center.x / 1000, (this.parent.start_y + bound.y) * 0.5f / 1000, center.y / 1000);
        // The start distance is 1.5 times the bound width, so a bound.x of 4000 puts the camera 6
        // units from the pivot, pitched 60 degrees down with no yaw.
        this.init_dis_forward = bound.x / 1000 * (1.5f);
        this.init_dis_right = 0;
        this.init_dis_up = 0;
        this.init_xRotation = 60f;
        this.init_yRotation = 0;

        this.cur_dis_forward = this.init_dis_forward;
        this.cur_dis_right = this.init_dis_right;
        this.cur_dis_up = this.init_dis_up;
        this.cur_xRotation = this.init_xRotation;
        this.cur_yRotation = this.init_yRotation;
    }

    //切换样式
    protected void ChangeCameraTypePerspective(float fieldOfView)
    {
        // In this class it is called only after the first move tween of ToActiveView completes.
        this.camera23D.orthographic = false;
        this.camera23D.fieldOfView = fieldOfView;
        this.camera23D.nearClipPlane = 0.01f;
        this.camera23D.farClipPlane = 400f;
    }

    //获得相机的目标位置
    protected Vector3 GetCameraTargetPosChange(float fieldOfView, float orthographic)
    {
        Vector3 res = Vector3.zero;
        if (this.parent == null) return res;
        Vector2 center = this.parent.center;
        Vector2 bound = this.parent.bound;
        // Height at which a perspective camera with this field of view sees the same half-height
        // as the orthographic size: orthographic / tan(fov/2). With a 60-degree fov and a size of
        // 3 this is about 5.2, and root_height / 1000 is added to it.
        float halfAngle = Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180);
        float y = orthographic / halfAngle + this.parent.root_height / 1000;
        res = new Vector3(center.x / 1000, y, center.y / 1000);
        return res;
    }

    //切换到当前视图
    public override void ToActiveView(Action callback)
    {
        // Without a camera or a parent, the callback still runs immediately, so callers always
        // receive it.
        if (this.camera23D == null || this.parent == null)
        {
            if (callback != null) callback();
            return;
        }
        float fieldOfView = 60;
        float orthographicSize = this.parent.root_width * 0.5f;
        Vector2 center = this.parent.center;
        // Height at which a 60-degree view spans half the root width vertically. For example, a
        // root_width of 4000 gives a size of 2000 and y ≈ 3464, which becomes 3.46 after dividing
        // by 1000.
        float y = orthographicSize / Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180);

        Vector3 targetPos = new Vector3(center.x, y, center.y) / 1000;

        // Stage one moves the camera above the parent center and tweens its orthographic size;
        // only t1's completion starts stage two.
        var t1 = this.camera23D.transform.DOMove(targetPos, animation_time);
        this.camera23D.DOOrthoSize(orthographicSize / 1000, animation_time);
        this.camera23D.transform.DOMove(targetPos, animation_time);
        t1.OnComplete(() =>
        {
            ChangeCameraTypePerspective(fieldOfView);

            // The target position depends on the rotation, so the final angles are applied briefly
            // to compute it, then the original angles are restored before the rotation tween
            // starts.
            Vector3 rota = CheckGetCameraEulerAngles();
            Vector3 ori = this.camera23D.transform.eulerAngles;
            this.camera23D.transform.eulerAngles = rota;
            Vector3 pos = CheckGetCameraPos();
            this.camera23D.transform.eulerAngles = ori;

            var t2 = this.camera23D.transform.DORotate(rota, animation_time);
            this.camera23D.transform.DOMove(pos, animation_time);
            // The callback fires when the rotation tween completes; the move tween runs alongside
            // it for the same duration.
            t2.OnComplete(() =>
            {
                if (callback != null) callback();
            });
        });
    }

    //清空选中的物品
    public void ClearChooseObj()
    {
        AddCurentChoose(null);
    }

    //添加当前选中的物体
    private void AddCurentChoose(DrawObjPerspective obj)
    {
        // An object already selected is removed, and a null object clears the selection. A new
        // object joins only if it has the exact runtime type of the first selected item; otherwise
        // it replaces the selection. For example, with two MeshObj3D selected, another MeshObj3D
        // makes three, while an object of another type leaves only that object.
        if (this.curent_choose.Contains(obj)) this.curent_choose.Remove(obj);
        else
        {
            if (obj == null)
            {
                this.curent_choose.Clear();
            }
            else
            {
                DrawObjPerspective tem = null;
                if (this.curent_choose != null && this.curent_choose.Count > 0)
                {
                    tem = this.curent_choose[0];
                }
                if (tem == null)
                {
                    this.curent_choose.Clear();
                    this.curent_choose.Add(obj);
                }
                else
                {
                    if (tem.GetType() == obj.GetType())
                    {
                        this.curent_choose.Add(obj);
                    }
                    else
                    {
                        this.curent_choose.Clear();
                        this.curent_choose.Add(obj);
                    }
                }
            }
        }
        // Subscribers receive the live list itself, so later toggles change what they hold.
        if (OnActionChooseObj != null) OnActionChooseObj(this.curent_choose);
    }

    public void CheckChooseState()
    {
        // Each selected MeshObj3D is swapped for the first group in meshs whose GetPrtObjs pass
        // GeometryHelper.CheckContains against its own. Entries with no match, or of other types,
        // are dropped. This maps the selection onto the new group objects that InitMeshDrawObjs
        // creates.
        List<DrawObjPerspective> parents = new List<DrawObjPerspective>();
        if (this.curent_choose != null)
        {

            for (int i = 0; i < this.curent_choose.Count; i++)
            {
                DrawObjPerspective t1 = this.curent_choose[i];
                if (t1 == null) continue;
                DrawObjPerspective tem = null;
                if (t1 is MeshObj3D)
                {
                    MeshObj3D c = t1 as MeshObj3D;
                    if (c != null)
                    {
                        List<object> cs = c.GetPrtObjs();
                        for (int j = 0; j < this.meshs.Count; j++)
                        {
                            MeshObj3D tt = this.meshs[j];
                            if (tt == null) continue;
                            List<object> ms = tt.GetPrtObjs();
                            if (GeometryHelper.CheckContains(cs, ms))
                            {
                                tem = tt;
                                break;
                            }
                        }
                    }
                }

                if (tem != null) parents.Add(tem);
            }
        }
        // A new list replaces curent_choose, so lists passed to subscribers earlier no longer
        // track the selection.
        this.curent_choose = parents;
        if (OnActionChooseObj != null) OnActionChooseObj(this.curent_choose);
    }

    #region 选中面的可用操作
    // The same rules as the 2D view's checks (CustomWallController2D), read off the faces of the
    // selected 3D mesh groups.
    public bool CheckCanUnion()
    {
        // Any selected closed-line area blocks merging; otherwise the kit decides from the
        // selected cut-line plane faces.
        if (parent == null || parent.kit == null || ChooseToListMesh<CustomCloseLineAreaMesh>().Count != 0)
        {
            return false;
        }
        return parent.kit.CheckCanUnion(ChooseToListMesh<CustomCutLinePlaneMesh>());
    }
    public bool CheckCanSplit()
    {
        if (parent == null || parent.kit == null || ChooseToListMesh<CustomCloseLineAreaMesh>().Count != 0)
        {
            return false;
        }
        // Unlike union, splitting is judged on all selected plane faces, not only the cut-line
        // ones.
        return parent.kit.CheckCanSplit<CustomPlaneMesh>(ChooseToListMesh<CustomPlaneMesh>());
    }
    /// <summary>
    /// 0 means not allowed; other values come from the kit.
    /// </summary>
    public int CheckCanJunFen()
    {
        if (parent == null || parent.kit == null || ChooseToListMesh<CustomCloseLineAreaMesh>().Count != 0)
        {
            return 0;
        }
        return parent.kit.CheckCanJunFen(ChooseToListMesh<CustomCutLinePlaneMesh>());
    }
    /// <summary>
    /// A tiled (jigsaw) face keeps its own mapping, so filling is offered only without one.
    /// </summary>
    public bool CheckCanFillUV()
    {
        // Returns false when no plane face is selected; a single jigsaw face among several is
        // enough to refuse.
        List<CustomPlaneMesh> meshs = ChooseToListMesh<CustomPlaneMesh>();
        if (meshs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < meshs.Count; i++)
        {
            if (meshs[i].CheckIsJigsaw())
            {
                return false;
            }
        }
        return true;
    }
    public bool CheckCanShowDelete()
    {
        if (parent == null || parent.kit == null)
        {
            return false;
        }
        List<CustomPlaneMesh> meshs = ChooseToListMesh<CustomPlaneMesh>();
        if (meshs.Count == 0)
        {
            return false;
        }
        // A face holding a model can always be deleted; a lone root face without one cannot.
        if (parent.kit.CheckOnePlaneMeshHaveModel(meshs) || meshs.Count >= 2)
        {
            return true;
        }
        // Only the single-face case reaches this line, so meshs[0] is the whole selection.
        return !(meshs[0] is CustomRootPlaneMesh);
    }
    public bool CheckCanTongkuan()
    {
        if (parent == null || parent.kit == null)
        {
            return false;
        }
        // Needs at least two distinct plane faces across the selection; one group that holds two
        // faces also qualifies.
        return ChooseToListMesh<CustomPlaneMesh>().Count >= 2;
    }
    /// <summary>
    /// The faces of type T in the selected mesh groups; never null.
    /// </summary>
    public List<T> ChooseToListMesh<T>() where T : CustomPlaneMesh
    {
        // Order follows the selection, then each group's mesh list. A face shared by several
        // groups appears once, and selected items that are not MeshObj3D are skipped.
        List<T> meshs = new List<T>();
        if (curent_choose == null)
        {
            return meshs;
        }
        for (int i = 0; i < curent_choose.Count; i++)
        {
            MeshObj3D obj = curent_choose[i] as MeshObj3D;
            if (obj == null || obj.meshs == null)
            {
                continue;
            }
            for (int j = 0; j < obj.meshs.Count; j++)
            {
                T mesh = obj.meshs[j] as T;
                if (mesh != null && !meshs.Contains(mesh))
                {
                    meshs.Add(mesh);
                }
            }
        }
        return meshs;
    }
    #endregion
}
