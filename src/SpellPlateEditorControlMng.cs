/*
 * Drives a plate editor: it holds the CSpellPlate being edited, builds a SpellPlateMng scene
 * object from it, and routes commands from 2D and 3D selections down to setters on the selected
 * draw objects or on the shared data and mng. CreateControl sets it up in a fixed order: SetData
 * stores scene references, Init runs the Init* overrides that add the 2D and 3D controls, GL
 * drawer, label manager and history, and then the initial history backup is made. Most edit
 * commands change draw objects or mng and then call OnChangeData, which refreshes the view and
 * pushes a snapshot built by the active control into history. Replaying a snapshot goes the other
 * way: FunOnActionBackHistory copies it into data and lets the active control restore its own
 * state. Save, save-as, drawing export and door animations set an editor state and set it back to
 * free in their completion callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Data.Common;
using Data.SpellPlate;
using Tool;
using DG.Tweening;
using System.IO;
using CommFun;
using ZalreRen;
using BelraDor;
using System;
using Config;
using GLDraw;
using SpellPlate;
using static ModelViewer;

/// <summary>
/// 编辑器异形板控制器
/// </summary>
public class SpellPlateEditorControlMng : EditorControlMng
{
    /// <summary>
    /// 返回数据
    /// </summary>
    public Action<CSpellPlate> ActionEditorOK;
    /// <summary>
    /// 配置种类
    /// </summary>
    public override EditorType type { get { return EditorType.spellplate; } }
    /// <summary>
    /// 编辑器数据
    /// </summary>
    CSpellPlate data { get; set; }
    /// <summary>
    /// 编辑器原始数据管理
    /// </summary>
    public SpellPlateMng mng { get; private set; }
    /// <summary>
    /// 历史操作管理
    /// </summary>
    public EditorHistory<SpellPlateDataHistory> history { get; protected set; }
    /// <summary>
    /// 当前编辑器使用的参考孔位信息
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> reference_holes { get; protected set; }

    /// <summary>
    /// Stores the scene references and plate data on the component. CreateControl calls this before
    /// Init, so everything set here is already present when the Init* overrides hand this
    /// controller to the controls, GL drawer and labels. Each call builds a new light manager and
    /// new effect data in place of any earlier ones.
    /// </summary>
    public void SetData(Light _light2d, Light _light3dmy, Transform label_parent, EditorControlMng parent, CSpellPlate data, BasicComponent com, Dictionary<object, List<List<Vector2>>> reference_holes, EditorWhereInType intype, EditorEditorType editor_editor_type = EditorEditorType.e_editor, ResWebSchemeInfo liulan_icon_info = null)
    {
        // The light manager is built only from the 3D light; _light2d is used only in the effect
        // data below.
        light_mng = new HouseLightManager(_light3dmy);

        this.label_parent = label_parent;
        this.parent_node = parent;
        // data is shared with the caller, not copied: edits here change the caller's CSpellPlate,
        // and the same object is later handed to ActionEditorOK.
        this.data = data;
        this.com = com;
        // The reference-hole dictionary is kept by reference, so later changes by the caller are
        // visible to this controller.
        this.reference_holes = reference_holes;
        this.intype = intype;
        // editor_editor_type is checked in OperationHistory: in e_liulan mode no history entries
        // are recorded.
        this.editor_editor_type = editor_editor_type;
        this.liulan_icon_info = liulan_icon_info;
        // The effect data ties the spellplate scene type to camera23D and both lights; camera23D
        // is read from the base class at the moment this line runs.
        effectdata = new RP_Effect.EffectData(RP_Effect.EffectSceneType.spellplate, camera23D, _light2d, _light3dmy, null);
    }
    /// <summary>
    /// Creates the controller on the camera GameObject and prepares it in a fixed order: data
    /// first, then Init, then the saved camera view, then the initial history backup. infos is only
    /// forwarded to BackUpInitHistory, and the component returned is ready for commands.
    /// </summary>
    public static SpellPlateEditorControlMng CreateControl(
        GameObject obj_camera
        , Light _light2d
        , Light _light3dmy
        , Transform label_parent
        , EditorControlMng parent
        , CSpellPlate data
        , BasicComponent com
        , Dictionary<object, List<List<Vector2>>> reference_holes
        , EditorWhereInType ewit
        , FileInfo[] infos = null
        , EditorEditorType editor_editor_type = EditorEditorType.e_editor
        , ResWebSchemeInfo liulan_icon_info = null
        )
    {
        // AddComponent puts the controller on the camera object, so it is destroyed with that
        // object and shares it with the controls, GL drawer and labels added later.
        SpellPlateEditorControlMng control = obj_camera.AddComponent<SpellPlateEditorControlMng>();
        control.SetData(_light2d, _light3dmy, label_parent, parent, data, com, reference_holes, ewit, editor_editor_type, liulan_icon_info);
        // Init runs after SetData so that data, com and label_parent are already set when the
        // Init* overrides pass this controller on.
        control.Init();
        // Null is passed as the saved view camera info.
        control.ApplyDataSaveViewCameraInfo(null);
        // history is assigned only in InitHistory, so this call depends on Init having created it.
        // The backup gives the history a starting record of the state just loaded.
        control.history.BackUpInitHistory(infos); //编辑器中逻辑数据撤销用
        return control;
    }
    public void EditorSubPlate(SpellPlateSubMng target, Action<EditorControlMng> callback)
    {
    }
    /// <summary>
    /// After the base setup, m_type is fixed to e_model. That value is passed to ToHistoryData each
    /// time OperationHistory builds a snapshot.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        m_type = EditorModelType.e_model;
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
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
    /// Returns null, not an empty list, when no plate data is loaded. Otherwise a fresh list is
    /// filled by CSpellPlate.GetComponentIDs through the ref parameter.
    /// </summary>
    public override List<long> GetComponentID()
    {
        if (data == null)
            return null;

        List<long> IDS = new List<long>();
        data.GetComponentIDs(ref IDS);
        return IDS;
    }
    /// <summary>
    /// Same pattern for textures: null without data, else a new list filled by GetTextureIDs.
    /// </summary>
    public override List<long> GetTextureID()
    {
        if (data == null)
            return null;

        List<long> TextureId = new List<long>();
        data.GetTextureIDs(ref TextureId);
        return TextureId;
    }

    /// <summary>
    /// Hooks this controller into the history after the base events are set up, so replaying an
    /// entry and adding one both reach the handlers below.
    /// </summary>
    protected override void InitEvent()
    {
        base.InitEvent();

        //这里初始化更新撤销状态，初始状态也要有一模一样数据的缓存记录，所以撤销中如果有没有其他文件的配置，则也是一样的功能执行
        history.OnActionBackHistory = FunOnActionBackHistory;
        // Adding an entry only triggers CallActionNotifyUpdateUI; the data is left as it is.
        history.OnActionAddHistory = FunOnActionAddHistory;
    }
    /// <summary>
    /// Applies a replayed snapshot. The plate data is overwritten from arg.data first, then the
    /// active 2D or 3D control reads the snapshot for its own state, and only after both is
    /// everything rebuilt in one Refresh call with all three flags true. A null snapshot is ignored
    /// and nothing is refreshed.
    /// </summary>
    private void FunOnActionBackHistory(SpellPlateDataHistory arg)
    {
        if (arg == null)
            return;

        // Replace runs before the control parses the snapshot and before Refresh, so both see the
        // restored plate data.
        data.Replace(arg.data);
        //仅仅刷新操作权限
        if (curent_control is SpellPlateEditorControl2D)
        {
            SpellPlateEditorControl2D c2d = curent_control as SpellPlateEditorControl2D;
            if (c2d != null)
                c2d.ParsingHistoryData(arg);
        }
        else if (curent_control is SpellPlateEditorControl3D)
        {
            SpellPlateEditorControl3D c3d = curent_control as SpellPlateEditorControl3D;
            if (c3d != null)
                c3d.ParsingHistoryData(arg);
        }

        //一次性刷新完毕
        Refresh(true, true, true);
        // The UI and current-used notifications are sent after the rebuild, so listeners see the
        // restored state.
        CallActionNotifyUpdateUI();
        CallActionAddCurrentUsed();
    }
    private void FunOnActionAddHistory()
    {
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Records the current state as one history entry. Nothing is recorded in e_liulan mode or
    /// before InitHistory has created history. The snapshot comes from the active control's
    /// ToHistoryData using m_type and data; if the active control is neither the 2D nor the 3D
    /// spellplate control, nothing is pushed, but the UI notifications at the end still fire.
    /// </summary>
    public override void OperationHistory(bool b_changed_data = true)
    {
        // In e_liulan mode this returns before any snapshot is taken or any notification is sent.
        if (editor_editor_type == EditorEditorType.e_liulan)
            return;
        if (history == null)
            return;
        if (curent_control is SpellPlateEditorControl2D)
        {
            SpellPlateEditorControl2D c2d = curent_control as SpellPlateEditorControl2D;
            if (c2d == null)
                return;
            // ToHistoryData combines the control's own state with the shared plate data into one
            // SpellPlateDataHistory entry.
            SpellPlateDataHistory hdata = c2d.ToHistoryData(m_type, data);
            history.Operation(hdata);
        }
        else if (curent_control is SpellPlateEditorControl3D)
        {
            SpellPlateEditorControl3D c3d = curent_control as SpellPlateEditorControl3D;
            if (c3d == null)
                return;
            // The 3D branch builds its snapshot the same way as the 2D one.
            SpellPlateDataHistory hdata = c3d.ToHistoryData(m_type, data);
            history.Operation(hdata);
        }

        // Notifications follow the push, so UI checks such as CheckCanChexiao see the new entry.
        CallActionNotifyUpdateUI();
        CallActionAddCurrentUsed();
    }

    /// <summary>
    /// No-op until history exists; CallBackEditorOK calls this before handing back the result.
    /// </summary>
    public override void ClearHistory()
    {
        if (history == null)
            return;
        history.ClearHistory();
    }

    /// <summary>
    /// Forwards to history.CheXiao; does nothing before InitHistory has run.
    /// </summary>
    public override void FunActionCmd_CheXiao()
    {
        if (history == null)
            return;
        history.CheXiao();
    }
    /// <summary>
    /// Forwards to history.HuanYuan; does nothing before InitHistory has run.
    /// </summary>
    public override void FunActionCmd_HuanYuan()
    {
        if (history == null)
            return;
        history.HuanYuan();
    }

    /// <summary>
    /// The null-conditional call drops the request when there is no history.
    /// </summary>
    protected override void SaveUndoSheme(BasicComponent _basic, Catalogue _curCatalogue)
    {
        history?.SaveUndoSheme(_basic, _curCatalogue);
    }

    /// <summary>
    /// The plate lies in the XY plane with z = 0: (120, 340) becomes (120, 340, 0).
    /// Vector3ToVector2 below drops z again.
    /// </summary>
    public override Vector3 Vector2ToVector3(Vector2 wp_mm)
    {
        return new Vector3(wp_mm.x, wp_mm.y, 0.0f);
    }
    public override Vector2 Vector3ToVector2(Vector3 wp_mm)
    {
        return new Vector2(wp_mm.x, wp_mm.y);
    }

    /// <summary>
    /// False while history is null, so the command cannot be offered before InitHistory has run.
    /// </summary>
    public override bool CheckCanChexiao()
    {
        if (history == null)
            return false;
        return history.CheckCanChexiao();
    }
    /// <summary>
    /// Same rule as CheckCanChexiao: false without history.
    /// </summary>
    public override bool CheckCanHuanyuan()
    {
        if (history == null)
            return false;
        return history.CheckCanHuanyuan();
    }

    /// <summary>
    /// With no SpellPlateMng built yet (no data, or before the first mesh refresh) the plate counts
    /// as clear.
    /// </summary>
    public bool CheckIsClear()
    {
        if (mng == null)
            return true;
        return mng.CheckIsClear();
    }

    /// <summary>
    /// 判定开口区域中是否至少包括一个完整开口（四条边）
    /// </summary>
    public bool CheckHaveOneGroups(List<SpellPlateAreaOpenMng> target)
    {
        // Without a plate manager there is nothing to test, so the result is false.
        if (mng == null)
            return false;
        return mng.CheckHaveOneGroups(target);
    }

    /// <summary>
    /// Does nothing until InitLable has created the label manager.
    /// </summary>
    public override void ClearCurentLabel()
    {
        if (label == null)
            return;
        label.ClearCurentLabel();
    }

    //初始控制
    protected override void InitControls()
    {
        // Both controls are added to this same GameObject and receive this controller. The one in
        // use is held in curent_control, which the history and command methods test by type.
        contrl2d = gameObject.AddComponent<SpellPlateEditorControl2D>();
        contrl3d = gameObject.AddComponent<SpellPlateEditorControl3D>();

        contrl2d.Init(this);
        contrl3d.Init(this);
    }
    /// <summary>
    /// The GL manager lives on the same GameObject and is initialized with this controller.
    /// </summary>
    protected override void InitGL()
    {
        gl = gameObject.AddComponent<SpellPlateEditorGLMng>();
        gl.Init(this);
    }
    /// <summary>
    /// Labels are parented under label_parent, which SetData stores, so SetData has to run before
    /// Init.
    /// </summary>
    protected override void InitLable()
    {
        label = gameObject.AddComponent<SpellPlateEditorLabelMng>();
        label.Init(this, label_parent);
    }
    protected override void InitHistory()
    {
        // A new history is created on each call and configured with the paths from
        // ConfigInfo.SpellPlateUndoPath and SpellPlateUndojson.
        history = new EditorHistory<SpellPlateDataHistory>();
        history.Init(ConfigInfo.SpellPlateUndoPath, ConfigInfo.SpellPlateUndojson);
    }
    /// <summary>
    /// Runs the rebuild at once, then calls the completion callback. callback_progress is never
    /// invoked.
    /// </summary>
    protected override void RefreshMeshObjsIE(Action callback_complete, Action<float> callback_progress, bool b_show)
    {
        RefreshMeshObjs(b_show);
        callback_complete?.Invoke();
    }
    /// <summary>
    /// Same synchronous pattern for models: the arguments are forwarded and completion is signalled
    /// right after.
    /// </summary>
    protected override void RefreshModelObjsIE(Action callback_complete, Action<float> callback_progress, bool b_show, ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
        RefreshModelObjs(b_show, addfcl, _pos, _rot, mgcs);
        callback_complete?.Invoke();
    }
    /// <summary>
    /// Rebuilds the plate scene object from data. DestroyCustomMeshMng runs first and sets mng to
    /// null, so the creation branch below runs on every call and the new manager always reflects
    /// the current data. With no data the method ends after destroying, leaving mng null, which the
    /// null checks in other methods handle.
    /// </summary>
    protected override void RefreshMeshObjs(bool b_show)
    {
        DestroyCustomMeshMng();
        if (data == null)
            return;
        if (mng == null)
        {
            // A new empty GameObject hosts the manager; DestroyCustomMeshMng destroys that whole
            // object later.
            mng = new GameObject().AddComponent<SpellPlateMng>();
            // SpellPlateInfo receives the data, Vector3.up, the origin, Vector3.right scaled by
            // data.width and data.height; a width of 900 gives (900, 0, 0) for the third argument.
            SpellPlateInfo info = new SpellPlateInfo(data, Vector3.up, Vector3.zero, Vector3.right * data.width, data.height);
            mng.SetData(info);
        }

        // Visibility is set before initialization, using b_show.
        ShowHideTargetMng(b_show);
        // The info is initialized before the manager that holds it.
        mng.info.Init();
        mng.Init();
    }
    /// <summary>
    /// Only clears other models through DestroyOtherModelMng; this editor creates no models here.
    /// </summary>
    protected override void RefreshModelObjs(bool b_show, ModelClass.FCL addfcl = null, Vector3? _pos = null, Vector3? _rot = null, List<ModelGroupCtl> mgcs = null)
    {
        DestroyOtherModelMng();
    }

    /// <summary>
    /// 刷新当前定制模块投影区域信息
    /// </summary>
    protected override void RefreshMeshTargetBounds()
    {
        // Center and size come from mng in millimetres and are divided by 1000 into the _m fields.
        // Each size axis is first raised to at least 100 mm: a 900 × 2400 × 18 mm plate gives a
        // target size of 0.9 × 2.4 × 0.1 m.
        target_center_m = mng.GetCurentWorldCenterMM() / 1000.0f;
        Vector3 s2 = mng.GettCurentWorldSizeMM();
        float x = s2.x;
        float y = s2.y;
        float z = s2.z;
        if (x < 100)
            x = 100;
        if (y < 100)
            y = 100;
        if (z < 100)
            z = 100;
        target_size_m = new Vector3(x, y, z) / 1000.0f;
        // The 3D view direction is world forward yawed 15 degrees about Y. The 2D view looks
        // against the plate's forward, with world up as its up vector.
        camera_3d_forward = Quaternion.Euler(0.0f, 15.0f, 0.0f) * Vector3.forward;
        camera_2d_forward = -mng.GetForward();
        camera_2d_up = Vector3.up;
    }
    /// <summary>
    /// Destroys the manager's GameObject and clears the reference; a second call does nothing
    /// because mng is already null.
    /// </summary>
    protected override void DestroyCustomMeshMng()
    {
        if (mng == null)
            return;
        // Unity removes the destroyed object at the end of the frame, but mng is cleared at once,
        // so the next refresh builds a new manager.
        Destroy(mng.gameObject);
        mng = null;
    }
    /// <summary>
    /// The base hides its objects first; the plate manager's object is then deactivated if it
    /// exists.
    /// </summary>
    protected override void HideTargetMng()
    {
        base.HideTargetMng();

        if (mng == null)
            return;
        mng.gameObject.SetActive(false);
    }
    /// <summary>
    /// Mirrors HideTargetMng: base first, then the plate manager's object is activated if present.
    /// </summary>
    protected override void ShowTargetMng()
    {
        base.ShowTargetMng();

        if (mng == null)
            return;
        mng.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ends editing: history is cleared before the result is handed out, and ActionEditorOK
    /// receives the live data object. Without a subscriber only the history is cleared.
    /// </summary>
    public override void CallBackEditorOK()
    {
        //停止监听撤销
        ClearHistory();

        if (ActionEditorOK != null)
            ActionEditorOK.Invoke(data);
    }

    /// <summary>
    /// Passed to SaveScheme as the ID-change callback. When saving gives an item a new ID, the old
    /// one is swapped in the edited plate; for example 101 renamed to 205 leads to
    /// data.ReplaceID(101, 205). Note that the parameter order is (newid, oldid) while ReplaceID
    /// takes (old, new).
    /// </summary>
    private void OnChangeIDCallBack(long newid, long oldid)
    {
        if (data == null)
            return;
        //配置ID变动
        data.ReplaceID(oldid, newid);//编辑的数据根据id去替换
    }

    /// <summary>
    /// Opens the SaveSpellPlateView UI and forwards its result with the argument order swapped: the
    /// view reports (info, ca) while callBack takes (ca, info). SaveScheme and SaveAsScheme receive
    /// this as their save-as dialog.
    /// </summary>
    protected static void SaveAsSchemeSpellPalte(BasicComponent com, Catalogue _currCatalogue, Action<Catalogue, ProjectInfo> callBack)
    {
        UIMgr.Instance.Open("SaveSpellPlateView", false, (uiobj) =>
        {
            uiobj.GetComponent<SaveSpellPlateView>().InitView(com, _currCatalogue, (info, ca) =>
            {
                if (callBack != null)
                    callBack(ca, info);
            });
        });
    }

    #region  编辑菜单操作
    /// <summary>
    /// Save flow. With no data the callback runs at once and the editor state is left alone.
    /// Otherwise the state becomes save, the data is wrapped in CSpellPlateSave, the IDs it uses
    /// are collected, and SaveScheme receives them with the plate size and the spellplate catalogue
    /// root. Completion adopts any new component and returns the state to free before calling the
    /// caller's callback.
    /// </summary>
    public override void FunActionClickSave(Action callback = null)
    {
        if (data == null)
        {
            if (callback != null)
                callback();
            return;
        }

        // The save state lasts until SaveScheme calls the completion lambda below.
        SetEditorState(EditorState.save);
        //保存逻辑数据

        Data.SpellPlate.CSpellPlateSave save = new Data.SpellPlate.CSpellPlateSave(data);
        // Texture IDs and component IDs go into this one list, textures first, and SaveScheme
        // receives the combined list.
        List<long> ids_m = new List<long>();// 当前收集到的纹理id

        //获取所有贴图ID
        save.GetTextureIDs(ref ids_m);
        //获取所有组件ID
        save.GetComponentIDs(ref ids_m);

        // Width, height and thickness are read from the live data, not from the save object.
        int width = data.width;
        int height = data.height;
        int thickness = data.thickness;

        Catalogue root = ConfigDataManger.Instance.cSpellPlateCatalogueRoot;

        //调用基类的保存方法
        SaveScheme(this, com, save,
            ids_m,
            width, height, thickness, root,
            (newcom) =>
            {
                // A null result keeps the current com; a non-null one becomes the component for
                // later saves.
                if (newcom != null)
                    this.com = newcom;
                SetEditorState(EditorState.free);
                if (callback != null)
                    callback();
            },
            OnChangeIDCallBack,
            SaveAsSchemeSpellPalte);
    }
    /// <summary>
    /// Save-as differs from save: it passes null as the component, and its completion only returns
    /// the state to free. com is not replaced and there is no caller callback. With no data nothing
    /// happens and the state is left as it was.
    /// </summary>
    public override void FunActionClickSaveAs()
    {
        if (data == null)
            return;

        SetEditorState(EditorState.save);
        //保存逻辑数据

        Data.SpellPlate.CSpellPlateSave save = new Data.SpellPlate.CSpellPlateSave(data);
        // Same combined ID list as in the save flow: textures first, then components.
        List<long> ids_m = new List<long>();// 当前收集到的纹理id

        //获取所有贴图ID
        save.GetTextureIDs(ref ids_m);
        //获取所有组件ID
        save.GetComponentIDs(ref ids_m);

        int width = data.width;
        int height = data.height;
        int thickness = data.thickness;

        Catalogue root = ConfigDataManger.Instance.cSpellPlateCatalogueRoot;

        //调用基类的保存方法
        SaveAsScheme(this, null, save,
            ids_m,
            width, height, thickness, root,
            (newcom) =>
            {
                // The new component from save-as is not stored; only the editor state is reset.
                SetEditorState(EditorState.free);
            },
            OnChangeIDCallBack,
            SaveAsSchemeSpellPalte);
    }
    /// <summary>
    /// Drawing export goes to the active control. The state stays chutu until the control's
    /// callback sets it back to free; with no active control nothing happens.
    /// </summary>
    public override void FunActionClickChuTu()
    {
        if (curent_control == null)
            return;

        SetEditorState(EditorState.chutu);
        curent_control.FunActionChutu(() =>
        {
            SetEditorState(EditorState.free);
        });
    }
    public void FunActionClickChuTuCAD()//出图现场对象
    {
        // The CAD export reads the live plate manager, so it reflects the last mesh refresh.
        SpellPlateDXF.SaveCAD(this, mng);
    }
    #endregion


    /// <summary>
    /// The common ending of edit commands: Refresh with the given flags, then a history entry. In
    /// this class the first flag is true after geometry, fill or material edits and false after
    /// light, door and lock changes; the model flag is always false here.
    /// </summary>
    public void OnChangeData(bool b_refresh_customs, bool b_refresh_models)
    {
        Refresh(b_refresh_customs, b_refresh_models, true);
        OperationHistory();//也可操作历史
    }

    #region 常规操作命令行
    /// <summary>
    /// Sets the light-plane color on a 2D selection. The branch is chosen by the first element's
    /// type: if it is not an area, nothing changes. Otherwise each area in the list gets the color
    /// and other entries are skipped. b_his decides whether refresh and history follow; with false
    /// the color changes but nothing is rebuilt or recorded, which the combined setter relies on.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlaneColor(List<GLDrawObj2D> target, Color _color, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D h = target[0];
        if (h is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetCustomLightPlaneColor(_color);
                    }
                }
            }
        }
        // Light edits call OnChangeData(false, false): the mesh is not rebuilt, but a history
        // entry is still pushed.
        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D counterpart of the light-plane color setter, with the same first-element test and b_his
    /// rule.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlaneColor(List<GLDrawObj3D> target, Color _color, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D h = target[0];
        if (h is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DSpellPlateAre tt = target[i] as GLDrawObj3DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetCustomLightPlaneColor(_color);
                    }
                }
            }
        }
        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Light-plane intensity for a 2D selection; only runs when the first element is an area, and
    /// b_his controls the refresh and history entry.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlaneIntensity(List<GLDrawObj2D> target, int _intensity, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D h = target[0];
        if (h is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetCustomLightPlaneIntensity(_intensity);
                    }
                }
            }
        }
        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D light-plane intensity, with the same first-element and b_his rules as the 2D version.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlaneIntensity(List<GLDrawObj3D> target, int _intensity, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D h = target[0];
        if (h is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DSpellPlateAre tt = target[i] as GLDrawObj3DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetCustomLightPlaneIntensity(_intensity);
                    }
                }
            }
        }
        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Light-plane range for a 2D selection; areas only, decided by the first element.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlaneRange(List<GLDrawObj2D> target, int _range, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D h = target[0];
        if (h is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetCustomLightPlaneRange(_range);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D light-plane range, same rules as the 2D version.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlaneRange(List<GLDrawObj3D> target, int _range, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D h = target[0];
        if (h is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DSpellPlateAre tt = target[i] as GLDrawObj3DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetCustomLightPlaneRange(_range);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// Sets color, intensity and range together. Each sub-call gets b_his false, so at most one
    /// OnChangeData runs at the end and one history entry covers all three changes instead of
    /// three.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlane(List<GLDrawObj2D> target, Color _color, int _intensity, int _range, bool b_his)
    {
        FunActionCmd_Common_ChangeCustomLightPlaneColor(target, _color, false);
        FunActionCmd_Common_ChangeCustomLightPlaneIntensity(target, _intensity, false);
        FunActionCmd_Common_ChangeCustomLightPlaneRange(target, _range, false);
        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D version of the combined setter: one history entry for the three changes when b_his is
    /// true.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlane(List<GLDrawObj3D> target, Color _color, int _intensity, int _range, bool b_his)
    {
        FunActionCmd_Common_ChangeCustomLightPlaneColor(target, _color, false);
        FunActionCmd_Common_ChangeCustomLightPlaneIntensity(target, _intensity, false);
        FunActionCmd_Common_ChangeCustomLightPlaneRange(target, _range, false);
        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// Switches the light plane on or off for a 2D selection. b is passed on as it is; areas only,
    /// chosen by the first element.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlaneState(List<GLDrawObj2D> target, bool b, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D h = target[0];
        if (h is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetCustomLightPlaneState(b);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D light-plane on/off, same rules as the 2D version.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightPlaneState(List<GLDrawObj3D> target, bool b, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D h = target[0];
        if (h is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DSpellPlateAre tt = target[i] as GLDrawObj3DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetCustomLightPlaneState(b);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Edge-bar light color on a 2D selection. The first element picks the branch: areas use
    /// SetGTCustomLightColor, line cuts use SetCustomLightColor. Elements of the other type in the
    /// same list are skipped, so a mixed list only updates the type of its first entry.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBarColor(List<GLDrawObj2D> target, Color _color, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D h = target[0];
        if (h is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetGTCustomLightColor(_color);
                    }
                }
            }
        }
        else if (h is GLDrawObj2DSpellPlateLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateLineCut gllc = target[i] as GLDrawObj2DSpellPlateLineCut;
                    if (gllc != null)
                    {
                        gllc.SetCustomLightColor(_color);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D edge-bar light color handles areas only; a 3D list whose first element is another type is
    /// left unchanged.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBarColor(List<GLDrawObj3D> target, Color _color, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D h = target[0];
        if (h is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DSpellPlateAre tt = target[i] as GLDrawObj3DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetGTCustomLightColor(_color);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Edge-bar light intensity on a 2D selection, with the same area or line-cut branching by the
    /// first element.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(List<GLDrawObj2D> target, int _intensity, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D h = target[0];
        if (h is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetGTCustomLightIntensity(_intensity);
                    }
                }
            }
        }
        else if (h is GLDrawObj2DSpellPlateLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateLineCut gllc = target[i] as GLDrawObj2DSpellPlateLineCut;
                    if (gllc != null)
                    {
                        gllc.SetCustomLightIntensity(_intensity);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D edge-bar intensity: areas only.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(List<GLDrawObj3D> target, int _intensity, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D h = target[0];
        if (h is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DSpellPlateAre tt = target[i] as GLDrawObj3DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetGTCustomLightIntensity(_intensity);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Edge-bar light range on a 2D selection; areas and line cuts, chosen by the first element.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBarRange(List<GLDrawObj2D> target, int _range, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D h = target[0];
        if (h is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetGTCustomLightRange(_range);
                    }
                }
            }
        }
        else if (h is GLDrawObj2DSpellPlateLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateLineCut gllc = target[i] as GLDrawObj2DSpellPlateLineCut;
                    if (gllc != null)
                    {
                        gllc.SetCustomLightRange(_range);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D edge-bar range: areas only.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBarRange(List<GLDrawObj3D> target, int _range, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D h = target[0];
        if (h is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DSpellPlateAre tt = target[i] as GLDrawObj3DSpellPlateAre;
                    if (tt != null)
                    {
                        tt.SetGTCustomLightRange(_range);
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Combined edge-bar setter: three sub-calls without history, then at most one OnChangeData.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBar(List<GLDrawObj2D> target, Color _color, int _intensity, int _range, bool b_his)
    {
        FunActionCmd_Common_ChangeCustomLightEdgeBarColor(target, _color, false);
        FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(target, _intensity, false);
        FunActionCmd_Common_ChangeCustomLightEdgeBarRange(target, _range, false);
        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D combined edge-bar setter; one history entry when b_his is true.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBar(List<GLDrawObj3D> target, Color _color, int _intensity, int _range, bool b_his)
    {
        FunActionCmd_Common_ChangeCustomLightEdgeBarColor(target, _color, false);
        FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(target, _intensity, false);
        FunActionCmd_Common_ChangeCustomLightEdgeBarRange(target, _range, false);
        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// Turns edge-bar lights on or off. For areas b selects SetGTOpenLight or SetGTCloseLight; for
    /// line cuts SetOpenLight or SetCloseLight.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBarState(List<GLDrawObj2D> target, bool b, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D h = target[0];
        if (h is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt != null)
                    {
                        if (b)
                            tt.SetGTOpenLight();
                        else
                            tt.SetGTCloseLight();
                    }
                }
            }
        }
        else if (h is GLDrawObj2DSpellPlateLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateLineCut gllc = target[i] as GLDrawObj2DSpellPlateLineCut;
                    if (gllc != null)
                    {
                        if (b)
                            gllc.SetOpenLight();
                        else
                            gllc.SetCloseLight();
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    /// <summary>
    /// 3D edge-bar on/off: areas only.
    /// </summary>
    public void FunActionCmd_Common_ChangeCustomLightEdgeBarState(List<GLDrawObj3D> target, bool b, bool b_his)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D h = target[0];
        if (h is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj3DSpellPlateAre tt = target[i] as GLDrawObj3DSpellPlateAre;
                    if (tt != null)
                    {
                        if (b)
                            tt.SetGTOpenLight();
                        else
                            tt.SetGTCloseLight();
                    }
                }
            }
        }

        if (b_his)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    #endregion

    #region 操作命令行
    /// <summary>
    /// 设置墙板区域参数
    /// </summary>
    public void FunActionCmd_SpellPlate_ChangeAreaParameter(List<GLDrawObj2D> target, string key, int v)
    {
        // Passes the key and value to each selected area. Entries that are not areas are skipped,
        // and the refresh runs once, only if at least one area reports a change.
        if (target == null || target.Count == 0)
            return;
        // b_refresh collects the setters' results, so the whole selection yields one refresh and
        // history entry, or none if no setter reported a change.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (gda.SetSpellPlateAreaParameter(key, v))
                b_refresh = true;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_SpellPlate_ChangeAreaParameter(List<GLDrawObj3D> target, string key, int v)
    {
        // 3D version of the area parameter setter: same skip and single-refresh rules.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (gda.SetSpellPlateAreaParameter(key, v))
                b_refresh = true;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }

    public void FunActionCmd_SpellPlate_ChangeAreaWayRotate(List<GLDrawObj2D> target, int v)
    {
        // Applies the fill-way rotation v to each selected area; one refresh if any area reports a
        // change.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (gda.SetFillWayRotate(v))
                b_refresh = true;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_SpellPlate_ChangeAreaWayRotate(List<GLDrawObj3D> target, int v)
    {
        // 3D fill-way rotation, same rules.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (gda.SetFillWayRotate(v))
                b_refresh = true;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }

    public void FunActionCmd_SpellPlate_ChangeAreaWayUsePingBan(List<GLDrawObj2D> target)
    {
        // Calls SetFillWayUsePingBan on each selected area; refresh only if one reports a change.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (gda.SetFillWayUsePingBan())
                b_refresh = true;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_SpellPlate_ChangeAreaWayUsePingBan(List<GLDrawObj3D> target)
    {
        // 3D version of the PingBan fill-way command.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (gda.SetFillWayUsePingBan())
                b_refresh = true;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }

    public void FunActionCmd_SpellPlate_ChangeAreaAllThick(List<GLDrawObj2D> target, int v)
    {
        // The selection is not read: the value goes straight to data.thickness. An equal value
        // skips both the refresh and the history entry.
        if (data.thickness != v) //厚度相同则跳过
        {
            data.thickness = v;
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_SpellPlate_ChangeAreaAllThick(List<GLDrawObj3D> target, int v)
    {
        // 3D entry point with the same behavior: only data.thickness is compared and set.
        if (data.thickness != v) //厚度相同则跳过
        {
            data.thickness = v;
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_SpellPlate_ChangeAreaIsDoor(List<GLDrawObj2D> target, bool v)
    {
        // Marks selected areas as doors or clears the mark; the refresh is lightweight (false,
        // false) but still records history.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (v)
            {
                // v true sets e_door, v false sets e_none; any previous attribute type is replaced
                // either way.
                if (gda.SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType.e_door))
                    b_refresh = true;
            }
            else
            {
                if (gda.SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType.e_none))
                    b_refresh = true;
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    public void FunActionCmd_SpellPlate_ChangeAreaIsDoor(List<GLDrawObj3D> target, bool v)
    {
        // 3D version of the door-flag command with the same mapping and refresh.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (v)
            {
                if (gda.SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType.e_door))
                    b_refresh = true;
            }
            else
            {
                if (gda.SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType.e_none))
                    b_refresh = true;
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(false, false);
        }
    }
    public void FunActionCmd_SpellPlate_ChangeOpenDoorType(List<GLDrawObj2D> target, int v)
    {
        // Changes the door-opening type of selected areas and plays the door animation on those
        // that changed. v is cast straight to SpellOpenDoorFunTypeTemp, so 2 selects the member
        // whose value is 2. The editor stays in the animation state until PlayOpenDoorBackPlay
        // calls back, and only then are history and the free state applied. If no area changes
        // there is no animation and no history entry.
        if (target == null || target.Count == 0)
            return;
        bool haveone = false;
        List<GLDrawObj2DSpellPlateAre> openareas = new List<GLDrawObj2DSpellPlateAre>();
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (gda.SetSpellOpenDoorFunType((SpellOpenDoorFunTypeTemp)v))
            { //设置开门方向
                // InitInfo runs right after the change, so the drawn area matches the new type
                // before the animation starts.
                gda.InitInfo();
                haveone = true;

                // Only areas with a manager are animated; a changed area without one still counts
                // toward haveone.
                if (gda.mng != null)
                    openareas.Add(gda);
            }
        }
        if (haveone)
        {
            // Editor state is animation for the whole playback; the completion lambda resets it to
            // free after recording history.
            SetEditorState(EditorState.animation);
            GLDrawObj2DSpellPlateAre.PlayOpenDoorBackPlay(openareas, () =>
            {
                OnChangeData(false, false);
                SetEditorState(EditorState.free);
            });
        }
    }
    public void FunActionCmd_SpellPlate_ChangeOpenDoorType(List<GLDrawObj3D> target, int v)
    {
        // 3D version of the door-type change, with the same InitInfo, animation and history order.
        if (target == null || target.Count == 0)
            return;
        bool haveone = false;

        List<GLDrawObj3DSpellPlateAre> openareas = new List<GLDrawObj3DSpellPlateAre>();
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
            if (gda == null)
                continue;
            //设置操作
            if (gda.SetSpellOpenDoorFunType((SpellOpenDoorFunTypeTemp)v))
            { //设置开门方向
                gda.InitInfo();
                haveone = true;
                if (gda.mng != null)
                    openareas.Add(gda);
            }
        }
        if (haveone)
        {
            SetEditorState(EditorState.animation);
            GLDrawObj3DSpellPlateAre.PlayOpenDoorBackPlay(openareas, () =>
            {
                OnChangeData(false, false);
                SetEditorState(EditorState.free);
            });
        }
    }

    /// <summary>
    /// 设置线条
    /// </summary>
    public void FunActionCmd_Common_ChangeGTType(List<GLDrawObj2D> target, int v)
    {
        // Sets the edge-bar profile type. Each element is tested on its own, so a mixed 2D list
        // updates both line cuts and areas; v is cast to EdgeBarProfileType.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] is GLDrawObj2DSpellPlateLineCut)
            {
                GLDrawObj2DSpellPlateLineCut gda = target[i] as GLDrawObj2DSpellPlateLineCut;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.SetEdgeBarProfileType((EdgeBarProfileType)v))
                    b_refresh = true;
            }
            else if (target[i] is GLDrawObj2DSpellPlateAre)
            {
                GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.SetEdgeBarProfileType((EdgeBarProfileType)v))
                    b_refresh = true;
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// The 3D version updates areas only and skips every other element.
    /// </summary>
    public void FunActionCmd_Common_ChangeGTType(List<GLDrawObj3D> target, int v)
    {
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] is GLDrawObj3DSpellPlateAre)
            {
                GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.SetEdgeBarProfileType((EdgeBarProfileType)v))
                    b_refresh = true;
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// 设置线条
    /// </summary>
    public void FunActionCmd_Common_ChangeGTHeight(List<GLDrawObj2D> target, int v)
    {
        // Edge-bar height for a mixed 2D selection of line cuts and areas; one refresh if any
        // change is reported.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] is GLDrawObj2DSpellPlateLineCut)
            {
                GLDrawObj2DSpellPlateLineCut gda = target[i] as GLDrawObj2DSpellPlateLineCut;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.ChangeEdgeBarHight(v))
                    b_refresh = true;
            }
            else if (target[i] is GLDrawObj2DSpellPlateAre)
            {
                GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.ChangeEdgeBarHight(v))
                    b_refresh = true;
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeGTHeight(List<GLDrawObj3D> target, int v)
    {
        // 3D edge-bar height: areas only.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] is GLDrawObj3DSpellPlateAre)
            {
                GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.ChangeEdgeBarHight(v))
                    b_refresh = true;
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// 设置线条宽度
    /// </summary>
    public void FunActionCmd_Common_ChangeGTWidth(List<GLDrawObj2D> target, int v)
    {
        // Edge-bar width for line cuts and areas in a 2D selection; each element is tested
        // separately.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] is GLDrawObj2DSpellPlateLineCut)
            {
                GLDrawObj2DSpellPlateLineCut gda = target[i] as GLDrawObj2DSpellPlateLineCut;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.ChangeEdgeBarWidth(v))
                    b_refresh = true;
            }
            else if (target[i] is GLDrawObj2DSpellPlateAre)
            {
                GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.ChangeEdgeBarWidth(v))
                    b_refresh = true;
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeGTWidth(List<GLDrawObj3D> target, int v)
    {
        // 3D edge-bar width: areas only.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] is GLDrawObj3DSpellPlateAre)
            {
                GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
                if (gda == null)
                    continue;
                //设置操作
                if (gda.ChangeEdgeBarWidth(v))
                    b_refresh = true;
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// 设置下沉量
    /// </summary>
    public void FunActionCmd_SpellPlate_ChangeSagForward(List<GLDrawObj2D> target, int v)
    {
        // Sets the forward offset on selected areas. Unlike most setters, refresh and history
        // follow whenever the list is non-empty, even when no element is an area.
        if (target == null || target.Count == 0)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DSpellPlateAre gthis2d = target[i] as GLDrawObj2DSpellPlateAre;
                if (gthis2d != null)
                {
                    gthis2d.SetPlateOffsetForward(v);
                }
            }
        }
        //刷新
        OnChangeData(true, false);
    }
    public void FunActionCmd_SpellPlate_ChangeSagForward(List<GLDrawObj3D> target, int v)
    {
        // 3D forward offset: same unconditional refresh for a non-empty list.
        if (target == null || target.Count == 0)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj3DSpellPlateAre gthis2d = target[i] as GLDrawObj3DSpellPlateAre;
                if (gthis2d != null)
                {
                    gthis2d.SetPlateOffsetForward(v);
                }
            }
        }
        //刷新
        OnChangeData(true, false);
    }
    /// <summary>
    /// 设置下沉量（反向）
    /// </summary>
    public void FunActionCmd_SpellPlate_ChangeSagBack(List<GLDrawObj2D> target, int v)
    {
        // Same flow for the back offset: each area gets v, then an unconditional refresh for a
        // non-empty list.
        if (target == null || target.Count == 0)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DSpellPlateAre gthis2d = target[i] as GLDrawObj2DSpellPlateAre;
                if (gthis2d != null)
                {
                    gthis2d.SetPlateOffsetBack(v);
                }
            }
        }
        //刷新
        OnChangeData(true, false);
    }
    public void FunActionCmd_SpellPlate_ChangeSagBack(List<GLDrawObj3D> target, int v)
    {
        // 3D back offset, same flow.
        if (target == null || target.Count == 0)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj3DSpellPlateAre gthis2d = target[i] as GLDrawObj3DSpellPlateAre;
                if (gthis2d != null)
                {
                    gthis2d.SetPlateOffsetBack(v);
                }
            }
        }
        //刷新
        OnChangeData(true, false);
    }



    /// <summary>
    /// 设置填充方式
    /// </summary>
    public void FunActionCmd_SpellPlate_ChangeFillType(List<GLDrawObj2D> target, CSpellPlateAreaFillType type)
    {
        // Sets the fill type on each selected area; refresh and history follow for any non-empty
        // list, whether or not anything changed.
        if (target == null || target.Count == 0)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda != null)
                gda.SetFillType(type);
        }
        //刷新
        OnChangeData(true, false);
    }
    public void FunActionCmd_SpellPlate_ChangeFillType(List<GLDrawObj3D> target, CSpellPlateAreaFillType type)
    {
        // 3D fill type, same unconditional refresh.
        if (target == null || target.Count == 0)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
            if (gda != null)
                gda.SetFillType(type);
        }
        //刷新
        OnChangeData(true, false);
    }
    #endregion

    #region 对象操作
    #region 刀路线
    /// <summary>
    /// 设置线条
    /// </summary>
    public void FunActionCmd_Common_ChangeLineType(List<GLDrawObj2D> target, EnumLineType t)
    {
        // Changes the line type of the selection. The requested type decides which elements are
        // affected: open types go to line cuts, closed types to areas. Any other enum value
        // changes nothing.
        if (target == null || target.Count == 0)
            return;

        bool b_refresh = false;
        switch (t)
        {
            // Open line kinds (straight, arc, bezier, sine) apply only to line-cut objects; areas
            // in the list are skipped.
            case EnumLineType.straight:
            case EnumLineType.lineopen_arc:
            case EnumLineType.lineopen_bezier:
            case EnumLineType.lineopen_sin:
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] != null)
                    {
                        GLDrawObj2DSpellPlateLineCut gda = target[i] as GLDrawObj2DSpellPlateLineCut;
                        if (gda != null)
                        {
                            //设置操作
                            if (gda.ChangeLineType(t))
                                b_refresh = true;
                        }
                    }
                }
                break;
            // Closed kinds apply only to areas, through ChangeCloseLineType.
            case EnumLineType.lineclose_ellipse:
            case EnumLineType.lineclose_rect:
            case EnumLineType.lineclose_wjx:
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] != null)
                    {
                        GLDrawObj2DSpellPlateAre gtt = target[i] as GLDrawObj2DSpellPlateAre;
                        if (gtt != null)
                        {
                            //设置操作
                            if (gtt.ChangeCloseLineType(t))
                            {
                                b_refresh = true;
                            }
                        }
                    }
                }
                break;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeLineType(List<GLDrawObj3D> target, EnumLineType t)
    {
        // The 3D version handles only the closed kinds on areas; open kinds fall through the
        // switch with no change.
        if (target == null || target.Count == 0)
            return;

        bool b_refresh = false;
        switch (t)
        {
            case EnumLineType.lineclose_ellipse:
            case EnumLineType.lineclose_rect:
            case EnumLineType.lineclose_wjx:
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] != null)
                    {
                        GLDrawObj3DSpellPlateAre gtt = target[i] as GLDrawObj3DSpellPlateAre;
                        if (gtt != null)
                        {
                            //设置操作
                            if (gtt.ChangeCloseLineType(t))
                            {
                                b_refresh = true;
                            }
                        }
                    }
                }
                break;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineLength(List<GLDrawObj2D> target, int v)
    {
        // Sets the closed-line length value on selected areas; refresh only when an area reports a
        // change.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DSpellPlateAre gtt = target[i] as GLDrawObj2DSpellPlateAre;
                if (gtt != null)
                {
                    //长度外扩量
                    if (gtt.ChangeCloseLineLength(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineLength(List<GLDrawObj3D> target, int v)
    {
        // 3D closed-line length, same rule.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj3DSpellPlateAre gtt = target[i] as GLDrawObj3DSpellPlateAre;
                if (gtt != null)
                {
                    //长度外扩量
                    if (gtt.ChangeCloseLineLength(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineWidth(List<GLDrawObj2D> target, int v)
    {
        // Closed-line width on selected areas; refresh only on a reported change.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DSpellPlateAre gtt = target[i] as GLDrawObj2DSpellPlateAre;
                if (gtt != null)
                {
                    //宽度外扩量
                    if (gtt.ChangeCloseLineWidth(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineWidth(List<GLDrawObj3D> target, int v)
    {
        // 3D closed-line width, same rule.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj3DSpellPlateAre gtt = target[i] as GLDrawObj3DSpellPlateAre;
                if (gtt != null)
                {
                    //宽度外扩量
                    if (gtt.ChangeCloseLineWidth(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineAngle(List<GLDrawObj2D> target, int v, bool b_his)
    {
        // Closed-line angle. Both a reported change and b_his are needed for refresh and history;
        // with b_his false the angle is updated but nothing is rebuilt or recorded.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DSpellPlateAre gtt = target[i] as GLDrawObj2DSpellPlateAre;
                if (gtt != null)
                {
                    //角度外扩量
                    if (gtt.ChangeCloseLineAngle(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh && b_his)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineAngle(List<GLDrawObj3D> target, int v, bool b_his)
    {
        // 3D closed-line angle, with the same two conditions for refresh.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj3DSpellPlateAre gtt = target[i] as GLDrawObj3DSpellPlateAre;
                if (gtt != null)
                {
                    //角度外扩量
                    if (gtt.ChangeCloseLineAngle(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh && b_his)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    #region 角锯线参数
    public void FunActionCmd_Common_ChangeCloseLineJXO(List<GLDrawObj2D> target, int v)
    {
        // Passes v to ChangeCloseLineJX_O on each selected area; one refresh when any area reports
        // a change.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DSpellPlateAre gtt = target[i] as GLDrawObj2DSpellPlateAre;
                if (gtt != null)
                {
                    if (gtt.ChangeCloseLineJX_O(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineJXO(List<GLDrawObj3D> target, int v)
    {
        // 3D version of the JX_O setter.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj3DSpellPlateAre gtt = target[i] as GLDrawObj3DSpellPlateAre;
                if (gtt != null)
                {
                    if (gtt.ChangeCloseLineJX_O(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineNumJXZDBX(List<GLDrawObj2D> target, int v)
    {
        // Passes v to ChangeCloseLineJX_ZDBX_Num on each area; refresh on a reported change.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj2DSpellPlateAre gtt = target[i] as GLDrawObj2DSpellPlateAre;
                if (gtt != null)
                {
                    if (gtt.ChangeCloseLineJX_ZDBX_Num(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Common_ChangeCloseLineNumJXZDBX(List<GLDrawObj3D> target, int v)
    {
        // 3D version of the JX_ZDBX count setter.
        bool b_refresh = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                GLDrawObj3DSpellPlateAre gtt = target[i] as GLDrawObj3DSpellPlateAre;
                if (gtt != null)
                {
                    if (gtt.ChangeCloseLineJX_ZDBX_Num(v))
                        b_refresh = true;
                }
            }
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    #endregion
    #endregion

    #region 倒角
    /// <summary>
    /// 设置倒角类别
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingType(List<GLDrawObj2D> target, ChamferingType i)
    {
        // Chamfer type, in two modes chosen by the first element. A point-cut selection changes
        // only target[0]. An area selection changes every point-cut info found on all selected
        // areas, each one once. A selection starting with anything else is ignored.
        if (target == null || target.Count == 0)
            return;

        // In point-cut mode the rest of the list is ignored; only the first point cut is edited.
        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingType(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            // The helper merges point-cut infos from every selected area without duplicates, so a
            // cut shared by two areas is changed once.
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingType(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置倒角类别
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingType(List<GLDrawObj3D> target, ChamferingType i)
    {
        // 3D chamfer type works only in area mode; point cuts are never the first element handled
        // here.
        if (target == null || target.Count == 0)
            return;

        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingType(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置圆弧倒角半径
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingArcR(List<GLDrawObj2D> target, int i)
    {
        // Arc chamfer radius, with the same point-cut or area modes as the chamfer type.
        if (target == null || target.Count == 0)
            return;

        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingArcR(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingArcR(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置圆弧倒角半径
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingArcR(List<GLDrawObj3D> target, int i)
    {
        // 3D arc radius, area mode only.
        if (target == null || target.Count == 0)
            return;

        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingArcR(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置圆弧倒角段数
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingArcNum(List<GLDrawObj2D> target, int i)
    {
        // Arc chamfer segment count; the first element decides between single point cut and all
        // cuts of the selected areas.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingArcNum(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingArcNum(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置圆弧倒角段数
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingArcNum(List<GLDrawObj3D> target, int i)
    {
        // 3D arc segment count, area mode only.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingArcNum(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置反向圆弧倒角半径
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingUnArcR(List<GLDrawObj2D> target, int i)
    {
        // Reverse arc chamfer radius, same two modes.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingUnArcR(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingUnArcR(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置反向圆弧倒角半径
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingUnArcR(List<GLDrawObj3D> target, int i)
    {
        // 3D reverse arc radius, area mode only.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingUnArcR(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置反向圆弧倒角段数
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingUnArcNum(List<GLDrawObj2D> target, int i)
    {
        // Reverse arc segment count, same two modes.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingUnArcNum(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingUnArcNum(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置反向圆弧倒角段数
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingUnArcNum(List<GLDrawObj3D> target, int i)
    {
        // 3D reverse arc segment count, area mode only.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingUnArcNum(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置切削垂线长度
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingCutPL(List<GLDrawObj2D> target, int i)
    {
        // Cut chamfer PL length; single point cut or all cuts of the selected areas.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingCutPL(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingCutPL(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置切削垂线长度
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingCutPL(List<GLDrawObj3D> target, int i)
    {
        // 3D cut PL length, area mode only.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingCutPL(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置切削斜线长度
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingCutNL(List<GLDrawObj2D> target, int i)
    {
        // Cut chamfer NL length, same two modes.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingCutNL(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingCutNL(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置切削斜线长度
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingCutNL(List<GLDrawObj3D> target, int i)
    {
        // 3D cut NL length, area mode only.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingCutNL(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置直线倒角垂线长度
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingOrthogonalPL(List<GLDrawObj2D> target, int i)
    {
        // Orthogonal chamfer PL length, same two modes.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingOrthogonalPL(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingOrthogonalPL(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置直线倒角垂线长度
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingOrthogonalPL(List<GLDrawObj3D> target, int i)
    {
        // 3D orthogonal PL length, area mode only.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingOrthogonalPL(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置直线倒角斜线长度
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingOrthogonalNL(List<GLDrawObj2D> target, int i)
    {
        // Orthogonal chamfer NL length, same two modes.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut gda = target[0] as GLDrawObj2DSpellPlatePointCut;
            if (gda == null)
                return;
            //设置操作
            if (gda.ChangeChamferingOrthogonalNL(i))
                OnChangeData(true, false);
        }
        else if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingOrthogonalNL(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 设置直线倒角斜线长度
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingOrthogonalNL(List<GLDrawObj3D> target, int i)
    {
        // 3D orthogonal NL length, area mode only.
        if (target == null || target.Count == 0)
            return;
        if (target[0] is GLDrawObj3DSpellPlateAre)
        {
            bool b_refresh = false;
            List<SpellPlatePointCutInfo> infos = GetSpellPlatePointCutInfoByArea(target);
            for (int j = 0; j < infos.Count; j++)
            {
                if (infos[j] == null)
                    continue;
                //设置操作
                if (infos[j].ChangeChamferingOrthogonalNL(i))
                    b_refresh = true;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    #endregion


    /// <summary>
    /// 清空数据操作
    /// </summary>
    public void FunActionCmd_Clear()
    {
        // Clears the plate through mng and rebuilds; nothing happens before the manager exists.
        if (mng == null)
            return;
        mng.Clear();
        //刷新
        OnChangeData(true, false);
    }
    /// <summary>
    /// Left-right mirror for a 2D selection. An empty selection mirrors the whole plate through
    /// mng. Selected areas are mirrored about one shared vertical axis through the middle of their
    /// combined outline. Selected sub plates go to mng.MirrorXSubPlanes together. The first
    /// element's type picks the branch.
    /// </summary>
    public void FunActionCmd_MirrorX(List<GLDrawObj2D> target)
    {
        //处理母板
        if (target == null || target.Count == 0)
        {
            //如果没有选择的区域，左右镜像，则将母版左右镜像
            if (mng == null)
                return;
            mng.MirrorX();
            //刷新
            OnChangeData(true, false);
        }
        else
        {
            bool b_refresh = false;
            //整体中心镜像翻转
            if (target[0] is GLDrawObj2DSpellPlateAre)
            {
                List<GLDrawObj2DSpellPlateAre> active = new List<GLDrawObj2DSpellPlateAre>();
                List<Vector2> sp2m = new List<Vector2>();
                for (int i = 0; i < target.Count; i++)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt == null)
                        continue;
                    // Areas that are not closed or have no template outline are left out, both
                    // from the axis calculation and from the mirror.
                    if (!tt.CheckIsCloseAre())
                        continue;
                    List<Vector2> ouot = tt.GetTemplateOuts();
                    if (ouot == null)
                        continue;
                    sp2m.AddRange(ouot);
                    active.Add(tt);
                }
                if (active.Count == 0)
                    return;
                //获取多个钣金图中心
                float minx = GeometryHelper.GetMinX(sp2m);
                // The shared axis is the rounded middle of the combined outline's X range: minx
                // 100 and maxx 700 give an axis at 400, so every selected area flips about the
                // same line and the group keeps its layout.
                float maxx = GeometryHelper.GetMaxX(sp2m);
                int d2 = Mathf.RoundToInt((minx + maxx) * 0.5f);
                for (int i = 0; i < active.Count; i++)
                {
                    if (active[i] != null)
                        active[i].MirrorX(d2);
                }
                //刷新
                b_refresh = true;

                // Lists are cleared and released right after use; the draw objects themselves are
                // not touched.
                active.Clear();
                sp2m.Clear();
                active = null;
                sp2m = null;
            }
            else if (target[0] is GLDrawObj2DSpellPlateSub)
            {
                // Sub plates are collected as their SpellPlateSubInfo; entries without a manager
                // or info_sub are skipped.
                List<SpellPlateSubInfo> active = new List<SpellPlateSubInfo>();
                for (int i = 0; i < target.Count; i++)
                {
                    GLDrawObj2DSpellPlateSub tt = target[i] as GLDrawObj2DSpellPlateSub;
                    if (tt == null || tt.mng == null || tt.mng.info_sub == null)
                        continue;
                    active.Add(tt.mng.info_sub);
                }
                if (active.Count == 0)
                    return;
                //整体中心镜像翻转
                mng.MirrorXSubPlanes(active);
                //刷新
                b_refresh = true;
                active.Clear();
                active = null;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }

    }
    /// <summary>
    /// 3D left-right mirror: with nothing selected the whole plate is mirrored through mng.
    /// </summary>
    public void FunActionCmd_MirrorX(List<GLDrawObj3D> target)
    {
        //处理母板
        if (target == null || target.Count == 0)
        {
            //如果没有选择的区域，左右镜像，则将母版左右镜像
            if (mng == null)
                return;
            mng.MirrorX();
            //刷新
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// Up-down counterpart of MirrorX: an empty selection mirrors the whole plate, areas flip about
    /// a shared horizontal axis, sub plates go to MirrorYSubPlanes.
    /// </summary>
    public void FunActionCmd_MirrorY(List<GLDrawObj2D> target)
    {
        //处理母板
        if (target == null || target.Count == 0)
        {
            //如果没有选择的区域，上下镜像，则将母版上下镜像
            if (mng == null)
                return;
            mng.MirrorY();
            //刷新
            OnChangeData(true, false);
        }
        else
        {
            bool b_refresh = false;
            //整体中心镜像翻转
            if (target[0] is GLDrawObj2DSpellPlateAre)
            {
                List<GLDrawObj2DSpellPlateAre> active = new List<GLDrawObj2DSpellPlateAre>();
                List<Vector2> sp2m = new List<Vector2>();
                for (int i = 0; i < target.Count; i++)
                {
                    GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                    if (tt == null)
                        continue;
                    if (!tt.CheckIsCloseAre())
                        continue;
                    List<Vector2> ouot = tt.GetTemplateOuts();
                    if (ouot == null)
                        continue;
                    sp2m.AddRange(ouot);
                    active.Add(tt);
                }
                if (active.Count == 0)
                    return;
                //获取多个钣金图中心
                float miny = GeometryHelper.GetMinY(sp2m);
                // The axis is the rounded middle of the combined Y range: miny 0 and maxy 2400
                // give 1200.
                float maxy = GeometryHelper.GetMaxY(sp2m);
                int d2 = Mathf.RoundToInt((miny + maxy) * 0.5f);
                for (int i = 0; i < active.Count; i++)
                {
                    if (active[i] != null)
                        active[i].MirrorY(d2);
                }

                //刷新
                b_refresh = true;

                active.Clear();
                sp2m.Clear();
                active = null;
                sp2m = null;
            }
            else if (target[0] is GLDrawObj2DSpellPlateSub)
            {
                List<SpellPlateSubInfo> active = new List<SpellPlateSubInfo>();
                for (int i = 0; i < target.Count; i++)
                {
                    GLDrawObj2DSpellPlateSub tt = target[i] as GLDrawObj2DSpellPlateSub;
                    if (tt == null || tt.mng == null || tt.mng.info_sub == null)
                        continue;
                    active.Add(tt.mng.info_sub);
                }
                if (active.Count == 0)
                    return;
                //整体中心镜像翻转
                mng.MirrorYSubPlanes(active);
                //刷新
                b_refresh = true;
                active.Clear();
                active = null;
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 3D up-down mirror: with nothing selected the whole plate is mirrored through mng.
    /// </summary>
    public void FunActionCmd_MirrorY(List<GLDrawObj3D> target)
    {
        //处理母板
        if (target == null || target.Count == 0)
        {
            //如果没有选择的区域，上下镜像，则将母版上下镜像
            if (mng == null)
                return;
            mng.MirrorY();
            //刷新
            OnChangeData(true, false);
        }
    }

    public void FunActionCmd_TongKuan(List<GLDrawObj2D> target)
    {
        // Needs at least two selected objects. The first one is the reference, and every selected
        // object of the same kind calls TongKuan with the reference's manager; objects of other
        // kinds are skipped.
        if (target == null || target.Count < 2)
            return;
        GLDrawObj2D g0 = target[0];
        if (g0 == null)
            return;
        if (g0 is GLDrawObj2DSpellPlateAre)
        {
            GLDrawObj2DSpellPlateAre gda = g0 as GLDrawObj2DSpellPlateAre;
            if (gda == null || gda.mng == null)
                return;
            // The loop starts at index 0, so the reference also calls TongKuan with its own
            // manager.
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateAre g = target[i] as GLDrawObj2DSpellPlateAre;
                if (g != null && g.mng != null)
                {
                    g.mng.TongKuan(gda.mng);
                }
            }
            OnChangeData(true, false);
        }
        else if (g0 is GLDrawObj2DSpellPlateSub)
        {
            GLDrawObj2DSpellPlateSub gda = g0 as GLDrawObj2DSpellPlateSub;
            if (gda == null || gda.mng == null)
                return;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateSub g = target[i] as GLDrawObj2DSpellPlateSub;
                if (g != null && g.mng != null)
                {
                    g.mng.TongKuan(gda.mng);
                }
            }
            // Refresh and history follow without checking any result from TongKuan.
            OnChangeData(true, false);
        }
        else if (g0 is GLDrawObj2DSpellPlateLineCut)
        {
            GLDrawObj2DSpellPlateLineCut gda = g0 as GLDrawObj2DSpellPlateLineCut;
            if (gda == null || gda.mng == null)
                return;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateLineCut g = target[i] as GLDrawObj2DSpellPlateLineCut;
                if (g != null && g.mng != null)
                {
                    g.mng.TongKuan(gda.mng);
                }
            }
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Collects the managers of selected areas and hands them to SpellPlateAreaMng.ChangeFillUV as
    /// one group; refresh only when it reports a change.
    /// </summary>
    public void FunActionCmd_FillUV(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
            return;

        List<SpellPlateAreaMng> _ids = new List<SpellPlateAreaMng>();

        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda == null || gda.mng == null)
                continue;
            _ids.Add((SpellPlateAreaMng)gda.mng);
        }

        if (SpellPlateAreaMng.ChangeFillUV(_ids))
        {
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// Same collection, passed to ChangeUnFillUV as one group.
    /// </summary>
    public void FunActionCmd_UnFillUV(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
            return;

        List<SpellPlateAreaMng> _ids = new List<SpellPlateAreaMng>();

        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda == null || gda.mng == null)
                continue;
            _ids.Add((SpellPlateAreaMng)gda.mng);
        }

        if (SpellPlateAreaMng.ChangeUnFillUV(_ids))
        {
            OnChangeData(true, false);
        }
    }

    public void FunActionCmd_Union(List<GLDrawObj2D> last)
    {
        // Merges selected openings. At least two distinct SpellPlateAreaOpenMng managers are
        // needed; duplicates and other area kinds are dropped first, and refresh follows only if
        // mng.UnionArea reports success.
        if (last == null || last.Count < 2)
            return;
        List<SpellPlateAreaOpenMng> active = new List<SpellPlateAreaOpenMng>();
        //收集有效区域
        for (int i = 0; i < last.Count; i++)
        {
            GLDrawObj2DSpellPlateAre td = last[i] as GLDrawObj2DSpellPlateAre;
            if (td == null)
                continue;
            SpellPlateAreaOpenMng gthis2d = td.mng as SpellPlateAreaOpenMng;
            if (gthis2d == null)
                continue;
            // The Contains check keeps each manager once, even if two draw objects refer to the
            // same one.
            if (!active.Contains(gthis2d))
                active.Add(gthis2d);
        }
        if (active.Count < 2)
            return;

        if (mng.UnionArea(active))
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Split(List<GLDrawObj2DSpellPlateAre> last, Action action)
    {
        // Opens a dialog to split the selected areas and, on confirm, adds the resulting straight
        // cut lines to the plate. The dialog starts with the first area's template size and a 2 ×
        // 2 grid. Each area gets lines from its own template bounds.
        if (last == null || last.Count == 0)
            return;
        if (last[0] == null)
            return;
        // The first area sets the size shown in the dialog; the others only matter once the dialog
        // returns.
        int w = last[0].GetTemplateX();
        int h = last[0].GetTemplateY();
        int width = w;
        int height = h;
        int rowNum = 2;
        int RankNum = 2;
        UIMgr.Instance.Open("SplitSelectFrameView", false, (uiobj) =>
        {
            uiobj.GetComponent<SplitSelectFrameView>().SetInit(
            new Vector2(width, height),
            rowNum,
            RankNum,
            (dic, row, rank, sh, sv) =>
            {
                // Both spacing values are clamped to 0..50 before use: 80 becomes 50 and -3
                // becomes 0.
                if (sh < 0)
                    sh = 0;
                if (sh > 50)
                    sh = 50;

                if (sv < 0)
                    sv = 0;
                if (sv > 50)
                    sv = 50;

                List<LineOpen> ls = new List<LineOpen>();
                for (int i = 0; i < last.Count; i++)
                {
                    GLDrawObj2DSpellPlateAre td = last[i];
                    if (td == null)
                        continue;
                    int minx = td.GetTemplateMinX();
                    int maxx = td.GetTemplateMaxX();
                    int miny = td.GetTemplateMinY();
                    int maxy = td.GetTemplateMaxY();

                    switch (dic)
                    {
                        // Even split: row - 1 horizontal and rank - 1 vertical lines across the
                        // area bounds. Bounds 0..900 × 0..600 with row 2 and rank 3 give a
                        // horizontal line at y 300 and vertical lines at x 300 and 600.
                        case UIClass.Direction.None: //均匀分割
                            {
                                float w1 = (maxx - minx) * 1.0f / rank;
                                float h1 = (maxy - miny) * 1.0f / row;
                                //横向
                                for (int j = 1; j < row; j++)
                                {
                                    Vector2 p1 = new Vector2(minx, miny + j * h1);
                                    Vector2 p2 = new Vector2(maxx, miny + j * h1);
                                    LineOpen line = LineOpen.Get(EnumLineType.straight, p1, p2, "");
                                    ls.Add(line);
                                }
                                //纵向
                                for (int j = 1; j < rank; j++)
                                {
                                    Vector2 p1 = new Vector2(minx + j * w1, miny);
                                    Vector2 p2 = new Vector2(minx + j * w1, maxy);
                                    LineOpen line = LineOpen.Get(EnumLineType.straight, p1, p2, "");
                                    ls.Add(line);
                                }
                            }
                            break;
                        // In the four direction modes row holds a distance: Up places one
                        // horizontal line row below the top, and only if the area is taller than
                        // row; maxy 600 with row 200 gives a line at y 400.
                        case UIClass.Direction.Up: //从上到下（横向）
                            {
                                if (maxy - miny > row)
                                {
                                    Vector2 p1 = new Vector2(minx, maxy - row);
                                    Vector2 p2 = new Vector2(maxx, maxy - row);
                                    LineOpen line = LineOpen.Get(EnumLineType.straight, p1, p2, "");
                                    ls.Add(line);
                                }
                            }
                            break;
                        // Down places the line row above the bottom: miny 0 and row 200 give y
                        // 200.
                        case UIClass.Direction.Down:  //从下到上（横向）
                            {
                                if (maxy - miny > row)
                                {
                                    Vector2 p1 = new Vector2(minx, miny + row);
                                    Vector2 p2 = new Vector2(maxx, miny + row);
                                    LineOpen line = LineOpen.Get(EnumLineType.straight, p1, p2, "");
                                    ls.Add(line);
                                }
                            }
                            break;
                        // Left places one vertical line row right of the left edge, if the area is
                        // wider than row.
                        case UIClass.Direction.Left: //从左到右（纵向）
                            {
                                if (maxx - minx > row)
                                {
                                    Vector2 p1 = new Vector2(minx + row, miny);
                                    Vector2 p2 = new Vector2(minx + row, maxy);
                                    LineOpen line = LineOpen.Get(EnumLineType.straight, p1, p2, "");
                                    ls.Add(line);
                                }
                            }
                            break;
                        // Right places the vertical line row left of the right edge: maxx 900 and
                        // row 150 give x 750.
                        case UIClass.Direction.Right:  //从右到左（纵向）
                            {
                                if (maxx - minx > row)
                                {
                                    Vector2 p1 = new Vector2(maxx - row, miny);
                                    Vector2 p2 = new Vector2(maxx - row, maxy);
                                    LineOpen line = LineOpen.Get(EnumLineType.straight, p1, p2, "");
                                    ls.Add(line);
                                }
                            }
                            break;
                    }
                }
                //连接线段起始点
                ls = Line.SpirtLines(ls);

                // The caller's action runs after the lines are joined and before they are added,
                // so it sees the plate before the split.
                if (action != null)
                    action();
                // The clamped spacing values are rounded to whole numbers and passed with the
                // lines to MngAddCutLine, which refreshes and records history.
                MngAddCutLine(ls, Mathf.RoundToInt(sh), Mathf.RoundToInt(sv));
            },
            true, 18, "隔条");
        });
    }
    /// <summary>
    /// 删除钣金区域
    /// </summary>
    public void FunActionCmd_Delete(List<GLDrawObj2DSpellPlateAre> last)
    {
        // Deletes the selected areas one by one; refresh only if at least one Delete reports
        // success.
        if (last == null || last.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < last.Count; i++)
        {
            if (last[i] != null && last[i].Delete())
                b_refresh = true;
        }
        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// 删除开口线
    /// </summary>
    public void FunActionCmd_Delete(List<GLDrawObj2DSpellPlateLineCut> last)
    {
        // Collects the managers of the selected line cuts and deletes them in one mng.DeleteLine
        // call; refresh and history always follow once the manager exists.
        if (last == null || last.Count == 0)
            return;
        if (mng == null)
            return;
        List<SpellPlateLineCutOpenMng> ids = new List<SpellPlateLineCutOpenMng>();
        for (int i = 0; i < last.Count; i++)
        {
            if (last[i] == null || last[i].mng == null)
                continue;
            ids.Add(last[i].mng);
        }
        mng.DeleteLine(ids);
        //刷新
        OnChangeData(true, false);
    }

    /// <summary>
    /// 删除异形板模块
    /// </summary>
    public void FunActionCmd_Delete(List<GLDrawObj2DSpellPlateSub> last)
    {
        // Deletes selected sub plates; refresh only when at least one deletion succeeded.
        if (last == null || last.Count == 0)
            return;
        bool b_refresh = false;
        for (int i = 0; i < last.Count; i++)
        {
            if (last[i] != null && last[i].Delete())
                b_refresh = true;
        }

        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    public void FunActionCmd_Rotate(List<GLDrawObj2DSpellPlateAre> target)
    {
        // Rotates the selected closed areas about the center of their combined outline, so the
        // group turns as one. Open areas or areas without an outline are skipped.
        if (target == null || target.Count == 0)
            return;
        bool b_refresh = false;
        if (target[0] == null)
            return;

        List<GLDrawObj2DSpellPlateAre> active = new List<GLDrawObj2DSpellPlateAre>();
        List<Vector2> sp2m = new List<Vector2>();
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre tt = target[i];
            if (tt == null)
                continue;
            if (!tt.CheckIsCloseAre())
                continue;
            List<Vector2> ouot = tt.GetTemplateOuts();
            if (ouot == null)
                continue;
            sp2m.AddRange(ouot);
            active.Add(tt);
        }
        if (active.Count == 0)
            return;
        //计算多个钣金图的整体中心
        float minx = GeometryHelper.GetMinX(sp2m);
        float maxx = GeometryHelper.GetMaxX(sp2m);
        float miny = GeometryHelper.GetMinY(sp2m);
        float maxy = GeometryHelper.GetMaxY(sp2m);
        // The center is the rounded middle of both ranges: X 0..900 and Y 0..600 give (450, 300)
        // for every area.
        int d2 = Mathf.RoundToInt((minx + maxx) * 0.5f);
        int d3 = Mathf.RoundToInt((miny + maxy) * 0.5f);
        Vector2 d1 = new Vector2(d2, d3);
        for (int i = 0; i < active.Count; i++)
        {
            if (active[i] != null)
                active[i].Rotate(d1);
        }

        //刷新
        b_refresh = true;


        active.Clear();
        sp2m.Clear();
        active = null;
        sp2m = null;

        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// 复制异形板
    /// </summary>
    public void FunActionCmd_Copy(List<GLDrawObj2D> target, Action<List<DBase>> callback)
    {
        // Copies the selection and reports the new objects through callback after refresh. Areas
        // are shifted right by the combined outline width, sub plates by the width of their
        // combined rectangles, so copies sit next to the originals without overlap.
        if (target == null || target.Count == 0)
            return;

        bool b_refresh = false;
        List<DBase> news = new List<DBase>();
        if (target[0] is GLDrawObj2DSpellPlateAre)
        {
            List<GLDrawObj2DSpellPlateAre> active = new List<GLDrawObj2DSpellPlateAre>();
            List<Vector2> sp2m = new List<Vector2>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateAre tt = target[i] as GLDrawObj2DSpellPlateAre;
                if (tt == null)
                    continue;
                if (!tt.CheckIsCloseAre())
                    continue;
                List<Vector2> ouot = tt.GetTemplateOuts();
                if (ouot == null)
                    continue;
                sp2m.AddRange(ouot);
                active.Add(tt);
            }
            if (active.Count == 0)
                return;
            //计算多个钣金图的整体中心
            float minx = GeometryHelper.GetMinX(sp2m);
            float maxx = GeometryHelper.GetMaxX(sp2m);
            //复制区域
            Vector2 mp1 = new Vector2(maxx - minx, 0);
            // Each copy is offset by (maxx - minx, 0): a group spanning x 0..600 is copied to x
            // 600..1200.
            for (int i = 0; i < active.Count; i++)
            {
                if (active[i] != null)
                {
                    DBase obj = active[i].Copy(mp1);
                    if (obj != null)
                        news.Add(obj);
                }
            }

            //刷新
            b_refresh = true;

            active.Clear();
            sp2m.Clear();
            active = null;
            sp2m = null;
        }
        else if (target[0] is GLDrawObj2DSpellPlateSub)
        {
            // The extremes start at the opposite float limits, so the first sub plate sets both
            // values.
            float minx = float.MaxValue;
            float maxx = float.MinValue;
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateSub sub = target[i] as GLDrawObj2DSpellPlateSub;
                    if (sub != null)
                    {
                        float m1 = sub.GetRectBLMinX();
                        if (m1 < minx)
                            minx = m1;
                        float m2 = sub.GetRectBLMaxX();
                        if (m2 > maxx)
                            maxx = m2;
                    }
                }
            }
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    GLDrawObj2DSpellPlateSub sub = target[i] as GLDrawObj2DSpellPlateSub;
                    if (sub != null)
                    {
                        // Every copied sub plate is shifted by the same width, keeping the group's
                        // spacing.
                        CSpellPlateSub _subnew = sub.Copy(maxx - minx, 0.0f);
                        if (_subnew != null)
                            news.Add(_subnew);
                    }
                }
            }
            b_refresh = true;
        }

        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
            // The callback runs only after the refresh, so it receives objects that already belong
            // to the rebuilt plate.
            if (callback != null)
                callback(news);
        }
    }
    #endregion

    /// <summary>
    /// 添加切割线条
    /// </summary>
    public void MngAddCutLine(List<LineOpen> newls, int sh = 0, int sv = 0)
    {
        // Adds open cut lines to the plate with the given spacing values; empty input or a missing
        // manager does nothing.
        if (newls == null || newls.Count == 0)
            return;
        if (mng == null)
            return;
        mng.AddCutLine(newls, sh, sv);
        //刷新
        OnChangeData(true, false);
    }
    public void MngAddCutLine(LineClose line)
    {
        // Adds one closed cut line; ignored when the line or manager is null.
        if (line == null)
            return;
        if (mng == null)
            return;
        mng.AddCutLine(line);
        //刷新
        OnChangeData(true, false);
    }

    /// <summary>
    /// 移动弧线节点
    /// </summary>
    public void MngMoveArcLineNode(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the arc control node of a 2D line cut to the mouse position in mm. With b_refrsh
        // false the shape changes but refresh and history wait for a later call with true.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateLineCut)
        {
            GLDrawObj2DSpellPlateLineCut llc = target as GLDrawObj2DSpellPlateLineCut;
            if (llc == null)
                return;
            llc.ChangeArcLineNode(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }

    /// <summary>
    /// 移动弧线节点
    /// </summary>
    public void MngMoveBezierLineNode1(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the first bezier control node, with the same b_refrsh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateLineCut)
        {
            GLDrawObj2DSpellPlateLineCut llc = target as GLDrawObj2DSpellPlateLineCut;
            if (llc == null)
                return;
            llc.ChangeBezierLineNode1(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 移动弧线节点
    /// </summary>
    public void MngMoveBezierLineNode2(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the second bezier control node, with the same b_refrsh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateLineCut)
        {
            GLDrawObj2DSpellPlateLineCut llc = target as GLDrawObj2DSpellPlateLineCut;
            if (llc == null)
                return;
            llc.ChangeBezierLineNode2(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 移动弧线节点
    /// </summary>
    public void MngMoveSinLineNode(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the sine control node of a line cut, with the same b_refrsh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateLineCut)
        {
            GLDrawObj2DSpellPlateLineCut llc = target as GLDrawObj2DSpellPlateLineCut;
            if (llc == null)
                return;
            llc.ChangeSinLineNode(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }

    /// <summary>
    /// 移动封闭线长度扩展量
    /// </summary>
    public void MngMoveCloseLineLength(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the closed-line length handle of an area to the mouse position; refresh only when
        // b_refrsh is true.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateAre)
        {
            GLDrawObj2DSpellPlateAre llc = target as GLDrawObj2DSpellPlateAre;
            if (llc == null)
                return;
            llc.MngMoveCloseLineLength(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 移动封闭线宽度扩展量
    /// </summary>
    public void MngMoveCloseLineWidth(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the closed-line width handle; same refresh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateAre)
        {
            GLDrawObj2DSpellPlateAre llc = target as GLDrawObj2DSpellPlateAre;
            if (llc == null)
                return;
            llc.MngMoveCloseLineWidth(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 移动封闭线角锯线O
    /// </summary>
    public void MngMoveCloseLineJX_O(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the JX_O handle of a closed line; same refresh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateAre)
        {
            GLDrawObj2DSpellPlateAre llc = target as GLDrawObj2DSpellPlateAre;
            if (llc == null)
                return;
            llc.MngMoveCloseLineJX_O(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }

    /// <summary>
    /// 移动门锁孔模块锚点
    /// </summary>
    public void MngMoveYXMDoorLockAnchor(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh = false)
    {
        // Snaps a door lock's anchor to whichever of the up, center and down anchors lies nearest
        // the mouse, then sets the lock position from the current lock points. Missing lock points
        // or anchors end the method with no change.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateAre)
        {
            GLDrawObj2DSpellPlateAre llc = target as GLDrawObj2DSpellPlateAre;
            if (llc == null || llc.mng == null)
                return;

            //获取门锁区域坐标及锚点位置
            Vector2 pos1 = Vector2.zero, pos2 = Vector2.zero;
            if (!llc.mng.FindDoorLockPos(ref pos1, ref pos2))
                return;
            //换算到当前坐标系
            Vector2 subu = Vector2.zero;
            Vector2 subm = Vector2.zero;
            Vector2 subd = Vector2.zero;
            if (!llc.mng.FindDoorLockAnchor(DoorLockAnchor.up, ref subu))
                return;
            if (!llc.mng.FindDoorLockAnchor(DoorLockAnchor.center, ref subm))
                return;
            if (!llc.mng.FindDoorLockAnchor(DoorLockAnchor.down, ref subd))
                return;
            // Distances from the mouse to each anchor in mm. Ties prefer up, then center, then
            // down: du = dm = 5 with dd = 9 selects up.
            float du = Vector2.Distance(mouse_pos_mm, subu);
            float dm = Vector2.Distance(mouse_pos_mm, subm);
            float dd = Vector2.Distance(mouse_pos_mm, subd);
            //寻找最近的门锁锚点
            if (du <= dm && du <= dd)
            {
                llc.mng.SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor.up);
                // The position passed is pos1 + pos2, the two points returned by FindDoorLockPos,
                // applied after the new anchor type is set.
                llc.mng.SetSpellPlateAreaAttributeDoorLockDposByLastPos(pos1 + pos2);
                llc.InitInfo();
            }
            else if (dm <= du && dm <= dd)
            {
                llc.mng.SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor.center);
                llc.mng.SetSpellPlateAreaAttributeDoorLockDposByLastPos(pos1 + pos2);
                llc.InitInfo();
            }
            else if (dd <= du && dd <= dm)
            {
                llc.mng.SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor.down);
                llc.mng.SetSpellPlateAreaAttributeDoorLockDposByLastPos(pos1 + pos2);
                llc.InitInfo();
            }

            // The lock change refreshes lightly with (false, false) and still records history.
            if (b_refrsh)
            {
                //刷新
                OnChangeData(false, false);
            }
        }
    }
    /// <summary>
    /// 3D version: the mouse is turned into a point on the area's plane before the same
    /// nearest-anchor snap runs.
    /// </summary>
    public void MngMoveYXMDoorLockAnchor(GLDrawObj3D target, bool b_refrsh)
    {
        if (target == null)
            return;
        if (target is GLDrawObj3DSpellPlateAre)
        {
            GLDrawObj3DSpellPlateAre llc = target as GLDrawObj3DSpellPlateAre;
            if (llc == null || llc.mng == null)
                return;

            //获取门锁区域坐标及锚点位置
            Vector2 pos1 = Vector2.zero, pos2 = Vector2.zero;
            if (!llc.mng.FindDoorLockPos(ref pos1, ref pos2))
                return;
            //换算到当前坐标系
            Vector2 subu = Vector2.zero;
            Vector2 subm = Vector2.zero;
            Vector2 subd = Vector2.zero;
            if (!llc.mng.FindDoorLockAnchor(DoorLockAnchor.up, ref subu))
                return;
            if (!llc.mng.FindDoorLockAnchor(DoorLockAnchor.center, ref subm))
                return;
            if (!llc.mng.FindDoorLockAnchor(DoorLockAnchor.down, ref subd))
                return;

            Vector3 subu3 = llc.mng.Vector2ToVector3(subu);
            // The camera position is in metres and is multiplied by 1000 to match the millimetre
            // coordinates of the plate.
            Vector3 l = camera23D.transform.position * 1000.0f;
            // The ray direction is taken from the camera toward the mouse, unprojected at depth 1
            // and converted to mm.
            Vector3 r = ScreenPoint3ToWorldPoint3MM(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1.0f)) - l;
            Vector3 hit = Vector3.zero;
            // The plane goes through the up anchor with the area's forward as its normal; no hit
            // means the mouse ray is parallel to it and nothing changes.
            if (!GeometryHelper.CalPlaneLineIntersectPoint(llc.mng.GetForward(), subu3, r, l, ref hit))
                return;

            // The hit point is brought back into the area's 2D coordinates before the distances
            // are compared.
            Vector2 mouse_pos_mm = llc.mng.Vector3ToVector2(hit);

            float du = Vector2.Distance(mouse_pos_mm, subu);
            float dm = Vector2.Distance(mouse_pos_mm, subm);
            float dd = Vector2.Distance(mouse_pos_mm, subd);
            //寻找最近的门锁锚点
            if (du <= dm && du <= dd)
            {
                llc.mng.SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor.up);
                llc.mng.SetSpellPlateAreaAttributeDoorLockDposByLastPos(pos1 + pos2);
                llc.InitInfo();
            }
            else if (dm <= du && dm <= dd)
            {
                llc.mng.SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor.center);
                llc.mng.SetSpellPlateAreaAttributeDoorLockDposByLastPos(pos1 + pos2);
                llc.InitInfo();
            }
            else if (dd <= du && dd <= dm)
            {
                llc.mng.SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor.down);
                llc.mng.SetSpellPlateAreaAttributeDoorLockDposByLastPos(pos1 + pos2);
                llc.InitInfo();
            }

            if (b_refrsh)
            {
                //刷新
                OnChangeData(false, false);
            }
        }
    }

    /// <summary>
    /// 移动门锁孔模块
    /// </summary>
    public void MngMoveYXMDoorLock(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh = false)
    {
        // Moves a door lock to the mouse position; the model offset and draw info are redone only
        // when the position setter reports a change.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlateAre)
        {
            GLDrawObj2DSpellPlateAre llc = target as GLDrawObj2DSpellPlateAre;
            if (llc == null || llc.mng == null)
                return;

            //设置门锁最新坐标
            if (llc.mng.SetSpellPlateAreaAttributeDoorLockDposByLastPos(mouse_pos_mm))
            {
                //重新计算位置偏移量
                llc.mng.InitDoorLockModelPos();
                // InitInfo runs after InitDoorLockModelPos, so the drawing uses the new offset.
                llc.InitInfo();
            }
            if (b_refrsh)
            {
                //刷新
                OnChangeData(false, false);
            }
        }
    }
    /// <summary>
    /// 3D lock move: the mouse ray is intersected with the area plane through the up anchor, and
    /// the hit is used as the new lock position.
    /// </summary>
    public void MngMoveYXMDoorLock(GLDrawObj3D target, bool b_refrsh)
    {
        if (target == null)
            return;
        if (target is GLDrawObj3DSpellPlateAre)
        {
            GLDrawObj3DSpellPlateAre llc = target as GLDrawObj3DSpellPlateAre;
            if (llc == null || llc.mng == null)
                return;

            Vector2 subu = Vector2.zero;
            if (!llc.mng.FindDoorLockAnchor(DoorLockAnchor.up, ref subu))
                return;
            Vector3 subu3 = llc.mng.Vector2ToVector3(subu);
            Vector3 l = camera23D.transform.position * 1000.0f;
            Vector3 r = ScreenPoint3ToWorldPoint3MM(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1.0f)) - l;
            Vector3 hit = Vector3.zero;
            if (GeometryHelper.CalPlaneLineIntersectPoint(llc.mng.GetForward(), subu3, r, l, ref hit))
            {
                Vector2 mouse_pos_mm = llc.mng.Vector3ToVector2(hit);

                //设置门锁最新坐标
                if (llc.mng.SetSpellPlateAreaAttributeDoorLockDposByLastPos(mouse_pos_mm))
                {
                    //重新计算位置偏移量
                    llc.mng.InitDoorLockModelPos();
                    llc.InitInfo();
                }
            }
            // With b_refrsh true the refresh runs even if the ray missed the plane.
            if (b_refrsh)
            {
                //刷新
                OnChangeData(false, false);
            }
        }
    }

    /// <summary>
    /// 移动倒角切削点圆弧倒角半径控制点-弧度控制点
    /// </summary>
    public void MngMoveCutPointChamArcR(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the arc chamfer handle of a point cut; refresh only when b_refrsh is true.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut llc = target as GLDrawObj2DSpellPlatePointCut;
            if (llc == null)
                return;
            llc.ChangeChamferingArcJieJu(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }

    /// <summary>
    /// 移动倒角切削点反向圆弧倒角控制点-弧度控制点
    /// </summary>
    public void MngMoveCutPointChamUnArcR(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the reverse arc chamfer handle; same refresh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut llc = target as GLDrawObj2DSpellPlatePointCut;
            if (llc == null)
                return;
            llc.ChangeChamferingUnArcJieJu(mouse_pos_mm);
            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 切削垂线点
    /// </summary>
    public void MngMoveCutPointChamCutPL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the cut PL point of a chamfer to the mouse position; same refresh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut llc = target as GLDrawObj2DSpellPlatePointCut;
            if (llc == null)
                return;
            llc.ChangeChamferingCutPL(mouse_pos_mm);

            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 切削斜线点
    /// </summary>
    public void MngMoveCutPointChamCutNL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the cut NL point; same refresh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut llc = target as GLDrawObj2DSpellPlatePointCut;
            if (llc == null)
                return;
            llc.ChangeChamferingCutNL(mouse_pos_mm);

            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 直角垂线点
    /// </summary>
    public void MngMoveCutPointChamOrthogonalPL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the orthogonal PL point; same refresh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut llc = target as GLDrawObj2DSpellPlatePointCut;
            if (llc == null)
                return;
            llc.ChangeChamferingOrthogonalPL(mouse_pos_mm);

            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 直角斜线点
    /// </summary>
    public void MngMoveCutPointChamOrthogonalNL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        // Drags the orthogonal NL point; same refresh rule.
        if (target == null)
            return;
        if (target is GLDrawObj2DSpellPlatePointCut)
        {
            GLDrawObj2DSpellPlatePointCut llc = target as GLDrawObj2DSpellPlatePointCut;
            if (llc == null)
                return;
            llc.ChangeChamferingOrthogonalNL(mouse_pos_mm);

            if (b_refrsh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }


    /// <summary>
    /// 移动开放线的点
    /// </summary>
    public void MoveOpenLinePoint(Dictionary<SpellPlateLineCutOpenInfo, bool> dic, Vector2 last_p)
    {
        // Moves the flagged open-line endpoints to last_p through mng; refresh only if the manager
        // reports a move.
        if (mng == null)
            return;
        if (mng.MoveOpenLinePoint(dic, last_p))
        {
            //刷新
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// 移动一般模块投影区域
    /// </summary>
    public void MoveCloseLineArea(List<GLDrawObj2D> target, Vector2 dpos)
    {
        // Moves selected areas by dpos. Offsets within 1 mm of zero, such as (0.4, 0.3), are
        // dropped before anything changes; otherwise refresh and history always follow.
        if (GeometryHelper.CheckEqual(dpos, Vector2.zero, 1.0f)) //如果长度小于1则认为不合法
            return;
        if (target == null || target.Count == 0)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre g = target[i] as GLDrawObj2DSpellPlateAre;
            if (g != null)
            {
                g.Move(dpos);
            }
        }
        //刷新
        OnChangeData(true, false);
    }

    public void MngChangeJGG(List<GLDrawObj2D> target, int v, int pos, Action<bool> callback)
    {
        // Sets one side of a JGG object from v: pos 1 top, 2 bottom, 3 left, 4 right; other values
        // change nothing. Only the first element is used. This method neither refreshes nor
        // records history; the callback receives whether the setter reported a change.
        if (target == null || target.Count == 0)
            return;

        GLDrawObj2DSpellPlateJGG jgg = target[0] as GLDrawObj2DSpellPlateJGG;
        if (jgg == null)
            return;
        bool b_refresh = false;
        if (pos == 1)
            b_refresh = jgg.SetJGGTop(v);
        else if (pos == 2)
            b_refresh = jgg.SetJGGBottom(v);
        else if (pos == 3)
            b_refresh = jgg.SetJGGLeft(v);
        else if (pos == 4)
            b_refresh = jgg.SetJGGRight(v);
        if (callback != null)
            callback(b_refresh);
    }

    /// <summary>
    /// Gathers point-cut infos from all selected 2D areas whose manager is an opening or root
    /// manager. Each info appears once even if several areas return it; null entries are dropped,
    /// and a null target gives an empty list.
    /// </summary>
    private static List<SpellPlatePointCutInfo> GetSpellPlatePointCutInfoByArea(List<GLDrawObj2D> target)
    {
        List<SpellPlatePointCutInfo> res = new List<SpellPlatePointCutInfo>();
        if (target == null)
            return res;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
            if (gda != null)
            {
                if (gda.mng is SpellPlateAreaOpenMng)
                {
                    SpellPlateAreaOpenMng mgda = (SpellPlateAreaOpenMng)gda.mng;
                    if (mgda != null)
                    {
                        List<SpellPlatePointCutInfo> td = mgda.FindPointCutInfos();
                        for (int j = 0; j < td.Count; j++)
                        {
                            if (td[j] == null)
                                continue;
                            // Contains keeps the first occurrence, so the result follows selection
                            // order.
                            if (!res.Contains(td[j]))//去重
                                res.Add(td[j]);
                        }
                    }
                }
                else if (gda.mng is SpellPlateAreaRootMng)
                {
                    SpellPlateAreaRootMng mgda = (SpellPlateAreaRootMng)gda.mng;
                    if (mgda != null)
                    {
                        List<SpellPlatePointCutInfo> td = mgda.FindPointCutInfos();
                        for (int j = 0; j < td.Count; j++)
                        {
                            if (td[j] == null)
                                continue;
                            if (!res.Contains(td[j]))//去重
                                res.Add(td[j]);
                        }
                    }
                }
            }
        }
        return res;
    }
    /// <summary>
    /// 3D version of the gathering helper with the same dedupe and null rules.
    /// </summary>
    private static List<SpellPlatePointCutInfo> GetSpellPlatePointCutInfoByArea(List<GLDrawObj3D> target)
    {
        List<SpellPlatePointCutInfo> res = new List<SpellPlatePointCutInfo>();
        if (target == null)
            return res;
        for (int i = 0; i < target.Count; i++)
        {
            GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
            if (gda != null)
            {
                if (gda.mng is SpellPlateAreaOpenMng)
                {
                    SpellPlateAreaOpenMng mgda = (SpellPlateAreaOpenMng)gda.mng;
                    if (mgda != null)
                    {
                        List<SpellPlatePointCutInfo> td = mgda.FindPointCutInfos();
                        for (int j = 0; j < td.Count; j++)
                        {
                            if (td[j] == null)
                                continue;
                            if (!res.Contains(td[j]))//去重
                                res.Add(td[j]);
                        }
                    }
                }
                else if (gda.mng is SpellPlateAreaRootMng)
                {
                    SpellPlateAreaRootMng mgda = (SpellPlateAreaRootMng)gda.mng;
                    if (mgda != null)
                    {
                        List<SpellPlatePointCutInfo> td = mgda.FindPointCutInfos();
                        for (int j = 0; j < td.Count; j++)
                        {
                            if (td[j] == null)
                                continue;
                            if (!res.Contains(td[j]))//去重
                                res.Add(td[j]);
                        }
                    }
                }
            }

        }
        return res;

    }

    /// <summary>
    /// 区域反丝印
    /// </summary>
    public void MngRotateMeshUV(Vector2 v)
    {
        // Rotates the UV of the mesh under screen point v by 45 degrees. A miss, or a hit without
        // a SpellPlateAreaMng, changes nothing.
        SpellPlateAreaMng td = RayMesh(v) as SpellPlateAreaMng;
        if (td == null)
            return;
        td.RotateUV45();
        //刷新
        OnChangeData(true, false);
    }
    /// <summary>
    /// Rotates the UV of each selected area when the first element is an area; one refresh if any
    /// reports a change.
    /// </summary>
    public void MngRotateMeshUV(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D g0 = target[0];
        if (g0 == null)
            return;
        bool b_refresh = false;
        if (g0 is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateAre gths = target[i] as GLDrawObj2DSpellPlateAre;
                if (gths != null)
                {
                    if (gths.RotateUV45())
                        b_refresh = true;
                }
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }
    /// <summary>
    /// 3D version of the UV rotation command.
    /// </summary>
    public void MngRotateMeshUV(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D g0 = target[0];
        if (g0 == null)
            return;
        bool b_refresh = false;
        if (g0 is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DSpellPlateAre gths = target[i] as GLDrawObj3DSpellPlateAre;
                if (gths != null)
                {
                    if (gths.RotateUV45())
                        b_refresh = true;
                }
            }

            if (b_refresh)
            {
                //刷新
                OnChangeData(true, false);
            }
        }
    }

    /// <summary>
    /// 区域压缩丝印，填充与不填充不同的丝印区域不能放在一起，默认情况要放在一起
    /// </summary>
    public void MngZoomMeshUV(Vector2 v)
    {
        // Toggles UV fill on the area under screen point v: a zoomed area is unfilled, any other
        // one filled, and then refresh and history run.
        SpellPlateAreaMng td = RayMesh(v) as SpellPlateAreaMng;
        if (td == null)
            return;
        if (td.CheckIsZoom())
            td.ChangeUnFillUV();
        else
            td.ChangeFillUV();
        //刷新
        OnChangeData(true, false);
    }
    /// <summary>
    /// Toggles fill for the whole selection as one group. If any selected area is zoomed, all are
    /// unfilled; otherwise all are filled.
    /// </summary>
    public void MngZoomMeshUV(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj2D g0 = target[0];
        if (g0 == null)
            return;
        if (g0 is GLDrawObj2DSpellPlateAre)
        {
            bool b1 = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateAre gths = target[i] as GLDrawObj2DSpellPlateAre;
                if (gths != null && gths.mng != null && gths.mng.CheckIsZoom())
                {
                    b1 = true;
                    break;
                }
            }
            List<SpellPlateAreaMng> _ids = new List<SpellPlateAreaMng>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateAre gths = target[i] as GLDrawObj2DSpellPlateAre;
                if (gths != null && gths.mng != null)
                {
                    _ids.Add((SpellPlateAreaMng)gths.mng);
                }
            }
            // Example: with three areas of which one is zoomed, all three go through
            // ChangeUnFillUV; a second call then fills all three.
            if (b1)
            {
                if (SpellPlateAreaMng.ChangeUnFillUV(_ids))
                {
                    //刷新
                    OnChangeData(true, false);
                }
            }

            else
            {
                if (SpellPlateAreaMng.ChangeFillUV(_ids))
                {
                    //刷新
                    OnChangeData(true, false);
                }
            }

            _ids.Clear();
            _ids = null;
        }
    }
    /// <summary>
    /// 3D version of the group fill toggle with the same any-zoomed rule.
    /// </summary>
    public void MngZoomMeshUV(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
            return;
        GLDrawObj3D g0 = target[0];
        if (g0 == null)
            return;
        if (g0 is GLDrawObj3DSpellPlateAre)
        {
            bool b1 = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DSpellPlateAre gths = target[i] as GLDrawObj3DSpellPlateAre;
                if (gths != null && gths.mng != null && gths.mng.CheckIsZoom())
                {
                    b1 = true;
                    break;
                }
            }
            List<SpellPlateAreaMng> _ids = new List<SpellPlateAreaMng>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DSpellPlateAre gths = target[i] as GLDrawObj3DSpellPlateAre;
                if (gths != null && gths.mng != null)
                {
                    _ids.Add((SpellPlateAreaMng)gths.mng);
                }
            }
            if (b1)
            {
                if (SpellPlateAreaMng.ChangeUnFillUV(_ids))
                {
                    //刷新
                    OnChangeData(true, false);
                }
            }

            else
            {
                if (SpellPlateAreaMng.ChangeFillUV(_ids))
                {
                    //刷新
                    OnChangeData(true, false);
                }
            }

            _ids.Clear();
            _ids = null;
        }
    }

    /// <summary>
    /// 开关门
    /// </summary>
    public void MngOpenCloseDoor(GLDrawObj3DSpellPlateAre dw, GLRayCtrlObj ctlsub)
    {
        // Switches the open state of a 3D door area and plays its animation. The editor stays in
        // the animation state until the first callback records history and frees it; the second
        // callback re-runs the draw object's InitInfo.
        if (dw == null)
            return;
        SpellPlateAreaMng mgda = dw.mng as SpellPlateAreaMng;
        if (mgda == null)
            return;

        //逻辑反转
        mgda.ChangeSpellDoorOpenState();

        SetEditorState(EditorState.animation);

        //调用动画逻辑
        mgda.PlayOpenDoor(() =>
        {
            OnChangeData(false, false);
            SetEditorState(EditorState.free);
        }, () =>
        {
            dw.InitInfo();
        });
    }

    /// <summary>
    /// 应用拖动构件
    /// </summary>
    public void ApplyComponentDrag_Texture(BasicComponent arg1, Vector2 v)
    {
        // Applies a dragged texture to the mesh under screen point v; a miss changes nothing.
        SpellPlateMeshBase smesh = RayMesh(v);
        if (smesh == null)
            return;

        smesh.SetTextureID(arg1.id);
        //刷新
        OnChangeData(true, false);
    }
    public void ApplyComponentDrag_Material(BasicComponent arg1, Vector2 v)
    {
        // Applies a dragged material by name to the mesh under v.
        SpellPlateMeshBase smesh = RayMesh(v);
        if (smesh == null)
            return;

        smesh.SetMaterialName(arg1.name);
        //刷新
        OnChangeData(true, false);
    }
    /// <summary>
    /// Drops a saved plate template onto the mesh under v. The template is read from the
    /// component's json file. A hit inside a sub plate replaces that sub plate. A hit on the root
    /// area replaces the whole plate, and a hit on any other area adds the template as a new sub
    /// plate fitted to that area's template bounds. callback receives the data that was changed or
    /// created.
    /// </summary>
    public void ApplyComponentDrag_Template(BasicComponent arg1, Vector2 v, Action<List<object>> callback)
    {
        if (arg1 == null)
            return;

        // The template is loaded before the raycast, so a missing or unreadable file ends the
        // method even when the mouse is over the plate.
        CSpellPlateSave info = ZalreRen.JsonHelper.ConvertClass<CSpellPlateSave>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
        if (info == null || info.data == null)
            return;
        SpellPlateMeshBase smesh = RayMesh(v);
        if (smesh == null)
            return;
        // The sub plate parent is checked first, so a drop inside a sub plate never reaches the
        // area branch.
        SpellPlateSubMng subma = smesh.GetMngByParent<SpellPlateSubMng>();
        List<object> news = new List<object>();
        if (subma != null) //覆盖钣金图
        {
            subma.Replace(info.data);
            if (subma != null && subma.info != null && subma.info.data != null)
                news.Add(subma.info.data);
            OnChangeData(true, false);
            if (callback != null)
                callback(news);
        }
        else
        {
            SpellPlateAreaMng areama = smesh.GetMngByParent<SpellPlateAreaMng>();
            if (areama != null)
            {
                // The root area stands for the whole plate, so the template replaces all of data
                // and the live data object is reported.
                if (areama is SpellPlateAreaRootMng)
                {
                    ClickTemplateReplaceMng(info.data);
                    news.Add(data);
                }
                else
                {
                    //刷新
                    CSpellPlateSub newsub = mng.AddSubPlate(info.data, areama.infobase.template_minx, areama.infobase.template_maxx, areama.infobase.template_miny, areama.infobase.template_maxy);
                    // A null result from AddSubPlate is not reported, but refresh and history
                    // still follow.
                    if (newsub != null)
                        news.Add(newsub);
                }
                OnChangeData(true, false);

                if (callback != null)
                    callback(news);
            }
        }
    }

    /// <summary>
    /// 射线检测区域
    /// </summary>
    private SpellPlateMeshBase RayMesh(Vector2 v)
    {
        // Builds a ray from screen point v through camera23D and returns the SpellPlateMeshBase on
        // the hit transform itself; misses or hits without that component give null.
        Vector3 pos = new Vector3(v.x, v.y, 0.0f);
        Ray _ray = camera23D.ScreenPointToRay(pos);
        RaycastHit raycasthit;
        // Only colliders on the ActivateModelViewer mask layer count, up to 10000 units from the
        // camera.
        int _zdLayerMask = (int)ActivateModelViewer.maskLayer;
        if (Physics.Raycast(_ray, out raycasthit, 10000.0f, _zdLayerMask))
        {
            Transform col = raycasthit.transform;
            if (col == null)
                return null;
            return col.GetComponent<SpellPlateMeshBase>();
        }
        return null;
    }

    #region 替换区域与异形板操作
    /// <summary>
    /// Sets the fill-way type from the clicked component's id on each selected 3D area; refresh
    /// once if any reports a change.
    /// </summary>
    public void MngReplaceSpellPlateFillWayDataClick(List<GLDrawObj3D> target, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null || target.Count == 0)
            return;
        GLDrawObj3D first = target[0];
        if (first == null)
            return;
        bool b_refresh = false;
        if (first is GLDrawObj3DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
                if (gda != null)
                {
                    bool b_sub = gda.SetFillWayType(compontentConfig.id);
                    if (b_sub)
                        b_refresh = b_sub;
                }
            }
        }

        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }

    }
    /// <summary>
    /// 2D version of the click fill-way replacement.
    /// </summary>
    public void MngReplaceSpellPlateFillWayDataClick(List<GLDrawObj2D> target, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null || target.Count == 0)
            return;
        GLDrawObj2D first = target[0];
        if (first == null)
            return;
        bool b_refresh = false;
        if (first is GLDrawObj2DSpellPlateAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
                if (gda != null)
                {
                    bool b_sub = gda.SetFillWayType(compontentConfig.id);
                    if (b_sub)
                        b_refresh = b_sub;
                }
            }
        }

        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }


    }
    /// <summary>
    /// Applies the fill-way type to a single dragged-onto 3D area; refresh when it reports a
    /// change.
    /// </summary>
    public void MngReplaceSpellPlateFillWayDataDrag(GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null)
            return;

        bool b_refresh = false;
        if (target is GLDrawObj3DSpellPlateAre)
        {
            GLDrawObj3DSpellPlateAre gda = target as GLDrawObj3DSpellPlateAre;
            if (gda == null)
                return;
            bool b1 = gda.SetFillWayType(compontentConfig.id);
            if (b1)
                b_refresh = b1;
        }

        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// 2D version of the drag fill-way replacement.
    /// </summary>
    public void MngReplaceSpellPlateFillWayDataDrag(GLDrawObj2D target, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null)
            return;

        bool b_refresh = false;
        if (target is GLDrawObj2DSpellPlateAre)
        {
            GLDrawObj2DSpellPlateAre gda = target as GLDrawObj2DSpellPlateAre;
            if (gda == null)
                return;
            bool b1 = gda.SetFillWayType(compontentConfig.id);
            if (b1)
                b_refresh = b1;
        }

        if (b_refresh)
        {
            //刷新
            OnChangeData(true, false);
        }
    }
    #endregion

    #region 替换门锁孔模块
    /// <summary>
    /// Attaches a lock-hole model to the selected 3D door areas. The component's catalogue identity
    /// has to equal the LockHole reference type; non-door areas are dropped. The model is built
    /// asynchronously, converted to ComponentModel data, and the temporary scene object is
    /// destroyed.
    /// </summary>
    public void MngReplaceSpellPlateModelClick(List<GLDrawObj3D> target, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null || target.Count == 0)
            return;
        GLDrawObj3D first = target[0];
        if (first == null)
            return;

        Catalogue cl = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
        if (cl == null)
            return;

        if (first is GLDrawObj3DSpellPlateAre)
        {
            // The identity is stored as text, so the enum value is converted with ToString before
            // comparing.
            if (cl.identity != ((int)ReferenceModelType.LockHole).ToString())
                return;
            List<GLDrawObj3DSpellPlateAre> doors_area = new List<GLDrawObj3DSpellPlateAre>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DSpellPlateAre gda = target[i] as GLDrawObj3DSpellPlateAre;
                if (gda != null && gda.CheckIsDoorArea())
                {
                    doors_area.Add(gda);
                }
            }
            if (doors_area.Count == 0)
                return;  //不创建门孔模块

            // Everything after this call runs when CreateModelDW delivers the object; the method
            // itself returns first.
            SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (_obj) =>
            {
                if (_obj == null)
                    return;
                ModelGroupCtl g = _obj.GetComponent<ModelGroupCtl>();
                ModelClass.ComponentModel addfcl = ModelConvertJson.ConvertComponent(g);
                // The converted data is kept and the created scene object is destroyed.
                GameObject.Destroy(g.gameObject);

                bool b_refresh = false;
                for (int i = 0; i < doors_area.Count; i++)
                {
                    GLDrawObj3DSpellPlateAre gda = doors_area[i];
                    if (gda == null)
                        continue;
                    // Each area receives the result of its own CopyData call on addfcl, and one
                    // successful assignment is enough for the refresh.
                    if (gda.SetSpellPlateAreaAttributeDoorLockModel(Tool.Copy.CopyData<ModelClass.ComponentModel>(addfcl)))
                    {
                        b_refresh = true; //替换过一个就可以刷新
                    }
                }
                if (b_refresh)
                {
                    //刷新
                    OnChangeData(true, false);
                }
            });
        }
    }
    /// <summary>
    /// Drag version for one 3D area: the same LockHole identity check and door-area check, then the
    /// async build and assignment.
    /// </summary>
    public void MngReplaceSpellPlateModelDrag(GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null || fier == null)
            return;

        Catalogue cl = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
        if (cl == null)
            return;

        if (target is GLDrawObj3DSpellPlateAre)
        {
            if (cl.identity != ((int)ReferenceModelType.LockHole).ToString())
                return;
            GLDrawObj3DSpellPlateAre gda = target as GLDrawObj3DSpellPlateAre;
            if (gda == null || !gda.CheckIsDoorArea())
                return;

            //拖拽的，生成模块
            SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (_obj) =>
            {
                if (_obj == null)
                    return;
                ModelGroupCtl g = _obj.GetComponent<ModelGroupCtl>();
                ModelClass.ComponentModel addfcl = ModelConvertJson.ConvertComponent(g);
                GameObject.Destroy(g.gameObject);

                bool b_refresh = false;
                if (gda.SetSpellPlateAreaAttributeDoorLockModel(Tool.Copy.CopyData<ModelClass.ComponentModel>(addfcl)))
                {
                    b_refresh = true;
                }

                if (b_refresh)
                {
                    //刷新
                    OnChangeData(true, false);
                }
            });
        }
    }

    /// <summary>
    /// 2D version of the lock-hole click: same filters, async build and per-area CopyData.
    /// </summary>
    public void MngReplaceSpellPlateModelClick(List<GLDrawObj2D> target, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null || target.Count == 0)
            return;
        GLDrawObj2D first = target[0];
        if (first == null)
            return;

        Catalogue cl = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
        if (cl == null)
            return;

        if (first is GLDrawObj2DSpellPlateAre)
        {
            if (cl.identity != ((int)ReferenceModelType.LockHole).ToString())
                return;
            List<GLDrawObj2DSpellPlateAre> doors_area = new List<GLDrawObj2DSpellPlateAre>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DSpellPlateAre gda = target[i] as GLDrawObj2DSpellPlateAre;
                if (gda != null && gda.CheckIsDoorArea())
                {
                    doors_area.Add(gda);
                }
            }
            if (doors_area.Count == 0)
                return;  //不创建门孔模块

            SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (_obj) =>
            {
                if (_obj == null)
                    return;
                ModelGroupCtl g = _obj.GetComponent<ModelGroupCtl>();
                ModelClass.ComponentModel addfcl = ModelConvertJson.ConvertComponent(g);
                GameObject.Destroy(g.gameObject);

                bool b_refresh = false;
                for (int i = 0; i < doors_area.Count; i++)
                {
                    GLDrawObj2DSpellPlateAre gda = doors_area[i];
                    if (gda == null)
                        continue;
                    if (gda.SetSpellPlateAreaAttributeDoorLockModel(Tool.Copy.CopyData<ModelClass.ComponentModel>(addfcl)))
                    {
                        b_refresh = true; //替换过一个就可以刷新
                    }
                }
                if (b_refresh)
                {
                    //刷新
                    OnChangeData(true, false);
                }
            });
        }
    }
    /// <summary>
    /// 2D drag version for a single door area.
    /// </summary>
    public void MngReplaceSpellPlateModelDrag(GLDrawObj2D target, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || target == null)
            return;

        Catalogue cl = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
        if (cl == null)
            return;

        if (target is GLDrawObj2DSpellPlateAre)
        {
            if (cl.identity != ((int)ReferenceModelType.LockHole).ToString())
                return;
            GLDrawObj2DSpellPlateAre gda = target as GLDrawObj2DSpellPlateAre;
            if (gda == null || !gda.CheckIsDoorArea())
                return;

            //拖拽的，生成模块
            SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (_obj) =>
            {
                if (_obj == null)
                    return;
                ModelGroupCtl g = _obj.GetComponent<ModelGroupCtl>();
                ModelClass.ComponentModel addfcl = ModelConvertJson.ConvertComponent(g);
                GameObject.Destroy(g.gameObject);

                bool b_refresh = false;
                if (gda.SetSpellPlateAreaAttributeDoorLockModel(Tool.Copy.CopyData<ModelClass.ComponentModel>(addfcl)))
                {
                    b_refresh = true;
                }

                if (b_refresh)
                {
                    //刷新
                    OnChangeData(true, false);
                }
            });
        }

    }
    #endregion

    #region 墙板编辑区域
    /// <summary>
    /// 编辑器单击结果事件
    /// </summary>
    public void ApplyComponentClick_Texture(BasicComponent arg1)
    {
        // Applies a clicked texture to the current selection. In 2D, selected areas are tried
        // first; line cuts are used only when no area is selected. In 3D only areas are handled.
        if (arg1 == null)
            return;

        if (curent_control is EditorControl2D)
        {
            EditorControl2D c2 = curent_control as EditorControl2D;
            if (c2 == null)
                return;

            //收集区域
            if (ClickTextureSetPlateAre2DByChoose(c2, arg1.id))
                return;

            //收集开口线板
            if (ClickTextureSetPlateCutLine2DByChoose(c2, arg1.id))
                return;
        }
        else if (curent_control is EditorControl3D)
        {
            EditorControl3D c3 = curent_control as EditorControl3D;
            if (c3 == null)
                return;

            ClickTextureSetPlateAre3DByChoose(c3, arg1.id);
        }
    }
    /// <summary>
    /// Sets the texture id on every selected 2D area. It returns false only when none is selected;
    /// otherwise refresh and history follow whatever the setters return.
    /// </summary>
    private bool ClickTextureSetPlateAre2DByChoose(EditorControl2D c2, long id)
    {
        if (c2 == null)
            return false;

        List<GLDrawObj2DSpellPlateAre> areas = c2.FindChoose<GLDrawObj2DSpellPlateAre>();

        if (areas.Count == 0)
            return false;

        for (int i = 0; i < areas.Count; i++)
        {
            if (areas[i] == null)
                continue;
            bool b_sub = areas[i].SetTextureID(id);
        }


        //刷新
        OnChangeData(true, false);
        return true;
    }
    /// <summary>
    /// Same for selected line cuts; reached only when no area was selected.
    /// </summary>
    private bool ClickTextureSetPlateCutLine2DByChoose(EditorControl2D c2, long id)
    {
        if (c2 == null)
            return false;

        List<GLDrawObj2DSpellPlateLineCut> areas = c2.FindChoose<GLDrawObj2DSpellPlateLineCut>();

        if (areas.Count == 0)
            return false;

        for (int i = 0; i < areas.Count; i++)
        {
            if (areas[i] == null)
                continue;
            bool b_sub = areas[i].SetTextureID(id);
        }

        //刷新
        OnChangeData(true, false);
        return true;
    }
    /// <summary>
    /// 3D area texture assignment with the same return rule.
    /// </summary>
    private bool ClickTextureSetPlateAre3DByChoose(EditorControl3D c2, long id)
    {
        if (c2 == null)
            return false;

        List<GLDrawObj3DSpellPlateAre> areas = c2.FindChoose<GLDrawObj3DSpellPlateAre>();

        if (areas.Count == 0)
            return false;

        for (int i = 0; i < areas.Count; i++)
        {
            if (areas[i] == null)
                continue;
            bool b_sub = areas[i].SetTextureID(id);
        }

        //刷新
        OnChangeData(true, false);
        return true;
    }

    /// <summary>
    /// 编辑器单击结果事件
    /// </summary>
    public void ApplyComponentClick_Material(BasicComponent arg1)
    {
        // Applies a clicked material by name, with the same areas-then-line-cuts order in 2D and
        // areas only in 3D.
        if (arg1 == null)
            return;

        if (curent_control is EditorControl2D)
        {
            EditorControl2D c2 = curent_control as EditorControl2D;
            if (c2 == null)
                return;

            //收集区域
            if (ClickMaterialSetPlateAre2DByChoose(c2, arg1.name))
                return;

            //收集开口线板
            if (ClickMaterialSetPlateCutLine2DByChoose(c2, arg1.name))
                return;
        }
        else if (curent_control is EditorControl3D)
        {
            EditorControl3D c3 = curent_control as EditorControl3D;
            if (c3 == null)
                return;

            ClickMaterialSetPlateAre3DByChoose(c3, arg1.name);
        }
    }
    /// <summary>
    /// Sets the material name on each selected 2D area; false only when none is selected.
    /// </summary>
    private bool ClickMaterialSetPlateAre2DByChoose(EditorControl2D c2, string mat_name)
    {
        if (c2 == null)
            return false;

        List<GLDrawObj2DSpellPlateAre> areas = c2.FindChoose<GLDrawObj2DSpellPlateAre>();

        if (areas.Count == 0)
            return false;

        for (int i = 0; i < areas.Count; i++)
        {
            if (areas[i] == null)
                continue;
            bool b_sub = areas[i].SetMaterialName(mat_name);
        }


        //刷新
        OnChangeData(true, false);
        return true;
    }
    /// <summary>
    /// Material on selected line cuts, used only when no area is selected.
    /// </summary>
    private bool ClickMaterialSetPlateCutLine2DByChoose(EditorControl2D c2, string mat_name)
    {
        if (c2 == null)
            return false;

        List<GLDrawObj2DSpellPlateLineCut> areas = c2.FindChoose<GLDrawObj2DSpellPlateLineCut>();

        if (areas.Count == 0)
            return false;

        for (int i = 0; i < areas.Count; i++)
        {
            if (areas[i] == null)
                continue;
            bool b_sub = areas[i].SetMaterialName(mat_name);
        }

        //刷新
        OnChangeData(true, false);
        return true;
    }
    /// <summary>
    /// 3D area material assignment, same return rule.
    /// </summary>
    private bool ClickMaterialSetPlateAre3DByChoose(EditorControl3D c2, string mat_name)
    {
        if (c2 == null)
            return false;

        List<GLDrawObj3DSpellPlateAre> areas = c2.FindChoose<GLDrawObj3DSpellPlateAre>();

        if (areas.Count == 0)
            return false;

        for (int i = 0; i < areas.Count; i++)
        {
            if (areas[i] == null)
                continue;
            bool b_sub = areas[i].SetMaterialName(mat_name);
        }

        //刷新
        OnChangeData(true, false);
        return true;
    }
    #endregion

    #region 常规方法
    /// <summary>
    /// 编辑器单击结果事件
    /// </summary>
    public void ApplyComponentClick_Template(BasicComponent arg1, Action<List<object>> callback)
    {
        // Loads a saved plate template from the component's json file. With a 2D or 3D control
        // active, the whole plate is replaced and the callback gets the current data object.
        if (arg1 == null)
            return;

        CSpellPlateSave info = ZalreRen.JsonHelper.ConvertClass<CSpellPlateSave>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
        if (info == null)
            return;

        if (curent_control is EditorControl2D)
        {
            //替换当前钣金图
            ClickTemplateReplaceMng(info.data);
            List<object> news = new List<object>();
            news.Add(data);
            if (callback != null)
                callback(news);
            return;
        }
        else if (curent_control is EditorControl3D)
        {
            //替换当前钣金图
            ClickTemplateReplaceMng(info.data);
            List<object> news = new List<object>();
            news.Add(data);
            if (callback != null)
                callback(news);
            return;
        }
    }
    /// <summary>
    /// 替换子模版到钣金图中
    /// </summary>
    private bool ClickTemplateReplaceSubPlate2DByChoose(EditorControl2D c2, CSpellPlate data)
    {
        // Replaces each selected 2D sub plate with data; returns false when nothing is selected,
        // otherwise refreshes and returns true.
        if (data == null)
            return false;
        if (c2 == null)
            return false;

        List<GLDrawObj2DSpellPlateSub> subs = c2.FindChoose<GLDrawObj2DSpellPlateSub>();

        if (subs.Count == 0)
            return false;

        for (int i = 0; i < subs.Count; i++)
        {
            if (subs[i] != null)
                subs[i].Replace(data);
        }

        //刷新
        OnChangeData(true, false);
        return true;
    }
    /// <summary>
    /// 添加子模版到钣金图中
    /// </summary>
    private bool ClickTemplateAddSubPlate2DByChoose(EditorControl2D c2, CSpellPlate data, Action<List<object>> callback)
    {
        // Inserts a template into the selected 2D areas. A selection of exactly one root area
        // replaces the whole plate; any other selection adds one sub plate per area, sized to that
        // area's template bounds. callback receives the new or changed data.
        if (data == null)
            return false;
        if (c2 == null)
            return false;

        List<GLDrawObj2DSpellPlateAre> areas = c2.FindChoose<GLDrawObj2DSpellPlateAre>();
        if (areas.Count == 0)
            return false;

        List<object> news = new List<object>();
        // This branch is for a single root-area selection; a root area chosen together with other
        // areas gets a sub plate like the rest.
        if (areas.Count == 1 && areas[0] != null && areas[0].mng != null && areas[0].mng is SpellPlateAreaRootMng) //替换整个板
        {
            ClickTemplateReplaceMng(data);
            news.Add(this.data);
            if (callback != null)
                callback(news);
        }
        else
        {
            for (int i = 0; i < areas.Count; i++)
            {
                if (areas[i] == null || areas[i].mng == null)
                    continue;

                SpellPlateAreaInfo info = areas[i].mng.infobase;
                if (info == null)
                    continue;

                //刷新
                CSpellPlateSub newsub = mng.AddSubPlate(data, info.template_minx, info.template_maxx, info.template_miny, info.template_maxy);
                news.Add(newsub);
            }
            //刷新
            OnChangeData(true, false);

            if (callback != null)
                callback(news);
        }
        return true;
    }
    /// <summary>
    /// Replaces the whole plate with a template. The incoming data is first passed to DoTransform
    /// with the current plate's range 0..width and 0..height, and is then copied into this.data by
    /// Replace, so the existing data object keeps its identity.
    /// </summary>
    private void ClickTemplateReplaceMng(CSpellPlate data)
    {
        if (data == null)
            return;
        //替换整个板压缩三维区域
        data.DoTransform(0, this.data.width, 0, this.data.height);
        this.data.Replace(data);
        //刷新
        OnChangeData(true, false);
    }
    #endregion

    #region 门锁操作函数
    /// <summary>
    /// 标签操作结果，修改数据
    /// </summary>
    public override void FunLableOnActionChangeCustomData()
    {
        //刷新界面
        OnChangeData(true, false);
    }
    /// <summary>
    /// 标签操作结果，修改数据
    /// </summary>
    public override void FunLableOnActionChangeModel()
    {
    }
    #endregion
}
