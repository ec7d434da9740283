// Stand-in for the DragonBones runtime for Unity (DragonBones): UnityArmatureComponent, Armature,
// the armature's animation player, AnimationState, EventObject and ListenerDelegate, written from
// the game's calls. Playing a clip raises START, then after the clip's time LOOP_COMPLETE per loop
// and COMPLETE at the end (frame events from the data in between), driven by the component's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string START = "start";
        public const string LOOP_COMPLETE = "loopComplete";
        public const string COMPLETE = "complete";
        public const string FRAME_EVENT = "frameEvent";

        public string name;
    }

    public class AnimationState
    {
        public string name;
        /// <summary>0 plays forever.</summary>
        public int playTimes;
        public int currentPlayTimes;
        public float currentTime;
        /// <summary>The clip's length in seconds.</summary>
        public float totalTime;
        public bool isPlaying;
        public bool isCompleted;
        internal bool started;
        internal Action callback;
        internal AnimationData data;
    }

    /// <summary>An armature built from its data (when the data lists no clips, any clip name plays).</summary>
    public class Armature
    {
        public string name;
        public bool flipX;
        public readonly ArmatureData armatureData;
        public readonly ArmatureAnimation animation;
        internal readonly UnityArmatureComponent component;
        readonly Dictionary<string, List<ListenerDelegate<EventObject>>> listeners = new Dictionary<string, List<ListenerDelegate<EventObject>>>();

        internal Armature(UnityArmatureComponent component, string name, ArmatureData data)
        {
            this.component = component;
            this.name = name;
            armatureData = data;
            animation = new ArmatureAnimation(this);
        }

        internal void AddListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            list.Add(listener);
        }

        internal void RemoveListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (listeners.TryGetValue(type, out var list)) list.Remove(listener);
        }

        internal bool HasListener(string type) => listeners.TryGetValue(type, out var list) && list.Count > 0;

        internal void Dispatch(string type, AnimationState state, string eventName = null)
        {
            if (!listeners.TryGetValue(type, out var list) || list.Count == 0) return;
            var evt = new EventObject { name = eventName ?? state?.name };
            foreach (var l in list.ToArray()) l(type, evt);
        }
    }

    /// <summary>The armature's animation player (DragonBones' Animation class).</summary>
    public class ArmatureAnimation
    {
        public float timeScale = 1f;
        readonly Armature armature;
        AnimationState state;

        internal ArmatureAnimation(Armature armature) { this.armature = armature; }

        /// <summary>The clip names of the armature's data, in its order.</summary>
        public List<string> animationNames => armature.armatureData != null ? armature.armatureData.animationNames : none;
        static readonly List<string> none = new List<string>();

        public string lastAnimationName => state?.name;

        /// <summary>Whether the data lists the clips; an armature without that list plays any clip name.</summary>
        bool Knows() => armature.armatureData != null && armature.armatureData.animations.Count > 0;

        /// <summary>
        /// Plays a clip playTimes times (0 forever, -1 the data's play times). No name: resumes a
        /// stopped clip, or replays the last or the default one. callback runs when it completes.
        /// </summary>
        public AnimationState Play(string animationName = null, int playTimes = -1, Action callback = null)
        {
            if (string.IsNullOrEmpty(animationName))
            {
                if (state != null && !state.isCompleted && !state.isPlaying)
                {
                    state.isPlaying = true;
                    if (callback != null) state.callback = callback;
                    return state;
                }
                animationName = state?.name ?? DefaultName();
                if (animationName == null) return null;
            }
            var data = armature.armatureData;
            AnimationData clip = null;
            if (Knows() && !data.animations.TryGetValue(animationName, out clip))
            {
                Debug.LogWarning("DragonBones: armature " + armature.name + " has no animation " + animationName);
                return null;
            }
            state = new AnimationState
            {
                name = animationName,
                data = clip,
                playTimes = playTimes >= 0 ? playTimes : (clip != null ? clip.playTimes : 0),
                totalTime = clip != null && clip.duration > 0f ? clip.duration : UnityArmatureComponent.DefaultClipLength,
                isPlaying = true,
                callback = callback,
            };
            return state;
        }

        public AnimationState GotoAndPlayByTime(string animationName, float time = 0f, int playTimes = -1)
        {
            var s = Play(animationName, playTimes);
            if (s != null) s.currentTime = Math.Max(0f, Math.Min(time, s.totalTime));
            return s;
        }

        public AnimationState GotoAndPlayByFrame(string animationName, uint frame = 0, int playTimes = -1)
        {
            float rate = armature.armatureData != null ? armature.armatureData.frameRate : 24f;
            return GotoAndPlayByTime(animationName, frame / rate, playTimes);
        }

        /// <summary>Pauses the clip (all clips when no name is given).</summary>
        public void Stop(string animationName = null)
        {
            if (state != null && (string.IsNullOrEmpty(animationName) || state.name == animationName)) state.isPlaying = false;
        }

        /// <summary>Drops every clip state.</summary>
        public void Reset() => state = null;

        string DefaultName()
        {
            var data = armature.armatureData;
            if (data == null) return null;
            return data.defaultAnimation ?? (data.animationNames.Count > 0 ? data.animationNames[0] : null);
        }

        internal void AdvanceTime(float dt)
        {
            var s = state;
            if (s == null || !s.isPlaying || s.isCompleted) return;
            float from = s.currentTime;
            if (!s.started)
            {
                s.started = true;
                if (from <= 0f) from = -1f;
                armature.Dispatch(EventObject.START, s);
                if (state != s || !s.isPlaying) return;
            }
            s.currentTime += dt * timeScale;
            while (state == s && s.isPlaying)
            {
                bool loopEnds = s.currentTime >= s.totalTime;
                FrameEvents(s, from, loopEnds ? s.totalTime : s.currentTime);
                if (!loopEnds || state != s) return;
                s.currentPlayTimes++;
                armature.Dispatch(EventObject.LOOP_COMPLETE, s);
                if (state != s) return;
                if (s.playTimes > 0 && s.currentPlayTimes >= s.playTimes)
                {
                    s.currentTime = s.totalTime;
                    s.isCompleted = true;
                    s.isPlaying = false;
                    armature.Dispatch(EventObject.COMPLETE, s);
                    var cb = s.callback;
                    s.callback = null;
                    cb?.Invoke();
                    return;
                }
                s.currentTime -= s.totalTime;
                from = -1f;
            }
        }

        /// <summary>Frame events whose time falls in (from, to]; from is -1 at a loop's start.</summary>
        void FrameEvents(AnimationState s, float from, float to)
        {
            if (s.data == null || s.data.events.Count == 0 || !armature.HasListener(EventObject.FRAME_EVENT)) return;
            foreach (var e in s.data.events)
            {
                if (e.Key <= from || e.Key > to) continue;
                armature.Dispatch(EventObject.FRAME_EVENT, s, e.Value);
                if (state != s) return;
            }
        }
    }

    /// <summary>
    /// The armature's component. Built by UnityFactory, or carried by a view: then its armature is
    /// the one named armatureName (or the object's name, or else its parent view's name) in the data
    /// loaded so far or found under the Resources folder ("*_ske.*" files).
    /// </summary>
    public class UnityArmatureComponent : MonoBehaviour
    {
        /// <summary>Seconds of game time a clip lasts when its data gives no length.</summary>
        public static float DefaultClipLength = 1f;

        public string armatureName;
        /// <summary>The clip played when the component wakes, and by PlayDefaultAnimation...</summary>
        public string animationName;
        [SerializeField] int _sortingOrder;
        public int sortingOrder { get => _sortingOrder; set => _sortingOrder = value; }

        internal static bool building;
        Armature _armature;

        public Armature armature
        {
            get
            {
                if (_armature == null || _armature.component != this) Build(ResolveData());
                return _armature;
            }
        }

        public ArmatureAnimation animation => armature.animation;

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener) => armature.AddListener(type, listener);

        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener) => armature.RemoveListener(type, listener);

        public AnimationState PlayDefaultAnimationLoop() => animation.Play(animationName, 0);

        public AnimationState PlayDefaultAnimationOnce() => animation.Play(animationName, 1);

        internal void Build(ArmatureData data)
        {
            _armature = new Armature(this, armatureName, data);
            if (data?.defaultAnimation != null) _armature.animation.Play(data.defaultAnimation);
        }

        ArmatureData ResolveData()
        {
            if (string.IsNullOrEmpty(armatureName))
            {
                string n = name ?? "";
                int clone = n.IndexOf("(Clone)", StringComparison.Ordinal);
                armatureName = (clone >= 0 ? n.Substring(0, clone) : n).Trim();
            }
            ArmatureData data = UnityFactory.factory.GetArmatureData(armatureName) ?? UnityFactory.FindInResources(armatureName);
            // a view's blank named after its field (a building's buildingArmature) plays the armature named like the view
            if (data == null && transform.parent != null)
                data = UnityFactory.FindInResources(transform.parent.name.Replace("(Clone)", "").Trim());
            return data;
        }

        void Awake()
        {
            if (building) return;
            var a = armature;
            if (!string.IsNullOrEmpty(animationName)) a.animation.Play(animationName);
        }

        void Update()
        {
            if (_armature != null && _armature.component == this) _armature.animation.AdvanceTime(Time.deltaTime);
        }
    }
}
