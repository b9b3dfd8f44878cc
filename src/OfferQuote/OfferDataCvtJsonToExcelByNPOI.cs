/*
 * Exports price quote data (cabinets with line items of sizes, areas, counts and prices) to legacy
 * .xls workbooks with NPOI, then hands the file on: a native share on mobile, or a copy to a
 * user-chosen path on desktop. Each entry point first sets the static save paths and then builds
 * the workbook. Every cabinet-data sheet has three header rows, then for each cabinet a name row,
 * a heading row, one row per line item, a subtotal row and a blank merged row, and finally a
 * totals row of SUMIF formulas and a caption row. Rows and cells are pre-created in one pass and
 * filled later through GetRow/GetCell, so the row count computed up front must match what the fill
 * step walks. The older path keeps column count, row count, styles and the cupboard flag in static
 * fields shared across calls, while the generic Init<T> path passes a Styles object to Expects
 * instead. ShareFile runs last and reads back the file written to filePath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommFun;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using UnityEngine;
using OfferQuote.Customized;
using OfferQuote.Systematic;
using Object = System.Object;

namespace OfferQuote
{
    /// <summary>
    /// All members are static, so every export shares one set of paths, counters and styles; two
    /// exports must not run interleaved, or one overwrites the other's state.
    /// </summary>
    public class OfferDataCvtJsonToExcelByNPOI
    {
        /// <summary>
        /// Local export file: the configured export directory plus a fixed file name. Every writer
        /// writes here, and ShareFile reads it back.
        /// </summary>
        static string filePath;

        /// <summary>
        /// Desktop destination returned through GetPcSavePath; ShareFile copies the exported bytes
        /// here when not on a mobile platform.
        /// </summary>
        static string filePathPc;

        /// <summary>
        /// Number of columns the older path creates per row. CreateExcel and CreateExcels set it to
        /// customizedCatalogue.Count (9) before any sheet is built, and it drives the merges and
        /// the header layout.
        /// </summary>
        static int colMax = 0;

        /// <summary>
        /// Rows pre-created for the current sheet: 3 header rows, plus 4 fixed rows and one per
        /// line item for each cabinet, plus 2 trailing rows. The fill step must stay inside this
        /// count, because GetRow returns null for rows never created.
        /// </summary>
        static int rowMax = 0;

        //列名字
        public static List<string> customizedCatalogue = new List<string> { "分类", "高(米)", "宽(米)", "面积/长度", "数量", "产品规格", "单价(元)", "总价(元)", "备注" };

        /// <summary>
        /// Together with customizedCatalogue above, these lists hold sheet column headings. The
        /// customized list has nine entries, and their order is the column order that
        /// SetCabinetValue and SetLineValue fill, from 0 (category) to 8 (note).
        /// </summary>
        public static List<string> systematicCatalogue = new List<string> { "分类", "面积", "单价(元)", "总价(元)", "备注" };
        public static List<string> productCatalogue = new List<string> { "分类", "数量", "单价(元)", "总价(元)", "备注" };

        /// <summary>
        /// Label put in column C of each cabinet subtotal row; the area total formula sums column D
        /// only on rows whose column C holds exactly this text.
        /// </summary>
        public const string AREASUMNOTE = "板件面积小计";

        /// <summary>
        /// Label put in column G of each subtotal row; the price total formula matches it to sum
        /// column H.
        /// </summary>
        public const string PRICESUMNOTE = "价格小计";

        /// <summary>
        /// Index of the category column (C) into columnLabelList, whose entries are whole-column
        /// references A:A to J:J. Summary builds its formulas from column (C and D) and from column
        /// + 4 (G and H).
        /// </summary>
        static int column = 2;  //分类列为B列

        //行列的标准列
        static List<string> columnLabelList = new List<string>() { "A:A", "B:B", "C:C", "D:D", "E:E", "F:F", "G:G", "H:H", "I:I", "J:J" };

        /// <summary>
        /// Set by CreateExcel for the single-project export; CreateSheetByProjectData uses locals
        /// of the same names instead.
        /// </summary>
        static ProjectInformation projectInfo;
        static List<CabinetInfo> cabinetsList;

        //合计
        static int sheetsCount;

        /// <summary>
        /// Cupboard flag of the cabinet being written. SetCellValue sets it per cabinet, and
        /// SetCabinetValue reads it to format the area column as a length in m rather than an area
        /// in m².
        /// </summary>
        static bool isCup = false;


        /// <summary>
        /// Shared cell styles of the older path. CreateCellStyles assigns them, and CreateExcel and
        /// CreateSheetByProjectData assign standerdlStyle. A style belongs to the workbook that
        /// created it, so each new workbook must reassign these before its cells use them.
        /// </summary>
        static ICellStyle areaStyle;

        static ICellStyle unitPriceStyle;

        static ICellStyle totalPriceStyle;

        static ICellStyle catalogueStyle;

        static ICellStyle standerdlStyle;

        static ICellStyle lengthStyle;
        static ICellStyle nameStyle;

        //项目名称
        static ICellStyle titleStyle;

        static ICellStyle sizeStyle;


        /// <summary>
        /// Style set built by CreateStyles for the generic Init&lt;T&gt; path and handed to
        /// Expects.
        /// </summary>
        static Styles styles;
        //单个方案导出
        public static void Init(CabProjectData projectData)
        {


            // Single-project export. It resolves the customized export directory and creates it if
            // absent, so the FileStream in CreateExcel can create the file there.
            var path = CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            filePath = path + "方案分享.xls";

            if (filePath == null)
            {
                return;
            }

            // Only the Windows player and editor ask for a desktop destination; a null answer from
            // GetPcSavePath stops the export before any file is written.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                //pc

                filePathPc = GetPcSavePath(projectData.ProjectInfo);

                if (filePathPc == null)
                {
                    return;
                }

            }

            // Builds, writes and then shares the workbook; CreateExcel reads the filePath set
            // above and, through ShareFile, filePathPc.
            CreateExcel(projectData);


        }

        //多个方案汇总
        public static void Init(List<CabProjectData> projectDataList)
        {
            // Multi-project export into one workbook, with a sheet per project plus a summary
            // sheet.
            var path = CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            filePath = path + "方案分享.xls";

            if (filePath == null)
            {
                return;
            }

            // Unlike the single-project Init, any non-mobile platform asks for the desktop path,
            // with a fixed suggested name.
            if (!Application.isMobilePlatform)
            {
                //pc
                filePathPc = GetPcSavePath("方案汇总.xls");
                if (filePathPc == null)
                {
                    return;
                }
            }

            // CreateExcels writes the file at the end of CreateGatherSheet and then shares it.
            CreateExcels(projectDataList);
        }

        static string GetPcSavePath(ProjectInformation projectInfo)
        {
            // Suggests a file name of project, customer, quote kind, user and date joined by
            // underscores. For example, OfferState true gives name_customer_投影报价_user_date. The
            // path returned by SDKCall.instance.SaveExcelWindows is also kept in
            // ClientFrame.NativeManager.windowsSavePath, and the method returns null when that
            // path is null or empty.
            Debug.Log("editor || windowsPlayer model");

            string expand = "展开报价";
            if (projectInfo.OfferState)
            {
                expand = "投影报价";
            }
            ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SaveExcelWindows(projectInfo.ProjectName + "_" + projectInfo.CustomerName + "_"
                + expand + "_"
                + projectInfo.User + "_" + projectInfo.Date);
            if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
            {
                return null;
            }

            return ClientFrame.NativeManager.windowsSavePath;

        }

        //单个方案
        public static void CreateExcel(CabProjectData projectData)
        {
            // Single-sheet build. It lays out and styles every row first, fills the three header
            // rows (title, customer/phone, address/date), hands the body to SetCellValue, then
            // writes the file, shows a notice and shares it.
            colMax = customizedCatalogue.Count;
            //表头（标题，客户，地址，日期，）以及列名
            rowMax = 3;

            projectInfo = projectData.ProjectInfo;
            cabinetsList = projectData.CabinetsList;

            Debug.Log("创建文件");

            // FileMode.Create truncates any earlier export at filePath; the stream stays open
            // until the workbook is written into it.
            var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);//创建写入文件

            //创建Excel文件的对象
            HSSFWorkbook NPOIBook = new HSSFWorkbook();
            //添加一个sheet
            NPOIBook.CreateSheet(projectData.ProjectInfo.ProjectName);
            //创建一个sheet工作表
            HSSFSheet sheet = (HSSFSheet)NPOIBook.GetSheetAt(0);

            //冻结表头
            sheet.CreateFreezePane(0, rowMax);

            // Counts rows exactly as SetCellValue will consume them: name, heading, each line,
            // subtotal, blank. For example, cabinets with 3 and 5 lines give 3 + 7 + 9 + 2 = 21
            // rows.
            foreach (var p in cabinetsList)
            {
                //分类（一个模块）行
                rowMax += 1;
                //分类列名
                rowMax += 1;
                //每一行
                var linesList = p.linesList;
                rowMax += linesList.Count;
                //小计
                rowMax += 1;
                //空一行
                rowMax += 1;
            }

            //参考两个统计
            rowMax += 2;

            //标准单元格1 样式 所有excle文件单元格默认这个样式
            standerdlStyle = NPOIBook.CreateCellStyle();

            // Standard style, the default for every pre-created cell: 12 pt font, centred, thin
            // borders on all sides.
            IFont font = NPOIBook.CreateFont();
            font.FontName = "楷体";
            font.FontHeightInPoints = 12;

            standerdlStyle.SetFont(font);
            standerdlStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            standerdlStyle.VerticalAlignment = VerticalAlignment.Center;
            standerdlStyle.BorderTop = BorderStyle.Thin;
            standerdlStyle.BorderRight = BorderStyle.Thin;
            standerdlStyle.BorderBottom = BorderStyle.Thin;
            standerdlStyle.BorderLeft = BorderStyle.Thin;


            // Pre-creates every cell of every row with the standard style, so later GetRow/GetCell
            // calls do not return null. Height 480 is in twips (24 pt), and width 256 * 24 is 24
            // characters.
            for (int i = 0; i < rowMax; i++)
            {
                IRow row = sheet.CreateRow(i);
                row.Height = 480;
                for (int j = 0; j < colMax; j++)
                {
                    sheet.SetColumnWidth(j, 256 * 24);
                    row.CreateCell(j).CellStyle = standerdlStyle;

                }


            }

            //添加合并单元格（横向或者竖向）
            //表头标题列合并
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, colMax - 1));

            // Title row text is the project name, plus 投影 when OfferState is true or 展开 otherwise,
            // plus 报价. Row 0 is merged across all colMax columns.
            string State;
            if (projectInfo.OfferState)
            {
                State = "投影";
            }
            else
            {
                State = "展开";
            }

            //标题行
            IRow row0 = sheet.GetRow(0);
            ICell row0Cell0 = row0.GetCell(0);
            row0Cell0.SetCellValue(projectInfo.ProjectName + State + "报价");

            // 1000 twips is 50 pt, which leaves room for the 30 pt title font.
            row0.Height = 1000;

            ICellStyle titleStyle = NPOIBook.CreateCellStyle();

            IFont font1 = NPOIBook.CreateFont();
            font1.FontName = "楷体";
            font1.IsBold = true;
            font1.FontHeightInPoints = 30;

            titleStyle.SetFont(font1);
            titleStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            titleStyle.VerticalAlignment = VerticalAlignment.Center;

            row0Cell0.CellStyle = titleStyle;


            //名称行
            var centerIndex = colMax / 2 + 1;

            // The two info rows split at centerIndex. With colMax 9 it is 9 / 2 + 1 = 5, so A
            // holds the label, B to E (merged) the customer name, F the phone label, and G to I
            // (merged) the phone. Row 2 repeats this layout for address and date.
            IRow row1 = sheet.GetRow(1);
            ICell row1Cell0 = row1.GetCell(0);
            ICell row1Cell1 = row1.GetCell(1);
            ICell row1Cell2 = row1.GetCell(centerIndex);
            ICell row1Cell3 = row1.GetCell(centerIndex + 1);
            row1Cell0.SetCellValue("客户");
            sheet.AddMergedRegion(new CellRangeAddress(1, 1, 1, centerIndex - 1));
            row1Cell1.SetCellValue(projectInfo.CustomerName);
            row1Cell2.SetCellValue("电话");
            row1Cell3.SetCellValue(projectInfo.CustomerPhone);
            sheet.AddMergedRegion(new CellRangeAddress(1, 1, centerIndex + 1, colMax - 1));


            IRow row2 = sheet.GetRow(2);
            ICell row2Cell0 = row2.GetCell(0);
            ICell row2Cell1 = row2.GetCell(1);
            ICell row2Cell2 = row2.GetCell(centerIndex);
            ICell row2Cell3 = row2.GetCell(centerIndex + 1);
            row2Cell0.SetCellValue("地址");
            sheet.AddMergedRegion(new CellRangeAddress(2, 2, 1, centerIndex - 1));
            row2Cell1.SetCellValue(projectInfo.Address);
            row2Cell2.SetCellValue("日期");
            row2Cell3.SetCellValue(projectInfo.Date);
            sheet.AddMergedRegion(new CellRangeAddress(2, 2, centerIndex + 1, colMax - 1));




            // Fills the cabinet blocks from row 3 onward, plus the totals; it relies on the rowMax
            // counted above being large enough.
            SetCellValue(sheet, cabinetsList);




            // The workbook must be written before the stream is released; ShareFile then reopens
            // the same file to read its bytes.
            NPOIBook.Write(fs);
            fs.Dispose();
            fs.Close();
            NPOIBook.Close();

            Debug.Log("导出完成");
            //tips
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                var script = obj.GetComponent<HintInfoView>();
                script.SetInit("导出成功", 3);
            });

            // Hands the just-written file to ShareFile, which uses filePathPc on desktop.
            ShareFile(filePath);
        }



        //多个方案
        public static void CreateExcels(List<CabProjectData> projectDataList)
        {
            // colMax is fixed for all sheets here, while CreateSheetByProjectData resets rowMax
            // per sheet. sheetsCount is read later by CreateGatherSheet to size the summary sheet.
            colMax = customizedCatalogue.Count;
            //表头（标题，客户，地址，日期，）以及列名
            rowMax = 3;
            sheetsCount = projectDataList.Count;


            Debug.Log("创建文件");

            // Opening and disposing the stream at once creates the file at filePath if it does not
            // exist. The workbook itself is written later by CreateGatherSheet with
            // FileMode.Create.
            var fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);//创建写入文件
            fs.Dispose();

            //创建Excel文件的对象
            HSSFWorkbook NPOIBook = new HSSFWorkbook();


            // Sheets are added in list order, so sheet index i holds project i; CreateGatherSheet
            // depends on this to link and sum each project. The number passed is i + 1, and it
            // prefixes the sheet name.
            for (int i = 0; i < projectDataList.Count; i++)
            {
                var temp = projectDataList[i];
                CreateSheetByProjectData(NPOIBook, i + 1, temp);
            }

            //建立汇总目录
            CreateGatherSheet(NPOIBook);

            // The write already happened inside CreateGatherSheet, so sharing can follow directly.
            Debug.Log("汇总完成");
            ShareFile(filePath);

        }

        //标准列样式
        public static void CreateCellStyles(HSSFSheet sheet)
        {
            // Creates the shared numeric and name styles on the sheet's workbook and stores them
            // in the static fields, replacing styles from any earlier workbook. SetCellValue runs
            // it once per sheet, so a multi-sheet workbook gets a new set of style objects for
            // each sheet.
            var NPOIBook = sheet.Workbook;
            //自定义单元格格式
            IDataFormat dataFormatCustom = NPOIBook.CreateDataFormat();

            IFont font = NPOIBook.CreateFont();
            font.FontName = "楷体";
            font.FontHeightInPoints = 12;

            areaStyle = NPOIBook.CreateCellStyle();
            // Areas show three decimals with an m² suffix; for example, 1.2 displays as 1.200m².
            areaStyle.DataFormat = dataFormatCustom.GetFormat("0.000\"m²\"");
            areaStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            areaStyle.VerticalAlignment = VerticalAlignment.Center;
            areaStyle.BorderTop = BorderStyle.Thin;
            areaStyle.BorderBottom = BorderStyle.Thin;
            areaStyle.BorderLeft = BorderStyle.Thin;
            areaStyle.BorderRight = BorderStyle.Thin;
            areaStyle.SetFont(font);

            unitPriceStyle = NPOIBook.CreateCellStyle();
            // Prices show two decimals followed by 元, so 12.5 displays as 12.50元. Unit and total
            // price use separate style objects with the same settings.
            unitPriceStyle.DataFormat = dataFormatCustom.GetFormat("0.00元");
            unitPriceStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            unitPriceStyle.VerticalAlignment = VerticalAlignment.Center;
            unitPriceStyle.BorderTop = BorderStyle.Thin;
            unitPriceStyle.BorderBottom = BorderStyle.Thin;
            unitPriceStyle.BorderLeft = BorderStyle.Thin;
            unitPriceStyle.BorderRight = BorderStyle.Thin;
            unitPriceStyle.SetFont(font);

            totalPriceStyle = NPOIBook.CreateCellStyle();
            totalPriceStyle.DataFormat = dataFormatCustom.GetFormat("0.00元");
            totalPriceStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            totalPriceStyle.VerticalAlignment = VerticalAlignment.Center;
            totalPriceStyle.BorderTop = BorderStyle.Thin;
            totalPriceStyle.BorderBottom = BorderStyle.Thin;
            totalPriceStyle.BorderLeft = BorderStyle.Thin;
            totalPriceStyle.BorderRight = BorderStyle.Thin;
            totalPriceStyle.SetFont(font);

            lengthStyle = NPOIBook.CreateCellStyle();
            // Lengths show three decimals with an m suffix. SetCabinetValue also uses this style
            // for the area column of cupboard cabinets.
            lengthStyle.DataFormat = dataFormatCustom.GetFormat("0.000\"m\"");
            lengthStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            lengthStyle.VerticalAlignment = VerticalAlignment.Center;
            lengthStyle.BorderTop = BorderStyle.Thin;
            lengthStyle.BorderBottom = BorderStyle.Thin;
            lengthStyle.BorderLeft = BorderStyle.Thin;
            lengthStyle.BorderRight = BorderStyle.Thin;
            lengthStyle.SetFont(font);

            // Left-aligned cabinet name style, applied to the merged name row.
            nameStyle = NPOIBook.CreateCellStyle();
            nameStyle.DataFormat = dataFormatCustom.GetFormat("G/通用格式");
            nameStyle.Alignment = HorizontalAlignment.Left;// 水平居左  
            nameStyle.VerticalAlignment = VerticalAlignment.Center;
            nameStyle.BorderTop = BorderStyle.Thin;
            nameStyle.BorderBottom = BorderStyle.Thin;
            nameStyle.BorderLeft = BorderStyle.Thin;
            nameStyle.BorderRight = BorderStyle.Thin;
            nameStyle.SetFont(font);


            // Bold 16 pt heading style, stored in catalogueStyle.
            catalogueStyle = NPOIBook.CreateCellStyle();
            IFont font1 = NPOIBook.CreateFont();
            font1.FontName = "楷体";
            font1.FontHeightInPoints = 16;
            font1.IsBold = true;
            catalogueStyle.SetFont(font1);
            catalogueStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            catalogueStyle.VerticalAlignment = VerticalAlignment.Center;
            catalogueStyle.BorderTop = BorderStyle.Thin;
            catalogueStyle.BorderBottom = BorderStyle.Thin;
            catalogueStyle.BorderLeft = BorderStyle.Thin;
            catalogueStyle.BorderRight = BorderStyle.Thin;
        }


        /// <summary>
        /// Writes the nine customized headings into cells 0 to 8 of an existing row. The row needs
        /// at least customizedCatalogue.Count pre-created cells, or GetCell returns null.
        /// </summary>
        public static void SetCatalogue(IRow row)
        {
            for (int i = 0; i < customizedCatalogue.Count; i++)
            {
                var cell = row.GetCell(i);
                cell.SetCellValue(customizedCatalogue[i]);
                cell.CellStyle = standerdlStyle;
            }

        }





        /// <summary>
        /// Fills one line-item row column by column in customizedCatalogue order. Height, width,
        /// area and count are written only when greater than zero, so a zero or negative value
        /// leaves that cell blank with its pre-created standard style. Size, unit price, total
        /// price and note are always written.
        /// </summary>
        public static void SetCabinetValue(IRow lineRow, OneLineInfo oneLineInfo)
        {

            var index = 0;
            {
                var cell = lineRow.GetCell(index);
                cell.SetCellValue(oneLineInfo.lineClass);
                cell.CellStyle = standerdlStyle;
            }
            index++;
            {
                var cell1 = lineRow.GetCell(index);
                if (oneLineInfo.height > 0)
                {
                    cell1.SetCellValue(oneLineInfo.height);
                    cell1.CellStyle = lengthStyle;
                }
            }
            index++;
            {
                var cell2 = lineRow.GetCell(index);
                if (oneLineInfo.width > 0)
                {
                    cell2.SetCellValue(oneLineInfo.width);
                    cell2.CellStyle = lengthStyle;
                }
            }
            index++;

            {
                var cell3 = lineRow.GetCell(index);
                // The area column format follows the static isCup set by SetCellValue for the
                // current cabinet: a length in m for cupboards, an area in m² otherwise.
                if (oneLineInfo.area.value > 0)
                {
                    cell3.SetCellValue(oneLineInfo.area.value);
                    if (isCup)
                    {
                        cell3.CellStyle = lengthStyle;

                    }
                    else
                    {
                        cell3.CellStyle = areaStyle;
                    }
                }
            }
            index++;

            {
                var cell4 = lineRow.GetCell(index);
                if (oneLineInfo.count > 0)
                {
                    cell4.SetCellValue(oneLineInfo.count);
                    cell4.CellStyle = standerdlStyle;
                }
            }
            index++;

            {
                var cell5 = lineRow.GetCell(index);
                cell5.SetCellValue(oneLineInfo.size);
                cell5.CellStyle = standerdlStyle;
            }
            index++;

            {
                var cell6 = lineRow.GetCell(index);
                cell6.SetCellValue(oneLineInfo.unitPrice);
                cell6.CellStyle = unitPriceStyle;
            }
            index++;

            {
                var cell7 = lineRow.GetCell(index);
                cell7.SetCellValue(oneLineInfo.totalPrice);
                cell7.CellStyle = totalPriceStyle;
            }
            index++;

            {
                var cell8 = lineRow.GetCell(index);
                cell8.SetCellValue(oneLineInfo.note);
                cell8.CellStyle = standerdlStyle;
            }

        }

        /// <summary>
        /// Writes a cabinet subtotal: the area label in C and areaSum in D, then the price label in
        /// G and priceSum in H. Summary's SUMIF formulas find these rows by their labels, so moving
        /// either pair to other columns breaks the grand totals.
        /// </summary>
        internal static void SetReginSummary(IRow summaryRow, float areaSum, float priceSum)
        {
            var index = 2;

            {
                var cell2 = summaryRow.GetCell(index);
                cell2.SetCellValue(AREASUMNOTE);
                cell2.CellStyle = standerdlStyle;

            }
            index++;

            {
                var cell3 = summaryRow.GetCell(index);
                cell3.SetCellValue(areaSum);
                cell3.CellStyle = areaStyle;
            }
            index++;

            // Jumps to column G for the price pair, leaving E and F of the subtotal row as
            // pre-created.
            index = 6;

            {
                var cell6 = summaryRow.GetCell(index);
                cell6.SetCellValue(PRICESUMNOTE);
                cell6.CellStyle = standerdlStyle;

            }
            index++;

            {
                var cell7 = summaryRow.GetCell(index);
                cell7.SetCellValue(priceSum);
                cell7.CellStyle = totalPriceStyle;
            }

        }

        /// <summary>
        /// Merges the blank spacer row after each cabinet block across all colMax columns.
        /// </summary>
        internal static void CreateSpliteLine(HSSFSheet sheet, int row)
        {
            sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, colMax - 1));
        }



        //计算板件面积总计（展开 属于系统化模块 定制柜模块为分类面积之和（名称相同 类别相同的相加））
        internal static void Summary(HSSFSheet sheet, int lineIndex)
        {

            // Writes the grand totals row at lineIndex and a merged caption row below it, so
            // rowMax must include both rows (the + 2 added when counting). The totals are stored
            // as formulas, not numbers. For example, SUMIF(C:C,"板件面积小计",D:D) adds every column D
            // value whose column C holds AREASUMNOTE.
            IRow summaryRow = sheet.GetRow(lineIndex);

            //面积
            var cell2 = summaryRow.GetCell(2);
            cell2.SetCellValue("板件面积(与长度)总计");
            var cell3 = summaryRow.GetCell(3);
            // column is 2, so columnLabelList gives C:C and D:D here, and G:G and H:H for the
            // price formula below.
            cell3.SetCellFormula(string.Format("SUMIF({0},\"{1}\",{2})", columnLabelList[column], AREASUMNOTE, columnLabelList[column + 1]));
            cell3.CellStyle = areaStyle;

            var cell6 = summaryRow.GetCell(6);
            cell6.SetCellValue("价格总计");
            var cell7 = summaryRow.GetCell(7);
            cell7.SetCellFormula(string.Format("SUMIF({0},\"{1}\",{2})", columnLabelList[column + 4], PRICESUMNOTE, columnLabelList[column + 4 + 1]));
            cell7.CellStyle = totalPriceStyle;

            //附注
            lineIndex++;
            //提示
            IRow caption = sheet.GetRow(lineIndex);

            // Caption text goes into the last pre-created row, merged across the sheet width.
            caption.GetCell(0).SetCellValue("以上数据仅做参考，具体结算以实际为准");

            sheet.AddMergedRegion(new CellRangeAddress(lineIndex,lineIndex,0,colMax-1));
        }
        /// <summary>
        /// Adds the summary sheet after all project sheets and writes the whole workbook to
        /// filePath. The rows are: 0 title, 1 headings, 2 to sheetsCount + 1 one per project, then
        /// total, blank, contact, blank and caption. That is why 7 + sheetsCount rows are created;
        /// for example, 3 projects give 10 rows, indices 0 to 9.
        /// </summary>
        private static void CreateGatherSheet(HSSFWorkbook hssfworkbook)
        {
            HSSFSheet sheetGather = (HSSFSheet)hssfworkbook.CreateSheet("汇总");

            var rows = 7 + sheetsCount;
            var colums = 4;



            #region 一样的代码就不写重复样式


            // Pre-creates four columns of standard-style cells. standerdlStyle is the one left by
            // the last CreateSheetByProjectData call on this workbook, so this method must run
            // after the project sheets are built.
            for (int i = 0; i < rows; i++)
            {

                IRow row = sheetGather.CreateRow(i);
                row.Height = 480;
                for (int j = 0; j < colums; j++)
                {
                    sheetGather.SetColumnWidth(j, 256 * 20);
                    row.CreateCell(j).CellStyle = standerdlStyle;
                }


            }

            // title
            sheetGather.AddMergedRegion(new CellRangeAddress(0, 0, 0, colums - 1));

            IRow row0 = sheetGather.GetRow(0);
            row0.Height = 1000;

            ICell cell0 = row0.GetCell(0);
            cell0.SetCellValue("方案汇总");

            //自定义单元格格式
            IDataFormat dataFormatCustom = hssfworkbook.CreateDataFormat();

            IFont font = hssfworkbook.CreateFont();
            font.FontName = "楷体";
            font.FontHeightInPoints = 12;

            // These locals shadow the static fields of the same name. The amount style shows one
            // decimal with 元.
            var unitPriceStyle = hssfworkbook.CreateCellStyle();
            unitPriceStyle.DataFormat = dataFormatCustom.GetFormat("0.0元");
            unitPriceStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            unitPriceStyle.VerticalAlignment = VerticalAlignment.Center;
            unitPriceStyle.BorderTop = BorderStyle.Thin;
            unitPriceStyle.BorderBottom = BorderStyle.Thin;
            unitPriceStyle.BorderLeft = BorderStyle.Thin;
            unitPriceStyle.BorderRight = BorderStyle.Thin;
            unitPriceStyle.SetFont(font);


            ICellStyle titleStyle = hssfworkbook.CreateCellStyle();

            IFont titleFont = hssfworkbook.CreateFont();
            titleFont.FontName = "楷体";
            titleFont.IsBold = true;
            titleFont.FontHeightInPoints = 30;

            titleStyle.SetFont(titleFont);
            titleStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            titleStyle.VerticalAlignment = VerticalAlignment.Center;

            cell0.CellStyle = titleStyle;

            ICellStyle catalogueStyle = sheetGather.Workbook.CreateCellStyle();

            IFont font1 = sheetGather.Workbook.CreateFont();
            font1.FontName = "楷体";
            font1.FontHeightInPoints = 16;
            font1.IsBold = true;

            catalogueStyle.SetFont(font1);
            catalogueStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            catalogueStyle.VerticalAlignment = VerticalAlignment.Center;
            catalogueStyle.BorderTop = BorderStyle.Thin;
            catalogueStyle.BorderBottom = BorderStyle.Thin;
            catalogueStyle.BorderLeft = BorderStyle.Thin;
            catalogueStyle.BorderRight = BorderStyle.Thin;
            #endregion
            //汇总订单

            //表头
            sheetGather.AddMergedRegion(new CellRangeAddress(1, 1, 1, 2));
            // Headings go in row 1: 序号 in A, 方案 in merged B:C, and 金额 in D.
            IRow row1 = sheetGather.GetRow(1);
            row1.GetCell(0).SetCellValue("序号");
            row1.GetCell(0).CellStyle = catalogueStyle;

            row1.GetCell(1).SetCellValue("方案");
            row1.GetCell(1).CellStyle = catalogueStyle;

            row1.GetCell(3).SetCellValue("金额");
            row1.GetCell(3).CellStyle = catalogueStyle;

            int lineNum = 0;
            // Row i + 2 describes sheet i, which relies on the project sheets occupying indices 0
            // to sheetsCount - 1 in the same order as the list.
            for (int i = 0; i < sheetsCount; i++)
            {
                var lineIndex = i + 2;
                sheetGather.AddMergedRegion(new CellRangeAddress(lineIndex, lineIndex, 1, 2));
                IRow linerow = sheetGather.GetRow(lineIndex);

                linerow.GetCell(0).SetCellValue(i + 1);

                var sheet = hssfworkbook.GetSheetAt(i);

                // The scheme name is copied from the title cell of that sheet, which holds the
                // project name, 投影 or 展开, and 报价.
                linerow.GetCell(1).SetCellValue(sheet.GetRow(0).GetCell(0).ToString());
                string sheetName = hssfworkbook.GetSheetAt(i).SheetName;
                // Document hyperlink to cell A1 of the project sheet. The sheet name is quoted so
                // that names with spaces or other characters still form a valid reference.
                HSSFHyperlink hlink = new HSSFHyperlink(HyperlinkType.Document);
                hlink.Address = string.Format("'{0}'!A1", sheetName); // 跳转到对应sheet的A1
                linerow.GetCell(1).Hyperlink = hlink;
                linerow.GetCell(1).CellStyle = catalogueStyle;
                // The amount is that scheme sheet's price total, the value beside its "价格总计" label.
                linerow.GetCell(3).SetCellFormula(string.Format("SUMIF('{0}'!G:G,\"价格总计\",'{0}'!H:H)", sheetName.Replace("'", "''")));
                linerow.GetCell(3).CellStyle = unitPriceStyle;


                // After the loop, lineNum is sheetsCount + 2, the first row below the project
                // rows.
                lineNum = lineIndex + 1;
            }


            //计算合计/均价
            var lineRow = sheetGather.GetRow(lineNum);
            // Grand total row: the label goes in C and the sum of the amounts in D.
            lineRow.GetCell(2).SetCellValue("金额合计");
            // Adds the scheme amounts, spreadsheet rows 3 to the last scheme row.
            lineRow.GetCell(3).SetCellFormula(string.Format("SUM(D3:D{0})", sheetsCount + 2));
            lineRow.GetCell(3).CellStyle = unitPriceStyle;

            // The remaining rows follow one below another: a merged blank, the contact row,
            // another merged blank, and the merged caption.
            lineNum += 1;
            // 列合并
            sheetGather.AddMergedRegion(new CellRangeAddress(lineNum, lineNum,0,colums - 1));


            //联系方式
            lineNum += 1;
            var rowCaption = sheetGather.GetRow(lineNum);
            rowCaption.GetCell(0).SetCellValue("提供者");
            // Provider name and phone come from ConfigDataManger.Instance.userInfoStatus.info, so
            // that user info must be loaded before a multi-project export.
            rowCaption.GetCell(1).SetCellValue(ConfigDataManger.Instance.userInfoStatus.info.fullname);
            rowCaption.GetCell(2).SetCellValue("联系方式");

            rowCaption.GetCell(3).SetCellValue(ConfigDataManger.Instance.userInfoStatus.info.phone);


            lineNum += 1;
            // 列合并
            sheetGather.AddMergedRegion(new CellRangeAddress(lineNum, lineNum, 0, colums - 1));

            //提示
            lineNum += 1;
            sheetGather.AddMergedRegion(new CellRangeAddress(lineNum, lineNum, 0, colums - 1));
            IRow rowCaption1 = sheetGather.GetRow(lineNum);
            rowCaption1.GetCell(0).SetCellValue("以上数据仅做参考，具体结算以实际为准");



            // FileMode.Create replaces the placeholder file made by CreateExcels. The stream is
            // closed before ShareFile reopens the file.
            var filefs = new FileStream(filePath, FileMode.Create, FileAccess.Write);//创建写入文件

            //自动保存
            hssfworkbook.Write(filefs);
            filefs.Close();
            hssfworkbook.Close();
            
        }


        /// <summary>
        /// Builds one project sheet on the shared workbook with the same layout as CreateExcel,
        /// named v followed by the project name; for example, v = 2 and project Kitchen give sheet
        /// 2Kitchen. It neither writes nor shares; CreateGatherSheet writes the workbook once at
        /// the end.
        /// </summary>
        private static void CreateSheetByProjectData(HSSFWorkbook hssfworkbook,int v, CabProjectData projectData)
        {
            // rowMax restarts at the 3 header rows for each sheet; colMax comes from CreateExcels.
            rowMax = 3;

            ProjectInformation projectInfo = projectData.ProjectInfo;
            List<CabinetInfo> cabinetsList = projectData.CabinetsList;

            string sheetName = string.Format("{0}", v) + projectInfo.ProjectName;


            HSSFSheet sheet = (HSSFSheet)hssfworkbook.CreateSheet(sheetName);

            //冻结表头
            sheet.CreateFreezePane(0, rowMax);

            foreach (var p in cabinetsList)
            {
                //分类（一个模块）行
                rowMax += 1;
                //分类列名
                rowMax += 1;
                //每一行
                var linesList = p.linesList;
                rowMax += linesList.Count;
                //小计
                rowMax += 1;
                //空一行
                rowMax += 1;
            }

            //参考两个统计
            rowMax += 2;

            //标准单元格1 样式 所有excle文件单元格默认这个样式
            standerdlStyle = hssfworkbook.CreateCellStyle();

            // The standard style just created is stored in the static field for each sheet, so the
            // last one created is the one CreateGatherSheet uses later.
            var font = hssfworkbook.CreateFont();
            font.FontName = "楷体";
            font.FontHeightInPoints = 12;

            standerdlStyle.SetFont(font);
            standerdlStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            standerdlStyle.VerticalAlignment = VerticalAlignment.Center;
            standerdlStyle.BorderTop = BorderStyle.Thin;
            standerdlStyle.BorderRight = BorderStyle.Thin;
            standerdlStyle.BorderBottom = BorderStyle.Thin;
            standerdlStyle.BorderLeft = BorderStyle.Thin;


            for (int i = 0; i < rowMax; i++)
            {
                var row = sheet.CreateRow(i);
                row.Height = 480;
                for (int j = 0; j < colMax; j++)
                {
                    sheet.SetColumnWidth(j, 256 * 24);
                    row.CreateCell(j).CellStyle = standerdlStyle;

                }


            }

            //添加合并单元格（横向或者竖向）
            //表头标题列合并
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, colMax - 1));

            string State;
            if (projectInfo.OfferState)
            {
                State = "投影";
            }
            else
            {
                State = "展开";
            }

            //标题行
            var row0 = sheet.GetRow(0);
            var row0Cell0 = row0.GetCell(0);
            row0Cell0.SetCellValue(projectInfo.ProjectName + State + "报价");

            row0.Height = 1000;

            ICellStyle titleStyle = hssfworkbook.CreateCellStyle();

            IFont font1 = hssfworkbook.CreateFont();
            font1.FontName = "楷体";
            font1.IsBold = true;
            font1.FontHeightInPoints = 30;

            titleStyle.SetFont(font1);
            titleStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            titleStyle.VerticalAlignment = VerticalAlignment.Center;

            row0Cell0.CellStyle = titleStyle;


            //名称行
            var centerIndex = colMax / 2 + 1;

            var row1 = sheet.GetRow(1);
            var row1Cell0 = row1.GetCell(0);
            var row1Cell1 = row1.GetCell(1);
            var row1Cell2 = row1.GetCell(centerIndex);
            var row1Cell3 = row1.GetCell(centerIndex + 1);
            row1Cell0.SetCellValue("客户");
            sheet.AddMergedRegion(new CellRangeAddress(1, 1, 1, centerIndex - 1));
            row1Cell1.SetCellValue(projectInfo.CustomerName);
            row1Cell2.SetCellValue("电话");
            row1Cell3.SetCellValue(projectInfo.CustomerPhone);
            sheet.AddMergedRegion(new CellRangeAddress(1, 1, centerIndex + 1, colMax - 1));


            var row2 = sheet.GetRow(2);

            var row2Cell0 = row2.GetCell(0);
            var row2Cell1 = row2.GetCell(1);
            var row2Cell2 = row2.GetCell(centerIndex);
            var row2Cell3 = row2.GetCell(centerIndex + 1);
            row2Cell0.SetCellValue("地址");
            sheet.AddMergedRegion(new CellRangeAddress(2, 2, 1, centerIndex - 1));
            row2Cell1.SetCellValue(projectInfo.Address);
            row2Cell2.SetCellValue("日期");
            row2Cell3.SetCellValue(projectInfo.Date);
            sheet.AddMergedRegion(new CellRangeAddress(2, 2, centerIndex + 1, colMax - 1));


            // Fills the cabinet blocks and totals. Through CreateCellStyles this also replaces the
            // static styles with ones made on this workbook.
            SetCellValue(sheet, cabinetsList);


        }



        /// <summary>
        /// Walks the cabinets from row 3, with cabinetEndRow as a cursor that advances exactly as
        /// rowMax was counted: name row, heading row, one row per line, subtotal, blank.
        /// CreateCellStyles runs first because every writer below reads the static styles. With an
        /// empty cabinet list, the totals land on row 3 and the caption on row 4, the 5 rows
        /// created.
        /// </summary>
        static void SetCellValue(HSSFSheet sheet, List<CabinetInfo> cabinetsList)
        {
            CreateCellStyles(sheet);

            var lastColIndex = colMax;
            var cabinetEndRow = 3;


            for (int i = 0; i < cabinetsList.Count; i++)
            {
                CabinetInfo temp = cabinetsList[i];

                // isCup must be set before the line rows, because SetCabinetValue reads it for
                // every row of this cabinet.
                isCup = temp.isCupBoard;

                var cabinetNameRow = sheet.GetRow(cabinetEndRow);
                cabinetNameRow.HeightInPoints = 24;
                // The name row is merged across all columns; lastColIndex is colMax, so the merge
                // ends at column colMax - 1.
                sheet.AddMergedRegion(new CellRangeAddress(cabinetEndRow, cabinetEndRow, 0, lastColIndex - 1));
                var nameCell = cabinetNameRow.GetCell(0);
                nameCell.SetCellValue(temp.CabinetName);
                nameCell.CellStyle = nameStyle;

                cabinetEndRow += 1;

                //列名
                SetCatalogue(sheet.GetRow(cabinetEndRow));
                cabinetEndRow += 1;

                //详细列数据
                var allLine = temp.linesList;

                for (int j = 0; j < allLine.Count; j++)
                {
                    SetCabinetValue(sheet.GetRow(cabinetEndRow), allLine[j]);

                    cabinetEndRow += 1;
                }

                //分类签 小计
                SetReginSummary(sheet.GetRow(cabinetEndRow), temp.areaSum, temp.priceSum);
                cabinetEndRow += 1;

                //空行
                CreateSpliteLine(sheet, cabinetEndRow);
                cabinetEndRow += 1;

            }


            // cabinetEndRow now points at the first of the two trailing rows counted into rowMax.
            Summary(sheet, cabinetEndRow);


        }

        /// <summary>
        /// Reads the whole exported file into memory. On mobile it passes the path, a title and the
        /// bytes as Base64 to SDKCall.instance.NativeShareFile; elsewhere it writes the bytes to
        /// filePathPc with CommFuns.SaveFile. With OpenOrCreate, a missing file is created empty
        /// and shared as zero bytes instead of throwing.
        /// </summary>
        public static void ShareFile(string path)
        {
            Debug.Log("打开分享");

            var fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            fs.Seek(0, SeekOrigin.Begin);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, (int)fs.Length);
            fs.Flush();
            fs.Dispose();
            fs.Close();

            // The loading view is opened before the hand-off and closed after it, all within this
            // one call.
            UIMgr.Instance.Open("LoadingView", false, null);
            if (Application.isMobilePlatform)
            {
                SDKCall.instance.NativeShareFile(path, "方案分享", Convert.ToBase64String(bytes));
            }
            else
            {
                // filePathPc holds whatever the last Init stored; the desktop copy goes there.
                CommFuns.SaveFile(filePathPc, bytes);
            }
            UIMgr.Instance.Close("LoadingView");

            Debug.Log("分享完成");
        }

        #region 系统化导出Excel相关  和订货单导出逻辑不一样  区分化进行   且从加载模型界面直接导出
        //系统化导出和订货单公用一个通道  订货单可以有多个方案 但是系统化只有一个

        public static bool isCustomized = true;


        #region 加载模型界面导出按钮导出  与系统化和订货单导出不同  包含多个方案导出
        //加载模型界面导出按钮导出  与系统化和订货单导出不同  包含多个方案导出
        //将所有方案统一存在一个excle中  第一个方案按照原始模板进行导出，第二个及以上sheet临时导出
        //每一个方案都加入存档序号 目的是给分享文件重新命名区分

        public static void Init<T>(Object data)
        {

            // Generic entry point that picks the data kind from the type argument T, not from the
            // runtime type of data. data is cast to that type, so a mismatch throws
            // InvalidCastException. Each accepted type becomes a list (a single item is wrapped)
            // and goes to Expects with the styles built here. isCustomized is set before
            // InitSavePath because that method picks the export directory from it; a false result
            // ends the export. Any other T logs an error and closes the workbook without writing
            // it.
            HSSFWorkbook NPOIBook = new HSSFWorkbook();

            // Styles are created on this workbook and stored in the static styles field; they can
            // only be used on cells of this workbook.
            styles = CreateStyles(ref NPOIBook);

            if (typeof(T).Equals(typeof(HouseOfferPrice)))
            {
                isCustomized = false;
                if (!InitSavePath())
                {
                    return;
                }

                // A single HouseOfferPrice is wrapped in a one-item list, so both systematic
                // branches make the same call.
                HouseOfferPrice houseOfferPrice = (HouseOfferPrice)data;
                List<HouseOfferPrice> dataList = new List<HouseOfferPrice>() { houseOfferPrice };

                Expects.CreateSheetsBySystematic(NPOIBook, dataList, styles);

            }
            else if (typeof(T).Equals(typeof(List<HouseOfferPrice>)))
            {
                isCustomized = false;
                if (!InitSavePath())
                {
                    return;
                }

                List<HouseOfferPrice> dataList = (List<HouseOfferPrice>)data;

                Expects.CreateSheetsBySystematic(NPOIBook, dataList, styles);

            }
            else if (typeof(T).Equals(typeof(CabProjectData)))
            {
                isCustomized = true;
                if (!InitSavePath())
                {
                    return;
                }
                CabProjectData projectData = (CabProjectData)data;
                // A single project is wrapped in a one-item list, matching the list branch below.
                List<CabProjectData> projectDataList = new List<CabProjectData>() { projectData };

                Expects.CreateSheetsByCustomized(NPOIBook, projectDataList, styles);
            }
            else if (typeof(T).Equals(typeof(List<CabProjectData>)))
            {
                isCustomized = true;
                if (!InitSavePath())
                {
                    return;
                }
                List<CabProjectData> projectDataList = (List<CabProjectData>)data;

                Expects.CreateSheetsByCustomized(NPOIBook, projectDataList, styles);
            }
            else
            {
                Debug.LogError("传入数据类型错误!");
                NPOIBook.Close();
                return;
            }

            // FileMode.Create replaces the placeholder file InitSavePath created. The stream is
            // released before ShareFile reads the file back.
            var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);//创建写入文件 

            NPOIBook.Write(fs);

            fs.Dispose();
            fs.Close();

            Debug.Log("报价数据处理完成");
            ShareFile(filePath);

        }

        /// <summary>
        /// Returns false when the desktop save dialog is cancelled, and the export then stops.
        /// </summary>
        private static bool InitSavePath()
        {
            // Picks the systematic directory unless isCustomized is true, creates it if needed and
            // sets filePath inside it. When no file exists yet, an empty one is created; Dispose
            // releases the handle that File.Create returns, so later streams can open the file.
            var path = CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Systematic);
            if (isCustomized)
            {
                path = CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized);
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            filePath = path + "方案分享.xls";
            if (!File.Exists(filePath))
            {
                File.Create(filePath).Dispose();
            }


            // Desktop only: asks for the destination, with 方案分享 as the suggested name.
            if (!Application.isMobilePlatform)
            {
                //pc
                filePathPc = GetPcSavePath("方案分享");
                if (filePathPc == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Works like the ProjectInformation overload but takes the caller's suggested name. It
        /// stores the result in ClientFrame.NativeManager.windowsSavePath and returns null for a
        /// null or empty answer.
        /// </summary>
        static string GetPcSavePath(string fileName)
        {
            Debug.Log("editor || windowsPlayer model");

            ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SaveExcelWindows(fileName);
            if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
            {
                return null;
            }

            return ClientFrame.NativeManager.windowsSavePath;

        }




        /// <summary>
        /// Builds the nine bordered styles of the Init&lt;T&gt; path on one workbook and packs them
        /// into a Styles object in constructor order: area, unit price, total price, standard,
        /// catalogue, length, cabinet name, title, size. Fonts differ from the older path: standard
        /// cells use a bold 12 pt font, catalogue cells a plain 12 pt one, the cabinet name a bold
        /// 16 pt one and the title a bold 25 pt one. The workbook is taken by ref but never
        /// reassigned.
        /// </summary>
        static Styles CreateStyles(ref HSSFWorkbook hssfworkbook)
        {
            // 定制单元格格式
            IDataFormat dataFormatM2 = hssfworkbook.CreateDataFormat();
            IDataFormat dataFormatM = hssfworkbook.CreateDataFormat();
            IDataFormat dataFormatUnitPrice = hssfworkbook.CreateDataFormat();
            IDataFormat dataFormatCostPrice = hssfworkbook.CreateDataFormat();




            IFont fontNormal = hssfworkbook.CreateFont();
            fontNormal.FontName = "楷体";
            fontNormal.IsBold = false;
            fontNormal.FontHeightInPoints = 12;

            IFont fontCabName = hssfworkbook.CreateFont();
            fontCabName.IsBold = true;
            fontCabName.FontName = "楷体";
            fontCabName.FontHeightInPoints = 25;

            IFont fontTableName = hssfworkbook.CreateFont();
            fontTableName.IsBold = true;
            fontTableName.FontName = "楷体";
            fontTableName.FontHeightInPoints = 12;

            IFont fontCatalogName = hssfworkbook.CreateFont();
            fontCatalogName.IsBold = true;
            fontCatalogName.FontName = "楷体";
            fontCatalogName.FontHeightInPoints = 16;

            ICellStyle areaStyle = hssfworkbook.CreateCellStyle();
            areaStyle.DataFormat = dataFormatM2.GetFormat("0.000\"m²\"");
            areaStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            areaStyle.VerticalAlignment = VerticalAlignment.Center;
            areaStyle.BorderTop = BorderStyle.Thin;
            areaStyle.BorderBottom = BorderStyle.Thin;
            areaStyle.BorderLeft = BorderStyle.Thin;
            areaStyle.BorderRight = BorderStyle.Thin;
            areaStyle.SetFont(fontNormal);

            ICellStyle unitPriceStyle = hssfworkbook.CreateCellStyle();
            unitPriceStyle.DataFormat = dataFormatUnitPrice.GetFormat("0.00元");
            unitPriceStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            unitPriceStyle.VerticalAlignment = VerticalAlignment.Center;
            unitPriceStyle.BorderTop = BorderStyle.Thin;
            unitPriceStyle.BorderBottom = BorderStyle.Thin;
            unitPriceStyle.BorderLeft = BorderStyle.Thin;
            unitPriceStyle.BorderRight = BorderStyle.Thin;
            unitPriceStyle.SetFont(fontNormal);

            ICellStyle totalPriceStyle = hssfworkbook.CreateCellStyle();
            // Total price shows one decimal, so 1234.56 displays as 1234.6元, while unit price
            // keeps two decimals.
            totalPriceStyle.DataFormat = dataFormatCostPrice.GetFormat("0.0元");
            totalPriceStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            totalPriceStyle.VerticalAlignment = VerticalAlignment.Center;
            totalPriceStyle.BorderTop = BorderStyle.Thin;
            totalPriceStyle.BorderBottom = BorderStyle.Thin;
            totalPriceStyle.BorderLeft = BorderStyle.Thin;
            totalPriceStyle.BorderRight = BorderStyle.Thin;
            totalPriceStyle.SetFont(fontNormal);

            ICellStyle lengthStyle = hssfworkbook.CreateCellStyle();
            lengthStyle.DataFormat = dataFormatM.GetFormat("0.000\"m\"");
            lengthStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            lengthStyle.VerticalAlignment = VerticalAlignment.Center;
            lengthStyle.BorderTop = BorderStyle.Thin;
            lengthStyle.BorderBottom = BorderStyle.Thin;
            lengthStyle.BorderLeft = BorderStyle.Thin;
            lengthStyle.BorderRight = BorderStyle.Thin;
            lengthStyle.SetFont(fontNormal);

            ICellStyle sizeStyle = hssfworkbook.CreateCellStyle();
            // Size shows as a whole number with an mm suffix, so 600 displays as 600mm. A number
            // format has an effect only when the cell holds a number.
            sizeStyle.DataFormat = dataFormatM.GetFormat("0\"mm\"");
            sizeStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            sizeStyle.VerticalAlignment = VerticalAlignment.Center;
            sizeStyle.BorderTop = BorderStyle.Thin;
            sizeStyle.BorderBottom = BorderStyle.Thin;
            sizeStyle.BorderLeft = BorderStyle.Thin;
            sizeStyle.BorderRight = BorderStyle.Thin;
            sizeStyle.SetFont(fontNormal);

            ICellStyle cabNameStyle = hssfworkbook.CreateCellStyle();
            cabNameStyle.DataFormat = dataFormatM.GetFormat("G/通用格式");
            cabNameStyle.Alignment = HorizontalAlignment.Left;// 水平居左  
            cabNameStyle.VerticalAlignment = VerticalAlignment.Center;
            cabNameStyle.BorderTop = BorderStyle.Thin;
            cabNameStyle.BorderBottom = BorderStyle.Thin;
            cabNameStyle.BorderLeft = BorderStyle.Thin;
            cabNameStyle.BorderRight = BorderStyle.Thin;
            cabNameStyle.SetFont(fontCatalogName);

            ICellStyle standerdlStyle = hssfworkbook.CreateCellStyle();
            standerdlStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            standerdlStyle.VerticalAlignment = VerticalAlignment.Center;
            standerdlStyle.BorderTop = BorderStyle.Thin;
            standerdlStyle.BorderBottom = BorderStyle.Thin;
            standerdlStyle.BorderLeft = BorderStyle.Thin;
            standerdlStyle.BorderRight = BorderStyle.Thin;
            standerdlStyle.SetFont(fontTableName);

            ICellStyle catalogueStyle = hssfworkbook.CreateCellStyle();
            catalogueStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            catalogueStyle.VerticalAlignment = VerticalAlignment.Center;
            catalogueStyle.BorderTop = BorderStyle.Thin;
            catalogueStyle.BorderBottom = BorderStyle.Thin;
            catalogueStyle.BorderLeft = BorderStyle.Thin;
            catalogueStyle.BorderRight = BorderStyle.Thin;
            catalogueStyle.SetFont(fontNormal);

            ICellStyle titleStyle = hssfworkbook.CreateCellStyle();
            titleStyle.Alignment = HorizontalAlignment.Center;// 水平居中  
            titleStyle.VerticalAlignment = VerticalAlignment.Center;
            titleStyle.BorderTop = BorderStyle.Thin;
            titleStyle.BorderBottom = BorderStyle.Thin;
            titleStyle.BorderLeft = BorderStyle.Thin;
            titleStyle.BorderRight = BorderStyle.Thin;
            titleStyle.SetFont(fontCabName);

            return new Styles(areaStyle,
                unitPriceStyle,
                totalPriceStyle,
                standerdlStyle,
                catalogueStyle,
                lengthStyle,
                cabNameStyle,
                titleStyle,
                sizeStyle);
        }



        /// <summary>
        /// Adds one sheet per project, named with its zero-based index and project name (for
        /// example, 0-Kitchen), and fills it through CreateForm. CreateForm reads rows with GetRow,
        /// so the sheet's rows must already exist, as CreateCells makes them.
        /// </summary>
        static void CreateSheets(HSSFWorkbook hssfworkbook, List<CabProjectData> projectDataList, Styles styles)
        {
            for (int i = 0; i < projectDataList.Count; i++)
            {
                CabProjectData temp = projectDataList[i];
                CreateForm((HSSFSheet)hssfworkbook.CreateSheet(string.Format("{0}-{1}", i, temp.ProjectInfo.ProjectName)), temp, styles);
            }

        }

        /// <summary>
        /// Pre-creates the rows and cells for one project sheet. It counts 3 header rows, then 4
        /// fixed rows plus one per line for each cabinet, then 2 trailing rows. For example,
        /// cabinets with 2 and 6 lines give 3 + 6 + 10 + 2 = 21 rows of nine cells each, all styled
        /// with styles.standerdlStyle.
        /// </summary>
        static void CreateCells(HSSFSheet sheet, Styles styles, CabProjectData projectData)
        {

            var lastColIndex = customizedCatalogue.Count;

            List<CabinetInfo> cabinetsList = projectData.CabinetsList;

            int endIndex = 3;

            for (int i = 0; i < cabinetsList.Count; i++)
            {
                endIndex += cabinetsList[i].linesList.Count;
                endIndex += 4;

            }

            endIndex += 2;


            for (int i = 0; i < endIndex; i++)
            {
                var lineRow = sheet.CreateRow(i);
                lineRow.Height = 480;
                for (int j = 0; j < lastColIndex; j++)
                {
                    sheet.SetColumnWidth(j, 256 * 24);
                    lineRow.CreateCell(j).CellStyle = styles.standerdlStyle;
                }


            }


        }

        /// <summary>
        /// Fills a pre-created sheet: header rows first, then the cabinet blocks and totals from
        /// row 3.
        /// </summary>
        static void CreateForm(HSSFSheet sheet, CabProjectData projectData, Styles styles)
        {
            ProjectInformation projectInfo = projectData.ProjectInfo;
            List<CabinetInfo> cabinetsList = projectData.CabinetsList;

            SetHeader(sheet, projectInfo, styles);


            SetCellValue(sheet, cabinetsList, styles);

        }

        /// <summary>
        /// Freezes the three header rows and lays them out from the width of row 0. LastCellNum is
        /// one past the last cell index, so nine pre-created cells give 9, a title merge over
        /// columns 0 to 8, and a centerIndex of 9 / 2 + 1 = 5. Unlike CreateExcel, the title here
        /// is only the project name, with no 投影 or 展开 suffix.
        /// </summary>
        static void SetHeader(HSSFSheet sheet, ProjectInformation projectInfo, Styles styles)
        {

            //冻结表头
            sheet.CreateFreezePane(0, 3);

            //添加合并单元格（横向或者竖向）
            //表头标题列合并
            var firstRow = sheet.GetRow(0);
            firstRow.Height = 1000;
            var lastColIndex = firstRow.LastCellNum;
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, lastColIndex - 1));
            var titleOrder = firstRow.GetCell(0);
            titleOrder.SetCellValue(projectInfo.ProjectName);
            titleOrder.CellStyle = styles.titleStyle;



            //客户信息
            var centerIndex = lastColIndex / 2 + 1;

            var titleRow = sheet.GetRow(1);
            var titleRowCell0 = titleRow.GetCell(0);
            var titleRowCell1 = titleRow.GetCell(1);
            var titleRowCell2 = titleRow.GetCell(centerIndex);
            var titleRowCell3 = titleRow.GetCell(centerIndex + 1);
            titleRowCell0.SetCellValue("客户");
            sheet.AddMergedRegion(new CellRangeAddress(1, 1, 1, centerIndex - 1));
            titleRowCell1.SetCellValue(projectInfo.CustomerName);
            titleRowCell2.SetCellValue("电话");
            titleRowCell3.SetCellValue(projectInfo.CustomerPhone);
            sheet.AddMergedRegion(new CellRangeAddress(1, 1, centerIndex + 1, lastColIndex - 1));


            //客户信息

            var titleRow1 = sheet.GetRow(2);
            var titleRow1Cell0 = titleRow1.GetCell(0);
            var titleRow1Cell1 = titleRow1.GetCell(1);
            var titleRow1Cell2 = titleRow1.GetCell(centerIndex);
            var titleRow1Cell3 = titleRow1.GetCell(centerIndex + 1);
            titleRow1Cell0.SetCellValue("地址");
            sheet.AddMergedRegion(new CellRangeAddress(2, 2, 1, centerIndex - 1));
            titleRow1Cell1.SetCellValue(projectInfo.Address);
            titleRow1Cell2.SetCellValue("日期");
            titleRow1Cell3.SetCellValue(projectInfo.Date);
            sheet.AddMergedRegion(new CellRangeAddress(2, 2, centerIndex + 1, lastColIndex - 1));


        }

        /// <summary>
        /// Uses the same cursor walk as the static-style SetCellValue, but styles come from the
        /// argument, and each cabinet's isCupBoard goes straight to SetLineValue instead of through
        /// a static field. After the blocks, Reference writes the totals row and the next row
        /// becomes the merged caption, matching the 2 trailing rows CreateCells adds.
        /// </summary>
        static void SetCellValue(HSSFSheet sheet, List<CabinetInfo> cabinetsList, Styles styles)
        {
            var catalogue = customizedCatalogue;

            var cabinetEndRow = 3;


            for (int i = 0; i < cabinetsList.Count; i++)
            {
                CabinetInfo temp = cabinetsList[i];

                var cabinetNameRow = sheet.GetRow(cabinetEndRow);
                cabinetNameRow.HeightInPoints = 24;
                // The merge width is read from the row's own cell count rather than from a stored
                // column count.
                sheet.AddMergedRegion(new CellRangeAddress(cabinetEndRow, cabinetEndRow, 0, cabinetNameRow.LastCellNum - 1));
                var nameCell = cabinetNameRow.GetCell(0);
                nameCell.SetCellValue(temp.CabinetName);
                nameCell.CellStyle = styles.cabNameStyle;

                cabinetEndRow += 1;

                //列名
                SetCatalogue(sheet.GetRow(cabinetEndRow), catalogue, styles);
                cabinetEndRow += 1;

                //详细列数据
                var allLine = temp.linesList;

                for (int j = 0; j < allLine.Count; j++)
                {
                    SetLineValue(sheet.GetRow(cabinetEndRow), allLine[j], styles, temp.isCupBoard);

                    cabinetEndRow += 1;
                }

                //分类签 小计
                Summary(sheet.GetRow(cabinetEndRow), temp.areaSum, temp.priceSum, styles);
                cabinetEndRow += 1;

                //空行
                sheet.AddMergedRegion(new CellRangeAddress(cabinetEndRow, cabinetEndRow, 0, catalogue.Count - 1));
                cabinetEndRow += 1;

            }

            //参考两个统计
            Reference(sheet.GetRow(cabinetEndRow), styles);
            cabinetEndRow += 1;

            sheet.AddMergedRegion(new CellRangeAddress(cabinetEndRow, cabinetEndRow, 0, catalogue.Count - 1));

            var captionCell = sheet.GetRow(cabinetEndRow).GetCell(0);
            captionCell.SetCellValue("以上数据仅做参考，具体结算以实际为准");
            captionCell.CellStyle = styles.standerdlStyle;
        }

        /// <summary>
        /// Writes the given headings into cells 0 to n - 1 of a pre-created row with the catalogue
        /// style; the row needs at least catalogue.Count cells.
        /// </summary>
        static void SetCatalogue(IRow row, List<string> catalogue, Styles styles)
        {

            for (int i = 0; i < catalogue.Count; i++)
            {
                var cell = row.GetCell(i);
                cell.SetCellValue(catalogue[i]);
                cell.CellStyle = styles.catalogueStyle;
            }



        }

        /// <summary>
        /// Writes one line item in catalogue column order. Height, width, area and count are
        /// written only when above zero, but their number styles are applied either way, so a blank
        /// cell still carries the length or area format. The area column uses the length format for
        /// cupboards and the m² format otherwise, and size uses sizeStyle.
        /// </summary>
        static void SetLineValue(IRow row, OneLineInfo oneLineInfo, Styles styles, bool isCupBoard)
        {

            var cell0 = row.GetCell(0);
            cell0.SetCellValue(oneLineInfo.lineClass);
            cell0.CellStyle = styles.standerdlStyle;

            var cell1 = row.GetCell(1);
            if (oneLineInfo.height > 0)
            {
                cell1.SetCellValue(oneLineInfo.height);
            }
            cell1.CellStyle = styles.lengthStyle;

            var cell2 = row.GetCell(2);
            if (oneLineInfo.width > 0)
            {
                cell2.SetCellValue(oneLineInfo.width);
            }
            cell2.CellStyle = styles.lengthStyle;

            var cell3 = row.GetCell(3);
            if (oneLineInfo.area.value > 0)
            {
                cell3.SetCellValue(oneLineInfo.area.value);
            }
            if (isCupBoard)
            {
                cell3.CellStyle = styles.lengthStyle;

            }
            else
            {
                cell3.CellStyle = styles.areaStyle;
            }

            var cell4 = row.GetCell(4);
            if (oneLineInfo.count > 0)
            {
                cell4.SetCellValue(oneLineInfo.count);
            }
            cell4.CellStyle = styles.standerdlStyle;

            var cell5 = row.GetCell(5);
            cell5.SetCellValue(oneLineInfo.size);
            cell5.CellStyle = styles.sizeStyle;

            var cell6 = row.GetCell(6);
            cell6.SetCellValue(oneLineInfo.unitPrice);
            cell6.CellStyle = styles.unitPriceStyle;

            var cell7 = row.GetCell(7);
            cell7.SetCellValue(oneLineInfo.totalPrice);
            cell7.CellStyle = styles.totalPriceStyle;

            var cell8 = row.GetCell(8);
            cell8.SetCellValue(oneLineInfo.note);
            cell8.CellStyle = styles.standerdlStyle;
        }

        //小计
        static void Summary(IRow row, float areaSum, float priceSum, Styles styles)
        {
            // Writes a subtotal row in the same C/D and G/H positions as SetReginSummary, which
            // Reference's SUMIF formulas rely on. Column C is fetched with CreateCell rather than
            // GetCell, so a new cell object is placed at that index.
            var cell2 = row.CreateCell(2);
            cell2.SetCellValue(AREASUMNOTE);
            cell2.CellStyle = styles.standerdlStyle;


            var cell3 = row.GetCell(3);
            cell3.SetCellValue(areaSum);
            cell3.CellStyle = styles.areaStyle;

            var cell6 = row.GetCell(6);
            cell6.SetCellValue(PRICESUMNOTE);
            cell6.CellStyle = styles.standerdlStyle;


            var cell7 = row.GetCell(7);
            cell7.SetCellValue(priceSum);
            cell7.CellStyle = styles.totalPriceStyle;
        }

        //参考
        static void Reference(IRow row, Styles styles)
        {
            // Writes the grand totals as formulas over whole columns: D is summed where C equals
            // 板件面积小计, and H is summed where G equals 价格小计. These literals repeat AREASUMNOTE and
            // PRICESUMNOTE, so changing either constant means changing them here too.
            var cell2 = row.GetCell(2);
            cell2.SetCellValue("板件面积(与长度)总计");
            cell2.CellStyle = styles.standerdlStyle;

            var cell3 = row.GetCell(3);
            cell3.SetCellFormula(string.Format("SUMIF({0},\"板件面积小计\",{1})", "C:C", "D:D"));
            cell3.CellStyle = styles.areaStyle;

            var cell6 = row.GetCell(6);
            cell6.SetCellValue("价格总计");
            cell6.CellStyle = styles.standerdlStyle;


            var cell7 = row.GetCell(7);
            cell7.SetCellFormula(string.Format("SUMIF({0},\"价格小计\",{1})", "G:G", "H:H"));
            cell7.CellStyle = styles.totalPriceStyle;


        }
        #endregion





        #endregion

    }
}
