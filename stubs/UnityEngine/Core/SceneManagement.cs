// Stand-in for the Unity engine's SceneManager and Scene (UnityEngine.SceneManagement):
// written from the game's calls. A scene is what EngineHost.RegisterScene registered for its index;
// loading one (at the start of the next frame) destroys every object not kept by DontDestroyOnLoad,
// then runs the scene's build. LoadSceneAsync waits a frame and then holds the switch while
// allowSceneActivation is false.

using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_Index;

        public int buildIndex => m_Index;

        /// <summary>The live objects without a parent (those kept by DontDestroyOnLoad too), in creation order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.transform.parent == null) roots.Add(go);
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { m_Index = EngineHost.s_ActiveScene };

        public static void LoadScene(int sceneBuildIndex) => EngineHost.QueueScene(sceneBuildIndex, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            EngineHost.QueueScene(sceneBuildIndex, op);
            return op;
        }
    }
}
