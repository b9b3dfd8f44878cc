/*
 * Honor badge row: Init shows the name, required points and current points, then loads the icon.
 * The load callback grays the icon unless reached and checks whether the honor can be collected.
 * Collecting opens GainHonorView, posts the honor to Task/CollectHonorItem and refreshes this row
 * from the matching entry in the reply.
 */
using CommFun;
using ZalreRen;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskHonorItem : MonoBehaviour
{
    public UIGrayScript grayScript;
    private RawImage rawImage;
    public Text nameText;
    public Text allPoint;
    public Text currPoint;

    private TaskHonor taskHonor;

    private void Awake()
    {
        // Cached so GetHonor can pass the icon's texture to the popup.
        rawImage = grayScript.GetComponent<RawImage>();
    }

    public void Init(TaskHonor _taskHonor)
    {
        taskHonor = _taskHonor;

        nameText.text = taskHonor.name;
        allPoint.text = taskHonor.exp.ToString();
        currPoint.text = taskHonor.points.ToString();

        // With no icon nothing loads, so neither the gray state nor the collect check runs.
        if (!string.IsNullOrEmpty(taskHonor.icon))
        {
            grayScript.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(taskHonor.icon)),
                CommFuns.GetUrlForFileName(taskHonor.icon), (tex) =>
                {
                    grayScript.SetGray(!taskHonor.reached);
                    GetHonor(_taskHonor);
                });
        }
    }

    private void GetHonor(TaskHonor taskHonor)
    {
        // With exp 100, points 120 and reached false, the popup opens; reached true or points 90
        // does not open it.
        if (taskHonor.points >= taskHonor.exp && !taskHonor.reached)
        {
            UIMgr.Instance.Open(nameof(GainHonorView), false, (Game_Object) =>
            {
                Game_Object.gameObject.GetComponent<GainHonorView>().Init((Texture2D)rawImage.texture, () =>
                {
                    GetTaskCollectHonor(taskHonor);
                });

            });
        }
    }

    private void GetTaskCollectHonor(TaskHonor taskHonor)
    {
        APIRequest.Instance.APIRequestForJson<TaskHonor, List<TaskHonor>>(APIConfig.GetFullURL("Task/CollectHonorItem"),
            taskHonor, (isOK, datas) =>
            {
                if (isOK)
                {
                    //奖励金币
                    if (taskHonor.coin_value > 0 && taskHonor.coin_type == 1)
                    {
                        PopupWindowManage.Instance.GainDiamondView(taskHonor.coin_value);
                    }

                    foreach (var item in datas)
                    {
                        if (item.id == taskHonor.id)
                        {
                            // Re-running Init with the server's entry redraws the row and repeats
                            // the load and collect check with the new values.
                            Init(item);
                            return;
                        }
                    }
                }
            });
    }
}
