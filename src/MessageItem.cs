/*
 * One row of the notice list. It shows the notice title in two texts, its time and an unread
 * marker, and forwards its toggle changes to the callback given in Init; the callback is replaced
 * each time the row is initialized again.
 */
using System;
using CommFun;
using UnityEngine;
using UnityEngine.UI;

public class MessageItem : MonoBehaviour
{
    public Toggle togSelect;
    public RectTransform rectHint;
    public Text textTitle;
    public Text textTitle1;
    public Text textTime;

    private BelraDor.NoticeInfo currInfo;
    private Action<bool> ActSelect;

    private void Start()
    {
        togSelect.onValueChanged.AddListener((bool isOn) =>
        {
            ActSelect?.Invoke(isOn);
        });
    }

    public void Init(BelraDor.NoticeInfo info, Action<bool> _ActSelect)
    {
        currInfo = info;
        ActSelect = _ActSelect;

        // The marker is shown only while open_time is 0, meaning the notice has never been opened.
        rectHint.gameObject.SetActive(currInfo.open_time==0);
        textTitle.text = currInfo.title;
        textTitle1.text = currInfo.title;
        textTime.text =  CommFuns.GetStringTimestampToFormatTime( currInfo.add_time.ToString());
    }
}
