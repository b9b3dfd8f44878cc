using System;
using System.Collections.Generic;
using System.Linq;
using Config;
using ModelClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The column cabinet editor, opened from the home page: a cabinet type picked in its new-cabinet
// dialog from the service's cabinet catalogue (85) with the sizes the program holds for it, a size
// picked from the type's list, the cabinet's frame and parts picked from the parts' catalogue (2,
// under the models' root 1) whose models the service serves, and the editor left for the home page.
public class ColumnArkTests
{
    static void Fill(DesignService.Server s)
    {
        // Both types are tagged long-hang area (长衣区), which a cabinet with an inside over 1200 mm high is.
        object[] tags = { new { tag_id = 1, title = "长衣区", group_id = 1, group_title = "Areas" } };
        s.Add("category", new { id = 85, name = "整柜", children = new[] { new { id = 95, name = "衣柜", pid = 85,
            children = new[] { new { id = 200, name = "单列", pid = 95, tags }, new { id = 201, name = "多列", pid = 95, tags } } } } });
        Parts(s);
        // A part whose model file comes empty, so it can't be read (in no catalogue the editor lists).
        s.PutFile("model3199.bundle", new byte[0]);
        s.Add("component", new { id = 3199, name = "Unreadable", cid = 316, update_time = 1, storage_path = "model3199.bundle", thumbnail = "model3102.png" });
    }

    // The parts' catalogue and models: a frame of 18 mm boards (of the cabinets' catalogue 15, whose
    // identity 106 is the frames' kind), a shelf, a door (104), a drawer front (108) and a drawer.
    internal static void Parts(DesignService.Server s)
    {
        s.Add("category", new Catalogue(1, "Models", 0, null, new List<Catalogue> { new Catalogue(2, "Parts", 1, null, new List<Catalogue> {
            new Catalogue(15, "Frames", 2, "106"), new Catalogue(312, "Shelves", 2), new Catalogue(313, "Doors", 2, "104"),
            new Catalogue(314, "Fronts", 2, "108"), new Catalogue(315, "Drawers", 2) }) }));
        Model.Cabinet(1200, 2400, 600).Give(s, 3101, "Frame", 15, "外框");
        Model.Cabinet(800, 2000, 500).Give(s, 3106, "Narrow frame", 15, "外框");
        Model.Shelf(564, 500).Give(s, 3102, "Shelf", 312, "横板");
        Model.Panel(500, 2000, 18).Give(s, 3103, "Door", 313, "平开门");
        Model.Panel(500, 200, 18).Give(s, 3104, "Front", 314, "抽面");
        Model.Panel(500, 200, 450).Give(s, 3105, "Drawer", 315, "外抽");
    }

    [Fact]
    public void ATypeAndSizePickedInTheNewCabinetDialogAreTheCabinetsSize()
    {
        CoumnArkDesignCtl ark = Open();
        Assert.True(ark.rectNewCoumnArk.gameObject.activeSelf);
        Assert.Equal("衣柜", Assert.Single(ark.dropDownCatalogue.options).text);

        New(ark, "多列");
        Assert.False(ark.rectNewCoumnArk.gameObject.activeSelf);
        Assert.Equal(("衣柜", "多列", "1600", "2100", "550"), (ark.textCatalogueInfo.text, ark.textNameInfo.text,
            ark.inputWidthInfo.text, ark.inputHeightInfo.text, ark.inputThickInfo.text));
        Assert.Equal(5, ark.redactDropDown.options.Count);
        ark.redactDropDown.value = 1;
        Assert.Equal(("三门", "2400"), (ark.redactDropDown.options[1].text, ark.inputWidthInfo.text));
        Assert.Equal((2400, 2100, 550), (CoumnArkDesignCtl.currentWidth, CoumnArkDesignCtl.currentHeight, CoumnArkDesignCtl.currentThick));
        Close(ark);
    }

