/*
 * Sizes the panel to its laid-out content, and subclasses call InitSize after they fill their
 * controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChooseInfoBase : MonoBehaviour
{
    public int magin = 10;
    private int width = 317;
    [SerializeField]
    private RectTransform rect_content;

    [SerializeField]
    private RectTransform rect_content_plane;

    [SerializeField]
    private RectTransform rect_content_bg;

    protected void InitSize()
    {
        // The layout is rebuilt first so the measured height includes rows that were just shown or
        // hidden.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);

        var w = this.width;
        var h = rect_content.rect.height;
        // Content 800 tall is capped at 680, which gives a 337 by 740 background when magin is 10.
        if (h >= 680)
        {
            h = 680;
        }
        var bgh = h + 50;
        rect_content_plane.sizeDelta = new Vector2(w, h);
        rect_content_bg.sizeDelta = new Vector2(w + magin * 2, bgh + magin);
        rect_content_plane.localPosition = new Vector3(magin, magin);
    }
}
