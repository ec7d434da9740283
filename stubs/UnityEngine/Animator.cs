// Stand-in for the Unity engine's Animator, AnimatorStateInfo and Animation (UnityEngine): written
// from the game's calls. There are no clips: every state lasts one second, and its normalizedTime
// grows with Time.time (times speed) from the moment it was played, past 1 once it has ended.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;
        internal float m_Speed;

        public float normalizedTime => m_NormalizedTime;
        public float length => Animator.StateLength;
        public float speed => m_Speed;
        public bool IsName(string name) => name == m_Name || (name != null && name.EndsWith("." + m_Name));
    }

    public class Animator : Behaviour
    {
        internal const float StateLength = 1f;

        string m_State = "";
        float m_Normalized;
        float m_Since = -1f;
        float m_Speed = 1f;
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        // Brings the current state's time up to now.
        void Advance()
        {
            float now = Time.time;
            if (m_Since < 0f) m_Since = now;
            m_Normalized += (now - m_Since) * m_Speed / StateLength;
            m_Since = now;
        }

        public float speed
        {
            get => m_Speed;
            set { Advance(); m_Speed = value; }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Advance();
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == m_State) return;
                normalizedTime = 0f;
            }
            m_State = stateName ?? "";
            m_Normalized = normalizedTime;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Advance();
            m_State = stateName ?? "";
            m_Normalized = float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset;
        }

        // Back to the default state, from its start.
        public void Rebind()
        {
            m_State = "";
            m_Normalized = 0f;
            m_Since = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = m_Normalized, m_Speed = m_Speed };
        }

        public void SetTrigger(string name) => m_Parameters[name] = true;
        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public void SetInteger(string name, int value) => m_Parameters[name] = value;
        public void SetFloat(string name, float value) => m_Parameters[name] = value;
    }

    // The legacy animation component: Play runs its clip for one second.
    public class Animation : Behaviour
    {
        string m_Playing;
        float m_Start;

        public bool isPlaying => m_Playing != null && Time.time - m_Start < Animator.StateLength;

        public bool Play() => Play("");

        public bool Play(string animation)
        {
            m_Playing = animation ?? "";
            m_Start = Time.time;
            return true;
        }

        public bool IsPlaying(string name) => isPlaying && m_Playing == name;

        public void Stop() => m_Playing = null;
    }
}
