using UnityEngine;
using Xunit;

// The novice guide of a first start: shown over the home page once Main is reached, and stepped
// from its first step to its last on the home page's own buttons; and the first start's
// introduction video, which the service's app config names.
public class NoviceGuideTests
{
    static void Introduction(DesignService.Server service)
    {
        service.AppConfig["introduce_url"] = DesignService.Server.FileHost + "introduction.mp4";
        service.PutFile("introduction.mp4", new byte[] { 1 });
    }

    [Fact]
    public void AFirstStartShowsTheGuideAndItStepsToItsEnd()
    {
        MainStage.Start(Introduction, guide: true);
        GuideManager guide = GuideManager.Instance;
        NoviceGuideView view = Object.FindObjectOfType<NoviceGuideView>();
        HomePageView home = Object.FindObjectOfType<HomePageView>();
        Assert.Equal(1, guide.currGuideStep.id);

        // The welcome, then the page toggle and the teaching button, each highlighted and clicked.
        view.style1.btnNext.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        Assert.Equal((2, home.togTurnPage.transform.position), (guide.currGuideStep.id, view.style1.guideMask._rectTrans.position));
        view.style1.guideMask.btnMask.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        Assert.True(home.togTurnPage.isOn);
        Assert.Equal((3, home.btnJiaoXue.transform.position), (guide.currGuideStep.id, view.style1.guideMask._rectTrans.position));
        view.style1.guideMask.btnMask.onClick.Invoke();
        PlayerLoop.RunFrames(5);

        Assert.True(UIMgr.Instance.IsOpen("TeachingView"));
        Assert.False(guide.IsGuide);
        Assert.False(UIMgr.Instance.IsOpen("NoviceGuideView"));
    }

    // The introduction plays at the first start; closed, it tells that it can be watched again
    // from the teaching videos.
    [Fact]
    public void TheFirstStartsIntroductionTellsWhereToWatchItAgain()
    {
        MainStage.Start(Introduction, guide: true);
        Object.FindObjectOfType<VideoPlayView>().btnClose.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        Assert.Equal("介绍视频可在教学视频中再次观看", HintFrameView.Instance.textHint.text);
        HintFrameView.Instance.btnConfirm.onClick.Invoke();
    }
}
