// stand-in for the Unity engine: mouse input, a top-down camera, colliders and ray casts
using System;

namespace UnityEngine
{
    public static class Input
    {
        // set by the engine's side: the start and the tests
        public static Vector3 mousePosition;
        internal static bool leftButtonDown;

        /// <summary>
        /// Only button 0 can read pressed; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && leftButtonDown;
    }

    // looks straight down: screen point (x, y) lies above world point (x, ?, y)
    public class Camera : Component
    {
        public static Camera main => FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, transform.position.y, position.y), new Vector3(0, -1, 0));
        }
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    public struct RaycastHit
    {
        public Collider collider;
    }

    // a unit box, or a sphere of radius 0.5, around its object's position
    public class Collider : Component
    {
        internal bool sphere;

        // how far along the ray it enters the collider; infinity where it misses
        internal float Cross(Ray ray)
        {
            Vector3 o = ray.origin - transform.position;
            Vector3 d = ray.direction;
            if (sphere)
            {
                float a = d.x * d.x + d.y * d.y + d.z * d.z;
                float b = o.x * d.x + o.y * d.y + o.z * d.z;
                float c = o.x * o.x + o.y * o.y + o.z * o.z - 0.25f;
                float t = (-b - MathF.Sqrt(b * b - a * c)) / a;
                return t >= 0 ? t : float.PositiveInfinity;
            }
            float near = 0, far = float.PositiveInfinity;
            float[] origin = { o.x, o.y, o.z }, direction = { d.x, d.y, d.z };
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (MathF.Abs(origin[i]) > 0.5f)
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (-0.5f - origin[i]) / direction[i], t2 = (0.5f - origin[i]) / direction[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            // A ray starting inside the box hits at distance 0; Unity's ray casts miss a collider
            // containing the origin.
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public static class Physics
    {
        // the nearest active collider that the ray crosses
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (Collider collider in GameObject.Active<Collider>())
            {
                float distance = collider.Cross(ray);
                if (distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
