/*
 * Offers higher resolutions for an existing render task and submits the chosen one as a new task
 * item. Init reads the task's current size, gets upgrades keyed by clarity level for its render
 * type, and clones one toggle per option. Turning a toggle on records the level and size and
 * unlocks Confirm. Confirm sends the request and, on success, reports true and closes.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using Render;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Resolution = Render.Resolution;

public class RenderUpgradeView : UIBase
{
    public Toggle togResolutionTemp;
    public Button btnConfirm;
    public Button btnCancel;
    public BelraDor.RenderTask renderTask;

    public Action<bool> CallAct;
    private LegibilityType legibilityType;
    private Resolution resolution;
    public void Awake()
    {
        togResolutionTemp.gameObject.SetActive(false);
        btnConfirm.onClick.AddListener(Confirm);
        btnCancel.onClick.AddListener(Cancel);
        // Confirm stays locked until an option is on, which keeps resolution non-null when Confirm
        // reads it.
        btnConfirm.interactable = false;
    }

    public void Init(BelraDor.RenderTask _renderTask, Action<bool> _CallAct = null)
    {
        this.CallAct = _CallAct;
        this.renderTask = _renderTask;
        var currentResolution = new Resolution(renderTask.GetSeting().resolutionx, renderTask.GetSeting().resolutiony);
        ResolutionData data = new ResolutionData(currentResolution);
        Dictionary<LegibilityType, Resolution> upgradeResolutionList = data.GetUpgradeResolution((RenderType)renderTask.render_type,
            currentResolution);
        InitList(upgradeResolutionList);
    }

    private void InitList(Dictionary<LegibilityType, Resolution> dic)
    {
        foreach (var item in dic)
        {
            var temp = GameObject.Instantiate(togResolutionTemp, togResolutionTemp.transform.parent).GetComponent<Toggle>();
            temp.gameObject.SetActive(true);
            temp.isOn = false;
            // A level X with 1920 and 1080 gives X(1920*1080), written to both the off and the on
            // label.
            var str = item.Key.ToString() + "(" + item.Value.width.ToString() + "*" + item.Value.height.ToString() + ")";
            var _text = temp.transform.Find("false/Label").GetComponent<Text>();
            var _text2 = temp.transform.Find("true/Label").GetComponent<Text>();
            _text.text = str;
            _text2.text = str;
            temp.onValueChanged.AddListener((bool isOK) =>
            {
                if (isOK)
                {
                    legibilityType = item.Key;
                    resolution = item.Value;
                    btnConfirm.interactable = true;
                }
                else
                {
                    resolution = null;
                    btnConfirm.interactable = false;
                }
            });
        }
    }
    /// <summary>
    /// 提交升级
    /// </summary>
    void Confirm()
    {
        // Copies name, degree, render type and material from the task, sends the level as an
        // integer via GetHashCode, and cuts the project URL down to its file name.
        BelraDor.ReqCreateRenderTaskItem req = new BelraDor.ReqCreateRenderTaskItem()
        {
            name = this.renderTask.name,
            resolution = this.legibilityType.GetHashCode(),
            degree = this.renderTask.degree,
            render_type = this.renderTask.render_type,
            material_id = this.renderTask.material_id,
            project = CommFun.CommFuns.GetFileNameForUrl(this.renderTask.project, true),
        };
        var settings = this.renderTask.GetSeting();
        // Only width and height change; the other settings are sent as read, serialized to JSON.
        settings.resolutionx = this.resolution.width;
        settings.resolutiony = this.resolution.height;
        req.settings = JsonHelper.ConvertJson(settings);
        APIRequest.Instance.APIRequestForJsonNotReturn<BelraDor.ReqCreateRenderTaskItem>(APIRequest.Instance.Url + "/Render/CreateRenderTaskItem", req,
            (isOk) =>
            {
                // On failure nothing is reported and the view stays open.
                if (isOk)
                {
                    this.CallAct?.Invoke(true);
                    Cancel();
                }
            }, null);
    }
    
    void Cancel()
    {
        UIMgr.Instance.Close(nameof(RenderUpgradeView));
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }
}
