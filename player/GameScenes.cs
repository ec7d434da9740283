using UnityEngine;

/// <summary>
/// What the game's two scenes hold, as the engine would build them from the scene files: scene 0
/// the loading screen, scene 1 the town. Each object is a view (001_part/Resources/views.txt, under
/// Scenes/) carrying the game's scripts; its inspector references and buttons come with the view.
/// </summary>
public static class GameScenes
{
    public static void Register()
    {
        EngineHost.RegisterScene(0, "Loading", BuildLoading);
        EngineHost.RegisterScene(1, "Town", BuildTown);
    }

    static GameObject Spawn(string path, Transform parent = null)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("Scenes/" + path), parent);
        go.name = path.Substring(path.LastIndexOf('/') + 1);
        return go;
    }

    static void BuildLoading()
    {
        Spawn("Loading/Main Camera").tag = "MainCamera";
        Spawn("Loading/EventSystem");
        Transform canvas = Spawn("Loading/Canvas").transform;
        Spawn("Loading/UI_GameInit", canvas).AddComponent<LogoAnimation>();
        Spawn("Loading/UI_Loading", canvas);
    }

    /// <summary>
    /// The loading screen's logo animation: its clip keys UI_GameInit.statusChanged to true when it
    /// ends, which lets the loading steps begin.
    /// </summary>
    class LogoAnimation : MonoBehaviour
    {
        const float clipLength = 1f;
        float played;

        void Update()
        {
            played += Time.deltaTime;
            if (played < clipLength) return;
            GetComponent<UI_GameInit>().statusChanged = true;
            enabled = false;
        }
    }

    static void BuildTown()
    {
        Spawn("Town/Main Camera").tag = "MainCamera";
        Spawn("Town/EventSystem");
        Spawn("Town/GameMain");
        Transform canvas = Spawn("Town/Canvas").transform;
        Spawn("Town/UI_HeadInfo", canvas);
        Spawn("Town/UI_MainMenu_Bottom", canvas);
        Spawn("Town/UI_Folder_Right", canvas);
        Spawn("Town/task_main_button", canvas);
        Spawn("Town/InstanceManager");
        Spawn("Town/RewardVideo");
        Spawn("Town/Purchaser");
        Spawn("Town/UmengManager");
        Spawn("Town/CheatManager");
    }
}
