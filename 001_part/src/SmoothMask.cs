/*
 * Drives soft-edged rectangular clipping of the UI graphics under this object through per-child
 * material parameters. On enable it collects the MaskableGraphics in its hierarchy and their
 * RectTransforms, and gives each child Image or Text a new material built from a mask shader.
 * Every Update then expresses this object's rect in each child's normalized coordinates, insets it
 * by the serialized offset and smoothing margins, and writes those rects plus screen-centered
 * corners into the child's material. The arrays must be filled by FlushChildMaterial before Update
 * runs, and graphics added later are only picked up when it runs again.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SmoothMask : UIBehaviour
{
    #region 非序列化属性
    private Transform _m_Transform;
    private Transform m_Transform
    {
        get
        {
            return _m_Transform ?? (_m_Transform = transform);
        }
    }

    private RectTransform _m_Rect;
    private RectTransform m_Rect
    {
        get
        {
            return _m_Rect ?? (_m_Rect = GetComponent<RectTransform>());
        }
    }
    #endregion

    #region 序列化属性
    [SerializeField]
    private EdgeType m_EdgeType = EdgeType.Line;
    [SerializeField]
    private Vector4 m_OffsetRect;
    [SerializeField]
    private Vector4 m_SmoothRect;

    private RectTransform[] m_ChildRectArray;
    private MaskableGraphic[] m_ChildMaskableGraphicArray;

    /// <summary>
    /// Must be assigned; its localScale.x turns rect sizes into world sizes, and only the x
    /// component is used.
    /// </summary>
    [SerializeField]
    private RectTransform m_CanvasRect;

    private CanvasScaler _m_CanvasScaler;
    private CanvasScaler m_CanvasScaler
    {
        get
        {
            return _m_CanvasScaler ?? (_m_CanvasScaler = m_CanvasRect.GetComponent<CanvasScaler>());
        }
    }

    private Shader m_ImageShader;
    private Shader m_TextShader;
    #endregion

    #region Unity回调系统
    protected override void OnEnable()
    {
        FlushChildMaterial();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    void Update()
    {
        ChildMatSmoothMaskUpdate();
    }
    #endregion
    /// <summary>
    /// Sent to the shader as a float, so Line arrives as 1.
    /// </summary>
    public enum EdgeType
    {
        Line = 1
    }

    #region ChildMaterial
    [ContextMenu("Flush Child Material Array")]
    void FlushChildMaterial()
    {
        // GetComponentsInChildren also returns this object's own graphic, hence the m_Rect checks
        // here and in Update.
        m_ChildMaskableGraphicArray = P.GetChildMaskableGraphic(m_Transform);
        m_ChildRectArray = P.GetChildRect(m_ChildMaskableGraphicArray);
        foreach (RectTransform graphicChild in m_ChildRectArray)
        {
            if (graphicChild != m_Rect)
            {
                Image image;
                MaskableGraphic graphic;
                // A graphic that is neither Image nor Text keeps its current material.
                if ((image = graphicChild.GetComponent<Image>()))
                {
                    graphic = image;
                    // Every call makes a new Material, so re-running the menu command replaces
                    // each child's material.
                    if (graphic != null) graphic.material = new Material(Shader.Find("GTA/uidev/ImageSmoothMask"));
                }
                Text text;
                if ((text = graphicChild.GetComponent<Text>()))
                {
                    graphic = text;
                    if(graphic != null) graphic.material = new Material(Shader.Find("GTA/uidev/TextSmoothMask"));
                }
            }
        }
    }

    void ChildMatSmoothMaskUpdate()
    {
        // m_ChildRectArray is built in the same order as m_ChildMaskableGraphicArray, so one index
        // addresses both.
        for (int idx = 0; idx < m_ChildMaskableGraphicArray.Length; idx++)
        {
            if (m_ChildRectArray[idx] != m_Rect)
            {
                Vector4 mask = Vector4.zero;
                // World-space edges of this mask (x top, y bottom, z left, w right), treating
                // position as the rect's center.
                mask.x = m_Rect.position.y + ((m_Rect.rect.size * m_CanvasRect.localScale.x).y / 2);
                mask.y = m_Rect.position.y - ((m_Rect.rect.size * m_CanvasRect.localScale.x).y / 2);
                mask.z = m_Rect.position.x - ((m_Rect.rect.size * m_CanvasRect.localScale.x).x / 2);
                mask.w = m_Rect.position.x + ((m_Rect.rect.size * m_CanvasRect.localScale.x).x / 2);
                Vector4 graphicChild = Vector4.zero;
                graphicChild.x = m_ChildRectArray[idx].position.y + ((m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).y / 2);
                graphicChild.y = m_ChildRectArray[idx].position.y - ((m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).y / 2);
                graphicChild.z = m_ChildRectArray[idx].position.x - ((m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).x / 2);
                graphicChild.w = m_ChildRectArray[idx].position.x + ((m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).x / 2);
                // Half the screen in canvas units; for example 1920x1080 at scale 1 gives (960,
                // 540).
                Vector2 screenSize = new Vector2(Screen.width, Screen.height) / m_CanvasRect.localScale.x / 2;
                // Child corners in canvas units, later shifted by screenSize so the screen center
                // becomes the origin.
                Vector2 leftTop = (Vector2)(m_ChildRectArray[idx].position / m_CanvasRect.localScale.x + new Vector3(m_ChildRectArray[idx].rect.size.x / (-2), m_ChildRectArray[idx].rect.size.y / 2));
                Vector2 rightBottom = (Vector2)(m_ChildRectArray[idx].position / m_CanvasRect.localScale.x + new Vector3(m_ChildRectArray[idx].rect.size.x / 2, m_ChildRectArray[idx].rect.size.y / (-2)));
                // Normalizes mask edges to the child's bottom-left and world size, so 0 to 1 spans
                // the child; mask top 300, child bottom 100 and height 400 give 0.5.
                mask.x = (mask.x - graphicChild.y) / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).y;
                mask.y = (mask.y - graphicChild.y) / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).y;
                mask.z = (mask.z - graphicChild.z) / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).x;
                mask.w = (mask.w - graphicChild.z) / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).x;
                Vector4 offsetRect = Vector4.zero;
                // Insets move every edge inward: child world height 200 and an inset of 20 lower
                // the top by 0.1.
                offsetRect.x = mask.x - (m_OffsetRect.x / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).y);
                offsetRect.y = mask.y + (m_OffsetRect.y / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).y);
                offsetRect.z = mask.z + (m_OffsetRect.z / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).x);
                offsetRect.w = mask.w - (m_OffsetRect.w / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).x);
                Vector4 smoothRect =  Vector4.zero;
                // The smoothing band starts at the offset rect and extends further inward, in the
                // same units.
                smoothRect.x = offsetRect.x - (m_SmoothRect.x / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).y);
                smoothRect.y = offsetRect.y + (m_SmoothRect.y / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).y);
                smoothRect.z = offsetRect.z + (m_SmoothRect.z / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).x);
                smoothRect.w = offsetRect.w - (m_SmoothRect.w / (m_ChildRectArray[idx].rect.size * m_CanvasRect.localScale.x).x);
                // Each child's own material receives the values, so children do not share mask
                // state.
                P.SetSmoothMask(m_ChildMaskableGraphicArray[idx].material, mask, offsetRect, smoothRect, leftTop - screenSize, rightBottom - screenSize, m_EdgeType);
            }
        }
    }
    #endregion

    #region 数据拷贝的静态函数
    private static class P
    {
        public static RectTransform[] GetChildRect(MaskableGraphic[] maskableGraphicArray)
        {
            RectTransform[] parent = new RectTransform[maskableGraphicArray.Length];
            for (int idx = 0; idx < maskableGraphicArray.Length; idx++)
            {
                parent[idx] = maskableGraphicArray[idx].rectTransform;
            }
            return parent;
        }

        public static MaskableGraphic[] GetChildMaskableGraphic(Transform parent)
        {
            return parent.GetComponentsInChildren<MaskableGraphic>();
        }

        public static void SetSmoothMask(Material target, Vector4 maskRect, Vector4 offsetRect, Vector4 smoothRect, Vector2 leftTop, Vector2 rightBottom, EdgeType type)
        {
            target.SetVector("_MaskRect", maskRect);
            target.SetVector("_OffsetRect", offsetRect);
            target.SetVector("_SmoothRect", smoothRect);
            target.SetVector("_LeftTop", leftTop);
            target.SetVector("_RightBottom", rightBottom);
            target.SetFloat("_Type", (int)type);
        }
    }
    #endregion
}
