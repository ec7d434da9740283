// Stand-in for the Unity engine's Graphic and MaskableGraphic (UnityEngine.UI): written from the game's
// calls. Holds colour and material. Nothing is drawn: the Set*Dirty methods only mark that the canvas
// would rebuild, and no mesh is built.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;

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

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    /// <summary>A graphic a mask can clip (no clipping here: nothing is drawn).</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
