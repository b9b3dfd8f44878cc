/*
 * A reduced right-hand panel with only a state list and a catalogue list. InitUI(con) stores the
 * manager and rebuilds both lists, and data changes from either list reach ActionChangeData
 * through FunHouseActionChangeData only when no rebuild is running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightContentOther : MonoBehaviour
{
    public System.Action<EditorActionType, List<object>> ActionChangeData;
    [SerializeField] private UIEditorRightStateOther list_state;
    [SerializeField] private UIEditorRightCatalogueOther list_catalogue;
    private EditorControlMng con;
    /// <summary>
    /// False only during InitUI, so changes reported while the lists initialise are dropped.
    /// </summary>
    private bool b_init_ok = true;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    private void InitEvent()
    {
        list_state.ActionChangeData = FunHouseActionChangeData;
        list_catalogue.ActionChangeData = FunHouseActionChangeData;
    }

    private void FunHouseActionChangeData(EditorActionType t, List<object> par)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(t, par);
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    private void InitUI()
    {
        b_init_ok = false;
        InitUIState();
        InitUICatalogue();
        b_init_ok = true;
    }

    private void InitUIState()
    {
        bool b = false;
        // Unlike the catalogue, the state list also requires the current control's tab_type_other
        // to be e_AI before the manager's check is consulted.
        if (con != null && con.curent_control != null && con.curent_control.tab_type_other == EditorTabType.e_AI)
        {
            b = con.CheckShowUI_Right_StateListGroup();
        }
        list_state.gameObject.SetActive(b);

        if (b)
        {
            list_state.InitUI(con);
        }
    }

    private void InitUICatalogue()
    {
        bool b = false;
        if (con != null && con.curent_control != null)
        {
            b = con.CheckShowUI_Right_CatalogueListGroup();
        }
        // A list is initialised only when shown, so a hidden list is not refreshed.
        list_catalogue.gameObject.SetActive(b);

        if (b)
        {
            list_catalogue.InitUI(con);
        }
    }

    public void AddCurrentUsed()
    {
        if (list_catalogue == null)
        {
            return;
        }
        list_catalogue.AddCurrentUsed();
    }
}
