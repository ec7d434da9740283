// Stand-in for the Unity engine's GridLayoutGroup (UnityEngine.UI). Written from the game's calls: it
// holds its settings as values (the game reads cell sizes and spacing from it); children are not moved.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour
    {
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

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
    }
}
