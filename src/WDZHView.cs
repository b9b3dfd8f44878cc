/*
 * Shows the user's account panel: the diamond coin balance, the membership card that fits the
 * current user type with its expiry time, recharge and VIP purchase buttons, and a scrolling
 * charge history list. Open subscribes Refresh to the user info change event, and Close removes
 * it, so the panel updates while it is shown. Start wires the button clicks once. GetChargeHistory
 * requests the history, and InitList binds each row on demand through the scroller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraDor;
using ZalreRen;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WDZHView : MonoBehaviour {
    public Text textDiamondCoin;
    public Button btnRecharge;
    public RectTransform rectVip;
    public Button btnVip;
    public RectTransform rectBtnVip;
    public Button btnCompany;
    public Button btnMDB;
    public Button btnChild;
    public UIScroller uiscroller;

    /// <summary>
    /// All four cards are hidden before Refresh because Refresh only ever switches cards on.
    /// Without this reset, a card from an earlier user type would stay visible. On iOS the recharge
    /// button shows only while the balance is below 200: a balance of 150 shows it and 200 hides
    /// it. Other platforms leave it as it was.
    /// </summary>
    public void Open()
        {
          
        ConfigDataManger.Instance.OnChangeUserInfo_Act+=Refresh;
        gameObject.SetActive(true);

        btnVip.gameObject.SetActive(false);
        btnCompany.gameObject.SetActive(false);
        btnMDB.gameObject.SetActive(false);
        btnChild.gameObject.SetActive(false);
        if (App.Instance.platform == ZalreRenPlatform.IOS)
        {
            btnRecharge.gameObject.SetActive(ConfigDataManger.Instance.userInfoStatus.status.diamond_coin<200);
        }
        Refresh();
    }

    void Start()
    {
        // Recharge opens the pay window with false, while the VIP button below passes true.
        btnRecharge.onClick.AddListener(delegate
        {
            PopupWindowManage.Instance.PayWindow(false);     
        });
        btnVip.onClick.AddListener(delegate
        {    
                             
            // Builds a timestamp for 30 days from now and converts it to ulong through a string.
            // On iOS, a VIP expiry beyond that point makes the click do nothing: an expiry 40 days
            // away is ignored, while one 10 days away opens the pay window.
            var vip_expire= ulong.Parse(CommFun.CommFuns.GetTimeStampForDateTime (DateTime.Now.AddDays(30)).ToString());
            if (App.Instance.platform == ZalreRenPlatform.IOS&&ConfigDataManger.Instance.userInfoStatus.info.vip_expire> vip_expire)
            {
            }
            else
            {
                PopupWindowManage.Instance.PayWindow(true);
            }
        });
        // The company and MDB cards both open a HintFrameView with language entry "96". The child
        // card gets no click handler here.
        btnCompany.onClick.AddListener(delegate
        {
            UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj)
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("96"), null);
            });
        });
        btnMDB.onClick.AddListener(delegate
        {
            UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj)
            {
                obj.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("96"), null);
            });
        });
    }

    /// <summary>
    /// Asks for the records from 90 days before now up to now. A null response leaves the current
    /// list as it is.
    /// </summary>
    public void GetChargeHistory()
    {
        GetHistory  request = new GetHistory();
        request.startdate = CommFun.CommFuns.GetStringForTimeForDAdd_(DateTime.Now.AddDays(-90));
        request.enddate = CommFun.CommFuns.GetStringForTimeForDAdd_();

        APIRequest.Instance.GetChargeHistory(request, delegate (List<ConsumeHistory> reData)
        {
            if (reData != null)
            {
                InitList(reData);
            }
        });
    }

    private void InitList(List<ConsumeHistory> list)
    {
        // The scroller calls ACT_Add with a row object and an index into the captured list. That
        // is why Init below is passed list.Count.
        uiscroller.ACT_Add = delegate (GameObject obj, int num)
        {
            ConsumeHistory data = list[num];
            UIScrollIndex item = obj.GetComponent<UIScrollIndex>();

            // Each row must have children at Layout/Type, Content, Consume and Time. If one is
            // missing, Find returns null and GetComponent throws.
            Text textType = obj.transform.Find("Layout/Type").GetComponent<Text>();
            Text textContent = obj.transform.Find("Layout/Content").GetComponent<Text>();
            Text textConsume = obj.transform.Find("Layout/Consume").GetComponent<Text>();
            Text textTime = obj.transform.Find("Layout/Time").GetComponent<Text>();

            // Any direction other than 0 gets the second label, not only 1.
            if (data.direction == 0) //0支出 1收入
            {
                textType.text = "支出";
            }
            else
            {
                textType.text = "收入";
            }

            textContent.text = data.remark;

            // Likewise, any type other than 0 is labelled as diamonds.
            if (data.type == 0) //0金币 1钻石
            {
                textConsume.text = data.value + "金币";
            }
            else
            {
                textConsume.text = data.value + "钻石";
            }

            textTime.text = CommFun.CommFuns.GetStringTimestampToFormatTime(data.add_time.ToString());
        };
        // ACT_Add is assigned before Init so rows created during Init are already bound.
        uiscroller.Init(list.Count);
    }

    void Conversion()
    {
        UIMgr.Instance.Open("ConversionView", false, null);
    }

    public void Close()
    {
    ConfigDataManger.Instance.OnChangeUserInfo_Act-=Refresh;
        gameObject.SetActive(false);
    }

    public void Refresh()
    {
        // Unity's overloaded equality makes this true once the object is destroyed. This matters
        // because the user info event can fire after the view is gone.
        if (this == null || gameObject == null) { return; }
        if (textDiamondCoin != null)
        {
            textDiamondCoin.text = ConfigDataManger.Instance.userInfoStatus.status.diamond_coin.ToString();
        }
        
        // Enterprise accounts show one of two cards, chosen by max_children. With 5 the company
        // card shows; with 3 or fewer the MDB card shows. Both display expire_time.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号)
	    {
            if (ConfigDataManger.Instance.userInfoStatus.info.max_children>3)
            {
                btnCompany.gameObject.SetActive(true);
                btnCompany.transform.Find("到期时间/Time").GetComponent<Text>().text =
                    CommFun.CommFuns.GetStringTimestampToFormatTime(ConfigDataManger.Instance.userInfoStatus.info
                        .expire_time.ToString());
            }
            else
            {
                btnMDB.gameObject.SetActive(true);
                btnMDB.transform.Find("到期时间/Time").GetComponent<Text>().text =
                    CommFun.CommFuns.GetStringTimestampToFormatTime(ConfigDataManger.Instance.userInfoStatus.info
                        .expire_time.ToString());
            }
	    }
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
	    {
            btnChild.gameObject.SetActive(true);
            btnChild.transform.Find("到期时间/Time").GetComponent<Text>().text =CommFun.CommFuns.GetStringTimestampToFormatTime(ConfigDataManger.Instance.userInfoStatus.info.expire_time.ToString());
        }
        // The VIP card needs a degree strictly between 0 and 100 and the Vip user type, so a
        // degree of 100 shows nothing. It displays vip_expire, not expire_time.
        if (ConfigDataManger.Instance.userInfoStatus.info.degree.degree > 0 && ConfigDataManger.Instance.userInfoStatus.info.degree.degree<100&& ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.Vip)
        {
            btnVip.gameObject.SetActive(true);
            btnVip.transform.Find("到期时间/Time").GetComponent<Text>().text = CommFun.CommFuns.GetStringTimestampToFormatTime(ConfigDataManger.Instance.userInfoStatus.info.vip_expire.ToString());
            rectBtnVip.gameObject.SetActive(App.Instance.platform!=ZalreRenPlatform.IOS); //ios平台 不显示 续费按钮
        }
        // rectVip depends only on a nonzero degree, regardless of the card check above.
        if(ConfigDataManger.Instance.userInfoStatus.info.degree.degree == 0)
        {
            rectVip.gameObject.SetActive(false);
        }
        else
        {
            rectVip.gameObject.SetActive(true);
        }
    }
}
