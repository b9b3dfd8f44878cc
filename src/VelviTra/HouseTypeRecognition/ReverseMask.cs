/*
 * Inverts mask hit-testing: while active and enabled, pointer hits count only outside this
 * RectTransform, and when inactive every point passes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelviTra.HouseTypeRecognition
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 反向遮罩
    /// </summary>
    public class ReverseMask : Mask
    {
        public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
            {
                return true;
            }

            return !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }
}
