/*
 * Coordinates one editing scene: it owns a 2D, a 3D and a walk-through ("MY") view controller,
 * keeps exactly one of them as `curent_control`, and forwards input, tool commands and UI
 * visibility queries to it. Setup runs `Init` (controllers, GL, labels, history, then event
 * wiring), then a synchronous `Refresh` or chained `RefreshIE` that rebuilds meshes and models
 * before the shared `OnRefresh` pass. `viewtype`, `state` and `editor_editor_type` are the shared
 * mode fields, and each setter fires `ActionNotifyUpdateUI` so the UI layer can re-query the
 * `CheckShowUI_*` methods. View changes go through `InitView`, then `ApplyView`, which sets
 * `state` to animation until the controller's transition completes. Saving serialises scene data,
 * builds a component record in `GetCom`, writes JSON and a thumbnail, and may upload it. The
 * nested `CutScene` tweens one camera between an outer manager and a nested manager that focuses
 * on a single target.
 */
using AISearch;
using ClientFrame;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static AISearch.AISearchCtrlBase;
using static AISearch.AISearchProductBase;
using static HouseLightManager;
using static UnityEngine.UI.GridLayoutGroup;

/// <summary>
/// Scene manager built on `EditorCamera`; `camera23D`, used throughout, comes from that base.
/// Subclasses supply mesh, model, history and save behaviour through the empty virtual hooks below.
/// </summary>
public class EditorControlMng : EditorCamera, IAIScene
{
    // 视觉部分数据
    private const float min_fov = 30f;
    /// <summary>
    /// FOV limits in degrees; every setter clamps into [30, 120], and the normalised "BL" value
    /// maps this 90-degree span onto 0..1.
    /// </summary>
    private const float max_fov = 120f;
    /// <summary>
    /// Kept even while `camera23D` is orthographic; the setters only push it to the camera when the
    /// camera is in perspective mode.
    /// </summary>
    protected float fieldOfView = 60f;

    /// <summary>
    /// Changed by `SetViewType` and `ApplyDataSaveViewCameraInfo`; `InitView` reads it to choose
    /// `curent_control`, and `CheckLook` reads it to pick the effect loop code.
    /// </summary>
    public EditorViewType viewtype { get; protected set; } = EditorViewType.e_2d;

    /// <summary>
    /// Starts true and is set true again by `_SaveScheme` once the thumbnail has been written.
    /// </summary>
    public bool b_data_saveed { get; protected set; } = true;

    /// <summary>
    /// UI-facing callbacks, raised through the protected `CallAction*` wrappers so that a null
    /// subscriber is skipped; `OnDestroyDo` nulls most of them.
    /// </summary>
    public Action ActionResetEventUI;
    public Action ActionNotifyCheckLoopShowOutWall;
    public Action<bool, float, Vector3> ActionNotifyUpdateObserveUI;
    public Action ActionNotifyUpdateUI;
    /// <summary>
    /// Raised by `CutScene` with the manager that should take over, first the nested manager on
    /// entry and then the outer one on exit.
    /// </summary>
    public Action<EditorControlMng> ActionAddCurrentUsed;
    public Action<EditorControlMng> ActionSwitchControl;
    /// <summary>
    /// Generic UI request channel: the action type selects the UI operation and the list holds its
    /// arguments.
    /// </summary>
    public Action<EditorActionUIType, List<object>> ActionCallUI;

    public float GetFOV()
    {
        return fieldOfView;
    }
    /// <summary>
    /// Clamps first, then normalises. For example, 75 gives (75-30)/90 = 0.5, 10 is clamped to 30
    /// and gives 0, and 200 is clamped to 120 and gives 1.
    /// </summary>
    public float GetFOVBLByFOV(float fov)
    {
        if (fov < min_fov)
        {
            fov = min_fov;
        }
        if (fov > max_fov)
        {
            fov = max_fov;
        }
        float f_max = max_fov - min_fov;
        // With the current constants the span is always 90, so this guard only matters if the
        // limits are made equal.
        if (f_max == 0)
        {
            return 1;
        }
        return (fov - min_fov) / f_max;
    }
    public float GetFOVBL()
    {
        return GetFOVBLByFOV(fieldOfView);
    }
    /// <summary>
    /// Inverse of `GetFOVBLByFOV`: `bl` is clamped to [0,1] and mapped linearly, so 0.5 gives 30 +
    /// 0.5*90 = 75 degrees.
    /// </summary>
    public void SetFOVByBL(float bl)
    {
        if (bl < 0)
        {
            bl = 0;
        }
        if (bl > 1)
        {
            bl = 1;
        }
        float f_max = max_fov - min_fov;
        fieldOfView = min_fov + bl * f_max;
        // An orthographic camera ignores field of view, so only the stored value changes in that
        // case.
        if (!camera23D.orthographic) 
        {
            camera23D.fieldOfView = fieldOfView;
        }
    }
    /// <summary>
    /// Same clamping as the ratio path: 25 becomes 30 and 130 becomes 120 before being stored.
    /// </summary>
    public void SetFOV(float fov)
    {
        if (fov < min_fov)
        {
            fov = min_fov;
        }
        if (fov > max_fov)
        {
            fov = max_fov;
        }
        fieldOfView = fov;
        if (!camera23D.orthographic)
        {
            camera23D.fieldOfView = fieldOfView;
        }
    }
    // 视觉部分数据

    public void FunRecordActionUpdatCameraRect(Rect rect)
    {
        // Sets the camera viewport rectangle in normalised screen coordinates; nothing happens
        // before `camera23D` exists.
        if (camera23D == null)
        {
            return;
        }
        camera23D.rect = rect;
    }
    /// <summary>
    /// Returned as-is by `GetLiuLanIconInfo`.
    /// </summary>
    protected BelraDor.ResWebSchemeInfo liulan_icon_info;
    /// <summary>
    /// `CheckShowUI_ShowView` returns false while this is null.
    /// </summary>
    private ShowViewData view_data;
    /// <summary>
    /// Default house extent in metres, used for both the height and the orthographic size of the
    /// fallback top-down camera in `CheckSceneData`.
    /// </summary>
    protected const float default_house_size_m = 10f;
    /// <summary>
    /// Set false on right-button down and true on any right drag; on release it separates a plain
    /// right click (which cancels) from a right drag.
    /// </summary>
    private bool b_mouse_right_drag;
    /// <summary>
    /// Re-entry guard for screenshots: set when a 2K/4K capture starts and cleared only in its
    /// completion callback.
    /// </summary>
    private bool b_temp_shorstate;
    /// <summary>
    /// Lazily created search helpers (see `AIState`/`AIProduct`); they stay null for manager
    /// subclasses that the factories do not recognise.
    /// </summary>
    private AISearchCtrlBase state_ai;
    private AISearchProductBase product_ai;

    /// <summary>
    /// The `CallAction*` wrappers let the controllers' forwarded callbacks and subclasses raise the
    /// public actions without null checks of their own.
    /// </summary>
    protected void CallActionResetEventUI()
    {
        ActionResetEventUI?.Invoke();
    }
    protected void CallActionNotifyCheckLoopShowOutWall()
    {
        ActionNotifyCheckLoopShowOutWall?.Invoke();
    }
    protected void CallActionNotifyUpdateObserveUI(bool b, float f, Vector3 v)
    {
        ActionNotifyUpdateObserveUI?.Invoke(b, f, v);
    }
    protected void CallActionNotifyUpdateUI()
    {
        ActionNotifyUpdateUI?.Invoke();
    }
    protected void CallActionAddCurrentUsed()
    {
        ActionAddCurrentUsed?.Invoke(this);
    }
    protected void CallActionSwitchControl(EditorControlMng target)
    {
        ActionSwitchControl?.Invoke(target);
    }

    protected void CallActionCallUI(EditorActionUIType t, List<object> pars)
    {
        ActionCallUI?.Invoke(t, pars);
    }

    /// <summary>
    /// Hides the outgoing manager before showing the incoming one; either argument may be null, and
    /// that side is then skipped.
    /// </summary>
    protected static void SwitchShowMng(EditorControlMng show_c, EditorControlMng hide_c)
    {
        hide_c?.ShowHideTargetMng(false);
        show_c?.ShowHideTargetMng(true);
    }

    /// <summary>
    /// Scheme component this manager edits; `IAIGetMaterialID` reports its id.
    /// </summary>
    public BelraDor.BasicComponent com { get; protected set; }

    /// <summary>
    /// Base reports `EditorType.none`; subclasses override it to identify their editor kind.
    /// </summary>
    public virtual EditorType type
    {
        get { return EditorType.none; }
    }
    /// <summary>
    /// Editing mode (editor, browse `e_liulan`, render, record, `e_ditu`); many `CheckShowUI_*`
    /// queries gate on it.
    /// </summary>
    public EditorEditorType editor_editor_type { get; protected set; }
    /// <summary>
    /// Lifecycle state (load, free, animation, save, save_mask, screenshot, chutu); view
    /// transitions and screenshots set it and restore `free` when they finish.
    /// </summary>
    public EditorState state { get; protected set; }
    public EditorModelType m_type { get; protected set; }
    public EditorWhereInType intype { get; protected set; }
    public bool b_active { get; protected set; }
    /// <summary>
    /// Whether closing the editor should prompt to save; the base answers false.
    /// </summary>
    public virtual bool b_noti_save_onclose
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// The three view controllers, created by subclass `InitControls`; any of them may be null, and
    /// most call sites use `?.` for that reason.
    /// </summary>
    public EditorControl2D contrl2d { get; protected set; }
    public EditorControl3D contrl3d { get; protected set; }
    public EditorControlMY contrlmy { get; protected set; }
    /// <summary>
    /// Always one of the three controllers or null; it is reassigned only by `InitView`, and input
    /// and UI queries are routed to it.
    /// </summary>
    public EditorControl curent_control { get; protected set; }
    public EditorGLMng gl { get; protected set; }
    public EditorLabelMng label { get; protected set; }
    /// <summary>
    /// `light_mng` is also a guard: the sun-angle actions, and the FOV slider read, do nothing
    /// while it is null.
    /// </summary>
    [SerializeField]
    public HouseLightManager light_mng { get; protected set; }
    /// <summary>
    /// Light lists filled by subclass `InitLightData`; `FindModelLights` hands out these same list
    /// instances.
    /// </summary>
    protected List<LightData> lightdata_spot = new List<LightData>();
    protected List<LightData> lightdata_cengbandeng = new List<LightData>();
    protected List<LightData> lightdata_other = new List<LightData>();
    protected List<LightEffectBase> lighteffect = new List<LightEffectBase>();

    /// <summary>
    /// Effect profile passed to `RP_Effect.EffectMng`; it is removed from that manager in
    /// `OnDestroyDo`.
    /// </summary>
    public RP_Effect.EffectData effectdata { get; protected set; }

    /// <summary>
    /// Outer manager when this one is nested, as for a `CutScene` target.
    /// </summary>
    public EditorControlMng parent_node { get; protected set; }
    public Transform label_parent { get; protected set; }
    /// <summary>
    /// Bounds of the edited target in metres; `CutScene.InitNewChangePos` frames the camera on
    /// `target_center_m`.
    /// </summary>
    public Vector3 target_center_m { get; protected set; }
    public Vector3 target_size_m { get; protected set; }
    public float other_h_m { get; protected set; }
    /// <summary>
    /// Camera directions; `CutScene` uses `camera_2d_forward` and `camera_2d_up` to place and
    /// orient the exit pose.
    /// </summary>
    public Vector3 camera_3d_forward { get; protected set; }
    public Vector3 camera_2d_forward { get; protected set; }
    public Vector3 camera_2d_up { get; protected set; }
    /// <summary>
    /// Latest camera info reported by the current controller through `ActionNotifyCameraInfo`, or
    /// copied from it in `InitView`.
    /// </summary>
    public ModelClass.CameraInfo camera_info { get; protected set; }

    /// <summary>
    /// Normalises scene data in place. A null input becomes a fresh `SceneData` whose house, if
    /// absent, gets the configured storey height; a missing camera info becomes a 2D top-down
    /// default (view type 2) placed 10 m above the origin, looking down, with orthographic size 10.
    /// </summary>
    private static void CheckSceneData(ref ModelClass.SceneData data)
    {
        // The house default is applied only when the whole object was null; an existing
        // `SceneData` with a null house keeps it.
        if (data == null)
        {
            data = new ModelClass.SceneData();
            if (data.house == null)
            {
                data.house = new ServerData.SOneLayerHouse();
                data.house.height = ConfigDataManger.Instance.systemConfig.sceneConfig.storeyHeight;
            }
        }
        if (data.camerainfo == null)
        {
            data.camerainfo = new ModelClass.CameraInfo();
            data.camerainfo.view_type = 2;
            data.camerainfo.orthographicSize = default_house_size_m;
            data.camerainfo.camera_pos = new Data.Common.FPoint3(Vector3.up * default_house_size_m);
            data.camerainfo.camera_dir = new Data.Common.FPoint3(Vector3.down);
        }
    }

