/*
 * Randomizes the fight backdrop by keeping one random child active in each of the sky, hill and
 * ground layers. Start gathers the layer children before picking, so InitOnhookGate relies on that
 * setup for any later call.
 */
using UnityEngine;

public class FightMapController : MonoBehaviour {
    GameObject[] obj_Sky;
    GameObject[] obj_hill;
    GameObject[] obj_ground;

	// Use this for initialization
	void Start () {
        InitUI();
        InitOnhookGate();
    }

    void InitUI()
    {
        obj_Sky = GameTools.GetAllChildrenObj(transform.Find("map_sky").gameObject);
        obj_hill = GameTools.GetAllChildrenObj(transform.Find("map_hill").gameObject);
        obj_ground = GameTools.GetAllChildrenObj(transform.Find("map_ground").gameObject);
    }

    public void InitOnhookGate()
    {
        // Integer Random.Range excludes its upper bound, so a is a valid index; with no children,
        // the loop does nothing.
        int a = Random.Range(0, obj_Sky.Length);
        for (int i = 0; i < obj_Sky.Length; i++)
        {
            obj_Sky[i].SetActive(i == a);
        }
        a = Random.Range(0, obj_hill.Length);
        for (int i = 0; i < obj_hill.Length; i++)
        {
            obj_hill[i].SetActive(a == i);
        }
        a = Random.Range(0, obj_ground.Length);
        for (int i = 0; i < obj_ground.Length; i++)
        {
            obj_ground[i].SetActive(a == i);
        }
    }
}
