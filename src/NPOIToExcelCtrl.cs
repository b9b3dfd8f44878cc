/*
 * Exports an OfferData quote as a one-sheet .xls workbook with NPOI, then hands the file to the
 * platform. Init stores the data in static state and ensures the folder exists; on Windows it
 * first gets a PC save path and stops if none is returned. CreatExcel sizes and styles a full cell
 * grid, writes the title and info rows, lets SetCellValue fill the body, writes the file and calls
 * ShareFile. DivideRegion is called by both CreatExcel and SetCellValue, and the pre-created row
 * count holds only because both get the same grouping. The static fields carry state between
 * calls, so only one export runs at a time.
 */
using System.Collections.Generic;
using BelraDor;
using LitJson;
using NPOI.HSSF.UserModel;
using System.IO;
using UnityEngine;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using ClientFrame;
using CommFun;

public class NPOIToExcelCtrl : MonoBehaviour
{
    private static List<string> nameList = new List<string> { "柜体", "顶板", "侧板", "背板", "封板", "底板", "拉条", "脚底板" };
    private static MenuData catalogue = new MenuData();
    /// <summary>
    /// Whole-column ranges indexed like columnList and used in SUMIF formulas. Both lists end at J,
    /// so column + 5 must stay below 10.
    /// </summary>
    private static List<string> columnLabelList = new List<string> { "A:A", "B:B", "C:C", "D:D", "E:E", "F:F", "G:G", "H:H", "I:I", "J:J" };
    private static List<string> columnList = new List<string> { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J" };
    private static OfferData offerDATA = new OfferData();
    private static string filePath;
    private static string filePathPc;
    /// <summary>
    /// colMax is the header count and rowMax the number of pre-created rows; column is where the
    /// subtotal labels start (1 for projection, 3 for unbend).
    /// </summary>
    private static int colMax;
    private static int rowMax;
    private static int column;

    public static void Init(OfferData info)
    {
        offerDATA = info;
        // The directory is created first because FileMode.Create does not create missing folders.
        string OfferPath = Config.ConfigInfo.OfferDataPath_Customized.GetFileLoadOutPath();
        if (!Directory.Exists(OfferPath))
        {
            Directory.CreateDirectory(OfferPath);
        }
        filePath = OfferPath + "方案分享.xls";
        if (filePath == null)
        {
            return;
        }
        // An empty result from the Windows save path step aborts the export before any file is
        // written.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            filePathPc = GetPcSavePath();
            if (filePathPc == null)
            {
                return;
            }
        }
        CreatExcel(info);
    }

