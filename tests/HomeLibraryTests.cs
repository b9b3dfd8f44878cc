using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelraDor;
using Config;
using ModelClass;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The user's assets and the cloud library, opened from the home page as the user clicks them: the
// assets' search, a scheme shared from them and opened again from its QR code, and the textures'
// import, sort and browser.
public class HomeLibraryTests
{
    // The roots that the scheme tabs list (whole cabinets 84, scenes 408, shapes 502, spliced
    // plates 700), the user's own wardrobe, of the type (87) that the made-to-measure chooser lists,
    // and a scene of the service's.
    static void Schemes(DesignService.Server service)
    {
        service.Add("category", new Catalogue(84, "整柜", 0, null, new List<Catalogue> { new Catalogue(86, "衣柜", 84, null, new List<Catalogue> { new Catalogue(87, "一字型", 86, "0") }) }));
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
        service.Add("component", new { id = 510, packet_id = 510, mode = 1, name = "My wardrobe", cid = 87, user_id = 1L, owner = true, update_time = 1, storage_path = "wardrobe.json", thumbnail = "scene.png" });
        service.Add("component", new { name = "Sample living room", cid = 409, update_time = 1, storage_path = "scene.json", thumbnail = "scene.png" });
        // A scene of the user's; the user's renders that the assets' album lists: a standard one, a top
        // view and a view from below of that scene (each taken at its camera's place), and a panorama.
        long lake = service.Add("component", new { name = "Lake house", cid = 409, user_id = 1L, owner = true, update_time = 1, storage_path = "scene.json", thumbnail = "scene.png" });
        service.PutFile("render.jpg", new Texture2D(64, 32).EncodeToJPG());
        service.PutFile("top.jpg", new Texture2D(120, 60).EncodeToJPG());
        service.Add("render", new { user_id = 1L, name = "Living room render", render_type = 0, status = 2, output_file = "render.jpg", thumbnail = "scene.png", material_id = lake,
            settings = "{\"cameraX\":-3,\"cameraY\":1.5,\"cameraZ\":-3}" });
        service.Add("render", new { user_id = 1L, name = "Bedroom panorama", render_type = 1, status = 2 });
        service.Add("render", new { user_id = 1L, name = "Hall top view", render_type = 2, status = 2, output_file = "top.jpg", thumbnail = "scene.png", material_id = lake,
            settings = "{\"cameraX\":1,\"cameraY\":1.5,\"cameraZ\":2}" });
        service.Add("render", new { user_id = 1L, name = "Porch view", render_type = 3, status = 2, output_file = "top.jpg", thumbnail = "scene.png", material_id = lake,
            settings = "{\"cameraX\":4,\"cameraY\":1.5,\"cameraZ\":2}" });
        // The textures' root (60) with four classes, two textures of the service in the first and a
        // library texture of the third at 20 gold coins beside one of the user's own, with the user's
        // gold, and the tiles' root (703) with a class.
        service.Add("category", new Catalogue(60, "Textures", 0, null, new List<Catalogue> {
            new Catalogue(61, "Woods", 60), new Catalogue(62, "Stones", 60), new Catalogue(63, "Marbles", 60), new Catalogue(64, "Favourites", 60) }));
        service.Add("category", new Catalogue(703, "Tiles", 0, null, new List<Catalogue> { new Catalogue(704, "Floor tiles", 703) }));
        service.PutFile("grain.png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("component", new { name = "Ash grain", cid = 61, update_time = 1, width = 800, height = 600, thumbnail = "grain.png", storage_path = "grain.png" });
        service.Add("component", new { name = "Maple grain", cid = 61, update_time = 1, width = 600, height = 600, thumbnail = "grain.png", storage_path = "grain.png" });
        service.Add("component", new { id = 530, name = "Carrara", cid = 63, gold_coin = 20, update_time = 1, width = 600, height = 600, thumbnail = "grain.png", storage_path = "grain.png" });
        service.Add("component", new { id = 531, name = "My marble", cid = 63, user_id = 1L, owner = true, update_time = 1, width = 600, height = 600, thumbnail = "grain.png", storage_path = "grain.png" });
        service.SetStatus("13800000000", new { gold_coin = 30 });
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

    // The made-to-measure chooser, the message centre and the assets' schemes, each opened from the
    // home page, show their real cards alone, each with its name: no blank card among them.
    [Fact]
    public void TheChooserMessagesAndSchemesShowNoBlankCard()
    {
        DesignService.Server service = MainStage.Start(Schemes);
        service.Add("notice", new { title = "Price list", content = "New prices", is_manual = true, add_time = 1700000000, open_time = 0 });
        UIMgr.Instance.ShowAllHide();
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnDZXT.btnBig.onClick.Invoke();
        UIMultiScroller chooser = UIClass.FCLSelectView.Instance.simpleTR.uiMultiScroller;
        FclDesignTests.Until(() => chooser._itemList.Count > 0);
        Assert.Equal(new[] { "My wardrobe" }, chooser.GetComponentsInChildren<PreviewProjectItem>().Select(p => p.text_ProjectName.text));
        UIClass.FCLSelectView.Instance.CloseBtn.onClick.Invoke();
        MessageCenterView messages = Click<MessageCenterView>(home => home.btnMessage);
        Assert.Equal(new[] { "Price list" }, messages.uiscroller.GetComponentsInChildren<MessageItem>().Select(m => m.textTitle.text));
        messages.btnClose.onClick.Invoke();
        UIMultiScroller schemes = Click<MyAssetsView>(home => home.btnZiChan).catalogShowSchemeCtl.uiMultiScroller;
        Assert.Equal(new[] { "My wardrobe" }, schemes.GetComponentsInChildren<CatalogComItem>().Select(c => c.textName.text));
    }

    // The gallery's edit lists the scheme catalogues to add: the wardrobes' clicked and the edit
    // finished, the home page shows it as its gallery's category. The user's wardrobe put in the
    // showroom from the assets is listed in it once clicked, and tapped opens in the show view.
    [Fact]
    public void AGalleryCategoryAddedInItsEditShowsOnTheHomePage()
    {
        MainStage.Start(Schemes);
        GallerySelectView gallery = Click<GallerySelectView>(home => home.btnEditGalleryCatalog);
        MainStage.Click(gallery.GetComponentsInChildren<CalleryCatalogueItem>().Single(i => i.currCata.id == 86).GetComponent<Button>());
        gallery.btnEditFinish.onClick.Invoke();
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("GallerySelectView"));

        HomePageView home = UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>();
        Assert.Equal(new[] { "衣柜" }, home.tempCatas.Select(c => c.currCata.name));

        // The home page shown again over the views that the class's earlier tests left it hidden under.
        UIMgr.Instance.ShowAllHide();
        MyAssetsView assets = Click<MyAssetsView>(h => h.btnZiChan);
        assets.catalogShowSchemeCtl.uiMultiScroller._itemList.Single().GetComponent<CatalogComItem>().btnGalleryShow.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        assets.btnClose.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        MainStage.Click(home.tempCatas.Single().togOnClick);
        var tap = new PointerEventData(EventSystem.current);
        GameObject plan = home.latestLayoutGroup.GetComponentInChildren<CatalogComItem>().longPress.gameObject;
        ExecuteEvents.Execute(plan, tap, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(plan, tap, ExecuteEvents.pointerUpHandler);
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("FCLShowView") || UIMgr.Instance.IsOpen("FCLDesignView"));
        Assert.True(UIMgr.Instance.IsOpen("FCLShowView"));
        UIMgr.Instance.GetUI("FCLShowView").GetComponent<FCLShowView>().CloseButton.onClick.Invoke();
        PlayerLoop.RunFrames(5);
    }

    [Fact]
    public void CloudLibraryListsTheServicesSchemes()
    {
        MainStage.Start(Schemes);
        ScenarioPlanView library = Click<CloudTankView>(home => home.btnYunZiYuan).scenarioPlanView;
        Assert.Contains("Sample living room", library.GetComponentsInChildren<CommonLibraryItem>().Select(i => i.currBC?.name));
    }

    // The library of a texture class, opened from the assets' textures tab, lists the library's
    // textures of the class clicked, one class on at a time; one ticked is bought for its gold coins
    // into the class picked, downloaded and shown as downloaded, and that class lists it after a new
    // sign-in.
    [Fact]
    public void ALibraryTextureOfAnAssetsClassIsBoughtIntoAnotherAndListedThere()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        Textures(60, 63).btnLibrary.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        var library = Object.FindObjectOfType<CommonLibraryView>();
        Toggle Tab(string name) => library.GetComponentsInChildren<Toggle>().Single(t => t.name == name);
        MainStage.Click(Tab("Woods"));
        MainStage.Click(Tab("Marbles"));
        Assert.Equal(new[] { "Textures", "Marbles" }, library.GetComponentsInChildren<CatalogItem>().Where(c => c.togOnClick.isOn).Select(c => c.name));
        System.Func<CommonLibraryItem> carrara = () => library.GetComponentsInChildren<CommonLibraryItem>().Single(i => i.currBC.name == "Carrara");
        MainStage.Click(carrara().togSelect);
        library.btnDown.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        CatalogueFrameView classes = Object.FindObjectOfType<CatalogueFrameView>();
        classes.oneDropdown.value = classes.oneDropdown.options.FindIndex(o => o.text == "Favourites");
        MainStage.Click(classes.btnConfirm);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        FclDesignTests.Until(() => ConfigDataManger.Instance._localComponentDic.ContainsKey(530) && !UIMgr.Instance.IsOpen("DownComponentView"));
        Assert.True(carrara().objAlreadyDownloaded.activeSelf);
        Assert.Empty(errors);
        library.btnClose.onClick.Invoke();
        Object.FindObjectOfType<MyAssetsView>().btnClose.onClick.Invoke();

        LoginAccountTests.LogOut();
        LoginAccountTests.SignIn("13800000000", "secret1");
        PlayerLoop.RunFrames(5);
        Assert.Equal(new[] { "Carrara" }, Cards(Textures(60, 64)).Select(c => c.currBC.name));
        MainStage.Click(Object.FindObjectOfType<MyAssetsView>().togSheme);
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
        Assert.Equal("衣柜->一字型:1", found.textSearch.text);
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

    // The album searched, left for the schemes and opened again: its search field is empty, and it
    // lists every render again.
    [Fact]
    public void TheAlbumOpenedAgainAfterASearchListsEveryRender()
    {
        MainStage.Start(Schemes);
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        MainStage.Click(assets.togAlbum);
        RenderAlbumView album = assets.renderAlbumView;
        MainStage.Click(album.togAll);
        album.searchInput.text = "Hall";
        album.searchInput.onEndEdit.Invoke("Hall");
        PlayerLoop.RunFrames(30);
        string[] Shown() => album.uiScroller._itemList.Select(i => i.GetComponent<RenderAlbumItem>().textName.text).ToArray();
        Assert.Equal(new[] { "Hall top view" }, Shown());
        MainStage.Click(assets.togSheme);
        MainStage.Click(assets.togAlbum);
        PlayerLoop.RunFrames(30);
        Assert.Equal("", album.searchInput.text);
        Assert.Subset(new HashSet<string>(Shown()), new HashSet<string> { "Bedroom panorama", "Hall top view", "Living room render", "Porch view" });
        MainStage.Click(album.togStandard);
        MainStage.Click(assets.togSheme);
    }

    // A standard render of a 2:1 size, as a phone's screen gives, has no larger standard size of
    // that ratio: its upgrade, clicked in the assets' album, offers none and fails nowhere.
    [Fact]
    public void AWideRendersUpgradeInTheAlbumOffersNone()
    {
        DesignService.Server service = MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        service.Add("render", new { user_id = 1L, name = "Wide render", render_type = 0, status = 2, output_file = "render.jpg", thumbnail = "scene.png",
            settings = "{\"resolutionx\":2048,\"resolutiony\":1024}" });
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        MainStage.Click(assets.togAlbum);
        MainStage.Click(assets.renderAlbumView.togAll);
        PlayerLoop.RunFrames(30);
        MainStage.Click(assets.renderAlbumView.uiScroller._itemList.Select(i => i.GetComponent<RenderAlbumItem>()).Single(i => i.textName.text == "Wide render").btnUpdate);
        Assert.False(UIMgr.Instance.IsOpen("RenderRequestView"));
        MainStage.Click(assets.renderAlbumView.togStandard);
        MainStage.Click(assets.togSheme);
        Assert.Empty(errors);
    }

    // The album's render, clicked, shows its picture full screen, fitted to the view; its top view
    // opens in the panorama view with its picture, which a drag turns.
    [Fact]
    public void TheAlbumsRenderShowsFullScreenAndItsTopViewTurns()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        MainStage.Click(assets.togAlbum);
        RenderAlbumView album = assets.renderAlbumView;
        MainStage.Click(album.togAll);
        PlayerLoop.RunFrames(30);
        Button Full(string name) => album.uiScroller._itemList.Select(i => i.GetComponent<RenderAlbumItem>()).Single(i => i.textName.text == name).btnFull;
        Full("Living room render").onClick.Invoke();
        FullScreenView full = Object.FindObjectOfType<FullScreenView>();
        FclDesignTests.Until(() => full.image.texture?.width == 64);
        Assert.Equal(new Vector2(100, 50), full.image.rectTransform.sizeDelta);
        full.btnClose.onClick.Invoke();

        Full("Hall top view").onClick.Invoke();
        SkyBoxView view = Object.FindObjectOfType<SkyBoxView>();
        FclDesignTests.Until(() => view.skybox.sharedMaterial.GetTexture("_MainTex")?.width == 120);
        Assert.Equal(90f, Turned(view.thisCamera), 2);
        view.btnClose.onClick.Invoke();
        MainStage.Click(album.togStandard);
        MainStage.Click(assets.togSheme);
        Assert.Empty(errors);
    }

