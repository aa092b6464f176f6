// Stands in for DOTween's shortcut extension methods (DOFade, DOColor, DOScale, DOShakePosition, DOKill, DOComplete).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Start(target, duration, () =>
            {
                float from = target.color.a;
                return t =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * t);
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.Start(target, duration, () =>
            {
                float from = target.alpha;
                return t => target.alpha = from + (endValue - from) * t;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweener.Start(target, duration, () =>
            {
                Color a = target.color;
                return t => target.color = new Color(a.r + (endValue.r - a.r) * t, a.g + (endValue.g - a.g) * t,
                    a.b + (endValue.b - a.b) * t, a.a + (endValue.a - a.a) * t);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Start(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return t => target.localScale = new Vector3(a.x + (endValue.x - a.x) * t, a.y + (endValue.y - a.y) * t,
                    a.z + (endValue.z - a.z) * t);
            });
        }

        /// <summary>
        /// Shakes localPosition in the XY plane: vibrato direction changes per second, each turned about
        /// 180 degrees ± randomness from the last; strength fades out; ends at the start position.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f)
        {
            // Takes no snapping or fadeOut arguments, unlike DOTween's DOShakePosition, which has
            // both. Here the shake always fades out and never snaps, as DOTween's defaults do.
            return Tweener.Start(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                int step = -1;
                double angle = random.NextDouble() * 360.0;
                return t =>
                {
                    if (t >= 1f)
                    {
                        target.localPosition = start;
                        return;
                    }
                    int now = (int)(t * duration * vibrato);
                    if (now == step)
                    {
                        return;
                    }
                    step = now;
                    angle += 180.0 + (random.NextDouble() * 2.0 - 1.0) * randomness;
                    float size = strength * (1f - t);
                    float x = (float)Math.Cos(angle * Math.PI / 180.0) * size;
                    float y = (float)Math.Sin(angle * Math.PI / 180.0) * size;
                    target.localPosition = new Vector3(start.x + x, start.y + y, start.z);
                };
            }, true);
        }

        /// <summary>Kills the tweens started on this component (completing them first if asked).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenRunner.ForTarget(target, t => t.Kill(complete));
        }

        /// <summary>Completes the tweens started on this component, calling their OnComplete.</summary>
        public static int DOComplete(this Component target)
        {
            return DOTweenRunner.ForTarget(target, t => t.Complete());
        }
    }
}
