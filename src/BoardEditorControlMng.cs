/*
 * Drives the board editor: it holds one DataBoard, rebuilds an MngBoard component from it, and
 * turns editing commands from the UI and the 2D/3D controls into changes on that board.
 * CreateControl attaches the controller to the camera object, then calls SetData, Init, the
 * camera-view restore and the initial history backup, in that order. Almost every command changes
 * the selected drawing objects or mng, then calls OnChangeData, which refreshes the meshes and
 * asks the current 2D or 3D control for a snapshot to push into history. Restoring a snapshot goes
 * the other way: its data is copied into the same DataBoard, the control re-parses it and
 * everything is refreshed. Save, save-as and the output command switch the editor state and set it
 * back to free in their completion callbacks.
 */
using CommFun;
using Config;
using Custom.Data.Board;
using Custom.Helper;
using Custom.Mng;
using Custom.Mng.Board;
using Data.Common;
using DG.Tweening;
using BelraDor;
using GLDraw;
using ModelClass;
using RP_Effect;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Both the 2D and 3D child controls, the GL drawer and the label manager are added to this same
/// GameObject, and each gets a reference back to this controller.
/// </summary>
public class BoardEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Raised by CallBackEditorOK with the edited board, after history has been cleared.
    /// </summary>
    public System.Action<DataBoard> ActionEditorOK;
    
    public override EditorType type
    {
        get
        {
            return EditorType.board;
        }
    }

    /// <summary>
    /// Only SetData assigns this field; history restore and template loading call Replace on it
    /// instead of reassigning it, so every holder of this instance sees the new content.
    /// </summary>
    private DataBoard data { get; set; }
    /// <summary>
    /// Null until RefreshMeshObjs builds it and again after DestroyCustomMeshMng; the forwarding
    /// helpers below return zero, null or their input while it is null.
    /// </summary>
    public MngBoard mng { get; private set; }

    /// <summary>
    /// Created in InitHistory; the undo-style commands and the Check methods treat a null value as
    /// "nothing to do".
    /// </summary>
    public EditorHistory<BoardDataHistory> history { get; protected set; }
    /// <summary>
    /// Each value is a list of outlines, and each outline is a list of 2D points.
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> reference_holes { get; protected set; } //其他参考板材开孔map


    #region 流程

    /// <summary>
    /// Only stores the arguments and builds the light manager and effect data; nothing is drawn
    /// yet. label_parent must be set here before Init, because InitLable passes it to the label
    /// manager. _light2d is used only for the effect data, while _light3dmy feeds both the light
    /// manager and the effect data.
    /// </summary>
    public void SetData(Light _light2d, Light _light3dmy, Transform label_parent,
        EditorControlMng parent, DataBoard data, BasicComponent com,
        Dictionary<object, List<List<Vector2>>> reference_holes, EditorWhereInType intype,
        EditorEditorType editor_editor_type = EditorEditorType.e_editor,
        ResWebSchemeInfo liulan_icon_info = null)
    {
        light_mng = new HouseLightManager(_light3dmy);

        this.label_parent = label_parent;
        this.parent_node = parent;

        this.data = data;
        this.com = com;
        this.reference_holes = reference_holes;
        this.intype = intype;

        this.editor_editor_type = editor_editor_type;
        this.liulan_icon_info = liulan_icon_info;

        effectdata = new EffectData(EffectSceneType.board, camera23D, _light2d, _light3dmy);
    }

    /// <summary>
    /// The order matters: SetData must come before Init so the sub-managers see the stored
    /// references, and BackUpInitHistory runs last because history is only assigned in InitHistory.
    /// infos defaults to null and is passed straight to the history backup.
    /// </summary>
    public static BoardEditorControlMng CreateControl(GameObject obj_camera, Light _light2d, Light _light3dmy, Transform label_parent,
        EditorControlMng parent, DataBoard data, BasicComponent com,
        Dictionary<object, List<List<Vector2>>> reference_holes, EditorWhereInType ewit, System.IO.FileInfo[] infos = null,
        EditorEditorType editor_editor_type = EditorEditorType.e_editor,
        ResWebSchemeInfo liulan_icon_info = null)
    {
        //创建自己
        BoardEditorControlMng control = obj_camera.AddComponent<BoardEditorControlMng>();
        //控制器初始化参数
        control.SetData(_light2d, _light3dmy, label_parent, parent, data, com, reference_holes, ewit, editor_editor_type, liulan_icon_info);
        //控制器初始化
        control.Init();

        //将视角信息还原
        control.ApplyDataSaveViewCameraInfo(null);

        //历史信息
        control.history.BackUpInitHistory(infos);

        return control;
    }


    /// <summary>
    /// m_type is later handed to the child control's ToHistoryData whenever a history entry is
    /// recorded.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        this.m_type = EditorModelType.e_model;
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
    /// Returns null rather than an empty list when there is no board; otherwise DataBoard fills the
    /// list through the ref argument.
    /// </summary>
    public override List<long> GetComponentID()
    {
        if (data == null) return null;

        List<long> ids = new List<long>();
        data.GetComponentIDs(ref ids);

        return ids;
    }


    /// <summary>
    /// Same contract as GetComponentID, but collects texture IDs.
    /// </summary>
    public override List<long> GetTextureID()
    {
        if (data == null) return null;

        List<long> ids = new List<long>();
        data.GetTextureIDs(ref ids);
        return ids;
    }

    /// <summary>
    /// Returns Vector2.zero while no MngBoard exists, so callers cannot tell a missing manager from
    /// a real origin point.
    /// </summary>
    public Vector2 GetDescribeVector2MM(DataBoardAnchorPoint p)
    {
        if (mng == null) return Vector2.zero;
        return mng.GetDescribeVector2(p);
    }

    public Vector2 GetDescribeVector2MM(DataBoardValueFloatDescribeGroup xg, DataBoardValueFloatDescribeGroup yg)
    {
        if (mng == null) return Vector2.zero;
        return mng.GetDescribeVector2(xg, yg);
    }

    /// <summary>
    /// The list overloads return null without a manager, while the single-point overload returns
    /// its input unchanged; FunActionCmd_Copy relies on the single-point pair to move a point into
    /// the converted space and back.
    /// </summary>
    public List<List<Vector2>> DataPoint2ToLastPoint2MM(List<List<Vector2>> target_mm)
    {
        if (mng == null) return null;
        return mng.DataPoint2ToLastPoint2MM(target_mm);
    }

    public List<Vector2> DataPoint2ToLastPoint2MM(List<Vector2> target_mm)
    {
        if (mng == null) return null;
        return mng.DataPoint2ToLastPoint2MM(target_mm);
    }

    public Vector2 DataPoint2ToLastPoint2MM(Vector2 target_mm)
    {
        if (mng == null) return target_mm;
        return mng.DataPoint2ToLastPoint2MM(target_mm);
    }


    /// <summary>
    /// Inverse of DataPoint2ToLastPoint2MM, with the same null and pass-through rules per overload.
    /// </summary>
    public List<List<Vector2>> LastPoint2ToDataPoint2MM(List<List<Vector2>> target_mm)
    {
        if (mng == null) return null;
        return mng.LastPoint2ToDataPoint2MM(target_mm);
    }

    public List<Vector2> LastPoint2ToDataPoint2MM(List<Vector2> target_mm)
    {
        if (mng == null) return null;
        return mng.LastPoint2ToDataPoint2MM(target_mm);
    }

    public Vector2 LastPoint2ToDataPoint2MM(Vector2 target_mm)
    {
        if (mng == null) return target_mm;
        return mng.LastPoint2ToDataPoint2MM(target_mm);
    }

    /// <summary>
    /// Needs mng because the parameter dictionary passed to Union comes from it; returns null
    /// otherwise.
    /// </summary>
    public DataBoardValueFloatDescribeGroup UnionValueIntDescribeGroup(DataBoardValueFloatDescribeGroup v1, DataBoardValueFloatDescribeGroup v2, float bl1, float bl2)
    {
        if (mng == null) return null;
        return DataBoardValueFloatDescribeGroup.Union(mng.GetDicPars(), v1, v2, bl1, bl2);
    }

    /// <summary>
    /// Leaves both ref flags exactly as the caller passed them when no manager exists.
    /// </summary>
    public void GetMirror(ref bool b_mirror_x, ref bool b_mirror_y)
    {
        if (mng == null) return ;
        mng.GetMirror(ref b_mirror_x,ref  b_mirror_y);
    }

    /// <summary>
    /// history must already exist here, since the two callbacks are assigned on it directly.
    /// </summary>
    protected override void InitEvent()
    {
        base.InitEvent();

        history.OnActionBackHistory = FunOnActionBackHistory;
        history.OnActionAddHistory = FunOnActionAddHistory;

    }

    /// <summary>
    /// Writes the snapshot back into the board. This does not go through OnChangeData, so restoring
    /// an entry never records a new one.
    /// </summary>
    private void FunOnActionBackHistory(BoardDataHistory arg)
    {
      
        if (arg == null) return;

        //更新数据块
        data.Replace(arg.data);

        //更新子类
        if (curent_control is BoardEditorControl2D)
        {
            BoardEditorControl2D ctrl = curent_control as BoardEditorControl2D;
            if (ctrl != null) ctrl.ParsingHistoryData(arg);
        }
        else if (curent_control is BoardEditorControl3D)
        {
            BoardEditorControl3D ctrl = curent_control as BoardEditorControl3D;
            if (ctrl != null) ctrl.ParsingHistoryData(arg);
        }

        //刷新
        Refresh(true, true, true);

        //更新UI
        CallActionNotifyUpdateUI();

        //首页按钮状态
        CallActionAddCurrentUsed();
    }

    /// <summary>
    /// A newly added entry only changes which history actions are available, so the UI is told to
    /// update.
    /// </summary>
    private void FunOnActionAddHistory()
    {
        CallActionNotifyUpdateUI();
    }

    #endregion


    #region 历史功能

    /// <summary>
    /// Does nothing in e_liulan mode or before history exists. The snapshot is built by whichever
    /// child control is current from m_type and the shared board. When the current control is
    /// neither board control, nothing is recorded but the UI is still notified.
    /// </summary>
    public override void OperationHistory(bool b_changed_data = true)
    {
        if (editor_editor_type == EditorEditorType.e_liulan) return;//浏览器下无效

        //数据块
        if (history == null) return;


        //子类控制
        if (curent_control is BoardEditorControl2D)
        {
            BoardEditorControl2D ctrl = curent_control as BoardEditorControl2D;
            if (ctrl == null) return;

            var v = ctrl.ToHistoryData(m_type, data);
            history.Operation(v);

        }
        else if (curent_control is BoardEditorControl3D)
        {
            BoardEditorControl3D ctrl = curent_control as BoardEditorControl3D;
            if (ctrl == null) return;

            var v = ctrl.ToHistoryData(m_type, data);
            history.Operation(v);
        }

        //更新UI
        CallActionNotifyUpdateUI();

        //首页按钮状态
        CallActionAddCurrentUsed();
    }

    /// <summary>
    /// Safe to call before Init; it returns quietly when there is no history.
    /// </summary>
    public override void ClearHistory()
    {
        if (history == null) return;
        history.ClearHistory();
    }


    /// <summary>
    /// Forwards to history; does nothing before history exists.
    /// </summary>
    public override void FunActionCmd_CheXiao()
    {
        if (history == null) return;

        history.CheXiao();
    }


    /// <summary>
    /// Forwards to history; does nothing before history exists.
    /// </summary>
    public override void FunActionCmd_HuanYuan()
    {
        if (history == null) return;

        history.HuanYuan();
    }

    /// <summary>
    /// The null-conditional call makes this a no-op when history has not been created.
    /// </summary>
    protected override void SaveUndoSheme(BasicComponent _basic, Catalogue _curCatalogue)
    {
        this.history?.SaveUndoSheme(_basic, _curCatalogue);
    }

    #endregion




    #region 坐标转换

    /// <summary>
    /// Converts a 2D millimetre point through mng with the second argument fixed at 0; returns
    /// Vector3.zero without a manager.
    /// </summary>
    public override Vector3 Vector2ToVector3(Vector2 wp_mm)
    {
        if (mng == null) return Vector3.zero;
        return mng.Vector2ToVector3(wp_mm, 0);
    }

    /// <summary>
    /// Returns Vector2.zero when no manager has been built.
    /// </summary>
    public override Vector2 Vector3ToVector2(Vector3 wp_mm)
    {
        if (mng == null) return Vector2.zero;
        return mng.Vector3ToVector2(wp_mm);
    }



    #endregion


    #region 其他状态

    /// <summary>
    /// Reports false while history is missing, so UI buttons stay disabled.
    /// </summary>
    public override bool CheckCanChexiao()
    {
        if (history == null) return false;
        return history.CheckCanChexiao();
    }

    public override bool CheckCanHuanyuan()
    {
        if (history == null) return false;
        return history.CheckCanHuanyuan();
    }

    /// <summary>
    /// A missing manager counts as an empty board.
    /// </summary>
    public bool CheckIsClear()
    {
        if (mng == null) return true;

        return mng.CheckIsClear();
    }

    #endregion

    #region 初始化控件

    public override void ClearCurentLabel() 
    {
        if (label == null) return;
        label.ClearCurentLabel();
    }

    /// <summary>
    /// Both controls exist at the same time; curent_control later points at one of them, which is
    /// why history code type-checks it.
    /// </summary>
    protected override void InitControls()
    {
        //2d
        contrl2d = this.gameObject.AddComponent<BoardEditorControl2D>();
        contrl3d = this.gameObject.AddComponent<BoardEditorControl3D>();

        contrl2d.Init(this);
        contrl3d.Init(this);
    }

    protected override void InitGL()
    {
        // The GL drawer is created and bound to this controller the same way as the two child
        // controls.
        gl = this.gameObject.AddComponent<BoardEditorGLMng>();
        gl.Init(this);
    }


    /// <summary>
    /// Depends on label_parent, which SetData stored.
    /// </summary>
    protected override void InitLable()
    {
        label = this.gameObject.AddComponent<BoardEditorLableMng>();
        label.Init(this, label_parent);
    }


    /// <summary>
    /// Storage locations for history come from ConfigInfo.
    /// </summary>
    protected override void InitHistory()
    {
        history = new EditorHistory<BoardDataHistory>();
        history.Init(ConfigInfo.BoardUndoPath, ConfigInfo.BoardUndojson);
    }

    #endregion

    #region 板材构建

    /// <summary>
    /// Builds the mesh synchronously, then reports completion at once.
    /// </summary>
    protected override void RefreshMeshObjsIE(Action callback_complete, Action<float> callback_progress, bool b_show)
    {
        RefreshMeshObjs(b_show);
        callback_complete?.Invoke();
    }

    /// <summary>
    /// Runs synchronously like RefreshMeshObjsIE and forwards all optional arguments unchanged.
    /// </summary>
    protected override void RefreshModelObjsIE(Action callback_complete, Action<float> callback_progress, bool b_show, FCL addfcl = null, Vector3? _pos = default(Vector3?), Vector3? _rot = default(Vector3?), List<ModelGroupCtl> mgcs = null)
    {
        RefreshModelObjs(b_show, addfcl, _pos, _rot, mgcs);
        callback_complete?.Invoke();
    }

    /// <summary>
    /// DestroyCustomMeshMng always leaves mng null, so every refresh creates a brand-new MngBoard.
    /// With no data the method returns after the destroy, and mng stays null. SetDataRef and the
    /// show/hide state are applied before Init, so the manager starts out bound to the shared
    /// board.
    /// </summary>
    protected override void RefreshMeshObjs(bool b_show)
    {
        //销毁之前的板材mng
        DestroyCustomMeshMng();

        if (data == null) return;

        //开始构建
        if (mng == null) mng = MngBase.CreateAddComponent<MngBoard>();

        mng.SetDataRef(data);
        ShowHideTargetMng(b_show);

        mng.Init();
    }

    /// <summary>
    /// The existing comments hold: only the model manager is removed, and no models are rebuilt.
    /// </summary>
    protected override void RefreshModelObjs(bool b_show, FCL addfcl = null, Vector3? _pos = default(Vector3?), Vector3? _rot = default(Vector3?), List<ModelGroupCtl> mgcs = null) 
    {
        //因为板材是2d，不存在配件。
        //2d编辑是不显示配件的，所以销毁model mng就可以了
        DestroyOtherModelMng();
    }

    /// <summary>
    /// Converts the manager's world centre and size from millimetres to metres. Each axis is first
    /// raised to at least 100 mm, so a board sized (2400, 1200, 18) gives target_size_m (2.4, 1.2,
    /// 0.1) instead of a near-zero depth.
    /// </summary>
    protected override void RefreshMeshTargetBounds()
    {
        //手动计算mesh的边界
        target_center_m = mng.GetCurentWorldCenterMM() / 1000;//单位 m
        var full_size = mng.GettCurentWorldSizeMM();


        float _size_x = full_size.x;
        float _size_y = full_size.y;
        float _size_z = full_size.z;

        if (_size_x < 100) _size_x = 100f;
        if (_size_y < 100) _size_y = 100f;
        if (_size_z < 100) _size_z = 100f;


        target_size_m = new Vector3(_size_x, _size_y, _size_z) / 1000; //单位 m
        // A rotation of 85° about X turns forward into roughly (0, -0.996, 0.087), nearly straight
        // down. The 2D view looks exactly down with +Z as its up direction.
        camera_3d_forward = Quaternion.Euler(85, 0, 0) * Vector3.forward;
        camera_2d_forward = Vector3.down;
        camera_2d_up = Vector3.forward;
    }

    /// <summary>
    /// Destroys the whole GameObject that carries the manager, then clears the field so later code
    /// sees "no manager".
    /// </summary>
    protected override void DestroyCustomMeshMng()
    {
        if (mng == null) return;

        MonoBehaviour.Destroy(mng.gameObject);
        mng = null;
    }

    /// <summary>
    /// The base class hides its targets first; the board manager's GameObject is then deactivated
    /// rather than destroyed.
    /// </summary>
    protected override void HideTargetMng()
    {
        base.HideTargetMng();
        if (mng == null) return;

        mng.gameObject.SetActive(false);
    }

    /// <summary>
    /// Mirrors HideTargetMng: it reactivates the manager's GameObject when one exists.
    /// </summary>
    protected override void ShowTargetMng()
    {
        base.ShowTargetMng();
        if (mng == null) return;

        mng.gameObject.SetActive(true);
    }

    #endregion

    #region 编辑器回调
    /// <summary>
    /// History is cleared before the handler runs, so the handler receives the board with no
    /// pending history.
    /// </summary>
    public override void CallBackEditorOK()
    {

        //清理历史
        ClearHistory();

        //回调
        ActionEditorOK?.Invoke(data);
    }


    #endregion

    #region 其他功能 保存
    /// <summary>
    /// Argument order is (newid, oldid) here but (oldid, newid) for ReplaceID; keep both in step if
    /// either signature changes.
    /// </summary>
    private void OnChangeIDCallBack(long newid, long oldid)
    {
        if (data == null) return;
        data.ReplaceID(oldid, newid);
    }

    /// <summary>
    /// Opens the save view and swaps the view's (info, catalogue) callback arguments into the
    /// (catalogue, info) order that callBack expects.
    /// </summary>
    protected static void SaveAsSchemeBoard(BasicComponent com, Catalogue _currCatalogue, System.Action<Catalogue, ProjectInfo> callBack)
    {
        UIMgr.Instance.Open("SaveBoardView", false, (obj) =>
        {
            obj.GetComponent<SaveBoardView>().InitView(com, _currCatalogue, (info, ca) =>
            {
                callBack?.Invoke(ca, info);
            });
        });
    }

    /// <summary>
    /// With no board, the callback runs at once and the state is left alone. Otherwise the state
    /// becomes save, and texture IDs followed by component IDs go into one list. Sizes are rounded
    /// to whole millimetres (1199.6 becomes 1200). The completion lambda adopts a non-null returned
    /// component, sets the state back to free and then runs the callback.
    /// </summary>
    public override void FunActionClickSave(System.Action callback = null)
    {
        if (data == null)
        {
            callback?.Invoke();
            return;
        }
        SetEditorState(EditorState.save);
        List<long> _asstids = new List<long>();
        data.GetTextureIDs(ref _asstids);
        data.GetComponentIDs(ref _asstids);
        int w = Mathf.RoundToInt(data.GetBoardLengthMM());
        int h = Mathf.RoundToInt(data.GetBoardWidthMM());
        int th = Mathf.RoundToInt(data.GetThicknessMM());

        Catalogue curC = ConfigDataManger.Instance.cNewPlateCatalogueRoot;

        SaveScheme(this, this.com, data, _asstids, w, h, th, curC,
            (newcom) =>
            {
                if (newcom != null) this.com = newcom;
                SetEditorState(EditorState.free);
                callback?.Invoke();
            },
            OnChangeIDCallBack, SaveAsSchemeBoard
            );
    }

    /// <summary>
    /// Passes null as the component, and the completion lambda does not store newcom, so this.com
    /// stays as before. Returns silently when there is no board.
    /// </summary>
    public override void FunActionClickSaveAs()
    {
        if (data == null)
            return;

        SetEditorState(EditorState.save);
        List<long> _asstids = new List<long>();
        data.GetTextureIDs(ref _asstids);
        data.GetComponentIDs(ref _asstids);
        int w = Mathf.RoundToInt(data.GetBoardLengthMM());
        int h = Mathf.RoundToInt(data.GetBoardWidthMM());
        int th = Mathf.RoundToInt(data.GetThicknessMM());

        Catalogue curC = ConfigDataManger.Instance.cNewPlateCatalogueRoot;

        SaveAsScheme(this, null, data, _asstids, w, h, th, curC,
            (newcom) =>
            {
                SetEditorState(EditorState.free);
            },
            OnChangeIDCallBack, SaveAsSchemeBoard
            );
    }

    #endregion

    #region 出图

    /// <summary>
    /// The editor stays in the chutu state until the current control invokes the completion action.
    /// </summary>
    public override void FunActionClickChuTu()
    {
        if (curent_control == null)
            return;

        SetEditorState(EditorState.chutu);
        curent_control.FunActionChutu(() =>
        {
            SetEditorState(EditorState.free);
        }
        );
    }

    #endregion

    #region 功能

    /// <summary>
    /// Central commit used by almost every command: refresh with the given flags, then record a
    /// history entry from the refreshed state. Callers pass (true, false) because board edits only
    /// touch custom meshes.
    /// </summary>
    public void OnChangeData(bool b_refresh_customs, bool b_refresh_models)
    {
        Refresh(b_refresh_customs, b_refresh_models, true);

        OperationHistory();
    }

    /// <summary>
    /// Items that are not areas are skipped. Unlike most setters here, it commits and records
    /// history whenever the list is non-empty, even if no item changed.
    /// </summary>
    public void FunActionCmd_Board_ChangeFillType(List<GLDrawObj2D> target, CustomBoradAreaFillType type)
    {
        if (target == null || target.Count == 0) return;

        for (int i = 0; i < target.Count; i++)
        {
            var v = target[i] as GLDrawObj2DBoardAre;
            if (v != null) v.CtrlSetOffsetCutType(type);
        }

        OnChangeData(true, false);
    }

    /// <summary>
    /// Commits only when his is true and at least one area reports that the parameter changed. With
    /// his false the areas get the new value, but nothing is refreshed here.
    /// </summary>
    public void FunActionCmd_Board_ChangeFillPars(List<GLDrawObj2D> target, string k, DataBoardValueFloatDescribeGroup v, bool his)
    {

        if (target == null || target.Count == 0) return;

        bool b = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null) continue;

            var vt = target[i] as GLDrawObj2DBoardAre;
            if (vt != null && vt.CtrlSetOffsetCutPars(k, v))
            {
                b = true;
            }
        }

        if (b && his)
        {
            OnChangeData(true, false);
        }
    }


    /// <summary>
    /// Open line types apply only to lines, and closed types only to areas that have no clip
    /// attached. The max markers and unknown values change nothing, so b stays false and no history
    /// is recorded.
    /// </summary>
    public void FunActionCmd_Common_ChangeLineType(List<GLDrawObj2D> target, Data.Common.EnumLineType t)
    {
        if (target == null || target.Count == 0) return;

        bool b = false;

        switch (t)
        {
            case Data.Common.EnumLineType.straight:
            case Data.Common.EnumLineType.lineopen_arc:
            case Data.Common.EnumLineType.lineopen_bezier:
            case Data.Common.EnumLineType.lineopen_sin:
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] == null) continue;

                    var v = target[i] as GLDrawObj2DBoardLine;
                    if (v != null && v.CtrlSetLineType(t))
                    {
                        b = true;
                    }
                }
                break;
            case Data.Common.EnumLineType.lineclose_ellipse:
            case Data.Common.EnumLineType.lineclose_rect:
            case Data.Common.EnumLineType.lineclose_wjx:
                for (int i = 0; i < target.Count; i++)
                {
                    if (target[i] == null) continue;

                    GLDrawObj2DBoardAre area = target[i] as GLDrawObj2DBoardAre;
                    if (area != null && area.CheckHaveAreaCli() == false && area.CtrlChangeCloseLineType(t))
                    {
                        b = true;
                    }
                }
                break;
            case Data.Common.EnumLineType.lineopen_max:
                break;
            case Data.Common.EnumLineType.lineclose_max:
                break;
            default:
                break;
        }

        if (b)
        {
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// Each area gets its own copy of v through Tool.Copy.CopyData, so later edits to one do not
    /// reach the others. With his false each area only redraws itself; with his true the method
    /// commits, even if no area matched.
    /// </summary>
    public void FunActionCmd_Board_ChangeLineClosePars(List<GLDrawObj2D> target, string k, DataBoardValueFloatDescribeGroup v, bool his)
    {
        if (target == null || target.Count == 0) return;

        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null) continue;

            GLDrawObj2DBoardAre area = target[i] as GLDrawObj2DBoardAre;
            if (area != null && area.CheckHaveAreaCli() == false)
            {
                area.CtrlSetLineClosePars(k, Tool.Copy.CopyData(v));
                if (his == false) area.Refrsh();
            }
        }

        if (his)
        {
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Same pattern for open lines: a copy of v per line, a local redraw when his is false, and a
    /// full commit when it is true.
    /// </summary>
    public void FunActionCmd_Board_ChangeLineOpenPars(List<GLDrawObj2D> target, string k, DataBoardValueFloatDescribeGroup v, bool his)
    {
        if (target == null || target.Count == 0) return;

        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null) continue;

            var vt = target[i] as GLDrawObj2DBoardLine;
            if (vt != null)
            {
                vt.CtrlSetLineOpenPars(k, Tool.Copy.CopyData(v));
                if (his == false) vt.Refrsh();
            }
        }

        if (his)
        {
            OnChangeData(true, false);
        }
    }
    /// <summary>
    /// The kind of the first item decides the branch; later items of another kind fail the as cast
    /// and are skipped. Areas that carry a clip are left untouched, and history is recorded only if
    /// some item reports a change.
    /// </summary>
    public void FunActionCmd_Common_ChangeChamferingType(List<GLDrawObj2D> target, Data.Common.ChamferingType t)
    {

        if (target == null || target.Count == 0) return;

        if (target[0] is GLDrawObj2DBoardPoint)
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null) continue;

                var v = target[i] as GLDrawObj2DBoardPoint;
                if (v != null && v.CtrlChangeChamferingType(t))
                {
                    b = true;
                }
            }

            if (b)
            {
                OnChangeData(true, false);
            }
        }
        else if (target[0] is GLDrawObj2DBoardAre)
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null) continue;

                var v = target[i] as GLDrawObj2DBoardAre;
                if (v != null && v.CheckHaveAreaCli() == false && v.CtrlChangeChamferingType(t))
                {
                    b = true;
                }
            }

            if (b)
            {
                OnChangeData(true, false);
            }
        }

    }

    /// <summary>
    /// Branches on the first item's kind like FunActionCmd_Common_ChangeChamferingType. The point
    /// branch hands each point a copy of v, while the area branch passes the same v instance to
    /// every area.
    /// </summary>
    public void FunActionCmd_Board_ChangeChamPars(List<GLDrawObj2D> target, string k, DataBoardValueFloatDescribeGroup v, bool his)
    {
        if (target == null || target.Count == 0) return;

        if (target[0] is GLDrawObj2DBoardPoint)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null) continue;

                var vt = target[i] as GLDrawObj2DBoardPoint;
                if (vt != null)
                {
                    vt.CtrlSetChamferingPars(k, Tool.Copy.CopyData(v));
                    if (his == false) vt.Refrsh();
                }
            }

            if (his)
            {
                OnChangeData(true, false);
            }
        }
        else if (target[0] is GLDrawObj2DBoardAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null) continue;

                var vt = target[i] as GLDrawObj2DBoardAre;
                if (vt != null && vt.CheckHaveAreaCli() == false)
                {
                    vt.CtrlSetChamferingPars(k, v);
                    if (his == false) vt.Refrsh();
                }
            }

            if (his)
            {
                OnChangeData(true, false);
            }
        }
    }


    /// <summary>
    /// Does nothing without a manager; otherwise the whole board is cleared and committed as one
    /// history entry.
    /// </summary>
    public void FunActionCmd_Clear()
    {
        if (mng == null) return;

        mng.CtrlClear();

        OnChangeData(true, false);
    }

    /// <summary>
    /// Mirrors the whole board only when the selection is null or empty; with a non-empty selection
    /// nothing happens.
    /// </summary>
    public void FunActionCmd_MirrorX(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (mng == null) return;
            mng.CtrlMirrorX();
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Same as the 2D overload, for a selection of 3D drawing objects.
    /// </summary>
    public void FunActionCmd_MirrorX(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (mng == null) return;
            mng.CtrlMirrorX();
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Same rule on the Y axis: it acts only when nothing is selected.
    /// </summary>
    public void FunActionCmd_MirrorY(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (mng == null) return;
            mng.CtrlMirrorY();
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Same as the 2D overload, for a selection of 3D drawing objects.
    /// </summary>
    public void FunActionCmd_MirrorY(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (mng == null) return;
            mng.CtrlMirrorY();
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// The first item's kind chooses which cast is tried for every item. History is recorded only
    /// when at least one CtrlDelete returned true.
    /// </summary>
    public void FunActionCmd_Delete(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0) return;

        var vt = target[0];
        bool b = false;
        if (vt is GLDrawObj2DBoardAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var v = target[i] as GLDrawObj2DBoardAre;
                if (v != null && v.CtrlDelete()) b = true;
            }
        }
        else if (vt is GLDrawObj2DBoardLine)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var v = target[i] as GLDrawObj2DBoardLine;
                if (v != null && v.CtrlDelete()) b = true;
            }
        }
        else if (vt is GLDrawObj2DBoardPoint)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var v = target[i] as GLDrawObj2DBoardPoint;
                if (v != null && v.CtrlDelete()) b = true;
            }
        }

        if (b) OnChangeData(true, false);
    }

    public void FunActionCmd_Rotate(List<GLDrawObj2DBoardAre> target)
    {
        if (target == null || target.Count == 0) return;


    }

    /// <summary>
    /// Only area selections are copied; any other first item leaves lsod empty, so nothing is
    /// committed and callback is not called.
    /// </summary>
    public void FunActionCmd_Copy(List<GLDrawObj2D> target, System.Action<List<DBase>> callback)
    {
        if (target == null || target.Count == 0) return;

        //含数据的对象列表
        List<DBase> lsod = new List<DBase>();

        //类型观察
        var vt = target[0];
        if (vt is GLDrawObj2DBoardAre)
        {
            //关键数据初始化
            List<GLDrawObj2DBoardAre> gldb3ds = new List<GLDrawObj2DBoardAre>();
            List<List<Vector2>> wps = new List<List<Vector2>>();

            //计算
            for (int i = 0; i < target.Count; i++)
            {
                var v = target[i] as GLDrawObj2DBoardAre;
                // Areas that refuse copying, or that have no manager or outline, are left out of
                // both lists.
                if (v != null && v.mng != null && v.CheckCanCopy())
                {
                    List<List<Vector2>> wp = v.mng.GetLastOutsMM();
                    if (wp != null)
                    {
                        wps.AddRange(wp);
                        gldb3ds.Add(v);
                    }
                }
            }

            //合法校验
            if (gldb3ds.Count == 0 || wps.Count == 0 || wps[0] == null || wps[0].Count == 0) return;

            //计算边界
            float x_min = wps.Min(v => v.Min(vv => vv.x));
            float x_max = wps.Max(v => v.Max(vv => vv.x));

            float y_min = wps.Min(v => v.Min(vv => vv.y));
            float y_max = wps.Max(v => v.Max(vv => vv.y));

            //计算中间点
            Vector2 mid_mm = new Vector2((x_min + x_max) * 0.5f, (y_min + y_max) * 0.5f);


            //计算复制后的位置
            //需要放置到最右侧
            Vector2 sc_final_mmpos = DataPoint2ToLastPoint2MM(mid_mm) + new Vector2(x_max - x_min, 0);
            //搞成dataPoint2坐标
            Vector2 sc_final_mm = LastPoint2ToDataPoint2MM(sc_final_mmpos) - mid_mm;


            //复制对象
            for (int i = 0; i < gldb3ds.Count; i++)
            {
                if (gldb3ds[i] == null) continue;

                //复制
                var sc = gldb3ds[i].Copy(sc_final_mm);
                if (sc != null)
                    lsod.Add(sc);
            }

            //清理数据
            gldb3ds.Clear();
            wps.Clear();
            gldb3ds = null;
            wps = null;
        }
    

        // Commit and callback happen only if at least one copy was produced; callback receives the
        // new data objects.
        if (lsod.Count > 0)
        {
            OnChangeData(true, false);

            callback?.Invoke(lsod);
        }
    }

    /// <summary>
    /// Thin entry point that selects the union operation for FunActionCmd_Cli.
    /// </summary>
    public void FunActionCmd_CliUnion(List<GLDrawObj2D> target, System.Action<List<DBase>> callback)
    {
        FunActionCmd_Cli(CustomBoradAreaPolCliType.e_Union, target, callback);
    }

    public void FunActionCmd_CliIntersection(List<GLDrawObj2D> target, System.Action<List<DBase>> callback)
    {
        FunActionCmd_Cli(CustomBoradAreaPolCliType.e_Intersection, target, callback);
    }

    public void FunActionCmd_CliDifference(List<GLDrawObj2D> target, System.Action<List<DBase>> callback)
    {
        FunActionCmd_Cli(CustomBoradAreaPolCliType.e_Difference, target, callback);
    }


    /// <summary>
    /// Needs exactly two areas. The first is the one modified, and the second is passed as the
    /// operand, so swapping the selection order changes the result for the difference operation.
    /// callback receives only the first area's data.
    /// </summary>
    private void FunActionCmd_Cli(CustomBoradAreaPolCliType t, List<GLDrawObj2D> target, System.Action<List<DBase>> callback)
    {
        if (target == null || target.Count != 2) return;

        var left = target[0] as GLDrawObj2DBoardAre;
        var right = target[1] as GLDrawObj2DBoardAre;
        if (left == null || left.mng == null || right == null || right.mng == null) return;

        //注意 mng的left 代表这个
        if (left.mng.CtrlAddCli(t, right.mng))
        {
            OnChangeData(true, false);
            callback?.Invoke(new List<DBase>() { left.data });
        }
    }

    /// <summary>
    /// lsod lists every area examined plus whatever each CtrlRemoveCli returned. Commit and
    /// callback happen only when at least one removal produced data.
    /// </summary>
    public void FunActionCmd_UnCli(List<GLDrawObj2D> target, System.Action<List<DBase>> callback)
    {
        if (target == null || target.Count == 0) return;

        bool b = false;

        List<DBase> lsod = new List<DBase>();

        for (int i = 0; i < target.Count; i++)
        {
            var v = target[i] as GLDrawObj2DBoardAre;
            if (v != null && v.mng != null && v.data != null)
            {
                //添加当前板材
                lsod.Add(v.data);

                //移除的板材也添加进去
                var _v = v.mng.CtrlRemoveCli();
                if (_v != null)
                {
                    b = true;
                    lsod.Add(_v);
                }
            }
        }

        if (b)
        {
            OnChangeData(true, false);
            callback?.Invoke(lsod);
        }
    }

    /// <summary>
    /// Commits only when mng returns the new area; a null result leaves the board and history
    /// unchanged.
    /// </summary>
    public void CtrlAddAreaSingleOpen(List<DataBoardAnchorPoint> curent_temp_points, System.Action<List<DBase>> callback)
    {
        if (mng == null) return;

        var d = mng.CtrlAddAreaSingleOpen(curent_temp_points);
        if (d == null) return;

        OnChangeData(true, false);

        callback?.Invoke(new List<DBase>() { d });
    }

    /// <summary>
    /// Paths with fewer than 3 points are skipped silently. All new areas are committed together as
    /// one history entry.
    /// </summary>
    public void CtrlAddAreaSingleOpen(List<List<DataBoardAnchorPoint>> curent_temp_points, System.Action<List<DBase>> callback)
    {
        if (mng == null || curent_temp_points == null || curent_temp_points.Count == 0) return;

        List<DBase> lsdb = new List<DBase>();
        for (int i = 0; i < curent_temp_points.Count; i++)
        {
            List<DataBoardAnchorPoint> vt = curent_temp_points[i];
            if (vt != null && vt.Count >= 3)
            {
                var d = mng.CtrlAddAreaSingleOpen(vt);
                if (d != null) lsdb.Add(d);
            }
        }

        if (lsdb.Count > 0)
        {
            OnChangeData(true, false);

            callback?.Invoke(lsdb);
        }
    }


    /// <summary>
    /// The four bounds are described values rather than plain numbers; mng builds the closed shape
    /// of type t from them.
    /// </summary>
    public void CtrlAddAreaSingleClose(Data.Common.EnumLineType t, DataBoardValueFloatDescribeGroup x_min, DataBoardValueFloatDescribeGroup y_min,
         DataBoardValueFloatDescribeGroup x_max, DataBoardValueFloatDescribeGroup y_max, System.Action<List<DBase>> callback)
    {
        if (mng == null) return ;

        var d = mng.CtrlAddAreaSingleClose(t, x_min, y_min, x_max, y_max);
        if (d == null) return;

        OnChangeData(true, false);
        callback?.Invoke(new List<DBase>() { d });
    }



    /// <summary>
    /// A call with b_refrsh false only redraws the target line, so repeated calls leave no history.
    /// A call with true runs the full OnChangeData commit. Targets that are not lines are ignored.
    /// The MngMove methods below follow the same pattern.
    /// </summary>
    public void MngMoveArcLineNode(GLDrawObj2D target, DataBoardAnchorPoint cur, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardLine)
        {
            GLDrawObj2DBoardLine vt = target as GLDrawObj2DBoardLine;
            if (vt == null) return;
            vt.CtrlArcLineNode(cur);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Same pattern, routed to CtrlBezierLineNode1.
    /// </summary>
    public void MngMoveBezierLineNode1(GLDrawObj2D target, DataBoardAnchorPoint cur, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardLine)
        {
            GLDrawObj2DBoardLine vt = target as GLDrawObj2DBoardLine;
            if (vt == null) return;
            vt.CtrlBezierLineNode1(cur);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Same pattern, routed to CtrlBezierLineNode2.
    /// </summary>
    public void MngMoveBezierLineNode2(GLDrawObj2D target, DataBoardAnchorPoint cur, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardLine)
        {
            GLDrawObj2DBoardLine vt = target as GLDrawObj2DBoardLine;
            if (vt == null) return;
            vt.CtrlBezierLineNode2(cur);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }
    /// <summary>
    /// Same pattern, routed to CtrlSinLineNode.
    /// </summary>
    public void MngMoveSinLineNode(GLDrawObj2D target, DataBoardAnchorPoint cur, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardLine)
        {
            GLDrawObj2DBoardLine vt = target as GLDrawObj2DBoardLine;
            if (vt == null) return;
            vt.CtrlSinLineNode(cur);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Area version of the pattern: the position is in data-space millimetres and goes to
    /// MoveCtrlPointLength.
    /// </summary>
    public void MngMoveCloseLineLength(GLDrawObj2D target, Vector2 data_mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardAre)
        {
            GLDrawObj2DBoardAre vt = target as GLDrawObj2DBoardAre;
            if (vt == null) return;
            vt.MoveCtrlPointLength(data_mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Same as MngMoveCloseLineLength, but adjusts the width control point.
    /// </summary>
    public void MngMoveCloseLineWidth(GLDrawObj2D target, Vector2 data_mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardAre)
        {
            GLDrawObj2DBoardAre vt = target as GLDrawObj2DBoardAre;
            if (vt == null) return;
            vt.MoveCtrlPointWidth(data_mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Same pattern, routed to MoveCtrlPointWJXO.
    /// </summary>
    public void MngMoveCloseLineJX_O(GLDrawObj2D target, Vector2 data_mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardAre)
        {
            GLDrawObj2DBoardAre vt = target as GLDrawObj2DBoardAre;
            if (vt == null) return;
            vt.MoveCtrlPointWJXO(data_mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Point version of the pattern: the mouse position goes to CtrlSetDesChamferingR.
    /// </summary>
    public void MngMoveCutPointChamArcR(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardPoint)
        {
            GLDrawObj2DBoardPoint vt = target as GLDrawObj2DBoardPoint;
            if (vt == null) return;
            vt.CtrlSetDesChamferingR(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Also routes to CtrlSetDesChamferingR, like MngMoveCutPointChamArcR.
    /// </summary>
    public void MngMoveCutPointChamUnArcR(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardPoint)
        {
            GLDrawObj2DBoardPoint vt = target as GLDrawObj2DBoardPoint;
            if (vt == null) return;
            vt.CtrlSetDesChamferingR(mouse_pos_mm);
            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Routes to CtrlSetDesChamferingPL; MngMoveCutPointChamOrthogonalPL uses the same setter.
    /// </summary>
    public void MngMoveCutPointChamCutPL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardPoint)
        {
            GLDrawObj2DBoardPoint vt = target as GLDrawObj2DBoardPoint;
            if (vt == null) return;
            vt.CtrlSetDesChamferingPL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Routes to CtrlSetDesChamferingNL; MngMoveCutPointChamOrthogonalNL uses the same setter.
    /// </summary>
    public void MngMoveCutPointChamCutNL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardPoint)
        {
            GLDrawObj2DBoardPoint vt = target as GLDrawObj2DBoardPoint;
            if (vt == null) return;
            vt.CtrlSetDesChamferingNL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Same setter and same refresh rules as MngMoveCutPointChamCutPL.
    /// </summary>
    public void MngMoveCutPointChamOrthogonalPL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardPoint)
        {
            GLDrawObj2DBoardPoint vt = target as GLDrawObj2DBoardPoint;
            if (vt == null) return;
            vt.CtrlSetDesChamferingPL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }

    /// <summary>
    /// Same setter and same refresh rules as MngMoveCutPointChamCutNL.
    /// </summary>
    public void MngMoveCutPointChamOrthogonalNL(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
    {
        if (target == null) return;

        if (target is GLDrawObj2DBoardPoint)
        {
            GLDrawObj2DBoardPoint vt = target as GLDrawObj2DBoardPoint;
            if (vt == null) return;
            vt.CtrlSetDesChamferingNL(mouse_pos_mm);

            if (b_refrsh)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.Refrsh();
            }
        }
    }





    /// <summary>
    /// The point is moved only when b_his is true; with false it is just re-initialised from its
    /// current data, and cur is not applied.
    /// </summary>
    public void MoveOpenLinePoint(GLDrawObj2D target, DataBoardAnchorPoint cur, bool b_his)
    {
        var vt = target as GLDrawObj2DBoardPoint;
        if (vt == null) return;

        if (b_his)
        {
            vt.CtrlMovePoint(cur);

            OnChangeData(true, false);
        }
        else
        {
            vt.InitInfo();
        }
    }

    /// <summary>
    /// Offsets within 0.01 mm of zero are ignored before the selection is even checked. b_his is
    /// also passed to each area's Move, so the area itself knows whether this is the committing
    /// step.
    /// </summary>
    public void MoveCloseLineArea(List<GLDrawObj2D> target, Vector2 data_dpos_mm, bool b_his)
    {
        if (GeometryHelper.CheckEqual(data_dpos_mm, Vector2.zero, 0.01f)) return;

        if (target == null || target.Count == 0) return;

        for (int i = 0; i < target.Count; i++)
        {
            var v = target[i] as GLDrawObj2DBoardAre;
            if (v != null) v.Move(data_dpos_mm, b_his);
        }

        if (b_his)
        {
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Anchors can be set on points or areas; any other target is ignored. Without b_his the target
    /// only re-initialises its info instead of committing.
    /// </summary>
    public void SetPointAnchor(GLDrawObj2D target, DataBoardAnchorPoint cur, bool b_his)
    {
        if (target is GLDrawObj2DBoardPoint)
        {
            var vt = target as GLDrawObj2DBoardPoint;
            if (vt == null) return;
            vt.SetAnchor(cur);
            if (b_his)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.InitInfo();
            }
        }
        else if (target is GLDrawObj2DBoardAre)
        {
            var vt = target as GLDrawObj2DBoardAre;
            if (vt == null) return;
            vt.SetAnchor(cur);
            if (b_his)
            {
                OnChangeData(true, false);
            }
            else
            {
                vt.InitInfo();
            }
        }

    }

    #endregion


    #region 拖拽旋转贴图

    /// <summary>
    /// Each call adds one 90-degree UV step to the mesh under the screen position and records it in
    /// history.
    /// </summary>
    public void MngDragRotateMeshUV(Vector2 v)
    {
        MngMeshDataBoard mmd = RayMesh(v);
        if (mmd == null) return;

        mmd.CtrlAddUVRotate90();

        OnChangeData(true, false);
    }

    #endregion


    #region 拖拽贴图调用

    /// <summary>
    /// Stores the dragged component's id as the texture of the mesh hit under the pointer.
    /// </summary>
    public void ApplyComponentDrag_Texture(BasicComponent arg1, Vector2 v)
    {
        MngMeshDataBoard mmd = RayMesh(v);
        if (mmd == null) return;

        mmd.CtrlSetTextureID(arg1.id);

        OnChangeData(true, false);
    }

    /// <summary>
    /// Uses the component's name, not its id, as the material.
    /// </summary>
    public void ApplyComponentDrag_Material(BasicComponent arg1, Vector2 v)
    {
        MngMeshDataBoard mmd = RayMesh(v);
        if (mmd == null) return;

        mmd.CtrlSetMaterialName(arg1.name);

        OnChangeData(true, false);
    }

    /// <summary>
    /// The template is read and parsed before the raycast. The whole board is replaced only if a
    /// board mesh lies under the drop point.
    /// </summary>
    public void ApplyComponentDrag_Template(BasicComponent arg1, Vector2 v, System.Action<List<object>> callback)
    {
        if (arg1 == null) return;

        DataBoard db = ZalreRen.JsonHelper.ConvertClass<DataBoard>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1))));
        if (db == null) return;

        MngMeshDataBoard mmd = RayMesh(v);
        if (mmd == null) return;

        ClickTemplateReplaceMng(db);
    }

    /// <summary>
    /// The screen point uses z 0, and the ray is limited to 10000 units on the active model
    /// viewer's layer mask. A hit object without MngMeshDataBoard also yields null.
    /// </summary>
    private MngMeshDataBoard RayMesh(Vector2 v)
    {
        Vector3 mpos = new Vector3(v.x, v.y, 0);
        Ray ray = camera23D.ScreenPointToRay(mpos);
        RaycastHit hit;
        int layermask = (int)ModelViewer.ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 10000, layermask))
        {
            Transform trans = hit.transform;
            if (trans == null) return null;

            MngMeshDataBoard mmd = trans.GetComponent<MngMeshDataBoard>();
            return mmd;
        }

        return null;
    }

    #endregion

    #region 点击模板，符合模板

    /// <summary>
    /// Both branches replace the board and pass the callback the same shared data instance, which
    /// now holds the template's content. If the current control is neither kind, nothing happens.
    /// </summary>
    public void ApplyComponentClick_Template(BasicComponent arg1, System.Action<List<object>> callback)
    {
        if (arg1 == null) return;

        DataBoard db = ZalreRen.JsonHelper.ConvertClass<DataBoard>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1))));
        if (db == null) return;

        if (curent_control is EditorControl2D)
        {
            ClickTemplateReplaceMng(db);

            List<object> ivt = new List<object>();
            ivt.Add(data);
            callback?.Invoke(ivt);
        }
        else if (curent_control is EditorControl3D)
        {
            ClickTemplateReplaceMng(db);

            List<object> ivt = new List<object>();
            ivt.Add(data);
            callback?.Invoke(ivt);
        }

    }

    /// <summary>
    /// The parameter shadows the field: the template's content is copied into this.data through
    /// Replace, then committed as an ordinary edit with history.
    /// </summary>
    private void ClickTemplateReplaceMng(DataBoard data)
    {
        if (data == null) return;
        this.data.Replace(data);

        OnChangeData(true, false);

    }

    #endregion 

    #region 左侧属性栏修改，不包含 板材size等观察修改
    /// <summary>
    /// Label edits to custom data go through the same commit path as any other board edit.
    /// </summary>
    public override void FunLableOnActionChangeCustomData()
    {
        OnChangeData(true, false);
    }

    public override void FunLableOnActionChangeModel()
    {

    }

    #endregion



}
