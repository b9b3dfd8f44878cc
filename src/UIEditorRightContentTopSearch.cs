/*
 * Top bar of the search tab, showing either the current search text or the tab title. InitUI(con)
 * asks AISearch.SearchDataManage for the current search of the manager's search type. With none,
 * it shows the search control and the tab title. Otherwise it shows the search text and the clear
 * control. Both controls raise ActionClickSearch, but only once a manager is set and not during a
 * rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightContentTopSearch : MonoBehaviour
{
    public System.Action ActionClickSearch;
    [SerializeField] private Text text_title;
    [SerializeField] private UIEventItem event_search;
    [SerializeField] private UIEventItem event_clear_search_result;
    private EditorControlMng con;
    private bool b_init_ok = true;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionClickSearch = null;
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    private void InitEvent()
    {
        event_search.OnClickIcon = FunActionClickSearch;
        // The search control and the clear control share one handler, so both raise the same
        // ActionClickSearch.
        event_clear_search_result.OnClickIcon = FunActionClickSearch;
    }

    private void FunActionClickSearch()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (con == null)
        {
            return;
        }
        ActionClickSearch?.Invoke();
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    private void InitUI()
    {
        b_init_ok = false;

        InitUISearch();

        b_init_ok = true;
    }

    private void InitUISearch()
    {
        if (con == null)
            return;

        var text = con.GetSearchType();
        var s  = AISearch.SearchDataManage.Instance.GetCurrSearch(text);

        // Null and empty both count as no current search.
        if (string.IsNullOrEmpty(s))
        {
            event_clear_search_result.gameObject.SetActive(false);
            event_search.gameObject.SetActive(true);
            text_title.text = con.GetTitleByCurrentTab();
        }
        else
        {
            event_clear_search_result.gameObject.SetActive(true);
            event_search.gameObject.SetActive(false);
            text_title.text = s;
        }
    }
}
