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

    // The plate clicked shows its panel, whose arc chamfer rounds the plate's four corners; none
    // chosen after takes the chamfer away, and the editor's close, confirmed, leaves it.
    [Fact]
    public void ThePlateChamferedAsAnArcRoundsItsFourCorners()
    {
        MainStage.Start(Wood);
        try
        {
            Object.FindObjectOfType<HomePageView>().plateButton.btnBig.onClick.Invoke();
            Time.captureDeltaTime = 0.1f;
            PlayerLoop.RunFrames(30);
            PlateController plate = Object.FindObjectOfType<PlateController>();
            Vector2 at = plate.GetPlateController2D().WorldToScreenPoint_Orthographic(new Vector2(1000, 500));
            Send(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, at, ExecuteEvents.pointerDownHandler);
            Send(ModelViewer.ActivateModelViewer.cameraEvents.gameObject, at, ExecuteEvents.pointerUpHandler);
            Button Item(string type) => Object.FindObjectOfType<PlatePlateInfo>().GetComponentsInChildren<UIChamferingGroupItem>().Single(i => i.name == type).GetComponent<Button>();
            PlateInfo info = plate.mng.info;
            var corners = new[] { info.cham_leftdown, info.cham_leftup, info.cham_rightdown, info.cham_rightup };

            MainStage.Click(Item("arc"));
            Assert.All(corners, c => Assert.Equal(Data.Common.ChamferingType.arc, (Data.Common.ChamferingType)c.cham.t));
            MainStage.Click(Item("none"));
            Assert.All(corners, c => Assert.Equal(Data.Common.ChamferingType.none, (Data.Common.ChamferingType)c.cham.t));
            MainStage.Click(Object.FindObjectOfType<PlateEditorView>().transform.Find("btn_close_cha").GetComponent<Button>());
            AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
            Assert.False(UIMgr.Instance.IsOpen("PlateEditorView"));
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // The wood finish that a plate opened again takes by default, beside the materials' stone.
    static void Wood(DesignService.Server service) => service.Add("component", new { name = "木纹_亚光", cid = 112, remark = "1", thumbnail = "stone.png", storage_path = "stone.zip" });

    static void Send<T>(GameObject target, Vector2 at, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current) { position = at }, handler);
        PlayerLoop.RunFrames(1);
    }
}
