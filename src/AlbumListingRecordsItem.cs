/*
 * Shows one label's name and size and offers price, count and mark fields. Edits to price and
 * count do not write into labelData; they only notify the owner, which reads the field texts
 * itself.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class AlbumListingRecordsItem : MonoBehaviour
{
    public Text textName;
    public Text textSize;

    public InputField inputPrice;
    public InputField inputCount;
    public InputField inputMark;

    public System.Action CallBack;
    public LabelData labelData;
    public void Awake()
    {
        inputPrice.onEndEdit.AddListener(SetPrice);
        inputCount.onEndEdit.AddListener(SetCount);
    }

    private void SetCount(string arg0)
    {
        // The edited value is not stored here; the owner re-reads inputCount.text and
        // inputPrice.text when it totals or saves.
        CallBack?.Invoke();
    }

    private void SetPrice(string arg0)
    {
        CallBack?.Invoke();
    }

    public void Init(LabelData data, System.Action _CallBack)
    {
        labelData = data;
        CallBack = _CallBack;
        textName.text = data.name;
        textSize.text = data.size;
        inputPrice.text = data.price.ToString();
        inputCount.text = data.count.ToString();
        inputMark.text = data.mark;
    }
}
