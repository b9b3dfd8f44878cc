using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The home page's account buttons, clicked from the Main stage that the program reaches with a
// paid user of the design service's stand-in (run once for the class, as one play session).
public class HomeAccountTests : IClassFixture<HomeAccountTests.Main>
{
    public class Main : IDisposable
    {
        // The user is an enterprise account with room for one child account and 200 diamonds, as the
        // service keeps it; the app config changes a diamond into 20 gold coins. The made-to-measure
        // catalogue's root lists a child's schemes; the models', textures' and tiles' roots are the
        // catalogues its permissions list.
        public readonly DesignService.Server Service = MainStage.Start(s =>
        {
            foreach (var (id, name) in new[] { (1, "Models"), (60, "Textures"), (703, "Tiles") }) s.Add("category", new { id, name });
            s.Add("notice", new { title = "Price list", content = "New prices from May", is_manual = true, add_time = 1700000000, open_time = 0 });
            s.SetInfo("13800000000", new { enterprise = true, max_children = 1 });
            s.SetStatus("13800000000", new { diamond_coin = 200 });
            s.AppConfig["diamond_to_gold_conversion_rate"] = 20;
            s.Add("category", new Config.Catalogue(84, "整柜"));
            // The industries (a tree) and identities that my profile offers.
            s.Add("industry", new { id = 1, name = "家居", children = new[] { new { id = 9, parent_id = 1, name = "全屋定制" }, new { id = 10, parent_id = 1, name = "橱柜" } } });
            s.Add("industry", new { id = 2, name = "家具", children = new[] { new { id = 11, parent_id = 2, name = "沙发" }, new { id = 12, parent_id = 2, name = "床" } } });
            s.Add("identity", new { id = 1, name = "设计师" });
            s.Add("identity", new { id = 2, name = "店长" });
        });

        public void Dispose() => Service.Stop();
    }

    readonly DesignService.Server m_Service;

    public HomeAccountTests(Main main) { m_Service = main.Service; }

    static T Open<T>(Func<HomePageView, UnityEngine.UI.Button> button) where T : UIBase
    {
        button(UnityEngine.Object.FindObjectOfType<HomePageView>()).onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.True(UIMgr.Instance.IsOpen(typeof(T).Name));
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    // The profile shows the signed-in user's name and phone, as the service answers them.
    [Fact]
    public void TheHeadOpensTheUsersProfile()
    {
        var profile = Open<CompanyProfileView>(h => h.btnHead);
        Assert.Equal("13800000000", profile.textName.text);
        Assert.Equal("13800000000", profile.textPhone.text);
        profile.btnClose.onClick.Invoke();
    }

    // The message centre lists the service's notice, unread; opening it shows its text and the
    // service marks it read. Closing it shows the home page again.
    [Fact]
    public void TheMessageCentreListsTheNoticesAndOpensOne()
    {
        var view = Open<MessageCenterView>(h => h.btnMessage);
        MessageItem item = view.uiscroller.scrollRect.content.GetComponentsInChildren<MessageItem>().Single();
        Assert.Equal("Price list", item.textTitle.text);
        Assert.True(item.rectHint.gameObject.activeSelf);

        MainStage.Click(item.togSelect);
        PlayerLoop.RunFrames(30);
        Assert.True(view.infoShow.gameObject.activeInHierarchy);
        Assert.Equal("New prices from May", view.infoShow.textContent.text);
        Assert.False(item.rectHint.gameObject.activeSelf);
        view.btnClose.onClick.Invoke();
    }

    // Among the announcements, one notice, a second, then the first again: the first is the one
    // picked, and its text is shown.
    [Fact]
    public void GoingBackToANoticeShowsItsText()
    {
        m_Service.Add("notice", new { title = "Opening hours", content = "Open till 9 pm", is_manual = false, add_time = 1700000100, open_time = 0 });
        m_Service.Add("notice", new { title = "New showroom", content = "Now in Ningbo", is_manual = false, add_time = 1700000200, open_time = 0 });
        var view = Open<MessageCenterView>(h => h.btnMessage);
        MainStage.Click(view.togHDGG);
        MessageItem[] items = view.uiscroller.scrollRect.content.GetComponentsInChildren<MessageItem>().OrderBy(i => i.textTitle.text).ToArray();
        foreach (MessageItem item in new[] { items[1], items[0], items[1] }) MainStage.Click(item.togSelect);
        PlayerLoop.RunFrames(30);
        Assert.Equal((false, true), (items[0].togSelect.isOn, items[1].togSelect.isOn));
        Assert.True(view.infoShow.gameObject.activeInHierarchy);
        Assert.Equal("Open till 9 pm", view.infoShow.textContent.text);
        view.btnClose.onClick.Invoke();
    }

    // The AI tools show the user's name and the power card that the test gives the user: its level
    // and the uses left.
    [Fact]
    public void TheAIToolsShowTheUserAndTheirPowerCard()
    {
        m_Service.Add("power_card", new { user_id = ConfigDataManger.Instance.userInfoStatus.info.id, level = "M", ai_total_times = 10, ai_usage_times = 3,
            power_start_at = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"), power_expire_at = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss") });
        var info = Open<UIAIToolViewNew>(h => h.btnAITool).GetComponentInChildren<UIAIToolUserInfo>();
        Assert.Equal("13800000000", Field<TMPro.TextMeshProUGUI>(info, "nameTxt").text);
        Transform card = Field<Transform>(info, "vipParent").GetChild(0);
        Assert.True(card.gameObject.activeSelf);
        Assert.Equal("<sprite=3>7", Field<TMPro.TextMeshProUGUI[]>(card.GetComponent<UIAIToolVipItem>(), "texts")[0].text);
    }

