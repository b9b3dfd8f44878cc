/*
 * Lists the offer JSON files saved in the customized offer data folder as rows, tracks which ones
 * are checked, and merges the checked ones into one .xls workbook with a linked summary sheet.
 * Init scans the folder, fills SelectedFilesDictionary keyed by file name (all unchecked) and
 * creates one FileTemplateCtrl row per file. Searching and clearing rebuild the rows from that
 * dictionary, so check states survive filtering. Rows write their toggle state back through the
 * static Instance and call UpdateGatherButtonState. GatherProjects adds one sheet per checked file
 * through CreatSheet, appends the summary sheet, saves it as gatherFileName and then passes its
 * bytes to CommFuns.SaveFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommFun;
using Config;
using ZalreRen;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class PriceOffersGatheredView:UIBase
{
    /// <summary>
    /// Assigned in Awake. Rows use it to reach the dictionary, the select-all toggle and the gather
    /// button.
    /// </summary>
    public static PriceOffersGatheredView Instance;
    //控件
    public InputField searchInputFiled;
    public Toggle allSelectToggle;
    public Button gatherButton;
    public Button helpButton;
    public Button closeButton;
    public Button clearButton;


    //UI组件
    public GameObject searchLogo;
    //提示信息
    public GameObject nullInfo;
    //UI组件
    public Transform fileTemplate;
    //文件列表
    private FileInfo[] excelFiles;
    //选中文件列表
    public Dictionary<string, bool> SelectedFilesDictionary;
    //标记全选激活状态
    [NonSerialized]
    public bool isActive=true;
    //目录数据
    private MenuData catalogue = new MenuData();
    //文件保存路径
    private string newGatherFilePath;
    //pc端保存路径
    private string PcSavePath;
    //汇总文件名称
    private string gatherFileName;
    //是否初始化
    private bool isInit;
    //列数
    private int colMax;
    //行数
    private int rowMax;

    private void Awake()
    {
        // Awake runs before any Start, so rows created later always find Instance set.
        Instance = this;
    }

    private void Start()
    {
        
        // onEndEdit passes the final typed text, so the list filters once editing ends rather than
        // on each keystroke.
        searchInputFiled.onEndEdit.AddListener(Search);
        clearButton.onClick.AddListener(ClearSearchInputFiled);
        gatherButton.onClick.AddListener(GatherProjects);
        allSelectToggle.onValueChanged.AddListener(AllSelectCtrl);
        helpButton.onClick.AddListener(ShowHelpTip);
        closeButton.onClick.AddListener(QuitThisView);

    }

    //清除输入框
    void ClearSearchInputFiled()
    {
        searchInputFiled.text = null;
        // Setting the text to null and calling Search(null) takes the empty-query branch, which
        // restores the full list.
        Search(null);
        clearButton.gameObject.SetActive(false);
        searchLogo.SetActive(true);
    }

    //根据输入内容搜索并刷新
    void Search(string target)
    {
        if (target == null || target=="")
        {
            // An empty query clears all rows, rescans the folder and redraws. Because isInit is
            // false at this point, ShowFileInfoOnScreen draws from the existing dictionary, so
            // check states are kept and the scan result is not used for the rows.
            ClearChildObjects();
            GetFileData();
            ShowFileInfoOnScreen();
            nullInfo.SetActive(false);
            searchLogo.SetActive(true);
            clearButton.gameObject.SetActive(false);
            
            return;
        }
        searchLogo.SetActive(false);
        clearButton.gameObject.SetActive(true);
        ClearChildObjects();
        List<KeyValuePair<string,bool>> tempList = new List<KeyValuePair<string, bool>>();
        foreach (var item in SelectedFilesDictionary)
        {
            // The key is split on underscores, and the first two fields are matched with
            // case-sensitive Contains. These are the fields a row shows as project and customer
            // name. Example: "P_C_K_X_D.json" gives tempStrs[0] "P" and tempStrs[1] "C", so the
            // query "C" matches it.
            string[] tempStrs = item.Key.Replace(".xls", "").Split('_');
            string versionName_ = tempStrs[1];
            string projectName_ = tempStrs[0];
            if (versionName_.Contains(target) || projectName_.Contains(target))
            {
                tempList.Add(item);
            }
        }
        //判断符合文件是否存在
        if (tempList.Count>0)
        {
            nullInfo.SetActive(false);
            foreach (var item in tempList)
            {
                // Matching rows are recreated with their stored check state, so a filtered view
                // still reflects earlier selections.
                CreatFileInfoLine(item.Key,item.Value);
            }
        }
        else
        {
            //显示空白提示
            nullInfo.SetActive(true);
        }

    }

    void QuitThisView()
    {
        UIMgr.Instance.Close("PriceOffersGatheredView");
    }

    //汇总当前方案
    void GatherProjects()
    {
        // The summary always goes into the customized offer data folder under gatherFileName,
        // which Init sets.
        newGatherFilePath = CommFuns.GetFileLoadOutPath(ConfigInfo.OfferDataPath_Customized) + gatherFileName;
        //pc端获取文件路径
        if(Application.platform == RuntimePlatform.WindowsEditor||Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // On Windows editor or player a save dialog runs first. Cancelling it aborts before
            // any workbook is built. On other platforms this step is skipped and PcSavePath keeps
            // its previous value.
            PcSavePath = GetPcSavePath();
            if (PcSavePath == null)
            {
                return;
            }
        }
        
        HSSFWorkbook workbook = new HSSFWorkbook();
        // Only checked entries increment sheetNumber. The plan sheets are therefore named 方案1, 方案2
        // and so on, and the sheet for the nth checked file sits at index n-1, which the summary
        // loop relies on.
        int sheetNumber = 0;
        //生成各表
        foreach (var item in SelectedFilesDictionary)
        {
            if (item.Value)
            {
                sheetNumber++;
                HSSFSheet sheet = (HSSFSheet)workbook.CreateSheet($"方案{sheetNumber}");
                // Each plan sheet is filled from the file's OfferData by CreatSheet.
                CreatSheet(sheet, ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.OfferDataPath_Customized) + item.Key));

            }
        }
        // Read before the summary sheet is created, so sheetCount counts only the plan sheets, and
        // indices 0 to sheetCount-1 address them.
        int sheetCount = workbook.NumberOfSheets;
        ICellStyle styleCell = workbook.CreateCellStyle();
        IFont fontCell = workbook.CreateFont();
        fontCell.FontName = "楷体";
        fontCell.FontHeightInPoints = 12;
        styleCell.SetFont(fontCell);
        styleCell.Alignment = HorizontalAlignment.Center;
        styleCell.VerticalAlignment = VerticalAlignment.Center;
        styleCell.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
        styleCell.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
        styleCell.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
        styleCell.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;

        // Same as styleCell but with a 16 pt underlined font, used for the hyperlinked plan names.
        ICellStyle styleLink = workbook.CreateCellStyle();
        IFont fontLink = workbook.CreateFont();
        fontLink.FontName = "楷体";
        fontLink.FontHeightInPoints = 16;
        fontLink.Underline = FontUnderlineType.Single;
        styleLink.SetFont(fontLink);
        styleLink.Alignment = HorizontalAlignment.Center;
        styleLink.VerticalAlignment = VerticalAlignment.Center;
        styleLink.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
        styleLink.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
        styleLink.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
        styleLink.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;

        //汇总表
        ISheet sheetSummary = workbook.CreateSheet("汇总");
        //总行数
        int rIndex = 7 + sheetCount;
        // Every summary cell is pre-created with the bordered style, so later GetRow/GetCell calls
        // find existing cells. There are 7 + sheetCount rows: title, header, one per plan, total,
        // blank, provider, blank and disclaimer. For example, 3 plans use rows 0 to 9, and the
        // disclaimer lands on index sheetCount + 6.
        int cIndex = 4;
        for (int rowIndex = 0; rowIndex < rIndex; rowIndex++)
        {
            IRow row = sheetSummary.CreateRow(rowIndex);
            row.Height = 30 * 16;
            for (int colIndex = 0; colIndex < cIndex; colIndex++)
            {
                // Width is in 1/256 of a character, so 320*16 = 5120 gives about 20 characters.
                // Row height is in twentieths of a point, so 30*16 = 480 gives 24 pt.
                sheetSummary.SetColumnWidth(colIndex, 320 * 16);
                ICell cell= row.CreateCell(colIndex);
                cell.CellStyle = styleCell;
            }
        }




        //表头
        sheetSummary.AddMergedRegion(new CellRangeAddress(0, 0, 0, cIndex-1));
        IRow titleRow = sheetSummary.GetRow(0);
        ICell titleCell = titleRow.GetCell(0);
        titleCell.SetCellValue("方案汇总");
        // 50*20 = 1000 twentieths makes the title row 50 pt tall.
        titleRow.Height = 50 * 20;
        //中间
        //创建数值样式
        IDataFormat format = workbook.CreateDataFormat();
        IFont fontValue = workbook.CreateFont();
        fontValue.FontName = "楷体";
        fontValue.FontHeightInPoints = 12;
        ICellStyle styleValueCell = workbook.CreateCellStyle();
        // The custom format shows one decimal followed by 元; a formula result of 1234.5 displays
        // as 1234.5元.
        styleValueCell.DataFormat = format.GetFormat("0.0元");
        styleValueCell.Alignment = HorizontalAlignment.Center;
        styleValueCell.VerticalAlignment = VerticalAlignment.Center;
        styleValueCell.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
        styleValueCell.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
        styleValueCell.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
        styleValueCell.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
        styleValueCell.SetFont(fontValue);
        //表头
        ICellStyle styleTitleCell = workbook.CreateCellStyle();
        IFont fontTitle = workbook.CreateFont();
        fontTitle.FontName = "楷体";
        fontTitle.IsBold = true;
        fontTitle.FontHeightInPoints = 30;
        styleTitleCell.SetFont(fontTitle);
        styleTitleCell.Alignment = HorizontalAlignment.Center;
        styleTitleCell.VerticalAlignment = VerticalAlignment.Center;
        // The title gets its own bold 30 pt style without borders, replacing styleCell on the
        // merged A1 cell.
        titleCell.CellStyle = styleTitleCell;

        ICellStyle styleSubTitleCell = sheetSummary.Workbook.CreateCellStyle();
        //子表头
        IFont fonSubTitleCell = sheetSummary.Workbook.CreateFont();
        fonSubTitleCell.FontName = "楷体";
        fonSubTitleCell.FontHeightInPoints = 16;
        fonSubTitleCell.IsBold = true;
        styleSubTitleCell.SetFont(fonSubTitleCell);
        styleSubTitleCell.Alignment = HorizontalAlignment.Center;
        styleSubTitleCell.VerticalAlignment = VerticalAlignment.Center;
        styleSubTitleCell.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
        styleSubTitleCell.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
        styleSubTitleCell.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
        styleSubTitleCell.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;

        //进行合并
        sheetSummary.AddMergedRegion(new CellRangeAddress(1, 1, 1, 2));
        // Columns B and C are merged on the header row and on every plan row. The plan name
        // therefore sits in column index 1 and the amount in index 3, and index 2 is written only
        // on the total row.
        IRow tRow = sheetSummary.GetRow(1);
        tRow.GetCell(0).SetCellValue("序号");
        tRow.GetCell(1).SetCellValue("方案");
        tRow.GetCell(3).SetCellValue("金额");
        tRow.GetCell(0).CellStyle = styleSubTitleCell;
        tRow.GetCell(1).CellStyle = styleSubTitleCell;
        tRow.GetCell(3).CellStyle = styleSubTitleCell;

        // Used as a 1-based Excel row in the SUM formula. With 3 plans the data rows are indices 2
        // to 4 (Excel rows 3 to 5), lastRow becomes 5, and the formula is SUM(D2:D5). D2 is the
        // text header, which SUM ignores.
        int geneStartRow = 2;
        //最终行数
        int lastRow=0;
        //各方案数据行
        for (int i = 0; i < sheetCount; i++)
        {
            // Plan rows start directly under the header row at index 1.
            int row = i + 2;
            sheetSummary.AddMergedRegion(new CellRangeAddress(row, row, 1, 2));
            IRow dataRow= sheetSummary.GetRow(row);
            dataRow.GetCell(0).SetCellValue(i+1);
            ISheet pcSheet = workbook.GetSheetAt(i);
            // The plan name is copied from A1 of the plan sheet, where CreatSheet writes the
            // project name, type and 报价.
            dataRow.GetCell(1).SetCellValue(pcSheet.GetRow(0).GetCell(0).ToString());
            string pcSheetName = workbook.GetSheetAt(i).SheetName;
            // A document link to cell A1 of that plan sheet, with the sheet name quoted, so
            // clicking the name jumps to the sheet.
            HSSFHyperlink hyperlinkLink = new HSSFHyperlink(HyperlinkType.Document)
            {
                Address = $"'{pcSheetName}'!A1"
            };
            dataRow.GetCell(1).Hyperlink= hyperlinkLink;//应用超连接
            dataRow.GetCell(1).CellStyle = styleLink;
            // SUMIF scans F:H on the plan sheet, and for each cell reading 价格总计 it adds the cell
            // one column to its right in G:I. The amount therefore depends on that label being
            // written into the sheet by NPOIToExcelCtrl.SetCellValue.
            dataRow.GetCell(3).SetCellFormula($"SUMIF({pcSheet.SheetName}!{"F:H"},\"价格总计\",{pcSheet.SheetName}!{"G:I"})");
            dataRow.GetCell(3).CellStyle = styleValueCell;
            // After the loop, lastRow is the row just below the last plan, where the total goes.
            lastRow = row+1 ;
        }
        IRow t1Row = sheetSummary.GetRow(lastRow);
        t1Row.GetCell(2).SetCellValue("金额合计");
        t1Row.GetCell(3).SetCellFormula($"SUM(D{geneStartRow}:D{lastRow})");
        t1Row.GetCell(3).CellStyle = styleValueCell;
        // Moves to the next row, which is merged across all columns and left empty as a spacer.
        lastRow++;

        //提示语
        sheetSummary.AddMergedRegion(new CellRangeAddress(lastRow, lastRow,0,cIndex-1));
        lastRow++;
        IRow tbRow = sheetSummary.GetRow(lastRow);
        tbRow.GetCell(0).SetCellValue("提供者");
        // The provider's name and phone come from the signed-in user info held by
        // ConfigDataManger.
        tbRow.GetCell(1).SetCellValue(ConfigDataManger.Instance.userInfoStatus.info.fullname);
        tbRow.GetCell(2).SetCellValue("联系方式");
        tbRow.GetCell(3).SetCellValue(ConfigDataManger.Instance.userInfoStatus.info.phone);

        // Another merged spacer row, followed by the merged disclaimer row on the last pre-created
        // row.
        lastRow ++;
        sheetSummary.AddMergedRegion(new CellRangeAddress(lastRow, lastRow, 0, cIndex - 1));
        lastRow ++;
        sheetSummary.AddMergedRegion(new CellRangeAddress(lastRow, lastRow, 0, cIndex - 1));
        sheetSummary.GetRow(lastRow).GetCell(0).SetCellValue("以上数据仅做参考，具体结算以实际为准");

        //保存
        FileStream fileData = new FileStream(newGatherFilePath, FileMode.Create, FileAccess.Write);
        // The file is opened with FileMode.Create, so an earlier summary at the same path is
        // overwritten. Stream and workbook are closed before ShareGatherFile reopens the same path
        // for reading.
        workbook.Write(fileData);
        fileData.Close();
        workbook.Close();
        Debug.Log("汇总完成");
        UIMgr.Instance.Open("HintInfoView", false, obj =>
        {
            obj.GetComponent<HintInfoView>().SetInit("汇总完成!", 3);
        });
        // Runs after the completion hint is requested and copies the saved bytes to PcSavePath.
        ShareGatherFile();


    }

    void ShowHelpTip()
    {
        UIMgr.Instance.Open("HintFrameView", false, obj =>
        {
            // The callback goes through HintFrameView.Instance rather than the opened object obj.
            HintFrameView.Instance.SetInit("当前界面展示了所有报价过的方案,可单独分享或汇总分享!", null);
        });
    }

    //全选控件
    void AllSelectCtrl(bool isOn)
    {
        if (isOn)
        {
            // Checking select-all re-arms isActive, so the check always propagates. Unchecking
            // propagates only while isActive is still true, which is not the case when a row's
            // uncheck turned select-all off.
            isActive = true;
        }
        FileTemplateCtrl[] files = fileTemplate.parent.GetComponentsInChildren<FileTemplateCtrl>();
        if (files.Length == 0 || !isActive)
        {
            return;
        }

        for (int i = 0; i < files.Length; i++)
        {
            // Each row's toggle change runs its SwitchThisFile, which updates the dictionary. Rows
            // already in the target state are not notified, because the Toggle raises
            // onValueChanged only when its value changes.
            files[i].switchToggle.isOn=isOn;
        }

    }

    public void Init()
    {
        // isInit makes ShowFileInfoOnScreen build the dictionary from the disk scan. It is cleared
        // afterwards, so later refreshes reuse the dictionary and its check states.
        isInit = true;
        SelectedFilesDictionary = new Dictionary<string, bool>();
        // Starts disabled because nothing is checked yet; UpdateGatherButtonState enables it once
        // two files are checked.
        gatherButton.interactable = false;
        gatherFileName = "方案汇总.xls";
        GetFileData();
        ShowFileInfoOnScreen();
        catalogue = new MenuData();
        isInit = false;

    }
    //获取文件
    void GetFileData()
    {
        // Reset to an empty array first, so a missing folder yields no files instead of keeping an
        // old list.
        excelFiles = new FileInfo[0];
        string path = CommFuns.GetFileLoadOutPath(ConfigInfo.OfferDataPath_Customized);
        if (Directory.Exists(path))
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            // Only .json files directly in the folder are listed; subfolders are not searched.
            excelFiles = directoryInfo.GetFiles("*.json");
        }

    }
    //显示文件信息
    void ShowFileInfoOnScreen()
    {
        if (isInit)
        {
            SelectedFilesDictionary = new Dictionary<string, bool>();
            if (excelFiles.Length != 0)
            {
                for (int i = 0; i < excelFiles.Length; i++)
                {
                    FileInfo file = excelFiles[i];
                    // Hidden on the first file, so the empty-list hint disappears as soon as any
                    // file exists.
                    nullInfo.SetActive(false);
                    //创建文件行
                    CreatFileInfoLine(file.Name, false);
                    // The entry is added even when CreatFileInfoLine draws no row (a name with
                    // fewer than five fields), so such files still count in the dictionary.
                    SelectedFilesDictionary.Add(file.Name, false);
                }
            }
            else
            {
                Debug.Log("未获取到任何文件");
                nullInfo.SetActive(true);
            }
        }
        else
        {
            foreach (var item in SelectedFilesDictionary)
            {
                //创建文件行
                CreatFileInfoLine(item.Key, item.Value);
            }
        }

    }
    //生成文本
    void CreatFileInfoLine(string fileinfo, bool state=false)
    {
        // Fields are read as 0 project, 1 customer, 2 class and 4 date; field 3 is not displayed.
        // For example, "P_C_K_X_D.json" fills the labels with P, C, K and D.
        string[] infos = fileinfo.Replace(".json", "").Split('_');
        if (infos.Length >= 5)
        {
            string tfileName = infos[0];
            string tCusName = infos[1];
            string tClassInfo = infos[2];
            string tDateInfo = infos[4];
            // The template is cloned under the same parent and moved to the end of the list. Local
            // scale is reset to one because reparenting keeps world scale.
            Transform file = Instantiate(fileTemplate);
            file.SetParent(fileTemplate.parent);
            file.GetComponent<RectTransform>().localScale = Vector3.one;
            file.SetAsLastSibling();
            FileTemplateCtrl fileTemplateCtrl = file.GetComponent<FileTemplateCtrl>();
            fileTemplateCtrl.projectName.text = tfileName;
            fileTemplateCtrl.customerName.text = tCusName;
            fileTemplateCtrl.classInfo.text = tClassInfo;
            fileTemplateCtrl.creatDate.text = tDateInfo;
            fileTemplateCtrl.fileInfo.text = fileinfo;
            // The state is set before the clone is activated and before its Start adds listeners,
            // so restoring it does not write back into the dictionary.
            fileTemplateCtrl.switchToggle.isOn = state;
            file.gameObject.SetActive(true);
        }
    }

    //更新是否选中项
    public void UpdateGatherButtonState()
    {
        // An empty dictionary shows the empty-list hint; counting still runs and leaves the button
        // disabled.
        if (SelectedFilesDictionary.Count==0)
        {
            nullInfo.SetActive(true);
        }
        int sumCount = 0;
        foreach (var item in SelectedFilesDictionary)
        {
            if (item.Value)
            {
                sumCount++;
            }
        }
        // Gathering needs at least two checked files; with 0 or 1 checked the button stays
        // disabled.
        if (sumCount>1)
        {
            gatherButton.interactable=true;
        }
        else
        {
            gatherButton.interactable = false;
        }
    }

    void ShareGatherFile()
    {

        FileStream fs = new FileStream(newGatherFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        fs.Seek(0, SeekOrigin.Begin);
        var array = new byte[fs.Length];
        // The whole summary file is read into memory before SaveFile is called.
        fs.Read(array, 0, (int)fs.Length);
        fs.Flush();
        fs.Dispose();
        fs.Close();
        // The loading view is open only around the synchronous SaveFile call within this method.
        UIMgr.Instance.Open("LoadingView", false, null);
        CommFuns.SaveFile(PcSavePath, array);
        UIMgr.Instance.Close("LoadingView");
        Debug.Log("分享完成");
    }

    private string GetPcSavePath()
    {
        Debug.Log("editor || windowsPlayer model");
        // "方案汇总" is passed to the dialog, matching gatherFileName without its extension.
        ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SaveExcelWindows("方案汇总");


        if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
        {

            return null;
        }
        else
        {

            return ClientFrame.NativeManager.windowsSavePath;
        }
    }

    //清除子项
    void ClearChildObjects()
    {
        FileTemplateCtrl[] objs = fileTemplate.parent.GetComponentsInChildren<FileTemplateCtrl>();
        if (objs.Length!=0)
        {
            for (int i = 0; i < objs.Length; i++)
            {
                // DestroyImmediate removes the rows at once, so rows created later in the same
                // call are not mixed with old ones in GetComponentsInChildren results.
                Object.DestroyImmediate(objs[i].gameObject);
            }
        }
    }

    public OfferData ReadJson(string path)
    {
        OfferData offerData = new OfferData();
        // A missing file returns a new empty OfferData rather than null, so callers can read its
        // fields without a null check.
        if (File.Exists(path))
        {
            offerData = JsonHelper.ConvertClass<OfferData>(CommFuns.ReadJson(path));
        }
        else
        {
            print("文件不存在!");
        }

        return offerData;
    }

    //创建sheet页
    void CreatSheet(HSSFSheet sheet, OfferData data)
    {
        // colMax and rowMax are shared fields, so they are reset for every sheet.
        colMax = 0;
        rowMax = 4;
        // Freezes the top four rows so they stay visible while the sheet scrolls.
        sheet.CreateFreezePane(0, 4);
        catalogue = new MenuData();
        if (data.isPro)
        {
            // The column count comes from the length of MenuData's projectList when isPro is set,
            // and from unbendList otherwise.
            colMax = catalogue.projectList.Length;
        }
        else
        {
            colMax = catalogue.unbendList.Length;
        }


        List<CabInfo> cabinets = NPOIToExcelCtrl.DivideRegion(data.data);
        for (int i = 0; i < cabinets.Count; i++)
        {
            CabInfo tempCab = cabinets[i];
            // Each region needs its item rows plus two extra rows. For example, regions with 3 and
            // 5 items give 4 + 5 + 7 + 2 = 18 rows.
            rowMax += tempCab.tempList.Count;
            rowMax++;
            rowMax++;
        }

        rowMax += 2;

        ICellStyle styleCell = sheet.Workbook.CreateCellStyle();
        IFont fontCell = sheet.Workbook.CreateFont();
        fontCell.FontName = "楷体";
        fontCell.FontHeightInPoints = 12;
        styleCell.SetFont(fontCell);
        styleCell.Alignment = HorizontalAlignment.Center;
        styleCell.VerticalAlignment = VerticalAlignment.Center;
        styleCell.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
        styleCell.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
        styleCell.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
        styleCell.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
        for (int rowIndex = 0; rowIndex < rowMax; rowIndex++)
        {
            IRow row = sheet.CreateRow(rowIndex);
            row.Height = 30 * 16;
            for (int colIndex = 0; colIndex < colMax; colIndex++)
            {
                // 192*16*2 = 6144 units of 1/256 character, about 24 characters per column.
                sheet.SetColumnWidth(colIndex, 192 * 16*2);
                ICell cell = row.CreateCell(colIndex);
                cell.CellStyle = styleCell;
            }
        }
        sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, colMax - 1));
        string type;
        if (data.isPro)
        {
            type = "投影";
        }
        else
        {
            type = "展开";
        }
        IRow titleRow = sheet.GetRow(0);
        ICell titleCell = titleRow.GetCell(0);
        titleCell.SetCellValue($"{data.proName}{type}报价");
        titleRow.Height = 50 * 20;
        ICellStyle styleTitleCell = sheet.Workbook.CreateCellStyle();
        IFont fontTitle = sheet.Workbook.CreateFont();
        fontTitle.FontName = "楷体";
        fontTitle.IsBold = true;
        fontTitle.FontHeightInPoints = 30;
        styleTitleCell.SetFont(fontTitle);
        styleTitleCell.Alignment = HorizontalAlignment.Center;
        styleTitleCell.VerticalAlignment = VerticalAlignment.Center;
        titleCell.CellStyle = styleTitleCell;

        // Splits the info rows into two halves. With colMax 9, tLabelwidth2 is 5: the customer
        // value is merged over columns 1 to 4, the phone label sits in column 5, and the phone
        // value is merged over columns 6 to 8.
        int tLabelwidth2 = colMax / 2 + 1;
        IRow row1 = sheet.GetRow(1);
        row1.GetCell(0).SetCellValue("客户");
        sheet.AddMergedRegion(new CellRangeAddress(1, 1, 1, tLabelwidth2 - 1));
        row1.GetCell(1).SetCellValue(data.cusName);
        row1.GetCell(tLabelwidth2).SetCellValue("电话");
        row1.GetCell(tLabelwidth2 + 1).SetCellValue(data.cusPhone);
        sheet.AddMergedRegion(new CellRangeAddress(1, 1, tLabelwidth2 + 1, colMax - 1));

        IRow row2 = sheet.GetRow(2);
        row2.GetCell(0).SetCellValue("地址");
        sheet.AddMergedRegion(new CellRangeAddress(2, 2, 1, tLabelwidth2 - 1));
        row2.GetCell(1).SetCellValue(data.address);
        row2.GetCell(tLabelwidth2).SetCellValue("日期");
        row2.GetCell(tLabelwidth2 + 1).SetCellValue(data.creatDate);
        sheet.AddMergedRegion(new CellRangeAddress(2, 2, tLabelwidth2 + 1, colMax - 1));

        // Region and item rows are written by NPOIToExcelCtrl into the cells created above, within
        // the rowMax rows counted here.
        NPOIToExcelCtrl.SetCellValue(sheet, data, colMax);

    }
}
