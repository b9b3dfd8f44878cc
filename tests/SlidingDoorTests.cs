using System.Collections.Generic;
using System.Linq;
using BelraDor;
using ModelClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The sliding-door design page opened from the home page: a frame, strips and panels picked from its
// model tab's catalogues (frames 278, and the parts' 324, under the models' root 1), whose models
// the service serves, sized, and the door data the page records for it.
public class SlidingDoorTests
{
    // The page opened as the home page opens it; a frame chosen from the component list is put in,
    // the width typed in its field resizes it, and each step is recorded as the door's data.
    [Fact]
    public void AFramePutInTheDesignIsSizedAndRecordedAsTheDoor()
    {
        SlidingDoorDesignView view = Open();
        Pick(view, view.togFrame, "Frames", "Frame");
        view.inputWidth.onEndEdit.Invoke("900");

        Assert.Equal(900, view.modelFrames.zoomWidth);
        Assert.Equal(900, view.currentDoor.doorComponent.zoomWidth);
        Assert.Equal("21", view.currentDoor.doorComponent.componentID);
        Assert.True(view.btnUndo.interactable);
        Assert.True(view.btnSaveAsScheme.interactable);
        Close(view);
    }

    // Save on a new door asks for a catalogue and a name, then saves the door's data as a local
    // component of that catalogue and asks whether to upload it; Save again saves over it unasked.
    [Fact]
    public void ASavedDoorIsKeptAsALocalComponentAndSavedOverOnTheNextSave()
    {
        SlidingDoorDesignView view = Open();
        ConfigDataManger.Instance.slidingDoorCatalogue = new List<Config.Catalogue> { new Config.Catalogue(278, "Doors", 0, "移门") };
        try
        {
            Pick(view, view.togFrame, "Frames", "Frame");
            view.btnSaveScheme.onClick.Invoke();
            PlayerLoop.RunFrames(1);
            var save = UIMgr.Instance.GetUI("SaveColumnArkView").GetComponent<SaveColumnArkView>();
            save.nameInput.text = "Door A";
            save.btnConfirm.onClick.Invoke();
            BasicComponent saved = view.config;
            view.inputWidth.onEndEdit.Invoke("1000");
            view.btnSaveScheme.onClick.Invoke();
            // The thumbnail is taken half a second later, then the page asks whether to upload.
            Time.captureDeltaTime = 0.1f;
            PlayerLoop.RunFrames(10);

            Assert.Equal(-1, saved.mode);
            Assert.Equal(278, saved.cid);
            Assert.Equal(saved.id, view.config.id);
            Assert.Equal("Door A", view.config.name);
            string file = System.IO.File.ReadAllText(CommFun.CommFuns.GetFileLoadOutPath(view.config.storage_path));
            Assert.Equal(1000, ZalreRen.JsonHelper.ConvertClass<DoorComponent>(file).doorComponent.zoomWidth);
            Assert.True(System.IO.File.Exists(CommFun.CommFuns.GetFileLoadOutPath(view.config.thumbnail)));
            Assert.True(UIMgr.Instance.IsOpen("AffirmFrameView"));
            UIMgr.Instance.Close("AffirmFrameView");
        }
        finally
        {
            Time.captureDeltaTime = 0;
            Close(view);
        }
    }

    // Saved as a new scheme, a door keeps the tag picked in its save dialog.
    [Fact]
    public void ADoorSavedAsANewSchemeKeepsTheTagPickedInItsSaveDialog()
    {
        SlidingDoorDesignView view = Open();
        ConfigDataManger.Instance.slidingDoorCatalogue = new List<Config.Catalogue> { new Config.Catalogue(278, "Doors", 0, "移门") { tags = { new Config.CataTag { tag_id = 1, title = "北欧", group_id = 1, group_title = "风格" } } } };
        try
        {
            Pick(view, view.togFrame, "Frames", "Frame");
            view.btnSaveAsScheme.onClick.Invoke();
            PlayerLoop.RunFrames(2);
            var save = UIMgr.Instance.GetUI("SaveColumnArkView").GetComponent<SaveColumnArkView>();
            save.tagShowCtl.btnSearchTag.onClick.Invoke();
            PlayerLoop.RunFrames(2);
            MainStage.Click(save.tagShowCtl.tagSelectCtl.GetComponentInChildren<TagSelectItem>().togSelect);
            save.nameInput.text = "Door B";
            save.btnConfirm.onClick.Invoke();
            Assert.Equal(new[] { "北欧" }, view.config.labels);
            // The page asks whether to upload once the thumbnail is taken, half a second later.
            Time.captureDeltaTime = 0.1f;
            PlayerLoop.RunFrames(10);
            UIMgr.Instance.Close("AffirmFrameView");
        }
        finally
        {
            Time.captureDeltaTime = 0;
            Close(view);
        }
    }

