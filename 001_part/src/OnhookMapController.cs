/*
 * Scrolls a five-layer parallax background to the left without end. Start collects the layer
 * containers and reads each layer's width. InitOnhookGate then picks one random variant per layer
 * and keeps its two children as a pair of copies. While running, Update turns scrollSpeed into a
 * per-frame offset, and each move method shifts its pair by a layer-specific share of it. A copy
 * that passes its wrap point is placed one width right of its partner, so the copies leapfrog and
 * the strip never runs out.
 */
using UnityEngine;

public class OnhookMapController : MonoBehaviour
{
    /// <summary>
    /// Variant containers per layer, one child per variant, filled by InitUI.
    /// </summary>
    GameObject[] obj_Sky;
    GameObject[] obj_hill;
    GameObject[] obj_ground;
    GameObject[] obj_backZs;
    GameObject[] obj_frontZs;

    /// <summary>
    /// The two side-by-side copies of each layer's active variant; a move method skips its layer
    /// while either slot is null.
    /// </summary>
    GameObject[] sky = new GameObject[2];
    GameObject[] hill = new GameObject[2];
    GameObject[] ground = new GameObject[2];
    GameObject[] back = new GameObject[2];
    GameObject[] front = new GameObject[2];

    /// <summary>
    /// Layer widths in UI units, set in Start.
    /// </summary>
    float skyWdith;
    float hillWidth;
    float groundWidth;
    float backWidth;
    float frontWidth;

    /// <summary>
    /// Base speed; each frame's offset is scrollSpeed * deltaTime * 100 before the layer factor.
    /// </summary>
    public float scrollSpeed = 1;

    /// <summary>
    /// Stays at STATE_WAIT (0) until InitOnhookGate sets STATE_RUN, so Update moves nothing before
    /// the pairs exist.
    /// </summary>
    int state;
    const int STATE_WAIT = 0;
    const int STATE_RUN = 1;

    float speed_Sky;
    float speed_Hill;
    float speed_Ground;
    float speed_Back;
    float speed_Front;
    float offsetX;

    void Start()
    {
        // Must run first, because the width reads below index into the arrays it fills.
        InitUI();
        //设置素材的宽度
        skyWdith = obj_Sky[0].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
        hillWidth = obj_hill[0].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
        groundWidth = obj_ground[0].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
        backWidth = obj_backZs[0].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
        frontWidth = obj_frontZs[0].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;

        Debug.Log(skyWdith + "  " + hillWidth + "  " + groundWidth + "  " + backWidth + "  " + frontWidth);
        InitOnhookGate();
    }

    void InitUI()
    {
        obj_Sky = base.transform.Find("map_sky").gameObject.GetAllChildrenObj();
        obj_hill = base.transform.Find("map_hill").gameObject.GetAllChildrenObj();
        obj_ground = base.transform.Find("map_ground").gameObject.GetAllChildrenObj();
        obj_backZs = base.transform.Find("map_decorate_back").gameObject.GetAllChildrenObj();
        obj_frontZs = base.transform.Find("map_decorate_front").gameObject.GetAllChildrenObj();
    }

