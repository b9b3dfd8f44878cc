/*
 * One saved-view row. Init stores a JieTuView and shows its jietuname, and the row and delete
 * buttons pass that stored data to ActionClick and ActionDelete.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CommFun;
using BelraDor;
using static RenderView;

public class UIJieTuPanoramaViewItem : MonoBehaviour
{
    public Action<JieTuView> ActionDelete;    // 删除
    public Action<JieTuView> ActionClick;    // 相机跳转

    public Button btn_me;       // 按钮
    public Button btn_delete;   // 删除按钮
    public Text text_name;    // 名称

    private JieTuView data;

    private void Awake()
    {
        this.InitEvent();
    }

    /// <summary>
    /// Drops both delegates so a destroyed row no longer refers back to its list.
    /// </summary>
    void OnDestroy()
    {
        this.ActionDelete = null;
        ActionClick = null;
    }

    // 将data数据给到模块中
    public void Init(JieTuView data)
    {
        // The stored data is what both buttons report, so Init must run before the first click, or
        // they pass null.
        this.data = data;
        text_name.text = this.data.jietuname;
    }

    void InitEvent()
    {
        btn_delete.onClick.AddListener(this.OnClickDelete);
        btn_me.onClick.AddListener(this.OnClickMe);
    }

    void OnClickDelete()
    {
        ActionDelete?.Invoke(this.data);
    }

    void OnClickMe()
    {
        ActionClick?.Invoke(this.data);
    }
}
