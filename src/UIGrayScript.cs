using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 置灰: shows the graphic in grey (its colour's luminance) or in its own colour again.
/// </summary>
[RequireComponent(typeof(Graphic))]
public class UIGrayScript : MonoBehaviour
{
    Graphic graphic;
    Color normalColor;
    bool isGray;

    public void SetGray(bool gray)
    {
        if (graphic == null)
        {
            graphic = GetComponent<Graphic>();
        }
        if (gray == isGray)
        {
            return;
        }
        isGray = gray;
        if (gray)
        {
            normalColor = graphic.color;
            float l = 0.299f * normalColor.r + 0.587f * normalColor.g + 0.114f * normalColor.b;
            graphic.color = new Color(l, l, l, normalColor.a);
        }
        else
        {
            graphic.color = normalColor;
        }
    }
}
