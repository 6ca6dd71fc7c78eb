// Stand-ins for Unity's 2D physics: there is no physics world, so a ray hits nothing.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get { return null; } }
        public Transform transform { get { return null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
    }
}
