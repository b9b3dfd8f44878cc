/*
 * Shows one colour on a UI element and hands that colour to a callback when its button is clicked;
 * clicks do nothing until Init has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 色块: shows one colour and hands it to the callback when clicked.
/// </summary>
public class ColorItem : MonoBehaviour
{
    public Graphic graphic;
    public Button button;

    [System.NonSerialized]
    public Color color;
    Action<Color> ActClick;

    public void Init(Color _color, Action<Color> _actClick)
    {
        color = _color;
        ActClick = _actClick;
        if (graphic == null)
        {
            graphic = GetComponent<Graphic>();
        }
        if (graphic != null)
        {
            graphic.color = color;
        }
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        if (button != null)
        {
            // Removing before adding keeps repeated Init calls from stacking listeners, so one
            // click calls the newest callback once.
            button.onClick.RemoveListener(OnClick);
            button.onClick.AddListener(OnClick);
        }
    }

    void OnClick()
    {
        ActClick?.Invoke(color);
    }
}
