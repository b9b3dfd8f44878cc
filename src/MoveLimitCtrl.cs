/*
 * Stops a pan once a bounding box has left the screen that way. LimitMoveFun projects the box's
 * eight corners and takes their screen extent, then zeroes each move component that would push
 * further out. All state is static and shared, and moveLimit keeps the last flags.
 */
using UnityEngine;

//摄像机取景框位置超出限制
public class MoveLimitCtrl
{
    public static Bounds rendererBounds;
    private static Vector3[] boundsPoint = new Vector3[8];
    private static Vector2[] screenPoint = new Vector2[8];

    public static MoveLimit moveLimit;

    /// <summary>
    /// 边界8个顶点
    /// </summary>
    /// <param name="_bounds"></param>
    /// <returns></returns>
    static Vector3[] GetBoundsPoint(Bounds _bounds)
    {
        Vector3 max = _bounds.max;
        Vector3 min = _bounds.min;
        return new Vector3[] {
            new Vector3(min.x, min.y, min.z),
            new Vector3(min.x, min.y, min.z)+ new Vector3(max.x - min.x,0, 0),
            new Vector3(min.x, min.y, min.z)+ new Vector3(max.x - min.x, 0, max.z - min.z),
            new Vector3(min.x, min.y, min.z)+ new Vector3(0, 0, max.z - min.z),
            new Vector3(min.x, min.y, min.z)+ new Vector3(0, max.y - min.y, 0),
            new Vector3(min.x, min.y, min.z)+ new Vector3(max.x - min.x, max.y - min.y, 0),
            max,
            new Vector3(min.x, min.y, min.z)+ new Vector3(0, max.y - min.y, max.z - min.z)
        };
    }


    /// <summary>
    /// 边界点的屏幕坐标
    /// </summary>
    /// <param name="_BoundsPoint"></param>
    /// <returns></returns>
    static Vector2[] GetScreenPoint(Vector3[] _BoundsPoint, Camera _camera)
    {
        Vector2[] ScreenPoints = new Vector2[_BoundsPoint.Length];
        for (int i = 0; i < ScreenPoints.Length; i++)
        {
            Vector3 _ScreenPoint = _camera.WorldToScreenPoint(_BoundsPoint[i]);
            ScreenPoints[i] = new Vector2(_ScreenPoint.x, _ScreenPoint.y);
        }
        return ScreenPoints;
    }

    //设置移动限制
    static void SetMoveLimit(Camera _camera)
    {
        // Reads boundsPoint as last set by LimitMoveFun, so it relies on that call order.
        screenPoint = GetScreenPoint(boundsPoint, _camera);
        //屏幕上最左下和最右上的点
        Vector2 vector2min = screenPoint[0];
        Vector2 vector2max = screenPoint[0];
        for (int i = 0; i < screenPoint.Length; i++)
        {
            if (screenPoint[i].x < vector2min.x)
            {
                vector2min.x = screenPoint[i].x;
            }


            if (screenPoint[i].y < vector2min.y)
            {
                vector2min.y = screenPoint[i].y;
            }

            if (screenPoint[i].x > vector2max.x)
            {
                vector2max.x = screenPoint[i].x;
            }

            if (screenPoint[i].y > vector2max.y)
            {
                vector2max.y = screenPoint[i].y;
            }

        }

        // Each flag stays true while part of the extent is short of the far edge: isUp while the
        // lowest point is below the top, isRight while the leftmost point is left of the right
        // edge.
        moveLimit.isUp = vector2min.y < Screen.height;
        moveLimit.isDown = vector2max.y > 0;
        moveLimit.isRight = vector2min.x < Screen.width;
        moveLimit.isLeft = vector2max.x > 0;
    }


    //限制移动
    public static Vector2 LimitMoveFun(Vector2 _Value, Camera _camera, Bounds _bounds)
    {
        // Corner points are rebuilt whenever the bounds differ from rendererBounds.
        if (_bounds != rendererBounds)
        {
            boundsPoint = GetBoundsPoint(_bounds);
        }
        SetMoveLimit(_camera);
        // With Screen.height 1080 and the box at y 1100 to 1400, isUp is false, so (5, 12) becomes
        // (5, 0) while (5, -12) passes.
        if ((!moveLimit.isUp && _Value.y > 0) || (!moveLimit.isDown && _Value.y < 0))
        {
            _Value.y = 0;
        }
        if ((!moveLimit.isRight && _Value.x > 0) || (!moveLimit.isLeft && _Value.x < 0))
        {
            _Value.x = 0;
        }
        return _Value;
    }

    /// <summary>
    /// 移动限制
    /// </summary>
    public struct MoveLimit
    {
        public bool isUp;
        public bool isDown;
        public bool isRight;
        public bool isLeft;
    }

}
