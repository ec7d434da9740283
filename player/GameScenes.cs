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
        EngineHost.RegisterScene(0, BuildLoading);
        EngineHost.RegisterScene(1, BuildTown);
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
        GameObject camera = Spawn("Town/Main Camera");
        camera.tag = "MainCamera";
        // the scene's camera looks at the middle of the map (built in scene 0), where the town hall stands
        MapBuildingManager map = MapBuildingManager.Instance;
        Vector3 middle = map.GetWorldPosByMapXY(map.MapRows / 2 - 1, map.MapColumns / 2 - 1);
        camera.transform.position = new Vector3(middle.x, middle.y, camera.transform.position.z);
        Spawn("Town/EventSystem");
        Spawn("Town/GameMain");
        Transform canvas = Spawn("Town/Canvas").transform;
        Spawn("Town/UI_HeadInfo", canvas);
        Spawn("Town/UI_MainMenu_Bottom", canvas);
        Spawn("Town/UI_Folder_Right", canvas);
        Spawn("Town/task_main_button", canvas);
        // the placing panel stays in the scene, hidden, and is shown and hidden by UIManager
        Spawn("Town/UI_BuildingOption", canvas).GetComponent<UI_BuildingOption>().SetUIState(false);
        // the confirm and the diamond-cost popups stay in the scene, hidden by their CanvasGroup
        Spawn("Town/UI_build_hh_submenu_warm", canvas);
        Spawn("Town/UI_build_submenu_speedup", canvas);
        // the speed-up / enter buttons over a building under construction, hidden by its CanvasGroup
        Spawn("Town/UI_build_SpeedupAndEnter", canvas);
        // the bonus hint over a building that has no panel (houses), hidden by its CanvasGroup
        Spawn("Town/UI_build_ViewInformation", canvas);
        // a building's stock list, opened over the production panels and hidden by its CanvasGroup
        Spawn("Town/UI_build_inventory_common", canvas);
        Spawn("Town/InstanceManager");
        // hands quest rewards to the bag (it listens to QuestionManager from its Start)
        Spawn("Town/QuestNotification");
        Spawn("Town/RewardVideo");
        Spawn("Town/Purchaser");
        Spawn("Town/UmengManager");
        Spawn("Town/CheatManager");
    }
}
