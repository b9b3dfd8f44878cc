using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClientFrame;
using netDxf;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OfferQuote.Customized;
using UnityEngine;
using Xunit;

// The made-to-measure cabinet's outputs, from its design view: the CAD drawing that its CAD button
// opens and saves, and the quote that its quote button opens and exports to Excel.
public class FclOutputTests
{
    static readonly List<string> s_Errors = new List<string>();

    // The wardrobe picked in the chooser and opened in the design view, as FclDesignTests does, with
    // the drawing template that the loading stage downloads (its block "0" is the frame), and a
    // 1200 x 2400 x 600 cabinet picked from the parts' catalogue, filling the design. The tests of
    // the class go on in the one design view.
    static void Open()
    {
        MainStage.Start(s =>
        {
            FclDesignTests.Fill(s);
            var template = new DxfDocument();
            template.Blocks.Add(new netDxf.Blocks.Block("0"));
            string file = Path.GetTempFileName();
            template.Save(file);
            s.PutFile("template.dxf", File.ReadAllBytes(file));
            s.AppConfig["dxf_template"] = DesignService.Server.FileHost + "template.dxf";
        });
        if (UIMgr.Instance.IsOpen("FCLDesignView")) return;
        Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) s_Errors.Add(message + "\n" + stack); };
        Time.captureDeltaTime = 0.1f;
        FclDesignTests.Choose().btnFull.onClick.Invoke();
        PlayerLoop.RunFrames(20);
        FclDesignTests.AddCabinet(FCLDesignCrl.Instance);
    }

    // The drawing of the open 1200 x 2400 x 600 wardrobe is saved as DXF with its sizes as
    // dimensions.
    [Fact]
    public void TheDesignsCadButtonDrawsTheCabinetAndSavesItsDxf()
    {
        Open();
        FCLDesignCrl.Instance.btnDrawCAD.onClick.Invoke();
        // It opens once the screen shot of the design is taken, and starts on the next frame.
        FclDesignTests.Until(() => DrawCADView.instance != null);
        PlayerLoop.RunFrame();
        DrawCADView view = DrawCADView.instance;
        view.btnSaveCAD.onClick.Invoke();
        string dxf = NativeManager.windowsSavePath;
        FclDesignTests.Until(() => File.Exists(dxf));

        var dims = DxfDocument.Load(dxf).Blocks.Where(b => b.Name.StartsWith("*D")).SelectMany(b => b.Entities.OfType<netDxf.Entities.MText>()).Select(t => t.Value).ToList();
        Assert.Contains("1200", dims);
        Assert.Contains("2400", dims);
        Assert.Contains("600", dims);
        Assert.Empty(s_Errors);
        view.btnClose.onClick.Invoke();
    }

    // The quote of the open wardrobe, exported: its sheet is the scheme's, with the cabinet's line
    // at the cabinet's height, width, front area and depth.
    [Fact]
    public void TheDesignsQuoteButtonQuotesTheCabinetAndExportsItsWorkbook()
    {
        Open();
        string path = SDKCall.instance.SaveExcelWindows("方案分享");
        File.Delete(path);
        FCLDesignCrl.Instance.btnQuote.onClick.Invoke();
        OfferPriceViewNew.Instance.saveToExcel.onClick.Invoke();

        ISheet sheet;
        using (var fs = File.OpenRead(path)) sheet = new HSSFWorkbook(fs).GetSheetAt(0);
        Assert.Equal("Wardrobe 投影报价", sheet.GetRow(0).GetCell(0).StringCellValue);
        Assert.Equal(new[] { "柜体1", "2.400m", "1.200m", "2.880m²", "1", "600mm" }, Enumerable.Range(0, 6).Select(c => sheet.GetRow(5).GetCell(c).ToString()));
        Assert.Empty(s_Errors);
        OfferPriceViewNew.Instance.goBack.onClick.Invoke();
    }
}