    // The dialog's types are one group: the first, clicked again after another, is the new cabinet's.
    [Fact]
    public void TheTypeClickedLastInTheNewCabinetDialogIsTheCabinets()
    {
        CoumnArkDesignCtl ark = Open();
        MainStage.Click(Type(ark, "多列"));
        New(ark, "单列");
        Assert.Equal("单列", ark.textNameInfo.text);
        Close(ark);
    }

    // A one-column cabinet (450 x 2100 x 550) gets its frame, then a shelf, a door, a drawer and its
    // front from the catalogue, each fitted to the frame, the part selected with its info window
    // open, and each add ends in the cabinet's record, which lists the parts' components.
    [Fact]
    public void ACabinetGetsItsFrameAShelfADoorAndADrawerFromTheCatalogue()
    {
        CoumnArkDesignCtl ark = Open();
        List<string> errors = MainStage.Logged(LogType.Exception);
        New(ark, "单列");

        Pick(ark, "Frames", "Frame");
        ModelGroupCtl frame = Frame(ark);
        Assert.Equal((3101, new Vector3(450, 2100, 550)), (frame.componentId, frame.GetSize));
        Pick(ark, "Shelves", "Shelf");
        Pick(ark, "Doors", "Door");
        Pick(ark, "Drawers", "Drawer");
        Pick(ark, "Fronts", "Front");

        Assert.Equal(new Vector3(414, 18, 550), Part(frame, ComponentType.横板).GetSize);
        Assert.Equal(new Vector3(450, 2100, 18), Part(frame, ComponentType.平开门).GetSize);
        Assert.Equal(414, Part(frame, ComponentType.外抽).zoomWidth);
        ModelGroupCtl front = Part(frame, ComponentType.抽面);
        Assert.Equal(new Vector3(414, 200, 18), front.GetSize);
        Assert.Contains(front.childMAMs[0], ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList);
        Assert.True(ark.modelInfoWindow.gameObject.activeInHierarchy);
        Assert.Equal(new long[] { 3101, 3102, 3103, 3104, 3105 }, ark.currentColumnArk.componentIDs.OrderBy(id => id));
        Assert.Empty(errors);
        Close(ark);
    }

    // A frame picked for a cabinet that has one asks to replace it, and confirmed, is the cabinet's
    // one frame.
    [Fact]
    public void AnotherFramePickedReplacesTheCabinetsFrame()
    {
        CoumnArkDesignCtl ark = Open();
        New(ark, "单列");
        Pick(ark, "Frames", "Frame");

        Pick(ark, "Frames", "Narrow frame");
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(2);

        ModelGroupCtl frame = Assert.Single(UnityEngine.Object.FindObjectsOfType<ModelGroupCtl>(), m => m.componentType == ComponentType.外框);
        Assert.Same(frame, Frame(ark));
        Assert.Equal(3106, frame.componentId);
        Close(ark);
    }

    // A saved cabinet, a shelf and a part whose model can't be read in it, loads as the design's
    // cabinet swap loads it (JsonConvertColumnArkForFCL) and as a scheme's cabinets load
    // (JsonConvertColumnArk): each load ends with the frame holding the shelf.
    [Fact]
    public void ASavedCabinetWithAPartThatCantBeReadStillLoads()
    {
        CoumnArkDesignCtl ark = Open();
        New(ark, "单列");
        ColumnArk Saved()
        {
            var saved = new ColumnArk { shellComponent = new ComponentModel { componentID = "3101", name = "Frame" } };
            saved.components.Add(new ComponentModel { componentID = "3102", name = "Shelf" });
            saved.components.Add(new ComponentModel { componentID = "3199", name = "Unreadable" });
            return saved;
        }
        var loaded = new List<ModelGroupCtl>();
        Transform parent = ModelViewer.ActivateModelViewer.modelParent;
        JsonConvertModel.Instance.JsonConvertColumnArkForFCL(Saved(), parent, call: loaded.Add);
        JsonConvertModel.Instance.JsonConvertColumnArk(Saved(), parent, call: loaded.Add, isAsync: false);
        FclDesignTests.Until(() => loaded.Count == 2);
        foreach (ModelGroupCtl frame in loaded)
        {
            Assert.Contains(frame.GetChildsComponent<ModelGroupCtl>(), m => m.componentId == 3102);
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(frame);
        }
        Close(ark);
    }

