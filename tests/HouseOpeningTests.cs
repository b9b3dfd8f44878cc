using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static HouseDesignTests;

// The next step of the house design from the home page: with a room drawn, a door dragged from the
// editor's door tool onto one of its walls stands in that wall as an opening, and its panel sets the
// headers of its door set.
public class HouseOpeningTests
{
    [Fact]
    public void ADoorDraggedFromTheDoorToolOntoAWallStandsInItsOpening()
    {
        MainStage.Start(DoorSet);
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
            DrawRoom(view, editor);
            DropDoor(view, editor);

            // The front wall runs from x = 4000 to 0: its opening is the single door, 940 x 2050 mm
            // from the floor, centred 2500 mm along it, and its 3D wall holds the door that cuts it.
            NewWallMng wall = editor.mng.GetWalls().Single(w => w.GetDataRef<CCenterLine>().dws.Count > 0);
            CDoorWindow door = wall.GetDataRef<CCenterLine>().dws.Single();
            Assert.Equal((4000f, 0f, 0f, 0f), (wall.GetWallLineStart().x, wall.GetWallLineEnd().x, wall.GetWallLineStart().y, wall.GetWallLineEnd().y));
            Assert.Equal(((int)DWGJType.e_door_dk, 2500, 940, 2050, 0), (door.type, door.dis, door.length, door.high, door.start_high));
            Assert.Same(door, wall.GetDWMngs().Single().GetDataRef<CDoorWindow>());
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The door clicked in the plan shows its panel, whose header rows show its door set's front
    // and back header heights, and a front height typed changes the front header.
    [Fact]
    public void ADoorClickedInThePlanShowsItsPanelWhereAHeaderHeightIsTyped()
    {
        MainStage.Start(DoorSet);
        CloseEditor();
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
            DrawRoom(view, editor);
            DropDoor(view, editor);
            // The door, chosen as it was dropped, clicked off outside the house, then clicked at
            // its middle.
            ClickPlan(editor, new Vector2(2000, 5000));
            Assert.Empty(view.GetComponentsInChildren<ObjInfoHouseDWView>());
            ClickPlan(editor, new Vector2(1500, 0));
            ObjInfoHouseDWView panel = Assert.Single(view.GetComponentsInChildren<ObjInfoHouseDWView>());
            // Its header rows show, the arch height's row (a door set has no arch) is hidden.
            InputField Input(string name) => panel.GetComponentsInChildren<InputField>(true).Single(i => i.name == name);
            InputField front = Input("input_menmei_h_qian"), back = Input("input_menmei_h_hou");
            Assert.Equal((true, false), (front.gameObject.activeInHierarchy, Input("input_gx_h").gameObject.activeInHierarchy));
            Assert.Equal(("100", "80"), (front.text, back.text));
            front.text = "150";
            front.onEndEdit.Invoke(front.text);
            PlayerLoop.RunFrames(2);
            // The door, made again from its data, keeps both headers, the front one 150 high.
            ModelGroupCtl model = editor.mng.GetWalls().SelectMany(w => w.GetDWMngs()).Single().GetModel();
            Assert.Equal(new[] { 150, 80 }, model.GetMGCsForChildOnType(ModelClass.ComponentType.门楣, false, false).Select(h => h.zoomHigh));
            Assert.Equal(("150", "80"), (front.text, back.text));
            Assert.Empty(errors);
            CloseEditor();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The service's single door (3715), which the door tool's door takes: a door set as the wood
    // door saves it, its frame (3716, the door's 940 x 2050 in a 200 mm wall) with a casing on each
    // face, under a header (3717) 100 high on the front (+z) and 80 on the back.
    static void DoorSet(DesignService.Server s)
    {
        s.Add("category", new { id = 737, name = "Door sets" });
        var casing = new { componentType = "套线", thickness_Left = 60, thickness_Right = 60, thickness_Up = 60 };
        new Model(940, 2050, 200).Group("前套线", new Vector3(0, 0, 0.09f), 940, 2050, 20, casing).Group("后套线", new Vector3(0, 0, -0.09f), 940, 2050, 20, casing)
            .Give(s, 3716, "Frame", 737, "套装门");
        Model.Panel(820, 100, 20).Give(s, 3717, "Header", 737, "门楣");
        object Header(string name, int high, int z) => new { componentID = "3717", name, zoomWidth = 820, zoomHigh = high, zoomThick = 20, localP_y = 2050, localP_z = z };
        var door = new { type = 9, componentIDs = new[] { 3716 }, componentModels = new[] { new { componentID = "3716", name = "Door set", zoomWidth = 940, zoomHigh = 2050, zoomThick = 200, components = new[] { Header("前门楣", 100, 90), Header("后门楣", 80, -90) } } } };
        s.PutFile("door3715.json", System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(door)));
        s.Add("component", new { id = 3715L, name = "Door", cid = 737, basic = true, update_time = 1, storage_path = "door3715.json", thumbnail = "model3716.png" });
    }

    // The door tab, then the single door's icon dragged left out of the panel onto the front wall,
    // (0, 0) to (4000, 0) mm, at 1500 mm.
    static void DropDoor(EditorView view, HouseEditorControlMng editor)
    {
        Send(view.transform.Find("uiright/tab_group/rect_content/UIEditorRightTabHouse(Clone)/box_house_2d_door/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        GameObject tool = view.transform.Find("uiright/list_content/list_state/UIEditorRightStateHouse(Clone)/event_door_dk/event_ui").gameObject;
        Vector2 at = ((HouseEditorControl2D)editor.contrl2d).PlanePoint2MMToScreenPoint2(new Vector2(1500, 0));
        Send(tool, at + new Vector2(600, 0), ExecuteEvents.pointerDownHandler);
        Send(tool, at, ExecuteEvents.beginDragHandler);
        Send(tool, at, ExecuteEvents.dragHandler);
        Send(tool, at, ExecuteEvents.endDragHandler);
        Send(tool, at, ExecuteEvents.pointerUpHandler);
    }
}
