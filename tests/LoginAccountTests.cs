using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Vuplex.WebView;
using Xunit;

// The accounts at the login view: the program is run to Main as one play session (MainStage) and
// logged out from the settings' about panel; each test starts at Login and ends there. The design
// service's stand-in makes the verification codes, and a test reads them as the user reads the
// message.
public class LoginAccountTests : IClassFixture<LoginAccountTests.AtLogin>
{
    public class AtLogin : IDisposable
    {
        // Users that reset a password (unpaid), close their account (paid) and sign in on iOS
        // (unpaid), with the store plan that the service offers.
        public readonly DesignService.Server Service = MainStage.Start(s =>
        {
            s.AddUser("13800000001", "secret1");
            s.AddUser("13800000002", "secret1");
            s.SetPaid("13800000002", DateTime.Now.AddDays(30));
            s.AddUser("13800000003", "secret1");
            s.Add("apple_recharge", new { identity = "com.MiriVan.DnGI.Activate1", provisional = true });
            // The login view's cases: a share of a wardrobe, named by the app config.
            var wardrobe = new ModelClass.FCL { version = 2, frames = new ModelClass.ComponentModel() };
            wardrobe.frames.SetSize(new Vector3(1200, 2400, 600));
            s.PutFile("case.json", System.Text.Encoding.UTF8.GetBytes(ZalreRen.JsonHelper.ConvertJson(wardrobe)));
            s.PutFile("case.png", new Texture2D(16, 16).EncodeToPNG());
            s.Add("component", new { id = 620, packet_id = 620, mode = 1, name = "Oslo wardrobe", storage_path = "case.json", thumbnail = "case.png" });
            long share = s.Add("share", new { hash = "c0ffee12", property = new[] { new { id = 620, text = "Oslo wardrobe", image = "case.png" } } });
            s.AppConfig["case_swiper_url"] = "https://share.example/s?id=" + share + "&hash=c0ffee12";
            // A reseller's enterprise account (paid) with two shops, and the made-to-measure scheme
            // that its shop's page binds a photo to.
            s.AddUser("13800000004", "secret1");
            s.SetPaid("13800000004", DateTime.Now.AddDays(30));
            s.SetInfo("13800000004", new { enterprise = true });
            s.SetSellevel("13800000004", new { sellevel_token = "t4", shop_url = Shop + "1", shop_list = new[] {
                new { shopId = 1, shopCode = "N1", shopName = "North", shop_url = Shop + "1" }, new { shopId = 2, shopCode = "S2", shopName = "South", shop_url = Shop + "2" } } });
            FclDesignTests.Fill(s);
        });

        public AtLogin() { LogOut(); }

        public void Dispose() => Service.Stop();
    }

    const string Shop = "https://shop.homeplanner.example/";

    readonly DesignService.Server m_Service;

    public LoginAccountTests(AtLogin login) { m_Service = login.Service; }

    static LoginViewCtl Login => LoginView.Instance.loginViewCtl;

    internal static void SignIn(string name, string password)
    {
        Assert.Equal(EStage.Login, StageMgr.Instance.currentStage);
        Host.TypeLogin(Login, name, password);
        Host.Run(1000, null, () => UIMgr.Instance.IsOpen("HomePageView") || UIMgr.Instance.IsOpen("HintFrameView") || UIMgr.Instance.IsOpen("ExternalPayView") || UIMgr.Instance.IsOpen("PurchasingView"));
        PlayerLoop.RunFrames(1);
    }

    // The text of the hint the program shows, which the user then closes.
    static string Hint()
    {
        Assert.True(UIMgr.Instance.IsOpen("HintFrameView"));
        string text = HintFrameView.Instance.textHint.text;
        HintFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        return text;
    }

    // The settings' about panel, from the home page.
    static AboutAppFun About()
    {
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnSZ.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AboutAppView settings = UnityEngine.Object.FindObjectOfType<AboutAppView>();
        MainStage.Click(settings.togAboutApp);
        PlayerLoop.RunFrames(2);
        return settings.aboutAppFun;
    }

    static void Confirm()
    {
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        Host.Run(100, null, () => LoginView.Instance != null && Login.gameObject.activeInHierarchy);
        PlayerLoop.RunFrames(2);
    }

    internal static void LogOut()
    {
        About().btnQuit.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        Confirm();
        Assert.Equal(EStage.Login, StageMgr.Instance.currentStage);
    }

