/*
 * Builds normal-map textures and assigns a configured one to materials. Both static builders
 * return new mipmapped ARGB32 textures from readable sources. SetNormalMap uses mormalMap through
 * the static Instance, which the most recently awakened component sets.
 */
using UnityEngine;

public class GetNormalMap : MonoBehaviour
{
    private static GetNormalMap instance;
    public static GetNormalMap Instance
    {
        get { return instance; }
    }
    public void Awake()
    {
        instance = this;
    }

    public Texture2D mormalMap;



    /// <summary>
    /// 计算出源单通道贴图的normal 贴图
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public static Texture2D GetNormalTexture(Texture2D source)
    {
        Texture2D generatedTexture = new Texture2D(source.width, source.height, TextureFormat.ARGB32, true);
        var temp = new Color();
        for (int x = 0; x < source.width; x++)
        {
            for (int y = 0; y < source.height; y++)
            {
                temp.r = 0;
                // Result has red and blue 0, green copied, alpha taken from the source's red.
                temp.g = source.GetPixel(x, y).g;//这种模式下，normal 贴图只需要提供G值
                temp.b = 0;
                temp.a = source.GetPixel(x, y).r;
                generatedTexture.SetPixel(x, y, temp);
            }
        }
        generatedTexture.Apply();
        return generatedTexture;
    }
    /// <summary>
    /// 计算出普通坐标的normmap 贴图
    /// </summary>
    /// <param name="diffuseTexture"></param>
    /// <param name="strength"></param>
    /// <param name="reverse"></param>
    /// <returns></returns>
    public static Texture2D ToNormalMap(Texture2D diffuseTexture, float strength = 1.0f, bool reverse = false)
    {
        int width = diffuseTexture.width;
        int height = diffuseTexture.height;

        Texture2D result = new Texture2D(width, height, TextureFormat.ARGB32, true);
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                Color color = diffuseTexture.GetPixel(j, i);
                // At the borders these coordinates fall outside the texture, so the samples follow
                // its wrap mode.
                Color left = diffuseTexture.GetPixel(j - 1, i);
                Color right = diffuseTexture.GetPixel(j + 1, i);
                Color top = diffuseTexture.GetPixel(j, i - 1);
                Color bottom = diffuseTexture.GetPixel(j, i + 1);

                // Only the red difference across and the green difference down feed the normal;
                // other channels go unused.
                Vector3 horizontal = new Vector3((right.r - left.r) * strength, (right.g - left.g) * strength, (right.b - left.b) * strength);
                Vector3 vertical = new Vector3((bottom.r - top.r) * strength, (bottom.g - top.g) * strength, (bottom.b - top.b) * strength);

                Vector3 normal;
                if (reverse)
                {
                    normal = new Vector3(horizontal.x, vertical.y, 1.0f).normalized;
                }
                else
                {
                    // reverse flips the vertical slope's sign. Packing maps -1..1 to 0..1: a flat
                    // area gives colour (0.5, 0.5, 1); a red rise of 0.2 left to right at strength
                    // 1 gives normal about (0.196, 0, 0.981), packed (0.598, 0.5, 0.990).
                    normal = new Vector3(horizontal.x, -vertical.y, 1.0f).normalized;
                }

                Color normalColor = new Color(normal.x * 0.5f + 0.5f, normal.y * 0.5f + 0.5f, normal.z * 0.5f + 0.5f, color.a);

                result.SetPixel(j, i, normalColor);
            }
        }
        result.Apply(true);

        return result;
    }

    public void SetNormalMap(Material mat)
    {
        if (mat == null)
        {
            return;
        }

        // A material with both properties gets the map in each, at scale 1.
        if (mat.HasProperty("_BumpMap")) //Stardard
        {
            mat.EnableKeyword("_NORMALMAP");
            mat.SetTexture("_BumpMap", mormalMap);
            mat.SetFloat("_BumpScale", 1);
        }

        if (mat.HasProperty("_NormalMap"))
        {
            Debug.Log("设置法线贴图");
            mat.EnableKeyword("_NORMALMAP");
            mat.SetTexture("_NormalMap", mormalMap);
            mat.SetFloat("_NormalScale", 1);
        }
        else
        {
            // Logged whenever _NormalMap is missing, even if _BumpMap was set.
            Debug.Log("不包含法线贴图！");
        }

    }

}
