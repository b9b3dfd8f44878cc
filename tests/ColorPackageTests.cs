using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelraDor;
using Config;
using ModelClass;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// Colour packages, made and kept in the assets view's catalogue as the user does.
public class ColorPackageTests
{
    // The colour packages' root (209) with a category, as the service holds it, and the scheme
    // roots that the assets view's first tab lists.
    static void Fill(DesignService.Server s)
    {
        foreach (long root in new long[] { 84, 408, 502, 700 })
            s.Add("category", new Catalogue(root, "Root " + root));
        s.Add("category", new Catalogue(209, "配色包", 0, null, new List<Catalogue> { new Catalogue(210, "木色", 209) }));
    }

    // From the home page, the assets' material tab; the colour packages' catalogue is picked, a new
    // package is named and confirmed, then uploaded from its card.
    [Fact]
    public void ANewColorPackageIsSavedListedAndUploaded()
    {
        DesignService.Server service = MainStage.Start(Fill);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnZiChan.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        MyAssetsView assets = Object.FindObjectOfType<MyAssetsView>();
        MainStage.Click(assets.togTexture);
        PlayerLoop.RunFrames(5);
        CatalogComView catalog = assets.catalogComView;
        MainStage.Click(catalog.GetComponentsInChildren<CatalogItem>().First(i => i.currCata != null && i.currCata.id == 209).togOnClick);
        PlayerLoop.RunFrames(5);

        catalog.btnNewColorPackage.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        ColorPackageView view = Object.FindObjectOfType<ColorPackageView>();
        view.inputName.text = "Oak and white";
        view.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(5);

        CatalogComItem card = catalog.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>()).Single(i => i.currBC.name == "Oak and white");
        Assert.Equal(210, card.currBC.cid);
        card.btnUpLoad.onClick.Invoke();
        FclDesignTests.Until(() => card.currBC.mode == 1);

        // The service keeps it in its category, with the package's file.
        BasicComponent kept = null;
        APIRequest.Instance.GetComponentItem(new ReComponent(card.currBC.id), bc => kept = bc);
        FclDesignTests.Until(() => kept != null);
        Assert.Equal(("Oak and white", 210L), (kept.name, kept.cid));
        UnityWebRequest file = null;
        string path = Path.Combine(Application.persistentDataPath, "kept.json");
        new GameObject("down").AddComponent<DataDownTask>().AddDownItem(CommFun.CommFuns.GetUrlForFileName(kept.storage_path), path, r => file = r);
        FclDesignTests.Until(() => file != null);
        var package = JsonConvert.DeserializeObject<MatchColorPackage>(File.ReadAllText(path));
        Assert.Empty(package.matchColors);
    }
}
