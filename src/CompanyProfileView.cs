/*
 * Profile panel showing the account's name, address, phone, coin balances, introduction, store
 * photos and avatar, all read from ConfigDataManger.Instance.userInfoStatus. OnOpen fills it from
 * cached data, shows the single badge that matches the account type, then asks the server for
 * fresh user info and refills on success. RefreshConfigInfo clones the hidden imageTemp once per
 * store photo into the images list, and OnClose clears the sprites and disposes of those clones.
 * Closing also shows the top bar again through UIMgr.
 */
using BelraDor;
using ZalreRen;
using System.Collections.Generic;
using CommFun;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CompanyProfileView : UIBase
{
    public Button btnClose;
    public Image imageHead;
    public Text textName;
    public Text textAdd;
    public Text textPhone;
    public Text textGoldCoin;
    public Text textDiamondCoin;
    public RectTransform rectContent;
    public Text textIntro;
    public Image imageTemp;
    public Button btnDiamondCoin;
    public Button btnGoldCoin;
    public RectTransform rectQYB;
    public RectTransform rectMDB;
    public RectTransform rectVIP;
    public RectTransform rectSQB;
    public Button btnFree;

    public void Start()
    {
        this.btnClose.onClick.AddListener(new UnityEngine.Events.UnityAction(this.Close));
    }

    void Close()
    {
        UIMgr.Instance.Close("CompanyProfileView");
        UIMgr.Instance.ShowTopHide(true);
    }

    /// <summary>
    /// All five badges start hidden and at most one is turned on. Enterprise accounts get rectQYB
    /// when max_children exceeds 3 (for example 4) and rectMDB otherwise (for example 3). Other
    /// accounts get rectSQB if is_child, btnFree if degree is 0, rectVIP for degree 1 to 99, and
    /// nothing for a negative degree or 100 and up.
    /// </summary>
    void ShowMark()
    {
        this.rectQYB.gameObject.SetActive(false);
        this.rectMDB.gameObject.SetActive(false);
        this.rectVIP.gameObject.SetActive(false);
        this.rectSQB.gameObject.SetActive(false);
        this.btnFree.gameObject.SetActive(false);
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号)
        {
            if (ConfigDataManger.Instance.userInfoStatus.info.max_children > 3)
            {
                this.rectQYB.gameObject.SetActive(true);
            }
            else
            {
                this.rectMDB.gameObject.SetActive(true);
            }
        }
        else
        {
            if (ConfigDataManger.Instance.userInfoStatus.info.is_child)
            {
                this.rectSQB.gameObject.SetActive(true);
            }
            else
            {
                //判断是正式设计师还是体验会员
                if (ConfigDataManger.Instance.userInfoStatus.info.degree.degree == 0)
                {
                    this.btnFree.gameObject.SetActive(true);
                }
                else if (ConfigDataManger.Instance.userInfoStatus.info.degree.degree > 0 && ConfigDataManger.Instance.userInfoStatus.info.degree.degree < 100)
                {
                    this.rectVIP.gameObject.SetActive(true);
                }
            }
        }
    }
    
    public override void OnOpen()
    {
        RefreshConfigInfo();
        imageTemp.gameObject.SetActive(false);

        btnDiamondCoin.onClick.AddListener(() =>
        {
            PopupWindowManage.Instance.PayWindow(false);
        });
        btnGoldCoin.onClick.AddListener(GoldCoin);

        btnFree.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("HintFrameView", false, (go) => { go.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("75"), null); });
        });

        ShowMark();
        // The first fill uses cached data so the panel shows at once. The callback refills only
        // when the request reports success, and ShowMark is not run again, so the badges keep the
        // state they had at open time.
        APIRequest.Instance.RefreshAgentUserinfo((isOK) => {
            if (isOK)
            {
                this.RefreshConfigInfo();
            }
        });
    }

    public void RefreshConfigInfo()
    {
        // Guards the late server callback: a destroyed view compares equal to null under Unity's
        // object equality, so a reply that arrives after destruction does nothing.
        if (this == null || this.gameObject == null)
        {
            return;
        }
        UITools.DestroyList(ref images);
        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.fullname))
        {
            textName.text = ConfigDataManger.Instance.userInfoStatus.info.fullname;
        }
        else
        {
            textName.text = "示例空间";
        }

        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.address))
        {
            textAdd.text = ConfigDataManger.Instance.userInfoStatus.info.address;
        }
        else
        {
            textAdd.text = "示例市示例路1号";
        }

        // The store phone wins when it is set; otherwise the account phone is shown, even if that
        // is empty as well.
        if (string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.store_phone))
        {
            textPhone.text = ConfigDataManger.Instance.userInfoStatus.info.phone;
        }
        else
        {
            textPhone.text = ConfigDataManger.Instance.userInfoStatus.info.store_phone;
        }

        textGoldCoin.text = ConfigDataManger.Instance.userInfoStatus.status.gold_coin.ToString();
        textDiamondCoin.text = ConfigDataManger.Instance.userInfoStatus.status.diamond_coin.ToString();

        // An empty remark leaves textIntro with whatever text it already had instead of blanking
        // it.
        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.remark))
        {
            textIntro.text = ConfigDataManger.Instance.userInfoStatus.info.remark + "";
        }
        List<URL> photoList = ConfigDataManger.Instance.userInfoStatus.info.store_pic;
        // Each photo gets its own active clone of imageTemp under the same parent. A photo with an
        // empty url still gets a clone with no image loaded, so the clone count always equals
        // store_pic.Count.
        if (photoList.Count > 0)
        {
            for (int i = 0; i < photoList.Count; i++)
            {
                var item = photoList[i];
                Image image = UnityEngine.Object.Instantiate<Image>(this.imageTemp, this.imageTemp.transform.parent);
                image.gameObject.SetActive(true);
                if (!string.IsNullOrEmpty(item.url))
                {
                    UITools.AddMissingComponent<ImageLoadVisible>(image.gameObject).Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(item.url)), CommFuns.GetUrlForFileName(item.url));
                }
                images.Add(image);
            }
        }
        if (!string.IsNullOrEmpty(ConfigDataManger.Instance.userInfoStatus.info.avatar))
        {
            UITools.AddMissingComponent<ImageLoadVisible>(this.imageHead.gameObject).Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(ConfigDataManger.Instance.userInfoStatus.info.avatar)), CommFuns.GetUrlForFileName(ConfigDataManger.Instance.userInfoStatus.info.avatar));
        }

        //刷新UI
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.textIntro.rectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectContent);
        
    }

    public override void OnClose()
    {
        // Sprites on the photo clones and the avatar are set to null, dropping this view's
        // references to the loaded images.
        if (images != null)
        {
            foreach (var image in images)
            {
                image.sprite = null;
            }
            UITools.DestroyList(ref images);
        }
        imageHead.sprite = null;
    }
    /// <summary>
    /// Holds the photo clones made by the last fill; RefreshConfigInfo and OnClose pass it to
    /// DestroyList.
    /// </summary>
    private List<Image> images = new List<Image>();

    void GoldCoin()
    {
        UIMgr.Instance.Open("ConversionView", false);
    }
}
