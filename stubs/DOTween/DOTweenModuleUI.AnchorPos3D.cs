// Stand-in for DOTween's UI module (DG.Tweening): DOAnchorPos3D, as the chart animations call it.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration), target);
        }
    }
}
