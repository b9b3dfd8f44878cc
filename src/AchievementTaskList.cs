/*
 * Shows one task category: its name, completed and total counts, a progress bar, an award button
 * and one row per task. Open needs a non-null category. It stores the category, guide list and
 * start callback, fills the header through RefreshCategories and then requests the category's
 * tasks. The reply is filtered against the guide list and handed to Init, which rebuilds the rows
 * from a hidden template. GetAwards posts the same category to claim its award and then asks
 * GuideManager to reload the categories.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementTaskList : MonoBehaviour
{
    public Button btnGetAwards;
    public Text nameText;

    public Text allTaskText;
    public Text completeTaskText;
    public Text coinText;
    public Scrollbar scrollbar;

    /// <summary>
    /// Category currently shown; Open sets it, and it is the request body for both the task-list
    /// request and the award claim.
    /// </summary>
    private TaskCategories taskCategories;
    /// <summary>
    /// Tasks from the last successful list request that have a matching guide entry; Init sorts
    /// this list in place.
    /// </summary>
    private List<TaskInfo> taskInfos = new List<TaskInfo>();
    private List<GuideList> guideList;
    private List<GuideTaskItem> guideTaskItems = new List<GuideTaskItem>();

    /// <summary>
    /// Hidden template; Init clones it under the template's own parent, one clone per task.
    /// </summary>
    public GuideTaskItem guideTaskTemp;

    private Action<GuideList> StartCallBack;
    private void Awake()
    {
        btnGetAwards.onClick.AddListener(GetAwards);
    }

    /// <summary>
    /// On success it shows the returned amount in the diamond popup and disables the button so the
    /// claim can't be pressed again. It then asks GuideManager to request the categories again.
    /// </summary>
    private void GetAwards()
    {
        APIRequest.Instance.APIRequestForJson<TaskCategories, TaskCategoryAward>(APIConfig.GetFullURL("Task/CollectTaskCategoryAward"),
            taskCategories,
            (isOK, data) =>
            {
                if (isOK)
                {
                    PopupWindowManage.Instance.GainDiamondView(data.amount);
                    btnGetAwards.interactable = false;
                    ZalreRen.SingletonMono<GuideManager>.Instance.ReqTaskCategories();
                }
            });
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void Open(TaskCategories _taskCategories, List<GuideList> _guideList, Action<GuideList> _startCallBack)
    {
        if(_taskCategories == null)
        {
            Debug.LogError("_taskCategories is null!");
            return;
        }

        taskCategories = _taskCategories;
        guideList = _guideList;
        StartCallBack = _startCallBack;
        guideTaskTemp.gameObject.SetActive(false);
        btnGetAwards.interactable = false;

        gameObject.SetActive(true);

        RefreshCategories(taskCategories);

        GetTaskList();
    }

    private void RefreshCategories(TaskCategories _taskCategories)
    {
        nameText.text = _taskCategories.name;
        allTaskText.text = _taskCategories.total_task.ToString();
        completeTaskText.text = _taskCategories.completed_task.ToString();
        coinText.text = _taskCategories.GetAward();
        // Fill fraction of completed over total: 4 of 5 gives 0.8.
        scrollbar.size = _taskCategories.completed_task * 1f / _taskCategories.total_task;
        // Claimable only when every task is done and reached is false. Total 5, completed 5 and
        // reached false enables the button; completed 4 does not.
        btnGetAwards.interactable = !_taskCategories.reached && _taskCategories.total_task == _taskCategories.completed_task;
    }

    private void GetTaskList()
    {
        APIRequest.Instance.APIRequestForJson<ReqTaskList, List<TaskInfo>>(APIConfig.GetFullURL("Task/getTaskList"),
            new ReqTaskList(taskCategories.id, 1),
            (isOK, datas) =>
            {
                if (isOK)
                {
                    // Clearing first keeps a repeated reply from adding duplicates; tasks whose id
                    // has no guide entry are dropped.
                    taskInfos.Clear();
                    foreach (var item in datas)
                    {
                        if (GetGuideList(item.id) != null)
                        {
                            taskInfos.Add(item);
                        }
                    }
                    Init();
                }
            }, null);
    }

    /// <summary>
    /// 根据新手引导Id获取Task数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private GuideList GetGuideList(int id)
    {
        // Linear scan of the list passed to Open; returns the first entry with this id, or null,
        // which GetTaskList uses to drop a task.
        foreach (var item in guideList)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据新手引导Id获取Task数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private TaskInfo GetTaskInfo(int id)
    {
        // Returns the first stored task with this id whose enabled flag is set; a matching but
        // disabled task yields null.
        foreach (var item in taskInfos)
        {
            if (item.id == id && item.enabled)
            {
                return item;
            }
        }
        return null;
    }

    private void Init()
    {
        //销毁子物体
        ZalreRen.UITools.DestroyList(ref guideTaskItems);
        // This local names the same list as the field, so the sort below reorders the field
        // itself.
        List<TaskInfo> taskInfos = this.taskInfos;
        // Ascending by completed count: values 2, 0, 1 come out as 0, 1, 2.
        taskInfos.Sort((x, y) => x.completed - y.completed);//负数 0 正数
        foreach (var item in taskInfos)
        {
            GuideList guideList = GetGuideList(item.id);
            if (guideList != null)
            {
                GuideTaskItem task = Instantiate(guideTaskTemp, guideTaskTemp.transform.parent);
                task.gameObject.SetActive(true);
                // The wrapper reads StartCallBack when the row is clicked, so it uses the callback
                // stored by the latest Open.
                task.Init(item, guideList, (s) => {
                    StartCallBack?.Invoke(s);
                });
                guideTaskItems.Add(task);
            }
        }
    }
}
