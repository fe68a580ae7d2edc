// Stand-in for the Unity engine's physics queries: Ray, RaycastHit, LayerMask and Physics
// (Raycast and OverlapSphere against the scene's box colliders). Unity itself cannot run here.
using System;
using System.Collections.Generic;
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
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        /// <summary>
        /// This stub always gives the collider's own transform, while Unity gives the transform of
        /// the attached rigidbody when there is one.
        /// </summary>
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public override string ToString() => value.ToString();
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask) => GameObject.All
            .Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

        /// <summary>The nearest box on the mask's layers that the ray enters within maxDistance;
        /// a box the ray starts inside is skipped.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            bool found = false;
            foreach (var c in Colliders(layerMask))
            {
                Vector3 min = c.min, max = c.max;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-9f) { if (o < min[i] || o > max[i]) exit = -1; continue; }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; axis = i; }
                    exit = Math.Min(exit, t2);
                }
                if (axis < 0 || enter < 0 || enter > exit || enter > maxDistance || found && enter >= hit.distance) continue;
                var normal = Vector3.zero;
                normal[axis] = ray.direction[axis] > 0 ? -1 : 1;
                hit = new RaycastHit { collider = c, distance = enter, point = ray.origin + ray.direction * enter, normal = normal };
                found = true;
            }
            return found;
        }

        /// <summary>Every box that comes within radius of the position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders(-1).Where(c =>
        {
            // No layer mask is taken here: all enabled colliders on active objects are tested,
            // while Unity's OverlapSphere also accepts a mask.
            Vector3 min = c.min, max = c.max, d = Vector3.zero;
            for (int i = 0; i < 3; i++) d[i] = Math.Max(Math.Max(min[i] - position[i], 0), position[i] - max[i]);
            return d.magnitude <= radius;
        }).ToArray();
    }
}
