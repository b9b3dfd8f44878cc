/*
 * Drives the dialog for choosing a price specification. Init registers the component as the static
 * Instance, resets both apply toggles, rebuilds the list container, creates one label per
 * PriceData, and switches on the label whose data matches the previous choice. Labels write the
 * chosen data back into priceData. OK passes the two apply flags and that data to the callback and
 * hides the dialog; cancel only hides it.
 */
using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Customized
{
    public class SwitchSpecificationViewNew : MonoBehaviour
    {
        public static SwitchSpecificationViewNew Instance;

        public ScrollRect scrollRect;
        public Transform labelTemplate;
        public RectTransform connectTemplate;
        public RectTransform showPanel;
        public Button cancle;
        public Button ok;
        public Toggle applyOne;
        public Toggle applyAll;
        //label列表
        List<SwitchLabelSettingCtrlNew> labelsList = new List<SwitchLabelSettingCtrlNew>();
        System.Action<bool, bool, PriceData> callBack;

        public PriceData priceData;

        public ToggleGroup ToggleGroup
        {
            // Read from the current content object on each access, so after ClearOldLabels swaps
            // the content, new labels join the new container's ToggleGroup.
            get { return scrollRect.content.GetComponent<ToggleGroup>(); }
        }

        private void SetListener()
        {
            // Clearing the listeners first keeps repeated Init calls from stacking handlers on the
            // two buttons.
            cancle.onClick.RemoveAllListeners();
            cancle.onClick.AddListener(CloseSwitchView);
            ok.onClick.RemoveAllListeners();
            ok.onClick.AddListener(MakeSure);
        }

        public void Init(List<PriceData> priceDataList, PriceData lastPriceData, System.Action<bool, bool, PriceData> priceDataCall)
        {
            // Instance is set first because label Init, run from CreateLabels below, reads
            // Instance.ToggleGroup.
            Instance = this;
            priceData = lastPriceData;
            applyOne.isOn = false;
            applyAll.isOn = false;
            SetListener();
            callBack = priceDataCall;
            // The container is replaced before any labels are created, so that they are parented
            // under, and grouped by, the fresh content.
            ClearOldLabels();
            CreateLabels(priceDataList);
            SwitchOnLastOne();
        }

        void CreateLabels(List<PriceData> priceDataList)
        {
            labelsList.Clear();
            priceDataList.ForEach(priceData =>
            {
                CreateLabel(priceData);
            });
        }

        void CreateLabel(PriceData priceData)
        {
            SwitchLabelSettingCtrlNew label = Instantiate(labelTemplate, scrollRect.content.transform).GetComponent<SwitchLabelSettingCtrlNew>();
            label.Init(priceData);
            labelsList.Add(label);
        }

        void SwitchOnLastOne()
        {
            labelsList.ForEach(label =>
            {
                // Matches with ==; turning the toggle on fires that label's listener, which writes
                // the same data back into priceData.
                if (label.priceData == this.priceData)
                {
                    label.GetComponent<SwitchLabelSettingCtrlNew>().switchToggle.isOn = true;
                }
            });
        }

        void ClearOldLabels()
        {
            // The old content and all its labels are handed to Destroy, and a fresh clone of
            // connectTemplate is assigned right away, so later calls use the new content.
            Destroy(scrollRect.content.gameObject);
            scrollRect.content = Instantiate(connectTemplate, scrollRect.viewport);
        }
        void CloseSwitchView()
        {
            this.gameObject.SetActive(false);
        }

        void MakeSure()
        {
            // If no toggle changed, priceData is still the lastPriceData passed to Init.
            callBack(applyOne.isOn, applyAll.isOn, priceData);
            CloseSwitchView();
        }
    }
}