    /// <summary>
    /// Creates a `HouseEditorControlMng` on `obj_camera` for an empty scene and brings it up. It
    /// adds the component, sets data, runs `Init`, restores the default camera, hands the manager
    /// to `callback`, then loads asynchronously and applies the view before announcing it as the
    /// used manager.
    /// </summary>
    public static void InitScenePic(GameObject obj_camera, Light _light2d, Light _light3dmy, Transform label_parent, EditorControlMng parent, Action<HouseEditorControlMng> callback, bool b_immediately_create, bool b_immediately_view)
    {
        // `data` starts null, so `CheckSceneData` always builds the default scene here and
        // `camerainfo` is always the default 2D top-down one.
        ModelClass.SceneData data = null;
        CheckSceneData(ref data);
        ModelClass.CameraInfo camerainfo = null;
        if (data != null)
        {
            camerainfo = data.camerainfo;
        }
        // The manager is added as a component, so its lifecycle hooks (`OnAwakeDo` registration
        // with `AIMng`) run on this object.
        HouseEditorControlMng control = obj_camera.AddComponent<HouseEditorControlMng>();
        control.SetData(_light2d, _light3dmy, label_parent, parent, data, null, EditorEditorType.e_editor, null);
        control.Init();
        // `ApplyDataSaveViewCameraInfo` already calls `InitView`, so the following `ApplyView`
        // finds the same controller as both old and new and takes the same-view branch.
        if (camerainfo != null)
        {
            control.ApplyDataSaveViewCameraInfo(camerainfo);
            control.ApplyView(null, true);
        }
        // Runs before the asynchronous refresh, so handlers the caller attaches here are in place
        // when the later UI notifications fire.
        callback?.Invoke(control);
        // Load state hides most UI groups (see the `CheckShowUI_*` queries) until the refresh
        // completion sets `free`.
        control.SetEditorState(EditorState.load);
        // Refreshes both meshes and models and shows them (`b_show` true); the view is applied
        // only after both stages complete.
        control.RefreshIE(() =>
        {
            control.SetEditorState(EditorState.free);
            control.ApplyView(() =>
            {
                control.CallActionAddCurrentUsed();
                control.CallActionNotifyUpdateUI();
            }, b_immediately_view);
        }, null, true);
    }

    public virtual void CallBackEditorOK()
    {
    }

