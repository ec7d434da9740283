/*
 * Shows one of several state objects over a production building; at start it hides by moving off
 * screen rather than deactivating, while Hide and Show toggle the object itself.
 */
using UnityEngine;

public class Build_productionStates : MonoBehaviour 
{

    public const string RESNAME = "build_productionStates";
    public GameObject[] stateObjs;

    public void ShowStopState()
    {
        for (int i = 0; i < stateObjs.Length; i++)
        {
            if (i == 0)
            {
                stateObjs[i].SetActive(true);
            }
            else {
                stateObjs[i].SetActive(false);
            }
        }
        SpriteRenderer sr0 = stateObjs[0].transform.GetChild(0).GetComponent<SpriteRenderer>();
        if (sr0 != null)
        {
            sr0.sprite =  ResourcesManager.LoadIconSprite("ui_stop_icon");
        }
    }

    public void SetMaterailHint(Sprite[] sprites)
    {
        int len = sprites.Length;
        for (int i = 0; i < stateObjs.Length; i++)
        {
            // The sprite count picks which state object shows: two sprites show stateObjs[1],
            // whose children get sprites[0] and sprites[1] in order. The array needs at least one
            // sprite and one per child of the chosen object.
            if (i == len -1)
            {
                stateObjs[i].SetActive(true);
            }
            else
            {
                stateObjs[i].SetActive(false);
            }
        }
        for (int i = 0; i < stateObjs[len-1].transform.childCount; i++)
        {
            SpriteRenderer sr = stateObjs[len - 1].transform.GetChild(i).GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                sr.sprite = sprites[i];
            }
        }
    }


    void Awake()
    {
        Close();
    }

    public void Close()
    {
        transform.position = new Vector3(-999, -999, 0);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

  

}
