using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.XR.ARFoundation;
using Xunit;

// AR from the home page, on a device that a test gives the AR Foundation stand-in (its session runs
// and it tracks the floor): ARShowView enters AR, and a catalogue model dragged from its list onto the
// camera feed stands on the floor, centred where the drop's ray meets it; a finger's first tap on the floor
// opens the AR info.
public class ARTests
{
    static void Fill(DesignService.Server s)
    {
        ARDevice.Give();
        // The finished products (347) with their sofas (349), holding the service's sofa, whose
        // model is a bundle holding its component.
        s.Add("category", new Config.Catalogue(1, "Models", 0, null, new List<Config.Catalogue> { new Config.Catalogue(347, "Finished", 1, null, new List<Config.Catalogue> { new Config.Catalogue(349, "Sofas", 347) }) }));
        s.PutFile("sofa.bundle", Encoding.UTF8.GetBytes("{ \"\": { \"ModelGroupCtl\": {} } }"));
        s.PutFile("sofa.png", new Texture2D(16, 16).EncodeToPNG());
        s.Add("component", new { id = 21L, name = "Sofa", cid = 349, update_time = 1, storage_path = "sofa.bundle", thumbnail = "sofa.png" });
    }

    [Fact]
    public void OnAnARDeviceTheModelDroppedOnTheFeedStandsOnTheFloor()
    {
        MainStage.Start(Fill);
        List<string> errors = MainStage.Logged(LogType.Exception);
        Time.captureDeltaTime = 0.1f;
        try
        {
            HomePageView home = UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>();
            Assert.True(home.btnAR.gameObject.activeSelf);
            home.btnAR.onClick.Invoke();
            PlayerLoop.RunFrames(5);
            Assert.True(ARManager.Instance.isAR);
            ARShowView view = UIMgr.Instance.GetUI("ARShowView").GetComponent<ARShowView>();

            // The finished products' list shows the sofa; it is dragged out onto the middle of the screen.
            ComponentItem sofa = null;
            FclDesignTests.Until(() => (sofa = System.Array.Find(view.GetComponentsInChildren<ComponentItem>(), i => i.textName.text == "Sofa")) != null);
            Vector2 drop = new Vector2(Screen.width, Screen.height) / 2;
            var drag = new PointerEventData(EventSystem.current) { position = new Vector2(1700, 500), delta = new Vector2(-30, 0), pointerId = -1 };
            ExecuteEvents.Execute(sofa.gameObject, drag, ExecuteEvents.beginDragHandler);
            drag.position = drop;
            ExecuteEvents.Execute(sofa.gameObject, drag, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(sofa.gameObject, drag, ExecuteEvents.endDragHandler);
            ModelGroupCtl placed = null;
            FclDesignTests.Until(() => (placed = System.Array.Find(view.rootMgc.GetComponentsInChildren<ModelGroupCtl>(), m => m != view.rootMgc)) != null);

            Vector3 floor = ARManager.Instance.GetARRaycastPointForScreenPoint(drop).Value;
            Assert.Equal(0f, floor.y, 3);
            // Its box stands on the floor, centred over that point, whatever its pivot.
            Assert.True((placed.GetCenterPositon() - floor - Vector3.up * placed.zoomHigh / 2000f).magnitude < 0.001f);
            Assert.Empty(errors);
        }
        finally
        {
            Time.captureDeltaTime = 0;
        }
    }

    // Entered anew, AR's first tap of a finger on the floor in the camera feed sets the scene there
    // and opens the AR info panel at the scene's full size, its size field reading 100, and the light
    // as it was; 150 typed as the size makes the scene one and a half times as big; the user then leaves AR.
    [Fact]
    public void TheFirstTapOnTheFloorOpensTheARInfo()
    {
        MainStage.Start(Fill);
        Enter();
        Light light = ARManager.Instance.arRoot.GetComponentInChildren<Light>();
        float intensity = light.intensity;
        var tap = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width, Screen.height) / 2, pointerId = 0 };
        GameObject feed = ModelViewer.ActivateModelViewer.cameraEvents.gameObject;
        ExecuteEvents.Execute(feed, tap, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(feed, tap, ExecuteEvents.pointerUpHandler);
        PlayerLoop.RunFrames(2);

        Assert.True(UIMgr.Instance.IsOpen("ARInfoView"));
        Transform scene = ARManager.Instance.spawnedObject.transform;
        Assert.Equal(ARManager.Instance.GetARRaycastPointForScreenPoint(tap.position), scene.position);
        Assert.Equal(Vector3.one, scene.localScale);
        Assert.Equal(intensity, light.intensity);
        ARInfoView info = UIMgr.Instance.GetUI("ARInfoView").GetComponent<ARInfoView>();
        Assert.Equal("100", info.inputPreValue.text);
        info.inputPreValue.text = "150";
        info.inputPreValue.onEndEdit.Invoke("150");
        Assert.Equal(Vector3.one * 1.5f, scene.localScale);
        Leave();
    }

    // Entered anew, the sofa dragged by a finger from the finished products' list onto the floor in the
    // feed sets the scene where the finger is lifted and opens the AR info panel; the user then leaves AR.
    [Fact]
    public void TheModelDraggedByAFingerOntoTheFloorOpensTheARInfo()
    {
        MainStage.Start(Fill);
        Enter();
        ARShowView view = UIMgr.Instance.GetUI("ARShowView").GetComponent<ARShowView>();
        ComponentItem sofa = null;
        FclDesignTests.Until(() => (sofa = System.Array.Find(view.GetComponentsInChildren<ComponentItem>(), i => i.textName.text == "Sofa")) != null);
        // Unity's input module lifts the finger before it ends the drag.
        Vector2 drop = new Vector2(Screen.width * 0.4f, Screen.height * 0.3f);
        var drag = new PointerEventData(EventSystem.current) { position = new Vector2(1700, 500), delta = new Vector2(-30, 0), pointerId = 0 };
        ExecuteEvents.Execute(sofa.gameObject, drag, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(sofa.gameObject, drag, ExecuteEvents.beginDragHandler);
        drag.position = drop;
        ExecuteEvents.Execute(sofa.gameObject, drag, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(sofa.gameObject, drag, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(sofa.gameObject, drag, ExecuteEvents.endDragHandler);
        FclDesignTests.Until(() => UIMgr.Instance.IsOpen("ARInfoView"));

        Assert.Equal(ARManager.Instance.GetARRaycastPointForScreenPoint(drop), ARManager.Instance.spawnedObject.transform.position);
        Leave();
    }

    // AR entered from the home page, left first if a test before left it open.
    static void Enter()
    {
        if (UIMgr.Instance.IsOpen("ARShowView")) Leave();
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnAR.onClick.Invoke();
        PlayerLoop.RunFrames(5);
    }

    // The AR view's close button, confirmed.
    static void Leave()
    {
        UIMgr.Instance.GetUI("ARShowView").GetComponent<ARShowView>().btnClose.onClick.Invoke();
        PlayerLoop.RunFrames(2);
        AffirmFrameView.Instance.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(2);
    }
}

// With no AR device, as on this machine, the AR session is unsupported and the home page hides its
// AR button.
public class ARWithoutADeviceTests
{
    [Fact]
    public void WithNoARDeviceTheHomePageHidesTheARButton()
    {
        MainStage.Start();
        Assert.False(App.Instance.arCheck.isAvailable);
        Assert.False(UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnAR.gameObject.activeSelf);
    }
}
