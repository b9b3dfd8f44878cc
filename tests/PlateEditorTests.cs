using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The plate editor opened from the home page, as the user opens it.
public class PlateEditorTests
{
    // The editor builds the 2000 x 1000 x 20 plate; a rectangle dragged over it with the
    // rectangle tool becomes a hole of the plate, and the toolbar's undo takes the hole away.
    [Fact]
    public void ARectangleDrawnOnThePlateBecomesAHoleThatUndoRemoves()
    {
        MainStage.Start(Fill);
        try
        {
            PlateController plate = Open();
            Assert.True(UIMgr.Instance.IsOpen("PlateEditorView"));
            Assert.Equal((2000, 1000, 20), (plate.mng.info.data.length, plate.mng.info.data.width, plate.mng.info.data.thickness));

            DrawHole(plate);
            var hole = Assert.Single(plate.mng.info.data.holes);
            Assert.Equal(new[] { (500, 300), (500, 600), (900, 600), (900, 300) }, hole.ps.Select(p => (p.x, p.y)));

            Object.FindObjectOfType<UIPlateTopCtrlGroup>().transform.Find("btn_chexiao").GetComponent<Button>().onClick.Invoke();
            Assert.Empty(plate.mng.info.data.holes);
            Close();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The plate clicked shows its panel, whose arc chamfer rounds the plate's four corners; none
    // chosen after takes the chamfer away, and the editor's close, confirmed, leaves it.
    [Fact]
    public void ThePlateChamferedAsAnArcRoundsItsFourCorners()
    {
        MainStage.Start(Fill);
        try
        {
            PlateController plate = Open();
            Click(plate, new Vector2(1000, 500));
            Button Item(string type) => Object.FindObjectOfType<PlatePlateInfo>().transform.Find("uIChamferingGroup/" + type + "/btn").GetComponent<Button>();
            PlateInfo info = plate.mng.info;
            var corners = new[] { info.cham_leftdown, info.cham_leftup, info.cham_rightdown, info.cham_rightup };

            MainStage.Click(Item("arc"));
            Assert.All(corners, c => Assert.Equal(Data.Common.ChamferingType.arc, (Data.Common.ChamferingType)c.cham.t));
            MainStage.Click(Item("none"));
            Assert.All(corners, c => Assert.Equal(Data.Common.ChamferingType.none, (Data.Common.ChamferingType)c.cham.t));
            Close();
            Assert.False(UIMgr.Instance.IsOpen("PlateEditorView"));
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The editor closed and opened again holds one plate manager, its own; closed, it leaves none
    // (the view's OnDestroy has its controller destroy the manager it made at the scene root).
    [Fact]
    public void TheEditorClosedTakesItsPlateManagerAway()
    {
        MainStage.Start(Fill);
        try
        {
            Open();
            Close();
            PlateController plate = Open();
            Assert.Same(plate.mng, Assert.Single(Object.FindObjectsOfType<PlateMng>()));
            Close();
            PlayerLoop.RunFrames(1);
            Assert.Empty(Object.FindObjectsOfType<PlateMng>());
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // A rectangle drawn on the plate, its hole clicked and then its lower edge shows the line's
    // panel, whose arc button makes that edge an arc of the plate; the editor is closed unsaved.
    [Fact]
    public void AHolesEdgeTurnedIntoAnArcOnItsPanelIsAnArcOfThePlate()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        try
        {
            PlateController plate = Open();
            DrawHole(plate);
            Click(plate, new Vector2(700, 450));
            Click(plate, new Vector2(700, 300));
            MainStage.Click(Object.FindObjectOfType<PlateLineInfo>().transform.Find("linegroup/arc/btn").GetComponent<Button>());

            // The hole's edges run round it from (500, 300); the last, back along y = 300, is the arc.
            var hole = Assert.Single(plate.mng.info.data.holes);
            Assert.Equal(new[] { 1, 1, 1, 2 }, hole.ls.Select(l => l.pars.Single(p => p.k == "t").v));
            Assert.Empty(errors);
            Close();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The outline tool opens the contour view on the newest picture; one of the sizes it takes
    // (a tall 700 x 1400) switches it on: the picture's frame shown, the picture's longer side sized
    // to its 1000 wide frame (500 x 1000) and within the frame, the anchor choice on with its red line
    // in place of its diamond, the whole-shape choice off, and the edge, preview and submit buttons
    // usable. (The outline itself is OpenCV's work, which follows and, where OpenCV does not load,
    // stops the view's start before its buttons are wired: the view is closed for the user.)
    [Fact]
    public void APictureOfTheSizesItTakesSwitchesTheOutlineViewOn()
    {
        MainStage.Start(Fill);
        try
        {
            Open();
            Directory.CreateDirectory(SDKCall.ImportPath);
            foreach (string file in Directory.GetFiles(SDKCall.ImportPath)) File.Delete(file);
            File.WriteAllBytes(Path.Combine(SDKCall.ImportPath, "outline.png"), new Texture2D(700, 1400).EncodeToPNG());
            Send(Object.FindObjectsOfType<UIPlateCtrlGroupItem>().First(i => i.type == PlateGroupType.draw_custom_polygon).tog.gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            PlayerLoop.RunFrames(2);

            var view = UIMgr.Instance.GetUI("ContourRecognitionView").GetComponent<VelviTra.ContourRecognitionView.ContourRecognitionView>();
            bool[] Shown(Toggle toggle) => new[] { toggle.transform.GetChild(0).gameObject.activeSelf, toggle.transform.GetChild(1).gameObject.activeSelf };
            Assert.True(view.srcImg.transform.parent.gameObject.activeSelf);
            Assert.Equal(new Vector2(500, 1000), view.srcImg.rectTransform.sizeDelta);
            Assert.True(((RectTransform)view.srcImg.transform.parent).rect.height >= 1000);
            Assert.Equal((true, false), (view.selectToggle.isOn, view.allSelectToggle.isOn));
            Assert.Equal(new[] { true, false, false, true }, Shown(view.selectToggle).Concat(Shown(view.allSelectToggle)));
            Assert.True(view.showEdgesButton.interactable && view.previewToggle.interactable && view.SumitButton.interactable);
            UIMgr.Instance.Close("ContourRecognitionView");
            Close();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The plate saved with the plates' class "Back plates" chosen in its save dialog, and its upload
    // confirmed, is listed in that class of the editor's template tab, which still lists the plates'
    // catalogue and its classes.
    [Fact]
    public void APlateSavedInAChosenClassIsListedInIt()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        try
        {
            Open();
            MainStage.Click(Object.FindObjectOfType<PlateEditorView>().transform.Find("btn_save").GetComponent<Button>());
            SavePlateView save = Object.FindObjectOfType<SavePlateView>();
            MainStage.Click(save.btnSetSaveCatalogue);
            CatalogueFrameView classes = Object.FindObjectOfType<CatalogueFrameView>();
            classes.oneDropdown.value = classes.oneDropdown.options.FindIndex(o => o.text == "Back plates");
            MainStage.Click(classes.btnConfirm);
            save.inputProjectName.text = "Shelf with holes";
            MainStage.Click(save.btnSave);
            FclDesignTests.Until(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
            PlayerLoop.RunFrames(1);
            MainStage.Click(AffirmFrameView.Instance.btnConfirm);
            FclDesignTests.Until(() => UIMgr.Instance.IsOpen("HintInfoView"));

            Send(Object.FindObjectsOfType<UIPlateCtrlGroupItem>().First(i => i.type == PlateGroupType.tab_mb).tog.gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            ComponentListView list = Object.FindObjectOfType<UIPlateRight>().GetComponentInChildren<ComponentListView>();
            Assert.Equal(new[] { "Plates(658)", "Shelf plates(659)", "Back plates(660)" }, list.GetComponentsInChildren<CatalogItem>().Select(c => c.name));
            MainStage.Click(list.GetComponentsInChildren<CatalogItem>().Single(c => c.name.StartsWith("Back plates")).GetComponent<Toggle>());
            Assert.Contains("Shelf with holes", list.GetComponentsInChildren<ComponentItem>().Select(i => i.textName.text));
            Assert.Empty(errors);
            Close();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The class picker opened, as a save dialog opens it, on a default class under the second of
    // two catalogues shows that catalogue and class, and picks that class.
    [Fact]
    public void TheClassPickerOpensOnADefaultUnderTheSecondCatalogue()
    {
        MainStage.Start(Fill);
        var second = new Config.Catalogue(2, "Cupboards", 0, null, new List<Config.Catalogue> { new Config.Catalogue(3, "Tall", 2), new Config.Catalogue(4, "Low", 2) });
        var catalogues = new List<Config.Catalogue> { new Config.Catalogue(1, "Shelves", 0, null, new List<Config.Catalogue> { new Config.Catalogue(5, "Wall", 1) }), second };
        CatalogueFrameView picker = null;
        UIMgr.Instance.Open("CatalogueFrameView", false, ca => (picker = ca.GetComponent<CatalogueFrameView>()).Init(catalogues, second.children[1]));
        Assert.Equal((1, 1, 4L), (picker.oneDropdown.value, picker.twoDropdown.value, picker.curCatalogue.id));
        UIMgr.Instance.Close("CatalogueFrameView");
    }

    // The editor opened by the home page's plate button. The camera moves into the 2D view in 0.3 s
    // tweens; the tools work once it is there.
    static PlateController Open()
    {
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().plateButton.btnBig.onClick.Invoke();
        Time.captureDeltaTime = 0.1f;
        PlayerLoop.RunFrames(30);
        return Object.FindObjectOfType<PlateController>();
    }

    // A rectangle dragged from (500, 300) to (900, 600) mm with the rectangle tool.
    static void DrawHole(PlateController plate)
    {
        Send(Object.FindObjectsOfType<UIPlateCtrlGroupItem>().First(i => i.type == PlateGroupType.draw_rect).tog.gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        PlateController2D view = plate.GetPlateController2D();
        GameObject events = ModelViewer.ActivateModelViewer.cameraEvents.gameObject;
        Vector2 from = view.WorldToScreenPoint_Orthographic(new Vector2(500, 300)), to = view.WorldToScreenPoint_Orthographic(new Vector2(900, 600));
        Send(events, from, ExecuteEvents.pointerDownHandler);
        Send(events, (from + to) / 2, ExecuteEvents.dragHandler);
        Send(events, to, ExecuteEvents.dragHandler);
        Send(events, to, ExecuteEvents.pointerUpHandler);
    }

    // A click in the 2D view at a point of the plate, in mm.
    static void Click(PlateController plate, Vector2 mm)
    {
        Vector2 at = plate.GetPlateController2D().WorldToScreenPoint_Orthographic(mm);
        Send(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, at, ExecuteEvents.pointerDownHandler);
        Send(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, at, ExecuteEvents.pointerUpHandler);
    }

    // The editor's close, confirmed in the dialog it asks.
    static void Close()
    {
        MainStage.Click(Object.FindObjectOfType<PlateEditorView>().transform.Find("btn_close_cha").GetComponent<Button>());
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
    }

    // The wood finish that a new plate takes (PlateMng.InitMaterial), which the material list holds
    // only when the service has it (Main and each editor's close, App.ExitModelShow, read the list).
    static void Wood(DesignService.Server service) => service.Add("component", new { name = "木纹_亚光", cid = 112, remark = "1", thumbnail = "stone.png", storage_path = "stone.zip" });

    // The wood finish and the plates' catalogue (658) with two classes.
    static void Fill(DesignService.Server service)
    {
        Wood(service);
        service.Add("category", new Config.Catalogue(658, "Plates", 0, null, new List<Config.Catalogue> { new Config.Catalogue(659, "Shelf plates", 658), new Config.Catalogue(660, "Back plates", 658) }));
    }

    static void Send<T>(GameObject target, Vector2 at, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current) { position = at }, handler);
        PlayerLoop.RunFrames(1);
    }
}
