// Stand-in for the engine's physics: colliders (sphere, box, capsule, mesh as a unit box scaled by
// its transform, wheel), rigidbodies integrated each fixed step (pushed by ConstantForce), contacts
// that push dynamic bodies out and send the trigger and collision messages, and the queries Raycast,
// RaycastAll and OverlapSphere. Simple geometry, no friction model beyond the wheels' grip.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class PhysicMaterial : Object { }

    public struct JointLimits { public float min, max; }

    public class HingeJoint : Component { }

    /// <summary>Pushes its object's Rigidbody every physics step: force along the world axes,
    /// relativeForce along the object's own.</summary>
    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 relativeForce;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>
        /// Velocity changes at once in this stub. Unity applies an added force in the next physics
        /// step, so velocity read straight after the call does not yet include it there.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        /// <summary>
        /// Torque goes through Change, which divides it by mass. Unity divides torque by the body's
        /// inertia tensor, so bodies of the same mass but different shapes spin at different rates
        /// there and at the same rate here.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(rotation * torque, mode);

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            if (isKinematic) return Vector3.zero;
            float m = mass > 0 ? mass : 1;
            switch (mode)
            {
                case ForceMode.Force: return v / m * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                case ForceMode.Impulse: return v / m;
                default: return v;
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Math.Max(0, 1 - drag * dt);
            angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
            if (freezeRotation) angularVelocity = Vector3.zero;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    /// <summary>World-space shape: a segment with a radius (sphere, capsule) or an oriented box.</summary>
    internal struct Shape
    {
        public bool box;
        public Vector3 a, b; public float r;            // segment and radius
        public Vector3 c, ax, ay, az, h;                // box centre, axes, half extents
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Shape WorldShape() => default;
        internal static Shape Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale;
            Quaternion q = t.rotation;
            return new Shape
            {
                box = true, c = t.TransformPoint(center), ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward,
                h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f
            };
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 p = transform.TransformPoint(center);
            return new Shape { a = p, b = p, r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Shape WorldShape() => Box(transform, center, size);
    }

    public class MeshCollider : Collider
    {
        internal override Shape WorldShape() => Box(transform, Vector3.zero, Vector3.one);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;
        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float along = Math.Abs(s[direction]);
            float r = radius * Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
            float half = Math.Max(0, height * along * 0.5f - r);
            Vector3 c = transform.TransformPoint(center), d = transform.rotation * axis;
            return new Shape { a = c - d * half, b = c + d * half, r = r };
        }
    }

    public struct WheelHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
    }

    /// <summary>A wheel: a ray down of radius plus suspension length finds the ground; the
    /// suspension holds the body at the spring's rest (half the travel); motor torque pushes its
    /// body along the wheel's forward, brake torque slows it, and rpm follows the body's speed.</summary>
    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float rpm { get; private set; }
        bool grounded;
        WheelHit lastHit;

        public bool GetGroundHit(out WheelHit hit) { hit = lastHit; return grounded; }

        internal void Simulate(float dt, List<Collider> colliders)
        {
            Rigidbody body = attachedRigidbody;
            Vector3 up = body != null ? body.transform.up : transform.up;
            grounded = Physics.CastIgnoring(transform.position, -up, radius + suspensionDistance, body, out RaycastHit hit, colliders);
            lastHit = new WheelHit { point = hit.point, normal = hit.normal, collider = hit.collider };
            if (body == null) { rpm = 0; return; }
            Vector3 forward = Quaternion.AngleAxis(steerAngle, up) * body.transform.forward;
            float speed = Vector3.Dot(body.velocity, forward);
            if (grounded && !body.isKinematic)
            {
                float vUp = Vector3.Dot(body.velocity, up);
                if (vUp < 0) body.velocity -= up * vUp;
                float rest = radius + suspensionDistance * 0.5f;
                if (hit.distance < rest) body.transform.position += up * (rest - hit.distance);
                float m = body.mass > 0 ? body.mass : 1;
                body.velocity += forward * (motorTorque / radius / m * dt);
                float brake = brakeTorque / radius / m * dt;
                speed = Vector3.Dot(body.velocity, forward);
                body.velocity -= forward * (Math.Abs(speed) <= brake ? speed : Math.Sign(speed) * brake);
                Vector3 side = Vector3.Cross(up, forward).normalized;
                body.velocity -= side * Vector3.Dot(body.velocity, side) * Math.Min(1, 10 * dt);
                speed = Vector3.Dot(body.velocity, forward);
            }
            rpm = speed / (2 * Mathf.PI * radius) * 60;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        static IEnumerable<Collider> Colliders(bool wheels = false) =>
            EngineHost.ActiveComponents().OfType<Collider>().Where(c => c.enabled && (wheels || !(c is WheelCollider)));

        // ---------- queries ----------

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, Mathf.Infinity, -1);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = -1) => Raycast(origin, direction, out _, maxDistance, layerMask);
        /// <summary>
        /// layerMask defaults to -1, every layer, in this stub. Unity's default,
        /// DefaultRaycastLayers, leaves out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>Every collider on the ray, nearest first. A ray starting inside a collider does
        /// not see it.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits.ToArray();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (RayShape(c.WorldShape(), origin, dir, out float t, out Vector3 n) && t <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c });
            }
            // Hits are sorted by distance here, unlike Unity's RaycastAll, whose result comes in
            // no guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        internal static bool CastIgnoring(Vector3 origin, Vector3 dir, float maxDistance, Rigidbody ignore, out RaycastHit hit, List<Collider> colliders = null)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (Collider c in colliders ?? Colliders())
            {
                if (c.isTrigger || (ignore != null && c.attachedRigidbody == ignore)) continue;
                if (RayShape(c.WorldShape(), origin, dir.normalized, out float t, out Vector3 n) && t <= maxDistance && t < best)
                {
                    best = t;
                    hit = new RaycastHit { point = origin + dir.normalized * t, normal = n, distance = t, collider = c };
                }
            }
            return best < float.MaxValue;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var sphere = new Shape { a = position, b = position, r = radius };
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(sphere, c.WorldShape(), out _, out _)).ToArray();
        }

        // ---------- simulation ----------

        internal static void Simulate(float dt)
        {
            foreach (ConstantForce push in EngineHost.ActiveComponents().OfType<ConstantForce>().ToList())
                push.GetComponent<Rigidbody>()?.AddForce(push.force + push.transform.rotation * push.relativeForce);
            var bodies = EngineHost.ActiveComponents().OfType<Rigidbody>().ToList();
            foreach (Rigidbody rb in bodies) rb.Integrate(dt);
            List<Collider> withWheels = Colliders(true).ToList();
            List<Collider> all = withWheels.Where(c => !(c is WheelCollider)).ToList();
            foreach (WheelCollider w in withWheels.OfType<WheelCollider>()) w.Simulate(dt, all);

            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
                    if (!trigger && !dynA && !dynB) continue;
                    if (!Overlap(a.WorldShape(), b.WorldShape(), out Vector3 n, out float depth)) continue;
                    now[(a, b)] = trigger;
                    if (!trigger) Resolve(ra, dynA, rb, dynB, n, depth);
                }

            foreach (var pair in now)
            {
                bool existed = contacts.ContainsKey(pair.Key);
                SendPair(pair.Key.Item1, pair.Key.Item2, pair.Value, existed ? "Stay" : "Enter");
            }
            // As in the engine, a contact that ends because a collider was disabled, deactivated or
            // destroyed sends no exit message.
            foreach (var pair in contacts.ToList())
                if (!now.ContainsKey(pair.Key) && Live(pair.Key.Item1) && Live(pair.Key.Item2)) SendPair(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
            contacts.Clear();
            foreach (var pair in now) contacts[pair.Key] = pair.Value;
        }

        internal static void ResetContacts() => contacts.Clear();
        static bool Live(Collider c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;

        static void Resolve(Rigidbody ra, bool dynA, Rigidbody rb, bool dynB, Vector3 n, float depth)
        {
            // n points from b towards a.
            float shareA = dynA && dynB ? 0.5f : dynA ? 1 : 0, shareB = 1 - shareA;
            if (dynA)
            {
                ra.transform.position += n * depth * shareA;
                float v = Vector3.Dot(ra.velocity, n);
                if (v < 0) ra.velocity -= n * v;
            }
            if (dynB)
            {
                rb.transform.position -= n * depth * shareB;
                float v = Vector3.Dot(rb.velocity, n);
                if (v > 0) rb.velocity -= n * v;
            }
        }

        static void SendPair(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
            }
            else
            {
                Deliver(a, "OnCollision" + phase, new Collision { collider = b });
                Deliver(b, "OnCollision" + phase, new Collision { collider = a });
            }
        }

        static void Deliver(Collider self, string message, object arg)
        {
            if (self.destroyed || self.gameObject.destroyed) return;
            EngineHost.SendToObject(self.gameObject, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) EngineHost.SendToObject(body.gameObject, message, arg);
        }

        // ---------- geometry ----------

        static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l = ab.sqrMagnitude;
            if (l < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        static Vector3 ToBox(Shape s, Vector3 p) { Vector3 d = p - s.c; return new Vector3(Vector3.Dot(d, s.ax), Vector3.Dot(d, s.ay), Vector3.Dot(d, s.az)); }
        static Vector3 FromBox(Shape s, Vector3 l) => s.c + s.ax * l.x + s.ay * l.y + s.az * l.z;
        static Vector3 ClosestOnBox(Shape s, Vector3 p)
        {
            Vector3 l = ToBox(s, p);
            return FromBox(s, new Vector3(Mathf.Clamp(l.x, -s.h.x, s.h.x), Mathf.Clamp(l.y, -s.h.y, s.h.y), Mathf.Clamp(l.z, -s.h.z, s.h.z)));
        }

        static void SegmentClosest(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            if (a < 1e-12f && e < 1e-12f) { s = t = 0; }
            else if (a < 1e-12f) { s = 0; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e < 1e-12f) { t = 0; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
                    s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0;
                    t = (b * s + f) / e;
                    if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            c1 = p1 + d1 * s; c2 = p2 + d2 * t;
        }

        /// <summary>Overlap test; n points from shape y towards shape x, depth is the penetration.</summary>
        internal static bool Overlap(Shape x, Shape y, out Vector3 n, out float depth)
        {
            n = Vector3.up; depth = 0;
            if (!x.box && !y.box)
            {
                SegmentClosest(x.a, x.b, y.a, y.b, out Vector3 cx, out Vector3 cy);
                Vector3 d = cx - cy;
                float dist = d.magnitude, rr = x.r + y.r;
                if (dist > rr) return false;
                n = dist > 1e-6f ? d / dist : Vector3.up;
                depth = rr - dist;
                return true;
            }
            if (x.box && y.box) return BoxBox(x, y, out n, out depth);
            bool flip = x.box;
            Shape seg = flip ? y : x, bx = flip ? x : y;
            Vector3 p = (seg.a + seg.b) * 0.5f, q = p;
            for (int i = 0; i < 6; i++) { q = ClosestOnBox(bx, p); p = ClosestOnSegment(seg.a, seg.b, q); }
            Vector3 diff = p - q;
            float dd = diff.magnitude;
            if (dd > seg.r) return false;
            if (dd > 1e-6f) { n = diff / dd; depth = seg.r - dd; }
            else
            {
                Vector3 l = ToBox(bx, p);
                float px = bx.h.x - Math.Abs(l.x), py = bx.h.y - Math.Abs(l.y), pz = bx.h.z - Math.Abs(l.z);
                if (py <= px && py <= pz) { n = bx.ay * Math.Sign(l.y == 0 ? 1 : l.y); depth = py + seg.r; }
                else if (px <= pz) { n = bx.ax * Math.Sign(l.x == 0 ? 1 : l.x); depth = px + seg.r; }
                else { n = bx.az * Math.Sign(l.z == 0 ? 1 : l.z); depth = pz + seg.r; }
            }
            if (flip) n = -n;
            return true;
        }

        static bool BoxBox(Shape x, Shape y, out Vector3 n, out float depth)
        {
            n = Vector3.up; depth = float.MaxValue;
            Vector3[] ax = { x.ax, x.ay, x.az }, ay = { y.ax, y.ay, y.az };
            var axes = new List<Vector3>(ax.Concat(ay));
            foreach (Vector3 u in ax) foreach (Vector3 v in ay) { Vector3 c = Vector3.Cross(u, v); if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized); }
            Vector3 t = x.c - y.c;
            foreach (Vector3 a in axes)
            {
                float rx = x.h.x * Math.Abs(Vector3.Dot(ax[0], a)) + x.h.y * Math.Abs(Vector3.Dot(ax[1], a)) + x.h.z * Math.Abs(Vector3.Dot(ax[2], a));
                float ry = y.h.x * Math.Abs(Vector3.Dot(ay[0], a)) + y.h.y * Math.Abs(Vector3.Dot(ay[1], a)) + y.h.z * Math.Abs(Vector3.Dot(ay[2], a));
                float dist = Vector3.Dot(t, a), overlap = rx + ry - Math.Abs(dist);
                if (overlap < 0) return false;
                if (overlap < depth) { depth = overlap; n = dist >= 0 ? a : -a; }
            }
            return true;
        }

        static bool RayShape(Shape s, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.up;
            if (s.box)
            {
                Vector3 lo = ToBox(s, o), ld = new Vector3(Vector3.Dot(d, s.ax), Vector3.Dot(d, s.ay), Vector3.Dot(d, s.az));
                if (Math.Abs(lo.x) <= s.h.x && Math.Abs(lo.y) <= s.h.y && Math.Abs(lo.z) <= s.h.z) return false;
                float tmin = float.MinValue, tmax = float.MaxValue; int axis = 0; float sign = 1;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(ld[i]) < 1e-9f) { if (Math.Abs(lo[i]) > s.h[i]) return false; continue; }
                    float t1 = (-s.h[i] - lo[i]) / ld[i], t2 = (s.h[i] - lo[i]) / ld[i];
                    float sg = -1;
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sg = 1; }
                    if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
                    tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) return false;
                }
                if (tmin < 0) return false;
                t = tmin;
                Vector3[] axes = { s.ax, s.ay, s.az };
                n = axes[axis] * sign;
                return true;
            }
            // Segment with radius: ray against a capsule (a sphere when a == b).
            Vector3 cp = ClosestOnSegment(s.a, s.b, o);
            if ((o - cp).sqrMagnitude <= s.r * s.r) return false;
            float best = float.MaxValue;
            Vector3 ab = s.b - s.a;
            float abl = ab.magnitude;
            if (abl > 1e-6f)
            {
                Vector3 axisN = ab / abl;
                Vector3 oc = o - s.a;
                Vector3 dPerp = d - axisN * Vector3.Dot(d, axisN), ocPerp = oc - axisN * Vector3.Dot(oc, axisN);
                float qa = Vector3.Dot(dPerp, dPerp), qb = 2 * Vector3.Dot(dPerp, ocPerp), qc = Vector3.Dot(ocPerp, ocPerp) - s.r * s.r;
                float disc = qb * qb - 4 * qa * qc;
                if (qa > 1e-12f && disc >= 0)
                {
                    float tt = (-qb - (float)Math.Sqrt(disc)) / (2 * qa);
                    float along = Vector3.Dot(o + d * tt - s.a, axisN);
                    if (tt >= 0 && along >= 0 && along <= abl) best = tt;
                }
            }
            foreach (Vector3 center in new[] { s.a, s.b })
            {
                Vector3 oc = o - center;
                float b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - s.r * s.r, disc = b * b - c;
                if (disc < 0) continue;
                float tt = -b - (float)Math.Sqrt(disc);
                if (tt >= 0 && tt < best) best = tt;
            }
            if (best == float.MaxValue) return false;
            t = best;
            Vector3 hp = o + d * t;
            n = (hp - ClosestOnSegment(s.a, s.b, hp)).normalized;
            return true;
        }
    }
}
