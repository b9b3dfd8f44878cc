/*
 * Writes quote data into an NPOI HSSF workbook through extension methods: one sheet per customized
 * (cabinet) or systematic (whole-house) project, then a 汇总 sheet that lists every earlier sheet.
 * For each project, CreateCells first builds a full grid of styled rows and cells sized from the
 * data. CreateForm then fills that grid through GetRow/GetCell, which only find cells the grid
 * already holds, so the row count computed in CreateCells must equal the rows SetCellValue walks
 * through. Subtotal rows carry fixed label texts, and the total-row SUMIF formulas and the summary
 * sheet's formulas search for those texts by exact match.
 */
using System;
using System.Collections.Generic;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using UnityEngine;
using OfferQuote.Customized;

namespace OfferQuote
{
    static class Expects
    {
        //定制报价转化表格
        public static void CreateSheetsByCustomized(this HSSFWorkbook hssfworkbook,List<CabProjectData> projectDataList,Styles styles)
        {
            //创建sheet，写入数据

            for (int index = 0; index < projectDataList.Count; index++)
            {
                CabProjectData cabProjectData = projectDataList[index];
                // SetHeader repeats this same OfferState-to-label choice for the sheet title.
                string offerState = "展开报价";
                if(cabProjectData.ProjectInfo.OfferState)
                {
                    offerState = "投影报价";
                }

                // The index prefix keeps sheet names distinct when two projects share a name.
                // Names take the form index_project_label.
                HSSFSheet HSSFSheet = (HSSFSheet)hssfworkbook.CreateSheet
                    (string.Format("{0}_{1}_{2}", index, cabProjectData.ProjectInfo.ProjectName, offerState));
                
                CreateCells(HSSFSheet, styles, cabProjectData);

                CreateForm(HSSFSheet, cabProjectData,styles);
  
            }

            // This runs after the loop because the summary sheet lists the sheets that exist at
            // this moment.
            CreateGatherSheet(hssfworkbook,styles);

        }
        //公装报价转化ExCel表
		public static void CreateSheetsBySystematic(this HSSFWorkbook hssfworkbook, List<Systematic.HouseOfferPrice> projectDataList, Styles styles)
		{
			//创建sheet，写入数据

			for (int index = 0; index < projectDataList.Count; index++)
			{
				Systematic.HouseOfferPrice projectData = projectDataList[index];
				string offerState = "全房报价";
                 
				HSSFSheet HSSFSheet = (HSSFSheet)hssfworkbook.CreateSheet
					(string.Format("{0}_{1}_{2}", index, projectData.ProjectInfo.ProjectName, offerState));

				CreateCells(HSSFSheet, styles, projectData);

				CreateForm(HSSFSheet, projectData, styles);

			}

            CreateGatherSheet(hssfworkbook, styles);

		}
        //共用一个表汇总
        public static void CreateGatherSheet(this HSSFWorkbook hssfworkbook, Styles styles)
        {
            // The summary layout is title, column header, one row per sheet, total, blank,
            // provider, blank and end note. That makes n + 7 rows, so 3 project sheets give 10.
            int rowMax = hssfworkbook.NumberOfSheets + 7;
            int colMax = 4;
            // Counted before the summary sheet is created, so the summary never lists itself.
            int sheetsCount = hssfworkbook.NumberOfSheets;
            ISheet sheet = (HSSFSheet)hssfworkbook.CreateSheet
                    ("汇总");//创建表并修改名称
            CreateCellsBySheet(sheet as HSSFSheet, rowMax, colMax,styles);

            int rowIndex = 0;

            #region 表头设置
            IRow rowTitle = sheet.GetRow(rowIndex);
			sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 3));
            rowTitle.HeightInPoints = 50;
            ICell titleCell = rowTitle.GetCell(0);
            titleCell.SetCellValue("方案汇总");
            titleCell.CellStyle = styles.titleStyle;

            rowIndex ++;

