/*
 * Shows a scrolling list of components and forwards click and drag events from each list item to
 * callbacks supplied by the caller. Init stores the three callbacks, shows the object and rebuilds
 * its layout, then hands a non-empty list to InitComponentList. InitComponentList keeps its own
 * list of the components and registers a row builder on the scroller, which initialises each
 * ComponentItem with wrappers around the stored callbacks. The wrappers read the callback fields
 * when they fire, so callbacks replaced by a later Init also apply to rows already built.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DownComponentListView : MonoBehaviour
{
    /// <summary>
    /// (构件,真实高度)
    /// </summary>
    public Action<BasicComponent, ModelClass.ClassifyType, Vector3?> ActClick_Call;

    /// <summary>
    /// (构件,开始拖拽点位,生成的icon的屏幕开始拖拽的坐标)
    /// </summary>
    public Action<BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActEndDrag_Call;

    /// <summary>
    /// (构件,开始拖拽点位,生成的icon的屏幕开始拖拽的坐标)
    /// </summary>
    public Action<BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActOnDrag_Call;

    /// <summary>
    /// 当前展现的构件列表
    /// </summary>
    List<BasicComponent> currentShowComs;

    /// <summary>
    /// Whether the shown items were built with drag handlers.
    /// </summary>
    bool currentShowDrag;

    public RectTransform thisRect => transform as RectTransform;

    public UIScroller uiScroller;

    public void Close()
    {
        gameObject.SetActive(false);
    }
    List<BasicComponent> currentComs = new List<BasicComponent>();

    public void Init(List<BasicComponent> _compontents = null, Action<BasicComponent, ModelClass.ClassifyType, Vector3?> _Act_Call = null, Action<BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> _ActEndDrag_Call = null, Action<BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> _ActOnDrag_Call = null)
    {
        if (_compontents == null)
        {
            _compontents = new List<BasicComponent>();
        }
        gameObject.SetActive(true);
        //重塑矩阵
        LayoutRebuilder.ForceRebuildLayoutImmediate(thisRect);
        ActClick_Call = _Act_Call;
        ActEndDrag_Call = _ActEndDrag_Call;
        ActOnDrag_Call = _ActOnDrag_Call;
        // The callbacks are replaced before this check, so an empty or null list swaps the
        // callbacks but leaves the rows already shown untouched.
        if (_compontents.Count == 0)
        {
            return;
        }
        currentComs = _compontents;

        // Sorting is turned off here, so the rows keep the caller's order.
        InitComponentList(currentComs, false);
    }

    /// <summary>
    /// 是否是同一批构件
    /// </summary>
    /// <param name="bcs"></param>
    /// <param name="_bcs"></param>
    /// <returns></returns>
    bool JudgeSameCom(List<BasicComponent> bcs, List<BasicComponent> _bcs)
    {
        // Two empty lists also count as different, so an empty batch never matches.
        if (bcs == null || _bcs == null)
        {
            return false;
        }
        if (bcs.Count != _bcs.Count || bcs.Count == 0 || _bcs.Count == 0)
        {
            return false;
        }

        // Ids are compared position by position, so the same components in a different order do
        // not match; for example, ids [1,2] against [2,1] fail at index 0.
        for (int a = 0; a < bcs.Count; a++)
        {
            if (_bcs[a] == null || bcs[a] == null)
            {
                return false;
            }
            if (_bcs[a].id != bcs[a].id)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// useSort defaults to true, but Init passes false.
    /// </summary>
    void InitComponentList(List<BasicComponent> list, bool useSort = true)
    {
        if (list == null || list.Count == 0)
        {
            return;
        }

        if (useSort)
        {
            // SortList takes the parameter by ref, so a replaced list reaches only this local and
            // never the caller's variable.
            ConfigDataManger.Instance.SortList(ref list);
        }

        // An identical batch with the same drag mode returns early so the scroller is not rebuilt
        // and its position is kept.
        bool hasDrag = ActEndDrag_Call != null || ActOnDrag_Call != null;
        if (currentShowComs != null && JudgeSameCom(currentShowComs, list) && currentShowDrag == hasDrag)
        {
            return;
        }
        currentShowDrag = hasDrag;

        // The rows index into this stored list, not the list passed in, so they stay tied to the
        // batch last shown.
        currentShowComs = CommFun.CommFuns.DeepCopyJson(list);
        // The handler uses num as an index into currentShowComs, so every index the scroller hands
        // out must be below the count given to uiScroller.Init.
        uiScroller.ACT_Add = (obj, num) =>
        {
            BasicComponent basicComponent = currentShowComs[num];
            ComponentItem item = obj.GetComponent<ComponentItem>();
            // The drag check is repeated each time a row is built and reads the current fields, so
            // a row built after a later Init follows that call's callbacks.
            if (ActEndDrag_Call != null || ActOnDrag_Call != null)
            {
                item.Init(basicComponent, uiScroller.scrollRect, (bc, ct, v3) =>
                {
                    ActClick_Call?.Invoke(bc, ct, v3);
                    Operation.OperationDataManage.Instance.AddUseComponent(bc.id);
                }, (bc, ct, v2, v3) =>
                {
                    ActEndDrag_Call?.Invoke(bc, ct, v2, v3);
                    // Only a click or a finished drag passes the id to AddUseComponent; the
                    // on-drag wrapper forwards the event and records nothing.
                    Operation.OperationDataManage.Instance.AddUseComponent(bc.id);
                }, (bc, ct, v2, v3) =>
                {
                    ActOnDrag_Call?.Invoke(bc, ct, v2, v3);
                });
            }
            else
            {
                item.Init(basicComponent, uiScroller.scrollRect, (bc, ct, v3) =>
                {
                    ActClick_Call?.Invoke(bc, ct, v3);
                    Operation.OperationDataManage.Instance.AddUseComponent(bc.id);
                });
            }
        };
        // The row count comes from the stored list, matching the indexes used by ACT_Add.
        uiScroller.Init(currentShowComs.Count);

    }
}
