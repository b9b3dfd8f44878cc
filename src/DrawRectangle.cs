/*
 * On every OnGUI call, issues an immediate-mode GL quad spanning the unit square.
 */
using UnityEngine;

public class DrawRectangle : MonoBehaviour
{
    void OnGUI()
    {
        GL.Begin(GL.QUADS); // 开始绘制矩形

        // 设置矩形的顶点
        GL.Vertex3(0, 0, 0);
        GL.Vertex3(0, 1, 0);
        GL.Vertex3(1, 1, 0);
        GL.Vertex3(1, 0, 0);

        GL.End(); // 结束绘制
    }
}
