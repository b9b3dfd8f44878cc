/*
 * Shows the chosen tags as chips and opens or closes a TagSelectCtl with the catalogue's tag
 * groups. Chips are unique by label, and empty labels are rejected. Toggles in the panel add or
 * remove chips, and deleting a chip removes it and refreshes the panel with the remaining labels.
 */
using System;
using System.Collections.Generic;
using Config;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class TagShowCtl : MonoBehaviour
{
    public Button btnSearchTag;
    public TagItem tagItem;
    public TagSelectCtl tagSelectCtl;
    private Catalogue currCatalogue;
    public List<TagItem> tagItems = new List<TagItem>();

    void Start()
    {
        tagItem.gameObject.SetActive(false);
        tagSelectCtl.gameObject.SetActive(false);
        btnSearchTag.onClick.AddListener((() =>
        {
            // The button toggles the panel. While the panel is open, clicking only closes it.
            if (tagSelectCtl.gameObject.activeInHierarchy)
            {
                tagSelectCtl.Close();
            }
            else
            {
                // The list callback rebuilds the chips from the reported tags; single toggles
                // update them one at a time.
                tagSelectCtl.Init(currCatalogue.GetTagGroups(), GetTagsForTagItems(tagItems), (List<string> tags) =>
                {
                    InitTagItems(tags);
                }, (bool select, string tag)=>
                {
                    if (select)
                    {
                        AddTagItem(tag);
                    }
                    else
                    {
                        DeleteTagItem(tag);
                    }
                });
            }
        }));
    }


    public void Init(List<String> tags , Catalogue _currCatalogue)
    {
        currCatalogue = _currCatalogue;
        InitTagItems(tags);
    }

    void InitTagItems(List<string> labels)
    {
        UITools.DestroyList(ref tagItems);
        if (labels != null)
        {
            foreach (var item in labels)
            {
                AddTagItem(item);
            }
        }
    }

    public void AddTagItem(string label)
    {
        // HaveTagItem returns true for null or empty labels, so those labels never become chips.
        if (HaveTagItem(label))
        {
            return;
        }
        TagItem tag = Instantiate(tagItem.gameObject, tagItem.transform.parent).GetComponent<TagItem>();
        tag.gameObject.SetActive(true);
        tagItems.Add(tag);
        
        tag.Init(label, (tagLabel)=>
        {
            DeleteTagItem(tagLabel);
            // After a deletion the panel is rebuilt, so its toggles match the remaining chips.
            tagSelectCtl.Refresh(currCatalogue.GetTagGroups() ,GetTagsForTagItems(tagItems) );
        });
        
    }

    public void DeleteTagItem(string tag)
    {
        TagItem tagItemTemp = null;
        // Only the last chip with that label is removed.
        for (int i = tagItems.Count - 1; i >= 0; i--)
        {
            if (tagItems[i].label == tag)
            {
                tagItemTemp = tagItems[i];
                break;
            }
        }

        if (tagItemTemp != null)
        {
            tagItems.Remove(tagItemTemp);
            Destroy(tagItemTemp.gameObject);
        }
    }

    bool HaveTagItem(string label)
    {
        if (string.IsNullOrEmpty(label))
        {
            return true;
        }
        foreach (var item in tagItems)
        {
            if (label == item.label)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Returns the distinct chip labels in chip order.
    /// </summary>
    public List<string> GetTags()
    {
        var list = new List<string>();
        foreach (var item in tagItems)
        {
            if (!list.Contains(item.label))
            {
                list.Add(item.label);
            }
        }
        return list;
    }

    /// <summary>
    /// The same as GetTags, but for the given list. A null list yields an empty list.
    /// </summary>
    List<string> GetTagsForTagItems(List<TagItem> _tagItems)
    {
        var list = new List<string>();

        if (_tagItems == null)
        {
            return list;
        }
        
        foreach (var item in _tagItems)
        {
            if (!list.Contains(item.label))
            {
                list.Add(item.label);
            }
        }

        return list;
    }
}
