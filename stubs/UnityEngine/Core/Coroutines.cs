// Stand-in for the Unity engine's coroutine and yield types (UnityEngine): YieldInstruction,
// Coroutine, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, CustomYieldInstruction,
// WaitUntil, WaitWhile, AsyncOperation and ResourceRequest: written from the game's calls.
// EngineHost runs the coroutines each frame; the waits are measured in game time (fixed steps).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_Method;
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal object m_Wait;
        internal double m_WaitUntil;
        internal int m_WaitFrame;
        internal bool m_WaitInEnd;   // yielded while the end-of-frame pass ran
        internal bool m_Done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_End = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_End < 0) m_End = Time.s_Realtime + waitTime;
                if (Time.s_Realtime + 1e-6 < m_End) return true;
                m_End = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        bool m_Allow = true;

        public virtual bool isDone => m_IsDone;
        public virtual float progress => m_Progress;

        /// <summary>For a scene load: false holds the switch at progress 0.9 until it is set true.</summary>
        public bool allowSceneActivation
        {
            get => m_Allow;
            set => m_Allow = value;
        }

        internal void Finish()
        {
            m_IsDone = true;
            m_Progress = 1f;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }
}
