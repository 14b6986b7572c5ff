// Stand-in for the Unity engine (not Unity's code): plain physics. Colliders report overlaps as
// trigger and collision messages each fixed step; bodies carry their settings but feel no forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool enabledValue = true;
        public bool isTrigger;

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal Vector3 WorldCenter(Vector3 center) { return transform.TransformPoint(center); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
    }

    /// <summary>Axis-aligned in world space: the box that holds the turned box.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class WheelCollider : Collider
    {
        public float suspensionDistance = 0.1f;
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get; internal set; }
    }

    internal static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        /// <summary>Enter, Stay and Exit for triggers (a body on one side), Enter for two solid
        /// colliders where one side has a moving body.</summary>
        internal static void Step()
        {
            var colliders = Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && !(c is WheelCollider)).ToArray();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            }
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                // Two solid colliders only get OnCollisionEnter here; Unity also sends
                // OnCollisionStay on each step they touch and OnCollisionExit when they part.
                if (!touching.Contains(pair)) Notify(pair, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                else if (trigger) Notify(pair, "OnTriggerStay");
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled)
                    Notify(pair, "OnTriggerExit");
            touching = now;
        }

        static void Notify((Collider a, Collider b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider self, Collider other, string message)
        {
            if (!self || !other) return;
            object argument = other;
            if (message == "OnCollisionEnter")
                argument = new Collision { collider = other, gameObject = other.attachedRigidbody != null ? other.attachedRigidbody.gameObject : other.gameObject };
            Engine.Send(self.gameObject, message, argument);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, argument);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return Vector3.Distance(sa.WorldCenter(sa.center), sb.WorldCenter(sb.center)) <= sa.radius + sb.radius;
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Bounds(ba, out var ca, out var ea);
                Bounds(bb, out var cb, out var eb);
                return Math.Abs(ca.x - cb.x) <= ea.x + eb.x && Math.Abs(ca.y - cb.y) <= ea.y + eb.y && Math.Abs(ca.z - cb.z) <= ea.z + eb.z;
            }
            var sphere = (a as SphereCollider) ?? (b as SphereCollider);
            var box = (a as BoxCollider) ?? (b as BoxCollider);
            if (sphere == null || box == null) return false;
            Bounds(box, out var c, out var e);
            Vector3 p = sphere.WorldCenter(sphere.center);
            var nearest = new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
            return Vector3.Distance(nearest, p) <= sphere.radius;
        }

        static void Bounds(BoxCollider box, out Vector3 center, out Vector3 extents)
        {
            center = box.WorldCenter(box.center);
            Quaternion r = box.transform.rotation;
            Vector3 x = r * new Vector3(box.size.x / 2, 0, 0), y = r * new Vector3(0, box.size.y / 2, 0), z = r * new Vector3(0, 0, box.size.z / 2);
            extents = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
        }
    }
}
