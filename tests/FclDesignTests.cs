using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Config;
using ModelClass;
using PELDALIA.RoomScene;
using UIClass;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The made-to-measure cabinet: picked in the scheme chooser that the home page opens, and opened
// in its design view in its room, where a cabinet is picked from the parts' catalogue, sized and
// given a shelf. The tests of the class go on in the one design view.
public class FclDesignTests
{
    // From Main, the home page's button opens the chooser on the cabinets' first category and type,
    // which lists the service's schemes of that type; the user types the size, asks again, and
    // clicks the scheme, whose file is fetched and opened in the design view at that size, in the
    // room that the service's component 2513 models, its 100 mm walls around the design.
    [Fact]
    public void ASchemePickedInTheChooserOpensInTheDesignView()
    {
        List<string> errors = Open();

        Assert.True(UIMgr.Instance.IsOpen("FCLDesignView"));
        Assert.Same(UIMgr.Instance.GetUI("FCLDesignView").GetComponent<FCLDesignCrl>(), FCLDesignCrl.Instance);
        Assert.Equal(500, FCLDesignCrl.Instance.fclConfig.id);
        Assert.Equal(new Vector3(1200, 2400, 600), FCLDesignCrl.Instance.rootMgc.GetSize);
        Assert.Equal((2513, new Vector3(1400, 2600, 800)), (RoomCtrl.Instance.mgc.componentId, RoomCtrl.Instance.mgc.GetSize));
        Assert.Empty(errors);
    }

    // A cabinet picked from the model tab's parts and confirmed stands in the design; the width
    // typed in the design's info window stretches it and its boards; clicked, it shows its info;
    // a shelf picked for it goes in between its sides and follows the next width, and the shelf
    // clicked shows its own info.
    [Fact]
    public void ACabinetPickedFromTheCatalogueIsStretchedByTheDesignsWidthAndGetsAShelf()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl cabinet = AddCabinet(fcl);
        Assert.Equal((3101, new Vector3(1200, 2400, 600)), (cabinet.componentId, cabinet.GetSize));

