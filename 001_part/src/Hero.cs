/*
 * Scene object for a hero. It holds the hero's HeroData, its DragonBones model and the
 * path-finding fields read by the movement code, plus a hint object above its head.
 * SetHeroNeedHouseTip acts only when the requested state changes, and builds the hint on its first
 * show.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;


public class Hero : MonoBehaviour
{
	public HeroData data;
	public float moveSpeed = 1f;
	private bool needHouseTip = false;
	private GameObject HouseTipObj;

	public UnityArmatureComponent model;

	//目标位置的地图坐标
	public Vector3Int targetMapPos;
	//去目的地的寻路结果
	public List<GridNode> nodeList;
	//已经计算的路径
	public List<RoadNode> roadList;
	//是否需要重新计算路线
	public bool newPath;
	public int direction;


	// Use this for initialization
	void Start () {
		
	}

	public void SetHeroNeedHouseTip(bool isShow)
	{
		if (needHouseTip!= isShow)
		{
			needHouseTip = isShow;
			if (isShow)
			{
				if (HouseTipObj == null)
				{
					CreateTip();
				}
				HouseTipObj.SetActive(true);
			}
			else
			{
				if (HouseTipObj != null)
				{
					HouseTipObj.SetActive(false);
				}
			}
		}
	}

	private void CreateTip()
	{
		HouseTipObj = new GameObject("houseTip");
		HouseTipObj.transform.parent = this.transform;
		// The hint sits 1.5 units above the hero at three times scale.
		HouseTipObj.transform.localPosition = new Vector3(0f, 1.5f, 0f);
		HouseTipObj.transform.localScale = new Vector3(3, 3, 3);

		GameObject pre = ResourcesManager.LoadCharactre("act_hero_hint");
		GameObject tip = Instantiate(pre, HouseTipObj.transform);
		tip.transform.localPosition = Vector3.zero;
	}

	private void OnDestroy()
	{
		// The model is destroyed along with the hero, so model must be assigned by then.
		Destroy(this.model.gameObject);
	}
}
