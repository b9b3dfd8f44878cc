using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The AI assistant (UIAIView, held by the AI manager that App creates): opened by the made-to-measure
// design's AI button, it lists the user's AI sessions that the service keeps.
public class AIAssistantTests
{
    [Fact]
    public void TheDesignsAIButtonOpensTheAssistantListingTheUsersSessions()
    {
        MainStage.Start(s =>
        {
            FclDesignTests.Fill(s);
            s.Add("ai_task", new { user_id = 1L, area = "image", session_id = "s1", task_no = "t1", task_type = 1, status = 2, prompt_title = "现代" });
        });
        List<string> errors = MainStage.Logged(LogType.Exception);
        Time.captureDeltaTime = 0.1f;
        try
        {
            FclDesignTests.Choose().btnFull.onClick.Invoke();
            PlayerLoop.RunFrames(20);
            Button ai = FCLDesignCrl.Instance.btnAIRender;
            // The button shows while the assistant's icon does.
            Assert.True(ai.gameObject.activeSelf && UIAIIcon.instance.gameObject.activeInHierarchy);

            ai.onClick.Invoke();
            // The tab's items (its template aside; the tab shows when opened by its side button).
            System.Func<UIAITabItem[]> items = () => UIAIView.instance.GetComponentsInChildren<UIAITabItem>(true).Where(i => i.gameObject.activeSelf).ToArray();
            FclDesignTests.Until(() => items().Length == 2);
            // Opened, the icon and the design's button hide; its list holds a new chat and the user's session.
            Assert.False(ai.gameObject.activeSelf);
            Assert.Equal(new[] { "新对话", "对话1" }, items().OrderBy(i => i.transform.GetSiblingIndex()).Select(i => i.GetComponentInChildren<Text>(true).text));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}
