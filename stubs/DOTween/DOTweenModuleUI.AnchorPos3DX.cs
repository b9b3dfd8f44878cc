// Stand-in for DOTween's UI module (DG.Tweening): DOAnchorPos3DX, as the cabinet views call it.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos3DX(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.Track(DOTween.To(() => target.anchoredPosition3D.x, v => { Vector3 p = target.anchoredPosition3D; p.x = v; target.anchoredPosition3D = p; }, endValue, duration), target);
        }
    }
}
