/*
 * Builds the skybox choice list for one catalogue. Init(cata) moves every current item into a
 * hidden pool, then creates or reuses one UISkyTextureGroupItem per non-null local component of
 * that catalogue, with components 202724 and 203397 placed ahead of the rest, and finally rebuilds
 * layout from the mount point up through its parents. Item clicks forward the component to
 * ActionClick, and InitChoose marks the item with the matching id. The more button opens
 * CommonLibraryView for this catalogue, and its callback rebuilds the list and raises
 * ActionChoose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using BelraDor;
using UnityEngine.Events;

// 天空盒 列表，按钮+更多按钮 可显示更多
public class UISkyTextureGroup : MonoBehaviour
{
    public Action<BasicComponent> ActionClick;
    public Action ActionChoose;
    
    [SerializeField] private UISkyTextureGroupItem item_prefab;
    [SerializeField] private Transform rect;     // item挂点
    [SerializeField] private Button btn_more;    // 更多按钮
    /// <summary>
    /// items are the rows in use for the current build; pools are hidden rows kept for reuse. Both
    /// are created lazily in InitVariable.
    /// </summary>
    private List<UISkyTextureGroupItem> items;
    private List<UISkyTextureGroupItem> pools;
    private Config.Catalogue cata;

    void Awake()
    {
        btn_more.onClick.AddListener(this.OnClickBtnMore);
    }

    private void Ondes()
    {
        this.ActionClick = null;
        this.ActionChoose = null;
    }

    public void Init(Config.Catalogue cata)
    {
        this.cata = cata;
        this.Init();
    }

    /// <summary>
    /// Reuses the stored cata, so Init(cata) must have run first, or InitItems reads the id of a
    /// null catalogue.
    /// </summary>
    void Init()
    {
        this.InitVariable();
        this.InitItems();
    }

    private void InitVariable()
    {
        if (this.pools == null)
        {
            this.pools = new List<UISkyTextureGroupItem>();
        }

        if (this.items == null)
        {
            this.items = new List<UISkyTextureGroupItem>();
        }
        else
        {
            // Every current row goes back to the pool, hidden, before the list is cleared, so a
            // rebuild reuses rows instead of instantiating new ones.
            for (int i = 0; i < this.items.Count; i++)
            {
                if (this.items[i] != null)
                {
                    this.AddPool(this.items[i]);
                }
            }
            this.items.Clear();
        }
    }

    void InitItems()
    {
        List<BasicComponent> components = ConfigDataManger.Instance.GetLocalComponentForCID(cata.id);

        // Two passes over the same list: the first adds only the two listed ids, the second adds
        // the rest, each keeping the source order. For components with ids 5, 202724 and 7, items
        // ends up as 202724, 5, 7.
        for (int i = 0; i < components.Count; i++)
        {
            BasicComponent com = components[i];
            if (com != null)
            {
                if (com.id == 202724 || com.id == 203397)
                {
                    UISkyTextureGroupItem item = this.GetUISkyTextureGroupItem();
                    // Pooled rows come back hidden, so each one is switched on again here.
                    item.gameObject.SetActive(true);
                    item.Init(com);
                    item.ActionClick = this.OnClickItem;
                    this.items.Add(item);
                }
            }
        }

        for (int i = 0; i < components.Count; i++)
        {
            BasicComponent com = components[i];
            if (com != null)
            {
                if (com.id != 202724 && com.id != 203397)
                {
                    UISkyTextureGroupItem item = this.GetUISkyTextureGroupItem();
                    item.gameObject.SetActive(true);
                    item.Init(com);
                    item.ActionClick = this.OnClickItem;
                    this.items.Add(item);
                }
            }
        }

        // 刷新rect
        RefreshRect(this.rect);
    }

    // 从挂点开始逐级向上刷新父节点的布局
    private void RefreshRect(Transform t)
    {
        if (t == null)
            return;
        // Rebuilds this node, then its parent, and so on up, so each ancestor measures its
        // children after their sizes are updated.
        LayoutRebuilder.ForceRebuildLayoutImmediate(t.GetComponent<RectTransform>());
        if (t.parent != null)
        {
            RefreshRect(t.parent);
        }
    }

    // 设置选中状态
    public void InitChoose(long id)
    {
        if (this.items == null)
            return;

        for (int i = 0; i < this.items.Count; i++)
        {
            if (this.items[i] != null)
            {
                this.items[i].SetChoose(id);
            }
        }
    }

    void OnClickBtnMore()
    {
        UIMgr.Instance.Open("CommonLibraryView", false, delegate (GameObject obj){
            // The catalogue is wrapped in a one-element list, and the callback given here rebuilds
            // the rows from local components before ActionChoose is raised.
            obj.GetComponent<CommonLibraryView>().Init(new List<Config.Catalogue>() { cata }, null, null, null, () =>
            {
                this.Init();
                ActionChoose?.Invoke();
            }, false, null);
        });
    }

    private void OnClickItem(BasicComponent com)
    {
        this.ActionClick?.Invoke(com);
    }

    // 隐藏对象进入pools池
    private void AddPool(UISkyTextureGroupItem item)
    {
        if (item == null)
            return;
        item.gameObject.SetActive(false);
        this.pools.Add(item);
    }

    // 获取对象
    private UISkyTextureGroupItem GetUISkyTextureGroupItem()
    {
        // An empty pool instantiates a new row under rect; otherwise the first pooled row is taken
        // out of the pool and returned still hidden.
        if (this.pools.Count == 0)
        {
            return UISkyTextureGroupItem.Instantiate<UISkyTextureGroupItem>(this.item_prefab, rect);
        }
        else
        {
            UISkyTextureGroupItem item = this.pools[0];
            this.pools.RemoveAt(0);
            return item;
        }
    }
}
