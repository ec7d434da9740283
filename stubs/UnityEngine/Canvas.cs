// Stand-in for the Unity engine's Canvas, RenderMode and CanvasGroup (UnityEngine): written from the game's calls.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public int targetDisplay;
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
