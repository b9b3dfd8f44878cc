/*
 * Shows a paged list of AI session history entries, reusing row objects under a parent transform.
 * The owner supplies the data through onQueryHistoryEvent: enabling the component, or calling Init
 * while it is active, requests page 1 and passes Refresh as the completion callback. Refresh hides
 * the existing rows and then reactivates or creates one row per item. It wires each row's click
 * and delete callbacks and hands page navigation to pageCtrl, which queries through the same
 * callback. A successful delete shrinks the row and reloads the current page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using BelraDor;
using Manager;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AIToolHistory : MonoBehaviour
{
    /// <summary>
    /// 新建任务
    /// </summary>
    public Action OnLoadCacheEvent;
    public Action<ResultAISessionItem> OnClickEvent;
    public Func<string, Task<bool>> OnDeleteEvent;
    /// <summary>
    /// Page size sent with every query, so each page holds at most 13 rows.
    /// </summary>
    int page_size = 13;

    /// <summary>
    /// Owner-supplied query taking a page number, a page size and a completion callback; every
    /// query in this class passes Refresh as that callback.
    /// </summary>
    public Action<int, int, Action<List<ResultAISessionItem>, ResultPage, bool>> onQueryHistoryEvent;

    [SerializeField]
    Button newTaskBtn;
    [SerializeField]
    UIMultiScroller multiScroller;
    [SerializeField]
    PageCtrl pageCtrl;
    [SerializeField]
    TextMeshProUGUI totalTxt;
    [SerializeField]
    GameObject listGo;
    [SerializeField]
    GameObject defalutGo;
    [SerializeField]
    UnityEngine.UI.Ex.ToggleGroupEx toggleGroupEx;
    [SerializeField]
    Transform itemParent;
    [SerializeField]
    Transform itemPrefab;

    private void OnEnable()
    {
        onQueryHistoryEvent?.Invoke(1, page_size, Refresh);
    }


    private void Start()
    {
        newTaskBtn.onClick.AddListener(() =>
        {
            OnLoadCacheEvent?.Invoke();
        });
    }

    /// <summary>
    /// Runs the first-page query right away only when the object is active; otherwise OnEnable runs
    /// it once the object becomes active.
    /// </summary>
    public void Init()
    {
        if (gameObject.activeInHierarchy)
        {
            OnEnable();
        }
    }

    /// <summary>
    /// A failed query leaves the current display untouched, since all work sits under the success
    /// check.
    /// </summary>
    async void Refresh(List<ResultAISessionItem> items, ResultPage resultPage, bool success)
    {
        if (success)
        {
            // An empty page beyond page 1, for example after deleting the only row on page 3,
            // requests page 2 instead and skips redrawing.
            if (items.Count == 0 && resultPage.page > 1)
            {
                onQueryHistoryEvent?.Invoke(resultPage.page - 1, page_size, Refresh);
                return;
            }

            listGo.gameObject.SetActive(items != null && items.Count > 0);
            defalutGo.gameObject.SetActive(!listGo.gameObject.activeSelf);
            totalTxt.text = string.Format("共 {0} 条", resultPage.total);

            // Every existing row is hidden first; reused rows become visible again through
            // AIToolHistoryItem.Init, and any extras stay hidden.
            for (int i = 0; i < itemParent.childCount; i++)
            {
                itemParent.GetChild(i).gameObject.SetActive(false);
            }

            var itemIndex = 0;
            foreach (var sessionItem in items)
            {
                // Reuses the child at the same index and only creates new rows past the end; with
                // 5 children and 13 items, indices 5 to 12 are instantiated.
                var temp = itemIndex < itemParent.childCount ? itemParent.GetChild(itemIndex) : Instantiate(itemPrefab, itemParent);

                var aiToolHistoryItem = temp.GetComponent<AIToolHistoryItem>();
                // The lambdas capture this iteration's sessionItem and temp, so each row reports
                // its own session.
                aiToolHistoryItem.ClickEvent = () =>
                {
                    OnClickEvent?.Invoke(sessionItem);
                };

                aiToolHistoryItem.DeleteEvent = async () =>
                {

                    // The row animates out and the same page reloads only when the delete task
                    // returns true; an emptied page then falls back through the check above.
                    if (await OnDeleteEvent(sessionItem.session_id))
                    {
                        temp.DOScaleY(0, 0.2f).OnComplete(() =>
                        {
                            onQueryHistoryEvent?.Invoke(resultPage.page, page_size, Refresh);
                        });
                    }

                };

                aiToolHistoryItem.Init(sessionItem);

                // Grows each row from zero to full scale over 0.2 seconds; the frame wait below
                // staggers the rows so they appear one after another.
                DOTween.To(() =>
                {
                    return Vector3.zero;
                }, (scale) =>
                {
                    temp.transform.localScale = scale;
                }, Vector3.one, 0.2f);
                await new WaitForEndOfFrame();
                itemIndex++;

            }
            // Allowing switch-off lets every toggle be cleared so no row starts selected; a row
            // turns this off again once it is chosen.
            toggleGroupEx.allowSwitchOff = true;
            toggleGroupEx.SetAllTogglesOff(true);
            pageCtrl.Init(resultPage.page, resultPage.pagecount, (i) =>
            {
                onQueryHistoryEvent?.Invoke(i, page_size, Refresh);
            });
        }
    }

}
