/*
 * Draws an axis-aligned box as twelve debug lines: green top face, red bottom face, yellow
 * vertical edges.
 */
using UnityEngine;

public class DebugDraw
{
    //测试  绘制碰撞核
    /// <summary>
    ///绘制碰撞核
    /// </summary>
    /// <param name="bounds">碰撞核</param>
    public static void DrawBounds(Bounds bounds)
    {


        Debug.Log("DrawBound");
        // 绘制包围盒的方式是绘制八个顶点与十二条边

        Vector3 min = bounds.min;
        Vector3 max = bounds.max;
        // The six other corners mix min and max per axis; for bounds at the origin with size 2,
        // min1 is (-1,-1,1) and max3 is (1,1,-1).
        Vector3 min1 = new Vector3(min.x, min.y, max.z);
        Vector3 min2 = new Vector3(min.x, max.y, min.z);
        Vector3 min3 = new Vector3(max.x, min.y, min.z);
        Vector3 max1 = new Vector3(min.x, max.y, max.z);
        Vector3 max2 = new Vector3(max.x, min.y, max.z);
        Vector3 max3 = new Vector3(max.x, max.y, min.z);
        // A duration of int.MaxValue keeps each line drawn for the rest of the session; all four
        // corners of this face share y = max.y.
        Debug.DrawLine(max1, max, Color.green, int.MaxValue);
        Debug.DrawLine(max, max3, Color.green, int.MaxValue);
        Debug.DrawLine(max3, min2, Color.green, int.MaxValue);
        Debug.DrawLine(min2, max1, Color.green, int.MaxValue);
        Debug.DrawLine(min1, max2, Color.red, int.MaxValue);
        Debug.DrawLine(max2, min3, Color.red, int.MaxValue);
        Debug.DrawLine(min3, min, Color.red, int.MaxValue);
        Debug.DrawLine(min, min1, Color.red, int.MaxValue);
        Debug.DrawLine(max1, min1, Color.yellow, int.MaxValue);
        Debug.DrawLine(max, max2, Color.yellow, int.MaxValue);
        Debug.DrawLine(max3, min3, Color.yellow, int.MaxValue);
        Debug.DrawLine(min2, min, Color.yellow, int.MaxValue);

    }

}
