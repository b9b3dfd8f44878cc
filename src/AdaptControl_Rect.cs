/*
 * Resizes this object's RectTransform to an inspector-set sizeDelta for each of six screen ratios.
 * It is driven by ScreenAdaptEvent's ChangeScreenRatio event, which it joins in OnEnable and
 * leaves in OnDisable, while Start caches the RectTransform that ChangeScreenSize writes to.
 */
using static ScreenAdapt;
using UnityEngine;

public class AdaptControl_Rect : MonoBehaviour
{
    public Vector2 SizeDelta10To16;
    public Vector2 SizeDelta16To10;
    public Vector2 SizeDelta16To9;
    public Vector2 SizeDelta9To16;
    public Vector2 SizeDelta4To3;
    public Vector2 SizeDelta3To4;

    private RectTransform thisRectTaf;

    private void Start()
    {
        // The cast yields null when the object has only a plain Transform, and ChangeScreenSize
        // would then throw.
        thisRectTaf = transform as RectTransform;
    }


    private void OnDisable()
    {
        ScreenAdaptEvent.Instance.ChangeScreenRatio -= ChangeScreenSize;
    }

    private void OnEnable()
    {
        Debug.Log("1111");
        ScreenAdaptEvent.Instance.ChangeScreenRatio += ChangeScreenSize;

    }

    public void ChangeScreenSize(ScreenAdapt.ScreenRatioEnum ratioEnum)
    {
        // Each ratio maps to its own field. A field left at its default (0, 0) sets sizeDelta to
        // zero, and a value outside these six keeps the current size.
        switch (ratioEnum)
        {
            case ScreenAdapt.ScreenRatioEnum.Screen10To16:
                thisRectTaf.sizeDelta=SizeDelta10To16;
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen16To10:
                thisRectTaf.sizeDelta = SizeDelta16To10;
                break;
            // The 16:9 case applies SizeDelta16To9.
            case ScreenAdapt.ScreenRatioEnum.Screen16To9:
                thisRectTaf.sizeDelta = SizeDelta16To9;
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen3To4:
                thisRectTaf.sizeDelta = SizeDelta3To4;
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen4To3:
                thisRectTaf.sizeDelta = SizeDelta4To3;
                break;
            case ScreenAdapt.ScreenRatioEnum.Screen9To16:
                thisRectTaf.sizeDelta = SizeDelta9To16;
                break;
        }
    }


}
