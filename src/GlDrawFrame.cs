/*
 * Draws an orange outline through four RectTransform corners on each OnGUI call, using
 * immediate-mode GL lines in this object's local space. One hidden material is created lazily and
 * shared by all instances.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class GlDrawFrame : MonoBehaviour
{
    private const int LINEWIDTH = 3;
    static Material lineMaterial;
    private Color color = new Color(255/255.0f, 115/255.0f, 0/255.0f);
    static void CreateLineMaterial()
    {
        if (!lineMaterial)
        {
            // Unity has a built-in shader that is useful for drawing
            // simple colored things.
            Shader shader = Shader.Find("Hidden/Internal-Colored");
            lineMaterial = new Material(shader);
            // HideAndDontSave keeps this material out of saved scenes and out of unused-asset
            // unloading.
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            // 让线显示出透明效果
            lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            // 关闭背面剪裁
            lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
            // 关闭深度写入
            lineMaterial.SetInt("_ZWrite", 0);
        }
    }
    public RectTransform ld;
    public RectTransform lu;
    public RectTransform ru;
    public RectTransform rd;
    public void OnGUI()
    {
        CreateLineMaterial();
        GL.PushMatrix();
        // Anchored positions are treated as coordinates in this transform's local space. OnGUI can
        // run several times per frame, once per GUI event, and the lines are drawn on each call.
        GL.MultMatrix(transform.localToWorldMatrix);
        lineMaterial.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(color);
        // Each edge is drawn six times, with i running from -3 to 2. Each copy is shifted 0.5*i
        // along a fixed diagonal per corner: (1,1) at ld, (1,-1) at lu, (-1,-1) at ru, (-1,1) at
        // rd. Offsets therefore run from -1.5 to 1.0 per axis, which thickens the line.
        for (int i = -LINEWIDTH; i < LINEWIDTH; i++)
        {
            GL.Vertex(ld.anchoredPosition + Vector2.one * 0.5f * i);
            GL.Vertex(lu.anchoredPosition + new Vector2(1 , -1) * 0.5f * i);
        }
        for (int i = -LINEWIDTH; i < LINEWIDTH; i++)
        {
            GL.Vertex(lu.anchoredPosition + new Vector2(1, -1) * 0.5f * i);
            GL.Vertex(ru.anchoredPosition + new Vector2(-1, -1) * 0.5f * i);
        }
        for (int i = -LINEWIDTH; i < LINEWIDTH; i++)
        {
            GL.Vertex(ru.anchoredPosition + new Vector2(-1, -1) * 0.5f * i);
            GL.Vertex(rd.anchoredPosition + new Vector2(-1, 1) * 0.5f * i);
        }
        for (int i = -LINEWIDTH; i < LINEWIDTH; i++)
        {
            GL.Vertex(rd.anchoredPosition + new Vector2(-1, 1) * 0.5f * i);
            GL.Vertex(ld.anchoredPosition + Vector2.one * 0.5f * i);
        }
        GL.End();
        GL.PopMatrix();
    }
}
