// Stand-in for the Unity engine's Renderer and SpriteRenderer (UnityEngine): written from the game's calls.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }
}
