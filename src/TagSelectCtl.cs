/*
 * A tag selection panel built from tag groups. SetCurrTags keeps currTags free of duplicates and
 * forwards each single change to SingleSelectCallBack. Affirm sends the whole list and hides the
 * panel, and Reset sends an empty list. Init grows the panel vertically from zero, while Refresh
 * rebuilds without animation or callbacks.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class TagSelectCtl : MonoBehaviour
{
    public Button btnClose;
    public RectTransform rectSelectArea;
    public Button btnReset;
    public Button btnAffirm;
    public Action<List<string>> CallBack;
    public Action<bool, string> SingleSelectCallBack;


    public TagGroupItem tagSelectGroupItem;


    private List<ComTagGroup> currComTagGroups = new List<ComTagGroup>();
    public List<string> currTags = new List<string>();
    private List<TagGroupItem> tagsGroups = new List<TagGroupItem>();

    public void Start()
    {
        tagSelectGroupItem.gameObject.SetActive(false);
        btnReset.onClick.AddListener(OnReset);
        btnAffirm.onClick.AddListener(OnAffirm);
        if (btnClose != null)
        {
            btnClose.onClick.AddListener(Close);
        }
    }

    private void OnAffirm()
    {
        CallBack?.Invoke(currTags);
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnReset()
    {
        // A new list is used rather than clearing the old one, so a list the caller passed earlier
        // is left unchanged.
        currTags = new List<string>();
        InitList();
        CallBack?.Invoke(currTags);
    }

    public void Refresh(List<ComTagGroup> comTagGroup, List<string> _currTags)
    {
        if (_currTags == null)
        {
            currTags = new List<string>();
        }
        else
        {
            // The caller's list is kept as is, so SetCurrTags edits that same list.
            currTags = _currTags;
        }

        currComTagGroups = comTagGroup;
        InitList();
    }

    public void Init(List<ComTagGroup> comTagGroup, List<string> _currTags, Action<List<string>> _CallBack,
        Action<bool, string> _SingleSelectCallBack = null)
    {
        if (rectSelectArea != null)
        {
            rectSelectArea.localScale = new Vector3(1, 0, 1);
            // DOTween scales the area from a y of 0 to 1 over 0.2 seconds.
            rectSelectArea.DOScaleY(1, 0.2f);
        }

        if (_currTags == null)
        {
            currTags = new List<string>();
        }
        else
        {
            currTags = _currTags;
        }

        SingleSelectCallBack = _SingleSelectCallBack;
        CallBack = _CallBack;
        currComTagGroups = comTagGroup;
        gameObject.SetActive(true);
        InitList();
    }

    void InitList()
    {
        UITools.DestroyList(ref tagsGroups);
        foreach (var t in currComTagGroups)
        {
            GameObject
                tagSelectTemp = Instantiate(tagSelectGroupItem.gameObject, tagSelectGroupItem.transform.parent);
            var tagItem = tagSelectTemp.GetComponent<TagGroupItem>();
            tagSelectTemp.gameObject.SetActive(true);
            // Each group reports through SetCurrTags and starts from the shared currTags.
            tagItem.Init(t, SetCurrTags, currTags);
            tagsGroups.Add(tagItem);
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(tagSelectGroupItem.transform.parent as RectTransform);
    }

    void SetCurrTags(bool select, string tag)
    {
        if (select)
        {
            // Adding a tag that is already present, or removing one that is absent, leaves the
            // list unchanged, but the single callback still fires.
            if (!currTags.Contains(tag))
            {
                currTags.Add(tag);
            }
        }
        else
        {
            if (currTags.Contains(tag))
            {
                currTags.Remove(tag);
            }
        }

        SingleSelectCallBack?.Invoke(select, tag);
    }
}
