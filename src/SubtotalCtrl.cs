/*
 * Lays out and fills one region's subtotal row in the offer price table. SetCellWidth sizes the
 * area label, area value, price label and price value to the column widths in catalogue. Each
 * label spans several columns, and tip gets whatever canvas width remains. UpdateSubTotal collects
 * every LineTemplateCtrl under OfferPriceView's scroll content whose tempData.name equals
 * regionName. It sums their prices and plate areas and shows the totals through SetSubTotal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class SubtotalCtrl:MonoBehaviour
{

    public CellWidthCtrl catalogue;
    public RectTransform areaLabel;
    public RectTransform areaTextRect;
    public RectTransform priceLabel;
    public RectTransform priceTextRect;
    public RectTransform tip;
    public Text areaText;
    public Text priceText;

    private string _name = "";
    public string regionName { get => _name; set { _name = value; } }

    public void SetCellWidth()
    {
        Vector2 v0;
        var v1 = catalogue.areaCell;
        Vector2 v2;
        Vector2 v3 = catalogue.totalPriceCell;
        // The price label spans the count, size and unit-price columns, so the price value lines
        // up under the total-price column.
        v2 = new Vector2(catalogue.countCell.x + catalogue.sizeCell.x + catalogue.unitPriceCell.x, catalogue.countCell.y);
        float v4 = 0;
        float tempWidth = UIMgr.UICanvas.GetComponent<RectTransform>().sizeDelta.x;
        // When state is false, the area label also spans the height and width columns; otherwise
        // it covers only the class column. tip takes the rest of the canvas width; for example, a
        // 1920-wide canvas with columns totalling 1600 leaves 320.
        if (!OfferPriceView.Instance.state)
        {
            v0 = new Vector2(catalogue.classInfoCell.x + catalogue.heightCell.x + catalogue.widthCell.x, catalogue.countCell.y);
            v4 = tempWidth - (catalogue.classInfoCell.x + catalogue.heightCell.x + catalogue.widthCell.x + catalogue.areaCell.x + catalogue.countCell.x + catalogue.sizeCell.x + catalogue.unitPriceCell.x + catalogue.totalPriceCell.x);
        }
        else
        {
            v0 = catalogue.classInfoCell;
            v4 = tempWidth - (catalogue.classInfoCell.x + catalogue.areaCell.x + catalogue.countCell.x + catalogue.sizeCell.x + catalogue.unitPriceCell.x + catalogue.totalPriceCell.x);
        }

        areaLabel.sizeDelta = v0;
        areaTextRect.sizeDelta = v1;
        priceLabel.sizeDelta = v2;
        priceTextRect.sizeDelta = v3;
        tip.sizeDelta = new Vector2(v4, catalogue.areaCell.y);

    }
    
    
    
    // 更新小计
    public void SetSubTotal(float area,float price)
    {
        // Area shows three decimals and price one, so 1.5 and 12 display as "1.500m²" and "12.0".
        areaText.text = area.ToString("F3") + "m²";
        priceText.text = price.ToString("F1");


    }

    //根据当前区域名自动更新
    public  void UpdateSubTotal()
    {

        //获取所有行数据
        List<LineTemplateCtrl> lines = OfferPriceView.Instance.scrollRect.content.GetComponentsInChildren<LineTemplateCtrl>().ToList();
        List<LineTemplateCtrl> tempLine = new List<LineTemplateCtrl>(); 
        for (int i = 0; i < lines.Count; i++)
        {
            LineTemplateCtrl line= lines[i];

            if (line.tempData.name == regionName)
            {
                tempLine.Add(line);
            }
        }

        float area = 0;
        float price = 0;

        for (int i = 0; i < tempLine.Count; i++)
        {
            LineTemplateCtrl line = tempLine[i];
            string tempPrice = line.tempData.totalPrice;
            if (!string.IsNullOrEmpty(tempPrice))
            {
                 // Only the first run of digits and dots is parsed, so "¥128.5元" adds 128.5. Text
                 // with no digits gives an empty match, which float.Parse rejects by throwing.
                 price += float.Parse(Regex.Match(tempPrice,"[.0-9]+").Value);
            }

            string  tempArea = line.tempData.area;

            // Only plate lines add area; other lines count toward the price subtotal only.
            if (line.isPlate && !string.IsNullOrEmpty(tempArea))
            {
                area += float.Parse(Regex.Match(tempArea, "[.0-9]+").Value);
            }


        }
        SetSubTotal(area,price);
        
    }
}
