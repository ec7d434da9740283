/*
 * Floating hint over a chosen building showing what it adds: water, steam or soldiers in one slot
 * and prosperity in the other. ShowInfo fills both slots from the building template, places the
 * hint at the given world point, and starts a five-second Close coroutine; Update then keeps the
 * hint over the building while curStructure is set. Visibility goes through the CanvasGroup's
 * alpha and input flags, so the object stays active and Update and coroutines keep running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_build_ViewInformation : MonoBehaviour {

    public static UI_build_ViewInformation Instance;

    public GameObject item0;
    public GameObject item1;
    public CanvasGroup canvasGroup;
    public Transform hint;
    public Sprite[] sprites;
    Structure curStructure;
    /// <summary>
    /// 当前显示的是否是这个建筑
    /// </summary>
    /// <param name="_structure"></param>
    /// <returns></returns>
    public bool IsCurrentStructure(Structure _structure)
    {
        // Buildings are matched by their data's instanceId, not by object reference.
        if (curStructure == null)
            return false;
        else if(curStructure.structureData.instanceId == _structure.structureData.instanceId)
        {
            return true;
        }
        return false;
    }
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void Start () {
        Hide();

    }

    void Update () {
        if(curStructure != null)
        {
            // Runs every frame so the hint follows the building as the camera moves.
            Vector2 pos = Camera.main.WorldToScreenPoint(curStructure.transform.position);
            hint.position = pos;
        }
    }
    private void OnDisable()
    {
        // Disabling the object leaves it hidden with no current building.
        CloseUI();
    }
    private void OnEnable()
    {
    }

    public void ShowInfo(Structure structure,Vector3 pos)
    {
        // Stopping by name ends a Close started by an earlier ShowInfo, so each new building gets
        // a fresh five seconds.
        StopCoroutine("Close");
        curStructure = structure;
        BuildingTemplate bt = structure.structureData.GetBuildingTemplate();
        Hide();
        int water = bt.addWater;
        int steam = bt.addSteam;
        int prosperity = bt.addProsperity;
        int soldier = bt.addSoldier;
        // item1 shows one value only, with water first, then steam, then soldiers; a building
        // adding water 2 and steam 3 shows just water +2.
        item1.SetActive(water > 0 || steam > 0 || soldier>0);
        if (water > 0)
            SetItemInfo(item1, TextConstant.townhall_infotypelabels[1], sprites[0], water);
        else if (steam > 0)
            SetItemInfo(item1, TextConstant.townhall_infotypelabels[2], sprites[1],steam);
        else if (soldier > 0)
            SetItemInfo(item1, TextConstant.buildinglist_fightsoldiercount, sprites[3], soldier);
        item0.SetActive(prosperity > 0);
        if (prosperity > 0)
            SetItemInfo(item0, TextConstant.townhall_infotypelabels[0], sprites[2], prosperity);
        // If the building adds none of the four, the hint stays hidden and no timer starts, but
        // curStructure stays set, so Update keeps moving the hidden hint.
        if (water > 0 || steam > 0 || prosperity > 0 || soldier > 0)
        {
            Vector2 curPos = Camera.main.WorldToScreenPoint(pos);
            hint.position = curPos;
            Show();
            StartCoroutine("Close");
        }
    }

    public void CloseUI()
    {
        StopCoroutine("Close");
        curStructure = null;
        Hide();
    }

    /// <summary>
    /// After five seconds the hint hides and curStructure is cleared, which stops Update from
    /// moving it.
    /// </summary>
    IEnumerator Close()
    {
        yield return new WaitForSeconds(5);
        curStructure = null;
        Hide();
    }

    /// <summary>
    /// Child 0 takes the value with a "+" prefix, child 1 the icon, child 2 the label.
    /// </summary>
    void SetItemInfo(GameObject item,string structureName,Sprite icon,int value)
    {
        item.transform.GetChild(2).GetComponent<Text>().text = structureName;
        item.transform.GetChild(0).GetComponent<Text>().text ="+"+value;
        item.transform.GetChild(1).GetComponent<Image>().sprite = icon;
    }

    /// <summary>
    /// A null canvasGroup turns Hide and Show into no-ops.
    /// </summary>
    void Hide()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
    }
    void Show()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
    }
}
