using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the speed-up button and price text; it has no behaviour of its own.
/// </summary>
public class UI_build_speedup : MonoBehaviour {

    public Button btn_speedup;
    public Text text_pay;

    // Use this for initialization
    void Start() {


    }

    // Update is called once per frame
    void Update() {

    }
}
