/*
 * Lays out child RectTransforms left to right, wrapping to a new row when the next child would
 * cross the right padding edge, then resizes its own height to fit all rows. Unity's layout pass
 * calls CalculateLayoutInputHorizontal first, which rebuilds the child list, then
 * SetLayoutHorizontal, which places children on both axes. The vertical callbacks are left empty.
 * Children keep their own sizes; only their positions change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class AutoWrapHorizontalLayout : LayoutGroup
{
    [Header("行列间距")]
    public Vector2 spacing = new Vector2(8, 8);

    private readonly List<RectTransform> _children = new List<RectTransform>();

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();
        RefreshActiveChild();
    }

    public override void CalculateLayoutInputVertical() { }

    public override void SetLayoutHorizontal()
    {
        ArrangeLayout();
    }

    public override void SetLayoutVertical() { }

    private void ArrangeLayout()
    {
        RectTransform rectTransform = this.rectTransform;
        float width = rectTransform.rect.width - this.padding.left - this.padding.right;
        float startX = this.padding.left;
        float startY = this.padding.top;
        float rowMaxHeight = 0;
        // totalHeight starts at the top padding and grows by one row height plus vertical spacing
        // each time a row breaks.
        float totalHeight = this.padding.top;

        foreach (var child in _children)
        {
            if (!child.gameObject.activeSelf)
                continue;

            float w = child.rect.width;
            float h = child.rect.height;

            // For example, with left padding 10 and an inner width of 200, a child at startX 180
            // with width 40 gives 220 > 210, so it moves to the next row. A child wider than the
            // whole row wraps even at the start of a row, which adds spacing.y of empty space
            // above it.
            if (startX + w > width + padding.left)
            {
                startX = padding.left;
                startY += rowMaxHeight + spacing.y;
                totalHeight += rowMaxHeight + spacing.y;
                rowMaxHeight = 0;
            }

            SetChildAlongAxis(child, 0, startX, w);
            SetChildAlongAxis(child, 1, startY, h);

            startX += w + spacing.x;
            rowMaxHeight = Mathf.Max(rowMaxHeight, h);
        }

        // Adds the last row and the bottom padding; two rows 30 tall with spacing 8 and padding 5
        // top and bottom give 5+30+8+30+5 = 78.
        totalHeight += rowMaxHeight + this.padding.bottom;
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalHeight);
    }

    private void RefreshActiveChild()
    {
        _children.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            // Children that aren't RectTransforms are left out; inactive ones stay in the list and
            // are skipped in ArrangeLayout.
            var child = transform.GetChild(i) as RectTransform;
            if (child != null)
            {
                _children.Add(child);
            }
        }
    }
}
