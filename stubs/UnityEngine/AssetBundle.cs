// Stand-in for the Unity engine's AssetBundle (UnityEngine): written from the game's calls.
// A bundle is the bytes a download gave; it holds no assets of its own.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal byte[] bytes;

        public void Unload(bool unloadAllLoadedObjects) => bytes = null;
    }
}