    /// <summary>
    /// Registers with the AI manager on wake; `OnDestroyDo` unregisters, so the pair must stay
    /// balanced.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        AIMng.instance?.AddScene(this);
    }
    /// <summary>
    /// Teardown order: scene targets are destroyed first through the virtual hooks, then the
    /// controller, GL and label components, then callbacks are cleared so UI handlers stop being
    /// called, and finally the effect profile and AI registration are removed.
    /// </summary>
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        DestroyTargetMng();
        if (contrl2d != null)
        {
            Destroy(contrl2d);
            contrl2d = null;
        }
        if (contrl3d != null)
        {
            Destroy(contrl3d);
            contrl3d = null;
        }
        if (contrlmy != null)
        {
            Destroy(contrlmy);
            contrlmy = null;
        }
        if (gl != null)
        {
            Destroy(gl);
            gl = null;
        }
        if (label != null)
        {
            Destroy(label);
            label = null;
        }
        curent_control = null;
        // Clearing the public actions releases references to UI subscribers held by this
        // component.
        ActionResetEventUI = null;
        ActionNotifyCheckLoopShowOutWall = null;
        ActionNotifyUpdateObserveUI = null;
        ActionNotifyUpdateUI = null;
        ActionAddCurrentUsed = null;
        ActionCallUI = null;
        RP_Effect.EffectMng.Instance?.Remove(effectdata);
        AIMng.instance?.RemoveScene(this);
    }
    /// <summary>
    /// Per-frame work: the outer-wall check is raised every frame, then the look and effect checks
    /// run.
    /// </summary>
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
        CallActionNotifyCheckLoopShowOutWall();
        CheckLook();
    }
    protected override void OnLateUpdateDo()
    {
        base.OnLateUpdateDo();
    }
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }
    /// <summary>
    /// Runs the current controller's look check only in editor or browse mode, then ticks the
    /// effect loop with a view code (2D=2, 3D=3, MY=4) matching the codes used by
    /// `GetControlViewIndex` and `CameraInfo.view_type`.
    /// </summary>
    private void CheckLook()
    {
        if (editor_editor_type == EditorEditorType.e_editor || editor_editor_type == EditorEditorType.e_liulan)
        {
            if (curent_control != null)
            {
                curent_control.CheckLook();
            }
        }
        // The effect manager is dereferenced without `?.` here, so it must exist whenever
        // `effectdata` is set.
        if (effectdata != null)
        {
            if (viewtype == EditorViewType.e_2d)
            {
                RP_Effect.EffectMng.Instance.CheckLoop(effectdata, 2);
            }
            else if (viewtype == EditorViewType.e_3d)
            {
                RP_Effect.EffectMng.Instance.CheckLoop(effectdata, 3);
            }
            else if (viewtype == EditorViewType.e_my)
            {
                RP_Effect.EffectMng.Instance.CheckLoop(effectdata, 4);
            }
        }
        EffectChooseMng.Instance?.CheckLoop(this);
    }

    public void SetControlActive(bool b)
    {
        b_active = b;
    }
    /// <summary>
    /// Repeating the current mode is a no-op. Entering render or record mode cancels the selection
    /// in all three controllers and returns without a UI notify; the remaining modes notify the UI.
    /// </summary>
    public void SetEditorEditorType(EditorEditorType t)
    {
        if (editor_editor_type == t)
        {
            return;
        }
        editor_editor_type = t;
        // `contrl2d`, `contrl3d` and `contrlmy` are accessed directly in this branch, so all three
        // must exist before switching to render or record.
        if (editor_editor_type == EditorEditorType.e_render || editor_editor_type == EditorEditorType.e_record)
        {
            contrl2d.FunActionTopCancelChoose();
            contrl3d.FunActionTopCancelChoose();
            contrlmy.FunActionTopCancelChoose();
            return;
        }
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Only records the new view type and notifies the UI; the controller switch and camera
    /// transition happen in `ApplyView` (`FunActionChangeView` calls both).
    /// </summary>
    public virtual void SetViewType(EditorViewType t, bool b_immediately = false)
    {
        if (viewtype == t)
        {
            return;
        }
        viewtype = t;
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Identical states are ignored; every real change notifies the UI, which re-evaluates the
    /// state-gated `CheckShowUI_*` groups.
    /// </summary>
    public virtual void SetEditorState(EditorState s)
    {
        if (state == s)
        {
            return;
        }
        state = s;
        CallActionNotifyUpdateUI();
    }
    public void SetModelType(EditorModelType t)
    {
        if (m_type == t)
        {
            return;
        }
        m_type = t;
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Base defaults for subclass data queries: height 0 and null id lists.
    /// </summary>
    public virtual int GetLayerHouseHeightMM()
    {
        return 0;
    }
    public virtual List<long> GetComponentID()
    {
        return null;
    }
    public virtual List<long> GetTextureID()
    {
        return null;
    }
    /// <summary>
    /// Returns an empty string, not null, when no controller is active.
    /// </summary>
    public string GetTitleByCurrentTab()
    {
        if (curent_control == null)
        {
            return "";
        }
        return curent_control.GetTitleByCurrentTab();
    }
    public BelraDor.ResWebSchemeInfo GetLiuLanIconInfo()
    {
        return liulan_icon_info;
    }
    public ShowViewData GetShowViewData()
    {
        return view_data;
    }
    /// <summary>
    /// Base conversions return zero vectors; the list overloads below call these virtual methods,
    /// so overriding the single-point versions also changes the list results.
    /// </summary>
    public virtual Vector3 Vector2ToVector3(Vector2 wp_mm)
    {
        return Vector3.zero;
    }
    public virtual Vector2 Vector3ToVector2(Vector3 wp_mm)
    {
        return Vector2.zero;
    }
    /// <summary>
    /// Null input yields an empty list rather than null; otherwise the output keeps the input's
    /// length and order.
    /// </summary>
    public List<Vector3> Vector2ToVector3(List<Vector2> wp_mm)
    {
        List<Vector3> list = new List<Vector3>();
        if (wp_mm == null)
        {
            return list;
        }
        for (int i = 0; i < wp_mm.Count; i++)
        {
            list.Add(Vector2ToVector3(wp_mm[i]));
        }
        return list;
    }
    public List<Vector2> Vector3ToVector2(List<Vector3> wp_mm)
    {
        List<Vector2> list = new List<Vector2>();
        if (wp_mm == null)
        {
            return list;
        }
        for (int i = 0; i < wp_mm.Count; i++)
        {
            list.Add(Vector3ToVector2(wp_mm[i]));
        }
        return list;
    }
    /// <summary>
    /// Null inner lists are dropped, so the output can be shorter than the input: [a, null, b]
    /// yields two converted lists.
    /// </summary>
    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> wp_mm)
    {
        List<List<Vector3>> list = new List<List<Vector3>>();
        if (wp_mm == null)
        {
            return list;
        }
        for (int i = 0; i < wp_mm.Count; i++)
        {
            if (wp_mm[i] != null)
            {
                list.Add(Vector2ToVector3(wp_mm[i]));
            }
        }
        return list;
    }
    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> wp_mm)
    {
        List<List<Vector2>> list = new List<List<Vector2>>();
        if (wp_mm == null)
        {
            return list;
        }
        for (int i = 0; i < wp_mm.Count; i++)
        {
            if (wp_mm[i] != null)
            {
                list.Add(Vector3ToVector2(wp_mm[i]));
            }
        }
        return list;
    }
    /// <summary>
    /// Record mode is the only `editor_editor_type` this returns true for; `CheckShowUI_Record`
    /// uses the same test.
    /// </summary>
    public bool CheckIsRecord()
    {
        return editor_editor_type == EditorEditorType.e_record;
    }
    /// <summary>
    /// Undo/redo availability; the base answers false for both and subclasses with history override
    /// them.
    /// </summary>
    public virtual bool CheckCanChexiao()
    {
        return false;
    }
    public virtual bool CheckCanHuanyuan()
    {
        return false;
    }
    public bool CheckStateIsFree()
    {
        return state == EditorState.free;
    }
    public bool CheckStateIsAnimation()
    {
        return state == EditorState.animation;
    }
    public bool CheckStateIsSave()
    {
        return state == EditorState.save;
    }
    public bool CheckStateIsSaveMask()
    {
        return state == EditorState.save_mask;
    }
    public bool CheckStateIsScreenShot()
    {
        return state == EditorState.screenshot;
    }
    public virtual bool CheckCanShowLightCameraUI()
    {
        return false;
    }
    public virtual void ClearCurentLabel()
    {
    }
    public virtual void OperationHistory(bool b_changed_data = true)
    {
    }
    public virtual void ClearHistory()
    {
    }
    protected virtual void SaveUndoSheme(BelraDor.BasicComponent _basic, Config.Catalogue _curCatalogue)
    {
    }
    /// <summary>
    /// Order matters: controllers, GL and labels must exist before `InitEvent` wires callbacks into
    /// them, and `InitView` later uses `gl` and `label` without null checks.
    /// </summary>
    protected void Init()
    {
        InitControls();
        InitGL();
        InitLable();
        InitHistory();
        InitEvent();
    }
    protected virtual void InitControls()
    {
    }
    protected virtual void InitGL()
    {
    }
    protected virtual void InitLable()
    {
    }
    protected virtual void InitHistory()
    {
    }
    /// <summary>
    /// Every controller that exists receives the same forwarding handlers, so observe, UI-update,
    /// camera-info and history events from any view reach this manager; null controllers and a null
    /// label are skipped.
    /// </summary>
    protected virtual void InitEvent()
    {
        if (contrl2d != null)
        {
            contrl2d.ActionNotifyUpdateObserveUI = CallActionNotifyUpdateObserveUI;
        }
        if (contrl3d != null)
        {
            contrl3d.ActionNotifyUpdateObserveUI = CallActionNotifyUpdateObserveUI;
        }
        if (contrlmy != null)
        {
            contrlmy.ActionNotifyUpdateObserveUI = CallActionNotifyUpdateObserveUI;
        }
        if (contrl2d != null)
        {
            contrl2d.ActionNotifyUpdateUI = CallActionNotifyUpdateUI;
        }
        if (contrl3d != null)
        {
            contrl3d.ActionNotifyUpdateUI = CallActionNotifyUpdateUI;
        }
        if (contrlmy != null)
        {
            contrlmy.ActionNotifyUpdateUI = CallActionNotifyUpdateUI;
        }
        if (contrl2d != null)
        {
            contrl2d.ActionNotifyCameraInfo = FunActionNotifyCameraInfo;
        }
        if (contrl3d != null)
        {
            contrl3d.ActionNotifyCameraInfo = FunActionNotifyCameraInfo;
        }
        if (contrlmy != null)
        {
            contrlmy.ActionNotifyCameraInfo = FunActionNotifyCameraInfo;
        }
        if (contrl2d != null)
        {
            contrl2d.ActionAddHistory = FunActionAddHistory;
        }
        if (contrl3d != null)
        {
            contrl3d.ActionAddHistory = FunActionAddHistory;
        }
        if (contrlmy != null)
        {
            contrlmy.ActionAddHistory = FunActionAddHistory;
        }
        if (label != null)
        {
            label.OnActionChangeCustomData = FunLableOnActionChangeCustomData;
        }
        if (label != null)
        {
            label.OnActionChangeModel = FunLableOnActionChangeModel;
        }
    }
    /// <summary>
    /// Keeps `camera_info` in step with whichever controller last reported a camera change.
    /// </summary>
    private void FunActionNotifyCameraInfo(ModelClass.CameraInfo c)
    {
        camera_info = c;
    }
    /// <summary>
    /// Controller edits always record history with `b_changed_data` true.
    /// </summary>
    private void FunActionAddHistory()
    {
        OperationHistory(true);
    }
    /// <summary>
    /// Label callbacks for custom-data and model changes; the base ignores them.
    /// </summary>
    public virtual void FunLableOnActionChangeCustomData()
    {
    }
    public virtual void FunLableOnActionChangeModel()
    {
    }

    /// <summary>
    /// Puts the manager in load state and builds meshes and models. The immediate path refreshes
    /// synchronously and runs the callback before returning; the other path runs it after
    /// `RefreshIE` finishes. Either way the state is `free` when `ActionCallBack` runs.
    /// </summary>
    public void CreateMng(bool b_immediately, bool b_show, Action ActionCallBack, ModelClass.FCL fcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
        SetEditorState(EditorState.load);
        // `CutScene.CutSceneIn` relies on this synchronous path so that the new manager's
        // controllers are ready inside its callback.
        if (b_immediately)
        {
            Refresh(true, true, b_show, fcl, _pos, _rot, mgcs);
            SetEditorState(EditorState.free);
            ActionCallBack?.Invoke();
            return;
        }
        // Both refresh flags are passed as true, so `RefreshIE` takes its mesh-then-models chain.
        RefreshIE(() =>
        {
            SetEditorState(EditorState.free);
            ActionCallBack?.Invoke();
        }, null, b_show, true, true, fcl, _pos, _rot, mgcs);
    }
    /// <summary>
    /// Asynchronous counterpart of `Refresh`. With both flags it chains `RefreshMeshObjsIE` and
    /// then `RefreshModelObjsIE` and logs each stage's elapsed real time; with one flag it runs
    /// only that stage; with neither it runs `OnRefresh` and completes synchronously. Completion
    /// depends on the stage overrides invoking `callback_complete`; the base stages are empty and
    /// never call it.
    /// </summary>
    public void RefreshIE(Action callback_complete, Action<float> callback_progress, bool b_show, bool b_refresh_customs = true, bool b_refresh_models = true, ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
        // Models are built only after meshes report completion, so model placement can rely on
        // meshes that already exist.
        if (b_refresh_customs && b_refresh_models)
        {
            float t1 = Time.realtimeSinceStartup;
            RefreshMeshObjsIE(() =>
            {
                float t2 = Time.realtimeSinceStartup;
                RefreshModelObjsIE(() =>
                {
                    float t3 = Time.realtimeSinceStartup;
                    float mesh_time = t2 - t1;
                    float models_time = t3 - t2;
                    Debug.Log("RefreshIE=》 mesh----" + mesh_time.ToString() + "models----" + models_time.ToString());
                    OnRefresh();
                    callback_complete?.Invoke();
                }, (f) => { }, b_show, addfcl, _pos, _rot, mgcs);
            }, (f) => { }, b_show);
            return;
        }
        // Single-stage paths pass a null progress callback, so stage overrides must tolerate null
        // there.
        if (b_refresh_customs)
        {
            RefreshMeshObjsIE(() =>
            {
                OnRefresh();
                callback_complete?.Invoke();
            }, null, b_show);
            return;
        }
        if (b_refresh_models)
        {
            RefreshModelObjsIE(() =>
            {
                OnRefresh();
                callback_complete?.Invoke();
            }, null, b_show, addfcl, _pos, _rot, mgcs);
            return;
        }
        // No stages requested: the shared post-refresh pass still runs before the callback.
        OnRefresh();
        callback_complete?.Invoke();
    }
    /// <summary>
    /// Asynchronous build hooks; the base does nothing, which means the `RefreshIE` chain stops
    /// here unless a subclass invokes `callback_complete`.
    /// </summary>
    protected virtual void RefreshMeshObjsIE(Action callback_complete, Action<float> callback_progress, bool b_show)
    {
    }
    protected virtual void RefreshModelObjsIE(Action callback_complete, Action<float> callback_progress, bool b_show, ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
    }
    /// <summary>
    /// Synchronous rebuild: optional mesh pass, optional model pass, a timing log, then
    /// `OnRefresh`. Effect quality is reset here only when neither pass ran, for example
    /// `Refresh(false, false)`.
    /// </summary>
    public void Refresh(bool b_refresh_customs, bool b_refresh_models, bool b_show = true, ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
        float t1 = Time.realtimeSinceStartup;
        if (b_refresh_customs)
        {
            RefreshMeshObjs(b_show);
        }
        float t2 = Time.realtimeSinceStartup;
        if (b_refresh_models)
        {
            RefreshModelObjs(b_show, addfcl, _pos, _rot, mgcs);
        }
        float t3 = Time.realtimeSinceStartup;
        float mesh_time = t2 - t1;
        float models_time = t3 - t2;
        Debug.Log("Refresh=》 mesh----" + mesh_time.ToString() + "models----" + models_time.ToString());
        OnRefresh();
        // A full rebuild leaves effect quality to the later `ApplyView`, which sets it per view.
        if (!b_refresh_customs && !b_refresh_models)
        {
            InitEffectQuality();
        }
    }
    protected virtual void RefreshMeshObjs(bool b_show)
    {
    }
    protected virtual void RefreshModelObjs(bool b_show, ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
    }
    /// <summary>
    /// Shared post-rebuild pass. Draw objects are rebuilt first, then target bounds are recomputed
    /// before each controller refreshes its default camera info; selection state and the current
    /// label are reset after that, and visibility is applied last.
    /// </summary>
    private void OnRefresh()
    {
        RefreshDrawObjs();
        RefreshMeshTargetBounds();
        RefreshDefaultViewCameraInfo();
        CheckChooseState();
        ClearCurentLabel();
        RefreshShowObjs();
    }
    protected virtual void RefreshShowObjs()
    {
    }
    /// <summary>
    /// Fans out to every controller that exists, not only the current one.
    /// </summary>
    public void RefreshDrawObjs()
    {
        contrl2d?.RefreshDrawObjs();
        contrl3d?.RefreshDrawObjs();
        contrlmy?.RefreshDrawObjs();
    }
    protected virtual void RefreshMeshTargetBounds()
    {
    }
    /// <summary>
    /// Each controller recalculates its default camera; `CutScene` later reads
    /// `contrl2d.default_camera_info` for its transition.
    /// </summary>
    protected void RefreshDefaultViewCameraInfo()
    {
        contrl2d?.RefreshDefaultViewCameraInfo();
        contrl3d?.RefreshDefaultViewCameraInfo();
        contrlmy?.RefreshDefaultViewCameraInfo();
    }
    /// <summary>
    /// Each controller is told whether it is the current one, so only the active view keeps its
    /// selection behaviour.
    /// </summary>
    public void CheckChooseState()
    {
        contrl2d?.CheckChooseState(contrl2d == curent_control);
        contrl3d?.CheckChooseState(contrl3d == curent_control);
        contrlmy?.CheckChooseState(contrlmy == curent_control);
    }
    /// <summary>
    /// Destroys custom meshes and then other models through subclass hooks; `OnDestroyDo` calls
    /// this first.
    /// </summary>
    public void DestroyTargetMng()
    {
        DestroyCustomMeshMng();
        DestroyOtherModelMng();
    }
    protected virtual void DestroyCustomMeshMng()
    {
    }
    protected virtual void DestroyOtherModelMng()
    {
    }
    /// <summary>
    /// Dispatches to the show or hide hook; `SwitchShowMng` uses this to swap which manager's
    /// objects are visible.
    /// </summary>
    public void ShowHideTargetMng(bool b)
    {
        if (b)
        {
            ShowTargetMng();
            return;
        }
        HideTargetMng();
    }
    protected virtual void ShowTargetMng()
    {
    }
    protected virtual void HideTargetMng()
    {
    }

    /// <summary>
    /// Camera FOV commands apply only when the current controller is an `EditorControlPerspective`;
    /// otherwise they are ignored.
    /// </summary>
    public void LC_ActionCameraFOVBL(float v)
    {
        EditorControlPerspective perspective = curent_control as EditorControlPerspective;
        if (perspective != null)
        {
            perspective.SetFOVByBL(v);
        }
    }
    public void LC_ActionCameraFOV(float v)
    {
        EditorControlPerspective perspective = curent_control as EditorControlPerspective;
        if (perspective != null)
        {
            perspective.SetFOV(v);
        }
    }
    /// <summary>
    /// Fills the slider with the current controller's FOV ratio; it does nothing without a light
    /// manager, a perspective controller or a slider.
    /// </summary>
    public void LC_ActionGetCameraFOVBL(Slider slider)
    {
        if (light_mng == null)
        {
            return;
        }
        EditorControlPerspective perspective = curent_control as EditorControlPerspective;
        if (perspective != null && slider != null)
        {
            slider.value = perspective.GetFOVBL();
        }
    }
    /// <summary>
    /// Sun angle setters forward to the light manager and are ignored while it is null.
    /// </summary>
    public void LC_ActionSunHorizontalAngle(float v)
    {
        if (light_mng == null)
        {
            return;
        }
        light_mng.SetSunHorizontalAngle(v);
    }
    public void LC_ActionSunPositionAngle(float v)
    {
        if (light_mng == null)
        {
            return;
        }
        light_mng.SetSunPositionAngle(v);
    }
    /// <summary>
    /// Converts the stored sun angle into the circle slider's own value before initialising it.
    /// </summary>
    public void LC_ActionGetSunHorizontalAngle(UICircleSlider uiciclider)
    {
        if (light_mng == null)
        {
            return;
        }
        uiciclider.Init(uiciclider.GetAngelByValue(light_mng.sun_horizontal_angle));
    }
    public void LC_ActionGetSunPositionAngle(UICircleSlider uiciclider)
    {
        if (light_mng == null)
        {
            return;
        }
        uiciclider.Init(uiciclider.GetAngelByValue(light_mng.sun_position_angle));
    }

    /// <summary>
    /// Keyboard commands go to the current controller only; nothing happens when none is active.
    /// </summary>
    public void FunActionInputKey_A_or_LeftArrow()
    {
        curent_control?.FunActionInputKey_A_or_LeftArrow();
    }
    public void FunActionInputKey_D_or_RightArrow()
    {
        curent_control?.FunActionInputKey_D_or_RightArrow();
    }
    public void FunActionInputKey_W_or_UpArrow()
    {
        curent_control?.FunActionInputKey_W_or_UpArrow();
    }
    public void FunActionInputKey_S_or_DownArrow()
    {
        curent_control?.FunActionInputKey_S_or_DownArrow();
    }
    public void FunActionInputKey_Q()
    {
        curent_control?.FunActionInputKey_Q();
    }
    public void FunActionInputKey_E()
    {
        curent_control?.FunActionInputKey_E();
    }
    public void FunActionInputKey_Z()
    {
        curent_control?.FunActionInputKey_Z();
    }
    public void FunActionInputKey_C()
    {
        curent_control?.FunActionInputKey_C();
    }
    public void FunActionInputKeyDown_Space()
    {
        curent_control?.FunActionInputKeyDown_Space();
    }
    /// <summary>
    /// Touch and mouse events pass through unchanged, together with the active touch ids.
    /// </summary>
    public void FunActionTouchDown(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionTouchDown(eventData, touch_ids);
    }
    public void FunActionTouchDrag(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionTouchDrag(eventData, touch_ids);
    }
    public void FunActionTouchUp(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionTouchUp(eventData, touch_ids);
    }
    public void FunActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionMouseLeftDown(eventData, touch_ids);
    }
    public void FunActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionMouseLeftDrag(eventData, touch_ids);
    }
    public void FunActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionMouseLeftUp(eventData, touch_ids);
    }
    public void FunActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionMouseCenterDown(eventData, touch_ids);
    }
    public void FunActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionMouseCenterDrag(eventData, touch_ids);
    }
    public void FunActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
        curent_control?.FunActionMouseCenterUp(eventData, touch_ids);
    }
    /// <summary>
    /// Start of a possible right click: the drag flag is cleared so the release can tell a click
    /// from a drag.
    /// </summary>
    public void FunActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        b_mouse_right_drag = false;
        curent_control?.FunActionMouseRightDown(eventData, touch_ids);
    }
    /// <summary>
    /// Any drag event, even one frame, turns the release into a drag release.
    /// </summary>
    public void FunActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        b_mouse_right_drag = true;
        curent_control?.FunActionMouseRightDrag(eventData, touch_ids);
    }
    /// <summary>
    /// A right press and release with no drag in between sends `e_cancel` to the current controller
    /// before the up event is forwarded.
    /// </summary>
    public void FunActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (!b_mouse_right_drag)
        {
            FunActionChangeData(EditorActionType.e_cancel, null);
        }
        curent_control?.FunActionMouseRightUp(eventData, touch_ids);
    }
    /// <summary>
    /// Wheel and click events are forwarded to the current controller.
    /// </summary>
    public void FunActionScroll(PointerEventData eventData)
    {
        curent_control?.FunActionScroll(eventData);
    }
    public void FunActionClick()
    {
        curent_control?.FunActionClick();
    }
    /// <summary>
    /// Central entry for editing actions; `FunActionMouseRightUp` also uses it to send `e_cancel`.
    /// </summary>
    public void FunActionChangeData(EditorActionType t, List<object> pars)
    {
        curent_control?.FunActionChangeData(t, pars);
    }
    public virtual void FunActionCmd_CheXiao()
    {
    }
    public virtual void FunActionCmd_HuanYuan()
    {
    }
    /// <summary>
    /// Asks the platform SDK for a save path with extension "jpg" and stops on a null or empty
    /// result. The capture size comes from the screenshot quality setting: K2 uses 2K, K4 uses 4K
    /// except in AR, which falls back to 2K, and any other setting or a missing quality manager
    /// takes no screenshot.
    /// </summary>
    public void FunActionCmd_JieTu()
    {
        Debug.Log("editor || windowsPlayer model");
        // The chosen path is stored on `NativeManager.windowsSavePath`, where the capture code can
        // read it.
        NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {
            return;
        }
        if (QualityManage.Instance != null)
        {
            switch (QualityManage.Instance.currentScreenshotsQuality)
            {
                case ScreenshotsQuality.K2:
                    ScreenShot2K();
                    break;
                case ScreenshotsQuality.K4:
                    if (ARManager.Instance.isAR)
                    {
                        ScreenShot2K();
                    }
                    else
                    {
                        ScreenShot4K();
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Refuses to start while a capture is in progress. Screenshot state hides most UI groups for
    /// the capture; the completion callback restores `free` and releases the guard.
    /// </summary>
    private void ScreenShot2K()
    {
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        SetEditorState(EditorState.screenshot);
        ShotScreen.ShotScreen2KSave(this, camera23D, () =>
        {
            SetEditorState(EditorState.free);
            b_temp_shorstate = false;
        });
    }
    private void ScreenShot4K()
    {
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        SetEditorState(EditorState.screenshot);
        ShotScreen.ShotScreen4KSave(this, camera23D, () =>
        {
            SetEditorState(EditorState.free);
            b_temp_shorstate = false;
        });
    }
    /// <summary>
    /// Delegates to `ShotScreen` with caller-supplied before and after actions, which run around
    /// the capture, and returns the texture through `callback`.
    /// </summary>
    public void ChutuScreenShot(Camera camera23D, Action UICaptureScreenBefore, Action UICaptureScreenAfter, Action<Texture2D> callback)
    {
        ShotScreen.ShotScreen2KChuTu(this, camera23D, UICaptureScreenBefore, UICaptureScreenAfter, callback);
    }
    /// <summary>
    /// Records the view type and then applies it; `ApplyView` picks the matching controller and
    /// animates the camera.
    /// </summary>
    public virtual void FunActionChangeView(EditorViewType v)
    {
        SetViewType(v, false);
        ApplyView(null, false);
    }
    public void FunActionClickModelType(EditorModelType t)
    {
        SetModelType(t);
    }
    /// <summary>
    /// Enters save-mask state, in which `CheckShowUI_Top`, `CheckShowUI_Right` and
    /// `CheckShowUI_SaveMask` report true; `FunActionClickCloseMask` returns to `free`.
    /// </summary>
    public void FunActionClickOpenSaveMask()
    {
        SetEditorState(EditorState.save_mask);
    }
    public void FunActionClickTabType(EditorTabType t)
    {
        curent_control?.SetTabType(t);
    }
    public void FunActionClickTabTypeOther(EditorTabType t)
    {
        curent_control?.SetTabTypeOther(t);
    }
    /// <summary>
    /// Box-select completion, tab selection and submit are all handled by the current controller.
    /// </summary>
    public void FunActionKuangXuanFinish()
    {
        curent_control?.FunActionKuangXuanFinish();
    }
    public void FunActionSubmit(bool v)
    {
        curent_control?.FunActionSubmit(v);
    }
    /// <summary>
    /// Save, save-as, quote and output commands are subclass hooks; the base does nothing.
    /// </summary>
    public virtual void FunActionClickSave(Action callback = null)
    {
    }
    public virtual void FunActionClickSaveAs()
    {
    }
    public virtual void FunActionClickBaoJia()
    {
    }
    public virtual void FunActionClickChuTu()
    {
    }
    public void FunActionClickCloseMask()
    {
        SetEditorState(EditorState.free);
    }

    /// <summary>
    /// Save entry that chooses a path from `fclConfig.mode`. Mode -1 (local, as set by `GetCom` for
    /// new schemes) overwrites directly; mode 1 owned by this user asks for confirmation first; a
    /// null config, mode 0, mode 1 not owned, or any other mode goes through the save-as dialog and
    /// creates a new scheme.
    /// </summary>
    protected static void SaveScheme<T>(EditorControlMng control, BelraDor.BasicComponent fclConfig, T data, List<long> dependency, int width, int height, int depth, Config.Catalogue _currCatalogue, Action<BelraDor.BasicComponent> callback, Action<long, long> ChangeIDCallBack, Action<BelraDor.BasicComponent, Config.Catalogue, Action<Config.Catalogue, BelraDor.ProjectInfo>> ActionSaveAs)
    {
        if (fclConfig != null && fclConfig.mode != 0)
        {
            if (fclConfig.mode == -1)
            {
                _SaveScheme(control, fclConfig, null, _currCatalogue, data, dependency, width, height, depth, callback, ChangeIDCallBack);
                return;
            }
            // The confirmation uses multilingual text id "79"; declining hands back the unchanged
            // `fclConfig`.
            if (fclConfig.mode == 1 && fclConfig.owner)
            {
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("79"), (isOK) =>
                    {
                        if (isOK)
                        {
                            _SaveScheme(control, fclConfig, null, _currCatalogue, data, dependency, width, height, depth, callback, ChangeIDCallBack);
                            return;
                        }
                        callback?.Invoke(fclConfig);
                    }, null, false);
                });
                return;
            }
        }
        // Save-as dialog: a null project info means it was cancelled and the callback gets null;
        // otherwise a new scheme is saved with no existing config, in the catalogue the dialog
        // returned.
        ActionSaveAs?.Invoke(null, _currCatalogue, (ca, pinfo) =>
        {
            if (pinfo == null)
            {
                callback?.Invoke(null);
                return;
            }
            _SaveScheme(control, null, pinfo, ca, data, dependency, width, height, depth, callback, ChangeIDCallBack);
        });
    }
    /// <summary>
    /// Always asks through the save-as dialog. Unlike `SaveScheme`, cancelling returns the original
    /// `fclConfig` rather than null.
    /// </summary>
    protected static void SaveAsScheme<T>(EditorControlMng control, BelraDor.BasicComponent fclConfig, T data, List<long> dependency, int width, int height, int depth, Config.Catalogue _currCatalogue, Action<BelraDor.BasicComponent> callback, Action<long, long> ChangeIDCallBack, Action<BelraDor.BasicComponent, Config.Catalogue, Action<Config.Catalogue, BelraDor.ProjectInfo>> ActionSaveAs)
    {
        ActionSaveAs?.Invoke(null, _currCatalogue, (ca, pinfo) =>
        {
            if (pinfo != null)
            {
                _SaveScheme(control, null, pinfo, ca, data, dependency, width, height, depth, callback, ChangeIDCallBack);
                return;
            }
            callback?.Invoke(fclConfig);
        });
    }
    /// <summary>
    /// Common save path. It serialises `data`, builds the component record, registers it locally,
    /// writes the JSON, captures a 512 thumbnail, and then either finishes locally in guide mode or
    /// asks whether to upload. Every successful branch calls `callback`, records undo and shows
    /// hint "9".
    /// </summary>
    private static void _SaveScheme<T>(EditorControlMng control, BelraDor.BasicComponent _fclConfig, BelraDor.ProjectInfo clientInfo, Config.Catalogue _currCatalogue, T data, List<long> dependency, int width, int height, int depth, Action<BelraDor.BasicComponent> callback, Action<long, long> ChangeIDCallBack)
    {
        // Serialised before anything else, so the JSON written below reflects `data` at the moment
        // of the call.
        string json = ZalreRen.JsonHelper.ConvertJson(data);
        BelraDor.BasicComponent CAC = GetCom(_fclConfig, clientInfo, _currCatalogue, dependency, width, height, depth);
        if (CAC == null)
        {
            callback?.Invoke(_fclConfig);
            return;
        }
        // The new record becomes the current component and is added to local storage before any
        // file is written.
        ConfigDataManger.Instance.curBC = CAC;
        ConfigDataManger.Instance.AddLocalComponent(CAC, true);
        // Uses the same "Component/{id}_Path.json" name that `GetCom` put in `storage_path`, so
        // the record and the file agree.
        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath("Component/" + CAC.id.ToString() + "_Path.json"), json);
        // The before and after calls bracket the thumbnail capture and run on the current
        // controller only.
        control.TakeCameraOnSaveBefore();
        ShotScreen.CameraScreenShotThumbnail(control.camera23D, (texture) =>
        {
            byte[] bytes = texture.EncodeToPNG();
            CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(CAC, true)), bytes);
            control.TakeCameraOnSaveAfter();
            // Marked saved once the local files exist, whether or not the upload below is chosen.
            control.b_data_saveed = true;
            // While the guide is active the upload prompt is skipped and the save stays local.
            if (ZalreRen.SingletonMono<GuideManager>.Instance != null && ZalreRen.SingletonMono<GuideManager>.Instance.IsGuide)
            {
                callback?.Invoke(CAC);
                control.SaveUndoSheme(CAC, _currCatalogue);
                UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                {
                    obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f);
                });
                return;
            }
            // Upload confirmation uses text id "81"; declining still completes a local save.
            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {
                obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"), (isOK) =>
                {
                    if (isOK)
                    {
                        // The id-change callback is installed only for the duration of the upload
                        // and cleared in its completion.
                        ConfigDataManger.Instance.ChangeIDCallBack = ChangeIDCallBack;
                        ExUploadManager.instance.UpdataComponent(CAC, (isOK1, updateInfo) =>
                        {
                            if (isOK1)
                            {
                                // On success the server's returned record replaces the local one,
                                // so the callback and undo entry see the updated component.
                                CAC = updateInfo;
                            }
                            callback?.Invoke(CAC);
                            Debug.Log("fclConfig=" + CAC.id.ToString());
                            control.SaveUndoSheme(CAC, _currCatalogue);
                            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                            {
                                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f);
                            });
                            ConfigDataManger.Instance.ChangeIDCallBack = null;
                        });
                        return;
                    }
                    callback?.Invoke(CAC);
                    control.SaveUndoSheme(CAC, _currCatalogue);
                    UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                    {
                        obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f);
                    });
                }, null, false);
            });
        }, 512);
    }
    /// <summary>
    /// Builds the component record for a save. An existing config keeps its id, add time, catalogue
    /// and name; a new scheme uses the current timestamp as add time and its negation as the id.
    /// For example, a timestamp of 123456 gives id -123456, thumbnail
    /// "Component/-123456_Thumbnail.png" and storage "Component/-123456_Path.json".
    /// </summary>
    private static BelraDor.BasicComponent GetCom(BelraDor.BasicComponent _fclConfig, BelraDor.ProjectInfo clientInfo, Config.Catalogue _currCatalogue, List<long> dependency, int width, int height, int depth)
    {
        long add_time;
        long id = 0;
        // `now` is used for `update_time` on every save and, for new schemes, also as the source
        // of the id.
        long now = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
        long cid = 0;
        string name = "";
        if (_fclConfig != null)
        {
            add_time = _fclConfig.add_time;
            id = _fclConfig.id;
            cid = _fclConfig.cid;
            name = _fclConfig.name;
        }
        else
        {
            // New schemes take the catalogue from `_currCatalogue` and the name from the project
            // info, and keep 0 or "" when those are null.
            add_time = now;
            id = -now;
            if (_currCatalogue != null)
            {
                cid = _currCatalogue.id;
            }
            if (clientInfo != null)
            {
                name = clientInfo.projectName;
            }
        }
        BelraDor.BasicComponent basic = new BelraDor.BasicComponent();
        basic.dependency = dependency;
        basic.id = id;
        basic.name = name;
        basic.update_time = now;
        basic.add_time = add_time;
        // Both paths are derived from the id, so renumbering a component changes where its files
        // are expected.
        basic.thumbnail = "Component/" + id.ToString() + "_Thumbnail.png";
        basic.storage_path = "Component/" + id.ToString() + "_Path.json";
        basic.cid = cid;
        // An existing mode is carried over; mode 1 is also flagged as needing upload.
        if (_fclConfig != null)
        {
            basic.mode = _fclConfig.mode;
            if (basic.mode == 1)
            {
                basic.isNeedUp = true;
            }
            basic.packet_id = _fclConfig.packet_id;
        }
        else
        {
            // New schemes start as local (-1), so the next `SaveScheme` on this record overwrites
            // it directly with no dialog.
            basic.mode = -1;
        }
        // Customer and delivery details come from the save-as project info; `clientInfo.customer`
        // is accessed without a null check.
        if (clientInfo != null)
        {
            basic.phone = clientInfo.customer.phone;
            basic.address = clientInfo.customer.address;
            basic.install_date = clientInfo.deliveryTime;
            basic.customer_id = clientInfo.customer.id;
            basic.customer_name = clientInfo.customer.name;
            basic.remark = clientInfo.remark;
        }
        // For an existing scheme, its stored customer fields and remark override any from
        // clientInfo.
        if (_fclConfig != null)
        {
            basic.remark = _fclConfig.remark;
            basic.customer_name = _fclConfig.customer_name;
            basic.customer_id = _fclConfig.customer_id;
            basic.phone = _fclConfig.phone;
            basic.address = _fclConfig.address;
            basic.install_date = _fclConfig.install_date;
        }
        // Every saved record is marked as owned by this user and carries the given dimensions.
        basic.owner = true;
        basic.width = width;
        basic.height = height;
        basic.depth = depth;
        return basic;
    }
    /// <summary>
    /// Thumbnail preparation and restoration are delegated to the current controller and skipped
    /// when there is none.
    /// </summary>
    public void TakeCameraOnSaveBefore()
    {
        if (curent_control == null)
        {
            return;
        }
        curent_control.TakeCameraOnSaveBefore();
    }
    public void TakeCameraOnSaveAfter()
    {
        if (curent_control == null)
        {
            return;
        }
        curent_control.TakeCameraOnSaveAfter();
    }

    /// <summary>
    /// Walk-through commands apply only when the current controller is `EditorControlMY`; in other
    /// views they are ignored.
    /// </summary>
    public void FunActionRetrurnMY(Action<EditorViewType> action)
    {
        EditorControlMY my = curent_control as EditorControlMY;
        if (my == null)
        {
            return;
        }
        my.ReturnView(action);
    }
    public void FunActionChangeHeightMY(float f)
    {
        EditorControlMY my = curent_control as EditorControlMY;
        if (my == null)
        {
            return;
        }
        my.SetPlayerHeightByBL(f);
    }
    public void FunActionDragRockerMY(Vector2 dir)
    {
        EditorControlMY my = curent_control as EditorControlMY;
        if (my == null)
        {
            return;
        }
        my.MoveRocker(dir);
    }
    /// <summary>
    /// Closing and drawing by hand both return to the plain editor mode through
    /// `SetEditorEditorType`, which notifies the UI.
    /// </summary>
    public void FunActionClose()
    {
        SetEditorEditorType(EditorEditorType.e_editor);
    }
    public virtual void FunActionAutoImgDistinguishh(MediationHouse.MHouse mdata, Action action_bef, Action action_aft)
    {
    }
    public void FunActionDituDrawByHand()
    {
        SetEditorEditorType(EditorEditorType.e_editor);
    }
    public virtual void FunActionDituClearHouse()
    {
    }
    public void FunOnActionCloseShowMask()
    {
        SetEditorState(EditorState.free);
    }
    public virtual void FunOnChangeShowOutWall(bool b)
    {
    }
    public virtual void FunOnChangeShowOtherModels(bool b)
    {
    }
    public virtual void FunOnChangeShowDZGModel(bool b)
    {
    }
    public virtual void FunOnOnChangeShowPCModel(bool b)
    {
    }
    public virtual void FunOnChangeShowCeiling(bool b)
    {
    }
    public virtual void FunOnChangeShowYJX(bool b)
    {
    }
    public virtual void FunOnChangeShowHQB(bool b)
    {
    }

    /// <summary>
    /// The top bar is hidden in `e_ditu` mode; otherwise it shows in free and save-mask states and
    /// is hidden in load, output, screenshot, animation, save and unknown states.
    /// </summary>
    public bool CheckShowUI_Top()
    {
        if (CheckShowUI_Windown())
        {
            return false;
        }
        switch (state)
        {
            case EditorState.free:
                return true;
            case EditorState.load:
            case EditorState.chutu:
            case EditorState.screenshot:
            case EditorState.animation:
            case EditorState.save:
                return false;
            case EditorState.save_mask:
                return true;
            default:
                return false;
        }
    }
    /// <summary>
    /// Returns null when no controller is active.
    /// </summary>
    public Dictionary<EditorActionType, byte> CheckShowUI_Top_CtrlGroup()
    {
        return curent_control?.CheckShowUI_Top_CtrlGroup();
    }
    /// <summary>
    /// The left panel is hidden in `e_ditu` mode or with no controller; otherwise the controller
    /// decides.
    /// </summary>
    public bool CheckShowUI_Left()
    {
        if (CheckShowUI_Windown())
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left();
    }
    /// <summary>
    /// Unlike the content groups, the icon group stays visible in browse mode and in screenshot and
    /// save states; it is hidden only during animation, load and output.
    /// </summary>
    public bool CheckShowUI_Left_IconGroup()
    {
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_IconGroup();
    }
    /// <summary>
    /// This and the following left content, control-info, choose-info, other, sun-camera and
    /// model-light groups share one gate: hidden in browse mode and in animation, load, screenshot,
    /// save and output states, and hidden with no controller; otherwise the controller decides.
    /// </summary>
    public bool CheckShowUI_Left_ContentGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_ContentGroup();
    }
    public bool CheckShowUI_Left_DownGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_DownGroup();
    }
    public bool CheckShowUI_Left_CtrlInfoGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_CtrlInfoGroup();
    }
    public bool CheckShowUI_Left_ContentChooseInfoGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_Content_ChooseInfoGroup();
    }
    public bool CheckShowUI_Left_ContentOtherGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_Content_OtherGroup();
    }
    public bool CheckShowUI_Left_Content_SunCameraGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_Content_SunCameraGroup();
    }
    public bool CheckShowUI_Left_Content_ModelLightGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_Content_ModelLightGroup();
    }
    /// <summary>
    /// The left-down light, texture-rotate and texture-zoom groups use the same state gate but do
    /// not check browse mode, so they can appear while browsing.
    /// </summary>
    public bool CheckShowUI_Left_Down_LightGroup()
    {
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_Down_LightGroup();
    }
    public bool CheckShowUI_Left_Down_TexRotateGroup()
    {
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_Down_TexRotateGroup();
    }
    public bool CheckShowUI_Left_Down_TexZoomGroup()
    {
        if (state == EditorState.animation)
        {
            return false;
        }
        if (state == EditorState.load)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        if (state == EditorState.save)
        {
            return false;
        }
        if (state == EditorState.chutu)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Left_Down_TexZoomGroup();
    }
    /// <summary>
    /// Save-mask state always shows the right panel; in free state the controller decides, and free
    /// with no controller falls through to false.
    /// </summary>
    public bool CheckShowUI_Right()
    {
        if (CheckShowUI_Windown())
        {
            return false;
        }
        switch (state)
        {
            case EditorState.free:
                if (curent_control != null)
                {
                    return curent_control.CheckShowUI_Right();
                }
                break;
            case EditorState.load:
            case EditorState.chutu:
            case EditorState.screenshot:
            case EditorState.animation:
            case EditorState.save:
                return false;
            case EditorState.save_mask:
                return true;
        }
        return false;
    }
    /// <summary>
    /// Browse mode hides the right tab, content, catalogue-list and state-list groups; the right
    /// down, view and bottom-right groups below are not gated by browse mode.
    /// </summary>
    public bool CheckShowUI_Right_TabGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Right_TabGroup();
    }
    public bool CheckShowUI_Right_ContentGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Right_ContentGroup();
    }
    public bool CheckShowUI_Right_DownGroup()
    {
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Right_DownGroup();
    }
    public bool CheckShowUI_Right_CatalogueListGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Right_CatalogueListGroup();
    }
    public bool CheckShowUI_Right_StateListGroup()
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Right_StateListGroup();
    }
    /// <summary>
    /// The controller adds the submit types to show into `show_ts`; in browse mode the list is left
    /// unchanged. `curent_control` is accessed without a null check here.
    /// </summary>
    public void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
    {
        if (editor_editor_type == EditorEditorType.e_liulan)
        {
            return;
        }
        curent_control.CheckShowUI_Right_DrawSubmitGroup(ref show_ts);
    }
    public bool CheckShowUI_Right_ViewGroup()
    {
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Right_ViewGroup();
    }
    public bool CheckShowUI_Right_Down()
    {
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_Right_Down();
    }
    /// <summary>
    /// The walk-through UI is hidden in `e_ditu` mode, with no controller, and during screenshots.
    /// </summary>
    public bool CheckShowUI_MY()
    {
        if (CheckShowUI_Windown())
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        if (state == EditorState.screenshot)
        {
            return false;
        }
        return curent_control.CheckShowUI_MY();
    }
    /// <summary>
    /// Shown only with view data present, outside `e_ditu` mode, in free state and with a
    /// controller, and then only if that controller agrees.
    /// </summary>
    public bool CheckShowUI_ShowView()
    {
        if (view_data == null)
        {
            return false;
        }
        if (CheckShowUI_Windown())
        {
            return false;
        }
        if (state != EditorState.free)
        {
            return false;
        }
        if (curent_control == null)
        {
            return false;
        }
        return curent_control.CheckShowUI_ShowView();
    }
    /// <summary>
    /// The record and render panels appear only in their own editor mode, and then the controller
    /// decides.
    /// </summary>
    public bool CheckShowUI_Record()
    {
        if (CheckShowUI_Windown())
        {
            return false;
        }
        if (editor_editor_type != EditorEditorType.e_record)
        {
            return false;
        }
        return curent_control.CheckShowUI_Record();
    }
    public bool CheckShowUI_Render()
    {
        if (CheckShowUI_Windown())
        {
            return false;
        }
        if (editor_editor_type != EditorEditorType.e_render)
        {
            return false;
        }
        return curent_control.CheckShowUI_Render();
    }
    /// <summary>
    /// `e_ditu` is treated as a full-window mode: every top-level `CheckShowUI_*` query that calls
    /// this hides its panel while it is true.
    /// </summary>
    public bool CheckShowUI_Windown()
    {
        if (editor_editor_type == EditorEditorType.e_ditu)
        {
            return true;
        }
        return false;
    }
    public bool CheckShowUI_SaveMask()
    {
        return state == EditorState.save_mask;
    }

    /// <summary>
    /// Restores the saved view from camera info. View-type codes 2, 3 and 4 select 2D, 3D and MY
    /// and give that controller the saved camera; null or any other code falls back to 2D without
    /// restoring a camera. `InitView` then switches controllers.
    /// </summary>
    protected void ApplyDataSaveViewCameraInfo(ModelClass.CameraInfo camerainfo)
    {
        // The camera info is given to the controller before `InitView`, so `InitView` copies the
        // restored camera into `camera_info`.
        if (camerainfo == null)
        {
            viewtype = EditorViewType.e_2d;
        }
        else if (camerainfo.view_type == 2)
        {
            viewtype = EditorViewType.e_2d;
            contrl2d?.SetCurentViewCameraInfo(camerainfo);
        }
        else if (camerainfo.view_type == 3)
        {
            viewtype = EditorViewType.e_3d;
            contrl3d?.SetCurentViewCameraInfo(camerainfo);
        }
        else if (camerainfo.view_type == 4)
        {
            viewtype = EditorViewType.e_my;
            contrlmy?.SetCurentViewCameraInfo(camerainfo);
        }
        else
        {
            viewtype = EditorViewType.e_2d;
        }
        InitView();
    }
    /// <summary>
    /// Makes the controller for `viewtype` current and activates only that one. If `viewtype`
    /// matches no case, `curent_control` and the active flags stay as they were.
    /// </summary>
    protected void InitView()
    {
        switch (viewtype)
        {
            case EditorViewType.e_2d:
                curent_control = contrl2d;
                contrl2d?.SetControlActive(true);
                contrl3d?.SetControlActive(false);
                contrlmy?.SetControlActive(false);
                break;
            case EditorViewType.e_3d:
                curent_control = contrl3d;
                contrl2d?.SetControlActive(false);
                contrl3d?.SetControlActive(true);
                contrlmy?.SetControlActive(false);
                break;
            case EditorViewType.e_my:
                curent_control = contrlmy;
                contrl2d?.SetControlActive(false);
                contrl3d?.SetControlActive(false);
                contrlmy?.SetControlActive(true);
                break;
        }
        // `gl` and `label` are used directly, so `InitGL` and `InitLable` must have created them
        // before any view is applied.
        gl.ApplyCurentView(viewtype);
        label.ApplyCurentView(viewtype);
        // Null when the chosen controller does not exist.
        camera_info = curent_control?.curent_camera_info;
    }
    /// <summary>
    /// Applies the effect preset of the current view with all six options on; it runs after a
    /// refresh that rebuilt nothing. The per-view variants below are what `ApplyView` calls around
    /// transitions.
    /// </summary>
    protected virtual void InitEffectQuality()
    {
        switch (viewtype)
        {
            case EditorViewType.e_2d:
                RP_Effect.EffectMng.Instance?.Effect2D(effectdata, true, true, true, true, true, true);
                break;
            case EditorViewType.e_3d:
                RP_Effect.EffectMng.Instance?.Effect3D(effectdata, true, true, true, true, true, true);
                break;
            case EditorViewType.e_my:
                RP_Effect.EffectMng.Instance?.EffectMY(effectdata, true, true, true, true, true, true);
                break;
        }
    }
    protected virtual void InitEffectQuality2D()
    {
        RP_Effect.EffectMng.Instance?.Effect2D(effectdata, true, true, true, true, true, true);
    }
    protected virtual void InitEffectQuality3D()
    {
        RP_Effect.EffectMng.Instance?.Effect3D(effectdata, true, true, true, true, true, true);
    }
    protected virtual void InitEffectQualityMY()
    {
        RP_Effect.EffectMng.Instance?.EffectMY(effectdata, true, true, true, true, true, true);
    }

    /// <summary>
    /// Animates from another manager's current controller to this manager's current one, as
    /// `CutScene` does when handing over. With `b_add_his` the switch is recorded as history;
    /// otherwise the UI is refreshed and this manager is announced as the one in use.
    /// `curent_control` must already be chosen.
    /// </summary>
    public void SwitchView(EditorControlMng old_control, Action callback, bool b_immediately, bool b_add_his)
    {
        // A null `old_control` becomes a null source controller, which `GetControlViewIndex`
        // treats as 2D.
        EditorControl old_curent = old_control == null ? null : old_control.curent_control;
        EditorControl new_curent = curent_control;
        ApplyView(old_curent, new_curent, () =>
        {
            if (b_add_his)
            {
                OperationHistory(true);
            }
            else
            {
                CallActionNotifyUpdateUI();
                CallActionAddCurrentUsed();
            }
            callback?.Invoke();
        }, b_immediately);
    }
    /// <summary>
    /// The old controller is captured before `InitView` replaces `curent_control`, so the
    /// transition runs from the previous view to the new one.
    /// </summary>
    protected void ApplyView(Action callback, bool b_immediately)
    {
        EditorControl old_curent = curent_control;
        InitView();
        ApplyView(old_curent, curent_control, () =>
        {
            callback?.Invoke();
        }, b_immediately);
    }
    /// <summary>
    /// Maps a controller to the view codes 2 (2D), 3 (3D) and 4 (MY). Null or an unrecognised type
    /// counts as 2D, so a first view switch with no previous controller runs as a transition from
    /// 2D.
    /// </summary>
    private static int GetControlViewIndex(EditorControl control)
    {
        if (control is EditorControl2D)
        {
            return 2;
        }
        if (control is EditorControl3D)
        {
            return 3;
        }
        if (control is EditorControlMY)
        {
            return 4;
        }
        return 2;
    }
    /// <summary>
    /// Chooses the camera transition from the source and target view codes. State is `animation`
    /// until the chosen transition completes, then `free`, before `callback`. Effect quality is
    /// applied before transitions into 2D and after transitions into 3D or MY. A null target calls
    /// back at once and leaves the state untouched.
    /// </summary>
    protected void ApplyView(EditorControl form, EditorControl to, Action callback, bool b_immediately)
    {
        if (to == null)
        {
            callback?.Invoke();
            return;
        }
        int from_index = GetControlViewIndex(form);
        int to_index = GetControlViewIndex(to);
        // Set before branching, so a source and target combination with no branch would stay in
        // animation state; the nine branches below cover every pair of codes 2, 3 and 4.
        SetEditorState(EditorState.animation);
        // The 2D-to-3D branch is the only animated transition that does not toggle the camera
        // afterwards.
        if (from_index == 2 && to_index == 3)
        {
            to.Animation2DTo3D(() =>
            {
                InitEffectQuality3D();
                SetEditorState(EditorState.free);
                callback?.Invoke();
            }, b_immediately);
        }
        else if (from_index == 2 && to_index == 4)
        {
            // Entering MY starts from the previous view's last camera position and look point;
            // with no source controller both stay at zero.
            Vector2 pos = Vector2.zero;
            Vector2 look = Vector2.zero;
            if (form != null)
            {
                form.GetCameraLastPosAndLookPointToMY(ref pos, ref look);
            }
            to.Animation2DToMY(pos, look, () =>
            {
                InitEffectQualityMY();
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 3 && to_index == 2)
        {
            // For moves into 2D, the 2D effects are set before the animation starts, so the
            // transition already renders with them.
            InitEffectQuality2D();
            to.Animation3DTo2D(() =>
            {
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 3 && to_index == 4)
        {
            Vector2 pos = Vector2.zero;
            Vector2 look = Vector2.zero;
            if (form != null)
            {
                form.GetCameraLastPosAndLookPointToMY(ref pos, ref look);
            }
            to.Animation3DToMY(pos, look, () =>
            {
                InitEffectQualityMY();
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 4 && to_index == 2)
        {
            InitEffectQuality2D();
            to.AnimationMYTo2D(() =>
            {
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 4 && to_index == 3)
        {
            to.AnimationMYTo3D(() =>
            {
                InitEffectQuality3D();
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 2 && to_index == 2)
        {
            // The same view code with a different controller instance, for example when switching
            // between two managers, refreshes the target view; the same instance only resets
            // effects and state.
            InitEffectQuality2D();
            if (form != to)
            {
                to.RefreshView2D();
            }
            SetEditorState(EditorState.free);
            callback?.Invoke();
        }
        else if (from_index == 3 && to_index == 3)
        {
            InitEffectQuality3D();
            if (form != to)
            {
                to.RefreshView3D();
            }
            SetEditorState(EditorState.free);
            callback?.Invoke();
        }
        else if (from_index == 4 && to_index == 4)
        {
            InitEffectQualityMY();
            SetEditorState(EditorState.free);
            callback?.Invoke();
        }
    }
    /// <summary>
    /// Render-mode variant of `ApplyView`. Any move into 3D uses the controller's `AnimationFuWei`
    /// and sets no effect quality; moves into 2D and MY match `ApplyView`. Its branches also cover
    /// every pair of view codes.
    /// </summary>
    protected void ApplyRenderView(EditorControl form, EditorControl to, Action callback, bool b_immediately)
    {
        if (to == null)
        {
            callback?.Invoke();
            return;
        }
        int from_index = GetControlViewIndex(form);
        int to_index = GetControlViewIndex(to);
        SetEditorState(EditorState.animation);
        // Because this branch catches every target of 3D, whatever the source, no separate
        // 2D-to-3D or MY-to-3D case follows.
        if (to_index == 3)
        {
            to.AnimationFuWei(() =>
            {
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 2 && to_index == 4)
        {
            Vector2 pos = Vector2.zero;
            Vector2 look = Vector2.zero;
            if (form != null)
            {
                form.GetCameraLastPosAndLookPointToMY(ref pos, ref look);
            }
            to.Animation2DToMY(pos, look, () =>
            {
                InitEffectQualityMY();
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 3 && to_index == 2)
        {
            InitEffectQuality2D();
            to.Animation3DTo2D(() =>
            {
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 3 && to_index == 4)
        {
            Vector2 pos = Vector2.zero;
            Vector2 look = Vector2.zero;
            if (form != null)
            {
                form.GetCameraLastPosAndLookPointToMY(ref pos, ref look);
            }
            to.Animation3DToMY(pos, look, () =>
            {
                InitEffectQualityMY();
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 4 && to_index == 2)
        {
            InitEffectQuality2D();
            to.AnimationMYTo2D(() =>
            {
                SetEditorState(EditorState.free);
                callback?.Invoke();
                ActiveCameraOnChangeView();
            }, b_immediately);
        }
        else if (from_index == 2 && to_index == 2)
        {
            InitEffectQuality2D();
            if (form != to)
            {
                to.RefreshView2D();
            }
            SetEditorState(EditorState.free);
            callback?.Invoke();
        }
        else if (from_index == 4 && to_index == 4)
        {
            InitEffectQualityMY();
            SetEditorState(EditorState.free);
            callback?.Invoke();
        }
    }
    /// <summary>
    /// Called only at the end of view transitions; the off/on toggle within one call leaves
    /// `camera23D` enabled.
    /// </summary>
    private void ActiveCameraOnChangeView()
    {
        camera23D.enabled = false;
        camera23D.enabled = true;
    }

    /// <summary>
    /// The search type comes from the current view, or is `None` when there is no controller.
    /// </summary>
    public SearchType GetSearchType()
    {
        if (curent_control == null)
        {
            return SearchType.None;
        }
        return curent_control.GetSearchType();
    }
    /// <summary>
    /// Creates the state search helper once, choosing a class by this manager's concrete type; for
    /// any other subclass it stays null, so it is re-checked on each call and every caller treats
    /// null as "no AI support".
    /// </summary>
    private AISearchCtrlBase AIState()
    {
        if (state_ai == null)
        {
            if (this is HouseEditorControlMng)
            {
                state_ai = new AISearchCtrlHouse();
            }
            else if (this is SpellPlateEditorControlMng)
            {
                state_ai = new AISearchCtrlSpellPlate();
            }
            else if (this is PlaneEditorControlMng)
            {
                state_ai = new AISearchCtrlPlane();
            }
            else if (this is BoardEditorControlMng)
            {
                state_ai = new AISearchCtrlBoard();
            }
        }
        return state_ai;
    }
    /// <summary>
    /// Same lazy creation for the product search helper, with the same four recognised manager
    /// types.
    /// </summary>
    private AISearchProductBase AIProduct()
    {
        if (product_ai == null)
        {
            if (this is HouseEditorControlMng)
            {
                product_ai = new AISearchProductHouse();
            }
            else if (this is SpellPlateEditorControlMng)
            {
                product_ai = new AISearchProductSpellPlate();
            }
            else if (this is PlaneEditorControlMng)
            {
                product_ai = new AISearchProductPlane();
            }
            else if (this is BoardEditorControlMng)
            {
                product_ai = new AISearchProductBoard();
            }
        }
        return product_ai;
    }
    /// <summary>
    /// The search source depends on the active view: 2D uses state search, 3D uses product search,
    /// and MY or no controller gives null.
    /// </summary>
    public List<string> FindAISearchKey()
    {
        if (curent_control == contrl2d)
        {
            AISearchCtrlBase ctrl_ai = AIState();
            if (ctrl_ai == null)
            {
                return null;
            }
            return ctrl_ai.FindAISearchKey(this);
        }
        if (curent_control == contrl3d)
        {
            AISearchProductBase prod_ai = AIProduct();
            if (prod_ai == null)
            {
                return null;
            }
            return prod_ai.FindAISearchKey(this);
        }
        return null;
    }
    /// <summary>
    /// The wrappers below return null, false or -1, or call back with empty results, when no helper
    /// exists for this manager type, so callers never need to check the helper themselves.
    /// </summary>
    public List<AISearchCtrlType> AIStateFindItems(EditorControlMng con)
    {
        AISearchCtrlBase ctrl_ai = AIState();
        if (ctrl_ai == null)
        {
            return null;
        }
        return ctrl_ai.FindItems(con);
    }
    public List<AISearchCtrlType> AIStateFindItemsOther(EditorControlMng con)
    {
        AISearchCtrlBase ctrl_ai = AIState();
        if (ctrl_ai == null)
        {
            return null;
        }
        return ctrl_ai.FindItemsOther(con);
    }
    /// <summary>
    /// With no product helper the callback still fires, with (null, false, null), so callers
    /// waiting on it are not left pending.
    /// </summary>
    public void AIProductFindItems(Action<Config.Catalogue, bool, List<BelraDor.BasicComponent>> callback)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            callback?.Invoke(null, false, null);
            return;
        }
        prod_ai.FindItems(this, callback);
    }
    public void AIProductFindItemsOther(Action<Config.Catalogue, bool, List<BelraDor.BasicComponent>> callback)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            callback?.Invoke(null, false, null);
            return;
        }
        prod_ai.FindItemsOther(this, callback);
    }
    public void AIProductAddRequest(Action<bool, List<BelraDor.BasicComponent>> callback)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            callback?.Invoke(false, null);
            return;
        }
        prod_ai.AddRequest(this, callback);
    }
    public virtual bool AICheckChooseModelIsBlendentData(ref ModelGroupCtl target)
    {
        return false;
    }
    /// <summary>
    /// Catalogue queries that depend on the selection read the current controller's tab and return
    /// null without a controller.
    /// </summary>
    public Config.Catalogue AIProductFindChooseCatalogue()
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return null;
        }
        if (curent_control == null)
        {
            return null;
        }
        EditorTabType tab = curent_control.tab_type;
        return prod_ai.GetTabChooseCatalogue(tab);
    }
    public void AIProductFindChooseCatalogueHierarchy(ref List<Config.Catalogue> list)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return;
        }
        if (curent_control == null)
        {
            return;
        }
        EditorTabType tab = curent_control.tab_type;
        prod_ai.GetChooseCatalogueHierarchy(tab, ref list);
    }
    public Config.Catalogue AIProductFindPresetCatalogue(EditorTabType tab)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return null;
        }
        return prod_ai.GetTabCatalogue(tab);
    }
    /// <summary>
    /// -1 signals that no root catalogue is available.
    /// </summary>
    public long AIProductGetRootCatalogueID(EditorTabType tab)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return -1;
        }
        return prod_ai.GetRootCatalogueID(tab);
    }
    public Config.Catalogue AIProductGetCatalogueByID(long id)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return null;
        }
        return prod_ai.GetCatalogueByID(id);
    }
    public Config.Catalogue AIProductGetParentCatalogueByID(long id)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return null;
        }
        return prod_ai.GetParentCatalogueByID(id);
    }
    /// <summary>
    /// False when there is no helper; otherwise the helper's own result is returned.
    /// </summary>
    public bool AIProductSetCurentChooseCatalogue(EditorTabType tab, Config.Catalogue cur)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return false;
        }
        return prod_ai.SetCurentChooseCatalogue(tab, cur);
    }
    public List<Config.Catalogue> AIProductGetModelCatalogues(EditorTabType t)
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return null;
        }
        return prod_ai.GetModelCatalogues(t);
    }
    public List<Config.Catalogue> AIProductGetTexCatalogues()
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return null;
        }
        return prod_ai.GetTexCatalogues();
    }
    public List<Config.Catalogue> AIProductGetMatCatalogues()
    {
        AISearchProductBase prod_ai = AIProduct();
        if (prod_ai == null)
        {
            return null;
        }
        return prod_ai.GetMatCatalogues();
    }

    /// <summary>
    /// Subclass hook that fills the light lists reported by `FindModelLights`.
    /// </summary>
    protected virtual void InitLightData()
    {
    }
    /// <summary>
    /// Replaces each ref argument with this manager's own list instance rather than a copy, so
    /// changes the caller makes to those lists change this manager's light data.
    /// </summary>
    public void FindModelLights(ref List<LightData> lightdata_spot, ref List<LightData> lightdata_cengbandeng, ref List<LightData> lightdata_other, ref List<LightEffectBase> lighteffect)
    {
        lightdata_spot = this.lightdata_spot;
        lightdata_cengbandeng = this.lightdata_cengbandeng;
        lightdata_other = this.lightdata_other;
        lighteffect = this.lighteffect;
    }
    /// <summary>
    /// Only the light-effect count decides the answer. The freshly allocated lists are placeholders
    /// that `FindModelLights` immediately replaces.
    /// </summary>
    public bool CheckHaveModelLight()
    {
        List<LightData> spot = new List<LightData>();
        List<LightData> cengbandeng = new List<LightData>();
        List<LightData> other = new List<LightData>();
        List<LightEffectBase> effects = new List<LightEffectBase>();
        FindModelLights(ref spot, ref cengbandeng, ref other, ref effects);
        // True when at least one light effect is registered, regardless of the three `LightData`
        // lists.
        return effects.Count > 0;
    }

    /// <summary>
    /// `IAIScene` defaults: no AI panel, no chosen models, no screenshots, no icon-to-scene click
    /// and not single.
    /// </summary>
    public virtual bool IAICheckShowAI()
    {
        return false;
    }
    public virtual List<ModelGroupCtl> IAIGetChooseModel()
    {
        return null;
    }
    public virtual void IAIShotScreenTex(Action<Texture2D> CallBack)
    {
    }
    public virtual void IAIShotGuiTiTex(Action<Texture2D, Texture2D, Texture2D> CallBack)
    {
    }
    /// <summary>
    /// These two answer and act the same for every subclass, since they are not virtual.
    /// </summary>
    public bool IAICheckIsClickIconToScene()
    {
        return false;
    }
    public void IAIClickIconToScene()
    {
    }
    /// <summary>
    /// Component id as text, or "" when no component is assigned.
    /// </summary>
    public string IAIGetMaterialID()
    {
        if (this.com == null)
        {
            return "";
        }
        return this.com.id.ToString();
    }
    public bool IAICheckIsSingle()
    {
        return false;
    }
    /// <summary>
    /// Exposes the shared camera from the base class to the AI system.
    /// </summary>
    public Camera IAIGetCamera()
    {
        return camera23D;
    }

    /// <summary>
    /// Camera transition between an outer manager and a nested manager focused on one target. The
    /// constructor records the camera's starting pose and the target's centre and axes.
    /// `CutSceneIn` builds the nested manager, flies the camera to the target while other renderers
    /// cast shadows only, then switches views. `CutSceneOut` reverses this, restores renderers and
    /// destroys the nested manager.
    /// </summary>
    protected class CutScene
    {
        //生态化的场景
        private NewHouseOneLayerMng house;
        /// <summary>
        /// Objects being focused; renderers inside them stay visible while everything else is set
        /// to shadows-only.
        /// </summary>
        private List<GameObject> target;
        //当前编辑界面
        private EditorControlMng old_control;
        //相应的新的编辑界面
        private EditorControlMng new_control;
        /// <summary>
        /// The nested manager that `CutSceneIn` switches to.
        /// </summary>
        public EditorControlMng target_control => new_control;
        /// <summary>
        /// Camera that all tweens move; its original pose is recorded at construction and returned
        /// to by `AniOut3To3`.
        /// </summary>
        private Camera target_camera;
        // old 物体原始参数
        private Vector3 old_camera_pos;
        /// <summary>
        /// Euler angles restored after exiting, together with `old_camera_pos` and `old_fov`.
        /// </summary>
        private Vector3 old_camera_eulerAngles;
        // new 物体参数
        private Vector3 target_center_m;
        /// <summary>
        /// Target axes in world space: the camera sits along `target_forward` from
        /// `target_center_m` and looks back along its negation, with `target_up` as the up vector.
        /// </summary>
        private Vector3 target_forward;
        private Vector3 target_up;
        // 开启过渡变化
        // 视口过渡1
        private Vector3 change_pos1;
        private Vector3 change_eulerAngles1;
        /// <summary>
        /// Orthographic size taken from the nested manager's default 2D camera; it sizes both
        /// transition poses and is the size tweened to when leaving into 2D.
        /// </summary>
        private float change_orthographicSize1;
        // 视口过渡2
        private Vector3 change_pos2;
        private Vector3 change_eulerAngles2;
        // 阴影与自定义光过渡
        private Dictionary<MeshRenderer, UnityEngine.Rendering.ShadowCastingMode> dic_renders = new Dictionary<MeshRenderer, UnityEngine.Rendering.ShadowCastingMode>();
        /// <summary>
        /// Original shadow modes and highlight states, recorded so that `ShowHide(true)` can
        /// restore each object exactly and then forget it.
        /// </summary>
        private Dictionary<HighlightPlus.HighlightEffect, bool> dic_custom_lights = new Dictionary<HighlightPlus.HighlightEffect, bool>();
        // 存储
        private float old_fov = 60;
        /// <summary>
        /// Tween duration in seconds for the entry and return legs; the exit leg out of the nested
        /// view uses a tenth of it.
        /// </summary>
        private float time = 1f;
        /// <summary>
        /// All four constructors follow the same steps: store references, collect target game
        /// objects, record the camera pose, then compute the focus centre and axes. A null target
        /// leaves the list empty and the centre and axes at zero.
        /// </summary>
        public CutScene(Camera target_camera, NewHouseOneLayerMng house, NewCustomPlaneMesh target, EditorControlMng old_control, EditorControlMng new_control)
        {
            this.target_camera = target_camera;
            this.house = house;
            this.target = new List<GameObject>();
            // A null target is not added, so `target` itself is never null after construction.
            if (target != null)
            {
                this.target.Add(target.gameObject);
            }
            this.old_control = old_control;
            this.new_control = new_control;
            RecordOld();
            InitTargetCameraPosAndEulerangles(target);
        }
        public CutScene(Camera target_camera, NewHouseOneLayerMng house, ModelGroupCtl target, EditorControlMng old_control, EditorControlMng new_control)
        {
            this.target_camera = target_camera;
            this.house = house;
            this.target = new List<GameObject>();
            if (target != null)
            {
                this.target.Add(target.gameObject);
            }
            this.old_control = old_control;
            this.new_control = new_control;
            RecordOld();
            InitTargetCameraPosAndEulerangles(target);
        }
        public CutScene(Camera target_camera, NewHouseOneLayerMng house, NewPlaneMeshKit target, EditorControlMng old_control, EditorControlMng new_control)
        {
            this.target_camera = target_camera;
            this.house = house;
            this.target = new List<GameObject>();
            if (target != null)
            {
                this.target.Add(target.gameObject);
            }
            this.old_control = old_control;
            this.new_control = new_control;
            RecordOld();
            InitTargetCameraPosAndEulerangles(target);
        }
        /// <summary>
        /// Null kits in the list are skipped when collecting objects; the focus is computed from
        /// the whole list below.
        /// </summary>
        public CutScene(Camera target_camera, NewHouseOneLayerMng house, List<NewPlaneMeshKit> target, EditorControlMng old_control, EditorControlMng new_control)
        {
            this.target_camera = target_camera;
            this.house = house;
            this.target = new List<GameObject>();
            if (target != null)
            {
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    this.target.Add(target[i].gameObject);
                }
            }
            this.old_control = old_control;
            this.new_control = new_control;
            RecordOld();
            InitTargetCameraPosAndEulerangles(target);
        }
        /// <summary>
        /// Captures the camera pose and FOV before any tween moves it.
        /// </summary>
        private void RecordOld()
        {
            old_camera_pos = target_camera.transform.position;
            old_camera_eulerAngles = target_camera.transform.eulerAngles;
            old_fov = target_camera.fieldOfView;
        }
        /// <summary>
        /// Focuses on a custom mesh through its owning plane kit: the centre of the 2D outline (in
        /// millimetres) is lifted into 3D by the kit and divided by 1000 to give metres. Without an
        /// owning kit the focus stays at zero.
        /// </summary>
        private void InitTargetCameraPosAndEulerangles(NewCustomPlaneMesh target)
        {
            if (target == null)
            {
                return;
            }
            // The owning kit supplies the 2D-to-3D mapping and the up axis.
            NewPlaneMeshKit plane_mesh_kit = target.GetBelong<NewPlaneMeshKit>();
            if (plane_mesh_kit == null)
            {
                return;
            }
            Vector3 forward = target.GetForward();
            Vector2 o = GeometryHelper.GetCenter(target.GetTemplateOuts2());
            // For example, an outline centred at (1200, 800) mm becomes a 3D point in millimetres
            // and then metres after the division.
            target_center_m = plane_mesh_kit.Vector2ToVector3(o) / 1000f;
            target_forward = forward;
            target_up = plane_mesh_kit.GetUp();
        }
        /// <summary>
        /// Models use their own centre position (already in world units, with no /1000) and their
        /// transform axes.
        /// </summary>
        private void InitTargetCameraPosAndEulerangles(ModelGroupCtl target)
        {
            if (target == null)
            {
                return;
            }
            target_center_m = target.GetCenterPositon(false);
            // The negated model forward becomes the direction from the centre to the camera.
            target_forward = -target.transform.forward;
            target_up = target.transform.up;
        }
        /// <summary>
        /// Same outline-centre calculation as the custom-mesh overload, using the kit itself.
        /// </summary>
        private void InitTargetCameraPosAndEulerangles(NewPlaneMeshKit target)
        {
            if (target == null)
            {
                return;
            }
            Vector3 forward = target.GetForward();
            Vector2 o = GeometryHelper.GetCenter(target.GetTemplateOuts2());
            target_center_m = target.Vector2ToVector3(o) / 1000f;
            target_forward = forward;
            target_up = target.GetUp();
        }
        /// <summary>
        /// Several kits share one focus: the centre of the combined bounding box of all their
        /// outlines, converted with the first kit's mapping and axes. For example, outlines
        /// spanning x 0..1000 and 2000..3000 mm with y 0..500 give a centre of (1500, 250) mm. An
        /// empty list or a null first kit leaves the focus at zero.
        /// </summary>
        private void InitTargetCameraPosAndEulerangles(List<NewPlaneMeshKit> target)
        {
            if (target == null || target.Count == 0)
            {
                return;
            }
            // The first kit defines the plane, forward and up for the whole group.
            NewPlaneMeshKit plane_mesh_kit = target[0];
            if (plane_mesh_kit == null)
            {
                return;
            }
            // Collects every outline point; null kits and null outlines are skipped.
            List<Vector2> _outs = new List<Vector2>();
            for (int i = 0; i < target.Count; i++)
            {
                NewPlaneMeshKit mk = target[i];
                if (mk == null)
                {
                    continue;
                }
                List<Vector2> o = mk.GetTemplateOuts2();
                if (o == null)
                {
                    continue;
                }
                _outs.AddRange(o);
            }
            float minx = _outs.Min((v) => { return v.x; });
            float maxx = _outs.Max((v) => { return v.x; });
            float miny = _outs.Min((v) => { return v.y; });
            float maxy = _outs.Max((v) => { return v.y; });
            _outs.Clear();
            Vector3 forward = plane_mesh_kit.GetForward();
            // The bounding-box midpoint is used rather than an average of points, so dense
            // outlines do not pull the centre.
            Vector2 o1 = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
            target_center_m = plane_mesh_kit.Vector2ToVector3(o1) / 1000f;
            target_forward = forward;
            target_up = plane_mesh_kit.GetUp();
        }


        /// <summary>
        /// 求相机目标位置（精确值）
        /// </summary>
        /// <param name="c">注视点坐标</param>
        /// <param name="forward">从注视点指向相机的方向</param>
        /// <returns></returns>
        protected static Vector3 GetCameraTargetPosChange(float fieldOfView, float orthographic, Vector3 c, Vector3 forward, float other_h)
        {
            //fieldOfView 是垂直的视野角度
            float s = Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180f);
            //orthographic正交高度 tan（视场角/2） = 一半正交高度/最小距离
            float f = orthographic / s + other_h;
            // Places the camera so that a perspective view shows the same height as the
            // orthographic size. For example, FOV 60 and size 5 give tan(30 degrees) ≈ 0.577, so
            // the distance is 5/0.577 ≈ 8.66 plus `other_h`, measured from `c` along the
            // normalised `forward`.
            return c + forward.normalized * f;
        }
        /// <summary>
        /// Entry pose: it frames the target at the camera's current FOV with the nested manager's
        /// default 2D orthographic size, and faces back along `target_forward`.
        /// </summary>
        private void InitOldChangePos(ModelClass.CameraInfo new_camera_2d)
        {
            float _fieldOfView = target_camera.fieldOfView;
            // Stored for reuse by `InitNewChangePos` and by `AniOut`, so it must run before
            // either.
            change_orthographicSize1 = new_camera_2d.orthographicSize;
            change_pos1 = GetCameraTargetPosChange(_fieldOfView, change_orthographicSize1, target_center_m, target_forward, 0f);
            change_eulerAngles1 = Quaternion.LookRotation(-target_forward, target_up).eulerAngles;
        }
        /// <summary>
        /// Exit pose: it frames the nested manager's own target centre from its 2D camera
        /// direction, at the nested 3D controller's FOV and the size recorded in
        /// `InitOldChangePos`.
        /// </summary>
        private void InitNewChangePos(EditorControl3D new3d)
        {
            float _fieldOfView = new3d.GetFOV();
            // The camera is placed opposite `camera_2d_forward` from the target and then looks
            // along it.
            change_pos2 = GetCameraTargetPosChange(_fieldOfView, change_orthographicSize1, new_control.target_center_m, -new_control.camera_2d_forward, 0f);
            change_eulerAngles2 = Quaternion.LookRotation(new_control.camera_2d_forward, new_control.camera_2d_up).eulerAngles;
        }
        /// <summary>
        /// Makes scene renderers invisible while they still cast shadows, and turns off their
        /// highlight effects. Null renderers, renderers already recorded and renderers inside the
        /// focused targets are skipped, and each change is recorded for restoring later.
        /// </summary>
        private void HideObj(MeshRenderer[] mrs)
        {
            if (mrs == null)
            {
                return;
            }
            for (int i = 0; i < mrs.Length; i++)
            {
                MeshRenderer mr = mrs[i];
                if (mr == null)
                {
                    continue;
                }
                // Skipping recorded renderers keeps the first, original mode if hiding runs more
                // than once before a restore.
                if (dic_renders.ContainsKey(mr))
                {
                    continue;
                }
                // Target renderers stay fully visible, so the focused object stands out.
                if (CheckIsTargetChild(mr.transform))
                {
                    continue;
                }
                dic_renders.Add(mr, mr.shadowCastingMode);
                mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
                // Highlight effects are disabled with the renderer so outlines do not draw around
                // hidden objects.
                var hh = mr.GetComponent<HighlightPlus.HighlightEffect>();
                if (hh != null)
                {
                    dic_custom_lights.Add(hh, hh.enabled);
                    hh.enabled = false;
                }
            }
        }
        /// <summary>
        /// With false, hides the house and the model root's renderers through `HideObj`. With true,
        /// restores every recorded shadow mode and highlight state and clears both records;
        /// destroyed entries are skipped.
        /// </summary>
        private void ShowHide(bool b, float time)
        {
            if (target == null)
            {
                return;
            }
            // Hiding covers two sources, the house and the scene's model root, and each may be
            // null.
            if (house != null && !b)
            {
                MeshRenderer[] mrs = house.GetComponentsInChildren<MeshRenderer>();
                HideObj(mrs);
            }
            // The model root is looked up each time, so it can differ between hiding and
            // restoring.
            ModelGroupCtl om = SceneInterfaceFunHelper.Model.GetModelRoot();
            if (om != null && !b)
            {
                MeshRenderer[] mrs = om.GetComponentsInChildren<MeshRenderer>();
                HideObj(mrs);
            }
            // Restoring uses only the dictionaries, so it also covers renderers that have since
            // left the house or model root.
            if (b)
            {
                foreach(var rec in dic_renders)
                {
                    MeshRenderer mr = rec.Key;
                    UnityEngine.Rendering.ShadowCastingMode ssssscm = rec.Value;
                    if (mr == null)
                    {
                        continue;
                    }
                    mr.shadowCastingMode = ssssscm;
                }
                dic_renders.Clear();

                foreach (var rec in dic_custom_lights)
                {
                    var hh = rec.Key;
                    bool eebb = rec.Value;
                    if (hh == null)
                    {
                        continue;
                    }
                    hh.enabled = eebb;
                }
                dic_custom_lights.Clear();
            }
        }
        /// <summary>
        /// True when `t` is any focused target or lies anywhere below one; null targets are
        /// skipped.
        /// </summary>
        private bool CheckIsTargetChild(Transform t)
        {
            if (target == null)
            {
                return false;
            }
            for (int i = 0; i < target.Count; i++)
            {
                GameObject tar = target[i];
                if (tar == null)
                {
                    continue;
                }
                if (CheckAIsBChildsOrBelong(t, tar.transform))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recursive depth-first search of B's hierarchy: true when A is B or any descendant of B,
        /// false when either is null. Each call walks the whole subtree of B, and `HideObj` calls
        /// it once per renderer and target.
        /// </summary>
        public static bool CheckAIsBChildsOrBelong(Transform A, Transform B)
        {
            if (A == null || B == null)
            {
                return false;
            }
            if (A == B)
            {
                return true;
            }
            for (int i = 0; i < B.childCount; i++)
            {
                Transform b = B.GetChild(i);
                if (CheckAIsBChildsOrBelong(A, b))
                {
                    return true;
                }
            }
            return false;
        }
        /*
         * 进入过渡
         * 视口过渡
         */
        protected void AniIn(System.Action callback, float time)
        {
            // Surroundings are hidden first, then position and rotation tween in parallel over the
            // same duration; the callback is attached to the rotation tween only.
            ShowHide(false, time);
            target_camera.transform.DOMove(change_pos1, time).OnComplete(() =>
            {

            });
            target_camera.transform.DORotate(change_eulerAngles1, time, RotateMode.Fast).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }
        /*
         * 离开过渡
         * 正交视口先过渡正交尺寸与位置
         * 透视视口过渡位置与角度
         */
        protected void AniOut(EditorControl new_curent, EditorControl new_2d, System.Action callback, float time)
        {
            // Leaving into 2D tweens the orthographic size and position, and the callback follows
            // the move. Leaving into 3D tweens position and rotation, and the callback follows the
            // rotation.
            if (new_curent is EditorControl2D)
            {
                target_camera.DOOrthoSize(change_orthographicSize1, time).OnComplete(() =>
                {

                });
                target_camera.transform.DOMove(change_pos2, time).OnComplete(() =>
                {
                    callback?.Invoke();
                });
            }
            else if (new_curent is EditorControl3D)
            {
                target_camera.transform.DOMove(change_pos2, time).OnComplete(() =>
                {

                });
                target_camera.transform.DORotate(change_eulerAngles2, time, RotateMode.Fast).OnComplete(() =>
                {
                    callback?.Invoke();
                });
            }
        }
        /// <summary>
        /// Returns the camera to the pose recorded at construction, then restores the hidden
        /// renderers and highlights before calling back.
        /// </summary>
        protected void AniOut3To3(System.Action callback, float time)
        {
            target_camera.transform.DOMove(old_camera_pos, time).OnComplete(() =>
            {

            });
            target_camera.transform.DORotate(old_camera_eulerAngles, time, RotateMode.Fast).OnComplete(() =>
            {
                ShowHide(true, time);
                callback?.Invoke();
            });
        }
        /// <summary>
        /// Enters the nested manager: notifies the UI of the switch, builds the nested manager
        /// synchronously without showing it, computes both transition poses from its controllers,
        /// flies in, then switches views, swaps which manager is visible and hides the model root.
        /// </summary>
        public void CutSceneIn()
        {
            // new_control 的creatmng 必须在切index之前
            old_control.ActionSwitchControl?.Invoke(new_control);
            // The immediate, hidden build runs the callback before `CreateMng` returns, so the
            // nested controllers and their default cameras exist when the poses are computed.
            new_control.CreateMng(true, false, () =>
            {
                // Order matters: `InitOldChangePos` stores the orthographic size that
                // `InitNewChangePos` reads.
                InitOldChangePos(new_control.contrl2d.default_camera_info);
                InitNewChangePos(new_control.contrl3d);
                // The nested manager stays in animation state for the fly-in, which hides most of
                // its UI.
                new_control.SetEditorState(EditorState.animation);
                AniIn(() =>
                {
                    new_control.SetEditorState(EditorState.free);
                    // The view switch is immediate and recorded as history, and it starts from the
                    // outer manager's current controller.
                    new_control.SwitchView(old_control, () =>
                    {
                        SwitchShowMng(new_control, old_control);
                        // The model root stays hidden while the nested manager is shown;
                        // `CutSceneOut` reactivates it.
                        SceneInterfaceFunHelper.Model.GetModelRoot()?.gameObject.SetActive(false);
                    }, true, true);
                },
                time);
            });
        }
        /// <summary>
        /// Leaves the nested manager: a short exit tween of a tenth of `time`, then the outer
        /// manager and model root are restored, the camera snaps to the entry pose in perspective,
        /// flies back to its original pose over the full `time`, the outer view is reapplied, and
        /// the nested manager is destroyed before `callback`.
        /// </summary>
        public void CutSceneOut(System.Action callback)
        {
            new_control.SetEditorState(EditorState.animation);
            // The exit direction depends on whether the nested manager's current controller is 2D
            // or 3D.
            AniOut(new_control.curent_control, new_control.contrl2d, () =>
            {
                // Visibility swaps back before the return flight, so it shows the restored outer
                // scene.
                SwitchShowMng(old_control, new_control);
                SceneInterfaceFunHelper.Model.GetModelRoot()?.gameObject.SetActive(true);
                // The outer manager's light parameters are reapplied once its scene is visible
                // again.
                old_control?.light_mng?.ApplyLightParmeter();
                // The snap resets the camera to the entry pose in perspective mode with the
                // original FOV and fixed clip planes (0.01 to 400), so the return tween starts
                // from a known pose.
                target_camera.transform.rotation = Quaternion.LookRotation(-target_forward, target_up);
                target_camera.transform.position = change_pos1;
                target_camera.orthographic = false;
                target_camera.fieldOfView = old_fov;
                target_camera.nearClipPlane = 0.01f;
                target_camera.farClipPlane = 400;
                // The return flight ends in `ShowHide(true)`, which restores the hidden renderers.
                AniOut3To3(() =>
                {
                    new_control.SetEditorState(EditorState.free);
                    // Switches the outer manager's view immediately, without a history entry,
                    // coming from the nested manager's controller.
                    old_control.SwitchView(new_control, () =>
                    {
                        new_control.ActionSwitchControl?.Invoke(old_control);
                        // The UI is pointed back at the outer manager first; the nested component
                        // is then destroyed immediately rather than at the end of the frame,
                        // before the caller's callback runs.
                        DestroyImmediate(new_control);
                        callback?.Invoke();
                    }, true, false);
                },
                time);
            }, 
            time * 0.1f);
        }
    }
}
