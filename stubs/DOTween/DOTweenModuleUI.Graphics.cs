// Stand-in for DOTween's UI module (DG.Tweening): the DO* shortcuts on the UI's graphics, slider and scroll view.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class DOTweenModuleUI
    {
        /// <summary>Fades the graphic's colour alpha; Image, RawImage and Text alike.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration), target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.fillAmount, v => target.fillAmount = v, endValue, duration), target);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.value, v => target.value = snapping ? Mathf.Round(v) : v, endValue, duration), target);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration), target);
        }
    }
}
