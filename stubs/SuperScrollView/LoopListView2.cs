// Stand-in for SuperScrollView: a looping list that shows three items from a first index, built by the caller's item callback; no scrolling is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuperScrollView
{
    public partial class LoopListViewItem2 : MonoBehaviour
    {
        public bool IsInitHandlerCalled;
        internal string prefabName;
    }

    public partial class LoopListView2 : MonoBehaviour
    {
        const int ShownCount = 3;

        public Action<LoopListView2, LoopListViewItem2> mOnSnapItemFinished;
        public Action<LoopListView2, LoopListViewItem2> mOnSnapNearestChanged;

        readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        readonly List<LoopListViewItem2> pool = new List<LoopListViewItem2>();
        Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
        int itemTotalCount;
        bool snapPending;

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
