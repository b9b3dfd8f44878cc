using System.Collections.Generic;
using System.Linq;
using Config;
using UnityEngine;
using Xunit;

// A model of the user's library edited from the assets view that the home page opens: its colour
// matching panel, in edit mode, lists its parts.
public class ModelEditTests
{
    // The catalogue roots that the assets' model tab lists, with a wardrobe model of the finished
    // products (347, an editable catalogue) whose bundle the service serves.
    static void Fill(DesignService.Server s)
    {
        foreach (long root in new long[] { 84, 85, 408, 502, 700, 658, 745 })
            s.Add("category", new Catalogue(root, "Root " + root));
        s.Add("category", new Catalogue(1, "Models", 0, null, new List<Catalogue> { new Catalogue(347, "Finished", 1, null, new List<Catalogue> { new Catalogue(348, "Wardrobes", 347) }) }));
        Model.Cabinet(1200, 2400, 600).Give(s, 3201, "Wardrobe model", 348, "外框");
    }

    // The model's card edited opens it in the model editor, whose colour matching panel has a row
    // for each of its four boards, each offering to link it to one of the others.
    [Fact]
    public void AModelEditedFromTheLibraryListsItsPartsForColourMatching()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        try
        {
            Time.captureDeltaTime = 0.1f;
            UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnZiChan.onClick.Invoke();
            PlayerLoop.RunFrames(30);
            MyAssetsView assets = Object.FindObjectOfType<MyAssetsView>();
            MainStage.Click(assets.togModel);
            PlayerLoop.RunFrames(5);
            CatalogComView catalog = assets.catalogComView;
            MainStage.Click(catalog.GetComponentsInChildren<CatalogItem>().Single(i => i.currCata?.id == 347).togOnClick);
            PlayerLoop.RunFrames(5);
            MainStage.Click(catalog.GetComponentsInChildren<CatalogItem>().Single(i => i.currCata?.id == 348).togOnClick);
            PlayerLoop.RunFrames(5);
            CatalogComItem card = catalog.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>()).Single(i => i.currBC.name == "Wardrobe model");
            card.btnEdit.onClick.Invoke();
            FclDesignTests.Until(() => UIMgr.Instance.IsOpen("ModelEditView"));
            PlayerLoop.RunFrames(20);

            BlendentEditCtrl panel = Object.FindObjectOfType<ModelEditView>().blendentView.blendentEditCtrl;
            Assert.Equal(new[] { "左侧板[无/右侧板/顶板/底板]", "右侧板[无/左侧板/顶板/底板]", "顶板[无/左侧板/右侧板/底板]", "底板[无/左侧板/右侧板/顶板]" },
                panel.GetComponentsInChildren<BlendentItem>().Select(r => r.textBlendentName.text + "[" + string.Join("/", r.dropdownRelevance.options.Select(o => o.text)) + "]"));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }
}
