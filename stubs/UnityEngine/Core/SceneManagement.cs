// Stand-in for the Unity engine's SceneManager, Scene and LoadSceneMode (UnityEngine.SceneManagement):
// written from the game's calls. A scene is what EngineHost.RegisterScene registered for its index;
// loading one (at the start of the next frame) destroys every object not kept by DontDestroyOnLoad,
// then runs the scene's build. LoadSceneAsync reaches progress 0.9 after a frame and holds there
// while allowSceneActivation is false.

using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int m_Index;
        internal string m_Name;

        public int buildIndex => m_Index;
        public string name => m_Name;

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
        public static Scene GetActiveScene() => new Scene { m_Index = EngineHost.s_ActiveScene, m_Name = EngineHost.SceneName(EngineHost.s_ActiveScene) };

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName) => LoadScene(EngineHost.SceneIndex(sceneName), LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => EngineHost.QueueScene(sceneBuildIndex, mode, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(EngineHost.SceneIndex(sceneName), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            EngineHost.QueueScene(sceneBuildIndex, mode, op);
            return op;
        }
    }
}
