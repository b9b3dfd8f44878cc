/*
 * Orients a guide callout's connector line and content box by which side of its anchor the callout
 * sits on. Every frame, Update calls SetPivot, which reads the anchored position and applies one
 * horizontal and one vertical direction through SetDirection, which re-pivots, re-anchors or
 * mirrors lineRect and contentRect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideLineCtl : MonoBehaviour
{

    public RectTransform lineRect;
    public RectTransform contentRect;


    private RectTransform _thisRect;
    public RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                // Null if the transform is not a RectTransform, which makes SetPivot return early.
                _thisRect = this.transform as RectTransform;
            }
            return _thisRect;
        }
    }
    /// <summary>
    /// 根据自身在父节点中的位置设置连线和内容的方向
    /// </summary>
    public void SetPivot()
    {
        if (thisRect == null || UIMgr.UIRoot == null)
        {
            return;
        }
        // 在左边
        if (thisRect.anchoredPosition.x < 0)
        {
            SetDirection(UIClass.Direction.Right);
        }
        // 在右边
        else
        {
            SetDirection(UIClass.Direction.Left);
        }
        // 在下边
        if (thisRect.anchoredPosition.y < 0)
        {
            SetDirection(UIClass.Direction.Up);
        }
        // 在上边
        else
        {
            SetDirection(UIClass.Direction.Down);
        }
    }

    private void Update()
    {
        SetPivot();
    }

    public void SetDirection(UIClass.Direction dic)
    {
        switch (dic)
        {
            case UIClass.Direction.Up:
                // A pivot y of 0.1 places the box's reference point 10% up from its bottom edge,
                // so most of the box sits above that point.
                contentRect.pivot = new Vector2(contentRect.pivot.x, 0.1f);
                contentRect.anchoredPosition3D = Vector3.zero;
                break;
            case UIClass.Direction.Down:

                contentRect.pivot = new Vector2(contentRect.pivot.x, 0.9f);
                contentRect.anchoredPosition3D = Vector3.zero;

                break;
            case UIClass.Direction.Left:
                // Unmirrored line anchored at the bottom-left corner, with the content pivot on
                // its right edge.
                lineRect.localScale = Vector3.one;

                lineRect.anchorMin = Vector2.zero;
                lineRect.anchorMax = Vector2.zero;
                contentRect.localScale = Vector3.one;
                contentRect.pivot = new Vector2(1, contentRect.pivot.y);
                contentRect.anchoredPosition3D = Vector3.zero;
                break;
            case UIClass.Direction.Right:
                // Mirror of the Left case: -1 x scale on both rects, line anchored at the
                // bottom-right corner and content pivot on the left edge.
                lineRect.localScale = new Vector3(-1, 1, 1);
                lineRect.anchorMin = new Vector2(1, 0);
                lineRect.anchorMax = new Vector2(1, 0);
                contentRect.localScale = new Vector3(-1, 1, 1);
                contentRect.pivot = new Vector2(0, contentRect.pivot.y);
                contentRect.anchoredPosition3D = Vector3.zero;


                break;
            case UIClass.Direction.None:
                break;
            default:
                break;
        }
    }
}
