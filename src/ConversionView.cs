/*
 * Lets the player pick one of three fixed diamond amounts from a dropdown, shows the gold it would
 * give at the configured conversion rate, and sends a diamond-to-gold request. A loading view
 * covers the wait, and when the reply callback runs it closes both the loading view and this view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;

public class ConversionView : UIBase
{
    public Button btnClose;
    public Dropdown dropDown;
    public Text textGold;
    public Button btnConversion;
    List<int> diamonds=new List<int>();
    public override void OnOpen()
    {
        diamonds.Add(10);
        diamonds.Add(50);
        diamonds.Add(100);
        btnClose.onClick.AddListener(Close);
        dropDown.onValueChanged.AddListener(DropDown);
        btnConversion.onClick.AddListener(Conversion);
        // Called once by hand so the gold text matches the dropdown's starting selection before
        // any change event fires.
        DropDown(dropDown.value);
    }
    void DropDown(int i)
    {
        // The dropdown index picks the amount, so the list order must match the dropdown options;
        // e.g. index 1 gives 50 diamonds, and at a rate of 100 the text shows 5000.
        textGold.text = (diamonds[i] * ConfigDataManger.Instance.appConfig.diamond_to_gold_conversion_rate).ToString();
    }

    void Conversion()
    {
        BelraDor.ReDiamondToGold reDiamondToGold=new ReDiamondToGold();
        reDiamondToGold.value = diamonds[dropDown.value];
        UIMgr.Instance.Open("LoadingView", false, null);
        APIRequest.Instance.DiamondToGold(reDiamondToGold, (DiamondToGoldData redata) =>
        {
            UIMgr.Instance.Close("LoadingView");
            UIMgr.Instance.Close("ConversionView");
        });
    }

    void Close()
    {
        UIMgr.Instance.Close("ConversionView");
    }

    public override void OnClose()
    {
    }
}
