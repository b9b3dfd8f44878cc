/*
 * Builds normal-map textures: Start derives a normal for each interior pixel of tex0 from its luma
 * slope and writes it into tex1, while toNormalMap repacks a texture's green and red channels into
 * a new texture.
 */
using UnityEngine;

public class CreateMormalMap : MonoBehaviour
{
    public Texture2D tex0;
    public Texture2D tex1;
    void Start()
    {
        if (tex0 == null || tex1 == null)
            return;

        // Loops skip the outermost pixels because each pixel reads both neighbours; border pixels
        // of tex1 stay untouched.
        for (int y = 1; y < tex0.height - 1; y++)
        {
            for (int x = 1; x < tex0.width - 1; x++)
            {
                Color colorX = tex0.GetPixel(x-1, y);
                Color dX = (tex0.GetPixel(x + 1, y) - colorX);
                Color colorY = tex0.GetPixel(x, y - 1);
                Color dy = (tex0.GetPixel(x, y + 1) - colorY);

                // Luma weights scaled by 65536 (19595 + 38469 + 7472 = 65536), so dividing by 65536
                // gives the luma difference; black to white gives 1.
                float bumpX = (dX.r * 19595 + dX.g * 38469 + dX.b * 7472) / 65536f;
                float bumpY = (dy.r * 19595 + dy.g * 38469 + dy.b * 7472) / 65536f;

                Vector3 va = new Vector3(1, 0, bumpX);
                Vector3 vb = new Vector3(0, 1, bumpY);
                // The cross product of (1,0,bumpX) and (0,1,bumpY) is (-bumpX,-bumpY,1), so a flat
                // area gives (0,0,1).
                Vector3 vc = Vector3.Cross(va, vb).normalized;

                // Maps each component from -1..1 into 0..1, so the flat normal becomes color
                // (0.5,0.5,1).
                float r = vc.x * 0.5f + 0.5f;
                float g = vc.y * 0.5f + 0.5f;
                float b = vc.z * 0.5f + 0.5f;

                tex1.SetPixel(x, y, new Color(r,g,b));
            }
        }

        tex1.Apply(false);

    }

    public static Texture2D toNormalMap(Texture2D t)
    {
        Texture2D result = new Texture2D(t.width, t.height, TextureFormat.ARGB32, true);
        for (int i = 0; i < t.width; i++)
        {
            for (int j = 0; j < t.height; j++)
            {
                Color c = t.GetPixel(i, j);
                Color n;
                // Green fills all three color channels and red moves into alpha.
                n.r = c.g;
                n.b = c.g;
                n.g = c.g;
                n.a = c.r;

                result.SetPixel(i, j, n);

            }
        }
        result.Apply();
        return result;
    }


}
