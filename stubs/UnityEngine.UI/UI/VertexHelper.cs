// Stand-in for the Unity engine's VertexHelper (UnityEngine.UI): written from the game's calls.
// Nothing draws, so the vertices a Graphic builds in OnPopulateMesh are dropped.
namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }

        public void AddUIVertexQuad(UIVertex[] verts) { }
    }
}