    // The settings open on the about panel alone, and each side tab shown, clicked, shows its own
    // panel alone (my account with its invite page).
    [Fact]
    public void EachSettingsTabShowsOnlyItsOwnPanel()
    {
        List<string> errors = MainStage.Logged(LogType.Exception);
        var settings = Open<AboutAppView>(h => h.btnSZ);
        MonoBehaviour[] panels = { settings.aboutAppFun, settings.suggestFun, settings.wdzlView, settings.ppjsView, settings.xgmmView,
            settings.wdzhView, settings.tgzxView, settings.rjysView, settings.zhglView, settings.ztszView };
        (Toggle tab, MonoBehaviour[] shown)[] tabs = { (settings.togJianYi, new[] { settings.suggestFun }), (settings.togWDZL, new[] { settings.wdzlView }),
            (settings.togPPJS, new[] { settings.ppjsView }), (settings.togXGMM, new[] { settings.xgmmView }),
            (settings.togWDZH, new MonoBehaviour[] { settings.wdzhView, settings.tgzxView }), (settings.togRJYS, new[] { settings.rjysView }),
            (settings.togZHGL, new[] { settings.zhglView }), (settings.togAboutApp, new[] { settings.aboutAppFun }) };
        Assert.Equal(new MonoBehaviour[] { settings.aboutAppFun }, panels.Where(p => p.gameObject.activeSelf));
        foreach (var (tab, shown) in tabs.Where(t => t.tab.gameObject.activeSelf))
        {
            MainStage.Click(tab);
            PlayerLoop.RunFrames(5);
            Assert.Equal(shown, panels.Where(p => p.gameObject.activeSelf));
        }
        settings.btnClose.onClick.Invoke();
        Assert.Empty(errors);
    }

