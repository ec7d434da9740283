// Stand-in for the Unity engine's AssetBundle (UnityEngine): written from the game's calls.
// A bundle holds no assets of its own.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
