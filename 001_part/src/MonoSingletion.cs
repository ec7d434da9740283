/*
 * Base class that gives a MonoBehaviour type one shared instance, found in the scene or created on
 * first access.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour单例：第一次取Instance时在场景中查找，没有就新建一个挂着T的物体，切换场景不销毁
/// </summary>
public class MonoSingletion<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // 物体被销毁后（例如重新开始），引擎的==会返回true，重新查找或创建
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                }
                // Applied whether the instance was found or created, so an existing scene object
                // also survives scene loads.
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
