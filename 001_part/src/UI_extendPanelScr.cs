/*
 * Keeps a screen marker over a world transform for one area extension and unlocks its button once
 * that extension is the next to open. OnInit must run first, and tracking stays off when no
 * template exists for the id. Update follows the target and hides the panel once the area is open.
 * After a delay it swaps the gray button for the normal one, which opens UI_map_extend.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class UI_extendPanelScr : MonoBehaviour
{
    public int needBuildlevel;
    public int extendId;
    public int playerCurrExtendId;

    public Transform worldPosTarget;
    private bool isUpdate = false;
    private float timeWait = 0f;
    private bool isCheck = false;

    public Vector2 targetPos;

    public GameObject normalButton;
    public GameObject grayButton;
    public Text Wenzi;

    Transform mTransform;

    void Start()
    {
        mTransform = this.transform;
        SetbuttonState(false);
        normalButton.GetComponent<Button>().onClick.AddListener(ClickButton);
    }

    public void OnInit(Transform target, int idxId)
    {
        worldPosTarget = target;
        extendId = idxId;

        playerCurrExtendId = GameMain.player.OpenAreaIndex;

        AreaExtend _area = AreaExtendTemplateManager.GetMapcopyLevelTemplate(idxId);
        if (_area != null)
        {
            needBuildlevel = _area.needCenterLevel;
            // The label shows the centre level the template requires for this extension.
            Wenzi.text = string.Format(TextConstant.townhall_extendtext, needBuildlevel);

            isUpdate = true;
        }
    }

    public void Hide()
    {
        isUpdate = false;
        this.gameObject.SetActive(false);
    }

    public void updatePos()
    {
        mTransform.position = Camera.main.WorldToScreenPoint(worldPosTarget.position);
    }

    public void ClickButton()
    {
        if (isCheck)
        {
            // Prevents opening the extension screen a second time.
            if (!UIManager.Instance.IsUIOpenByName("UI_map_extend"))
            {
                UIManager.Instance.OpenUI("UI_map_extend");
                UI_map_extend.Instance.Init();
            }
        }
    }

    void Update()
    {
        // Work runs only on even frames, so timeWait gathers only those frames' deltaTime. At a
        // steady 60 fps it passes 1 after about two real seconds. It is never reset, so
        // CheckIsShow then runs on every later checked frame.
        if (Time.frameCount % 2 != 0) return;
        if (isUpdate)
        {
            if (extendId <= GameMain.player.OpenAreaIndex)
            {
                Hide();
            }
            updatePos();

            timeWait += Time.deltaTime;
            if (timeWait > 1.0f)
            {
                CheckIsShow();
            }
        }
    }

    private void CheckIsShow()
    {
        // Only the extension right after the last opened one unlocks; for example, OpenAreaIndex 3
        // unlocks extendId 4. Once isCheck is true, nothing changes again.
        if (!isCheck && extendId == GameMain.player.OpenAreaIndex + 1)
        {
            SetbuttonState(true);
        }
    }

    private void SetbuttonState(bool state)
    {
        normalButton.SetActive(state);
        grayButton.SetActive(!state);
        isCheck = state;
    }


}