    // My account, opened from the settings by the enterprise user, shows its plan with the time it
    // is paid until; the plan clicked tells that it is renewed through customer service. The side
    // tabs are one choice, each click turning the tab before off; my account opened again, a
    // recharge opens one pay page.
    [Fact]
    public void MyAccountOpensForAnEnterpriseUser()
    {
        var settings = Open<AboutAppView>(h => h.btnSZ);
        MainStage.Click(settings.togWDZH);
        Assert.False(settings.togAboutApp.isOn);
        MainStage.Click(settings.togAboutApp);
        Assert.False(settings.togWDZH.isOn || settings.wdzhView.gameObject.activeSelf);
        MainStage.Click(settings.togWDZH);
        Assert.False(settings.togAboutApp.isOn || settings.aboutAppFun.gameObject.activeSelf);
        PlayerLoop.RunFrames(5);
        Assert.True(settings.wdzhView.gameObject.activeInHierarchy);
        Assert.True(settings.wdzhView.btnMDB.gameObject.activeSelf);
        string until = settings.wdzhView.btnMDB.transform.Find("到期时间/Time").GetComponent<Text>().text;
        Assert.InRange(DateTime.Parse(until), DateTime.Now.AddDays(29), DateTime.Now.AddDays(31));
        settings.wdzhView.btnMDB.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        Assert.Equal("企业版和门店版请联系客服续费", HintFrameView.Instance.textHint.text);
        HintFrameView.Instance.btnConfirm.onClick.Invoke();
        List<string> log = MainStage.Logged(LogType.Log);
        MainStage.Click(settings.wdzhView.btnRecharge);
        PlayerLoop.RunFrames(30);
        Assert.Single(log, l => l.StartsWith("OpenURL: ") && l.Contains("type=coin"));
        UnityEngine.Object.FindObjectOfType<ExternalPayView>().btnClose.onClick.Invoke();
        settings.btnClose.onClick.Invoke();
    }

    // My profile offers the service's industries and identities; saved with a business and an
    // identity chosen, they are the user's as the service answers the user's info again, and the
    // profile opened again shows them; changed again, to another industry's second business, the
    // user's info holds that business.
    [Fact]
    public void MyProfileIsSavedWithAnIndustryAndIdentity()
    {
        var settings = OpenProfile();
        WDZLView me = settings.wdzlView;
        Assert.Equal(new[] { "设计师", "店长" }, me.dropdown_Identity.options.Select(o => o.text));
        me.dropdown_Business.value = 1;
        me.dropdown_Identity.value = 1;
        me.inputPhone.text = "13900001111";
        me.btnSave.onClick.Invoke();
        PlayerLoop.RunFrames(30);

        Assert.Equal("修改成功", HintInfoView.Instance.textHint.text);
        BelraDor.UserInfo info = ConfigDataManger.Instance.userInfoStatus.info;
        Assert.Equal((10, 2, "13900001111"), (info.industry_id, info.identity_id, info.store_phone));
        Assert.Equal(("家居", "橱柜", "店长"), (me.dropdown_Industry.captionText.text, me.dropdown_Business.captionText.text, me.dropdown_Identity.captionText.text));
        settings.btnClose.onClick.Invoke();
        settings = OpenProfile();
        me = settings.wdzlView;
        Assert.Equal(("家居", "橱柜", "店长"), (me.dropdown_Industry.captionText.text, me.dropdown_Business.captionText.text, me.dropdown_Identity.captionText.text));
        me.dropdown_Industry.value = 1;
        me.dropdown_Business.value = 1;
        me.btnSave.onClick.Invoke();
        FclDesignTests.Until(() => ConfigDataManger.Instance.userInfoStatus.info.industry_id != 10);
        Assert.Equal(12, ConfigDataManger.Instance.userInfoStatus.info.industry_id);
        settings.btnClose.onClick.Invoke();
    }

