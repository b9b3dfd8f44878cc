/*
 * State panel for the 2D house editor. Open stores the controller and shows the view. OnShowDo
 * activates this game object and runs InitUI, which hides all four groups and then enables the one
 * that matches the tab type of the current HouseEditorControl2D. Event wiring from the groups to
 * the forwarders is done once in OnAwakeDo. The door, window and goujian groups share one set of
 * four forwarders, so outer handlers get no sign of which group raised an icon event beyond its
 * DWGJType and bool. Every forwarder is silent while InitUI runs.
 */
using Data.House.Client;
using UnityEngine;

public class UIEditorListStateHouse : UISubViewBase
{
    /// <summary>
    /// The six wall-drawing actions are each raised by the matching button of house_wall_group,
    /// through one forwarder apiece.
    /// </summary>
    public System.Action ActionClickDrawLine;
    public System.Action ActionClickDrawRect;
    public System.Action ActionClickDrawL;
    public System.Action ActionClickDrawTU;
    public System.Action ActionClickDrawAO;
    public System.Action ActionClickDrawSJX;

    /// <summary>
    /// These four icon actions have the same signature as the door-window group callbacks they
    /// relay.
    /// </summary>
    public System.Action<DWGJType, bool> OnBeginDragIcon;
    public System.Action<DWGJType, bool> OnDragIcon;
    public System.Action<DWGJType, bool> OnEndDragIcon;
    public System.Action<DWGJType, bool> OnClickIcon;


    [SerializeField] private UIEditorListStateHouseDrawWall house_wall_group;
    /// <summary>
    /// Three separate instances of one group type. Only their active state and the tab decide which
    /// is shown.
    /// </summary>
    [SerializeField] private UIEditorListStateHouseDoorWindow house_door_group;
    [SerializeField] private UIEditorListStateHouseDoorWindow house_window_group;
    [SerializeField] private UIEditorListStateHouseDoorWindow house_goujian_group;
    /// <summary>
    /// Gate for every forwarder. It is false only while InitGroup runs.
    /// </summary>
    bool b_init_ok = true;

    private EditorControlMng con;


