// Stand-in for AR Foundation (UnityEngine.XR.ARFoundation) and the AR device it drives: none here, so the session reports unsupported and raycasts find no plane, unless a test's own call gives a device.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.XR.ARSubsystems;

namespace UnityEngine.XR.ARFoundation
{
    public enum ARSessionState
    {
        None,
        Unsupported,
        CheckingAvailability,
        NeedsInstall,
        Ready
    }

    /// <summary>
    /// The AR device: none, unless a test's own call gives one. Its camera is held 1.5 m over the
    /// floor, looking 30 degrees down, and it tracks one horizontal plane, the floor, at the height of
    /// the session origin.
    /// </summary>
    public static class ARDevice
    {
        public static bool present { get; private set; }

        public static void Give() => present = true;

        internal static readonly Vector3 cameraPosition = new Vector3(0f, 1.5f, 0f);
        internal static readonly Quaternion cameraRotation = Quaternion.Euler(30f, 0f, 0f);
    }

    public partial class ARSession : MonoBehaviour
    {
        public static ARSessionState state { get; private set; } = ARSessionState.None;

        /// <summary>Finds out whether this device can run AR: only a device a test gave can.</summary>
        public static IEnumerator CheckAvailability()
        {
            state = ARSessionState.CheckingAvailability;
            yield return null;
            state = ARDevice.present ? ARSessionState.Ready : ARSessionState.Unsupported;
        }

        /// <summary>There is no AR software to install on this device.</summary>
        public static IEnumerator Install()
        {
            yield return null;
        }

        public void Reset() { }
    }

    public partial struct ARRaycastHit
    {
        public Pose pose;
    }

    public partial class ARRaycastManager : MonoBehaviour
    {
        /// <summary>
        /// The ray of the AR camera (under the session origin) through the screen point, against the
        /// floor the device tracks; with no device, nothing is hit.
        /// </summary>
        public bool Raycast(Vector2 screenPoint, List<ARRaycastHit> hitResults, TrackableType trackableTypes)
        {
            hitResults.Clear();
            Camera camera = GetComponentInChildren<Camera>();
            if (!ARDevice.present || camera == null) return false;
            Ray ray = camera.ScreenPointToRay(screenPoint);
            if (!new Plane(Vector3.up, transform.position).Raycast(ray, out float distance)) return false;
            hitResults.Add(new ARRaycastHit { pose = new Pose { position = ray.GetPoint(distance), rotation = Quaternion.identity } });
            return true;
        }
    }

    public partial class ARPlane : MonoBehaviour { }

    public partial class ARPlaneManager : MonoBehaviour
    {
        public List<ARPlane> trackables { get; } = new List<ARPlane>();
    }

    /// <summary>The AR camera's driver: it holds the camera where the device is.</summary>
    public partial class ARCameraManager : MonoBehaviour
    {
        void OnEnable() => Update();

        void Update()
        {
            if (!ARDevice.present) return;
            transform.localPosition = ARDevice.cameraPosition;
            transform.localRotation = ARDevice.cameraRotation;
        }
    }

    /// <summary>The AR samples' screen UI, holding the camera manager.</summary>
    public partial class UIManager : MonoBehaviour
    {
        public ARCameraManager cameraManager;

        public void Init() { }
    }

    /// <summary>The AR samples' light estimation; there is no camera feed to estimate from here.</summary>
    public partial class LightEstimation : MonoBehaviour { }
}

namespace UnityEngine.XR.ARSubsystems
{
    [System.Flags]
    public enum TrackableType
    {
        None = 0,
        PlaneWithinPolygon = 1
    }
}
