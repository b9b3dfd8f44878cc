/*
 * Reports rect_content's rect through ActionRectChange each time this object's RectTransform
 * changes size.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIListenerRectChange : UIBehaviour
{
    [SerializeField] private RectTransform rect_content;

    public System.Action<Rect> ActionRectChange;

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        ActionRectChange?.Invoke(rect_content.rect);
    }

    public float GetRectHeight()
    {
        // Returns 0 when no content is assigned.
        if(rect_content == null)
        {
            return 0;
        }
        return rect_content.rect.height;
    }
}
