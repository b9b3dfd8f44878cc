using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Config;
using UIClass;
using UnityEngine;
using Xunit;

// The made-to-measure cabinet: picked in the scheme chooser that the home page opens, and opened
// in its design view.
public class FclDesignTests
{
    // From Main, the home page's button opens the chooser on the cabinets' first category and type,
    // which lists the service's schemes of that type; the user types the size, asks again, and
    // clicks the scheme, whose file is fetched and opened in the design view at that size.
    [Fact]
    public void ASchemePickedInTheChooserOpensInTheDesignView()
    {
        var errors = new List<string>();
        MainStage.Start(Fill);
        Application.LogCallback log = (message, stack, type) => { if (type == LogType.Exception) errors.Add(message + "\n" + stack); };
        Application.logMessageReceived += log;
        Time.captureDeltaTime = 0.1f;
        try
        {
            PreviewProjectItem item = Choose();
            Assert.Equal("Wardrobe", item.text_ProjectName.text);

            item.btnFull.onClick.Invoke();
            PlayerLoop.RunFrames(20);

            Assert.True(UIMgr.Instance.IsOpen("FCLDesignView"));
            Assert.Same(UIMgr.Instance.GetUI("FCLDesignView").GetComponent<FCLDesignCrl>(), FCLDesignCrl.Instance);
            Assert.Equal(500, FCLDesignCrl.Instance.fclConfig.id);
            Assert.Equal(new Vector3(1200, 2400, 600), FCLDesignCrl.Instance.rootMgc.GetSize);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
            Application.logMessageReceived -= log;
        }
    }

    // The cabinets' category and type, and a 1200 x 2400 x 600 wardrobe scheme of that type.
    internal static void Fill(DesignService.Server s)
    {
        s.Add("category", new Catalogue(84, "整柜", 0, null, new List<Catalogue>
        {
            new Catalogue(86, "衣柜", 84, null, new List<Catalogue> { new Catalogue(87, "一字型", 86, "0") })
        }));
        s.PutFile("wardrobe.json", System.Text.Encoding.UTF8.GetBytes("{\"version\":2,\"frames\":{\"zoomWidth\":1200,\"zoomHigh\":2400,\"zoomThick\":600}}"));
        s.PutFile("wardrobe.png", new Texture2D(16, 16).EncodeToPNG());
        s.Add("component", new { id = 500, name = "Wardrobe", cid = 87, update_time = 1, width = 1200, height = 2400, depth = 600,
            storage_path = DesignService.Server.FileHost + "wardrobe.json", thumbnail = DesignService.Server.FileHost + "wardrobe.png" });
    }

    // The home page's button opens the chooser; the size typed, the search is asked again and its
    // one scheme's item is returned once its thumbnail has come.
    internal static PreviewProjectItem Choose()
    {
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnDZXT.btnBig.onClick.Invoke();
        FCLSimpleCtl chooser = FCLSelectView.Instance.simpleTR;
        Until(() => chooser.uiMultiScroller._itemList.Count == 1);
        chooser.simple_Input01.onEndEdit.Invoke("1200");
        chooser.simple_Input02.onEndEdit.Invoke("2400");
        chooser.btn_GetProject.onClick.Invoke();
        PreviewProjectItem item = null;
        Until(() => chooser.uiMultiScroller._itemList.Count == 1
            && (item = chooser.uiMultiScroller._itemList[0].GetComponent<PreviewProjectItem>()).btnFull.enabled);
        return item;
    }

    // Runs frames until the condition holds, the service's answers coming in between.
    internal static void Until(Func<bool> done)
    {
        for (var clock = Stopwatch.StartNew(); !done(); Thread.Sleep(2))
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
            PlayerLoop.RunFrame();
        }
    }
}
