using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OfferQuote;
using OfferQuote.Customized;
using OfferQuote.Systematic;
using UnityEngine;
using Xunit;

public class ExcelTests
{
    // The managers that App adds and the export calls: the views it opens, the provider in the
    // overview, the save path of the file.
    static string SavedQuote()
    {
        if (UIMgr.Instance == null) new GameObject("UIMgr").AddComponent<UIMgr>();
        if (ConfigDataManger.Instance == null) new GameObject("ConfigDataManger").AddComponent<ConfigDataManger>();
        if (ConfigDataManger.Instance.userInfoStatus.info == null)
            ConfigDataManger.Instance.userInfoStatus.info = new BelraDor.UserInfo { fullname = "Li Ming", phone = "13800000000" };
        if (SDKCall.instance == null) new GameObject("SDKCall").AddComponent<SDKCall>();
        string path = SDKCall.instance.SaveExcelWindows("方案分享");
        File.Delete(path);
        // The folder of the written file, as an earlier export of this user left it.
        Directory.CreateDirectory(Path.GetDirectoryName(Written()));
        return path;
    }

    // The file the exports write before they share it (or, on desktop, copy it to the saved path).
    // The folder is the signed-in user's, which another test may have set.
    static string Written()
    {
        string folder = CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized);
        Directory.CreateDirectory(folder);
        return folder + "方案分享.xls";
    }

    static IWorkbook Read(string path)
    {
        using (var fs = File.OpenRead(path)) return new HSSFWorkbook(fs);
    }

    static object Value(IWorkbook book, ISheet sheet, int row, int col)
    {
        ICell cell = sheet.GetRow(row).GetCell(col);
        if (cell.CellType == CellType.Formula)
        {
            CellValue value = book.GetCreationHelper().CreateFormulaEvaluator().Evaluate(cell);
            return value.CellType == CellType.Numeric ? (object)value.NumberValue : value.StringValue;
        }
        return cell.CellType == CellType.Numeric ? (object)cell.NumericCellValue : cell.StringCellValue;
    }

    // As OneCabinetCtrl leaves a cabinet: its lines, the unfolded area of the plates and the sum
    // of the line prices.
    static CabinetInfo Cabinet(string name, bool isCupBoard, params OneLineInfo[] lines)
    {
        var cab = new CabinetInfo(new List<OneLineInfo>(lines), isCupBoard, name);
        foreach (OneLineInfo line in lines)
        {
            if (line.isPlate) cab.areaSum += line.area.value;
            cab.priceSum += line.totalPrice;
        }
        return cab;
    }

    static OneLineInfo Line(string cls, float height, float width, float area, float unitPrice, string size = "18")
    {
        return new OneLineInfo(OfferShowType.门板, cls, new OfferValue(area), true, height: height, width: width, count: 1, size: size)
        {
            unitPrice = unitPrice, totalPrice = area * unitPrice, note = "oak"
        };
    }

    [Fact]
    public void CustomizedQuoteIsSavedAsWorkbookWithCatalogueLinesAndTotals()
    {
        string path = SavedQuote();
        var project = new CabProjectData(new ProjectInformation("Kitchen", "Wang", "139", "Road 1", "2026-12-13", "li", false),
            new List<CabinetInfo> { Cabinet("Base cabinet", false, Line("door", 0.7f, 0.4f, 0.28f, 300), Line("side", 0.7f, 0.5f, 0.35f, 100)) });

        // A longer quote written before leaves nothing behind: the file is written anew.
        File.WriteAllBytes(Written(), new byte[100000]);

        OfferDataCvtJsonToExcelByNPOI.Init<CabProjectData>(project);

        Assert.True(new FileInfo(path).Length < 100000);
        IWorkbook book = Read(path);
        Assert.Equal(new[] { "0_Kitchen_展开报价", "汇总" }, new[] { book.GetSheetName(0), book.GetSheetName(1) });
        ISheet sheet = book.GetSheetAt(0);
        Assert.Equal("Kitchen 展开报价", Value(book, sheet, 0, 0));
        Assert.Equal("Base cabinet", Value(book, sheet, 3, 0));
        Assert.Equal(OfferDataCvtJsonToExcelByNPOI.customizedCatalogue, Enumerable.Range(0, 9).Select(c => Value(book, sheet, 4, c)));
        Assert.Equal(new object[] { "door", 0.7, 0.4, 0.28, 1.0, 18.0, 300.0, 84.0, "oak" }, Round(book, sheet, 5, 0, 1, 2, 3, 4, 5, 6, 7, 8));
        // The cabinet's subtotal row, then the sheet's totals over the subtotals.
        Assert.Equal(new object[] { "板件面积小计", 0.63, "价格小计", 119.0 }, Round(book, sheet, 7, 2, 3, 6, 7));
        Assert.Equal(new object[] { "板件面积(与长度)总计", 0.63, "价格总计", 119.0 }, Round(book, sheet, 9, 2, 3, 6, 7));
        // The overview links the quote by its title and takes its price total.
        ISheet gather = book.GetSheetAt(1);
        Assert.Equal(new object[] { "001", "Kitchen 展开报价", 119.0 }, Round(book, gather, 2, 0, 1, 3));
        Assert.Equal(119.0, Round(book, gather, 3, 3)[0]);
        Assert.Equal(ConfigDataManger.Instance.userInfoStatus.info.fullname, Value(book, gather, 5, 1));
    }

    // A project whose name has an apostrophe: its sheet is named after it, and the overview still
    // takes that sheet's price total.
    [Fact]
    public void AProjectNamedWithAnApostropheIsSavedWithItsTotalInTheOverview()
    {
        string path = SavedQuote();
        var project = new CabProjectData(new ProjectInformation("Li's Kitchen", offerState: false),
            new List<CabinetInfo> { Cabinet("Base cabinet", false, Line("door", 0.7f, 0.4f, 0.28f, 300)) });

        OfferDataCvtJsonToExcelByNPOI.Init<CabProjectData>(project);

        IWorkbook book = Read(path);
        Assert.Equal("0_Li's Kitchen_展开报价", book.GetSheetName(0));
        Assert.Equal(84.0, Round(book, book.GetSheetAt(1), 2, 3)[0]);
    }

    // Several schemes, as the gathering view reads them back from the quotes the quote view cached:
    // each sheet totals the subtotals of its cabinets, the overview totals the sheets; a
    // cupboard's column D is a length, a cabinet's an area.
    [Fact]
    public void CustomizedSchemesTotalTheirCabinetsAndTheOverviewTotalsTheSchemes()
    {
        string path = SavedQuote();
        var hall = new CabProjectData(new ProjectInformation("Hall", offerState: true), new List<CabinetInfo> {
            Cabinet("Wardrobe", false, Line("door", 0.7f, 0.4f, 0.28f, 300), Line("side", 0.7f, 0.5f, 0.35f, 100)),
            Cabinet("Cupboard", true, Line("top", 0, 0, 2.4f, 50)) });
        var study = new CabProjectData(new ProjectInformation("Study", offerState: false), new List<CabinetInfo> {
            Cabinet("Desk", false, Line("top", 0.6f, 1.2f, 0.72f, 200)) });

        var cached = new List<CabProjectData> { hall, study }.Select(p => ZalreRen.JsonHelper.ConvertClass<CabProjectData>(ZalreRen.JsonHelper.ConvertJson(p)));
        OfferDataCvtJsonToExcelByNPOI.Init<List<CabProjectData>>(cached.Select(p => new CabProjectData((object)p)).ToList());

        IWorkbook book = Read(path);
        Assert.Equal(new[] { "0_Hall_投影报价", "1_Study_展开报价", "汇总" }, Enumerable.Range(0, 3).Select(book.GetSheetName));
        ISheet sheet = book.GetSheetAt(0);
        Assert.Equal(new object[] { 3.03, 239.0 }, Round(book, sheet, 14, 3, 7));
        Assert.Equal("0.000\"m²\"", sheet.GetRow(5).GetCell(3).CellStyle.GetDataFormatString());
        Assert.Equal("0.000\"m\"", sheet.GetRow(11).GetCell(3).CellStyle.GetDataFormatString());
        ISheet gather = book.GetSheetAt(2);
        Assert.Equal(new object[] { "Study 展开报价", 144.0 }, Round(book, gather, 3, 1, 3));
        Assert.Equal(383.0, Round(book, gather, 4, 3)[0]);
    }

    // The overview export of the schemes one by one: each scheme's amount is its sheet's price
    // total, and the total row adds them.
    [Fact]
    public void OverviewOfSchemesExportedOneByOneShowsEachAmountAndTheirTotal()
    {
        SavedQuote();
        string path = SDKCall.instance.SaveExcelWindows("方案汇总.xls");
        File.Delete(path);
        var hall = new CabProjectData(new ProjectInformation("Hall", offerState: true), new List<CabinetInfo> {
            Cabinet("Wardrobe", false, Line("door", 0.7f, 0.4f, 0.28f, 300), Line("side", 0.7f, 0.5f, 0.35f, 100)) });
        var study = new CabProjectData(new ProjectInformation("Study", offerState: false), new List<CabinetInfo> {
            Cabinet("Desk", false, Line("top", 0.6f, 1.2f, 0.72f, 200)) });

        OfferDataCvtJsonToExcelByNPOI.Init(new List<CabProjectData> { hall, study });

        IWorkbook book = Read(path);
        ISheet gather = book.GetSheet("汇总");
        Assert.Equal(new object[] { 119.0, 144.0, 263.0 }, new[] { 2, 3, 4 }.Select(r => Round(book, gather, r, 3)[0]));
    }

    // The whole-house quote: an area region under the systematic catalogue, a product region
    // under the product catalogue with counts and no area subtotal.
    [Fact]
    public void SystematicQuoteTakesProductCatalogueForProductsAndLeavesThemOutOfTheArea()
    {
        string path = SavedQuote();
        var house = new HouseOfferPrice(new ProjectInformation("Villa", offerState: true), new List<HouseOfferReginData> {
            new HouseOfferReginData("Living room", false, new List<HouseOfferLine> {
                new HouseOfferLine("floor", 20, 0, 80, 1600, "tile"), new HouseOfferLine("wall", 30, 0, 40, 1200, "paint") }),
            new HouseOfferReginData("Products", true, new List<HouseOfferLine> { new HouseOfferLine("sofa", 0, 2, 3000, 6000) }) });

        OfferDataCvtJsonToExcelByNPOI.Init<HouseOfferPrice>(house);

        IWorkbook book = Read(path);
        ISheet sheet = book.GetSheet("0_Villa_全房报价");
        Assert.Equal("Villa 全房报价", Value(book, sheet, 0, 0));
        Assert.Equal(OfferDataCvtJsonToExcelByNPOI.systematicCatalogue, Enumerable.Range(0, 5).Select(c => Value(book, sheet, 4, c)));
        Assert.Equal(OfferDataCvtJsonToExcelByNPOI.productCatalogue, Enumerable.Range(0, 5).Select(c => Value(book, sheet, 10, c)));
        Assert.Equal(new object[] { "floor", 20.0, 80.0, 1600.0, "tile" }, Round(book, sheet, 5, 0, 1, 2, 3, 4));
        Assert.Equal(new object[] { "sofa", 2.0, 3000.0, 6000.0 }, Round(book, sheet, 11, 0, 1, 2, 3));
        Assert.Equal(new object[] { "面积小计", 50.0, "价格小计", 2800.0 }, Round(book, sheet, 7, 0, 1, 2, 3));
        Assert.Equal(new object[] { "", "价格小计", 6000.0 }, Round(book, sheet, 12, 0, 2, 3));
        Assert.Equal(new object[] { "面积总计", 50.0, "价格总计", 8800.0 }, Round(book, sheet, 14, 0, 1, 2, 3));
        Assert.Equal(8800.0, Round(book, book.GetSheet("汇总"), 2, 3)[0]);
    }

    [Fact]
    public void QuoteOfAnotherTypeWritesNoFile()
    {
        string path = SavedQuote();
        OfferDataCvtJsonToExcelByNPOI.Init<string>("Kitchen");
        Assert.False(File.Exists(path));
    }

    // The older quote view's export: rows of one name form a group, with a subtotal of the plate
    // areas and of the line prices (area times price for plates, count times price otherwise).
    [Fact]
    public void OlderQuoteGroupsRowsByNameAndTotalsThem()
    {
        SavedQuote();
        var data = new OfferData { proName = "Flat", isPro = false, data = new List<TempData> {
            new TempData { name = "Wardrobe", classInfo = "door", isPlate = true, height = "0.7", width = "0.4", area = "0.28m²", count = "1", price = "300" },
            new TempData { name = "Wardrobe", classInfo = "handle", count = "4", price = "5元", tip = "brass" },
            new TempData { name = "Desk", classInfo = "top", isPlate = true, area = "0.72", count = "1", price = "200" } } };

        string path = Written();
        File.WriteAllBytes(path, new byte[100000]);

        NPOIToExcelCtrl.Init(data);

        Assert.True(new FileInfo(path).Length < 100000);
        IWorkbook book = Read(path);
        ISheet sheet = book.GetSheetAt(0);
        Assert.Equal("Flat展开报价", Value(book, sheet, 0, 0));
        Assert.Equal(new MenuData().unbendList, Enumerable.Range(0, 10).Select(c => Value(book, sheet, 3, c)));
        Assert.Equal(new object[] { "Wardrobe", "handle", 4.0, 5.0, 20.0, "brass" }, Round(book, sheet, 5, 0, 1, 5, 7, 8, 9));
        Assert.Equal(new object[] { "板件面积小计", 0.28, "价格小计", 104.0 }, Round(book, sheet, 6, 3, 4, 7, 8));
        Assert.Equal(144.0, Round(book, sheet, 9, 8)[0]);
        Assert.Equal(new object[] { "板件面积(与长度)总计", 1.0, "价格总计", 248.0 }, Round(book, sheet, 11, 3, 4, 7, 8));
    }

    static object[] Round(IWorkbook book, ISheet sheet, int row, params int[] cols)
    {
        return cols.Select(c => Value(book, sheet, row, c)).Select(v => v is double d ? System.Math.Round(d, 3) : v).ToArray();
    }
}
