using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The AI assistant (UIAIView, held by the AI manager that App creates): opened by the made-to-measure
// design's AI button, it lists the user's AI sessions that the service keeps.
public class AIAssistantTests
{
    // The user's session: a task done, its source picture and its result.
    static void Fill(DesignService.Server s)
    {
        FclDesignTests.Fill(s);
        s.Add("ai_task", new { user_id = 1L, area = "image", session_id = "s1", task_no = "t1", task_type = 1, status = 2, prompt_title = "现代", source_image1 = "s1.png", result_image = "r1.png" });
        s.PutFile("s1.png", new Texture2D(600, 400).EncodeToPNG());
        s.PutFile("r1.png", new Texture2D(800, 600).EncodeToPNG());
    }

    // The tab's items (its template aside; the tab shows when opened by its side button).
    static UIAITabItem[] Items() => UIAIView.instance.GetComponentsInChildren<UIAITabItem>(true).Where(i => i.gameObject.activeSelf).OrderBy(i => i.transform.GetSiblingIndex()).ToArray();

    [Fact]
    public void TheDesignsAIButtonOpensTheAssistantListingTheUsersSessions()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        Time.captureDeltaTime = 0.1f;
        try
        {
            if (!UIMgr.Instance.IsOpen("FCLDesignView")) FclDesignTests.Choose().btnFull.onClick.Invoke();
            PlayerLoop.RunFrames(20);
            Button ai = FCLDesignCrl.Instance.btnAIRender;
            // The button shows while the assistant's icon does.
            Assert.True(ai.gameObject.activeSelf && UIAIIcon.instance.gameObject.activeInHierarchy);

            ai.onClick.Invoke();
            FclDesignTests.Until(() => Items().Length == 2);
            // Opened, the icon and the design's button hide; its list holds a new chat and the user's session.
            Assert.False(ai.gameObject.activeSelf);
            Assert.Equal(new[] { "新对话", "对话1" }, Items().Select(i => i.GetComponentInChildren<Text>(true).text));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The session clicked in the side tab shows its result, which clicked opens in the big window
    // under its prompt's title, beside the session's source picture; closed, the assistant goes
    // back to its icon.
    [Fact]
    public void ASessionsResultOpensInTheBigWindow()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        Time.captureDeltaTime = 0.1f;
        try
        {
            if (!UIMgr.Instance.IsOpen("FCLDesignView")) FclDesignTests.Choose().btnFull.onClick.Invoke();
            PlayerLoop.RunFrames(20);
            if (FCLDesignCrl.Instance.btnAIRender.gameObject.activeSelf) FCLDesignCrl.Instance.btnAIRender.onClick.Invoke();
            FclDesignTests.Until(() => Items().Length == 2);
            Transform view = UIAIView.instance.transform;
            MainStage.Click(view.Find("box_open").GetComponent<UICheckBoxNew>());
            MainStage.Click(Items()[1].transform.Find("box").GetComponent<UICheckBoxNew>());

            UIAIContentTaskSubmitResultItem result = Assert.Single(view.GetComponentsInChildren<UIAIContentTaskSubmitResultItem>());
            MainStage.Click(result.transform.Find("image_result/btn_me").GetComponent<Button>());
            UIAIBigWindowBig big = null;
            FclDesignTests.Until(() => (big = Object.FindObjectOfType<UIAIBigWindowBig>())?.image.texture != null);
            Assert.Equal((800, 600), (big.image.texture.width, big.image.texture.height));
            Transform window = UIMgr.Instance.GetUI("UIAIBigWindowView").transform;
            Assert.Equal("现代", window.Find("text_title").GetComponent<Text>().text);
            Assert.Equal(2, window.GetComponentsInChildren<UIAIBigWindowItem>().Length);
            MainStage.Click(window.Find("btn_close").GetComponent<Button>());
            MainStage.Click(view.Find("btn_close").GetComponent<Button>());
            Assert.True(FCLDesignCrl.Instance.btnAIRender.gameObject.activeSelf);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}
