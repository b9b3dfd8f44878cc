using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The settings, opened from the home page: the about panel's buttons open the default colours, kept
// in the user's config on the service, the quality, kept in the player's prefs, and the theme; the
// brand intro tab keeps the shop's photos and description on the service; the cabinet design's
// tools open the view angle.
public class SettingsTests
{
    // The stone finish's thumbnail as an image the rows can show, a wardrobe scheme to design, and
    // the textures' root (60) with a class holding an oak texture, which the colour picker lists and
    // the wood finish takes; and the other roots that the catalogues' permissions list.
    static void Fill(DesignService.Server service)
    {
        service.PutFile("stone.png", new Texture2D(16, 16).EncodeToPNG());
        FclDesignTests.Fill(service);
        service.Add("category", new { id = 60, name = "Textures", children = new[] { new { id = 61, name = "Woods", pid = 60 } } });
        foreach (var (id, name) in new[] { (1, "Models"), (703, "Tiles"), (209, "Colour packages"), (484, "Style packages") }) service.Add("category", new { id, name });
        long oak = service.Add("component", new { name = "Oak", cid = 61, update_time = 1, thumbnail = "stone.png", storage_path = "stone.png" });
        service.Add("component", new { name = "木纹_亚光", cid = 112, remark = oak.ToString(), thumbnail = "stone.png", storage_path = "stone.zip" });
    }

    static T OpenSetting<T>(System.Func<AboutAppFun, Button> button) where T : Component
    {
        MainStage.Start(Fill);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnSZ.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AboutAppView settings = Object.FindObjectOfType<AboutAppView>();
        // The about tab, clicked unless a test before left it shown.
        MainStage.TurnOn(settings.togAboutApp);
        button(settings.aboutAppFun).onClick.Invoke();
        PlayerLoop.RunFrames(2);
        return Object.FindObjectOfType<T>();
    }

    // Right after sign-in (no test of this class before it sets the finishes up), the rows show the
    // finishes of the service's material catalogue: the wood's oak. The stone row's header then takes
    // the oak texture for all its parts, picked in the textures that its change button lists: the
    // oak card clicked, then confirmed; saved, the finishes are kept.
    [Fact]
    public void DefaultColoursAreSavedInTheUsersConfig()
    {
        DefaultColorsView colours = OpenSetting<DefaultColorsView>(fun => fun.btnDefaultColorSet);
        BasicComponent oak = ConfigDataManger.Instance.GetLocalComponentForCID(61).Single();
        DefaultColorsItem[] rows = colours.GetComponentsInChildren<DefaultColorsItem>();
        Assert.Equal("Oak", rows.Single(r => r.name == "木纹").defaultColorsItem1.textureName.text);
        DefaultColorsItem row = rows.Single(r => r.name == "石材");
        row.defaultColorsItem1.btnChange.onClick.Invoke();
        ComSelectView picker = Object.FindObjectOfType<ComSelectView>();
        CatalogComItem card = picker.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>()).Single();
        Assert.Equal("Oak", card.currBC.name);
        MainStage.Click(card.GetComponent<Toggle>());
        picker.btnConfirm.onClick.Invoke();
        Assert.Equal("Oak", row.defaultColorsItem1.textureName.text);
        colours.btnSave.onClick.Invoke();
        PlayerLoop.RunFrames(30);

