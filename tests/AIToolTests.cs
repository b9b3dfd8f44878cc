using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The AI tools (UIAIToolViewNew), opened by the home page's AI button: an image tool chosen, a
// picture uploaded into its slot and a prompt picked; the task submitted is made by the service's
// generator and listed in the tool's history of sessions.
public class AIToolTests
{
    [Fact]
    public void AnImageToolMakesATaskOfTheUploadedPictureListedInTheSessions()
    {
        MainStage.Start(s =>
        {
            // The rough-to-finished tool's prompts (type 3): one required style; its price; the user's power card.
            s.Add("image_prompt", new { type = 3, id = 7, title = "风格", is_required = 1, prompt_content = new[] { new { title = "现代", content = "modern" } } });
            s.Add("ai_price", new { type = 1, diamond = 2 });
            s.Add("power_card", new { user_id = 1L, level = "S", ai_total_times = 5, ai_usage_times = 0 });
        });
        List<string> errors = MainStage.Logged(LogType.Exception);
        Time.captureDeltaTime = 0.1f;
        try
        {
            UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnAITool.onClick.Invoke();
            PlayerLoop.RunFrames(5);
            Transform view = UIMgr.Instance.GetUI("UIAIToolViewNew").transform;
            view.Find("tools/毛胚精装").GetComponent<Toggle>().isOn = true;
            FclDesignTests.Until(() => view.GetComponentsInChildren<UIAIPromptItem>().Length == 1);

            // The picture the user picks (the player's import folder) fills the slot.
            Directory.CreateDirectory(SDKCall.ImportPath);
            File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "room.png"), new Texture2D(1024, 768).EncodeToPNG());
            view.Find("uploadImage/localImage/uploadBtn").GetComponent<Button>().onClick.Invoke();
            view.GetComponentInChildren<UIAIPromptItem>().GetComponent<Toggle>().isOn = true;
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
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}
