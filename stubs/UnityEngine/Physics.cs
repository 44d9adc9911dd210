// Stand-in for the Unity engine: the screen, cameras, box colliders and raycasts. Nothing is drawn;
// a camera only maps between screen pixels and the world.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }

    /// <summary>A phone held upright.</summary>
    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 in this stub, while Unity reports the real window or device size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    /// <summary>Looks along its transform's forward axis.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                return (Camera)World.components.FirstOrDefault(c => c is Camera && ((Camera)c).enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);
            }
        }

        // Half the view's size at one unit of depth (perspective) or at any depth (orthographic).
        Vector2 HalfView()
        {
            float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        Vector3 Offset(Vector3 screen)
        {
            Vector2 half = HalfView();
            return new Vector3((screen.x / Screen.width * 2f - 1f) * half.x, (screen.y / Screen.height * 2f - 1f) * half.y, 1f);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            Vector3 o = Offset(screen);
            Quaternion r = transform.rotation;
            if (orthographic) return new Ray(transform.position + r * new Vector3(o.x, o.y, 0), r * Vector3.forward);
            // The perspective ray starts at the camera's position here, while Unity starts it on
            // the near clipping plane.
            return new Ray(transform.position, r * o);
        }

        /// <summary>screen.z is the depth in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 o = Offset(screen);
            Quaternion r = transform.rotation;
            if (orthographic) return transform.position + r * new Vector3(o.x, o.y, screen.z);
            return transform.position + r * (o * screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            Vector2 half = HalfView();
            float depth = orthographic ? 1f : local.z;
            return new Vector3((local.x / depth / half.x + 1f) / 2f * Screen.width, (local.y / depth / half.y + 1f) / 2f * Screen.height, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            return ScreenToWorldPoint(new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z));
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>The world box around the collider's eight corners.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 p = transform.TransformPoint(corner);
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest enabled collider of an active object on the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider c in World.components.OfType<Collider>())
            {
                if (!c.enabled || c.destroyed || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float distance;
                // This tests each collider's axis-aligned world bounds, so a rotated box is hit
                // over its whole enclosing box, unlike Unity's exact shape test. Since Hits clamps
                // the near distance at 0, a ray that starts inside a box hits it at distance 0,
                // whereas Unity does not detect colliders that contain the ray's origin.
                if (Hits(ray, c.bounds, out distance) && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.origin + ray.direction * distance };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Hits(Ray ray, Bounds b, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z };
            float[] hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }
}
