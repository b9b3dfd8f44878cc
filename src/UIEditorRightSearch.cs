/*
 * Search sub-view with an input field, a history list and a list of AI keys. Show(searchtype,
 * ai_keys) records the type and loads that type's saved history from AISearch.SearchDataManage. On
 * the first show after a hide, it also seeds the stored input from the current search, and
 * OnShowDo then rebuilds the top and both lists. Picking an item, confirming typed text and
 * clicking the search control each record a search with SearchDataManage.Add and raise
 * ActionSearchClose. Typed text is kept per search type in temp_inpit, so each rebuild restores
 * what was typed for the current type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightSearch : UISubViewBase
{
    public System.Action ActionSearchClose;
    [SerializeField] private InputField input_search;
    [SerializeField] private UIEventItem event_search;
    [SerializeField] private UIEventItem event_clear_search_input;
    [SerializeField] private Button btn_search_ok;
    [SerializeField] private RectTransform rect_content;
    [SerializeField] private UIEventItem event_clear;
    [SerializeField] private UIEditorRightSearchCentent content_his;
    [SerializeField] private UIEditorRightSearchCentent content_ai;
    /// <summary>
    /// False until the first rebuild and during each rebuild. The search, clear-input and confirm
    /// handlers ignore clicks while it is false.
    /// </summary>
    private bool b_init_ok = false;
    /// <summary>
    /// Unconfirmed input text per search type, written back into the field on each rebuild.
    /// </summary>
    private Dictionary<AISearch.SearchType, string> temp_inpit = new Dictionary<AISearch.SearchType, string> { };
    private AISearch.SearchType searchtype;
    private List<string> search_keys;
    private List<string> ai_keys;
    /// <summary>
    /// True from creation or the last hide until the next rebuild. It makes the input get seeded
    /// from the current search and focused once per opening.
    /// </summary>
    private bool b_first = true;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }



    protected override void OnDestroyDo()
    {
        ActionSearchClose = null;
    }

    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
        b_first = true;
    }

    public override void HideChilds()
    {
        base.HideChilds();
    }

    private void OnGUI()
    {
        if (input_search == null)
        {
            return;
        }
        // Return while the field has focus confirms the typed search, the same as btn_search_ok.
        if (input_search.isFocused && Input.GetKeyDown(KeyCode.Return))
        {
            FunActionClickSearchOK();
        }
    }

    private string GetTempInput()
    {
        if (temp_inpit.ContainsKey(searchtype))
        {
            return temp_inpit[searchtype];
        }
        // Returns null when nothing has been stored for the current type.
        return null;
    }

    private void SetTempInput(string s)
    {
        if (temp_inpit.ContainsKey(searchtype))
        {
            temp_inpit[searchtype] = s;
        }
        else
        {
            temp_inpit.Add(searchtype, s);
        }
    }

    public void Show(AISearch.SearchType searchtype, List<string> ai_keys)
    {
        this.searchtype = searchtype;
        // Seeding happens only before the first rebuild since the last hide, so repeated Show
        // calls while open keep what the user typed.
        if (b_first)
        {
            SetTempInput(AISearch.SearchDataManage.Instance.GetCurrSearch(this.searchtype));
        }
        this.search_keys = AISearch.SearchDataManage.Instance.GetSearchData(this.searchtype);
        this.ai_keys = ai_keys;
        Show();
    }

    private void InitUI()
    {
        b_init_ok = false;

        InitUITop();
        InitUIItems();
        b_init_ok = true;
    }

    public void InitUIItems()
    {
        if (search_keys == null || search_keys.Count == 0)
        {
            event_clear.gameObject.SetActive(false);
        }
        else
        {
            event_clear.gameObject.SetActive(true);
            event_clear.Init(false);
        }
        content_his.InitUI(search_keys);
        content_ai.InitUI(ai_keys);
        // Rebuilds the layout at once, so rect_content's size reflects both lists without waiting
        // for the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);
    }

    private void InitUITop()
    {
        // Hides every top control first. The field is then shown, and InitUITopSearchResultEventUI
        // shows the controls that match its text.
        input_search.gameObject.SetActive(false);
        event_search.gameObject.SetActive(false);
        event_clear_search_input.gameObject.SetActive(false);
        btn_search_ok.gameObject.SetActive(false);
        input_search.gameObject.SetActive(true);
        if (b_first)
        {
            b_first = false;
            ActivateInputField();
        }
        input_search.text = GetTempInput();
        InitUITopSearchResultEventUI();
    }

    private void InitUITopSearchResultEventUI()
    {
        event_search.gameObject.SetActive(false);
        event_clear_search_input.gameObject.SetActive(false);
        btn_search_ok.gameObject.SetActive(false);
        // Empty input shows only the search control. Any text shows the clear-input control and
        // the confirm button instead.
        if (string.IsNullOrEmpty(input_search.text))
        {
            event_search.gameObject.SetActive(true);
        }
        else
        {
            event_clear_search_input.gameObject.SetActive(true);
            btn_search_ok.gameObject.SetActive(true);
        }
    }

    private void InitEvent()
    {
        content_his.ActionClickItem = FunActionClickItem;
        content_ai.ActionClickItem = FunActionClickItem;

        // Either list's event_xiala toggle rebuilds the whole view, so both lists and the content
        // layout are recomputed.
        content_his.ActionChangeXiaLa = FunActionChangeXiaLa;
        content_ai.ActionChangeXiaLa = FunActionChangeXiaLa;
        event_clear.OnClickIcon = FunClickClearSearchKeys;

        input_search.onValueChanged.AddListener(FunActionValueChangedSearch);
        event_search.OnClickIcon = FunActionClickSearch;
        event_clear_search_input.OnClickIcon = FunActionClickClearSearchInput;
        btn_search_ok.onClick.AddListener(FunActionClickSearchOK);
    }

    private void FunActionClickItem(string s)
    {
        // Picking a history or AI item records that string as the search for this type before
        // closing.
        AISearch.SearchDataManage.Instance.Add(searchtype, s);
        ActionSearchClose?.Invoke();
    }

    private void FunActionChangeXiaLa()
    {
        InitUI();
    }

    private void FunClickClearSearchKeys()
    {
        // Clears the stored history for this type and reloads it before the rebuild.
        AISearch.SearchDataManage.Instance.Clear(searchtype);
        search_keys = AISearch.SearchDataManage.Instance.GetSearchData(searchtype);
        InitUI();
    }

    private void FunActionValueChangedSearch(string s)
    {
        SetTempInput(s);
        InitUITopSearchResultEventUI();
    }

    private void FunActionClickSearch()
    {
        if (!b_init_ok)
        {
            return;
        }

        // Records null as the search for this type, then closes.
        AISearch.SearchDataManage.Instance.Add(searchtype, null);
        ActionSearchClose?.Invoke();
    }

    private void FunActionClickClearSearchInput()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Clears both the stored and the shown text, refocuses the field and switches back to the
        // search control.
        SetTempInput("");
        input_search.text = "";
        ActivateInputField();
        InitUITopSearchResultEventUI();
    }

    private void ActivateInputField()
    {
        // On touch devices, the field is not focused from code.
        if (App.Instance.isTouch)
        {
            return;
        }
        input_search.ActivateInputField();
    }

    private void FunActionClickSearchOK()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Records the field's current text as the search for this type, then closes.
        AISearch.SearchDataManage.Instance.Add(searchtype, input_search.text);
        ActionSearchClose?.Invoke();
    }
}
