/*
 * Shows a search title bar whose results go to a callback set by Open. Ending an edit in the field
 * sends its text to the callback. The search button, or Open with an empty field, shows a search
 * sub-panel under subParent, seeded with the names of catalogues that are siblings of the first
 * selected group's catalogue. Closing that panel hands the current 3D search text to the callback
 * and copies it into the field.
 */
using CommFun;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;
using Config;
using System.Linq;
using DrawCAD;

public class SearchTitleCtrl : MonoBehaviour
{
    public Transform subParent;

    public InputField searchInput;

    public Button btnSearch;

    private System.Action<string> CallBack;

    private uisub.UISubMng uimng;

    private List<ModelGroupCtl> selects = new List<ModelGroupCtl>();

    public void Awake()
    {
        searchInput.onEndEdit.AddListener(OnSearch);
        btnSearch.onClick.AddListener(OnClickSearch);
        // Subscribed here and removed in OnDestroy; ClickEvt ignores its arguments and rereads the
        // selection from the model controller.
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += ClickEvt;
    }

    private uisub.UISubMng GetUISubMng()
    {
        if (uimng == null)
        {
            uimng = uisub.UISubMng.Create();
        }
        return uimng;
    }

    private void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        selects = ModelViewer.ActivateModelViewer.modelCtrl.GetSelectedModelGroups();
        // Re-shows the panel only while it is open, so its recommendations follow the new
        // selection.
        if (subParent.gameObject.activeSelf)
        {
            OnClickSearch();
        }
    }

    private void OnClickSearch()
    {
        // The sub-UI manager is created on first use and reused after that.
        GetUISubMng().Show<UIEditorRightSearch>(subParent, uisub.SubUIName.UIEditorRightSearch, (t) =>
        {
            if (t != null)
            {
                subParent.gameObject.SetActive(true);
                t.ActionSearchClose = () =>
                {
                    CallBack?.Invoke(AISearch.SearchDataManage.Instance.GetCurrSearch(AISearch.SearchType.FCL3D));
                    searchInput.text = AISearch.SearchDataManage.Instance.GetCurrSearch(AISearch.SearchType.FCL3D);
                    subParent.gameObject.SetActive(false);
                };
                t.Show(AISearch.SearchType.FCL3D, GetRecommend());
            }
        });
    }

    private List<string> GetRecommend()
    {
        List<string> names = new List<string>();

        // Returns an empty list when nothing is selected or the first group has no catalogue
        // parent; a name that repeats is added once.
        if (selects != null && selects.Count > 0 && selects[0] != null)
        {
            if (selects[0].component != null)
            {
                var p = selects[0].component.GetCatalogue()?.GetParentCatalogue();
                if (p != null)
                {
                    foreach (var c in p.GetChildren())
                    {
                        if (!names.Contains(c.GetName()))
                        {
                            names.Add(c.GetName());
                        }
                    }
                }
            }
        }
        return names;
    }

    private void CloseFun()
    {
        searchInput.text = "";
        // Firing onEndEdit with an empty string routes through OnSearch, so the callback receives
        // an empty search.
        searchInput.onEndEdit.Invoke("");
    }

    private void OnSearch(string arg0)
    {
        CallBack?.Invoke(arg0);
    }

    public void Open(List<ModelGroupCtl> _selects, System.Action<string> _CallBack)
    {
        selects = _selects;
        CallBack = _CallBack;
        gameObject.SetActive(true);
        // If the field already holds text, that search is re-run at once; otherwise the panel
        // opens.
        if (!string.IsNullOrEmpty(searchInput.text))
        {
            CallBack?.Invoke(searchInput.text);
        }
        else
        {
            OnClickSearch();
        }
    }

    public void Close()
    {
        subParent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (ModelViewer.ActivateModelViewer != null)
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
    }
}
