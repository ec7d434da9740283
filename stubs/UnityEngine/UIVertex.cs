// Stand-in for the Unity engine's UIVertex, TextAnchor and Space (UnityEngine): written from the game's calls.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleCenter = 4
    }

    public enum Space
    {
        Self = 1
    }
}
