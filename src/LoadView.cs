/*
 * Startup loading screen. On open it sizes and starts the image carousel, keeping the page toggles
 * in step with it, and then runs DefaultDataDown. When the sync reports back, the view closes
 * itself: success moves to the next stage, and failure goes back to the login stage.
 */
using System.Collections.Generic;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class LoadView : UIBase
{

    public RectTransform rectUp;
    public List<Toggle> togs = new List<Toggle>();
    public CarouselControl carouselControl;
    public DefaultDataDown defaultDataDown;
    public override void OnOpen()
    {
        Init();
        CheckInfo();
    }
    /// <summary>
    /// 检查信息
    /// </summary>
    public void CheckInfo()
    {
        // Reuses a DefaultDataDown already on this object or adds one, then starts the sync chain.
        defaultDataDown = UITools.AddMissingComponent<DefaultDataDown>(gameObject);
        defaultDataDown.Init((isOk)=>
        {
            UIMgr.Instance.Close("LoadView");
            if(isOk)
            {
                StageMgr.Instance.ChangeNextStage();
            }
            else
            {
                StageMgr.Instance.ChangeStage(EStage.Login);
            }
        });
    }

    void Init()
    {
        (carouselControl.transform as RectTransform).sizeDelta = new Vector2(rectUp.rect.width, rectUp.rect.height);
        carouselControl.Init();
        carouselControl.EVT_Complete = (num) =>//当轮播完成时调用
        {
            // A carousel index beyond the last toggle is ignored instead of throwing.
            if (togs.Count > num)
            {
                togs[num].isOn = true;
            }
        };
    }

    public override void OnClose()
    {

    }
}
