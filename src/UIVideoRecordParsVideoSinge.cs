/*
 * Displays one video source of a recording and turns its buttons into commands. InitUI decides
 * what to show from the data. With no data, every control is hidden. With an empty url, a
 * placeholder text and only the choose button are shown. With a url set, the url, the clear button
 * and an audio checkbox showing b_use_audio are shown. Each click is sent through ActionCtrl with
 * the RecordDataVideoSinge as the first argument, but only after InitUI has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIVideoRecordParsVideoSinge : MonoBehaviour
{
    [SerializeField] Text text_url;
    [SerializeField] Button btn_choose;
    [SerializeField] Button btn_clear;
    [SerializeField] UICheckBox box_audio;
    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl = null;
    public VideoRecord.RecordDataVideoSinge data = null;
    bool b_init_ok = false;
    void Awake()
    {
        InitEvent();
    }
    void OnDestroy()
    {
        ActionCtrl = null;
    }
    public void Init(VideoRecord.RecordDataVideoSinge data)
    {
        this.data = data;
        InitUI();
    }
    protected void InitUI()
    {
        b_init_ok = false;
        if (data != null)
        {
            btn_choose.gameObject.SetActive(true);
            if (string.IsNullOrEmpty(data.url))
            {
                text_url.text = "无播放源";
                btn_clear.gameObject.SetActive(false);
                box_audio.gameObject.SetActive(false);
            }
            else
            {
                text_url.text = data.url;
                btn_clear.gameObject.SetActive(true);
                box_audio.gameObject.SetActive(true);
                // The checkbox is set from b_use_audio only when a url exists, since the box is
                // hidden otherwise.
                box_audio.Init(data.b_use_audio ? CheckBoxType.selected : CheckBoxType.unselect);
            }
        }
        else
        {
            text_url.gameObject.SetActive(false);
            btn_choose.gameObject.SetActive(false);
            btn_clear.gameObject.SetActive(false);
            box_audio.gameObject.SetActive(false);
        }

        b_init_ok = true;
    }
    void InitEvent()
    {
        btn_choose.onClick.AddListener(FunClickChoose);
        btn_clear.onClick.AddListener(FunClickClear);
        box_audio.ActionClick = FunClickUseAudio;
    }
    void FunClickUseAudio()
    {
        // The box is toggled before it is read, so the flag sent is the new state: a box that was
        // unselected sends true.
        box_audio.Click();
        FunActionCtrl(UIVideoRecordCustom.RecordCtrl.choose_video_use_andio, new List<object>() { data, box_audio.CheckSelected() });
    }
    void FunClickChoose()
    {
        FunActionCtrl(UIVideoRecordCustom.RecordCtrl.choose_video_url, new List<object>() { data });
    }
    void FunClickClear()
    {
        FunActionCtrl(UIVideoRecordCustom.RecordCtrl.clear_video_url, new List<object>() { data });
    }
    void FunActionCtrl(UIVideoRecordCustom.RecordCtrl t, List<object> pars)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(t, pars);
    }
}
