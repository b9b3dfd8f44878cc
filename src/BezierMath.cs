using UnityEngine;

/// <summary>
/// 贝塞尔曲线
/// </summary>
public static class BezierMath
{
    /// <summary>
    /// The point at t (0 at p0, 1 at p3) of the cubic curve with control points p1 and p2.
    /// </summary>
    public static Vector2 Bezier_3(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
    {
        float u = 1 - t;
        return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
    }
}
