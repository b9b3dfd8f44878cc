/*
 * Runs the render screen of a house editor: it keeps a list of saved camera views, lets four panel
 * components change render settings, and submits the views as render or panorama tasks. Show must
 * be called first, because it stores the camera controller that every other step reads, loads
 * light and scene data, and attaches the GL component. The panels report through FunActionCtrl,
 * which drops every command unless state is free. Nearly every change ends in InitUI, which pushes
 * all current fields back into the panels. Submissions walk the view list one view at a time,
 * keeping a busy state until the last callback returns.
 */
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Owns the view list and the render settings fields. The panels and the GL component get fresh
/// copies of these values through InitUI rather than keeping their own.
/// </summary>
public class UIRenderCustom : UISubViewBase
{
    /// <summary>
    /// Commands the panels send through ActionCtrl, each with its arguments in a
    /// List&lt;object&gt;. FunActionCtrl maps each value to one handler, and each handler checks
    /// the argument count itself.
    /// </summary>
    public enum RenderCtrl
    {
        e_change_render_type,           // 修改渲染模式
        e_exit,                         // 返回
        e_change_goutu,                 // 修改渲染比例
        e_change_fov,                   // 修改视野大小
        e_change_height,                // 修改视点高度
        e_change_qzbg,                  // 修改补光开启
        e_change_qzbg_percentage,       // 修改补光比例系数
        e_change_qzbg_color,            // 修改补光颜色
        e_change_sun_horizontal_angle,  // 修改阳光水平角度
        e_change_sun_position_angle,    // 修改阳光位置角度
        e_add_camera_view,              // 添加视图
        e_refresh_camera_view,          // 刷新视图
        e_delete_camera_view,           // 移除视图
        e_choose_camera_view,           // 选择视图
        e_change_camera_view_name,      // 修改视图名称
        e_render_views,                 // 开始渲染
        e_render_views_shot,            // 截图全景
        e_render_views_ai,              // AI全景
        e_open_photo,                   // 打开相册
    }

    /// <summary>
    /// FunActionCtrl treats every value other than free as busy and ignores input. Because the
    /// aliases share free's underlying value, comparing against them is the same as comparing
    /// against free.
    /// </summary>
    public enum RenderState
    { 
        free,               // 自由
        shot_screening,     // 截屏
        request_render,     // 请求渲染
        open_request_cfg,   // 打开请求配置配置
        open_photo,         // 打开相册

        // Other names the render views use for the free state.
        e_default = free,
        e_ok = free,
        e_stop = free,
    }

    /// <summary>
    /// A saved viewpoint: the camera pose and FOV taken from the controller, a display name, and a
    /// thumbnail texture that this object owns and frees in Destroy.
    /// </summary>
    public class View
    {
        public Render.CameraInfo camera_info;

        public string view_name;

        public Texture2D tex; // 用作显示的

        /// <summary>
        /// The room name picked at construction. Refresh compares view_name against it to tell
        /// whether the name has been edited since.
        /// </summary>
        private string old_name;

        /// <summary>
        /// With a null controller every field stays null, so DoRender and the panorama loop later
        /// skip this view. When no room polygon contains the camera, view_name stays null.
        /// </summary>
        public View(HouseEditorControlMng con)
        {
            if (con == null) return;

            camera_info = new Render.CameraInfo();
            Camera whole_camera = con.GetComponent<Camera>();
            Camera rect_camera = con.GetRectCamera();
            camera_info.Extract(rect_camera, whole_camera);
            if (con.mng == null) return;

            // The camera position is scaled by 1000 before being flattened, so it is compared on
            // the same scale as the room polygons. For example, x = 3.2 becomes 3200.
            Vector2 pos = V32Helper.Vector3ToVector2UpDown(con.transform.position * 1000);
            var rooms = con.mng.GetRooms();
            for (int i = 0; i < rooms.Count; i++)
            {
                var r = rooms[i];
                if (r == null) continue;
                var poly = r.GetRoomPolygon();
                // The first room whose polygon contains the point wins. break keeps any later
                // overlapping rooms from overriding it.
                if(poly != null && GeometryHelper.CheckInPolygon(poly, pos) == true)
                {
                    view_name = r.GetRoomName();
                    old_name = view_name;
                    break;
                }
            }
        }

