// The start: does the Unity player's part for this program. It makes the first scene's root objects
// that the code looks up (the App object with its App component, the ModelViewer, the RootManager,
// the ARManager and the design overlay) and runs frames
// until Application.Quit or the frame count given on the command line. Unless DESIGN_SERVICE_URL
// names one, it starts the design service's stand-in on this machine with the users given by
// --user NAME:PASSWORD; --login NAME:PASSWORD types into the login view, as the player's user would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;

public static class Host
{
    public static int Main(string[] args)
    {
        int frames = int.MaxValue;
        var users = new List<string[]>();
        string[] login = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--user") users.Add(args[++i].Split(':', 2));
            else if (args[i] == "--login") login = args[++i].Split(':', 2);
            else frames = int.Parse(args[i]);
        }
        DesignService.Server service = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DESIGN_SERVICE_URL")))
        {
            service = new DesignService.Server();
            foreach (string[] user in users) service.AddUser(user[0], user[1]);
            Console.WriteLine("design service: " + service.Start());
        }
        LoadFirstScene();
        int run = Run(frames, login);
        Console.WriteLine("frames: " + run + ", stage: " + StageMgr.Instance.currentStage
            + ", LoginView open: " + UIMgr.Instance.IsOpen("LoginView"));
        service?.Stop();
        return 0;
    }

    /// <summary>
    /// Runs frames until Application.Quit, the given count, or done; with a login, the player's user
    /// accepts the first start's agreement and signs in at the login view. Gives the frames run.
    /// </summary>
    public static int Run(int frames, string[] login, Func<bool> done = null)
    {
        int run = 0;
        bool accept = false;
        while (run < frames && !PlayerLoop.QuitRequested && !(done?.Invoke() ?? false))
        {
            run += PlayerLoop.RunFrames(1);
            if (login == null) continue;
            if (accept)
            {
                // The user reads the agreement the login view asks for on a first start, and accepts it.
                YHXYAndYSZCView.Instance.togIsOK.isOn = true;
                YHXYAndYSZCView.Instance.btnConfirm.onClick.Invoke();
                accept = false;
            }
            else if (UIMgr.Instance.IsOpen("YHXYAndYSZCView"))
            {
                accept = true;
            }
            else if (LoginView.Instance != null && LoginView.Instance.loginViewCtl.gameObject.activeInHierarchy)
            {
                TypeLogin(LoginView.Instance.loginViewCtl, login[0], login[1]);
                login = null;
            }
        }
        return run;
    }

    /// <summary>
    /// The player's user at the login view: name and password typed, the agreement ticked, Login clicked.
    /// </summary>
    public static void TypeLogin(LoginViewCtl view, string name, string password)
    {
        Console.WriteLine("login: " + name);
        view.inputUserName.text = name;
        view.inputPassword.text = password;
        view.togAgree.isOn = true;
        view.btnLogin.onClick.Invoke();
    }

    /// <summary>
    /// The first scene: the ModelViewer with the children its components find by path and its background
    /// canvas and camera, the RootManager, the design overlay, and the App.
    /// </summary>
    public static void LoadFirstScene()
    {
        GameObject viewer = new GameObject("ModelViewer");
        viewer.SetActive(false);
        Transform events = Child(viewer.transform, "Event");
        Child(events, "Camera").gameObject.AddComponent<Camera>();
        Transform panel = Child(Child(events, "EventsCanvas"), "EventsPanel");
        panel.gameObject.AddComponent<AreaSelector>();
        panel.gameObject.AddComponent<ClickSelector>();
        Child(Child(viewer.transform, "ViewerUI"), "ViewerUICanvas");

        ModelViewer modelViewer = viewer.AddComponent<ModelViewer>();
        modelViewer.cameraEvents = events.gameObject.AddComponent<CameraEvents>();
        events.gameObject.AddComponent<UIInputEvent>();
        modelViewer.modelCtrl = viewer.AddComponent<ModelController>();
        modelViewer.modelParent = Child(viewer.transform, "ModelParent");
        modelViewer.FclModelParentRoot = modelViewer.modelParent;
        modelViewer.SceneModelParentRoot = Child(viewer.transform, "SceneModelParent");
        modelViewer.referModel = Child(viewer.transform, "ReferModel");
        modelViewer.referModelDir = Child(modelViewer.referModel, "ReferModelDir");

        Transform cameraRoot = Child(viewer.transform, "CameraRoot");
        GameObject modelCamera = Child(cameraRoot, "ModelCamera").gameObject;
        modelCamera.tag = "MainCamera";
        modelCamera.AddComponent<Camera>();
        modelCamera.AddComponent<CameraCtrlLight>().light = Child(modelCamera.transform, "Light").gameObject.AddComponent<Light>();
        modelCamera.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>();
        modelCamera.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>();
        modelViewer.cameraCtrl = modelCamera.AddComponent<CameraCtrl>();
        modelViewer.cameraCtrl.modelViewer = modelViewer;
        modelViewer.cameraCtrl.lookTarget = Child(cameraRoot, "LookTarget");
        modelViewer.cameraCtrl.TargetParent = cameraRoot;

        modelViewer.bjTran = Child(viewer.transform, "BJ");
        modelViewer.bjCanvas = modelViewer.bjTran.gameObject.AddComponent<Canvas>();
        modelViewer.bjCamera = Child(modelViewer.bjTran, "BJCamera").gameObject.AddComponent<Camera>();
        modelViewer.bjCanvas.worldCamera = modelViewer.bjCamera;
        modelViewer.imageBJ = Child(modelViewer.bjTran, "ImageBJ").gameObject.AddComponent<Image>();
        modelViewer.imageDT = Child(modelViewer.bjTran, "ImageDT").gameObject.AddComponent<RawImage>();
        viewer.SetActive(true);

        // The scene's RootManager with its event cameras (the design UI's, then the viewer's), the
        // AR manager, and the design overlay with its two canvases.
        RootManager root = new GameObject("RootManager").AddComponent<RootManager>();
        root.eventsCameras.Add(Child(root.transform, "UICamera").gameObject.AddComponent<Camera>());
        root.eventsCameras.Add(events.Find("Camera").GetComponent<Camera>());
        // The AR manager holds the scene's AR rig (an instance of the ARFoundation prefab, off until AR
        // is entered) with its managers, session and screen UI, its ground marker, and the viewer's
        // parts that AR moves and hides: the models, the camera root, and the viewer that takes the rig.
        ARManager ar = new GameObject("ARManager").AddComponent<ARManager>();
        ar.arRoot = UnityEngine.Object.Instantiate(UIMgr.LoadPrefab("ARFoundation"), viewer.transform);
        ar.arRoot.SetActive(false);
        ar.arRaycastManager = ar.arRoot.GetComponentInChildren<ARRaycastManager>(true);
        ar.arPlaneManager = ar.arRoot.GetComponentInChildren<ARPlaneManager>(true);
        ar.session = ar.arRoot.GetComponentInChildren<ARSession>(true);
        ar.uiMana = ar.arRoot.GetComponentInChildren<UIManager>(true);
        ar.arShow = Child(ar.transform, "ARGround").gameObject;
        ar.arShow.SetActive(false);
        ar.modelRoot = modelViewer.modelParent.gameObject;
        ar.modelViewRoot = cameraRoot.gameObject;
        ar.modelView = viewer.transform;
        GameObject design = new GameObject("UIDesign");
        design.SetActive(false);
        UIDesignCtl designCtl = design.AddComponent<UIDesignCtl>();
        designCtl.canvas = Child(design.transform, "Canvas").gameObject.AddComponent<Canvas>();
        designCtl.canvas.gameObject.AddComponent<CanvasGroup>();
        designCtl.markCanvas = Child(design.transform, "MarkCanvas").gameObject.AddComponent<Canvas>();
        designCtl.markCanvas.gameObject.AddComponent<CanvasGroup>();
        design.SetActive(true);

        // The scene's App object holds QualityManage with its reflection probe, the group of the rooms' probes and the scene's light (the model camera's), as the scene sets them.
        GameObject app = new GameObject("App");
        QualityManage quality = app.AddComponent<QualityManage>();
        typeof(QualityManage).GetField("reflectionProbe", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(quality, Child(app.transform, "ReflectionProbe").gameObject.AddComponent<ReflectionProbe>());
        typeof(QualityManage).GetField("objReflectionGroup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(quality, Child(app.transform, "ReflectionGroup").gameObject);
        typeof(QualityManage).GetField("light", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(quality, modelCamera.GetComponent<CameraCtrlLight>().light);
        // And the voice of the novice guide, with its audio source.
        app.AddComponent<SpeechTextManger>().audioSource = app.AddComponent<AudioSource>();
        app.AddComponent<App>();
    }

    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name, typeof(RectTransform)).transform;
        child.SetParent(parent, false);
        return child;
    }
}
