// Stand-in for the Unity engine's layout components (UnityEngine.UI): LayoutGroup,
// HorizontalOrVerticalLayoutGroup, HorizontalLayoutGroup, VerticalLayoutGroup, GridLayoutGroup,
// ContentSizeFitter, LayoutElement. Written from the game's calls: they hold their settings as values
// (the game reads cell sizes and spacing from them); children are not moved.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing = 0f;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set { m_Constraint = value; }
        }

        /// <summary>Columns or rows for a fixed constraint, at least 1.</summary>
        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = Mathf.Max(1, value); }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set { m_HorizontalFit = value; }
        }

        public FitMode verticalFit
        {
            get { return m_VerticalFit; }
            set { m_VerticalFit = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_PreferredWidth = -1f;
        [SerializeField] private float m_PreferredHeight = -1f;

        public bool ignoreLayout
        {
            get { return m_IgnoreLayout; }
            set { m_IgnoreLayout = value; }
        }

        /// <summary>-1: not set.</summary>
        public float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }

        public float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }
}
