using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using ZalreRen;

/// <summary>
/// 成就总览: the honour badges of the account, listed again each time the server answers the
/// honour list that opening the panel asks for.
/// </summary>
public class AchievementSummary : MonoBehaviour
{
    public TaskHonorItem taskHonorTemp;
    private List<TaskHonorItem> taskHonorItems = new List<TaskHonorItem>();

    public void Open()
    {
        gameObject.SetActive(true);
        var guideManager = SingletonMono<GuideManager>.Instance;
        // Removed first so reopening does not subscribe twice.
        guideManager.CallTaskHonor -= OnCallTaskHonor;
        guideManager.CallTaskHonor += OnCallTaskHonor;
        guideManager.ReqHonorList();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        var guideManager = SingletonMono<GuideManager>.Instance;
        if (guideManager != null)
        {
            guideManager.CallTaskHonor -= OnCallTaskHonor;
        }
    }

    private void OnCallTaskHonor(List<TaskHonor> datas)
    {
        if (this == null)
        {
            return;
        }
        UITools.DestroyList(ref taskHonorItems);
        taskHonorTemp.gameObject.SetActive(false);
        foreach (var honor in datas)
        {
            TaskHonorItem item = Instantiate(taskHonorTemp, taskHonorTemp.transform.parent);
            item.gameObject.SetActive(true);
            item.Init(honor);
            taskHonorItems.Add(item);
        }
    }
}
