/*
 * Hosts the editor's right-hand state panel. InitUI picks one sub-view by the control manager's
 * type and asks uimng to show it. In the callback it stores the view, points the view's
 * ActionChangeData at FunActionChangeData, and passes it the manager cast to the matching subtype.
 * Sub-view events are relayed to this component's ActionChangeData, except those raised while
 * InitGroup runs, because b_init_ok is false then. Each init also invokes ActionAIResult with the
 * current tab's title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using uisub;

public class UIEditorRightState : MonoBehaviour
{
    /// <summary>
    /// Outward change event, raised only by FunActionChangeData with the type and list it received
    /// unchanged.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;
    /// <summary>
    /// InitGroup invokes this with a null list and a null callback, so only the title argument
    /// carries data.
    /// </summary>
    public Action<List<string>, string, Action<string>> ActionAIResult;
    
    /// <summary>
    /// Set in the inspector, but InitGroup replaces the field that matches the editor type with the
    /// view the callback receives.
    /// </summary>
    [SerializeField] private UIEditorRightStatePlane plane_group;
    [SerializeField] private UIEditorRightStateHouse house_group;
    [SerializeField] private UIEditorRightStateSpellPlate spell_plate_group;
    [SerializeField] private UIEditorRightStateBoard board_group;
    [SerializeField] private Transform tra_group_parent;

    private UISubMng uimng;
    /// <summary>
    /// Starts true, so relaying works even before InitUI has ever run.
    /// </summary>
    private bool b_init_ok = true;

    private void Awake()
    {
        // uimng is created here, so InitUI must not be called before Awake.
        uimng = UISubMng.Create();
    }

    void OnDestroy()
    {
        // Dropping the delegates releases every subscriber once this object is destroyed.
        ActionChangeData = null;
        ActionAIResult = null;
    }

    public void InitUI(EditorControlMng con)
    {
        b_init_ok = false;
        InitGroup(con);
        b_init_ok = true;
    }

    private void InitGroup(EditorControlMng con)
    {
        // With a null manager nothing is shown and no title is sent.
        if (con == null) return;

        ActionAIResult?.Invoke(null, con.GetTitleByCurrentTab(), null);

        // Editor types other than these four show no sub-view.
        switch (con.type)
        {
            case EditorType.house:
                uimng.Show(transform, SubUIName.UIEditorRightStateHouse, delegate (UIEditorRightStateHouse t)
                {
                    house_group = t;
                    if (house_group != null)
                    {
                        InitEventHouse();
                        // The "as" cast yields null when the manager is another subtype, and the
                        // view then receives null.
                        house_group.Show(con as HouseEditorControlMng);
                    }
                });
                break;
            case EditorType.plane:
                uimng.Show(transform, SubUIName.UIEditorRightStatePlane, delegate (UIEditorRightStatePlane t)
                {
                    plane_group = t;
                    if (plane_group != null)
                    {
                        InitEventPlane();
                        plane_group.Show(con as PlaneEditorControlMng);
                    }
                });
                break;
            case EditorType.spellplate:
                uimng.Show(transform, SubUIName.UIEditorRightStateSpellPlate, delegate (UIEditorRightStateSpellPlate t)
                {
                    spell_plate_group = t;
                    if (spell_plate_group != null)
                    {
                        InitEventSpellPlate();
                        spell_plate_group.Show(con as SpellPlateEditorControlMng);
                    }
                });
                break;
            case EditorType.board:
                uimng.Show(transform, SubUIName.UIEditorRightStateBoard, delegate (UIEditorRightStateBoard t)
                {
                    board_group = t;
                    if (board_group != null)
                    {
                        InitEventBoard();
                        board_group.Show(con as BoardEditorControlMng);
                    }
                });
                break;
        }
    }

    private void InitEventPlane()
    {
        if (plane_group == null)
        {
            return;
        }

        // Plain assignment replaces any earlier handler, so repeated InitUI calls never stack
        // duplicate forwarding.
        plane_group.ActionChangeData = FunActionChangeData;
    }

    private void InitEventSpellPlate()
    {
        if (spell_plate_group == null)
        {
            return;
        }

        spell_plate_group.ActionChangeData = FunActionChangeData;
    }


    private void InitEventHouse()
    {
        if (house_group == null)
        {
            return;
        }

        house_group.ActionChangeData = FunActionChangeData;
    }

    private void FunActionChangeData(EditorActionType t, List<object> par)
    {
        // Events arriving while InitGroup runs are dropped rather than forwarded.
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(t, par);
    }

    private void InitEventBoard()
    {
        if (board_group == null)
        {
            return;
        }

        board_group.ActionChangeData = FunActionChangeData;
    }
}
