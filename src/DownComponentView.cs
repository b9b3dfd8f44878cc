/*
 * Downloads the files for a list of components while showing progress and a carousel. Init
 * registers each component in ConfigDataManger, queues its thumbnail, main file and optional
 * normal file on a DataDownTask, then starts the downloads, or finishes at once when nothing is
 * queued. Update mirrors the current file's progress each frame, and each finished file animates
 * the overall slider, whose change listener writes the percentage text. OnFinish fills both
 * sliders, reinitialises components through ConfigDataManger, closes the view and runs the
 * caller's callback.
 */
using System.Collections.Generic;
using BelraDor;
using ZalreRen;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using CommFun;

public class DownComponentView : UIBase
{
    public Text textProgress;
    public Text texCurrDown;

    public Slider currSliderProgress;
    public Slider allSliderProgress;

    private DataDownTask dataDownTask;
    public RectTransform rectUp;
    public CarouselControl carouselControl;
    public List<Toggle> togs = new List<Toggle>();

    /// <summary>
    /// Chooses whether components go to the local list or only to the cache dictionary; it is set
    /// in Init before the tasks are queued.
    /// </summary>
    bool isAddLocal;

    System.Action callBack;
    private void OnFinish()
    {
        currSliderProgress.value = 1;
        allSliderProgress.value = 1f;
        // Components are reinitialised before the view closes and before the callback runs.
        ConfigDataManger.Instance.InitComponent();
        UIMgr.Instance.Close("DownComponentView");
        if (callBack != null) callBack();//如果回调方法不为空，则调用此回调
    }

    public void Init(List<BasicComponent> list, System.Action _callBack = null, bool _isAddLocal = true)
    {
        callBack = _callBack;
        isAddLocal = _isAddLocal;
        // Turns the overall value from 0 to 1 into a whole percent, so 0.375 shows as 38.
        allSliderProgress.onValueChanged.AddListener(value => textProgress.text = Mathf.RoundToInt(value * 100).ToString());

        // An existing task component on this object is reused rather than added twice.
        dataDownTask = UITools.AddMissingComponent<DataDownTask>(gameObject);
        AddComponentTask(list);
        if (dataDownTask.listDataTask.Count > 0)
        {
            // The finish handler is set before downloads start; with an empty queue, OnFinish is
            // called directly below instead.
            dataDownTask.TackFinishEvent = OnFinish;
            // A result of 1 from ExamineNetwork shows hint "41" but does not stop the download.
            if (CommFuns.ExamineNetwork() == 1)
            {
                PopupWindowManage.Instance.HintInfoWindow("41");
            }
            dataDownTask.StartDownData();
        }
        else
        {
            OnFinish();//下载完执行
        }


        //发现右边与底部的容器有点问题，第一下未生效，所以加此代码
        carouselControl.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(rectUp.rect.width, rectUp.rect.height);
        carouselControl.Init();
        // When the carousel settles on page num, the toggle with that index is switched on, if the
        // list has one.
        carouselControl.EVT_Complete = (num) =>
        {
            if (togs.Count > num)
            {
                togs[num].isOn = true;
            }
        };//CarouselControl滚动完成后回调的事件

    }

    public void Update()
    {
        // Polls the current file's progress every frame; the overall slider is moved instead by
        // each task's finish action.
        if (dataDownTask != null && currSliderProgress != null)
            currSliderProgress.value = dataDownTask.CurrProgress;
    }

    /// <summary>
    /// 添加组件下载任务
    /// </summary>
    private void AddComponentTask(List<BasicComponent> listComponent)
    {
        foreach (var item in listComponent)
        {
            BasicComponent lbc = ConfigDataManger.Instance.GetLocalComponentDicForID(item.id);
            if (lbc != null)
            { //因为下载部分资源会重复所以提前清除
                ConfigDataManger.Instance.DeleteLocalComponent(lbc);
            }
           
            if (isAddLocal)
            {
                ConfigDataManger.Instance.AddLocalComponent(item, true);
            }
            else
            {
                ConfigDataManger.Instance.AddCacheComponentDic(item);
            }

            // One ReComponent per component is shared by the main file and normal tasks; the
            // thumbnail task gets none and carries the component name instead.
            ReComponent _reComponent = new ReComponent(item.id);
            DataTackClass dataToTack = new DataTackClass(CommFuns.GetUrlForFileName(item.thumbnail), CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(item)), item.name);
            dataToTack.pathID = 1;
            dataToTack.Ac_StartDown = (isNeed) =>
             {
                 texCurrDown.text = dataToTack.ShowInfo;
             };
            dataToTack.Ac_Finish = () =>
             {
                 // Each finished file tweens the overall slider to the task's AllProgress over 0.1
                 // seconds.
                 DG.Tweening.DOTweenModuleUI.DOValue(allSliderProgress, dataDownTask.AllProgress, 0.1f, false);
             };

            dataDownTask.AddTask(dataToTack);

            //组件文件下载 pathID：0-文件 1-缩略图 2-normal
            DataTackClass dataToTack1 = new DataTackClass(CommFuns.GetUrlForFileName(item.storage_path), CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(item)), null, _reComponent);
            dataToTack1.pathID = 0;
            dataToTack1.Ac_StartDown = (isNeed) =>
            {
                texCurrDown.text = dataToTack1.ShowInfo;
            };
            dataToTack1.Ac_Finish = () =>
            {
                if (ConfigDataManger.Instance.localComponents == null) ConfigDataManger.Instance.localComponents = new List<BasicComponent>();

                DG.Tweening.DOTweenModuleUI.DOValue(allSliderProgress, dataDownTask.AllProgress, 0.1f, false);
            };
            dataDownTask.AddTask(dataToTack1);


            // A normal file is queued only when its name is non-empty, so each component adds two
            // or three tasks.
            if (!string.IsNullOrEmpty(item.normal))
            {
                DataTackClass dataToTack2 = new DataTackClass(CommFuns.GetUrlForFileName(item.normal), CommFuns.GetFileLoadOutPath(item.GetNormalPath()), null, _reComponent);
                dataToTack2.pathID = 2;
                dataToTack2.Ac_StartDown = (isNeed) =>
                 {
                     texCurrDown.text = dataToTack2.ShowInfo;
                 };
                dataToTack2.Ac_Finish = () =>
                 {
                     if (ConfigDataManger.Instance.localComponents == null) ConfigDataManger.Instance.localComponents = new List<BasicComponent>();

                     DG.Tweening.DOTweenModuleUI.DOValue(allSliderProgress, dataDownTask.AllProgress, 0.1f, false);
                 };
                dataDownTask.AddTask(dataToTack2);
            }
        }

    }

}
