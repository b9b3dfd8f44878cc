/*
 * Lists a model group's hideable components as rows cloned from a template. Each row has a name
 * toggle that opens or closes a component editor and a show toggle that sets the component's
 * visibility. Open stores the target and callback, shows the window and builds the rows. Close
 * closes the editor, destroys the rows, reports through the callback whether anything changed, and
 * then resets. isAmend is the flag shared by the show toggles and the editor callback.
 */
using DG.Tweening;
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StructureEditWindow : MonoBehaviour
{
    public ScrollRect scrollRect;
    public RectTransform rectTemp;
    public Button btnClose;
    /// <summary>
    /// Set true by any show toggle change or editor callback since the last Open, and cleared again
    /// after Close reports it.
    /// </summary>
    public bool isAmend;
    ModelGroupCtl mgcTarget;
    public ToggleGroup showGroup;
    public ComponentEditWindows editWindows;
    public Action<bool> callBack;
    RectTransform _thisRect;
    RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = transform as RectTransform;
            }
            return _thisRect;
        }
    }
    private void Start()
    {
        // The template stays hidden so only its clones appear as rows.
        rectTemp.gameObject.SetActive(false);
        btnClose.onClick.AddListener(Close);
    }
    public void Close()
    {
        editWindows?.Close();
        gameObject.SetActive(false);
        ZalreRen.UITools.DestroyList(ref rectLists);
        // The callback is invoked before the flag is reset, so it receives this session's value.
        // It is then cleared so a repeated Close does not call it again.
        callBack?.Invoke(isAmend);
        isAmend = false;
        callBack = null;
    }
    public void Open(ModelGroupCtl mgc, Action<bool> _callBack = null)
    {
        // A null group leaves the window and its state untouched.
        if (mgc == null)
        {
            return;
        }
        rectTemp.gameObject.SetActive(false);
        callBack = _callBack;
        isAmend = false;
        mgcTarget = mgc;
        gameObject.SetActive(true);
        editWindows?.Close();
        if (mgc.canHideComponents.Count > 0)
        {
            InitList(mgc.canHideComponents);
        }
    }
    List<RectTransform> rectLists = new List<RectTransform>();
    void InitList(List<ComponentBase> list)
    {
        // Rows from a previous Open are destroyed first so repeated opens do not duplicate them.
        ZalreRen.UITools.DestroyList(ref rectLists);
        foreach (var item in list)
        {
            if (item == null)
            {
                continue;
            }
            var grid = Instantiate(rectTemp, rectTemp.parent);
            var togName = grid.Find("Name").GetComponent<Toggle>();
            togName.interactable = item.canEdit;
            togName.onValueChanged.AddListener((bool isOK) =>
            {
                if (isOK)
                {
                    // The editor's completion callback marks the window as amended.
                    editWindows?.Open(item, () => { isAmend = true; });
                }
                else
                {
                    editWindows?.Close();
                }
            });
            // The row's name and label use the first entry that GetListForStrSpace returns for the
            // item name split on '_'.
            var nameTemp = CommFun
                .CommFuns.GetListForStrSpace(item.name, new char[] { '_' })[0];
            grid.name = nameTemp;
            togName.transform.Find("Label").GetComponent<Text>().text = nameTemp;
            var togShow = grid.Find("Show").GetComponent<Toggle>();
            togShow.isOn = item.gameObject.activeSelf;
            // When the group hides components mutually, all show toggles share one ToggleGroup, so
            // Unity keeps at most one of them on.
            if (mgcTarget.IsHideMutual&&showGroup != null)
            {
                togShow.group = showGroup;
            }
            togShow.onValueChanged.AddListener((bool isOn) =>
            {
                item.SetShow(isOn); isAmend = true;
            });
            rectLists.Add(grid);
            grid.gameObject.SetActive(true);
        }
        if (scrollRect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
            // Height is the content height plus 70, capped at 660, and the width is kept. Content
            // of 400 gives 470; content of 700 gives 660.
            thisRect.sizeDelta = new Vector2(thisRect.rect.width, Mathf.Min(scrollRect.content.rect.height + 70, 660));
        }
    }
}
