/*
 * Achievement window with a summary toggle and four task-category toggles that share one
 * AchievementTaskList. Each task toggle opens that list with GuideManager's category 1 to 4 when
 * turned on and closes it when turned off. Opening the view resets both panels and replays the
 * toggle events. GuideManager's category callback drives the hint markers for categories 1 and 2.
 */
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementView : UIBase
{
    public Button btnClose;

    public Toggle togCJZL;
    public GameObject objHintJCRW;
    public Toggle togJCRW;
    public GameObject objHintJJRW;
    public Toggle togJJRW;
    public Toggle togJSCT;
    public Toggle togBSYM;

    public AchievementSummary achievementSummary;
    public AchievementTaskList achievementTaskList;

    private List<TaskCategories> taskCategories = new List<TaskCategories>();

    private void Awake()
    {
        togCJZL.isOn = true;
        btnClose.onClick.AddListener(Close);
        togCJZL.onValueChanged.AddListener(CJZL);
        togJCRW.onValueChanged.AddListener(JCRW);
        togJJRW.onValueChanged.AddListener(JJRW);
        togJSCT.onValueChanged.AddListener(JSCT);
        togBSYM.onValueChanged.AddListener(BSYM);

        ZalreRen.SingletonMono<GuideManager>.Instance.CallTaskCategories += OnCallTaskCategories;
    }

    /// <summary>
    /// 数据请求完成后快速刷新小红点
    /// </summary>
    private void OnCallTaskCategories(List<TaskCategories> datas)
    {
        // Unity's overloaded null check is true once this component is destroyed, so a late
        // category callback touches no destroyed objects.
        if (this != null)
        {
            //检查是否有未领取的基础任务奖励和进阶任务奖励
            TaskCategories task = ZalreRen.SingletonMono<GuideManager>.Instance.GetTaskCateGories(1);
            objHintJCRW.gameObject.SetActive(task != null && task.total_task > 0 && !task.reached);

            task = ZalreRen.SingletonMono<GuideManager>.Instance.GetTaskCateGories(2);
            objHintJJRW.gameObject.SetActive(task != null && task.total_task > 0 && !task.reached);
        }
    }

    private void Init()
    {
        // Passing false closes both the summary and the task list before OnOpen decides what to
        // show.
        CJZL(false);
        JCRW(false);
    }

    public override void OnOpen()
    {
        Init();
        togCJZL.isOn = true;
        DataReqComplete();
    }

    public override void OnClose()
    {
    }

    private void DataReqComplete()
    {
        // Setting isOn to its current value raises no event, so if togCJZL was already on, the
        // summary would stay closed after Init. Invoking the events directly reopens the panels to
        // match the toggles.
        togCJZL.onValueChanged.Invoke(togCJZL.isOn);
        togJCRW.onValueChanged.Invoke(togJCRW.isOn);
    }

    private void StartGuideTask(GuideList guideList)
    {
        if (guideList == null)
        {
            return;
        }

        // A null type list allows every user; otherwise the hash code of the current user type
        // must be in it.
        if (guideList.type == null || guideList.type.Contains(ConfigDataManger.Instance.GetUserType().GetHashCode()))
        {
            // The view closes before the guide starts, and the top bar is shown again, the same
            // steps Close takes.
            UIMgr.Instance.Close(nameof(AchievementView));
            ZalreRen.SingletonMono<GuideManager>.Instance.StartGuide(guideList);
            UIMgr.Instance.ShowTopHide(true);
        }
        else
        {
            PopupWindowManage.Instance.HintInfoWindow("71");
        }
    }

    private void CJZL(bool arg0)
    {
        if (arg0)
        {
            achievementSummary.Open();
        }
        else
        {
            achievementSummary.Close();
        }
    }

    private void JCRW(bool arg0)
    {
        if (arg0)
        {
            // Category 1 pairs with the basic guide list and category 2 with the advanced list;
            // categories 3 and 4 also get the basic list.
            achievementTaskList.Open(ZalreRen.SingletonMono<GuideManager>.Instance.GetTaskCateGories(1), ZalreRen.SingletonMono<GuideManager>.Instance.basicGuideList, StartGuideTask);
        }
        else
        {
            achievementTaskList.Close();
        }
    }

    private void JJRW(bool arg0)
    {
        if (arg0)
        {
            achievementTaskList.Open(ZalreRen.SingletonMono<GuideManager>.Instance.GetTaskCateGories(2), ZalreRen.SingletonMono<GuideManager>.Instance.advancedGuideList, StartGuideTask);
        }
        else
        {
            achievementTaskList.Close();
        }
    }

    private void JSCT(bool arg0)
    {
        if (arg0)
        {
            achievementTaskList.Open(ZalreRen.SingletonMono<GuideManager>.Instance.GetTaskCateGories(3), ZalreRen.SingletonMono<GuideManager>.Instance.basicGuideList, StartGuideTask);
        }
        else
        {
            achievementTaskList.Close();
        }
    }

    private void BSYM(bool arg0)
    {
        if (arg0)
        {
            achievementTaskList.Open(ZalreRen.SingletonMono<GuideManager>.Instance.GetTaskCateGories(4), ZalreRen.SingletonMono<GuideManager>.Instance.basicGuideList, StartGuideTask);
        }
        else
        {
            achievementTaskList.Close();
        }
    }

    private void Close()
    {
        ZalreRen.SingletonMono<GuideManager>.Instance.CallTaskCategories += OnCallTaskCategories;
        UIMgr.Instance.Close(nameof(AchievementView));
        UIMgr.Instance.ShowTopHide(true);
    }
}
