using System.Collections.Generic;
using System.IO;
using System.Linq;
using Config;
using ModelClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The user's assets and the cloud library, opened from the home page as the user clicks them: the
// assets' search, and a scheme shared from them and opened again from its QR code.
public class HomeLibraryTests
{
    // The roots that the scheme tabs list (whole cabinets 84, scenes 408, shapes 502, spliced
    // plates 700), the user's own wardrobe and a scene of the service's.
    static void Schemes(DesignService.Server service)
    {
        service.Add("category", new Catalogue(84, "整柜", 0, null, new List<Catalogue> { new Catalogue(86, "衣柜", 84) }));
        service.Add("category", new Catalogue(408, "场景", 0, null, new List<Catalogue> { new Catalogue(409, "客厅", 408) }));
        service.Add("category", new Catalogue(502, "造型"));
        service.Add("category", new Catalogue(700, "异形拼板"));
        service.PutFile("scene.json", new byte[] { (byte)'{', (byte)'}' });
        service.PutFile("scene.png", new Texture2D(16, 16).EncodeToPNG());
        var wardrobe = new FCL { version = 2, frames = new ComponentModel() };
        wardrobe.frames.SetSize(new Vector3(1200, 2400, 600));
        service.PutFile("wardrobe.json", System.Text.Encoding.UTF8.GetBytes(ZalreRen.JsonHelper.ConvertJson(wardrobe)));
        // The user_id is MainStage's user, the first the service was given; the wardrobe is uploaded
        // (mode 1) in its own packet, as the program saves a scheme.
        service.Add("component", new { id = 510, packet_id = 510, mode = 1, name = "My wardrobe", cid = 86, user_id = 1L, owner = true, update_time = 1, storage_path = "wardrobe.json", thumbnail = "scene.png" });
        service.Add("component", new { name = "Sample living room", cid = 409, update_time = 1, storage_path = "scene.json", thumbnail = "scene.png" });
        // The model tab's column cabinets and plates, and a model of the library's sofas, at 20 gold
        // coins, with the user's gold.
        service.Add("category", new Catalogue(85, "列柜"));
        service.Add("category", new Catalogue(658, "板件"));
        service.Add("category", new Catalogue(1, "Models", 0, null, new List<Catalogue> { new Catalogue(347, "Finished", 1, null, new List<Catalogue> { new Catalogue(349, "Sofas", 347) }) }));
        service.Add("component", new { id = 520, name = "Oak chair", cid = 349, gold_coin = 20, update_time = 1, storage_path = "scene.json", thumbnail = "scene.png" });
        service.SetStatus("13800000000", new { gold_coin = 30 });
        // The user's renders that the assets' album lists: a standard one and a panorama.
        service.Add("render", new { user_id = 1L, name = "Living room render", render_type = 0, status = 2 });
        service.Add("render", new { user_id = 1L, name = "Bedroom panorama", render_type = 1, status = 2 });
    }

    static T Click<T>(System.Func<HomePageView, Button> button) where T : Component
    {
        button(UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>()).onClick.Invoke();
        PlayerLoop.RunFrames(30);
        return Object.FindObjectOfType<T>();
    }

