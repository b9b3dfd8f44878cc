using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The home page's account buttons, clicked from the Main stage that the program reaches with a
// paid user of the design service's stand-in (run once for the class, as one play session).
public class HomeAccountTests : IClassFixture<HomeAccountTests.Main>
{
    public class Main : IDisposable
    {
        public readonly DesignService.Server Service = MainStage.Start(s =>
            s.Add("notice", new { title = "Price list", content = "New prices from May", is_manual = true, add_time = 1700000000, open_time = 0 }));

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

        item.togSelect.isOn = true;
        PlayerLoop.RunFrames(30);
        Assert.True(view.infoShow.gameObject.activeInHierarchy);
        Assert.Equal("New prices from May", view.infoShow.textContent.text);
        Assert.False(item.rectHint.gameObject.activeSelf);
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
}
