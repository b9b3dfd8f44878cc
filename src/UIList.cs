/*
 * UIList is a base component that fills rect_list with clones of the template item and reuses
 * clones across calls. InitUIList hides and forgets the current entries. For each index it then
 * takes a pooled or new clone, copies the template's layout and lets the callback fill the clone.
 * It also records the clone, orders it among its siblings and finally rebuilds the layout. Clones
 * stay in creates, so a later call with fewer items leaves the extra clones inactive rather than
 * destroying them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIList : MonoBehaviour
{
    [SerializeField] protected RectTransform rect_list;
    [SerializeField] RectTransform item;

    /// <summary>
    /// Count of clones created so far; it is also the key given to the next clone.
    /// </summary>
    int num;
    protected List<RectTransform> list = new List<RectTransform>();
    Dictionary<int, RectTransform> creates = new Dictionary<int, RectTransform>();


    protected void Init(int num, Action<int, RectTransform> callback_singe)
    {
        InitUIList(num, callback_singe);
    }

    protected void InitUIList(int num, Action<int, RectTransform> callback_singe, int start_SiblingIndex = 0)
    {
        AddPools();
        for (int i = 0; i < num; i++)
        {
            RectTransform rect = GetItem(i);
            if (rect == null)
            {
                continue;
            }
            rect.offsetMax = item.offsetMax;
            rect.offsetMin = item.offsetMin;
            rect.anchoredPosition3D = item.anchoredPosition3D;
            rect.anchorMin = item.anchorMin;
            rect.anchorMax = item.anchorMax;
            rect.pivot = item.pivot;
            rect.sizeDelta = item.sizeDelta;
            if (callback_singe != null)
            {
                callback_singe(i, rect);
            }
            list.Add(rect);
            // start_SiblingIndex offsets the order so the items can follow other children of
            // rect_list.
            rect.transform.SetSiblingIndex(i + start_SiblingIndex);
        }
        // The rebuild makes sizes and positions current right after filling, instead of on the
        // next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_list);
    }

    /// <summary>
    /// Every listed item is deactivated and the list emptied, but each item stays in creates for
    /// reuse by GetItem.
    /// </summary>
    void AddPools()
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            list[i].gameObject.SetActive(false);
        }
        list.Clear();
    }

    RectTransform GetItem(int index)
    {
        if (creates.ContainsKey(index))
        {
            RectTransform r = creates[index];
            r.gameObject.SetActive(true);
            return r;
        }
        else
        {
            RectTransform rect = Instantiate(item.gameObject).GetComponent<RectTransform>();
            rect.transform.SetParent(rect_list);
            rect.transform.localScale = Vector3.one;
            rect.gameObject.SetActive(true);
            // New clones are keyed by the creation count, which matches index as long as indices
            // are requested in order from 0.
            creates.Add(num, rect);
            num++;
            return rect;
        }
    }
}
