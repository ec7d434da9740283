// Stand-in for the Unity engine's coroutine and yield types (UnityEngine): YieldInstruction,
// Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation and ResourceRequest: written from the
// game's calls. EngineHost runs the coroutines each frame; the waits are measured in game time (fixed steps).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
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

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        bool m_Allow = true;

        public virtual bool isDone => m_IsDone;

        /// <summary>For a scene load: false holds the switch until it is set true.</summary>
        public bool allowSceneActivation
        {
            get => m_Allow;
            set => m_Allow = value;
        }

        internal void Finish()
        {
            m_IsDone = true;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }
}
