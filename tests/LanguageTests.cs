using System;
using System.IO;
using UnityEngine;
using Xunit;

// The language table (Resources/SystemConfig/Language) that the program's hints read, in its
// default language: from the program's start, the login view's checks each show their text, and
// the cupboard import's empty sizes the range that its text is formatted with.
public class LanguageTests
{
    [Fact]
    public void TheLoginMistakesAndTheCupboardImportsEmptySizesShowTheirTexts()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYER_DIR", Path.Combine(Path.GetTempPath(), "language-test-" + Guid.NewGuid().ToString("N")));
        var service = MainStage.PaidUserService();
        service.Start();
        try
        {
            Host.LoadFirstScene();
            // At Login, the first start's agreement read and accepted.
            Host.Run(300, null, () => UIMgr.Instance.IsOpen("YHXYAndYSZCView"));
            PlayerLoop.RunFrames(2);
            MainStage.TurnOn(YHXYAndYSZCView.Instance.togIsOK);
            YHXYAndYSZCView.Instance.btnConfirm.onClick.Invoke();
            Host.Run(100, null, () => LoginView.Instance != null && LoginView.Instance.loginViewCtl.gameObject.activeInHierarchy);

            Assert.Equal("请输入账号", Mistake("", "secret1", true));
            Assert.Equal("密码须为6到22位字母、数字或@", Mistake("13800000000", "12345", true));
            Assert.Equal("请阅读并同意用户协议", Mistake("13800000000", "secret1", false));

            Host.Run(1000, new[] { "13800000000", "secret1" }, () => UIMgr.Instance.IsOpen("HomePageView"));
            PlayerLoop.RunFrames(1);
            PictureRecognitionTests.Pick(scan => scan.togShiBieGuiTi, new Texture2D(600, 800));
            UIMgr.Instance.GetUI("ImportFCLPicView").GetComponent<ImportFCLPicView>().btnConfirm.onClick.Invoke();
            Assert.Equal("尺寸须在10到10000之间", HintInfoView.Instance.textHint.text);
        }
        finally
        {
            service.Stop();
        }
    }

    // The login view's Login clicked with the given name, password and agreement: the text of the
    // hint it opens, which the user then closes.
    static string Mistake(string name, string password, bool agreed)
    {
        LoginViewCtl login = LoginView.Instance.loginViewCtl;
        login.inputUserName.text = name;
        login.inputPassword.text = password;
        if (login.togAgree.isOn != agreed) MainStage.Click(login.togAgree);
        login.btnLogin.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        Assert.True(UIMgr.Instance.IsOpen("HintFrameView"));
        string text = HintFrameView.Instance.textHint.text;
        HintFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        return text;
    }
}