    // A panel chosen for a frame that has none fills each gap that the strips leave in the
    // opening inside the rails: a middle strip 20 wide in an 800 x 2000 frame with 40 mm sides and
    // 50 mm rails leaves two gaps of 350 x 1900, one panel each, listed as the door's parts.
    [Fact]
    public void APanelFillsEachGapThatTheStripsLeaveInTheOpening()
    {
        SlidingDoorDesignView view = Open();
        Pick(view, view.togFrame, "Frames", "Frame");
        Pick(view, view.togJCComponent, "Strips", "Strip");
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        Pick(view, view.togJCComponent, "Panels", "Panel");

        List<ModelGroupCtl> panels = view.modelFrames.GetMGCsForChildOnType(ComponentType.芯板);
        Assert.Equal(2, panels.Count);
        Assert.All(panels, p => Assert.Equal(new Vector3(350, 1900, 5), p.GetSize));
        Assert.Equal(-0.185f, Mathf.Min(panels[0].GetLocalPositon().x, panels[1].GetLocalPositon().x), 3);
        Assert.Equal(0.185f, Mathf.Max(panels[0].GetLocalPositon().x, panels[1].GetLocalPositon().x), 3);
        Assert.Equal(3, view.currentDoor.components.Count);
        Close(view);
    }

    // The frame selected, the spread button sets its vertical strips at even steps across the
    // opening, so that the panels then chosen for it come out of one width: two strips 20 wide in
    // the 720 mm between the sides leave three panels of 227, 227 and 226.
    [Fact]
    public void SpreadingTheStripsOfAFrameGivesPanelsOfOneWidth()
    {
        SlidingDoorDesignView view = Open();
        Pick(view, view.togFrame, "Frames", "Frame");
        for (int i = 0; i < 2; i++)
        {
            // A strip chosen while the last one is selected would replace it.
            ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
            Pick(view, view.togJCComponent, "Strips", "Strip");
        }
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        ModelViewer.ActivateModelViewer.modelCtrl.Select(view.modelFrames, true);
        view.averageBtnH.onClick.Invoke();
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        Pick(view, view.togJCComponent, "Panels", "Panel");

        List<ModelGroupCtl> panels = view.modelFrames.GetMGCsForChildOnType(ComponentType.芯板);
        panels.Sort((a, b) => a.GetLocalPositon().x.CompareTo(b.GetLocalPositon().x));
        Assert.Equal(new[] { 227, 227, 226 }, panels.ConvertAll(p => p.zoomWidth));
        Close(view);
    }

    // The panels are laid out by the strips, so deleting a strip deletes every panel with it and
    // the door's parts list is left empty; the frame itself offers no delete.
    [Fact]
    public void DeletingAStripDeletesEveryPanelAndTheFrameOffersNoDelete()
    {
        SlidingDoorDesignView view = Open();
        ModelController models = ModelViewer.ActivateModelViewer.modelCtrl;
        Pick(view, view.togFrame, "Frames", "Frame");
        Pick(view, view.togJCComponent, "Strips", "Strip");
        models.ClearSelected();
        Pick(view, view.togJCComponent, "Panels", "Panel");
        models.Select(view.modelFrames, true);
        bool frameDelete = view.btnDelete.gameObject.activeSelf;
        models.ClearSelected();
        models.Select(view.modelFrames.GetMGCsForChildOnType(ComponentType.竖条)[0], true);
        view.btnDelete.onClick.Invoke();

        Assert.False(frameDelete);
        Assert.Empty(view.modelFrames.GetMGCsForChildOnType(ComponentType.芯板));
        Assert.Empty(view.modelFrames.GetMGCsForChildOnType(ComponentType.竖条));
        Assert.Empty(view.currentDoor.components);
        Close(view);
    }

    // A size typed out of the range of its field is held to the range's end; one that is not a
    // number gives the field's default.
    [Fact]
    public void ASizeOutOfRangeIsHeldToTheRangeAndANonNumberGivesTheDefault()
    {
        SlidingDoorDesignView view = Open();
        Pick(view, view.togFrame, "Frames", "Frame");
        view.inputWidth.onEndEdit.Invoke("5000");
        view.inputHeight.onEndEdit.Invoke("100");
        Assert.Equal(new Vector3(3000, 300, 33), view.modelFrames.GetSize);
        Assert.Equal("300", view.inputHeight.text);

        view.inputWidth.onEndEdit.Invoke("wide");
        Assert.Equal(800, view.modelFrames.zoomWidth);
        Close(view);
    }

