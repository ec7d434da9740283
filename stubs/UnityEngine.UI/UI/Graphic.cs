// Stand-in for the Unity engine's Graphic and MaskableGraphic (UnityEngine.UI): written from the game's
// calls. Holds colour, material and raycastTarget. Nothing is drawn: the Set*Dirty methods only mark
// that the canvas would rebuild; PopulateMesh (stand-in control) builds the mesh the canvas would build,
// through the graphic's OnPopulateMesh, so the player and tests can look at it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        /// <summary>The material every UI graphic uses when none is set (shared, as the engine's is).</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                return s_DefaultUI;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                    return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>The nearest Canvas on this object or its parents.</summary>
        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }

        public virtual void SetNativeSize() { }

        /// <summary>
        /// A point in local space as the canvas draws it. The engine moves it onto the pixel grid only
        /// under a pixel-perfect canvas; the Canvas stand-in has no such setting (the engine's default,
        /// off), so the point stays as it is.
        /// </summary>
        public Vector2 PixelAdjustPoint(Vector2 point)
        {
            return point;
        }

        /// <summary>Fills vh with one quad covering the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            RectTransform rt = rectTransform;
            Rect r = rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
            UIVertex[] quad = new UIVertex[4];
            Vector3[] corners =
            {
                new Vector3(r.xMin, r.yMin, 0f), new Vector3(r.xMin, r.yMax, 0f),
                new Vector3(r.xMax, r.yMax, 0f), new Vector3(r.xMax, r.yMin, 0f)
            };
            for (int i = 0; i < 4; i++)
            {
                quad[i].position = corners[i];
                quad[i].color = color;
            }
            vh.AddUIVertexQuad(quad);
        }

        /// <summary>Stand-in control: builds into vh the mesh the canvas would build for this graphic.</summary>
        public void PopulateMesh(VertexHelper vh)
        {
            OnPopulateMesh(vh);
        }
    }

    /// <summary>A graphic a Mask or RectMask2D can clip (no clipping here: nothing is drawn).</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
