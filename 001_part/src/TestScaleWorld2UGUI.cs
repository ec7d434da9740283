/*
 * Shrinks an Image by the screen aspect ratio once, then each frame rescales it against the main
 * camera's orthographic size, and shows that size on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestScaleWorld2UGUI : MonoBehaviour {

    private Vector2 initSize = new Vector2 (0,0);
    public Image image;
    void Start () {
        aspectRatio = (float)Screen.width / (float)Screen.height;
        Debug.Log (string.Format("Screen.width = {0}   Screen.height = {1} aspectRatio = {2}",Screen.width,Screen.height,aspectRatio));

        RectTransform rect = image.GetComponent<RectTransform>();
        // Keeps the unshrunk size, so each frame recomputes from it instead of compounding
        // changes.
        initSize = rect.sizeDelta;
        rect.sizeDelta /= aspectRatio;
        // Baseline for the zoom ratio; at a baseline of 5, zooming to 10 halves the image.
        oldsize = Camera.main.orthographicSize;
    }

    private float aspectRatio;
    private float oldsize;

    void Update()
    {
        // The image keeps the one-off shrink by aspectRatio and scales inversely with
        // orthographicSize relative to its value at Start.
        float sizeRatio = oldsize / Camera.main.orthographicSize;
        image.GetComponent<RectTransform>().sizeDelta = initSize / aspectRatio * sizeRatio;

    }

    void OnGUI()
    {
        GUILayout.Label("Ratio: " + Camera.main.orthographicSize);
    }
}