        Width(fcl, "1500");
        Assert.Equal(new Vector3(1500, 2400, 600), cabinet.GetSize);
        Assert.Equal(1464, cabinet.boardDic[BoardDirection.顶板][0].zoomWidth);
        Click(cabinet.boardDic[BoardDirection.左侧板][0]);
        Assert.Equal(("Frame", "1500"), (fcl.modelInfoWindow.titleName.text, fcl.modelInfoWindow.inputWidth.text));
        Pick(fcl, "Shelves", "Shelf");
        ModelGroupCtl shelf = Assert.Single(cabinet.GetMGCsForChildOnType(ComponentType.横板));
        Assert.Equal(new Vector3(1464, 18, 600), shelf.GetSize);
        Width(fcl, "1800");
        Assert.Equal(1764, shelf.zoomWidth);
        Click(shelf.childMAMs[0]);
        Assert.True(fcl.modelInfoWindow.gameObject.activeInHierarchy);
        Assert.Equal(("Shelf", "1764", "18"), (fcl.modelInfoWindow.titleName.text, fcl.modelInfoWindow.inputWidth.text, fcl.modelInfoWindow.inputHeight.text));
        Assert.Empty(errors);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(cabinet);
    }

    // With AI on, a cabinet's board clicked: the AI's suggestions for the cabinet are the cards
    // under the design, each named after its part: the frame itself and the top board that goes
    // with a frame (component 3, here the start's basic panel).
    [Fact]
    public void WithAIOnABoardClickedShowsTheSuggestionsAsNamedCards()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl cabinet = AddCabinet(fcl);
        MainStage.TurnOn(fcl.togAI);
        Click(cabinet.boardDic[BoardDirection.左侧板][0]);

        RectTransform cards = fcl.downComponentListView.uiScroller.scrollRect.content;
        Assert.Equal(new[] { "Frame", "Panel" }, cards.GetComponentsInChildren<ComponentItem>().Select(c => c.textName.text));
        Assert.Empty(errors);
        MainStage.Click(fcl.togAI);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(cabinet);
    }

    // A door hung on a cabinet's side and bent along a path in its deform window: each corner type
    // clicked rebuilds the bend from the door's untouched board, so six edits keep its vertex count.
    [Fact]
    public void ADoorBentSixTimesKeepsItsVertexCount()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl cabinet = AddCabinet(fcl);
        Click(cabinet.boardDic[BoardDirection.左侧板][0]);
        Pick(fcl, "Doors", "Door");
        ModelGroupCtl door = Assert.Single(cabinet.GetMGCsForChildOnType(ComponentType.平开门, true, false));
        Click(door.childMAMs[0]);
        MeshFilter board = door.childMAMs[0].GetComponent<MeshFilter>();
        int flat = board.sharedMesh.vertices.Length;
        fcl.modelInfoWindow.btnDeformed.onClick.Invoke();
        PlayerLoop.RunFrames(3);
        BendingPointItem bend = fcl.modelInfoWindow.deformedInfoWindow.bendPointItem;
        MainStage.Click(bend.togPath);
        int bent = board.sharedMesh.vertices.Length;
        Assert.NotEqual(flat, bent);
        foreach (Toggle corner in new[] { bend.togArcCorner, bend.togCutCorner, bend.togArcUnCorner, bend.togNoneCorner, bend.togArcCorner })
        {
            MainStage.Click(corner);
            Assert.Equal(bent, board.sharedMesh.vertices.Length);
        }
        Assert.Empty(errors);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(cabinet);
    }

    // The chooser's cloud, local and company tabs are one group: the local tab clicked lists alone
    // the schemes that the start downloaded, not one that the service has published since.
    [Fact]
    public void TheChoosersLocalTabListsTheDownloadedSchemesAlone()
    {
        MainStage.Start(FillWithEndShelf).Add("component", new { name = "New wardrobe", cid = 87, update_time = 2, width = 1200, height = 2400, depth = 600,
            storage_path = DesignService.Server.FileHost + "wardrobe.json", thumbnail = DesignService.Server.FileHost + "wardrobe.png" });
        // The chooser, opened from the home page, or shown again when the design that the class's
        // other tests open from it is closed, unsaved; the cloud tab lists both schemes of the size.
        if (UIMgr.Instance.IsOpen("FCLDesignView"))
        {
            UIMgr.Instance.GetUI("FCLDesignView").GetComponent<FCLDesignView>().CloseButton.onClick.Invoke();
            PlayerLoop.RunFrames(2);
            (UIMgr.Instance.IsOpen("SaveAffirmFrameView") ? SaveAffirmFrameView.Instance.btnCancel : AffirmFrameView.Instance.btnConfirm).onClick.Invoke();
        }
        else UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnDZXT.btnBig.onClick.Invoke();
        FCLSimpleCtl chooser = FCLSelectView.Instance.simpleTR;
        chooser.simple_Input01.onEndEdit.Invoke("1200");
        chooser.simple_Input02.onEndEdit.Invoke("2400");
        chooser.btn_GetProject.onClick.Invoke();
        Until(() => chooser.CurrPreviewListDatas.Count == 2);
        MainStage.Click(chooser.togLocality);

        Assert.Equal(new[] { "Wardrobe" }, chooser.CurrPreviewListDatas.Select(b => b.name));
        FCLSelectView.Instance.CloseBtn.onClick.Invoke();
    }

    // A cabinet's door (1200 x 2400) clicked and split by average, 2 rows by 2 columns typed in the
    // dialog that the split button opens: the door is four doors of 600 x 1200, one in each quarter.
    [Fact]
    public void ADoorSplitByAverageIsADoorInEachRowAndColumn()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl cabinet = AddCabinet(fcl);
        Click(cabinet.boardDic[BoardDirection.左侧板][0]);
        Pick(fcl, "Doors", "Door");
        Click(Assert.Single(cabinet.GetMGCsForChildOnType(ComponentType.平开门, true, false)).childMAMs[0]);
        fcl.btnSplit.onClick.Invoke();
        SplitSelectFrameView split = UIMgr.Instance.GetUI("SplitSelectFrameView").GetComponent<SplitSelectFrameView>();
        split.inputFieldRow.onEndEdit.Invoke("2");
        split.inputFieldRank.onEndEdit.Invoke("2");
        split.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(3);

        List<ModelGroupCtl> doors = cabinet.GetMGCsForChildOnType(ComponentType.平开门, true, false);
        Assert.All(doors, d => Assert.Equal(new Vector3(600, 1200, 18), d.GetSize));
        Assert.Equal(new[] { (-300, 600), (-300, 1800), (300, 600), (300, 1800) }, doors.Select(d =>
            (Mathf.RoundToInt(d.GetLocalPositon().x * 1000), Mathf.RoundToInt(d.GetLocalPositon().y * 1000))).OrderBy(p => p));
        Assert.Empty(errors);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(cabinet);
    }

    // A shelf whose left and right ends are 100 mm parts: its edit window, opened from its info
    // window after the left end's toggle was turned on there for another such shelf, shows this
    // shelf's own 100 mm left end, its toggle off and its field open to typing.
    [Fact]
    public void TheEditWindowShowsTheSpacingOfTheShelfItIsOpenedOn()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl cabinet = AddCabinet(fcl);
        EditableInfoWindow edit = fcl.modelInfoWindow.editableInfoWindow;
        foreach (bool first in new[] { true, false })
        {
            Click(cabinet.boardDic[BoardDirection.左侧板][0]);
            Pick(fcl, "Shelves", "End shelf");
            ModelGroupCtl shelf = cabinet.GetMGCsForChildOnType(ComponentType.横板).Last();
            Click(shelf.childMAMs[0]);
            fcl.modelInfoWindow.btnEditMore.onClick.Invoke();
            if (first) MainStage.Click(edit.togLeft);
            else Assert.Equal((false, "100", true), (edit.togLeft.isOn, edit.leftInput.text, edit.leftInput.interactable));
            edit.btnClose.onClick.Invoke();
        }
        Assert.Empty(errors);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(cabinet);
    }

    // Full screen clicked on hides the design's move and zoom handles once its fade has run;
    // clicked off again, they show once the fade back has run.
    [Fact]
    public void LeavingFullScreenShowsTheDesignsHandlesAgain()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        UIDesignScheme scheme = UIDesignCtl.Instance.activateScheme;
        MainStage.Click(fcl.togFullScreen);
        PlayerLoop.RunFrames(15);
        Assert.Equal(0, scheme.canvasGroup_V.alpha);
        MainStage.Click(fcl.togFullScreen);
        PlayerLoop.RunFrames(15);
        Assert.Equal((false, 1f), (fcl.togFullScreen.isOn, scheme.canvasGroup_V.alpha));
        Assert.Empty(errors);
    }

    // With every step undone, back to the design as opened, AR mode turned on, a photo background
    // asked for and, no photo picked, off again unlocks undo, which then leaves the design as it is.
    [Fact]
    public void UndoWithNoStepLeftLeavesTheDesignAsItIs()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        void Undo() { fcl.btnUndo.onClick.Invoke(); Until(() => !fcl.isExecute); }
        while (fcl.btnUndo.interactable) Undo();
        MainStage.Click(fcl.ARTog);
        Until(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
        AffirmFrameView.Instance.btnCancel.onClick.Invoke();
        Assert.True(fcl.btnUndo.interactable && !fcl.ARTog.isOn);
        ModelGroupCtl design = fcl.rootMgc;
        Undo();
        Assert.Same(design, fcl.rootMgc);
        MainStage.TurnOn(fcl.togRoom);
        Assert.Empty(errors);
    }

    // A cabinet whose model comes with its door, opened by the design's open-door button and
    // closed again: each time, the design is told that the doors are done.
    [Fact]
    public void TheDesignIsToldWhenTheDoorsOfACabinetHaveOpenedAndClosed()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl cabinet = AddCabinet(fcl, "Frame with door");
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        List<string> logged = MainStage.Logged(LogType.Log);
        fcl.btnOpenDoor.onClick.Invoke();
        PlayerLoop.RunFrames(40);
        MainStage.Click(fcl.togOpenDoor_full);
        PlayerLoop.RunFrames(40);
        Assert.Equal(new[] { "开门动作执行完成True", "开门动作执行完成False" }, logged.Where(l => l.StartsWith("开门动作执行完成")).Select(l => l.Split('\n')[0]));
        Assert.Empty(errors);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(cabinet);
    }

    // A top filler of 100 typed in the design's info window over a corner unit in a group, as the
    // units of an opened scheme are: the unit gets a piece over each arm, and both pieces take
    // the unit's group, so they are picked with it.
    [Fact]
    public void BothTopFillerPiecesOverACornerUnitTakeItsGroup()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl corner = AddCabinet(fcl, "Corner frame");
        corner.groupID = 7;
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        fcl.btnFCLInfo.onClick.Invoke();
        fcl.fclInfoWindow.inputUpShut.onEndEdit.Invoke("100");
        Until(() => fcl.rootMgc.GetMGCsForChildOnType(ComponentType.外框, false).Count == 3);
        long[] groups = fcl.rootMgc.GetMGCsForChildOnType(ComponentType.外框, false).Where(m => m.componentId == 96395).Select(m => m.groupID).ToArray();
        fcl.fclInfoWindow.inputUpShut.onEndEdit.Invoke("0");
        fcl.fclInfoWindow.btnClose.onClick.Invoke();

        Assert.Equal(new[] { 7L, 7L }, groups);
        Assert.Empty(errors);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(corner);
    }

    // A full-height unit of the kitchen cabinets' catalogue: a top filler of 100 typed in the
    // design's info window shrinks it to stand under the filler, still on the floor.
    [Fact]
    public void ANewTopFillerShrinksAFullHeightKitchenUnitOnTheFloor()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl unit = AddCabinet(fcl, "Kitchen frame");
        unit.component.cid = 476;
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        fcl.btnFCLInfo.onClick.Invoke();
        fcl.fclInfoWindow.inputUpShutCG.onEndEdit.Invoke("100");
        Until(() => fcl.rootMgc.GetMGCsForChildOnType(ComponentType.外框, false).Count == 2);
        (int, int) placed = (unit.GetLP_Y, unit.zoomHigh);
        fcl.fclInfoWindow.inputUpShutCG.onEndEdit.Invoke("0");
        fcl.fclInfoWindow.btnClose.onClick.Invoke();

        Assert.Equal((0, 2300), placed);
        Assert.Empty(errors);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(unit);
    }

    // A cabinet with no back panel, one with an 18 mm and one with a 9 mm back panel: the design's
    // info window shows that the thicknesses differ, and that text left unedited changes neither;
    // the thickness of 12 then typed is both back panels'.
    [Fact]
    public void TheBackPanelThicknessTypedIsTakenWhenTheFirstCabinetHasNoBackPanel()
    {
        List<string> errors = Open();
        FCLDesignCrl fcl = FCLDesignCrl.Instance;
        ModelGroupCtl plain = AddCabinet(fcl);
        ModelGroupCtl backed = AddCabinet(fcl, "Frame with back");
        ModelGroupCtl thin = AddCabinet(fcl, "Frame with thin back");
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        fcl.btnFCLInfo.onClick.Invoke();
        Assert.Equal(new[] { plain, backed, thin }, fcl.fclInfoWindow.arkMgc);
        Assert.Equal("-", fcl.fclInfoWindow.inputBackboard.text);
        fcl.fclInfoWindow.inputBackboard.onEndEdit.Invoke(fcl.fclInfoWindow.inputBackboard.text);
        (int, int) left = (backed.boardDic[BoardDirection.背板][0].zoomThick, thin.boardDic[BoardDirection.背板][0].zoomThick);
        fcl.fclInfoWindow.inputBackboard.onEndEdit.Invoke("12");
        fcl.fclInfoWindow.btnClose.onClick.Invoke();

        Assert.Equal((18, 9), left);
        Assert.Equal((12, 12), (backed.boardDic[BoardDirection.背板][0].zoomThick, thin.boardDic[BoardDirection.背板][0].zoomThick));
        Assert.Empty(errors);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(plain);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(backed);
        ModelViewer.ActivateModelViewer.modelCtrl.Delete(thin);
    }

    // A click in the 3D view on the middle of a board, with nothing selected before.
    internal static void Click(ModelAttrModifier board)
    {
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        Camera camera = ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera;
        var click = new PointerEventData(EventSystem.current) { position = camera.WorldToScreenPoint(board.GetComponent<MeshRenderer>().bounds.center) };
        GameObject view = ModelViewer.ActivateModelViewer.modelCtrl.ClickSelect.gameObject;
        ExecuteEvents.Execute(view, click, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(view, click, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(view, click, ExecuteEvents.pointerClickHandler);
        PlayerLoop.RunFrames(1);
    }

    // The cabinets' category and type, and a 1200 x 2400 x 600 wardrobe scheme of that type (its
    // file the scheme given, else an empty frame); the parts' catalogue, as the column cabinet
    // reads it, and the design's room.
    internal static void Fill(DesignService.Server s) => Fill(s, null);

    // The class's own: the design's data, a shelf whose left and right ends are 100 mm parts, a
    // cabinet whose model comes with its door, a corner unit, the part of a top filler,
    // cabinets with an 18 mm and a 9 mm back panel, a full-height unit and the kitchen cabinets'
    // catalogue (476, under the cabinets').
    static void FillWithEndShelf(DesignService.Server s)
    {
        Fill(s);
        new Model(564, 18, 500, new { isStretch_Y = false, IsEditable = true })
            .Board("板", Vector3.zero, new Vector3(-0.282f, -0.009f, 0), new Vector3(0.282f, 0.009f, 0.5f), true, false, true)
            .Group("左", new Vector3(-0.232f, 0, 0), 100, 18, 500).Group("右", new Vector3(0.232f, 0, 0), 100, 18, 500)
            .Give(s, 3107, "End shelf", 312, "横板");
        Model.Cabinet(1200, 2400, 600).Group("门", new Vector3(0, 1.2f, 0.6f), 1164, 2364, 18, new { componentType = ComponentType.平开门 })
            .Give(s, 3109, "Frame with door", 15, "外框");
        new Model(900, 2400, 300, new { leftModelGroupCtl = "左", rightModelGroupCtl = "右" })
            .Group("左", new Vector3(-0.3f, 0, 0), 300, 2400, 300).Group("右", new Vector3(0.3f, 0, 0), 300, 2400, 300)
            .Give(s, 3110, "Corner frame", 15, "外框");
        Model.Panel(300, 100, 300).Give(s, 96395, "Top filler", 2, "外框");
        Model.Cabinet(1200, 2400, 600).Board("背板", new Vector3(0, 0, 0.582f), new Vector3(-0.582f, 0, 0), new Vector3(0.582f, 2.4f, 0.018f), true, true, false)
            .Give(s, 3111, "Frame with back", 15, "外框");
        Model.Cabinet(1200, 2400, 600).Board("背板", new Vector3(0, 0, 0.591f), new Vector3(-0.582f, 0, 0), new Vector3(0.582f, 2.4f, 0.009f), true, true, false)
            .Give(s, 3112, "Frame with thin back", 15, "外框");
        s.Add("category", new Catalogue(476, "Kitchen", 15));
        Model.Cabinet(600, 2400, 600).Give(s, 3113, "Kitchen frame", 15, "外框");
    }

    internal static void Fill(DesignService.Server s, FCL scheme)
    {
        s.Add("category", new Catalogue(84, "整柜", 0, null, new List<Catalogue>
        {
            new Catalogue(86, "衣柜", 84, null, new List<Catalogue> { new Catalogue(87, "一字型", 86, "0") })
        }));
        scheme = scheme ?? new FCL { version = 2, frames = new ComponentModel() };
        scheme.frames.SetSize(new Vector3(1200, 2400, 600));
        s.PutFile("wardrobe.json", System.Text.Encoding.UTF8.GetBytes(ZalreRen.JsonHelper.ConvertJson(scheme)));
        s.PutFile("wardrobe.png", new Texture2D(16, 16).EncodeToPNG());
        s.Add("component", new { id = 500, name = "Wardrobe", cid = 87, update_time = 1, width = 1200, height = 2400, depth = 600,
            storage_path = DesignService.Server.FileHost + "wardrobe.json", thumbnail = DesignService.Server.FileHost + "wardrobe.png" });
        ColumnArkTests.Parts(s);
        Model.Room().Give(s, 2513, "Room", 1, null, true);
    }

    // The wardrobe picked in the chooser and opened in the design view, once for the class; the
    // exceptions logged from there on.
    internal static List<string> Open()
    {
        MainStage.Start(FillWithEndShelf);
        Time.captureDeltaTime = 0.1f;
        if (!UIMgr.Instance.IsOpen("FCLDesignView"))
        {
            Choose().btnFull.onClick.Invoke();
            PlayerLoop.RunFrames(20);
        }
        return MainStage.Logged(LogType.Exception);
    }

    // The home page's button opens the chooser; the size typed, the search is asked again and the
    // wardrobe's item is returned once its thumbnail has come.
    internal static PreviewProjectItem Choose()
    {
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnDZXT.btnBig.onClick.Invoke();
        FCLSimpleCtl chooser = FCLSelectView.Instance.simpleTR;
        Until(() => chooser.uiMultiScroller._itemList.Count > 0);
        chooser.simple_Input01.onEndEdit.Invoke("1200");
        chooser.simple_Input02.onEndEdit.Invoke("2400");
        chooser.btn_GetProject.onClick.Invoke();
        PreviewProjectItem item = null;
        Until(() => (item = chooser.uiMultiScroller._itemList.Select(i => i.GetComponent<PreviewProjectItem>())
            .FirstOrDefault(p => p.text_ProjectName.text == "Wardrobe")) != null && item.btnFull.enabled);
        return item;
    }

    // A frame (by default "Frame") picked with nothing selected, and its adding to the design
    // confirmed; the cabinet it adds.
    internal static ModelGroupCtl AddCabinet(FCLDesignCrl fcl, string frame = "Frame")
    {
        List<ModelGroupCtl> before = fcl.rootMgc.GetMGCsForChildOnType(ComponentType.外框, false);
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        Pick(fcl, "Frames", frame);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        return Assert.Single(fcl.rootMgc.GetMGCsForChildOnType(ComponentType.外框, false).Except(before));
    }

    // A part picked from the model tab's parts, each tab clicked unless it shows.
    internal static void Pick(FCLDesignCrl fcl, string catalogue, string item)
    {
        MainStage.TurnOn(fcl.togModel);
        MainStage.TurnOn(fcl.togComponent);
        Model.Pick(fcl.componentListView, catalogue, item);
    }

    // The design's width typed in its info window, with nothing selected.
    static void Width(FCLDesignCrl fcl, string width)
    {
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        fcl.btnFCLInfo.onClick.Invoke();
        fcl.fclInfoWindow.inputAllWidth.onEndEdit.Invoke(width);
        fcl.fclInfoWindow.btnClose.onClick.Invoke();
    }

    // Runs frames until the condition holds, the service's answers coming in between.
    internal static void Until(Func<bool> done)
    {
        for (var clock = Stopwatch.StartNew(); !done(); Thread.Sleep(2))
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
            PlayerLoop.RunFrame();
        }
    }
}
