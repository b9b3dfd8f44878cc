/*
 * Forwards a button's click to the assigned CalculatorView with the CalculateButtonValue set on
 * this object, so one script serves every key.
 */
using UnityEngine;
using UnityEngine.UI;
public class CalulatoButtonCtrl : MonoBehaviour
{
    public CalculatorView calculator;
    public CalculateButtonValue value;

    private Button button;
    private Image image;

    private float waitTime =0.3f;
    private Color pressedlColor = new Color(1, 0.45f, 0, 1);
    private Color normalColor;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        // Captured at Start, so InitColor restores the color the image had when play began.
        normalColor = image.color;
        button = GetComponent<Button>();
        button.onClick.AddListener(Click);
    }

    private void Click()
    {
        calculator.MakeSureOperation(value);
    }

    private void ChangeColor()
    {     
        image.color = pressedlColor;
        // Invoke looks up InitColor by name, so renaming that method needs this string changed
        // too.
        Invoke("InitColor", waitTime);
    }

    private void InitColor()
    {
        image.color = normalColor;
    }
}
