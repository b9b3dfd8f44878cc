/*
 * Runs the video-record editing screen: six child panels send every request through one
 * dispatcher, FunActionCtrl, keyed by RecordCtrl with a List<object> payload. Show(con) binds the
 * editor control manager, takes the record data and camera from its current control, adds a
 * VideoRecordGL component and then shows the view. Most handlers check b_init_ok, data and the
 * payload shape, change the data, store a history entry through AddHistorys and call InitUI, which
 * passes the current state and data to every panel. Preview playback is a coroutine that moves the
 * current frame forward by real time and sends the path camera pose out through ActionChangeData.
 * Export copies record_camera and runs VideoRecord.Record, and returns to the free state when it
 * finishes or is cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overrides the OnAwakeDo, OnShowDo and OnHideDo hooks of UISubViewBase. Show(EditorControlMng) is
/// the entry point, and the return button leads to Exit.
/// </summary>
public class UIVideoRecordCustom : UISubViewBase
{
    /// <summary>
    /// Used only as a template: FunExport instantiates a copy of its GameObject for each export,
    /// and the copy is destroyed when the export completes or is cancelled.
    /// </summary>
    [SerializeField] Camera record_camera;

    /// <summary>
    /// These six panels get FunActionCtrl as their ActionCtrl in InitEvent, and InitUI
    /// re-initialises each of them with the current state.
    /// </summary>
    [SerializeField] UIVideoRecordDragRect dragRect;
    [SerializeField] UIVideoRecordLeft uileft;
    [SerializeField] UIVideoRecordCenterUp uicenterup;
    [SerializeField] UIVideoRecordCenterDown uicenterdown;
    [SerializeField] UIVideoRecordRight uiright;
    [SerializeField] UIVideoRecordProgress uiprogress;
    [SerializeField] Button btn_return;

    /// <summary>
    /// Starts at free, the enum's first member. Only SetState writes it, and that also rebuilds the
    /// whole UI.
    /// </summary>
    RecordType state;

    /// <summary>
    /// Null when Show runs without a manager or current control. The CheXiao and HuanYuan callbacks
    /// replace it when the control returns non-null data.
    /// </summary>
    VideoRecord.RecordData data;
    /// <summary>
    /// The Camera on the manager's own GameObject. It is the pose source for added shots and the
    /// reference for focusing the view on an animated object.
    /// </summary>
    Camera target_camera;
    EditorControlMng con;

    /// <summary>
    /// Added to the manager's transform by AddGL during Enter and destroyed by RemoveGL on Exit.
    /// InitUI re-initialises it unless its last flag is false.
    /// </summary>
    VideoRecordGL gl;
    /// <summary>
    /// Outgoing channel to the editor. In the shown code it is invoked only with
    /// ActionUpdateCameraTran_v3_ro and a two-item list {Vector3 position, Quaternion rotation}.
    /// OnHideDo clears it, so a hidden view sends nothing.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;

    /// <summary>
    /// InitUI sets this to false first and back to true last. Handlers that check it return early,
    /// so a panel that raises ActionCtrl while it is being initialised gets no response.
    /// </summary>
    bool b_init_ok = false;

    /// <summary>
    /// Non-null only while an export is running. FunStopExport cancels through it, and both the
    /// completion and cancel callbacks set it back to null.
    /// </summary>
    VideoRecord.Record record;
    Camera temp_camera;

    /// <summary>
    /// Commands raised by the panels. Each handler decides how many payload items it expects and
    /// their types. Paired _drag/_end values call the same handler with addhis false or true, so
    /// only the final value of a drag creates a history entry.
    /// </summary>
    public enum RecordCtrl
    {
        add_singe,
        add_view,
        add_ani,
        delete_singe,
        delete_view,
        delete_ani,
        delete_sun_node,
        choose_singe,
        choose_viewnode,
        change_singe_all_time,
        change_framerate,
        change_view_time_out_qz,
        change_view_time_in_qz,
        change_curent_timeline_bl,
        change_curent_timeline_zoom,
        change_ani_center_timeline_bl_drag,
        change_ani_start_timeline_bl_drag,
        change_ani_end_timeline_bl_drag,
        change_ani_center_timeline_bl_end,
        change_ani_start_timeline_bl_end,
        change_ani_end_timeline_bl_end,
        change_ani_start_framerate_drag,
        change_ani_end_framerate_drag,
        change_ani_start_framerate_end,
        change_ani_end_framerate_end,
        change_ani_type,
        clear,
        play,
        export,
        reset,
        cancel,

        change_resolutiony_bl_type,
        change_resolutiony_width,
        change_resolutiony_height,
        change_resolutiony_zoom_end,
        change_resolutiony_zoom_drag,

        choose_gameobject,
        choose_ani,

        yulan_ani,
        chexiao,
        huanyuan,
        nity_initui,

        click_gameobject,
        click_gameobject_ui_double,

        change_sun_node_framerater_index_drag,
        change_sun_node_horizontal_drag,
        change_sun_node_position_drag,

        change_sun_node_framerater_index_end,
        change_sun_node_horizontal_end,
        change_sun_node_position_end,
        change_sun_node_framerater_index_drag_bl,
        change_sun_node_framerater_index_end_bl,

        change_sun_node_nishizhen,

        change_ani_node_reverse,

        choose_video_url,
        clear_video_url,
        choose_video_use_andio
    }

    /// <summary>
    /// The view's mode. create and edit share the value of free, so comparisons against free match
    /// them as well.
    /// </summary>
    public enum RecordType
    {
        free,
        playing,
        exporting,
        shot_screening,

        // Other names the record views use for the free (editing) state.
        create = free,
        edit = free,
    }

    /// <summary>
    /// Wires the panel callbacks and the return button once, before any Show call can dispatch
    /// events.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }

    /// <summary>
    /// Needs con to be set already: Show(con) assigns it before calling Show(), and Show() reaches
    /// this hook.
    /// </summary>
    protected override void OnShowDo()
    {
        base.OnShowDo();

        // The panels are rebuilt only when the current control reports through
        // RecordCheckInitUIState that it needs it.
        if (con.curent_control.RecordCheckInitUIState())
        {
            InitUI();
        }

        // 不是当前的 都设置为
        con.contrl3d.RecordSetInitUIState(con.curent_control != con.contrl3d);
        // With the call above it, this gives the current control false and each of the other two
        // controls true.
        con.contrlmy.RecordSetInitUIState(con.curent_control != con.contrlmy);
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();

        // Dropping the listener means camera updates from a coroutine that is still running are
        // not delivered after the view is hidden.
        ActionChangeData = null;
    }

    /// <summary>
    /// Order matters here. con must be assigned before Init reads it, and Init must run before
    /// Show() because OnShowDo may call InitUI, which uses the gl component that Init adds.
    /// </summary>
    public void Show(EditorControlMng con)
    {
        this.con = con;
        Init();
        Show();

        if (data != null)
        {
            // Videos are initialised one after another in a coroutine, and the object animation is
            // applied right away. Both are skipped when there is no record data.
            StartCoroutine(VideoInitVideosComponentAndPlay());
            data.DoObjectAnimation();
        }


    }

    /// <summary>
    /// When the manager or its current control is missing, both camera and data become null. Enter
    /// still runs: it sets the animation flag, and AddGL then adds nothing.
    /// </summary>
    void Init()
    {
        if (con == null || con.curent_control == null)
        {
            target_camera = null;
            data = null;
        }
        else
        {
            target_camera = con.GetComponent<Camera>();
            data = con.curent_control.RecordDataGet();
        }

        Enter();
    }

    /// <summary>
    /// Each flag refreshes one panel or the gl component, so callers can rebuild only part of the
    /// UI. Selection handlers pass (false,false,true,true,false,false,true), which refreshes
    /// center-down, right and gl only.
    /// </summary>
    void InitUI(bool b_rect = true, bool b_centerup = true, bool b_center_down = true, bool b_right = true, bool b_left = true, bool b_progress = true, bool b_gl = true)
    {
        b_init_ok = false;

        if (b_rect)
        {
            dragRect.Init(this.state, con, data);
        }
        if (b_centerup)
        {
            uicenterup.Init(this.state, con);
        }
        if (b_center_down)
        {
            uicenterdown.Init(data, con, this.state);
        }
        if (b_right)
        {
            uiright.Init(data, this.state);
        }
        if (b_left)
        {
            uileft.Init(data, con, this.state);
        }
        if (b_progress)
        {
            uiprogress.Init(this.state);
        }
        if (b_gl)
        {
            gl.Init(this.state, data);
        }

        // The return button is shown only in the free state, so Exit cannot be started during
        // playback, export or capture.
        btn_return.gameObject.SetActive(state == RecordType.free);

        b_init_ok = true;
    }

    void InitEvent()
    {
        uicenterup.ActionCtrl = FunActionCtrl;
        uicenterdown.ActionCtrl = FunActionCtrl;
        uileft.ActionCtrl = FunActionCtrl;
        uiright.ActionCtrl = FunActionCtrl;
        uiprogress.ActionCtrl = FunActionCtrl;
        dragRect.ActionCtrl = FunActionCtrl;

        // AddListener adds to the existing listeners. Since this runs only from OnAwakeDo, the
        // button gets a single handler.
        btn_return.onClick.AddListener(FunActionClickReturn);
    }

    /// <summary>
    /// Ignored while InitUI is running, because Exit dereferences data and con.
    /// </summary>
    void FunActionClickReturn()
    {
        if (!b_init_ok)
            return;

        Exit();
    }

    /// <summary>
    /// Translates a panel command into one handler call. A value with no case here does nothing.
    /// </summary>
    void FunActionCtrl(RecordCtrl t, List<object> pars)
    {
        switch (t)
        {
            case RecordCtrl.add_singe:
                FunAddSinge(pars);
                break;
            case RecordCtrl.add_view:
                FunAddViewNode(pars);
                break;
            case RecordCtrl.add_ani:
                FunAddAniNode(pars);
                break;
            case RecordCtrl.delete_singe:
                FunDeleteSinge(pars);
                break;
            case RecordCtrl.delete_view:
                FunDeleteViewNode(pars);
                break;
            case RecordCtrl.delete_ani:
                FunDeleteAniNode(pars);
                break;
            case RecordCtrl.delete_sun_node:
                FunDeleteSunNode(pars);
                break;
            case RecordCtrl.choose_singe:
                FunChooseSinge(pars);
                break;
            case RecordCtrl.choose_viewnode:
                FunChooseViewNode(pars);
                break;
            case RecordCtrl.choose_gameobject:
                FunChooseGameObject(pars);
                break;
            case RecordCtrl.choose_ani:
                FunChooseAnimation(pars);
                break;
            case RecordCtrl.change_singe_all_time:
                FunChangeSingeAllTime(pars);
                break;
            case RecordCtrl.change_resolutiony_bl_type:
                FunActionCahgneRecordResolutionyBLType(pars);
                break;
            case RecordCtrl.change_resolutiony_width:
                FunActionEndChangeIntWidth(pars);
                break;
            case RecordCtrl.change_resolutiony_height:
                FunActionEndChangeIntHeight(pars);
                break;
            case RecordCtrl.change_resolutiony_zoom_end:
                // Zoom commands share one handler. The end variant stores history and the drag
                // variant does not.
                FunActionEndChangeResolutionyZoom(pars, true);
                break;
            case RecordCtrl.change_resolutiony_zoom_drag:
                FunActionEndChangeResolutionyZoom(pars, false);
                break;
            case RecordCtrl.change_framerate:
                FunChangeFramerate(pars);
                break;
            case RecordCtrl.change_view_time_out_qz:
                FunChangeViewNodeTimeOutQZ(pars);
                break;
            case RecordCtrl.change_view_time_in_qz:
                FunChangeViewNodeTimeInQZ(pars);
                break;
            case RecordCtrl.change_curent_timeline_bl:
                FunChangeCurentTimeLineBL(pars);
                break;
            case RecordCtrl.change_curent_timeline_zoom:
                FunChangeCurentTimeLineZoom(pars);
                break;
            case RecordCtrl.change_ani_center_timeline_bl_drag:
                FunChangeAniCenterTimeLineBL(pars, false);
                break;
            case RecordCtrl.change_ani_start_timeline_bl_drag:
                FunChangeAniStartTimeLineBL(pars, false);
                break;
            case RecordCtrl.change_ani_end_timeline_bl_drag:
                FunChangeAniEndTimeLineBL(pars, false);
                break;
            case RecordCtrl.change_ani_center_timeline_bl_end:
                FunChangeAniCenterTimeLineBL(pars, true);
                break;
            case RecordCtrl.change_ani_start_timeline_bl_end:
                FunChangeAniStartTimeLineBL(pars, true);
                break;
            case RecordCtrl.change_ani_end_timeline_bl_end:
                FunChangeAniEndTimeLineBL(pars, true);
                break;
            case RecordCtrl.change_ani_start_framerate_drag:
                FunChangeAniStartFramerate(pars, false);
                break;
            case RecordCtrl.change_ani_end_framerate_drag:
                FunChangeAniEndFramerate(pars, false);
                break;
            case RecordCtrl.change_ani_start_framerate_end:
                FunChangeAniStartFramerate(pars, true);
                break;
            case RecordCtrl.change_ani_end_framerate_end:
                FunChangeAniEndFramerate(pars, true);
                break;
            case RecordCtrl.change_ani_type:
                FunChangeAniType(pars);
                break;
            case RecordCtrl.clear:
                FunClear(pars);
                break;
            case RecordCtrl.play:
                FunPlay(pars);
                break;
            case RecordCtrl.export:
                FunExport(pars);
                break;
            case RecordCtrl.reset:
                FunReset(pars);
                break;
            case RecordCtrl.cancel:
                FunStopExport(pars);
                break;
            case RecordCtrl.yulan_ani:
                FunYunLanAni(pars);
                break;

            case RecordCtrl.chexiao:
                CheXiao();
                break;
            case RecordCtrl.huanyuan:
                HuanYuan();
                break;
            // Rebuilds every panel directly, without the b_init_ok check the handlers use.
            case RecordCtrl.nity_initui:
                InitUI();
                break;

            // Clicks in the scene arrive with a null payload and clicks on a panel with one
            // GameObject. FunRayGameobject handles both.
            case RecordCtrl.click_gameobject:
                FunRayGameobject(pars);
                break;
            case RecordCtrl.click_gameobject_ui_double:
                FunAniItemUIDoubleClick(pars);
                break;


            case RecordCtrl.change_sun_node_framerater_index_drag:
                FunChangeSunNodeFramerateIndex(pars, false);
                break;
            case RecordCtrl.change_sun_node_horizontal_drag:
                FunChangeSunNodeHorizontal(pars, false);
                break;
            case RecordCtrl.change_sun_node_position_drag:
                FunChangeSunNodePosition(pars, false);
                break;
            case RecordCtrl.change_sun_node_framerater_index_end:
                FunChangeSunNodeFramerateIndex(pars, true);
                break;
            case RecordCtrl.change_sun_node_horizontal_end:
                FunChangeSunNodeHorizontal(pars, true);
                break;
            case RecordCtrl.change_sun_node_position_end:
                FunChangeSunNodePosition(pars, true);
                break;
            case RecordCtrl.change_sun_node_framerater_index_drag_bl:
                FunChangeSunNodeFramerateIndexBL(pars, false);
                break;
            case RecordCtrl.change_sun_node_framerater_index_end_bl:
                FunChangeSunNodeFramerateIndexBL(pars, true);
                break;

            case RecordCtrl.change_sun_node_nishizhen:
                FunChangeSunNodeNishizhen(pars);
                break;
            case RecordCtrl.change_ani_node_reverse:
                FunChangeAniNodeReverse(pars);
                break;
            case RecordCtrl.choose_video_url:
                FunChooseVideoURL(pars);
                break;
            case RecordCtrl.clear_video_url:
                FunClearVideoURL(pars);
                break;
            case RecordCtrl.choose_video_use_andio:
                FunClickUseAudio(pars);
                break;
        }
    }
    /// <summary>
    /// Payload is [RecordDataVideoSinge, bool]. The (bool) unbox throws if the second item is not a
    /// boxed bool. Nothing changes unless SetUseAudio reports that the value changed.
    /// </summary>
    void FunClickUseAudio(List<object> pars)
    {
        if (!b_init_ok)
            return;

        if (data == null)
            return;

        if (pars == null || pars.Count != 2)
            return;

        VideoRecord.RecordDataVideoSinge target = pars[0] as VideoRecord.RecordDataVideoSinge;
        bool b_value = (bool)pars[1];
        if (target == null)
            return;

        if (target.SetUseAudio(b_value))
        {
            AddHistorys();
            // Wraps the target in a one-item list, the payload shape FunYunLanAni expects. That
            // preview returns early unless the object is a RecordDataAniSingeMesh.
            FunYunLanAni(new() { target });
            InitUI();
        }
    }

    /// <summary>
    /// Stops all coroutines and videos before opening the system file dialog, so no preview or
    /// video initialisation runs while the file is chosen.
    /// </summary>
    void FunChooseVideoURL(List<object> pars)
    {
        if (!b_init_ok)
            return;

        if (pars == null || pars.Count != 1)
            return;

        VideoRecord.RecordDataVideoSinge target = pars[0] as VideoRecord.RecordDataVideoSinge;
        if (target == null) return;

        StopAllCoroutines();
        VideoStop();

        string file_path = SDKCall.instance.OpenWindowsVideo();
        // An empty or null path means no file was chosen. The videos are initialised again and
        // nothing else changes.
        if (string.IsNullOrEmpty(file_path))
        {
            StartCoroutine(VideoInitVideosComponentAndPlay());
            return;
        }

        string url = file_path;

        // SetURL runs as a coroutine. Its callback restarts video initialisation, stores history,
        // previews the node and refreshes the panels, in that order.
        StartCoroutine(target.SetURL(url, () =>
        {
            StartCoroutine(VideoInitVideosComponentAndPlay());
            AddHistorys();
            FunYunLanAni(new() { target });
            InitUI();
        }));
    }

    /// <summary>
    /// Same flow as FunChooseVideoURL, but with no dialog: it sets the URL to null.
    /// </summary>
    void FunClearVideoURL(List<object> pars)
    {
        if (!b_init_ok)
            return;

        if (pars == null || pars.Count != 1)
            return;

        VideoRecord.RecordDataVideoSinge target = pars[0] as VideoRecord.RecordDataVideoSinge;
        if (target == null) return;

        StopAllCoroutines();
        VideoStop();

        // The callback repeats the URL-change sequence so the cleared node is set up again,
        // recorded and previewed.
        StartCoroutine(target.SetURL(null, () =>
        {
            StartCoroutine(VideoInitVideosComponentAndPlay());
            AddHistorys();
            FunYunLanAni(new() { target });
            InitUI();
        }));
    }

    /// <summary>
    /// Payload is [RecordDataAniSingeMesh, bool]. History is stored whatever SetReverse returns,
    /// while the preview and refresh run only when it reports a change.
    /// </summary>
    void FunChangeAniNodeReverse(List<object> pars)
    {
        if (!b_init_ok)
            return;

        if (this.data == null)
            return;

        if (pars == null || pars.Count != 2)
            return;

        VideoRecord.RecordDataAniSingeMesh target_group = pars[0] as VideoRecord.RecordDataAniSingeMesh;
        bool value = (bool)pars[1];
        if (target_group == null)
            return;

        bool set_rst = target_group.SetReverse(value);
        AddHistorys();
        if (set_rst)
        {
            FunYunLanAni(new() { target_group });
            InitUI();
        }
    }

    /// <summary>
    /// Payload is [RecordDataAniSingeSun, bool]. The node's owner re-applies its animation at the
    /// current frame, so the scene shows the new setting before history is stored.
    /// </summary>
    void FunChangeSunNodeNishizhen(List<object> pars)
    {
        if (!b_init_ok)
            return;

        if (this.data == null)
            return;

        if (pars == null || pars.Count != 2)
            return;

        VideoRecord.RecordDataAniSingeSun target = pars[0] as VideoRecord.RecordDataAniSingeSun;
        bool value = (bool)pars[1];
        if (target == null)
            return;

        bool set_rst = target.SetSunIsNiShiZhen(value);
        // belong may be null, and then no animation is re-applied.
        target.belong?.DoObjectAnimation(this.data.curent_framerate);
        AddHistorys();
        if (set_rst)
        {
            InitUI();
        }
    }

    /// <summary>
    /// Same as FunChangeSunNodeFramerateIndex, except the second item is a slider ratio turned into
    /// a frame index by SliderBLToFramerateNum. It must be a boxed float; a boxed double fails the
    /// unbox.
    /// </summary>
    void FunChangeSunNodeFramerateIndexBL(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;

        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeSun target = pars[0] as VideoRecord.RecordDataAniSingeSun;
        // The ratio is converted before the target null check, so a bad ratio item throws even
        // when the target is invalid.
        int value = data.SliderBLToFramerateNum((float)pars[1]);
        if (target == null)
            return;
        bool set_rst = target.SetFrameratePosIndex(value);
        target.belong?.DoObjectAnimation(this.data.curent_framerate);
        if (addhis)
        {
            AddHistorys();
        }
        if (set_rst)
        {
            InitUI();
        }
    }
    /// <summary>
    /// Payload is [RecordDataAniSingeSun, int frame index]. Drag calls pass addhis false and store
    /// no history; end calls store it. The panels refresh only when the setter reports a change.
    /// </summary>
    void FunChangeSunNodeFramerateIndex(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;

        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeSun target = pars[0] as VideoRecord.RecordDataAniSingeSun;
        int value = (int)pars[1];
        if (target == null)
            return;
        bool set_rst = target.SetFrameratePosIndex(value);
        target.belong?.DoObjectAnimation(this.data.curent_framerate);
        if (addhis)
        {
            AddHistorys();
        }
        if (set_rst)
        {
            InitUI();
        }
    }
    /// <summary>
    /// Same pattern as the frame-index handler, applied to the sun node's horizontal angle.
    /// </summary>
    void FunChangeSunNodeHorizontal(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;

        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeSun target = pars[0] as VideoRecord.RecordDataAniSingeSun;
        int value = (int)pars[1];
        if (target == null)
            return;
        bool set_rst = target.SetSunHorizontalAngle(value);
        target.belong?.DoObjectAnimation(this.data.curent_framerate);
        if (addhis)
        {
            AddHistorys();
        }
        if (set_rst)
        {
            InitUI();
        }
    }
    /// <summary>
    /// Same pattern again, applied to the sun node's position angle.
    /// </summary>
    void FunChangeSunNodePosition(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;

        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeSun target = pars[0] as VideoRecord.RecordDataAniSingeSun;
        int value = (int)pars[1];
        if (target == null)
            return;
        bool set_rst = target.SetSunPositionAngle(value);
        target.belong?.DoObjectAnimation(this.data.curent_framerate);
        if (addhis)
        {
            AddHistorys();
        }
        if (set_rst)
        {
            InitUI();
        }
    }

    /// <summary>
    /// Moves the editor camera to half a unit in front of the double-clicked object's center, then
    /// selects the object and refreshes the selection panels.
    /// </summary>
    void FunAniItemUIDoubleClick(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (this.data == null || this.target_camera == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        VideoRecord.RecordDataAni target = pars[0] as VideoRecord.RecordDataAni;
        if (target == null)
            return;
        // The point to look at is the center returned by GetCenter_M.
        Vector3 up_obj_local = target.GetCenter_M();
        if (con.curent_control is EditorControl3D)
        {
            // Steps back along the camera's current forward and keeps its rotation. Example:
            // center (2,1,5), forward (0,0,1) gives position (2,1,4.5).
            Vector3 new_pos = up_obj_local - target_camera.transform.forward * 0.5f;
            ActionChangeData?.Invoke(EditorActionType.ActionUpdateCameraTran_v3_ro, new() { new_pos, target_camera.transform.rotation });
        }
        else if (con.curent_control is EditorControlMY)
        {
            // For this control the camera keeps its height. Example: camera y 1.7 with center
            // (2,1,5) and forward (0,0,1) gives (2,1.7,4.5).
            Vector3 new_pos = up_obj_local - target_camera.transform.forward * 0.5f;
            new_pos.y = target_camera.transform.position.y;

            // Since the height may have changed, the rotation is recomputed to look from the new
            // position toward the center.
            Quaternion q = Quaternion.LookRotation(up_obj_local - new_pos);

            ActionChangeData?.Invoke(EditorActionType.ActionUpdateCameraTran_v3_ro, new() { new_pos, q });
        }

        // Selection happens after the camera request, then part of the UI is refreshed and the
        // left panel is told which object is chosen.
        target.Choose();
        InitUI(false, false, true, true, false, false, true);
        uileft.NotifiChoose(target);
    }

    /// <summary>
    /// A null payload calls RayChooseModel(null). Otherwise the single item is cast to GameObject,
    /// and a non-GameObject becomes null. The chosen item RayChooseModel returns is passed to the
    /// left panel.
    /// </summary>
    void FunRayGameobject(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;

        VideoRecord.RecordDataAni ret = null;
        if (pars == null)
        {
            ret = data.RayChooseModel(null);
        }
        else
        {
            if (pars == null || pars.Count != 1)
                return;

            GameObject target = pars[0] as GameObject;
            ret = data.RayChooseModel(target);
        }

        InitUI(false, false, true, true, false, false, true);
        uileft.NotifiChoose(ret);
        uicenterdown.Init(data, con, this.state);
    }

    /// <summary>
    /// The state is set to shot_screening while the data captures a shot from the editor camera,
    /// which also hides the return button. The callback stores history and returns to free. The
    /// payload is not used.
    /// </summary>
    void FunAddSinge(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        SetState(RecordType.shot_screening);
        data.AddRecordDadaSinge(this, target_camera, () =>
        {
            AddHistorys();
            SetState(RecordType.free);
        });
    }
    /// <summary>
    /// Payload is [RecordDataCameraSinge, int frame]. The first item may become null through the as
    /// cast and is passed on as is. Capture runs under shot_screening like FunAddSinge.
    /// </summary>
    void FunAddViewNode(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 2)
            return;

        VideoRecord.RecordDataCameraSinge temp = pars[0] as VideoRecord.RecordDataCameraSinge;
        int add_framerate = (int)pars[1];
        SetState(RecordType.shot_screening);
        data.AddViewNode(this, target_camera, temp, add_framerate, () =>
        {
            AddHistorys();
            SetState(RecordType.free);
        });
    }

    /// <summary>
    /// Adds an animation at the current frame. The payload is not used.
    /// </summary>
    void FunAddAniNode(List<object> pars)
    {
        if (!b_init_ok)
            return;

        if (data == null)
            return;

        data.AddAni(data.curent_framerate);
        AddHistorys();

        InitUI();
    }

    /// <summary>
    /// Payload is one RecordDataCameraSinge. When Delete returns false, no history is stored and
    /// the UI is not refreshed.
    /// </summary>
    void FunDeleteSinge(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        VideoRecord.RecordDataCameraSinge target = pars[0] as VideoRecord.RecordDataCameraSinge;
        if (target == null)
            return;
        if (!target.Delete())
            return;
        AddHistorys();
        InitUI();
    }
    /// <summary>
    /// Same delete pattern for a ViewNode.
    /// </summary>
    void FunDeleteViewNode(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        VideoRecord.ViewNode target = pars[0] as VideoRecord.ViewNode;
        if (target == null)
            return;
        if (!target.Delete())
            return;
        AddHistorys();
        InitUI();
    }

    /// <summary>
    /// Same delete pattern for a RecordDataAniSinge.
    /// </summary>
    void FunDeleteAniNode(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;

        VideoRecord.RecordDataAniSinge target = pars[0] as VideoRecord.RecordDataAniSinge;
        if (target == null)
            return;
        if (!target.Delete())
            return;
        AddHistorys();
        InitUI();

    }

    /// <summary>
    /// Same delete pattern for a sun node.
    /// </summary>
    void FunDeleteSunNode(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        VideoRecord.RecordDataAniSingeSun target = pars[0] as VideoRecord.RecordDataAniSingeSun;
        if (target == null)
            return;
        if (!target.Delete())
            return;
        AddHistorys();
        InitUI();
    }


    /// <summary>
    /// Selects a camera shot and rebuilds the whole UI. No history is stored for selection.
    /// </summary>
    void FunChooseSinge(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        VideoRecord.RecordDataCameraSinge target = pars[0] as VideoRecord.RecordDataCameraSinge;
        if (target == null)
            return;
        target.Choose();
        InitUI();
    }
    /// <summary>
    /// Moves the playhead to the chosen view node's frame, sends the path pose for that frame to
    /// the camera, then selects the node and its owner.
    /// </summary>
    void FunChooseViewNode(List<object> pars)
    {
        if (!b_init_ok)
            return;

        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;

        VideoRecord.ViewNode target = pars[0] as VideoRecord.ViewNode;
        if (target == null)
            return;

        int frameratepos = target.FindViewFrameratePos();
        data.SetCurentFramerate(frameratepos);

        // Resetting the three timing fields means a preview coroutine that is still running
        // measures from this frame and from now, so it continues from here instead of jumping
        // back.
        temp_curent_framerate = frameratepos;
        temp_start_framerate = frameratepos;
        temp_start_time = Time.realtimeSinceStartup;

        UpdatePathAndObjAni();

        target.Choose();
        target.belong?.Choose();
        InitUI();
    }
    /// <summary>
    /// Payload is one item cast to RecordDataAni and passed to data.Choose without a null check.
    /// Only the selection-related panels are rebuilt.
    /// </summary>
    void FunChooseGameObject(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        VideoRecord.RecordDataAni target = pars[0] as VideoRecord.RecordDataAni;

        data.Choose(target);

        InitUI(false, false, true, true, false, false, true);
        uileft.NotifiChoose(target);
    }
    /// <summary>
    /// Payload is one RecordDataAniSinge. For a sun node the playhead first moves to the node's own
    /// frame index. The owner is selected before the node itself.
    /// </summary>
    void FunChooseAnimation(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        VideoRecord.RecordDataAniSinge target = pars[0] as VideoRecord.RecordDataAniSinge;
        if (target == null)
            return;

        if (target is VideoRecord.RecordDataAniSingeSun)
        {
            VideoRecord.RecordDataAniSingeSun sun = target as VideoRecord.RecordDataAniSingeSun;
            if (sun != null)
            {
                data.SetCurentFramerate(sun.pos_framerate_index);
            }
        }


        target.belong?.Choose();
        target.Choose();
        InitUI();
    }
    /// <summary>
    /// Payload is [RecordDataCameraSinge, int]. History and refresh happen only when SetAllTime
    /// returns true.
    /// </summary>
    void FunChangeSingeAllTime(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataCameraSinge target = pars[0] as VideoRecord.RecordDataCameraSinge;
        int value = (int)pars[1];
        if (target == null)
            return;
        if (!target.SetAllTime(value))
            return;
        AddHistorys();
        InitUI();
    }
    /// <summary>
    /// The int is cast straight to RecordResolutionyBLType without a range check. History is stored
    /// only when the setter accepts the value.
    /// </summary>
    void FunActionCahgneRecordResolutionyBLType(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;

        if (pars == null || pars.Count != 1)
            return;
        int value = (int)pars[0];
        if (!data.SetRecordResolutionyBLType((VideoRecord.RecordResolutionyBLType)value))
            return;
        AddHistorys();
        InitUI();
    }

    /// <summary>
    /// Unlike the type change, width and height always store history and refresh, whatever the
    /// setter does.
    /// </summary>
    void FunActionEndChangeIntWidth(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        int value = (int)pars[0];
        data.SetWidth(value);
        AddHistorys();
        InitUI();
    }
    void FunActionEndChangeIntHeight(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        int value = (int)pars[0];
        data.SetHeight(value);
        AddHistorys();
        InitUI();
    }

    /// <summary>
    /// Payload is a single boxed float. History depends on addhis, and the refresh depends on
    /// SetResolutionyZoom reporting a change.
    /// </summary>
    void FunActionEndChangeResolutionyZoom(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        float value = (float)pars[0];
        bool b = data.SetResolutionyZoom(value);
        if (addhis)
        {
            AddHistorys();
        }
        if (b)
            InitUI();
    }

    /// <summary>
    /// Sets the frame rate from a single int and always stores history. IEFunClickPlayYuanLan reads
    /// the new rate the next time playback starts.
    /// </summary>
    void FunChangeFramerate(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        int value = (int)pars[0];
        data.SetFramerate(value);
        AddHistorys();
        InitUI();
    }
    /// <summary>
    /// Payload is [ViewNode, float weight]. This handler does not check data and stores no history.
    /// </summary>
    void FunChangeViewNodeTimeOutQZ(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.ViewNode target = pars[0] as VideoRecord.ViewNode;
        float qz = (float)pars[1];
        if (target == null)
            return;
        target.SetTimeOut(qz);
        InitUI();
    }
    /// <summary>
    /// Same pattern as the out-weight handler, for the in weight.
    /// </summary>
    void FunChangeViewNodeTimeInQZ(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.ViewNode target = pars[0] as VideoRecord.ViewNode;
        float qz = (float)pars[1];
        if (target == null)
            return;
        target.SetTimeIn(qz);
        InitUI();
    }
    /// <summary>
    /// The timeline slider ratio becomes a frame through SliderBLToFramerateNum. The timing reset
    /// lets a running preview continue from the dragged frame.
    /// </summary>
    void FunChangeCurentTimeLineBL(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        float bl = (float)pars[0];
        int framerate_num = data.SliderBLToFramerateNum(bl);
        data.SetCurentFramerate(framerate_num);
        temp_curent_framerate = framerate_num;
        temp_start_framerate = framerate_num;
        temp_start_time = Time.realtimeSinceStartup;

        UpdatePathAndObjAni();

        InitUI();
    }
    /// <summary>
    /// SetCurentTexWidthZoom is static, so the zoom applies to the ViewNode type as a whole rather
    /// than to one node.
    /// </summary>
    void FunChangeCurentTimeLineZoom(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 1)
            return;
        VideoRecord.ViewNode.SetCurentTexWidthZoom((float)pars[0]);

        InitUI();
    }

    /// <summary>
    /// Drags a mesh animation by its center. The ratio is clamped so that neither end leaves the
    /// timeline, and the clip is shifted by the difference in frames.
    /// </summary>
    void FunChangeAniCenterTimeLineBL(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeMesh target_group = pars[0] as VideoRecord.RecordDataAniSingeMesh;
        float source_bl = (float)pars[1];
        if (target_group == null)
            return;
        // gui is half the clip length as a share of all frames. Example: start 20, end 60, total
        // 200 gives 40 / 2 / 200 = 0.1, so the center ratio is clamped to [0.1, 0.9].
        float gui = (target_group.end_framerate_index - target_group.start_framerate_index) / 2.0f / target_group.GetVideoAllFramerate();
        if (source_bl < gui)
            source_bl = gui;
        if (source_bl > (1 - gui))
            source_bl = 1 - gui;
        int source_framerate_num = data.SliderBLToFramerateNum(source_bl);
        // sub is signed. For example, if the slider maps to frame 70 and the center is 40,
        // MoveFramerate(30) shifts the clip 30 frames later.
        int sub = source_framerate_num - target_group.GetCenterFramertate();
        target_group.MoveFramerate(sub);
        if (addhis)
        {
            AddHistorys();
        }
        InitUI();
    }
    /// <summary>
    /// Sets the start frame from a slider ratio. Unlike the direct frame-index handler, it
    /// refreshes even when the setter reports no change.
    /// </summary>
    void FunChangeAniStartTimeLineBL(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeMesh target_group = pars[0] as VideoRecord.RecordDataAniSingeMesh;
        float source_bl = (float)pars[1];
        if (target_group == null)
            return;
        int source_framerate_num = data.SliderBLToFramerateNum(source_bl);
        target_group.SetStartFramerateIndex(source_framerate_num);
        if (addhis)
        {
            AddHistorys();
        }
        InitUI();
    }
    void FunChangeAniEndTimeLineBL(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeMesh target_group = pars[0] as VideoRecord.RecordDataAniSingeMesh;
        float source_bl = (float)pars[1];
        if (target_group == null)
            return;
        int source_framerate_num = data.SliderBLToFramerateNum(source_bl);
        target_group.SetEndFramerateIndex(source_framerate_num);
        if (addhis)
        {
            AddHistorys();
        }
        InitUI();
    }
    /// <summary>
    /// Payload is [RecordDataAniSingeMesh, int frame]. The panels refresh only when
    /// SetStartFramerateIndex reports a change.
    /// </summary>
    void FunChangeAniStartFramerate(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (data == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeMesh target_group = pars[0] as VideoRecord.RecordDataAniSingeMesh;
        int framerate = (int)pars[1];
        if (target_group == null)
            return;
        bool set_rst = target_group.SetStartFramerateIndex(framerate);
        if (addhis)
        {
            AddHistorys();
        }
        if (set_rst)
            InitUI();
    }
    /// <summary>
    /// Mirror of FunChangeAniStartFramerate, for the end frame.
    /// </summary>
    void FunChangeAniEndFramerate(List<object> pars, bool addhis)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeMesh target_group = pars[0] as VideoRecord.RecordDataAniSingeMesh;
        int framerate = (int)pars[1];
        if (target_group == null)
            return;
        bool set_rst = target_group.SetEndFramerateIndex(framerate);
        if (addhis)
        {
            AddHistorys();
        }
        if (set_rst)
            InitUI();
    }
    /// <summary>
    /// The int is cast straight to AniType. There is no direct InitUI call because the preview's
    /// SetState rebuilds the UI.
    /// </summary>
    void FunChangeAniType(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        VideoRecord.RecordDataAniSingeMesh target_group = pars[0] as VideoRecord.RecordDataAniSingeMesh;
        int ani_type_it = (int)pars[1];
        if (target_group == null)
            return;
        target_group.SetAniType((VideoRecord.AniType)ani_type_it);
        AddHistorys();
        FunYunLanAni(new() { target_group });
    }
    /// <summary>
    /// Clears the record data, stores history and rebuilds. The payload is not used.
    /// </summary>
    void FunClear(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;
        this.data.Clear();
        AddHistorys();
        InitUI();
    }

    /// <summary>
    /// Holds the coroutine started by FunPlay or FunYunLanAni, so FunPlay can stop it on a second
    /// press.
    /// </summary>
    Coroutine coroutine_play;
    /// <summary>
    /// Kept as float so fractions of a frame build up between steps and are truncated only when a
    /// frame is applied.
    /// </summary>
    float temp_curent_framerate;
    float temp_start_time;
    float temp_start_framerate;
    /// <summary>
    /// Toggles preview playback. A second press while playing stops the coroutine and returns to
    /// free. It does nothing when CheckViewIsClear reports true.
    /// </summary>
    void FunPlay(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;

        if (this.data.CheckViewIsClear())
            return;

        if (state == RecordType.playing)
        {
            if (coroutine_play != null)
            {
                StopCoroutine(coroutine_play);
                coroutine_play = null;
            }
            SetState(RecordType.free);
            return;
        }

        SetState(RecordType.playing);
        int start_framerate = data.curent_framerate;
        int all_frmearte = data.GetVideoAllFramerate();
        // Playing from the last frame starts over. Example: with 300 frames and the playhead at
        // 300, playback starts at 0.
        if (start_framerate == all_frmearte)
        {
            start_framerate = 0;
        }

        // The selection is captured before playback and re-applied on every step by the callback.
        VideoRecord.RecordDataAni choose_ani = data.GetChooseAni();
        VideoRecord.RecordDataAniSinge choose_ani_singe = data.GetChooseAniSinge();
        coroutine_play = StartCoroutine(IEFunClickPlayYuanLan(start_framerate, all_frmearte, () =>
        {
            if (choose_ani != null)
            {
                choose_ani.Choose();
            }
            if (choose_ani_singe != null)
            {
                choose_ani_singe.Choose();
            }
        }));
    }

    /// <summary>
    /// Steps from start to end in real time: it applies the frame, invokes the callback, waits for
    /// the end of the frame, sends the camera pose and rebuilds the UI. Later frames are derived
    /// from elapsed time rather than counted.
    /// </summary>
    IEnumerator IEFunClickPlayYuanLan(int start, int end, Action change_call)
    {
        // Seconds per frame. At 30 fps this is about 0.0333.
        float time = 1.0f / data.framerate;
        temp_start_time = Time.realtimeSinceStartup;

        temp_curent_framerate = start;
        temp_start_framerate = start;

        while (true)
        {
            // Truncation applies only whole frames. Example: 12.8 applies frame 12.
            int c = (int)temp_curent_framerate;
            data.SetCurentFramerate(c);
            change_call?.Invoke();

            // Pose and UI updates run after the current frame has finished, so each step lasts at
            // least one rendered frame.
            yield return new WaitForEndOfFrame();

            UpdatePathAndObjAni();

            InitUI();

            // The check runs after the refresh, so the final frame is shown before the loop ends.
            if (c >= end)
            {
                break;
            }

            // Example: 30 fps, start 10, 0.5 s elapsed gives p = 15, so the next frame is 25.
            // Time.realtimeSinceStartup ignores Time.timeScale.
            float p = (Time.realtimeSinceStartup - temp_start_time) / time;

            temp_curent_framerate = temp_start_framerate + p;
            // Clamping makes the last step apply exactly the end frame, which then satisfies c >=
            // end.
            if (temp_curent_framerate > end)
            {
                temp_curent_framerate = end;
            }
        }

        // Reached only when playback ends on its own. A stop from FunPlay returns to free itself.
        SetState(RecordType.free);
        coroutine_play = null;
    }

    /// <summary>
    /// Gets the path position and rotation for the current frame and sends them to the editor as a
    /// camera update. The zero and identity defaults are the starting values of the ref outputs.
    /// </summary>
    void UpdatePathAndObjAni()
    {
        Vector3 output_position = Vector3.zero;
        Quaternion output_q = Quaternion.identity;
        data.GetPathPossitonQuaternion(
            data.curent_framerate,
            ref output_position,
            ref output_q);

        ActionChangeData?.Invoke(EditorActionType.ActionUpdateCameraTran_v3_ro, new() { output_position, output_q });
    }

    /// <summary>
    /// Stops previews and videos, enters the exporting state and asks for an mp4 path. Choosing no
    /// path goes back to free and initialises the videos again.
    /// </summary>
    void FunExport(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (this.data == null)
            return;

        StopAllCoroutines();
        VideoStop();

        SetState(RecordType.exporting);

        // The dialog is called with "mp4" as its only argument, and an empty result counts as
        // cancelled.
        string path = SDKCall.instance.SavePNGWindows("mp4");
        if (string.IsNullOrEmpty(path))
        {
            SetState(RecordType.free);
            StartCoroutine(VideoInitVideosComponentAndPlay());
            return;
        }

        data.SetOutPath(path);

        // The camera copy and the Record are created one frame later through Wiat, after the
        // exporting state has been applied.
        StartCoroutine(Wiat(() =>
        {
            // Export renders through a fresh copy of record_camera, while the editor camera is
            // passed separately to the Record.
            temp_camera = Instantiate(record_camera.gameObject).GetComponent<Camera>();
            Camera editor_camera = con.GetComponent<Camera>();
            record = new VideoRecord.Record(this, this.temp_camera, editor_camera, this.data);
            record.CreateVideo(() =>
            {
                StartCoroutine(VideoInitVideosComponentAndPlay());
                Destroy(temp_camera.gameObject);
                temp_camera = null;
                record = null;
                SetState(RecordType.free);
            }, (fl) =>
            {
                // Progress values go straight to the progress panel.
                uiprogress.SetProgress(fl);
            });
        }));

    }

    /// <summary>
    /// Cancels only while an export Record exists. It does not check b_init_ok, so it works while
    /// the UI is in the exporting state.
    /// </summary>
    void FunStopExport(List<object> pars)
    {
        if (this.data == null)
            return;
        if (this.record == null)
            return;
        // The cancel callback does the same cleanup as completion. temp_camera is null-checked
        // here because the cancel can come before the camera copy exists.
        this.record.CancelCreate(() =>
        {
            StartCoroutine(VideoInitVideosComponentAndPlay());
            if (temp_camera != null)
            {
                Destroy(temp_camera.gameObject);
                temp_camera = null;
            }

            this.record = null;
            SetState(RecordType.free);
            InitUI();
        });
    }

    /// <summary>
    /// Resets the record data, stores history and rebuilds. It runs without the b_init_ok check.
    /// </summary>
    void FunReset(List<object> pars)
    {
        if (this.data == null)
            return;
        data.Reset();
        AddHistorys();
        InitUI();
    }

    /// <summary>
    /// Plays only the given mesh animation's own range, from its start index to its end index, and
    /// selects it on every step.
    /// </summary>
    void FunYunLanAni(List<object> pars)
    {
        if (!b_init_ok)
            return;
        if (pars == null || pars.Count != 1)
            return;

        VideoRecord.RecordDataAniSingeMesh target = pars[0] as VideoRecord.RecordDataAniSingeMesh;
        if (target == null)
            return;


        // Entering playing hides the return button. The coroutine's natural end sets free again.
        SetState(RecordType.playing);

        int start_framerate = target.start_framerate_index;
        int all_frmearte = target.end_framerate_index;

        coroutine_play = StartCoroutine(IEFunClickPlayYuanLan(start_framerate, all_frmearte, () =>
        {
            target.Choose();
        }));
    }


    /// <summary>
    /// Every state change rebuilds all panels, so each panel's Init sees the new state straight
    /// away.
    /// </summary>
    void SetState(RecordType t)
    {
        state = t;
        InitUI();
    }

    /// <summary>
    /// Paired with Exit: sets the global animation flag and adds the gl component.
    /// </summary>
    void Enter()
    {
        FCLComm.IsAnimation = true;
        AddGL();
    }

    void AddGL()
    {
        if (con == null || con.curent_control == null)
            return;

        // Attached to the manager's transform, so RemoveGL must destroy it explicitly on Exit.
        gl = ZalreRen.UITools.AddMissingComponent<VideoRecordGL>(con.transform);
    }

    /// <summary>
    /// Undoes Enter and sends the editor back to normal editing. data must be non-null here, since
    /// it is dereferenced directly.
    /// </summary>
    void Exit()
    {
        FCLComm.IsAnimation = false;
        // Restores the animated objects and the played videos through the record data before the
        // overlay is removed.
        data.DoBackAni();
        data.DoBackPlayVideos();

        RemoveGL();

        // A normalized rect of (0,0,1,1) sets the camera to the full viewport again.
        con.FunRecordActionUpdatCameraRect(new Rect(0, 0, 1, 1));
        con.SetEditorEditorType(EditorEditorType.e_editor);
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame. The gl field keeps its reference.
    /// </summary>
    void RemoveGL()
    {
        if (gl == null)
            return;
        Destroy(gl);
    }

    /// <summary>
    /// Collects the record's video nodes into a new list through the ref parameter and calls Stop
    /// on them.
    /// </summary>
    void VideoStop()
    {
        if (this.data == null)
            return;

        List<VideoRecord.RecordDataVideoSinge> videos = new();
        this.data.FindRecordDataVideoSinges(ref videos);

        if (videos.Count != 0)
        {
            for (int i = 0; i < videos.Count; i++)
            {
                if (videos[i] != null || !videos[i].CheckCanPlay())
                {
                    videos[i].Stop();
                }
            }
        }

    }

    /// <summary>
    /// Initialises video components one at a time: each InitVideosComponent is yielded, so the next
    /// one starts only after the previous one has finished.
    /// </summary>
    IEnumerator VideoInitVideosComponentAndPlay()
    {
        if (this.data == null)
        {
            yield break;
        }

        List<VideoRecord.RecordDataVideoSinge> videos = new();
        this.data.FindRecordDataVideoSinges(ref videos);

        if (videos.Count != 0)
        {
            for (int i = 0; i < videos.Count; i++)
            {
                if (videos[i] != null || !videos[i].CheckCanPlay())
                {
                    yield return videos[i].InitVideosComponent();
                }
            }
        }
    }

    /// <summary>
    /// Stores a history entry through the current control. It does nothing when the manager or
    /// control is missing.
    /// </summary>
    void AddHistorys()
    {
        if (con == null || con.curent_control == null)
            return;
        con.curent_control.RecordDataAddHistorys(this.data);
    }

    /// <summary>
    /// Stops coroutines, shows shot_screening, then one frame later asks the current control for
    /// replacement data through RecordDataCheXiao.
    /// </summary>
    void CheXiao()
    {
        if (!b_init_ok)
            return;
        if (con == null || con.curent_control == null)
            return;
        b_init_ok = false;
        // Stopping everything first ends any preview and video initialisation that still refers to
        // the data about to be replaced.
        StopAllCoroutines();
        SetState(RecordType.shot_screening);

        StartCoroutine(Wiat(() =>
        {
            con.curent_control.RecordDataCheXiao((newdata) =>
            {
                b_init_ok = true;
                // When newdata is null the current data stays. The state still goes back to free.
                if (newdata != null)
                {
                    data = newdata;
                    StartCoroutine(VideoInitVideosComponentAndPlay());
                    data.DoObjectAnimation();

                }
                SetState(RecordType.free);
            });
        }));
    }
    /// <summary>
    /// Same flow as CheXiao, asking the current control through RecordDataHuanYuan instead.
    /// </summary>
    void HuanYuan()
    {
        if (!b_init_ok)
            return;
        if (con == null || con.curent_control == null)
            return;
        b_init_ok = false;
        StopAllCoroutines();
        SetState(RecordType.shot_screening);

        StartCoroutine(Wiat(() =>
        {
            con.curent_control.RecordDataHuanYuan((newdata) =>
            {
                b_init_ok = true;
                if (newdata != null)
                {
                    data = newdata;
                    StartCoroutine(VideoInitVideosComponentAndPlay());
                    data.DoObjectAnimation();
                }

                SetState(RecordType.free);
            });
        }));
    }

    /// <summary>
    /// Runs the action on the next frame. Yielding null resumes after one Update.
    /// </summary>
    IEnumerator Wiat(Action action)
    {
        yield return null;
        action?.Invoke();
    }
}
