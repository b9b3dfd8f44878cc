/*
 * Shows one tag group: its title plus one TagSelectItem clone per tag. A clone starts checked when
 * currTags contains its title, and each toggle change is forwarded to CallBack as the selected
 * flag and the tag title.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class TagGroupItem : MonoBehaviour
{
    public Text tagGroupName;

    private ComTagGroup currComTagGroup;
    public TagSelectItem selectItem;
    public List<TagSelectItem> tagSelects;
    private Action<bool, string> CallBack;

    public void Start()
    {
        selectItem.gameObject.SetActive(false);
    }


    public void Init(ComTagGroup _currComTagGroup, Action<bool, string> _CallBack, List<string> currTags)
    {
        CallBack = _CallBack;
        currComTagGroup = _currComTagGroup;
        tagGroupName.text = currComTagGroup.group_title;
        InitList(currTags);
    }

    void InitList(List<string> currTags)
    {
        // Earlier clones are destroyed first, so calling Init again does not stack rows.
        UITools.DestroyList(ref tagSelects);
        foreach (var t in currComTagGroup.tag)
        {
            GameObject tagSelectTemp =
                Instantiate(selectItem.gameObject, selectItem.transform.parent);
            var tagItem = tagSelectTemp.GetComponent<TagSelectItem>();
            tagSelectTemp.gameObject.SetActive(true);
            tagItem.Init(t, currTags.Contains(t.title), isSelect =>
            {
                CallBack?.Invoke(isSelect, tagItem.currTag.title);
            });
            tagSelects.Add(tagItem);
        }


        // Rebuilding immediately sizes the parent to fit the new clones within the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(selectItem.transform.parent as RectTransform


        );
    }
}
