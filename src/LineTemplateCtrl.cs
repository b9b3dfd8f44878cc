/*
 * Runs one editable row of a quote table. Start wires the inputs so that numeric fields drop a bad
 * last character while the user types. When an edit ends, the value is normalized, the row total
 * is recomputed and the text is mirrored into tempData. PushData keeps the last valid area, count
 * and price, so an empty or unparseable entry falls back to them. UpdateData prices the row by
 * area or by count, then refreshes the matching subtotals and the reference price on
 * OfferPriceView. Inserting, deleting and choosing a specification go through OfferPriceView and
 * popups opened by UIMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using BelraDor;

public class LineTemplateCtrl : MonoBehaviour
{
    /// <summary>
    /// Each row's Awake overwrites this, so with several rows it refers to whichever row woke last.
    /// </summary>
    public static LineTemplateCtrl Instance;
    public InputField productName;
    public InputField classInfo;
    public InputField height;
    public InputField width;
    public InputField area;
    public InputField count;
    public InputField presrt;
    public InputField unitPrice;
    public Text totalPrice;
    public ImageLoadVisible thumbnail;
    [Header("规格")]
    public Button MSButton;
    public Text MSButtonText;
    [Header("添加按钮")]
    public Button addMore;
    public Button delectThisLine;
    public InputField tip;
    public PriceData priceInfo = null;
    [System.NonSerialized]
    public bool isPlate= false;
    /// <summary>
    /// SetTempData copies this into tempData.isWar, which replaces TempData's default of true.
    /// </summary>
    bool isWar;
    System.Action<PriceData> callBack;
    public void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        classInfo.onEndEdit.AddListener((classInfo) =>
        {
            tempData.classInfo = classInfo;
        });

        // Only the newest last character is checked. Typing "a" after "12" resets the text to
        // "12", and that new text is then checked again.
        height.onValueChanged.AddListener((height) =>
        {
            if (height.Length == 0)
            {
                return;
            }
            string lastChar = height[height.Length - 1].ToString();
            if (!ReInputLimit(lastChar))
            {
                this.height.text = height.Substring(0, height.Length - 1);
            };
        });
        // Height and width only store the raw text. Unlike area, count and price, they don't pass
        // through PushData and don't trigger a recompute.
        height.onEndEdit.AddListener((height) =>
        {
            tempData.height = height;
        });

        width.onValueChanged.AddListener((width) =>
        {
            if (width.Length == 0)
            {
                return;
            }
            string lastChar = width[width.Length - 1].ToString();
            if (!ReInputLimit(lastChar))
            {
                this.width.text = width.Substring(0, width.Length - 1);
            };
        });
        width.onEndEdit.AddListener((width) =>
        {
            tempData.width = width;
        });

        tip.onEndEdit.AddListener((tips) =>
        {
            tempData.tip = tips;
        });
        MSButton.onClick.AddListener(OpenSwitchSpecificationView);

        unitPrice.onValueChanged.AddListener((sprice) =>
        {
            if (sprice.Length == 0)
            {
                return;
            }
            string lastChar = sprice[sprice.Length - 1].ToString();
            if (!ReInputLimit(lastChar))
            {
                unitPrice.text = sprice.Substring(0, sprice.Length - 1);
            };
        });

        // Price uses slot 5 with no suffix, so an empty or invalid entry shows the last valid
        // price. UpdateData then reads this normalized text.
        unitPrice.onEndEdit.AddListener((spriced) =>
        {
            PushData(unitPrice, spriced, "", 5);
            UpdateData();
            tempData.price = unitPrice.text;
        });

        area.onValueChanged.AddListener((area) =>
        {
            if (area.Length == 0)
            {
                return;
            }
            string lastChar = area[area.Length - 1].ToString();
            if (!ReInputLimit(lastChar))
            {
                this.area.text = area.Substring(0, area.Length - 1);
            };
        });

        area.onEndEdit.AddListener((areaed) =>
        {
            // Keeps the first run of digits and dots, which strips the "m²" that PushData appended
            // earlier. For example, "12.5m²" becomes "12.5", and input with no digits becomes "",
            // which falls back to lastArea.
            areaed = Regex.Match(areaed, "[.0-9]+").Value;
            // Slot 1 with a suffix formats to three decimals, so "12.5" is shown as "12.500m²".
            PushData(this.area, areaed, "m²", 1);
            UpdateData();
            tempData.area = this.area.text;
        });

        count.onValueChanged.AddListener((count) =>
        {
            if (count.Length == 0)
            {
                return;
            }
            string lastChar = count[count.Length - 1].ToString();
            if (!ReInputLimit(lastChar))
            {
                this.count.text = count.Substring(0, count.Length - 1);
            };
        });

        count.onEndEdit.AddListener((counted) =>
        {
            // Count uses slot 2 with no suffix, so "3" stays "3" and "x" shows the last valid
            // count.
            PushData(this.count, counted, "", 2);
            UpdateData();
            tempData.count = this.count.text;
        });

        // The preset text is stored exactly as typed, with no filtering.
        presrt.onEndEdit.AddListener((ms) =>
        {
            presrt.text = ms;
            tempData.preset = ms;

        });
        addMore.onClick.AddListener(InsertLine);
        delectThisLine.onClick.AddListener(DelectThisLine);
    }
    /// <summary>
    /// These hold the last value that parsed in each PushData slot. They start at 0, so an empty
    /// first entry shows 0.
    /// </summary>
    float lastArea;
    float lastCount;
    float lastHeight;
    float lastWidth;
    float lastPrice;
    /// <summary>
    /// F selects the slot: 1 area, 2 count, 3 height, 4 width, 5 price. A parsed str updates that
    /// slot. An empty, null or unparseable str uses the slot's stored value, and an F outside 1–5
    /// gives 0. For example, with F=5, lastPrice=20 and str "abc", the field shows "20".
    /// </summary>
    public void PushData(InputField tag, string str, string pix = "", int F = 0)
    {
        float newData = 0;
        #region  本次为空
        if (str == "" || str == null)
        {
            switch (F)
            {

                case 0:
                    break;
                case 1:
                    newData = lastArea;
                    break;
                case 2:
                    newData = lastCount;
                    break;
                case 3:
                    newData = lastHeight;
                    break;
                case 4:
                    newData = lastWidth;
                    break;
                case 5:
                    newData = lastPrice;
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region  本次不为空
        else
        {
            if (float.TryParse(str, out newData))
            {
                switch (F)
                {
                    case 1:
                        lastArea = newData;
                        break;
                    case 2:
                        lastCount = newData;
                        break;
                    case 3:
                        lastHeight = newData;
                        break;
                    case 4:
                        lastWidth = newData;
                        break;
                    case 5:
                        lastPrice = newData;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (F)
                {
                    case 1:
                        newData = lastArea;
                        break;
                    case 2:
                        newData = lastCount;
                        break;
                    case 3:
                        newData = lastHeight;
                        break;
                    case 4:
                        newData = lastWidth;
                        break;
                    case 5:
                        newData = lastPrice;
                        break;
                }
            }

        }
        #endregion
        // With a suffix the number is fixed to three decimals. Without one it uses the default
        // float formatting.
        if (pix != "")
        {
            tag.text = newData.ToString("F3") + pix;
        }
        else
        {
            tag.text = newData.ToString();
        }

    }

    /// <summary>
    /// 删除自身
    /// </summary>
    public void DelectThisLine()
    {
        // The row is removed only after the user confirms in a popup that shows its class info.
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            obj.gameObject.GetComponent<AffirmFrameView>().SetInit($"是否删除?\n\n\t{classInfo.text}", (isOK) =>
            {
                if (isOK)
                {
                    // DestroyImmediate takes the row out right away rather than at the end of the
                    // frame, so the recalculations that follow run without it.
                    DestroyImmediate(gameObject);
                    OfferPriceView.Instance.UpdateReferencePrice();
                    SubtotalCtrl[] datas = OfferPriceView.Instance.content.GetComponentsInChildren<SubtotalCtrl>();
                    foreach (var subtotalCtrl in datas)
                    {
                        // Subtotals are matched by region name against this row's product name.
                        if (subtotalCtrl.regionName == productName.text)
                        {
                            subtotalCtrl.UpdateSubTotal();
                        }
                    }
                }
            });
        });
    }


    /// <summary>
    /// 插入一行新表格
    /// </summary>
    public virtual void InsertLine()
    {
        // The new row takes this row's sibling index, which pushes this row down by one. That is
        // why the next line's GetChild(index + 1) returns this row.
        Transform newTran = Instantiate(OfferPriceView.Instance.lineTemplate);
        newTran.SetParent(OfferPriceView.Instance.content);
        newTran.GetComponent<RectTransform>().localScale = Vector3.one;
        newTran.SetSiblingIndex(transform.GetSiblingIndex());
        newTran.GetComponent<CellWidthCtrl>().Init(OfferPriceView.Instance.state);
        LineTemplateCtrl ltc = newTran.GetComponent<LineTemplateCtrl>();
        LineTemplateCtrl ori = transform.parent.GetChild(ltc.transform.GetSiblingIndex() + 1).GetComponent<LineTemplateCtrl>();
        ltc.productName.text = ori.productName.text;
        ltc.tempData.name = ori.tempData.name;
        // The new row is set up as an editable count-priced row. Class, area and count can be
        // edited and show edit markers, the preset field is shown, the specification button is
        // hidden, delete is available and the tip is hidden.
        ltc.classInfo.interactable = true;
        ltc.classInfo.transform.Find("编辑角标").gameObject.SetActive(true);
        ltc.area.interactable = true;
        ltc.area.transform.Find("编辑角标").gameObject.SetActive(true);
        ltc.count.interactable = true;
        ltc.count.transform.Find("编辑角标").gameObject.SetActive(true);
        ltc.presrt.gameObject.SetActive(true);
        ltc.MSButton.gameObject.SetActive(false);
        ltc.delectThisLine.gameObject.SetActive(true);
        ltc.tip.gameObject.SetActive(false);

        ltc.tip.transform.parent.Find("mask").gameObject.SetActive(false);

        // The row is activated only after it is fully set up, so its Start and listeners run on
        // the finished row.
        newTran.gameObject.SetActive(true);
    }

    /// <summary>
    /// 打开规格弹窗页面
    /// </summary>
    public void OpenSwitchSpecificationView()
    {
        UIMgr.Instance.Open("SwitchSpecificationView", false, (obj) =>
        {
            // A null choice is ignored. Otherwise priceInfo is kept, and the choice is applied to
            // rows sharing this name, to all rows, or to this row alone.
            obj.GetComponent<SwitchSpecificationView>().SwitchSpecificationViewInit(OfferPriceView.Instance.state, priceInfo, (v, one, all) =>
            {
                if (v != null)
                {
                    priceInfo = v;
                    if (one)
                    {
                        OfferPriceView.Instance.OneApplay(v, tempData.name);
                    }
                    else if (all)
                    {
                        OfferPriceView.Instance.AllApply(v);
                    }
                    else
                    {
                        SetPriceInfo(v);
                    }
                }
            });
        });
    }

    /// <summary>
    /// 设置报价字典
    /// </summary>
    /// <param name="v"></param>
    public void SetPriceInfo(PriceData v)
    {
        // The price is written straight into unitPrice, bypassing PushData, so lastPrice is not
        // updated. Setting the text does not raise onEndEdit, so the total is not recomputed here
        // either.
        priceInfo = v;
        MSButtonText.text = priceInfo.name;
        presrt.text = priceInfo.name;
        unitPrice.text = priceInfo.price.ToString();
        tempData.price = priceInfo.price.ToString();
        tempData.preset = priceInfo.name;
    }

    public void UpdateData(System.Action<bool> over = null)
    {

        // An unparseable price counts as 0, which gives a total of "0.0".
        if (!float.TryParse(unitPrice.text, out float v))
        {
            v = 0;
        }
        if (isPlate)
        {
            // For example, area "12.500m²" yields 12.5, and with a price of 8 the total shown is
            // "100.0".
            if (!float.TryParse(re.Match(area.text).Value, out float a))
            {
                a = 0;
            }
            totalPrice.text = (a * v).ToString("F1");
        }
        else
        {
            // Non-plate rows parse count as a float, so a count of "2.5" is priced as 2.5
            // units.
            if (!float.TryParse(count.text, out float c))
            {
                c = 0;
            }
            totalPrice.text = (c * v).ToString("F1");
        }
        tempData.totalPrice = totalPrice.text;
        // Every subtotal whose region matches this row is refreshed, followed by the overall
        // reference price.
        SubtotalCtrl[] datas = OfferPriceView.Instance.content.GetComponentsInChildren<SubtotalCtrl>();
        foreach (var subtotalCtrl in datas)
        {
            if (subtotalCtrl.regionName == productName.text)
            {
                subtotalCtrl.UpdateSubTotal();
            }
        }
        OfferPriceView.Instance.UpdateReferencePrice();
    }
    #region 输入限制
    public bool ReInputLimit(string s)
    {
        // Callers pass a single character, so this passes digits and '.' and rejects letters such
        // as 'a'.
        if (Regex.IsMatch(s, "^[0-9-.m²]+$"))
        {
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Copies every visible field in one pass, while the listeners in Start update single fields as
    /// each edit ends.
    /// </summary>
    public void SetTempData()
    {
        tempData.name = productName.text;
        tempData.classInfo = classInfo.text;
        tempData.height = height.text;
        tempData.width = width.text;
        tempData.area = area.text;
        tempData.count = count.text;
        tempData.isPlate = isPlate;
        if (isPlate)
        {
            // Plate rows take their preset from the specification button label, while other rows
            // take it from the preset input.
            tempData.preset = MSButtonText.text;
        }
        else
        {
            tempData.preset = presrt.text;
        }
        tempData.price = unitPrice.text;
        tempData.totalPrice = totalPrice.text;
        // While the thumbnail is visible, its path is stored in tip instead of the tip text.
        if (thumbnail.gameObject.activeSelf)
        {
            tempData.tip = thumbnail.path;
        }
        else
        {
            tempData.tip = tip.text;
        }
        tempData.isWar = isWar;
    }

    public TempData tempData = new TempData();
    /// <summary>
    /// Shared with UpdateData to pull the number out of area text that carries the "m²" suffix.
    /// </summary>
    Regex re = new Regex("[0-9.]+");
}
