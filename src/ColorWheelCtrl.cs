/*
 * Shows the colour-wheel page. Open activates the object, sets the hex label and preview, then
 * hands the colour to the ring hue handle and colour board singletons. UpdateColor refreshes only
 * the label and preview, not the handles.
 */
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using ColorPanel;

public class ColorWheelCtrl : MonoBehaviour
{
    public Graphic graphic;
    public Text hexText;
    public Button btnAddCollection;
    public void Awake()
    {
        btnAddCollection.onClick.AddListener(() =>
        {
            ColorPanelNewView.Instance.AddCollection();
        });
    }

    public void Open(Color color)
    {
        this.gameObject.SetActive(true);
        InitColor(color);
        RingHueHandleCtrl.Instance.RingInit(color);
        ColorBorardHandleCtrl.Instance.BorardInit(color);
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    public void InitColor(Color color)
    {
        // The hex format is chosen by ColorType.RRGGBB.
        hexText.text = CommColor.ColorToHex(color, ColorType.RRGGBB);
        graphic.color = color;
    }
    public void SetColor(Color color)
    {
    }
    public void UpdateColor(Color color)
    {
        InitColor(color);
    }
}
