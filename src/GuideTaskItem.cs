/*
 * One task row. It shows the guide's name and description with the task's experience value and
 * award, and picks which state widgets to show. Init must be called before any click, since it
 * stores the guide entry and callback used by the start and complete buttons. OnClean posts the
 * stored task to Task/ClearTask and logs on success.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuideTaskItem : MonoBehaviour
{
    public Text nameText;
    public Text titleText;
    public Text empiricalText;
    public Text coinText;
    public Button btnStart;
    public Text textComplete;
    public Text textUnComplete;
    public Button btnGetAward;
    public Button btnComplete;
    public Button btnContinue;
    public Button btnClean;

    private TaskInfo taskInfo;
    private GuideList currGuideList;

    private Action<GuideList> startCallBack;

    public void Awake()
    {
        btnStart.onClick.AddListener(OnStart);
        // The start and complete buttons share one handler, so both hand the stored guide entry to
        // the callback.
        btnComplete.onClick.AddListener(OnStart);
        btnGetAward.onClick.AddListener(OnGetAward);
        btnContinue.onClick.AddListener(OnContinue);
        btnClean.onClick.AddListener(OnClean);
        // The clean button is hidden here, so OnClean runs only if something shows it again.
        btnClean?.gameObject.SetActive(false);
    }

    private void OnClean()
    {
        APIRequest.Instance.APIRequestForJsonNotReturn(APIConfig.GetFullURL("Task/ClearTask"),
            taskInfo,
            (isOK) =>
            {
                if (isOK)
                {
                    Debug.Log("删除成功");
                }
            });
    }

    private void OnContinue()
    {
    }

    private void OnGetAward()
    {
    }

    private void OnStart()
    {
        startCallBack?.Invoke(currGuideList);
    }

    public void Init(TaskInfo _taskInfo, GuideList guideList, Action<GuideList> _startCallBack)
    {
        currGuideList = guideList;
        startCallBack = _startCallBack;
        Refresh(_taskInfo, guideList);
    }

    private void InitState()
    {
        // Every state widget is hidden first, so a refresh never leaves both the done and not-done
        // sets visible.
        btnStart.gameObject.SetActive(false);
        btnComplete.gameObject.SetActive(false);
        textComplete.gameObject.SetActive(false);
        textUnComplete.gameObject.SetActive(false);
        btnGetAward.gameObject.SetActive(false);
        btnContinue.gameObject.SetActive(false);
    }

    private void Refresh(TaskInfo _taskInfo, GuideList guideList)
    {
        taskInfo = _taskInfo;
        nameText.text = guideList.name;
        titleText.text = guideList.description;
        empiricalText.text = taskInfo.empirical_value.ToString();
        coinText.text = taskInfo.GetAward();

        InitState();
        // With perform_count 3, completed 1 shows the start button, while completed 3 shows the
        // complete state.
        if (taskInfo.completed != taskInfo.perform_count)
        {
            btnStart.gameObject.SetActive(true);
            textUnComplete.gameObject.SetActive(true);
        }
        else
        {
            textComplete.gameObject.SetActive(true);
            btnComplete.gameObject.SetActive(true);
        }
    }
}
