// Stand-in for DOTween (DG.Tweening): the DO* shortcuts on Transform, Camera and Material.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>With snapping the position moves in whole units.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Track(DOTween.To(() => target.position, v => target.position = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v, endValue, duration), target);
        }

        /// <summary>
        /// DOTween's DOLocalMove, DOLocalMoveX and DOLocalMoveY take an optional snapping flag just
        /// as DOMove does; in this stub only DOMove has one.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Track(DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration), target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Track(DOTween.To(() => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration), target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Track(DOTween.To(() => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration), target);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Track(new TweenerCore<Quaternion>(() => target.rotation, v => target.rotation = v, endValue, duration, Lerp.Quaternion), target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Track(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Track(DOTween.To(() => target.localScale.x, v => { Vector3 s = target.localScale; s.x = v; target.localScale = s; }, endValue, duration), target);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Track(DOTween.To(() => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration), target);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Track(DOTween.To(() => target.orthographicSize, v => target.orthographicSize = v, endValue, duration), target);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Track(DOTween.To(() => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration), target);
        }

        /// <summary>Fast takes the shorter way to the end rotation; FastBeyond360 turns through the
        /// euler angles as given; LocalAxisAdd turns by endValue about the local axes from where it starts.</summary>
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            DOGetter<Quaternion> get = () => local ? target.localRotation : target.rotation;
            DOSetter<Quaternion> set = v => { if (local) target.localRotation = v; else target.rotation = v; };
            switch (mode)
            {
                case RotateMode.FastBeyond360:
                    DOGetter<Vector3> euler = () => get().eulerAngles;
                    return Track(DOTween.To(euler, v => set(Quaternion.Euler(v)), endValue, duration), target);
                case RotateMode.LocalAxisAdd:
                    Quaternion start = Quaternion.identity;
                    return Track(DOTween.To(() => { start = get(); return Vector3.zero; }, v => set(start * Quaternion.Euler(v)), endValue, duration), target);
                default:
                    return Track(new TweenerCore<Quaternion>(get, set, Quaternion.Euler(endValue), duration, Lerp.Quaternion), target);
            }
        }

        internal static Tweener Track(Tweener tween, object target)
        {
            tween.target = target;
            return tween;
        }
    }
}