        Assert.False(UIMgr.Instance.IsOpen("DefaultColorsView"));
        Assert.Equal(oak.id, MaterialManager.Instance.GetDicMaterialToTexture("石材_亚光").textureId);
        // The next start reads it back from the service as the loading does.
        RetDefaultConfig kept = null;
        APIRequest.Instance.APIRequestForJson<System.DBNull, RetDefaultConfig>("http://v2.api.example/User/getConfig", null, (isOK, data) => kept = data);
        PlayerLoop.RunFrames(30);
        Assert.Equal(new[] { oak.id }, kept.config.defaultTexture.textureIDs);
        Assert.Contains(kept.config.defaultTexture.defaultColors, c => c.MaterialName == "石材_亚光" && c.textureId == oak.id);
    }

    // The three levels are one group: the level clicked is applied, kept in the player's prefs and
    // shown alone, and clicked again it stays chosen.
    [Fact]
    public void QualityIsAppliedAndKeptInThePlayersPrefs()
    {
        QualitySetView quality = OpenSetting<QualitySetView>(fun => fun.btnQualitySet);
        Assert.True(quality.togLevel2.isOn);
        MainStage.Click(quality.togLevel3);
        Assert.Equal((AppQuality.高, (int)AppQuality.高, false), (QualityManage.Instance.currentQuality, PlayerPrefs.GetInt(QualityManage.PlayerPrefsQualityKeyValue), quality.togLevel2.isOn));

        MainStage.Click(quality.togLevel2);
        MainStage.Click(quality.togLevel2);
        Assert.Equal((AppQuality.中, true, false), (QualityManage.Instance.currentQuality, quality.togLevel2.isOn, quality.togLevel3.isOn));
    }

    // The save settings' two thumbnail angles are one choice: the angle clicked is kept in the
    // player's prefs and ticked alone.
    [Fact]
    public void TheThumbnailAngleClickedIsKeptAndTickedAlone()
    {
        ThumbnailAngleSetView angle = OpenSetting<ThumbnailAngleSetView>(fun => fun.btnSaveSet);
        MainStage.Click(angle.togLevel2);
        Assert.Equal((ThumbnailAngle.自选角度, (int)ThumbnailAngle.自选角度, false), (QualityManage.Instance.currentThumbnailAngle, PlayerPrefs.GetInt(QualityManage.PlayerPrefsThumbnailAngleValue), angle.togLevel1.isOn));
        MainStage.Click(angle.togLevel1);
        Assert.Equal((ThumbnailAngle.默认角度, false), (QualityManage.Instance.currentThumbnailAngle, angle.togLevel2.isOn));
        angle.btnClose.onClick.Invoke();
    }

    // The theme view shows the skin of the skin file with its colours; clicked, it stays chosen and
    // is the skin applied, the design's background taking its colour.
    [Fact]
    public void TheThemeViewShowsAndAppliesItsSkin()
    {
        ThemeSetView theme = OpenSetting<ThemeSetView>(fun => fun.btnThemeSet);
        SkinStyle skin = SkinManage.Instance.dicSkinStyle.Values.Single();
        Color background = SkinManage.Instance.StringToColor(skin.Colors[2].color);
        Toggle tile = theme.rectTemp.parent.GetComponentsInChildren<Toggle>().Single();
        Assert.Equal((skin.Name, background), (tile.transform.Find("down/Name").GetComponent<Text>().text, tile.transform.Find("di").GetComponent<Image>().color));
        MainStage.Click(tile);

        Assert.True(tile.isOn);
        Assert.Equal((skin.ID, background), (SkinManage.Instance.currentSkinValue, ModelViewer.ActivateModelViewer.imageBJ.color));
    }

    // The catalogues' permissions: a class of the textures renamed, and the view closed unsaved, the
    // class keeps its name.
    [Fact]
    public void AClassRenamedInThePermissionsAndNotSavedKeepsItsName()
    {
        CataloguePermissionView view = OpenSetting<CataloguePermissionView>(fun => fun.btnSetCategory);
        PermissionCatalogItem Item(string name) => view.GetComponentsInChildren<PermissionCatalogItem>().Single(i => i.textName.text == name);
        MainStage.Click(Item("Textures").togThis);
        Item("Woods").btnRename.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AmangInfoView rename = Object.FindObjectOfType<AmangInfoView>();
        rename.inputInfo.text = "Oaks";
        rename.btnConfirm.onClick.Invoke();
        Assert.NotNull(Item("Oaks"));
        view.btnClose.onClick.Invoke();
        Assert.Equal("Woods", ConfigDataManger.Instance.GetCatalogueForID(61).GetName());
    }

    // The brand intro tab: two shop photos picked from the import folder are added, the intro typed
    // is sent, and the first photo deleted leaves the second shown with its close button.
    [Fact]
    public void ShopPhotosAreAddedAndDeletedAndTheIntroKept()
    {
        List<string> errors = MainStage.Logged(LogType.Exception);
        MainStage.Start(Fill);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnSZ.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AboutAppView settings = Object.FindObjectOfType<AboutAppView>();
        MainStage.Click(settings.togPPJS);
        PPJSView intro = settings.ppjsView;
        UserInfo info() => ConfigDataManger.Instance.userInfoStatus.info;
        // Each change is done when the tab is refreshed from the user's info that the service answers.
        void Done(System.Func<bool> kept)
        {
            FclDesignTests.Until(() => errors.Count > 0 || !UIMgr.Instance.IsOpen("LoadingView") && kept());
            Assert.Empty(errors);
        }
        Button[] slots() => intro.btnAddPicture.transform.parent.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<Button>()).Select(t => t.GetComponent<Button>()).ToArray();
        Done(() => true);
        Directory.CreateDirectory(SDKCall.ImportPath);
        for (int added = 1; added <= 2; added++)
        {
            foreach (string file in Directory.GetFiles(SDKCall.ImportPath)) File.Delete(file);
            File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "shop" + added + ".png"), new Texture2D(8, 8).EncodeToPNG());
            MainStage.Click(slots().Single(s => s.GetComponentInChildren<ImageLoadVisible>() == null));
            Done(() => true);
            Assert.Equal(added, info().store_pic.Count);
        }
        intro.inputIntro.text = "Solid oak, made to measure";
        intro.inputIntro.onEndEdit.Invoke(intro.inputIntro.text);
        Done(() => info().remark == "Solid oak, made to measure");
        URL first = info().store_pic[0], second = info().store_pic[1];
        MainStage.Click(slots().Single(s => s.GetComponentInChildren<ImageLoadVisible>()?.networkPath == first.url).transform.Find("Image/close"));
        Done(() => info().store_pic.Count == 1);

        Assert.Equal((second.id, second.url, "Solid oak, made to measure"), (info().store_pic[0].id, info().store_pic[0].url, info().remark));
        Button shown = slots().Single(s => s.GetComponentInChildren<ImageLoadVisible>() != null);
        Assert.Equal((second.url, true), (shown.GetComponentInChildren<ImageLoadVisible>().networkPath, shown.transform.Find("Image/close").gameObject.activeSelf));
        settings.btnClose.onClick.Invoke();
    }

    // In the cabinet design's tools the view angle is 60 or 30 degrees, each one click, and the
    // model camera takes it.
    [Fact]
    public void TheViewAngleTakesEachLevelWithOneClick()
    {
        MainStage.Start(Fill);
        Time.captureDeltaTime = 0.1f;
        try
        {
            FclDesignTests.Choose().btnFull.onClick.Invoke();
            FclDesignTests.Until(() => FCLDesignCrl.Instance?.fclConfig != null);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
        FCLDesignCrl.Instance.btnQuality.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        Object.FindObjectOfType<SetToolView>().btnViewSet.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        ViewSetView view = Object.FindObjectOfType<ViewSetView>();
        Camera camera = ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera;

        MainStage.Click(view.togLevel2);
        Assert.Equal((60, 60f, false), (QualityManage.Instance.currentViewFOV, camera.fieldOfView, view.togLevel1.isOn));
        MainStage.Click(view.togLevel1);
        Assert.Equal((30, 30f, false), (QualityManage.Instance.currentViewFOV, camera.fieldOfView, view.togLevel2.isOn));
    }
}
