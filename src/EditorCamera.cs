/*
 * Converts between millimetre positions and screen points through this object's camera, treating
 * one world unit as 1000 mm.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EditorCamera : EditorBase {
    [SerializeField]
    protected Camera         camera23D;

    protected override void OnAwakeDo() {
        base.OnAwakeDo();
        camera23D   = ZalreRen.UITools.AddMissingComponent<Camera>(gameObject);
    }

    public Vector3 WorldPoint3MMToScreenPoint3(Vector3 target_mm) {
        // Example: (1500, 0, 0) mm becomes world (1.5, 0, 0) before projection.
        return camera23D.WorldToScreenPoint(target_mm / 1000);
    }

    public Vector3 ScreenPoint3ToWorldPoint3MM(Vector3 target_sp) {
        return camera23D.ScreenToWorldPoint(target_sp) * 1000;
    }
}
