/*
 * Runs a designer certification screen and defines CertifiedInfo, a holder for the collected
 * answers. Init shows the agreement panel with localized text. Agreeing swaps in the form, and
 * declining asks for confirmation before the view closes. Toggle listeners store an identity code
 * and a completion code in private fields, and they lock their groups once a choice is made.
 * Submit validates the identity choice, the phone number and the completion choice in that order.
 * When all pass, SendData packs the fields into a CertifiedInfo and its callback shows the success
 * panel.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace SchemeReleaseCenter
{
    /// <summary>
    /// 认证信息的封装
    /// </summary>
    public class CertifiedInfo
    {
        /// <summary>
        /// 用户身份
        /// 1 个人
        /// 2 企事业
        /// </summary>
        public int Identity { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 完成情况
        /// 1 有过
        /// 2 想要
        /// 3 无
        /// </summary>
        public int Done { get; set; }

        /// <summary>
        /// 简介
        /// </summary>
        public string Introduction { get; set; }

        /// <summary>
        /// Identity and Done take the numeric codes listed on their properties; introduction
        /// defaults to an empty string.
        /// </summary>
        public CertifiedInfo(int id, string num, int done, string introduction = "")
        {
            this.Identity = id;
            this.Number = num;
            this.Done = done;
            this.Introduction = introduction;
        }
    }


    /// <summary>
    /// 设计师认证界面
    /// </summary>
    public class CertifiedDesignerIdView : UIBase
    {
        public Button goBack;

        public GameObject agreementPanel;
        public Button agree;
        public Text agreement;
        public Button quit;

        public GameObject certifiedPanel;
        public ToggleGroup identityGroup;
        public Toggle identity_personal;
        public Toggle identity_enterprise;
        public GameObject tips1;
        public InputField phoneNumber;
        public GameObject tips2;
        public ToggleGroup doneGroup;
        public GameObject tips3;
        public Toggle has_done;
        public Toggle want_do;
        public Toggle no_done;
        public InputField introduction;
        public Button submit;

        public GameObject UpLoadSuccessful;
        public Text tips4;
        public Button goHome;

        /// <summary>
        /// Each field keeps whatever the last toggle callback wrote. A switch between two toggles
        /// ends correctly only if the deselected toggle's off event (writing 0) runs before the new
        /// toggle's on event.
        /// </summary>
        private int _identity;
        private string _number;
        private int _done;
        private void Start()
        {
            goBack.onClick.AddListener(GoBack);
            agree.onClick.AddListener(AgreeAgreement);
            quit.onClick.AddListener(NoAgreeGoBack);

            identity_personal.onValueChanged.AddListener(SwitchIdentity_personal);
            identity_enterprise.onValueChanged.AddListener(SwitchIdentity_enterprise);

            has_done.onValueChanged.AddListener(Switch_Done);
            want_do.onValueChanged.AddListener(Switch_WantDone);
            // no_done is wired to Switch_HasDone, which stores completion code 3.
            no_done.onValueChanged.AddListener(Switch_HasDone);

            submit.onClick.AddListener(Submit);
        }
        private void GoBack()
        {
            UIMgr.Instance.Close(nameof(CertifiedDesignerIdView));
        }
        private void GoHome()
        {
            UIMgr.Instance.Close(nameof(CertifiedDesignerIdView));
        }
        /// <summary>
        /// Returns to the agreement step and shows localized text "163"; it does not clear stored
        /// answers or toggle states.
        /// </summary>
        public void Init()
        {
            certifiedPanel.SetActive(false);
            agreementPanel.SetActive(true);
            agreement.text = MultilingualManage.Instance.GetLanguageValueForID("163");
        }
        #region 协议
        private void AgreeAgreement()
        {
            agreementPanel.SetActive(false);
            certifiedPanel.SetActive(true);
        }
        private void NoAgreeGoBack()
        {
            // Opens a confirmation dialog with text "164". Only confirming closes this view;
            // cancelling leaves the agreement panel showing.
            UIMgr.Instance.Open("AffirmFrameView", false, af =>
            {
                af.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("164"), (bool isOk) =>
                {
                    if (isOk)
                    {
                        GoBack();
                    }
                }); 
            });
        }
        #endregion

        #region 切换开关
        private void SwitchIdentity_personal(bool isOn)
        {
            if (isOn)
            {
                _identity = 1;
            }
            else
            {
                _identity = 0;
            }

            // Turning off allowSwitchOff after the first change stops the user from clearing the
            // group, so AnyTogglesOn stays true from then on.
            identityGroup.allowSwitchOff = false;
        }
        private void SwitchIdentity_enterprise(bool isOn)
        {
            if (isOn)
            {
                _identity = 2;
            }
            else
            {
                _identity = 0;
            }

            identityGroup.allowSwitchOff = false;
        }
        private void Switch_Done(bool isOn)
        {
            if (isOn)
            {
                _done = 1;
            }
            else
            {
                _done = 0;
            }

            doneGroup.allowSwitchOff = false;
        }
        private void Switch_WantDone(bool isOn)
        {
            if (isOn)
            {
                _done = 2;
            }
            else
            {
                _done = 0;
            }

            doneGroup.allowSwitchOff = false;
        }
        private void Switch_HasDone(bool isOn)
        {
            if (isOn)
            {
                _done = 3;
            }
            else
            {
                _done = 0;
            }

            doneGroup.allowSwitchOff = false;
        }
        #endregion

        #region 上传数据
        private void Submit()
        {
            // The checks stop at the first failure and show only that tip, so at most one of tips1
            // to tips3 is visible at a time.
            HideTips();
            if (!identityGroup.AnyTogglesOn())//有没有选择的
            {
                tips1.SetActive(true);
                return;
            }
            else
            {
                tips1.SetActive(false);
            }

            if (!ValidateMobilePhone(phoneNumber.text))
            {
                tips2.SetActive(true);
                return;
            }
            else
            {
                // The number is stored only after it passes validation, so _number never holds
                // text that failed the pattern.
                _number = phoneNumber.text;
                tips2.SetActive(false);
            }

            if (!doneGroup.AnyTogglesOn())//有没有选择的
            {
                tips3.SetActive(true);
                return;
            }
            else
            {
                tips3.SetActive(false);
            }

            // Uses _identity and _done as the toggle callbacks left them; the groups are not read
            // again here.
            SendData((bool isOk) =>
            {
                if (isOk)
                {
                    UpLoadSuccessful.SetActive(true);
                    tips4.text = MultilingualManage.Instance.GetLanguageValueForID("165");
                    // goHome closes the whole view, the same as goBack.
                    goHome.onClick.AddListener(GoHome);
                }
            });
        }
        private void HideTips()
        {
            tips1.SetActive(false);
            tips2.SetActive(false);
            tips3.SetActive(false);
        }

        /// <summary>
        /// Builds a CertifiedInfo from the stored codes, the validated number and the introduction
        /// text. It then reports true to upLoadOver when one is given; a null callback is allowed.
        /// </summary>
        private void SendData(System.Action<bool> upLoadOver = null)
        {

            CertifiedInfo certifiedInfo = new CertifiedInfo(_identity, _number, _done, introduction.text);


            if (upLoadOver != null)
            {
                upLoadOver(true);
            }
        }

        /// <summary>
        /// The anchored pattern needs exactly 11 digits with no spaces or prefix. For example,
        /// "13812345678" matches: 1, then "38" through [385][0-9], then eight digits. "12012345678"
        /// fails because 2 is not an allowed second digit, and of 14x only 143 and 147 pass.
        /// </summary>
        public bool ValidateMobilePhone(string phone)
        {
            string PHONE_NUMBER_PATTERN = @"^[1](([385][0-9])|([4][37])|([7][01367]))[0-9]{8}$";
            if (Regex.IsMatch(phone, PHONE_NUMBER_PATTERN))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
