/*
 * One selectable price option: Init shows the option's name, size and price, clears its toggle,
 * and puts it in the toggle group of the current SwitchSpecificationViewNew.Instance. Any change
 * of the toggle stores this option's PriceData as that view's pending choice.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Customized
{
    public class SwitchLabelSettingCtrlNew : MonoBehaviour
    {
        public Text material;
        public Text size;
        public Text price;
        public Toggle switchToggle;

        public PriceData priceData;

        public void Init(PriceData priceData)
        {
            this.priceData = priceData;
            material.text = priceData.name;

            size.text = priceData.size.ToString();
            price.text = "￥" + priceData.price.ToString();
            switchToggle.isOn = false;
            switchToggle.group = SwitchSpecificationViewNew.Instance.ToggleGroup;

            AddLintener();
        }

        void AddLintener()
        {
            // The handler ignores isOn, so a toggle being switched off also writes its data to the
            // view.
            switchToggle.onValueChanged.AddListener((isOn) => { SwitchSpecificationViewNew.Instance.priceData = priceData; });
        }
    }
}
