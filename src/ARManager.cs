/*
 * Switches a model viewer between normal 3D viewing and an AR Foundation placement mode. EnterAR
 * saves the model root's transform and the camera field of view, instantiates an AR prefab under
 * modelView, wires up its session, raycast, plane and camera components, and subscribes the touch
 * handlers to the model viewer's camera events. While AR is on, Update keeps the model view root
 * aligned with the AR camera. The first touch that hits a detected plane places modelRoot there,
 * and later drags rotate or move it. ExitAR tears the AR objects down, unsubscribes the handlers
 * and restores the saved transform, scales and field of view.
 */
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class ARManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static ARManager Instance;
    public bool isAR;
    public ARRaycastManager arRaycastManager;
    public GameObject spawnedObject;
    public ARPlaneManager arPlaneManager;
    public ARSession session;
    [HideInInspector] public float defaultFOV = 60;
    /// <summary>
    /// Holds every object passed to SetSpawnedObject, with duplicates skipped. ExitAR resets their
    /// local scale and then clears the list.
    /// </summary>
    private List<GameObject> selectObj =  new List<GameObject>();
    [HideInInspector] public Camera arCamera;
    [HideInInspector] public Camera arUICamera;
    private bool isSelectGo = false;
    public UIManager uiMana;
    private ARInfoView aRInfoView;
    private PercentageView percentageView;
    public string fomartLog;
    private Light curLight;
    private LightEstimation lightEstimation;
    public GameObject modelRoot;
    public GameObject arRoot;
    public GameObject modelViewRoot;
    public GameObject arShow;

    public Vector3 defaultPos;
    public Quaternion defaultRotation;
    public Vector3 defaultSize = Vector3.one;
    public Transform modelView;
    public static event Action onPlacedObject;
    /// <summary>
    /// Set after the first successful placement so further taps do not move the model again;
    /// EnterAR resets it for each new AR session.
    /// </summary>
    public bool checkGroundComplete = false;
    void Awake()
    {
        Instance = this;
    }
    private void OnEnable()
    {
    }
    public void ExitAR()
    {
        // The components are disabled and their references nulled, so ActionDown and ActionDrag
        // return early once AR has been exited.
        if (session != null)
        {
            session.enabled = false;
            session = null;
        }
        if (arPlaneManager != null)
        {
            arPlaneManager.enabled = false;
            arPlaneManager = null;
        }
        if(arRaycastManager != null)
        {
            arRaycastManager.enabled = false;
            arRaycastManager = null;
        }
        if(arRoot != null)
        {
            arRoot.SetActive(false);
            Destroy(arRoot);
        }
        // Position, rotation and scale come back from the saved values.
        modelRoot.transform.position = defaultPos;
        modelRoot.transform.rotation = defaultRotation;
        isAR = false;
        spawnedObject = null;
        modelRoot.SetActive(true);
        modelViewRoot.SetActive(true);
        // The reset runs before modelRoot gets defaultSize below. If modelRoot itself was in the
        // list, it still ends up with its saved scale rather than one.
        foreach (var item in selectObj)
        {
            if(item != null)
            {
                item.transform.localScale = Vector3.one;
            }
        }
        selectObj.Clear();
        modelRoot.transform.localScale = defaultSize;
        ModelViewer.ActivateModelViewer.ModelCamera.fieldOfView = defaultFOV;
        // These mirror the subscriptions in EnterAR. Without them, handlers would stack up and
        // fire more than once after re-entering AR.
        ModelViewer.ActivateModelViewer.cameraEvents.ActionDown -= ActionDown;
        ModelViewer.ActivateModelViewer.cameraEvents.ActionDrag -= ActionDrag;
        if (UIMgr.Instance.GetUI("PercentageView") != null)
        {
            UIMgr.Instance.Close("PercentageView");
        }
        if(UIMgr.Instance.GetUI("ARInfoView") != null)
        {
            UIMgr.Instance.Close("ARInfoView");
        }
    }
    public void EnterAR(bool hideModelRoot=true)
    {
        // On Android a missing camera permission shows a hint and requests the permission, but the
        // method carries on without waiting for the answer.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!UnityEngine.Android.Permission.HasUserAuthorizedPermission(UnityEngine.Android.Permission.Camera))
            {
                PopupWindowManage.Instance.PermissionHintInfoWindow("182");
                UnityEngine.Android.Permission.RequestUserPermission(UnityEngine.Android.Permission.Camera);
            }
        }
        checkGroundComplete = false;
        // The saved values are captured before anything is hidden or reparented, so ExitAR can put
        // the model back exactly as it was.
        defaultPos = modelRoot.transform.position;
        defaultRotation = modelRoot.transform.rotation;
        defaultSize = modelRoot.transform.localScale;
        defaultFOV = ModelViewer.ActivateModelViewer.ModelCamera.fieldOfView;
        spawnedObject = null;
        percentageView = null;
        if (hideModelRoot)
        {
            modelRoot.SetActive(false);
        }
        modelViewRoot.SetActive(false);
        // The prefab's children are looked up below by fixed names and paths, so the prefab must
        // contain "AR Session Origin", "AR Session", "ScreenspaceUI" and "AR Camera" at those
        // places.
        arRoot = Instantiate(UIMgr.LoadPrefab("ARFoundation"), modelView);
        if(arRoot != null)
        {
            arRaycastManager = arRoot.transform.Find("AR Session Origin").GetComponent<ARRaycastManager>();
            // Besides hiding the ground marker, this caches arShow from the prefab's "ARGround"
            // child.
            SetShow(false);
            arPlaneManager = arRoot.transform.Find("AR Session Origin").GetComponent<ARPlaneManager>();
            uiMana = arRoot.transform.Find("ScreenspaceUI").GetComponent<UIManager>();
            session = arRoot.transform.Find("AR Session").GetComponent<ARSession>();
            uiMana.cameraManager = arRoot.transform.Find("AR Session Origin/AR Camera").GetComponent<ARCameraManager>();
            arCamera = uiMana.cameraManager.GetComponent<Camera>();
            arUICamera = uiMana.transform.Find("UICamera").GetComponent<Camera>();
            curLight = arRoot.GetComponentInChildren<Light>();
            uiMana.Init();
            arRoot.SetActive(true);
            session.enabled = true;
            // Resetting the session clears earlier tracking, so planes are detected afresh on each
            // entry.
            session.Reset();
        }
        isAR = true;
        ModelViewer.ActivateModelViewer.cameraEvents.ActionDown += ActionDown;
        ModelViewer.ActivateModelViewer.cameraEvents.ActionDrag += ActionDrag;
    }
    public void Update()
    {
        if (isAR)
        {
            if (modelViewRoot != null && arCamera != null)
            {
                // Copying the AR camera's position, rotation and field of view makes the model
                // viewer camera render in step with the AR view.
                modelViewRoot.transform.position = arCamera.transform.position;
                modelViewRoot.transform.eulerAngles = arCamera.transform.eulerAngles;
                ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = arCamera.fieldOfView;
            }
        }
    }
   
    /// <summary>
    /// A shared buffer that GetARRaycastPointForScreenPoint reuses for every raycast.
    /// </summary>
    static List<ARRaycastHit> s_Hits = new List<ARRaycastHit>();

    private void ActionDrag(PointerEventData obj)
    {
        if (arRaycastManager != null)
        {
            if (Input.touchCount <= 0)
            {
                return;
            }
            if (!isAR)
            {
                return;
            }
            if (spawnedObject != null && Input.touchCount > 0)
            {
                // With one finger the object turns about world up: a horizontal delta of 10 pixels
                // gives -1 degree.
                if(1 == Input.touchCount)
                {
                    var delta = Input.GetTouch(0).deltaPosition;
                    spawnedObject.transform.Rotate(Vector3.up, -delta.x * 0.1f);
                }
                else if(2 == Input.touchCount)
                {
                    var delta = Input.GetTouch(0).deltaPosition;
                    // With two fingers the first touch's delta is mapped into world space through
                    // the main camera and scaled by localScale.x/1000. The vertical part is then
                    // dropped, so the object slides horizontally. For example, a delta of (100, 0)
                    // at scale 1 moves it about 0.1 units along the camera's right axis.
                    var xz = Camera.main.transform.TransformVector(new Vector3(delta.x, 0, delta.y)) * spawnedObject.transform.localScale.x/1000;
                    spawnedObject.transform.position += new Vector3(xz.x, 0, xz.z) ;
                }else if(Input.touchCount > 2)
                {
                    var delta = Input.GetTouch(0).deltaPosition;
                    // With three or more fingers only the height changes: a delta.y of 100 pixels
                    // lifts the object by 0.1 units.
                    spawnedObject.transform.position += new Vector3(0, delta.y/1000, 0);
                }

            }
        }
    }
    public void SetSpawnedObject(GameObject target=null)
    {
        spawnedObject = target;
        if(spawnedObject != null && selectObj != null && !selectObj.Contains(spawnedObject))
        {
            selectObj.Add(spawnedObject);
        }
        if (percentageView != null && spawnedObject != null)
        {
            // The view starts at the current scale times 100, so 0.5 shows as 50, and the callback
            // divides by 100, so 150 gives a uniform scale of 1.5. The callback reads the
            // spawnedObject field when it fires, not the object set here.
            percentageView.SetInit(Mathf.RoundToInt(spawnedObject.transform.localScale.x*100), (float value) =>
            {
                spawnedObject.transform.localScale = Vector3.one * value / 100;
            }, (float valueEnd) =>
            {
            }, 1, 200, true);
        }
    }
    public Vector3? GetARRaycastPointForScreenPoint(Vector2 point)
    {
        // Only hits inside plane polygons count. AR Foundation sorts hits by distance, so index 0
        // is the nearest.
        if (arRaycastManager.Raycast(point, s_Hits, TrackableType.PlaneWithinPolygon))
        {
            return s_Hits[0].pose.position;
        }
        return null;
    }

    public void ActionDown()
    {
        if (arRaycastManager != null)
        {
            if (Input.touchCount <= 0)
            {
                return;
            }
            if (!isAR)
            {
                return;
            }
            // Placement happens only once per AR session, while nothing has been spawned and no
            // ground has been confirmed.
            if(spawnedObject == null && !checkGroundComplete)
            {
                if (Input.touchCount > 0)
                {
                    var hitPoint = GetARRaycastPointForScreenPoint(Input.GetTouch(0).position);
                    if (hitPoint != null)
                    {
                        spawnedObject = modelRoot;
                        modelRoot.SetActive(true);
                        spawnedObject.transform.position = hitPoint.Value;
                        SetShow(true, hitPoint);
                        // The callback runs once the view is open and hands it the placed
                        // transform and the light found in the AR prefab.
                        UIMgr.Instance.Open("ARInfoView", false, (GameObject obj) => {
                            aRInfoView = obj.GetComponent<ARInfoView>();
                            aRInfoView.Init(spawnedObject.transform, curLight);
                        });
                        checkGroundComplete = true;
                        onPlacedObject?.Invoke();
                    }
                }
            }   
        }
    }
    public void SetShow(bool Show, Vector3? pos = null)
    {
        if(arShow == null && arRoot != null)
        {
            arShow = arRoot.transform.Find("ARGround")?.gameObject;
        }
        if(arShow != null)
        {
            arShow.gameObject.SetActive(Show);
            if (pos != null)
            {
                // The marker is raised by 1 mm so it does not sit exactly on the plane surface.
                arShow.transform.position = pos.Value + Vector3.up * 0.001f;
            }
        }    
    }

    /// <summary>
    /// Toggles the AR info views, plane detection and the visibility of each currently tracked
    /// plane. Disabling the manager alone stops new detection but leaves existing plane objects
    /// visible.
    /// </summary>
    public void SetAllPlanesActive(bool value)
    {
        if (percentageView != null)
        {
            percentageView.gameObject.SetActive(value);
        }
        if (aRInfoView != null)
        {
            aRInfoView.gameObject.SetActive(value);
        }
        if (arPlaneManager != null)
        {
            arPlaneManager.enabled = value;
        }
        if (arPlaneManager != null)
        {
            foreach (var plane in arPlaneManager.trackables)
            {
                plane.gameObject.SetActive(value);
            }
        }
    }
}
