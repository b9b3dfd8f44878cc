/*
 * Exports the current account and its sub-accounts, first to a JSON file and then to a formatted
 * .xls sheet. Init requests the sub-account list, and the callback pairs it with the cached user
 * info. SaveToJson writes that to filePath, and CreatExcel builds the workbook from the JSON read
 * back from the file. On the Windows editor or player, the sheet is built at once into a path
 * picked through a save dialog. On other platforms a confirm dialog comes first, and the sheet
 * goes to a fixed config path.
 */
using System.Collections.Generic;
using BelraDor;
using NPOI.SS.Util;
using UnityEngine;
using ClientFrame;
using NPOI.POIFS.Properties;
using NPOI.SS.UserModel;
using NPOI.DDF;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.Util;
using System.IO;
using System;
using Config;

public class SubAccountInfoExport : MonoBehaviour
{
	/// <summary>
	/// Container that is serialized as a whole. The parameterless constructor gives non-null
	/// members, and ReadJson returns such an instance when the file is missing.
	/// </summary>
	private class AccountsInfo
	{
		public UserInfo userInfo;
		public List<CreateChildrenData> childrenDataList;

		public AccountsInfo()
		{
			userInfo = new UserInfo();
			childrenDataList = new List<CreateChildrenData>();
		}

		public AccountsInfo(UserInfo userInfo, List<CreateChildrenData> childrenDataList)
		{
			this.userInfo = userInfo;
			this.childrenDataList = childrenDataList;
		}
	}
	/// <summary>
	/// Evaluated once when the class is first used, so every export writes the JSON to the same
	/// location.
	/// </summary>
	static string filePath = CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.SubAccountsInfoPath);
	static string fileName = "账号及子账号信息";
	static string excrl_font = "楷体";
	

	/// <summary>
	/// 初始化
	/// </summary>
	public static void Init()
	{
		GetChildrenData();
		
	}

	/// <summary>
	/// 获取子账号列表
	/// </summary>
	private static void GetChildrenData()
	{
		// The request is built with 1000. The callback ignores the returned counts and passes only
		// the list on.
		RequestChildrenAccount request = new RequestChildrenAccount(1000);
		APIRequest.Instance.GetChildrenAccountList(request, (count, maxCount, childrenDataList) =>
		{
			//保存子账号信息,写入文件
			ExportSubAccountInfo(childrenDataList);
		});
	}

	/// <summary>
	/// 导出账户信息
	/// </summary>
	private static void ExportSubAccountInfo(List<CreateChildrenData> childrenDataList)
	{
		AccountsInfo accountsInfo = new AccountsInfo(ConfigDataManger.Instance.userInfoStatus.info, childrenDataList);
		SaveToJson(accountsInfo);
	}

	/// <summary>
	/// 保存到json文件
	/// </summary>
	private static void SaveToJson(AccountsInfo accountsInfo)
	{
		string content = ZalreRen.JsonHelper.ConvertJson(accountsInfo);
		if (CommFun.CommFuns.SaveFile(filePath, content))
		{
			//保存子账号信息为excel
			if (Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.WindowsPlayer)
			{
				// The sheet is built from the file just written, not from the in-memory object, so
				// it reflects exactly what was saved.
				CreatExcel(ReadJson(filePath));
			}
			else
			{
				// On other platforms the user confirms first; declining leaves only the JSON file.
				UIMgr.Instance.Open("AffirmFrameView", false, (obj) => 
				{
					AffirmFrameView affirmFrame = obj.GetComponent<AffirmFrameView>();
					string text = $"导出完成，立即分享？";
					Action<bool> callBack = new Action<bool>((isOk) => {
						if(isOk)
							CreatExcel(ReadJson(filePath));

					});
					affirmFrame.SetInit(text, callBack);
				});
				

			}
			// This log runs as soon as the JSON is saved, before the user has answered the dialog.
			Debug.Log("保存完成!");
		}else
		{
			Debug.Log("保存失败!");
		}
	}

	/// <summary>
	/// 创建excl文件
	/// </summary>
	private static void CreatExcel(AccountsInfo accountsInfo)
	{
		#region 初始化
		//列数
		int columns = 10;
		//行数
		int rowIndex = 3;
		// Default target on non-Windows platforms. Windows replaces it with the dialog result, and
		// a cancelled dialog returns null, which ends the export before any file is opened.
		string path = CommFun.CommFuns.GetFileLoadOutPath(ConfigInfo.ConfgInfoPath+fileName+".xls");
		if (Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.WindowsPlayer)
		{
			path = GetPcSavePath(fileName);
		}
		if (path == null)
		{
			return;
		}
		// Create truncates any existing file, so no trailing bytes from an older workbook remain.
		FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
		HSSFWorkbook workbook = new HSSFWorkbook();
		HSSFSheet sheet = (HSSFSheet)workbook.CreateSheet(fileName);
		if (accountsInfo.childrenDataList.Count > 0)
		{
			// The account block takes three rows; sub-accounts add a blank row, a subtitle row, a
			// header row and one row each. With two sub-accounts, rowIndex is 3 + 3 + 2 = 8. The
			// freeze pane at row 6 keeps rows 0-5 fixed: title, two info rows, blank, subtitle and
			// header.
			rowIndex = rowIndex + 3 + accountsInfo.childrenDataList.Count;
			//冻结列头，不滚动
			sheet.CreateFreezePane(0, 5 + 1);
		}

		#region 字体风格定义
		//标题
		IFont fontTitle = workbook.CreateFont();
		// The four styles differ only in font size and horizontal alignment: 18 for the centered
		// title, 16 for the left-aligned subtitle, 14 for the centered header and 12 for the
		// centered body. All use thin borders, and all but the body are bold.
		fontTitle.IsBold = true;
		fontTitle.FontName = excrl_font;
		fontTitle.FontHeightInPoints = 18;
		ICellStyle styleTitle = workbook.CreateCellStyle();
		styleTitle.SetFont(fontTitle);
		styleTitle.Alignment = HorizontalAlignment.Center;
		styleTitle.VerticalAlignment = VerticalAlignment.Center;
		styleTitle.BorderTop = BorderStyle.Thin;
		styleTitle.BorderRight = BorderStyle.Thin;
		styleTitle.BorderBottom = BorderStyle.Thin;
		styleTitle.BorderLeft = BorderStyle.Thin;

		//副标题
		IFont fontSubtitle = workbook.CreateFont();
		fontSubtitle.IsBold = true;
		fontSubtitle.FontName = excrl_font;
		fontSubtitle.FontHeightInPoints = 16;
		ICellStyle styleSubtitle = workbook.CreateCellStyle();
		styleSubtitle.SetFont(fontSubtitle);
		styleSubtitle.Alignment = HorizontalAlignment.Left;
		styleSubtitle.VerticalAlignment = VerticalAlignment.Center;
		styleSubtitle.BorderTop = BorderStyle.Thin;
		styleSubtitle.BorderRight = BorderStyle.Thin;
		styleSubtitle.BorderBottom = BorderStyle.Thin;
		styleSubtitle.BorderLeft = BorderStyle.Thin;

		//小标题
		IFont fontHeader = workbook.CreateFont();
		fontHeader.IsBold = true;
		fontHeader.FontName = excrl_font;
		fontHeader.FontHeightInPoints = 14;
		ICellStyle styleHeader = workbook.CreateCellStyle();
		styleHeader.SetFont(fontHeader);
		styleHeader.Alignment = HorizontalAlignment.Center;
		styleHeader.VerticalAlignment = VerticalAlignment.Center;
		styleHeader.BorderTop = BorderStyle.Thin;
		styleHeader.BorderRight = BorderStyle.Thin;
		styleHeader.BorderBottom = BorderStyle.Thin;
		styleHeader.BorderLeft = BorderStyle.Thin;

		//正文
		IFont fontText = workbook.CreateFont();
		fontText.IsBold = false;
		fontText.FontName = excrl_font;
		fontText.FontHeightInPoints = 12;
		ICellStyle styleText = workbook.CreateCellStyle();
		styleText.SetFont(fontText);
		styleText.Alignment = HorizontalAlignment.Center;
		styleText.VerticalAlignment = VerticalAlignment.Center;
		styleText.BorderTop = BorderStyle.Thin;
		styleText.BorderRight = BorderStyle.Thin;
		styleText.BorderBottom = BorderStyle.Thin;
		styleText.BorderLeft = BorderStyle.Thin;

		#endregion

		#region 样式列

		// Every cell in the rowIndex x 10 grid is created up front with the body style. As a
		// result, the GetRow and GetCell calls below never hit a missing row or cell, and every
		// cell gets borders; later code only overrides styles where needed.
		for (int i = 0; i < rowIndex; i++)
		{
			IRow newRow = sheet.CreateRow(i);
			newRow.HeightInPoints = 20;
			for (int j = 0; j < columns; j++)
			{
				newRow.CreateCell(j).CellStyle = styleText;
			}
		}

		#endregion
		#endregion
		/**
		 * 开始创建
		 */
		UserInfo userInfo;
		List<CreateChildrenData> childrenDataList;

		// row tracks the next row to fill and must stay in step with rowIndex: each block below
		// advances it once for every row counted there.
		int row = 0;
		//账号信息
		sheet.AddMergedRegion(new CellRangeAddress(row, row,0,columns-1));
		IRow noticeRow = sheet.GetRow(row);
		ICell cell = noticeRow.GetCell(0);
		cell.SetCellValue("账号信息");
		cell.CellStyle = styleTitle;
		noticeRow.HeightInPoints = 30;
		row++;
		userInfo = accountsInfo.userInfo;
		IRow userInfoRow1 = sheet.GetRow(row);
		userInfoRow1.GetCell(0).SetCellValue("当前账号");
		userInfoRow1.GetCell(1).SetCellValue(userInfo.phone);
		userInfoRow1.GetCell(2).SetCellValue("账号名称");
		userInfoRow1.GetCell(3).SetCellValue(userInfo.fullname);
		userInfoRow1.GetCell(4).SetCellValue("门店电话");
		userInfoRow1.GetCell(5).SetCellValue(userInfo.store_phone.ToString());
		userInfoRow1.GetCell(6).SetCellValue("开通时间");
		// ToShortDateString depends on the current culture, and any '/' separators are turned into
		// '-' before the date is written.
		userInfoRow1.GetCell(7).SetCellValue(TimeStamp2DateTime(userInfo.add_time, true).ToShortDateString().Replace('/', '-'));
		userInfoRow1.GetCell(8).SetCellValue("到期时间");
		userInfoRow1.GetCell(9).SetCellValue(TimeStamp2DateTime(userInfo.expire_time, true).ToShortDateString().Replace('/', '-'));
		row++;
		IRow userInfoRow2 = sheet.GetRow(row);
		userInfoRow2.GetCell(0).SetCellValue("所在地区");
		// Columns 1-3 are merged so the combined country, province, city and region text has room;
		// the parts are joined without separators.
		sheet.AddMergedRegion(new CellRangeAddress(row, row, 1,3));
		userInfoRow2.GetCell(1).SetCellValue(string.Format("{0}{1}{2}{3}", userInfo.country, userInfo.province, userInfo.city, userInfo.region));
		userInfoRow2.GetCell(4).SetCellValue("详细地址");
		userInfoRow2.GetCell(5).SetCellValue(userInfo.address);
		userInfoRow2.GetCell(6).SetCellValue("所属行业");
		userInfoRow2.GetCell(7).SetCellValue(userInfo.industry);
		userInfoRow2.GetCell(8).SetCellValue("子账号数");
		// Written as children_count/max_children, e.g. 4/10.
		userInfoRow2.GetCell(9).SetCellValue(string.Format("{0}/{1}", userInfo.children_count, userInfo.max_children));
		row++;


		//子账号信息
		childrenDataList = accountsInfo.childrenDataList;
		// Without sub-accounts the sheet ends after row 2, which matches rowIndex 3.
		if (childrenDataList.Count > 0)
		{
			//空行
			sheet.AddMergedRegion(new CellRangeAddress(row, row, 0,columns-1));
			row++;


			IRow childRowTitle = sheet.GetRow(row);
			sheet.AddMergedRegion(new CellRangeAddress(row, row, 0,columns-1));
			childRowTitle.HeightInPoints = 26;
			cell = childRowTitle.GetCell(0);
			cell.SetCellValue("子账号:");
			cell.CellStyle = styleSubtitle;
			row++;


			IRow childRowHeader = sheet.GetRow(row);
			// Columns 4-6 are merged for the region, in the header and in each data row, so the
			// address goes in column 7. Cells 5 and 6 keep their borders but hold no text.
			sheet.AddMergedRegion(new CellRangeAddress(row, row,4,6));
			childRowHeader.GetCell(0).SetCellValue("序号");
			childRowHeader.GetCell(1).SetCellValue("ID");
			childRowHeader.GetCell(2).SetCellValue("名称");
			childRowHeader.GetCell(3).SetCellValue("账号");
			childRowHeader.GetCell(4).SetCellValue("地区");
			childRowHeader.GetCell(7).SetCellValue("地址");
			childRowHeader.GetCell(8).SetCellValue("主营");
			childRowHeader.GetCell(9).SetCellValue("备注");
			childRowHeader.HeightInPoints = 24;
			for (int i = 0; i < columns; i++)
			{
				childRowHeader.GetCell(i).CellStyle = styleHeader;
			}
			row++;
			for (int i = 0; i < childrenDataList.Count; i++)
			{
				CreateChildrenData children = childrenDataList[i];
				sheet.AddMergedRegion(new CellRangeAddress(row, row, 4, 6));
				IRow childRow = sheet.GetRow(row);
				// The first column is a 1-based sequence number, separate from the sub-account id
				// in column 1.
				childRow.GetCell(0).SetCellValue(i+1);
				childRow.GetCell(1).SetCellValue(children.id);
				childRow.GetCell(2).SetCellValue(children.fullname);
				childRow.GetCell(3).SetCellValue(children.phone);
				childRow.GetCell(4).SetCellValue(string.Format("{0}{1}{2}{3}", children.country, children.province, children.city, children.region));
				childRow.GetCell(7).SetCellValue(children.address);
				childRow.GetCell(8).SetCellValue(children.industry);
				row++;
			}
		}

		/**
		 * 结束创建
		 */
		

		#region 设置列宽
		sheet.SetColumnWidth(0, 3570);
		// Widths are in 1/256 of a character: 3570 is about 14 characters, 4590 about 18 and 6120
		// about 24.
		sheet.SetColumnWidth(1, 4590);
		sheet.SetColumnWidth(2, 4590);
		sheet.SetColumnWidth(3, 4590);
		sheet.SetColumnWidth(4, 3570);
		sheet.SetColumnWidth(5, 6120);
		sheet.SetColumnWidth(6, 3570);
		sheet.SetColumnWidth(7, 6120);
		sheet.SetColumnWidth(8, 3570);
		sheet.SetColumnWidth(9, 6120);
		#endregion

		// The workbook is written in one pass into the stream opened earlier. The stream is
		// released before Share reopens the same path.
		workbook.Write(fileStream);
		fileStream.Dispose();
		fileStream.Close();
		workbook.Close();
		
		Share(path);
	}

	/// <summary>
	/// Stores the dialog result in NativeManager.windowsSavePath as a side effect. An empty or null
	/// result becomes null, which makes CreatExcel stop.
	/// </summary>
	private static string GetPcSavePath(string undefinedPath = "")
	{
		Debug.Log("editor || windowsPlayer model");
		ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SaveExcelWindows(undefinedPath);
        
        if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
			return null;
		return ClientFrame.NativeManager.windowsSavePath;
            
	}
	private static AccountsInfo ReadJson(string path)
	{
		AccountsInfo accountsInfo = new AccountsInfo();
		if (File.Exists(path))
		{
			// CommFuns.ReadJson loads the text, and ConvertClass parses it back into AccountsInfo.
			accountsInfo = ZalreRen.JsonHelper.ConvertClass<AccountsInfo>(CommFun.CommFuns.ReadJson(path));
		}
		else
		{
			Debug.Log("文件不存在!");
		}

		return accountsInfo;
	}

	/// <summary>
	/// 分享
	/// </summary>
	/// <param name="path"></param>
	private static void Share(string path)
	{
		// Reads the whole file into memory and writes the same bytes back through
		// CommFuns.SaveFile while LoadingView is shown.
		FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
		fileStream.Seek(0, SeekOrigin.Begin);
		byte[] content = new byte[fileStream.Length];
		fileStream.Read(content, 0, (int)fileStream.Length);
		fileStream.Flush();
		fileStream.Dispose();
		fileStream.Close();
		UIMgr.Instance.Open("LoadingView", false);
		CommFun.CommFuns.SaveFile(path, content);
		UIMgr.Instance.Close("LoadingView");
		Debug.Log("分享完成");
	}

	/// <summary>
	/// 时间戳转为C#格式时间
	/// </summary>
	/// <param name="timeStamp"></param>
	/// <returns></returns>
	private static DateTime TimeStamp2DateTime(ulong timeStamp, bool isSecond = true)
	{
		// The epoch DateTime has Kind Unspecified, so no UTC-to-local conversion happens. For
		// example, 86400 seconds gives 1970-01-02. With isSecond false, the value is read as
		// milliseconds, so 86400000 gives the same date.
		System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0);
		if (isSecond)
		{
			return startTime.AddSeconds(timeStamp);
		}
		else
		{
			return startTime.AddMilliseconds(timeStamp);
		}
	}
}
