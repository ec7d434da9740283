// Stand-in for the Unity engine's Collider2D, BoxCollider2D, Rigidbody2D and RigidbodyType2D
// (UnityEngine): written from the game's calls. They hold their settings; nothing is simulated.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public bool useFullKinematicContacts;
    }
}
