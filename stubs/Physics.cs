// Plain stand-in for the Unity engine's physics, navigation and camera rays. Not a physics engine:
// every collider is an axis-aligned box around its object, bodies only move by their velocity, and
// a navigation agent drives straight to its destination over the ground plane.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or a parent, else null.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }

        internal abstract Vector3 HalfSize { get; }

        internal (Vector3 min, Vector3 max) Bounds()
        {
            var s = transform.lossyScale;
            var half = Vector3.Scale(HalfSize, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            var c = transform.position;
            return (c - half, c + half);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize => new Vector3(radius, radius, radius);
    }

    public class Rigidbody : Component
    {
        internal Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;

        /// <summary>An impulse changes the velocity by force / mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;

        /// <summary>Pushes away from the center, less with distance, not at all beyond the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            float distance = Vector3.Distance(transform.position, explosionPosition);
            if (distance > explosionRadius) return;
            var direction = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(direction * explosionForce * (1 - distance / explosionRadius), mode);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly Dictionary<(int, int), (Collider a, Collider b)> contacts = new Dictionary<(int, int), (Collider, Collider)>();

        static List<Collider> Colliders() => Engine.Live().SelectMany(g => g.components.OfType<Collider>()).ToList();

        /// <summary>The nearest hit; a collider that holds the ray's origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // No layer mask is applied, so objects on Unity's Ignore Raycast layer are hit here
            // too.
            var hits = RaycastAll(ray.origin, ray.direction, maxDistance);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Every hit along the ray, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders())
                if (Enter(origin, d, c.Bounds(), out float t) && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, point = origin + d * t, distance = t });
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Enter(Vector3 o, Vector3 d, (Vector3 min, Vector3 max) box, out float entry)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            entry = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < box.min[i] || o[i] > box.max[i]) return false;
                    continue;
                }
                float t1 = (box.min[i] - o[i]) / d[i], t2 = (box.max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            entry = near;
            return near > 0 && near <= far;
        }

        /// <summary>Every collider that the sphere touches.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c =>
            {
                var (min, max) = c.Bounds();
                return Vector3.Distance(position, Vector3.Max(min, Vector3.Min(max, position))) <= radius;
            }).ToArray();

        /// <summary>Agents and bodies move, then trigger and collision messages go to both sides of each pair.</summary>
        internal static void Step(float dt)
        {
            foreach (var go in Engine.Live())
            {
                if (go.GetComponent<NavMeshAgent>() is NavMeshAgent agent && agent.enabled) agent.Move(dt);
                if (go.GetComponent<Rigidbody>() is Rigidbody body)
                {
                    if (body.useGravity) body.velocity += gravity * dt;
                    go.transform.position += body.velocity * dt;
                }
            }

            var colliders = Colliders();
            var bounds = colliders.Select(c => c.Bounds()).ToArray();
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(bounds[i], bounds[j])) continue;
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A trigger pair passes even when neither side has a Rigidbody, so two static
                    // triggers message each other here. Unity sends trigger messages only when at
                    // least one side has a body.
                    if (bodyA != null && bodyA == bodyB || !trigger && bodyA == null && bodyB == null) continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now[key] = (a, b);
                    bool touching = contacts.ContainsKey(key);
                    if (trigger)
                    {
                        string message = touching ? "OnTriggerStay" : "OnTriggerEnter";
                        Notify(a, message, b);
                        Notify(b, message, a);
                    }
                    else if (!touching)
                    {
                        // Solid pairs get only OnCollisionEnter here. Unity also sends
                        // OnCollisionStay and OnCollisionExit, and here bodies are not pushed
                        // apart or stopped on contact.
                        Notify(a, "OnCollisionEnter", new Collision(b));
                        Notify(b, "OnCollisionEnter", new Collision(a));
                    }
                }
            foreach (var pair in contacts)
            {
                var (a, b) = pair.Value;
                if (now.ContainsKey(pair.Key) || !(a.isTrigger || b.isTrigger)) continue;
                if (!a || !b || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Notify(a, "OnTriggerExit", b);
                Notify(b, "OnTriggerExit", a);
            }
            contacts.Clear();
            foreach (var pair in now) contacts[pair.Key] = pair.Value;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;

        static void Notify(Collider self, string message, object other)
        {
            if (!self) return;
            Engine.Send(self.gameObject, message, true, other, false);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, true, other, false);
        }
    }

    /// <summary>Drives its object straight to the destination, over the ground plane, at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3? destination;

        /// <summary>
        /// True until the first SetDestination and false right after it. Unity's pathPending is
        /// false when no path was asked for and true while one is being computed.
        /// </summary>
        public bool pathPending => destination == null;

        public float remainingDistance => destination is Vector3 d ? Flat(d - transform.position).magnitude : float.PositiveInfinity;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        internal void Move(float dt)
        {
            if (!(destination is Vector3 d)) return;
            var way = Flat(d - transform.position);
            float left = way.magnitude;
            if (left <= stoppingDistance || left < 1e-5f) return;
            transform.position += way / left * Math.Min(speed * dt, left);
        }
    }

    /// <summary>A pinhole camera looking along its forward over a fixed screen.</summary>
    public class Camera : Behaviour
    {
        const float width = 1280, height = 720, fieldOfView = 60;

        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Focal => height / 2 / (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(width / 2 + p.x / p.z * Focal, height / 2 + p.y / p.z * Focal, p.z);
        }

        /// <summary>
        /// The ray starts at the camera's own position here. Unity starts it on the camera's near
        /// clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, transform.rotation * new Vector3((position.x - width / 2) / Focal, (position.y - height / 2) / Focal, 1));
    }
}
