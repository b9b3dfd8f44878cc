// Stand-in for DOTween (DG.Tweening): DOTween.To, DOVirtual and the updater that moves every tween once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Keeps the live tweens and steps them from a hidden component's Update.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
            if (component == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                // A tween whose target object was destroyed is killed without its callbacks.
                if (tween.target is Object target && target == null)
                {
                    tween.DoKill(false);
                    continue;
                }
                try
                {
                    tween.Step(tween.ignoreTimeScale ? unscaledDeltaTime : deltaTime);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static Tween Interval(float delay, TweenCallback callback, bool ignoreTimeScale)
        {
            return new TweenerCore<float>(0f, v => { }, 0f, delay, (a, b, t) => a) { ease = Ease.Linear, onComplete = callback, ignoreTimeScale = ignoreTimeScale };
        }
    }

    /// <summary>The hidden component whose Update runs the tweens each frame.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    public static partial class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, Lerp.Float);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(getter, setter, endValue, duration, Lerp.Vector2);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, Lerp.Vector3);
        }
    }

    public static partial class DOVirtual
    {
        /// <summary>Calls callback after delay seconds; without ignoreTimeScale the delay follows Time.timeScale.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return TweenManager.Interval(delay, callback, ignoreTimeScale);
        }

        /// <summary>Tweens a float from one value to another, handing each value to onVirtualUpdate.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new TweenerCore<float>(from, v => onVirtualUpdate(v), to, duration, Lerp.Float);
        }
    }

    internal static class Lerp
    {
        internal static float Float(float a, float b, float t) => a + (b - a) * t;
        internal static Vector2 Vector2(Vector2 a, Vector2 b, float t) => new Vector2(Float(a.x, b.x, t), Float(a.y, b.y, t));
        internal static Vector3 Vector3(Vector3 a, Vector3 b, float t) => new Vector3(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t));
        internal static Color Color(Color a, Color b, float t) => new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t));

        /// <summary>Spherical interpolation along the shorter arc.</summary>
        internal static Quaternion Quaternion(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            float wa = 1 - t, wb = t;
            if (dot < 0.9995f)
            {
                float theta = (float)System.Math.Acos(dot);
                float sin = (float)System.Math.Sin(theta);
                wa = (float)System.Math.Sin(wa * theta) / sin;
                wb = (float)System.Math.Sin(wb * theta) / sin;
            }
            Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float len = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
        }
    }
}
