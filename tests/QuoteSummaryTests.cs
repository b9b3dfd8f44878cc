using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BelraDor;
using ClientFrame;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OfferQuote;
using OfferQuote.Customized;
using UnityEngine;
using Xunit;

// The quote of the made-to-measure wardrobe, from its design view: kept in the quote cache and
// gathered with another in the summary view's workbook, and saved as a picture.
public class QuoteSummaryTests
{
    static readonly List<string> s_Errors = new List<string>();

    // The wardrobe of FclDesignTests opened in the design view, its frame filled by a cabinet picked
    // from the parts' catalogue, and its quote opened by the quote button, as FclOutputTests does.
    static OfferPriceViewNew Quote()
    {
        MainStage.Start(FclDesignTests.Fill);
        if (!UIMgr.Instance.IsOpen("FCLDesignView"))
        {
            Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) s_Errors.Add(message + "\n" + stack); };
            Time.captureDeltaTime = 0.1f;
            FclDesignTests.Choose().btnFull.onClick.Invoke();
            PlayerLoop.RunFrames(20);
            FclDesignTests.AddCabinet(FCLDesignCrl.Instance);
        }
        if (!UIMgr.Instance.IsOpen("OfferPriceViewNew")) FCLDesignCrl.Instance.btnQuote.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        return OfferPriceViewNew.Instance;
    }

    // The quote cached, then cached again a second later under another project name: the summary
    // button lists both; in the manage panel, gathering with none selected asks for a selection and
    // writes nothing, and with both selected writes one workbook of their two sheets and the summing
    // sheet.
    [Fact]
    public void TwoCachedQuotesAreListedAndGatheredIntoOneWorkbook()
    {
        OfferPriceViewNew quote = Quote();
        var info = quote.scrollRect.GetComponentInChildren<ProjectInformationCtrl>();
        info.offerProjectName.text = "Wardrobe A";
        info.offerProjectName.onEndEdit.Invoke("Wardrobe A");
        quote.cacheData.onClick.Invoke();
        // A cached quote is named by the second it was kept in.
        Thread.Sleep(1100);
        info.offerProjectName.text = "Wardrobe B";
        info.offerProjectName.onEndEdit.Invoke("Wardrobe B");
        quote.cacheData.onClick.Invoke();
        quote.summaryData.onClick.Invoke();
        PlayerLoop.RunFrames(2);

        PriceOffersGatheredViewNew summary = PriceOffersGatheredViewNew.Instance;
        FileTemplateCtrlNew[] items = summary.scrollRect.content.GetComponentsInChildren<FileTemplateCtrlNew>();
        Assert.Equal(new[] { "Wardrobe A", "Wardrobe B" }, items.Select(i => i.projectName.text).OrderBy(n => n));
        string path = SDKCall.instance.SaveExcelWindows("方案分享");
        File.Delete(path);
        summary.openManagePanel.onClick.Invoke();
        UIMgr.Instance.Close("HintInfoView");
        summary.gatherShare.onClick.Invoke();
        Assert.True(UIMgr.Instance.IsOpen("HintInfoView"));
        Assert.False(File.Exists(path));

        foreach (FileTemplateCtrlNew item in items) MainStage.Click(item.select);
        summary.gatherShare.onClick.Invoke();
        IWorkbook book;
        using (var fs = File.OpenRead(path)) book = new HSSFWorkbook(fs);
        // The selection's panel closes with the view still shown.
        Assert.True(summary.gameObject.activeSelf);
        Assert.Equal(3, book.NumberOfSheets);
        ISheet sums = book.GetSheet("汇总");
        Assert.Equal(new[] { "Wardrobe A 投影报价", "Wardrobe B 投影报价" }, new[] { 2, 3 }.Select(r => sums.GetRow(r).GetCell(1).StringCellValue).OrderBy(n => n));
        Assert.Empty(s_Errors);
        summary.goBack.onClick.Invoke();
    }

    // The cached quotes, sorted by date in the summary view and all selected in its manage panel,
    // are deleted: the view opened again lists none.
    [Fact]
    public void CachedQuotesSortedByDateAreDeleted()
    {
        OfferPriceViewNew quote = Quote();
        quote.cacheData.onClick.Invoke();
        quote.summaryData.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        PriceOffersGatheredViewNew summary = PriceOffersGatheredViewNew.Instance;
        MainStage.Click(summary.sortByDate);
        summary.openManagePanel.onClick.Invoke();
        foreach (FileTemplateCtrlNew item in summary.scrollRect.content.GetComponentsInChildren<FileTemplateCtrlNew>()) MainStage.Click(item.select);
        summary.delectSelected.onClick.Invoke();
        summary.goBack.onClick.Invoke();

        quote.summaryData.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        Assert.Empty(PriceOffersGatheredViewNew.Instance.scrollRect.content.GetComponentsInChildren<FileTemplateCtrlNew>());
        Assert.Empty(s_Errors);
        PriceOffersGatheredViewNew.Instance.goBack.onClick.Invoke();
    }

    // The quote's picture button saves the captured quote as a JPEG where the save dialog points,
    // and shows its buttons again.
    [Fact]
    public void TheQuoteIsSavedAsAPicture()
    {
        OfferPriceViewNew quote = Quote();
        quote.saveToPicture.onClick.Invoke();
        string jpg = NativeManager.windowsSavePath;
        FclDesignTests.Until(() => File.Exists(jpg));

        Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpg).Take(2));
        Assert.True(quote.saveToPicture.gameObject.activeInHierarchy);
        Assert.Empty(s_Errors);
    }

    // A preset of the cabinet line's size, added in the view that the quote's preset button opens
    // and saved by its back button, is read by the quote opened again: the line of that size takes
    // its price and name.
    [Fact]
    public void APresetSavedFromTheQuotePricesItsLineWhenTheQuoteOpensAgain()
    {
        OfferPriceViewNew quote = Quote();
        string size = quote.scrollRect.content.GetComponentInChildren<CabLineCtrl>().sizeIpt.text;
        MainStage.Click(quote.preSettingButton);
        OfferPriceSettingViewNew presets = OfferPriceSettingViewNew.Instance;
        presets.materialInput.text = "Carcass";
        presets.sizeInput.text = size;
        presets.priceInput.text = "999";
        presets.addLabel.onClick.Invoke();
        // The row added is the only one shown, with no blank row or empty grid of the templates.
        Assert.Single(presets.GetComponentsInChildren<OfferLabelCtrl>());
        Assert.False(presets.connectTemplate.gameObject.activeInHierarchy);
        presets.goBack.onClick.Invoke();
        QuoteConfig kept = ConfigDataManger.Instance.defaultConfig.config.quote;
        FclDesignTests.Until(() => ConfigDataManger.Instance.defaultConfig.config.quote != kept);
        quote.goBack.onClick.Invoke();

        CabLineCtrl line = Quote().scrollRect.content.GetComponentInChildren<CabLineCtrl>();
        Assert.Equal(new[] { size, "999.00", "Carcass" }, new[] { line.sizeIpt.text, line.unitPriceIpt.text, line.noteIpt.text });
        Assert.Empty(s_Errors);
    }
}
