using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelraDor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The AI tools (UIAIToolViewNew), opened by the home page's AI button: an image tool chosen, a
// picture uploaded into its slot and a prompt picked; the task submitted is made by the service's
// generator and listed in the tool's history of sessions.
public class AIToolTests
{
    // The scene tool's prompts (type 1) and the rough-to-finished tool's (type 3), each one required
    // style; the image price; the user's power card, current; the power plans of a day and of a month.
    static void Fill(DesignService.Server s)
    {
        s.Add("image_prompt", new { type = 1, id = 6, title = "风格", is_required = 1, prompt_content = new[] { new { title = "北欧", content = "nordic" }, new { title = "中式", content = "chinese" } } });
        s.Add("image_prompt", new { type = 3, id = 7, title = "风格", is_required = 1, prompt_content = new[] { new { title = "现代", content = "modern" } } });
        s.Add("ai_price", new { type = 1, diamond = 2 });
        s.Add("power_card", new { user_id = 1L, level = "S", ai_total_times = 5, ai_usage_times = 0,
            power_start_at = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"), power_expire_at = System.DateTime.Now.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss") });
        s.Add("power_plan", new { plan_key = "ai_power_day", ai_power_plan_key = "d1", title = "Day pass", vip_type = "day", price = 9.9, original_price = 12 });
        s.Add("power_plan", new { plan_key = "ai_power_month", ai_power_plan_key = "m1", title = "Month pass", vip_type = "month", price = 30, original_price = 45 });
        s.Add("power_plan", new { plan_key = "ai_power_month", ai_power_plan_key = "m3", title = "Season pass", vip_type = "month", price = 80, original_price = 135 });
    }

    [Fact]
    public void AnImageToolMakesATaskOfTheUploadedPictureListedInTheSessions()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        Time.captureDeltaTime = 0.1f;
        try
        {
            Transform view = Open();
            MainStage.Click(view.Find("tools/毛胚精装"));
            FclDesignTests.Until(() => Chips(view) == "现代");

            // The picture the user picks (the player's import folder) fills the slot.
            Upload(view);
            MainStage.Click(Chip(view, "现代"));
            view.Find("toolInput/submitBtn").GetComponent<Button>().onClick.Invoke();
            // The task is made at once: its result shows the uploaded picture beside the generated one.
            FclDesignTests.Until(() => view.GetComponentsInChildren<ImageComparator>().Length == 1);
            Texture2D result = null;
            FclDesignTests.Until(() => (result = view.GetComponentInChildren<ImageComparator>().transform.Find("comparImg").GetComponent<Image>().sprite?.texture) != null);
            Assert.Equal((1024, 768), (result.width, result.height));

            // A new task asked, the tool's history lists the session, named by the time it began.
            view.Find("createNewBtn").GetComponent<Button>().onClick.Invoke();
            FclDesignTests.Until(() => view.GetComponentsInChildren<AIToolHistoryItem>().Length == 1);
            string session = view.GetComponentInChildren<AIToolHistoryItem>().GetComponentInChildren<TextMeshProUGUI>().text;
            Assert.InRange(System.DateTime.Parse(session), System.DateTime.Now.AddMinutes(-2), System.DateTime.Now);
            view.Find("closeBtn").GetComponent<Button>().onClick.Invoke();
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // A session of the history, opened, shows its result; left by a new task, it opens again.
    [Fact]
    public void AHistorySessionOpensAgainAfterANewTask()
    {
        MainStage.Start(Fill);
        Time.captureDeltaTime = 0.1f;
        try
        {
            Transform view = Open();
            MainStage.Click(view.Find("tools/毛胚精装"));
            FclDesignTests.Until(() => Chips(view) == "现代");
            Upload(view);
            MainStage.Click(Chip(view, "现代"));
            view.Find("toolInput/submitBtn").GetComponent<Button>().onClick.Invoke();
            FclDesignTests.Until(() => view.GetComponentsInChildren<ImageComparator>().Length == 1);
            for (int i = 0; i < 2; i++)
            {
                view.Find("createNewBtn").GetComponent<Button>().onClick.Invoke();
                FclDesignTests.Until(() => view.GetComponentsInChildren<AIToolHistoryItem>().Length == 1);
                Assert.Empty(view.GetComponentsInChildren<ImageComparator>());
                PlayerLoop.RunFrames(5);
                MainStage.Click(view.GetComponentInChildren<AIToolHistoryItem>().GetComponentInChildren<Toggle>());
                FclDesignTests.Until(() => view.GetComponentsInChildren<ImageComparator>().Length == 1);
            }
            view.Find("closeBtn").GetComponent<Button>().onClick.Invoke();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The tool shown on opening builds its chips once; a submit without its required style shows the
    // hint that asks for it; the prompt sent holds the chip clicked, once, and not the chip chosen in
    // the tool visited before.
    [Fact]
    public void ATaskIsSentWithTheChosenStyleAloneAndOnlyOnceItIsChosen()
    {
        MainStage.Start(Fill);
        Time.captureDeltaTime = 0.1f;
        try
        {
            Transform view = Open();
            FclDesignTests.Until(() => Chips(view) != "");
            for (int i = 0; i < 50; i++) { PlayerLoop.RunFrame(); System.Threading.Thread.Sleep(5); }
            Assert.Equal("北欧,中式", Chips(view));
            MainStage.Click(view.Find("tools/毛胚精装"));
            FclDesignTests.Until(() => Chips(view) == "现代");
            MainStage.Click(Chip(view, "现代"));
            MainStage.Click(view.Find("tools/场景渲染"));
            FclDesignTests.Until(() => Chips(view) == "北欧,中式");

            Upload(view);
            PlayerLoop.RunFrames(3);
            view.Find("toolInput/submitBtn").GetComponent<Button>().onClick.Invoke();
            Assert.Equal("请先选择风格", UIMgr.Instance.IsOpen("HintInfoView") ? HintInfoView.Instance.textHint.text : null);
            UIMgr.Instance.Close("HintInfoView");
            MainStage.Click(Chip(view, "北欧"));
            view.Find("toolInput/submitBtn").GetComponent<Button>().onClick.Invoke();
            FclDesignTests.Until(() => view.GetComponentsInChildren<ImageComparator>().Length == 1);

            List<ResultAISessionItem> sessions = null;
            APIRequestNew.Get().RequestAIImageSessionList(new RequestAIImageSessionListC { task_type = 1, page = 1, pagesize = 10 }, (list, page, ok) => sessions = list);
            FclDesignTests.Until(() => sessions != null);
            ResultAIImageResultC task = Assert.Single(Assert.Single(sessions).tasks);
            Assert.Equal(("北欧", "nordic"), (task.prompt_title, task.prompt));
            view.Find("closeBtn").GetComponent<Button>().onClick.Invoke();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The picture uploaded into the tool's slot, previewed, shows in the big window under the
    // original's title, with its one thumbnail in the window's list.
    [Fact]
    public void TheSlotsPreviewShowsTheUploadedPictureInTheBigWindow()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        Transform view = Open();
        Upload(view);
        PlayerLoop.RunFrames(3);
        MainStage.Click(view.Find("uploadImage/localImage").GetComponent<UIAIToolLocalImage>().previewBtn);

        Transform big = UIMgr.Instance.GetUI("UIAIBigWindowView").transform;
        Texture shown = big.GetComponentInChildren<UIAIBigWindowBig>().image.texture;
        Assert.Equal((1024, 768), (shown.width, shown.height));
        Assert.Equal("原始图", big.Find("text_title").GetComponent<Text>().text);
        Assert.Same(shown, Assert.Single(big.GetComponentsInChildren<UIAIBigWindowItem>()).transform.Find("image").GetComponent<RawImage>().texture);
        MainStage.Click(big.Find("btn_close").GetComponent<Button>());
        Assert.False(UIMgr.Instance.IsOpen("UIAIBigWindowView"));
        view.Find("closeBtn").GetComponent<Button>().onClick.Invoke();
        Assert.Empty(errors);
    }

    // The user's power card opens the power plans: the month's on opening, its price for the quantity
    // 1 shown, the day's on the day tab, each with its price; the month tab again, its second plan
    // chosen is ordered, and the order, not paid, is told so when the pay panel is closed.
    [Fact]
    public void ThePlansOfEachPeriodAreListedAndOneChosenIsOrdered()
    {
        MainStage.Start(Fill);
        Transform cards = Open().GetComponentInChildren<UIAIToolUserInfo>().transform.Find("vipParent");
        FclDesignTests.Until(() => cards.childCount == 1);
        cards.GetChild(0).Find("btn").GetComponent<Button>().onClick.Invoke();
        Transform view = UIMgr.Instance.GetUI("UIAIExpandView").transform;
        string Plans() => string.Join(",", view.Find("plans").GetComponentsInChildren<UIAIExpandItem>().Select(i => i.transform.Find("titleTxt").GetComponent<TextMeshProUGUI>().text));
        string Price() => view.Find("priceTxt").GetComponent<TextMeshProUGUI>().text;
        FclDesignTests.Until(() => Plans() == "Month pass,Season pass");
        Assert.Equal(("￥30", "1"), (Price(), view.Find("payNumInput").GetComponent<TMP_InputField>().text));
        Assert.False(view.Find("payGo").gameObject.activeSelf);
        MainStage.Click(view.Find("dayToggle"));
        FclDesignTests.Until(() => Plans() == "Day pass");
        Assert.Equal(("￥9.9", false), (Price(), view.Find("monthToggle").GetComponent<Toggle>().isOn));

        MainStage.Click(view.Find("monthToggle"));
        FclDesignTests.Until(() => Plans() == "Month pass,Season pass");
        List<string> log = MainStage.Logged(LogType.Log);
        // The cards shown start on the next frame, before the user's click.
        PlayerLoop.RunFrame();
        MainStage.Click(view.Find("plans/1"));
        Assert.Equal("￥80", Price());
        view.Find("submitBtn").GetComponent<Button>().onClick.Invoke();
        FclDesignTests.Until(() => view.Find("payGo").gameObject.activeSelf);
        Assert.Single(log, l => l.StartsWith("OpenURL: ") && l.Contains("/pay/"));
        view.Find("payCancelBtn").GetComponent<Button>().onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("HintInfoView") && HintInfoView.Instance.textHint.text == "订单待支付");
        view.Find("closeBtn").GetComponent<Button>().onClick.Invoke();
        UIMgr.Instance.GetUI("UIAIToolViewNew").transform.Find("closeBtn").GetComponent<Button>().onClick.Invoke();
    }

    // An AI picture whose file the service no longer keeps is asked for anew by its name; refused,
    // it is dropped, and the picture queued after it still loads.
    [Fact]
    public void APictureTheServiceNoLongerKeepsDoesNotHoldUpTheNext()
    {
        MainStage.Start(Fill).PutFile("next.png", new Texture2D(8, 4).EncodeToPNG());
        RawImage next = new GameObject("next", typeof(RawImage)).GetComponent<RawImage>();
        foreach (var (image, file, ai) in new[] { (new GameObject("gone", typeof(RawImage)), "gone.png", true), (next.gameObject, "next.png", false) })
            image.AddComponent<ImageLoadVisible>().Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(file)), CommFun.CommFuns.GetUrlForFileName(file), null, false, false, ai);
        FclDesignTests.Until(() => next.texture != null);
        Assert.Equal(8, next.texture.width);
        if (UIMgr.Instance.IsOpen("AffirmFrameView")) AffirmFrameView.Instance.btnCancel.onClick.Invoke();
    }

    // In the render run mode a request that the service fails shows no dialog, and its caller is
    // still told that it was refused.
    [Fact]
    public void ARequestFailedInTheRenderModeIsReportedRefused()
    {
        MainStage.Start(Fill);
        ZalreRenRunMode before = App.Instance.runModel;
        App.Instance.runModel = ZalreRenRunMode.Render;
        try
        {
            bool? ok = null;
            APIRequestNew.Get().RequestCommonGetFileURL(new RequestCommonGetFileURLC { file = "gone.png" }, (url, b) => ok = b);
            FclDesignTests.Until(() => ok != null);
            Assert.False(ok);
            Assert.False(UIMgr.Instance.IsOpen("AffirmFrameView"));
        }
        finally
        {
            App.Instance.runModel = before;
        }
    }

    // A picture of a few pixels is shown as it is, and the picture queued after it still loads.
    [Fact]
    public void ATinyPictureIsShownAndDoesNotHoldUpTheNext()
    {
        DesignService.Server service = MainStage.Start(Fill);
        service.PutFile("dot.png", new Texture2D(2, 2).EncodeToPNG());
        service.PutFile("next.png", new Texture2D(8, 4).EncodeToPNG());
        RawImage dot = new GameObject("dot", typeof(RawImage)).GetComponent<RawImage>();
        RawImage next = new GameObject("next", typeof(RawImage)).GetComponent<RawImage>();
        foreach (var (image, file) in new[] { (dot, "dot.png"), (next, "next.png") })
            image.gameObject.AddComponent<ImageLoadVisible>().Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(file)), CommFun.CommFuns.GetUrlForFileName(file), null, false);
        FclDesignTests.Until(() => next.texture != null);
        Assert.Equal((2, 8), (dot.texture.width, next.texture.width));
    }

    static Transform Open()
    {
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnAITool.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        return UIMgr.Instance.GetUI("UIAIToolViewNew").transform;
    }

    static void Upload(Transform view)
    {
        Directory.CreateDirectory(SDKCall.ImportPath);
        File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "room.png"), new Texture2D(1024, 768).EncodeToPNG());
        view.Find("uploadImage/localImage/uploadBtn").GetComponent<Button>().onClick.Invoke();
    }

    // The chips shown, by their text.
    static string Chips(Transform view) => string.Join(",", view.GetComponentsInChildren<UIAIPromptItem>().Select(c => c.GetComponentInChildren<TextMeshProUGUI>().text));

    static Component Chip(Transform view, string text) => view.GetComponentsInChildren<UIAIPromptItem>().First(c => c.GetComponentInChildren<TextMeshProUGUI>().text == text);
}