        /// <summary>
        /// Always re-reads the camera pose and FOV. The name is re-derived from the room only while
        /// it still equals the name set at construction.
        /// </summary>
        public void Refresh(HouseEditorControlMng con)
        {
            if (con == null) return;

            camera_info = new Render.CameraInfo();
            Camera whole_camera = con.GetComponent<Camera>();
            Camera rect_camera = con.GetRectCamera();
            camera_info.Extract(rect_camera, whole_camera);
            // If the name was edited through FunActionChangeViewName, only the camera data is
            // updated, so the edited name is kept.
            if (old_name != view_name) return;

            if (con.mng == null) return;

            Vector2 pos = V32Helper.Vector3ToVector2UpDown(con.transform.position * 1000);
            var rooms = con.mng.GetRooms();
            for (int i = 0; i < rooms.Count; i++)
            {
                var r = rooms[i];
                if (r == null) continue;
                var poly = r.GetRoomPolygon();
                if (poly != null && GeometryHelper.CheckInPolygon(poly, pos) == true)
                {
                    view_name = r.GetRoomName();
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the editor camera back to this view's pose. The position and rotation go through
        /// EditorControlMY's recorded update only when the current control is of that type. The FOV
        /// is applied in either case.
        /// </summary>
        public void Apply(HouseEditorControlMng con)
        {
            if (con == null) return;

            if (con != null && camera_info != null && camera_info.pos != null && camera_info.euler != null)
            {
                EditorControlMY mc = con.curent_control as EditorControlMY;
                if (mc != null)
                {
                    Vector3 pos = camera_info.pos.ToUnityEngineVector3();
                    Quaternion rot = Quaternion.Euler(camera_info.euler.ToUnityEngineVector3());
                    mc.FunActionCmd_House_RecordUpdateCameraTran(pos, rot);
                }
                // 视野大小
                con.SetFOV(camera_info.fov);
            }
        }

        /// <summary>
        /// Frees the thumbnail. Because tex is set to null, a second call does nothing.
        /// </summary>
        public void Destroy()
        {
            if(tex != null)
            {
                GameObject.Destroy(tex);
                tex = null;
            }
        }
    }

    /// <summary>
    /// OnHideDo resets this to null, so any handler must be assigned again after each hide.
    /// </summary>
    public System.Action<EditorActionType, List<object>> ActionChangeData;

    /// <summary>
    /// A prefab that is cloned once per panorama batch and destroyed when the batch ends.
    /// </summary>
    [SerializeField] private Camera shot_camera_paf = null;                 // 截图用的相机

    [SerializeField] private UIRenderCustomTop ui_top = null;               // 渲染界面UI
    [SerializeField] private UIRenderCustomDownLeft ui_down_left = null;    // 渲染界面UI
    [SerializeField] private UIRenderCustomDownCenter ui_down_center = null;// 渲染界面UI
    [SerializeField] private UIRenderCustomDownRight ui_down_right = null;  // 渲染界面UI

    [SerializeField] private GameObject obj_loading;//加载界面
    [SerializeField] private UnityEngine.UI.Text text_jindu;//进度条

    /// <summary>
    /// Any value other than free makes FunActionCtrl ignore panel input. SetState is the only
    /// writer.
    /// </summary>
    private RenderState state = RenderState.free;

    /// <summary>
    /// Set by Show. Most handlers return early while it is null.
    /// </summary>
    private HouseEditorControlMng con;  // 编辑器-摄像机
    /// <summary>
    /// Added to the controller's object by AddGL and destroyed by RemoveGL. It stays null when the
    /// controller has no current control, and InitUI then skips it.
    /// </summary>
    private UIRenderCustomGL gl;        // 操作UI

    protected override void OnAwakeDo()
    {
        // The panel callbacks are wired once here, not in Show, so repeated Show calls don't need
        // to wire them again.
        base.OnAwakeDo();

        InitEvent();
    }

    protected override void OnShowDo()
    {
        base.OnShowDo();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();

        ActionChangeData = null;
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        // Frees every thumbnail texture before the list is dropped.
        ClearViews();
        views = null;
    }

    /// <summary>
    /// Destroys each view's texture, then empties the list. The list object itself is kept, so
    /// later InitUI calls pass an empty list, not null.
    /// </summary>
    private void ClearViews()
    {
        if(views != null)
        {
            for (int i = 0; i < views.Count; i++)
            {
                var v = views[i];
                if (v == null) continue;
                v.Destroy();
            }
            views.Clear();
        }
    }

    public void Show(HouseEditorControlMng con)
    {
        // The controller is stored before Init because InitData, Enter and InitUI all read it.
        this.con = con;
        Init();
        Show();
    }

    /// <summary>
    /// These fields keep their values across repeated Show calls because they live on the
    /// component. legibity_type is also the default used by panorama screenshots.
    /// </summary>
    Render.ResolutionyBLType bl_type = Render.ResolutionyBLType.e_equipment;
    Render.RenderType render_type = Render.RenderType.标准;
    Render.LegibilityType legibity_type = Render.LegibilityType.标清;

    /// <summary>
    /// Created once and then edited by the fill light handlers. DoRender extracts it again from the
    /// scene light before each standard view is submitted.
    /// </summary>
    Render.LightInfo render_light;                   // 场景灯光信息
    List<View> views;
    ModelClass.SceneData render_scene;               // 场景
    /// <summary>
    /// Re-read from the controller on every InitData and sent with each render request.
    /// </summary>
    long material_id = 0;                            // 素材ID
    View choose_view = null;                         // 选择视图

    private void Init()
    {
        // The order matters: InitData fills the fields, Enter creates gl, and InitUI then
        // initialises both the panels and gl in one pass.
        InitData();

        Enter();
        InitUI();
    }

    private void InitData()
    {
        // The light and scene data are loaded only on the first call, so later Show calls reuse
        // them. The case id, by contrast, is refreshed on every call.
        if (render_light == null)
        {
            render_light = new Render.LightInfo();
            if (con != null)
            {
                render_light.Extract(con.light_mng.GetLight());
            }
        }
        if (views == null)
        {
            views = new List<View>();
        }

        if(render_scene == null)
        {
            if (con != null)
            {
                render_scene = con.GetSceneData();
            }
        }
        if(con != null)
        {
            material_id = con.GetCaseID();
        }
    }

    /// <summary>
    /// Stays false while InitUI is feeding the panels. Handlers that check it ignore commands
    /// arriving during that window.
    /// </summary>
    bool b_init_ok = false;

    /// <summary>
    /// Rebuilds the panels from the current fields instead of applying changes one by one. This is
    /// why handlers call it after each change.
    /// </summary>
    private void InitUI()
    {
        b_init_ok = false;
        ui_top.Init(con, render_type, state);
        // 左下角
        ui_down_left.Init(con, render_light == null?null: render_light.filllight, render_type, bl_type, state);
        // 中间
        ui_down_center.Init(con, render_type, bl_type, state);
        // 右边
        ui_down_right.Init(views, choose_view, render_type, state);
        if (gl != null) gl.Init(con, views, choose_view, state, bl_type, render_type);
        b_init_ok = true;
    }

    private void InitEvent()
    {
        // All four panels share one dispatcher, so the busy check in FunActionCtrl covers every
        // source.
        ui_top.ActionCtrl = FunActionCtrl;
        ui_down_left.ActionCtrl = FunActionCtrl;
        ui_down_center.ActionCtrl = FunActionCtrl;
        ui_down_right.ActionCtrl = FunActionCtrl;
    }

    private void FunActionCtrl(RenderCtrl t, List<object> pars)
    {
        // While a capture, request or dialog is in progress, every command is dropped. A value not
        // listed in the switch does nothing.
        if (state != RenderState.free) return;

        switch (t)
        {
            case RenderCtrl.e_change_render_type:
                FunChangeRenderType(pars);
                break;
            case RenderCtrl.e_exit:
                FunActionClickExit(pars);
                break;
            case RenderCtrl.e_change_goutu:
                FunChangeGouTuType(pars);
                break;
            case RenderCtrl.e_change_fov:
                FunChangeFov(pars);
                break;
            case RenderCtrl.e_change_height:
                FunChangeHeightMM(pars);
                break;
            case RenderCtrl.e_change_qzbg:
                FunChangeFillLight(pars);
                break;
            case RenderCtrl.e_change_qzbg_percentage:
                FunChangeFillLightPercentage(pars);
                break;
            case RenderCtrl.e_change_qzbg_color:
                FunChangeFillLightColor(pars);
                break;
            case RenderCtrl.e_change_sun_horizontal_angle:
                FunActionSunHorizontalAngle(pars);
                break;
            case RenderCtrl.e_change_sun_position_angle:
                FunActionSunPositionAngle(pars);
                break;
            case RenderCtrl.e_add_camera_view:
                FunActionAddCameraView(pars);
                break;
            case RenderCtrl.e_refresh_camera_view:
                FunActionRefreshCameraView(pars);
                break;
            case RenderCtrl.e_delete_camera_view:
                FunActionDeleteCameraView(pars);
                break;
            case RenderCtrl.e_choose_camera_view:
                FunActionChooseCameraView(pars);
                break;
            case RenderCtrl.e_change_camera_view_name:
                FunActionChangeViewName(pars);
                break;
            case RenderCtrl.e_render_views:
                FunActionClickRender(pars);
                break;
            case RenderCtrl.e_render_views_shot:
                FunActionClickRenderJieTu(pars);
                break;
            case RenderCtrl.e_render_views_ai:
                FunClickRenderPanoramicAI();
                break;
            case RenderCtrl.e_open_photo:
                FunActionClickPhoto(pars);
                break;
        }
    }

    // 修改渲染模式
    private void FunChangeRenderType(List<object> pars)
    {
        // Each handler first checks b_init_ok, then the argument count, and returns quietly when
        // either check fails.
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        // Unboxing requires the exact boxed type. A panel that sends a different type throws
        // InvalidCastException here, and the same holds for the other casts below.
        Render.RenderType t = (Render.RenderType)pars[0];
        // Choosing the current type again returns without rebuilding the UI.
        if (render_type == t) return;
        render_type = t;
        InitUI();
    }

    // 退出渲染界面
    private void FunActionClickExit(List<object> pars)
    {
        if (b_init_ok == false) return;

        Exit();
    }

    // 修改渲染比例
    private void FunChangeGouTuType(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        Render.ResolutionyBLType t = (Render.ResolutionyBLType)pars[0];
        // Only a real change triggers InitUI. The ratio then affects GetResolutionyBLType and the
        // resolution for the standard and top-down types.
        if (bl_type == t) return;
        bl_type = t;
        InitUI();
    }

    // 修改视野大小
    private void FunChangeFov(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        // The value must be boxed as a float. A boxed double or int fails to unbox.
        float angle = ((float)pars[0]);
        if (con == null) return;
        con.SetFOV(angle);
        InitUI();
    }

    // 修改视点高度(mm)
    private void FunChangeHeightMM(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        // The height arrives as whole millimetres and is passed on in metres. For example, 1600
        // becomes 1.6f.
        var height = ((int)pars[0]);
        if (con == null) return;
        con.LC_ActionCameraHeight(height / 1000f);
        InitUI();
    }
    // 修改补光开启
    private void FunChangeFillLight(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        bool b_open = (bool)(pars[0]);
        if (con == null) return;
        if (render_light == null) return;
        // Turning the fill light on creates a new LightFillInfo, which discards any earlier
        // percentage or colour. Turning it off sets the field to null.
        if(b_open == true)
        {
            render_light.filllight = new Render.LightFillInfo();
        }
        else
        {
            render_light.filllight = null;
        }
        InitUI();
    }
    // 修改补光比例系数
    private void FunChangeFillLightPercentage(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        float percentage = (float)(pars[0]);
        if (con == null) return;
        if (render_light == null) return;
        // Changing the percentage or colour also switches the fill light on when it was off.
        if (render_light.filllight == null) {render_light.filllight = new Render.LightFillInfo();}
        render_light.filllight.percentage = percentage;
        InitUI();
    }
    // 修改补光颜色
    private void FunChangeFillLightColor(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        Color c = (Color)(pars[0]);
        if (con == null) return;
        if (render_light == null) return; 
        if (render_light.filllight == null) { render_light.filllight = new Render.LightFillInfo(); }
        // The Unity Color is stored as a Render.ColorInfo so it can travel with the render
        // request.
        render_light.filllight.color = new Render.ColorInfo(c);
        InitUI();
    }
    // 修改阳光水平角度
    public void FunActionSunHorizontalAngle(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        float angle = ((float)pars[0]);
        if (con == null) return;
        // The sun angle is applied straight to the controller. No InitUI follows, so the panels
        // are not rebuilt.
        con.LC_ActionSunHorizontalAngle(angle);
    }
    // 修改阳光位置角度
    public void FunActionSunPositionAngle(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        float angle = ((float)pars[0]);
        if (con == null) return;
        con.LC_ActionSunPositionAngle(angle);
    }

    // 添加视图
    public void FunActionAddCameraView(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (con == null) return;

        // The view is built before the capture starts, so it records the pose at the moment of the
        // click.
        View v = new View(con);

        // shot_screening blocks input until the thumbnail callback adds and selects the view. If
        // Shot returns null, the view is still added, with no texture.
        SetState(RenderState.shot_screening);
        StartCoroutine(Shot((t) =>
        {
            v.tex = t;
            views.Add(v);
            choose_view = v;
            SetState(RenderState.free);
        }));
    }

    // 刷新视图（按当前位置重新进行分析）
    private void FunActionRefreshCameraView(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        View v = pars[0] as View;
        if (v == null) return;
        // Re-reads the camera into this view. A name the user edited is kept, as View.Refresh
        // describes.
        v.Refresh(con);
        InitUI();
    }

    // 移除视图
    public void FunActionDeleteCameraView(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        View v = pars[0] as View;
        if (v == null) return;
        // The selection is cleared and the texture freed even when the view is not in the list.
        if(choose_view == v)
        {
            choose_view = null;
        }
        v.Destroy();

        // A view missing from the list returns here without rebuilding the UI.
        if (views.Contains(v) == false) return;
        views.Remove(v);
        InitUI();
    }
    // 选择视图
    public void FunActionChooseCameraView(List<object> pars)
    {
        if (b_init_ok == false) return;

        if (pars == null || pars.Count != 1) return;
        View v = pars[0] as View;
        if (v == null) return;
        choose_view = v;
        // Choosing a view also moves the editor camera to it. The AI batch loop relies on this to
        // position the camera for each view.
        v.Apply(con);
        InitUI();
    }

    /// <summary>
    /// 修改名称
    /// </summary>
    private void FunActionChangeViewName(List<object> pars)
    {
        if (b_init_ok == false) return;

        // Expects exactly two arguments: the view and the new name. A null or empty name leaves
        // the old one in place.
        if (pars == null || pars.Count != 2) return;
        View v = pars[0] as View;
        if (v == null) return;
        string name = (pars[1] as string);
        if (string.IsNullOrEmpty(name)) return;

        v.view_name = name;
        InitUI();
    }

    private void FunActionClickRender(List<object> pars)
    {
       // With no saved views, the current camera becomes the first view and the single-request
       // dialog is shown. Otherwise the batch dialog is shown for all views.
       if(views.Count == 0)
        {
            CallRenderRequestViewNewFirst();
            return;
        }
       else
        {
            CallRenderRequestBatchView();
            return;
        }
    }

    private void FunActionClickRenderJieTu(List<object> pars)
    {
        // Submits panorama screenshots for every view, first creating one if the list is empty.
        RenderBatchShotVR();
    }

    private void FunActionClickPhoto(List<object> pars)
    {
        // The album is opened after all pages are hidden. State becomes open_photo only once the
        // album component is found, and returns to free through its close callback.
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("RenderAlbumView", false, (obj) =>
        {
            if (obj != null)
            {
                var albumView = obj.GetComponent<RenderAlbumView>();
                if (albumView != null)
                {
                    SetState(RenderState.open_photo);
                    albumView.Init(0);
                    albumView.ActionOnClose = () =>
                    {
                        SetState(RenderState.free);
                    };
                }
            }
        });
    }

    #region 进场离场
    private void Enter()
    {
        // Enter and Exit are paired: Enter sets IsAnimation to true and Exit sets it back to
        // false, and both call TakeDWCollider.
        FCLComm.IsAnimation = true;
        AddGL();
        if(con != null)
        {
            con.TakeDWCollider();
        }
    }

    private void AddGL()
    {
        // With no current control, no GL component is added, and gl keeps its previous value.
        if(con == null || con.curent_control == null)
        {
            return;
        }
        gl = con.transform.AddMissingComponent<UIRenderCustomGL>();
    }

    private void Exit()
    {
        FCLComm.IsAnimation = false;
        RemoveGL();
        // Restores the full-screen camera rect (0, 0, 1, 1) and switches the editor back to edit
        // mode.
        con.FunRecordActionUpdatCameraRect(new Rect(0, 0, 1, 1));
        con.SetEditorEditorType(EditorEditorType.e_editor);
        if (con != null)
        {
            con.TakeDWCollider();
        }
    }

    private void RemoveGL()
    {
        if (gl == null) return;
        GameObject.Destroy(gl);
    }
    #endregion

    #region 渲染状态
    private void SetState(RenderState s)
    {
        // Every state change also rebuilds the UI, so the panels receive the busy or free state.
        this.state = s;
        InitUI();
    }
    #endregion

    #region 发起渲染
    private void CallRenderRequestViewNewFirst() // 该方法为第一次打开渲染UI且没有渲染队列时调用
    {
        // Captures the current camera as the first view. Its room name becomes the default title
        // in the request dialog.
        View v = new View(con);

        SetState(RenderState.shot_screening);
        StartCoroutine(Shot((t) =>
        {
            v.tex = t;
            views.Add(v);
            choose_view = v;
            SetState(RenderState.free);

            // The three clarity levels offered in the single-request dialog.
            var legis = new List<Render.LegibilityType> { Render.LegibilityType.标清, Render.LegibilityType.高清, Render.LegibilityType.超清 };

            UIMgr.Instance.Open("RenderRequestView", gameObject, (obj) =>
            {
                var renderRequestView = obj.GetComponent<RenderRequestView>();
                (renderRequestView as RenderRequestView).SetInit((info, _legibity_type) =>
                {
                    // A cancelled dialog gives a null name, and nothing is submitted; an empty name
                    // falls back to a default title.
                    if (info == null) return;
                    if (info == "")
                    {
                        v.view_name = "未命名渲染";
                    }
                    else
                    {
                        v.view_name = info;
                    }
                    // RenderBatch returns before its network calls finish, so state goes back to
                    // free right away. DoRender later sets request_render on its own.
                    SetState(RenderState.open_request_cfg);
                    RenderBatch(true, _legibity_type);
                    SetState(RenderState.free);
                }, legibity_type, GetResolutionyBLType(), render_type, v.view_name, legis, "立即渲染", material_id);
            });
        }));
    }

    private void CallRenderRequestBatchView()  // 该方法做就矫健判断， 并批量渲染视图
    {
        UIMgr.Instance.Open("RenderRequestBatchView", gameObject, (obj) =>
        {
            if (obj != null)
            {
                var renderRequestView = obj.GetComponent<RenderRequestBatchView>();
                if (renderRequestView != null)
                {
                    // 设置回调
                    SetState(RenderState.open_request_cfg);
                    // The callback sets free before RenderBatch, so a cancel (false) also unblocks
                    // input.
                    renderRequestView.ActionCallBack = (b_bool, leg) =>
                    {
                        SetState(RenderState.free);
                        RenderBatch(b_bool, leg);
                    };
                    // 显示配置信息
                    renderRequestView.Init(
                                            render_type,
                                            GetResolutionyBLType(),
                                            legibity_type,
                                            "立即渲染",
                                            material_id,
                                            views.Count);
                }
            }
        });
    }

    private void RenderBatch(bool b_ok, Render.LegibilityType _legibity_type)
    {
        if (b_ok == false) return; // 取消渲染

        if (ConfigDataManger.Instance == null || ConfigDataManger.Instance.appConfig == null)
        {
            return;
        }

        // A limit of zero skips the queue check. Otherwise the service is asked for the user's
        // current queue length first.
        int max_number = ConfigDataManger.Instance.appConfig.user_max_render_number;

        if (max_number == 0) // 是无限制
        {
            RenderBatch(_legibity_type);
            return;
        }

        // 判断用户是否有足够的队列使用
        APIRequest.Instance.APIRequestForJsonNoValue<ResultQueueCount>("http://v2.api.render-service.example/Render/GetUserQueueCount",
                            (b, Result) =>
                            {
                                // Allowed only when existing tasks plus the new views fit the
                                // limit. For example, with limit 10 and queue 7, three views pass
                                // (7 + 3 = 10) and four views fail. A failed request or a null
                                // result also shows alert 148.
                                if (b == true && Result!=null &&(Result.queue_count + views.Count <= max_number)) // 队列够用
                                {
                                    RenderBatch(_legibity_type);
                                }
                                else  
                                {
                                    SceneInterfaceFunHelper.UI.AlertText(148, 2);
                                }
                            });
    }

    private void RenderBatch(Render.LegibilityType _legibity_type)
    {
        // The user info is refreshed before submitting. If the refresh fails, nothing is submitted
        // and no alert is shown.
        APIRequest.Instance.RefreshAgentUserinfo((isOK) => // 刷新一次用户余额
        {
            if (isOK)
            {
                DoRender(_legibity_type);
            }
        });
    }

    // 开始渲染
    private void DoRender(Render.LegibilityType _legibity_type)
    {
        // 判断场景是否有图片
        var pro = new Render.Project();
        pro.rt = 2;
        pro.scene = render_scene;
        pro.render.bgid = BackgroundManage.Instance.GetCurrID;
        // 查看导出场景是否有商品下载
        if (pro.CheckHaveLocalCom())
        {
            SceneInterfaceFunHelper.UI.AlertText(152, 2f);
            return;
        }

        var render = new ReqCreateRenderTaskItem();
        render.id = 0;
        // The clarity is stored as its integer value. DoRender casts it back to compute the
        // resolution settings.
        render.resolution = ((int)_legibity_type);
        if (App.Instance.isBeta)
        {
            render.degree = 2;
        }
        else
        {
            render.degree = 0;
        }
        render.render_type = (int)render_type;
        render.material_id = material_id;

        // request_render blocks input until the recursion has passed the last view. The completion
        // dialog opens after that.
        SetState(RenderState.request_render);
        DoRender(0, pro, render, () =>
        {
            SetState(RenderState.free);
            AlertOnRequestOK();
        });
    }

    private void AlertOnRequestOK()
    {
        // On confirmation, all views and their textures are cleared and the UI rebuilt. Declining
        // keeps the views.
        UIMgr.Instance.Open("AffirmFrameView", gameObject,
                            (obj) =>
                            {
                                if (obj != null)
                                {
                                    var loginView = obj.GetComponent<AffirmFrameView>();
                                    if (loginView != null)
                                    {
                                        loginView.SetInit(MultilingualManage.Instance.GetLanguageValueForID("186"), (isSucc) =>
                                        {
                                            if (isSucc)
                                            {
                                                ClearViews();
                                                InitUI();
                                            }
                                        });
                                    }
                                }
                            }
        );
    }

    /// <summary>
    /// Submits views[index] and, inside the submit callback, recurses with index + 1. When index
    /// reaches the count, or con, pro or views is null, action is invoked once. Views without
    /// camera data are skipped synchronously.
    /// </summary>
    protected void DoRender(int index, Render.Project pro, ReqCreateRenderTaskItem render, System.Action action)
    {
        if (con == null || pro == null || views == null || index >= views.Count)
        {
            action?.Invoke();
            return;
        }

        var v = views[index];
        if(v == null || v.camera_info == null)
        {
            DoRender(++index, pro, render, action);
            return;
        }

        if(con != null)
        {
            // The light is re-extracted from the scene before each view, so sun changes made
            // during the batch are included.
            render_light.Extract(con.light_mng.GetLight());
        }

        pro.render.light = render_light;
        pro.render.camera = v.camera_info;
        render.name = v.view_name;
        // The settings carry the resolution for the chosen clarity and the view's camera position,
        // serialised to JSON.
        render.settings = ZalreRen.JsonHelper.ConvertJson<Render.SettingsClass>(GetSettingsClass((Render.LegibilityType)render.resolution, pro.render.camera));

        UIMgr.Instance.Open("LoadingView", false);
        Render.Help.DoRender(render, pro, (b) =>
        {
            // The next view is submitted whatever the result b was for this one.
            DoRender(++index, pro, render, action);
        });
    }

    #region 全景截图
    /// <summary>
    /// When views already exist, action(true) runs immediately. Otherwise the user names a new view
    /// from the current camera, and action runs only after its thumbnail arrives. An empty name
    /// returns without calling action, so the caller simply does nothing.
    /// </summary>
    private void CheckViewShotVR(System.Action<bool> action)
    {
        if(views.Count == 0)
        {
            UIMgr.Instance.Open("SaveViewView", false, (g) =>
            {
                if(g == null)
                {
                    return;
                }

                var saveView = g.GetComponent<SaveViewView>();
                if(saveView == null)
                {
                    return;
                }
                var v = new View(con);
                // The dialog is pre-filled with the room name, which may be null when the camera
                // is outside every room.
                saveView.Init(v.view_name);

                saveView.ActionCallName = (s) =>
                {
                    if (string.IsNullOrEmpty(s))
                    {
                        return;
                    }
                    v.view_name = s;
                    SetState(RenderState.shot_screening);
                    StartCoroutine(Shot((t) =>
                    {
                        v.tex = t;
                        views.Add(v);
                        choose_view = v;
                        SetState(RenderState.free);
                        action?.Invoke(true);
                    }));
                };
            });
        }
        else
        {
            action?.Invoke(true);
        }
    }

    private void RenderBatchShotVR()
    {
        CheckViewShotVR((b_ok) =>
        {
            // The result is always true in the shown callers. The check only guards against a
            // false value.
            if (b_ok == false) return;
            var pro = new Render.Project();
            pro.rt = 2;
            pro.scene = render_scene;
            pro.render.bgid = BackgroundManage.Instance.GetCurrID;

            var render = new ReqCreateRenderTaskItem();
            // Uses the stored legibility value, since no dialog is shown for screenshots.
            render.resolution = (int)legibity_type;
            render.degree = App.Instance.isBeta ? 2 : 0;
            render.render_type = (int)Render.RenderType.全景截图;
            render.material_id = material_id;

            // One camera clone serves the whole batch. The completion callback destroys it and
            // closes the loading view.
            Camera shot_camera = Instantiate(shot_camera_paf.gameObject).GetComponent<Camera>();
            SetState(RenderState.shot_screening);
            UIMgr.Instance.Open("LoadingView", false, (g) =>
            {
                RenderBatchShotVR(shot_camera, 0, pro, render, () =>
                {
                    GameObject.Destroy(shot_camera.gameObject);
                    UIMgr.Instance.Close("LoadingView");
                    SetState(RenderState.free);
                }, g.GetComponent<LoadingView>());
            });
        });
    }

    /// <summary>
    /// Works like the standard DoRender recursion, but for each view it captures a panorama locally
    /// and uploads it. It updates the progress text first and moves on in the upload callback.
    /// </summary>
    protected void RenderBatchShotVR(Camera shot_camera, int index, Render.Project pro, ReqCreateRenderTaskItem render, System.Action action, LoadingView ui)
    {
        if (shot_camera == null || con == null || pro == null || views == null || index >= views.Count)
        {
            action?.Invoke();
            return;
        }

        // The percentage counts views already finished. For example, index 1 of 4 gives round(0.25
        // × 100) = 25%.
        int per = Mathf.RoundToInt((index * 1.0f / views.Count) * 100);
        ui.Init("正在生成全景图，请稍后... " + per + "%", false, false);
        var v = views[index];
        if (v == null || v.camera_info == null)
        {
            RenderBatchShotVR(shot_camera, ++index, pro, render, action, ui);
            return;
        }

        pro.render.light = render_light;
        pro.render.camera = v.camera_info;
        render.name = v.view_name;
        render.settings = ZalreRen.JsonHelper.ConvertJson<Render.SettingsClass>(GetSettingsClass((Render.LegibilityType)render.resolution, pro.render.camera));

        // Only the position is copied from the view. The clone keeps its own rotation.
        shot_camera.transform.position = v.camera_info.pos.ToUnityEngineVector3();

        CaptureScreenCtl.Instance.CapturePanorama(shot_camera, (Texture2D tex) =>
        {
            APIRequestManager.Instance.APIRequestJieTuPanorama(pro, render, tex, (b) =>
            {
                // The next view is started before the alert for this one is shown. Alert 177 means
                // failure and 64 means success, once per view.
                RenderBatchShotVR(shot_camera, ++index, pro, render, action, ui);
                if(!b)
                {
                    SceneInterfaceFunHelper.UI.AlertText(177, 2f);
                }
                else
                {
                    SceneInterfaceFunHelper.UI.AlertText(64, 2f);
                }
            });
        });
    }
    #endregion

    // 全景AI渲染
    private void FunClickRenderPanoramicAI()
    {
        // 查看视图
        CheckViewShotVR((b_ok) =>
        {
            if (b_ok == false) return;
            UIMgr.Instance.Open("RenderRequestBatchAIView", false, (g) =>
            {
                RenderRequestBatchAIView ui = g.GetComponent<RenderRequestBatchAIView>();
                // The dialog's own action is called with true first. The submission coroutine
                // starts only when b is true.
                ui.AvtionCallBack = (b, action) =>
                {
                    action?.Invoke(true);
                    if (b == true)
                    {
                        StartCoroutine(RunSubmitAllRenderPanoramicAI(null));
                    }
                };
                ui.Init(views.Count);
            });
        });
    }

    // 显示渲染提交标识
    public void IShowRenderString(string str)
    {
        text_jindu.text = str;
        text_jindu.gameObject.SetActive(true);
    }

    // 隐藏渲染提交标识
    public void IHideRenderString()
    {
        text_jindu.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示提交AI渲染弹框
    /// </summary>
    private void ShowLoading(bool b_show)
    {
        obj_loading.gameObject.SetActive(b_show);
    }

    // 提交所有过的AI渲染图片
    private IEnumerator RunSubmitAllRenderPanoramicAI(System.Action<bool> action)
    {
        // The state goes busy and the loading overlay is shown before the first view. Both are
        // reset after the loop, even when a view fails.
        Camera shot_camera = Instantiate(shot_camera_paf.gameObject).GetComponent<Camera>();
        SetState(RenderState.shot_screening);
        ShowLoading(true);

        bool is_OK = true;

        if (views.Count > 0)
        {
            IShowRenderString("0/" + views.Count);
            for (int i = 0; i < views.Count; ++i)
            {
                // The loop stops after the first failed view. The success dialog is then skipped
                // and action receives false.
                if (is_OK == false)
                {
                    break;
                }
                View v = views[i];
                if (v != null)
                {
                    // Calling the handler directly bypasses FunActionCtrl, which would drop the
                    // command while state is shot_screening. It moves the editor camera to v
                    // before the capture.
                    FunActionChooseCameraView(new List<object>() { v });
                    yield return RunSubmitSingeRenderPanoramicAI(v, shot_camera, (b) =>
                    {
                        if (b == false)
                        {
                            is_OK = false;
                        }
                    });
                    // Shows progress as finished/total. For example, after the second of five
                    // views it reads "2/5".
                    IShowRenderString((i + 1) + "/" + views.Count);
                }
            }
        }

        GameObject.Destroy(shot_camera.gameObject);
        SetState(RenderState.free);
        ShowLoading(false);
        IHideRenderString();

        if (is_OK)
        {
            AlertOnRequestOK();
        }

        action?.Invoke(is_OK);
    }

    // 提交单张ai渲染
    private IEnumerator RunSubmitSingeRenderPanoramicAI(View view, Camera shot_camera, System.Action<bool> CallBack)
    {
        // Each AI task gets its own Project and request, with no light data and the highest
        // clarity.
        var pro = new Render.Project();
        pro.rt = 2;
        pro.scene = render_scene;
        pro.render.bgid = BackgroundManage.Instance.GetCurrID;
        pro.render.light = null;
        pro.render.camera = view.camera_info;

        var render = new RequestRenderCreateC();
        render.SetEClarity(Render.LegibilityType.超清);
        if (App.Instance.isBeta)
        {
            render.SetEDegree(Render.EDegree.e_test);
        }
        else
        {
            render.SetEDegree(Render.EDegree.e_normal);
        }
        render.SetERenderType(Render.RenderType.AI全景);
        render.material_id = material_id;
        render.title = (view.view_name);
        render.setting = ZalreRen.JsonHelper.ConvertJson<Render.SettingsClass>(GetSettingsClass(render.GetEClarity(), pro.render.camera));

        shot_camera.transform.position = view.camera_info.pos.ToUnityEngineVector3();

        // The capture and upload finish in callbacks. The coroutine polls isFinish once per frame
        // so the caller's yield waits for this view.
        bool isFinish = false;
        bool is_OK = false;
        CaptureScreenCtl.Instance.CapturePanorama(shot_camera, (Texture2D tex) =>
        {
            Render.Help.DoRenderLocal(render, pro, tex, (b) =>
            {
                if (b == true)
                {
                    // is_OK starts false and is only ever set to true, so any result other than
                    // true counts as a failure.
                    is_OK = b;
                }
                isFinish = true;
            });

        });

        while (isFinish == false)
        {
            yield return null;
        }
        CallBack?.Invoke(is_OK);
    }
    #endregion

    #region 截屏
    /// <summary>
    /// Reports null straight away when there is no controller or camera. Otherwise ShotScreen
    /// delivers a 128-pixel thumbnail to callback, and this coroutine ends without waiting for it.
    /// </summary>
    private IEnumerator Shot(System.Action<Texture2D> callback)
    {
        if (con == null)
        {
            callback?.Invoke(null);
            yield break;
        }
        Camera cs = con.GetComponent<Camera>();
        if(cs == null)
        {
            callback?.Invoke(null);
            yield break;
        }

        ShotScreen.CameraScreenShotThumbnail(cs, callback, 128);
        yield break;
    }

    #endregion

    #region 计算比例
    /// <summary>
    /// Combines the resolution for the current render type and the given clarity with the camera
    /// position, for the request's settings JSON.
    /// </summary>
    Render.SettingsClass GetSettingsClass(Render.LegibilityType _legibity_type, Render.CameraInfo cameraInfo)
    {
        var s = new Render.SettingsClass();
        GetResolutiony(_legibity_type, ref s.resolutionx, ref s.resolutiony);
        s.cameraX = cameraInfo.pos.x;
        s.cameraY = cameraInfo.pos.y;
        s.cameraZ = cameraInfo.pos.z;
        return s;
    }
    /// <summary>
    /// The standard and top-down types use the chosen ratio, while panorama always uses 2:1. For
    /// any other type, resolutionx and resolutiony are left unchanged.
    /// </summary>
    void GetResolutiony(Render.LegibilityType _legibity_type, ref int resolutionx, ref int resolutiony)
    {
        switch (render_type)
        {
            case Render.RenderType.标准:
                Render.Help.GetResolutiony(render_type, bl_type, _legibity_type, ref resolutionx, ref resolutiony);
                break;
            case Render.RenderType.俯视:
                Render.Help.GetResolutiony(render_type, bl_type, _legibity_type, ref resolutionx, ref resolutiony);
                break;
            case Render.RenderType.全景:
                Render.Help.GetResolutiony(render_type, Render.ResolutionyBLType.e_2_1, _legibity_type, ref resolutionx, ref resolutiony);
                break;
        }
    }
    /// <summary>
    /// Reports the ratio shown in request dialogs: the chosen ratio for the standard and top-down
    /// types, 2:1 for panorama, and 16:9 for any other type.
    /// </summary>
    Render.ResolutionyBLType GetResolutionyBLType()
    {
        switch (render_type)
        {
            case Render.RenderType.标准:
                return bl_type;
            case Render.RenderType.俯视:
                return bl_type;
            case Render.RenderType.全景:
                return Render.ResolutionyBLType.e_2_1;
        }
        return Render.ResolutionyBLType.e_16_9;
    }

    #endregion
}
