using System.Collections.Generic;
using System.Linq;
using Config;
using UnityEngine;
using Xunit;

// A model of the user's library edited from the assets view that the home page opens: its colour
// matching panel, in edit mode, lists its parts, and it is saved to the user's cloud space.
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
        // The user's cloud space holds two schemes.
        s.SetStatus("13800000000", new { max_plan_count = 2 });
    }

    // The model's card edited opens it in the model editor, whose colour matching panel has a row
    // for each of its four boards, each offering to link it to one of the others.
    [Fact]
    public void AModelEditedFromTheLibraryListsItsPartsForColourMatching()
    {
        List<string> errors = MainStage.Logged(LogType.Exception);
        try
        {
            BlendentEditCtrl panel = Edit().blendentView.blendentEditCtrl;
            Assert.Equal(new[] { "左侧板[无/右侧板/顶板/底板]", "右侧板[无/左侧板/顶板/底板]", "顶板[无/左侧板/右侧板/底板]", "底板[无/左侧板/右侧板/顶板]" },
                panel.GetComponentsInChildren<BlendentItem>().Select(r => r.textBlendentName.text + "[" + string.Join("/", r.dropdownRelevance.options.Select(o => o.text)) + "]"));
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The edited model saved as a new scheme three times in the session: the first two uploads are
    // kept, as the user's cloud space counts, and the third, past the user's allowance of two, is
    // refused as the space is full.
    [Fact]
    public void AModelSavedAsAgainInASessionUploadsUntilTheCloudSpaceIsFull()
    {
        try
        {
            ModelEditView editor = Edit();
            for (int saved = 1; saved <= 3; saved++)
            {
                editor.saveAsButton.onClick.Invoke();
                PlayerLoop.RunFrames(2);
                SaveModelEditView save = Object.FindObjectOfType<SaveModelEditView>();
                save.inputProjectName.text = "My wardrobe " + saved;
                save.btnSave.onClick.Invoke();
                FclDesignTests.Until(() => UIMgr.Instance.IsOpen("AffirmFrameView") && AffirmFrameView.Instance.textHint.text == MultilingualManage.Instance.GetLanguageValueForID("81"));
                PlayerLoop.RunFrames(1);
                AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
                FclDesignTests.Until(() => ConfigDataManger.Instance.planSpaceInfo?.plan_count == saved || UIMgr.Instance.IsOpen("HintFrameView"));
            }
            Assert.Equal(2, ConfigDataManger.Instance.planSpaceInfo.plan_count);
            Assert.Equal(MultilingualManage.Instance.GetLanguageValueForID("178"), HintFrameView.Instance.textHint.text);
            HintFrameView.Instance.btnConfirm.onClick.Invoke();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The model's card edited from the assets' model tab opens it in the model editor (unless a test
    // left it open there).
    static ModelEditView Edit()
    {
        MainStage.Start(Fill);
        Time.captureDeltaTime = 0.1f;
        if (UIMgr.Instance.IsOpen("ModelEditView")) return Object.FindObjectOfType<ModelEditView>();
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
        return Object.FindObjectOfType<ModelEditView>();
    }
}