    private static void CreatExcel(OfferData info)
    {
        colMax = 0;
        // Starts at 4 to cover the title, customer, address and header rows.
        rowMax = 4;
        Debug.Log("创建文件");
        FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
        HSSFWorkbook workbook = new HSSFWorkbook();
        workbook.CreateSheet(info.proName);

        HSSFSheet sheet = (HSSFSheet)workbook.GetSheetAt(0);
        sheet.CreateFreezePane(0, 4);
        if (info.isPro)
        {
            colMax = catalogue.projectList.Length;
        }
        else
        {
            colMax = catalogue.unbendList.Length;
        }
        List<CabInfo> temps = DivideRegion(info.data);
        for (int i = 0; i < temps.Count; i++)
        {
            CabInfo data = temps[i];
            // Each group needs its data rows plus a subtotal row and a blank spacer. Groups of 3
            // and 2 rows give 4 + (3 + 2) + (2 + 2) = 13, and the 2 added below make 15.
            rowMax += data.tempList.Count;
            rowMax++;//板件面积小计
            rowMax++;//空白行
        }
        rowMax += 2;//总计 + 告知
        ICellStyle centerStyle = workbook.CreateCellStyle();
        IFont font = workbook.CreateFont();
        font.FontName = "楷体";
        font.FontHeightInPoints = 12;//设置字体大小
        centerStyle.SetFont(font);
        centerStyle.Alignment = HorizontalAlignment.Center;//水平居中
        centerStyle.VerticalAlignment = VerticalAlignment.Center;//垂直居中
        centerStyle.BorderTop = BorderStyle.Thin;//上细线
        centerStyle.BorderRight = BorderStyle.Thin;//右细线
        centerStyle.BorderBottom = BorderStyle.Thin;//下细线
        centerStyle.BorderLeft = BorderStyle.Thin;//左细线
        // Every cell of the rowMax by colMax grid is created up front with the bordered, centered
        // style. Later code uses GetRow and GetCell, which return null for cells that were never
        // created. The height of 480 twips is 24 pt; a width of 6144 units is 24 characters.
        for (int i = 0; i < rowMax; i++)
        {
            IRow row = sheet.CreateRow(i);
            row.Height = 60 * 8;
            for (int j = 0; j < colMax; j++)
            {
                sheet.SetColumnWidth(j, 768 * 8);
                ICell cel = row.CreateCell(j);
                cel.CellStyle = centerStyle;
            }
        }
        //合并标题行
        sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, colMax - 1));
        string typeName = "";
        // offerDATA is the same object as info when the call comes through Init; isPro picks the
        // type word added to the title.
        if (offerDATA.isPro)
        {
            typeName = "投影";
        }
        else
        {
            typeName = "展开";
        }
        IRow title = sheet.GetRow(0);
        ICell titleCel = title.GetCell(0);
        titleCel.SetCellValue(string.Format("{0}{1}报价", info.proName, typeName));
        title.Height = 1000;
        ICellStyle titleStyle = workbook.CreateCellStyle();
        IFont titleFont = workbook.CreateFont();
        titleFont.FontName = "楷体";
        titleFont.IsBold = true;
        titleFont.FontHeightInPoints = 30;   //设置字体大小
        titleStyle.SetFont(titleFont);
        titleStyle.Alignment = HorizontalAlignment.Center;//水平居中
        titleStyle.VerticalAlignment = VerticalAlignment.Center;//垂直居中
        titleCel.CellStyle = titleStyle;
        // colN splits the info rows into two label/value halves. With 8 columns colN is 5: the
        // customer value spans B to E, the phone label sits in F and its value spans G to H. With
        // 10 columns colN is 6.
        int colN = colMax / 2 + 1;
        //客户&电话
        IRow clientInfo = sheet.GetRow(1);
        clientInfo.GetCell(0).SetCellValue("客户");
        sheet.AddMergedRegion(new CellRangeAddress(1, 1, 1, colN - 1));
        clientInfo.GetCell(1).SetCellValue(info.cusName);
        clientInfo.GetCell(colN).SetCellValue("电话");
        clientInfo.GetCell(colN + 1).SetCellValue(info.cusPhone);
        sheet.AddMergedRegion(new CellRangeAddress(1, 1, colN + 1, colMax - 1));
        //地址&时间
        IRow address = sheet.GetRow(2);
        address.GetCell(0).SetCellValue("地址");
        sheet.AddMergedRegion(new CellRangeAddress(2, 2, 1, colN - 1));
        address.GetCell(1).SetCellValue(info.address);
        address.GetCell(colN).SetCellValue("日期");
        address.GetCell(colN + 1).SetCellValue(offerDATA.creatDate);
        sheet.AddMergedRegion(new CellRangeAddress(2, 2, colN + 1, colMax - 1));
        // The body is filled before Write. FileMode.Create truncates any existing file at
        // filePath.
        SetCellValue(sheet, info, colMax);
        workbook.Write(fs);
        fs.Dispose();
        fs.Close();
        workbook.Close();
        Debug.Log("导出完成");
        UIMgr.Instance.Open(UIViewName.HintInfoView, false, (obj) =>
         {
             obj.GetComponent<HintInfoView>().SetInit("导出成功", 3);
         });
        Debug.Log("打开分享");
        // ShareFile reopens the file just written and reads it back in full.
        ShareFile(filePath);
    }

    public static void SetCellValue(HSSFSheet sheet, OfferData data, int colMax)
    {
        // The styles are created once per export and shared by all cells. Area shows 3 decimals
        // with m², sizes 3 decimals with m, unit prices 2 decimals and totals 1 decimal, each
        // followed by a literal 元.
        IDataFormat format = sheet.Workbook.CreateDataFormat();
        IFont font = sheet.Workbook.CreateFont();
        font.FontName = "楷体";
        font.FontHeightInPoints = 12;//设置字体大小
        //板件长度
        ICellStyle AreaStyle = sheet.Workbook.CreateCellStyle();
        AreaStyle.DataFormat = format.GetFormat("0.000\"m²\"");
        AreaStyle.Alignment = HorizontalAlignment.Center;//水平居中
        AreaStyle.VerticalAlignment = VerticalAlignment.Center;//垂直居中
        AreaStyle.BorderTop = BorderStyle.Thin;//上细线
        AreaStyle.BorderBottom = BorderStyle.Thin;//下细线
        AreaStyle.BorderLeft = BorderStyle.Thin;//左细线
        AreaStyle.BorderRight = BorderStyle.Thin;//右细线
        AreaStyle.SetFont(font);
        //价格
        ICellStyle priceStyle = sheet.Workbook.CreateCellStyle();
        priceStyle.DataFormat = format.GetFormat("0.00元");
        priceStyle.Alignment = HorizontalAlignment.Center;//水平居中
        priceStyle.VerticalAlignment = VerticalAlignment.Center;//垂直居中
        priceStyle.BorderTop = BorderStyle.Thin;//上细线
        priceStyle.BorderBottom = BorderStyle.Thin;//下细线
        priceStyle.BorderLeft = BorderStyle.Thin;//左细线
        priceStyle.BorderRight = BorderStyle.Thin;//右细线
        priceStyle.SetFont(font);
        //总计
        ICellStyle countStyle = sheet.Workbook.CreateCellStyle();
        countStyle.DataFormat = format.GetFormat("0.0元");
        countStyle.Alignment = HorizontalAlignment.Center;//水平居中
        countStyle.VerticalAlignment = VerticalAlignment.Center;//垂直居中
        countStyle.BorderTop = BorderStyle.Thin;//上细线
        countStyle.BorderBottom = BorderStyle.Thin;//下细线
        countStyle.BorderLeft = BorderStyle.Thin;//左细线
        countStyle.BorderRight = BorderStyle.Thin;//右细线
        countStyle.SetFont(font);
        //大小
        ICellStyle sizeStyle = sheet.Workbook.CreateCellStyle();
        sizeStyle.DataFormat = format.GetFormat("0.000\"m\"");
        sizeStyle.Alignment = HorizontalAlignment.Center;//水平居中
        sizeStyle.VerticalAlignment = VerticalAlignment.Center;//垂直居中
        sizeStyle.BorderTop = BorderStyle.Thin;//上细线
        sizeStyle.BorderBottom = BorderStyle.Thin;//下细线
        sizeStyle.BorderLeft = BorderStyle.Thin;//左细线
        sizeStyle.BorderRight = BorderStyle.Thin;//右细线
        sizeStyle.SetFont(font);
        //表格标题样式
        ICellStyle contentStyle = sheet.Workbook.CreateCellStyle();
        IFont contentFont = sheet.Workbook.CreateFont();
        contentFont.FontName = "楷体";
        contentFont.FontHeightInPoints = 16;   //设置字体大小
        contentFont.IsBold = true;
        contentStyle.SetFont(contentFont);
        contentStyle.Alignment = HorizontalAlignment.Center;//水平居中
        contentStyle.VerticalAlignment = VerticalAlignment.Center;//垂直居中
        contentStyle.BorderTop = BorderStyle.Thin;//上细线
        contentStyle.BorderBottom = BorderStyle.Thin;//下细线
        contentStyle.BorderLeft = BorderStyle.Thin;//左细线
        contentStyle.BorderRight = BorderStyle.Thin;//右细线
        //表头
        if (data.isPro)
        {
            column = 1;
        }
        else
        {
            column = 3;
        }
        IRow content = sheet.GetRow(3);

        string[] titleArray = null;
        if (data.isPro)
        {
            titleArray = catalogue.projectList;
        }
        else
        {
            titleArray = catalogue.unbendList;
        }

        for (int i = 0; i < titleArray.Length; i++)
        {
            var cel = content.GetCell(i);
            cel.SetCellValue(titleArray[i]);
            cel.CellStyle = contentStyle;
        }


        // StartRow marks the current group's first data row and row the next row to write; both
        // start below the four heading rows.
        int StartRow = 4;
        int row = 4;
        List<CabInfo> temps = new List<CabInfo>();
        temps = DivideRegion(data.data);
        if (temps.Count > 0)
        {
            // tip is the last header column (7 or 9), where a picture or note text is placed.
            int tip = 0;
            float total = 0;
            for (int j = 0; j < temps.Count; j++)
            {
                float allArea = 0;
                CabInfo tempData = temps[j];
                for (int i = 0; i < tempData.tempList.Count; i++)
                {
                    TempData info = tempData.tempList[i];
                    IRow rowPos = sheet.GetRow(row);
                    rowPos.GetCell(0).SetCellValue(info.name);
                    rowPos.GetCell(1).SetCellValue(info.classInfo);
                    if (data.isPro)
                    {
                        tip = 7;
                        //尺寸&面积
                        if (float.TryParse(Regex.Match(info.area, @"[.0-9]+").Value, out float area))
                        {
                            rowPos.GetCell(2).SetCellValue(System.Math.Round(area, 3));
                        }
                        // The row's own isWar picks area (m²) or length (m) formatting for this
                        // cell.
                        if (info.isWar)
                        {
                            rowPos.GetCell(2).CellStyle = AreaStyle;
                        }
                        else
                        {
                            rowPos.GetCell(2).CellStyle = sizeStyle;
                        }
                        //数量
                        if (int.TryParse(info.count, out int count))
                        {
                            rowPos.GetCell(3).SetCellValue(count);
                        }
                        //产品规格
                        rowPos.GetCell(4).SetCellValue(info.preset);

                        // An unparsable price becomes 0 explicitly, so the row total still
                        // computes.
                        if (!float.TryParse(Regex.Match(info.price, @"[.0-9]+").Value, out float price))
                        {
                            price = 0;
                        }
                        rowPos.GetCell(5).SetCellValue(System.Math.Round(price, 2));
                        rowPos.GetCell(5).CellStyle = priceStyle;
                        // Plate rows are priced by area and add to the group's area subtotal.
                        // Other rows are priced by count: 4 at 12.5 gives 50.0.
                        if (info.isPlate)
                        {
                            allArea += area;
                            total = area * price;
                        }
                        else
                        {
                            total = count * price;
                        }
                        rowPos.GetCell(6).SetCellValue(System.Math.Round(total, 1));
                        rowPos.GetCell(6).CellStyle = countStyle;
                    }
                    else
                    {
                        tip = 9;
                        if (float.TryParse(Regex.Match(info.height, @"[.0-9]+").Value, out float height))
                        {
                            rowPos.GetCell(2).SetCellValue(System.Math.Round(height, 3));
                            rowPos.GetCell(2).CellStyle = sizeStyle;
                        }
                        if (float.TryParse(Regex.Match(info.width, @"[.0-9]+").Value, out float width))
                        {
                            rowPos.GetCell(3).SetCellValue(System.Math.Round(width, 3));
                            rowPos.GetCell(3).CellStyle = sizeStyle;
                        }
                        if (float.TryParse(Regex.Match(info.area, @"[.0-9]+").Value, out float area))
                        {
                            rowPos.GetCell(4).SetCellValue(System.Math.Round(area, 3));
                            rowPos.GetCell(4).CellStyle = AreaStyle;
                        }
                        if (int.TryParse(info.count, out int count))
                        {
                            rowPos.GetCell(5).SetCellValue(count);
                        }
                        rowPos.GetCell(6).SetCellValue(info.preset);
                        if (!float.TryParse(Regex.Match(info.price, @"[.0-9]+").Value, out float price))
                        {
                            price = 0;
                        }
                        rowPos.GetCell(7).SetCellValue(System.Math.Round(price, 2));
                        rowPos.GetCell(7).CellStyle = priceStyle;
                        if (info.isPlate)
                        {
                            allArea += area;
                            total = area * price;
                        }
                        else
                        {
                            total = count * price;
                        }

                        rowPos.GetCell(8).SetCellValue(System.Math.Round(total, 1));
                        rowPos.GetCell(8).CellStyle = countStyle;
                    }
                    // info.tip is treated as a path when a file exists there, and the image is
                    // embedded in the notes cell; otherwise the text itself is written.
                    if (File.Exists(info.tip))
                    {
                        byte[] pictureData = File.ReadAllBytes(info.tip);
                        int pictureIdx = sheet.Workbook.AddPicture(pictureData, PictureType.PNG);
                        HSSFPatriarch patriarch = (HSSFPatriarch)sheet.CreateDrawingPatriarch();
                        int libSize = 255;
                        int dist = (1023 - libSize) / 2;
                        // HSSF anchors measure dx out of 1023 and dy out of 255 within a cell.
                        // dist = (1023 - 255) / 2 = 384, so the picture covers x 384 to 639 of the
                        // cell's width and its full height.
                        HSSFClientAnchor anchor = new HSSFClientAnchor(dist, 0, dist + libSize, libSize, tip, row, tip, row);
                        HSSFPicture pict = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIdx);
                    }
                    else
                    {
                        rowPos.GetCell(tip).SetCellValue(info.tip);
                    }
                    row++;
                }
                // The row after a group's data holds its subtotals. The area value is the
                // plate-area sum from the loop; the price value is a SUM formula over the group's
                // total column.
                IRow rowCount = sheet.GetRow(row);
                rowCount.GetCell(column).SetCellValue("板件面积小计");
                rowCount.GetCell(column + 1).SetCellValue(System.Math.Round(allArea, 3));
                if (data.isPro)
                {
                    if (tempData.isWar)
                    {
                        rowCount.GetCell(column + 1).CellStyle = AreaStyle;
                    }
                    else
                    {
                        rowCount.GetCell(column + 1).CellStyle = sizeStyle;
                    }
                }
                else
                {
                    rowCount.GetCell(column + 1).CellStyle = AreaStyle;
                }
                rowCount.GetCell(column + 4).SetCellValue("价格小计");
                // Formula rows are 1-based. StartRow + 1 is the first data row, and row (still the
                // 0-based subtotal index) is the last data row. A first projection group at
                // indices 4 to 6 gives SUM(G5:G7) in Excel row 8.
                rowCount.GetCell(column + 4 + 1).SetCellFormula(string.Format("SUM({0}{1}:{2}{3})", columnList[column + 4 + 1], StartRow + 1, columnList[column + 4 + 1], row));
                rowCount.GetCell(column + 4 + 1).CellStyle = countStyle;
                // Column A is merged from the group's first data row through its subtotal row, so
                // the name shows once per group. The next row is then merged across all columns as
                // a spacer, and StartRow moves past it.
                sheet.AddMergedRegion(new CellRangeAddress(StartRow, row, 0, 0));
                row++;
                sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, colMax - 1));
                row++;
                StartRow = row;
            }
        }
        IRow rowAll = sheet.GetRow(row);
        rowAll.GetCell(column).SetCellValue("板件面积(与长度)总计");
        // SUMIF over whole columns adds only the values whose neighbouring label equals the
        // subtotal text, so the grand totals cover any number of groups.
        rowAll.GetCell(column + 1).SetCellFormula(string.Format("SUMIF({0},\"板件面积小计\",{1})", columnLabelList[column], columnLabelList[column + 1]));
        rowAll.GetCell(column + 1).CellStyle = AreaStyle;
        rowAll.GetCell(column + 4).SetCellValue("价格总计");
        rowAll.GetCell(column + 4 + 1).SetCellFormula(string.Format("SUMIF({0},\"价格小计\",{1})", columnLabelList[column + 4], columnLabelList[column + 4 + 1]));
        rowAll.GetCell(column + 4 + 1).CellStyle = countStyle;

        row++;
        // This closing note row is the second of the two rows that CreatExcel adds after the
        // groups.
        sheet.GetRow(row).GetCell(0).SetCellValue("以上数据仅做参考，具体结算以实际为准");
        sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, colMax - 1));
    }

    private static string GetPcSavePath()
    {
        Debug.Log("editor || windowsPlayer model");
        // The suggested name joins project, customer, class, user and date with underscores. An
        // empty result from the native call yields null.
        NativeManager.windowsSavePath = SDKCall.instance.SaveExcelWindows(offerDATA.proName + "_" + offerDATA.cusName + "_" + offerDATA.classInfo + "_" + offerDATA.userName + "_" + offerDATA.creatDate);
        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {
            return null;
        }
        return NativeManager.windowsSavePath;
    }
    private static void ShareFile(string path)
    {
        // The whole file is read into memory. On mobile it goes Base64-encoded, with its path, to
        // the native share call; elsewhere it is saved to the chosen PC path. The loading view
        // wraps this synchronous work.
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read); ;
        fs.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Flush();
        fs.Dispose();
        fs.Close();
        UIMgr.Instance.Open(UIViewName.LoadingView, false);
        if (Application.isMobilePlatform)
        {
            SDKCall.instance.NativeShareFile(path, "方案分享", System.Convert.ToBase64String(bytes));
        }
        else
        {
            CommFuns.SaveFile(filePathPc, bytes);
        }
        UIMgr.Instance.Close(UIViewName.LoadingView);
        Debug.Log("分享完成");
    }

    public static List<CabInfo> DivideRegion(List<TempData> data)
    {
        // Groups are runs of consecutive rows with the same name, so names A, A, B, A give three
        // groups. Each group takes isWar from its first row. Rows with the fixed classInfo label
        // are skipped without ending a run. Empty input still returns one empty group, which gets
        // its own subtotal and spacer rows.
        List<CabInfo> temps = new List<CabInfo>();
        temps.Add(new CabInfo());
        int tIndex = 0;
        bool isFrist = true;
        string name = "";
        for (int i = 0; i < data.Count; i++)
        {
            TempData info = data[i];
            if (info.classInfo == "添加更多")
            {
                continue;
            }
            if (isFrist)
            {
                temps[tIndex].isWar = info.isWar;
                temps[tIndex].tempList.Add(info);
                name = info.name;
                isFrist = false;
            }
            else
            {
                if (info.name == name)
                {
                    temps[tIndex].tempList.Add(info);
                }
                else
                {
                    name = info.name;
                    temps.Add(new CabInfo());
                    tIndex++;
                    temps[tIndex].isWar = info.isWar;
                    temps[tIndex].tempList.Add(info);
                }
            }

        }
        return temps;
    }
}