    // A cabinet's door (450 x 2100) clicked and split by average, 3 rows by 2 columns typed in the
    // dialog that the split button opens: six doors of 225 x 700; the bottom left one split by size,
    // 250 from the bottom: it keeps its upper 450 and a door of 250 stands under it.
    [Fact]
    public void ADoorSplitByAverageAndBySizeIsThePiecesTyped()
    {
        CoumnArkDesignCtl ark = Open();
        List<string> errors = MainStage.Logged(LogType.Exception);
        New(ark, "单列");
        Pick(ark, "Frames", "Frame");
        Pick(ark, "Doors", "Door");
        ModelGroupCtl frame = Frame(ark);

        SplitSelectFrameView split = Split(ark, Part(frame, ComponentType.平开门));
        split.inputFieldRow.onEndEdit.Invoke("3");
        split.inputFieldRank.onEndEdit.Invoke("2");
        split.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(3);
        Assert.Equal(new[] { (225, 700, -112, 350), (225, 700, -112, 1050), (225, 700, -112, 1750),
            (225, 700, 112, 350), (225, 700, 112, 1050), (225, 700, 112, 1750) }, Doors(frame));

        split = Split(ark, frame.GetMGCsForChildOnType(ComponentType.平开门, true, false).OrderBy(d => d.GetLocalPositon().x + d.GetLocalPositon().y).First());
        MainStage.Click(split.togDimension);
        MainStage.Click(split.togDown);
        split.inputFieldSize.onEndEdit.Invoke("250");
        split.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(3);
        Assert.Equal(new[] { (225, 250, -112, 125), (225, 450, -112, 475), (225, 700, -112, 1050), (225, 700, -112, 1750),
            (225, 700, 112, 350), (225, 700, 112, 1050), (225, 700, 112, 1750) }, Doors(frame));
        Assert.Empty(errors);
        Close(ark);
    }

    // A door split by size once its seam is typed: a size past the door leaves the rest the least
    // height, 18.
    [Fact]
    public void ADoorSplitBySizeAfterItsSeamLeavesTheRestItsLeastHeight()
    {
        CoumnArkDesignCtl ark = Open();
        New(ark, "单列");
        Pick(ark, "Frames", "Frame");
        Pick(ark, "Doors", "Door");
        ModelGroupCtl frame = Frame(ark);
        SplitSelectFrameView split = Split(ark, Part(frame, ComponentType.平开门));
        MainStage.Click(split.togDimension);
        MainStage.Click(split.togDown);
        split.inputSeam.onEndEdit.Invoke("100");
        split.inputFieldSize.onEndEdit.Invoke("5000");
        split.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(3);
        Assert.Equal(18, Doors(frame).Min(d => d.Item2));
        Close(ark);
    }

    // A cabinet with two drawers, each with its front, the first drawer's front locked: both
    // drawers opened together, the second one opens and the locked one stays shut.
    [Fact]
    public void OfTwoDrawersOpenedTheOneWhoseFrontIsLockedStaysShut()
    {
        CoumnArkDesignCtl ark = Open();
        New(ark, "单列");
        Pick(ark, "Frames", "Frame");
        Pick(ark, "Drawers", "Drawer");
        Pick(ark, "Fronts", "Front");
        Pick(ark, "Drawers", "Drawer");
        Pick(ark, "Fronts", "Front");
        List<ModelGroupCtl> drawers = Frame(ark).GetMGCsForChildOnType(ComponentType.外抽, true, false);
        Part(drawers[0], ComponentType.抽面).isLock = true;

        FCLComm.OpenDoor(drawers, true, true);
        Assert.Equal(new[] { false, true }, drawers.Select(d => d.GetComponent<ChouTiCtl>().isOpen));
        Close(ark);
    }

