using System.Collections.Generic;
using Config;
using BelraDor;
using ModelClass;
using UnityEngine;
using Xunit;

// The wood door: opened from the home page, a door set (frame and casings) and a leaf picked from
// the model tab's catalogues (door sets 737 and leaves 738, under the models' root 1), whose
// models the service serves, sized in the view's fields, opened, and saved as a scheme.
public class WoodDoorTests
{
    // Opened as the home page opens it: a door set and a leaf put in, the door made 1000 wide and
    // 2200 high in the view's fields, saved as a new scheme in a catalogue of door sets.
    [Fact]
    public void ADoorSetWithALeafSizedInTheViewIsSavedAsAScheme()
    {
        WoodDoorEditView view = OpenWithDoor();
        view.inputWidth.onEndEdit.Invoke("1000");
        view.inputHeight.onEndEdit.Invoke("2200");
        Catalogue doors = ConfigDataManger.Instance.suitDoorRoot;
        ConfigDataManger.Instance.suitDoorRoot = new Catalogue(248, "Door sets", 0, null, new List<Catalogue> { new Catalogue(249, "Oak", 248) });
        try
        {
            view.btnSaveAsScheme.onClick.Invoke();
            PlayerLoop.RunFrames(1);
            SaveColumnArkView save = UIMgr.Instance.GetUI("SaveColumnArkView").GetComponent<SaveColumnArkView>();
            save.nameInput.text = "Oak door";
            save.btnConfirm.onClick.Invoke();
            // The thumbnail is taken half a second on.
            Time.captureDeltaTime = 0.1f;
            PlayerLoop.RunFrames(10);
        }
        finally
        {
            ConfigDataManger.Instance.suitDoorRoot = doors;
            Time.captureDeltaTime = 0;
        }

        Assert.Equal(("Oak door", 249L, -1), (view.config.name, view.config.cid, view.config.mode));
        Assert.True(view.config.id < 0);
        Assert.Equal(new[] { 21L, 22L }, view.config.dependency.ToArray());
        ModelEdit door = ZalreRen.JsonHelper.ConvertClass<ModelEdit>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(view.config.storage_path)));
        Assert.Equal(9, door.type);
        Assert.Equal(new Vector3(1000, 2200, 40), door.componentModels[0].GetSize);
        Assert.Equal(new Vector3(880, 2140, 40), door.componentModels[0].components[0].GetSize);
        Assert.True(System.IO.File.Exists(CommFun.CommFuns.GetFileLoadOutPath(view.config.thumbnail)));
        Assert.True(UIMgr.Instance.IsOpen("AffirmFrameView"));
        UIMgr.Instance.Close("AffirmFrameView");
        Close(view);
    }

    // The leaf clicked in the 3D view is selected, which shows the edit button; the button opens the
    // spell-plate editor on the leaf's panel, and its OK brings the door back.
    [Fact]
    public void ALeafClickedIsSelectedAndItsPanelOpensInTheSpellPlateEditor()
    {
        WoodDoorEditView view = OpenWithDoor();
        ModelGroupCtl leaf = view.modelFrames.GetMGCsForChildOnType(ComponentType.门扇, false, false)[0];

        FclDesignTests.Click(leaf.childMAMs[0]);
        Assert.Equal(leaf.childMAMs, ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList);
        Assert.True(view.btnEdit.gameObject.activeSelf);
        view.btnEdit.onClick.Invoke();
        PlayerLoop.RunFrames(10);
        EditorView editor = UIMgr.Instance.GetUI("EditorView").GetComponent<EditorView>();
        Assert.IsType<SpellPlateEditorControlMng>(editor.GetEditorControl());
        UnityEngine.EventSystems.ExecuteEvents.Execute(editor.transform.Find("uiright/event_ok/event_ui").gameObject,
            new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
        PlayerLoop.RunFrames(10);
        Assert.True(UIMgr.Instance.GetUI("WoodDoorEditView").activeSelf);
        Close(view);
    }

    // Signed in again, on the first editor visit: the wood leaf's panel opened in the spell-plate
    // editor is one area of its finish, the wood's, whose texture is the service's oak grain; the
    // save menu's drawing opens on it, listing the oak grain.
    [Fact]
    public void ASpellPlatesDrawingOpensOnTheFirstEditorVisitAfterSignIn()
    {
        MainStage.Start(Fill);
        LoginAccountTests.LogOut();
        LoginAccountTests.SignIn("13800000000", "secret1");
        WoodDoorEditView view = OpenWithDoor("Wood leaf");
        FclDesignTests.Click(view.modelFrames.GetMGCsForChildOnType(ComponentType.门扇, false, false)[0].childMAMs[0]);
        view.btnEdit.onClick.Invoke();
        PlayerLoop.RunFrames(10);
        EditorView editor = UIMgr.Instance.GetUI("EditorView").GetComponent<EditorView>();
        MainStage.Click(editor.transform.Find("uiright/event_save/event_ui"));
        editor.GetComponentInChildren<UIEditorSaveMask>(true).transform.Find("btn_chutu").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("DrawCADSpellPlateView") && !UIMgr.Instance.IsOpen("LoadingView"));

        DrawCADSpellPlateView drawing = UIMgr.Instance.GetUI("DrawCADSpellPlateView").GetComponent<DrawCADSpellPlateView>();
        Assert.StartsWith("Oak grain", drawing.grid.GetComponentInChildren<UIBrickInfoItem>().text_miaoshu.text);
        drawing.btnClose.onClick.Invoke();
        MainStage.Click(editor.transform.Find("uiright/event_ok/event_ui"));
        PlayerLoop.RunFrames(10);
        Close(view);
    }

    // A part picked from the model tab, clicked unless it shows.
    static void Pick(WoodDoorEditView view, string catalogue, string item)
    {
        MainStage.TurnOn(view.togModel);
        Model.Pick(view.componentList, catalogue, item);
    }

    // The home page's wood door button, from the program run to Main; the door set and its leaf
    // picked.
    static WoodDoorEditView OpenWithDoor(string leaf = "Leaf")
    {
        MainStage.Start(Fill);
        Object.FindObjectOfType<HomePageView>().woodDoorButton.btnBig.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        Pick(WoodDoorEditView.Instance, "Door sets", "Door set");
        Pick(WoodDoorEditView.Instance, "Leaves", leaf);
        return WoodDoorEditView.Instance;
    }

    // The view's return, confirmed, goes back to the home page.
    static void Close(WoodDoorEditView view)
    {
        view.Return();
        PlayerLoop.RunFrames(1);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(1);
    }

    // The toggle opens the leaf about the axis the door set builds for it: a left-opening door
    // swings it one way, a right-opening one, its mirror, the other.
    [Fact]
    public void ARightOpeningDoorSwingsItsLeafTheOtherWay()
    {
        WoodDoorEditView view = OpenWithDoor();
        ModelGroupCtl leaf = view.modelFrames.GetMGCsForChildOnType(ComponentType.门扇, false, false)[0];

        float left = OpenAngle(view, leaf);
        view.modelFrames.GetComponent<DoorWindowAnimCtl>().doorWindowMode = DoorWindowAnimCtl.DoorWindowMode.右开;
        float right = OpenAngle(view, leaf);

        Assert.Equal(85, left, 3);
        Assert.Equal(275, right, 3);
        Close(view);
    }

    // The leaf's turn once the toggle has opened the door (a half-second swing), before it closes.
    static float OpenAngle(WoodDoorEditView view, ModelGroupCtl leaf)
    {
        Time.captureDeltaTime = 0.1f;
        MainStage.Click(view.togOpenDoor);
        PlayerLoop.RunFrames(8);
        float angle = leaf.transform.parent.localEulerAngles.y;
        MainStage.Click(view.togOpenDoor);
        PlayerLoop.RunFrames(8);
        Time.captureDeltaTime = 0;
        return angle;
    }

    // A leaf put in place of the first takes its place and size, and the door set swings only the
    // new one: the controller of the leaf taken away goes with it.
    [Fact]
    public void AReplacedLeafKeepsItsSizeAndIsTheOnlyOneSwung()
    {
        WoodDoorEditView view = OpenWithDoor();
        view.inputWidth.onEndEdit.Invoke("1000");

        Pick(view, "Leaves", "Flat leaf");
        PlayerLoop.RunFrames(2);

        ModelGroupCtl leaf = Assert.Single(view.modelFrames.GetMGCsForChildOnType(ComponentType.门扇, false, false));
        Assert.Equal(24, leaf.componentId);
        Assert.Equal(new Vector3(880, 2040, 40), leaf.GetSize);
        Assert.Same(leaf, Assert.Single(view.modelFrames.GetComponents<DoorWindowAnimCtl>()).target);
        Close(view);
    }

    // A new door set put in place of the first carries the leaf over, sized to its own opening.
    [Fact]
    public void AReplacedDoorSetCarriesTheLeafSizedToItsOpening()
    {
        WoodDoorEditView view = OpenWithDoor();

        Pick(view, "Door sets", "Wide door set");

        ModelGroupCtl leaf = Assert.Single(view.modelFrames.GetMGCsForChildOnType(ComponentType.门扇, false, false));
        Assert.Equal(23, view.modelFrames.componentId);
        Assert.Equal(new Vector3(740, 2040, 40), leaf.GetSize);
        Close(view);
    }

    // The catalogues, and their models: a door set 900 wide, 2100 high and 40 deep with 60 mm jambs
    // and head, the same with a 100 mm left jamb, and three leaves, the last's board finished in the
    // wood finish; that finish, in the material catalogue's stone class (112), and its texture, the
    // oak grain.
    static void Fill(DesignService.Server s)
    {
        s.Add("category", new Catalogue(60, "Textures", 0, null, new List<Catalogue> { new Catalogue(61, "Woods", 60) }));
        s.PutFile("oak.png", new Texture2D(8, 8).EncodeToPNG());
        long oak = s.Add("component", new { name = "Oak grain", basic = true, cid = 61, update_time = 1, thumbnail = "oak.png", storage_path = "oak.png" });
        s.Add("component", new { name = "木纹_亚光", cid = 112, remark = oak.ToString(), thumbnail = "oak.png", storage_path = "oak.png" });
        s.Add("category", new Catalogue(1, "Models", 0, null, new List<Catalogue> { new Catalogue(737, "Door sets", 1), new Catalogue(738, "Leaves", 1) }));
        DoorSet(60).Give(s, 21, "Door set", 737, "套装门");
        DoorSet(100).Give(s, 23, "Wide door set", 737, "套装门");
        Leaf().Give(s, 22, "Leaf", 738, "门扇");
        Leaf().Give(s, 24, "Flat leaf", 738, "门扇");
        Leaf(new { materialName = "木纹_亚光" }).Give(s, 25, "Wood leaf", 738, "门扇");
    }

    static Model DoorSet(int left) => new Model(900, 2100, 40, new { thickness_Left = left, thickness_Right = 60, thickness_Up = 60 })
        .Board("左框", new Vector3(-0.45f, 0, 0), new Vector3(0, 0, -0.02f), new Vector3(0.06f, 2.1f, 0.02f), false, true, true)
        .Board("右框", new Vector3(0.45f, 0, 0), new Vector3(-0.06f, 0, -0.02f), new Vector3(0, 2.1f, 0.02f), false, true, true)
        .Board("上框", new Vector3(0, 2.1f, 0), new Vector3(-0.39f, -0.06f, -0.02f), new Vector3(0.39f, 0, 0.02f), true, false, true);

    static Model Leaf(object board = null) => new Model(780, 2040, 40)
        .Board("板", Vector3.zero, new Vector3(-0.39f, 0, -0.02f), new Vector3(0.39f, 2.04f, 0.02f), true, true, true, board);
}
