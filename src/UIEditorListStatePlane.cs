/*
 * Hosts three plane-editing groups (cut, polygon and PX) and shows at most one, chosen by the
 * tab_type of the current PlaneEditorControl2D. Show(con) stores the manager, and when OnShowDo
 * runs, InitUI hides all groups, then activates and initialises the matching one. At awake, every
 * action a group raises is routed to a private handler here. That handler re-raises this panel's
 * action of the same name unless b_init_ok is false, so callers subscribe here rather than to the
 * groups.
 */
using UnityEngine;

public class UIEditorListStatePlane : UISubViewBase
{
    public System.Action ActionClickCutLine;
    public System.Action ActionClickCutRect;
    public System.Action ActionClickCutZDBX;
    public System.Action ActionClickCutOffset;
    public System.Action ActionClickCutPianYi;
    public System.Action ActionClickCutH;
    public System.Action ActionClickCutV;

    public System.Action<int> ActionChangeOffset;
    public System.Action<int> ActionChangePianYi;
    public System.Action<int> ActionChangeNumZDBX;

    public System.Action ActionClickPolygonRect;
    public System.Action ActionClickPolygonEllipse;
    public System.Action ActionClickPolygonWJX;
    public System.Action ActionClickPolygonTex;

    public System.Action ActionClickLinePX;
    public System.Action ActionClickPolygonRectPX;
    public System.Action ActionClickPolygonEllipsePX;
    public System.Action ActionClickPolygonWJXPX;
    [SerializeField]
    private UIEditorListStatePlaneCut plane_cut_group;
    [SerializeField]
    private UIEditorListStatePlanePolygon plane_polygon_group;
    [SerializeField]
    private UIEditorListStatePlanePX plane_px_group;


