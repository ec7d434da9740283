// Stand-in for the Unity engine's immediate-mode GUILayout (UnityEngine): written from the game's
// calls. Nothing is drawn.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text) { }
    }
}
