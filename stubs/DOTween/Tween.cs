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

    public enum Ease { Linear = 1, OutQuad = 6 }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>
    /// A tween's timeline: loops of duration. Position is the time since the (re)start; every move
    /// goes through GotoPosition, which applies values and raises callbacks.
    /// </summary>
    public abstract class Tween
    {
        public TweenCallback onUpdate, onComplete;
        public object target;

        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal bool autoKill = true;
        internal Sequence sequenceParent;
        internal float position;
        internal int completedLoops;
        internal bool started, complete, playing = true, active = true;

        internal int LoopCount => loops < 0 ? -1 : Math.Max(loops, 1);
        /// <summary>Length inside a sequence, where endless loops count as one.</summary>
        internal float NestedDuration => duration * Math.Max(loops, 1);

        public void Pause() { if (active) playing = false; }

        /// <summary>Back to the start values and playing again.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (!active) return;
            ResetTimeline(0f);
            playing = true;
        }

        /// <summary>Back to the start values and paused.</summary>
        public void Rewind(bool includeDelay = true)
        {
            if (!active) return;
            ResetTimeline(0f);
            playing = false;
        }

        public void Kill()
        {
            if (!active) return;
            active = false;
            playing = false;
            DOTween.Remove(this);
            KillChildren();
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

        /// <summary>Called once, at the first move: takes the start values.</summary>
        internal abstract void Startup();

        /// <summary>Sets the values for a loop and the fraction (0..1) reached in it.</summary>
        internal abstract void Apply(int loop, float fraction);

        internal void GotoPosition(float pos)
        {
            if (!active) return;
            position = pos;
            if (!started)
            {
                started = true;
                try { Startup(); }
                catch (Exception e) { Debug.LogWarning("DOTween: the tween's target is missing, tween killed. " + e.Message); Kill(); return; }
            }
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
                loopsDone = (int)(pos / duration);
                fraction = (pos - loopsDone * duration) / duration;
            }
            bool done = count >= 0 && loopsDone >= count;
            if (done) loopsDone = count;
            if (!SafeApply(done ? loopsDone - 1 : loopsDone, done ? 1f : fraction)) return;
            Call(onUpdate);
            if (!active) return;
            if (completedLoops < loopsDone) completedLoops = loopsDone;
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

        /// <summary>Eased progress for a loop, with Yoyo loops.</summary>
        internal float Progress(int loop, float fraction)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) return EaseCurve.Evaluate(easeType, 1f - fraction);
            return EaseCurve.Evaluate(easeType, fraction);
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
        /// (optional) works out the end when the tween starts.
        /// </summary>
        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> interp, Func<T, T> endOf = null, object target = null)
        {
            var t = new Tweener { duration = duration, target = target };
            T start = default, end = endValue;
            t.startup = () =>
            {
                start = getter();
                end = endOf != null ? endOf(start) : endValue;
            };
            t.apply = p => setter(interp(start, end, p));
            DOTween.Add(t);
            return t;
        }
    }

    /// <summary>Tweens placed one after another on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { easeType = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            if (t == null || !active || t.sequenceParent != null) return this;
            DOTween.Remove(t);
            t.sequenceParent = this;
            t.playing = true;
            items.Add(new KeyValuePair<float, Tween>(duration, t));
            Grow(duration + t.NestedDuration);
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
        }

        internal override void OnTimelineReset()
        {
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
        /// <summary>Eased value of t (0..1); the eases the game does not use stay linear.</summary>
        public static float Evaluate(Ease ease, float t)
        {
            return ease == Ease.OutQuad ? -t * (t - 2f) : t;
        }
    }
}
