// Stand-in for DOTween (DG.Tweening): Tween and Tweener, moved each frame by DOTween's updater.
using System;

namespace DG.Tweening
{
    /// <summary>A timed change: waits its delay, runs its loops over its duration, then completes.</summary>
    public abstract partial class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float delayElapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool ignoreTimeScale;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal int completedLoops;
        internal bool started;
        internal TweenCallback onStart, onUpdate, onComplete, onPause;
        /// <summary>Set by SetLink: the tween is killed once this object is destroyed.</summary>
        internal UnityEngine.GameObject link;

        /// <summary>False once the tween is killed.</summary>
        public bool active { get; internal set; } = true;
        /// <summary>True once the tween has begun to play (its delay is over).</summary>
        public bool playedOnce { get; internal set; }
        /// <summary>Time reached inside the current loop.</summary>
        public float position { get; internal set; }

        public bool IsComplete() => isComplete;
        public int CompletedLoops() => completedLoops;

        internal Tween() { TweenManager.Add(this); }

        /// <summary>Runs one step of dt seconds: the delay first, then the loops.</summary>
        internal void Step(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            if (link is object && link == null) { active = false; return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                playedOnce = true;
                Startup();
                onStart?.Invoke();
            }
            position += dt;
            while (duration <= 0 || position >= duration)
            {
                if (loops >= 0 && completedLoops + 1 >= loops)
                {
                    position = duration;
                    Apply(completedLoops, 1);
                    completedLoops++;
                    onUpdate?.Invoke();
                    Complete();
                    return;
                }
                position = duration > 0 ? position - duration : 0;
                completedLoops++;
                if (duration <= 0) break;
            }
            Apply(completedLoops, duration > 0 ? position / duration : 1);
            onUpdate?.Invoke();
        }

        void Complete()
        {
            isComplete = true;
            active = false;
            onComplete?.Invoke();
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete && !isComplete)
            {
                if (!started) { started = true; playedOnce = true; Startup(); }
                position = duration;
                Apply(loops < 0 ? 0 : loops - 1, 1);
                Complete();
            }
            active = false;
        }

        internal void DoPause()
        {
            if (!isPlaying) return;
            isPlaying = false;
            onPause?.Invoke();
        }

        /// <summary>Reads the start value when the tween begins to play.</summary>
        internal virtual void Startup() { }

        /// <summary>Sets the value at eased fraction t of loop number loop.</summary>
        internal virtual void Apply(int loop, float t) { }

        internal float Eased(int loop, float t)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuart:
                    t *= 2;
                    if (t < 1) return 0.5f * t * t * t * t;
                    t -= 2;
                    return -0.5f * (t * t * t * t - 2);
                default: return t;
            }
        }
    }

    /// <summary>A tween that moves one value from where it is at start to an end value.</summary>
    public partial class Tweener : Tween
    {
        internal Tweener() { }
    }

    /// <summary>A Tweener over a value of type T read and written through a getter and a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        readonly bool hasFrom;
        T startValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal TweenerCore(T from, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
            : this(null, setter, endValue, duration, lerp)
        {
            startValue = from;
            hasFrom = true;
        }

        internal override void Startup()
        {
            if (!hasFrom) startValue = getter();
        }

        internal override void Apply(int loop, float t)
        {
            float e = Eased(loop, t);
            setter(lerp(startValue, endValue, e));
        }

    }
}