    /// <summary>
    /// False only while InitGroup runs, so child callbacks triggered by a group's InitUI are not
    /// passed on to this panel's subscribers.
    /// </summary>
    private  bool b_init_ok = true;
    /// <summary>
    /// Manager last passed to Show(con). It may be null or not a PlaneEditorControlMng, and then
    /// InitGroup leaves every group hidden.
    /// </summary>
    private EditorControlMng con;
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Wiring happens once at awake, so the three serialized groups must already be assigned in
        // the scene.
        InitEvent();
    }
    protected override void OnDestroyDo()
    {
        // Clears every public action so a destroyed panel holds no subscriber references.
        ActionClickCutLine = null;
        ActionClickCutRect = null;
        ActionClickCutZDBX = null;
        ActionClickCutOffset = null;
        ActionClickCutPianYi = null;
        ActionClickCutH = null;
        ActionClickCutV = null;

        ActionChangeOffset = null;
        ActionChangePianYi = null;
        ActionChangeNumZDBX = null;
        ActionClickPolygonRect = null;
        ActionClickPolygonEllipse = null;
        ActionClickPolygonWJX = null;
        ActionClickPolygonTex = null;
        ActionClickLinePX = null;
        ActionClickPolygonRectPX = null;
        ActionClickPolygonEllipsePX = null;
        ActionClickPolygonWJXPX = null;
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();
        // Rebuilds the group selection each time the panel is shown, from whatever con holds at
        // that moment.
        InitUI();
    }
    protected override void OnHideDo()
    {
        base.OnHideDo();
    }
    public override void HideChilds()
    {
        // After the base behaviour, deactivates all three groups without touching con or the flag.
        base.HideChilds();
        plane_cut_group.gameObject.SetActive(false);
        plane_polygon_group.gameObject.SetActive(false);
        plane_px_group.gameObject.SetActive(false);
    }
    public void Show(EditorControlMng con)
    {
        // The manager is stored before Show() so that InitUI finds it in place when OnShowDo runs.
        this.con = con;
        Show();
    }
    private void InitUI()
    {
        b_init_ok = false;
        InitGroup(con);
        b_init_ok = true;
    }


    /// <summary>
    /// Hides all three groups first, so an earlier selection does not stay visible. It then returns
    /// early at the first failed step: con is null, con is not a PlaneEditorControlMng,
    /// curent_control is null, or curent_control is not a PlaneEditorControl2D. For example, with
    /// tab_type e_plane_px only plane_px_group is activated and given the control. Any tab_type
    /// other than the three handled cases leaves all groups hidden.
    /// </summary>
    private void InitGroup(EditorControlMng con)
    {
        plane_cut_group.gameObject.SetActive(false);
        plane_polygon_group.gameObject.SetActive(false);
        plane_px_group.gameObject.SetActive(false);

        if (con == null)
        {
            return;
        }
        PlaneEditorControlMng mng = con as PlaneEditorControlMng;
        if (mng == null)
        {
            return;
        }
        if (mng.curent_control == null)
        {
            return;
        }
        PlaneEditorControl2D houseLayer = mng.curent_control as PlaneEditorControl2D;
        if (houseLayer != null)
        {
            EditorTabType type = houseLayer.tab_type;
            switch (type)
            {
                case EditorTabType.e_plane_cut:
                    plane_cut_group.gameObject.SetActive(true);
                    plane_cut_group.InitUI(houseLayer);
                    break;
                case EditorTabType.e_plane_polygon:
                    plane_polygon_group.gameObject.SetActive(true);
                    plane_polygon_group.InitUI(houseLayer);
                    break;
                case EditorTabType.e_plane_px:
                    plane_px_group.gameObject.SetActive(true);
                    plane_px_group.InitUI(houseLayer);
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Connects each group's actions to the like-named handlers below. An event must therefore pass
    /// the group's own b_init_ok check, then this panel's, before it reaches subscribers.
    /// </summary>
    private void InitEvent()
    {
        plane_cut_group.ActionClickCutLine = FunActionClickCutLine;
        plane_cut_group.ActionClickCutRect = FunActionClickCutRect;
        plane_cut_group.ActionClickCutZDBX = FunActionClickCutZDBX;
        plane_cut_group.ActionClickCutOffset = FunActionClickCutOffset;
        plane_cut_group.ActionClickCutPianYi = FunActionClickCutPianYi;
        plane_cut_group.ActionClickCutH = FunActionClickCutH;
        plane_cut_group.ActionClickCutV = FunActionClickCutV;

        plane_cut_group.ActionChangeOffset = FunActionChangeOffset;
        plane_cut_group.ActionChangePianYi = FunActionChangePianYi;
        plane_cut_group.ActionChangeNumZDBX = FunActionChangeNumZDBX;
        plane_polygon_group.ActionClickPolygonRect = FunActionClickPolygonRect;
        plane_polygon_group.ActionClickPolygonEllipse= FunActionClickPolygonEllipse;
        plane_polygon_group.ActionClickPolygonWJX= FunActionClickPolygonWJX;
        plane_polygon_group.ActionClickPolygonTex = FunActionClickPolygonTex;
        plane_px_group.ActionClickLinePX = FunActionClickLinePX;
        plane_px_group.ActionClickPolygonRectPX = FunActionClickPolygonRectPX;
        plane_px_group.ActionClickPolygonEllipsePX = FunActionClickPolygonEllipsePX;
        plane_px_group.ActionClickPolygonWJXPX= FunActionClickPolygonWJXPX;

        
    }
    /// <summary>
    /// Every handler below follows one pattern: it drops the call while b_init_ok is false, and
    /// otherwise invokes the matching public action if anything has subscribed.
    /// </summary>
    private void FunActionClickCutLine()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutLine?.Invoke();
    }
    private void FunActionClickCutRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutRect?.Invoke();
    }
    private void FunActionClickCutZDBX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutZDBX?.Invoke();
    }
    private void FunActionClickCutOffset()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutOffset?.Invoke();
    }
    private void FunActionClickCutPianYi()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutPianYi?.Invoke();
    }
    private void FunActionClickCutH()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutH?.Invoke();
    }
    private void FunActionClickCutV()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickCutV?.Invoke();
    }
    /// <summary>
    /// The int arriving here was already parsed by the cut group, so this layer does no check on
    /// the value.
    /// </summary>
    private void FunActionChangeOffset(int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeOffset?.Invoke(v);
    }
    private void FunActionChangePianYi(int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangePianYi?.Invoke(v);
    }
    private void FunActionChangeNumZDBX(int v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeNumZDBX?.Invoke(v);
    }
    private void FunActionClickPolygonRect()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonRect?.Invoke();
    }
    private void FunActionClickPolygonEllipse()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonEllipse?.Invoke();
    }
    private void FunActionClickPolygonWJX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonWJX?.Invoke();
    }
    private void FunActionClickPolygonTex()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonTex?.Invoke();
    }
    private void FunActionClickLinePX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickLinePX?.Invoke();
    }
    private void FunActionClickPolygonRectPX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonRectPX?.Invoke();
    }

    private void FunActionClickPolygonEllipsePX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonEllipsePX?.Invoke();
    }
    private void FunActionClickPolygonWJXPX()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickPolygonWJXPX?.Invoke();
    }
}
