/*
 * One shopping row for an image and label. The add and subtract buttons change AlbumView.shopData,
 * then call AlbumView.SaveShoppingList and redraw the name, price and count.
 */
using CommFun;
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;


public class AlbumShopItem : MonoBehaviour
{
    public Text textName;
    public Text textPrice;
    public Button btnSub;
    public Button btnAdd;
    public Text textCount;

    AlbumImage albumImage;
    LabelData labelData;

    System.Action CallBack;

    void Awake()
    {
        btnSub.onClick.AddListener(Sub);
        btnAdd.onClick.AddListener(Add);
    }

    void Add()
    {
        AlbumView.shopData.Add(albumImage, labelData);
        AlbumView.SaveShoppingList();
        Refresh();
    }

    /// <summary>
    /// After subtracting, the callback fires only when labelData.count reads 0, so the owner can
    /// react to a row that has reached zero.
    /// </summary>
    void Sub()
    {
        AlbumView.shopData.Sub(albumImage, labelData);
        AlbumView.SaveShoppingList();
        Refresh();
        if (CallBack != null && labelData.count == 0)
        {
            CallBack();
        }
    }

    public void Init(AlbumImage _albumImage, LabelData _labelData, System.Action _CallBack)
    {
        CallBack = _CallBack;
        albumImage = _albumImage;
        labelData = _labelData;
        Refresh();
    }

    /// <summary>
    /// Shows whatever name, price and count labelData holds after the shopData call.
    /// </summary>
    public void Refresh()
    {
        textName.text = labelData.name;
        textPrice.text = labelData.price.ToString();
        textCount.text = labelData.count.ToString();
    }
}
