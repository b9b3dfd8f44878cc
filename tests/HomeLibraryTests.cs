using System.Collections.Generic;
using System.IO;
using System.Linq;
using Config;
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
        service.PutFile("scene.png", new Texture2D(2, 2).EncodeToPNG());
        // The user_id is MainStage's user, the first the service was given.
        service.Add("component", new { name = "My wardrobe", cid = 86, user_id = 1L, owner = true, update_time = 1, storage_path = "scene.json", thumbnail = "scene.png" });
        service.Add("component", new { name = "Sample living room", cid = 409, update_time = 1, storage_path = "scene.json", thumbnail = "scene.png" });
    }

    static T Click<T>(System.Func<HomePageView, Button> button) where T : Component
    {
        button(UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>()).onClick.Invoke();
        PlayerLoop.RunFrames(30);
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void AssetsListTheUsersSchemes()
    {
        MainStage.Start(Schemes);
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        var shown = assets.catalogShowSchemeCtl.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>().currBC.name);
        Assert.Equal(new[] { "My wardrobe" }, shown);
    }

    [Fact]
    public void CloudLibraryListsTheServicesSchemes()
    {
        MainStage.Start(Schemes);
        ScenarioPlanView library = Click<CloudTankView>(home => home.btnYunZiYuan).scenarioPlanView;
        Assert.Contains("Sample living room", library.GetComponentsInChildren<CommonLibraryItem>().Select(i => i.currBC?.name));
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

    // The share button of the user's scheme shows its link as a QR code; scanned from the photos
    // with the home page's scanner, the code opens the share list holding the scheme.
    [Fact]
    public void ASharedSchemesQrCodeOpensItInTheShareList()
    {
        MainStage.Start(Schemes);
        MyAssetsView assets = Click<MyAssetsView>(home => home.btnZiChan);
        assets.catalogShowSchemeCtl.uiMultiScroller._itemList.Single().GetComponent<CatalogComItem>().btnShare.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("ShowUrlView"));
        var code = (Texture2D)Object.FindObjectOfType<ShowUrlView>().rawImage.texture;
        Directory.CreateDirectory(SDKCall.ImportPath);
        File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "share.png"), code.EncodeToPNG());

        QuickMarkView scanner = Click<QuickMarkView>(home => home.btnQuickMark);
        scanner.togQuickMark.isOn = true;
        scanner.btnPhotos.onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("GetMultiShareView"));
        GetMultiShareView shared = Object.FindObjectOfType<GetMultiShareView>();
        Assert.Equal(new[] { "My wardrobe" }, shared.uiScroller._itemList.Select(i => i.GetComponent<ShareDataItem>().text_ProjectName.text));
        shared.btnClose.onClick.Invoke();
    }
}
