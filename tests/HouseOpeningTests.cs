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
            DropDoor(view, editor, new Vector2(1500, 0));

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

    // The door, on the right wall away from the scene's origin, clicked in the plan shows its panel,
    // whose header rows show its door set's front and back header heights; each height typed changes
    // its header, which stays on its face of the door, and a lock position typed moves the lock.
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
            DropDoor(view, editor, new Vector2(4000, 1500));
            // The door, chosen as it was dropped, clicked off outside the house, then clicked at
            // its middle.
            ClickPlan(editor, new Vector2(2000, 5000));
            Assert.Empty(view.GetComponentsInChildren<ObjInfoHouseDWView>());
            NewWallMng wall = editor.mng.GetWalls().Single(w => w.GetDataRef<CCenterLine>().dws.Count > 0);
            CDoorWindow opening = wall.GetDataRef<CCenterLine>().dws.Single();
            Vector2 start = wall.GetWallLineStart(), end = wall.GetWallLineEnd();
            ClickPlan(editor, start + (end - start).normalized * (opening.dis + opening.length / 2f));
            ObjInfoHouseDWView panel = Assert.Single(view.GetComponentsInChildren<ObjInfoHouseDWView>());
            // Its header rows show, the arch height's row (a door set has no arch) is hidden.
            InputField Input(string name) => panel.GetComponentsInChildren<InputField>(true).Single(i => i.name == name);
            InputField front = Input("input_menmei_h_qian"), back = Input("input_menmei_h_hou");
            Assert.Equal((true, false), (front.gameObject.activeInHierarchy, Input("input_gx_h").gameObject.activeInHierarchy));
            Assert.Equal(("100", "80"), (front.text, back.text));
            Type(front, "150");
            Type(back, "90");
            // The rows read the typed heights, and the door, made again from its data, keeps both
            // headers, the front one 150 high in front of it (local z > 0) and the back one 90
            // behind, both by the door in the world.
            Assert.Equal(("150", "90"), (front.text, back.text));
            ModelGroupCtl Door() => wall.GetDWMngs().Single().GetModel();
            string Headers() => string.Join(" ", Door().GetMGCsForChildOnType(ModelClass.ComponentType.门楣, false, false)
                .Select(h => h.zoomHigh + (h.GetLP_Z > 0 ? " front" : " back") + (Vector3.Scale(h.transform.position - Door().transform.position, new Vector3(1, 0, 1)).magnitude < 0.2f ? "" : " away")));
            Assert.Equal("150 front 90 back", Headers());
            // The lock's x typed moves the lock, and the door keeps its lock and headers.
            Type(Input("input_lock_x"), "250");
            ModelGroupCtl doorLock = Assert.Single(Door().GetMGCsForChildOnType(ModelClass.ComponentType.门锁, true, false));
            Assert.Equal((250, 1050), (doorLock.GetLP_X, doorLock.GetLP_Y));
            Assert.Equal("150 front 90 back", Headers());
            Assert.Empty(errors);
            CloseEditor();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The door's panel with its bottom lock turned off, a greater height typed: the door, on the
    // floor, keeps its bottom there and its top rises by the whole growth.
    [Fact]
    public void AnUnlockedDoorOnTheFloorTakesTheHeightTyped()
    {
        MainStage.Start(DoorSet);
        CloseEditor();
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            DrawRoom(view, editor);
            DropDoor(view, editor, new Vector2(1500, 0));
            T Part<T>(string name) where T : Component => Assert.Single(view.GetComponentsInChildren<ObjInfoHouseDWView>()).GetComponentsInChildren<T>(true).Single(c => c.name == name);
            Part<Toggle>("tog_down").isOn = false;
            PlayerLoop.RunFrames(2);
            Type(Part<InputField>("input_height"), "2100");
            CDoorWindow door = editor.mng.GetWalls().SelectMany(w => w.GetDataRef<CCenterLine>().dws).Single();
            Assert.Equal((2100, 0), (door.high, door.start_high));
            CloseEditor();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The service's single door (3715), which the door tool's door takes: a door set as the wood
    // door saves it, its frame (3716, the door's 940 x 2050 in a 200 mm wall) with a casing on each
    // face, under a header (3717) 100 high on the front (+z) and 80 on the back, and a lock (3719)
    // on the front.
    static void DoorSet(DesignService.Server s)
    {
        s.Add("category", new { id = 737, name = "Door sets" });
        var casing = new { componentType = "套线", thickness_Left = 60, thickness_Right = 60, thickness_Up = 60 };
        new Model(940, 2050, 200).Group("前套线", new Vector3(0, 0, 0.09f), 940, 2050, 20, casing).Group("后套线", new Vector3(0, 0, -0.09f), 940, 2050, 20, casing)
            .Give(s, 3716, "Frame", 737, "套装门");
        Model.Panel(820, 100, 20).Give(s, 3717, "Header", 737, "门楣");
        Model.Panel(60, 160, 40).Give(s, 3719, "Lock", 737, "门锁");
        var doorLock = new { componentID = "3719", name = "门锁", zoomWidth = 60, zoomHigh = 160, zoomThick = 40, localP_x = 330, localP_y = 1050, localP_z = 120 };
        object Header(string name, int high, int z) => new { componentID = "3717", name, zoomWidth = 820, zoomHigh = high, zoomThick = 20, localP_y = 2050, localP_z = z };
        var door = new { type = 9, componentIDs = new[] { 3716 }, componentModels = new[] { new { componentID = "3716", name = "Door set", zoomWidth = 940, zoomHigh = 2050, zoomThick = 200, components = new[] { Header("前门楣", 100, 90), Header("后门楣", 80, -90), doorLock } } } };
        s.PutFile("door3715.json", System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(door)));
        s.Add("component", new { id = 3715L, name = "Door", cid = 737, basic = true, update_time = 1, storage_path = "door3715.json", thumbnail = "model3716.png" });
    }

    // The door tab, then the single door's icon dragged left out of the panel onto a wall at a
    // point in mm.
    static void DropDoor(EditorView view, HouseEditorControlMng editor, Vector2 mm)
    {
        Send(view.transform.Find("uiright/tab_group/rect_content/UIEditorRightTabHouse(Clone)/box_house_2d_door/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
        GameObject tool = view.transform.Find("uiright/list_content/list_state/UIEditorRightStateHouse(Clone)/event_door_dk/event_ui").gameObject;
        Vector2 at = ((HouseEditorControl2D)editor.contrl2d).PlanePoint2MMToScreenPoint2(mm);
        Send(tool, at + new Vector2(600, 0), ExecuteEvents.pointerDownHandler);
        Send(tool, at, ExecuteEvents.beginDragHandler);
        Send(tool, at, ExecuteEvents.dragHandler);
        Send(tool, at, ExecuteEvents.endDragHandler);
        Send(tool, at, ExecuteEvents.pointerUpHandler);
    }

    // A value typed in a panel's field, and two frames.
    static void Type(InputField field, string text)
    {
        field.text = text;
        field.onEndEdit.Invoke(text);
        PlayerLoop.RunFrames(2);
    }
}
