using UnityEngine;

#pragma warning disable 1591
namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        /// <summary>
        /// Waits until the tween is killed or complete.
        /// Remember to include it inside a coroutine and to yield return it.
        /// </summary>
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;
            /// <summary>
            /// Stops waiting once the tween is killed, even if it never completed.
            /// </summary>
            public override bool keepWaiting { get { return t.active && !t.IsComplete(); } }
            
            public WaitForCompletion(Tween tween) { this.t = tween; }
        }

        /// <summary>
        /// Waits until the tween is killed, rewinded or complete.
        /// Remember to include it inside a coroutine and to yield return it.
        /// </summary>
        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;
            /// <summary>
            /// Position times loops plus one reaches zero only when the tween is back at its start
            /// on the first loop; before the first play it keeps waiting.
            /// </summary>
            public override bool keepWaiting { get { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0); } }
            
            public WaitForRewind(Tween tween) { this.t = tween; }
        }

        /// <summary>
        /// Waits until the tween is killed.
        /// Remember to include it inside a coroutine and to yield return it.
        /// </summary>
        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;
            public override bool keepWaiting { get { return t.active; } }
            
            public WaitForKill(Tween tween) { this.t = tween; }
        }

        /// <summary>
        /// Waits until the tween has gone through the given amount of *elapsed* loops
        /// (meaning loops - in normal playback order - that started tweening from a previous waypoint).
        /// Remember to include it inside a coroutine and to yield return it.
        /// </summary>
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;
            /// <summary>
            /// CompletedLoops is compared against the target count, so zero elapsed loops ends the
            /// wait at once.
            /// </summary>
            public override bool keepWaiting { get { return t.active && t.CompletedLoops() < elapsedLoops; } }
            
            public WaitForElapsedLoops(Tween tween, int elapsedLoops) {
                this.t = tween;
                this.elapsedLoops = elapsedLoops;
            }
        }

        /// <summary>
        /// Waits until the tween has reached the given position (loops included. Example: 1.5 = one complete loop and half of the next).
        /// Remember to include it inside a coroutine and to yield return it.
        /// </summary>
        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;
            /// <summary>
            /// The product of position and loops plus one is only a rough total position; a kill
            /// also ends the wait.
            /// </summary>
            public override bool keepWaiting { get { return t.active && t.position * (t.CompletedLoops() + 1) < position; } }
            
            public WaitForPosition(Tween tween, float position) {
                this.t = tween;
                this.position = position;
            }
        }

        /// <summary>
        /// Waits until the tween is playing for the first time.
        /// Remember to include it inside a coroutine and to yield return it.
        /// </summary>
        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;
            /// <summary>
            /// Ends once the tween has played at least once or has been killed.
            /// </summary>
            public override bool keepWaiting { get { return t.active && !t.playedOnce; } }
            
            public WaitForStart(Tween tween) { this.t = tween; }
        }
    }
}
