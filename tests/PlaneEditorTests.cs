using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Data.Common;
using Data.House.Client;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The plane editor opened from the home page: the top wall sized in its size view and built as a
// wall plane, ready to be cut; the same editor opened on a new house.
public class PlaneEditorTests
{
    // The top wall button asks the size (4000 x 2800 given); the width typed and the view's confirm
    // open the editor on a wall plane of that size, drawn in 2D with the cut tools, and the
    // horizontal cut picked in the tool panel readies the 2D editor to cut.
    [Fact]
    public void TopWallSizedInItsViewOpensTheEditorOnAWallPlaneOfThatSize()
    {
        MainStage.Start(Wall);
        HomePageView home = Home();
        List<string> errors = MainStage.Logged(LogType.Exception);
        home.topWallButton.btnBig.onClick.Invoke();
        var size = UIMgr.Instance.GetUI("CustomSizeView").GetComponent<CustomSizeView>();
        Assert.Equal(("4000", "2800"), (size.inputFieldWidth.text, size.inputFieldHeight.text));
        size.inputFieldWidth.onEndEdit.Invoke("3000");
        size.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(5);

        Assert.False(UIMgr.Instance.IsOpen("CustomSizeView"));
        Assert.False(home.gameObject.activeSelf);
        EditorView view = Editor();
        var editor = (PlaneEditorControlWallMng)view.GetEditorControl();
        Assert.Equal((EditorViewType.e_2d, EditorTabType.e_plane_cut, EditorState.free), (editor.viewtype, editor.curent_control.tab_type, editor.state));
        NewPlaneMeshKit wall = Assert.Single(editor.mngs);
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(3000, 0), new Vector2(3000, 2800), new Vector2(0, 2800) }, wall.GetTemplateOuts2());
        // The wall's surface, in metres, stands upright in the plane z = 0.
        Bounds mesh = wall.GetComponentInChildren<NewCustomRootPlaneMesh>().GetComponent<MeshFilter>().sharedMesh.bounds;
        Assert.Equal((Vector3.zero, new Vector3(3, 2.8f, 0)), (mesh.min, mesh.max));
        Assert.Equal(499, ConfigDataManger.Instance.curCustomCatalogue.id);

        Transform cutH = view.transform.Find("uiright/list_content/list_state/UIEditorRightStatePlane(Clone)/box_cut_h/event_ui");
        ExecuteEvents.Execute(cutH.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Assert.Equal(Custom2DState.cut_horizontal, ((PlaneEditorControl2D)editor.contrl2d).drawstate);
        Assert.Empty(errors);
    }

    // The wall cut across at 1000 and 1800 mm with the horizontal cut (the tool clicked again makes
    // the cuts), a piece clicked in the plan shows its panel with the piece's size.
    [Fact]
    public void APieceOfTheCutWallClickedShowsItsPanel()
    {
        MainStage.Start(Wall);
        List<string> errors = MainStage.Logged(LogType.Exception);
        EditorView view = CutWall(out Action<Vector2> click, 1000, 1800);

        click(new Vector2(1500, 500));
        ObjInfoPlaneAreaView panel = view.GetComponentsInChildren<ObjInfoPlaneAreaView>().Single();
        string Size(string field) => ((Component)typeof(ObjInfoPlaneAreaView).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).GetComponentInChildren<InputField>().text;
        Assert.Equal(("4000", "1000"), (Size("input_tog_size_h"), Size("input_tog_size_v")));
        Assert.Empty(errors);
    }

    // The wall cut across at 1000 mm, its points shown by the top bar's point box: its lower left
    // corner clicked shows the chamfer panel, where the arc chosen and a radius of 200 typed make
    // the corner that arc.
    [Fact]
    public void AWallCornerChamferedAsAnArcTakesTheRadiusTyped()
    {
        MainStage.Start(Wall);
        List<string> errors = MainStage.Logged(LogType.Exception);
        EditorView view = CutWall(out Action<Vector2> click, 1000);
        MainStage.Click(view.GetComponentsInChildren<UICheckBox>().Single(b => b.name == "box_show_point").btn);
        click(Vector2.zero);

        ObjInfoPlaneChamView panel = view.GetComponentsInChildren<ObjInfoPlaneChamView>().Single();
        MainStage.Click(panel.transform.Find("cham_type_group/arc/btn").GetComponent<Button>());
        panel.GetComponentsInChildren<InputField>().Single(i => i.name == "input_arc_r").onEndEdit.Invoke("200");
        PlayerLoop.RunFrames(2);
        var corner = (GLDraw.GLDrawObj2DPlanePointCut)((PlaneEditorControl2D)view.GetEditorControl().contrl2d).curent_choose.Single();
        int r = 0, n = 0;
        ChamferingArc.ParsingString(corner.IGetChamParameterString(), ref r, ref n);
        Assert.Equal((ChamferingType.arc, 200), (corner.IGetChamType(), r));
        Assert.Empty(errors);
    }

    // The wall cut across at 1000 mm, the cut line clicked in the plan shows its panel, whose arc
    // button makes the line an arc in the plane that the editor saves.
    [Fact]
    public void ACutLineTurnedIntoAnArcIsSavedAsAnArc()
    {
        MainStage.Start(Wall);
        List<string> errors = MainStage.Logged(LogType.Exception);
        EditorView view = CutWall(out Action<Vector2> click, 1000);
        var editor = (PlaneEditorControlWallMng)view.GetEditorControl();

        click(new Vector2(1500, 1000));
        ObjInfoPlaneCutLineView panel = view.GetComponentsInChildren<ObjInfoPlaneCutLineView>().Single();
        MainStage.Click(panel.transform.Find("line_type_group/arc/btn").GetComponent<Button>());
        PlaneData saved = (PlaneData)typeof(PlaneEditorControlMng).GetProperty("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
        CPlaneCustomCutLine cut = saved.ToSaveData(editor.belong_type).plane.ls.Single(l => l.line.start.y == 1000 && l.line.end.y == 1000);
        Assert.Equal(EnumLineType.lineopen_arc, (EnumLineType)cut.line.type);
        Assert.Empty(errors);
    }

    // The design button opens the same editor on a new house: empty, 2.8 m high, drawn in 2D with
    // the wall tools.
    [Fact]
    public void DesignOpensTheEditorOnANewHouse()
    {
        MainStage.Start(Wall);
        HomePageView home = Home();
        List<string> errors = MainStage.Logged(LogType.Exception);
        home.btnQFXT.btnBig.onClick.Invoke();
        var editor = (HouseEditorControlMng)Editor().GetEditorControl();
        // The house is built over frames.
        for (int i = 0; i < 100 && editor.state == EditorState.load; i++) PlayerLoop.RunFrame();

        Assert.Equal((EditorViewType.e_2d, EditorTabType.e_house_2d_wall, EditorState.free), (editor.viewtype, editor.curent_control.tab_type, editor.state));
        Assert.Equal(2800, editor.GetLayerHouseHeightMM());
        Assert.Empty(errors);
    }

    // The wall catalogue that the size view makes current, as the service's category tree holds it.
    static void Wall(DesignService.Server service) => service.Add("category", new { id = 499, name = "Wall" });

    // The top wall opened in the editor at its given size and cut across at each height given, in mm
    // (the horizontal cut picked in the tool panel, the cuts clicked, the tool clicked again makes
    // them); click is a click in the plan at a point in mm.
    static EditorView CutWall(out Action<Vector2> click, params float[] heights)
    {
        Home().topWallButton.btnBig.onClick.Invoke();
        UIMgr.Instance.GetUI("CustomSizeView").GetComponent<CustomSizeView>().btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        EditorView view = Editor();
        var plane = (PlaneEditorControl2D)view.GetEditorControl().contrl2d;
        GameObject events = ModelViewer.ActivateModelViewer.cameraEvents.gameObject;
        click = mm =>
        {
            var at = new PointerEventData(EventSystem.current) { position = plane.PlanePoint2MMToScreenPoint2(mm) };
            ExecuteEvents.Execute(events, at, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(events, at, ExecuteEvents.pointerUpHandler);
            PlayerLoop.RunFrames(1);
        };
        GameObject cutH = view.transform.Find("uiright/list_content/list_state/UIEditorRightStatePlane(Clone)/box_cut_h/event_ui").gameObject;
        ExecuteEvents.Execute(cutH, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        foreach (float y in heights) click(new Vector2(1500, y));
        ExecuteEvents.Execute(cutH, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        PlayerLoop.RunFrames(3);
        return view;
    }

    static HomePageView Home() => UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>();

    static EditorView Editor() => UIMgr.Instance.GetUI("EditorView").GetComponent<EditorView>();
}
