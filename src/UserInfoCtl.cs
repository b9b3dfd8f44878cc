/*
 * Displays the current user's name, address, phone, avatar and an account badge, all taken from
 * ConfigDataManger. Awake subscribes RefreshConfigInfo to OnChangeUserInfo_Act and OnDestroy
 * removes it, so the texts refresh whenever the user info changes while the component lives. Init
 * fills the view once and sets the badge through ShowMark. It can also ask APIRequest for fresh
 * data, refreshing again only when the request reports success.
 */
using System;
using CommFun;
using DG.Tweening;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;


public class UserInfoCtl : MonoBehaviour
{
    public Image imageHead;
    public Text textName, textAdd, textPhone;

    public RectTransform rectQYB, rectMDB,rectVIP,rectSQB;
    public Button btnFree;

    private AspectRatioFitter _arf;
    /// <summary>
    /// Created on first use by adding an AspectRatioFitter to the head image if one is missing,
    /// then cached in _arf.
    /// </summary>
    public AspectRatioFitter GetARF
    {
        get
        {
            if (_arf == null)
            {
                _arf = UITools.AddMissingComponent<AspectRatioFitter>(imageHead.gameObject);
            }
            return _arf;
        }
    }

    public void Awake()
    {
        btnFree?.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance
                        .GetLanguageValueForID("75"), null);
            });
        });
        
        if (ConfigDataManger.Instance != null)
        {
            ConfigDataManger.Instance.OnChangeUserInfo_Act += RefreshConfigInfo;
        }
    }

    private void OnDestroy()
    {
        if (ConfigDataManger.Instance != null)
        {
            ConfigDataManger.Instance.OnChangeUserInfo_Act -= RefreshConfigInfo;
        }
    }

    public void Init(bool request = false)
    {
        // Without loaded user info, nothing is shown and no request is made.
        if (ConfigDataManger.Instance.userInfoStatus == null || ConfigDataManger.Instance.userInfoStatus.info == null)
        {
            return;
        }

        RefreshConfigInfo();
        ShowMark();

        if (request)
        {
            APIRequest.Instance.RefreshAgentUserinfo((isOK) =>
            {
                if (isOK)
                    RefreshConfigInfo();
            });
        }
    }

    public void RefreshConfigInfo()
    {
        // Unity's overloaded equality treats a destroyed component as null, so a late event or
        // request callback returns here instead of touching destroyed UI.
        if (this == null || this.gameObject == null) return;
        
        if (textName != null)
        {
            if (!String.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.fullname))
            {
                textName.text = ConfigDataManger.Instance.userInfoStatus.info.fullname;
            }
            else
            {
                textName.text = "示例设计馆";
            }
        }
        if (textAdd != null)
        {
            if (!String.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.address))
            {
                textAdd.text = ConfigDataManger.Instance.userInfoStatus.info.address;
            }
            else
            {
                textAdd.text = "示例市示例区示例路1号";
            }
        }

        if (textPhone != null)
        {
            if (!String.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.store_phone))
            {
                textPhone.text = ConfigDataManger.Instance.userInfoStatus.info.store_phone;
            }
            else
            {
                // An empty store phone falls back to the account phone, which is shown even if it
                // is empty too.
                textPhone.text = ConfigDataManger.Instance.userInfoStatus.info.phone;
            }
        }

        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.avatar))
        {
            // The avatar goes to ImageLoadVisible with a cache path and a download URL. When the
            // callback gets a non-null texture, the head image is fitted inside its parent at that
            // texture's ratio.
            UITools.AddMissingComponent<ImageLoadVisible>(imageHead.gameObject).Add(
                CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(ConfigDataManger.Instance.userInfoStatus.info.avatar)),
                CommFuns.GetUrlForFileName(ConfigDataManger.Instance.userInfoStatus.info.avatar),
                (tex) =>
                {
                    if (tex != null)
                    {
                        GetARF.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                        GetARF.aspectRatio = (tex.width * 1.0f) / tex.height;
                    }
                }
            );
        }
    }


    private void ShowMark()
    {
        // Every badge and the free button are hidden first, so at most one of them is shown
        // afterwards.
        rectQYB.gameObject.SetActive(false);
        rectMDB.gameObject.SetActive(false);
        rectVIP.gameObject.SetActive(false);
        rectSQB.gameObject.SetActive(false);
        btnFree.gameObject.SetActive(false);

        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号)
        {
            // For the enterprise account type, more than 3 children selects rectQYB: a
            // max_children of 3 shows rectMDB and 4 shows rectQYB.
            if (ConfigDataManger.Instance.userInfoStatus.info.max_children > 3)
            {
                rectQYB.gameObject.SetActive(true);
            }
            else
            {
                rectMDB.gameObject.SetActive(true);
            }
        }
        else
        {
            if (ConfigDataManger.Instance.userInfoStatus.info.is_child)
            {
                rectSQB.gameObject.SetActive(true);        
            }
            else if (ConfigDataManger.Instance.userInfoStatus.info.degree.degree == 0)
            {
                btnFree.gameObject.SetActive(true);        
            }
            else if(ConfigDataManger.Instance.userInfoStatus.info.degree.degree > 0 &&ConfigDataManger.Instance.userInfoStatus.info.degree.degree < 100)
            {
                rectVIP.gameObject.SetActive(true);        
            }
        }
    }
}
