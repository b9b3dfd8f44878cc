/*
 * Shows one label's name, size and price, and on a shop click passes that LabelData to the
 * callback given in Init.
 */
using CommFun;
using BelraDor;
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AlbumProductItem : MonoBehaviour
{
    LabelData labelData;

    public Text texName;
    public Text texSize;
    public Text texPrice;
    public Button btnShop;
    System.Action<LabelData> CallBack;

    public void Awake()
    {
        btnShop.onClick.AddListener(Shop);
    }

    /// <summary>
    /// Init must have run first, since the callback is invoked without a null check.
    /// </summary>
    void Shop()
    {
        CallBack.Invoke(labelData);
    }

    public void Init(LabelData _labelData, System.Action<LabelData> _CallBack)
    {
        CallBack = _CallBack;
        labelData = _labelData;
        texName.text = labelData.name;
        texSize.text = labelData.size;
        texPrice.text = labelData.price.ToString();
    }
}
