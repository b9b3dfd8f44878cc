/*
 * Coordinates a wall-customization editor that owns one 2D and one 3D sub-controller, forwards
 * Unity lifecycle calls to both, and routes pointer input only to the current one. Init builds a
 * CPTData from saved plane data, measures its outline, rebuilds a PlaneMeshKitUpDown mesh kit,
 * computes the combined bounds, then switches into the 2D view. Edit notifications rebuild objects
 * and bounds before raising the house-data and history callbacks. The sub-controllers, GL manager
 * and label manager are serialized references assigned in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Data.Common;

public class CustomWallController_ : MonoBehaviour
{

    /// <summary>
    /// Raised by OnChange, OnChangeTexture and OnChangeMaterial after an edit; all four callbacks
    /// are cleared in OnDestroy.
    /// </summary>
    public System.Action OnActionChangeHouseData;
    public System.Action OnActionUseHistroy;
    public System.Action OnActionAddHistroy;
    /// <summary>
    /// Raised by InitKitBounds after bound, center, start_x and start_y have been rewritten, so a
    /// handler can read the new values.
    /// </summary>
    public System.Action OnChangeBoundSize;

    [SerializeField]
    private UIInputEvent uievent;
    [SerializeField]
    private CustomWallController2D_ _control2d;
    [SerializeField]
    private CustomWallController3D_ _control3d;

    /// <summary>
    /// Receives all forwarded input and is set by SetEditorCustomViewType; while it is null, every
    /// input handler below ignores the event.
    /// </summary>
    public CustomWallControllerBase_ curent_control;
    public CustomUndoClass undoClass { get; protected set; }
    public CPTData data { get; protected set; }
    public PlaneMeshKitUpDown kit { get; private set; }

    [SerializeField]
    private CustomWallGLMng_ _gl_mng;
    [SerializeField]
    private CustomWallLableMng_ _lable_mng;

    public CustomWallController2D_ control2d { get { return _control2d; } }
    public CustomWallController3D_ control3d { get { return _control3d; } }
    public CustomWallGLMng_ gl_mng { get { return _gl_mng; } }
    public CustomWallLableMng_ lable_mng { get { return _lable_mng; } }

    public EditorCustomViewType view_type { get; protected set; }

    public EditorCustomFromIn from_where { get; private set; }
    /// <summary>
    /// Returns false while no data has been loaded.
    /// </summary>
    public bool b_isbelong_wall { get { if (data == null) return false;return data.b_isbelong_wall; } }

    /// <summary>
    /// Width and height of the data.list outline alone, with each extreme rounded before
    /// subtracting; set by InitRootWidthHeight.
    /// </summary>
    public int root_width { get; private set; }
    public int root_height { get; private set; }
    /// <summary>
    /// Size of the outline together with the kit's cut templates, with start_x/start_y as the
    /// minimum corner; all are set by InitKitBounds.
    /// </summary>
    public Vector2 bound { get; private set; }
    public Vector2 center { get; private set; }
    public int start_x { get; private set; }
    public int start_y { get; private set; }

    /// <summary>
    /// Each sub-controller gets its parent before input is wired and before its own OnAwakeDo runs.
    /// </summary>
    private void Awake()
    {
        control2d?.SetParent(this);
        control3d?.SetParent(this);
        InitInputEvent();

        control2d?.OnAwakeDo();
        control3d?.OnAwakeDo();
    }

    /// <summary>
    /// Subscribers are dropped and the kit destroyed before the sub-controllers run their own
    /// teardown.
    /// </summary>
    private void OnDestroy()
    {
        OnActionChangeHouseData = null;
        OnActionUseHistroy = null;
        OnActionAddHistroy = null;
        OnChangeBoundSize = null;
        Destroys();

        control2d?.OnDestroyDo();
        control3d?.OnDestroyDo();
    }

    /// <summary>
    /// Destroys any current kit and clears the reference; CreateKit calls this first, so a rebuild
    /// replaces the previous kit instead of keeping it referenced.
    /// </summary>
    private void Destroys()
    {
        if (kit != null)
            kit.Destroy();
        kit = null;
    }

    private void Update()
    {
        control2d?.OnUpdateDo();
        control3d?.OnUpdateDo();
    }

    /// <summary>
    /// from_where and undoClass are stored even when data is null, in which case nothing else runs
    /// and any previously loaded data stays in place.
    /// </summary>
    public void Init(CustomUndoClass undoClass, CustomCombination.Data.CustomCombinationPlaneData data)
    {
        this.from_where = EditorCustomFromIn.form_save;
        this.undoClass = undoClass;
        if (data == null)
            return;

        // Reads control2d.drawstate, so control2d must be assigned before Init; the hole
        // dictionary and line list start empty.
        this.data = new CPTData(true, (int)control2d.drawstate,
            data.plane,
            FPoint2.Conversion(data.pol),
            new Dictionary<object, List<List<Vector2>>>(),
            new List<LineOpen>());
        // Order matters: CreateKit needs data.list, and InitObj must follow CreateKit so
        // InitKitBounds can see kit.zdys_cut; InitCamera finally activates the 2D view.
        InitRootWidthHeight();

        InitVariable();
        CreateKit();
        InitObj();
        ClearChooseObj();
        InitCamera();
    }

    /// <summary>
    /// Example: if outline x runs from 10.4 to 310.6, the extremes round to 10 and 311, giving a
    /// root_width of 301.
    /// </summary>
    private void InitRootWidthHeight()
    {
        if (data == null ||
            data.list == null)
            return;
        List<Vector2> es = data.list;
        int minX = Mathf.RoundToInt(GeometryHelper.GetMinX(es));
        int maxX = Mathf.RoundToInt(GeometryHelper.GetMaxX(es));
        int minY = Mathf.RoundToInt(GeometryHelper.GetMinY(es));
        int maxY = Mathf.RoundToInt(GeometryHelper.GetMaxY(es));
        root_width = maxX - minX;
        root_height = maxY - minY;
    }

    private void InitVariable()
    {
        control2d?.InitVariable();
        control3d?.InitVariable();
    }

    /// <summary>
    /// Public so the kit can be rebuilt after data changes; with no data it only destroys the old
    /// kit and leaves kit null.
    /// </summary>
    public void CreateKit()
    {
        Destroys();
        if (data == null)
            return;

        // The outline from data.list becomes the plane shape, with an empty hole dictionary; Init
        // is called on the info before it is handed to the kit.
        PlaneUpDownInfo upDownInfo = new PlaneUpDownInfo(data.data, null, PlaneType.other,
            data.list, 0f, Vector3.up, new Dictionary<object, List<Hole>>());
        upDownInfo.Init();

        kit = new GameObject("kit").AddComponent<PlaneMeshKitUpDown>();
        kit.SetData(upDownInfo, null);
        kit.Init();
    }

    /// <summary>
    /// Takes the union of the outline and every non-null cut template. Example: minimum (0,0) and
    /// maximum (401,250) give start (0,0), bound (401,250) and center (200.5,125). Without a kit it
    /// returns, and the previous bounds and callback stay unchanged.
    /// </summary>
    private void InitKitBounds()
    {
        if (kit == null)
            return;

        List<Vector2> ves = new List<Vector2>();
        ves.AddRange(data.list);
        for (int i = 0; i < kit.zdys_cut.Count; i++)
        {
            if (kit.zdys_cut[i] == null)
                continue;
            ves.AddRange(kit.zdys_cut[i].template_outs);
        }
        int minX = Mathf.RoundToInt(GeometryHelper.GetMinX(ves));
        int maxX = Mathf.RoundToInt(GeometryHelper.GetMaxX(ves));
        int minY = Mathf.RoundToInt(GeometryHelper.GetMinY(ves));
        int maxY = Mathf.RoundToInt(GeometryHelper.GetMaxY(ves));
        start_x = minX;
        start_y = minY;
        bound = new Vector2(maxX - minX, maxY - minY);
        center = new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
        if (OnChangeBoundSize != null)
            OnChangeBoundSize();
    }

    /// <summary>
    /// Bounds are recomputed first, so bound and center are current when the sub-controllers
    /// rebuild their objects.
    /// </summary>
    protected void InitObj()
    {
        InitKitBounds();
        control2d?.InitObj();
        control3d?.InitObj();
    }

    /// <summary>
    /// Also refreshes bounds before the sub-controllers clear their selection, so Init raises
    /// OnChangeBoundSize twice.
    /// </summary>
    protected void ClearChooseObj()
    {
        InitKitBounds();
        control2d?.ClearChooseObj();
        control3d?.ClearChooseObj();
    }

    protected void InitCamera()
    {
        SetEditorCustomViewType(EditorCustomViewType.e_2d);
    }

    /// <summary>
    /// Rebuilds geometry and bounds, then notifies house data and adds history, then rechecks the
    /// selection; control3d is called directly, so it must be assigned.
    /// </summary>
    public void OnChange()
    {
        InitObj();

        if (OnActionChangeHouseData != null)
            OnActionChangeHouseData();
        if (OnActionAddHistroy != null)
            OnActionAddHistroy();

        control2d?.CheckChooseState();
        control3d.CheckChooseState();
    }

    /// <summary>
    /// Follows the same sequence as OnChange: objects and bounds are rebuilt before the listeners
    /// are notified.
    /// </summary>
    public void OnChangeTexture()
    {
        InitObj();

        if (OnActionChangeHouseData != null)
            OnActionChangeHouseData();
        if (OnActionAddHistroy != null)
            OnActionAddHistroy();

        control2d?.CheckChooseState();
        control3d.CheckChooseState();
    }

    /// <summary>
    /// Unlike OnChange, this does not call InitObj, so geometry and bounds are not recomputed for a
    /// material change.
    /// </summary>
    public void OnChangeMaterial()
    {
        if (OnActionChangeHouseData != null)
            OnActionChangeHouseData();
        if (OnActionAddHistroy != null)
            OnActionAddHistroy();

        control2d?.CheckChooseState();
        control3d.CheckChooseState();
    }

    /// <summary>
    /// Only records history; house-data listeners and the selection state are left alone.
    /// </summary>
    public void OnChangeTempLine()
    {
        if (OnActionAddHistroy != null)
            OnActionAddHistroy();
    }


    /// <summary>
    /// Plain assignment replaces any handler previously set on uievent, so this controller becomes
    /// the sole receiver; uievent must be assigned in the inspector.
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
    }

    /// <summary>
    /// Every input handler follows this pattern: it drops the event unless a current controller
    /// exists and reports b_active.
    /// </summary>
    private void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionTouchOneDown(eventData, touch_ids);
    }

    private void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionTouchOneDrag(eventData, touch_ids);
    }

    private void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionTouchOneUp(eventData, touch_ids);
    }

    private void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseLeftDown(eventData, touch_ids);
    }

    private void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseLeftDrag(eventData, touch_ids);
    }

    private void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseLeftUp(eventData, touch_ids);
    }

    private void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseCenterDown(eventData, touch_ids);
    }

    private void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseCenterDrag(eventData, touch_ids);
    }

    private void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseCenterUp(eventData, touch_ids);
    }

    private void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseRightDown(eventData, touch_ids);
    }

    private void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseRightDrag(eventData, touch_ids);
    }

    private void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionMouseRightUp(eventData, touch_ids);
    }

    /// <summary>
    /// Scroll carries no touch ids but is gated the same way.
    /// </summary>
    private void ActionScroll(PointerEventData eventData)
    {
        if (curent_control == null)
            return;
        if (!curent_control.b_active)
            return;
        curent_control.ActionScroll(eventData);
    }


    /// <summary>
    /// Reaches only the current controller; the inactive view's controller is not told.
    /// </summary>
    public void SetControllerScreenShoting(bool b)
    {
        if (curent_control != null)
            curent_control.SetControllerScreenShoting(b);
    }

    /// <summary>
    /// curent_control switches at once, but the new controller is activated only inside the
    /// callback passed to ToActiveView, so input may be dropped by the b_active checks until that
    /// callback runs. Any value other than e_2d or e_3d only updates view_type.
    /// </summary>
    public void SetEditorCustomViewType(EditorCustomViewType t)
    {
        view_type = t;
        switch (view_type)
        {
            case EditorCustomViewType.e_2d:
                curent_control = control2d;
                {
                    // The outgoing 3D controller is deactivated before the 2D view transition
                    // starts, so it stops taking part while the switch is under way.
                    control3d.SetControllerActive(false);
                    control2d.ToActiveView(() =>
                    {
                        control2d.SetControllerActive(true);
                        control2d.CheckChooseState();
                        gl_mng.OnView2D();
                        lable_mng.OnView2D();
                    });
                }
                break;
            case EditorCustomViewType.e_3d:
                curent_control = control3d;
                {
                    // Mirrors the 2D branch: the 2D controller is deactivated first, and the 3D
                    // controller, selection check and managers are updated inside the transition
                    // callback.
                    control2d.SetControllerActive(false);
                    control3d.ToActiveView(() =>
                    {
                        control3d.SetControllerActive(true);
                        control3d.CheckChooseState();
                        gl_mng.OnView3D();
                        lable_mng.OnView3D();
                    });
                }
                break;
        }
    }

}
