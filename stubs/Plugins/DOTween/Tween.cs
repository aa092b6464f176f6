// Stands in for DOTween (DG.Tweening): tweens, their callbacks and the hidden [DOTween] object that advances them over game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A running interpolation; killed automatically when it completes.</summary>
    public abstract class Tween
    {
        /// <summary>The object the tween was started on (DOKill/DOComplete match it).</summary>
        public object target;
        internal float duration;
        internal float elapsed;
        internal bool completed;
        internal bool killed;
        internal bool instant;
        internal TweenCallback onComplete;

        public bool IsPlaying() => !killed && !completed;

        public void Kill(bool complete = false)
        {
            if (complete)
            {
                Complete();
            }
            killed = true;
        }

        /// <summary>Jumps to the end values and calls OnComplete.</summary>
        public void Complete()
        {
            if (!killed && !completed)
            {
                Advance(float.PositiveInfinity);
            }
        }

        /// <summary>A yield instruction that waits until the tween completes or is killed.</summary>
        public CustomYieldInstruction WaitForCompletion() => new WaitForTween(this);

        internal abstract void Apply(float t);

        internal bool TargetGone() => target is UnityEngine.Object o && !o;

        internal void Advance(float dt)
        {
            if (killed)
            {
                return;
            }
            if (TargetGone())
            {
                killed = true;
                return;
            }
            elapsed += dt;
            Apply(elapsed >= duration ? 1f : elapsed / duration);
            if (elapsed >= duration)
            {
                completed = killed = true;
                onComplete?.Invoke();
            }
        }

        sealed class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;

            public WaitForTween(Tween tween)
            {
                this.tween = tween;
            }

            public override bool keepWaiting => tween.IsPlaying() && !tween.TargetGone();
        }
    }

    /// <summary>A tween of one value: reads its start when it first runs, then sets eased values.</summary>
    public class Tweener : Tween
    {
        readonly Func<Action<float>> startup;
        readonly bool linear;
        Action<float> setter;

        internal Tweener(object target, float duration, Func<Action<float>> startup, bool linear)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.linear = linear;
        }

        internal override void Apply(float t)
        {
            setter = setter ?? startup();
            // The default ease is OutQuad; shakes run linearly.
            setter(linear || t >= 1f ? t : t * (2f - t));
        }

        /// <summary>Starts a tween; a duration of 0 applies the end value and completes at once.</summary>
        internal static Tweener Start(object target, float duration, Func<Action<float>> startup, bool linear = false)
        {
            Tweener tween = new Tweener(target, duration, startup, linear);
            if (duration > 0f)
            {
                DOTweenRunner.Add(tween);
            }
            else
            {
                tween.instant = !tween.TargetGone();
                tween.Advance(0f);
            }
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the callback run on completion (run now if a zero-length tween already completed).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.instant)
            {
                t.instant = false;
                action?.Invoke();
            }
            else if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }
    }

    /// <summary>The hidden [DOTween] object's behaviour: advances every live tween by Time.deltaTime.</summary>
    public class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            // Re-created when destroyed (an engine reset), which also drops the old tweens.
            if (!instance)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenRunner>();
            }
            instance.tweens.Add(tween);
        }

        /// <summary>Runs an action on each live tween started on target; returns how many.</summary>
        internal static int ForTarget(object target, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween tween in instance ? instance.tweens.ToArray() : new Tween[0])
            {
                if (!tween.killed && ReferenceEquals(tween.target, target))
                {
                    action(tween);
                    count++;
                }
            }
            return count;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                tween.Advance(dt);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
