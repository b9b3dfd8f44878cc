/*
 * Turns the camera inside a skybox in response to drag and pinch events from the model viewer.
 * Move and rotate events both feed OnRotate, and pinch feeds OnPinch. The subscriptions made in
 * Start are removed in OnDestroy.
 */
using UnityEngine;

using UnityEngine.EventSystems;

using static ModelViewer;


public class SkyBoxCameraCtl : MonoBehaviour
{
    private Camera thisCamera;
    private Transform thisTran;
    private float yawSensitivity = 1;
    private float pitchSensitivity = 0.5f;

    private Vector3 rotateSpeed = new Vector3(1,1,0);
    public float minFOV = 30f;
    public float maxFOV = 90f;
    public float pinchZoomSensitivity = 10;

    public float minYaw = -75f;
    public float maxYaw = 75f;
    public bool clampYawAngle;

    public bool clampPitchAngle=true;

    public float minPitch = -89;
    public float maxPitch = 89;


    private Vector3 idealRotation = Vector3.zero;
    void Awake()
    {
        thisCamera = this.gameObject.GetComponent<Camera>();
        thisTran = thisCamera.transform;
    }
    private void Start()
    {
        ActivateModelViewer.cameraEvents.ActionMove += OnRotate;
        ActivateModelViewer.cameraEvents.ActionRotate += OnRotate;
        ActivateModelViewer.cameraEvents.ActionPinch    += OnPinch;
    }
    public void OnDestroy()
    {
        if (ActivateModelViewer != null)
        {
            ActivateModelViewer.cameraEvents.ActionMove -= OnRotate;
            ActivateModelViewer.cameraEvents.ActionRotate -= OnRotate;
            ActivateModelViewer.cameraEvents.ActionPinch -= OnPinch;
        }
    }
    private void OnPinch(float Value)
    {
        
        float fov = thisCamera.fieldOfView;
        // A positive pinch value narrows the view: value 1 at FOV 60 gives 50, kept within 30 to
        // 90.
        fov = ClampAngle(fov - Value * pinchZoomSensitivity, minFOV, maxFOV);
        thisCamera.fieldOfView = fov;
    }
    private void OnRotate(Vector2 Value)
    {
        {
            // Drag deltas become degrees relative to screen size. A quarter-width horizontal drag
            // turns yaw by 90°. With pitch sensitivity 0.5, a full-height vertical drag turns
            // pitch by 180°, with the sign inverted.
            rotateSpeed.x = -(Value.y * pitchSensitivity / Screen.height) * 360;
            rotateSpeed.y = (Value.x * yawSensitivity / Screen.width) * 360;

            rotateSpeed.z = 0;
            // eulerAngles run 0 to 360, so the setter's ClampAngle wraps them: x 350 plus 5 gives
            // 355, read as -5, which is inside the ±89 pitch range. Roll is always forced to 0.
            IdealRotation = thisTran.rotation.eulerAngles + rotateSpeed;
            thisTran.rotation = Quaternion.Euler(IdealRotation);
        }

    }
    public Vector3 IdealRotation
    {
        get
        {
            return idealRotation;
        }
        set
        {
            idealRotation = new Vector3(clampPitchAngle ? ClampAngle(value.x, minPitch, maxPitch) : value.x,
                clampYawAngle ? ClampAngle(value.y,minYaw,maxYaw) : value.y, 0);
        }
    }
    private float ClampAngle(float angle, float min, float max)
    {
        if (angle < -180f)
        {
            angle += 360f;
        }

        if (angle > 180)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);

    }
}
