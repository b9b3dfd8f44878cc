/*
 * Shows one view node's thumbnail, sized from rect_height_cankao's height through the current
 * thumbnail width, with a marker when the node is chosen. Its button sends choose_viewnode with
 * the node through ActionCtrl.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIVideoRecordCenterDownViewNodeItem : MonoBehaviour
{

    public Action<UIVideoRecordCustom.RecordCtrl, List<object>> ActionCtrl;

    [SerializeField] private RectTransform rect_height_cankao;
    [SerializeField] private RectTransform rect_self;
    [SerializeField] private RawImage image;
    [SerializeField] private GameObject obj_choose;
    [SerializeField] private Button btn_choose;




    private int index;
    private VideoRecord.ViewNode data;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionCtrl = null;
    }
    private void InitEvent()
    {
        btn_choose.onClick.AddListener(() =>
        {
            // The node is read at click time, so a later Init changes what is sent without
            // rewiring the button.
            ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.choose_viewnode, new List<object>() { data });
        });
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="data"></param>
    public void Init(VideoRecord.ViewNode data)
    {
        this.data = data;
        InitUI();
    }
    private void InitUI()
    {
        // A null node leaves the size, texture and marker as they were.
        if(data == null)
        {
            return;
        }
        rect_self.sizeDelta = new Vector2(VideoRecord.ViewNode.GetCurentTexWidth(rect_height_cankao.rect.height), rect_height_cankao.rect.height);
        image.texture = data.tex;
        obj_choose.gameObject.SetActive(data.CheckIsChoose());
    }
}
