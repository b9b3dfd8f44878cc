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
        MainStage.Start();
        GameObject events = ModelViewer.ActivateModelViewer.cameraEvents.gameObject;
        try
        {
            Object.FindObjectOfType<HomePageView>().plateButton.btnBig.onClick.Invoke();
            // The camera moves into the 2D view in 0.3 s tweens; the tools work once it is there.
            Time.captureDeltaTime = 0.1f;
            PlayerLoop.RunFrames(30);
            PlateController plate = Object.FindObjectOfType<PlateController>();
            Assert.True(UIMgr.Instance.IsOpen("PlateEditorView"));
            Assert.Equal((2000, 1000, 20), (plate.mng.info.data.length, plate.mng.info.data.width, plate.mng.info.data.thickness));

            Send(Object.FindObjectsOfType<UIPlateCtrlGroupItem>().First(i => i.type == PlateGroupType.draw_rect).tog.gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            PlateController2D view = plate.GetPlateController2D();
            Vector2 from = view.WorldToScreenPoint_Orthographic(new Vector2(500, 300)), to = view.WorldToScreenPoint_Orthographic(new Vector2(900, 600));
            Send(events, from, ExecuteEvents.pointerDownHandler);
            Send(events, (from + to) / 2, ExecuteEvents.dragHandler);
            Send(events, to, ExecuteEvents.dragHandler);
            Send(events, to, ExecuteEvents.pointerUpHandler);
            var hole = Assert.Single(plate.mng.info.data.holes);
            Assert.Equal(new[] { (500, 300), (500, 600), (900, 600), (900, 300) }, hole.ps.Select(p => (p.x, p.y)));

            Object.FindObjectOfType<UIPlateTopCtrlGroup>().transform.Find("btn_chexiao").GetComponent<Button>().onClick.Invoke();
            Assert.Empty(plate.mng.info.data.holes);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    static void Send<T>(GameObject target, Vector2 at, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current) { position = at }, handler);
        PlayerLoop.RunFrames(1);
    }
}
