/*
 * Sizes the columns of a row layout to fixed widths and gives the tip cell whatever canvas width
 * is left over. Init decides whether the height and width columns are shown and adds up the fixed
 * widths of the visible columns. It then passes the leftover width to SetCellSize, which writes
 * every cell's sizeDelta.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CellWidthCtrl : MonoBehaviour
{
    /// <summary>
    /// These are NonSerialized, so the inspector cannot override them and the widths always come
    /// from these initializers; only the x parts feed the remainder sum.
    /// </summary>
    [NonSerialized]
    public Vector2 classInfoCell = new Vector2(320, 100);
    [NonSerialized]
    public Vector2 heightCell = new Vector2(180, 100);
    [NonSerialized]
    public Vector2 widthCell = new Vector2(180, 100);
    [NonSerialized]
    public Vector2 areaCell = new Vector2(180, 100);
    [NonSerialized]
    public Vector2 countCell = new Vector2(180, 100);
    [NonSerialized]
    public Vector2 sizeCell = new Vector2(180, 100);
    [NonSerialized]
    public Vector2 unitPriceCell = new Vector2(180, 100);
    [NonSerialized]
    public Vector2 totalPriceCell = new Vector2(180, 100);

    public RectTransform classInfo;
    public RectTransform height;
    public RectTransform width;
    public RectTransform area;
    public RectTransform count;
    public RectTransform preset;
    public RectTransform unitPrice;
    public RectTransform totalPrice;
    public RectTransform tip;

    /// <summary>
    /// The hidden height and width cells still get their sizes; only tip depends on the argument,
    /// and its height is fixed at 100.
    /// </summary>
    void SetCellSize(float Residue)
    {
       
        classInfo.sizeDelta=classInfoCell;
        height.sizeDelta=heightCell;
        width.sizeDelta=widthCell;
        area.sizeDelta=areaCell;
        count.sizeDelta=countCell;
        preset.sizeDelta=sizeCell;
        unitPrice.sizeDelta=unitPriceCell;
        totalPrice.sizeDelta=totalPriceCell;

        tip.sizeDelta = new Vector2(Residue, 100);

    }


    public void Init(bool state=false)
    {
        float cellsize = 0;
        // Example: with state false the sum is 320 + 7×180 = 1580, so a 1920-wide canvas leaves
        // 340 for tip; with state true two 180 columns drop out, the sum is 1220 and tip gets 700.
        if (state)
        {
            height.gameObject.SetActive(false);
            width.gameObject.SetActive(false);

            cellsize = classInfoCell.x + areaCell.x + countCell.x + sizeCell.x + unitPriceCell.x + totalPriceCell.x;
        }
        else
        {
            height.gameObject.SetActive(true);
            width.gameObject.SetActive(true);
            cellsize = classInfoCell.x + heightCell.x + widthCell.x + areaCell.x + countCell.x + sizeCell.x + unitPriceCell.x + totalPriceCell.x;
        }

        // Nothing clamps the remainder, so a canvas narrower than the sum gives tip a negative
        // width.
        float originSize = UIMgr.UICanvas.GetComponent<RectTransform>().sizeDelta.x;
       
        SetCellSize(originSize-cellsize);
    }
}
