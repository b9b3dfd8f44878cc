using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using ColorPanel;
using ZalreRen;

/// <summary>
/// 新调色板: colour wheel, RGB and colour temperature pages over one current colour, with the
/// colours the user collected and the last ones confirmed. Each change goes to CallBack; closing
/// goes to CloseBack with whether the colour was confirmed. The collection and history are kept in
/// the colour config file that the old panel keeps its cards in.
/// </summary>
public class ColorPanelNewView : UIBase
{
    public static ColorPanelNewView Instance;

    const string configPath = "SystemConfig/ColorConfig.json";

    [Header("色轮")]
    public Toggle togWheel;
    public ColorWheelCtrl colorWheelCtrl;
    [Header("RGB")]
    public Toggle togRGB;
    public ColorRGBCtrl colorRGBCtrl;
    [Header("色温")]
    public Toggle togTemperature;
    public ColorTemperatureCtrl colorTemperatureCtrl;

    [Header("预览")]
    public Graphic preView;
    [Header("确定按钮")]
    public Button btnOK;
    [Header("还原按钮")]
    public Button btnRecover;
    [Header("收藏色模板")]
    public ColorItem collectionTemplate;
    [Header("历史色模板")]
    public ColorItem historyTemplate;

    [System.NonSerialized]
    public Color defaultColor = Color.white;
    [System.NonSerialized]
    public Color nowColor = Color.white;
    [System.NonSerialized]
    public bool isMask;

    public Action<Color> CallBack;
    public Action<bool, Color> CloseBack;

    CardsInfo cardsInfo = new CardsInfo();
    List<ColorItem> collectionItems = new List<ColorItem>();
    List<ColorItem> historyItems = new List<ColorItem>();
    bool isUpdating;

    private void Awake()
    {
        Instance = this;
        togWheel.onValueChanged.AddListener(isOn => ShowPage(isOn, colorWheelCtrl.Open, colorWheelCtrl.Close));
        togRGB.onValueChanged.AddListener(isOn => ShowPage(isOn, colorRGBCtrl.Open, colorRGBCtrl.Close));
        togTemperature.onValueChanged.AddListener(isOn => ShowPage(isOn, colorTemperatureCtrl.Open, colorTemperatureCtrl.Close));
        btnOK.onClick.AddListener(() => Close(true));
        btnRecover.onClick.AddListener(() =>
        {
            UpdateColor(defaultColor);
            Close(false);
        });
        var closeButton = GetComponent<Button>();
        if (closeButton != null)
        {
            closeButton.onClick.AddListener(() => Close(true));
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public override void OnOpen()
    {
        cardsInfo = new CardsInfo();
        string path = CommFuns.GetFileLoadOutPath(configPath);
        if (File.Exists(path))
        {
            cardsInfo = JsonHelper.ConvertClass<CardsInfo>(CommFuns.ReadJson(path)) ?? new CardsInfo();
        }
        RefreshItems();
    }

    public override void OnClose()
    {
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(configPath), JsonHelper.ConvertJson(cardsInfo));
    }

    /// <summary>
    /// 外部调用初始化: the colour to start from (and to go back to), the callback for each change,
    /// the callback on close, and whether the background closes the panel.
    /// </summary>
    public void Init(Color color, Action<Color> _callBack, Action<bool, Color> _closeBack, bool _isMask = false)
    {
        defaultColor = color;
        CallBack = _callBack;
        CloseBack = _closeBack;
        isMask = _isMask;
        var image = GetComponent<Image>();
        if (image != null)
        {
            image.raycastTarget = isMask;
        }
        var closeButton = GetComponent<Button>();
        if (closeButton != null)
        {
            closeButton.interactable = isMask;
        }
        nowColor = color;
        if (preView != null)
        {
            preView.color = color;
        }
        colorWheelCtrl.Close();
        colorRGBCtrl.Close();
        colorTemperatureCtrl.Close();
        if (togWheel.isOn)
        {
            colorWheelCtrl.Open(color);
        }
        else
        {
            togWheel.isOn = true;
        }
    }

    /// <summary>
    /// 颜色同步: the pages call this with the colour they set. The pages take the colour in turn;
    /// a page that answers with its own rounding of it does not start another round.
    /// </summary>
    public void UpdateColor(Color color)
    {
        nowColor = color;
        if (preView != null)
        {
            preView.color = color;
        }
        if (!isUpdating)
        {
            isUpdating = true;
            try
            {
                colorWheelCtrl.UpdateColor(color);
                colorRGBCtrl.UpdateColor(color);
                colorTemperatureCtrl.UpdateColor(color);
            }
            finally
            {
                isUpdating = false;
            }
        }
        CallBack?.Invoke(color);
    }

    /// <summary>
    /// 收藏当前颜色.
    /// </summary>
    public void AddCollection()
    {
        cardsInfo.AddCollection(ToHex(nowColor));
        RefreshItems();
    }

    void Close(bool isChange)
    {
        if (isChange)
        {
            cardsInfo.AddHistory(ToHex(nowColor));
        }
        CloseBack?.Invoke(isChange, nowColor);
        UIMgr.Instance.Close(this.name);
    }

    void ShowPage(bool isOn, Action<Color> open, Action close)
    {
        if (isOn)
        {
            open(nowColor);
        }
        else
        {
            close();
        }
    }

    void RefreshItems()
    {
        ShowItems(collectionTemplate, collectionItems, cardsInfo.colorhexlist);
        ShowItems(historyTemplate, historyItems, cardsInfo.historyColorlist);
    }

    void ShowItems(ColorItem template, List<ColorItem> items, List<string> hexList)
    {
        UITools.DestroyList(ref items);
        if (template == null)
        {
            return;
        }
        template.gameObject.SetActive(false);
        foreach (var hex in hexList)
        {
            if (!CommColor.HexToColor(hex, out Color color))
            {
                continue;
            }
            ColorItem item = Instantiate(template, template.transform.parent);
            item.gameObject.SetActive(true);
            item.Init(color, UpdateColor);
            items.Add(item);
        }
    }

    static string ToHex(Color color)
    {
        return CommColor.ColorToHex(color, ColorType.RRGGBBAA, "");
    }
}
