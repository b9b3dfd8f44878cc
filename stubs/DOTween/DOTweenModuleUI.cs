// Stand-in for DOTween's UI module (DG.Tweening): the DO* shortcuts on RectTransform and CanvasGroup.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class DOTweenModuleUI
    {
        /// <summary>
        /// DOTween's DOAnchorPos, DOAnchorPosX and DOSizeDelta also take an optional snapping flag
        /// that rounds to whole values; the stub versions here have no such argument.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration), target);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.anchoredPosition.x, v => { Vector2 p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration), target);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration), target);
        }

        public static Tweener DOPivot(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.pivot, v => target.pivot = v, endValue, duration), target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration), target);
        }
    }
}
