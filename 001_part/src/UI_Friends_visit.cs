/*
 * Exit handler refreshes GameDataManager._youlun's state when it exists, then switches the map
 * back to the player's own scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Friends_visit : UIBase
{
    public const string UINAME = "UI_Friends_visit";


    public static UI_Friends_visit Instance;

    public Text txtName;
    public Button btnExit;
    // Use this for initialization
    void Start()
    {

        btnExit.onClick.AddListener(ClickExit);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void ClickExit()
    {
        GameDataManager._youlun?.RefreshShipState();
        MapBuildingManager.Instance.ShowMyScene();
    }
}
