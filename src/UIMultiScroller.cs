using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;

/// <summary>
/// 循环列表: shows DataCount items of a scroll rect with only as many item objects as fit in the
/// view, maxPerLine to a line (a row when scrolling vertically, a column when horizontally). The
/// owner binds data through ACT_Add(obj, index) whenever an object takes a new index.
/// </summary>
public class UIMultiScroller : MonoBehaviour
{
    public ScrollRect scrollRect;
    [Header("子项模板")] public GameObject itemPrefab;
    [Header("每行(列)个数")] public int maxPerLine = 1;
    [Header("间距")] public Vector2 spacing;

    /// <summary>
    /// 给子项赋值: the object and the data index it now shows.
    /// </summary>
    public Action<GameObject, int> ACT_Add;
    /// <summary>
    /// 子项被删除时: the object and the index it showed.
    /// </summary>
    public Action<GameObject, int> Act_Delete;

    /// <summary>
    /// The item objects now showing data.
    /// </summary>
    public List<UIMultiScrollIndex> _itemList = new List<UIMultiScrollIndex>();
    readonly Queue<UIMultiScrollIndex> _unUsedQueue = new Queue<UIMultiScrollIndex>();

    int _dataCount;
    bool _listening;

    public int DataCount => _dataCount;
    public RectTransform _content => scrollRect.content;
    public RectTransform scrollRectTransform => scrollRect.transform as RectTransform;

    bool IsHorizontal => scrollRect.horizontal && !scrollRect.vertical;

    Vector2 CellSize
    {
        get
        {
            Rect r = ((RectTransform)itemPrefab.transform).rect;
            return new Vector2(Mathf.Max(1f, r.width + spacing.x), Mathf.Max(1f, r.height + spacing.y));
        }
    }

    float CellLength => IsHorizontal ? CellSize.x : CellSize.y;

    int PerLine => Mathf.Max(1, maxPerLine);

    /// <summary>
    /// 初始化: drops the items shown before, goes back to the start and shows the first items of
    /// count.
    /// </summary>
    public void Init(int count)
    {
        if (!_listening)
        {
            _listening = true;
            scrollRect.onValueChanged.AddListener(_ => Refresh());
        }
        foreach (var item in _content.GetComponentsInChildren<UIMultiScrollIndex>(true))
        {
            if (item.gameObject != itemPrefab)
            {
                Destroy(item.gameObject);
            }
        }
        _itemList.Clear();
        _unUsedQueue.Clear();
        _dataCount = count;
        UpdateContentSize();
        if (IsHorizontal)
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
        else
        {
            scrollRect.verticalNormalizedPosition = 1;
        }
        Refresh();
    }

    /// <summary>
    /// One more item was inserted into the data at index: the shown items take their indices anew.
    /// </summary>
    public void AddItem(int index)
    {
        _dataCount++;
        UpdateContentSize();
        Rebind();
    }

    /// <summary>
    /// The data of this item was removed: the items after it move up one place. The item itself is
    /// not bound again here, so its owner still holds the data it showed.
    /// </summary>
    public void DelItem(UIMultiScrollIndex item)
    {
        if (item == null)
        {
            return;
        }
        Act_Delete?.Invoke(item.gameObject, item.Index);
        _itemList.Remove(item);
        _dataCount = Mathf.Max(0, _dataCount - 1);
        UpdateContentSize();
        Rebind();
        Recycle(item);
    }

    /// <summary>
    /// 清空: no data and no item objects.
    /// </summary>
    public void Clear()
    {
        foreach (var item in _itemList)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        foreach (var item in _unUsedQueue)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        _itemList.Clear();
        _unUsedQueue.Clear();
        _dataCount = 0;
        if (scrollRect != null && _content != null)
        {
            UpdateContentSize();
        }
    }

    /// <summary>
    /// Where the item of this index stands in the content, from its top left corner.
    /// </summary>
    public Vector2 GetPosition(int index)
    {
        Vector2 cell = CellSize;
        int line = index / PerLine;
        int inLine = index % PerLine;
        return IsHorizontal ? new Vector2(line * cell.x, -inLine * cell.y) : new Vector2(inLine * cell.x, -line * cell.y);
    }

    /// <summary>
    /// The first index in view, from the scroll position: 1 is the top (vertical) and 0 the left
    /// (horizontal) end.
    /// </summary>
    public int GetFirstIndex()
    {
        Rect view = ViewRect();
        Rect content = _content.rect;
        float offset = IsHorizontal
            ? scrollRect.horizontalNormalizedPosition * Mathf.Max(0, content.width - view.width)
            : (1 - scrollRect.verticalNormalizedPosition) * Mathf.Max(0, content.height - view.height);
        int line = Mathf.Max(0, Mathf.FloorToInt(offset / CellLength));
        return line * PerLine;
    }

    /// <summary>
    /// How many item objects the view needs: the lines that fit, and one more for the line
    /// scrolling in.
    /// </summary>
    public int GetShowCount()
    {
        Rect view = ViewRect();
        float length = IsHorizontal ? view.width : view.height;
        return (Mathf.CeilToInt(length / CellLength) + 1) * PerLine;
    }

    Rect ViewRect()
    {
        return scrollRect.viewport != null ? scrollRect.viewport.rect : scrollRectTransform.rect;
    }

    void UpdateContentSize()
    {
        int lines = (_dataCount + PerLine - 1) / PerLine;
        if (IsHorizontal)
        {
            _content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lines * CellSize.x);
        }
        else
        {
            _content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lines * CellSize.y);
        }
    }

    /// <summary>
    /// Every shown item takes its index again, for data that moved.
    /// </summary>
    void Rebind()
    {
        foreach (var item in _itemList)
        {
            Recycle(item);
        }
        _itemList.Clear();
        Refresh();
    }

    /// <summary>
    /// Items out of view go back to the queue; indices in view without an item get one.
    /// </summary>
    void Refresh()
    {
        int first = GetFirstIndex();
        int end = Mathf.Min(_dataCount, first + GetShowCount());
        for (int i = _itemList.Count - 1; i >= 0; i--)
        {
            var item = _itemList[i];
            if (item.Index < first || item.Index >= end)
            {
                Recycle(item);
                _itemList.RemoveAt(i);
            }
        }
        for (int index = first; index < end; index++)
        {
            if (_itemList.Exists(x => x.Index == index))
            {
                continue;
            }
            var item = _unUsedQueue.Count > 0 ? _unUsedQueue.Dequeue() : CreateItem();
            item.gameObject.SetActive(true);
            item.Index = index;
            _itemList.Add(item);
            ACT_Add?.Invoke(item.gameObject, index);
        }
    }

    void Recycle(UIMultiScrollIndex item)
    {
        item.gameObject.SetActive(false);
        _unUsedQueue.Enqueue(item);
    }

    UIMultiScrollIndex CreateItem()
    {
        GameObject obj = Instantiate(itemPrefab, _content);
        var rect = (RectTransform)obj.transform;
        rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0, 1);
        var item = AddIndex(obj);
        item.Scroller = this;
        return item;
    }

    protected virtual UIMultiScrollIndex AddIndex(GameObject obj)
    {
        return obj.GetMissingComponent<UIMultiScrollIndex>();
    }
}
