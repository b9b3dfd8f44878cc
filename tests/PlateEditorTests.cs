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
        MainStage.Start(Wood);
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

    // A rectangle drawn on the plate, its hole clicked and then its lower edge shows the line's
    // panel, whose arc button makes that edge an arc of the plate; the editor is closed unsaved.
    [Fact]
    public void AHolesEdgeTurnedIntoAnArcOnItsPanelIsAnArcOfThePlate()
    {
        MainStage.Start(Wood);
        GameObject events = ModelViewer.ActivateModelViewer.cameraEvents.gameObject;
        var errors = MainStage.Logged(LogType.Exception);
        try
        {
            UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().plateButton.btnBig.onClick.Invoke();
            Time.captureDeltaTime = 0.1f;
            PlayerLoop.RunFrames(30);
            PlateController plate = Object.FindObjectOfType<PlateController>();
            Send(Object.FindObjectsOfType<UIPlateCtrlGroupItem>().First(i => i.type == PlateGroupType.draw_rect).tog.gameObject, Vector2.zero, ExecuteEvents.pointerClickHandler);
            PlateController2D view = plate.GetPlateController2D();
            Vector2 from = view.WorldToScreenPoint_Orthographic(new Vector2(500, 300)), to = view.WorldToScreenPoint_Orthographic(new Vector2(900, 600));
            Send(events, from, ExecuteEvents.pointerDownHandler);
            Send(events, (from + to) / 2, ExecuteEvents.dragHandler);
            Send(events, to, ExecuteEvents.dragHandler);
            Send(events, to, ExecuteEvents.pointerUpHandler);
            foreach (Vector2 mm in new[] { new Vector2(700, 450), new Vector2(700, 300) })
            {
                Send(events, view.WorldToScreenPoint_Orthographic(mm), ExecuteEvents.pointerDownHandler);
                Send(events, view.WorldToScreenPoint_Orthographic(mm), ExecuteEvents.pointerUpHandler);
            }
            MainStage.Click(Object.FindObjectOfType<PlateLineInfo>().transform.Find("linegroup/arc/btn").GetComponent<Button>());

            // The hole's edges run round it from (500, 300); the last, back along y = 300, is the arc.
            var hole = Assert.Single(plate.mng.info.data.holes);
            Assert.Equal(new[] { 1, 1, 1, 2 }, hole.ls.Select(l => l.pars.Single(p => p.k == "t").v));
            Assert.Empty(errors);
            MainStage.Click(Object.FindObjectOfType<PlateEditorView>().transform.Find("btn_close_cha").GetComponent<Button>());
            AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The wood finish that a new plate takes (PlateMng.InitMaterial), which the material list holds
    // after the editor's close only when the service has it (App.ExitModelShow reads the list anew).
    static void Wood(DesignService.Server service) => service.Add("component", new { name = "木纹_亚光", cid = 112, remark = "1", thumbnail = "stone.png", storage_path = "stone.zip" });

    static void Send<T>(GameObject target, Vector2 at, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current) { position = at }, handler);
        PlayerLoop.RunFrames(1);
    }
}
