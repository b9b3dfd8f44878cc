/*
 * Drives the About panel's buttons: Start wires each button to a handler that opens a named view
 * through UIMgr, and hides entries according to the user type and enterprise permissions held in
 * ConfigDataManger. Open and Close only toggle the panel's GameObject, and Open also refreshes the
 * version label each time. Quit, account logout and update checking go through confirmation or
 * hint dialogs and act only inside their callbacks.
 */
using CommFun;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AboutAppFun : MonoBehaviour
{
    public Button btnCheckUpdate;
    public Text textVersions;
    public Button btnQuit;

    public Button btnLogoutAccount;
    public Button btnThemeSet;
    public Button btnDefaultColorSet;
    public Button btnQualitySet;
    public Button btnScreenshotsQuality;
    public Button btnSaveSet;
    public Button btnIntroduce;
    public Button btnPublicity;
    public Button btnSetCategory;
    public Button btnPricePreSet;

    public Button btnFWXY;
    public Button btnYSZC;
    public Image logoIcon;
    /// <summary>
    /// Logo sprites picked by is_sellevel in Start; their order in the list must match those level
    /// values.
    /// </summary>
    public List<Sprite> IconSprites = new List<Sprite>(); 

    void Start()
    {
        btnCheckUpdate.onClick.AddListener(CheckUpdate);
        btnQuit.onClick.AddListener(Quit);
        // Start runs once per component, so each listener is attached only once for the panel's
        // lifetime.
        btnCheckUpdate.gameObject.SetActive(true);

        btnLogoutAccount.onClick.AddListener(LogoutAccount);
        btnThemeSet.onClick.AddListener(ThemeSet);
        btnDefaultColorSet.onClick.AddListener(DefaultColorSet);
        btnQualitySet.onClick.AddListener(QualitySet);
        btnScreenshotsQuality.onClick.AddListener(ScreenshotsQualitySet);
        btnSaveSet.onClick.AddListener(SaveSet);
        btnIntroduce.onClick.AddListener(Introduce);
        btnPublicity.onClick.AddListener(Publicity);
        // is_sellevel is used as a 1-based index into IconSprites, so a value of 2 picks
        // IconSprites[1]; zero or less keeps the default logo, and a value above IconSprites.Count
        // throws.
        if (ConfigDataManger.Instance.userInfoStatus.is_sellevel > 0&& logoIcon!=null)
        {
            logoIcon.sprite=IconSprites[ConfigDataManger.Instance.userInfoStatus.is_sellevel-1];
        }
        // For UserType.子账号, both video buttons are hidden when the enterprise permission
        // JiaoXueShiPin is off; other user types always keep them.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.JiaoXueShiPin)
            {
                btnPublicity.gameObject.SetActive(false);
            }
            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.JiaoXueShiPin)
            {
                btnIntroduce.gameObject.SetActive(false);
            }
        }
        btnSetCategory.onClick.AddListener(SetCategort);
        btnPricePreSet.onClick.AddListener(PricePreSet);
        // The agreement and privacy buttons open their views directly, with no user-type or
        // permission check.
        btnFWXY.onClick.AddListener(() => 
        {
            UIMgr.Instance.Open("FWXYView");
        });
        btnYSZC.onClick.AddListener(()=> 
        {
            UIMgr.Instance.Open("YSZCView");
        });
        // The same user type also loses the category, default-color and account-logout entries,
        // whatever its permissions are.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            btnSetCategory.gameObject.SetActive(false);
            btnDefaultColorSet.gameObject.SetActive(false);
            btnLogoutAccount.gameObject.SetActive(false);
        }
    }

    private void PricePreSet()
    {
        // The view's Init runs in the open callback, once its GameObject exists.
        UIMgr.Instance.Open("OfferPriceSettingViewNew", false, (GameObject obj) => 
        {
            obj.GetComponent<OfferQuote.Customized.OfferPriceSettingViewNew>().Init();
        });
    }

    private void SetCategort()
    {
        UIMgr.Instance.Open("CataloguePermissionView");
    }

    private void Publicity()
    {
        // With no appConfig loaded the click does nothing; the URL is read when the view opens,
        // not when Start runs.
        if (ConfigDataManger.Instance.appConfig != null)
        {
            UIMgr.Instance.Open("VideoPlayView", false, (GameObject obj) => 
            {
                obj.GetComponent<VideoPlayView>().Init(ConfigDataManger.Instance.appConfig.publicity_url);
            });
        }
    }

    private void Introduce()
    {
        if (ConfigDataManger.Instance.appConfig != null)
        {
            UIMgr.Instance.Open("VideoPlayView", false, (GameObject obj) =>
            {
                obj.GetComponent<VideoPlayView>().Init(ConfigDataManger.Instance.appConfig.introduce_url);
            });
        }
    }


    private void SaveSet()
    {
        UIMgr.Instance.Open("ThumbnailAngleSetView");
    }

    private void ScreenshotsQualitySet()
    {
        UIMgr.Instance.Open("ScreenshotsQualityView");
    }

    private void QualitySet()
    {
        UIMgr.Instance.Open("QualitySetView");
    }

    private void DefaultColorSet()
    {
        UIMgr.Instance.Open("DefaultColorsView");
    }

    private void ThemeSet()
    {
        UIMgr.Instance.Open("ThemeSetView");
    }

    private void LogoutAccount()
    {
        // Asks for confirmation with language text 99; LogoutAccountView opens only when the
        // dialog reports true, and cancelling leaves everything unchanged.
        UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("99"), (bool isSucc) =>
            {
                if (isSucc)
                {
                    UIMgr.Instance.Open("LogoutAccountView");
                }
            });
        });
    }


    /// <summary>
    /// Called by AboutAppView when its toggle turns on; the version string is rebuilt on every
    /// open, so a changed appVersion shows the next time the panel opens.
    /// </summary>
    public void Open()
    {
        this.gameObject.SetActive(true);
        textVersions.text = "V" + App.Instance.appVersion;
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    private void Quit()
    {
        // On confirmation with text 12, all UIs are closed first and then
        // PopupWindowManage.LogOutAffirm runs; cancelling does nothing.
        UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("12"), (bool isSucc) =>
            {
                if (isSucc)
                {
                    UIMgr.Instance.CloseAll();
                    PopupWindowManage.Instance.LogOutAffirm();
                }
            });
        });
    }

    private void CheckUpdate()
    {
        // A hint with text 15 appears only when UpdateSoftware reports false; when it reports
        // true, no message is shown here.
        App.Instance.UpdateSoftware(false, (isOK) =>
        {
            if (!isOK)
            {
                Debug.Log("App.Instance.appVersion=" + App.Instance.appVersion);
                UIMgr.Instance.Open("HintFrameView", false, (GameObject obj) =>
                {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("15"), null);
                });
            }
        });
    }
}
