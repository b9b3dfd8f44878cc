/*
 * Base for parameter panels that sizes a content plane to fit its laid-out content and keeps the
 * scroll position across resizes. At awake it finds the ScrollRect above rect_content and records
 * its vertical position on every scroll. InitSize, called by subclasses after they build their UI,
 * rebuilds the layout, resizes rect_content_plane, then puts that position back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 类说明：组件参数界面面板 基类
/// </summary>
public class ObjInfoBaseView : UISubViewBase
{
    /// <summary>
    /// Outward edit callback carrying an action type and its values; OnHideDo clears it, so a
    /// listener has to be set again after each hide.
    /// </summary>
    public Action<EditorActionType, System.Collections.Generic.List<object>> ActionChangeData;

    [SerializeField] private RectTransform rect_content;
    [SerializeField] private RectTransform rect_content_plane;
    [SerializeField] private int title_height = 50;
    [SerializeField] private int magin = 10;
    private int width = 250;

    private ScrollRect scroll;
    private float verticalNormalizedPosition;
    
    protected bool b_init_ok;
    
    [SerializeField] private bool b_auto_height = true;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        scroll = rect_content.GetComponentInParent<ScrollRect>();
        scroll.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<Vector2>(v =>
        {
            verticalNormalizedPosition = scroll.verticalNormalizedPosition;
        }));
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
        ActionChangeData = null;
    }

    /// <summary>
    /// 初始化大小
    /// </summary>
    protected void InitSize()
    {
        // Rebuild first so rect_content.rect.height reflects content just activated or filled, not
        // the previous layout.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);
        if (b_auto_height)
        {
            var single_width = width;
            var real_height = rect_content.rect.height;
            var max_height = 680f;

            var layout = GetComponentInParent<UIEditorLeftContent>();
            if (layout != null)
            {
                var last = layout.gameObject.GetComponent<RectTransform>();
                if (last != null)
                {
                    // Cap is the left-content height minus the title and both margins, e.g. 600 -
                    // 50 - 2*10 = 530; with no UIEditorLeftContent parent the 680 default stays.
                    max_height = last.rect.height - title_height - magin * 2;
                }
            }

            if (max_height < 0)
            {
                max_height = 0;
            }

            if (real_height >= max_height)
            {
                real_height = max_height;
            }

            var height = real_height + title_height;
            // Example: content 700 capped to 530 gives (250+20, 530+50+20) = (270, 600); content
            // 300 gives (270, 370).
            rect_content_plane.sizeDelta = new Vector2(single_width + magin * 2, height + magin * 2);
        }
        else
        {
            var single_width = width;
            var max_height = 680;
            // Fixed height ignores content, title and margins, while width still adds both
            // margins, giving 270 by 680.
            rect_content_plane.sizeDelta = new Vector2(single_width + magin * 2, max_height);
        }
        
        if (scroll != null)
        {
            scroll.verticalNormalizedPosition = verticalNormalizedPosition;
        }
    }
}
