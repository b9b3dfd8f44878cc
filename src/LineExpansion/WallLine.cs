using System;
using System.Collections.Generic;
using UnityEngine;

namespace LineExpansion
{
    /// <summary>
    /// 识别出的墙线: a horizontal or vertical run of pixels from start to end. Each end point
    /// carries whether it meets a crossing wall; Init reads the ends back after they change.
    /// </summary>
    public class WallLine
    {
        public KeyValuePair<Vector2Int, bool> startPoint;
        public KeyValuePair<Vector2Int, bool> endPoint;

        public Vector2Int start { get; private set; }
        public Vector2Int end { get; private set; }
        public float length { get; private set; }
        /// <summary>
        /// One pixel step from start toward end on each axis, e.g. (1, 0) for a line running right.
        /// </summary>
        public Vector2Int direction { get; private set; }

        /// <summary>
        /// 起点、终点已被连接
        /// </summary>
        public bool strBeUsed;
        public bool endBeUsed;

        public WallLine()
        {
        }

        public WallLine(Vector2Int start, Vector2Int end)
            : this(new KeyValuePair<Vector2Int, bool>(start, false), new KeyValuePair<Vector2Int, bool>(end, false))
        {
        }

        public WallLine(KeyValuePair<Vector2Int, bool> startPoint, KeyValuePair<Vector2Int, bool> endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            Init();
        }

        public void Init()
        {
            start = startPoint.Key;
            end = endPoint.Key;
            length = Vector2.Distance(start, end);
            direction = new Vector2Int(Math.Sign(end.x - start.x), Math.Sign(end.y - start.y));
        }
    }
}
