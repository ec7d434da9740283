/*
 * Lazily creates one GameObject that is kept across scene loads and returns its component, so code
 * outside MonoBehaviours can start coroutines on it.
 */
using UnityEngine;

/// <summary>
/// 给不是MonoBehaviour的类（NetworkManager、GameDataManager等）启动协程用的常驻物体
/// </summary>
public class CoroutineProvider : MonoBehaviour
{
    private static CoroutineProvider instance;

    public static CoroutineProvider Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("CoroutineProvider");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<CoroutineProvider>();
        }
        return instance;
    }
}
