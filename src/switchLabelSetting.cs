/*
 * Binds one preset label. Init stores the preset and shows its name on both texts. The toggle
 * listener added in Start pushes the preset and its price into the open SwitchSpecificationView
 * when the toggle turns on, and disables the OK button when it turns off.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
public class switchLabelSetting : MonoBehaviour
{
    public Toggle labelToggle;
    public Text trueKeyText;
    public Text falseKeyText;

    public PriceData pd;

    // Start is called before the first frame update
    void Start()
    {
        labelToggle.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                SwitchSpecificationView.Instance.OkButton.interactable = true;
                SwitchSpecificationView.Instance.showPrice.text = pd.price.ToString();
                SwitchSpecificationView.Instance.pricedata = pd;
            }
            else
            {
                SwitchSpecificationView.Instance.OkButton.interactable = false;
            }

        });
    }

    public void switchLabelSettingInit(PriceData value)
    {
        pd = value;
        trueKeyText.text = pd.name;
        falseKeyText.text = pd.name;
    }
}
