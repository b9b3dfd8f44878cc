/*
 * ProjectInformation carries the project and customer details plus the offer mode that the Excel
 * export writes into each sheet header. ProjectInformationCtrl binds one such object to the form.
 * Init keeps a reference to the object, copies its values into the inputs, then re-registers
 * listeners so that each finished edit or date pick writes into that same object. Because the
 * object is shared, edits reach the caller's copy directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote
{
	public class ProjectInformation
	{
		public string ProjectName { get; set; } = "";
		public string CustomerName { get; set; } = "";
		public string CustomerPhone { get; set; } = "";
		public string Address { get; set; } = "";
		public string Date { get; set; } = "";
		public string User { get; set; } = "";
        /// <summary>
        /// When OfferState is true, customized exports label the quote as a projection quote; when
        /// false, as an expanded one.
        /// </summary>
        public bool OfferState { get; set; } = true;

        public ProjectInformation(string projectName = "未定义", string cusName = "", string cusPhoneNums = "", string cusAddress = "", string date = "", string user = "", bool offerState = true)
		{
			ProjectName = projectName;
			CustomerName = cusName;
			CustomerPhone = cusPhoneNums;
			Address = cusAddress;
			User = user;
            OfferState = offerState;

			// An empty date becomes today's short date in the current culture, with any '/' turned
			// into '-'.
			if (string.IsNullOrEmpty(date))
			{
				Date = System.DateTime.Now.ToShortDateString().Replace('/', '-');
			}
			else
			{
				Date = date;
			}

		}

        public bool Contains(string keyWords)
        {
            // Matches on the project name or the customer name only, with an ordinal,
            // case-sensitive search. An empty keyword matches everything, and a null keyword
            // throws.
            if(ProjectName.Contains(keyWords))
            {
                return true;
            }
            if (CustomerName.Contains(keyWords))
            {
                return true;
            }

            return false;
        }
	}

	public class ProjectInformationCtrl : MonoBehaviour
	{
        public InputField offerProjectName;
        public InputField customerName;
        public InputField customerPhone;
        public InputField customerAddress;
        public Text offerDate;
		public Button selectData;
		public Button classShow;

		public ProjectInformation information;

		void RemoveListeners()
		{
			// RemoveAllListeners drops only listeners added from script, so Init can run again
			// without stacking handlers.
			offerProjectName.onEndEdit.RemoveAllListeners();
			customerName.onEndEdit.RemoveAllListeners();
			customerPhone.onEndEdit.RemoveAllListeners();
            customerAddress.onEndEdit.RemoveAllListeners();
            selectData.onClick.RemoveAllListeners();
            classShow.onClick.RemoveAllListeners();
		}

		void AddListeners()
		{
			offerProjectName.onEndEdit.AddListener(proName =>
			{
				// The handlers read the information field when they fire, so after a later Init
				// they write into the new object.
				information.ProjectName = proName;
			});
			customerName.onEndEdit.AddListener(cusName =>
			{
				information.CustomerName = cusName;
			});
			customerPhone.onEndEdit.AddListener(cusPhone =>
			{
				information.CustomerPhone = cusPhone;
			});
            customerAddress.onEndEdit.AddListener(cusAddr =>
            {
                information.Address = cusAddr;
            });
			selectData.onClick.AddListener(SelectDate);
			classShow.onClick.AddListener(OpenClassShowSettingView);
		}
		public void Init(ProjectInformation info)
		{
			information = info;
			// Setting text from code does not raise onEndEdit, so filling the inputs here writes
			// nothing back.
			SetValue();
			RemoveListeners();
			AddListeners();
		}

		void SetValue()
		{
            offerProjectName.text = information.ProjectName;
            customerName.text = information.CustomerName;
            customerPhone.text = information.CustomerPhone;
            customerAddress.text = information.Address;
			if (string.IsNullOrEmpty(information.Date))
			{
				// A missing date is filled with today and stored back into information.
				string today = System.DateTime.Now.ToShortDateString().Replace('/', '-');
				offerDate.text = today;
				information.Date = today;
			}
			else
			{
				offerDate.text = information.Date;
			}
		}

		void SelectDate()
		{
			UIMgr.Instance.Open("DateSelectView",false,obj =>
			{
				obj.GetComponent<DateSelectView>().Init(date=>
				{
					information.Date = date;
					offerDate.text = information.Date;
				});
			});
		}

		void OpenClassShowSettingView()
		{
			Customized.ClassShowManagerViewNew view = Customized.OfferPriceViewNew.Instance.classManagerView;
			Dictionary<Customized.OfferShowType, bool> showSetting = Customized.OfferPriceViewNew.Instance.classShowSetting.unbendSettings;
			// Shows projectSettings when the quote view's offerState is true and unbendSettings
			// otherwise.
			if(Customized.OfferPriceViewNew.Instance.offerState)
			{
				showSetting = Customized.OfferPriceViewNew.Instance.classShowSetting.projectSettings;
			}

			view.Init(showSetting);
			view.gameObject.SetActive(true);
		}

	}
}
