// Stand-in for Unity's physics (Rigidbody, colliders, Physics.Raycast/OverlapSphere, collision and trigger
// messages): plain axis-aligned boxes and straight integration, enough for the scripts' own logic to run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        internal Vector3 force, torque;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * f, mode); }
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { if (isKinematic) return; if (mode == ForceMode.Force || mode == ForceMode.Acceleration) torque += t / (mode == ForceMode.Force ? mass : 1f); else angularVelocity += t / (mode == ForceMode.Impulse ? mass : 1f); }
        public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * t, mode); }
        // Torque turns a body as a solid box of its colliders' size would turn (1 where it has none).
        float Inertia()
        {
            float sum = 0f;
            foreach (Collider c in GetComponentsInChildren<Collider>()) { Vector3 s = c.bounds.size; sum = Mathf.Max(sum, (s.x * s.x + s.y * s.y + s.z * s.z) / 12f); }
            return Mathf.Max(1f, sum);
        }
        bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }

        internal void Integrate(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            velocity += force * dt;
            velocity *= 1f / (1f + drag * dt);
            angularVelocity += torque * dt / Inertia();
            angularVelocity *= 1f / (1f + angularDrag * dt);
            force = torque = Vector3.zero;
            if (Frozen(RigidbodyConstraints.FreezePositionX)) velocity.x = 0;
            if (Frozen(RigidbodyConstraints.FreezePositionY)) velocity.y = 0;
            if (Frozen(RigidbodyConstraints.FreezePositionZ)) velocity.z = 0;
            if (Frozen(RigidbodyConstraints.FreezeRotationX)) angularVelocity.x = 0;
            if (Frozen(RigidbodyConstraints.FreezeRotationY)) angularVelocity.y = 0;
            if (Frozen(RigidbodyConstraints.FreezeRotationZ)) angularVelocity.z = 0;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 1e-12f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity.normalized) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 Size { get { return Vector3.one; } }
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, Size);
                // The box is not widened for rotation, unlike Unity, where bounds is the world
                // axis-aligned box that encloses the rotated collider.
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.IsAsset; } }
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 Size { get { return size; } } }
    public class SphereCollider : Collider { public float radius = 0.5f; internal override Vector3 Size { get { return Vector3.one * radius * 2f; } } }
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; internal override Vector3 Size { get { return new Vector3(radius * 2f, height, radius * 2f); } } }
    /// <summary>
    /// A mesh collider takes the base one-unit size here whatever its mesh, unlike Unity, which
    /// uses the mesh's shape.
    /// </summary>
    public class MeshCollider : Collider { public bool convex; }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
        public bool Intersects(Bounds o) { return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public ContactPoint GetContact(int index) { return contacts[index]; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), triggering = new HashSet<(Collider, Collider)>();
        internal static void Reset() { touching.Clear(); triggering.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }

        static Collider[] Colliders() { return World.objects.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToArray(); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                // Each collider is hit as its axis-aligned bounds box, so spheres and capsules are
                // struck at box corners, unlike Unity, which tests the real shape.
                if (b.Contains(origin) || !Slab(origin, d, b, out float t, out Vector3 n) || t > maxDistance || found && t >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                found = true;
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity) { return Raycast(origin, direction, out RaycastHit _, maxDistance); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance); }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tNear, out Vector3 normal)
        {
            tNear = float.NegativeInfinity; float tFar = float.PositiveInfinity; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < b.min[i] || o[i] > b.max[i]) return false; continue; }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                Vector3 n = Vector3.zero; n[i] = -Mathf.Sign(d[i]);
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tNear) { tNear = t1; normal = n; }
                tFar = Mathf.Min(tFar, t2);
                if (tNear > tFar || tFar < 0) return false;
            }
            return tNear >= 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // The sphere is tested against bounds boxes too, not against the colliders' real
            // shapes as in Unity.
            return Colliders().Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return (p - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in World.objects.SelectMany(g => g.components).OfType<Rigidbody>().ToArray())
                if (!rb.destroyed && !rb.isKinematic && rb.gameObject.activeInHierarchy && !rb.gameObject.IsAsset) rb.Integrate(dt);
            AI.NavMeshAgent.StepAll(dt);
            Collider[] all = Colliders();
            HashSet<(Collider, Collider)> nowTouching = new HashSet<(Collider, Collider)>(), nowTriggering = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rbB = b.attachedRigidbody;
                    if (ra == null && rbB == null || ra != null && ra == rbB || !a.Live || !b.Live) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (!ba.Intersects(bb)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        nowTriggering.Add((a, b));
                        string m = triggering.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        Send(a, m, b); Send(b, m, a);
                        continue;
                    }
                    bool dynA = ra != null && !ra.isKinematic, dynB = rbB != null && !rbB.isKinematic;
                    if (!dynA && !dynB) continue;
                    nowTouching.Add((a, b));
                    Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rbB != null ? rbB.velocity : Vector3.zero;
                    Vector3 point = Vector3.Scale(Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max), Vector3.one * 0.5f);
                    // Only one body is moved out, the first one when it is dynamic, with no bounce
                    // or friction. Unity's solver can correct both dynamic bodies and applies
                    // bounce and friction.
                    if (dynA) PushOut(ra, ba, bb); else PushOut(rbB, bb, ba);
                    // A contact that goes on sends nothing more, and the end of a contact sends
                    // nothing. Unity sends OnCollisionStay and OnCollisionExit for these.
                    if (touching.Contains((a, b))) continue;
                    // The single contact sits at the centre of the overlap box and its normal
                    // stays zero. Unity gives contact points on the surfaces, with normals.
                    Send(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, thisCollider = a, otherCollider = b } } });
                    Send(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point, thisCollider = b, otherCollider = a } } });
                }
            foreach ((Collider a, Collider b) in triggering.Where(p => !nowTriggering.Contains(p)).ToArray())
            {
                if (!a.destroyed && !b.destroyed) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
            }
            touching = nowTouching; triggering = nowTriggering;
        }

        // Moves a dynamic body out of a solid box along the shallowest axis and stops it on that axis.
        static void PushOut(Rigidbody rb, Bounds mine, Bounds other)
        {
            int axis = 0; float best = float.MaxValue, sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float up = other.max[i] - mine.min[i], down = mine.max[i] - other.min[i];
                if (up < best) { best = up; axis = i; sign = 1; }
                if (down < best) { best = down; axis = i; sign = -1; }
            }
            Vector3 shift = Vector3.zero; shift[axis] = best * sign;
            rb.transform.position += shift;
            Vector3 v = rb.velocity;
            if (v[axis] * sign < 0) { v[axis] = 0; rb.velocity = v; }
        }

        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed || to.gameObject.destroyed) return;
            List<GameObject> targets = new List<GameObject> { to.gameObject };
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
            Messages.Send(targets, message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
