// Stand-in for the engine's physics: colliders keep their shape and enabled flag, Physics.Raycast
// tests a ray against the world bounds of the enabled Box and Sphere colliders of active objects.
// Nothing is simulated: trigger, collision and controller messages come from the host (SendMessage,
// EngineHost.ControllerHit).
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        internal Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        internal Vector3 origin { get; private set; }

        internal Vector3 direction { get; private set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    /// <summary>An axis-aligned box in world space.</summary>
    public struct Bounds
    {
        internal Vector3 center;

        internal Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 extents { get; private set; }

        /// <summary>The distance along the ray to where it enters the box, or -1 if it misses or
        /// starts inside.</summary>
        internal float Enter(Ray ray)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis], min = center[axis] - extents[axis], max = center[axis] + extents[axis];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < min || o > max)
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0f ? near : -1f;
        }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The distance along the ray to this collider, or -1 if it misses.</summary>
        internal virtual float Enter(Ray ray)
        {
            return -1f;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        /// <summary>Its box turned with the object, taken as the box that holds it.</summary>
        internal override float Enter(Ray ray)
        {
            Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 a = r * new Vector3(half.x, 0f, 0f), b = r * new Vector3(0f, half.y, 0f), c = r * new Vector3(0f, 0f, half.z);
            Vector3 extents = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
            return new Bounds(transform.position, extents * 2f).Enter(ray);
        }
    }

    public partial class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Enter(Ray ray)
        {
            Vector3 scale = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 toCenter = transform.position - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float side = toCenter.sqrMagnitude - along * along;
            if (toCenter.sqrMagnitude <= r * r || along < 0f || side > r * r)
            {
                return -1f;
            }
            return along - (float)Math.Sqrt(r * r - side);
        }
    }

    public partial class MeshCollider : Collider
    {
    }

    public partial class Rigidbody : Component
    {
        public bool isKinematic;
        public bool detectCollisions = true;
    }

    /// <summary>Moves nothing by itself: the host says how it moves (EngineHost.ControllerHit).</summary>
    public partial class CharacterController : Collider
    {
        public Vector3 velocity { get; internal set; }

        public bool isGrounded { get; internal set; }
    }

    public partial class ControllerColliderHit
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled Box or Sphere collider of an active object within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in EngineHost.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Collider>())
            {
                float d = c.enabled && !c.destroyed ? c.Enter(ray) : -1f;
                if (d >= 0f && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
