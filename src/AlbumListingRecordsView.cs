/*
 * Edits one AlbumListData record. Init fills the header fields and builds one row per LabelData
 * from a hidden template, and every price or count edit recomputes the total. SaveDocument builds
 * a new AlbumListData from the fields and rows, passes it to AlbumView.AddAlbumListData and keeps
 * it as the current record. Close hands the current record to the caller's callback, so the caller
 * sees the saved version. SaveToPic captures the scroll area as a JPG.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using CommFun;
using ClientFrame;
public class AlbumListingRecordsView : UIBase
{
 

    public Button btnClose;
    public InputField inputName;
    public InputField inputCustomer;
    public InputField InputPhone;
    public InputField InputTime;
    public InputField inputAddress;
    public InputField inputMark;
    public ScrollRect scrollRect;
    public AlbumListingRecordsItem item;
    public Text textPrice;
    public Button btnSaveToPic;
    public Button btnSaveDocument;

    private AlbumListData currAlbumListData;
    System.Action<AlbumListData> CallBack;
    public void Awake()
    {
        btnClose.onClick.AddListener(Close);
        // The template row stays hidden; only its clones are activated in InitList.
        item.gameObject.SetActive(false);
        btnSaveToPic.onClick.AddListener(SaveToPic);
        btnSaveDocument.onClick.AddListener(SaveDocument);
    }


    private void SaveDocument()
    {
        if (string.IsNullOrEmpty(inputName.text))
        {
            PopupWindowManage.Instance.HintInfoWindow("21");
            return;
        }
        // A new object is built instead of editing the one from Init. Only id and add_time are
        // carried over; every other value comes from the UI.
        AlbumListData data = new AlbumListData();
        data.id = currAlbumListData.id;
        data.name = inputName.text;
        data.customerName = inputCustomer.text;
        data.phone = InputPhone.text;
        data.add_time = currAlbumListData.add_time;
        data.Address = inputAddress.text;
        data.mark = inputMark.text;
        data.data = new List<LabelData>();
        foreach (var item in records)
        {
            LabelData labelData = new LabelData();
             // The row's label is deep-copied so that saving does not change the original; the
             // LabelData created on the line above is replaced by this copy.
             labelData=item.labelData.DeepCopyJson();
            // Price and count are read from the field texts because the row items do not write
            // them back; text that is not a number throws here.
            labelData.price = float.Parse(item.inputPrice.text);
            labelData.count = float.Parse(item.inputCount.text );
            labelData.mark=item.inputMark.text;
            data.data.Add(labelData);
        }
        AlbumView.AddAlbumListData(data);
        // After a save, Close passes this copy rather than the record given to Init.
        currAlbumListData = data;
        PopupWindowManage.Instance.HintInfoWindow("9");
    }

    private void SaveToPic()
    {
        // The close button is hidden so it does not appear in the capture. It is shown again on
        // both paths: when no save path is returned, and inside the capture callback.
        btnClose.gameObject.SetActive(false);
        UnityEngine.Debug.Log("editor || windowsPlayer model");
        ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
        {
          btnClose.gameObject.SetActive(true);
            return;
        }
        CaptureScreenCtl.Instance.CaptureScrollRect(scrollRect,420,160, (Texture2D tex) =>
        {
            btnClose.gameObject.SetActive(true);
            if (NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
            {
                UnityEngine.Debug.Log("￥￥￥￥￥出图成功");
            }
            else
            {
                UnityEngine.Debug.Log("￥￥￥￥￥出图失败");
            }
        });
    }

    void Close()
    {
        CallBack?.Invoke(currAlbumListData);
        UIMgr.Instance.Close(nameof(AlbumListingRecordsView));
    }

    List<AlbumListingRecordsItem> records=new List<AlbumListingRecordsItem>();
    public void Init(AlbumListData shoppingList, System.Action<AlbumListData> _CallBack)
    {
        CallBack = _CallBack;
        currAlbumListData = shoppingList;
        inputName.text = shoppingList.name;
        inputCustomer.text = shoppingList.customerName;
        InputPhone.text = shoppingList.phone;
        InputTime.text=CommFuns.GetStringTimestampToFormatTime(shoppingList.add_time.ToString());
        inputAddress.text = shoppingList.Address;
        inputMark.text = shoppingList.mark;
        InitList(shoppingList.data);
    }

    void InitList(List<LabelData> datas)
    {
        // Rows from an earlier Init are destroyed first, so calling Init again does not duplicate
        // them.
        ZalreRen.UITools.DestroyList(ref records);
        foreach (var data in datas)
        {
           AlbumListingRecordsItem temp= GameObject.Instantiate(item, item.transform.parent).GetComponent<AlbumListingRecordsItem>();
            temp.Init(data, new System.Action(OnChange));
            temp.gameObject.SetActive(true);
            records.Add(temp);
        }
        // Computes the total once after building the rows; an empty list shows 0.
        OnChange();
    }

    void OnChange()
    {
        float sum = 0;
        foreach (var item in records)
        {
            // The total is the sum of price×count over the rows; rows of 2.5×4 and 10×1 give 20.
            sum+=(float.Parse(item.inputPrice.text)*float.Parse(item.inputCount.text));
        }
        textPrice.text = sum.ToString();
    }
}
