/*
 * A base scene controller that forwards Unity's Start, Update and OnDestroy messages to virtual
 * hooks, raises house-data and model change events, tracks pointer positions from touches or the
 * mouse, and animates camera23D between a top-down orthographic view and perspective views with
 * DOTween. The layout data in info supplies the center, size and height that set the orthographic
 * size and the transition heights. Every camera method writes to camera23D directly, so a tween
 * that is still running can be overridden by a later call. Input handling should call
 * UpdateCurTouchPosition before reading positions, and UpdateOldTouchPosition after handling, so
 * that per-frame deltas stay correct.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class SceneControllerBase_ : CameraBase
    {
        #region 基础


        // 一些参数 

        protected const float fieldOfView = 60f;

        /// <summary>
        /// Subscribers run in OnChangeHouseData before CheckChooseState; UnRegisteredEvent assigns
        /// null here, which drops every subscriber at once.
        /// </summary>
        public System.Action OnActionChangeHouseData;
        public System.Action OnActionModelChange;

        
        // 屏幕填充判定时间
        protected float time_fill_not_input = 0;
        protected const float do_animation_time_not_input = 3f;
        
        /// <summary>
        /// Set together with the component's enabled flag in SetControllerActive, so a false value
        /// also stops Update and therefore OnTickDo.
        /// </summary>
        public bool b_active { get; protected set; }
        public bool b_screenshots_ing { get; protected set; }
        public bool b_label_out { get; protected set; }
        public DrawObjCtrl_ doctrl { get; protected set; }

        /// <summary>
        /// Returns null when doctrl or doctrl.mng is missing; every geometry method below checks
        /// this and falls back to a default (5 for the size, Vector3.zero for a position).
        /// </summary>
        protected LayerInfo info {
            get {
                if (doctrl == null)
                    return null;
                if (doctrl.mng == null)
                    return null;
                return doctrl.mng.info;
            }
        }

        /// <summary>
        /// The Unity messages are private and only forward to virtual hooks, so subclasses override
        /// OnStartDo, OnTickDo and OnDestroyDo instead of redeclaring the messages.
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
        
        protected virtual void UnRegisteredEvent()
        {
            OnActionChangeHouseData = null;
            OnActionModelChange = null;
        }
        public virtual void ClearChooseObj()
        {
        }
        public virtual void OnEnter()
        {

        }

        public virtual void OnExit()
        {

        }


        public virtual void ChangeFillScreen()
        {

        }


        public virtual void OnChangeDataInit()
        {

        }


        /// <summary>
        /// Listeners are notified first, and then the selection state is rechecked, so an override
        /// of CheckChooseState sees data that has already been updated.
        /// </summary>
        protected void OnChangeHouseData()
        {
            if (OnActionChangeHouseData != null) {
                OnActionChangeHouseData();
            }

            CheckChooseState();
        }

        protected void OnChangeModel()
        {
            if (OnActionModelChange != null) {
                OnActionModelChange();
            }
            CheckChooseState();
        }



        protected virtual void CheckChooseState()
        {

        }

        #endregion

        #region UI按钮 和 属性面板事件
        
        public void OnChangeHouseByUI()
        {
            OnChangeHouseData();
        }
        public void OnChangeModelByUI()
        {
           OnChangeModel();
        }
        
        #endregion

        #region 鼠标操作和一些坐标参数
        protected Vector2? oldTouchPos1;
        protected Vector2? oldTouchPos2;
        protected Vector2? curTouchPos1;
        protected Vector2? curTouchPos2;

        public Vector3 mousePosition { get; private set; }
        public Vector3 old_mousePosition { get; protected set; }

        /// <summary>
        /// Searches the current touches for a matching fingerId; if none matches, for example with
        /// zero touches on a desktop, it returns the mouse position, so mouse and touch input share
        /// one path.
        /// </summary>
        protected Vector2 GetTouchPosition(int pointerId)
        {
            for (int j = 0; j < Input.touchCount; j++)
            {
                if (Input.GetTouch(j).fingerId == pointerId)
                {
                    return Input.GetTouch(j).position;
                }
            }

            return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        protected int old_touch_num = -1;
        protected bool b_first = true;
        /// <summary>
        /// One id uses the first touch as the pointer; two or more use the midpoint of the first
        /// two, e.g. (100,200) and (300,400) give (200,300); an empty list leaves mousePosition
        /// unchanged. curTouchPos1 and curTouchPos2 must already hold values, which
        /// UpdateCurTouchPosition provides.
        /// </summary>
        private void SetMousePosition(List<int> touch_ids)
        {
            if (touch_ids.Count == 1)
            {
                Vector3 m = new Vector3(curTouchPos1.Value.x, curTouchPos1.Value.y, 0f);
                SetMousePosition(m);
            }
            else if (touch_ids.Count >= 2)
            {
                Vector2 po1 = curTouchPos1.Value;
                Vector2 po2 = curTouchPos2.Value;

                Vector2 mm = (po1 + po2) * 0.5f;
                Vector3 m = new Vector3(mm.x, mm.y, 0f);
                SetMousePosition(m);
            }
        }


        protected void UpdateCurTouchPosition(List<int> touch_ids)
        {
            // Only the first two ids are stored; any further touches are ignored.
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
        /// Snapshots the current positions as the previous ones; call this after a move has been
        /// handled so the next frame's delta is measured from here.
        /// </summary>
        protected void UpdateOldTouchPosition()
        {
            oldTouchPos1 = curTouchPos1;
            oldTouchPos2 = curTouchPos2;

            old_mousePosition = mousePosition;
        }


        /// <summary>
        /// Sets the old positions equal to the new ones, so the first delta after a press is zero
        /// instead of a jump from a stale position.
        /// </summary>
        protected void UpdateCurOldTouchPosition(List<int> touch_ids)
        {
            UpdateCurTouchPosition(touch_ids);

            oldTouchPos1 = curTouchPos1;
            oldTouchPos2 = curTouchPos2;

            old_mousePosition = mousePosition;
        }



        /// <summary>
        /// The input handlers are empty defaults for subclasses; touch_ids is the list of pointer
        /// ids that UpdateCurTouchPosition resolves to positions.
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

        public virtual void ActionScroll(PointerEventData eventData)
        {
        }
        #endregion

        /// <summary>
        /// World-space corners whose screen projections bound CheckOrthographicScreenPoint;
        /// CheckPoint accepts one more unit beyond them on each side.
        /// </summary>
        private Vector2 check_left_down_world_point = new Vector2(-25000f, -25000f);
        private Vector2 check_right_up_world_point = new Vector2(25000f, 25000f);
        private const float animation_time = 0.3f;

        private const float min_orthographicSize = 0.5f;
        public const float canvas_width = 25f;
        public const float canvas_height = 25f;
        /// <summary>
        /// Used as the half-extent of the area the orthographic camera may show, so the camera
        /// window stays within -50 to 50 on x and z.
        /// </summary>
        public const float canvas_width_max = 50f;
        public const float canvas_height_max = 50f;

        #region 控制器使用的函数
        /// <summary>
        /// The controller commands are empty virtual defaults; a subclass implements only the ones
        /// it supports.
        /// </summary>
        public virtual void OnHistory()
        {
        }
        public virtual void CtrlJuZhong()
        {
        }
        public virtual void CtrlChaoXiang()
        {
        }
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
        public virtual void CtrlExtractCustom(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
        {

        }
        public virtual void CtrlFillUV()
        {

        }

        public virtual void CtrlUnFillUV()
        {

        }

        public virtual void CtrlGroup()
        {

        }

        public virtual void CtrlUnGroup()
        {

        }
        public virtual void CtrlSaveGroup(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
        {

        }
        #endregion

        #region 刚开始还是三维渲染，这些参数都不好做
        /// <summary>
        /// Turning off enabled stops Unity from calling Update, so OnTickDo also pauses while the
        /// controller is inactive.
        /// </summary>
        public void SetControllerActive(bool b)
        {
            b_active = b;
            enabled = b;
        }

        public void SetControllerScreenShoting(bool b)
        {
            b_screenshots_ing = b;
        }

        public void SetControllerLableOut(bool b)
        {
            b_label_out = b;
        }

        public virtual void OnSceneDataModelChange(bool b) { }

 
        public virtual void IntoView(Action action, bool b_render = false)
        {
 
        }
        #endregion

        #region  这些参数直接计算正交相机的参数， 放在每个控制器中
        // 用于转换成正交相机的计算
        protected virtual void InitCameraInfo()
        {
        }
        protected virtual void InitDefaultCameraInfo()
        {
        }

        //camera_pos就是最后渲染出来的相机参数
        protected Vector3 camera_pos { get; set; }
        protected Vector3 camera_dir { get; set; }

        /// <summary>
        ///  设置相机的一些参数 这部分参数在后面的生成图片截图中也需要使用
        /// x y 中心某个规则 
        /// z1 容纳像素大小 换算到真实世界坐标 设置移动高度
        /// with height 记录10倍关系的宽度和高度 例如 以前是米 现在就会扩台10倍 相应的焦距、面宽等会随着缩小变大
        /// </summary>
        protected float GetOrthographicSize() {

            // Without layout data, the default size is 5.
            if (info == null)
                return 5f;
            Vector2 psize = info.size;
            // The larger side of the layout is divided by 1000 and scaled by 0.6; for example, a
            // size of (4000, 3000) gives 4000 / 1000 * 0.6 = 2.4.
            float orthogonalSize = Mathf.Max(psize.x, psize.y) / 1000f * 0.6f;
            // An empty layout would produce a size of zero, so it is replaced by the default of 5
            // before clamping.
            if (orthogonalSize == 0)
            {
                orthogonalSize = 5f;
                
            }

            return CheckOrthographicCameraSize(orthogonalSize);
        }

        /// <summary>
        /// Clamps the orthographic half-height between min_orthographicSize and a maximum chosen so
        /// that the whole view stays within a 50-unit half-extent in both directions.
        /// </summary>
        protected float CheckOrthographicCameraSize(float size) {

            float width = Screen.width;
            float height = Screen.height; ;

            //这个限制为了 最大25m x 25m的范围
            float width_max = 50;
            // This is the half-height at which the half-width reaches 50. On a 1920x1080 screen
            // the aspect is about 1.778, giving 28.125 and a range of 0.5 to 28.125; on 1080x1920
            // it gives 88.9, which the Min caps at 50.
            float wXhxw = width_max / (width / height);
            float height_max = Mathf.Min(width_max, wXhxw);

            // Because of the else-if, a value below the minimum is raised and is not then compared
            // with the maximum.
            if (size < min_orthographicSize) {
                size = min_orthographicSize;
            }
            else if (size > height_max) {
                size = height_max;
            }
            return size;

        }
        protected void CheckSetOrthographicCameraSize(float size) {

            camera23D.orthographicSize = CheckOrthographicCameraSize(size);

        }
 
        /// <summary>
        /// Keeps the camera's visible rectangle inside the ±canvas_width_max and ±canvas_height_max
        /// square, using the current orthographicSize, so the size should be set before this is
        /// called.
        /// </summary>
        protected Vector3 CheckOrthographicCameraPosition(Vector3 pos)
        {

            float width = Screen.width;
            float height = Screen.height;
            float half_height = camera23D.orthographicSize; //y
            // For example, a half-height of 5 on a 1920x1080 screen gives a half-width of about
            // 8.89, so x is held within about ±41.11 and z within ±45.
            float half_width = width / height * half_height; // x

            float x = pos.x;
            float z = pos.z;

            // The upper-bound checks run after the lower-bound ones, so the upper bound wins if
            // the window were wider than the canvas; this cannot happen when the size came from
            // CheckOrthographicCameraSize.
            if (x < -canvas_width_max + half_width)
            {
                x = -canvas_width_max + half_width;
            }
            if (x > canvas_width_max - half_width)
            {
                x = canvas_width_max - half_width;
            }

            if (z < -canvas_height_max + half_height)
            {
                z = -canvas_height_max + half_height;
            }
            if (z > canvas_height_max - half_height)
            {
                z = canvas_height_max - half_height;
            }

            return new Vector3(x, pos.y, z);


        }
        protected void CheckSetOrthographicCameraPosition(Vector3 pos)
        {

            camera23D.transform.position = CheckOrthographicCameraPosition(pos);
        }

 
        /// <summary>
        /// Projects the two far world corners to the screen and clamps the point into the rectangle
        /// between them, axis by axis.
        /// </summary>
        protected Vector2 CheckOrthographicScreenPoint(Vector2 mpos) {

            Vector2 wp_left = WorldToScreenPoint_Orthographic(check_left_down_world_point);
            Vector2 wp_right = WorldToScreenPoint_Orthographic(check_right_up_world_point);

            float nx = mpos.x;
            float ny = mpos.y;
            if (mpos.x > wp_right.x)
            {
                nx = wp_right.x;
            }
            if (mpos.x < wp_left.x)
            {
                nx = wp_left.x;
            }
            if (mpos.y > wp_right.y)
            {
                ny = wp_right.y;
            }
            if (mpos.y < wp_left.y)
            {
                ny = wp_left.y;
            }
            return new Vector2(nx, ny);
        }

        /// <summary>
        /// The bounds are inclusive and sit one unit beyond the ±25000 corner points, so small
        /// rounding past a corner still passes.
        /// </summary>
        public bool CheckPoint(Vector2 wp)
        {
            if (wp.x > 25001f)
            {
                return false;
            }
            if (wp.x < -25001f)
            {
                return false;
            }
            if (wp.y > 25001f)
            {
                return false;
            }
            if (wp.y < -25001f)
            {
                return false;
            }
            return true;
        }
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
        ///  直接计算相交位置, 俯视角 60°
        ///  这个类似 elipse 原点在pcenter的拉伸运动
        /// </summary>
        /// <returns></returns>
        protected Vector3 GetCameraTargetPosChange()
        {

            // The zero vector is the result when there is no layout data.
            Vector3 pos_use = Vector3.zero;

            if (info == null)
                return pos_use;


            Vector2 pcenter = info.center;
            Vector2 psize = info.size;


            float y_screen_angle_half = 0.5235988f;// 60°半角 倾斜角
            float h2 = Mathf.Tan(y_screen_angle_half); 



            ///// 结果
            float h2diff = GetOrthographicSize() / h2;
            // The height lifts the camera from the layout's own height, info.data.height / 1000,
            // by the orthographic size divided by the tangent of the fixed half-angle constant, so
            // the perspective view covers about the same area as the orthographic one.
            float final_height = h2diff + info.data.height / 1000f;
            // The layout's 2D center maps to world x and z, both scaled by 1/1000 like the height.
            pos_use = new Vector3(pcenter.x / 1000f , final_height, pcenter.y / 1000f);

            return pos_use;
        }
        public virtual void ExtractCameraInfo()
        {
        }

        protected void ChangeCameraTypeOrthographic(float orthographicSize)
        {
            // The negative near plane keeps geometry slightly behind the camera plane visible, and
            // the forced 90° pitch makes the view look straight down, whatever rotation was set
            // before.
            camera23D.nearClipPlane = -100f;
            camera23D.farClipPlane = 100f;
            camera23D.orthographic = true;
            camera23D.orthographicSize = orthographicSize;
            camera23D.transform.eulerAngles = new Vector3(90f, 0, 0); // 正交相机的角度固定不变
        }
        /// <summary>
        /// Only the projection and clip planes change here; rotation and position are left to the
        /// caller.
        /// </summary>
        protected void ChangeCameraTypePerspective(float fieldOfView)
        {
            camera23D.orthographic = false;
            camera23D.fieldOfView = fieldOfView;
            camera23D.nearClipPlane = 0.01f;
            camera23D.farClipPlane = 400f; ///  这个离太远，导致z-fighting现象出现  
        }
        #endregion


        #region 转换到其他视图的一系列动画函数

        /// <summary>
        /// A missing camera still runs the callback at once, so callers that chain work on the
        /// callback do not stall.
        /// </summary>
        protected void DoCamera2D(float orthographicSize, Vector3 pos, Vector3 dir, System.Action callback, bool b_render = false)
        {
            if (camera23D == null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            // 因为渲染的时候 不能has animation so 直接设置
            if (b_render)
            {
                // When rendering, the projection is switched first and the rotation from dir is
                // applied afterward, so here dir decides the final rotation.
                ChangeCameraTypeOrthographic(orthographicSize);
                var quat = Quaternion.LookRotation(dir, Vector3.up);
                camera23D.transform.rotation = quat;
                camera23D.transform.position = pos;
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            // screen render 


            Quaternion rotq = Quaternion.LookRotation(dir, Vector3.up);
            // Size, rotation and position tween in parallel over animation_time; the callback
            // fires when the move finishes, and the ChangeCameraTypeOrthographic call there resets
            // the Euler angles to (90,0,0).
            if (camera23D.orthographic)
            {

                camera23D.DOOrthoSize(orthographicSize, animation_time);
                camera23D.transform.DORotateQuaternion(rotq, animation_time);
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
                // From a perspective view, the camera first moves to the height that matches the
                // target orthographic size while rotating, then switches projection, then moves to
                // pos; this two-step path takes about twice animation_time and avoids a visible
                // jump in scale.
                camera23D.transform.DORotateQuaternion(rotq, animation_time);
                Vector3 pos_target = GetCameraTargetPosChange(camera23D.fieldOfView, orthographicSize);
                camera23D.transform.DOMove(pos_target, animation_time).OnComplete(() =>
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
        #region 计算视图在屏幕中心位置
        /// <summary>
        /// Same result as the parameterless overload but with the given field of view. For example,
        /// a field of view of 60, a size of 2.4, a layout height of 3000 and a center of (5000,
        /// 2000) give tan(30°) ≈ 0.577, a height of 2.4 / 0.577 + 3 ≈ 7.16, and a position of (5,
        /// 7.16, 2).
        /// </summary>
        protected Vector3 GetCameraTargetPosChange(float fieldOfView, float orthographic)
        {
            Vector3 pos_use = Vector3.zero;

            if (info == null)
                return pos_use;


            Vector2 pcenter = info.center;
            Vector2 psize = info.size;

            // fieldOfView is in degrees, so half of it is converted to radians before the tangent.
            float h2 = Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180);
             



            ///// 结果
            float h2diff = orthographic / h2;
            float final_height = h2diff + info.data.height / 1000f;
            pos_use = new Vector3(pcenter.x / 1000f, final_height, pcenter.y / 1000f);

            return pos_use;
        }
        #endregion

        /// <summary>
        /// Mirrors DoCamera2D in reverse: the callback also fires on a missing camera, and b_render
        /// applies everything instantly; lookat_point is not read here.
        /// </summary>
        protected void DoCamera3D(float fieldOfView, Vector3 pos, Vector3 dir, Vector3 lookat_point, System.Action callback, bool b_render = false)
        {
            if (camera23D == null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            // 因为渲染的时候 不能has animation so 直接设置
            if (b_render)
            {
                ChangeCameraTypePerspective(fieldOfView);
                var quat = Quaternion.LookRotation(dir, Vector3.up);
                camera23D.transform.rotation = quat;
                camera23D.transform.position = pos;
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            // screen render

            Quaternion rotq = Quaternion.LookRotation(dir, Vector3.up);
            // From an orthographic view, the camera first rises to the height that matches its
            // current orthographicSize, so switching to perspective keeps the same visible area;
            // then it moves and rotates in parallel, and the callback follows the rotation.
            if (camera23D.orthographic)
            {
                float var_fieldOfView = camera23D.orthographicSize;
                Vector3 pos_target = GetCameraTargetPosChange(camera23D.fieldOfView, var_fieldOfView);

                camera23D.transform.DOMove(pos_target, animation_time).OnComplete(() =>
                {
                    ChangeCameraTypePerspective(fieldOfView);
                    camera23D.transform.DOMove(pos, animation_time);
                    camera23D.transform.DORotate(rotq.eulerAngles, animation_time).OnComplete(() =>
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
                // From a perspective view, the rotation finishes before the move starts, both with
                // linear easing, so the transition takes about twice animation_time.
                camera23D.transform.DORotate(rotq.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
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
        }
        #region 计算lookat
        /// <summary>
        /// Like DoCamera3D, but the orientation is recomputed to face lookat_point instead of using
        /// a fixed direction; the b_render path aims from pos straight at the point.
        /// </summary>
        protected void DoCameraMY(float fieldOfView, Vector3 pos, Vector3 lookat_point, System.Action callback, bool b_render = false)
        {
            if (camera23D == null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            // 因为渲染的时候 不能has animation so 直接设置
            if (b_render)
            {
                ChangeCameraTypePerspective(fieldOfView);
                var quat = Quaternion.LookRotation(lookat_point - pos, Vector3.up);
                camera23D.transform.rotation = quat;
                camera23D.transform.position = pos;
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            // screen render
            float var_fieldOfView = camera23D.orthographicSize;

            // var_fieldOfView holds the current orthographicSize and is used only in this branch
            // to find the matching perspective height.
            if (camera23D.orthographic)
            {
                Vector3 pos_target = GetCameraTargetPosChange(camera23D.fieldOfView, var_fieldOfView);
                camera23D.transform.DOMove(pos_target, animation_time).OnComplete(() =>
                {
                    ChangeCameraTypePerspective(fieldOfView);
                    Vector3 ortho_lookdir = lookat_point - camera23D.transform.position;
                    Quaternion ortho_lookq = Quaternion.LookRotation(ortho_lookdir.normalized, Vector3.up);
                    camera23D.transform.DORotate(ortho_lookq.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        // While moving, the camera re-aims at lookat_point on each tween update.
                        // This is skipped when the point is 90° or more off the forward direction,
                        // or within 0.1 units, so the camera keeps its last orientation instead of
                        // flipping or calling LookRotation on a near-zero vector.
                        camera23D.transform.DOMove(pos, animation_time).SetEase(Ease.Linear).OnUpdate(() =>
                        {
                            ortho_lookdir = lookat_point - camera23D.transform.position;
                            var geo_angle = GeometryHelper.Angle(ortho_lookdir.normalized, camera23D.transform.forward);
                            if (geo_angle < 90)
                            {
                                if (ortho_lookdir.magnitude > 0.1f)
                                {
                                    ortho_lookq = Quaternion.LookRotation(ortho_lookdir.normalized, Vector3.up);
                                    camera23D.transform.eulerAngles = ortho_lookq.eulerAngles;
                                }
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
            else
            {
                // The look direction is taken from the camera's position at call time; the
                // rotation finishes before the move starts, and the move then keeps the point in
                // view through the same per-update re-aim.
                Vector3 lookdir = lookat_point - camera23D.transform.position;
                Quaternion lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
                camera23D.transform.DORotate(lookq.eulerAngles, animation_time).SetEase(Ease.Linear).OnComplete(() =>
                {


                    camera23D.transform.DOMove(pos, animation_time).SetEase(Ease.Linear).OnUpdate(() =>
                    {
                        lookdir = lookat_point - camera23D.transform.position;
                        var geo_angle = GeometryHelper.Angle(lookdir.normalized, camera23D.transform.forward);
                        if (geo_angle < 90)
                        {
                            if (lookdir.magnitude > 0.1f)
                            {
                                lookq = Quaternion.LookRotation(lookdir.normalized, Vector3.up);
                                camera23D.transform.eulerAngles = lookq.eulerAngles;
                            }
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
        }
        #endregion
        #endregion


    }
