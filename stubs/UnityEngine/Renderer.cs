// Stand-in for the Unity engine's Renderer and SpriteRenderer (UnityEngine): written from the game's calls.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
