// Stand-in for UnityEngine's physics components: 2D boxes (their trigger overlaps run in Engine each
// fixed step), Rigidbody2D.MovePosition moving the transform (a body's own solid box is kept out of
// other solid boxes each fixed step, see Engine), and 3D declarations.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal virtual Rect WorldBox()
        {
            var s = transform.lossyScale;
            var p = transform.position;
            return new Rect(p.x + offset.x * s.x, p.y + offset.y * s.y, 0f, 0f);
        }

        public Vector2 ClosestPoint(Vector2 position)
        {
            var r = WorldBox();
            return new Vector2(Math.Clamp(position.x, r.xMin, r.xMax), Math.Clamp(position.y, r.yMin, r.yMax));
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>Axis-aligned world box: position + offset, both scaled by the lossy scale (no rotation).</summary>
        internal override Rect WorldBox()
        {
            var s = transform.lossyScale;
            var p = transform.position;
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            return new Rect(p.x + offset.x * s.x - w / 2f, p.y + offset.y * s.y - h / 2f, w, h);
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        [NonSerialized] internal bool mStepped;
        [NonSerialized] internal Vector3 mStepPosition;

        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Vector3 ClosestPoint(Vector3 position) => transform.position;
    }

    public sealed class BoxCollider : Collider
    {
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class Rigidbody : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}
