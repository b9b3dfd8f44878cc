/*
 * Points the camera at a new 256x256 render texture, optionally shows it on a UI image, and draws
 * the assigned 2D GL scene after each render.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneController2DObserve : GLMngBase
{
    [SerializeField]
    private SceneGL2D gl2D;

    [SerializeField]
    private Camera cam;

    private RenderTexture tex;

    public void SetComponents(SceneGL2D gl2,RawImage observe_image)
    {
        this.gl2D = gl2;
        // A depth of 0 means no depth buffer.
        tex = new RenderTexture(256, 256, 0);
        cam.targetTexture = tex;
        if(observe_image!=null)
            observe_image.texture = tex;
    }
    private void OnDestroy()
    {
        if (tex!=null)
        {
            Destroy(tex);
        }
    }

    void OnPostRender()
    {
        // Nothing is drawn until a scene is assigned, either in the inspector or through
        // SetComponents.
        if (gl2D == null)
        {
            return;
        }

        gl2D.Draw();
    }
}
