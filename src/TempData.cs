using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved form of one quote row. Every value is kept as the text shown in its field, so numbers must
/// be parsed again when read back.
/// </summary>
public class TempData
{
    public string name { get; set; } = "";
    /// <summary>
    /// 是否是板材
    /// </summary>
    public bool isPlate { get; set; }

    public string classInfo { get; set; } = "";

    public string height { get; set; } = "";

    public string width { get; set; } = "";

    public string area { get; set; } = "";

    public string count { get; set; } = "";

    public bool shaped { get; set; }

    public string preset { get; set; } = "";

    public string price { get; set; } = "";

    public string totalPrice { get; set; } = "";

    public string tip { get; set; } = "";
    /// <summary>
    /// Defaults to true, while the row's isWar field starts false, so SetTempData changes this
    /// value on the first copy.
    /// </summary>
    public bool isWar { get; set; } = true;
}


/// <summary>
/// 数据结构体
/// </summary>
public class OfferData
{
    /// <summary>
    ///方案名
    /// </summary>
    public string proName { get; set; } = "未保存的方案";
    /// <summary>
    /// 客户名
    /// </summary>
    public string cusName { get; set; } = "";
    /// <summary>
    /// 客户电话
    /// </summary>
    public string cusPhone { get; set; } = "";

    /// <summary>
    /// 地址
    /// </summary>
    public string address { get; set; } = "";
    /// <summary>
    /// 工程类型信息
    /// </summary>
    public string classInfo { get; set; } = "";
    /// <summary>
    /// 账户名
    /// </summary>
    public string userName { get; set; } = "";

    /// <summary>
    /// 创建日期
    /// </summary>
    public string creatDate { get; private set; } = DateTime.Now.ToShortDateString().Replace('/', '-');
    /// <summary>
    /// 是否入库
    /// </summary>
    public bool isPro { get; set; } = true;
    /// <summary>
    /// 行数据
    /// </summary>
    public List<TempData> data { get; set; } = new List<TempData>();

}
