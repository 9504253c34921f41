// Stand-in for Unity's cameras and physics queries: Camera, Ray, Collider (an axis-aligned box),
// RaycastHit and Physics.Raycast.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>A box of size times the object's scale, centred on its world position.</summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                return GameObject.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float t = MathF.Tan(fieldOfView * MathF.PI / 360f);
            float x = (2 * pos.x / Screen.width - 1) * t * Screen.width / Screen.height;
            float y = (2 * pos.y / Screen.height - 1) * t;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (GameObject go in GameObject.scene.Where(g => g.activeInHierarchy))
            {
                Collider c = go.GetComponent<Collider>();
                if (c == null) continue;
                float d = Hit(ray, go.transform.position, Vector3.Scale(c.size, go.transform.lossyScale) * 0.5f);
                if (d < best) { best = d; hitInfo = new RaycastHit { collider = c }; }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Distance along the ray to the box, or infinity (slab test).</summary>
        static float Hit(Ray ray, Vector3 centre, Vector3 half)
        {
            float near = 0, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], c = centre[i], h = Math.Abs(half[i]);
                if (Math.Abs(d) < 1e-9f) { if (Math.Abs(o - c) > h) return float.PositiveInfinity; continue; }
                float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return float.PositiveInfinity;
            }
            // A ray that starts inside the box hits it at distance zero here, unlike Unity, which
            // skips colliders that contain the ray's origin.
            return near;
        }
    }
}
