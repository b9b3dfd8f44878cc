/*
 * Runs a plate editor. It keeps one PlateMng built from a CPlate and wraps its points, lines,
 * holes, hole wholes, corner chamfers and array items in 2D display objects. Input events and UI
 * commands are passed to the current 2D or 3D sub-controller, but only while that controller is
 * active. Init builds the manager, rebuilds the display lists and makes the loaded plate the first
 * history entry. OnChangeData and its narrower variants re-derive the manager, rebuild the lists,
 * record history, notify listeners and clear labels. Further helpers pick objects under the cursor
 * by priority, copy holes from saved components, take screenshots and save the plate as a
 * component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraDor;
using UnityEngine;
using ClientFrame;
using UnityEngine.UI;
using CommFun;
using Data.Common;
using Data.Plate;
using ZalreRen;
using DrawObjs;
using Plate;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Serialization;
using Toggle = UnityEngine.UI.Toggle;

/// <summary>
/// Does no geometry editing itself: the sub-controllers edit, while this class owns the manager,
/// the display lists, history, labels, screenshots and saving.
/// </summary>
public class PlateController : MonoBehaviour
{
    /// <summary>
    /// Raised only through OnChangeStateChoose2D, so UI panels can follow the 2D controller's state
    /// and its chosen object.
    /// </summary>
    public System.Action<PlateState2D, DrawObj2Dnew> OnActionChangeStateChoose2D;//板件页面状态变化
    public System.Action<PlateState3D, DrawObj> OnActionChangeStateChoose3D;//板件页面状态变化
    /// <summary>
    /// Raised with no arguments by OnChangeData, OnChangeDataOnlyAddHistory and
    /// OnChangeDataOnlyRefreshMng, after both sub-controllers have rechecked their choice.
    /// </summary>
    public System.Action OnActionChangeHouseData;//选中板件状态变化

    /// <summary>
    /// Receives whatever plate history passes to FunOnHistory.
    /// </summary>
    public System.Action<CPlate> OnHistory;
    /// <summary>
    /// Set by the full Init overload, which also replaces it with null when no callback is given.
    /// OnChangeData hands it the live plate data, but only when the manager, its info and its data
    /// all exist.
    /// </summary>
    System.Action<CPlate> ActionEditorCallBack;
    /// <summary>
    /// Overwritten in Awake with the component found on the active model viewer's camera events
    /// object, so any value assigned in the Inspector is not the one used.
    /// </summary>
    [SerializeField] protected UIInputEvent uievent;

    /// <summary>
    /// Created once by InitMng on its own GameObject and reused by later loads. DestroyMng is the
    /// only place that sets it back to null.
    /// </summary>
    public PlateMng mng { get; protected set; }

    [SerializeField] protected PlateController2D controller2d;
    [SerializeField] protected PlateController3D controller3d;
    /// <summary>
    /// Target of all forwarded input and most commands; OnView2D and OnView3D set it. Every
    /// forwarder drops the call while this is null or its b_active is false.
    /// </summary>
    [SerializeField] PlateControllerBase curent_controller;
    
    /// <summary>
    /// 获取当前tab的节点
    /// </summary>
    /// <returns></returns>
    public PlateController2D GetPlateController2D()
    {
        return controller2d;
    }
    
    public PlateController3D GetPlateController3D()
    {
        return controller3d;
    }
    
    /// <summary>
    /// InitEvent binds its OnHistory to FunOnHistory. AddHistory pushes snapshots into it, and
    /// CtrlCheXiao and CtrlHuanYuan step back and forward through them.
    /// </summary>
    [SerializeField] CustomPlateHistory history;
    /// <summary>
    /// Cleared after every data change and every history step. OnView2D and OnView3D also switch
    /// its mode.
    /// </summary>
    [SerializeField] CustomPlateLabelMng lables_mng;
    //临时隐藏的物体
    [SerializeField] GameObject uis;
    /// <summary>
    /// Shown only while a screenshot is being taken, with its alpha set for the shot; it is hidden
    /// again afterwards.
    /// </summary>
    [SerializeField] GameObject shuiyin;
    /// <summary>
    /// During screenshots its visibility follows QualityManage's screenshotsShowLogo; afterwards it
    /// is always shown again.
    /// </summary>
    [SerializeField] GameObject my_info_title;
    
    /// <summary>
    /// Used for raycasts in Repete, for the 2K and 4K screenshots, and for the 512 thumbnail
    /// rendered on save.
    /// </summary>
    [SerializeField] protected Camera camera23D;
    
    /// <summary>
    /// The component record this plate was loaded from or last saved as. It is null for a plate
    /// built only from dimensions, which makes SaveScheme go to Save As.
    /// </summary>
    public BasicComponent fclConfig { get; private set; }

    /// <summary>
    /// These display lists are rebuilt from mng.info by InitObjs after every load or refresh. Each
    /// list is created anew even when mng is missing, so once InitObjs has run they are empty
    /// rather than null.
    /// </summary>
    public List<PlatePoint2D> points2d { get; protected set; }
    public List<PlateLine2D> lines2d { get; protected set; }
    public List<PlateHole2D> holes2d { get; protected set; }
    public List<PlateHoleWhole2D> holesw2d { get; protected set; }
    public List<PlateRootPointCham2D> root_chams { get; protected set; }
    /// <summary>
    /// Null when InitObjs runs without a manager; otherwise a fresh Plate2D over mng.
    /// </summary>
    public Plate2D plate2d { get; protected set; }
    
    /// <summary>
    /// Holds one wrapper per non-null array item, across both holes and hole wholes.
    /// </summary>
    public List<PlateHoleZhenLieItem2D> hole_zhenlie_items { get; protected set; }

    private void Awake()
    {
        // Needs ModelViewer.ActivateModelViewer to exist already when this component wakes,
        // because the input source is looked up here and not in Start.
        uievent = ModelViewer.ActivateModelViewer.cameraEvents.GetComponent<UIInputEvent>();
        InitEvent();
    }

    private void OnDestroy()
    {
        // Clearing these delegates drops the references this component holds to its subscribers
        // once it is destroyed.
        OnActionChangeStateChoose2D = null;
        OnActionChangeHouseData = null;
        OnHistory = null;
        ActionEditorCallBack = null;
    }


    private void InitEvent()
    {
        InitInputEvent();
        // History changes come back through FunOnHistory, so listeners are notified and labels
        // cleared in one place.
        history.OnHistory = FunOnHistory;
    }
    /// <summary>
    /// Forwards the plate reported by history to OnHistory listeners, then clears labels because
    /// they were built for the state before the step.
    /// </summary>
    void FunOnHistory(CPlate temp)
    {
        OnHistory?.Invoke(temp);
        ClearLasbels();
    }
    private void InitInputEvent()
    {
        // Each handler is set with a plain assignment, which replaces any handler already stored
        // on uievent. Only this controller receives these events after Awake.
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
    }

    /// <summary>
    /// Every input forwarder below uses this gate. Input is dropped while no sub-controller is
    /// current or the current one is inactive. That is also the case during a view switch, between
    /// SetActiveFalse and the IntoView callback.
    /// </summary>
    private void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionTouchOneDown(eventData, touch_ids);
    }

    private void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionTouchOneDrag(eventData, touch_ids);
    }

    private void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionTouchOneUp(eventData, touch_ids);
    }

    private void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseLeftDown(eventData, touch_ids);
    }

    private void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseLeftDrag(eventData, touch_ids);
    }

    private void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseLeftUp(eventData, touch_ids);
    }

    private void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterDown(eventData, touch_ids);
    }

    private void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterDrag(eventData, touch_ids);
    }

    private void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseCenterUp(eventData, touch_ids);
    }

    private void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseRightDown(eventData, touch_ids);
    }

    private void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseRightDrag(eventData, touch_ids);
    }

    private void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionMouseRightUp(eventData, touch_ids);
    }

    /// <summary>
    /// Scroll carries no touch ids but is gated in the same way.
    /// </summary>
    private void ActionScroll(PointerEventData eventData)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ActionScroll(eventData);
    }

    //---------------------外部调用接口函数-----------------------
    long? tid;

    /// <summary>
    /// 初始化板件编辑  ，区分2D，3D，
    /// </summary>
    /// <param name="length"></param>
    /// <param name="width"></param>
    /// <param name="thickness"></param>
    public void Init(int length, int width, int thickness, Action<CPlate> ActionOnChange, long? tid = null)
    {
        // Kept so that InitMng can hand it to mng.SetData. Every Init overwrites it, so a call
        // made without tid sets it back to null.
        this.tid = tid;
        // Builds a bare plate from the three dimensions. For example, Init(2000, 2800, 20, cb)
        // gives a CPlate with length 2000, width 2800 and thickness 20, with nothing else set
        // here.
        CPlate data = new CPlate();
        data.thickness = thickness;
        data.length = length;
        data.width = width;
        Init(data, ActionOnChange, this.tid);
    }

    /// <summary>
    /// 初始化板件编辑  ，区分2D，3D，
    /// </summary>
    public void Init(CPlate data
        , Action<CPlate> ActionOnChange
        , long? tid = null)
    {
        // No component record is passed, so fclConfig becomes null and a later SaveScheme goes to
        // Save As.
        Init(null, data, ActionOnChange, tid);
    }

    /// <summary>
    /// 初始化板件编辑  ，区分2D，3D，
    /// </summary>    
    public void Init(BasicComponent fclConfig, 
        CPlate data, Action<CPlate> ActionOnChange, long? tid = null)
    {
        this.tid = tid;
        this.fclConfig = fclConfig;
        // Replaces any earlier callback, including with null, so only the most recent Init's
        // callback receives changes.
        ActionEditorCallBack = ActionOnChange;
        // The order matters here. The manager must exist before InitObjs reads mng.info and before
        // AddHistory snapshots mng.info.data.
        InitMng(data);
        InitObjs();
        // History is cleared before the first snapshot, so the freshly loaded plate becomes the
        // only entry and undo cannot step back into a previously edited plate.
        ClearHistory();
        AddHistory();
        AddHistorySheme();
        ClearLasbels();
    }
    public void Init(int length, int width, int thickness)
    {
        // A convenience overload with no change callback and no tid.
        Init(length, width, thickness, null);
    }



    public void Init(BasicComponent fclConfig)
    {
        // A non-null record has its plate JSON read from the component's storage path. The editor
        // is initialised with that record only if the read yields a CPlate; otherwise the call
        // returns and the editor stays as it was.
        if (fclConfig!=null)
        {
            CPlate con = JsonHelper.ConvertClass<CPlate>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(fclConfig))));
            if (con != null)
            {
                Init(fclConfig, con, null);
                return;
            }
        }
        else
        {
            // Without a record, a default plate of length 2000, width 2800 and thickness 20 is
            // created, with no callback.
            Init(2000, 2800, 20, null);
        }
    }

    /// <summary>
    /// Rebuilds the manager and display lists from the given plate without adding a history entry,
    /// so stepping through history does not push new entries. Both sub-controllers then recheck
    /// their choose state against the rebuilt wrappers.
    /// </summary>
    public void ReturnHistory(CPlate data)
    {
        InitMng(data);
        InitObjs();
        controller2d?.CheckChooseState();
        controller3d?.CheckChooseState();
    }


    

    /// <summary>
    /// Reuses one PlateMng for every load and replaces only its data. A new PlateInfo is built and
    /// given its own Init before SetData, and mng.Init then runs on the new info.
    /// </summary>
    void InitMng(CPlate data)
    {
        if (mng == null)
        {
            mng = new GameObject().AddComponent<PlateMng>();
        }
        PlateInfo info = new PlateInfo(data);
        info.Init();
        mng.SetData(info, tid);
        mng.Init();
    }

    /// <summary>
    /// Unlike InitMng, this re-initialises the existing PlateInfo in place, so direct changes made
    /// to mng.info.data are derived again. It does nothing until a manager with info exists.
    /// </summary>
    void RefreshMng()
    {
        if (mng != null && mng.info != null)
        {
            mng.info.Init();
            mng.Init();
            InitObjs();
        }
    }

    /// <summary>
    /// 初始化显示层
    /// </summary>
    void InitObjs()
    {
        // Each builder creates a new list, so wrappers from the previous state are not reused.
        // Code holding an old wrapper must look its object up again, for example with
        // FindObjByPrtObjs.
        InitObjsPoints();
        InitObjsLines();
        InitObjsHoless();
        InitObjsHoleWss();
        InitPlate2D();
        InitPlateRootPointCham();
        InitHoleZhenLieItem2D();
    }

    /// <summary>
    /// 初始化点对象
    /// </summary>
    void InitObjsPoints()
    {
        // Flattens every point of every non-null hole into one list, skipping null holes and null
        // points. For example, two holes with four points each give eight entries.
        points2d = new List<PlatePoint2D>();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        if (mng.info.holes == null)
        {
            return;
        }
        for (int i = 0; i < mng.info.holes.Count; i++)
        {
            if (mng.info.holes[i] != null)
            {
                for (int j = 0; j < mng.info.holes[i].points.Count; j++)
                {
                    if (mng.info.holes[i].points[j] != null)
                    {
                        PlatePoint2D point = new PlatePoint2D(mng.info.holes[i].points[j]);
                        points2d.Add(point);
                    }
                }
            }   
        }
    }

    void InitPlateRootPointCham()
    {
        // Adds at most four wrappers, in the order left-down, left-up, right-down, right-up, and
        // skips any corner whose chamfer is null.
        root_chams = new List<PlateRootPointCham2D>();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }

        if (mng.info.cham_leftdown != null)
        {
            root_chams.Add(new PlateRootPointCham2D(mng.info.cham_leftdown));
        }
        if (mng.info.cham_leftup != null)
        {
            root_chams.Add(new PlateRootPointCham2D(mng.info.cham_leftup));
        }
        if (mng.info.cham_rightdown != null)
        {
            root_chams.Add(new PlateRootPointCham2D(mng.info.cham_rightdown));
        }
        if (mng.info.cham_rightup != null)
        {
            root_chams.Add(new PlateRootPointCham2D(mng.info.cham_rightup));
        }
    }

    /// <summary>
    /// 初始化线对象
    /// </summary>
    void InitObjsLines()
    {
        // Uses the same flattening as the points list, this time over each hole's lines.
        lines2d = new List<PlateLine2D>();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        if (mng.info.holes == null)
        {
            return;
        }
        for (int i = 0; i < mng.info.holes.Count; i++)
        {
            if (mng.info.holes[i] != null)
            {
                for (int j = 0; j < mng.info.holes[i].lines.Count; j++)
                {
                    if (mng.info.holes[i].lines[j] != null)
                    {
                        PlateLine2D line = new PlateLine2D(mng.info.holes[i].lines[j]);
                        lines2d.Add(line);
                    }
                }
            }   
        }
    }

    /// <summary>
    /// 初始化孔对象
    /// </summary>
    void InitObjsHoless()
    {
        // Builds one wrapper per non-null hole. The hole's own lines and points are wrapped
        // separately by the two builders above.
        holes2d = new List<PlateHole2D>();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        if (mng.info.holes == null)
        {
            return;
        }
        for (int i = 0; i < mng.info.holes.Count; i++)
        {
            if (mng.info.holes[i] != null)
            {
                PlateHole2D line = new PlateHole2D(mng.info.holes[i]);
                holes2d.Add(line);
            }
        }
    }

    /// <summary>
    /// 初始化孔对象
    /// </summary>
    void InitObjsHoleWss()
    {
        // Builds one wrapper per non-null entry of holewholes, which is a separate list from
        // holes.
        holesw2d = new List<PlateHoleWhole2D>();
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        if (mng.info.holewholes == null)
        {
            return;
        }
        for (int i = 0; i < mng.info.holewholes.Count; i++)
        {
            if (mng.info.holewholes[i] != null)
            {
                PlateHoleWhole2D line = new PlateHoleWhole2D(mng.info.holewholes[i]);
                holesw2d.Add(line);
            }
        }
    }

    void InitPlate2D()
    {
        // Reset first, so that a missing manager leaves plate2d null rather than still pointing at
        // the previous manager.
        plate2d = null;
        if (mng == null)
        {
            return;
        }

        plate2d = new Plate2D(mng);
    }
    void InitHoleZhenLieItem2D()
    {
        // Array items on holes are added before those on hole wholes. Each item is paired with its
        // array's zl value, and only arrays with both zhenlie and items set are visited.
        hole_zhenlie_items = new List<PlateHoleZhenLieItem2D>();
        if (mng==null)
        {
            return;
        }
        if (mng.info==null)
        {
            return;
        }
        if (mng.info.holes!=null)
        {
            for (int i = 0; i < mng.info.holes.Count; i++)
            {
                if (mng.info.holes[i]!=null)
                {
                    if (mng.info.holes[i].zhenlie!=null&&mng.info.holes[i].zhenlie.items!=null)
                    {
                        for (int j = 0; j < mng.info.holes[i].zhenlie.items.Count; j++)
                        {
                            if (mng.info.holes[i].zhenlie.items[j]!=null)
                            {
                                PlateHoleZhenLieItem2D itemnew = new PlateHoleZhenLieItem2D(mng.info.holes[i].zhenlie.zl,mng.info.holes[i].zhenlie.items[j],true);
                                hole_zhenlie_items.Add(itemnew);
                            }
                        }
                    }
                }
            }
        }
        if (mng.info.holewholes!=null)
        {
            for (int i = 0; i < mng.info.holewholes.Count; i++)
            {
                if (mng.info.holewholes[i]!=null)
                {
                    if (mng.info.holewholes[i].zhenlie!=null&&mng.info.holewholes[i].zhenlie.items!=null)
                    {
                        for (int j = 0; j < mng.info.holewholes[i].zhenlie.items.Count; j++)
                        {
                            if (mng.info.holewholes[i].zhenlie.items[j]!=null)
                            {
                                PlateHoleZhenLieItem2D itemnew = new PlateHoleZhenLieItem2D(mng.info.holewholes[i].zhenlie.zl,mng.info.holewholes[i].zhenlie.items[j],true);
                                hole_zhenlie_items.Add(itemnew);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据inprtobjs查找显示节点
    /// </summary>
    /// <param name="objs"></param>
    /// <returns></returns>
    public DrawObj2Dnew FindObjByPrtObjs(List<object> objs)
    {

        // Searches in a fixed order: points, corner chamfers, lines, array items, hole wholes,
        // holes and then the plate. It returns the first wrapper whose GetPrtObjs passes
        // GeometryHelper.CheckContains against objs, or null if none does. The order decides the
        // result when several match: if a point and its hole both match, the point is returned.
        if (points2d != null)
        {
            for (int i = 0; i < points2d.Count; i++)
            {
                if (points2d[i] != null)
                {
                    var pobjs = points2d[i].GetPrtObjs();
                    if (GeometryHelper.CheckContains(objs,pobjs))
                    {
                        return points2d[i];
                    }
                }
            }
        }
        
        if (root_chams != null)
        {
            for (int i = 0; i < root_chams.Count; i++)
            {
                if (root_chams[i] != null)
                {
                    var pobjs = root_chams[i].GetPrtObjs();
                    if (GeometryHelper.CheckContains(objs,pobjs))
                    {
                        return root_chams[i];
                    }
                }
            }
        }

        if (lines2d != null)
        {
            for (int i = 0; i < lines2d.Count; i++)
            {
                if (lines2d[i] != null)
                {
                    var pobjs = lines2d[i].GetPrtObjs();
                    if (GeometryHelper.CheckContains(objs,pobjs))
                    {
                        return lines2d[i];
                    }
                }
            }
        }

        if (hole_zhenlie_items!=null)
        {
            for (int i = 0; i < hole_zhenlie_items.Count; i++)
            {
                if (hole_zhenlie_items[i] != null)
                {
                    var pobjs = hole_zhenlie_items[i].GetPrtObjs();
                    if (GeometryHelper.CheckContains(objs,pobjs))
                    {
                        return hole_zhenlie_items[i];
                    }
                }
            }
        }
        
        if (holesw2d != null)
        {
            for (int i = 0; i < holesw2d.Count; i++)
            {
                if (holesw2d[i] != null)
                {
                    var pobjs = holesw2d[i].GetPrtObjs();
                    if (GeometryHelper.CheckContains(objs,pobjs))
                    {
                        return holesw2d[i];
                    }
                }
            }
        }
        if (holes2d != null)
        {
            for (int i = 0; i < holes2d.Count; i++)
            {
                if (holes2d[i] != null)
                {
                    var pobjs = holes2d[i].GetPrtObjs();
                    if (GeometryHelper.CheckContains(objs,pobjs))
                    {
                        return holes2d[i];
                    }
                }
            }
        }

        // The plate is tried last, so it is returned only when no wrapper for one of its parts
        // matched.
        if (plate2d != null)
        {
            var pobjs = plate2d.GetPrtObjs();
            if (GeometryHelper.CheckContains(objs,pobjs))
            {
                return plate2d;
            }
        }
        return null;
    }

    /// <summary>
    /// Scratch list that RayObj uses to merge the two hole kinds, so the list object is reused from
    /// one call to the next.
    /// </summary>
    List<PlateHoleBase> tempbs2;
    
    /// <summary>
    /// 只根2D定检测，透视检测无放这
    /// </summary>
    public DrawObj2Dnew RayObj(DrawObj2Dnew curent_choose, Vector2 w_point_mm,CameraBase camera)
    {
        // Tests from the smallest targets upward: points, corner chamfers and lines first, then
        // holes, then array items, and the plate last. Each candidate must pass
        // CheckShowRayByChoose for the current choice and report a hit from CheckRayNew at the
        // point, given in millimetres.
        if (points2d != null)
        {
            for (int i = 0; i < points2d.Count; i++)
            {
                if (points2d[i] != null)
                {
                    if (CheckShowRayByChoose(curent_choose,points2d[i]) && points2d[i].CheckRayNew(w_point_mm,camera))
                    {
                        return points2d[i];
                    }
                }
            }
        }

               
        if (root_chams != null)
        {
            for (int i = 0; i < root_chams.Count; i++)
            {
                if (root_chams[i] != null)
                {
                    if (CheckShowRayByChoose(curent_choose,root_chams[i]) && root_chams[i].CheckRayNew(w_point_mm,camera))
                    {
                        return root_chams[i];
                    }
                }
            }
        }
        
        if (lines2d != null)
        {
            for (int i = 0; i < lines2d.Count; i++)
            {
                if (lines2d[i] != null)
                {
                    if (CheckShowRayByChoose(curent_choose,lines2d[i]) && lines2d[i].CheckRayNew(w_point_mm,camera))
                    {
                        return lines2d[i];
                    }
                }
            }
        }

        if (tempbs2==null)
        {
            tempbs2 = new List<PlateHoleBase>();
        }
        // Both hole kinds derive from PlateHoleBase, which lets them be merged here and tested in
        // one ordered pass.
        tempbs2.Clear();
        if (holesw2d!=null)
        {
            tempbs2.AddRange(holesw2d);
        }

        if (holes2d!=null)
        {
            tempbs2.AddRange(holes2d);
        }
        // Sorts by area, smallest first, so that with nested holes the inner one is hit first. For
        // example, holes of area 5000 and 800 both under the cursor give the 800 hole. OrderBy
        // builds a new list, and that list replaces the cached one.
        tempbs2 = tempbs2.OrderBy(x => x.area).ToList();
        
        // A hole that is already chosen and still under the cursor is kept, ahead of the area
        // order and without the priority filter. Clicking inside it therefore does not switch to a
        // smaller hole that overlaps it.
        if (curent_choose != null&&tempbs2.Contains(curent_choose))
        {
            PlateHoleBase hole_choose = curent_choose as PlateHoleBase;
            if (hole_choose!=null)
            {
                if (hole_choose.CheckRayNew(w_point_mm,camera))
                {
                    return hole_choose;
                }
            }
        }

        for (int i = 0; i < tempbs2.Count; i++)
        {
            PlateHoleBase hole = tempbs2[i];
            if (hole!=null)
            {
                if (CheckShowRayByChoose(curent_choose,hole) && hole.CheckRayNew(w_point_mm,camera))
                {
                    return hole;
                }
            }
        }


        // Array items are tested only after every hole has missed.
        if (hole_zhenlie_items!=null)
        {
            for (int i = 0; i < hole_zhenlie_items.Count; i++)
            {
                if (hole_zhenlie_items[i] != null)
                {
                    if (CheckShowRayByChoose(curent_choose,hole_zhenlie_items[i]) && hole_zhenlie_items[i].CheckRayNew(w_point_mm,camera))
                    {
                        return hole_zhenlie_items[i];
                    }
                }
            }
        }
        
        if(plate2d != null)
        {
            // The plate is the fallback when nothing smaller was hit and the current choice allows
            // the plate.
            if (CheckShowRayByChoose(curent_choose,plate2d) && plate2d.CheckRayNew(w_point_mm,camera))
            {
                return plate2d;
            }
        }

        return null;
    }

    /// <summary>
    /// 获取点击操作点
    /// </summary>
    public OrthographicCtrlObj CheckRayObjCtrlPoint(DrawObj2Dnew newdraw, Vector2 w_point_mm,CameraBase camera)
    {
        // Returns the first control handle of newdraw that is hit at the point. It returns null
        // when newdraw is null or no handle is hit; ctrl_objs itself must not be null.
        if (newdraw == null)
        {
            return null;
        }

        for (int i = 0; i < newdraw.ctrl_objs.Count; i++)
        {
            if (newdraw.ctrl_objs[i] != null)
            {
                if (newdraw.ctrl_objs[i].CheckRayNew(w_point_mm,camera))
                {
                    return newdraw.ctrl_objs[i];
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// 判断优先级
    /// </summary>
    public bool CheckShowRayByChoose(DrawObj2Dnew choose, DrawObj2Dnew target)
    {
        // 默认选择框
        if (choose == null)
        {
            // With nothing chosen, the plate, holes, hole wholes and array items are hittable and
            // lines are not. Points and corner chamfers fall through every later branch to the
            // final false, so they cannot be picked until something else is chosen.
            if (target is Plate2D)
                return true;
            if (target is PlateHole2D)
                return true;
            if (target is PlateHoleWhole2D)
                return true;
            if (target is PlateHoleZhenLieItem2D)
                return true;
            if (target is PlateLine2D)
                return false;
        }

        // A null target is rejected whatever is chosen.
        if (target == null)
        {
            return false;
        }

        // With the plate chosen, every kind except lines and points is hittable, and that includes
        // corner chamfers.
        if (choose is Plate2D)
        {
            if (target is PlateLine2D)
                return false;
            if (target is PlatePoint2D)
                return false;
            
            return true;
        }

        // With a hole chosen, points are hittable only when their belong is that hole's data. A
        // corner chamfer matches no case in this branch and reaches the final false.
        if (choose is PlateHole2D)
        {
            PlateHole2D obj = choose as PlateHole2D;
            if (obj==null)
            {
                return false;
            }
            if (target is Plate2D)
                return true;
            if (target is PlateHole2D)
                return true;
            if (target is PlateLine2D)
                return true;

            if (target is PlatePoint2D)
            {
                PlatePoint2D point = target as PlatePoint2D;
                if (point == null || point.data == null)
                {
                    return false;
                }

                if (point.data.belong == obj.data)
                {
                    return true;
                }

                return false;
            }

            if (target is PlateHoleWhole2D)
                return true;
            if (target is PlateHoleZhenLieItem2D)
                return true;
        }

        // With a line chosen, another line is hittable only if it has the same belong as the
        // chosen line. A point is hittable only if it is the chosen line's start or end and its
        // data.data is set.
        if (choose is PlateLine2D)
        {
            PlateLine2D obj = choose as PlateLine2D;
            if (obj==null)
            {
                return false;
            }
            if (target is Plate2D)
                return true;
            if (target is PlateHole2D)
                return true;
            
            if (target is PlateLine2D)
            {
                PlateLine2D temp = target as PlateLine2D;
                if (temp.data!=null&&obj.data!=null&&temp.data.belong== obj.data.belong)
                {
                    return true;
                }
                return false;
            }

            if (target is PlatePoint2D)
            {
                PlatePoint2D p = target as PlatePoint2D;

                if (p.data!=null&&p.data.data!=null&&obj.data!=null)
                {
                    if (p.data == obj.data.start || p.data == obj.data.end)
                    {
                        return true;
                    }
                }

                return false;
            }

            if (target is PlateHoleWhole2D)
                return true;
            if (target is PlateHoleZhenLieItem2D)
                return true;
        }

        // With a point chosen, lines are excluded. Other points are hittable only when they share
        // the chosen point's belong, and chamfers reach the final false.
        if (choose is PlatePoint2D)
        {
            PlatePoint2D obj = choose as PlatePoint2D;
            if (obj == null || obj.data == null)
            {
                return false;
            }
            if (target is Plate2D)
                return true;
            if (target is PlateHole2D)
                return true;
            if (target is PlateLine2D)
                return false;

            if (target is PlatePoint2D)
            {
                PlatePoint2D temp = target as PlatePoint2D;
                if (temp == null || temp.data == null)
                {
                    return false;
                }

                if (obj.data.belong == temp.data.belong)
                {
                    return true;
                }

                return false;
            }

            if (target is PlateHoleWhole2D)
                return true;
            if (target is PlateHoleZhenLieItem2D)
                return true;
        }

        // With a corner chamfer chosen, the other chamfers stay hittable, while points reach the
        // final false.
        if (choose is PlateRootPointCham2D)
        {
            PlateRootPointCham2D obj = choose as PlateRootPointCham2D;
            if (obj == null || obj.data == null)
            {
                return false;
            }

            if (target is Plate2D)
                return true;
            if (target is PlateHole2D)
                return true;
            if (target is PlateLine2D)
                return false;

            if (target is PlateRootPointCham2D)
                return true;
            if (target is PlateHoleWhole2D)
                return true;
            if (target is PlateHoleZhenLieItem2D)
                return true;
        }
        // With a hole whole chosen, lines and points are excluded. Holes, other hole wholes, array
        // items and the plate stay hittable.
        if (choose is PlateHoleWhole2D)
        {
            if (!(choose is PlateHoleWhole2D))
            {
                return false;
            }

            if (target is Plate2D)
                return true;
            if (target is PlateHole2D)
                return true;
            if (target is PlateLine2D)
                return false;
            if (target is PlatePoint2D)
                return false;
            if (target is PlateHoleWhole2D)
                return true;
            if (target is PlateHoleZhenLieItem2D)
                return true;
        }

        // With an array item chosen, a point is hittable only when the zhenlie of its belong is
        // the array that the item's data belongs to.
        if (choose is PlateHoleZhenLieItem2D)
        {
            PlateHoleZhenLieItem2D obj = choose as PlateHoleZhenLieItem2D;
            if (obj == null || obj.data == null)
            {
                return false;
            }

            if (target is Plate2D)
                return true;
            if (target is PlateHole2D)
                return true;
            if (target is PlateLine2D)
                return false;

            if (target is PlatePoint2D)
            {
                PlatePoint2D point = target as PlatePoint2D;
                if (point == null || point.data == null)
                {
                    return false;
                }

                if (obj.data.belong == point.data.belong.zhenlie)
                {
                    return true;
                }

                return false;
            }

            if (target is PlateHoleWhole2D)
                return true;
            if (target is PlateHoleZhenLieItem2D)
                return true;
        }

        // Any pair not handled above is not hittable; for example, a chosen hole with a target
        // corner chamfer.
        return false;
    }

    /// <summary>
    /// 保存历史操作记录
    /// </summary>
    void AddHistory()
    {
        // Snapshots mng.info.data into history, but only when the manager, its info and its data
        // all exist.
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        if (mng.info.data == null)
        {
            return;
        }
        history?.Operation(mng.info.data);
    }
    
    void AddHistorySheme()
    {
        if (mng == null)
        {
            return;
        }
        if (mng.info == null)
        {
            return;
        }
        CPlate temp = mng.info.data;
    }
    
    /// <summary>
    /// 清空历史操作
    /// </summary>
    public void ClearHistory()
    {
        // History may be absent. In that case clearing, undo, redo and the can-undo queries do
        // nothing or report false.
        history?.ClearHistory();
    }

    //------------外部界面通知调用--------------

    public void OnChangeStateChoose2D(PlateState2D s, DrawObj2Dnew obj)
    {
        // Lets sub-controllers publish a state change to UI listeners through this host, so the
        // listeners do not need to know which sub-controller raised it.
        OnActionChangeStateChoose2D?.Invoke(s, obj);
    }

    public void OnChangeStateChoose3D(PlateState3D s, DrawObj obj)
    {
        OnActionChangeStateChoose3D?.Invoke(s, obj);
    }

    /// <summary>
    /// 操作导致数据变化
    /// </summary>
    public void OnChangeData()
    {
        // This is the full edit path. It re-derives the manager and rebuilds the display lists,
        // takes an undo snapshot and lets both sub-controllers recheck their choice. It then
        // notifies listeners, hands the data to the editor callback and clears labels.
        RefreshMng();
        AddHistory();
        controller2d?.CheckChooseState();
        controller3d?.CheckChooseState();
        OnActionChangeHouseData?.Invoke();
        // The callback receives the live mng.info.data object itself, not a copy made here.
        if (ActionEditorCallBack != null && mng != null && mng.info != null && mng.info.data != null)
        {
            ActionEditorCallBack?.Invoke(mng.info.data);
        }
        ClearLasbels();
    }

    /// <summary>
    /// 历史记录变化通知
    /// </summary>
    public void OnChangeDataOnlyAddHistory()
    {
        // Records history and notifies listeners, but does not rebuild the manager or the display
        // lists, call the editor callback or clear labels.
        AddHistory();
        controller2d?.CheckChooseState();
        controller3d?.CheckChooseState();
        OnActionChangeHouseData?.Invoke();
    }

    public void OnChangeDataOnlyRefreshMng()
    {
        // Rebuilds and notifies, but adds no history entry and does not call the editor callback.
        RefreshMng();
        controller2d?.CheckChooseState();
        controller3d?.CheckChooseState();
        OnActionChangeHouseData?.Invoke();
        ClearLasbels();
    }

    public void UpdateLabels()
    {
        // Only clears labels; nothing is drawn again here.
        ClearLasbels();

    }

    void ClearLasbels()
    {
        if (lables_mng != null)
        {
            lables_mng.Clear();
        }
    }

    /// <summary>
    /// 切换tab页面前各个页面禁用关闭
    /// </summary>
    void SetActiveFalse()
    {
        // Both sub-controllers are deactivated, so that only the one entered afterwards can
        // receive input.
        controller2d.SetControllerActive(false);
        controller3d.SetControllerActive(false);
    }

    /// <summary>
    /// 进入2D游览
    /// </summary>
    /// <param name="callback"></param>
    public void OnView2D(System.Action callback)
    {
        ClearLasbels();
        lables_mng.OnView2D();
        //临时方案，目前2DView下的操作区域和3D界面共用一个区域此处在进入2D界面加下判断
        SetActiveFalse();

        // curent_controller is switched before IntoView completes, but it stays inactive until the
        // callback runs. Input that arrives during the transition is therefore dropped by the
        // forwarders.
        curent_controller = controller2d;
        controller2d.IntoView(() =>
        {
            // Both the activation and the caller's callback wait until IntoView reports that it is
            // done.
            curent_controller.SetControllerActive(true);
            callback?.Invoke();
        });
    }

    /// <summary>
    /// 进入3D游览
    /// </summary>
    /// <param name="callback"></param>
    public void OnView3D(System.Action callback)
    {
        ClearLasbels();
        lables_mng.OnView3D();
        SetActiveFalse();
        // Mirrors OnView2D: labels are switched to 3D mode, and the 3D controller is activated
        // only in the IntoView callback.
        curent_controller = controller3d;
        controller3d.IntoView(() =>
        {
            curent_controller.SetControllerActive(true);
            callback?.Invoke();
        });

    }

    /// <summary>
    /// The hole-whole setters below forward edited values to the current sub-controller, with the
    /// same null and active checks as input. This one and the next three take floats; the length,
    /// width, angle and count setters that follow take ints.
    /// </summary>
    public void FunActionOnChangeHoleWholeBLX(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeBLX(f);
    }

    public void FunActionOnChangeHoleWholeBLY(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeBLY(f);
    }

    public void FunActionOnChangeHoleWholePosX(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholePosX(f);
    }

    public void FunActionOnChangeHoleWholePosY(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholePosY(f);
    }

    public void FunActionOnChangeHoleWholeLength(int f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeLength(f);
    }

    public void FunActionOnChangeHoleWholeWidth(int f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeWidth(f);
    }

    public void FunActionOnChangeHoleWholeAngel(int f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeAngel(f);
    }

    public void FunActionOnChangeHoleWholeWJX_O(int f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeWJX_O(f);
    }
    
    public void FunActionOnChangeHoleWholeJX_ZDBX_Num(int f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeJX_ZDBX_Num(f);
    }

    public void FunActionOnChangeHoleWholeLineType(EnumLineType t)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeLineType(t);
    }

    /// <summary>
    /// Sends both anchor coordinates in a single call, so the controller applies them together.
    /// </summary>
    public void FunActionOnChangeHoleWholeAnchor(float ax, float ay)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleWholeAnchor(ax,ay);
    }
    /// <summary>
    /// Forwards mirror, lie, hang, lie_magin and hang_magin unchanged to the current controller,
    /// which builds the rectangular array.
    /// </summary>
    public void FunActionRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionRectArray(mirror, lie, hang, lie_magin, hang_magin);
    }

    /// <summary>
    /// The ring-array counterpart, which forwards mirror, r and n unchanged.
    /// </summary>
    public void FunFunActionRingArray(int mirror, int r, int n)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunFunActionRingArray(mirror, r, n);
    }

    /// <summary>
    /// The array-item editors (hide flag, position, angle and zoom) are gated in the same way as
    /// input.
    /// </summary>
    public void FunActionOnChangeHoleZhenLieItemHide(bool b)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleZhenLieItemHide(b);
    }

    public void FunActionOnChangeHoleZhenLieItemPosX(int i)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleZhenLieItemPosX(i);
    }

    public void FunActionOnChangeHoleZhenLieItemPosY(int i)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleZhenLieItemPosY(i);
    }

    public void FunActionOnChangeHoleZhenLieItemAngle(int i)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleZhenLieItemAngle(i);
    }
    public void FunActionOnChangeHoleZhenLieItemZoom(int i)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeHoleZhenLieItemZoom(i);
    }
    
    public void FunActionOnChangeLineType(EnumLineType i)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeLineType(i);
    }

    /// <summary>
    /// The anchor is given as minimum and maximum values on both axes, in the order minx, maxx,
    /// miny, maxy.
    /// </summary>
    public void FunActionOnChangeAnchor(float minx, float maxx, float miny, float maxy)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangeAnchor(minx,maxx,miny,maxy);
    }
    public void FunActionOnChangePointAnchor(float x,float y)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.FunActionOnChangePointAnchor(x, y);
    }

    /// <summary>
    /// The chamfer editors for the chosen object reach the controller only while it is active, so
    /// edits made during a view switch are lost.
    /// </summary>
    public void ChangeChooseObjChamferingType(ChamferingType t)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingType(t);
    }
    public void ChangeChooseObjChamferingArcR(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingArcR(v);
    }
    public void ChangeChooseObjChamferingArcNum(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingArcNum(v);
    }
    public void ChangeChooseObjChamferingUnArcR(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingUnArcR(v);
    }

    public void ChangeChooseObjChamferingUnArcNum(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingUnArcNum(v);
    }
    
    public void ChangeChooseObjChamferingCutPL(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingCutPL(v);
    }

    public void ChangeChooseObjChamferingCutNL(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingCutNL(v);
    }
    
    public void ChangeChooseObjChamferingOrthogonalPL(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingOrthogonalPL(v);
    }

    public void ChangeChooseObjChamferingOrthogonalNL(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.ChangeChooseObjChamferingOrthogonalNL(v);
    }
    
    /// <summary>
    /// The plate dimension setters are also ignored while no view is active.
    /// </summary>
    public void SetPlateLenth(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateLenth(v);
    }

    public void SetPlateWidth(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateWidth(v);
    }

    public void SetPlateThickness(int v)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateThickness(v);
    }

    /// <summary>
    /// The hole geometry setters each take a float and forward it unchanged.
    /// </summary>
    public void SetPlateHoleStartX(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleStartX(f);
    }

    public void SetPlateHoleEndX(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleEndX(f);
    }

    public void SetPlateHoleStartY(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleStartY(f);
    }

    public void SetPlateHoleEndY(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleEndY(f);
    }

    public void SetPlateHolePosX(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHolePosX(f);
    }

    public void SetPlateHolePosY(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHolePosY(f);
    }

    public void SetPlateHoleLength(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleLength(f);
    }
    public void SetPlateHoleWidth(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleWidth(f);
    }
    public void SetPlateHolePivotX(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHolePivotX(f);
    }

    public void SetPlateHolePivotY(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHolePivotY(f);
    }

    public void SetPlateHoleTop(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleTop(f);
    }

    public void SetPlateHoleBottom(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleBottom(f);
    }

    public void SetPlateHoleLeft(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleLeft(f);
    }

    public void SetPlateHoleRight(float f)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.SetPlateHoleRight(f);
    }


    /// <summary>
    /// The array commands CtrlZhenLieDaSan, CtrlDeleteZhenLie and CtrlZhenLie act on the current
    /// selection through the active sub-controller.
    /// </summary>
    public void CtrlZhenLieDaSan()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlZhenLieDaSan();
    }
    public void CtrlDeleteZhenLie()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlDeleteZhenLie();
    }
    public void CtrlZhenLie()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlZhenLie();
    }
    /// <summary>
    /// 删除选中对象
    /// </summary>
    public void CtrlDelete()
    {
        // The selection commands from here on act on whatever the current sub-controller has
        // chosen.
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlDelete();
    }

    /// <summary>
    /// 取消当前选择状态
    /// </summary>
    public void CtrlCancel()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlCancel();
    }

    /// <summary>
    /// 旋转
    /// </summary>
    public void CtrlRotate()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlRotate();
    }

    /// <summary>
    /// 镜像自身
    /// </summary>
    public void CtrlMirrorSelf()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlMirrorSelf();
    }
    
    /// <summary>
    /// 翻转自身
    /// </summary>
    public void CtrlFanZhuanSelf()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlFanZhuanSelf();
    }
    /// <summary>
    /// 打断 断点 
    /// </summary>
    public void CtrlDaDuan()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlDaDuan();
    }

    /// <summary>
    /// 镜像自身
    /// </summary>
    public void CtrlMirror()
    {
        // Unlike CtrlMirrorSelf, this acts on the whole plate through mng and needs no active
        // view. OnChangeData then rebuilds the plate and records the change for undo.
        if (mng == null)
        {
            return;
        }
        mng.CtrlMirror();
        OnChangeData();
    }

    /// <summary>
    /// 翻转自身
    /// </summary>
    public void CtrlFanZhuan()
    {
        if (mng == null)
        {
            return;
        }
        // Like CtrlMirror, this works directly on the manager and bypasses the sub-controller
        // gate.
        mng.CtrlFanZhuan();
        OnChangeData();
    }

    /// <summary>
    /// 复制选中对象
    /// </summary>
    public void CtrlCopy()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlCopy();
    }

    public void CtrlFillUV()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlFillUV();
    }

    public void CtrlUnFillUV()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlUnFillUV();
    }

    public void CtrlJieTu()
    {
        // Does the same as ScreenShot.
        ScreenShot();
    }

    public void CtrlClear()
    {
        if (mng == null || mng.info == null || mng.info.data == null)
        {
            return;
        }

        // Clears the plate data in place. Because OnChangeData records history, the clear can be
        // undone.
        mng.info.data.Clear();
        OnChangeData();
    }

    public void CtrlFuWei()
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlFuWei();
    }

    /// <summary>
    /// 撤销上一条更改
    /// </summary>
    public void CtrlCheXiao()
    {
        if (history != null)
        {
            // Undo is delegated to history, whose OnHistory was bound to FunOnHistory in
            // InitEvent.
            history.CheXiao();
        }
    }

    /// <summary>
    /// 恢复上一条撤销的更改
    /// </summary>
    public void CtrlHuanYuan()
    {
        if (history != null)
        {
            history.HuanYuan();
        }
    }

    public void CtrlBiaoChi(bool b)
    {
        if (curent_controller == null)
        {
            return;
        }
        if (!curent_controller.b_active)
        {
            return;
        }
        curent_controller.CtrlBiaoChi(b);
    }
    public void ApplyComponentClick(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? size)
    {
        // Only 异形板件 components act: that plate's corners and holes are copied onto this manager.
        // The 纹理 and 材质 cases fall into empty branches.
        switch (arg2)
        {
            case ModelClass.ClassifyType.纹理:

                break;
            case ModelClass.ClassifyType.材质:

                break;
            case ModelClass.ClassifyType.异形板件:
                Repete(mng, arg1);
                break;
        }
    }

    public void ApplyComponentDrag(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        switch (arg2)
        {
            case ModelClass.ClassifyType.纹理:

                break;
            case ModelClass.ClassifyType.材质:

                break;
            case ModelClass.ClassifyType.异形板件:
                // For a drag, the plate to change is picked by a raycast from the drop point.
                Repete(arg3, arg1);
                break;
        }
    }
    void Repete(Vector2 arg3, BasicComponent arg1)
    {
        Vector3 point = new Vector3(arg3.x, arg3.y, 0);
        // arg3 is used as a screen position for camera23D. The ray is cast up to 2000 units
        // against the model viewer's mask layer.
        Ray ray = camera23D.ScreenPointToRay(point);

        RaycastHit hit;
        int Layers = ModelViewer.ActivateModelViewer.maskLayer;
        if (Physics.Raycast(ray, out hit, 2000, Layers))
        {
            Transform objectHit = hit.transform;
            if (objectHit == null)
            {
                return;
            }
            // Only a hit on an object that carries a PlateMng is used; any other hit is ignored.
            PlateMng item = objectHit.GetComponent<PlateMng>();

            if (item == null)
            {
                return;
            }
            Repete(item, arg1);
        }
    }
    void Repete(PlateMng m, BasicComponent arg1)
    {
        if (m == null)
            return;
        if (arg1 == null)
            return;
        
        // Reads the component's saved CPlate from the same storage path that Init(BasicComponent)
        // uses. A null component, or a file that does not convert, ends the call.
        CPlate cp = JsonHelper.ConvertClass<CPlate>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(arg1))));
        if (cp == null)
        {
            return;
        }
        
        if (cp != null)
        {
            // Only the four corner chamfers and both hole lists are replaced; other fields of the
            // target's data stay as they were. The lists are assigned, not rebuilt, so the target
            // shares them with cp.
            m.info.data.cham_ld = cp.cham_ld;
            m.info.data.cham_lu = cp.cham_lu;
            m.info.data.cham_rd = cp.cham_rd;
            m.info.data.cham_ru = cp.cham_ru;
            m.info.data.holes = cp.holes;
            m.info.data.holesw = cp.holesw;
            // OnChangeData refreshes this controller's own mng, records history and notifies
            // listeners.
            OnChangeData();
        }
    }
    
    /// <summary>
    /// 设置镜框绘制状态
    /// </summary>
    public void SetControllerScreenShoting(bool b)
    {
        // Forwarded even while the controller is inactive, so the capture state can be set during
        // any state.
        if (curent_controller == null)
        {
            return;
        }
        curent_controller.SetControllerScreenShoting(b);
    }
    public void SetStateDrawFree2D()
    {
        // The draw-state setters go directly to controller2d, whichever controller is current, but
        // only while it is active.
        if (controller2d == null)
            return;
        if (!controller2d.b_active)
        {
            return;
        }
        controller2d.SetState(PlateState2D.free);
    }
    public void SetStateDrawZYHZ2D()
    {
        if (controller2d == null)
            return;

        if (!controller2d.b_active)
        {
            return;
        }
        controller2d.SetState(PlateState2D.draw_line);
    }
    public void SetStateDrawRect2D()
    {
        if (controller2d == null)
            return;
        if (!controller2d.b_active)
        {
            return;
        }
        controller2d.SetState(PlateState2D.draw_rect);
    }
    public void SetStateDrawWJX2D()
    {
        if (controller2d == null)
            return;
        if (!controller2d.b_active)
        {
            return;
        }
        controller2d.SetState(PlateState2D.draw_wjx);
    }
    
    public void SetStateDrawEllipse()
    {
        if (controller2d == null)
            return;
        if (!controller2d.b_active)
        {
            return;
        }
        controller2d.SetState(PlateState2D.draw_ellipse);
    }
    public void SetStateDrawCustomPolygon()
    {
        if (controller2d == null)
            return;
        if (!controller2d.b_active)
        {
            return;
        }
        controller2d.SetState(PlateState2D.draw_custom_polygon);
    }
    public void SetStateCutZhixian()
    {
        if (controller2d == null)
            return;
        if (!controller2d.b_active)
        {
            return;
        }
        controller2d.SetState(PlateState2D.cut_line);
    }

    /// <summary>
    /// 设置填充
    /// </summary>
    public void ChangeFillScreen()
    {
        if (curent_controller == null)
        {
            return;
        }
        // Like SetControllerScreenShoting, this skips the active check.
        curent_controller.ChangeFillScreen();
    }

    /// <summary>
    /// 是否可撤销
    /// </summary>
    public bool CheckCanChexiao()
    {
        // Without a history object, the undo buttons report that nothing can be undone.
        if (history == null)
        {
            return false;
        }

        return history.CheckCanChexiao();
    }

    /// <summary>
    /// 是否可恢复
    /// </summary>
    /// <returns></returns>
    public bool CheckCanHuanyuan()
    {
        if (history == null)
        {
            return false;
        }

        return history.CheckCanHuanyuan();
    }
    
    /// <summary>
    /// Prepares the UI for a screenshot. It hides the general UI, shows the overlay with its alpha
    /// set for the shot, and shows the title only if the quality settings ask for a logo. It then
    /// lets the controller prepare and enter capture mode.
    /// </summary>
    private void TakeUIOnCaptureScreenBefore()
    {
        if (uis != null)
        {
            uis.SetActive(false);
        }
        if (shuiyin != null)
        {
            shuiyin.SetActive(true);
            ShotScreen.ShuiYinCanvasGroupAlpha.SetAlphaOnShot(shuiyin);
        }
        if (my_info_title != null)
        {
            my_info_title.SetActive(QualityManage.Instance.screenshotsShowLogo);
        }
        curent_controller?.TakeUIOnCaptureScreenBefore();
        SetControllerScreenShoting(true);
    }

    private void TakeUIOnCaptureScreenAfter()
    {
        // Restores the normal layout. The UI is turned on, the overlay off and the title on,
        // whatever setting was used for the shot.
        if (uis != null)
        {
            uis.SetActive(true);
        }
        if (shuiyin != null)
        {
            shuiyin.SetActive(false);
        }
        if (my_info_title != null)
        {
            my_info_title.SetActive(true);
        }
        curent_controller?.TakeUIOnCaptureScreenAfter();
        SetControllerScreenShoting(false);
    }

    /// <summary>
    /// 截图
    /// </summary>
    public void ScreenShot()
    {
        Debug.Log("editor || windowsPlayer model");
        // The user first chooses a save location; an empty path ends the call before anything is
        // captured.
        NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {
            return;
        }
        if (QualityManage.Instance != null)
        {
            // K2 always captures at 2K. K4 captures at 4K, except in AR, where 2K is used. Any
            // other quality value, or a missing QualityManage, captures nothing.
            switch (QualityManage.Instance.currentScreenshotsQuality)
            {
                case ScreenshotsQuality.K2:
                    ScreenShot2K();
                    break;
                case ScreenshotsQuality.K4:
                    if (ARManager.Instance.isAR)
                        ScreenShot2K();
                    else
                        ScreenShot4K();
                    break;
                default:
                    break;
            }
        }
    }
    
    /// <summary>
    /// Set while a capture is running, so a second request is ignored. Only the capture's
    /// completion callback clears it.
    /// </summary>
    bool b_temp_shorstate = false;
    void ScreenShot2K()
    {
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        // The UI is changed before the capture starts and restored only in its callback, so it
        // stays hidden for the whole capture.
        TakeUIOnCaptureScreenBefore();
        ShotScreen.ShotScreen2KSave(this, camera23D,()=>
        {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        });
    }

    void ScreenShot4K()
    {
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        // Same flow as ScreenShot2K, using the 4K capture, and sharing the same running flag.
        TakeUIOnCaptureScreenBefore();
        ShotScreen.ShotScreen4KSave(this, camera23D, () =>
        {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        });
    }
    
    
    /// <summary>
    /// Prepares the save thumbnail. Only the general UI and the controller's capture state change
    /// here, not the overlay or the title.
    /// </summary>
    private void TakeCameraOnSaveBefore()
    {
        uis?.SetActive(false);
        SetControllerScreenShoting(true);
        curent_controller?.TakeCameraOnSaveBefore();
    }

    private void TakeCameraOnSaveAfter()
    {
        uis?.SetActive(true);
        SetControllerScreenShoting(false);
        curent_controller?.TakeCameraOnSaveAfter();
    }

    /// <summary>
    /// 保存方案
    /// </summary>
    public void SaveScheme()
    {
        // Chooses by the record's mode. No record, or Normal, goes to Save As, and DefaultT
        // overwrites the record. CopyT owned by the user asks for confirmation (text id 79) before
        // overwriting, and any other case goes to Save As.
        if (fclConfig!=null&& fclConfig.mode != BelraDor.BasicComponent.NormalCodeT.Normal)//板件编辑不支持直接修改原方案(第三方打开)
        {
            if (fclConfig.mode == BelraDor.BasicComponent.NormalCodeT.DefaultT)
            {
                //保存
                _SaveScheme(fclConfig);
                return;
            }

            if (fclConfig.mode == BelraDor.BasicComponent.NormalCodeT.CopyT && fclConfig.owner)
            {
                UIMgr.Instance.Open("AffirmFrameView", false,
                    delegate(GameObject obj)
                    {
                        obj.GetComponent<AffirmFrameView>().SetInit(
                            MultilingualManage.Instance.GetLanguageValueForID("79"),
                            (bool isOK) =>
                            {
                                if (isOK)
                                {
                                    //保存
                                    _SaveScheme(fclConfig);
                                }
                            });
                    });
                return;
            }

            SaveAsScheme();
            return;
        }

        SaveAsScheme();
    }

    /// <summary>
    /// 打开子窗口，目录选择
    /// </summary>
    public void SaveAsScheme()
    {
        // Opens the save dialog on the plate catalogue root. Its callback saves a new record using
        // the chosen project info and catalogue.
        UIMgr.Instance.Open("SavePlateView", false,
            delegate(GameObject obj)
            {
                Debug.Log("Open ok--SavePlateView");

                obj.GetComponent<SavePlateView>().InitView(null, ConfigDataManger.Instance.cPlateCatalogueRoot,
                    (ProjectInfo info, Config.Catalogue catalogue) =>
                    {
                        //保存
                        _SaveScheme(null, info, catalogue);
                    });
            });
    }


    /// <summary>
    /// 实际保存操作
    /// </summary>
    private void _SaveScheme(BasicComponent _fclConfig = null, ProjectInfo clientInfo = null, Config.Catalogue catalogue = null)
    {
        if (mng == null || mng.info == null || mng.info.data == null)
        {
            return;
        }

        // The plate is serialised before any record fields are worked out, so the JSON reflects
        // the data as it was at the moment of the call.
        string objEditJson = JsonHelper.ConvertJson<CPlate>(mng.info.data);

        long convertTimeCreate = 0;
        long this_id = 0;
        // The current time is read once. A new record uses it for its id, its creation time and
        // its update time.
        long convertTimeChange = CommFuns.GetTimeStampForDateTime(DateTime.Now);
        long temp_cid = 0;
        string temp_name = "";
        if (_fclConfig != null)
        {
            // Overwriting keeps the record's id, creation time, catalogue and name, so its file
            // paths and its local entry stay the same.
            convertTimeCreate = _fclConfig.add_time;
            this_id = _fclConfig.id;
            temp_cid = _fclConfig.cid;
            temp_name = _fclConfig.name;
        }
        else
        {
            // A new record gets a negative id taken from the timestamp. For example, a timestamp
            // of 123456 gives id -123456 and storage path Component/-123456_Path.json.
            convertTimeCreate = convertTimeChange;
            this_id = -convertTimeChange; //负数表示本地添加
            temp_cid = catalogue.id;
            // Only reached from Save As, which always passes clientInfo and the chosen catalogue.
            temp_name = clientInfo.projectName;
        }

        // The dependencies are the component ids and texture ids that the plate data refers to.
        BasicComponent comp = new BasicComponent();
        comp.dependency = new List<long>();
        comp.dependency.AddRange(mng.info.data.GetComponentID);
        comp.dependency.AddRange(mng.info.data.GetTextureID);
        comp.owner = true;
        comp.id = this_id;
        comp.name = temp_name;
        comp.update_time = convertTimeChange;
        comp.add_time = convertTimeCreate;
        comp.thumbnail = "Component/" + this_id + "_Thumbnail.png";
        comp.storage_path = "Component/" + this_id + "_Path.json";
        comp.cid = temp_cid;

        // An overwrite keeps the old mode and packet_id, and a CopyT record is marked isNeedUp. A
        // new record is always DefaultT, so a later SaveScheme on it overwrites instead of going
        // to Save As.
        if (_fclConfig != null)
        {
            comp.mode = _fclConfig.mode;
            if (comp.mode == BelraDor.BasicComponent.NormalCodeT.CopyT)
            {
                comp.isNeedUp = true;
            }

            comp.packet_id = fclConfig.packet_id;
        }
        else
        {
            comp.mode = BelraDor.BasicComponent.NormalCodeT.DefaultT;
        }

        // Customer fields are first taken from the dialog's project info. The block below then
        // overwrites them from the current record when one exists, so an existing record's
        // customer data wins.
        if (clientInfo != null)
        {
            comp.phone = clientInfo.customer.phone;
            comp.address = clientInfo.customer.address;
            comp.install_date = clientInfo.deliveryTime;
            comp.customer_id = clientInfo.customer.id;
            comp.customer_name = clientInfo.customer.name;
            comp.remark = clientInfo.remark;
        }
 
        if (this.fclConfig != null)
        {
            comp.customer_name = this.fclConfig.customer_name;
            comp.customer_id = this.fclConfig.customer_id;
            comp.phone = this.fclConfig.phone;
            comp.address = this.fclConfig.address;
            comp.install_date = this.fclConfig.install_date;
            comp.remark = this.fclConfig.remark;
        }

        comp.owner = true;

        // The record is registered locally and its JSON written before the thumbnail. fclConfig is
        // switched to the new record first, so the thumbnail path and later saves use it.
        ConfigDataManger.Instance.AddLocalComponent(comp);

        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath("Component/" + this_id + "_Path.json"), objEditJson);
        this.fclConfig = comp;
        TakeCameraOnSaveBefore();
        // The thumbnail is rendered at 512 with the UI hidden and saved as a PNG under the
        // record's thumbnail path; the UI is then restored.
        ShotScreen.CameraScreenShotThumbnail(camera23D, (Texture2D texture) =>
        {
            byte[] pngData = texture.EncodeToPNG();
            CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(this.fclConfig)), pngData);
            TakeCameraOnSaveAfter();
            // In guide mode the upload prompt is skipped. The undo baseline is saved against the
            // record and the saved hint (text id 9) is shown.
            if (ZalreRen.SingletonMono<GuideManager>.Instance!=null&&ZalreRen.SingletonMono<GuideManager>.Instance.IsGuide)
            {
                history.SaveSceneUndoSheme(this.fclConfig);
                UIMgr.Instance.Open("HintInfoView", false, obj1 =>
                {
                    obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"),3f);
                });
                return;
            }
            
            // Otherwise the user is asked (text id 81) whether to upload. On success, the record
            // returned by the upload replaces fclConfig. Whether or not it uploads, the undo
            // baseline is saved against the current record and the same hint is shown.
            UIMgr.Instance.Open("AffirmFrameView", false,
                delegate(GameObject obj)
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(
                        MultilingualManage.Instance.GetLanguageValueForID("81"),
                        (bool isOK) =>
                        {
                            if (isOK)
                            {
                                ExUploadManager.instance.UpdataComponent(this.fclConfig,
                                    (bool isOK1, BasicComponent updateInfo) =>
                                    {
                                        if (isOK1)
                                        {
                                            this.fclConfig = updateInfo;

                                            
                                        }
                                        Debug.Log("fclConfig=" + this.fclConfig.id);
                                        history.SaveSceneUndoSheme(this.fclConfig);
                                        UIMgr.Instance.Open("HintInfoView", false, obj1 =>
                                        {
                                            obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"),3f);
                                        });
                                        
                                        
                                       
                                    });
                            }
                            else
                            {
                                history.SaveSceneUndoSheme(this.fclConfig);
                                UIMgr.Instance.Open("HintInfoView", false, obj1 =>
                                {
                                    obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"),3f);
                                });
                                
                            }
                        });
                });
        }, 512);
    }

    public void ChuTu()
    {
        // Expects a manager to exist, because mng.info is read without a check.
        PlateDXF.SaveCAD(this, mng.info);
    }

    /// <summary>
    /// 销毁数据结构
    /// </summary>
    public void DestroyMng()
    {
        if (mng == null)
        {
            return;
        }

        // After this, the next Init or ReturnHistory creates a new PlateMng.
        mng.Destroy();
        mng = null;
    }
    /// <summary>
    /// 2D是否正在绘制相关， 用于设计导航场景检查
    /// </summary>
    /// <returns></returns>
    public bool GuideHouse_Check_2DIsDraw()
    {
        // True when the current controller is the 2D one and it is drawing a line, a rectangle, a
        // WJX shape or an ellipse. The || operator stops at the first check that returns true.
        return GuideHouse_Check_2DIsDrawLine() || GuideHouse_Check_2DIsDrawRect()
                                            || GuideHouse_Check_2DIsDrawWJX() || GuideHouse_Check_2DIsDrawEllipse();
    }
    
    public bool GuideHouse_Check_2DIsDrawLine()
    {
        // Each of these checks returns false while the 3D controller is current, or when no
        // controller is current.
        PlateController2D tc = curent_controller as PlateController2D;
        if (tc==null)
        {
            return false;
        }

        return tc.GuideHouse_Check_2DIsDrawLine();
    }
    public bool GuideHouse_Check_2DIsDrawRect()
    {
        PlateController2D tc = curent_controller as PlateController2D;
        if (tc==null)
        {
            return false;
        }

        return tc.GuideHouse_Check_2DIsDrawRect();
    }
    public bool GuideHouse_Check_2DIsDrawWJX()
    {
        PlateController2D tc = curent_controller as PlateController2D;
        if (tc==null)
        {
            return false;
        }

        return tc.GuideHouse_Check_2DIsDrawWJX();
    }
    public bool GuideHouse_Check_2DIsDrawEllipse()
    {
        PlateController2D tc = curent_controller as PlateController2D;
        if (tc==null)
        {
            return false;
        }

        return tc.GuideHouse_Check_2DIsDrawEllipse();
    }
}
