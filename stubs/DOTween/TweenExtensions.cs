// Stand-in for DOTween (DG.Tweening): the settings, callbacks and controls chained on a tween.
namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>loops -1 repeats for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        /// <summary>Kills the tween once gameObject is destroyed.</summary>
        public static T SetLink<T>(this T t, UnityEngine.GameObject gameObject) where T : Tween { t.link = gameObject; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { t.onPause = action; return t; }
    }

    public static partial class TweenExtensions
    {
        /// <summary>Stops the tween for good; with complete it first jumps to its end and calls OnComplete. A null tween is let be, as DOTween does.</summary>
        public static void Kill(this Tween t, bool complete = false) { t?.DoKill(complete); }
        public static T Pause<T>(this T t) where T : Tween { t.DoPause(); return t; }
        public static T Play<T>(this T t) where T : Tween { t.isPlaying = true; return t; }
    }
}
