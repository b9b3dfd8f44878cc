/*
 * Holds the column header rows of the exported sheet. projectList has 8 columns, unbendList 10,
 * and normalList 9 (the unbend headers without the first one). CabInfo groups consecutive TempData
 * rows that share a name, together with the first row's isWar flag.
 */
using System.Collections.Generic;
using BelraDor;
using LitJson;
using NPOI.HSSF.UserModel;
using UnityEngine;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using UnityEngine.UI;


public class MenuData 
{
     public string[] projectList = new string[]
     {
        "产品名称",
        "分类",
        "面积/长度",
        "数量",
        "产品规格",
        "单价(元)",
        "总价(元)",
        "备注"
     };


     public string[] unbendList = new string[]
     {
        "产品名称",
        "分类",
        "高(米)",
        "宽(米)",
        "面积/长度",
        "数量",
        "产品规格",
        "单价(元)",
        "总价(元)",
        "备注"
     };

     public string[] normalList = new string[]
     {
        "分类",
        "高(米)",
        "宽(米)",
        "面积/长度",
        "数量",
        "产品规格",
        "单价(元)",
        "总价(元)",
        "备注"
     };
}

public class CabInfo
{
    public bool isWar { get; set; } = true;
    public List<TempData> tempList { get; set; } = new List<TempData>();
}
