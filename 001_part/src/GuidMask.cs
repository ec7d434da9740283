/*
 * Dims the screen with a mask material and cuts a hole over a target button so only that button
 * shows, then places a hint label under the hole. Each Click reads the world corners of btn1 on
 * the first call and of btn2 after that, turns them into screen coordinates and passes them to
 * SetRect, which updates the hole, the hit rectangle and the label. If the mouse was released
 * inside that rectangle, the click is forwarded to btn1 as a submit event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 通用引导蒙层脚本
/// 测试用，区域裁剪
/// </summary>
public class GuidMask : MonoBehaviour
{
    public Image maskImg;
    private Material mMaterial = null;
    public Button btn1;
    public Button btn2;
    private bool bOnce = true;
    private bool bForwarding = false;   // 正在转发点击，防止重入

    private Vector4 clipRect = new Vector4();     // 裁剪范围
    public Canvas mCanvas;        // 画布；用来计算点击是否在裁剪范围内

    
    public RectTransform mLable;            // 提示的label
	void Start ()
    {
        // This works on a copy, so the shader values set in SetRect don't change the shared
        // material asset.
        mMaterial = new Material(maskImg.material);
        maskImg.material = mMaterial;
        btn1.onClick.AddListener(Click);
        btn2.onClick.AddListener(Click);
    }
    
    public void Click()
    {

        Vector3[] corners = new Vector3[4];
        if (bOnce)
        {
            btn1.GetComponent<RectTransform>().GetWorldCorners(corners);
            bOnce = false;
        }
        else
        {
            btn2.GetComponent<RectTransform>().GetWorldCorners(corners);
        }

        Camera eventCamera = null;
        // An overlay canvas needs a null camera for the screen conversion.
        if (mCanvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            eventCamera = mCanvas.worldCamera;
        }
        // corners[0] is bottom-left and corners[2] is top-right, so SetRect receives min x, min y,
        // max x, max y.
        Vector2 left_bottom = RectTransformUtility.WorldToScreenPoint(eventCamera, corners[0]);
        Vector2 right_top = RectTransformUtility.WorldToScreenPoint(eventCamera, corners[2]);


        // 不同屏幕分辨率情况下会有点小偏差，
        // 计算按钮屏幕坐标（四个顶点坐标），根据按钮世界坐标自动设置裁剪范围
        SetRect(left_bottom.x, left_bottom.y, right_top.x, right_top.y);

        if (Input.GetMouseButtonUp(0) && !bForwarding)
        {
            Vector2 clickPoint = Input.mousePosition;
            if (clickPoint.x >= clipRect.x && clickPoint.y >= clipRect.y && clickPoint.x <= clipRect.z && clickPoint.y <= clipRect.w)
            {
                // 在点击范围内
                bForwarding = true;
                try
                {
                    // A submit on btn1 fires its onClick, which calls Click again; bForwarding
                    // stops that nested call from forwarding once more.
                    ExecuteEvents.Execute(btn1.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.submitHandler);
                }
                finally
                {
                    bForwarding = false;
                }
            }
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// 设置屏幕点击区域坐标 和 Lable位置
    /// </summary>
    public void SetRect(float lef, float top, float right, float bottom)
    {
        // Values are stored in the order received, and the hit test in Click treats x,y as the
        // minimum corner and z,w as the maximum.
        clipRect = new Vector4(lef, top, right, bottom);
        mMaterial.SetVector("_MaskCull", new Vector4(lef, top, right, bottom));
        mMaterial.SetFloat("_bNeedSet", 1);

        RectTransform canvasRectTransform = transform as RectTransform;
        Vector2 lablePos = new Vector2(lef + (right - lef) / 2, top);
        Vector2 canvasPos;

        Camera eventCamera = null;
        if (mCanvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            eventCamera = mCanvas.worldCamera;
        }
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, lablePos, eventCamera, out canvasPos);
        // lablePos sits at the rectangle's horizontal middle, at the y passed as top; half the
        // label height is taken off so the label hangs below that edge.
        canvasPos.y -= (mLable.rect.height / 2);
        mLable.anchoredPosition = canvasPos;
        mLable.gameObject.SetActive(true);
    }
}
