/*
 * Outline post effect for the built-in render pipeline: while enabled, the camera on this object
 * renders a depth-normals texture, and each rendered frame is blitted through a material built
 * from the PostProcess/OutLineBRP shader with all inspector values copied into it. If the shader
 * is not found, the image passes through unchanged.
 */
using UnityEngine;

public class PostProcessOutLineBRP : MonoBehaviour
{
    public Color BaseColor = new Color(1, 1, 1, 1);
    [Range(0, 1)] public float BaseRange;
    [Range(0, 10)] public float BaseOffset = 1.0f;

    public Color BrightColor = new Color(1, 1, 1, 1);
    public Color DarkColor = new Color(0.75f, 0.75f, 0.75f, 0.5f);
    [Range(0, 1)] public float DarkRange = 0.5f;

    public Color PenColor = new Color(0, 1, 1, 0.25f);
    [Range(0, 10)] public float PenRange = 5f;
    [Range(0, 10)] public float PenOffset = 10f;

    public Color InLineColor = new Color(0, 0, 0, 1);
    [Range(0, 1)] public float InNorWidth = 0.055f;
    [Range(0, 1)] public float InNorOffset = 1f;

    public Color OutLineColor = new Color(0, 0, 0, 1);
    [Range(0, 1)] public float OutDepWidth = 0.055f;
    [Range(0, 1)] public float OutDepOffset = 0.05f;

    private Shader shader;
    private Material material;

    private Camera MainCam;

    void OnEnable() {
        MainCam = GetComponent<Camera>();
        // OnEnable runs before Start, so the depth-normals texture is requested before the
        // material exists; the OR keeps any depth modes already set.
        MainCam.depthTextureMode |= DepthTextureMode.DepthNormals;
    }

    void OnDisable() {
        // AND with the complement clears only the DepthNormals bit and leaves other modes as they
        // were.
        MainCam.depthTextureMode &= ~DepthTextureMode.DepthNormals;
    }

    // Start is called before the first frame update
    void Start()
    {
        shader = Shader.Find("PostProcess/OutLineBRP");
        material = new Material(shader);
    }

    void OnRenderImage(RenderTexture InImg, RenderTexture OutImg)
    {
        // Values are pushed every frame so inspector edits take effect at once; each property name
        // must match the one in the shader.
        if (shader != null)
        {
            material.SetColor("_BaseColor", BaseColor);
            material.SetFloat("_BaseRange", BaseRange);
            material.SetFloat("_BaseOffset", BaseOffset);

            material.SetColor("_BrightColor", BrightColor);
            material.SetColor("_DarkColor", DarkColor);
            material.SetFloat("_DarkRange", DarkRange);

            material.SetColor("_PenColor", PenColor);
            material.SetFloat("_PenRange", PenRange);
            material.SetFloat("_PenOffset", PenOffset);

            material.SetColor("_InLineColor", InLineColor);
            material.SetFloat("_InNorWidth", InNorWidth);
            material.SetFloat("_InNorOffset", InNorOffset);

            material.SetColor("_OutLineColor", OutLineColor);
            material.SetFloat("_OutDepWidth", OutDepWidth);
            material.SetFloat("_OutDepOffset", OutDepOffset);

            Graphics.Blit(InImg, OutImg, material);
        }
        else
        {
            // A plain copy, so the camera still shows its image without the effect.
            Graphics.Blit(InImg, OutImg);
        }
    }

}
