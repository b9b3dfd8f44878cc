/*
 * Creates a new sub-account or edits an existing one through a single form. OnOpen runs Init and
 * wires the inputs so that every finished edit calls CheckWeatherConfirm, which enables the
 * confirm button only when the required fields are filled. The list row calls InitWithData from
 * its open callback; it switches the view to modify mode, runs Init again and fills the fields
 * from the record. CreateOrModifyChildrenAccount builds a CreateChildrenData from the form and
 * sends it through CreateChildrenAccount for both modes, using id 0 for a new account. OnClose
 * clears the mode state so the next open starts in create mode.
 */
using System;
using System.Collections.Generic;
using CommFun;
using DG.Tweening;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZalreRen;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class CreateChildrenAccountView : UIBase
{
    public Image headImg;
    public Button btnClose;
    public Button btnConfirm;
    public Button btnChooseCity;
    public Button btnModifyIcon;
    public Button btnVerifyBtn;
    public Text warningText;
    public Text verifyText;
    public Text text_City;
    public InputField verifyCodeInput;
    public Dropdown industryDropdown;
    public InputField inputAccount;
    public InputField passWordInput;
    public InputField nameInput;
    public InputField areaInput;
    public InputField addressInput;
    public Toggle tog_tongbusucai;
    public Toggle tog_tongbufangan;
    public Toggle tog_shangchuanwenli;
    public Toggle tog_xiugaimingchen;
    public Toggle tog_xiazaisucai;
    public Toggle tog_shangchuanzhenggui;
    public Image nameMask;
    /// <summary>
    /// True only from InitWithData until OnClose; it drops the password, verify-code and city
    /// checks and shows the masks over the account and verify-code inputs.
    /// </summary>
    private bool isModify = false;
    /// <summary>
    /// Set by InitWithData or by an address picker result longer than one character; a
    /// one-character result clears it again.
    /// </summary>
    private bool isChooseCity = false;
    private int accid;
    /// <summary>
    /// Filled by Init with the logged-in user's province/city/region and used on confirm only when
    /// text_City is empty.
    /// </summary>
    private string currentAddr;
    // The sub-account's avatar: the one picked, or its own when editing; when empty, the logged-in
    // user's is sent.
    private string avatarUrl;
    /// <summary>
    /// Listeners are added on every open without being removed first, except for the verify and
    /// confirm buttons, so reopening repeats each other handler.
    /// </summary>
    public override void OnOpen()
    {
        Init();
        btnVerifyBtn.gameObject.SetActive(true);
        verifyText.gameObject.SetActive(false);
        inputAccount.onEndEdit.AddListener((text) =>
        {
            CheckWeatherConfirm();
        });
        passWordInput.onEndEdit.AddListener((text) =>
        {
            // The accepted password length is 6 to 22 inclusive. A 5-character password shows hint
            // "3", but confirm still depends only on the field being non-empty.
            if (text.Length < 6 || text.Length > 22)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("3"), 3f);
                });
            }
            CheckWeatherConfirm();
        });
        areaInput.onEndEdit.AddListener((str) =>
        {
            CheckWeatherConfirm();
        });
        nameInput.onEndEdit.AddListener((str) =>
        {
            CheckWeatherConfirm();
        });
        addressInput.onEndEdit.AddListener((str) =>
        {
            CheckWeatherConfirm();
        });
        verifyCodeInput.onEndEdit.AddListener((str) =>
        {
            CheckWeatherConfirm();
        });
        btnVerifyBtn.onClick.RemoveAllListeners();
        btnVerifyBtn.onClick.AddListener(() =>
        {
            GetVerification();
        });
        btnModifyIcon.onClick.AddListener(MofifyIcon);
        btnChooseCity.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("AddrFrameView", false, (obj1) =>
            {
                // The default address from Init is emptied each time the picker opens, so it is no
                // longer available as the confirm fallback.
                currentAddr = "";
                Debug.Log("currentAddr = " + currentAddr);
                obj1.GetComponent<AddrFrameView>().SetCallBack(currentAddr, (addrStr) =>
                {
                    // An empty result leaves the label and isChooseCity unchanged.
                    if (string.IsNullOrEmpty(addrStr))
                        return;
                    Debug.Log("获取到的地址:" + addrStr);
                    if (addrStr.Length > 1)
                    {
                        currentAddr = addrStr;
                        text_City.text = currentAddr;
                        isChooseCity = true;
                        CheckWeatherConfirm();
                    }
                    else
                    {
                        isChooseCity = false;
                        text_City.text = "请选择您所在的城市";
                    }
                });
            });
        });
        btnClose.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("CreateChildrenAccountView");
        });
        btnConfirm.onClick.RemoveAllListeners();
        btnConfirm.onClick.AddListener(CreateOrModifyChildrenAccount);
        // Stays disabled until CheckWeatherConfirm passes or InitWithData enables it.
        btnConfirm.interactable = false;
    }
    private void ShowTipView(bool isShow = true)
    {
        warningText.gameObject.SetActive(isShow);
    }
    /// <summary>
    /// An empty account shows hint "1". Otherwise IsEmail chooses between the email and phone code
    /// requests. On success the button is swapped for a 60-second CountDown on verifyText, and the
    /// button comes back when the countdown ends. AddMissingComponent reuses a CountDown already on
    /// the object.
    /// </summary>
    private void GetVerification()
    {
        if (string.IsNullOrEmpty(inputAccount.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, obj =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("1"));
            });
        }
        else
        {
            if (CommFuns.IsEmail(inputAccount.text))
            {
                var data = new SendEmailRegister();
                data.email = inputAccount.text;
                APIRequest.Instance.SendEmailRegisterVerifyCode(data, (isOK) =>
                {
                    if (isOK)
                    {
                        //开启倒计时按钮
                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("48"), 3f);
                        });
                        btnVerifyBtn.gameObject.SetActive(false);
                        verifyText.gameObject.SetActive(true);
                        verifyText.gameObject.AddMissingComponent<CountDown>().Init(60, () =>
                        {
                            btnVerifyBtn.gameObject.SetActive(true);
                            verifyText.gameObject.SetActive(false);
                        });
                    }
                });
            }
            else
            {
                var data = new SendPhoneRegister();
                data.phone = inputAccount.text;
                APIRequest.Instance.SendPhoneRegisterVerifyCode(data, (isOK) =>
                {
                    if (isOK)
                    {
                        //开启倒计时按钮
                        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                        {
                            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("48"), 3f);
                        });
                        btnVerifyBtn.gameObject.SetActive(false);
                        verifyText.gameObject.SetActive(true);
                        verifyText.gameObject.AddMissingComponent<CountDown>().Init(60, () =>
                        {
                            btnVerifyBtn.gameObject.SetActive(true);
                            verifyText.gameObject.SetActive(false);
                        });
                    }
                });
            }
        }
    }
    /// <summary>
    /// A null texture means no photo was returned and nothing happens. A picture wider or taller
    /// than 512 is scaled so its longer side is 512, keeping the aspect ratio: 2048x1024 becomes
    /// 512 by 512/2048*1024 = 256, and 1000x1500 becomes round(341.33) = 341 by 512. The result is
    /// encoded as PNG and uploaded as the multipart field "file" under a fixed file name.
    /// </summary>
    private void MofifyIcon()
    {
        SDKCall.instance.CallPhoto(tex => {
            if (tex == null)
            {
                return;
            }
            //压缩头像
            byte[] bytes;
            List<IMultipartFormSection> fromData;
            if (tex.width > 512 || tex.height > 512)
            {
                Vector2 bloatCompressSize = Vector2.zero;
                Debug.Log("tex=" + tex.width + "  " + tex.height);
                if (tex.width > tex.height)
                {
                    bloatCompressSize = new Vector2(512f, 512f / tex.width * tex.height);
                }
                else
                {
                    bloatCompressSize = new Vector2(512f / tex.height * tex.width, 512f);
                }
                Debug.Log("tex=" + bloatCompressSize.x + "  " + bloatCompressSize.y);
                TextureScale.BilinearScaleTexture(ref tex, Mathf.RoundToInt(bloatCompressSize.x), Mathf.RoundToInt(bloatCompressSize.y));
            }
            bytes = tex.EncodeToPNG();
            fromData = new List<IMultipartFormSection>();
            fromData.Add(new MultipartFormFileSection("file", bytes, "192X192.png", "image/png"));
            APIRequest.Instance.FileUpload(fromData, (request) =>
            {
                Debug.Log("request.url=" + request.url);
                // The uploaded URL becomes the sub-account's avatar, sent on confirm, and the header
                // shows it.
                avatarUrl = request.url;
                headImg.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(avatarUrl)), CommFuns.GetUrlForFileName(avatarUrl));
            });
        }, true);
    }
    /// <summary>
    /// Checks run in this order: account; in create mode, password and then verify code; name; in
    /// create mode, a chosen city; and a non-empty industry caption. The first failure disables
    /// confirm and shows the warning, and passing every check enables confirm and hides it. Area
    /// and address are never checked.
    /// </summary>
    private void CheckWeatherConfirm()
    {
        if (string.IsNullOrEmpty(inputAccount.text))
        {
            btnConfirm.interactable = false;
            ShowTipView();
            return;
        }
        else
        {
            if (isModify == false)
            {
                if (string.IsNullOrEmpty(passWordInput.text))
                {
                    btnConfirm.interactable = false;
                    ShowTipView();
                    return;
                }
                else if (string.IsNullOrEmpty(verifyCodeInput.text))
                {
                    btnConfirm.interactable = false;
                    ShowTipView();
                    return;
                }
            }

            if (string.IsNullOrEmpty(nameInput.text))
            {
                btnConfirm.interactable = false;
                ShowTipView();
                return;
            }
            else if (isModify == false && isChooseCity == false)
            {
                btnConfirm.interactable = false;
                ShowTipView();
                return;
            }
            else
            {
                if (string.IsNullOrEmpty(industryDropdown.captionText.text))
                {
                    btnConfirm.interactable = false;
                    ShowTipView();
                    return;
                }
                else
                {
                    ShowTipView(false);
                    btnConfirm.interactable = true;
                }
            }
        }
    }
    private void Init()
    {
        // The name mask is hidden for the enterprise account type and shown for every other type.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号)
        {
            nameMask.gameObject.SetActive(false);
        }
        else
        {
            nameMask.gameObject.SetActive(true);
        }
        // The masks follow isModify, so Init has to run after isModify is set, which is why
        // InitWithData sets it first.
        inputAccount.transform.Find("mask").gameObject.SetActive(isModify);
        verifyCodeInput.transform.Find("mask").gameObject.SetActive(isModify);
        currentAddr = string.Format(ConfigDataManger.Instance.userInfoStatus.info.province + "/" + ConfigDataManger.Instance.userInfoStatus.info.city + "/" + ConfigDataManger.Instance.userInfoStatus.info.region);
        // Prefills the name and avatar from the logged-in user; in modify mode InitWithData then
        // overwrites the name.
        nameInput.text = ConfigDataManger.Instance.userInfoStatus.info.fullname;
        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.avatar))
        {
            Debug.Log(ConfigDataManger.Instance.userInfoStatus.info.avatar);
            headImg.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(ConfigDataManger.Instance.userInfoStatus.info.avatar)), CommFuns.GetUrlForFileName(ConfigDataManger.Instance.userInfoStatus.info.avatar));
        }
        ShowTipView(false);

    }
    public void InitWithData(CreateChildrenData data)
    {
        // The record is logged through a deep copy with the password cleared, so the password
        // never reaches the log and the caller's record keeps it.
        CreateChildrenData logData = CommFuns.DeepCopyJson(data);
        logData.password = null;
        string json = JsonHelper.ConvertJson(logData);
        Debug.Log("修改时传进来的数据json = " + json);
        isModify = true;
        isChooseCity = true;
        accid = data.id;
        // The sub-account keeps its own avatar unless another is picked.
        avatarUrl = data.avatar;
        Init();
        if (!string.IsNullOrEmpty(data.phone))
        {
            inputAccount.text = data.phone;
        }
        else
        {
            inputAccount.text = data.email;
        }
        nameInput.text = data.fullname;
        passWordInput.text = data.password;
        text_City.text = data.province + "/" + data.city + "/" + data.region;
        // Only the caption text is set, not the selected option; CheckWeatherConfirm reads the
        // caption, so this value satisfies the industry check.
        industryDropdown.captionText.text = data.industry;
        areaInput.text = data.store_area.ToString();
        addressInput.text = data.address;
        tog_tongbusucai.isOn = data.sync_components;
        tog_tongbufangan.isOn = data.sync_design;
        tog_xiugaimingchen.isOn = data.modify_profile;
        tog_xiazaisucai.isOn = data.allow_download;
        tog_shangchuanwenli.isOn = data.upload_texture;
        tog_shangchuanzhenggui.isOn = data.upload_design;
        // Confirm is enabled directly without running CheckWeatherConfirm, since modify mode has
        // already filled the fields.
        btnConfirm.interactable = true;
    }
    private void CreateOrModifyChildrenAccount()
    {
        string[] addrArr = null;
        if (!string.IsNullOrEmpty(text_City.text))
        {
            // Expects province/city/region; missing parts, as with the placeholder text, are skipped
            // below.
            addrArr = text_City.text.Split(new char[] { '/' });
        }
        else
        {
            // Reached only when the city label has been emptied; in every other case the label
            // text, placeholder included, is split.
            addrArr = currentAddr.Split(new char[] { '/' });
        }
        // Puts the masks back according to the current mode.
        inputAccount.transform.Find("mask").gameObject.SetActive(isModify);
        verifyCodeInput.transform.Find("mask").gameObject.SetActive(isModify);
        CreateChildrenData data = new CreateChildrenData();
        // accid stays 0 on create; OnClose resets it after an edit.
        data.id = accid;
        data.industry = industryDropdown.captionText.text;
        data.modify_profile = tog_xiugaimingchen.isOn;
        data.password = passWordInput.text;
        if (CommFuns.IsEmail(inputAccount.text))
        {
            data.email = inputAccount.text;
        }
        else
        {
            data.phone = inputAccount.text;
        }
        // Sent in both modes; in modify mode the masked input normally leaves it as it was.
        data.verifycode = verifyCodeInput.text;
        // Only the parts present after the split are copied.
        if (addrArr[0] != null)
        {
            data.province = addrArr[0];
        }
        // For "P/C" the province is P, the city is C and the region keeps its default; for "P/C/R"
        // all three are set.
        if (addrArr.Length > 1)
        {
            data.city = addrArr[1];
        }
        if (addrArr.Length > 2)
        {
            data.region = addrArr[2];
        }
        data.remark = "备注";
        data.sync_components = tog_tongbusucai.isOn;
        data.sync_design = tog_tongbufangan.isOn;
        data.upload_design = tog_shangchuanzhenggui.isOn;
        data.allow_download = tog_xiazaisucai.isOn;
        data.upload_texture = tog_shangchuanwenli.isOn;
        data.website = ConfigDataManger.Instance.userInfoStatus.info.website;
        data.address = addressInput.text;
        // An empty address is replaced by a fixed text before sending.
        if (string.IsNullOrEmpty(data.address))
        {
            data.address = "未知";
        }
        if (!string.IsNullOrEmpty(areaInput.text))
        {
            // The area is parsed as a float, so "12.5" is sent as 12.5, and an empty field is sent
            // as 0.
            data.store_area = float.Parse(areaInput.text);
        }
        else
        {
            data.store_area = 0;
        }
        // The avatar sent is the last '/'-separated part of the sub-account's avatar file name, or
        // of the logged-in user's when it has none, or empty when neither has one.
        List<string> strList = CommFuns.GetListForStrSpace(CommFuns.GetFileNameForUrl(string.IsNullOrEmpty(avatarUrl) ? ConfigDataManger.Instance.userInfoStatus.info.avatar : avatarUrl, true), new char[] { '/' });
        if (strList.Count > 0)
        {
            data.avatar = strList[strList.Count - 1];
        }
        else
        {
            data.avatar = "";
        }
        data.country = "中国";
        data.fullname = nameInput.text;
        // On success the view closes and the account page is refreshed when AboutAppView is found;
        // on failure the form stays open with its entries.
        APIRequest.Instance.CreateChildrenAccount(data, (isOK) =>
        {
            if (isOK)
            {
                UIMgr.Instance.Close("CreateChildrenAccountView");
                UIMgr.Instance.GetUI("AboutAppView")?.GetComponent<AboutAppView>().zhglView.RefreshCurrPageData();
            }
        });
    }
    /// <summary>
    /// Resets only the mode state; the input texts are not cleared here, and the next OnOpen runs
    /// Init with isModify false.
    /// </summary>
    public override void OnClose()
    {
        isModify = false;
        isChooseCity = false;
        accid = 0;
        avatarUrl = null;

    }
}
