using UnityEngine;

namespace Data
{
    /// <summary>
    /// 二维点的镜像与旋转 (mirror lines and centres in the same units as the point).
    /// </summary>
    public static class P2
    {
        public static Vector2 MirrorX(Vector2 target, int center)
        {
            return new Vector2(center - (target.x - center), target.y);
        }

        public static Vector2 MirrorY(Vector2 target, int center)
        {
            return new Vector2(target.x, center - (target.y - center));
        }

        /// <summary>
        /// Turns target about center by angle degrees, counter-clockwise; 0 returns it unchanged.
        /// </summary>
        public static Vector2 Rotate(Vector2 target, Vector2 center, int angle)
        {
            if (angle == 0) return target;
            return center + GeometryHelper.Rotate(target - center, angle);
        }
    }
}
