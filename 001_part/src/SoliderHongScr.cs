using UnityEngine;

/// <summary>
/// 挂机界面里的小兵：在自己的位置和英雄前方之间来回冲锋。
/// </summary>
public class SoliderHongScr : MonoBehaviour
{
	public float speed = 200f;

	private Vector3 homePos;
	private Vector3 attackPos;
	private Vector3 target;
	private bool isRunning;

	/// <summary>
	/// attackPos is the point in front of the heroes; homePos is where the monsters stand. The
	/// soldier starts from its current position and heads for the heroes.
	/// </summary>
	public void SetSolidrHongStart(Vector3 attackPos, Vector3 homePos)
	{
		this.attackPos = attackPos;
		this.homePos = new Vector3(transform.position.x, homePos.y, transform.position.z);
		target = this.attackPos;
		isRunning = true;
	}

	void Update()
	{
		if (!isRunning)
		{
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, target) < 0.01f)
		{
			target = target == attackPos ? homePos : attackPos;
		}
	}
}
