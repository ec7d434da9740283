/*
 * Shows the name of a skill just used in battle, in one of two independent tip boxes: one for the
 * player's side and one for the enemy's. Each box has its own hide coroutine, so a tip on one side
 * never cuts short the other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 推图战斗界面上的技能名提示：我方在左，敌方在右，显示一会儿后隐藏。
/// </summary>
public class UI_tuitu_SkillTipScr : MonoBehaviour
{
	public static UI_tuitu_SkillTipScr Instance;

	public GameObject selfTip;
	public Text txtSelfSkill;
	public GameObject enemyTip;
	public Text txtEnemySkill;
	public float showTime = 1.5f;

	private Coroutine selfHide;
	private Coroutine enemyHide;

	void Awake()
	{
		Instance = this;
		selfTip.SetActive(false);
		enemyTip.SetActive(false);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void SetSkillTipShow(string skillName, bool isEnemy)
	{
		// A new tip on the same side restarts its timer.
		if (isEnemy)
		{
			txtEnemySkill.text = skillName;
			enemyTip.SetActive(true);
			if (enemyHide != null)
			{
				StopCoroutine(enemyHide);
			}
			enemyHide = StartCoroutine(HideTip(enemyTip));
		}
		else
		{
			txtSelfSkill.text = skillName;
			selfTip.SetActive(true);
			if (selfHide != null)
			{
				StopCoroutine(selfHide);
			}
			selfHide = StartCoroutine(HideTip(selfTip));
		}
	}

	IEnumerator HideTip(GameObject tip)
	{
		// showTime is read when the wait starts, so changing it affects only later tips.
		yield return new WaitForSeconds(showTime);
		tip.SetActive(false);
	}
}
