/*
 * Builds the editor's right-hand content panel from the current EditorControlMng. InitUI(con)
 * stores the manager and rebuilds four sections in order: the top bar, or a search sub-view when
 * search input is active, then the state list, the catalogue list and the product top bar. Data
 * changes from the two lists pass through FunHouseActionChangeData and reach ActionChangeData only
 * when no rebuild is running, so any change reported while InitUI runs is dropped. The
 * b_search_inpuing flag decides whether the search sub-view replaces the normal top bar and lists
 * on the search tab. A tab change or a click on the top search control sets it, and closing the
 * search sub-view clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightContent : MonoBehaviour
{
    public System.Action<EditorActionType, List<object>> ActionChangeData;
    public System.Action<bool> ActionUIActive;
    public System.Action<EditorModelType> ActionClickModelType;
    [SerializeField] private UIEditorRightContentTop top;
    [SerializeField] private UIEditorRightContentTopProduct top_product;
    [SerializeField] private UIEditorRightContentTopAI top_ai;
    [SerializeField] private UIEditorRightState list_state;
    [SerializeField] private UIEditorRightCatalogue list_catalogue;
    /// <summary>
    /// Parent transform under which the UIEditorRightSearch sub-view is shown.
    /// </summary>
    [SerializeField] private Transform serach_info_parent;
    private EditorControlMng con;
    /// <summary>
    /// Created lazily by GetUISubMng on first use, then used to show the search sub-view and to
    /// close all sub-views.
    /// </summary>
    private uisub.UISubMng uimng;
    /// <summary>
    /// Last tab seen by CheckChangeTab, compared with the manager's current tab to detect a switch.
    /// </summary>
    private EditorTabType cur_tab;
    /// <summary>
    /// False only while InitUI runs, and FunHouseActionChangeData drops events while it is false.
    /// </summary>
    private bool b_init_ok = true;
    /// <summary>
    /// When true on the e_search tab, the search sub-view replaces the top bar and both lists. It
    /// starts true, so the first visit to that tab opens the sub-view.
    /// </summary>
    private bool b_search_inpuing = true;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
        ActionUIActive = null;
        ActionClickModelType = null;
    }

    private uisub.UISubMng GetUISubMng()
    {
        if (uimng == null)
        {
            uimng = uisub.UISubMng.Create();
        }
        return uimng;
    }

    private void InitEvent()
    {
        // The lists' data changes go through the init guard, while catalogue visibility and
        // product model-type clicks are forwarded straight to this panel's own delegates.
        list_state.ActionChangeData = FunHouseActionChangeData;
        list_state.ActionAIResult = (a, b, c) =>
        {
            InitUITopAI(a, b, c);
        };

        top_product.ActionClickModelType = (t) =>
        {
            ActionClickModelType?.Invoke(t);
        };
        list_catalogue.ActionChangeData = FunHouseActionChangeData;
        list_catalogue.ActionUIActive = (b) =>
        {
            ActionUIActive?.Invoke(b);
        };

        list_catalogue.ActionAIResult = (a, b, c) =>
        {
            InitUITopAI(a, b, c);
        };

        top.ActionClickSearch = FunClickSearchTop;
    }

    private void FunHouseActionChangeData(EditorActionType t, List<object> par)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(t, par);
    }

    private void FunClickSearchTop()
    {
        // Setting the flag before the rebuild makes CheckIsShowSearchInfo true on the search tab,
        // so the rebuild reopens the search sub-view.
        b_search_inpuing = true;
        InitUI();
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    private void InitUI()
    {
        // CheckChangeTab must run first, so a tab switch re-arms b_search_inpuing before the top,
        // state and catalogue sections ask CheckIsShowSearchInfo.
        b_init_ok = false;
        CheckChangeTab();
        InitUITop();
        InitUIState();
        InitUICatalogue();
        InitUITopProduct();
        b_init_ok = true;
    }

    private void CheckChangeTab()
    {
        if (con == null || con.curent_control == null)
        {
            return;
        }
        // A tab switch re-arms the search flag, so going back to the search tab shows the sub-view
        // again even if it was closed earlier.
        if (cur_tab != con.curent_control.tab_type)
        {
            b_search_inpuing = true;
            cur_tab = con.curent_control.tab_type;
        }
    }

    private void InitUIState()
    {
        // The state list is shown only when a current control exists, the search sub-view is not
        // showing and CheckShowUI_Right_StateListGroup allows it. It is initialised only when
        // shown.
        bool b = false;
        if (con != null && con.curent_control != null)
        {
            if (CheckIsShowSearchInfo())  //搜索
            {
                b = false;
            }
            else
            {
                b = con.CheckShowUI_Right_StateListGroup();
            }
        }
        list_state.gameObject.SetActive(b);

        if (b)
        {
            list_state.InitUI(con);
        }
    }

    private void InitUICatalogue()
    {
        // Same rule as the state list, but the manager's catalogue check decides.
        bool b = false;
        if (con != null && con.curent_control != null)
        {
            if (CheckIsShowSearchInfo())  //搜索
            {
                b = false;
            }
            else
            {
                b = con.CheckShowUI_Right_CatalogueListGroup();
            }
        }
        list_catalogue.gameObject.SetActive(b);

        if (b)
        {
            list_catalogue.InitUI(con);
        }
    }
    private void InitUITop()
    {
        if (CheckIsShowSearchInfo())  //搜索
        {
            top.gameObject.SetActive(false);
            // The callback gets the shown view. Closing it clears the flag and rebuilds, which
            // takes the else branch and brings back the normal top bar and lists.
            GetUISubMng().Show<UIEditorRightSearch>(serach_info_parent, uisub.SubUIName.UIEditorRightSearch, (t) =>
            {
                if (t != null)
                {
                    t.ActionSearchClose = () =>
                    {
                        b_search_inpuing = false;
                        InitUI();
                    };
                    // con is non-null here, because CheckIsShowSearchInfo returns true only when
                    // con and its current control exist.
                    var keys = con.FindAISearchKey();
                    t.Show(con.GetSearchType(), keys);
                }
            });
        }
        else
        {
            // Leaving search mode closes every sub-view owned by uimng, including the search view.
            GetUISubMng().CloseAll();
            top.gameObject.SetActive(true);
            top.InitUI(con);
        }
        top_ai.gameObject.SetActive(false);
    }
    private void InitUITopProduct()
    {
        top_product.InitUI(con);
    }

    public void InitUITopAI(List<string> keys, string curent, System.Action<string> ActionChange)
    {
    }

    /// <summary>
    /// Returns false whenever there is no manager or current control.
    /// </summary>
    public bool CheckIsShowSearchInfo()
    {
        if (con == null || con.curent_control == null)
        {
            return false;
        }
        if (con.curent_control.tab_type == EditorTabType.e_search && b_search_inpuing)
        {
            return true;
        }
        return false;
    }

    public void AddCurrentUsed(EditorControlMng c)
    {
        if (list_catalogue == null)
        {
            return;
        }
        list_catalogue.AddCurrentUsed(c);
    }

    public void FunActionCallUI(EditorActionUIType a, List<object> b)
    {
        list_catalogue?.FunActionCallUI(a, b);
    }
}
