/*
 * Drives a 2D orthographic editor view on top of EditorControl. Camera state is held on the
 * control side as a plane position in millimetres plus an orthographic size. Every scroll, pinch,
 * pan or reset clamps that state and pushes it to camera23D, then publishes it through
 * curent_camera_info. The same class keeps the current selection and the box-selection working
 * list, and runs hit tests against drawn objects and their control points. It also holds temporary
 * point and line lists that the shape builders turn into polygons and lines. Init must supply the
 * manager before any coordinate conversion, and OnAwakeDo must create the lists before selection
 * or drawing helpers run.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EditorControl2D : EditorControl
{
    /// <summary>
    /// 画布固有大小
    /// </summary>
    public const float canvas_width = 25.0f;
    /// <summary>
    /// 画布固有大小
    /// </summary>
    public const float canvas_height = 25.0f;



    //******摄像机参数

    //缩放时相机向前位移冲撞的距离
    protected float ScrollWheel_speed = 4f;


    //******方法
    #region 摄像机

    //摄像机默认size，1米
    protected const int DISTANCE_M = 10;
    /// <summary>
    /// Control-side orthographic size. SetCurentViewCameraInfo and
    /// ChangeCameraSizeAndKeepPointWorldPos clamp it with CheckOrthographicCameraSize.
    /// ApplyCameraByCtrlData copies it onto camera23D.
    /// </summary>
    protected float cur_camera_orthographicSize = 5;
    /// <summary>
    /// Control-side camera centre in plane millimetres. ApplyCameraByCtrlData converts it to world
    /// metres by dividing by 1000, then moves the camera DISTANCE_M back along camera_2d_forward.
    /// </summary>
    protected Vector2 cur_camera_plane_pos_mm = Vector2.zero;




    /// <summary>
    /// 最小显示范围
    /// </summary>
    public virtual float min_orthographic
    {
        get
        {
            // The minimum is 1% of the maximum, clamped into [0.02, 0.1]. For example, a max of 4
            // gives 0.04, a max of 20 gives 0.2 which drops to 0.1, and a max of 1 gives 0.01
            // which rises to 0.02. Each read recomputes max_orthographic, which depends on the
            // target size and the screen.
            float v = max_orthographic * 0.01f;
            if ( v > 0.1f ) {
                v = 0.1f;
            }
            if ( v < 0.02f ) {
                v = 0.02f;
            }
            return v;
        }
    }

    /// <summary>
    /// 计算显示范围
    /// </summary>
    public virtual float max_orthographic
    {
        get
        {
            // Both values are overwritten by GetWidthHeight, so the initial 1 is never used.
            float width = 1;
            float height = 1;
            GetWidthHeight(ref width, ref height);
            var max = Mathf.Max(width, height);

            // Frames the larger side of the target bounds with a 4/3 margin. For a target 6 m wide
            // and 3 m high on a landscape screen, GetMatchViewCameraSize(6) = 3, and 3 × 4/3 = 4.
            return GetMatchViewCameraSize(max) * 4.0f / 3.0f;
        }
    }

    float CheckOrthographicCameraSize(float size)
    {
        // max is cached once here; min_orthographic is read up to twice. The minimum test runs
        // first, so a size below the minimum always becomes the minimum.
        float max_ospjihz = max_orthographic;
        if ( size < min_orthographic ) {
            size = min_orthographic;
        }
        else if ( size > max_ospjihz ) {
            size = max_ospjihz;
        }
        return size;
    }

    public override void SetCurentViewCameraInfo(ModelClass.CameraInfo camera_info)
    {
        // The base call runs before the null check, so a null info still reaches the base class
        // before this method returns.
        base.SetCurentViewCameraInfo(camera_info);
        if ( camera_info == null ) {
            return;
        }
        cur_camera_orthographicSize = camera_info.orthographicSize;
        // The stored camera position is in metres. Multiplying by 1000 puts it in millimetres
        // before it is projected onto the plane, which matches the units of
        // cur_camera_plane_pos_mm.
        cur_camera_plane_pos_mm = Vector3ToVector2(camera_info.camera_pos.ToVector3() * 1000);
        // Clamps after the raw size is copied, so a saved size outside the current target's zoom
        // range is pulled back into range.
        cur_camera_orthographicSize = CheckOrthographicCameraSize(cur_camera_orthographicSize);
    }

    public override void RefreshDefaultViewCameraInfo()
    {
        // The default is rebuilt from the current target every time. It becomes the active view
        // only when no view is set yet, so a view the user has already set is kept.
        default_camera_info = GetCameraInfoDefault();
        if ( curent_camera_info == null ) {
            SetCurentViewCameraInfo(default_camera_info);
        }
    }

    /// <summary>
    /// 访问显示内容的中心
    /// </summary>
    private ModelClass.CameraInfo GetCameraInfo(Vector3 center_m, float width, float height)
    {
        Vector3 target_pos = center_m;
        // Uses the same formula as max_orthographic, applied to the given extent. The default
        // framing passes the full target extent, so it starts fully zoomed out before clamping.
        float size = GetMatchViewCameraSize(Mathf.Max(width, height)) * 4.0f / 3.0f;
        size = CheckOrthographicCameraSize(size);

        ModelClass.CameraInfo camera_info = new ModelClass.CameraInfo();

        // view_type 2 is the same value UpdateCameraInfoByCamera writes, which marks this info as
        // the 2D view.
        camera_info.view_type = 2;
        camera_info.orthographicSize = size;
        // The camera sits DISTANCE_M (10) metres behind the content centre, opposite
        // camera_2d_forward. ApplyCameraByCtrlData uses the same offset.
        camera_info.camera_pos = new Data.Common.FPoint3(target_pos - controlmngbase.camera_2d_forward * DISTANCE_M);
        camera_info.camera_dir = new Data.Common.FPoint3(controlmngbase.camera_2d_forward);
        return camera_info;
    }

    /// <summary>
    /// 访问显示内容的中心
    /// </summary>
    private ModelClass.CameraInfo GetCameraInfoDefault()
    {
        Vector3 center = controlmngbase.target_center_m;
        float width = 1;
        float height = 1;

        GetWidthHeight(ref width, ref height);

        return GetCameraInfo(center, width, height);
    }

    void GetWidthHeight(ref float width, ref float height)
    {
        // Builds the 3D box corners around target_center_m from target_size_m. Both corners are
        // mapped onto the plane in millimetres and scaled back to metres. Width and height are the
        // plane-space differences, so the result follows the plane mapping rather than the raw x
        // and y sizes.
        Vector3 center = controlmngbase.target_center_m;
        float temp_width = controlmngbase.target_size_m.x;
        float temp_height = controlmngbase.target_size_m.y;
        float temp_length = controlmngbase.target_size_m.z;


        Vector3 min = center - new Vector3(temp_width * 0.5f, temp_height * 0.5f, temp_length * 0.5f);
        Vector3 max = center + new Vector3(temp_width * 0.5f, temp_height * 0.5f, temp_length * 0.5f);

        Vector2 min_temp = Vector3ToVector2(min * 1000) / 1000;
        Vector2 max_temp = Vector3ToVector2(max * 1000) / 1000;

        width = max_temp.x - min_temp.x;
        height = max_temp.y - min_temp.y;
    }

    /// <summary>
    /// 复位
    /// </summary>
    private ModelClass.CameraInfo GetCameraInfoFuWei()
    {
        // Frames the last entry of the current selection, using the centre and size that entry
        // computes over the whole selection. It falls back to the full-target default when the
        // selection is missing or empty, when the last entry is null, or when either value has no
        // result. Every branch returns an info object.
        List<GLDraw.GLDrawObj2D> _old = curent_choose;
        if ( _old == null || _old.Count == 0 ) {
            return GetCameraInfoDefault();
        }
        GLDraw.GLDrawObj2D target = _old[_old.Count - 1];
        if ( target == null ) {
            return GetCameraInfoDefault();
        }
        Vector2? center_temp = target.GetObjCenterM2(_old);
        Vector2? size_temp = target.GetObjSizeM2(_old);
        if ( center_temp.HasValue && size_temp.HasValue ) {
            Vector3 center = Vector2ToVector3(center_temp.Value);
            Vector2 size = size_temp.Value;
            return GetCameraInfo(center, size.x, size.y);
        }
        else {
            return GetCameraInfoDefault();
        }
    }

    /// <summary>
    /// 没有移动相机朝向，只是相机的位置移动
    /// </summary>
    protected void MoveCamera(Vector2 old_c, Vector2 new_c)
    {
        //计算屏幕点对应的世界坐标点
        Vector2 oldc_temp = ScreenPoint2ToPlanePoint2MM(old_c);
        // Both screen points are converted with the same camera state, so their difference is the
        // world distance the finger travelled. The camera moves by the negative of that distance
        // so the content follows the finger. For example, if the midpoint moves across 50 mm of
        // plane, the camera shifts −50 mm.
        Vector2 newc_temp = ScreenPoint2ToPlanePoint2MM(new_c);
        //对应的世界坐标点的偏移量
        Vector2 offset = newc_temp - oldc_temp;
        //直接移动相机到偏移量
        cur_camera_plane_pos_mm -= offset;

        ApplyCameraByCtrlData();
    }

    /// <summary>
    /// 改变相机大小，并且保证鼠标指向的世界位置不变 
    /// </summary>
    protected void ChangeCameraSizeAndKeepPointWorldPos(float changesize, Vector2 mpos)
    {
        //计算屏幕点对应的世界坐标点
        Vector2 oldc_temp = ScreenPoint2ToPlanePoint2MM(mpos);

        // The order of steps matters here. The point under the cursor is sampled first. The new
        // size is then set directly on camera23D so the second conversion sees it, and finally the
        // camera is shifted by the difference.
        float changesize_temp = CheckOrthographicCameraSize(changesize);

        //先修改摄像机大小
        camera23D.orthographicSize = changesize_temp;

        //计算鼠标指向点和摄像机原地改变大小之后的 对应的世界坐标点的偏移量
        Vector2 offset = ScreenPoint2ToPlanePoint2MM(mpos) - oldc_temp;

        //直接移动相机到偏移量
        cur_camera_plane_pos_mm -= offset;

        cur_camera_orthographicSize = changesize_temp;

        ApplyCameraByCtrlData();
    }

    protected void ApplyCameraByCtrlData()
    {
        if ( camera23D == null ) {
            return;
        }
        camera23D.orthographicSize = cur_camera_orthographicSize;
        // Converts millimetres to metres with /1000. The camera is then placed DISTANCE_M metres
        // behind that plane point along camera_2d_forward, the same placement GetCameraInfo uses.
        Vector3 camera_new_pos = Vector2ToVector3(cur_camera_plane_pos_mm) / 1000f;
        camera23D.transform.position = camera_new_pos - controlmngbase.camera_2d_forward * DISTANCE_M;

        UpdateCameraInfoByCamera();
    }

    protected void UpdateCameraInfoByCamera()
    {
        if ( camera23D == null ) {
            return;
        }
        // Writes into the existing curent_camera_info object rather than replacing it, so it must
        // already be set. camera_dir is left unchanged here. Listeners receive the same object.
        curent_camera_info.view_type = 2;
        curent_camera_info.orthographicSize = camera23D.orthographicSize;
        curent_camera_info.camera_pos = new Data.Common.FPoint3(camera23D.transform.position);

        ActionNotifyCameraInfo?.Invoke(curent_camera_info);
    }

    public override void RefreshView2D()
    {
        if ( curent_camera_info == null ) {
            return;
        }
        // Reapplies position, direction and size from the stored info. The forward vector is set
        // before the orthographic switch so that the switch receives the updated rotation.
        camera23D.transform.position = curent_camera_info.camera_pos.ToVector3();
        camera23D.transform.forward = curent_camera_info.camera_dir.ToVector3();
        EditorControl.ChangeCameraTypeOrthographic(camera23D, curent_camera_info.orthographicSize, camera23D.transform.rotation);
    }

    public override void AnimationFuWei(System.Action callback, bool b_immediately)
    {
        // Detaching the camera from its parent keeps its world pose and lets later position writes
        // act in world space.
        ModelClass.CameraInfo camera_info = GetCameraInfoFuWei();
        if ( camera_info == null ) {
            callback?.Invoke();
            return;
        }
        camera23D.transform.SetParent(null, true);
        // Updates the control-side position and size as well as the stored info, so later scroll
        // or pan input starts from the reset view.
        SetCurentViewCameraInfo(camera_info);
        camera23D.transform.forward = curent_camera_info.camera_dir.ToVector3();
        if ( b_immediately ) {
            camera23D.transform.position = curent_camera_info.camera_pos.ToVector3();
            EditorControl.ChangeCameraTypeOrthographic(camera23D, curent_camera_info.orthographicSize, camera23D.transform.rotation);
            callback?.Invoke();
        }
        else {
            // The size tween and the move tween both run for 0.5 s in parallel. Only the move
            // tween's completion invokes the caller's callback; the size tween's completion does
            // nothing.
            AnimationOrthoSize(() => {
            }, 0.5f, camera_info.orthographicSize);
            AnimationMove(() => {
                callback?.Invoke();
            }, 0.5f, camera_info.camera_pos.ToVector3());
        }
    }

    public override void Animation3DTo2D(System.Action callback, bool b_immediately)
    {
        camera23D.transform.SetParent(null, true);
        if ( b_immediately ) {
            camera23D.transform.position = curent_camera_info.camera_pos.ToVector3();
            camera23D.transform.forward = curent_camera_info.camera_dir.ToVector3();
            EditorControl.ChangeCameraTypeOrthographic(camera23D, curent_camera_info.orthographicSize, camera23D.transform.rotation);
            callback?.Invoke();
        }
        else {
            // The default view direction is turned into Euler angles, and only its x and y
            // components are passed to the 3D controller's rotation animation.
            Vector3 rot = Quaternion.LookRotation(default_camera_info.camera_dir.ToVector3()).eulerAngles;
            controlmng.contrl3d.AnimationDefaultRotate(() => {
                // After the 0.3 s rotation, the camera moves to a position computed from the
                // perspective FOV so that it frames the same area as the target orthographic size.
                // It then switches to orthographic and moves for another 0.3 s to the stored 2D
                // position. The whole sequence is three chained stages, and the callback fires
                // only after the last one.
                Vector3 change_pos = EditorControl.GetCameraTargetPosChange(controlmng.contrl3d.GetFOV(), curent_camera_info.orthographicSize, controlmng.target_center_m, -controlmng.camera_2d_forward, controlmng.other_h_m);
                Quaternion q = Quaternion.LookRotation(curent_camera_info.camera_dir.ToVector3());
                AnimationMove(() => {
                    EditorControl.ChangeCameraTypeOrthographic(camera23D, curent_camera_info.orthographicSize, q);
                    AnimationMove(() => {
                        callback?.Invoke();
                    }, 0.3f, curent_camera_info.camera_pos.ToVector3());
                }, 0.3f, change_pos);
            }, 0.3f, rot.x, rot.y);
        }
    }

    public override void AnimationMYTo2D(System.Action callback, bool b_immediately)
    {
        // Uses the same transition as the 3D-to-2D change.
        Animation3DTo2D(callback, b_immediately);
    }
    #endregion


    #region 必要基础方法
    /// <summary>
    /// Unity's orthographicSize is half the visible height, so the bound is halved first. On a
    /// landscape screen (aspect ≥ 1) half the bound fits vertically and therefore also
    /// horizontally. On a portrait screen the half-bound is divided by aspect so it fits the
    /// narrower width. For example, a bound of 6 at aspect 0.5 gives 3 / 0.5 = 6.
    /// </summary>
    protected static float GetMatchViewCameraSize(float max_bound)
    {
        //因为屏幕是全屏的，所以：屏幕长宽比和视口长宽比一样
        //正交摄像机，size是视口高度，屏幕是横屏的如果找屏幕高度范围 match当width或者height小的时候会导致另外一边出现在屏幕外
        max_bound *= 0.5f;
        float aspect = Screen.width * 1.0f / Screen.height;
        float v = 0;
        if ( aspect >= 1 ) {
            v = max_bound;
        }
        else {
            v = max_bound / aspect;
        }

        return v;
    }
    #endregion

    #region 工具

    /// <summary>
    /// Set in Init from the same manager passed to the base class. The plane/screen conversion
    /// methods return Vector2.zero while it is null.
    /// </summary>
    EditorControlMng controlmng { get; set; }
    /// <summary>
    /// 吸附管理工具
    /// </summary>
    public EditorAdsorption adsorption { get; private set; }

    /// <summary>
    /// 当前绘制的 多边形 point 记录mm
    /// </summary>
    public List<Vector2> cur_temp_draw_list_mm { get; protected set; }

    /// <summary>
    /// 当前绘制的 直线 组 记录mm
    /// </summary>
    public List<LineOpen> temp_draw_line_mm { get; protected set; }

    /// <summary>
    /// 是否显示标签文字
    /// </summary>
    public bool b_show_label { get; protected set; }

    /// <summary>
    /// 是否显示标签顶点
    /// </summary>
    public bool b_show_point { get; protected set; }
    #endregion

    #region 基础

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        // Stored after the base initialisation. Until this runs, the screen-to-plane conversions
        // return zero.
        controlmng = p;
    }

    /// <summary>
    /// 检查是否合法输入点，25米外的点不算
    /// </summary>
    public bool CheckPoint(Vector2 wp)
    {
        // A point passes only when both coordinates lie strictly between −25001 and 25001 mm. For
        // example, (25000.9, 0) passes and (25001, 0) fails.
        float x = wp.x;
        float y = wp.y;
        if ( x >= 25001 ) {
            return false;
        }
        if ( x <= -25001 ) {
            return false;
        }
        if ( y >= 25001 ) {
            return false;
        }
        if ( y <= -25001 ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 自动检查非法
    /// </summary>
    public void CheckPoint(ref Vector2 wp)
    {
        // Clamps each axis into [−25001, 25001] mm instead of rejecting the point, and writes the
        // result back through the ref parameter.
        float x = wp.x;
        float y = wp.y;
        if ( x >= 25001 ) {
            x = 25001;
        }
        if ( x <= -25001 ) {
            x = -25001;
        }
        if ( y >= 25001 ) {
            y = 25001;
        }
        if ( y <= -25001 ) {
            y = -25001;
        }
        wp = new Vector2(x, y);
    }

    #endregion

    #region 行为状态
    /// <summary>
    /// 已经选中的绘制对象
    /// </summary>
    public List<GLDraw.GLDrawObj2D> curent_choose { get; protected set; }

    /// <summary>
    /// 控制操作的目标
    /// </summary>
    public GLDraw.GLDrawObj2D ctrl_target { get; protected set; }

    /// <summary>
    /// 控制操作的目标的控制点对象（当前选中的控制点）
    /// </summary>
    public GLDraw.GLRayCtrlObj ctlsub { get; protected set; }

    /// <summary>
    /// 按下对象
    /// </summary>
    public GLDraw.GLDrawObj2D down_obj { get; protected set; }

    /// <summary>
    /// Already selected objects are tested before the candidate list, so a selected object wins
    /// where it overlaps an unselected one. Within each list the first hit in list order is
    /// returned. CheckShowRayByChoose returns true for every input, so it filters nothing out.
    /// </summary>
    protected GLDraw.GLDrawObj2D CheckRayObj<T>(List<T> target, List<GLDraw.GLDrawObj2D> curent_choose, Vector2 w_point_mm) where T : GLDraw.GLDrawObj2D
    {
        if ( target == null ) {
            return null;
        }
        if ( curent_choose != null ) {
            for ( int i = 0; i < curent_choose.Count; i++ ) {
                if ( curent_choose[i] != null ) {
                    if ( CheckShowRayByChoose(curent_choose, curent_choose[i]) ) {
                        if ( curent_choose[i].CheckRay(w_point_mm) ) {
                            return curent_choose[i];
                        }
                    }
                }
            }
        }
        for ( int i = 0; i < target.Count; i++ ) {
            if ( target[i] != null ) {
                if ( CheckShowRayByChoose(curent_choose, target[i]) ) {
                    if ( target[i].CheckRay(w_point_mm) ) {
                        return target[i];
                    }
                }
            }
        }
        return null;
    }

    protected GLDraw.GLDrawObj2D CheckRayLastObjByChoose<T>(List<T> target, List<GLDraw.GLDrawObj2D> curent_choose, Vector2 w_point_mm) where T : GLDraw.GLDrawObj2D
    {
        if ( target != null ) {
            // The candidates are hit-tested only when there is no selection or the first selected
            // object is not in target. If the selection already starts with an element of this
            // list, the result is null. The "as T" cast yields null for other types, so Contains
            // then looks for a null entry.
            if ( curent_choose == null || curent_choose.Count == 0 || !target.Contains(curent_choose[0] as T) ) {
                return CheckRayObj(target, curent_choose, w_point_mm);
            }
        }
        return null;
    }

    protected virtual GLDraw.GLDrawObj2D CheckRayFirstObjByChoose(List<GLDraw.GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        // The base version finds nothing. Through CheckRayObj(Vector2) this means a click in
        // OnKuangXuanUpOne selects nothing unless an override supplies a result.
        return null;
    }

    protected virtual GLDraw.GLDrawObj2D CheckRayObj(List<GLDraw.GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        return null;
    }

    public bool CheckShowRayByChoose<T>(List<T> choose, T target) where T : GLDraw.GLDrawObj2D
    {
        // The result is true for every choose and target, whatever their values.
        return true; 
    }

    protected GLDraw.GLDrawObj2D CheckRayObj(Vector2 w_point_mm)
    {
        return CheckRayObj(curent_choose, w_point_mm);
    }

    protected GLDraw.GLRayCtrlObj CheckRayCtrlObj(Vector2 w_point_mm)
    {
        // ctrl_target is reset before the search, so a miss leaves it null rather than pointing at
        // a stale owner.
        ctrl_target = null;
        if ( curent_choose == null ) {
            return null;
        }
        for ( int i = 0; i < curent_choose.Count; i++ ) {
            if ( curent_choose[i] != null ) {
                GLDraw.GLRayCtrlObj temp = CheckRayCtrlObj(curent_choose[i], w_point_mm);
                if ( temp != null ) {
                    // Records which selected object owns the control point that was hit. Selected
                    // objects are tested in selection order and the first hit wins.
                    ctrl_target = curent_choose[i];
                    return temp;
                }
            }
        }
        return null;
    }

    GLDraw.GLRayCtrlObj CheckRayCtrlObj(GLDraw.GLDrawObj2D newdraw, Vector2 w_point_mm)
    {
        if ( newdraw == null ) {
            return null;
        }
        // Each control point decides the hit itself through CheckRay2D, and receives this
        // controller so it can use the view state. ctrl_objs is read without a null check.
        for ( int i = 0; i < newdraw.ctrl_objs.Count; i++ ) {
            if ( newdraw.ctrl_objs[i] != null ) {
                if ( newdraw.ctrl_objs[i].CheckRay2D(this, w_point_mm) ) {
                    return newdraw.ctrl_objs[i];
                }
            }
        }
        return null;
    }


    protected void AddCurentChoose(GLDraw.GLDrawObj2D obj)
    {
        // The method toggles: an object already in the selection is removed, whatever its type.
        // curent_choose must already exist, because Contains is called before any null test.
        if ( curent_choose.Contains(obj) ) {
            curent_choose.Remove(obj);
        }
        else {
            {
                if ( obj == null ) {
                    // Passing null clears the whole selection (unless null is already an entry, in
                    // which case that entry is removed above).
                    curent_choose.Clear();
                }
                else {
                    GLDraw.GLDrawObj2D target = null;
                    if ( curent_choose != null && curent_choose.Count > 0 ) {
                        target = curent_choose[0];
                    }
                    if ( target == null ) {
                        curent_choose.Clear();
                        curent_choose.Add(obj);
                    }
                    else {
                        // Objects of any listed type always replace the whole selection, so they
                        // are single-select. Any other type is added when its exact runtime type
                        // equals that of the first selected entry, and otherwise replaces the
                        // selection.
                        if ( obj is GLDraw.GLDrawObj2DSpellPlatePointCut ||
                       obj is GLDraw.GLDrawObj2DSpellPlateJGG ||
                       obj is GLDraw.GLDrawObj2DHouseWallLine ||
                       obj is GLDraw.GLDrawObj2DHouseWallPoint ||
                       obj is GLDraw.GLDrawObj2DHouseDW ||
                       obj is GLDraw.GLDrawObj2DHousePC ||
                       obj is GLDraw.GLDrawObj2DHouseStraightPrism ||
                       obj is GLDraw.GLDrawObj2DHouseModel ||
                       obj is GLDraw.GLDrawObj2DHouseRoom ||
                       obj is GLDraw.GLDrawObj2DPlanePointCut ||
                       obj is GLDraw.GLDrawObj2DPlanePointPX ||
                       obj is GLDraw.GLDrawObj2DPlaneLieLine ||
                       obj is GLDraw.GLDrawObj2DPlaneHangLine ||
                       obj is GLDraw.GLDrawObj2DBoardPoint
                       ) {
                            curent_choose.Clear();
                            curent_choose.Add(obj);
                        }
                        else if ( target.GetType() == obj.GetType() ) {
                            curent_choose.Add(obj);
                        }
                        else {
                            curent_choose.Clear();
                            curent_choose.Add(obj);
                        }
                    }
                }
            }
        }
        // Listeners are told of the change on every path, including a plain removal.
        OnChangeChoose(true);
    }
    protected void SetCurentChoose(List<GLDraw.GLDrawObj2D> choose)
    {
        // Stores the caller's list itself, so later changes the caller makes to that list change
        // the selection.
        curent_choose = choose;
        OnChangeChoose(true);
    }
    public List<T> FindChoose<T>() where T : GLDraw.GLDrawObj2D
    {
        // The result is always a new list and never null. The "as" cast also keeps subclasses of
        // T.
        List<T> t = new List<T>();
        if ( curent_choose == null ) {
            return t;
        }
        for ( int i = 0; i < curent_choose.Count; i++ ) {
            T temp = curent_choose[i] as T;
            if ( temp != null ) {
                t.Add(temp);
            }
        }
        return t;
    }
    #endregion

    #region 标签设置
    /// <summary>
    /// 设置显示标签文字
    /// </summary>
    public void SetShowLable(bool b)
    {
        b_show_label = b;
        // Each flag setter triggers a UI refresh through CallActionNotifyUpdateUI.
        CallActionNotifyUpdateUI();
    }

    /// <summary>
    /// 设置显示标签顶点
    /// </summary>
    public void SetShowPoint(bool b)
    {
        b_show_point = b;
        CallActionNotifyUpdateUI();
    }

    const int lable_level_num = 2;
    public int lable_level { get; private set; }

    protected override void FunActionCmd_Common_ClickLableLevelChange(List<object> pars)
    {
        // Cycles the label level 0 → 1 → 0 through the modulo by lable_level_num.
        lable_level++;
        lable_level %= lable_level_num;
    }

    protected override void FunActionCmd_Common_ClickLableSizeSub(List<object> pars)
    {
        // The font size and colour commands change the shared MarkingSceneManage instance, not
        // state held by this controller.
        MarkingSceneManage.Instance.SubFontSize();
    }

    protected override void FunActionCmd_Common_ClickLableSizeAdd(List<object> pars)
    {
        MarkingSceneManage.Instance.AddFontSize();
    }


    protected override void FunActionCmd_Common_ClickLableColorChange(List<object> pars)
    {
        MarkingSceneManage.Instance.SwitchColor();
    }


    public void ChangeShowLable()
    {
        SetShowLable(!b_show_label);
    }

    public void ChangeShowPoint()
    {
        SetShowPoint(!b_show_point);
    }
    #endregion

    #region 生命周期函数

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // These lists must exist before AddCurentChoose, the drawing helpers and the
        // temporary-line methods run, since those use them without creating them.
        curent_choose = new List<GLDraw.GLDrawObj2D>();
        adsorption = new EditorAdsorption();
        cur_temp_draw_list_mm = new List<Vector2>();
        temp_draw_line_mm = new List<LineOpen>();
        // Both label display flags start off.
        b_show_label = false;
        b_show_point = false;
    }

    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }

    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }

    #endregion

    #region 摄像机坐标转换

    /// <summary>
    /// 单位（mm）
    /// 将局部平面坐标点转换为屏幕点
    /// 首先将平面坐标转换为世界三维坐标点
    /// 其次将三维坐标点转换为屏幕二维坐标点
    /// </summary>
    /// <param name="pp_mm">平面点</param>
    public Vector2 PlanePoint2MMToScreenPoint2(Vector2 pp_mm)
    {
        if ( controlmng == null ) {
            return Vector2.zero;
        }
        // Plane millimetres go to a 3D point through the manager, then to a screen point. Only the
        // screen x and y are returned; screen depth is dropped.
        Vector3 w3_m = controlmng.Vector2ToVector3(pp_mm); //将平面坐标转换为局部三维坐标
        Vector3 s3_m = WorldPoint3MMToScreenPoint3(w3_m); //将世界三维坐标转换为屏幕二维坐标
        return new Vector2(s3_m.x, s3_m.y);
    }

    /// <summary>
    /// 单位（mm）
    /// 将屏幕二维坐标点转换为局部平面坐标点.将世界三维坐标转局部Vector3坐标（Mathf.Infinity取屏幕坐标点所在的与摄像机中心点平面的垂线与平面的垂足点）
    /// 和3D一样
    /// </summary>
    /// <param name="sp">屏幕的二维坐标点</param>
    public Vector2 ScreenPoint2ToPlanePoint2MM(Vector2 sp)
    {
        if ( controlmng == null ) {
            return Vector2.zero;
        }
        // The screen point is given depth 0 before conversion, then projected back onto the plane
        // in millimetres.
        Vector3 sp3 = new Vector3(sp.x, sp.y, 0);
        Vector3 w3 = ScreenPoint3ToWorldPoint3MM(sp3); //屏幕的二维坐标点转换为世界三维坐标点
        Vector2 pp = controlmng.Vector3ToVector2(w3); //将局部Vector3坐标转平面坐标
        return pp;
    }

    /// <summary>
    /// 转换模型坐标到渲染图上的裸墙坐标
    /// </summary>
    public Vector3 Vector2ToVector3(Vector2 pp_mm)
    {
        // Delegates to the base manager, which owns the plane mapping. GetWidthHeight and the
        // camera methods rely on it too.
        return controlmngbase.Vector2ToVector3(pp_mm);
    }

    /// <summary>
    /// 转换渲染图上的裸墙坐标到模型坐标
    /// </summary>
    public Vector2 Vector3ToVector2(Vector3 wp3)
    {
        return controlmngbase.Vector3ToVector2(wp3);
    }

    #endregion

    #region 触控操作逻辑


    /// <summary>
    /// 鼠标滚轮 2d 修改大小
    /// </summary>
    protected override void OnScroll(PointerEventData eventData)
    {
        //滚轮上滑正数 缩小
        //滚轮下滑负数 放大
        float changesize = Input.GetAxis("Mouse ScrollWheel") * ScrollWheel_speed;

        // The wheel amount is scaled by ScrollWheel_speed (4). The new size is the current size ×
        // (1 − amount). For example, +0.1 gives ×0.6 (zoom in) and −0.1 gives ×1.4 (zoom out). A
        // size at or below zero is raised to min_orthographic by the clamp.
        Vector2 touch_pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        ChangeCameraSizeAndKeepPointWorldPos(cur_camera_orthographicSize * (1f - changesize), touch_pos);
    }

    /// <summary>
    /// 移动视口
    /// </summary>
    protected override void OnDoubleTouchDrag(List<int> touch_ids)
    {
        // Needs two active touches; with fewer it does nothing.
        if(touch_first == null || touch_second == null) {
            return;
        }
        Vector2 oldpos1 = touch_first.prvepos;
        Vector2 oldpos2 = touch_second.prvepos;
        Vector2 newpos1 = touch_first.GetTouchPosition();
        Vector2 newpos2 = touch_second.GetTouchPosition();
        Vector2 dir1 = newpos1 - oldpos1;
        Vector2 dir2 = newpos2 - oldpos2;
        // A positive dot product of the two finger directions means the fingers moved roughly the
        // same way, so the view pans by the midpoint movement. Otherwise the gesture is a pinch. A
        // finger that did not move normalises to zero, gives a dot of 0, and therefore also counts
        // as a pinch.
        if ( Vector2.Dot(dir1.normalized, dir2.normalized) > 0 ) {
            //两指轨迹大致平行 移动相机
            Vector2 old_c = (oldpos1 + oldpos2) * 0.5f;
            Vector2 new_c = (newpos1 + newpos2) * 0.5f;
            MoveCamera(old_c, new_c);
        }
        else {
            //计算增大的倍率
            float pre_fin_distance = Vector2.Distance(oldpos1, oldpos2);
            float new_fin_distance = Vector2.Distance(newpos1, newpos2);
            // The ratio is old distance over new distance, so spreading the fingers shrinks the
            // size. For example, 100 px to 200 px gives 0.5 and halves the size around the finger
            // midpoint.
            float mutiple = pre_fin_distance / new_fin_distance;
            //缩放
            Vector2 touch_pos = (newpos1 + newpos2) * 0.5f;
            ChangeCameraSizeAndKeepPointWorldPos(cur_camera_orthographicSize * mutiple, touch_pos);
        }

    }

    /// <summary>
    /// 取鼠标位置
    /// </summary>
    public Vector2 MousePosMM()
    {
        // A touch is used when one is present, otherwise the mouse. The plane result is clamped to
        // the ±25001 mm range.
        Vector2? touch_temp = GetTouchFirstPos();
        if ( touch_temp == null ) {
            touch_temp = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        Vector2 pos = ScreenPoint2ToPlanePoint2MM(touch_temp.Value);
        this.CheckPoint(ref pos);
        return pos;
    }

    /// <summary>
    /// 取鼠标位置
    /// </summary>
    public Vector2 AdsorptionMousePosMM()
    {
        // Adds the snapping offset stored in adsorption to the raw position, then clamps again
        // because the sum can leave the range.
        Vector2 pos = adsorption.xf_dpos_mm + this.MousePosMM();
        this.CheckPoint(ref pos);
        return pos;
    }

    /// <summary>
    /// 检查吸附点
    /// </summary>
    protected virtual void CheckAdsorption()
    {

    }

    /// <summary>
    /// 记录的加上模型绘制的 屏幕吸附辅助线
    /// </summary>
    protected void AddAdsorptionTempDrawLinesSegment(ref List<Vector2> xf_points_mm)
    {
        // Appends the start and end of each temporary line in pairs. The caller's list must be
        // non-null.
        if ( temp_draw_line_mm == null ) {
            return;
        }
        for ( int i = 0; i < temp_draw_line_mm.Count; i++ ) {
            if ( temp_draw_line_mm[i] != null ) {
                xf_points_mm.Add(temp_draw_line_mm[i].start);
                xf_points_mm.Add(temp_draw_line_mm[i].end);
            }
        }
    }
    protected void AddAdsorptionTempDrawLinesLine(ref List<List<Vector2>> xf_ls_mm)
    {
        if ( temp_draw_line_mm == null ) {
            return;
        }
        for ( int i = 0; i < temp_draw_line_mm.Count; i++ ) {
            if ( temp_draw_line_mm[i] != null ) {
                // Adds each temporary line as its own path, as returned by GetPaths.
                xf_ls_mm.Add(temp_draw_line_mm[i].GetPaths());
            }
        }
    }

    protected void ToInt(List<LineOpen> ls)
    {
        if ( ls == null ) {
            return;
        }
        for ( int i = 0; i < ls.Count; i++ ) {
            if ( ls[i] != null ) {
                // Rounds both endpoints in place with GeometryHelper.ToInt, so all stored
                // temporary lines end up at integer coordinates.
                ls[i].SetStartEnd(GeometryHelper.ToInt(ls[i].start), GeometryHelper.ToInt(ls[i].end));
            }
        }
    }
    #endregion

    #region 点集管理工具

    /// <summary>
    /// 绘制方柱(起绘点>终绘点，绘制顺时针面) 顺序（左上，右上，右下，左下）
    /// </summary>
    public static List<Vector2> GetRectByTwoPoint(Vector2 p1, Vector2 p2)
    {
        // The order is p1, (p1.x, p2.y), p2, (p2.x, p1.y). For p1 (0,0) and p2 (100,50) that gives
        // (0,0), (0,50), (100,50), (100,0). The winding depends on where p2 lies relative to p1.
        return new List<Vector2>()
                {
                    p1,
                    new Vector2(p1.x,p2.y),
                    p2,
                    new Vector2(p2.x,p1.y),
                };
    }

    public static List<Vector2> GetRegularPolByTwoPoint(int regular_num, int r, Vector2 p1, Vector2 p2)
    {
        List<Vector2> t = new List<Vector2>();
        Vector2 x = Vector2.right;
        // p1 is the centre and r the radius. The first vertex direction is the x axis rotated by
        // the angle GeometryHelper.AngleFromTo reports from x to p1 − p2. Each later vertex steps
        // a further 360/n degrees; for example, n = 4 gives steps of 90. Every vertex is rounded.
        float angle_p = 360f / regular_num;
        float angle_c = GeometryHelper.AngleFromTo(x, p1 - p2);
        for ( int i = 0; i < regular_num; i++ ) {
            Vector2 dirc = GeometryHelper.Rotate(x, angle_p * i + angle_c);
            Vector2 pc = p1 + dirc * r;
            t.Add(GeometryHelper.ToInt(pc));
        }
        return t;
    }
    /// <summary>
    /// 绘制id异型（起绘点>终绘点，绘制顺时针面）
    /// </summary>
    public static List<Vector2> GetLByTwoPoint(Vector2 p1, Vector2 p2)
    {
        // Six corners that cut the quadrant at (p2.x, p1.y) out of the rectangle. For p1 (0,0) and
        // p2 (100,100) the corners are (0,0), (0,100), (100,100), (100,50), (50,50), (50,0).
        return new List<Vector2>()
                {
                    p1,
                    new Vector2(p1.x,p2.y),
                    p2,
                    new Vector2(p2.x,(p1.y+p2.y)*0.5f),
                    new Vector2((p1.x+p2.x)*0.5f,(p1.y+p2.y)*0.5f),
                    new Vector2((p1.x+p2.x)*0.5f,p1.y),
                };
    }

    /// <summary>
    /// 绘制T形（起绘点>终绘点，绘制顺时针面）
    /// 无垂直线偏移量,宽度3等份，0 1/3 1/3 2/3 2/3 1 宽度
    /// </summary>
    public static List<Vector2> GetTUByTwoPoint(Vector2 p1, Vector2 p2)
    {
        // For p1 (0,0) and p2 (90,60): (0,30), (30,30), (30,0), (60,0), (60,30), (90,30), (90,60),
        // (0,60). This is a full-width band on the p2 side, with the middle third running down to
        // p1.y.
        return new List<Vector2>()
                {
                    new Vector2(p1.x,(p1.y+p2.y)*0.5f),
                    new Vector2(p1.x + (p2.x - p1.x) / 3f, (p1.y + p2.y) * 0.5f),
                    new Vector2(p1.x + (p2.x - p1.x) / 3f, p1.y),
                    new Vector2(p1.x + (p2.x - p1.x) / 3f*2, p1.y),
                    new Vector2(p1.x + (p2.x - p1.x) / 3f*2, (p1.y + p2.y) * 0.5f),
                    new Vector2(p2.x,(p1.y+p2.y)*0.5f),
                    p2,
                    new Vector2(p1.x,p2.y),
                };
    }

    /// <summary>
    /// 绘制凹形（起绘点>终绘点，绘制顺时针面）
    /// 无垂直线偏移量,宽度3等份，0 1/3 1/3 2/3 2/3 1 宽度
    /// </summary>
    public static List<Vector2> GetAOByTwoPoint(Vector2 p1, Vector2 p2)
    {
        // For p1 (0,0) and p2 (90,60): (0,0), (30,0), (30,30), (60,30), (60,0), (90,0), (90,60),
        // (0,60). This is the rectangle with its middle third notched from the p1.y edge up to
        // mid-height.
        return new List<Vector2>()
                {
                    p1,
                    new Vector2(p1.x + (p2.x - p1.x) / 3f, p1.y),
                    new Vector2(p1.x + (p2.x - p1.x) / 3f, (p1.y + p2.y) * 0.5f),
                    new Vector2(p1.x + (p2.x - p1.x) / 3f*2, (p1.y + p2.y) * 0.5f),
                    new Vector2(p1.x + (p2.x - p1.x) / 3f*2, p1.y),
                    new Vector2(p2.x , p1.y),
                    p2,
                    new Vector2(p1.x,p2.y),
                };
    }

    /// <summary>
    /// 绘制直角三角形（起绘点>终绘点，逆时针绘制）
    /// </summary>
    public static List<Vector2> GetSJXByTwoPoint(Vector2 p1, Vector2 p2)
    {
        // The right angle sits at (p2.x, p1.y).
        return new List<Vector2>()
                {
                    p1,
                    p2,
                    new Vector2(p2.x,p1.y),
                };
    }

    protected List<Vector2> CurentTempToRectList()
    {
        if ( cur_temp_draw_list_mm == null ) {
            return null;
        }
        // Only the first two temporary points are used. The result is null when there are fewer
        // than two, or when GeometryHelper.CheckEqual finds the two points equal within tolerance
        // 1.
        if ( cur_temp_draw_list_mm.Count < 2 ) {
            return null;
        }
        Vector2 p1 = cur_temp_draw_list_mm[0];
        Vector2 p2 = cur_temp_draw_list_mm[1];
        if ( GeometryHelper.CheckEqual(p1, p2, 1f) ) {
            return null;
        }
        return GetRectByTwoPoint(p1, p2);
    }

    protected List<Vector2> CurentTempToRegularPolList(int regular_num)
    {
        // A polygon needs at least 3 sides. The radius is the distance between the two points
        // rounded to an integer, and a radius below 5 yields null.
        if ( regular_num < 3 ) {
            return null;
        }
        if ( cur_temp_draw_list_mm == null ) {
            return null;
        }
        if ( cur_temp_draw_list_mm.Count < 2 ) {
            return null;
        }
        Vector2 p1 = cur_temp_draw_list_mm[0];
        Vector2 p2 = cur_temp_draw_list_mm[1];
        int r = Mathf.RoundToInt(Vector2.Distance(p1, p2));
        if ( r < 5 ) {
            return null;
        }
        return GetRegularPolByTwoPoint(regular_num, r, p1, p2);
    }

    protected List<Vector2> CurentTempToLList()
    {
        if ( cur_temp_draw_list_mm == null ) {
            return null;
        }
        if ( cur_temp_draw_list_mm.Count < 2 ) {
            return null;
        }
        Vector2 p1 = cur_temp_draw_list_mm[0];
        Vector2 p2 = cur_temp_draw_list_mm[1];
        // The L, T, concave and triangle builders below apply the same two-point guard as the
        // rectangle builder before shaping.
        if ( GeometryHelper.CheckEqual(p1, p2, 1f) ) {
            return null;
        }
        return GetLByTwoPoint(p1, p2);
    }

    protected List<Vector2> CurentTempToTUList()
    {
        if ( cur_temp_draw_list_mm == null ) {
            return null;
        }
        if ( cur_temp_draw_list_mm.Count < 2 ) {
            return null;
        }
        Vector2 p1 = cur_temp_draw_list_mm[0];
        Vector2 p2 = cur_temp_draw_list_mm[1];
        if ( GeometryHelper.CheckEqual(p1, p2, 1f) ) {
            return null;
        }
        return GetTUByTwoPoint(p1, p2);
    }

    protected List<Vector2> CurentTempToAOList()
    {
        if ( cur_temp_draw_list_mm == null ) {
            return null;
        }
        if ( cur_temp_draw_list_mm.Count < 2 ) {
            return null;
        }
        Vector2 p1 = cur_temp_draw_list_mm[0];
        Vector2 p2 = cur_temp_draw_list_mm[1];
        if ( GeometryHelper.CheckEqual(p1, p2, 1f) ) {
            return null;
        }
        return GetAOByTwoPoint(p1, p2);
    }

    protected List<Vector2> CurentTempToSJXList()
    {
        if ( cur_temp_draw_list_mm == null ) {
            return null;
        }
        if ( cur_temp_draw_list_mm.Count < 2 ) {
            return null;
        }
        Vector2 p1 = cur_temp_draw_list_mm[0];
        Vector2 p2 = cur_temp_draw_list_mm[1];
        if ( GeometryHelper.CheckEqual(p1, p2, 1f) ) {
            return null;
        }
        return GetSJXByTwoPoint(p1, p2);
    }

    public static List<LineOpen> PathToLineOpen(List<Vector2> path)
    {
        List<LineOpen> ls = new List<LineOpen>();
        // Treats the path as open. It builds Count − 1 segments, and the modulo never wraps here
        // because i + 1 stays below Count. For example, three points give up to two lines;
        // segments shorter than 2 are dropped.
        if ( path == null || path.Count < 2 ) {
            return ls;
        }
        for ( int i = 0; i < path.Count - 1; i++ ) {
            LineOpen l = ToLineOpen(path[i], path[(i + 1) % path.Count]);
            if ( l != null ) {
                ls.Add(l);
            }
        }
        return ls;
    }
    public static List<LineOpen> PathToLineOpen(List<List<Vector2>> path)
    {
        List<LineOpen> ls = new List<LineOpen>();
        if ( path == null ) {
            return ls;
        }
        for ( int i = 0; i < path.Count; i++ ) {
            // Concatenates the segments of each path in order. A null inner path contributes
            // nothing.
            ls.AddRange(PathToLineOpen(path[i]));
        }
        return ls;
    }

    public static List<LineOpen> PolygonToLineOpen(List<Vector2> pol)
    {
        List<LineOpen> ls = new List<LineOpen>();
        if ( pol == null || pol.Count < 2 ) {
            return ls;
        }
        for ( int i = 0; i < pol.Count; i++ ) {
            // Treats the list as closed, so the last point joins back to the first and n points
            // give up to n lines. Two points give the same segment twice, in opposite directions.
            LineOpen l = ToLineOpen(pol[i], pol[(i + 1) % pol.Count]);
            if ( l != null ) {
                ls.Add(l);
            }
        }
        return ls;
    }
    public static List<LineOpen> PolygonToLineOpen(List<List<Vector2>> pol)
    {
        List<LineOpen> ls = new List<LineOpen>();
        if ( pol == null ) {
            return ls;
        }

        for ( int i = 0; i < pol.Count; i++ ) {
            ls.AddRange(PolygonToLineOpen(pol[i]));
        }
        return ls;
    }

    protected static LineOpen ToLineOpen(Vector2 p1, Vector2 p2)
    {
        // Segments shorter than 2 units yield null. Callers skip nulls, so degenerate edges simply
        // vanish.
        if ( Vector2.Distance(p1, p2) < 2 ) {
            return null;
        }
        return LineOpen.Get(Data.Common.EnumLineType.straight, p1, p2, "");
    }

    public static LineClose ToCloseLine(Data.Common.EnumLineType t, Vector2 p1, Vector2 p2)
    {
        if ( GeometryHelper.CheckEqual(p1, p2, 1) ) {
            return null;
        }
        // Bounds are rounded to integers before the width and height are taken. For example, p1
        // (10.4, 0) and p2 (110.6, 50) give xmin 10, xmax 111, w 101, d 50, and centre (60.5, 25).
        // Zero after rounding returns null.
        int xmin = Mathf.RoundToInt(Mathf.Min(p1.x, p2.x));
        int xmax = Mathf.RoundToInt(Mathf.Max(p1.x, p2.x));
        int ymin = Mathf.RoundToInt(Mathf.Min(p1.y, p2.y));
        int ymax = Mathf.RoundToInt(Mathf.Max(p1.y, p2.y));
        int w = xmax - xmin;
        int d = ymax - ymin;
        if ( w == 0 || d == 0 ) {
            return null;
        }
        Vector2 center = new Vector2((xmin + xmax) * 0.5f, (ymin + ymax) * 0.5f);
        byte index = 0;
        int side_offset = 0;
        LineClose l = null;

        switch ( t ) {
            case Data.Common.EnumLineType.lineclose_ellipse:
                l = LineClose.Get(Data.Common.EnumLineType.lineclose_ellipse, LineClose.CconversionParameterString(center, side_offset, w, d, index));
                break;
            case Data.Common.EnumLineType.lineclose_rect:
                l = LineClose.Get(Data.Common.EnumLineType.lineclose_rect, LineCloseRect.CconversionParameterString(center, side_offset, w, d, index, 4));
                break;
            case Data.Common.EnumLineType.lineclose_wjx:
                // π·0.2 is 36°. With d = 50, a = 50 / (1 + cos 36°) ≈ 27.64. Dividing by 2.61803
                // gives ≈ 10.56, which rounds to 11 as the last shape parameter.
                float a = d / (1 + Mathf.Cos(Mathf.PI * 0.2f));
                float r_jj = 2.61803f;
                l = LineClose.Get(Data.Common.EnumLineType.lineclose_wjx, LineCloseWJX.CconversionParameterString(center, side_offset, w, d, index, 5, Mathf.RoundToInt(a / r_jj)));
                break;
            // Any line type other than ellipse, rect or five-point star returns null.
            default:
                break;
        }

        return l;
    }

    protected LineOpen CurentTempToOpenLine()
    {
        if ( cur_temp_draw_list_mm == null ) {
            return null;
        }
        // Needs exactly two temporary points, unlike the polygon builders, which accept two or
        // more and use only the first two.
        if ( cur_temp_draw_list_mm.Count != 2 ) {
            return null;
        }
        LineOpen l = ToLineOpen(cur_temp_draw_list_mm[0], cur_temp_draw_list_mm[1]);
        if ( l == null ) {
            return null;
        }
        return l;
    }

    protected LineClose CurentTempToCloseLine(Data.Common.EnumLineType t)
    {
        if ( cur_temp_draw_list_mm == null ) {
            return null;
        }
        if ( cur_temp_draw_list_mm.Count < 2 ) {
            return null;
        }
        Vector2 p1 = cur_temp_draw_list_mm[0];
        Vector2 p2 = cur_temp_draw_list_mm[1];
        LineClose l = ToCloseLine(t, p1, p2);
        if ( l == null ) {
            // A failed build clears the temporary points, so the next press starts a fresh shape.
            cur_temp_draw_list_mm.Clear();
        }
        return l;
    }

    #endregion

    #region 绘制助手
    /// <summary>
    /// 添加第一个绘制点
    /// </summary>
    protected void DrawCutLinePointDown()
    {
        // Starts a new shape: the snapped, rounded pointer position replaces any earlier temporary
        // points.
        Vector2 temp_p_mm = GeometryHelper.ToInt(AdsorptionMousePosMM());
        cur_temp_draw_list_mm.Clear();
        cur_temp_draw_list_mm.Add(temp_p_mm);
    }
    /// <summary>
    /// 绘制时添加数字吸附到轴线
    /// 绘制时添加吸附点，有坐标轴吸附，物体吸附（是否使用和距离要自定义）
    /// </summary>
    protected void DrawCutLinePointDrag()
    {
        Vector2 temp_p_mm = GeometryHelper.ToInt(AdsorptionMousePosMM());

        //修改最后一个绘制点
        if ( cur_temp_draw_list_mm.Count == 0 ) {
            // With an empty list both checks pass, so the same point is added twice and start
            // equals end. With one point the second is appended. With two or more, index 1 is
            // overwritten.
            cur_temp_draw_list_mm.Add(temp_p_mm);
        }
        if ( cur_temp_draw_list_mm.Count <= 1 ) {
            cur_temp_draw_list_mm.Add(temp_p_mm);
        }
        else {
            cur_temp_draw_list_mm[1] = temp_p_mm;
        }
    }

    protected void DrawDown()
    {
        // Snapping is evaluated before the position is read, so AdsorptionMousePosMM uses the
        // current offset.
        CheckAdsorption();
        DrawCutLinePointDown();
    }
    protected void DrawDrag()
    {
        CheckAdsorption();
        DrawCutLinePointDrag();
    }

    private bool CheckCanAddTempLines(LineOpen l)
    {
        if ( l == null ) {
            return false;
        }
        // Rejects null, the same object already in the list, and any line LineOpen.CheckEqual
        // reports equal within tolerance 1.
        if ( temp_draw_line_mm.Contains(l) ) {
            return false;
        }
        for ( int i = 0; i < temp_draw_line_mm.Count; i++ ) {
            if ( temp_draw_line_mm[i] != null ) {
                if ( l.CheckEqual(temp_draw_line_mm[i], 1) ) {
                    return false;
                }
            }
        }
        return true;
    }

    protected bool AddTempLines(LineOpen l)
    {
        if ( !CheckCanAddTempLines(l) ) {
            return false;
        }
        temp_draw_line_mm.Add(l);
        // After the line is added, the whole list goes through Tool.Line.SpirtLines, the property
        // is replaced by the result, and the endpoints are rounded.
        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        ToInt(temp_draw_line_mm);
        return true;
    }

    protected bool AddTempLinesPX(LineOpen l)
    {
        if ( !CheckCanAddTempLines(l) ) {
            return false;
        }
        // Same as AddTempLines except the list does not go through SpirtLines; it is only rounded.
        temp_draw_line_mm.Add(l);
        ToInt(temp_draw_line_mm);
        return true;
    }

    protected bool AddTempLines(List<LineOpen> ls)
    {
        if ( ls == null || ls.Count == 0 ) {
            return false;
        }
        for ( int i = 0; i < ls.Count; i++ ) {
            LineOpen l = ls[i];
            // Each line is checked against the list as it grows, so duplicates inside the batch
            // are also rejected. The method returns true for any non-empty batch, even if none
            // were added.
            if ( CheckCanAddTempLines(l) ) {
                temp_draw_line_mm.Add(l);
            }
        }
        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        ToInt(temp_draw_line_mm);
        return true;
    }
    protected bool AddTempLinesPX(List<LineOpen> ls)
    {
        if ( ls == null || ls.Count == 0 ) {
            return false;
        }
        for ( int i = 0; i < ls.Count; i++ ) {
            LineOpen l = ls[i];
            if ( CheckCanAddTempLines(l) ) {
                temp_draw_line_mm.Add(l);
            }
        }
        ToInt(temp_draw_line_mm);
        return true;
    }


    /// <summary>
    /// 获得求交点集合之间的补全线段
    /// </summary>
    protected static List<LineOpen> GetOffsetLines(List<Vector2> inters, List<Vector2> outs)
    {
        // Finds the bounding box of the intersection points. The first point in list order that
        // matches any of the four box corners within tolerance 1 is removed and used as the start.
        // With no matching point the result is empty. The caller's inters list is changed.
        List<LineOpen> ls = new List<LineOpen>();

        //找四边最近的角
        float minx = GeometryHelper.GetMinX(inters);
        float miny = GeometryHelper.GetMinY(inters);
        float maxx = GeometryHelper.GetMaxX(inters);
        float maxy = GeometryHelper.GetMaxY(inters);
        Vector2 p_min_min = new Vector2(minx, miny);
        Vector2 p_min_max = new Vector2(minx, maxy);
        Vector2 p_max_max = new Vector2(maxx, maxy);
        Vector2 p_max_min = new Vector2(maxx, miny);

        Vector2? minp = null;
        for ( int i = 0; i < inters.Count; i++ ) {
            if ( GeometryHelper.CheckEqual(inters[i], p_min_min, 1) ) {
                inters.RemoveAt(i);
                minp = p_min_min;
                break;
            }
            if ( GeometryHelper.CheckEqual(inters[i], p_min_max, 1) ) {
                inters.RemoveAt(i);
                minp = p_min_max;
                break;
            }
            if ( GeometryHelper.CheckEqual(inters[i], p_max_max, 1) ) {
                inters.RemoveAt(i);
                minp = p_max_max;
                break;
            }
            if ( GeometryHelper.CheckEqual(inters[i], p_max_min, 1) ) {
                inters.RemoveAt(i);
                minp = p_max_min;
                break;
            }
        }
        if ( minp == null ) {
            return ls;
        }

        // From that corner, the remaining points are chained together by the recursive overload.
        GetOffsetLines(inters, outs, minp.Value, ref ls);

        return ls;
    }


    private static void GetOffsetLines(List<Vector2> inters, List<Vector2> outs, Vector2 minp, ref List<LineOpen> ls)
    {
        //处理minp，minp是最近角，表示里面不补线
        float dis = float.MaxValue;
        int index = -1;
        // Points equal to the current point are dropped while the loop searches for the nearest
        // remaining point.
        for ( int i = 0; i < inters.Count; i++ ) {
            if ( GeometryHelper.CheckEqual(inters[i], minp, 1) ) {
                inters.RemoveAt(i);
                // Steps back after RemoveAt so the element shifted into slot i is not skipped.
                i--;
            }
            else {
                float temp = Vector2.Distance(inters[i], minp);
                if ( temp < dis ) {
                    index = i;
                    dis = temp;
                }
            }
        }
        if ( index != -1 ) {
            Vector2 p = inters[index];
            Vector2 cp = (p + minp) * 0.5f;
            // A segment is added only when its midpoint lies inside outs with tolerance 1. Either
            // way, the chain moves on to the nearest point. For example, from (0,0) with (0,100)
            // and (100,100) left, it visits (0,100) and then (100,100). Recursion depth grows with
            // the number of points.
            if ( GeometryHelper.CheckInPolygon(outs, cp, 1f) ) {
                LineOpen l = LineOpen.Get(Data.Common.EnumLineType.straight, GeometryHelper.ToInt(p), GeometryHelper.ToInt(minp), "");
                ls.Add(l);
            }
            minp = p;
            inters.RemoveAt(index);
            if ( inters.Count > 0 ) {
                GetOffsetLines(inters, outs, minp, ref ls);
            }
        }
    }

    /// <summary>
    /// 水平切割
    /// 鼠标往右就往右走的方向都是正确的，也就是左边就是左边，右边就是右边
    /// </summary>
    protected static bool GetLinesByCutHorizontal(List<Vector2> list, Vector2 w_point_mm, ref Vector2 p1, ref Vector2 p2)
    {
        Vector2 v1 = w_point_mm;
        Vector2 v2 = v1 + Vector2.right;
        //存求交点
        Vector2 inte = Vector2.zero;
        //目前找到的离归属点最近的距离
        float min1 = float.MaxValue, min2 = float.MaxValue;
        bool b1 = false, b2 = false;
        Vector2 temp_p1 = Vector2.zero, temp_p2 = Vector2.zero;
        // The lambda is invoked at once on list and only gives the loop a scope. Edges include the
        // closing edge from the last point to the first.
        new System.Action<List<Vector2>>((temp) =>
        {
            if ( temp != null ) {
                for ( int i = 0; i < temp.Count; i++ ) {
                    Vector2 s1 = temp[i];
                    Vector2 s2 = temp[(i + 1) % temp.Count];
                    if ( GeometryHelper.CheckStraightIntersect(v1, v2, s1, s2, ref inte) ) {
                        if ( GeometryHelper.CheckAtSegment(s1, s2, inte) ) {
                            //找归属
                            float dis = Vector2.Distance(inte, w_point_mm);
                            Vector2 dir = inte - w_point_mm;
                            float angle1 = Vector2.Angle(dir, Vector2.left);
                            float angle2 = Vector2.Angle(dir, Vector2.right);
                            // Intersections on the left of the point keep the nearest as p1; those
                            // on the right keep the nearest as p2. For a square from (0,0) to
                            // (100,100) and point (30,50), p1 is (0,50) and p2 is (100,50).
                            if ( angle1 < angle2 ) {
                                if ( dis < min1 ) {
                                    min1 = dis;
                                    temp_p1 = inte;
                                    b1 = true;
                                }
                            }
                            else {
                                if ( dis < min2 ) {
                                    min2 = dis;
                                    temp_p2 = inte;
                                    b2 = true;
                                }
                            }
                        }
                    }
                }
            }
        })(list);

        // p1 and p2 are always written, with zero for a side that had no hit. Only the return
        // value says whether both sides were found.
        p1 = temp_p1;
        p2 = temp_p2;

        return b1 && b2;
    }

    /// <summary>
    /// 垂直切割
    /// 鼠标往上就往上走的方向都是正确的，也就是下边就是下边，上边就是上边
    /// </summary>
    protected static bool GetLinesByCutVertical(List<Vector2> list, Vector2 w_point_mm, ref Vector2 p1, ref Vector2 p2)
    {
        Vector2 v1 = w_point_mm;
        Vector2 v2 = v1 + Vector2.up;
        //存求交点
        Vector2 inte = Vector2.zero;
        //目前找到的离归属点最近的距离
        float min1 = float.MaxValue, min2 = float.MaxValue;
        bool b1 = false, b2 = false;
        Vector2 temp_p1 = Vector2.zero, temp_p2 = Vector2.zero;
        new System.Action<List<Vector2>>((temp) =>
        {
            if ( temp != null ) {
                for ( int i = 0; i < temp.Count; i++ ) {
                    Vector2 s1 = temp[i];
                    Vector2 s2 = temp[(i + 1) % temp.Count];
                    if ( GeometryHelper.CheckStraightIntersect(v1, v2, s1, s2, ref inte) ) {
                        if ( GeometryHelper.CheckAtSegment(s1, s2, inte) ) {
                            //找归属
                            float dis = Vector2.Distance(inte, w_point_mm);
                            Vector2 dir = inte - w_point_mm;
                            float angle1 = Vector2.Angle(dir, Vector2.up);
                            float angle2 = Vector2.Angle(dir, Vector2.down);
                            // Upward hits go to p1 and downward hits to p2. For the same square
                            // and point (30,50), p1 is (30,100) and p2 is (30,0).
                            if ( angle1 < angle2 ) {
                                if ( dis < min1 ) {
                                    min1 = dis;
                                    temp_p1 = inte;
                                    b1 = true;
                                }
                            }
                            else {
                                if ( dis < min2 ) {
                                    min2 = dis;
                                    temp_p2 = inte;
                                    b2 = true;
                                }
                            }
                        }
                    }
                }
            }
        })(list);

        p1 = temp_p1;
        p2 = temp_p2;

        return (b1 && b2);
    }

    #endregion

    #region 框选

    /// <summary>
    /// Working selection during a box drag. OnKuangXuanUpOne turns this list into curent_choose.
    /// </summary>
    public List<GLDraw.GLDrawObj2D> temp_choose { get; protected set; }

    private static bool CheckKuangXuanAtInOrIntersect(List<Vector2> kuang, List<List<Vector2>> temp, bool b_close)
    {
        if ( temp == null || temp.Count == 0 ) {
            return false;
        }
        for ( int i = 0; i < temp.Count; i++ ) {
            // True as soon as any one of the sub-lists is inside the frame or crosses it.
            if ( CheckKuangXuanAtInOrIntersect(kuang, temp[i], b_close) ) {
                return true;
            }
        }
        return false;
    }

    private static bool CheckKuangXuanAtInOrIntersect(List<Vector2> kuang, List<Vector2> temp, bool b_close)
    {
        if ( kuang == null || kuang.Count < 3 ) {
            return false;
        }
        if ( temp == null || temp.Count < 2 ) {
            return false;
        }
        // Containment is checked first. Failing that, every edge of temp is tested against every
        // frame edge. The frame is always closed; temp's closing edge is included only when
        // b_close is set, so open paths test Count − 1 edges.
        if ( GeometryHelper.CheckInPolygon(kuang, temp, 1) ) {
            return true;
        }
        int c = 1;
        if ( b_close ) {
            c = 0;
        }
        Vector2 inter = Vector2.zero;
        for ( int i = 0; i < temp.Count - c; i++ ) {
            Vector2 l1v1 = temp[(i + 0) % temp.Count];
            Vector2 l1v2 = temp[(i + 1) % temp.Count];
            for ( int j = 0; j < kuang.Count; j++ ) {
                Vector2 l2v1 = kuang[(j + 0) % kuang.Count];
                Vector2 l2v2 = kuang[(j + 1) % kuang.Count];
                if ( GeometryHelper.CheckSegmentIntersect(l1v1, l1v2, l2v1, l2v2, ref inter, 0.01f) ) {
                    return true;
                }
            }
        }
        return false;
    }

    private static bool CheckKuangXuanAtIn(List<Vector2> kuang, List<List<Vector2>> temp)
    {
        if ( temp == null || temp.Count == 0 ) {
            return false;
        }
        for ( int i = 0; i < temp.Count; i++ ) {
            // All sub-lists must lie inside the frame. An empty or null set counts as not inside.
            if ( !CheckKuangXuanAtIn(kuang, temp[i]) ) {
                return false;
            }
        }
        return true;
    }

    private static bool CheckKuangXuanAtIn(List<Vector2> kuang, List<Vector2> temp)
    {
        if ( kuang == null || kuang.Count < 3 ) {
            return false;
        }
        if ( temp == null || temp.Count < 2 ) {
            return false;
        }

        //temp在kuang中
        if ( GeometryHelper.CheckInPolygon(kuang, temp, 1) ) {
            return true;
        }
        //当在kuang边缘的时候返回不在其中
        return false;
    }

    protected void KuangXuanCheckAddAtInOrIntersect<T>(List<Vector2> list, List<T> target, ref List<GLDraw.GLDrawObj2D> choose) where T : GLDraw.GLDrawObj2D
    {
        if ( list == null || target == null ) {
            return;
        }
        for ( int i = 0; i < target.Count; i++ ) {
            T t = target[i];
            if ( t != null ) {
                // Only the exact runtime type recorded in t_kuangxuan can be box-selected.
                // Scanning stops at the first non-null element of another type, so later elements
                // are not examined. While t_kuangxuan is null, nothing is added.
                if ( t.GetType() != t_kuangxuan ) {
                    break;
                }
                // An object is chosen when any of its four bound shapes hits the frame: closed
                // polygon, open path, polygon set or path set.
                if ( CheckKuangXuanAtInOrIntersect(list, t.GetKuangXuanBoundPolygon(), true) ||
                    CheckKuangXuanAtInOrIntersect(list, t.GetKuangXuanBoundPath(), false) ||
                    CheckKuangXuanAtInOrIntersect(list, t.GetKuangXuanBoundPolygons(), true) ||
                    CheckKuangXuanAtInOrIntersect(list, t.GetKuangXuanBoundPaths(), false) ) {
                    choose.Add(t);
                }
            }
        }
    }

    protected void KuangXuanCheckAddAtIn<T>(List<Vector2> list, List<T> target, ref List<GLDraw.GLDrawObj2D> choose) where T : GLDraw.GLDrawObj2D
    {
        if ( list == null || target == null ) {
            return;
        }
        for ( int i = 0; i < target.Count; i++ ) {
            T t = target[i];
            if ( t != null ) {
                if ( t.GetType() != t_kuangxuan ) {
                    break;
                }
                // Uses full containment for each of the four bound shapes rather than
                // intersection.
                if ( CheckKuangXuanAtIn(list, t.GetKuangXuanBoundPolygon()) ||
                    CheckKuangXuanAtIn(list, t.GetKuangXuanBoundPath()) ||
                    CheckKuangXuanAtIn(list, t.GetKuangXuanBoundPolygons()) ||
                    CheckKuangXuanAtIn(list, t.GetKuangXuanBoundPaths()) ) {
                    choose.Add(t);
                }
            }
        }
    }

    /// <summary>
    /// These base hooks add nothing, so box selection picks objects only through an override.
    /// </summary>
    protected virtual void KuangXuanCheckAddAtInOrIntersect(List<Vector2> list, ref List<GLDraw.GLDrawObj2D> choose)
    {

    }

    protected virtual void KuangXuanCheckAddAtIn(List<Vector2> list, ref List<GLDraw.GLDrawObj2D> choose)
    {

    }

    protected void OnChangeKuangXuanDo()
    {
        if ( temp_choose == null ) {
            temp_choose = new List<GLDraw.GLDrawObj2D>();
        }
        temp_choose.Clear();
        // Copies the selection into the working list and records the first selected object's type
        // for filtering. When the selection is empty, t_kuangxuan keeps its previous value.
        if ( curent_choose != null && curent_choose.Count > 0 && curent_choose[0] != null ) {
            t_kuangxuan = curent_choose[0].GetType();
            temp_choose.AddRange(curent_choose);
        }
    }

    protected void OnKuangXuanDownOne()
    {
        Vector2? touch_temp = GetTouchFirstPos();
        if ( touch_temp == null ) {
            return;
        }
        Vector2 pos = ScreenPoint2ToPlanePoint2MM(touch_temp.Value);
        // Records the press point in plane millimetres and marks that no drag has happened yet.
        // Without a touch, the previous start point is kept.
        temp_down_draw_pol = pos;
        b_drag = false;
    }

    //类型
    System.Type t_kuangxuan;
    Vector2 temp_down_draw_pol;
    bool b_drag;

    protected void OnKuangXuanDragOne()
    {
        // Set before the touch check, so any drag call makes release skip the click path.
        b_drag = true;
        Vector2? touch_temp = GetTouchFirstPos();
        if ( touch_temp == null ) {
            return;
        }
        Vector2 pos = ScreenPoint2ToPlanePoint2MM(touch_temp.Value);

        Vector2 pos1 = temp_down_draw_pol;
        Vector2 pos2 = pos;
        // Movements within tolerance 1 of the start are ignored.
        if ( GeometryHelper.CheckEqual(pos1, pos2, 1) ) {
            return;
        }
        // The temporary points become the two frame corners, replacing the list object, so the
        // drawn frame follows the drag.
        cur_temp_draw_list_mm = new List<Vector2>() { pos1, pos2 };
        List<Vector2> rect = new List<Vector2>();
        rect.Add(pos1);
        rect.Add(new Vector2(pos1.x, pos2.y));
        rect.Add(pos2);
        rect.Add(new Vector2(pos2.x, pos1.y));
        List<GLDraw.GLDrawObj2D> choose = new List<GLDraw.GLDrawObj2D>();
        // Dragging leftward (start x greater than current x) selects objects inside or crossing
        // the frame. Dragging rightward needs full containment.
        if ( pos1.x > pos2.x ) {
            KuangXuanCheckAddAtInOrIntersect(rect, ref choose);
        }
        else {
            KuangXuanCheckAddAtIn(rect, ref choose);
        }
        if ( temp_choose == null ) {
            temp_choose = new List<GLDraw.GLDrawObj2D>();
        }
        // The working list is rebuilt from the selection at every drag step, so each hit toggles
        // against the selection made at press and toggles do not pile up across frames.
        temp_choose.Clear();
        if ( curent_choose != null ) {
            temp_choose.AddRange(curent_choose);
        }
        for ( int i = 0; i < choose.Count; i++ ) {
            if ( choose[i] != null ) {
                if ( temp_choose.Contains(choose[i]) ) {
                    temp_choose.Remove(choose[i]);
                }
                else {
                    temp_choose.Add(choose[i]);
                }
            }
        }
    }

    protected void OnKuangXuanUpOne()
    {
        // The frame preview is cleared before the release is handled.
        cur_temp_draw_list_mm.Clear();
        //处理有没有弄出框来的情况
        if ( !b_drag ) {
            if ( curent_choose == null ) {
                curent_choose = new List<GLDraw.GLDrawObj2D>();
            }
            Vector2? touch_temp = GetTouchFirstPos();
            if ( touch_temp == null ) {
                // On the click path, a missing touch returns before the commit, so the working
                // list is not moved into the selection.
                return;
            }
            Vector2 pos = ScreenPoint2ToPlanePoint2MM(touch_temp.Value);
            GLDraw.GLDrawObj2D t = CheckRayObj(pos);
            // A click toggles one hit object, but only when its type matches t_kuangxuan.
            if ( t != null && t_kuangxuan == t.GetType() ) {
                if ( temp_choose.Contains(t) ) {
                    temp_choose.Remove(t);
                }
                else {
                    temp_choose.Add(t);
                }
            }
        }

        //记录到当前选中
        curent_choose = temp_choose;
        temp_choose = null;
        OnChangeKuangXuanDo();
    }
    #endregion

    #region 清空框选
    protected void ClearTempKuangXuan()
    {
        // Empties both lists in place without replacing them.
        if ( curent_choose != null ) {
            curent_choose.Clear();
        }
        if ( temp_choose != null ) {
            temp_choose.Clear();
        }
    }
    #endregion


    protected override void FunActionCmd_House_ClickRotateUV()
    {
        base.FunActionCmd_House_ClickRotateUV();
        // Click and drag-end commands drop the highlighted objects collected during the drag.
        if ( drag_ray_obj != null ) {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndRotateUV(v);
        if ( drag_ray_obj != null ) {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_DragRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragRotateUV(v);
        // The list is rebuilt on every drag step. A ray from the screen point finds a
        // ModelAttrModifier, and FindRayObjsOnChangeUV fills the list from it; with no hit the
        // list stays empty.
        if ( drag_ray_obj == null ) {
            drag_ray_obj = new List<Transform>();
        }
        drag_ray_obj.Clear();

        Vector3 screenpos = new Vector3(v.x, v.y, 0);
        Vector3? out_ipos = null;
        ModelAttrModifier tar = null;
        CheckRayModelAttrModifier(screenpos, ref tar, ref out_ipos);
        if ( tar == null ) {
            return;
        }
        EditorControl.FindRayObjsOnChangeUV(tar, ref drag_ray_obj);
    }
    protected override void FunActionCmd_House_ClickZoomUV()
    {
        base.FunActionCmd_House_ClickZoomUV();
        if ( drag_ray_obj != null ) {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_DragEndZoomUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndZoomUV(v);
        if ( drag_ray_obj != null ) {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_DragZoomUV(Vector2 v)
    {
        // Same per-step rebuild as the rotate drag, used for the zoom drag.
        base.FunActionCmd_House_DragZoomUV(v);
        if ( drag_ray_obj == null ) {
            drag_ray_obj = new List<Transform>();
        }
        drag_ray_obj.Clear();

        Vector3 screenpos = new Vector3(v.x, v.y, 0);
        Vector3? out_ipos = null;
        ModelAttrModifier tar = null;
        CheckRayModelAttrModifier(screenpos, ref tar, ref out_ipos);
        if ( tar == null ) {
            return;
        }
        EditorControl.FindRayObjsOnChangeUV(tar, ref drag_ray_obj);
    }
    protected override void FunActionCmd_House_Click_PSB_FGB(BelraDor.BasicComponent bc)
    {
        base.FunActionCmd_House_Click_PSB_FGB(bc);
        if ( drag_ray_obj != null ) {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_DragEnd_PSB_FGB(BelraDor.BasicComponent bc, Vector2 v)
    {
        base.FunActionCmd_House_DragEnd_PSB_FGB(bc, v);
        if ( drag_ray_obj != null ) {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_Drag_PSB_FGB(BelraDor.BasicComponent bc, Vector2 v)
    {
        base.FunActionCmd_House_Drag_PSB_FGB(bc, v);

        if ( drag_ray_obj == null ) {
            drag_ray_obj = new List<Transform>();
        }
        drag_ray_obj.Clear();
        // The list is cleared before the null check, so a null component leaves nothing
        // highlighted.
        if ( bc == null ) {
            return;
        }

        Vector3 screenpos = new Vector3(v.x, v.y, 0);
        Vector3? out_ipos = null;
        ModelAttrModifier tar = null;
        CheckRayModelAttrModifier(screenpos, ref tar, ref out_ipos);
        if ( tar == null ) {
            return;
        }
        EditorControl.FindRayObjsOnComponent(bc, bc.GetClassifyType(), tar, ref drag_ray_obj);
    }


    protected override void FunActionCmd_Common_ClickComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? arg3)
    {
        base.FunActionCmd_Common_ClickComponent(arg1, arg2, arg3);
        if ( drag_ray_obj != null ) {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_Common_DragEndComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, arg4);
        if ( drag_ray_obj != null ) {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_Common_DragComponent(BelraDor.BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragComponent(arg1, arg2, arg3, arg4);

        // The component and its classify type come from the command arguments. The list is rebuilt
        // each step from the ray hit at arg3.
        if ( drag_ray_obj == null ) {
            drag_ray_obj = new List<Transform>();
        }
        drag_ray_obj.Clear();

        Vector3 screenpos = new Vector3(arg3.x, arg3.y, 0);
        Vector3? out_ipos = null;
        ModelAttrModifier tar = null;
        CheckRayModelAttrModifier(screenpos, ref tar, ref out_ipos);
        if ( tar == null ) {
            return;
        }
        EditorControl.FindRayObjsOnComponent(arg1, arg2, tar, ref drag_ray_obj);
    }
}