    // A cabinet saved as a new scheme keeps the tags that its save dialog shows for it.
    [Fact]
    public void ACabinetSavedAsANewSchemeKeepsTheTagsOfItsSaveDialog()
    {
        CoumnArkDesignCtl ark = Open();
        New(ark, "单列");
        Pick(ark, "Frames", "Frame");
        ark.btnSaveAsScheme.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        SaveColumnArkView save = UIMgr.Instance.GetUI("SaveColumnArkView").GetComponent<SaveColumnArkView>();
        Assert.Equal(new[] { "长衣区" }, save.tagShowCtl.GetTags());
        save.nameInput.text = "Long wardrobe";
        save.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(10);

        BelraDor.BasicComponent saved = ConfigDataManger.Instance._localComponentDic.Values.Single(c => c.name == "Long wardrobe");
        Close(ark);
        Assert.Equal(new[] { "长衣区" }, saved.labels);
    }

    // The frame's doors: width, height and the centre's x and y in the frame, in mm, left to right and
    // bottom to top.
    static IEnumerable<(int, int, int, int)> Doors(ModelGroupCtl frame) => frame.GetMGCsForChildOnType(ComponentType.平开门, true, false)
        .Select(d => (d.zoomWidth, d.zoomHigh, Mathf.RoundToInt(d.GetLocalPositon().x * 1000), Mathf.RoundToInt(d.GetLocalPositon().y * 1000))).OrderBy(d => (d.Item3, d.Item4));

    // A part clicked in the 3D view and the split button clicked: the split dialog.
    static SplitSelectFrameView Split(CoumnArkDesignCtl ark, ModelGroupCtl part)
    {
        FclDesignTests.Click(part.childMAMs[0]);
        ark.btnSplit.onClick.Invoke();
        return UIMgr.Instance.GetUI("SplitSelectFrameView").GetComponent<SplitSelectFrameView>();
    }

    // The home page's cabinet button, from the program run to Main.
    static CoumnArkDesignCtl Open()
    {
        MainStage.Start(Fill);
        UnityEngine.Object.FindObjectOfType<HomePageView>().cabinetButton.btnBig.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        // The parts' size labels turn to the camera a tenth of a second after they show.
        Time.captureDeltaTime = 0.1f;
        return UIMgr.Instance.GetUI("ColumnArkDesignView").GetComponent<CoumnArkDesignCtl>();
    }

    // A type picked in the new-cabinet dialog and saved.
    static void New(CoumnArkDesignCtl ark, string type)
    {
        MainStage.Click(Type(ark, type));
        ark.btnNewSave.onClick.Invoke();
        PlayerLoop.RunFrames(1);
    }

    static Toggle Type(CoumnArkDesignCtl ark, string type) =>
        Array.Find(ark.togCoumnArkItem.transform.parent.GetComponentsInChildren<Toggle>(), t => t.name == type);

    // A part picked from the model tab's parts list, each tab clicked unless it shows.
    static void Pick(CoumnArkDesignCtl ark, string catalogue, string item)
    {
        MainStage.TurnOn(ark.togModel);
        MainStage.TurnOn(ark.togJCComponent);
        Model.Pick(ark.componentListView, catalogue, item);
    }

    static ModelGroupCtl Frame(CoumnArkDesignCtl ark) => (ModelGroupCtl)typeof(CoumnArkDesignCtl)
        .GetField("modelFrames", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ark);

    static ModelGroupCtl Part(ModelGroupCtl frame, ComponentType type) => Assert.Single(frame.GetMGCsForChildOnType(type, true, false));

    // The editor's return, confirmed, goes back to the home page.
    static void Close(CoumnArkDesignCtl ark)
    {
        ark.returnBtn.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        Time.captureDeltaTime = 0;
        Assert.False(UIMgr.Instance.IsOpen("ColumnArkDesignView"));
        Assert.True(UIMgr.Instance.GetUI("HomePageView").activeSelf);
    }
}
