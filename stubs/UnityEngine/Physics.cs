// Stand-in for the Unity 3 engine (not the real engine): colliders, ray casts with layer masks and
// rigidbodies that move by their velocity each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Distance along the ray to the collider, or a negative number for a miss.</summary>
        internal virtual float Hit(Ray ray) { return -1; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Hit(Ray ray)
        {
            // In the box's own space the ray stays a straight line with the same parameter.
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = Quaternion.Inverse(t.rotation) * ray.direction;
            d = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9)
                {
                    if (Math.Abs(origin[i]) > half[i]) return -1;
                    continue;
                }
                float a = (-half[i] - origin[i]) / dir[i], b = (half[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > far || far < 0) return -1;
            // A ray that starts inside the box hits it at distance 0 here, whereas Unity's ray
            // casts do not report colliders the ray starts inside.
            return Math.Max(near, 0);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
        }

        /// <summary>The nearest enabled collider of an active object on one of the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            float best = distance;
            foreach (GameObject go in Engine.Live())
            {
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                    if (c is Collider collider && collider.enabled)
                    {
                        float d = collider.Hit(ray);
                        if (d >= 0 && d <= best)
                        {
                            best = d;
                            hit = new RaycastHit { collider = collider, point = ray.GetPoint(d) };
                        }
                    }
            }
            return hit.collider != null;
        }

        /// <summary>One fixed step: constant forces, then velocity and spin, unless kinematic.</summary>
        internal static void Step(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
            {
                if (!Engine.IsLive(go)) continue;
                Rigidbody body = go.rigidbody;
                if (body == null || body.isKinematic) continue;
                ConstantForce push = go.constantForce;
                // The force is added straight to the velocity, as if the mass were 1, where Unity
                // divides it by the body's mass.
                if (push != null && push.enabled) body.velocity = body.velocity + (push.force + go.transform.rotation * push.relativeForce) * Time.deltaTime;
                // No gravity, drag or collision is applied, unlike Unity's rigidbodies, which fall
                // under gravity by default.
                go.transform.position = go.transform.position + body.velocity * Time.deltaTime;
                float spin = body.angularVelocity.magnitude;
                if (spin > 0) go.transform.rotation = Quaternion.AngleAxis(spin * Mathf.Rad2Deg * Time.deltaTime, body.angularVelocity) * go.transform.rotation;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second.</summary>
        public Vector3 angularVelocity;
        public bool isKinematic;
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 relativeForce;
    }
}
