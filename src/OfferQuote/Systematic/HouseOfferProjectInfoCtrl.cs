/*
 * Shows a project's name, customer details, address and quote date, and writes edits back into the
 * same ProjectInformation object. The four text fields save on end of edit. The date is read-only
 * text that changes only through the date picker. HouseOfferPriceView later reads projectInfo from
 * this component when exporting.
 */
using ClientFrame;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Systematic
{
    public class HouseOfferProjectInfoCtrl : MonoBehaviour
    {
        public InputField projectName;
        public InputField customerName;
        public InputField customerPhone;
        public Text OfferDate;
        public InputField customerAddress;
        public Button selectDate;

        public ProjectInformation projectInfo;

        public void Init(ProjectInformation projectInformation)
        {
            // The object is stored before SetValue fills the fields from it and SetListeners
            // starts writing into it.
            projectInfo = projectInformation;
            SetValue();
            SetListeners();
        }

        private void SetValue()
        {
            this.projectName.text = projectInfo.ProjectName;
            this.customerName.text = projectInfo.CustomerName;
            this.customerPhone.text = projectInfo.CustomerPhone;
            // OfferDate is a plain Text, so only SelectDate can change it.
            this.OfferDate.text = projectInfo.Date;
            this.customerAddress.text = projectInfo.Address;
        }

        private void SetListeners()
        {
            this.projectName.onEndEdit.AddListener((project) => { projectInfo.ProjectName = project; });
            this.customerName.onEndEdit.AddListener((name) => { projectInfo.CustomerName = name; });
            this.customerPhone.onEndEdit.AddListener((phone) => { projectInfo.CustomerPhone = phone; });
            this.customerAddress.onEndEdit.AddListener((adr) => { projectInfo.Address = adr; });
            this.selectDate.onClick.AddListener(SelectDate);
        }

        private void SelectDate()
        {
            UIMgr.Instance.Open("DateSelectView", false, (GameObject obj) =>
            {
                // The picker callback updates both the shown text and the model, keeping the two
                // equal.
                obj.GetComponent<DateSelectView>().Init((date) => { 
                    this.OfferDate.text = date;
                    projectInfo.Date = date;
                });
            
            });
        }
    }
}
