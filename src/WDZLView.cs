/*
 * Lets the user edit the store profile: name, phone, address, store area, logo, and three
 * dropdowns for identity, industry and business subcategory. Open rebinds every listener, requests
 * both catalog lists, and calls Init, which reloads user info from the server and then fills the
 * fields. The industry and business dropdowns are chained: choosing an industry rebuilds the
 * business options from that industry's children. The current choices are kept in
 * CurrFirstCatalog, CurrSecondCatalog and CurrIdentity, and SaveInfo and SetLogo send them. Each
 * catalog callback ends in InitDropDowns, which waits until both lists exist, so the callbacks may
 * arrive in either order.
 */
using System.Collections.Generic;
using BelraDor;
using ZalreRen;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WDZLView : MonoBehaviour {
    public Button btnSave;
    public Button btnLogo;
    public Button button_SelectAddress;
    public Image logo;
    public InputField inputFullName;
    public InputField inputPhone;
    public InputField inputCity;
    public InputField inputAddress;
    public InputField inputDetailedAddress;
    public InputField inputStore_area;
    
    public Dropdown dropdown_Identity;
    public Dropdown dropdown_Industry;
    public Dropdown dropdown_Business;
    /// <summary>
    /// Industry tree: each top-level entry holds its subcategories in children. identityDatas is a
    /// flat list.
    /// </summary>
    private List<ModifyInfomationData> modifyDatas = new List<ModifyInfomationData>();
    private List<ModifyInfomationData.Identity> identityDatas = new List<ModifyInfomationData.Identity>();

    public Text text_City;
    /// <summary>
    /// Holds "province/city/region". Refresh builds it, the address picker replaces it, and
    /// SaveInfo splits it again.
    /// </summary>
    public string currentAddr;

  
    /// <summary>
    /// Start as empty instances so their ids can be read before any dropdown selection has
    /// happened.
    /// </summary>
    ModifyInfomationData CurrFirstCatalog = new ModifyInfomationData();
    ModifyInfomationData CurrSecondCatalog = new ModifyInfomationData();
    ModifyInfomationData.Identity CurrIdentity = new ModifyInfomationData.Identity();

    public void Open()
    {
        gameObject.SetActive(true);

        // Every listener is removed before it is added, so opening the view again leaves exactly
        // one handler each.
        btnSave.onClick.RemoveAllListeners();
        btnSave.onClick.AddListener(SaveInfo);
        btnLogo.onClick.RemoveAllListeners();
        btnLogo.onClick.AddListener(SetLogo);
        button_SelectAddress.onClick.RemoveAllListeners();
        button_SelectAddress.onClick.AddListener(() => { ShowAddrSelect(); });
        dropdown_Industry.onValueChanged.RemoveAllListeners();
        dropdown_Industry.onValueChanged.AddListener(OnIndustryChanged);
        dropdown_Business.onValueChanged.RemoveAllListeners();
        dropdown_Business.onValueChanged.AddListener(OnBussinessChange);
        dropdown_Identity.onValueChanged.RemoveAllListeners();
        dropdown_Identity.onValueChanged.AddListener(OnIdentityChanged);
        APIRequest.Instance.RequestModifyInfomationData(OnModifyInfomationCallBack, OnMofifyIndustyCallBack);
        Init();
    }

    private void Init()
    {
        // For child accounts, modify_profile turns every editing control on or off. Other accounts
        // keep the controls' current interactable state.
        if (ConfigDataManger.Instance.userInfoStatus.info.is_child)
        {
            btnSave.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            btnLogo.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            inputFullName.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            inputPhone.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            inputCity.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            inputAddress.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            inputDetailedAddress.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            inputStore_area.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            dropdown_Identity.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            dropdown_Industry.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
            dropdown_Business.interactable = ConfigDataManger.Instance.userInfoStatus.info.modify_profile;
        }
        // The loading view is closed whether or not the refresh succeeds. The fields are refilled
        // only on success.
        UIMgr.Instance.Open("LoadingView", false, null);
        APIRequest.Instance.RefreshAgentUserinfo(delegate (bool isOK) 
        {
            UIMgr.Instance.Close("LoadingView");
            if (isOK)
            {
                Refresh();
            }
        }, null);
    }

    #region ModifyInfomation

    private void OnModifyInfomationCallBack(List<ModifyInfomationData> infomations )
    {
        // Clear before AddRange replaces the list instead of appending to it when the data arrives
        // again.
        modifyDatas.Clear();
        modifyDatas.AddRange(infomations);

        List<string> names = new List<string>();
        for (int i = 0; i < modifyDatas.Count; i++)
        {
            names.Add(modifyDatas[i].name);
        }
        // RefreshDropDownList fires onValueChanged(0), which runs OnIndustryChanged(0). That fills
        // the business dropdown, which in turn fires OnBussinessChange(0), so both current catalog
        // fields are set in one chain.
        RefreshDropDownList(dropdown_Industry, names);

        InitDropDowns();
    }

    private void OnMofifyIndustyCallBack(List<ModifyInfomationData.Identity> identities)
    {
        identityDatas.Clear();
        identityDatas.AddRange(identities);

        List<string> names = new List<string>();
        for (int i = 0; i < identityDatas.Count; i++)
        {
            names.Add(identityDatas[i].name);
        }
        RefreshDropDownList(dropdown_Identity, names);

        InitDropDowns();
    }

    private void OnIndustryChanged(int index)
    {
        // The index matches modifyDatas because the industry options were built from that list in
        // the same order.
        CurrFirstCatalog = modifyDatas[index];
        List<string> names = new List<string>();
        for (int i = 0; i < CurrFirstCatalog.children.Count; i++)
        {
            names.Add(CurrFirstCatalog.children[i].name);
        }
        RefreshDropDownList(dropdown_Business, names);
    }

    private void OnBussinessChange(int index)
    {
        // The index refers to CurrFirstCatalog.children, the list the business options were just
        // built from.
        CurrSecondCatalog = CurrFirstCatalog.children[index];

    }

    private void OnIdentityChanged(int index)
    {
        CurrIdentity = identityDatas[index];

    }

    /// <summary>
    /// The value is set silently and the handler is then invoked directly. This makes the handlers
    /// run even when the value was already 0, because assigning an unchanged Dropdown value raises
    /// no event.
    /// </summary>
    public void RefreshDropDownList(Dropdown dropdown, List<string> list)
    {
        List<Dropdown.OptionData> optionDatas = new List<Dropdown.OptionData>();

        for (int i = 0; i < list.Count; i++)
        {
            Dropdown.OptionData optionData = new Dropdown.OptionData();
            optionData.text = list[i];
            optionDatas.Add(optionData);
        }
        dropdown.options.Clear();
        dropdown.AddOptions(optionDatas);
        dropdown.SetValueWithoutNotify(0);
        dropdown.onValueChanged.Invoke(0);
    }
    #endregion

    public void ShowAddrSelect()
    {
        // A child account without modify_profile cannot open the picker.
        if (ConfigDataManger.Instance.userInfoStatus.info.is_child&& ConfigDataManger.Instance.userInfoStatus.info.modify_profile == false) 
        {
            return;
        }
        UIMgr.Instance.Open("AddrFrameView", false, delegate (GameObject obj1)
        {
            obj1.GetComponent<AddrFrameView>().SetCallBack(currentAddr, delegate (string addrStr)
            {
                if (string.IsNullOrEmpty(addrStr)) 
                {
                    return;
                }
                Debug.Log("获取到的地址:"+ addrStr);
                // A one-character result only resets the label to the prompt text. currentAddr
                // keeps its previous value.
                if (addrStr.Length> 1) 
                {
                    currentAddr = addrStr;
                    text_City.text = currentAddr;
                }
                else
                { 
                    text_City.text = "请选择您所在的城市";
                }
            });
        });
    }

    private void SetLogo()
    {
        // Photos larger than 512 in either dimension are rescaled to the size GetSizeForRatio
        // derives from 512, rounded to whole pixels. The result is PNG-encoded and uploaded as the
        // multipart field "file". The returned url is then saved as the avatar, and Init reloads
        // the profile.
        SDKCall.instance.CallPhoto(delegate (Texture2D tex)
        {
            if (tex == null) return;
            //调整大小
            if (tex.width > 512 || tex.height > 512)
            {
                Vector2 v2 = CommFun.CommFuns.GetSizeForRatio(new Vector2(tex.width,tex.height),512);
                Debug.Log("tex="+v2.x+"  "+v2.y);

                TextureScale.BilinearScaleTexture(ref tex,Mathf.RoundToInt(v2.x),Mathf.RoundToInt(v2.y));
            }

            byte[] objStr = tex.EncodeToPNG();
            List<IMultipartFormSection> form = new List<IMultipartFormSection>();
            form.Add(new MultipartFormFileSection("file", objStr, "192X192.png", "image/png"));

            APIRequest.Instance.FileUpload(form, delegate (FileData request)
            {
                UpdateProfile loginData = new UpdateProfile();

                Debug.Log("request.url=" + request.url);
                loginData.avatar = request.url;
                // Industry and identity ids come from the current dropdown choices, so an unsaved
                // dropdown change is submitted along with the logo.
                loginData.industry_id = CurrSecondCatalog.id;
                loginData.identity_id = CurrIdentity.id;
                APIRequest.Instance.UpdateProfile(loginData, delegate (RequestBase request1)
                {
                    if (request1 != null)
                    {
                        Init();
                    }
                }, this.gameObject.name);
            });
        }, true);
    }

    public void Refresh()
    {
        inputFullName.text = ConfigDataManger.Instance.userInfoStatus.info.fullname;
        inputPhone.text = ConfigDataManger.Instance.userInfoStatus.info.store_phone;
        // Joined with "/", which is one of the separators SaveInfo splits on.
        currentAddr = ConfigDataManger.Instance.userInfoStatus.info.province + "/" + ConfigDataManger.Instance.userInfoStatus.info.city + "/" + ConfigDataManger.Instance.userInfoStatus.info.region;
        Debug.Log("currentAddr="+ currentAddr);
        text_City.text = currentAddr;
        inputAddress.text = ConfigDataManger.Instance.userInfoStatus.info.address;
        inputStore_area.text = ConfigDataManger.Instance.userInfoStatus.info.store_area.ToString();

        // An empty avatar leaves whatever the logo image already shows. Otherwise ImageLoadVisible
        // is added if absent and loads from the cache path and the url.
        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.avatar))
        {
            Debug.Log(ConfigDataManger.Instance.userInfoStatus.info.avatar);
            logo.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(ConfigDataManger.Instance.userInfoStatus.info.avatar)), CommFun.CommFuns.GetUrlForFileName(ConfigDataManger.Instance.userInfoStatus.info.avatar), null, true, false, false);
        }

    }
    
    private void InitDropDowns()
    {
        // Does nothing until both catalogs are loaded. The second callback to arrive does the
        // work.
        if (modifyDatas.Count == 0 || identityDatas.Count == 0) 
        {
            return;
        }

        int industry = ConfigDataManger.Instance.userInfoStatus.info.industry_id;
        int iden = ConfigDataManger.Instance.userInfoStatus.info.identity_id;
        // An identity id of 0 or less falls back to 1.
        if (iden <= 0)
        {
            iden = 1;
        }

        // Industry ids up to 9 are raised to 9: 0 becomes 9, while 12 stays 12.
        if (industry <= 9) 
        {
            industry = 9;
        }

        Debug.Log(string.Format("当前账号的身份id：{0},行业id：{1}", iden, industry));

        ModifyInfomationData.Identity tempIdentity = identityDatas.Find(x => x.id == iden);
        // The option is found by matching the name text, so names must be unique. A change of
        // value fires OnIdentityChanged, which updates CurrIdentity.
        dropdown_Identity.value = dropdown_Identity.options.FindIndex(x => x.text == tempIdentity.name);
       
        ModifyInfomationData secondData = null;
        // Searches every subcategory of every industry. If ids repeat, the last match wins.
        for (int i = 0; i < modifyDatas.Count; i++)
        {
            for (int j = 0; j < modifyDatas[i].children.Count; j++)
            {
                if(modifyDatas[i].children[j].id == industry)
                {
                    secondData = modifyDatas[i].children[j];
                }
            }
        }

        if (secondData!=null)
        {

            ModifyInfomationData firstData = modifyDatas.Find(x => x.id == secondData.parent_id);

            // The industry is set first because its change rebuilds the business options through
            // OnIndustryChanged. Only after that can the subcategory index be looked up among the
            // new options.
            dropdown_Industry.value = dropdown_Industry.options.FindIndex(x => x.text == firstData.name);
            dropdown_Business.value = dropdown_Business.options.FindIndex(x => x.text == secondData.name);
        }
        else
        {
            // An industry id found in no subcategory selects the first entries of both dropdowns.
            dropdown_Industry.value = 0;
            dropdown_Business.value = 0;
        }
    }

    private void SaveInfo()
    {
        // The phone must pass either the mobile check or the fixed-line check. Otherwise hint "1"
        // is shown and nothing is sent.
        if (!CommFun.CommFuns.IsPhone(inputPhone.text) && !CommFun.CommFuns.IsFixationPhone(inputPhone.text))
        {
            UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj)
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("1"), null);
            });
            return;
        }

        // The ids sent below come from the catalogs, so saving is refused with hint "104" until
        // both lists have loaded.
        if(modifyDatas == null || modifyDatas.Count == 0 || identityDatas == null || identityDatas.Count == 0)
        {
            UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj)
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("104"),null);
            });
            return;
        }
        UpdateProfile loginData = new UpdateProfile();
        loginData.fullname = inputFullName.text;
        loginData.store_phone = inputPhone.text; 
        // Splits on space, slash or underscore and takes the first three parts: "A/B/C" gives
        // province A, city B, region C.
        List<string> cityA = CommFun.CommFuns.GetListForStrSpace(currentAddr, new char[] { ' ', '/', '_' });
        loginData.province = cityA [0];
        loginData.city = cityA [1];
        loginData.region = cityA [2];
        loginData.address = inputAddress.text;
        double dou = 0;
        // A failed parse leaves dou at 0, so non-numeric text is sent as an area of 0.
        double.TryParse(inputStore_area.text,out dou);
        loginData.store_area = dou;
        // industry carries the top-level name shown in the dropdown, while industry_id carries the
        // subcategory id.
        loginData.industry = dropdown_Industry.captionText.text;
        loginData.identity_id = CurrIdentity.id;
        loginData.industry_id = CurrSecondCatalog.id;
        // Any non-null response counts as success. It shows HintInfoView with entry "20" and
        // reloads the profile through Init.
        APIRequest.Instance.UpdateProfile(loginData, delegate (RequestBase request) {
            if (request != null)
            {
                UIMgr.Instance.Open("HintInfoView", false, delegate (GameObject obj)
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"), 3);
                });
                Init();           
            }
        }, this.gameObject.name);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