    // A strip clicked shows its info window, where it is moved within the frame: set to 75 % of the
    // 720 mm opening in the percentage view of the X button, it stands 180 right of the frame's
    // centre, and a depth position typed moves it only in depth. Split in three, the opening then
    // has two strips spread across it.
    [Fact]
    public void AStripSetByPercentageOrTypedStaysInItsFrameAndSplits()
    {
        SlidingDoorDesignView view = Open();
        Pick(view, view.togFrame, "Frames", "Frame");
        Pick(view, view.togJCComponent, "Strips", "Strip");
        ModelGroupCtl strip = view.modelFrames.GetMGCsForChildOnType(ComponentType.竖条)[0];
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        FclDesignTests.Click(strip.childMAMs[0]);
        view.modelInfoWindow.btnPerX.onClick.Invoke();
        PercentageView percentage = UIMgr.Instance.GetUI("PercentageView").GetComponent<PercentageView>();
        percentage.inputPreValue.text = "75";
        percentage.inputPreValue.onEndEdit.Invoke("75");
        percentage.closeBtn.onClick.Invoke();
        view.modelInfoWindow.inputZ.text = "5";
        view.modelInfoWindow.inputZ.onEndEdit.Invoke("5");
        Assert.Equal((180, 0, 5), Millimetres(strip));

        view.averageBtnH.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        SplitAreaView split = UIMgr.Instance.GetUI("SplitAreaView").GetComponent<SplitAreaView>();
        split.inputFieldSplitNum.text = "3";
        split.inputFieldSplitNum.onEndEdit.Invoke("3");
        split.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        Assert.Equal(new[] { (-123, 0, 5), (124, 0, 5) }, view.modelFrames.GetMGCsForChildOnType(ComponentType.竖条).Select(Millimetres).OrderBy(p => p.Item1));
        Close(view);
    }

    // The UV zoom button, the frame selected, fits the texture to the frame's boards and does not
    // turn it.
    [Fact]
    public void TheUVZoomButtonFitsTheTextureAndDoesNotTurnIt()
    {
        SlidingDoorDesignView view = Open();
        Pick(view, view.togFrame, "Frames", "Frame");
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        ModelViewer.ActivateModelViewer.modelCtrl.Select(view.modelFrames, true);
        view.btnZoomUV.onClick.Invoke();

        ModelAttrModifier board = view.modelFrames.childMAMs[0];
        Assert.Equal((true, 0), (board.IsZoomUV(), board.degreeValue));
        Close(view);
    }

    static (int, int, int) Millimetres(ModelGroupCtl part)
    {
        Vector3 at = part.GetLocalPositon() * 1000;
        return (Mathf.RoundToInt(at.x), Mathf.RoundToInt(at.y), Mathf.RoundToInt(at.z));
    }

    // The page's return, confirmed, goes back to the home page.
    static void Close(SlidingDoorDesignView view)
    {
        view.Return();
        PlayerLoop.RunFrames(1);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(1);
    }

    // The home page's sliding door button, from the program run to Main, on a fresh start's
    // size: a new frame takes the page's last size, first 800 x 2000 x 33.
    static SlidingDoorDesignView Open()
    {
        MainStage.Start(Fill);
        SlidingDoorDesignView.currentWidth = 800;
        SlidingDoorDesignView.currentHeight = 2000;
        SlidingDoorDesignView.currentDepth = 33;
        Object.FindObjectOfType<HomePageView>().slidingDoorButton.btnBig.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        return UIMgr.Instance.GetUI("SlidingDoorDesignView").GetComponent<SlidingDoorDesignView>();
    }

    // A part picked from the model tab's kind of part, each tab clicked unless it shows.
    static void Pick(SlidingDoorDesignView view, Toggle kind, string catalogue, string item)
    {
        MainStage.TurnOn(view.togModel);
        MainStage.TurnOn(kind);
        Model.Pick(view.componentList, catalogue, item);
    }

    // The catalogues, and their models: an 800 x 2000 x 33 frame with 40 mm sides and 50 mm rails, a
    // strip and a panel, each of one board about its centre.
    static void Fill(DesignService.Server s)
    {
        s.Add("category", new Config.Catalogue(1, "Models", 0, null, new List<Config.Catalogue> { new Config.Catalogue(278, "Frames", 1),
            new Config.Catalogue(324, "Parts", 1, null, new List<Config.Catalogue> { new Config.Catalogue(325, "Strips", 324), new Config.Catalogue(326, "Panels", 324) }) }));
        Model.Panel(800, 2000, 33, new { thickness_Left = 40, thickness_Right = 40, thickness_Up = 50, thickness_Down = 50 }).Give(s, 21, "Frame", 278, "移门框");
        Model.Panel(20, 1900, 20).Give(s, 22, "Strip", 325, "竖条");
        Model.Panel(100, 100, 5).Give(s, 23, "Panel", 326, "芯板");
    }
}
