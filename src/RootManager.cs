/*
 * Keeps a static Instance for the lifetime of this component and manages a list of event cameras.
 * eventsCameras[0] is treated as the UI camera, so the list needs at least one entry. Start hooks
 * the active ModelViewer's drag events, then hides the design UI. During a drag the UI camera is
 * disabled and the mark canvas hidden, and both come back when the drag ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RootManager : MonoBehaviour
{
    public static RootManager Instance;

    public List<Camera> eventsCameras = new List<Camera>();

    public void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // ModelViewer.ActivateModelViewer must already be set when Start runs, since it is
        // dereferenced without a check.
        ModelViewer.ActivateModelViewer.cameraEvents.ActionBeginDrag += OnBeginDrag;
        ModelViewer.ActivateModelViewer.cameraEvents.ActionEndDrag += OnEndDrag;

        SetDesignUICamera(false);
    }

    private void OnBeginDrag(PointerEventData data)
    {
        SetActivateUICamera(false);
    }

    private void OnEndDrag(PointerEventData data)
    {
        SetActivateUICamera(true);
    }

    private void OnDestroy()
    {
        // The null check allows shutdown after the viewer is gone; Instance is cleared either way.
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.cameraEvents.ActionBeginDrag -= OnBeginDrag;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionEndDrag -= OnEndDrag;
        }
        Instance = null;
    }

    public void SetActivateUICamera(bool show)
    {
        eventsCameras[0].enabled = show;
        UIDesignCtl.Instance?.SetMarkCanvasShow(show);
    }

    public void SetDesignUICamera(bool show = true)
    {
        if (App.Instance != null)
        {
            // The mirror effect is switched the opposite way to the design UI.
            App.Instance.SetHDRPMirrorEffect(!show);
        }
        if (show)
        {
            // When shown, the UI camera object is active only if UIDesignCtl reports 3D UI.
            eventsCameras[0].gameObject.SetActive(UIDesignCtl.Instance.Exist3DUI);
            UIDesignCtl.Instance.SetCanvasGroupActivate(true);
        }
        else
        {
            eventsCameras[0].gameObject.SetActive(false);
            UIDesignCtl.Instance.SetCanvasGroupActivate(false);
        }
    }

    /// <summary>
    /// Index 0 gets depth 30 and the others 20, then index id gets 40 if it exists. With three
    /// cameras, id 2 gives 30, 20, 40 and id 5 gives 30, 20, 20.
    /// </summary>
    public void SetEventsCameras(int id)
    {
        int i = 0;
        foreach (var c in eventsCameras)
        {
            if (i == 0 )
                c.depth = 30;
            else
                c.depth = 20;
            i++;
        }
        if (eventsCameras.Count > id)
            eventsCameras[id].depth = 40;
    }
}
