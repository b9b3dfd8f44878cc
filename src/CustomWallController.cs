/*
 * Runs a plane editor: it holds the plane data being edited (data), the mesh kit built from it
 * (kit), a 2D and a 3D view controller, and managers for history, GL drawing and labels. One of
 * the two views is the current controller, and input events, toolbar commands and array settings
 * are forwarded to it only while it exists and reports b_active. Each Init overload builds data
 * and then runs the same chain: measure the outline, reset both views, rebuild the kit, lay out
 * objects, clear selection, switch to 2D, then reset history and store the starting snapshot.
 * After that, edits go through OnChange and its variants, which rebuild objects, push a history
 * snapshot and raise the change events. Restoring a snapshot goes through FunActionHistory, which
 * swaps the data and rebuilds the kit without recording a new snapshot.
 */
using CustomCombination;
using ModelClass;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using ZalreRen;
using BelraDor;
using Data;
using System.Linq;
using static SceneInterfaceFunHelper;
using static ModelViewer;
using Data.Common;

using CommFun;

using Data.House.Client;

/// <summary>
/// Expects _control2d, _control3d, _historyManager, _gl_mng and _lable_mng to be set in the
/// inspector, because InitInputEvent, SetEditorCustomViewType and the Init overloads use several of
/// them without a null check.
/// </summary>
public class CustomWallController:MonoBehaviour
{
    /// <summary>
    /// Raised with the same flag by both OnChangeShowPoint2D and OnChangeShowJGG2D.
    /// </summary>
    public Action<bool> OnActionChangeShowPoint2D;//改变比较小手动点捕捉开关状态
    /// <summary>
    /// Raised by FunActionHistory, OnChange, OnChangeTexture and OnChangeMaterial. Temp-line and
    /// JGG edits do not raise it.
    /// </summary>
    public Action OnActionChangeHouseData;//改变全部数据
    public Action OnActionUseHistroy;//使用过历史数据
    public Action OnActionAddHistroy;//添加历史数据
    /// <summary>
    /// Raised by InitKitBounds each time bound, center and start are recomputed, even when the
    /// values did not change.
    /// </summary>
    public Action OnChangeBoundSize;//改变boundsize 
    /// <summary>
    /// Taken from ActivateModelViewer.cameraEvents in Awake. InitInputEvent overwrites its Action
    /// slots and ClearInputEvent nulls them, so this controller owns those slots while it is alive.
    /// </summary>
    private UIInputEvent uievent;//ui界面点击事件
    [SerializeField] private CustomWallController2D _control2d;//二维视图
    public CustomWallController2D control2d { get { return _control2d; } }
    [SerializeField] private CustomWallController3D _control3d;//三维视图
    public CustomWallController3D control3d { get { return _control3d; } }
    /// <summary>
    /// Set only by SetEditorCustomViewType, so it stays null until InitCamera or a view switch
    /// runs. Every forwarding method returns when it is null.
    /// </summary>
    public CustomWallControllerBase curent_control;//当前表示
    public CustomWallHistoryManager historyManager { get { return _historyManager; } }
    [SerializeField] private CustomWallHistoryManager _historyManager;//历史记录
    [SerializeField] private CustomWallGLMng _gl_mng;//gl管理器
    public CustomWallGLMng gl_mng { get { return _gl_mng; } }
    [SerializeField] private CustomWallLableMng _lable_mng;
    public CustomWallLableMng lable_mng { get { return _lable_mng; } }
    /// <summary>
    /// The three Init overloads that reset history pass it to AddHistorySheme. Init(length, width)
    /// creates a fresh one with no component.
    /// </summary>
    public CustomUndoClass undoClass { get; protected set; }
    /// <summary>
    /// Replaced by each Init overload and by InitBackup. FunActionHistory either builds it from a
    /// snapshot or calls Replace on the existing instance.
    /// </summary>
    public CPTData data { get; protected set; }
    public PlaneMeshKitUpDown kit { get; private set; }//平面组建
    public EditorCustomViewType view_type { get; protected set; }
    /// <summary>
    /// InitBackup does not assign it, so a backup open keeps whatever value it held before.
    /// </summary>
    public EditorCustomFromIn from_where { get; private set; }
    public bool b_isbelong_wall { get { if (data == null) { return false; } return data.b_isbelong_wall; } }
    /// <summary>
    /// Measured from data.list with rounded extremes. For example, x from 0.4 to 2999.6 rounds to 0
    /// and 3000, giving 3000. It ignores sub-plane outlines, unlike bound.
    /// </summary>
    public int root_width { get; private set; }
    public int root_height { get; private set; }
    /// <summary>
    /// Unlike root_width and root_height, bound, center, start_x and start_y are written by
    /// InitKitBounds and also cover the kit's cut outlines.
    /// </summary>
    public Vector2 bound { get; private set; }
    public Vector2 center { get; private set; }//长宽中心点
    public int start_x { get; private set; }//左下点x
    public int start_y { get; private set; }//左下点y
    #region 初始化
    /// <summary>
    /// The 2D and 3D controllers receive their parent before OnAwakeDo. uievent must be fetched
    /// before InitInputEvent, which writes into it straight away.
    /// </summary>
    private void Awake()
    {
        uievent = ActivateModelViewer.cameraEvents.GetComponent<UIInputEvent>();
        control2d?.SetParent(this);
        control3d?.SetParent(this);

        InitInputEvent();
        control2d?.OnAwakeDo();
        control3d?.OnAwakeDo();

    }
    /// <summary>
    /// Subscribers are dropped before the kit and the views are torn down, so nothing is reached
    /// through these events during teardown. Input slots are then released so the shared
    /// UIInputEvent no longer calls into a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        OnActionChangeHouseData = null;
        OnActionUseHistroy = null;
        OnActionAddHistroy = null;
        OnActionChangeShowPoint2D = null;
        OnChangeBoundSize = null;
        Destroys();
        ClearInputEvent();
        control2d?.OnDestroyDo();
        control3d?.OnDestroyDo();
    }
    /// <summary>
    /// Works when kit is already null and always leaves it null, so CreateKit can call it
    /// unconditionally before building a new kit.
    /// </summary>
    private void Destroys()//不会进入历史记录
    {
        if (kit != null)
        {
            kit.Destroy();
        }
        kit = null;
    }

    #endregion

    #region 功能回调
    /// <summary>
    /// Both views are ticked every frame, not only the current one.
    /// </summary>
    private void Update()
    {
        control2d?.OnUpdateDo();
        control3d?.OnUpdateDo();
    }
    /// <summary>
    /// 历史数据生效回调
    /// </summary>
    /// <param name="temp"></param>
    private void FunActionHistory(CPTDataHis temp)
    {
        if (temp == null || temp.data == null) { return; }

        // On the first restore there is no data yet, so a new CPTData is built from the snapshot.
        // Otherwise the existing instance is updated in place, so other holders of it see the
        // change.
        if (data == null)
        {
            data = new CPTData(temp);
        }
        else
        {
            data.Replace(temp);
        }
        control2d?.SetTempDrawLinesMM(data.templines);
        control2d?.SetState((Custom2DState)(temp.drawstate));
        control2d?.ClearChooseObj();
        control3d?.ClearChooseObj();
        CreateKit();
        InitObj();
        OnActionUseHistroy?.Invoke();
        OnActionChangeHouseData?.Invoke();
    }
    /// <summary>
    /// The 2D controller's draw state and temp lines are copied into data before the snapshot, so a
    /// later restore in FunActionHistory can bring them back. Each call pushes a new CPTDataHis
    /// built from the current data.
    /// </summary>
    private void AddHistory()
    {
        if(data == null) { return; }
        data.drawstate = (int)control2d?.drawstate;
        data.templines = control2d?.temp_draw_line_mm;
        historyManager?.Operation(new CPTDataHis(data));
    }
    /// <summary>
    /// Stores the undoClass alongside the history. Only the Init overloads that reset history call
    /// it, and always right after the first AddHistory.
    /// </summary>
    private void AddHistorySheme()
    {
        if (data == null) { return; }
        historyManager?.SaveSceneUndoSheme(undoClass);              
    }
    #endregion

    #region 初始化改变
    /// <summary>
    /// 是否可以新建地板套顶
    /// </summary>
    /// <returns></returns>
    public bool CheckCanNew()
    {
        // Returns false only after the Init overload that takes a CPlane from the house has run.
        return from_where != EditorCustomFromIn.from_house;
    }
    /// <summary>
    /// 是否可以绘制假吊顶
    /// </summary>
    /// <returns></returns>
    public bool CheckCanJGG()
    {
        // Returns false when no data is loaded yet.
        if (data == null) { return false; }
        return data.b_isbelong_wall;
    }
    /// <summary>
    /// Opens a plane taken from the house. It uses the given outline and holes, starts with no open
    /// lines, and takes its draw state from the 2D controller's current one.
    /// </summary>
    public void Init(CustomUndoClass undoClass,CPlane data, List<Vector2> list, Dictionary<object,List<List<Vector2>>> holes,bool b_isbelong_wall)//独立打开
    {
        from_where = EditorCustomFromIn.from_house;
        this.undoClass = undoClass;
        this.data = new CPTData(b_isbelong_wall,(int)(control2d.drawstate),data,list, holes, new List<LineOpen>());
        InitRootWidthHeight();
        InitVariable();
        CreateKit();
        InitObj();
        ClearChooseObj();
        InitCamera();
        // History is cleared before the first snapshot, so the first undo step is this opening
        // state and not a leftover from a previous session.
        ClearHistory();
        AddHistory();
        AddHistorySheme();
    }
    /// <summary>
    /// Opens a backup. It skips ClearHistory and AddHistory; instead the history manager rebuilds
    /// its entries from the given backup files. Temp lines are pushed to the 2D view after
    /// InitCamera has switched to 2D.
    /// </summary>
    public void InitBackup(CustomUndoClass undoClass, CPTData fcl,FileInfo[] infos)//备份打开
    {
        this.undoClass = undoClass;
        data = fcl;
        InitRootWidthHeight();
        InitVariable();
        CreateKit();
        InitObj();
        ClearChooseObj();
        InitCamera();
        control2d?.SetTempDrawLinesMM(data.templines);
        if(historyManager != null)
        {
            historyManager.OnBackupInitHistory(infos);
        }
    }
    /// <summary>
    /// Opens a saved combination. from_where and undoClass are assigned before the null check, so a
    /// null argument still changes them but loads nothing.
    /// </summary>
    public void Init(CustomUndoClass undoClass, CustomCombination.Data.CustomCombinationPlaneData data)//组合件打开
    {
        from_where = EditorCustomFromIn.form_save;
        this.undoClass = undoClass;
        if(data == null) { return; }
        // Always flagged as belonging to a wall. The outline comes from data.pol through
        // FPoint2.Conversion, with no holes and no open lines.
        this.data = new CPTData(true,(int)(control2d.drawstate), data.plane, FPoint2.Conversion(data.pol),new Dictionary<object, List<List<Vector2>>>(),new List<LineOpen>());
        InitRootWidthHeight();
        InitVariable();
        CreateKit();
        InitObj();
        ClearChooseObj();
        InitCamera();
        ClearHistory();
        AddHistory();
        AddHistorySheme();
    }
    /// <summary>
    /// Starts a new rectangular plane in the first quadrant. For example, Init(3000, 2000) gives
    /// corners (0,0), (3000,0), (3000,2000), (0,2000), so root_width is 3000 and root_height is
    /// 2000.
    /// </summary>
    public void Init(int length, int width)//新建打开
    {
        List<Vector2> pts = new List<Vector2>();
        pts.Add(new Vector2(0, 0));
        pts.Add(new Vector2(length, 0));
        pts.Add(new Vector2(length, width));
        pts.Add(new Vector2(0, width));

        from_where = EditorCustomFromIn.form_new;
        undoClass = new CustomUndoClass((BasicComponent)null);
        this.data = new CPTData(true,(int)(control2d.drawstate), new CPlane(), pts, new Dictionary<object, List<List<Vector2>>>(), new List<LineOpen>());
        InitRootWidthHeight();
        InitVariable();
        CreateKit();
        InitObj();
        ClearChooseObj();
        InitCamera();
        ClearHistory();
        AddHistory();
        AddHistorySheme();
    }
    /// <summary>
    /// Returns without touching the stored sizes when there is no data or outline, so earlier
    /// values survive.
    /// </summary>
    private void InitRootWidthHeight()
    {
        if (data == null || data.list == null) { return; }
        List<Vector2> temp = data.list;
        int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(temp));
        int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp));
        int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(temp));
        int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp));
        root_width = maxx - minx;
        root_height = maxy - miny;
    }
    private void InitVariable()
    {
        control2d?.InitVariable();
        control3d?.InitVariable();
    }
    /// <summary>
    /// Always destroys the previous kit first, so at most one "kit" GameObject built here exists at
    /// a time. With no data it stops after that and leaves kit null.
    /// </summary>
    public void CreateKit()
    {
        Destroys();
        if(data == null) { return; }
        // The info is built from data.data and data.list with PlaneType.other and an empty hole
        // dictionary. It must be initialised before it is handed to the new kit.
        PlaneUpDownInfo info = new PlaneUpDownInfo(data.data, (HouseInfoBase)null, PlaneType.other, data.list, 0, Vector3.up,new Dictionary<object,List<Hole>>());
        info.Init();
        kit = new GameObject("kit").AddComponent<PlaneMeshKitUpDown>();
        kit.SetData(info, null);
        kit.Init();
    }
    /// <summary>
    /// Computes the bounding box of the outline together with every non-null cut outline in
    /// kit.zdys_cut, rounding each extreme. For example, an outline of 0..3000 by 0..2000 plus a
    /// cut reaching x = 3100.4 gives start (0,0), bound (3100,2000) and center (1550,1000). It
    /// returns early when there is no kit, so the old values remain.
    /// </summary>
    private void InitKitBounds()
    {
        if (kit == null) { return; }
        List<Vector2> temp = new List<Vector2>();
        temp.AddRange(data.list);
        for (int i = 0; i < kit.zdys_cut.Count; i++)
        {
            if(kit.zdys_cut[i] == null) { continue; }
            temp.AddRange(kit.zdys_cut[i].template_outs);
        }
        int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(temp));
        int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp));
        int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(temp));
        int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp));


        start_x = minx;
        start_y = miny;
        bound = new Vector2(maxx - minx, maxy - miny);
        center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);

        OnChangeBoundSize?.Invoke();

    }
    /// <summary>
    /// Bounds are recomputed before the views lay out their objects, so both views read the current
    /// size and center.
    /// </summary>
    protected void InitObj()
    {
        InitKitBounds();
        control2d?.InitObj();
        control3d?.InitObj();
    }
    /// <summary>
    /// Also refreshes the bounds before clearing selections, so it can be called on its own after
    /// the kit changes.
    /// </summary>
    protected void ClearChooseObj()
    {
        InitKitBounds();
        control2d?.ClearChooseObj();
        control3d?.ClearChooseObj();
    }
    /// <summary>
    /// Every open starts in the 2D view.
    /// </summary>
    protected void InitCamera()
    {
        SetEditorCustomViewType(EditorCustomViewType.e_2d);
    }
    #endregion

    #region 回调
    public void OnChangeShowPoint2D(bool b)
    {
        OnActionChangeShowPoint2D?.Invoke(b);
    }
    public void OnChangeShowJGG2D(bool b)
    {
        OnActionChangeShowPoint2D?.Invoke(b);
    }
    /// <summary>
    /// The common path after a geometry edit: lay out objects again, record a snapshot, then raise
    /// the data-changed and history-added events in that order. Finally both views re-check their
    /// selection against the rebuilt objects.
    /// </summary>
    public void OnChange()
    {
        InitObj();
        AddHistory();
        OnActionChangeHouseData?.Invoke();
        OnActionAddHistroy?.Invoke();
        control2d?.CheckChooseState();
        control3d.CheckChooseState();
    }
    /// <summary>
    /// Follows the same steps and order as OnChange.
    /// </summary>
    public void OnChangeTexture()
    {
        InitObj();
        AddHistory();
        OnActionChangeHouseData?.Invoke();
        OnActionAddHistroy?.Invoke();
        control2d?.CheckChooseState();
        control3d.CheckChooseState();
    }
    /// <summary>
    /// Unlike OnChange it does not call InitObj, so it suits edits that leave the layout and bounds
    /// unchanged.
    /// </summary>
    public void OnChangeMaterial()
    {
        AddHistory();
        OnActionChangeHouseData?.Invoke();
        OnActionAddHistroy?.Invoke();
        control2d?.CheckChooseState();
        control3d.CheckChooseState();
    }
    /// <summary>
    /// Only records history and raises OnActionAddHistroy. Listeners of the data-changed event are
    /// not told.
    /// </summary>
    public void OnChangeTempLine()
    {
        AddHistory();
        OnActionAddHistroy?.Invoke();
    }
    public void OnChangeJGG()
    {
        AddHistory();
        OnActionAddHistroy?.Invoke();
    }
    /// <summary>
    /// Regenerates the existing kit's meshes from its current info without creating a new
    /// GameObject. NotiInitTrue is called before info.Init, the same pair used wherever a kit's
    /// info is rebuilt in this class. It records no history by itself.
    /// </summary>
    public void RefreshKit()
    {
        if (kit == null) { return; }
        kit.info.NotiInitTrue();
        kit.info.Init();
        kit.Init();
    }
    #endregion

    #region 功能
    /// <summary>
    /// 矩阵
    /// </summary>
    /// <param name="mirror"></param>
    /// <param name="lie"></param>
    /// <param name="hang"></param>
    /// <param name="lie_magin"></param>
    /// <param name="hang_magin"></param>
    public void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        // Like most commands below, this is ignored unless the current view exists and is active,
        // so a view in the middle of switching receives nothing.
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionRectArray(mirror, lie, hang, lie_magin, hang_magin);
    }
    /// <summary>
    /// 环形
    /// </summary>
    /// <param name="mirror"></param>
    /// <param name="r"></param>
    /// <param name="n"></param>
    public void FunFunActionRingArray(int mirror, int r, int n)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunFunActionRingArray(mirror, r, n);
    }
    /// <summary>
    /// 关闭阵列
    /// </summary>
    public void FunActionCloseArray()
    {
        // Goes straight to the GL manager, without the current-controller check used by the
        // forwarding methods.
        gl_mng.FunActionCloseArray();
    }
    /// <summary>
    /// Passes the changed rectangular-array settings to the GL manager, again without checking the
    /// current view.
    /// </summary>
    public void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        gl_mng.FunActionRectArrayChange(mirror, lie, hang, lie_magin, hang_magin);
    }
    /// <summary>
    /// Passes the changed ring-array settings to the GL manager, again without checking the current
    /// view.
    /// </summary>
    public void FunActionRingArrayChange(int mirror, int r, int n)
    {
        gl_mng.FunActionRingArrayChange(mirror, r, n);
    }
    //改变门窗孔洞布局列表的显示隐藏
    public void FunActionOnChangeHoleZhenLieItemHide(bool b)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionOnChangeHoleZhenLieItemHide(b);
    }
    public void FunActionOnChangeHoleZhenLieItemPosX(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionOnChangeHoleZhenLieItemPosX(i);
    }
    public void FunActionOnChangeHoleZhenLieItemPosY(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionOnChangeHoleZhenLieItemPosY(i);
    }
    public void FunActionOnChangeHoleZhenLieItemAngle(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionOnChangeHoleZhenLieItemAngle(i);
    }
    public void FunActionOnChangeHoleZhenLieItemZoom(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionOnChangeHoleZhenLieItemZoom(i);
    }

    /// <summary>
    /// The line-editing forwarders below follow the same guard and pass their single value through
    /// unchanged.
    /// </summary>
    public void FunActionChangeLineType(EnumLineType t)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangeLineType(t);
    }
    public void FunActionChangeLineLength(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangeLineLength(i);
    }
    public void FunActionChangeLineWidth(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangeLineWidth(i);
    }
    public void FunActionChangeLineAngle(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangeLineAngle(i);
    }
    public void FunActionChangeLineJX_O(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangeLineJX_O(i);
    }
    public void FunActionChangeLineJX_ZDBX_Num(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangeLineJX_ZDBX_Num(i);
    }
    /// <summary>
    /// The PX forwarders pass their value unchanged to the current view, under the same guard.
    /// </summary>
    public void FunActionChangePX_Width(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangePX_Width(i);
    }
    public void FunActionChangePX_Height(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangePX_Height(i);
    }
    public void FunActionChangePX_Pos(int i)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangePX_Pos(i);
    }
    public void FunActionChangePX_Dir(bool b)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangePX_Dir(b);
    }
    /// <summary>
    /// Passes both the value and the byte position unchanged to the current view.
    /// </summary>
    public void FunActionChangeSizeJgg(int v,byte pos)
    {
        if(curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.FunActionChangeSizeJgg(v, pos);
    }
    #endregion

    #region 事件
    /// <summary>
    /// Nulls each input slot that InitInputEvent assigned, so the shared UIInputEvent stops calling
    /// this instance.
    /// </summary>
    private void ClearInputEvent()
    {
        uievent.ActionMouseLeftDown = null;
        uievent.ActionMouseLeftDrag = null;
        uievent.ActionMouseLeftUp = null;

        uievent.ActionTouchOneDown = null;
        uievent.ActionTouchOneDrag = null;
        uievent.ActionTouchOneUp = null;

        uievent.ActionMouseCenterDown = null;
        uievent.ActionMouseCenterDrag = null;
        uievent.ActionMouseCenterUp = null;

        uievent.ActionMouseRightDown = null;
        uievent.ActionMouseRightDrag = null;
        uievent.ActionMouseRightUp = null;

        uievent.ActionScroll = null;
    }
    /// <summary>
    /// Assigns rather than adds handlers, so any handler already in these slots is replaced. Each
    /// handler forwards to whichever view is current when the event fires, so a view switch needs
    /// no rewiring.
    /// </summary>
    private void InitInputEvent()
    {
        uievent.ActionMouseLeftDown = ActionMouseLeftDown;
        uievent.ActionMouseLeftDrag = ActionMouseLeftDrag;
        uievent.ActionMouseLeftUp = ActionMouseLeftUp;

        uievent.ActionTouchOneDown = ActionTouchOneDown;
        uievent.ActionTouchOneDrag = ActionTouchOneDrag;
        uievent.ActionTouchOneUp = ActionTouchOneUp;

        uievent.ActionMouseCenterDown = ActionMouseCenterDown;
        uievent.ActionMouseCenterDrag = ActionMouseCenterDrag;
        uievent.ActionMouseCenterUp = ActionMouseCenterUp;

        uievent.ActionMouseRightDown = ActionMouseRightDown;
        uievent.ActionMouseRightDrag = ActionMouseRightDrag;
        uievent.ActionMouseRightUp = ActionMouseRightUp;

        uievent.ActionScroll = ActionScroll;

        #region 其他回调事件
        // Every state the history manager hands back through OnHistory is applied by
        // FunActionHistory.
        historyManager.OnHistory = FunActionHistory;//历史记录，可以进行撤销复原
        _lable_mng.OnActionChangeHouseData = FunOnActionChangeHouseData;
        #endregion


    }
    /// <summary>
    /// Called when the label manager reports a data change. The kit meshes are regenerated first,
    /// then the full OnChange path records history and notifies listeners.
    /// </summary>
    private void FunOnActionChangeHouseData()
    {
        RefreshKit();
        OnChange();
    }
    /// <summary>
    /// The touch and mouse handlers below share the guard used by the commands: they do nothing
    /// when there is no current view or it is inactive.
    /// </summary>
    private void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionTouchOneDown(eventData, touch_ids);
    }
    private void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionTouchOneDrag(eventData, touch_ids);
    }
    private void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionTouchOneUp(eventData, touch_ids);
    }
    private void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseLeftDown(eventData, touch_ids);
    }
    private void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseLeftDrag(eventData, touch_ids);
    }
    private void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseLeftUp(eventData, touch_ids);
    }
    private void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseCenterDown(eventData, touch_ids);
    }
    private void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseCenterDrag(eventData, touch_ids);
    }
    private void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseCenterUp(eventData, touch_ids);
    }
    private void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseRightDown(eventData, touch_ids);
    }
    private void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseRightDrag(eventData, touch_ids);
    }
    private void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionMouseRightUp(eventData, touch_ids);
    }
    /// <summary>
    /// Takes no touch id list, unlike the other pointer handlers.
    /// </summary>
    private void ActionScroll(PointerEventData eventData)
    {

        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ActionScroll(eventData);
    }
    //旧拼缝，弃用！
    public void ApplyComponentZaoXing_old(List<CustomPlaneMesh> planes, BasicComponent arg1)
    {
        // Every rejection path ends here, showing the same UI alert. The return inside the lambda
        // only leaves the lambda, so each caller returns explicitly after calling it.
        Action CallBack = () =>
        {
            SceneInterfaceFunHelper.UI.AlertText(128,2);
            return;
        };
        if (planes == null || arg1 == null) { CallBack(); return; }
        for (int i = 0; i < planes.Count; i++)
        {
            CustomPlaneMesh plane = planes[i];
            if (plane == null) { continue; }
            if (!Mng.Plane.Check.CheckIsRect(plane.template_outs, 4))//检测非矩形则不进行施加
            {
                planes.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < planes.Count; i++)
        {
            CustomPlaneMesh test = planes[i];
            if (test == null) { continue; }
            bool bout = false;
            for (int k = 0; k < planes.Count; k++)
            {
                if (i != k)
                {
                    CustomPlaneMesh test2 = planes[k];
                    if (test2 == null) { continue; }
                    if (test2.CheckIsChilds(test))
                    {
                        bout = true;
                        break;
                    }

                }
            }
            if (bout)
            {
                planes.RemoveAt(i);
                i--;
            }
        }
        if (planes.Count == 0) { CallBack(); return; }
        CustomCombinationBase cb = JsonHelper.ConvertClass<CustomCombinationBase>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
        if (cb.belong_type == 1)
        {
            var combination = JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
            bool b_do = false;
            List<PlaneMeshKit> pms = new List<PlaneMeshKit>();
            for (int k = 0; k < planes.Count; k++)
            {
                if (planes[k] == null) { continue; }
                var pm = planes[k].belong_;
                if (pm == null) { continue; }
                var castarea = planes[k].database as CPlaneCustomCutArea;
                // A plane with no cut-area database receives the combination over its own outline,
                // but only when it is the only plane in the list.
                if(castarea == null)
                {
                    if (planes.Count == 1)
                    {
                        CustomCombination.Data.Apply(pm.data, combination.plane, planes[k].template_outs, FPoint2.Conversion(combination.pol));
                    }
                }
                else
                {
                    // The target rectangle is turned into fractions of the kit's JGG zoom range.
                    // For example, a range of 0..2000 and a plane spanning 500..1500 give a start
                    // of 0.25, an end of 0.75 and a width of 0.5. When the range has zero size,
                    // those fractions stay null.
                    float width_plane = pm.zoom_jgg_maxx - pm.zoom_jgg_minx;
                    float height_plane = pm.zoom_jgg_maxy - pm.zoom_jgg_miny;
                    float minx = planes[k].template_minx;
                    float maxx = planes[k].template_maxx;
                    float miny = planes[k].template_miny;
                    float maxy = planes[k].template_maxy;
                    float? changex_px = null;
                    float? changex_py = null;
                    float? changey_px = null;
                    float? changey_py = null;
                    if (width_plane != 0)
                    {
                        changex_px = (minx - pm.zoom_jgg_minx) / width_plane;
                        changex_py = (maxx - pm.zoom_jgg_minx) / width_plane;

                    }
                    if (height_plane != 0)
                    {

                        changey_px = (miny - pm.zoom_jgg_miny) / height_plane;
                        changey_py = (maxy - pm.zoom_jgg_miny) / height_plane;
                    }                
                    CustomCombination.Data.Apply(pm.data, castarea, combination.plane, planes[k].template_outs, FPoint2.Conversion(combination.pol), true, changex_px, changey_px, changex_py - changex_px, changey_py - changey_px);
                }

                b_do = true;
            
                // Each kit is collected once, however many of its planes were changed, so it is
                // rebuilt only once below.
                if (!pms.Contains(pm))
                {
                    pms.Add(pm);
                }
            }
            if (b_do)
            {
                for (int i = 0; i < pms.Count; i++)
                {
                    if (pms[i] == null) { continue; }
                    if (pms[i].info != null)
                    {
                        pms[i].info.NotiInitTrue();
                        pms[i].info.Init();
                    }
                    pms[i].Init();
                }
                OnChange();
            }

        }
        else
        {
            CallBack();
        }

    }
    /// <summary>
    /// 施加拼缝
    /// </summary>
    public void ApplyComponentZaoXing(CustomWallControllerBase target,List<Vector2> temp_list, List<List<Vector2>> custom_polygons)
    {
        Action CallBack = () =>
        {
            SceneInterfaceFunHelper.UI.AlertText(128, 2);
            return;
        };
        if (kit == null || custom_polygons == null || custom_polygons.Count == 0 || temp_list == null || temp_list.Count != 2) {  CallBack(); return; }
        if (GeometryHelper.CheckEqual(temp_list[0], temp_list[1],2))
        {
            CallBack(); return;
        }
        int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(custom_polygons));
        int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(custom_polygons));
        int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(custom_polygons));
        int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(custom_polygons));
        int minx_plane = Mathf.RoundToInt(GeometryHelper.GetMinX(temp_list));
        int maxx_plane = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp_list));
        int miny_plane = Mathf.RoundToInt(GeometryHelper.GetMinY(temp_list));
        int maxy_plane = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp_list));
        // Only clears this method's local reference; the caller's list is unchanged.
        temp_list = null;
        int width_plane = maxx_plane - minx_plane;
        int height_plane = maxy_plane - miny_plane;
        if (width_plane == 0 || height_plane == 0)
        {
            CallBack(); return;
        }


        // Builds the sub-plane content from the polygons. When nothing can be built, the alert is
        // shown and the kit is left untouched.
        var combination = CPlane.CreateAreasByTexRecognition(custom_polygons);
        if (combination == null) { CallBack(); return; }
        var _sub = kit.AddSubPlane(combination, minx, maxx, miny, maxy, minx_plane, maxx_plane, miny_plane, maxy_plane);
        if (kit.info != null)
        {
            kit.info.NotiInitTrue();
            kit.info.Init();
        }
        kit.Init();
        OnChange();
        // The new sub-plane is passed to the target as a one-element list, so the view can select
        // what was just added.
        if(target != null)
        {
            target.OnCustomPlaneApplyZaoXingGetChoose(new List<CPlaneSub>() { _sub });
        }
    }
    /// <summary>
    /// Filters planes in place with the same rectangle and child checks as
    /// ApplyComponentZaoXing_old. For each remaining plane whose kit is known, it adds a sub-plane
    /// mapping the outline's rounded box onto that plane's template box. All created sub-planes are
    /// handed to the target together.
    /// </summary>
    public void ApplyComponentZaoXing(CustomWallControllerBase target, List<CustomPlaneMesh> planes, BasicComponent arg1)
    {
        Action CallBack = () =>
        {
            SceneInterfaceFunHelper.UI.AlertText(128, 2);
            return;
        };
        if (planes == null || arg1 == null) { CallBack(); return; }
        for (int i = 0; i < planes.Count; i++)
        {
            CustomPlaneMesh plane = planes[i];
            if (plane == null) { continue; }
            if (!Mng.Plane.Check.CheckIsRect(plane.template_outs, 4))//检测非矩形则不进行施加
            {
                planes.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < planes.Count; i++)
        {
            CustomPlaneMesh test = planes[i];
            if (test == null) { continue; }
            bool bout = false;
            for (int k = 0; k < planes.Count; k++)
            {
                if (i != k)
                {
                    CustomPlaneMesh test2 = planes[k];
                    if (test2 == null) { continue; }
                    if (test2.CheckIsChilds(test))
                    {
                        bout = true;
                        break;
                    }

                }
            }
            if (bout)
            {
                planes.RemoveAt(i);
                i--;
            }
        }
        if (planes.Count == 0) { CallBack(); return; }
        CustomCombinationBase cb = JsonHelper.ConvertClass<CustomCombinationBase>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
        if (cb.belong_type == 1)
        {
            var combination = JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
            // The outline of the edited plane, not the component's own polygon, gives the source
            // box passed to AddSubPlane.
            List<Vector2> bounds = data.list;
            int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(bounds));
            int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(bounds));
            int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(bounds));
            int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(bounds));
            bool b_do = false;
            List<PlaneMeshKit> pms = new List<PlaneMeshKit>();
            List<CPlaneSub> sps = new List<CPlaneSub>();
            for (int k = 0; k < planes.Count; k++)
            {
                if (planes[k] == null) { continue; }
                var pm = planes[k].belong_;
                if (pm == null) { continue; }

                var _combination = combination.plane;
                var _sub = pm.AddSubPlane(_combination, minx, maxx, miny, maxy, planes[k].template_minx, planes[k].template_maxx, planes[k].template_miny, planes[k].template_maxy);
                sps.Add(_sub);

                b_do = true;

                if (!pms.Contains(pm))
                {
                    pms.Add(pm);
                }
            }
            if (b_do)
            {
                for (int i = 0; i < pms.Count; i++)
                {
                    if (pms[i] == null) { continue; }
                    if (pms[i].info != null)
                    {
                        pms[i].info.NotiInitTrue();
                        pms[i].info.Init();
                    }
                    pms[i].Init();
                }
                OnChange();
                if (target != null)
                {
                    target.OnCustomPlaneApplyZaoXingGetChoose(sps);
                }
            }
        }
        else
        {
            CallBack();
        }
    }
    /// <summary>
    /// 替换平面
    /// </summary>
    /// <param name="planes"></param>
    /// <param name="arg1"></param>
    public void ApplyComponentZaoXing(CustomWallControllerBase target, List<PlaneMeshKit> planes, BasicComponent arg1)
    {
        Action CallBack = () =>
        {
            SceneInterfaceFunHelper.UI.AlertText(128, 2);
            return;
        };
        if (planes == null || planes.Count == 0 || arg1 == null) { CallBack(); return; }
        CustomCombinationBase cb = JsonHelper.ConvertClass<CustomCombinationBase>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
        if (cb.belong_type == 1)
        {
            var combination = JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1, true))));
            List<Vector2> bounds = data.list;
            int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(bounds));
            int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(bounds));
            int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(bounds));
            int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(bounds));
            bool b_do = false;
            List<PlaneMeshKit> pms = new List<PlaneMeshKit>();
            for (int k = 0; k < planes.Count; k++)
            {
                if (planes[k] == null) { continue; }
                var pm = planes[k];
                if (pm == null) { continue; }
                pm.Replace(combination.plane, minx, maxx, miny, maxy);
                b_do = true;
                if (!pms.Contains(pm))
                {
                    pms.Add(pm);
                }
            }
            if (b_do)
            {
                for (int i = 0; i < pms.Count; i++)
                {
                    if (pms[i] == null) { continue; }
                    if (pms[i].info != null)
                    {
                        pms[i].info.NotiInitTrue();
                        pms[i].info.Init();
                    }
                    pms[i].Init();
                }
                OnChange();
            }
        }
        else
        {
            CallBack();
        }
    }
    /// <summary>
    /// Only checks for a current view; it does not require it to be active.
    /// </summary>
    public void ChangeFillScreen()
    {
        if (curent_control == null) { return; }
        curent_control.ChangeFillScreen();
    }
    /// <summary>
    /// Passes the screenshot flag to the current view when there is one; the active state is not
    /// checked.
    /// </summary>
    public void SetControllerScreenShoting(bool b)
    {
        if(curent_control != null)
        {
            curent_control.SetControllerScreenShoting(b);
        }
    }
    /// <summary>
    /// curent_control and the deactivated view change at once, while the new view is set active
    /// only inside the callback given to ToActiveView, together with its selection check and the GL
    /// and label managers' view switch. An enum value other than e_2d or e_3d updates view_type but
    /// changes no controller.
    /// </summary>
    public void SetEditorCustomViewType(EditorCustomViewType t)
    {
        view_type = t;
        switch (view_type)
        {
            case EditorCustomViewType.e_2d:
                curent_control = control2d;             
                control3d.SetControllerActive(false);
                control2d.ToActiveView(() =>
                {
                    control2d.SetControllerActive(true);
                    control2d.CheckChooseState();
                    gl_mng.OnView2D();
                    lable_mng.OnView2D();
                });
                break;
            case EditorCustomViewType.e_3d:
                curent_control = control3d;
                control2d.SetControllerActive(false);
                control3d.ToActiveView(() =>
                {
                    control3d.SetControllerActive(true);
                    control3d.CheckChooseState();
                    gl_mng.OnView3D();
                    lable_mng.OnView3D();
                });
                break;
        }
    }
    #endregion

    #region 按钮
    public void ClearHistory()
    {
        if(historyManager != null)
        {
            historyManager.ClearHistory();
        }
    }
    /// <summary>
    /// Mirrors the whole kit, not a selection, and then goes through OnChange so the mirror is
    /// recorded in history.
    /// </summary>
    public void CtrlPlaneMirrorX()
    {
        if(kit == null) { return; }
        kit.MirrorX();
        OnChange();
    }
    public void CtrlPlaneMirrorY()
    {
        if (kit == null) { return; }
        kit.MirrorY();
        OnChange();
    }
    /// <summary>
    /// Does nothing without a history manager. Any state it hands back arrives through OnHistory
    /// and is applied by FunActionHistory.
    /// </summary>
    public void CtrlCheXiao()
    {
        if(historyManager == null) { return; }
        historyManager.CheXiao();
    }
    /// <summary>
    /// Does nothing without a history manager. Any state it hands back arrives through the same
    /// OnHistory path.
    /// </summary>
    public void CtrlHuanYuan()
    {
        if (historyManager == null) { return; }
        historyManager.HuanYuan();
    }
    /// <summary>
    /// The selection commands below act only on the active current view, so the same button acts on
    /// 2D or 3D objects depending on the view shown.
    /// </summary>
    public void CtrlChooseRotate()
    {
        if (curent_control == null) { return; }
        if(!curent_control.b_active) { return; }
        curent_control.CtrlChooseRotate();
    }
    public void CtrlChooseMirrorX()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlChooseMirrorX();
    }
    public void CtrlChooseMirrorY()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlChooseMirrorY();
    }
    public void CtrlChooseCopy()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlChooseCopy();
    }
    public void CtlDelete()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtlDelete();
    }
    public void CtrlUnion ()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlUnion();
    }
    public void CtrlSplit()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlSplit();
    }
    public void CtrlJunFenSP()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlJunFenSP();
    }
    public void CtrlJunFenCZ()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlJunFenCZ();
    }
    public void CtrlClear()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlClear();
    }
    public void CtrlChooseAll()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlChooseAll();
    }
    public void CtrlFanXuan()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlFanXuan();
    }

    public void CtrlChangeLieEqualWidthAotuWall()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlChangeLieEqualWidthAotuWall();
    }
    public void CtrlChangeHangEqualHeightAotuWall()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlChangeHangEqualHeightAotuWall();
    }
    
    /// <summary>
    /// The capture actions are passed through untouched for the view to call around its screen
    /// capture.
    /// </summary>
    public void Save(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.Save(UICaptureScreenBefore, UICaptureScreenAfter);
    }
    public void SaveAs(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.SaveAs(UICaptureScreenBefore, UICaptureScreenAfter);
    }
    public void ChuTu(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ChuTu(UICaptureScreenBefore, UICaptureScreenAfter);
    }
    public void CtrlTiQu(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlTiQu(UICaptureScreenBefore, UICaptureScreenAfter);
    }
    public void CtrlFillUV()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlFillUV();
    }
    public void CtrlUnFillUV()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlUnFillUV();
    }
    /// <summary>
    /// size may be null and is forwarded as is. The view decides how to place the component.
    /// </summary>
    public void ApplyComponentClick(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? size)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ApplyComponentClick(arg1, arg2,size);
    }
    /// <summary>
    /// arg3 is passed through as the drop position vector, together with the optional size.
    /// </summary>
    public void ApplyComponentDrag(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.ApplyComponentDrag(arg1, arg2, arg3, size);
    }
    public void CtrlTongKuan()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlTongKuan();
    }
    public void CtrlCancel()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlCancel();
    }

    public void CtrlKuangXuan()
    {
        if (curent_control == null) { return; }
        if (!curent_control.b_active) { return; }
        curent_control.CtrlKuangXuan();
    }
    #endregion

    #region 截图
    /// <summary>
    /// Passes this controller and the given camera to the screenshot helper with no current-view
    /// check, so it also works while a view switch is pending.
    /// </summary>
    public void ChutuScreenShot(Camera camera23D, Action UICaptureScreenBefore, Action UICaptureScreenAfter, Action<Texture2D> callback)
    {
        ShotScreen.ShotScreen2KChuTu(this, camera23D, UICaptureScreenBefore, UICaptureScreenAfter, callback);
    }
    #endregion
}