    // The new user asks for a code and registers from the login view's register button: a wrong code
    // is refused, the right one makes the account, which signs in and, unpaid, is sent to the pay page.
    [Fact]
    public void ANewAccountRegisteredFromTheLoginViewSignsIn()
    {
        Login.btnRegister.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        RegisterViewCtl register = LoginView.Instance.registerViewCtl;
        register.inputAccount.text = "13900000002";
        register.btnGetVerification.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        register.inputVerification.text = "000000";
        register.inputPassword.text = register.InputAffirmPassword.text = "newpw22";
        MainStage.TurnOn(register.togAgree);
        register.btnRegister.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Equal("wrong verification code", Hint());

        register.inputVerification.text = m_Service.CodeSentTo("13900000002");
        register.btnRegister.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Confirm();
        SignIn("13900000002", "newpw22");

        Assert.Equal("13900000002", ConfigDataManger.Instance.userInfoStatus.info.phone);
        Assert.True(UIMgr.Instance.IsOpen("ExternalPayView"));
        Assert.Equal(EStage.Login, StageMgr.Instance.currentStage);
        UnityEngine.Object.FindObjectOfType<ExternalPayView>().btnClose.onClick.Invoke();
    }

    // The forgotten password is reset with the code sent to the phone: the new one signs in, the
    // old one is refused.
    [Fact]
    public void AResetPasswordSignsInAndTheOldOneIsRefused()
    {
        Login.btnRetrieve.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        RetrieveViewCtl retrieve = LoginView.Instance.retrieveViewCtl;
        retrieve.inputAccount.text = "13800000001";
        retrieve.btnGetVerification.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        retrieve.inputVerification.text = m_Service.CodeSentTo("13800000001");
        retrieve.inputPassword.text = retrieve.InputAffirmPassword.text = "secret9";
        retrieve.btnAffirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Confirm();

        SignIn("13800000001", "secret1");
        Assert.Equal("wrong account or password", Hint());
        SignIn("13800000001", "secret9");
        Assert.Equal("13800000001", ConfigDataManger.Instance.userInfoStatus.info.phone);
        Assert.True(UIMgr.Instance.IsOpen("ExternalPayView"));
        UnityEngine.Object.FindObjectOfType<ExternalPayView>().btnClose.onClick.Invoke();
    }

    // The user closes the account from the settings' about panel: a wrong password is refused, the
    // right one closes it and logs out, and the account can't sign in any more.
    [Fact]
    public void AClosedAccountCantSignIn()
    {
        SignIn("13800000002", "secret1");
        Assert.True(UIMgr.Instance.IsOpen("HomePageView"));
        About().btnLogoutAccount.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        LogoutAccountView close = UnityEngine.Object.FindObjectOfType<LogoutAccountView>();
        close.inputNew.text = "secret2";
        close.btnAffirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Equal("wrong password", Hint());
        Assert.Equal(EStage.Main, StageMgr.Instance.currentStage);

        close.inputNew.text = "secret1";
        close.btnAffirm.onClick.Invoke();
        Host.Run(100, null, () => LoginView.Instance != null && Login.gameObject.activeInHierarchy);
        Assert.Equal(EStage.Login, StageMgr.Instance.currentStage);
        SignIn("13800000002", "secret1");
        Assert.Equal("wrong account or password", Hint());
    }

    // After the log out that started the class, the user signs in again and reaches Main through a
    // second Loading; a log out returns to Login.
    [Fact]
    public void SigningInAgainAfterALogOutReachesMain()
    {
        SignIn("13800000000", "secret1");
        Assert.Equal(EStage.Main, StageMgr.Instance.currentStage);
        Assert.True(UIMgr.Instance.IsOpen("HomePageView"));
        LogOut();
    }

    // The login view's get-code button sends a code to the phone typed: signing in with another code
    // is refused, with the one sent it reaches Main.
    [Fact]
    public void TheLoginViewsCodeSentToThePhoneSignsIn()
    {
        Login.inputUserName.text = "13800000000";
        Login.btnGetVerification.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.False(Login.btnGetVerification.gameObject.activeSelf);
        Login.inputVerification.text = "000000";
        SignIn("13800000000", "secret1");
        Assert.Equal("wrong verification code", Hint());
        Login.inputVerification.text = m_Service.CodeSentTo("13800000000");
        SignIn("13800000000", "secret1");
        Assert.Equal(EStage.Main, StageMgr.Instance.currentStage);
        LogOut();
        Login.inputVerification.text = "";
    }

    // The login view's cases list the schemes of the share that the app config names; one opened
    // shows its wardrobe, before any sign-in. Opened again, its model view gets the user's quality
    // (medium: the model camera's post effects with FXAA) and logs no error.
    [Fact]
    public void ACaseOfTheLoginViewOpensItsScheme()
    {
        var errors = MainStage.Logged(LogType.Error);
        LoginView.Instance.btnCaseShow.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        ShareDataItem item = UnityEngine.Object.FindObjectOfType<CaseShowView>().uiScroller._itemList.Single().GetComponent<ShareDataItem>();
        Assert.Equal("Oslo wardrobe", item.text_ProjectName.text);
        FclDesignTests.Until(() => item.btn_DownLoad.gameObject.activeInHierarchy);
        item.btn_DownLoad.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("FCLShowView") && !UIMgr.Instance.IsOpen("LoadingView"));
        FCLShowView shown = UnityEngine.Object.FindObjectOfType<FCLShowView>();
        Assert.Equal((new Vector3(1200, 2400, 600), EStage.Login), (shown.rootMgc.GetSize, StageMgr.Instance.currentStage));

