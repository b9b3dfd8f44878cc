/*
 * Maps the Standard shader's _Mode float to an enum and back. Setting a mode also writes the blend
 * factors, depth writing, shader keywords and render queue that the mode needs, because changing
 * _Mode alone leaves the material drawing as before. The enum order matches the _Mode values 0 to
 * 3.
 */
using UnityEngine;

/// <summary>
/// 材质修正: reads and applies the rendering mode of a Standard-shader material (its "_Mode"
/// value), so a copied material blends the way its source did.
/// </summary>
public static class MaterialAmend
{
    public enum RenderingMode
    {
        Opaque,
        Cutout,
        Fade,
        Transparent,
    }

    public static RenderingMode GetRenderingMode(Material material)
    {
        // The float is truncated and the cast does not check the range. A value outside 0 to 3
        // gives an enum value with no name; SetupMaterialWithBlendMode matches no case for it and
        // changes only _Mode.
        return (RenderingMode)(int)material.GetFloat("_Mode");
    }

    /// <summary>
    /// Sets the mode with the blend factors, depth writing, keywords and render queue that the
    /// Standard shader expects for it.
    /// </summary>
    public static void SetupMaterialWithBlendMode(Material material, RenderingMode blendMode)
    {
        material.SetFloat("_Mode", (float)blendMode);
        switch (blendMode)
        {
            case RenderingMode.Opaque:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // -1 makes the material use the render queue of its shader.
                material.renderQueue = -1;
                break;
            case RenderingMode.Cutout:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.EnableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // 2450 is Unity's AlphaTest queue, drawn after opaque geometry.
                material.renderQueue = 2450;
                break;
            case RenderingMode.Fade:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // 3000 is the Transparent queue. With depth writing off, objects here do not hide
                // what lies behind them.
                material.renderQueue = 3000;
                break;
            case RenderingMode.Transparent:
                // Unlike Fade, the source factor is One, and the premultiply keyword has the
                // shader apply alpha to the colour itself.
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
        }
    }
}
