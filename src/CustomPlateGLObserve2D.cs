/*
 * Renders a 256x256 observation view into a render texture, shows it through a UI image, and draws
 * the 2D plate overlay after this camera renders. The object detaches from its parent at start and
 * stays hidden until ShowObserve(true); the texture is released on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
public class CustomPlateGLObserve2D : GLMngBase
{
    [SerializeField]
    CustomPlateGL2D gl2D;

    [SerializeField]
    Camera cam;
    [SerializeField]
    GameObject observe_ui;
    [SerializeField]
    RawImage observe_image;

    RenderTexture tex;
    private void Awake()
    {
        tex = new RenderTexture(256, 256, 0);
        cam.targetTexture = tex;

        if (observe_image != null)
        {
            observe_image.texture = tex;
        }

        // Detaching to the root and resetting scale stop the former parent's transform from
        // affecting this camera.
        this.transform.parent = null;
        this.transform.localScale = Vector3.one;
        ShowObserve(false);
    }

    public void ShowObserve(bool b)
    {
        if (observe_image == null)
            return;

        this.gameObject.SetActive(b);
        observe_ui.gameObject.SetActive(b);
    }

    private void OnDestroy()
    {
        if (tex != null)
        {
            Destroy(tex);
        }
    }

    private void OnPostRender()
    {
        if (gl2D == null)
            return;

        gl2D.Draw();
    }
}