    #region Unity CallBack

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // InitEvent dereferences all four serialized groups, so each must be assigned before awake
        // or this throws.
        InitEvent();
    }
    protected override void OnDestroyDo()
    {
        ActionClickDrawLine = null;
        ActionClickDrawRect = null;
        ActionClickDrawL = null;
        ActionClickDrawTU = null;
        ActionClickDrawAO = null;
        ActionClickDrawSJX = null;

        OnBeginDragIcon = null;
        OnDragIcon = null;
        OnEndDragIcon = null;
        OnClickIcon = null;
    }

    protected override void OnShowDo()
    {
        base.OnShowDo();
        // Activates this game object before InitUI sets up the groups.
        gameObject.SetActive(true);
        InitUI();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
    }

    #endregion

    /// <summary>
    /// 展示
    /// </summary>
    /// <param name="con"></param>
    public void Open(EditorControlMng con)
    {
        this.con = con;
        Show();
    }

    /// <summary>
    /// 初始化ui
    /// </summary>
    private void InitUI()
    {
        // Closing the gate means anything a group raises while InitGroup runs is not relayed.
        b_init_ok = false;
        InitGroup(con);
        b_init_ok = true;
    }

    /// <summary>
    /// 初始化组的ui
    /// </summary>
    /// <param name="con"></param>
    private void InitGroup(EditorControlMng con)
    {
        // Everything is hidden first, so after InitGroup at most one group is active, and every
        // early return leaves all four hidden.
        house_wall_group.gameObject.SetActive(false);
        house_door_group.gameObject.SetActive(false);
        house_window_group.gameObject.SetActive(false);
        house_goujian_group.gameObject.SetActive(false);

        if (con == null) return;
        // Only a HouseEditorControlMng whose current control is a HouseEditorControl2D shows a
        // group; any other controller leaves all four hidden.
        HouseEditorControlMng h_con = con as HouseEditorControlMng;
        if (h_con == null) return;
        if (h_con.curent_control == null) return;

        var h_con2_d = h_con.curent_control as HouseEditorControl2D;
        if (h_con2_d != null)
        {
            // A 2D tab type outside these four cases also leaves every group hidden.
            switch (h_con2_d.tab_type)
            {
                case EditorTabType.e_house_2d_wall:
                    house_wall_group.gameObject.SetActive(true);
                    // Only the wall group is given the control; the door, window and goujian
                    // groups are simply activated.
                    house_wall_group.InitUI(h_con2_d);
                    break;
                case EditorTabType.e_house_2d_door:
                    house_door_group.gameObject.SetActive(true);
                    break;
                case EditorTabType.e_house_2d_window:
                    house_window_group.gameObject.SetActive(true);
                    break;
                case EditorTabType.e_house_2d_goujian:
                    house_goujian_group.gameObject.SetActive(true);
                    break;
            }
            return;
        }
    }


    private void InitEvent()
    {
        // The wall group gets six separate forwarders, one per drawing action.
        house_wall_group.ActionClickDrawLine = FunActionClickDrawLine;
        house_wall_group.ActionClickDrawRect = FunActionClickDrawRect;
        house_wall_group.ActionClickDrawL = FunActionClickDrawL;
        house_wall_group.ActionClickDrawTU = FunActionClickDrawTU;
        house_wall_group.ActionClickDrawAO = FunActionClickDrawAO;
        house_wall_group.ActionClickDrawSJX = FunActionClickDrawSJX;

        // The door, window and goujian groups are bound to the same four forwarders.
        house_door_group.OnBeginDragIcon = FunOnBeginDragIcon;
        house_door_group.OnDragIcon = FunOnDragIcon;
        house_door_group.OnEndDragIcon = FunOnEndDragIcon;
        house_door_group.OnClickIcon = FunOnClickIcon;

        house_window_group.OnBeginDragIcon = FunOnBeginDragIcon;
        house_window_group.OnDragIcon = FunOnDragIcon;
        house_window_group.OnEndDragIcon = FunOnEndDragIcon;
        house_window_group.OnClickIcon = FunOnClickIcon;

        house_goujian_group.OnBeginDragIcon = FunOnBeginDragIcon;
        house_goujian_group.OnDragIcon = FunOnDragIcon;
        house_goujian_group.OnEndDragIcon = FunOnEndDragIcon;
        house_goujian_group.OnClickIcon = FunOnClickIcon;
    }

    #region 墙体

    private void FunActionClickDrawLine()
    {
        // The six wall forwarders and the four icon forwarders below all share this pattern: they
        // drop the event while the gate is closed, and otherwise invoke the outer action if one is
        // set.
        if (!b_init_ok) return;
        ActionClickDrawLine?.Invoke();
    }
    private void FunActionClickDrawRect()
    {
        if (!b_init_ok) return;
        ActionClickDrawRect?.Invoke();
    }
    private void FunActionClickDrawL()
    {
        if (!b_init_ok) return;
        ActionClickDrawL?.Invoke();
    }
    private void FunActionClickDrawTU()
    {
        if (!b_init_ok) return;
        ActionClickDrawTU?.Invoke();
    }
    private void FunActionClickDrawAO()
    {
        if (!b_init_ok) return;
        ActionClickDrawAO?.Invoke();
    }
    private void FunActionClickDrawSJX()
    {
        if (!b_init_ok) return;
        ActionClickDrawSJX?.Invoke();
    }
    #endregion
    #region 门窗
    private void FunOnBeginDragIcon(DWGJType arg1, bool arg2)
    {
        if (!b_init_ok) return;
        OnBeginDragIcon?.Invoke(arg1, arg2);
    }
    private void FunOnDragIcon(DWGJType arg1, bool arg2)
    {
        if (!b_init_ok) return;
        OnDragIcon?.Invoke(arg1, arg2);
    }

    private void FunOnEndDragIcon(DWGJType arg1, bool arg2)
    {
        if (!b_init_ok) return;
        OnEndDragIcon?.Invoke(arg1, arg2);
    }

    private void FunOnClickIcon(DWGJType arg1, bool arg2)
    {
        if (!b_init_ok) return;
        OnClickIcon?.Invoke(arg1, arg2);
    }
    #endregion

}
