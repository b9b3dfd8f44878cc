/*
 * Turns a Kelvin slider and preset swatches into RGB with Mathf.CorrelatedColorTemperatureToRGB
 * and sends the result to ColorPanelNewView.Instance. Awake stores each swatch's temperature in
 * its GameObject name. Clicking a swatch parses that name back into the slider, whose change event
 * runs KelvinChanged. Awake also paints a temperature gradient sprite. Incoming colours only
 * recolour the preview graphic and leave the slider untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorTemperatureCtrl : MonoBehaviour
{
    public Slider KSlider;
    public Image kelvinHue;
    public Graphic graphic;
    public Text textTemperature;
    public List<ColorItem> warmColorItems = new List<ColorItem>();
    public List<ColorItem> neutralColorItems = new List<ColorItem>();
    public List<ColorItem> coolColorItems = new List<ColorItem>();
    public Button btnAddCollection;
    public void Awake()
    {
        KSlider.onValueChanged.AddListener(KelvinChanged);
        btnAddCollection.onClick.AddListener(() =>
        {
            ColorPanelNewView.Instance.AddCollection();
        });
        // Warm swatches count down from 3200 in steps of 500 (3200, 2700, 2200…). Neutral swatches
        // count up from 3400 and cool ones from 6000.
        int k = 3200;
        foreach (var item in warmColorItems)
        {
            item.name = k.ToString();
            item.Init(Mathf.CorrelatedColorTemperatureToRGB(k), (Color col) =>
            {
                // The temperature is read back from item.name, so renaming the swatch object
                // changes what it sets.
                KSlider.value = float.Parse(item.name);
            });
            k -= 500;
        }
        k = 3400;
        foreach (var item in neutralColorItems)
        {
            item.name = k.ToString();
            item.Init(Mathf.CorrelatedColorTemperatureToRGB(k), (Color col) =>
            {
                KSlider.value = float.Parse(item.name);
            });
            k += 500; ;
        }
        k = 6000;
        foreach (var item in coolColorItems)
        {
            item.name = k.ToString();
            item.Init(Mathf.CorrelatedColorTemperatureToRGB(k), (Color col) =>
            {
                KSlider.value = float.Parse(item.name);
            });
            k += 500;
        }
        SetKelvinHue();
    }

    private void SetKelvinHue()
    {
        Rect rect = kelvinHue.GetComponent<RectTransform>().rect;
        // The texture takes the RectTransform size at Awake time, with fractional width and height
        // truncated.
        Sprite tempSprite = Sprite.Create(new Texture2D((int)rect.width, (int)rect.height), new Rect(0, 0, rect.width, rect.height), new Vector2(0, 0));
        for (int x = 0; x < rect.width; x++)
        {
            // Maps each column linearly onto 1500–40000 K. With a width of 200, x=100 gives
            // 0.5*38500+1500 = 20750 K. Every pixel in a column gets the same colour.
            Color col = Mathf.CorrelatedColorTemperatureToRGB(x / rect.width * 38500 + 1500);
            for (int y = 0; y < rect.height; y++)
            {
                tempSprite.texture.SetPixel(x, y, col);
            }
        }
        // SetPixel changes reach the GPU only after Apply.
        tempSprite.texture.Apply();
        kelvinHue.sprite = tempSprite;
    }

    void KelvinChanged(float value)
    {
        textTemperature.text = value.ToString() + "K";
        if (ColorPanelNewView.Instance != null)
        {
            ColorPanelNewView.Instance.UpdateColor(Mathf.CorrelatedColorTemperatureToRGB(value));
        }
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
    /// <summary>
    /// Only the preview changes here; the slider and temperature label keep their values.
    /// </summary>
    public void InitColor(Color color)
    {
        graphic.color = color;
    }
    public void UpdateColor(Color color)
    {
        InitColor(color);
    }

    /// <summary>
    /// Applies the sRGB-to-linear curve to the red channel alone, then scales the result by 6500.
    /// For example, r=1 gives 6500 and r=0.04 gives about 20.1.
    /// </summary>
    private float ColorToTemperature(Color color)
    {
        float r = color.r;
        float k;
        if (r <= 0.04045f)
        {
            k = r / 12.92f;
        }
        else
        {
            k = Mathf.Pow((r + 0.055f) / 1.055f, 2.4f);
        }

        k *= 6500f;
        return k;
    }
}
