/*
 * One entry in the template list: it shows the label it was given and marks itself selected when
 * its type equals the panel's current template. A click reports its type through ActionClick. Init
 * must run first so that type and the label are set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIVideoRecordOneKeyChooseTemplateItem : MonoBehaviour
{
    public Action<VideoRecord.Template.RecordTemplateType> ActionClick;

    [SerializeField] private Text text_name;
    [SerializeField] private UIEventItem uievent;

    UIVideoRecordOneKeyChooseTemplate belong;
    VideoRecord.Template.RecordTemplateType type;
    string info = "";
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionClick = null;
    }

    public void Init(UIVideoRecordOneKeyChooseTemplate belong, VideoRecord.Template.RecordTemplateType t, string info)
    {
        this.belong = belong;
        this.info = info;
        this.type = t;
        InitUI();
    }
    private void InitUI()
    {
        text_name.text = info;
        // With no panel there is nothing to compare against, so the item shows as unselected.
        if (belong == null)
        {
            uievent.Init(false);
            return;
        }


        uievent.Init(type == belong.GetRecordTemplateType());
    }

    private void InitEvent()
    {
        uievent.OnClickIcon = FunClick;
    }

    private void FunClick()
    {
        ActionClick?.Invoke(type);
    }
}
