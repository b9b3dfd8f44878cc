using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 渐变: paints the Image with the colours of ColorArray, spread evenly from left to right, as
/// the slider backgrounds of the colour panel show where each value lies.
/// </summary>
[RequireComponent(typeof(Image))]
public class GradientUI : MonoBehaviour
{
    const int width = 256;
    Color32[] colorArray = new Color32[0];
    Texture2D texture;

    public Color32[] ColorArray
    {
        get => colorArray;
        set
        {
            colorArray = value ?? new Color32[0];
            Refresh();
        }
    }

    void Refresh()
    {
        if (colorArray.Length == 0)
        {
            return;
        }
        if (texture == null)
        {
            texture = new Texture2D(width, 1);
            GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, width, 1), new Vector2(0.5f, 0.5f));
        }
        for (int x = 0; x < width; x++)
        {
            texture.SetPixel(x, 0, Evaluate(x / (width - 1f)));
        }
        texture.Apply();
    }

    /// <summary>
    /// The colour at t (0 left, 1 right), between the two neighbouring entries of ColorArray.
    /// </summary>
    public Color Evaluate(float t)
    {
        if (colorArray.Length == 1)
        {
            return colorArray[0];
        }
        float pos = Mathf.Clamp01(t) * (colorArray.Length - 1);
        int i = Mathf.Min(Mathf.FloorToInt(pos), colorArray.Length - 2);
        return Color.Lerp(colorArray[i], colorArray[i + 1], pos - i);
    }
}
