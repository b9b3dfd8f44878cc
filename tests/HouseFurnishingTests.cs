using System.Collections.Generic;
using System.Linq;
using System.Text;
using Config;
using ModelClass;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static HouseDesignTests;

// The designed house furnished from the home page: a room drawn in the house editor, its 3D view
// opened from the view group, a sofa of the service's catalogue (its model a bundle that the program
// downloads) dragged from the editor's catalogue panel onto the room's floor, and the house saved and
// opened again from the user's assets.
public class HouseFurnishingTests
{
    // The catalogue roots that the 3D view's catalogue panel reads: models (1) with its finished
    // (347, holding the sofas 349 with the service's sofa and armchair), hard-decoration (210),
    // appliance (447) and ornament (448) branches, textures (60), schemes (83) with the custom
    // cabinets (84), and the user's own models (745); and the scheme roots that the assets list and
    // the save files the house under: scenes (408, its homes 409), shapes (502) and spliced plates (700).
    static void Catalogues(DesignService.Server service)
    {
        service.Add("category", new Catalogue(1, "Models", 0, null, new List<Catalogue> { new Catalogue(347, "Finished", 1, null, new List<Catalogue> { new Catalogue(349, "Sofas", 347) }), new Catalogue(210, "Hard", 1), new Catalogue(447, "Appliances", 1), new Catalogue(448, "Ornaments", 1) }));
        service.Add("category", new Catalogue(60, "Textures"));
        service.Add("category", new Catalogue(83, "Schemes", 0, null, new List<Catalogue> { new Catalogue(84, "Cabinets", 83) }));
        service.Add("category", new Catalogue(745, "Mine"));
        service.Add("category", new Catalogue(408, "Scenes", 0, null, new List<Catalogue> { new Catalogue(409, "Homes", 408) }));
        service.Add("category", new Catalogue(502, "Shapes"));
        service.Add("category", new Catalogue(700, "Spliced plates"));
        service.PutFile("sofa.bundle", Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(SofaModel())));
        service.PutFile("blank.png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("component", new { id = 21L, name = "Sofa", cid = 349, update_time = 1, storage_path = "sofa.bundle", thumbnail = "blank.png" });
        new Model(800, 950, 800).Board("body", Vector3.zero, new Vector3(-0.4f, 0, -0.4f), new Vector3(0.4f, 0.95f, 0.4f), true, true, true).Give(service, 22, "Armchair", 349);
        // The textures that the house's surfaces take by default, which the saved house depends on:
        // a wood (2237) and a ceramic (5158).
        service.Add("component", new { id = 2237L, name = "Wood", cid = 60, update_time = 1, storage_path = "blank.png", thumbnail = "blank.png" });
        service.Add("component", new { id = 5158L, name = "Ceramic", cid = 60, update_time = 1, storage_path = "blank.png", thumbnail = "blank.png" });
    }

    // The sofa's model as its bundle holds it, a prefab layout: the model's group, 2000 mm wide,
    // 800 high and 900 deep, around one board, a box of that size standing on the group's origin,
    // its faces turned outwards.
    static object SofaModel()
    {
        var size = new { realWidth = 2000, realHigh = 800, realThick = 900, zoomWidth = 2000, zoomHigh = 800, zoomThick = 900 };
        var corners = Enumerable.Range(0, 8).Select(i => new { x = i % 2 * 2 - 1f, y = i / 2 % 2 * 0.8f, z = i / 4 * 0.9f - 0.45f });
        int[] faces = { 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
        return new Dictionary<string, object>
        {
            [""] = new { ModelGroupCtl = size },
            ["board"] = new { MeshFilter = new { sharedMesh = new { vertices = corners, triangles = faces } }, MeshRenderer = new { }, ModelAttrModifier = size },
        };
    }

