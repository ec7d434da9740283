// Stand-in for the DOTween tweening plug-in (DG.Tweening): the chainable settings and the
// Transform shortcuts (DOMove..., DOScale, DORotate..., DOShake..., DOPunch...) the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }

        /// <summary>loops -1 plays forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.FloatTween(() => target.position.x, x => { var p = target.position; p.x = Snap(x, snapping); target.position = p; }, endValue, duration, target);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.FloatTween(() => target.position.y, y => { var p = target.position; p.y = Snap(y, snapping); target.position = p; }, endValue, duration, target);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.FloatTween(() => target.localPosition.x, x => { var p = target.localPosition; p.x = Snap(x, snapping); target.localPosition = p; }, endValue, duration, target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Tweener.Make(() => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp, null, target);

        /// <summary>Fast takes the shortest way to each angle; FastBeyond360 turns the full difference.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3> endOf = null;
            if (mode == RotateMode.Fast) endOf = s => new Vector3(Near(s.x, endValue.x), Near(s.y, endValue.y), Near(s.z, endValue.z));
            return Tweener.Make(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, DOTween.Lerp, endOf, target);
        }

        /// <summary>Turns the local angles to endValue the whole way round (no shortest path).</summary>
        public static Tweener DOLocalAxisRotate(this Transform target, Vector3 endValue, float duration)
            => target.DOLocalRotate(endValue, duration, RotateMode.FastBeyond360);

        /// <summary>
        /// Shakes the local angles around where they were: vibrato shakes a second of up to strength
        /// degrees, fading out over the duration, and ends where it began.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            int points = Math.Max(2, (int)(vibrato * duration));
            int seed = target.GetHashCode();
            Func<int, Vector3> offset = i =>
            {
                if (i <= 0 || i >= points) return new Vector3(0f, 0f, 0f);
                var r = new System.Random(seed ^ (i * 7919));
                float fade = fadeOut ? 1f - (float)i / points : 1f;
                float spread = Math.Min(randomness, 180f) / 180f;
                return new Vector3(Rand(r, spread), Rand(r, spread), Rand(r, 1f)) * (strength * fade);
            };
            return Tweener.Make(() => target.localEulerAngles, v => target.localEulerAngles = v, default(Vector3), duration,
                (s, e, p) =>
                {
                    float at = p * points;
                    int i = Math.Min((int)at, points - 1);
                    return s + DOTween.Lerp(offset(i), offset(i + 1), at - i);
                }, s => s, target).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Punches the scale towards scale + punch and back, vibrato times, the swings shrinking to
        /// nothing; elasticity (0..1) is how far each swing goes past the start the other way.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int swings = Math.Max(1, vibrato);
            float back = Math.Max(0f, Math.Min(1f, elasticity));
            return Tweener.Make(() => target.localScale, v => target.localScale = v, default(Vector3), duration,
                (s, e, p) =>
                {
                    float wave = (float)Math.Sin(p * swings * Math.PI);
                    if (wave < 0f) wave *= back;
                    return s + punch * (wave * (1f - p));
                }, s => s, target).SetEase(Ease.Linear);
        }

        static float Rand(System.Random r, float range) => (float)(r.NextDouble() * 2 - 1) * range;

        static float Near(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return from + d;
        }
    }
}
