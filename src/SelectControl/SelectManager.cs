/*
 * Tracks a registry of items and an ordered selection of them, where the newest item is last.
 * AllowSelectionCount rules what Select may do: -1 means no limit, 0 selects nothing, 1 keeps a
 * single item, and larger values evict the oldest item when at the cap. Each change of selection
 * calls ChangeState on the item and can raise item and list events. The list versions of Select
 * and UnSelect switch off the per-item events and raise one list event instead. The list passed to
 * that list event is sometimes the live selectList and sometimes the caller's list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelectControl
{
    public class SelectManager<T> where T : ModelAttrModifier
    {
        /// <summary>
        /// -1 means no limit, 0 means nothing can be selected, 1 means single selection, and n &gt;
        /// 1 caps the count by evicting the oldest item.
        /// </summary>
        public int AllowSelectionCount = 1;
        public bool isGroup = true;
        public bool isSelectSameGroupID = true;
        public delegate void OnAddData(T removeData);
        public event OnAddData Evt_OnAddData;
        public delegate void OnRemoveData(T removeData);
        public event OnRemoveData Evt_OnRemoveData;
        public delegate void OnChangeSelected(T _selected, bool IsSelected);
        public event OnChangeSelected Evt_OnChangeSelected;
        public delegate void OnChangeSelecteds(List<T> _selecteds, bool IsSelected);
        public event OnChangeSelecteds Evt_OnChangeSelecteds;

        List<T> selectList = new List<T>();
        List<T> allDataList = new List<T>();
        public List<T> SelectList { get { return selectList; } }
        public List<T> AllDataList { get { return allDataList; } }

        /// <summary>
        /// Items already in the registry are ignored and raise no event.
        /// </summary>
        public void Add(T _element)
        {
            if (!allDataList.Contains(_element))
            {
                allDataList.Add(_element);
                if (Evt_OnAddData != null)
                {
                    Evt_OnAddData(_element);
                }
            }
        }

        /// <summary>
        /// 移除多个
        /// </summary>
        /// <param name="list"></param>
        public void Remove(List<T> list)
        {
            // Unselecting the whole batch first raises a single list event; each Remove then finds
            // its item no longer selected and skips the per-item unselect.
            UnSelect(list);
            for (int i = 0; i < list.Count; i++)
            {
                Remove(list[i]);
            }
        }

        /// <summary>
        /// 移除单个
        /// </summary>
        /// <param name="_element"></param>
        public void Remove(T _element)
        {
            if (allDataList.Contains(_element))
            {
                allDataList.Remove(_element);
                if (Evt_OnRemoveData != null)
                {
                    Evt_OnRemoveData(_element);
                }
            }
            // Applies even when the item was never registered, so a selected but unregistered item
            // is still unselected.
            if (selectList.Contains(_element))
            {
                UnSelect(_element);
            }
        }
        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // A copy is passed because unselecting removes from selectList; registry entries are
            // cleared without any remove events.
            UnSelect(new List<T>(selectList));
            allDataList.Clear();
            selectList.Clear();
        }

        /// <summary>
        /// 这个是最后选中的
        /// </summary>
        /// <returns></returns>
        public T LastSelected()
        {
            // The last entry is the most recent addition, since AddToSelectedList appends; an
            // empty selection returns default(T).
            if (SelectList.Count > 0)
            {
                return SelectList[SelectList.Count - 1];
            }
            return default(T);
        }

        /// <summary>
        /// allSelected true asks whether every item is selected, false whether any is; null or
        /// empty returns false in both modes. Example: with only a selected, the list {a,b} gives
        /// false for all and true for any.
        /// </summary>
        public bool IsSelected(List<T> _selecteds, bool allSelected = true)
        {
            if (_selecteds == null || _selecteds.Count == 0)
            {
                return false;
            }
            bool checkResult = allSelected;
            for (int i = 0; i < _selecteds.Count; i++)
            {
                if (!allSelected)
                {
                    if (IsSelected(_selecteds[i]))
                    {
                        return true;
                    }
                }
                else
                {
                    if (!IsSelected(_selecteds[i]))
                    {
                        return false;
                    }
                }
            }
            // Reaching the end means every check passed in the all-mode (true) or none matched in
            // the any-mode (false), which in both cases equals allSelected.
            return checkResult;
        }

        public bool IsSelected(T _selected)
        {
            return selectList.Contains(_selected);
        }

        /// <summary>
        /// 同时选中多个 OnChange只会执行一次
        /// </summary>
        /// <param name="_selecteds"></param>
        public void Select(List<T> _selecteds)
        {
            // The limit is applied once for the whole batch, then set to -1 so every item in the
            // list is added (nothing with 0), and restored afterwards. Per-item events are
            // suppressed, and one batch event fires even if nothing new was added.
            var ac = AllowSelectionCount;
            switch (AllowSelectionCount)
            {
                case -1:
                    break;
                case 0:
                    ClearSelected();
                    break;
                case 1:
                    ClearSelected();
                    break;
                default:
                    // Only one item is evicted before the batch runs, so with a cap of 3, the
                    // selection [a,b,c] and the batch [d,e], the result is [b,c,d,e].
                    if (selectList.Count == AllowSelectionCount && selectList.Count > 0)
                        UnSelect(SelectList[0]);
                    break;
            }
            AllowSelectionCount = -1;
            for (int i = 0; i < _selecteds.Count && ac != 0; i++)
            {
                Select(_selecteds[i], false);
            }
            AllowSelectionCount = ac;

            if (Evt_OnChangeSelecteds != null)
            {
                // The event carries the caller's list, not selectList.
                Evt_OnChangeSelecteds(_selecteds, true);
            }
        }

        /// <summary>
        /// 取消选中多个 OnChange只会执行一次
        /// </summary>
        /// <param name="_selecteds"></param>
        public void UnSelect(List<T> _selecteds, bool OnChangeInvoke = true)
        {
            bool isUnSelect = false;
            //逆序规避掉组件时未选中的组件
            for (int i = _selecteds.Count - 1; i >= 0; i--)
            {
                if (selectList.Contains(_selecteds[i]))
                {
                    // Per-item events are suppressed; the single list event fires only if at least
                    // one item was actually selected and OnChangeInvoke is true.
                    UnSelect(_selecteds[i], false);
                    isUnSelect = true;
                }
            }
            if (Evt_OnChangeSelecteds != null)
            {
                if (isUnSelect)
                    if (OnChangeInvoke)
                    {
                        Evt_OnChangeSelecteds(_selecteds, false);
                    }
            }
        }

        /// <summary>
        /// 选中单个 会触发事件
        /// </summary>
        /// <param name="_selected"></param>
        public void Select(T _selected, bool OnChangeInvoke = true)
        {
            switch (AllowSelectionCount)
            {
                case -1:
                    AddToSelectedList(_selected, OnChangeInvoke);
                    break;
                case 0://不能选中
                    // With a limit of 0 the current selection is cleared and the new item is not
                    // added.
                    ClearSelected();
                    break;
                case 1://只允许选中一个
                    ClearSelected();
                    AddToSelectedList(_selected, OnChangeInvoke);
                    break;
                default://允许选中多个
                    // Evicts only when at the cap and the item is new. Example: cap 2 with [a,b];
                    // selecting c unselects a, giving [b,c]. Selecting b again changes nothing.
                    if (selectList.Count == AllowSelectionCount && selectList.Count > 0 && !selectList.Contains(_selected))//超出限制
                        UnSelect(SelectList[0]);
                    AddToSelectedList(_selected, OnChangeInvoke);
                    break;
            }
        }

        /// <summary>
        ///  取消选中单个 会触发事件
        /// </summary>
        /// <param name="_selected"></param>
        public void UnSelect(T _selected, bool OnChangeInvoke = true)
        {
            // A null item returns without any effect or event.
            if (_selected == null)
            {
                return;
            }
            if (selectList.Contains(_selected))
            {
                selectList.Remove(_selected);
                _selected.ChangeState(false);
                if (OnChangeInvoke)
                {
                    if (Evt_OnChangeSelected != null)
                        Evt_OnChangeSelected(_selected, false);
                    // The list event receives the live selectList, already without the removed
                    // item.
                    if (Evt_OnChangeSelecteds != null)
                        Evt_OnChangeSelecteds(selectList, false);
                }
            }
        }

        void AddToSelectedList(T _selected, bool OnChangeInvoke = true)
        {
            if (!selectList.Contains(_selected))
            {
                // Duplicates are skipped, so re-selecting an item keeps its place in the order and
                // raises no event.
                selectList.Add(_selected);
                _selected.ChangeState(true);
                if (OnChangeInvoke)
                {
                    if (Evt_OnChangeSelected != null)
                        Evt_OnChangeSelected(_selected, true);
                    if (Evt_OnChangeSelecteds != null)
                        Evt_OnChangeSelecteds(selectList, true);
                }
            }
        }

        /// <summary>
        /// 反选
        /// </summary>
        public void InverseSelect()
        {
            // Builds the new selection from registered items that are not selected now, in
            // registry order. Every registered item gets ChangeState and a per-item event.
            // Selected items that are not in the registry fall out of the selection without a
            // ChangeState(false) call.
            int ac = AllowSelectionCount;
            AllowSelectionCount = -1;
            selectList = GetInverseList(allDataList, selectList);
            for (int i = 0; i < allDataList.Count; i++)
            {
                allDataList[i].ChangeState(selectList.Contains(allDataList[i]));
                if (Evt_OnChangeSelected != null)
                {
                    Evt_OnChangeSelected(allDataList[i], selectList.Contains(allDataList[i]));
                }
            }
            if (Evt_OnChangeSelecteds != null)
            {
                Evt_OnChangeSelecteds(selectList, true);
            }
            AllowSelectionCount = ac;
        }


        /// <summary>
        /// Keeps the order of _AllList and drops each item contained in _InversList.
        /// </summary>
        List<T> GetInverseList(List<T> _AllList, List<T> _InversList)
        {
            List<T> checkReult = new List<T>();
            for (int i = 0; i < _AllList.Count; i++)
            {
                if (!_InversList.Contains(_AllList[i]))
                {
                    checkReult.Add(_AllList[i]);
                }
            }
            return checkReult;
        }

        /// <summary>
        /// 取消全部选中
        /// </summary>
        public void ClearSelected(bool OnChangeInvoke = true)
        {
            // Passes a copy so that the removals inside UnSelect do not change the list being
            // iterated.
            UnSelect(new List<T>(selectList), OnChangeInvoke);
        }
    }
}
