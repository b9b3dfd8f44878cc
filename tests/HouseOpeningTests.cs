using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static HouseDesignTests;

// The next step of the house design from the home page: with a room drawn, a door dragged from the
// editor's door tool onto one of its walls stands in that wall as an opening.
public class HouseOpeningTests
{
    [Fact]
    public void ADoorDraggedFromTheDoorToolOntoAWallStandsInItsOpening()
    {
        MainStage.Start();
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

    // The door clicked in the plan shows its panel, where a height from the floor typed raises the
    // door off the floor.
    [Fact]
    public void ADoorClickedInThePlanShowsItsPanelWhereItsHeightFromTheFloorIsTyped()
    {
        MainStage.Start();
        CloseEditor();
        try
        {
            Time.captureDeltaTime = 0.1f;
            EditorView view = OpenEditor(out HouseEditorControlMng editor);
            List<string> errors = MainStage.Logged(LogType.Exception, LogType.Error);
            DrawRoom(view, editor);
            DropDoor(view, editor);
            void ClickPlan(Vector2 mm)
            {
                Vector2 at = ((HouseEditorControl2D)editor.contrl2d).PlanePoint2MMToScreenPoint2(mm);
                Send(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, at, ExecuteEvents.pointerDownHandler);
                Send(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, at, ExecuteEvents.pointerUpHandler);
            }
            // The door, chosen as it was dropped, clicked off outside the house, then clicked at
            // its middle.
            ClickPlan(new Vector2(2000, 5000));
            Assert.Empty(view.GetComponentsInChildren<ObjInfoHouseDWView>());
            ClickPlan(new Vector2(1500, 0));
            ObjInfoHouseDWView panel = Assert.Single(view.GetComponentsInChildren<ObjInfoHouseDWView>());
            InputField ldg = panel.transform.Find("input_ldg").GetComponent<InputField>();
            Assert.Equal("0", ldg.text);
            ldg.text = "300";
            ldg.onEndEdit.Invoke(ldg.text);
            PlayerLoop.RunFrames(2);
            Assert.Equal(300, editor.mng.GetWalls().SelectMany(w => w.GetDataRef<CCenterLine>().dws).Single().start_high);
            Assert.Empty(errors);
            CloseEditor();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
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