    // The sofa dragged sideways out of the catalogue list and dropped at a point of the screen.
    static void Drop(ComponentItem sofa, Vector2 at)
    {
        ExecuteEvents.Execute(sofa.gameObject, new PointerEventData(EventSystem.current) { delta = new Vector2(10, 0) }, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(sofa.gameObject, new PointerEventData(EventSystem.current) { position = at }, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(sofa.gameObject, new PointerEventData(EventSystem.current) { position = at }, ExecuteEvents.endDragHandler);
        PlayerLoop.RunFrames(5);
    }

    // A model of the editor's catalogue panel, by its name, once listed: the panel opens on the
    // finished tab's first leaf, which lists the sofa and the armchair.
    static ComponentItem Item(EditorView view, string name)
    {
        ComponentItem item = null;
        RunUntil(() => (item = view.GetComponentsInChildren<ComponentItem>().SingleOrDefault(i => i.textName.text == name)) != null);
        return item;
    }

    static ModelGroupCtl[] Sofas() => Object.FindObjectsOfType<ModelGroupCtl>().Where(m => m.componentId == 21).ToArray();

    // The room's floor clicked in the 3D view, past the front wall, shows its panel: no cove line
    // row (阴角线), and its skirting box (踢脚线) clicked gives the room's walls their skirting.
    [Fact]
    public void TheFloorClickedIn3DShowsItsPanel() => In3D((view, editor) =>
    {
        Click(editor.GetComponent<Camera>().WorldToScreenPoint(new Vector3(2f, 0f, 2f)));
        var floor = Assert.IsAssignableFrom<GLDraw.IGLDrawObjChooseInfoPlane>(Assert.Single(((HouseEditorControl3D)editor.contrl3d).curent_choose));
        ObjInfoHousePlaneView panel = Assert.Single(view.GetComponentsInChildren<ObjInfoHousePlaneView>());
        UICheckBox skirting = panel.transform.Find("rect_content/tjx/checkbox_tjx").GetComponent<UICheckBox>();
        Assert.Equal((null, false), (floor.GetHaveYJX(), panel.transform.Find("rect_content/yjx").gameObject.activeSelf));
        Assert.Equal((0, CheckBoxType.uncheck), (floor.GetHaveTJX(), skirting.type));
        MainStage.Click(skirting.btn);
        Assert.Equal((1, CheckBoxType.selected), (floor.GetHaveTJX(), skirting.type));
    });

    // A model clicked in the 3D view shows its size in its panel, and a second one clicked with it
    // the bounds of the two.
    [Fact]
    public void AModelClickedIn3DShowsItsSizeAndTwoTheirJointBounds() => In3D((view, editor) =>
    {
        Camera camera = editor.GetComponent<Camera>();
        Drop(Item(view, "Sofa"), camera.WorldToScreenPoint(new Vector3(2f, 0f, 2f)));
        Drop(Item(view, "Armchair"), camera.WorldToScreenPoint(new Vector3(1f, 0f, 2.5f)));
        ModelGroupCtl placedSofa = Assert.Single(Sofas()), chair = Object.FindObjectsOfType<ModelGroupCtl>().Single(m => m.componentId == 22);
        Vector3 Size() => new Vector3(Read("input_width"), Read("input_high"), Read("input_thick"));
        float Read(string input) => float.Parse(view.GetComponentsInChildren<ObjInfoHouseModelView>().Single().transform.Find(input).GetComponent<InputField>().text);
        Vector2 At(ModelGroupCtl m) => camera.WorldToScreenPoint(m.GetComponentInChildren<MeshRenderer>().bounds.center);

        // The armchair, chosen as it was dropped, clicked off; the sofa clicked alone.
        Click(At(chair));
        Click(At(placedSofa));
        Assert.Equal(new Vector3(2000, 800, 900), Size());
        // The armchair clicked too: the two models' joint bounds, to the millimetre.
        Click(At(chair));
        Bounds both = placedSofa.GetComponentInChildren<MeshRenderer>().bounds;
        both.Encapsulate(chair.GetComponentInChildren<MeshRenderer>().bounds);
        Assert.True((Size() - both.size * 1000).magnitude <= 1, Size() + " for " + both.size * 1000);
    });

    // The house editor opened from the home page, a room drawn, and its 3D view opened from the view
    // group, where the test acts; the editor logs no error or exception from the 3D view's opening on,
    // and is left, unsaved, at the end.
    static void In3D(System.Action<EditorView, HouseEditorControlMng> act)
    {
        MainStage.Start(Catalogues);
        CloseEditor();
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            DrawRoom(view, editor);
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
            Send(view.transform.Find("uiright/view_group/tog_3d/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            RunUntil(() => editor.viewtype == EditorViewType.e_3d && editor.state == EditorState.free);
            act(view, editor);
            Assert.Empty(errors);
            CloseEditor();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // A click in the 3D view at a point of the screen.
    static void Click(Vector2 at)
    {
        GameObject events = ModelViewer.ActivateModelViewer.cameraEvents.gameObject;
        Send(events, at, ExecuteEvents.pointerDownHandler);
        Send(events, at, ExecuteEvents.pointerUpHandler);
        PlayerLoop.RunFrames(2);
    }

    [Fact]
    public void ASofaDroppedOnTheRoomsFloorStandsThereAndStaysInTheSavedHouse() => In3D((view, editor) =>
    {
        ComponentItem sofa = Item(view, "Sofa");
        Camera camera = editor.GetComponent<Camera>();

        // Dropped where no floor is, above the walls, the sofa is not placed.
        Drop(sofa, camera.WorldToScreenPoint(new Vector3(2f, 10f, 2f)));
        Assert.Empty(Sofas());

        // Dropped on the floor at (2000, 2000) mm, seen over the front wall, it stands there, moved
        // against the right wall, 900 mm off its side, as the drop draws a model to a wall near it.
        Drop(sofa, camera.WorldToScreenPoint(new Vector3(2f, 0f, 2f)));
        Vector3 standing = new Vector3(2.9f, 0f, 2f);
        Assert.True((Assert.Single(Sofas()).transform.position - standing).magnitude < 0.001f);
        ComponentModel kept = Assert.Single(Assert.Single(editor.GetSceneData().fcls).otherComponents);
        Assert.Equal("21", kept.componentID);

        // Saved as the user's scheme, the editor closed, and the scheme opened again from the
        // assets' scenes tab: the house holds the sofa where it stood.
        Send(view.transform.Find("uiright/event_save/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        view.transform.Find("uisavemask/btn_save").GetComponent<Button>().onClick.Invoke();
        var dialog = UIMgr.Instance.GetUI("SceneSaveProjectView").GetComponent<SceneSaveProjectView>();
        dialog.inputProjectName.text = "Living room";
        dialog.btnSave.onClick.Invoke();
        RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
        PlayerLoop.RunFrames(1);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        RunUntil(() => editor.state == EditorState.free && editor.b_data_saveed);
        Send(view.transform.Find("uiright/event_exit/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        RunUntil(() => UIMgr.Instance.IsOpen("AffirmFrameView"));
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        RunUntil(() => !UIMgr.Instance.IsOpen("EditorView"));
        Assert.Empty(Sofas());

        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnZiChan.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        CatalogShowSchemeCtl schemes = Object.FindObjectOfType<MyAssetsView>().catalogShowSchemeCtl;
        MainStage.Click(schemes.rectHomeCatalogueItem.parent.GetComponentsInChildren<CatalogItem>().Single(c => c.currCata?.id == 408).togOnClick);
        PlayerLoop.RunFrames(10);
        CatalogComItem item = schemes.uiMultiScroller._itemList.Single().GetComponent<CatalogComItem>();
        var tap = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(item.longPress.gameObject, tap, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(item.longPress.gameObject, tap, ExecuteEvents.pointerUpHandler);
        RunUntil(() => UIMgr.Instance.IsOpen("EditorView") && !UIMgr.Instance.IsOpen("LoadingView"));
        editor = (HouseEditorControlMng)UIMgr.Instance.GetUI("EditorView").GetComponent<EditorView>().GetEditorControl();
        RunUntil(() => editor.state == EditorState.free);
        ComponentModel reopened = Assert.Single(Assert.Single(editor.GetSceneData().fcls).otherComponents);
        Assert.Equal(("21", kept.localP_x, kept.localP_z), (reopened.componentID, reopened.localP_x, reopened.localP_z));
        Assert.True((Assert.Single(Sofas()).transform.position - standing).magnitude < 0.001f);
    });
}