    public void InitOnhookGate()
    {
        // The int overload of Random.Range excludes its max, so num runs from 0 to Length-1, and
        // only that variant stays active.
        int num = UnityEngine.Random.Range(0, obj_Sky.Length);
        for (int i = 0; i < obj_Sky.Length; i++)
        {
            obj_Sky[i].SetActive(i == num);
        }
        GameObject obj = obj_Sky[num];
        sky[0] = obj.transform.GetChild(0).gameObject;
        sky[1] = obj.transform.GetChild(1).gameObject;

        num = UnityEngine.Random.Range(0, obj_hill.Length);
        for (int i = 0; i < obj_hill.Length; i++)
        {
            obj_hill[i].SetActive(num == i);
        }
         obj = obj_hill[num];
        hill[0] = obj.transform.GetChild(0).gameObject;
        hill[1] = obj.transform.GetChild(1).gameObject;

        num = UnityEngine.Random.Range(0, obj_ground.Length);
        for (int i = 0; i < obj_ground.Length; i++)
        {
            obj_ground[i].SetActive(num == i);
        }
        obj = obj_ground[num];
        ground[0] = obj.transform.GetChild(0).gameObject;
        ground[1] = obj.transform.GetChild(1).gameObject;

        num = UnityEngine.Random.Range(0, obj_backZs.Length);
        for (int i = 0; i < obj_backZs.Length; i++)
        {
            obj_backZs[i].SetActive(num == i);
        }
        obj = obj_backZs[num];
        back[0] = obj.transform.GetChild(0).gameObject;
        back[1] = obj.transform.GetChild(1).gameObject;

        num = UnityEngine.Random.Range(0, obj_frontZs.Length);
        for (int i = 0; i < obj_frontZs.Length; i++)
        {
            obj_frontZs[i].SetActive(num == i);
        }
        obj = obj_frontZs[num];
        front[0] = obj.transform.GetChild(0).gameObject;
        front[1] = obj.transform.GetChild(1).gameObject;

        state = STATE_RUN;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == STATE_RUN)
        {
            // E.g. at scrollSpeed 1 and a deltaTime of about 0.0167 (60 fps), the base offset is
            // about 1.67 units.
            offsetX = scrollSpeed * Time.deltaTime * 100;
            moveSky();
            moveHill();
            moveGround();
            moveBack();
            moveFront();
        }
    }

    void moveSky()
    {
        if (sky[0] == null || sky[1] == null)
            return;
        // Sky moves at 0.2 of the base offset and hills at 0.4, while ground, back and front use
        // 0.6.
        float tempFloat = offsetX * 0.2f;
        sky[0].transform.Translate(Vector3.left * tempFloat);
        sky[1].transform.Translate(Vector3.left * tempFloat);
        // Sky, hill and ground wrap at minus half a width; e.g. with width 1000, a copy at x -500
        // jumps to its partner's x + 1000.
        if (sky[0].transform.position.x <= -skyWdith / 2)
        {
            // The check reads x after the Translate above, so a copy may overshoot the threshold
            // by up to one frame's offset before it jumps.
            sky[0].transform.position = new Vector3(sky[1].transform.position.x + skyWdith, sky[0].transform.position.y);
        }
        if (sky[1].transform.position.x <= -skyWdith / 2)
        {
            sky[1].transform.position = new Vector3(sky[0].transform.position.x + skyWdith, sky[1].transform.position.y);
        }
    }

    void moveHill()
    {
        if (hill[0] == null || hill[1] == null)
            return;
        float tempFloat = offsetX * 0.4f;
        hill[0].transform.Translate(Vector3.left * tempFloat);
        hill[1].transform.Translate(Vector3.left * tempFloat);
        if (hill[0].transform.position.x <= -hillWidth / 2)
        {
            hill[0].transform.position = new Vector3(hill[1].transform.position.x + hillWidth, hill[0].transform.position.y );
        }
        if (hill[1].transform.position.x <= -hillWidth / 2)
        {
            hill[1].transform.position = new Vector3(hill[0].transform.position.x + hillWidth, hill[1].transform.position.y );
        }
    }

    void moveGround()
    {
        if (ground[0] == null || ground[1] == null)
            return;
        float tempFloat = offsetX * 0.6f;
        ground[0].transform.Translate(Vector3.left * tempFloat);
        ground[1].transform.Translate(Vector3.left * tempFloat);
        if (ground[0].transform.position.x <= -groundWidth/2)
        {
            ground[0].transform.position = new Vector3(ground[1].transform.position.x + groundWidth, ground[0].transform.position.y );
        }
        if (ground[1].transform.position.x <= -groundWidth/2)
        {
            ground[1].transform.position = new Vector3(ground[0].transform.position.x + groundWidth, ground[1].transform.position.y );
        }
    }

    void moveBack()
    {
        if (back[0] == null || back[1] == null)
            return;
        float tempFloat = offsetX * 0.6f;
        back[0].transform.Translate(Vector3.left * tempFloat);
        back[1].transform.Translate(Vector3.left * tempFloat);
        // Decorative layers wrap later, at minus a full width rather than half.
        if (back[0].transform.position.x <= -backWidth)
        {
            back[0].transform.position = new Vector3(back[1].transform.position.x +backWidth, back[0].transform.position.y );
        }
        if (back[1].transform.position.x <= -backWidth )
        {
            back[1].transform.position = new Vector3(back[0].transform.position.x + backWidth, back[1].transform.position.y );
        }
    }

    void moveFront()
    {
        if (front[0] == null || front[1] == null)
            return;
        float tempFloat = offsetX * 0.6f;
        front[0].transform.Translate(Vector3.left * tempFloat);
        front[1].transform.Translate(Vector3.left * tempFloat);
        if (front[0].transform.position.x <= -frontWidth)
        {
            front[0].transform.position = new Vector3(front[1].transform.position.x + frontWidth, front[0].transform.position.y );
        }
        if (front[1].transform.position.x <= -frontWidth )
        {
            front[1].transform.position = new Vector3(front[0].transform.position.x + frontWidth, front[1].transform.position.y );
        }
    }

}
