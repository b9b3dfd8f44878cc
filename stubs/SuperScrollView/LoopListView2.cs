// Stand-in for SuperScrollView: a looping list that shows three items from a first index, built by the caller's item callback; a drag scrolls it an item's height at a time and its release snaps to the item nearest the centre; no scrolling is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SuperScrollView
{
    public partial class LoopListViewItem2 : MonoBehaviour
    {
        public bool IsInitHandlerCalled;
        internal string prefabName;
    }

    public partial class LoopListView2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        const int ShownCount = 3;

        public Action<LoopListView2, LoopListViewItem2> mOnSnapItemFinished;
        public Action<LoopListView2, LoopListViewItem2> mOnSnapNearestChanged;

        readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        readonly List<LoopListViewItem2> pool = new List<LoopListViewItem2>();
        Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
        int itemTotalCount;
        int firstIndex;
        bool snapPending;
        // The pointer's last position in a drag, and how far the shown items are dragged up past the first one.
        Vector2 dragAt;
        float dragged;

        public int ShownItemCount => shown.Count;

        /// <summary>A count of -1 makes the list endless, so any index may be asked for.</summary>
        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            this.itemTotalCount = itemTotalCount;
            this.onGetItemByIndex = onGetItemByIndex;
            RefreshAllShownItemWithFirstIndex(0);
        }

        /// <summary>Hands out an item made from the child template of that name, reusing a hidden one.</summary>
        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            LoopListViewItem2 item = pool.Find(i => i.prefabName == itemPrefabName);
            if (item != null)
            {
                pool.Remove(item);
            }
            else
            {
                Transform template = transform.Find(itemPrefabName);
                GameObject go = template != null ? Instantiate(template.gameObject, transform) : new GameObject(itemPrefabName);
                if (template == null) go.transform.SetParent(transform, false);
                item = go.GetComponent<LoopListViewItem2>() ?? go.AddComponent<LoopListViewItem2>();
                item.prefabName = itemPrefabName;
            }
            item.gameObject.SetActive(true);
            return item;
        }

        /// <summary>Shows the items from itemIndex on; the middle one is then snapped to.</summary>
        public void MovePanelToItemIndex(int itemIndex, float offset)
        {
            RefreshAllShownItemWithFirstIndex(itemIndex);
            snapPending = true;
        }

        public void RefreshAllShownItemWithFirstIndex(int firstItemIndex)
        {
            foreach (LoopListViewItem2 old in shown)
            {
                old.gameObject.SetActive(false);
                pool.Add(old);
            }
            shown.Clear();
            firstIndex = firstItemIndex;
            for (int i = 0; i < ShownCount; i++)
            {
                int index = firstItemIndex + i;
                if (itemTotalCount >= 0 && (index < 0 || index >= itemTotalCount)) continue;
                LoopListViewItem2 item = onGetItemByIndex(this, index);
                if (item == null) continue;
                shown.Add(item);
            }
        }

        public LoopListViewItem2 GetShownItemByIndex(int index)
        {
            return index >= 0 && index < shown.Count ? shown[index] : null;
        }

        public int GetIndexInShownItemList(LoopListViewItem2 item)
        {
            return shown.IndexOf(item);
        }

        float ItemHeight => ((RectTransform)shown[0].transform).rect.height;

        public void OnBeginDrag(PointerEventData eventData)
        {
            dragAt = eventData.position;
            snapPending = false;
        }

        // Dragging up brings the next items in: each item's height dragged moves the first shown index on by one.
        public void OnDrag(PointerEventData eventData)
        {
            dragged += eventData.position.y - dragAt.y;
            dragAt = eventData.position;
            int passed = Mathf.FloorToInt(dragged / ItemHeight);
            dragged -= passed * ItemHeight;
            if (passed != 0) RefreshAllShownItemWithFirstIndex(firstIndex + passed);
        }

        // Released, the list snaps to the item nearest its centre: the middle one, or the next past half its height.
        public void OnEndDrag(PointerEventData eventData)
        {
            OnDrag(eventData);
            if (dragged > ItemHeight / 2) RefreshAllShownItemWithFirstIndex(firstIndex + 1);
            dragged = 0;
            snapPending = true;
        }

        void Update()
        {
            if (!snapPending || shown.Count == 0) return;
            snapPending = false;
            LoopListViewItem2 nearest = shown[shown.Count / 2];
            mOnSnapNearestChanged?.Invoke(this, nearest);
            mOnSnapItemFinished?.Invoke(this, nearest);
        }
    }
}
