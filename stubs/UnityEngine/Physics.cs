// Stand-in for Unity physics: a Collider is the world box of a unit cube under its transform;
// queries filter enabled colliders on active objects by layer mask.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal Bounds synced;
        internal int syncedFrame = -1;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; syncedFrame = -1; } }
        public Bounds bounds { get { return Physics.UnitCubeBounds(transform); } }

        /// <summary>
        /// Where physics holds the collider: as of this frame's physics step, as Unity does without
        /// auto-synced transforms; a collider enabled or activated since is taken where it is.
        /// </summary>
        internal Bounds PhysicsBounds { get { return syncedFrame == Engine.frame ? synced : bounds; } }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// isKinematic is only stored and nothing is simulated, so a non-kinematic body does not
        /// fall or collide as it would in Unity.
        /// </summary>
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        internal static Bounds UnitCubeBounds(Transform t)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 w = t.TransformPoint(corner);
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        static IEnumerable<Collider> Live(int layerMask)
        {
            return Engine.Colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0).ToArray();
        }

        static Bounds Box(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x, (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z);
                Vector3 w = center + orientation * corner;
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // The oriented box is widened to its axis-aligned bounds and tested against the
            // colliders' axis-aligned boxes, so this can report overlaps that Unity's exact test
            // would not; queryTriggerInteraction is ignored here and in the other queries.
            Bounds box = Box(center, halfExtents, orientation);
            return Live(layerMask).Any(c => c.PhysicsBounds.Intersects(box));
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask, QueryTriggerInteraction queryTriggerInteraction)
        {
            Bounds box = Box(center, halfExtents, orientation);
            int n = 0;
            foreach (var c in Live(mask))
            {
                if (n >= results.Length) break;
                if (c.PhysicsBounds.Intersects(box)) results[n++] = c;
            }
            return n;
        }

        /// <summary>
        /// Sweeps a sphere along the ray: the first collider whose box, grown by the radius, the ray
        /// enters within maxDistance. Colliders the sphere already overlaps at the start are missed, as in Unity.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Live(layerMask))
            {
                Bounds b = c.PhysicsBounds;
                Vector3 min = b.min - Vector3.one * radius, max = b.max + Vector3.one * radius;
                float tEnter = float.MinValue, tExit = float.MaxValue;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Mathf.Abs(v) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    tEnter = Mathf.Max(tEnter, t1); tExit = Mathf.Min(tExit, t2);
                    if (tEnter > tExit) miss = true;
                }
                if (miss || tEnter <= 0f || tEnter > maxDistance || tEnter >= best) continue;
                best = tEnter;
                hitInfo = new RaycastHit { collider = c, distance = tEnter, point = origin + d * tEnter };
            }
            return hitInfo.collider != null;
        }
    }
}