    // The settings' profile tab, once the user's info, the industries and the identities have come.
    static AboutAppView OpenProfile()
    {
        var settings = Open<AboutAppView>(h => h.btnSZ);
        MainStage.Click(settings.togWDZL);
        WDZLView me = settings.wdzlView;
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("LoadingView") && me.dropdown_Industry.options.Count > 0 && me.dropdown_Identity.options.Count > 0);
        return settings;
    }

    // A suggestion sent from the settings' suggestion tab is taken with thanks, and the form is
    // cleared.
    [Fact]
    public void ASuggestionIsSent()
    {
        var settings = Open<AboutAppView>(h => h.btnSZ);
        MainStage.Click(settings.togJianYi);
        SuggestFun suggestion = settings.suggestFun;
        suggestion.inputTitle.text = "Door sizes";
        suggestion.inputContent.text = "Please allow 2.4 m doors.";
        suggestion.btnSubmit.onClick.Invoke();
        PlayerLoop.RunFrames(30);

        Assert.Equal("提交成功，感谢您的反馈", HintFrameView.Instance.textHint.text);
        HintFrameView.Instance.btnConfirm.onClick.Invoke();
        Assert.Equal("", suggestion.inputTitle.text + suggestion.inputContent.text);
        settings.btnClose.onClick.Invoke();
    }

    // The enterprise user makes a child account in the settings' account management with the code
    // sent to the child's phone and an icon picked for it, and sees it listed with that icon; one
    // more, past the user's limit, is refused and its form stays open.
    [Fact]
    public void AnEnterpriseUserMakesAChildAccountAndOnePastTheLimitIsRefused()
    {
        var settings = Open<AboutAppView>(h => h.btnSZ);
        MainStage.Click(settings.togZHGL);
        PlayerLoop.RunFrames(30);
        ZHGLView accounts = settings.zhglView;
        CreateChildrenAccountView form = NewChild(accounts, "13700000003");
        string icon = System.IO.Path.Combine(SDKCall.ImportPath, "child.png");
        System.IO.Directory.CreateDirectory(SDKCall.ImportPath);
        System.IO.File.WriteAllBytes(icon, new Texture2D(64, 64).EncodeToPNG());
        form.btnModifyIcon.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        System.IO.File.Delete(icon);
        form.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);

        Assert.False(UIMgr.Instance.IsOpen("CreateChildrenAccountView"));
        ChildrenAccountItem row = accounts.itemList.Where(i => i.gameObject.activeSelf).Single();
        Assert.EndsWith(".png", Field<BelraDor.CreateChildrenData>(row, "currData").avatar);
        Assert.Equal("13700000003", row.phoneNum.text);
        Assert.Equal("广州市/天河区", row.city.text);
        Assert.Equal("已使用1/1", accounts.text_Used.text);

        form = NewChild(accounts, "13700000004");
        form.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Equal("no more child accounts allowed", HintFrameView.Instance.textHint.text);
        HintFrameView.Instance.btnConfirm.onClick.Invoke();
        Assert.True(UIMgr.Instance.IsOpen("CreateChildrenAccountView"));
        Assert.Single(accounts.itemList, i => i.gameObject.activeSelf);
        form.btnClose.onClick.Invoke();
        settings.btnClose.onClick.Invoke();
    }

    // A child account's row (the one the user made): the child's scheme, as the service keeps it, listed
    // by its examine button; 30 of the user's diamonds given to it, which the list shows when opened
    // again and the user has no more; the child deleted.
    [Fact]
    public void AChildsSchemesAreListedDiamondsGivenAndTheChildDeleted()
    {
        var settings = Open<AboutAppView>(h => h.btnSZ);
        MainStage.Click(settings.togZHGL);
        PlayerLoop.RunFrames(30);
        if (!settings.zhglView.itemList.Any(i => i.gameObject.activeSelf))
        {
            NewChild(settings.zhglView, "13700000003").btnConfirm.onClick.Invoke();
            PlayerLoop.RunFrames(30);
        }
        ChildrenAccountItem row = settings.zhglView.itemList.Single(i => i.gameObject.activeSelf);
        m_Service.Add("component", new { name = "Kitchen", cid = 84, user_id = (long)Field<BelraDor.CreateChildrenData>(row, "currData").id, mode = 1, thumbnail = "panel.png", storage_path = "panel.zip" });
        row.btnExamine.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        var schemes = UnityEngine.Object.FindObjectOfType<ChildAccountProjectView>();
        Assert.Equal(new[] { "Kitchen" }, schemes.uiMultiScroller._itemList.Where(i => i.gameObject.activeSelf).Select(i => i.GetComponent<CatalogComItem>().currBC.name));
        schemes.btnClose.onClick.Invoke();

        double diamonds = ConfigDataManger.Instance.userInfoStatus.status.diamond_coin;
        row.btnGivingThem.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        var give = UnityEngine.Object.FindObjectOfType<GivingDiamondView>();
        give.inputGivingAmount.text = "30";
        give.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Equal(diamonds - 30, ConfigDataManger.Instance.userInfoStatus.status.diamond_coin);
        settings.btnClose.onClick.Invoke();
        settings = Open<AboutAppView>(h => h.btnSZ);
        MainStage.Click(settings.togZHGL);
        PlayerLoop.RunFrames(30);
        row = settings.zhglView.itemList.Single(i => i.gameObject.activeSelf);
        Assert.Equal("30", row.diamond.text);

        row.btnDelete.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.DoesNotContain(settings.zhglView.itemList, i => i.gameObject.activeSelf);
        Assert.Equal("已使用0/1", settings.zhglView.text_Used.text);
        settings.btnClose.onClick.Invoke();
    }

    // A child's wardrobe clicked among the child's schemes, that its row's examine button lists: the
    // user fetches it from the service and it opens in the design view at its size. The child is then
    // deleted, as the user may make only one.
    [Fact]
    public void AChildsSchemeOpensForTheUser()
    {
        var settings = Open<AboutAppView>(h => h.btnSZ);
        MainStage.Click(settings.togZHGL);
        PlayerLoop.RunFrames(30);
        if (!settings.zhglView.itemList.Any(i => i.gameObject.activeSelf))
        {
            NewChild(settings.zhglView, "13700000003").btnConfirm.onClick.Invoke();
            PlayerLoop.RunFrames(30);
        }
        ChildrenAccountItem row = settings.zhglView.itemList.Single(i => i.gameObject.activeSelf);
        var wardrobe = new ModelClass.FCL { version = 2, frames = new ModelClass.ComponentModel() };
        wardrobe.frames.SetSize(new Vector3(900, 2000, 500));
        m_Service.PutFile("child.json", System.Text.Encoding.UTF8.GetBytes(ZalreRen.JsonHelper.ConvertJson(wardrobe)));
        long id = m_Service.Add("component", new { name = "Wardrobe", cid = 84, user_id = (long)Field<BelraDor.CreateChildrenData>(row, "currData").id, mode = 1,
            width = 900, height = 2000, depth = 500, thumbnail = "panel.png", storage_path = DesignService.Server.FileHost + "child.json" });
        row.btnExamine.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        CatalogComItem card = UnityEngine.Object.FindObjectOfType<ChildAccountProjectView>().uiMultiScroller._itemList
            .Select(i => i.GetComponent<CatalogComItem>()).Single(c => c.gameObject.activeSelf && c.currBC.name == "Wardrobe");
        card.longPress.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("FCLDesignView") && !UIMgr.Instance.IsOpen("LoadingView"));
        Assert.Equal((id, new Vector3(900, 2000, 500)), (FCLDesignCrl.Instance.fclConfig.id, FCLDesignCrl.Instance.rootMgc.GetSize));

        UIMgr.Instance.GetUI("FCLDesignView").GetComponent<FCLDesignView>().CloseButton.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        (UIMgr.Instance.IsOpen("SaveAffirmFrameView") ? SaveAffirmFrameView.Instance.btnCancel : AffirmFrameView.Instance.btnConfirm).onClick.Invoke();
        PlayerLoop.RunFrames(5);
        UnityEngine.Object.FindObjectOfType<ChildAccountProjectView>(true).btnClose.onClick.Invoke();
        row.btnDelete.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        settings.btnClose.onClick.Invoke();
    }

    // The profile's gold coins: 50 diamonds chosen show in the dropdown and their 1000 gold coins at
    // the app config's rate, and are changed; the profile opened again shows both balances that the
    // service keeps.
    [Fact]
    public void FiftyDiamondsAreChangedToGold()
    {
        var profile = Open<CompanyProfileView>(h => h.btnHead);
        int diamonds = int.Parse(profile.textDiamondCoin.text), gold = int.Parse(profile.textGoldCoin.text);
        profile.btnGoldCoin.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        var conversion = UnityEngine.Object.FindObjectOfType<ConversionView>();
        conversion.dropDown.value = 1;
        Assert.Equal(("50", "1000"), (conversion.dropDown.captionText.text, conversion.textGold.text));
        conversion.btnConversion.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.False(UIMgr.Instance.IsOpen("ConversionView"));
        profile.btnClose.onClick.Invoke();
        profile = Open<CompanyProfileView>(h => h.btnHead);
        Assert.Equal(((diamonds - 50).ToString(), (gold + 1000).ToString()), (profile.textDiamondCoin.text, profile.textGoldCoin.text));
        profile.btnClose.onClick.Invoke();
    }

    // The enterprise user turns its cloud material off in the account management's permissions and
    // saves; the permissions opened again read it off.
    [Fact]
    public void TheCloudMaterialPermissionSavedOffReadsBackOff()
    {
        var settings = Open<AboutAppView>(h => h.btnSZ);
        MainStage.Click(settings.togZHGL);
        PlayerLoop.RunFrames(30);
        settings.zhglView.btnPermission.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        var permissions = UnityEngine.Object.FindObjectOfType<EnterprisePermissionView>();
        MainStage.Click(permissions.togYunSuCai_off);
        permissions.btnSave.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.False(UIMgr.Instance.IsOpen("EnterprisePermissionView"));

        settings.zhglView.btnPermission.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        permissions = UnityEngine.Object.FindObjectOfType<EnterprisePermissionView>();
        Assert.Equal((false, true), (permissions.togYunSuCai.isOn, permissions.togYunSuCai_off.isOn));
        permissions.btnClose.onClick.Invoke();
        settings.btnClose.onClick.Invoke();
    }

    // The child account form filled as the user does: the account, the code the service sent to it,
    // a password, and the city chosen in the address picker.
    CreateChildrenAccountView NewChild(ZHGLView accounts, string phone)
    {
        accounts.btnCreateNewAccount.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        var form = UnityEngine.Object.FindObjectOfType<CreateChildrenAccountView>();
        form.inputAccount.text = phone;
        form.btnVerifyBtn.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        form.verifyCodeInput.text = m_Service.CodeSentTo(phone);
        form.passWordInput.text = "child1";
        form.btnChooseCity.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        UnityEngine.Object.FindObjectOfType<AddrFrameView>().getAddrBtn.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        Assert.True(form.btnConfirm.interactable);
        return form;
    }
}

// A child account signed in on a fresh start (the program's first sign-in, as its own play session)
// has the rights that its enterprise saved: the enterprise's messages off and its wood door editor
// off, the home page hides the message centre and disables the wood door's buttons.
public class ChildAccountTests
{
    [Fact]
    public void AChildSignedInHasItsEnterprisesPermissions()
    {
        MainStage.Start(s =>
        {
            long enterprise = s.AddUser("13900000000", "secret1");
            s.SetInfo("13900000000", new { enterprise = true, max_children = 1 });
            s.SetInfo("13800000000", new { is_child = true, parent_id = enterprise });
            var rights = new BelraDor.EnterpriseConfig();
            rights.Permission.XiaoXi = false;
            rights.Permission.Editor.WoodDoor = false;
            s.SetRights("13900000000", new BelraDor.JsonStrData(rights));
        });
        HomePageView home = UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>();
        Assert.Equal(ConfigDataManger.UserType.子账号, ConfigDataManger.Instance.GetUserType());
        Assert.Equal((false, false, false), (home.btnMessage.gameObject.activeSelf, home.woodDoorButton._btnBig.interactable, home.woodDoorButton._btnLittle.interactable));
    }
}
