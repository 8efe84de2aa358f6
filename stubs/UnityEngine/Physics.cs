// Stand-in for the engine's physics and cameras (UnityEngine): bodies move by their velocity with
// no gravity or friction, colliders are tested as axis-aligned boxes, cameras are pinholes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Stored only: Simulate moves positions and never turns a body, while Unity rotates a body
        /// by its angular velocity.
        /// </summary>
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float maxAngularVelocity = 7f;

        internal bool Moves => !isKinematic && gameObject.activeInHierarchy && !destroyed;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal abstract Vector3 Min { get; }
        internal abstract Vector3 Max { get; }
        internal Vector3 Center => (Min + Max) / 2f;
        internal bool Takes => enabled && gameObject.activeInHierarchy && !destroyed;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores the transform's rotation and scale in this stub; Unity rotates and
        /// scales a box collider with its transform.
        /// </summary>
        internal override Vector3 Min => transform.position + center - size / 2f;
        internal override Vector3 Max => transform.position + center + size / 2f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Min => transform.position + center - Vector3.one * radius;
        internal override Vector3 Max => transform.position + center + Vector3.one * radius;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>Moves the bodies in steps of at most 5 cm, sending trigger and collision messages after each.</summary>
        internal static void Simulate(float seconds)
        {
            Rigidbody[] bodies = Engine.components.OfType<Rigidbody>().Where(b => b.Moves).ToArray();
            float longest = bodies.Length == 0 ? 0f : bodies.Max(b => b.velocity.magnitude) * seconds;
            int steps = Math.Max(1, (int)Math.Ceiling(longest / 0.05f));
            for (int i = 0; i < steps; i++)
            {
                foreach (Rigidbody body in bodies) body.transform.position += body.velocity * (seconds / steps);
                Detect();
            }
        }

        private static bool Overlap(Collider a, Collider b, float margin)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            return aMin.x < bMax.x + margin && bMin.x < aMax.x + margin
                && aMin.y < bMax.y + margin && bMin.y < aMax.y + margin
                && aMin.z < bMax.z + margin && bMin.z < aMax.z + margin;
        }

        private static void Detect()
        {
            Collider[] colliders = Engine.components.OfType<Collider>().Where(c => c.Takes).ToArray();
            var nowTriggers = new HashSet<(Collider, Collider)>();
            var nowContacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.Takes || !b.Takes || a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if ((ra == null && rb == null) || !Overlap(a, b, 0f)) continue;
                        nowTriggers.Add((a, b));
                        if (triggers.Contains((a, b))) continue;
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else if ((ra != null && ra.Moves) || (rb != null && rb.Moves))
                    {
                        bool touching = contacts.Contains((a, b));
                        bool overlap = Overlap(a, b, 0f);
                        if (overlap || (touching && Overlap(a, b, 1e-3f))) nowContacts.Add((a, b));
                        if (!overlap) continue;
                        if (!touching) Collide(a, ra, b, rb);
                        if (ra != null && ra.Moves && (rb == null || rb.isKinematic)) PushOut(a, b);
                        else if (rb != null && rb.Moves && (ra == null || ra.isKinematic)) PushOut(b, a);
                    }
                }
            }
            // Only OnTriggerEnter and OnCollisionEnter are sent. Unity also sends the Stay and
            // Exit messages; here a pair that stops overlapping just drops out of the sets.
            triggers = nowTriggers;
            contacts = nowContacts;
        }

        /// <summary>Both sides hear of the contact; a moving body gives a still one its speed along the line between their centres.</summary>
        private static void Collide(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
        {
            Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
            a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, relativeVelocity = vb - va });
            b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, relativeVelocity = va - vb });
            if (ra == null || rb == null || !ra.Moves || !rb.Moves) return;
            // Unity resolves contacts by mass and bounciness. Here the moving body keeps its
            // velocity, and only a still body changes its velocity: it gets the mover's speed,
            // aimed level from the mover's centre to its own.
            if (vb.sqrMagnitude < 1e-6f && va.sqrMagnitude > 1e-6f) Hand(a, va, b, rb);
            else if (va.sqrMagnitude < 1e-6f && vb.sqrMagnitude > 1e-6f) Hand(b, vb, a, ra);
        }

        private static void Hand(Collider mover, Vector3 speed, Collider still, Rigidbody body)
        {
            Vector3 line = still.Center - mover.Center;
            line.y = 0f;
            body.velocity = line.normalized * speed.magnitude;
        }

        /// <summary>Moves the body out of the other collider along the axis that needs the least.</summary>
        private static void PushOut(Collider body, Collider other)
        {
            Vector3 min = body.Min, max = body.Max, oMin = other.Min, oMax = other.Max;
            float[] down = { max.x - oMin.x, max.y - oMin.y, max.z - oMin.z };
            float[] up = { oMax.x - min.x, oMax.y - min.y, oMax.z - min.z };
            int axis = 0;
            float best = float.MaxValue, move = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (down[i] < best) { best = down[i]; axis = i; move = -down[i]; }
                if (up[i] < best) { best = up[i]; axis = i; move = up[i]; }
            }
            Vector3 shift = Vector3.zero;
            if (axis == 0) shift.x = move; else if (axis == 1) shift.y = move; else shift.z = move;
            body.transform.position += shift;
        }

        /// <summary>The nearest solid collider on the ray, passing over triggers and layer 2 (Ignore Raycast).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (Collider c in Engine.components.OfType<Collider>())
            {
                // Triggers are always skipped in this stub; with Unity's default settings a
                // raycast can hit triggers.
                if (!c.Takes || c.isTrigger || c.gameObject.layer == 2) continue;
                if (Enter(ray, c.Min, c.Max, out float distance) && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            // A ray that starts inside a box hits it at distance 0 here; Unity's raycast does not
            // detect a collider that contains the ray's origin.
            return near <= far;
        }
    }

    /// <summary>A pinhole camera with a 60 degree vertical view over the screen.</summary>
    public class Camera : Behaviour
    {
        public int cullingMask = -1;

        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.tag == "MainCamera");

        private static float Focal => Screen.height / 2f / (float)Math.Tan(30.0 * Math.PI / 180.0);

        /// <summary>Screen pixels from the bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x * Focal / local.z, Screen.height / 2f + local.y * Focal / local.z, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x - Screen.width / 2f) * position.z / Focal, (position.y - Screen.height / 2f) * position.z / Focal, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, transform.rotation * new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1f));
    }
}
