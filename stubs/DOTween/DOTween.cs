// Stand-in for the DOTween tweening plug-in (DG.Tweening): the DOTween entry points and the
// driver that advances every playing tween on the engine's frames. Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            // Hooked again with every tween, so a reset that dropped the engine's handlers is harmless.
            EngineHost.FrameUpdate -= Update;
            EngineHost.FrameUpdate += Update;
            EngineHost.Resetting -= Clear;
            EngineHost.Resetting += Clear;
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        static void Clear()
        {
            tweens.Clear();
            EngineHost.FrameUpdate -= Update;
        }

        /// <summary>One engine frame: every playing tween moves on by the frame's time.</summary>
        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Kill();
                    continue;
                }
                if (!t.playing || t.complete) continue;
                t.GotoPosition(t.position + Time.deltaTime);
            }
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweener.Make(getter, setter, endValue, duration, Lerp);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Tweener.Make(getter, setter, endValue, duration, Lerp);

        internal static Tweener FloatTween(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, object target)
            => Tweener.Make(getter, setter, endValue, duration, Lerp, null, target);

        /// <summary>A tween with no getter: runs setter from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
            => Tweener.Make(() => startValue, setter, endValue, duration, Lerp);

        /// <summary>Tweens only the alpha of a colour.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
            => Tweener.Make(getter, setter, default(Color), duration,
                (a, b, p) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * p),
                s => new Color(s.r, s.g, s.b, endValue));

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) => new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
    }
}
