/*
 * Builds the editor's other right-hand state panel according to the controller's editor type. Only
 * the house type gets content: a UIEditorRightStateOtherHouse sub UI is shown, its data-change
 * event is wired to this component, and it is given the controller as a HouseEditorControlMng.
 * Events from that group are passed up through ActionChangeData, except while InitUI is running.
 */
using System.Collections.Generic;
using UnityEngine;
using uisub;

public class UIEditorRightStateOther : MonoBehaviour
{
    public System.Action<EditorActionType, List<object>> ActionChangeData;
    [SerializeField]
    UIEditorRightStateOtherHouse house_group;

    private UISubMng uimng;

    private void Awake()
    {
        uimng = UISubMng.Create();
    }


    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void InitUI(EditorControlMng con)
    {
        // Clearing the flag around InitGroup makes FunActionChangeData drop any events the house
        // group raises during setup.
        b_init_ok = false;

        InitGroup(con);

        b_init_ok = true;
    }

    private void InitGroup(EditorControlMng con)
    {
        if (con == null)
        {
            return;
        }
        // The none, plane, plate and spellplate types and any unknown value build nothing.
        switch (con.type)
        {
            case EditorType.none:
                break;
            case EditorType.house:
                uimng.Show<UIEditorRightStateOtherHouse>(transform, SubUIName.UIEditorRightStateOtherHouse, (t) =>
                {
                    house_group = t;
                    if (house_group != null)
                    {
                        // Events are wired before Show, so changes raised once the group is shown
                        // can reach this component.
                        InitEventHouse();
                        house_group.Show(con as HouseEditorControlMng);
                    }
                });
                break;
            case EditorType.plane:
                break;
            case EditorType.plate:
                break;
            case EditorType.spellplate:
                break;
            default:
                break;
        }
    }

    private void InitEventHouse()
    {
        if (house_group == null)
            return;

        house_group.ActionChangeData = FunActionChangeData;
    }

    private void FunActionChangeData(EditorActionType t, List<object> par)
    {
        if (!b_init_ok)
            return;

        ActionChangeData?.Invoke(t, par);
    }


    /// <summary>
    /// The flag starts true, so events are forwarded before the first InitUI call.
    /// </summary>
    bool b_init_ok = true;
}
