/*
 * Runs the confirm, cancel, rotate and destroy buttons shown while a building is being placed or
 * moved on the map, and every action works on BuildControl.Instance.CurrentSelBuild. Confirming a
 * new building (State_Animation 1) checks the build queue, charges the price when the guide is not
 * running, and creates a real structure at the preview's cell through CreateStructureInstance. The
 * preview then stays for further copies until the limit for the current town hall level is reached
 * or the guide is running. Confirming a moved building only puts it down. lastStructure keeps the
 * most recent copy focused, and OnEnterBtn restores the main UI after the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_BuildingOption : MonoBehaviour
{
    public const string UINAME = "UI_BuildingOption";

    public static UI_BuildingOption Instance;

    public Button btn_cancel = null;
    public Button btn_rotate = null;
    public Button btn_ok = null;
    public Button BtnDestroy;
    /// <summary>
    /// The most recently created structure; it keeps focus until the next creation, a cancel, or a
    /// confirm that ends placement unfocuses it.
    /// </summary>
    private Structure lastStructure = null;

    /// <summary>
    /// Shows the panel through its CanvasGroup and shows the destroy button only when the caller
    /// allows it.
    /// </summary>
    public void Init(bool destroyBtnEnable)
    {
        SetUIState(true);
        BtnDestroy.gameObject.SetActive(destroyBtnEnable);
    }

    public void ClickDestroyStructure()
    {
       
        // Does nothing when nothing is selected; otherwise it either opens a confirmation dialog
        // with DestroyStructure as the confirm callback or shows a refusal hint.
        if (BuildControl.Instance.CurrentSelBuild != null)
        {
            if(BuildControl.Instance.CurrentSelBuild.CanDestroy()){
                UI_build_hh_submenu_warm.Instance.Init(DestroyStructure, null, TextConstant.common_destroybuildhinttitle, TextConstant.common_destroybuildhintcontext);
            }else{
                UIManager.Instance.ShowRemind(TextConstant.common_cannotdestroybuilding);
            }
        }
    }

    /// <summary>
    /// Runs only after the player confirms in the warning dialog; during the guide it also reports
    /// the destroy step with {GUIDE_WAITEVENT_WAITDESTROYCONFIRM, 1} and closes the map editor.
    /// </summary>
    private void DestroyStructure()
    {
        GameDataManager.DestroyBuilding(BuildControl.Instance.CurrentSelBuild);
        UIManager.Instance.CloseUI(UINAME);
        OnEnterBtn();
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            int[] data = new int[2] { GameConfig.GUIDE_WAITEVENT_WAITDESTROYCONFIRM,1 };
            EventCenter.Broadcast(EventCenter.EventType.ChooseSoldierForGuide, data);
            UIManager.Instance.ClickCloseMapEdior();
        }
    }

    public void click_ok()
    {
        // With ItemShopForTest set, the queue and price checks are skipped and the copy is created
        // directly.
        if (GameConfig.ItemShopForTest)
        {
            if (!BuildControl.Instance.CurrentSelBuild.CanPutDown())
            {
                UIManager.Instance.ShowRemind(TextConstant.CanNotPutdown);
                return;
            }
            var templateconfig = BuildControl.Instance.CurrentSelBuild.structureData.GetBuildingTemplate();
            var id = templateconfig.id;
            CreateStructureInstance(id);

            // limitCreateCount is indexed by town hall Level - 1, so a Level 3 town hall reads
            // index 2; at or over the limit, or during the guide, the preview is destroyed and
            // placement ends, and otherwise the panel stays open for another copy.
            if (GameDataManager.GetStructureCount(templateconfig) >= templateconfig.limitCreateCount[(int)GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level - 1] || (UI_Guide.Instance!=null && UI_Guide.Instance.isGuide))
            {
                if (BuildControl.Instance.CurrentSelBuild != null)
                {
                    GameObject.Destroy(BuildControl.Instance.CurrentSelBuild.gameObject);
                }
                
                if (lastStructure != null)
                {
                    lastStructure.SetFocus(false);
                }
                BuildControl.Instance.CurrentSelBuild = null;
                MapControl.Instance.SetMapModleEditorState(false);

                UIManager.Instance.CloseUI(UINAME);
                OnEnterBtn();
                return;
            }
        }
        else
        {
            if (!BuildControl.Instance.CurrentSelBuild.CanPutDown())
            {
                UIManager.Instance.ShowRemind(TextConstant.CanNotPutdown);
                return;
            }

            var templateconfig = BuildControl.Instance.CurrentSelBuild.structureData.GetBuildingTemplate();
            var id = templateconfig.id;
            // State_Animation 1 marks the preview of a new building; any other value means an
            // existing building is being moved.
            if (BuildControl.Instance.CurrentSelBuild.structureData.State_Animation == 1)
            {
                // The queue is checked before the price, which takes the gold and items.
                if (!GameMain.player.CanAddBuildingQueue())
                {
                    UIManager.Instance.ShowTextRemind(TextConstant.buildqueuefullhint, 2);
                    return;
                }

                // The price is not taken inside the guide, and ProcessPrice returning false stops
                // the placement.
                if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
                {
                    if (!BuildControl.Instance.CurrentSelBuild.ProcessPrice())
                    {
                        return;
                    }
                }
                 
                CreateStructureInstance(id);

                if (GameDataManager.GetStructureCount(templateconfig) >= templateconfig.limitCreateCount[(int)GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level - 1] || (UI_Guide.Instance != null && UI_Guide.Instance.isGuide))
                {
                    if (BuildControl.Instance.CurrentSelBuild != null)
                    {
                        GameObject.Destroy(BuildControl.Instance.CurrentSelBuild.gameObject);
                    }

                    if (lastStructure != null)
                    {
                        lastStructure.SetFocus(false);
                    }
                    BuildControl.Instance.CurrentSelBuild = null;
                    MapControl.Instance.SetMapModleEditorState(false);
                    UIManager.Instance.CloseUI(UINAME);
                    OnEnterBtn();
                    return;
                }
            }
            else
            {
                // No new structure is created for a moved building; the same object is put down,
                // set back to normal control, and the panel closes.
                BuildControl.Instance.CurrentSelBuild.PutDown();
                BuildControl.Instance.CurrentSelBuild.SetControlState_Normal();
                BuildControl.Instance.CurrentSelBuild.ProcessCarryTimeMax();
                UIManager.Instance.CloseUI(UINAME);
                if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
                {
                    UIManager.Instance.ClickCloseMapEdior();
                }
                OnEnterBtn();
            }
        }
    }

    /// <summary>
    /// Loads the prefab named by the template's sceneModel, parents it under the map's structure
    /// parent, and copies direction and map cell from the preview; when the Structure component is
    /// missing it logs an error and returns before registering anything.
    /// </summary>
    private void CreateStructureInstance(int templateId)
    {
        //弄一栋新的建筑出来
        BuildingTemplate buildingData = StructureTemplateManager.GetBuildingData(templateId);
        string resourcesPath = buildingData.sceneModel;
        Structure structure = ResourcesManager.LoadBuilding_Map(resourcesPath).GetComponent<Structure>();
        if (structure == null)
        {
            Debug.LogErrorFormat("建筑创建失败：{0}",resourcesPath);
            return;
        }

        structure.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
        structure.InitBuildData(templateId);

        structure.structureData.direction = BuildControl.Instance.CurrentSelBuild.structureData.direction;
        structure.structureData.UpdateBuildingDirection();

        Vector2 clickMap = BuildControl.Instance.CurrentSelBuild.structureData.MapPosition();

        if (GameConfig.ItemShopForTest)
        {
            structure.SetBuildingState(0);
        }
        else
        {
            structure.SetBuildingState(1);
        }


        structure.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY((int)clickMap.x,
                (int)clickMap.y);
        // Records the cell and world position, then registers the building with GameDataManager;
        // smallType 13 is kept out of the building queue.
        structure.structureData.SetStructureData(clickMap, structure.transform.position,
            structure.BuildingName);
        GameDataManager.AddBuilding(structure);
        if (structure.structureData.GetBuildingTemplate().smallType != 13)
            GameMain.player.AddBuildingQueue(structure.structureData.instanceId);

        if (buildingData.smallType == 15)
        {
            // This direct cast requires any smallType 15 structure to be a Bank.
            Bank bank = (Bank)structure;
            if (bank != null)
            {
                bank.AddTempCoin(50000);
            }
        }

        structure.SetControlState_Normal();
        structure.PutDown ();

        structure.ProcessCarryTimeMax();
        // Focus moves to the new structure and is taken from the previous lastStructure, so it
        // follows the most recent copy.
        structure.SetFocus(true);

        if (lastStructure != null)
        {
            lastStructure.SetFocus(false);
        }
        lastStructure = structure;


        // If the preview can no longer drop at its cell, a 2×2 window is scanned, skipping
        // negative coordinates; for example, cell (5,8) tries (4,7), (4,8), (5,7) and (5,8), and
        // the preview is moved to a buildable cell found there.
        if (!BuildControl.Instance.CurrentSelBuild.CanDrop())
        {
            int x = (int)clickMap.x;
            int y = (int)clickMap.y;
            if (!MapBuildingManager.Instance.CanBuild(clickMap))
            {
                for (int yy = x - 1; yy < x + 1; yy++)
                {
                    for (int xx = y - 1; xx < y + 1; xx++)
                    {
                        if (yy >= 0 && xx >= 0)
                        {
                            Vector2 v2Pos = new Vector2(yy, xx);
                            if (MapBuildingManager.Instance.CanBuild(v2Pos))
                            {
                                clickMap = v2Pos;
                                BuildControl.Instance.CurrentSelBuild.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(yy, xx);
                                BuildControl.Instance.CurrentSelBuild.structureData.SetStructureData(clickMap,
                                    BuildControl.Instance.CurrentSelBuild.transform.position,
                                    BuildControl.Instance.CurrentSelBuild.BuildingName);
                                break;
                            }
                        }
                    }
                }
            }

        }
        // Refreshes the preview's placeable state for its current cell, whether or not it was
        // moved.
        BuildControl.Instance.CurrentSelBuild.CheckCanPutState();

        // During the guide, the new structure is handed to UI_Guide and the build-confirm wait
        // event is broadcast.
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            UI_Guide.Instance.curStructure = structure;
            int[] data = new int[2] { GameConfig.GUIDE_WAITEVENT_WAITBUILDCONFIRM,1 };
            EventCenter.Broadcast(EventCenter.EventType.ChooseSoldierForGuide, data);
        }
    }

    public void click_cancel()
    {
        // The last copy is unfocused, then a new building's preview is destroyed or a moved
        // building is returned through CancelPutDown; afterwards the editor state is switched off
        // and the main UI restored.
        if (lastStructure != null)
        {
            lastStructure.SetFocus(false);
        }
        if (BuildControl.Instance.CurrentSelBuild != null)
        {
            if (BuildControl.Instance.CurrentSelBuild.structureData.State_Animation == 1)
            {
                GameObject.Destroy(BuildControl.Instance.CurrentSelBuild.gameObject);
                BuildControl.Instance.CurrentSelBuild = null;
            }
            else
            {
                BuildControl.Instance.CurrentSelBuild.CancelPutDown();
            }

        }
        MapControl.Instance.SetMapModleEditorState(false);
        UIManager.Instance.CloseUI(UINAME);
        OnEnterBtn();
    }
    public void OnEnterBtn()
    {
        // Outside map editor mode the bottom menu, building list and title state are restored;
        // inside it, only the selection flag is cleared.
        if (!MapControl.Instance.IsMpaEdiorMode)
        {

            UI_MainMenu_Bottom.Instance.Show();
            UIManager.Instance.Click_ShowBuildings();
            UIManager.Instance.HideBuilingBtns();
            UIManager.Instance.HideTitle();
        }
        else
        {
            MapControl.Instance.IsHasSelect = false;
        }

        // GameState is reset to 0 in both cases, and buildings are toggled back on if they were
        // hidden.
        GameMain.Instance.GameState = 0;
        if (!UIManager.Instance.isShowBuildings)
        {
            UIManager.Instance.Click_ShowHideBuildings();
        }
    }
    public void click_rotate()
    {
        Structure structure = BuildControl.Instance.CurrentSelBuild;
        if (structure != null)
        {
            // Direction flips between 0 and 1; any non-zero value becomes 0.
            if (structure.structureData.direction == 0)
            {
                structure.structureData.direction = 1;
                structure.structureData.UpdateBuildingDirection();
            }
            else
            {
                structure.structureData.direction = 0;
                structure.structureData.UpdateBuildingDirection();
            }
            // Placement validity and its hint are checked again after rotating.
            structure.CheckCanPutState();
            structure.RefreshBuildingStateHint(false);
        }

    }


    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        // Unity's overloaded bool check skips buttons that are unassigned or destroyed.
        if (btn_ok)
        {
            btn_ok.onClick.AddListener(() => click_ok());
        }
        if (btn_cancel)
        {
            btn_cancel.onClick.AddListener(() => click_cancel());
        }
        if (btn_rotate)
        {
            btn_rotate.onClick.AddListener(() => click_rotate());
        }
        if (BtnDestroy)
        {
            BtnDestroy.onClick.AddListener(() => ClickDestroyStructure());
        }
    }
    public void SetUIState(bool isShow)
    {
        // Hides the panel through alpha and raycast blocking rather than deactivating it, so the
        // GameObject stays active; this needs a CanvasGroup on the same object.
        CanvasGroup m_group = gameObject.GetComponent<CanvasGroup>();
        m_group.alpha = isShow ? 1 : 0;
        m_group.blocksRaycasts = isShow;
        m_group.interactable = isShow;
        if (isShow)
        {
            // The building buttons are shown only when the guide is not running.
            if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
            {
                UIManager.Instance.ShowBuilingBtns();
            }
        }
    }
    void OnEnable()
    {

    }
    void OnDisable()
    {
        Debug.Log("");
    }


    // Update is called once per frame
    void Update()
    {
    }
}