        shown.CloseButton.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        item.btn_DownLoad.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("FCLShowView") && !UIMgr.Instance.IsOpen("LoadingView"));
        var post = ModelViewer.ActivateModelViewer.ModelCamera.GetComponent<PostProcessLayer>();
        Assert.Equal((true, PostProcessLayer.Antialiasing.FastApproximateAntialiasing), (post.enabled, post.antialiasingMode));
        Assert.Empty(errors);

        UnityEngine.Object.FindObjectOfType<FCLShowView>().CloseButton.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        UnityEngine.Object.FindObjectOfType<CaseShowView>().btnClose.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        Assert.True(Login.gameObject.activeInHierarchy);
    }

    // A reseller's account, offered its shops with none picked and Confirm disabled, chooses the
    // second of them at sign-in and reaches Main with that shop's page open, which the home page's
    // shop button opens again. The page's message to bind a photo has the user pick a scheme for it;
    // its message for the photo's scheme opens that scheme.
    [Fact]
    public void AResellerChoosesAShopAtSignInAndItsPageBindsAPhotoToASchemeThatItOpens()
    {
        Host.TypeLogin(Login, "13800000004", "secret1");
        Host.Run(1000, null, () => UIMgr.Instance.IsOpen("SellevelLoginView"));
        var errors = MainStage.Logged(LogType.Exception);
        SellevelLoginView shops = UnityEngine.Object.FindObjectOfType<SellevelLoginView>();
        Assert.Equal(new[] { "North", "South" }, shops.shopItems.Select(i => i.textName.text));
        PlayerLoop.RunFrames(2);
        Assert.Equal((false, false), (shops.shopItems.Any(i => i.togSelect.isOn), shops.btnConfirm.interactable));
        MainStage.Click(shops.shopItems[1].togSelect);
        shops.btnConfirm.onClick.Invoke();
        Host.Run(1000, null, () => UIMgr.Instance.IsOpen("HomePageView"));
        PlayerLoop.RunFrames(5);
        Assert.Equal(Shop + "2", UnityEngine.Object.FindObjectOfType<CanvasWebViewPrefab>().InitialUrl);

        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnShangCheng.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        CanvasWebViewPrefab shop = UnityEngine.Object.FindObjectOfType<CanvasWebViewPrefab>();
        Assert.Equal(Shop + "2", shop.InitialUrl);
        var page = (StandInWebView)shop.WebView;
        page.Emit("{\"code\":2,\"result\":{\"id\":7}}");
        PlayerLoop.RunFrames(2);
        ComSelectView select = UnityEngine.Object.FindObjectOfType<ComSelectView>();
        MainStage.Click(select.uiMultiScroller._itemList.Single(i => i.GetComponent<CatalogComItem>().textName.text == "Wardrobe").GetComponent<Toggle>());
        select.btnConfirm.onClick.Invoke();
        Host.Run(100, null, () => UIMgr.Instance.IsOpen("HintFrameView"));
        PlayerLoop.RunFrames(1);
        Hint();
        Assert.True(shop.gameObject.activeSelf);

        page.Emit("{\"code\":3,\"result\":{\"id\":7}}");
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("FCLDesignView"));
        Assert.Equal(500, FCLDesignCrl.Instance.fclConfig.id);
        UIMgr.Instance.GetUI("FCLDesignView").GetComponent<FCLDesignView>().CloseButton.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        (UIMgr.Instance.IsOpen("SaveAffirmFrameView") ? SaveAffirmFrameView.Instance.btnCancel : AffirmFrameView.Instance.btnConfirm).onClick.Invoke();
        PlayerLoop.RunFrames(2);
        LogOut();
        Assert.Empty(errors);
    }

    // On iOS an unpaid user that signs in is offered the store plan that the service names: the
    // purchasing view opens on its activation plan.
    [Fact]
    public void AnUnpaidIOSUserIsOfferedTheServicesApplePlan()
    {
        ZalreRenPlatform platform = App.Instance.platform;
        App.Instance.platform = ZalreRenPlatform.IOS;
        try
        {
            SignIn("13800000003", "secret1");
            Assert.True(UIMgr.Instance.IsOpen("PurchasingView"));
            PurchasingView purchase = UnityEngine.Object.FindObjectOfType<PurchasingView>();
            Assert.True(purchase.objActivate.activeSelf);
            purchase.btnClose.onClick.Invoke();
        }
        finally
        {
            App.Instance.platform = platform;
        }
    }
}
