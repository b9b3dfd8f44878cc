/*
 * Resizes textures on the GPU: the source is drawn as a quad covering a RenderTexture of the new
 * size and read back into a new Texture2D that replaces the caller's reference.
 */
using UnityEngine;

public class TextureScale
{
    /// <summary>
    /// 缩放图片至指定最大宽高
    /// </summary>
    public static void BilinearScaleTextureToPower(ref Texture2D tex,int maxWidth,int maxHeight,bool isPower = true)
    {
        // Each side is optionally snapped to the closest power of two, then capped; 300x200 with
        // caps 256 becomes 256x256, so a side can grow.
        int w = Mathf.Min(isPower ? Mathf.ClosestPowerOfTwo(tex.width) : tex.width, maxWidth);
        int h = Mathf.Min(isPower ? Mathf.ClosestPowerOfTwo(tex.height) : tex.height, maxHeight);

        if (w != tex.width || h != tex.height)
        {
            BilinearScaleTexture(ref tex, w, h);
        }
    }

    public static void BilinearScaleTexture(ref Texture2D tex, int newWidth, int newHeight)
    {
        try
        {
            RenderTexture renderTexture = new RenderTexture(newWidth, newHeight, 24, RenderTextureFormat.ARGB32);
            renderTexture.Create();
            Graphics.SetRenderTarget(renderTexture);

            GL.PushMatrix();
            GL.Clear(true, true, Color.clear);
            GL.PopMatrix();

            Material material = new Material(Shader.Find("Unlit/Transparent"));
            material.mainTexture = tex;

            Graphics.SetRenderTarget(renderTexture);
            GL.PushMatrix();
            // LoadOrtho maps 0..1 to the whole target, so the quad from (0,0) to (1,1) covers it
            // exactly.
            GL.LoadOrtho();

            material.SetPass(0);
            GL.Begin(GL.QUADS);
            GL.TexCoord2(0.0f, 0.0f); GL.Vertex3(0.0f, 0.0f, 0);
            GL.TexCoord2(0.0f, 1.0f); GL.Vertex3(0, 1, 0);
            GL.TexCoord2(1.0f, 1.0f); GL.Vertex3(1, 1, 0);
            GL.TexCoord2(1.0f, 0.0f); GL.Vertex3(1, 0.0f, 0);
            GL.End();

            GL.PopMatrix();

            //生成纹理
            Texture2D resultTexture2D = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);
            // ReadPixels copies from the active RenderTexture, so it must be set first.
            RenderTexture.active = renderTexture;
            resultTexture2D.ReadPixels(new Rect(0, 0, resultTexture2D.width, resultTexture2D.height), 0, 0);
            resultTexture2D.Apply();
            tex = resultTexture2D;
            App.Instance.UnloadUnusedAssets();
        }
        catch (System.Exception e)
        {
            // Failures are only logged; if one occurs before the reassignment, tex keeps its old
            // texture.
            Debug.Log(e);
        }
    }
}
