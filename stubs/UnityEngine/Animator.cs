// Stand-in for the Unity engine's Animator, AnimatorStateInfo and Animation (UnityEngine): written
// from the game's calls. There are no clips: every state lasts one second, and its normalizedTime
// grows with Time.time from the moment it was played, past 1 once it has ended.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal float m_NormalizedTime;

        public float normalizedTime => m_NormalizedTime;
        public float length => Animator.StateLength;
    }

    public class Animator : Behaviour
    {
        internal const float StateLength = 1f;

        string m_State = "";
        float m_Normalized;
        float m_Since = -1f;

        // Brings the current state's time up to now.
        void Advance()
        {
            float now = Time.time;
            if (m_Since < 0f) m_Since = now;
            m_Normalized += (now - m_Since) / StateLength;
            m_Since = now;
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
            return new AnimatorStateInfo { m_NormalizedTime = m_Normalized };
        }
    }

    // The legacy animation component: there is no clip to run.
    public class Animation : Behaviour
    {
        public bool Play() => true;
    }
}
