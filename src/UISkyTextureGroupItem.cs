/*
 * One skybox entry. Init stores the component, rebinds the button so a click passes that component
 * to ActionClick, asks imageLoadVisible to load the thumbnail from a local path and a URL built
 * from the component, and shows its name. SetChoose switches obj_choose on when the id matches.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using BelraDor;
using UnityEngine.Events;

// 用来显示天空盒组件
public class UISkyTextureGroupItem : MonoBehaviour
{
    public Action<BasicComponent> ActionClick;
    [SerializeField] private Button btnClik;    // 按钮
    [SerializeField] private Text textName;    // 组件名称
    [SerializeField] private ImageLoadVisible imageLoadVisible;   // 显示组建图片
    [SerializeField] private GameObject obj_choose; // 被选中状态
    /// <summary>
    /// Passed to imageLoadVisible.Add with every thumbnail request.
    /// </summary>
    [SerializeField] private bool IsHideClean = true;

    private BasicComponent com;

    void OnDestroy()
    {
        this.ActionClick = null;
    }

    public void Init(BasicComponent com)
    {
        this.com = com;
        this.ClearEvent();
        this.InitEvent();
        this.InitUI();
    }

    // 移除按钮上的所有方法, 防止对象池复用导致事件绑定叠加
    void ClearEvent()
    {
        btnClik.onClick.RemoveAllListeners();
    }

    void InitEvent()
    {
        // The closure reads this.com when clicked, so a pooled row that has been re-initialised
        // reports its new component.
        btnClik.onClick.AddListener(delegate
        {
            ActionClick?.Invoke(this.com);
        });
    }

    void InitUI()
    {
        imageLoadVisible.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(this.com, true)), CommFuns.GetUrlForFileName(this.com.thumbnail), null, IsHideClean, false, false);
        textName.text = this.com.name;
    }

    // 根据id判断是否为选中状态
    public void SetChoose(long id)
    {
        // A row with no component, or a different id, is shown as not chosen.
        if (this.com != null && this.com.id == id)
        {
            obj_choose?.SetActive(true);
        }
        else
        {
            obj_choose?.SetActive(false);
        }
    }
}