            IRow rowCatalogue = sheet.GetRow(rowIndex);
            rowCatalogue.HeightInPoints = 32;
            // Columns B and C are merged here and in every list row, so the scheme name spans two
            // columns and the amount sits in D.
            sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 1, 2));

            ICell cerialCell = rowCatalogue.GetCell(0);
            cerialCell.SetCellValue("序号");
            cerialCell.CellStyle = styles.catalogueStyle;

            ICell schemeCell = rowCatalogue.GetCell(1);
            schemeCell.SetCellValue("方案");
            schemeCell.CellStyle = styles.catalogueStyle;

            ICell totalPriceCell = rowCatalogue.GetCell(3);
            totalPriceCell.SetCellValue("金额");
            totalPriceCell.CellStyle = styles.catalogueStyle;
            #endregion

            #region 列表
            rowIndex ++;
            // firstIndex is the 1-based Excel row of the first list row, and lastIndex ends as the
            // 1-based row of the last one. With 3 sheets the list rows are indices 2 to 4, so the
            // total becomes SUM(D3:D5).
            int firstIndex = rowIndex + 1;

            for (int i = 0; i < sheetsCount; i++)
            {
                IRow rowPrice = sheet.GetRow(rowIndex);
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 1, 2));
                ICell bianhaoCell = rowPrice.GetCell(0);
                // Serial numbers are zero-padded to three digits, so sheet 0 shows 001.
                bianhaoCell.SetCellValue(string.Format("{0:000}", i + 1));
                bianhaoCell.CellStyle = styles.standerdlStyle;

                ICell schemeNameCell = rowPrice.GetCell(1);
                ISheet hssfSheet = hssfworkbook.GetSheetAt(i);
                // Each project sheet has its title in A1, written by SetHeader. Concatenating the
                // cell with an empty string turns it into its text.
                string cellTitle = hssfSheet.GetRow(0).GetCell(0) + "";
                schemeNameCell.SetCellValue(cellTitle);
                // A document hyperlink that jumps to cell A1 of that project sheet.
                schemeNameCell.Hyperlink = new HSSFHyperlink(HyperlinkType.Document)
                {
                    Address = string.Format("'{0}'!A1", hssfSheet.SheetName)
                };
                schemeNameCell.CellStyle = styles.standerdlStyle;

                // Each project sheet keeps its 价格总计 label and formula in C/D (systematic) or G/H
                // (customized). The static isCustomized flag picks one pair for every listed
                // sheet.
                string areaPos = "C:C";
                string timePos = "D:D";
                if(OfferDataCvtJsonToExcelByNPOI.isCustomized)
                {
                    areaPos = "G:G";
                    timePos = "H:H";
                }

                totalPriceCell = rowPrice.GetCell(3);
				// SUMIF finds the row whose label column reads 价格总计 and returns the total beside
				// it. Single quotes in sheet names are doubled so the quoted sheet reference still
				// parses.
				totalPriceCell.SetCellFormula(string.Format("SUMIF('{0}'!{1},\"价格总计\",'{2}'!{3})", hssfSheet.SheetName.Replace("'", "''"), areaPos, hssfSheet.SheetName.Replace("'", "''"), timePos));
				totalPriceCell.CellStyle = styles.totalPriceStyle;

                rowIndex ++;
            }
            int lastIndex = rowIndex;
            #endregion

            #region 汇总
            IRow rowReference = sheet.GetRow(rowIndex);
            ICell subtotalCell = rowReference.GetCell(2);
            subtotalCell.SetCellValue("金额合计");
            ICell refAreaCell = rowReference.GetCell(3);
            refAreaCell.SetCellFormula(string.Format("SUM(D{0}:D{1})", firstIndex, lastIndex));
            refAreaCell.CellStyle = styles.totalPriceStyle;

            rowIndex++;
            #endregion

            #region 提供者
            // A blank merged row separates the total from the provider line.
            sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, colMax-1));
            rowIndex ++;
			IRow rowEndNote = sheet.GetRow(rowIndex);
            rowEndNote.GetCell(0).SetCellValue("提供者");
            rowEndNote.GetCell(1).SetCellValue(ConfigDataManger.Instance.userInfoStatus.info.fullname);
            rowEndNote.GetCell(2).SetCellValue("联系方式");
            rowEndNote.GetCell(3).SetCellValue(ConfigDataManger.Instance.userInfoStatus.info.phone);

			rowIndex++;
            sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, colMax-1));
            rowIndex++;
			sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, colMax-1));
            IRow rowEndNote1 = sheet.GetRow(rowIndex);
            rowEndNote1.GetCell(0).SetCellValue("以上数据仅做参考，具体结算以实际为准");
            #endregion

        }

        //类型1
        public static void GetRowMaxByCabsList(this ref int rowMax, List<CabinetInfo> cabinetsList)
        {
            //计算最大行数=四例一组所有行数
            for (int i = 0; i < cabinetsList.Count; i++)
            {
                // Adds to whatever value the caller passes in. Each cabinet takes its lines plus 4
                // rows (name, column header, subtotal, spacer), then 2 more are added for the
                // total row and the end note. Unlike CreateCells, it does not add the 3 header
                // rows.
                rowMax += cabinetsList[i].linesList.Count;
                rowMax += 4;  //最后X行为空白行
            }
            //最后两行为参考面积
            rowMax += 2;
        }

        //类型2
        public static void CreateCells(this HSSFSheet sheet, Styles styles, CabProjectData projectData)
        {
            //计算最大列
            int colMax = OfferDataCvtJsonToExcelByNPOI.customizedCatalogue.Count;
            List<CabinetInfo> cabinetsList = projectData.CabinetsList;

            //计算最大行数=四例一组所有行数
            //最大行数，最大行-1=索引，[最大列，最大行]生成格子
            int rowMax = 3;
            // The count is 3 header rows, then each cabinet's lines plus its name, column-header,
            // subtotal and spacer rows, then the total and end-note rows, matching SetCellValue
            // row by row. Two cabinets of 5 and 3 lines give 3 + 9 + 7 + 2 = 21 rows.
            for (int i = 0; i < cabinetsList.Count; i++)
            {
                rowMax += cabinetsList[i].linesList.Count;
                rowMax += 4;  //最后X行为空白行
            }
            //最后两行为参考面积
            rowMax += 2;

            // The grid width is the length of the customized catalogue. CustomizedSetLineValue
            // writes up to column index 8, so that list needs at least 9 entries.
            CreateCellsBySheet(sheet, rowMax, colMax, styles);
        }

        //类型3
        public static void CreateCellsBySheet(this HSSFSheet sheet, int rowMax,int colMax, Styles styles)
        {
            //创建一个类型的板材组
            //格子数量 = 行数 * 列数
            for (int i = 0; i < rowMax; i++)
            {
                // Every row and cell is created up front with the standard style, so later
                // GetRow/GetCell calls inside rowMax × colMax return existing objects rather than
                // null.
                IRow rowsheet = sheet.CreateRow(i);
                // Row height is measured in twentieths of a point, so 480 is 24 pt.
                rowsheet.Height = 480;
                for (int j = 0; j < colMax; j++)
                {
                    // Column width is measured in 1/256 of a character, so 256*24 is 24
                    // characters; the same columns are set again on every row.
                    sheet.SetColumnWidth(j, 256*24);
                    ICell cell = rowsheet.CreateCell(j);
                    cell.CellStyle = styles.standerdlStyle;
                }
            }
        }
        //类型4
		public static void CreateCells(this HSSFSheet sheet, Styles styles, Systematic.HouseOfferPrice projectData)
		{
            //计算最大列
            int colMax = OfferDataCvtJsonToExcelByNPOI.systematicCatalogue.Count;
            List<Systematic.HouseOfferReginData> reginsList = projectData.ReginDataList;

            //计算最大行数
            int rowMax = 3;
            // Uses the same row count as the customized version, built from each region's items: 3
            // header rows, items plus 4 per region, then 2 more.
            for (int i = 0; i < reginsList.Count; i++)
            {
                rowMax += reginsList[i].ItemsList.Count;
                rowMax += 4;  //最后X行为空白行
            }
            //最后两行为参考面积
            rowMax += 2;

			// The width follows systematicCatalogue even though product regions get
			// productCatalogue headers, so that list must not be longer than the systematic one.
			CreateCellsBySheet(sheet, rowMax, colMax, styles);
		}

        //定制报价转化ExCel表
		public static void CreateForm(this HSSFSheet sheet, CabProjectData projectData, Styles styles)
        {
            // Assumes CreateCells has already built the grid. The header fills rows 0 to 2 and the
            // body starts at row 3.
            ProjectInformation projectInfo = projectData.ProjectInfo;
            List<CabinetInfo> cabinetsList = projectData.CabinetsList;

            int rowPos = sheet.LastRowNum;

            //输入表头
            SetHeader(sheet,projectInfo, styles);

            //输入表格
            SetCellValue(sheet, cabinetsList, styles);
        }
        //公装报价转化为Exel表
		public static void CreateForm(this HSSFSheet sheet, Systematic.HouseOfferPrice projectData, Styles styles)
		{
			ProjectInformation projectInfo = projectData.ProjectInfo;
			List<Systematic.HouseOfferReginData> reginsList = projectData.ReginDataList;

			int rowPos = sheet.LastRowNum;

			//输入表头
			SetHeader(sheet, projectInfo, styles);

			//输入表格
			SetCellValue(sheet, reginsList, styles);
		}

        //输入表头
		static void SetHeader(this HSSFSheet sheet,ProjectInformation projectInfo,Styles styles)
		{
            //冻结表头
            sheet.CreateFreezePane(0, 3);
            //设定表头
			IRow rowTitle = sheet.GetRow(0);
            // The freeze pane keeps rows 0 to 2 (title, customer, address) in view. A height of
            // 1000 twentieths of a point makes the title row 50 pt.
            rowTitle.Height = 1000;

            // LastCellNum is one past the last cell index, which equals the grid's column count,
            // so the title merges across every column.
            int maxCol = rowTitle.LastCellNum;
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, maxCol - 1));
            ICell titleCell = rowTitle.GetCell(0);

            // Non-customized exports always get the whole-house label; customized ones follow
            // OfferState.
            string offerState = " 全房报价";
             
            if(OfferDataCvtJsonToExcelByNPOI.isCustomized)
            {
                if (projectInfo.OfferState)
                {
                    offerState = " 投影报价";
                }
                else
                {
                    offerState = " 展开报价";
                }
            }
			titleCell.SetCellValue(projectInfo.ProjectName + offerState);
			titleCell.CellStyle = styles.titleStyle;

            // headerCol splits rows 1 and 2 into a left pair and a right pair. With 9 columns it
            // is 5: the value is merged over B–E, the label sits in F and the value is merged over
            // G–I. With 5 columns it is 3: the value covers B–C, the label sits in D and the value
            // in E.
            int headerCol = maxCol / 2 + 1;

			IRow rowCus = sheet.GetRow(1);
			rowCus.GetCell(0).SetCellValue("客户");
            sheet.AddMergedRegion(new CellRangeAddress(1, 1, 1, headerCol - 1));
			rowCus.GetCell(1).SetCellValue(projectInfo.CustomerName);
			rowCus.GetCell(headerCol).SetCellValue("电话");
			rowCus.GetCell(headerCol + 1).SetCellValue(projectInfo.CustomerPhone);
			// NPOI refuses a merge of one cell: with the 5 systematic columns the value stands alone in E.
			if (headerCol + 1 < maxCol - 1) sheet.AddMergedRegion(new CellRangeAddress(1, 1, headerCol + 1, maxCol - 1));

			IRow rowCusName = sheet.GetRow(2);
			rowCusName.GetCell(0).SetCellValue("地址");
			sheet.AddMergedRegion(new CellRangeAddress(2, 2, 1, headerCol - 1));
			rowCusName.GetCell(1).SetCellValue(projectInfo.Address);
			rowCusName.GetCell(headerCol).SetCellValue("日期");
			rowCusName.GetCell(headerCol + 1).SetCellValue(projectInfo.Date);
			if (headerCol + 1 < maxCol - 1) sheet.AddMergedRegion(new CellRangeAddress(2, 2, headerCol + 1, maxCol - 1));

		}
        //定制报价转化表格，方式2
        static void SetCellValue(this HSSFSheet sheet,List<CabinetInfo> cabinetsList,Styles styles)
        {
            // row walks the grid in the same order CreateCells counted it. Each cabinet's block is
            // name, column header, lines, subtotal, spacer.
            List<string> catalogue = OfferDataCvtJsonToExcelByNPOI.customizedCatalogue;

            //cell列表初始为3
            int row = 3;

            for (int i = 0; i < cabinetsList.Count; i++)
            {
                CabinetInfo cabinetInfo = cabinetsList[i];

                //设置柜子名称
                IRow rowCase = sheet.GetRow(row);
                // LastCellNum equals the grid width, so the cabinet name spans the whole row.
                sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, rowCase.LastCellNum - 1));
                ICell cabNameCell = rowCase.GetCell(0);
                cabNameCell.SetCellValue(cabinetInfo.CabinetName);
                cabNameCell.CellStyle = styles.cabNameStyle;
                row++;

                //设置表头
                rowCase = sheet.GetRow(row);
                rowCase.SetCatalogue(catalogue, styles);
                row++;
                //一排排展开
                List<OneLineInfo> linesList = cabinetInfo.linesList;
                for (int j = 0; j < linesList.Count; j++)
                {

                    IRow rowLine = sheet.GetRow(row);
                    // isCupBoard only changes how the area column is styled.
                    rowLine.CustomizedSetLineValue(linesList[j], styles,cabinetInfo.isCupBoard);
                    row++;
                }

                //设置行汇总结果
                rowCase = sheet.GetRow(row);
                // The subtotals come precomputed on the cabinet; they are not summed from the line
                // rows written above.
                rowCase.CustomizedSummary(cabinetInfo.areaSum, cabinetInfo.priceSum, styles);
                row++;

                //合并单元格，在写Excel表结尾的数据计算结果时需要参考每一列的数据
                sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, catalogue.Count - 1));
                row++;
            }

            //设置整体汇总结果
            IRow rowReference = sheet.GetRow(row);
            // The total row sits right after the last spacer, and its formulas sum every subtotal
            // row above it.
            rowReference.CustomizedReference(styles);
            row++;

            //合并单元格
            sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, catalogue.Count - 1));
            //准备工作结束
            IRow rowEndNote = sheet.GetRow(row);
            // The end note is the last row of the grid, at index rowMax - 1.
            ICell endNoteCell = rowEndNote.GetCell(0);
            endNoteCell.SetCellValue("以上数据仅做参考，具体结算以实际为准");
            endNoteCell.CellStyle = styles.standerdlStyle;
        }
        //公装报价转Excel表
        static void SetCellValue(this HSSFSheet sheet, List<Systematic.HouseOfferReginData> reginsList, Styles styles)
		{
			// catalogue starts as the systematic list and is swapped per region. The spacer and
			// end-note merges therefore use the width of the most recent region's catalogue.
			List<string> catalogue = OfferDataCvtJsonToExcelByNPOI.systematicCatalogue;

			//cell列表初始为3
			int row = 3;

			for (int i = 0; i < reginsList.Count; i++)
			{
				Systematic.HouseOfferReginData reginInfo = reginsList[i];

				//设置区域名称
				IRow rowCase = sheet.GetRow(row);
				sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, rowCase.LastCellNum - 1));
				ICell cabNameCell = rowCase.GetCell(0);
				cabNameCell.SetCellValue(reginInfo.ReginName);
				cabNameCell.CellStyle = styles.cabNameStyle;
				row++;

				//设置表头
				rowCase = sheet.GetRow(row);
                // Product regions use productCatalogue headers. Their lines show a count in column
                // B, and their subtotal has no area.
                if(reginInfo.IsProduct)
                {
                    catalogue = OfferDataCvtJsonToExcelByNPOI.productCatalogue;
                }
                else
                {
                    catalogue = OfferDataCvtJsonToExcelByNPOI.systematicCatalogue;
                }
				rowCase.SetCatalogue(catalogue, styles);
				row++;
				//一排排展开
                double areaSum = 0;
                // Unlike the customized path, subtotals are summed here from the items. Product
                // items add to areaSum too, but SystematicSummary does not write it for them.
                double priceSum = 0;
				List<Systematic.HouseOfferLine> linesList = reginInfo.ItemsList;
				for (int j = 0; j < linesList.Count; j++)
				{
					IRow rowLine = sheet.GetRow(row);
                    Systematic.HouseOfferLine item = linesList[j];

                    areaSum += item.area;
                    priceSum += item.totalPrice;

                    rowLine.SystematicSetLineValue(item, styles, reginInfo.IsProduct);
					row++;
				}

				//设置行汇总结果
				rowCase = sheet.GetRow(row);
				rowCase.SystematicSummary(areaSum, priceSum, styles, reginInfo.IsProduct);
				row++;

				//合并单元格，在写Excel表结尾的数据计算结果时需要参考每一列的数据
				sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, catalogue.Count - 1));
				row++;
			}

			//设置整体汇总结果
			IRow rowReference = sheet.GetRow(row);
			rowReference.SystematicReference(styles);
			row++;

			//合并单元格
			sheet.AddMergedRegion(new CellRangeAddress(row, row, 0, catalogue.Count - 1));
			//准备工作结束
			IRow rowEndNote = sheet.GetRow(row);
			ICell endNoteCell = rowEndNote.GetCell(0);
			endNoteCell.SetCellValue("以上数据仅做参考，具体结算以实际为准");
			endNoteCell.CellStyle = styles.standerdlStyle;
		}
        //定制表头
        public static void SetCatalogue(this IRow row,List<string> catalogue,Styles styles)
        {
            // Writes one label per catalogue entry, starting from column A, so the row must
            // already have that many cells.
            for (int i = 0; i < catalogue.Count; i++)
            {
                ICell catalogueCell = row.GetCell(i);
                catalogueCell.SetCellValue(catalogue[i]);
                catalogueCell.CellStyle = styles.catalogueStyle;
            }
        }
        //定制行属性
        public static void CustomizedSetLineValue(this IRow row,OneLineInfo oneLineInfo,Styles styles,bool isCupBoard)
        {
            //加工对象
            ICell classCell = row.GetCell(0);
            classCell.SetCellValue(oneLineInfo.lineClass);
            classCell.CellStyle = styles.standerdlStyle;

            //高
            if (oneLineInfo.height > 0)
            {
                ICell highCell = row.GetCell(1);
                // Lengths and area are rounded to 3 decimals with Math.Round's default to-even
                // rule at midpoints.
                highCell.SetCellValue(System.Math.Round(oneLineInfo.height,3));
                highCell.CellStyle = styles.lengthStyle;
            }
            //宽
            if (oneLineInfo.width > 0) 
            {
                ICell wideCell = row.GetCell(2);
                wideCell.SetCellValue(System.Math.Round(oneLineInfo.width,3));
                wideCell.CellStyle = styles.lengthStyle;
            }
            //面积
            if (oneLineInfo.area.value > 0)
            {
                ICell areaCell = row.GetCell(3);
				areaCell.SetCellValue(System.Math.Round(oneLineInfo.area.value,3));
                // Cupboard rows format this value with the length style instead of the area style.
                if (isCupBoard)
                {
                    areaCell.CellStyle = styles.lengthStyle;
                }
                else
                {
				    areaCell.CellStyle = styles.areaStyle;
                }
			}
            //数量
            if (oneLineInfo.count > 0)
            {
                ICell numberCell = row.GetCell(4);
                numberCell.SetCellValue(oneLineInfo.count);
                numberCell.CellStyle = styles.standerdlStyle;
            }
            //尺寸
            if (!string.IsNullOrEmpty(oneLineInfo.size))
            {
                ICell sizeCell = row.GetCell(5);
                // size is text parsed with the current culture. Text that does not parse, such as
                // "abc", is written as 0.
                if (!float.TryParse(oneLineInfo.size, out float epSize))
                {
                    epSize = 0;
                }
                sizeCell.SetCellValue(System.Math.Round
                                      (epSize,2));
                sizeCell.CellStyle = styles.sizeStyle;
            }
            //单价
            ICell unitPriceCell = row.GetCell(6);
            // Unit price (rounded to 2 decimals) and total (rounded to 1 decimal) are always
            // written, even when zero.
            unitPriceCell.SetCellValue(System.Math.Round(oneLineInfo.unitPrice,2));
            unitPriceCell.CellStyle = styles.unitPriceStyle;
            //合价
            ICell totalPriceCell = row.GetCell(7);
            totalPriceCell.SetCellValue(System.Math.Round(oneLineInfo.totalPrice,1));
            totalPriceCell.CellStyle = styles.totalPriceStyle;
           
            ICell noteCell = row.GetCell(8);
            noteCell.SetCellValue(oneLineInfo.note);
            noteCell.CellStyle = styles.standerdlStyle;

        }

        //公装行属性
		public static void SystematicSetLineValue(this IRow row, Systematic.HouseOfferLine oneLineInfo, Styles styles, bool isProduct)
		{
			//加工对象
			ICell classCell = row.GetCell(0);
			classCell.SetCellValue(oneLineInfo.classInfo);
			classCell.CellStyle = styles.standerdlStyle;

            // Column B holds the count for product regions and the area otherwise, matching the
            // header chosen in SetCellValue. Values here are written unrounded.
            ICell areaOrCountCell = row.GetCell(1);
            if (isProduct)
            {
				areaOrCountCell.SetCellValue(oneLineInfo.count);
				areaOrCountCell.CellStyle = styles.standerdlStyle;
            }
            else
            {
				areaOrCountCell.SetCellValue(oneLineInfo.area);
				areaOrCountCell.CellStyle = styles.areaStyle;
            }


            ICell unitPriceCell = row.GetCell(2);
            unitPriceCell.SetCellValue(oneLineInfo.unitPrice);
            unitPriceCell.CellStyle = styles.unitPriceStyle;

            ICell totalPriceCell = row.GetCell(3);
            totalPriceCell.SetCellValue(oneLineInfo.totalPrice);
            totalPriceCell.CellStyle = styles.totalPriceStyle;

			ICell noteCell = row.GetCell(4);
			noteCell.SetCellValue(oneLineInfo.note);
			noteCell.CellStyle = styles.standerdlStyle;

		}


        //定制分组汇总属性
        public static void CustomizedSummary(this IRow row, float areaSum, float priceSum, Styles styles)
        {
            //近似面积总和
			ICell nearbyAreaCell = row.CreateCell(2);
            // CreateCell on an already-created index replaces that cell, so its style must be set
            // again. The texts 板件面积小计 in C and 价格小计 in G are the keys that CustomizedReference's
            // SUMIFs match.
            nearbyAreaCell.SetCellValue("板件面积小计");
			nearbyAreaCell.CellStyle = styles.standerdlStyle;
			//近似面积
			ICell nearbyDataAreaCell = row.GetCell(3);
			nearbyDataAreaCell.SetCellValue(areaSum);
			nearbyDataAreaCell.CellStyle = styles.areaStyle;

			//价格总和
			ICell priceCell1 = row.GetCell(6);
			priceCell1.SetCellValue("价格小计");
			priceCell1.CellStyle = styles.standerdlStyle;
			//价格
			ICell priceCell2 = row.GetCell(7);
			priceCell2.SetCellValue(priceSum);
            priceCell2.CellStyle = styles.totalPriceStyle; 

		}
        //公装分组汇总属性
		public static void SystematicSummary(this IRow row, double areaSum, double priceSum, Styles styles, bool isProduct)
		{
            // Product regions get no area subtotal, so they never match the 面积小计 key in
            // SystematicReference and stay out of the area total. Their price subtotal still
            // counts.
            if (!isProduct)
            {
				//近似面积总和
				ICell nearbyAreaCell = row.CreateCell(0);
				nearbyAreaCell.SetCellValue("面积小计");
				nearbyAreaCell.CellStyle = styles.standerdlStyle;
				//近似面积
				ICell nearbyDataAreaCell = row.GetCell(1);
				nearbyDataAreaCell.SetCellValue(areaSum);
				nearbyDataAreaCell.CellStyle = styles.areaStyle;
            }


            //价格总和
			ICell priceCell1 = row.GetCell(2);
			priceCell1.SetCellValue("价格小计");
			priceCell1.CellStyle = styles.standerdlStyle;
			//价格
            ICell priceCell2 = row.GetCell(3);
            priceCell2.SetCellValue(priceSum);
			priceCell2.CellStyle = styles.totalPriceStyle;

		}


        //定制表格最后一排整体派生属性
        public static void CustomizedReference(this IRow row,Styles styles)
        {
            //近似面积总和
			ICell areaCell1 = row.GetCell(2);
			areaCell1.SetCellValue("板件面积(与长度)总计");
			areaCell1.CellStyle = styles.standerdlStyle;
			//近似面积
			ICell areaCell = row.GetCell(3);
            // RowNum is this row's 0-based index, which as a 1-based Excel row number is the row
            // just above. For a total row at index 20 the range is C1:C20, covering every subtotal
            // but not the formula's own row.
            areaCell.SetCellFormula(string.Format("SUMIF({0},\"{1}\",{2})", "C1:C" + row.RowNum, "板件面积小计", "D1:D" + row.RowNum));
			areaCell.CellStyle = styles.areaStyle;

			//价格总和
			ICell priceCell1 = row.GetCell(6);
			priceCell1.SetCellValue("价格总计");
			priceCell1.CellStyle = styles.standerdlStyle;
			//价格
			ICell priceCell2 = row.GetCell(7);
            // Sums every row whose column G reads 价格小计. The summary sheet later finds this cell
            // through the 价格总计 label in G.
            priceCell2.SetCellFormula(string.Format("SUMIF({0},\"{1}\",{2})", "G1:G" + row.RowNum, "价格小计", "H1:H" + row.RowNum));
            priceCell2.CellStyle = styles.totalPriceStyle;

        }
        //公装定制表格最后一排整体派生属性
		public static void SystematicReference(this IRow row, Styles styles)
		{
			//近似面积总和
			ICell areaCell1 = row.GetCell(0);
			areaCell1.SetCellValue("面积总计");
			areaCell1.CellStyle = styles.standerdlStyle;
			//近似面积
			ICell areaCell = row.GetCell(1);
			// Uses the same RowNum-based ranges as the customized total, with labels in A and C
			// and values in B and D. The summary sheet's default C:C and D:D columns point at this
			// 价格总计 pair.
			areaCell.SetCellFormula(string.Format("SUMIF({0},\"{1}\",{2})", "A1:A" + row.RowNum, "面积小计", "B1:B" + row.RowNum));
			areaCell.CellStyle = styles.areaStyle;

			//价格总和
			ICell priceCell1 = row.GetCell(2);
			priceCell1.SetCellValue("价格总计");
			priceCell1.CellStyle = styles.standerdlStyle;
			//价格
			ICell priceCell2 = row.GetCell(3);
			priceCell2.SetCellFormula(string.Format("SUMIF({0},\"{1}\",{2})", "C1:C" + row.RowNum, "价格小计", "D1:D" + row.RowNum));
			priceCell2.CellStyle = styles.totalPriceStyle;

		}
    }
}
