using UnityEngine;
using ZalreRen;

/// <summary>
/// 单行(列)循环列表: a UIMultiScroller whose items carry a UIScrollIndex.
/// </summary>
public class UIScroller : UIMultiScroller
{
    public RectTransform thisRect => transform as RectTransform;

    protected override UIMultiScrollIndex AddIndex(GameObject obj)
    {
        return obj.GetMissingComponent<UIScrollIndex>();
    }
}
