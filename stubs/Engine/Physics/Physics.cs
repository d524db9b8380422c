// Engine stand-in for Unity's physics: colliders, rigidbodies, layers and raycasts. Nothing is simulated;
// Physics.Raycast tests the ray against the enabled colliders of active objects, each taken as the box of its
// object's transform (the art is blank placeholders, so a unit box scaled and turned with the object).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public void AddForce(Vector3 force, ForceMode mode) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The box of the object's transform in world space, as the axis-aligned min and max corners.
        internal (Vector3 min, Vector3 max) WorldBox()
        {
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                min = new Vector3(Mathf.Min(min.x, c.x), Mathf.Min(min.y, c.y), Mathf.Min(min.z, c.z));
                max = new Vector3(Mathf.Max(max.x, c.x), Mathf.Max(max.y, c.y), Mathf.Max(max.z, c.z));
            }
            return (min, max);
        }
    }

    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }

    public class Collider2D : Behaviour { static Collider2D() => Triggers2D.Register(); }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }

    public struct RaycastHit
    {
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the project's own layers get the next free number when first named.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static readonly Dictionary<string, int> userLayers = new Dictionary<string, int>();

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName)
        {
            int builtIn = System.Array.IndexOf(names, layerName);
            if (builtIn >= 0) return builtIn;
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (!userLayers.TryGetValue(layerName, out int layer))
            {
                if (userLayers.Count >= 24) return -1;
                userLayers[layerName] = layer = 8 + userLayers.Count;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // The nearest collider on the given layers that the ray meets within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                var (min, max) = collider.WorldBox();
                if (Enter(ray, min, max, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { distance = distance, collider = collider };
                    found = true;
                }
            }
            return found;
        }

        // Slab test: the distance along the ray at which it enters the box (0 when it starts inside).
        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float enter)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { enter = 0f; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            enter = near;
            return near <= far;
        }
    }
}
