using System.Linq;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The settings, opened from the home page: the about panel's buttons open the default colours, kept
// in the user's config on the service, and the quality, kept in the player's prefs.
public class SettingsTests
{
    // The stone finish's thumbnail as an image the rows can show.
    static void Fill(DesignService.Server service)
    {
        service.PutFile("stone.png", new Texture2D(16, 16).EncodeToPNG());
    }

    static T OpenSetting<T>(System.Func<AboutAppFun, Button> button) where T : Component
    {
        MainStage.Start(Fill);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnSZ.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AboutAppView settings = Object.FindObjectOfType<AboutAppView>();
        settings.togAboutApp.isOn = true;
        PlayerLoop.RunFrames(2);
        button(settings.aboutAppFun).onClick.Invoke();
        PlayerLoop.RunFrames(2);
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void DefaultColoursAreSavedInTheUsersConfig()
    {
        DefaultColorsView colours = OpenSetting<DefaultColorsView>(fun => fun.btnDefaultColorSet);
        BasicComponent stone = ConfigDataManger.Instance.GetLocalComponentForCID(112).Single();
        // Each row's header takes the stone finish for all its parts, as a pick in the catalogue does.
        DefaultColorsItem[] rows = colours.GetComponentsInChildren<DefaultColorsItem>();
        Assert.Contains(rows, r => r.name == "石材");
        foreach (DefaultColorsItem row in rows) row.defaultColorsItem1.CallBack(row.name, stone);
        colours.btnSave.onClick.Invoke();
        PlayerLoop.RunFrames(30);

        Assert.False(UIMgr.Instance.IsOpen("DefaultColorsView"));
        Assert.Equal(stone.id, MaterialManager.Instance.GetDicMaterialToTexture("木纹_亚光").textureId);
        // The next start reads it back from the service as the loading does.
        RetDefaultConfig kept = null;
        APIRequest.Instance.APIRequestForJson<System.DBNull, RetDefaultConfig>("http://v2.api.example/User/getConfig", null, (isOK, data) => kept = data);
        PlayerLoop.RunFrames(30);
        Assert.Equal(new[] { stone.id }, kept.config.defaultTexture.textureIDs);
        Assert.Contains(kept.config.defaultTexture.defaultColors, c => c.MaterialName == "石材_亚光" && c.textureId == stone.id);
    }

    [Fact]
    public void QualityIsAppliedAndKeptInThePlayersPrefs()
    {
        QualitySetView quality = OpenSetting<QualitySetView>(fun => fun.btnQualitySet);
        Assert.True(quality.togLevel2.isOn);
        quality.togLevel3.isOn = true;
        PlayerLoop.RunFrames(2);

        Assert.Equal(AppQuality.高, QualityManage.Instance.currentQuality);
        Assert.Equal((int)AppQuality.高, PlayerPrefs.GetInt(QualityManage.PlayerPrefsQualityKeyValue));
    }
}
