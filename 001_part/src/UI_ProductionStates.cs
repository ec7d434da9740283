/*
 * Shows production state icons: the last entry of stateObjs marks a stop, and the others show
 * material sprites. A shared hint object stays visible while either kind is on. Each close method
 * turns off its own kind and hides the hint only when the other kind is off too.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_ProductionStates : MonoBehaviour {
    public const string UINAME = "UI_ProductionStates";

    public GameObject[] stateObjs;//生产状态显示数组，最后一项是停产状态
    public GameObject hint;   //提示


    void Start () {
        hint.SetActive(false);
    }

    void Update () {
	
	}
    public void SetStopState() {
        stateObjs[stateObjs.Length - 1].SetActive(true);
        hint.SetActive(true);
    }
    public void SetMaterailHint(Sprite[] sprites)
    {
        // Slots past the number of sprites given are turned off; if there are more sprites than
        // slots, the extra sprites are not shown.
        for (int i=0;i< stateObjs.Length - 1;i++)
        {
            stateObjs[i].SetActive(i< sprites.Length);
            if (i < sprites.Length)
            {
                stateObjs[i].GetComponent<Image>().sprite = sprites[i];
            }
        }
        hint.SetActive(true);
    }
    public void CloseMaterailsHint()
    {
        for(int i=0;i< stateObjs.Length - 1; i++)
        {
            stateObjs[i].SetActive(false);
        }
        if (!stateObjs[stateObjs.Length-1].activeSelf)
        {
            hint.SetActive(false);
        }
        
    }
    public void CloseStopHint()
    {
        stateObjs[stateObjs.Length - 1].SetActive(false);
        int amount = 0;
        // Counts the material slots still on; the hint is hidden only when none are.
        for (int i = 0; i < stateObjs.Length-1; i++)
        {
            if(stateObjs[i].activeSelf)
            {
                amount++;
            }
        }
        if (amount == 0)
        {
            hint.SetActive(false);
        }
    }
 }
