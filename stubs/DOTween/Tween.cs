// Stand-in for the DOTween tweening plug-in (DG.Tweening): tweens, tweeners and sequences,
// written from the game's calls. Tweens advance on the engine's frames (see DOTween.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    /// <summary>
    /// A tween's timeline: delay, then loops of duration. Position is the time since the (re)start,
    /// delay included; every move goes through GotoPosition, which applies values and raises callbacks.
    /// </summary>
    public abstract class Tween
    {
        public TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;
        public object target;

        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal bool autoKill = true, unscaled, isRelative;
        internal Sequence sequenceParent;
        internal float position;
        internal int completedLoops;
        internal bool started, complete, playing = true, active = true;

        internal int LoopCount => loops < 0 ? -1 : Math.Max(loops, 1);
        internal float FullDuration => LoopCount < 0 ? float.PositiveInfinity : delay + duration * LoopCount;
        /// <summary>Length inside a sequence, where endless loops count as one.</summary>
        internal float NestedDuration => delay + duration * Math.Max(loops, 1);

        public bool IsActive() => active;
        public bool IsPlaying() => active && playing && !complete;
        public bool IsComplete() => complete;
        public float Duration(bool includeLoops = true) => includeLoops ? (LoopCount < 0 ? float.PositiveInfinity : duration * LoopCount) : duration;
        public float Elapsed(bool includeLoops = true) => Math.Max(0f, position - delay) - (includeLoops ? 0f : completedLoops * duration);
        public int CompletedLoops() => completedLoops;

        public void Play() { if (active) playing = true; }
        public void Pause() { if (active) playing = false; }
        public void TogglePause() { if (active) playing = !playing; }

        /// <summary>Back to the start values and playing again; OnStart is not raised a second time.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (!active) return;
            ResetTimeline(includeDelay ? 0f : delay);
            playing = true;
        }

        /// <summary>Back to the start values and paused.</summary>
        public void Rewind(bool includeDelay = true)
        {
            if (!active) return;
            ResetTimeline(includeDelay ? 0f : delay);
            playing = false;
        }

        /// <summary>Jumps to the end (raising the callbacks); endless loops cannot complete.</summary>
        public void Complete()
        {
            if (!active || complete || LoopCount < 0) return;
            GotoPosition(FullDuration);
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete();
            if (!active) return;
            active = false;
            playing = false;
            DOTween.Remove(this);
            KillChildren();
            Call(onKill);
        }

        internal virtual void KillChildren() { }

        internal void ResetTimeline(float pos)
        {
            position = pos;
            complete = false;
            completedLoops = 0;
            OnTimelineReset();
            if (started) SafeApply(0, 0f);
        }

        internal virtual void OnTimelineReset() { }

        /// <summary>Called once, when the delay is over: takes the start values.</summary>
        internal abstract void Startup();

        /// <summary>Sets the values for a loop and the fraction (0..1) reached in it.</summary>
        internal abstract void Apply(int loop, float fraction);

        internal void GotoPosition(float pos)
        {
            if (!active) return;
            position = pos;
            if (pos < delay) return;
            if (!started)
            {
                started = true;
                try { Startup(); }
                catch (Exception e) { Debug.LogWarning("DOTween: the tween's target is missing, tween killed. " + e.Message); Kill(); return; }
                Call(onStart);
                if (!active) return;
            }
            float t = pos - delay;
            int count = LoopCount;
            int loopsDone;
            float fraction;
            if (duration <= 0f)
            {
                loopsDone = count < 0 ? 1 : count;
                fraction = 1f;
            }
            else
            {
                loopsDone = (int)(t / duration);
                fraction = (t - loopsDone * duration) / duration;
            }
            bool done = count >= 0 && loopsDone >= count;
            if (done) loopsDone = count;
            if (!SafeApply(done ? loopsDone - 1 : loopsDone, done ? 1f : fraction)) return;
            Call(onUpdate);
            if (!active) return;
            while (completedLoops < loopsDone && active)
            {
                completedLoops++;
                Call(onStepComplete);
            }
            if (done && !complete && active)
            {
                complete = true;
                Call(onComplete);
                if (autoKill && sequenceParent == null && complete) Kill();
            }
        }

        bool SafeApply(int loop, float fraction)
        {
            try { Apply(loop, fraction); return true; }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: the tween's target is missing, tween killed. " + e.Message);
                Kill();
                return false;
            }
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
        }

        /// <summary>Eased progress for a loop, with Yoyo and Incremental loops.</summary>
        internal float Progress(int loop, float fraction)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) return EaseCurve.Evaluate(easeType, 1f - fraction);
            float e = EaseCurve.Evaluate(easeType, fraction);
            return loopType == LoopType.Incremental ? e + loop : e;
        }
    }

    /// <summary>A tween of one value, read by a getter and written by a setter.</summary>
    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal Tweener() { easeType = DOTween.defaultEaseType; }

        internal override void Startup() => startup?.Invoke();

        internal override void Apply(int loop, float fraction) => apply(Progress(loop, fraction));

        /// <summary>
        /// Makes and registers a tweener. interp(start, end, progress) gives the value; endOf(start)
        /// (optional) works out the end when the tween starts; add serves SetRelative.
        /// </summary>
        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> interp, Func<T, T, T> add, Func<T, T> endOf = null, object target = null)
        {
            var t = new Tweener { duration = duration, target = target };
            T start = default, end = endValue;
            t.startup = () =>
            {
                start = getter();
                end = endOf != null ? endOf(start) : (t.isRelative && add != null ? add(start, endValue) : endValue);
            };
            t.apply = p => setter(interp(start, end, p));
            DOTween.Add(t);
            return t;
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        readonly HashSet<int> fired = new HashSet<int>();
        float lastStart;

        internal Sequence() { easeType = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Join(Tween t) => Insert(lastStart, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || !active || t.sequenceParent != null) return this;
            DOTween.Remove(t);
            t.sequenceParent = this;
            t.playing = true;
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            lastStart = atPosition;
            Grow(atPosition + t.NestedDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            Grow(duration + interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (callback == null || !active) return this;
            callbacks.Add(new KeyValuePair<float, TweenCallback>(atPosition, callback));
            Grow(atPosition);
            return this;
        }

        /// <summary>A finished sequence kept alive (SetAutoKill(false)) plays on into what is added.</summary>
        void Grow(float end)
        {
            if (end > duration) duration = end;
            if (complete && active)
            {
                complete = false;
                completedLoops = 0;
            }
        }

        internal override void Startup() { }

        internal override void Apply(int loop, float fraction)
        {
            float local = (loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - fraction : fraction) * duration;
            if (loop != completedLoops && loopType != LoopType.Yoyo && fraction < 1f) OnTimelineReset();
            for (int i = 0; i < items.Count; i++)
            {
                var child = items[i].Value;
                if (!child.active) continue;
                float childPos = local - items[i].Key;
                if (childPos < 0f && !child.started) continue;
                if (child.complete && childPos >= child.NestedDuration) continue;
                child.GotoPosition(Math.Min(Math.Max(childPos, 0f), child.NestedDuration));
            }
            for (int i = 0; i < callbacks.Count; i++)
            {
                if (fired.Contains(i) || local < callbacks[i].Key) continue;
                fired.Add(i);
                Call(callbacks[i].Value);
            }
        }

        internal override void OnTimelineReset()
        {
            fired.Clear();
            foreach (var item in items)
            {
                if (item.Value.active) item.Value.ResetTimeline(0f);
            }
        }

        internal override void KillChildren()
        {
            foreach (var item in items) item.Value.Kill();
        }
    }

    internal static class EaseCurve
    {
        const float Overshoot = 1.70158f;

        /// <summary>Eased value of t (0..1); the eases the game does not use stay linear.</summary>
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f, u = t * 2f;
                    if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                default: return t;
            }
        }
    }
}
