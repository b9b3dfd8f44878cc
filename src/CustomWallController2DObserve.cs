/*
 * Renders a 2D wall drawing into a 256x256 render texture through a camera and shows it on an
 * optional RawImage; Awake creates the texture and OnDestroy releases it.
 */
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;

public class CustomWallController2DObserve : GLMngBase
{
    [SerializeField] private CustomWallGL2D gl2D;
    [SerializeField] private Camera cam;
    [SerializeField] private RawImage observe_image;
    RenderTexture tex;

    private void Awake()
    {
        tex = new RenderTexture(256, 256, 0);
        cam.targetTexture = tex;
        if (observe_image != null)
        {
            observe_image.texture = tex;
        }
    }
    private void OnDestroy()
    {
        if (tex != null)
        {
            Destroy(tex);
        }
    }
    /// <summary>
    /// Unity calls this after the attached camera renders, so gl2D's GL drawing lands in the
    /// texture.
    /// </summary>
    private void OnPostRender()
    {
        if (gl2D == null)
        {
            return;
        }
        gl2D.Draw();
    }
    public void SetCameraSize(float size)
    {
        if (cam == null)
        {
            return;
        }
        cam.orthographicSize = size;
    }
}
