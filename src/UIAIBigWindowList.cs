/*
 * Fills a scrolling list with one UIAIBigWindowItem per key in keys_order, in that order. Each row
 * gets its key, its thumbnail from dic_texs (null if absent) and the current selection. Row clicks
 * are relayed out through ActionChoosed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAIBigWindowList : UIList
{
    private Dictionary<object, Texture2D> dic_texs;
    private List<object> keys_order;
    public System.Action<object> ActionChoosed;
    private object choose;
    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        // Drops the subscriber so the destroyed list no longer holds the owner's handler.
        ActionChoosed = null;
    }
    public void Init(Dictionary<object, Texture2D> dic_texs, List<object> keys_order, object choose)
    {
        this.dic_texs = dic_texs;
        this.keys_order = keys_order;
        this.choose = choose;
        InitUI();
    }
    void InitUI()
    {
        InitUIList();
    }
    void InitUIList()
    {
        if (keys_order != null && keys_order.Count > 0)
        {
            InitUIList(keys_order.Count, (index, ui) =>
            {
                if (ui != null)
                {
                    var ix = ui.GetComponent<UIAIBigWindowItem>();
                    if (ix != null)
                    {
                        // Rows report clicks to this list, which forwards them, so the owner
                        // subscribes once rather than per row.
                        ix.ActionClick = ActionClick;
                        var t = keys_order[index];
                        Texture2D texture2D = null;
                        if (dic_texs != null && dic_texs.ContainsKey(t))
                        {
                            texture2D = dic_texs[t];
                        }
                      
                        ix.Init(t, texture2D, choose);
                    }
                }
            }, 1);
        }
        else
        {
            // A null or empty key list still calls the base with a count of zero, which clears the
            // rows.
            InitUIList(0, null, 0);

        }
    }
    void InitEvent()
    {

    }
    void ActionClick(object t)
    {
        ActionChoosed?.Invoke(t);
    }


}
