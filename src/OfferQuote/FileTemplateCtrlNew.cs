/*
 * Drives one row in the saved-offer list. It reads a JSON offer file, keeps the parsed object in
 * data and fills the row's text fields from its project information. Pressing share exports that
 * object through OfferDataCvtJsonToExcelByNPOI. Init, SetProjectInformation and Share each choose
 * the data type by reading PriceOffersGatheredViewNew.Instance.isCustomized, so the flag read
 * later must match the one read at Init, or the cast throws.
 */
using ZalreRen;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote
{
    public class FileTemplateCtrlNew : MonoBehaviour
    {
        public Text projectName;
        public Button share;

        public Text customer;
        public Text date;
        public Text offerClass;
        public Toggle select;

        /// <summary>
        /// Holds either a Customized.CabProjectData or a Systematic.HouseOfferPrice; the gathered
        /// view casts it back by the same flag when it sorts, searches and gathers rows.
        /// </summary>
        public object data;
        /// <summary>
        /// Set only by Init(FileInfo); the gathered view uses it to rebuild rows from disk and to
        /// delete the file.
        /// </summary>
        public FileInfo fileInfo;

        private void Start()
        {
            share.onClick.AddListener(Share);
        }

        private void Share()
        {
            if (PriceOffersGatheredViewNew.Instance.isCustomized)
            {
                OfferDataCvtJsonToExcelByNPOI.Init<Customized.CabProjectData>(data);
            }
            else
            {
                OfferDataCvtJsonToExcelByNPOI.Init<Systematic.HouseOfferPrice>(data);
            }
           
        }

        public void Init(FileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
            if (PriceOffersGatheredViewNew.Instance.isCustomized)
            {
                // Reads the whole file as UTF-8 text and deserializes it with JsonHelper into the
                // customized type.
                Customized.CabProjectData customizedData = JsonHelper.ConvertClass<Customized.CabProjectData>(Encoding.UTF8.GetString(File.ReadAllBytes(fileInfo.FullName)));
                data = customizedData;
            }
            else
            {
                Systematic.HouseOfferPrice full_HouseData = JsonHelper.ConvertClass<Systematic.HouseOfferPrice>(Encoding.UTF8.GetString(File.ReadAllBytes(fileInfo.FullName)));
                data = full_HouseData;
            }
            SetProjectInformation();
        }

        /// <summary>
        /// Rebuilds a row from already loaded data; fileInfo stays unset here, so a row made this
        /// way can't delete its file. Sort and search rebuild rows from their files instead.
        /// </summary>
        public void Init(object projectData)
        {
            this.data = projectData;
            SetProjectInformation();
        }

        /// <summary>
        /// In manage mode (isShow true) the share button gives way to the selection toggle; the
        /// toggle is reset to off on both entering and leaving, so no earlier selection carries
        /// over.
        /// </summary>
        public void ShowToggle(bool isShow)
        {
            share.gameObject.SetActive(!isShow);
            select.gameObject.SetActive(isShow);
            select.isOn = false;
        }

        private void SetProjectInformation()
        {
            string p_name;
            string customer;
            string date;
            string offerClass;
            if (PriceOffersGatheredViewNew.Instance.isCustomized)
            {
                Customized.CabProjectData customizedData = (Customized.CabProjectData)data;
                p_name = customizedData.ProjectInfo.ProjectName;
                customer = customizedData.ProjectInfo.CustomerName;
                date = customizedData.ProjectInfo.Date;
                // OfferState chooses between the projection and expanded offer labels; systematic
                // rows always get the whole-house label.
                if (customizedData.ProjectInfo.OfferState)
                {
                    offerClass = "投影报价";
                }
                else
                {
                    offerClass = "展开报价";
                }
            }
            else
            {
                Systematic.HouseOfferPrice full_HouseData = (Systematic.HouseOfferPrice)data;
                p_name = full_HouseData.ProjectInfo.ProjectName;
                customer = full_HouseData.ProjectInfo.CustomerName;
                date = full_HouseData.ProjectInfo.Date;
                offerClass = "全房报价";
            }
            projectName.text = p_name;
            this.customer.text = customer;
            this.date.text = date;
            this.offerClass.text = offerClass;
        }

    }
}
