// Stand-in for AR Foundation (UnityEngine.XR.ARFoundation): no AR device here, so the session reports unsupported and raycasts find no plane.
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

    public partial class ARSession : MonoBehaviour
    {
        public static ARSessionState state { get; private set; } = ARSessionState.None;

        /// <summary>Finds out whether this device can run AR: it cannot.</summary>
        public static IEnumerator CheckAvailability()
        {
            state = ARSessionState.CheckingAvailability;
            yield return null;
            state = ARSessionState.Unsupported;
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
        /// <summary>No plane is ever tracked here, so nothing is hit.</summary>
        public bool Raycast(Vector2 screenPoint, List<ARRaycastHit> hitResults, TrackableType trackableTypes)
        {
            hitResults.Clear();
            return false;
        }
    }

    public partial class ARPlane : MonoBehaviour { }

    public partial class ARPlaneManager : MonoBehaviour
    {
        public List<ARPlane> trackables { get; } = new List<ARPlane>();
    }

    public partial class ARCameraManager : MonoBehaviour { }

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
