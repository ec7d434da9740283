/*
 * Text labels, assigned in the inspector, for one reward's item id and amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskItemReward : MonoBehaviour {
    public Text id;
    public Text amount;
}
