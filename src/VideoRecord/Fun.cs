using UnityEngine;

namespace VideoRecord
{
    public static class Fun
    {
        /// <summary>
        /// A temporary target with a depth buffer, so cameras can render a shot into it; give it
        /// back with RenderTexture.ReleaseTemporary.
        /// </summary>
        public static RenderTexture GetTemporaryRenderTexture(int width, int height)
        {
            return RenderTexture.GetTemporary(width, height, 24);
        }

        /// <summary>
        /// The vector turned by angle degrees about axis.
        /// </summary>
        public static Vector3 RotateAngleAxis(this Vector3 v, float angle, Vector3 axis)
        {
            return Quaternion.AngleAxis(angle, axis) * v;
        }
    }
}
