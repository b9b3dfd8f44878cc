/*
 * Lays out its active children left to right in rows that wrap at its own width, then sets its
 * height to fit them and leaves its width unchanged. The layout runs on Start and again whenever
 * the rounded width changes.
 */
using UnityEngine;

public class UIRectListSizeLockHCtrlY : MonoBehaviour
{
    [SerializeField]
    private float start_margin_x;
    [SerializeField]
    private float start_margin_y;
    [SerializeField]
    private float end_margin_x;
    [SerializeField]
    private float end_margin_y;
    [SerializeField]
    private float margin_x = 8;
    [SerializeField]
    private float margin_y = 8;
    /// <summary>
    /// The last rounded width seen; it starts at 0 and is not updated by the Init that Start runs.
    /// </summary>
    private int prve_width;

    void Start()
    {
        Init();
    }

    void OnRectTransformDimensionsChange()
    {
        RectTransform rect = base.GetComponent<RectTransform>();
        if (rect == null)
        {
            return;
        }

        var nwidth = Mathf.RoundToInt(rect.rect.width);
        // Init changes the height, which raises this event again, and comparing only the width
        // stops that from running the layout a second time.
        if (nwidth == prve_width)
        {
            return;
        }

        this.prve_width = nwidth;
        Init();
    }

    public void Init()
    {
        RectTransform rect = base.GetComponent<RectTransform>();
        if (rect == null)
        {
            return;
        }

        var count = base.transform.childCount;

        var x_start_real = start_margin_x;
        var y_start_real = start_margin_y;

        // Example: width 100, zero start and end margins, margin_x 8 and children 40 wide give x 0
        // and then 48; for the third child 96 + 40 exceeds 100, so it wraps to x 0.
        var limit_x = rect.rect.width - end_margin_x;
        var max_y_end = 0f;
        var row_h = 0f;
        for (var i = 0; i < count; i++)
        {
            Transform child = base.transform.GetChild(i);
            if (child == null)
            {
                continue;
            }
            RectTransform c_rect = child.GetComponent<RectTransform>();
            // Inactive children take no space and keep their old position.
            if (c_rect == null || !c_rect.gameObject.activeInHierarchy)
            {
                continue;
            }

            var c_w = c_rect.rect.width;
            var c_h = c_rect.rect.height;

            var x_real = x_start_real;
            // Wrapping moves down by the height of the tallest child in the previous row.
            if (x_real + c_w > limit_x)
            {
                x_real = x_start_real = start_margin_x;
                // Continuing the example with row heights 20 and 30 and margin_y 8, the new row
                // starts at y 38, and a 20-high child there makes the height 58 plus end_margin_y.
                y_start_real = y_start_real + row_h + margin_y;
                row_h = 0f;
            }
            if (row_h < c_h)
            {
                row_h = c_h;
            }

            var y_real = y_start_real;

            var y_end_ori = y_real + c_h;
            if (max_y_end < y_end_ori)
            {
                max_y_end = y_end_ori;
            }

            // Y is negated so that rows go downward from the top.
            c_rect.anchoredPosition = new Vector2(x_real, -y_real);

            x_start_real = x_start_real + c_w + margin_x;
        }

        max_y_end += end_margin_y;

        var size = rect.sizeDelta;
        rect.sizeDelta = new Vector2(size.x, max_y_end);

    }

}
