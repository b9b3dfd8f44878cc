/*
 * Edits one LabelData row. Init fills the three input fields and stores the delete and amend
 * callbacks. When editing of a field ends, its value is written straight into the shared labelData
 * object and then amend is called; the delete button calls the delete callback. Both callbacks are
 * invoked without null checks, so Init must run before the user edits anything.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AlbumLabelItem : MonoBehaviour
{
    public LabelData labelData;
    public InputField inputName;
    public InputField inputSize;
    public InputField inputPrice;
    public Button btnDelete;
    public System.Action CallBack_delete;
    public System.Action CallBack_Amend;
    public UIScrollIndex scrollIndex;
    public void Awake()
    {
        btnDelete.onClick.AddListener(Delete);
        scrollIndex = GetComponent<UIScrollIndex>();
        inputName.onEndEdit.AddListener(SetName);
        inputSize.onEndEdit.AddListener(SetSize);
        inputPrice.onEndEdit.AddListener(SetPrice);
    }

    private void SetPrice(string arg0)
    {
        // float.Parse throws on text that is not a number, and in that case neither the price nor
        // the amend callback is reached.
        labelData.price = float.Parse(arg0);
        CallBack_Amend();
    }

    private void SetSize(string arg0)
    {
        labelData.size = arg0;
        CallBack_Amend();
    }

    private void SetName(string arg0)
    {
        labelData.name = arg0;
        CallBack_Amend();
    }

    private void Delete()
    {
        CallBack_delete.Invoke();

    }

    public void Init(LabelData _data, System.Action _CallBack_delete, Action _CallBack_Amend)
    {
        CallBack_delete = _CallBack_delete;
        CallBack_Amend = _CallBack_Amend;
        labelData = _data;
        inputName.text = labelData.name;
        inputSize.text = labelData.size;
        inputPrice.text = labelData.price.ToString();
    }
}
