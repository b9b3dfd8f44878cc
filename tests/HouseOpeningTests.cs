using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using UnityEngine;
using UnityEngine.EventSystems;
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

            // The door tab, then the single door's icon dragged left out of the panel onto the
            // front wall, (0, 0) to (4000, 0) mm, at 1500 mm.
            Send(view.transform.Find("uiright/tab_group/rect_content/UIEditorRightTabHouse(Clone)/box_house_2d_door/event_ui").gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            GameObject tool = view.transform.Find("uiright/list_content/list_state/UIEditorRightStateHouse(Clone)/event_door_dk/event_ui").gameObject;
            var plan = (HouseEditorControl2D)editor.contrl2d;
            Vector2 at = plan.PlanePoint2MMToScreenPoint2(new Vector2(1500, 0));
            Send(tool, at + new Vector2(600, 0), ExecuteEvents.pointerDownHandler);
            Send(tool, at, ExecuteEvents.beginDragHandler);
            Send(tool, at, ExecuteEvents.dragHandler);
            Send(tool, at, ExecuteEvents.endDragHandler);
            Send(tool, at, ExecuteEvents.pointerUpHandler);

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
}
