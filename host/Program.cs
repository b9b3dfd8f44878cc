// The start: does the Unity player's part for this program. It makes the first scene's root objects
// that the code looks up (the App object with its App component, and the ModelViewer) and runs frames
// until Application.Quit or the frame count given on the command line.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
        LoadFirstScene();
        int run = PlayerLoop.RunFrames(frames);
        Console.WriteLine("frames: " + run + ", stage: " + StageMgr.Instance.currentStage
            + ", LoginView open: " + UIMgr.Instance.IsOpen("LoginView"));
        return 0;
    }

    /// <summary>
    /// The first scene: the ModelViewer with the children its components find by path, and the App.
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
        modelViewer.modelCtrl = viewer.AddComponent<ModelController>();
        modelViewer.modelParent = Child(viewer.transform, "ModelParent");
        modelViewer.FclModelParentRoot = modelViewer.modelParent;
        modelViewer.SceneModelParentRoot = Child(viewer.transform, "SceneModelParent");
        modelViewer.referModel = Child(viewer.transform, "ReferModel");
        modelViewer.referModelDir = Child(modelViewer.referModel, "ReferModelDir");

        Transform cameraRoot = Child(viewer.transform, "CameraRoot");
        GameObject modelCamera = Child(cameraRoot, "ModelCamera").gameObject;
        modelCamera.AddComponent<Camera>();
        modelViewer.cameraCtrl = modelCamera.AddComponent<CameraCtrl>();
        modelViewer.cameraCtrl.modelViewer = modelViewer;
        modelViewer.cameraCtrl.lookTarget = Child(cameraRoot, "LookTarget");
        modelViewer.cameraCtrl.TargetParent = cameraRoot;

        modelViewer.bjTran = Child(viewer.transform, "BJ");
        modelViewer.bjCanvas = modelViewer.bjTran.gameObject.AddComponent<Canvas>();
        modelViewer.imageBJ = Child(modelViewer.bjTran, "ImageBJ").gameObject.AddComponent<Image>();
        modelViewer.imageDT = Child(modelViewer.bjTran, "ImageDT").gameObject.AddComponent<RawImage>();
        viewer.SetActive(true);

        new GameObject("App").AddComponent<App>();
    }

    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name, typeof(RectTransform)).transform;
        child.SetParent(parent, false);
        return child;
    }
}
