/*
 * Renders an observer camera into a 256 by 256 render texture that is shown in a RawImage. InitUI
 * shows or hides the panel, the camera and its UI together. When the panel is shown and the editor
 * camera is orthographic, the observer camera is attached to the editor camera, given half its
 * orthographic size and then moved to the given position divided by 1000.
 */
using UnityEngine;

public class UIEditorObserve : MonoBehaviour
{
    [SerializeField]
    private Camera observe_cam;
    [SerializeField]
    private EditorView uieditor;
    [SerializeField]
    private GameObject observe_ui_obj;

    [SerializeField]
    private UnityEngine.UI.RawImage observe_image;

    private RenderTexture tex = null;

    private void Awake()
    {
        tex = new RenderTexture(256, 256, 0);
        observe_cam.targetTexture = tex;
        if (observe_image != null)
        {
            observe_image.texture = tex;
        }
    }

    private void OnDestroy()
    {
        // Destroys the render texture made in Awake and the observer camera's GameObject together
        // with this component.
        if (tex != null)
        {
            Destroy(tex);
            tex = null;
        }
        if (observe_cam != null)
        {
            Destroy(observe_cam.gameObject);
            observe_cam = null;
        }
    }

    public void InitUI(bool b_show, float camera_szie, Vector3 pos)
    {
        this.gameObject.SetActive(b_show);
        observe_cam?.gameObject.SetActive(b_show);
        observe_ui_obj?.SetActive(b_show);
        if (b_show)
        {
            Camera cam = uieditor.GetEditorCamera();
            if (cam.orthographic == true)
            {
                observe_cam.transform.SetParent(cam.transform);
                observe_cam.transform.localPosition = Vector3.zero;
                observe_cam.transform.localRotation = Quaternion.identity;
                observe_cam.transform.localScale = Vector3.one;
                observe_cam.orthographicSize = cam.orthographicSize * 0.5f;
                // Set after the local reset, so the camera keeps the parent's rotation but takes
                // world position pos / 1000; for example (5000, 0, 2000) becomes (5, 0, 2).
                observe_cam.transform.position = pos / 1000;
            }
        }
    }
}
