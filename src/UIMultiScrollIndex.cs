using UnityEngine;

/// <summary>
/// 循环列表子项: the data index the item shows; setting it moves the item to that place.
/// </summary>
public class UIMultiScrollIndex : MonoBehaviour
{
    public UIMultiScroller Scroller;
    int _index = -1;

    public int Index
    {
        get => _index;
        set
        {
            _index = value;
            ((RectTransform)transform).anchoredPosition = Scroller.GetPosition(_index);
        }
    }
}