    // The details of the user's scene show its renders in the photo strip, the newest of its two
    // views first: tapped, it opens in the roaming panorama, marking where the other view was taken,
    // and a drag turns it; swiped to the last, the render, tapped, shows full screen.
    [Fact]
    public void ASchemesPhotosArePagedAndOpened()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        PlanDetailsView details = LakeHouseDetails(out CatalogItem[] tabs);
        PhotosCtl photos = details.photosCtl;
        string Page() => photos.textCurrent.text + "/" + photos.textAll.text;
        Assert.Equal("1/3", Page());
        Touch(photos, 0);
        SkyBoxRoamingView roaming = Object.FindObjectOfType<SkyBoxRoamingView>();
        FclDesignTests.Until(() => roaming.skybox.sharedMaterial.GetTexture("_MainTex")?.width == 120);
        Assert.Equal("Hall top view", roaming.objPoints.GetComponentsInChildren<PointTemp>().Single().nameText.text);
        Assert.Equal(90f, Turned(roaming.thisCamera), 2);
        // Closed, it shows the details again, which load their renders anew.
        roaming.btnClose.onClick.Invoke();
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("LoadingView"));

        Touch(photos, -200);
        FclDesignTests.Until(() => Page() == "2/3");
        Touch(photos, -200);
        FclDesignTests.Until(() => Page() == "3/3");
        Touch(photos, 0);
        FullScreenView full = Object.FindObjectOfType<FullScreenView>();
        FclDesignTests.Until(() => full.image.texture?.width == 64);
        full.btnClose.onClick.Invoke();
        details.btnClose.onClick.Invoke();
        MainStage.Click(tabs.Single(c => c.currCata.id == 84).togOnClick);
        Assert.Empty(errors);
    }

    // The top view opened from the album of the user's scene (its details' album, all tab) points
    // toward the scene's other panorama, where it was taken, with no blank marker and none to the
    // scene's flat render: turned toward the porch, the porch's point is drawn where the porch is on
    // screen; turned away, it is hidden and takes no click; turned back and clicked, it moves the view
    // to the porch, which points back to the top view.
    [Fact]
    public void AnAlbumPanoramasPointMovesTheViewToItsPanorama()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        PlanDetailsView details = LakeHouseDetails(out CatalogItem[] tabs);
        details.btnAlbum.onClick.Invoke();
        RenderAlbumView album = UIMgr.Instance.GetUI("RenderAlbumView").GetComponent<RenderAlbumView>();
        MainStage.Click(album.togAll);
        PlayerLoop.RunFrames(30);
        album.uiScroller._itemList.Select(i => i.GetComponent<RenderAlbumItem>()).Single(i => i.textName.text == "Hall top view").btnFull.onClick.Invoke();
        SkyBoxView view = Object.FindObjectOfType<SkyBoxView>();
        PointTemp Point(string name) => view.GetComponentsInChildren<PointTemp>().SingleOrDefault(p => p.nameText.text == name);
        FclDesignTests.Until(() => Point("Porch view") != null);
        Assert.Equal(new[] { "Porch view" }, view.GetComponentsInChildren<PointTemp>().Select(p => p.nameText.text));

        // The UI covers the screen from its lower left, so a marker's position is its place on screen:
        // the porch's point, at floor level, is low on screen, far from its centre.
        Turned(view.thisCamera);
        PlayerLoop.RunFrames(1);
        Vector3 viewport = view.thisCamera.WorldToViewportPoint(new Vector3(4, 0, 2));
        Assert.Equal(1, Point("Porch view").GetComponent<CanvasGroup>().alpha);
        Assert.InRange(Vector2.Distance(new Vector2(viewport.x * Screen.width, viewport.y * Screen.height), Point("Porch view").transform.position), 0, 1);
        Turned(view.thisCamera);
        Turned(view.thisCamera);
        PlayerLoop.RunFrames(1);
        Assert.Equal(0, Point("Porch view").GetComponent<CanvasGroup>().alpha);
        MainStage.Click(Point("Porch view"));
        Assert.Equal(new Vector3(1, 1.5f, 2), view.thisCamera.transform.position);
        Turned(view.thisCamera);
        Turned(view.thisCamera);
        PlayerLoop.RunFrames(1);
        MainStage.Click(Point("Porch view"));
        Assert.Equal(new Vector3(4, 1.5f, 2), view.thisCamera.transform.position);
        FclDesignTests.Until(() => Point("Hall top view") != null);

        // Closed, it shows the album again, which loads its renders anew before it can be closed.
        view.btnClose.onClick.Invoke();
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("LoadingView"));
        album.btnClose.onClick.Invoke();
        details.btnClose.onClick.Invoke();
        MainStage.Click(tabs.Single(c => c.currCata.id == 84).togOnClick);
        Assert.Empty(errors);
    }

    // The details' album button opens the scheme's render album over the details; closed, the album
    // shows the details again.
    [Fact]
    public void ASchemesDetailsAreShownAgainAfterItsAlbum()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        PlanDetailsView details = LakeHouseDetails(out CatalogItem[] tabs);
        details.btnAlbum.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("RenderAlbumView") && !UIMgr.Instance.IsOpen("LoadingView"));
        Assert.False(details.gameObject.activeSelf);
        UIMgr.Instance.GetUI("RenderAlbumView").GetComponent<RenderAlbumView>().btnClose.onClick.Invoke();
        Assert.True(UIMgr.Instance.IsOpen("PlanDetailsView"));
        details.btnClose.onClick.Invoke();
        MainStage.Click(tabs.Single(c => c.currCata.id == 84).togOnClick);
        Assert.Empty(errors);
    }

    // The details of the user's scheme "Lake house", opened from my assets' schemes tab (its tabs
    // given back, for the test to leave on the first).
    static PlanDetailsView LakeHouseDetails(out CatalogItem[] tabs)
    {
        CatalogShowSchemeCtl schemes = Click<MyAssetsView>(home => home.btnZiChan).catalogShowSchemeCtl;
        tabs = schemes.rectHomeCatalogueItem.parent.GetComponentsInChildren<CatalogItem>().Where(c => c.currCata.pid == 0).ToArray();
        MainStage.Click(tabs.Single(c => c.currCata.id == 408).togOnClick);
        schemes.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>()).Single(i => i.currBC.name == "Lake house").btnDetails.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("PlanDetailsView") && !UIMgr.Instance.IsOpen("LoadingView"));
        return Object.FindObjectOfType<PlanDetailsView>();
    }

    // A drag over the 3D view a quarter of the screen wide: a panorama's camera turns a quarter round.
    static float Turned(Camera camera)
    {
        var drag = new PointerEventData(EventSystem.current) { delta = new Vector2(Screen.width / 4f, 0) };
        ExecuteEvents.Execute(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, drag, ExecuteEvents.dragHandler);
        return camera.transform.eulerAngles.y;
    }

    // The user's finger put down on the photo strip and lifted: moved by the distance, a swipe, or
    // not moved, a tap.
    static void Touch(PhotosCtl photos, float distance)
    {
        var down = new PointerEventData(EventSystem.current) { position = new Vector2(400, 300) };
        var up = new PointerEventData(EventSystem.current) { position = new Vector2(400 + distance, 300), delta = new Vector2(distance, 0) };
        ExecuteEvents.Execute(photos.gameObject, down, ExecuteEvents.pointerDownHandler);
        if (distance != 0) ExecuteEvents.Execute(photos.gameObject, up, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(photos.gameObject, up, ExecuteEvents.pointerUpHandler);
        if (distance == 0) ExecuteEvents.Execute(photos.gameObject, up, ExecuteEvents.pointerClickHandler);
        PlayerLoop.RunFrames(2);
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

    // The assets' textures tab, and the catalogue items of the given ids clicked in turn.
    static CatalogComView Textures(params long[] ids)
    {
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        MainStage.TurnOn(assets.togTexture);
        foreach (long id in ids)
            MainStage.Click(assets.catalogComView.GetComponentsInChildren<CatalogItem>().Single(c => c.currCata?.id == id).togOnClick);
        return assets.catalogComView;
    }

    static CatalogComItem[] Cards(CatalogComView view) =>
        view.uiMultiScroller._itemList.Where(i => i.gameObject.activeSelf).Select(i => i.GetComponent<CatalogComItem>()).ToArray();

    // Pictures of the given sizes, the photos that the import picks: each red on its left half and
    // blue on its right.
    static void Pictures(params (int width, int height)[] sizes)
    {
        Directory.CreateDirectory(SDKCall.ImportPath);
        foreach (string file in Directory.GetFiles(SDKCall.ImportPath)) File.Delete(file);
        for (int i = 0; i < sizes.Length; i++)
        {
            var picture = new Texture2D(sizes[i].width, sizes[i].height);
            for (int x = 0; x < picture.width; x++)
                for (int y = 0; y < picture.height; y++) picture.SetPixel(x, y, x < picture.width / 2 ? Color.red : Color.blue);
            File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "picture" + i + ".png"), picture.EncodeToPNG());
        }
    }

    // A picture that the service keeps, downloaded as the program downloads its files: its size and
    // its colours a tenth of the way in from its left and right sides.
    static (int, int, Color, Color) Kept(string url)
    {
        UnityEngine.Networking.UnityWebRequest file = UnityEngine.Networking.UnityWebRequest.Get(CommFun.CommFuns.GetUrlForFileName(url));
        file.SendWebRequest();
        FclDesignTests.Until(() => file.isDone);
        var picture = new Texture2D(2, 2);
        picture.LoadImage(file.downloadHandler.data);
        int y = picture.height / 2;
        return (picture.width, picture.height, picture.GetPixel(picture.width / 10, y), picture.GetPixel(picture.width * 9 / 10, y));
    }

    static void Type(InputField input, string text)
    {
        input.text = text;
        input.onEndEdit.Invoke(text);
    }

    // A press held a second and a half before its release.
    static void LongPress(LongPressOrClickEventTrigger trigger, System.Action whileHeld = null)
    {
        var press = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(trigger.gameObject, press, ExecuteEvents.pointerDownHandler);
        PlayerLoop.RunFrames(15);
        whileHeld?.Invoke();
        ExecuteEvents.Execute(trigger.gameObject, press, ExecuteEvents.pointerUpHandler);
        PlayerLoop.RunFrames(2);
    }

    // A 300 x 150 picture picked in the stones' import names the texture after its file and gives
    // its size. Its preview opens and returns to the import, as does its preview switch turned on
    // and off. The sizes typed are those it is saved with, the class listing it; the picture is
    // uploaded scaled to 256 x 128, and its thumbnail too.
    [Fact]
    public void ATextureImportedIsSavedWithTheSizesTyped()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        CatalogComView textures = Textures(60, 62);
        textures.btnImportTexture.onClick.Invoke();
        ImportMaterialView import = Object.FindObjectOfType<ImportMaterialView>();
        Pictures((300, 150));
        import.btnImage.onClick.Invoke();
        Assert.Equal(("picture0", "300", "150"), (import.inputName.text, import.inputWidth.text, import.inputHeight.text));
        import.btnPreview.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        Assert.False(import.gameObject.activeSelf);
        UIMgr.Instance.GetUI("MaterialPreviewView").GetComponent<MaterialPreviewView>().returnBtn.onClick.Invoke();
        Assert.True(UIMgr.Instance.IsOpen("ImportMaterialView"));
        MainStage.Click(import.togOpenPreview);
        Assert.True(UIMgr.Instance.IsOpen("MaterialPreviewView"));
        MainStage.Click(import.togOpenPreview);
        Assert.False(UIMgr.Instance.IsOpen("MaterialPreviewView"));
        Type(import.inputWidth, "1200");
        Type(import.inputHeight, "600");
        import.btnConfirm.onClick.Invoke();
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("ImportMaterialView"));
        BasicComponent saved = Cards(textures).Single().currBC;
        Assert.Equal(("picture0", 62L, 1200, 600), (saved.name, saved.cid, saved.width, saved.height));
        Assert.Equal((256, 128, Color.red, Color.blue), Kept(saved.storage_path));
        Assert.Equal((256, 128, Color.red, Color.blue), Kept(saved.thumbnail));
        Assert.Empty(errors);
    }

    // Two pictures added in the tiles' import are the set's two tiles, saved with the name and
    // the tile size typed.
    [Fact]
    public void ATileSetOfTwoPicturesIsSavedWithTheSizeTyped()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        CatalogComView textures = Textures(703, 704);
        textures.btnImportMuiTexture.onClick.Invoke();
        ImportMuiMaterialView import = Object.FindObjectOfType<ImportMuiMaterialView>();
        Pictures((200, 200), (200, 100));
        import.btnAdd.onClick.Invoke();
        Assert.Equal(2, import.materialItems.Count);
        import.inputName.text = "Grey tiles";
        Type(import.inputWidth, "600");
        Type(import.inputHeight, "300");
        import.btnSave.onClick.Invoke();
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("ImportMuiMaterialView"));
        BasicComponent saved = Cards(textures).Single().currBC;
        Assert.Equal(("Grey tiles", 704L, 600, 300), (saved.name, saved.cid, saved.width, saved.height));
        Assert.Empty(errors);
    }

    // Of two pictures added in the tiles' import, the one deleted before the save is not in the set
    // saved: the set keeps the other tile alone.
    [Fact]
    public void ATileDeletedFromTheSetIsNotSaved()
    {
        MainStage.Start(Schemes);
        CatalogComView textures = Textures(703, 704);
        textures.btnImportMuiTexture.onClick.Invoke();
        ImportMuiMaterialView import = Object.FindObjectOfType<ImportMuiMaterialView>();
        Pictures((200, 200), (200, 100));
        import.btnAdd.onClick.Invoke();
        Texture2D kept = import.materialItems[1].texture2D;
        import.materialItems[0].btnDelete.onClick.Invoke();
        import.inputName.text = "Lone tile";
        Type(import.inputWidth, "600");
        Type(import.inputHeight, "300");
        import.btnSave.onClick.Invoke();
        FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("ImportMuiMaterialView"));
        string file = CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(Cards(textures).Single(c => c.currBC.name == "Lone tile").currBC, true));
        var tile = new Texture2D(2, 2);
        tile.LoadImage(Assert.Single(ZalreRen.JsonHelper.ConvertClass<DataSplicingManage.SplicingData>(CommFun.CommFuns.ReadJson(file)).datas).data);
        Assert.Equal((kept.width, kept.height), (tile.width, tile.height));
    }

    // A long press on a card opens the sort, where the last card, pressed long and dropped on the
    // first, comes first; saved, the class lists it first.
    [Fact]
    public void ACardDroppedOnTheFirstInTheSortIsListedFirst()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        Time.captureDeltaTime = 0.1f;
        try
        {
            CatalogComView textures = Textures(60, 61);
            string[] names = Cards(textures).Select(c => c.currBC.name).ToArray();
            LongPress(Cards(textures)[0].longPress);
            ComponentSortView sort = Object.FindObjectOfType<ComponentSortView>();
            CatalogComItem[] items = sort.scrollRect.content.GetComponentsInChildren<CatalogComItem>().Where(c => c.currBC != null).ToArray();
            Assert.Equal(names, items.Select(c => c.currBC.name));
            LongPress(items[1].longPress, () =>
            {
                var drag = new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = items[0].gameObject } };
                ExecuteEvents.Execute(items[1].gameObject, drag, ExecuteEvents.beginDragHandler);
                ExecuteEvents.Execute(items[1].gameObject, drag, ExecuteEvents.dragHandler);
                ExecuteEvents.Execute(items[1].gameObject, drag, ExecuteEvents.endDragHandler);
            });
            sort.btnSave.onClick.Invoke();
            FclDesignTests.Until(() => !UIMgr.Instance.IsOpen("LoadingView"));
            PlayerLoop.RunFrames(2);
            Assert.Equal(Enumerable.Reverse(names), Cards(textures).Select(c => c.currBC.name));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // A texture of the user's own renamed from its card's menu: the service keeps the name.
    [Fact]
    public void ATextureRenamedFromItsCardIsKeptByTheService()
    {
        MainStage.Start(Schemes);
        CatalogComItem card = Cards(Textures(60, 63)).Single(c => c.currBC.id == 531);
        card.btnOpenFunList.onClick.Invoke();
        card.btnAmendName.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        AmangInfoView rename = Object.FindObjectOfType<AmangInfoView>();
        rename.inputInfo.text = "White marble";
        rename.btnConfirm.onClick.Invoke();
        FclDesignTests.Until(() => card.textName.text == "White marble" || UIMgr.Instance.IsOpen("AffirmFrameView"));
        BasicComponent kept = CustomerTests.Kept(card);
        Assert.Equal(("White marble", "White marble"), (kept.name, card.textName.text));
    }

    // A texture card clicked shows the texture in the browser, with its name; flicked to the left,
    // the browser shows the class's next texture.
    [Fact]
    public void ATextureCardClickedIsBrowsedAndFlickedToTheNext()
    {
        MainStage.Start(Schemes);
        List<string> errors = MainStage.Logged(LogType.Exception);
        CatalogComView textures = Textures(60, 61);
        string[] names = Cards(textures).Select(c => c.currBC.name).ToArray();
        var tap = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(Cards(textures)[0].longPress.gameObject, tap, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(Cards(textures)[0].longPress.gameObject, tap, ExecuteEvents.pointerUpHandler);
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("BrowsingModeView"));
        BrowsingModeView browser = Object.FindObjectOfType<BrowsingModeView>();
        Assert.Equal((names[0], 0), (browser.infoWin.text.text, browser.currentIndex));

        BrowseItemCtrl face = browser.faceItem;
        ExecuteEvents.Execute(face.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(900, 500) }, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(face.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(300, 500) }, ExecuteEvents.endDragHandler);
        FclDesignTests.Until(() => browser.infoWin.text.text != names[0]);
        Assert.Equal((names[1], 1), (browser.infoWin.text.text, browser.currentIndex));
        Assert.NotNull(browser.faceItem.rawImage.texture);
        browser.closeButton.onClick.Invoke();
        Assert.Empty(errors);
    }
}