    // The catalogue tabs are one choice: the scenes' clicked, then the cabinets', the cabinets'
    // alone is on and lists the user's schemes again.
    [Fact]
    public void AssetsListTheUsersSchemes()
    {
        MainStage.Start(Schemes);
        CatalogShowSchemeCtl schemes = Click<MyAssetsView>(home => home.btnZiChan).catalogShowSchemeCtl;
        var shown = schemes.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>().currBC.name);
        Assert.Equal(new[] { "My wardrobe" }, shown);
        CatalogItem[] tabs = schemes.rectHomeCatalogueItem.parent.GetComponentsInChildren<CatalogItem>().Where(c => c.currCata.pid == 0).ToArray();
        MainStage.Click(tabs.Single(c => c.currCata.id == 408).togOnClick);
        MainStage.Click(tabs.Single(c => c.currCata.id == 84).togOnClick);
        Assert.Equal(new long[] { 84 }, tabs.Where(c => c.togOnClick.isOn).Select(c => c.currCata.id));
        Assert.Equal(new[] { "My wardrobe" }, shown);
    }

    [Fact]
    public void CloudLibraryListsTheServicesSchemes()
    {
        MainStage.Start(Schemes);
        ScenarioPlanView library = Click<CloudTankView>(home => home.btnYunZiYuan).scenarioPlanView;
        Assert.Contains("Sample living room", library.GetComponentsInChildren<CommonLibraryItem>().Select(i => i.currBC?.name));
    }

    // The library of a model catalogue, opened from the assets' model tab, lists the catalogue's
    // models; one ticked is bought for its gold coins and downloaded, and shows as downloaded.
    [Fact]
    public void ALibraryModelOfAnAssetsCatalogueIsBoughtAndDownloaded()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        MainStage.Click(assets.togModel);
        foreach (long id in new long[] { 347, 349 })
            MainStage.TurnOn(assets.catalogComView.GetComponentsInChildren<CatalogItem>().Single(i => i.currCata?.id == id).togOnClick);
        assets.catalogComView.btnLibrary.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        var library = Object.FindObjectOfType<CommonLibraryView>();
        System.Func<CommonLibraryItem> chair = () => library.GetComponentsInChildren<CommonLibraryItem>().Single(i => i.currBC.name == "Oak chair");
        MainStage.Click(chair().togSelect);
        library.btnDown.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        FclDesignTests.Until(() => ConfigDataManger.Instance._localComponentDic.ContainsKey(520) && !UIMgr.Instance.IsOpen("DownComponentView"));
        Assert.True(chair().objAlreadyDownloaded.activeSelf);
        Assert.Empty(errors);
        library.btnClose.onClick.Invoke();
        MainStage.Click(assets.togSheme);
    }

    // A keyword lists the catalogues whose models hold it, with their counts; the one picked lists
    // its models.
    [Fact]
    public void TheAssetsSearchListsTheModelsOfAKeyword()
    {
        MainStage.Start(Schemes);
        CatalogShowSchemeCtl schemes = Click<MyAssetsView>(home => home.btnZiChan).catalogShowSchemeCtl;
        schemes.searchInput.text = "wardrobe";
        schemes.searchInput.onEndEdit.Invoke("wardrobe");
        SearchCatalogItem found = Assert.Single(schemes.searchCatalog.items);
        Assert.Equal("整柜->衣柜:1", found.textSearch.text);
        found.button.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Equal(new[] { "My wardrobe" }, schemes.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>().currBC.name));
    }

    // The assets' album opens on its standard tab; the panorama tab, clicked again after the all
    // tab, lists the panoramas alone, the one tab on.
    [Fact]
    public void TheAlbumsPanoramaTabListsThePanoramasAlone()
    {
        MainStage.Start(Schemes);
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        MainStage.Click(assets.togAlbum);
        RenderAlbumView album = assets.renderAlbumView;
        Toggle[] tabs = { album.togAll, album.togStandard, album.togPanorama, album.togAirview, album.togPanoramicScreenshot, album.togPanoramicAI };
        Assert.Equal(new[] { album.togStandard }, tabs.Where(t => t.isOn));
        MainStage.Click(album.togPanorama);
        MainStage.Click(album.togAll);
        MainStage.Click(album.togPanorama);
        PlayerLoop.RunFrames(30);
        Assert.Equal(new[] { "Bedroom panorama" }, album.uiScroller._itemList.Select(i => i.GetComponent<RenderAlbumItem>().textName.text));
        Assert.Equal(new[] { album.togPanorama }, tabs.Where(t => t.isOn));
        MainStage.Click(assets.togSheme);
    }

    // The share button of the user's scheme shows its link as a QR code; scanned from the photos
    // with the home page's scanner, the code opens the share list holding the scheme, whose open
    // button opens it in the design view.
    [Fact]
    public void ASharedSchemesQrCodeOpensItInTheShareListAndItsDesign()
    {
        MainStage.Start(Schemes);
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        Button share = assets.catalogShowSchemeCtl.uiMultiScroller._itemList.Single().GetComponent<CatalogComItem>().btnShare;
        Assert.True(share.gameObject.activeInHierarchy);
        share.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("ShowUrlView"));
        var code = (Texture2D)Object.FindObjectOfType<ShowUrlView>().rawImage.texture;
        Directory.CreateDirectory(SDKCall.ImportPath);
        File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "share.png"), code.EncodeToPNG());

        QuickMarkView scanner = Click<QuickMarkView>(home => home.btnQuickMark);
        MainStage.Click(scanner.togQuickMark);
        scanner.btnPhotos.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("GetMultiShareView"));
        ShareDataItem shared = Object.FindObjectOfType<GetMultiShareView>().uiScroller._itemList.Single().GetComponent<ShareDataItem>();
        Assert.Equal("My wardrobe", shared.text_ProjectName.text);
        FclDesignTests.Until(() => shared.btn_DownLoad.gameObject.activeInHierarchy);
        shared.btn_DownLoad.onClick.Invoke();
        FclDesignTests.Until(() => FCLDesignCrl.Instance?.fclConfig != null && !UIMgr.Instance.IsOpen("LoadingView"));
        Assert.Equal((510, new Vector3(1200, 2400, 600)), (FCLDesignCrl.Instance.fclConfig.id, FCLDesignCrl.Instance.rootMgc.GetSize));
    }

    // The newest photo, picked in the home page's scanner, is no picture: it is read as none, and
    // the scanner stays open with nothing else.
    [Fact]
    public void APhotoThatIsNoPictureOpensNothing()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        Directory.CreateDirectory(SDKCall.ImportPath);
        File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "broken.png"), new byte[] { 1, 2, 3 });
        QuickMarkView scanner = Click<QuickMarkView>(home => home.btnQuickMark);
        scanner.btnPhotos.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        Assert.Empty(errors);
        Assert.Equal(new[] { "QuickMarkView" }, new[] { "QuickMarkView", "GetMultiShareView", "HintFrameView" }.Where(UIMgr.Instance.IsOpen));
        scanner.btnClose.onClick.Invoke();
    }
}
