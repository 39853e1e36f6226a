// Stand-in for the Unity engine: rigidbodies, box colliders, contacts, triggers, line casts and
// particles. Each box is taken as the world-axis box around its scaled, turned shape. A body that
// rests on a box loses sideways speed to friction, so that a walk stops when its input ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        /// <summary>
        /// Setting freezeRotation here leaves constraints unchanged, unlike Unity, whose property
        /// sets or clears the FreezeRotation constraints.
        /// </summary>
        public bool useGravity = true, freezeRotation;
        public RigidbodyConstraints constraints;

        /// <summary>An impulse changes the velocity by force / mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force / mass;
        }

        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);

        internal bool IsFrozen(int axis) => (constraints & (RigidbodyConstraints)(2 << axis)) != 0;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Bounds WorldBounds()
        {
            Bounds bounds = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -new Vector3(float.MaxValue, float.MaxValue, float.MaxValue) };
            for (int corner = 0; corner < 8; corner++) {
                Vector3 local = center + new Vector3(((corner & 1) - 0.5f) * size.x, ((corner >> 1 & 1) - 0.5f) * size.y, ((corner >> 2) - 0.5f) * size.z);
                Vector3 point = transform.TransformPoint(local);
                for (int axis = 0; axis < 3; axis++) {
                    bounds.min = Bounds.With(bounds.min, axis, Math.Min(Bounds.Get(bounds.min, axis), Bounds.Get(point, axis)));
                    bounds.max = Bounds.With(bounds.max, axis, Math.Max(Bounds.Get(bounds.max, axis), Bounds.Get(point, axis)));
                }
            }
            return bounds;
        }
    }

    public struct Bounds
    {
        internal Vector3 min, max;

        public Vector3 center => (min + max) / 2;

        internal static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        internal static Vector3 With(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }

        internal bool Contains(Vector3 point) =>
            point.x > min.x && point.x < max.x && point.y > min.y && point.y < max.y && point.z > min.z && point.z < max.z;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public const float gravity = -9.81f, friction = 0.6f;
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest enabled collider on the segment; one around its start is not hit.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Engine.FindAll<BoxCollider>().Where(c => c.enabled)) {
                Bounds bounds = box.WorldBounds();
                float enter = 0, exit = 1;
                for (int axis = 0; axis < 3 && enter <= exit; axis++) {
                    float origin = Bounds.Get(start, axis), delta = Bounds.Get(end, axis) - origin;
                    float t1 = (Bounds.Get(bounds.min, axis) - origin) / delta, t2 = (Bounds.Get(bounds.max, axis) - origin) / delta;
                    if (delta == 0) {
                        bool inside = origin >= Bounds.Get(bounds.min, axis) && origin <= Bounds.Get(bounds.max, axis);
                        t1 = inside ? 0 : 2;
                        t2 = inside ? 1 : 2;
                    }
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && !bounds.Contains(start) && enter < nearest) {
                    nearest = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider is object;
        }

        /// <summary>
        /// Moves each rigidbody by its velocity, pushes it out of solid boxes along the axis of least
        /// overlap, then sends the messages of contacts and trigger entries that began this frame.
        /// </summary>
        internal static void Step()
        {
            // Each call advances by Time.deltaTime, whereas Unity steps physics by
            // Time.fixedDeltaTime.
            float dt = Time.deltaTime;
            List<BoxCollider> boxes = Engine.FindAll<BoxCollider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, Vector3 velocity)> begun = new List<(Collider, Collider, Vector3)>();
            foreach (Rigidbody body in Engine.FindAll<Rigidbody>()) {
                if (body.useGravity) {
                    body.velocity.y += gravity * dt;
                }
                for (int axis = 0; axis < 3; axis++) {
                    body.velocity = body.IsFrozen(axis) ? Bounds.With(body.velocity, axis, 0) : body.velocity;
                }
                body.transform.position = body.transform.position + body.velocity * dt;
                Vector3 impact = body.velocity;
                bool resting = false;
                foreach (BoxCollider own in boxes.Where(c => c.gameObject == body.gameObject)) {
                    foreach (BoxCollider other in boxes.Where(c => c.gameObject != body.gameObject)) {
                        Bounds a = own.WorldBounds(), b = other.WorldBounds();
                        Vector3 overlap = new Vector3(Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x),
                            Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y), Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z));
                        (Collider, Collider) pair = own.id < other.id ? (own, other) : (other, own);
                        if (overlap.x <= 0 || overlap.y <= 0 || overlap.z <= 0 || !touching.Add(pair)) {
                            continue;
                        }
                        Rigidbody otherBody = other.GetComponent<Rigidbody>();
                        if (!contacts.Contains(pair)) {
                            begun.Add((own, other, impact - (otherBody is null ? Vector3.zero : otherBody.velocity)));
                        }
                        if (own.isTrigger || other.isTrigger) {
                            continue;
                        }
                        int least = Enumerable.Range(0, 3).Where(i => !body.IsFrozen(i)).OrderBy(i => Bounds.Get(overlap, i)).First();
                        float push = Bounds.Get(a.center, least) < Bounds.Get(b.center, least) ? -Bounds.Get(overlap, least) : Bounds.Get(overlap, least);
                        // Only this body is moved out of the overlap. The other box's object keeps
                        // its position and velocity even when it has a rigidbody, whereas Unity
                        // resolves a contact on both bodies.
                        body.transform.position = Bounds.With(body.transform.position, least, Bounds.Get(body.transform.position, least) + push);
                        body.velocity = Bounds.With(body.velocity, least, 0);
                        resting |= least == 1 && push > 0;
                    }
                }
                if (resting) {
                    Vector3 sliding = new Vector3(body.velocity.x, 0, body.velocity.z);
                    float speed = sliding.magnitude, slowed = Math.Max(0, speed + friction * gravity * dt);
                    body.velocity = body.velocity - sliding + (speed == 0 ? Vector3.zero : sliding * (slowed / speed));
                }
            }
            contacts = touching;
            // Only enter messages are sent. Unity also sends OnCollisionStay, OnCollisionExit,
            // OnTriggerStay and OnTriggerExit.
            foreach (var (own, other, velocity) in begun) {
                string message = own.isTrigger || other.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
                Engine.SendToObject(own.gameObject, message, message == "OnTriggerEnter" ? other : new Collision { collider = other, relativeVelocity = velocity });
                Engine.SendToObject(other.gameObject, message, message == "OnTriggerEnter" ? own : new Collision { collider = own, relativeVelocity = -velocity });
            }
            foreach (ParticleSystem particles in Engine.FindAll<ParticleSystem>().Where(p => p.isPlaying)) {
                Vector3 start = particles.transform.position;
                // One line cast along the forward axis stands for all particles, so at most one
                // collider is hit per frame. Unity collides each particle on its own.
                particles.lastHit = Linecast(start, start + particles.transform.rotation * Vector3.forward * particles.range, out RaycastHit hit) ? hit.collider : null;
                if (particles.lastHit is object) {
                    // The message goes only to the particle system's object, with the hit object
                    // as its argument. Unity also sends OnParticleCollision to the hit collider's
                    // object, passing the particle system's object.
                    Engine.SendToObject(particles.gameObject, "OnParticleCollision", particles.lastHit.gameObject);
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How far the particles travel along the system's forward axis.</summary>
        public float range = 5;
        public bool isPlaying { get; private set; } = true;
        internal Collider lastHit;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (lastHit is object && lastHit.gameObject == go) {
                collisionEvents.Add(new ParticleCollisionEvent { colliderComponent = lastHit });
            }
            return collisionEvents.Count;
        }
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent { get; internal set; }
    }
}
