using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClientFrame;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OfferQuote.Customized;
using UnityEngine;
using Xunit;

// The made-to-measure cabinet's quote, from its design view: the quote that its quote button opens
// and exports to Excel. (Its CAD drawing is CadTests'.)
public class FclOutputTests
{
    static readonly List<string> s_Errors = new List<string>();

    // The wardrobe picked in the chooser and opened in the design view, as FclDesignTests does, and a
    // 1200 x 2400 x 600 cabinet picked from the parts' catalogue, filling the design.
    static void Open()
    {
        MainStage.Start(FclDesignTests.Fill);
        if (UIMgr.Instance.IsOpen("FCLDesignView")) return;
        Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) s_Errors.Add(message + "\n" + stack); };
        Time.captureDeltaTime = 0.1f;
        FclDesignTests.Choose().btnFull.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        FclDesignTests.AddCabinet(FCLDesignCrl.Instance);
    }

    // The quote of the open wardrobe shows one block for its one cabinet; exported, its sheet is the
    // scheme's, with the cabinet's line at the cabinet's height, width, front area and depth.
    [Fact]
    public void TheDesignsQuoteButtonQuotesTheCabinetAndExportsItsWorkbook()
    {
        Open();
        string path = SDKCall.instance.SaveExcelWindows("方案分享");
        File.Delete(path);
        FCLDesignCrl.Instance.btnQuote.onClick.Invoke();
        Assert.Single(OfferPriceViewNew.Instance.GetComponentsInChildren<OneCabinetCtrl>());
        OfferPriceViewNew.Instance.saveToExcel.onClick.Invoke();

        ISheet sheet;
        using (var fs = File.OpenRead(path)) sheet = new HSSFWorkbook(fs).GetSheetAt(0);
        Assert.Equal("Wardrobe 投影报价", sheet.GetRow(0).GetCell(0).StringCellValue);
        Assert.Equal(new[] { "柜体1", "2.400m", "1.200m", "2.880m²", "1", "600mm" }, Enumerable.Range(0, 6).Select(c => sheet.GetRow(5).GetCell(c).ToString()));
        Assert.Empty(s_Errors);
        OfferPriceViewNew.Instance.goBack.onClick.Invoke();
    }
}
