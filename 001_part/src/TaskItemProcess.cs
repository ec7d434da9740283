/*
 * Text labels, assigned in the inspector, for one task condition's id, current amount and target.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskItemProcess : MonoBehaviour {
    public Text id;
    public Text now;
    public Text target;
}
