/*
 * Drives three 0–255 sliders that each edit one channel of a shared colour and forward the result
 * to ColorPanelNewView.Instance. Incoming colours arrive through Open, UpdateColor or InitColor.
 * These redraw the preview graphic, value labels, slider positions and the gradient tracks without
 * raising slider events.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorRGBCtrl : MonoBehaviour
{
    [Header("RGBÊý¾Ý")]
    public Slider rSlider;
    public GradientUI gradientR;
    public Slider gSlider;
    public GradientUI gradientG;
    public Slider bSlider;
    public GradientUI gradientB;
    [Header("RGBÉäÏò¿ò")]
    public Graphic graphic;
    public Text textR;
    public Text textG;
    public Text textB;
    public Button btnAddCollection;

    [System.NonSerialized]
    public Color rgbColor = Color.white;

    public void Awake()
    {
        btnAddCollection.onClick.AddListener(() =>
        {
            ColorPanelNewView.Instance.AddCollection();
        });
        rSlider.onValueChanged.AddListener((float rvalue) =>
        {
            // Slider values are 0–255 and Color channels are 0–1. For example, 128 becomes about
            // 0.502.
            rgbColor.r = rvalue / 255;
            SetColor(rgbColor);
        });
        gSlider.onValueChanged.AddListener((float gvalue) =>
        {
            rgbColor.g = gvalue / 255;
            SetColor(rgbColor);
        });
        bSlider.onValueChanged.AddListener((float bvalue) =>
        {
            rgbColor.b = bvalue / 255;
            SetColor(rgbColor);
        });
    }

    /// <summary>
    /// Each track runs from 0 to 255 on its own channel while holding the other two channels and
    /// alpha at the current colour. For colour (10,20,30), the red track goes from (0,20,30) to
    /// (255,20,30), previewing what dragging that slider yields.
    /// </summary>
    void RefreshSliderMap(Color32 color32)
    {
        gradientR.ColorArray = new Color32[2] { new Color32(0, color32.g, color32.b, color32.a), new Color32(255, color32.g, color32.b, color32.a) };
        gradientG.ColorArray = new Color32[2] { new Color32(color32.r, 0, color32.b, color32.a), new Color32(color32.r, 255, color32.b, color32.a) };
        gradientB.ColorArray = new Color32[2] { new Color32(color32.r, color32.g, 0, color32.a), new Color32(color32.r, color32.g, 255, color32.a) };
    }

    public void Open(Color color)
    {
        InitColor(color);
        this.gameObject.SetActive(true);

    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    public void InitColor(Color color)
    {
        rgbColor = color;
        graphic.color = color;
        // The byte casts truncate, so a channel of 0.5 gives 127.5 and then 127.
        Color32 col = new Color32((byte)(color.r * 255), (byte)(color.g * 255), (byte)(color.b * 255), (byte)(color.a * 255));
        // Setting the value without notification avoids raising onValueChanged again, which would
        // send the colour back to the main panel and loop.
        if (rSlider.value != col.r)
        {
            rSlider.SetValueWithoutNotify(col.r);
        }

        if (gSlider.value != col.g)
        {
            gSlider.SetValueWithoutNotify(col.g);
        }

        if (bSlider.value != col.b)
        {
            bSlider.SetValueWithoutNotify(col.b);
        }
        // Labels show the truncated byte values, not the float channels.
        textR.text = col.r.ToString();
        textG.text = col.g.ToString();
        textB.text = col.b.ToString();
        RefreshSliderMap(col);
    }
    /// <summary>
    /// Only forwards the colour to the panel. The labels, preview and gradients here change only
    /// when InitColor runs.
    /// </summary>
    public void SetColor(Color value)
    {
        if (ColorPanelNewView.Instance != null)
        {
            ColorPanelNewView.Instance.UpdateColor(value);
        }
    }
    public void UpdateColor(Color color)
    {
        InitColor(color);
    }
}
