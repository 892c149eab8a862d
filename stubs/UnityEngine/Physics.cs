// Stand-ins for UnityEngine.Ray, RaycastHit, Physics, Collider and BoxCollider: rays against
// axis-aligned boxes (center and size scaled by the object's world scale around its position).
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin, m_direction;

        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = Normalize(direction); }

        public Vector3 origin { get { return m_origin; } }
        public Vector3 direction { get { return m_direction; } }

        static Vector3 Normalize(Vector3 v)
        {
            float l = (float)System.Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return l == 0 ? v : new Vector3(v.x / l, v.y / l, v.z / l);
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active scene object that the ray meets within distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            // Every layer is tested here, Ignore Raycast included, unlike Unity, whose
            // Physics.Raycast without a layer mask skips that layer.
            foreach (GameObject go in Runtime.Scene())
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled && c.Raycast(ray, out RaycastHit h, distance) && (!any || h.distance < hitInfo.distance))
                    {
                        hitInfo = h;
                        any = true;
                    }
            return any;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>This collider alone, whatever covers it.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!Alive || !enabled) return false;
            Bounds(out Vector3 min, out Vector3 max);
            float t0 = 0, t1 = distance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                if (a > b) { float s = a; a = b; b = s; }
                if (a > t0) t0 = a;
                if (b < t1) t1 = b;
                if (t0 > t1) return false;
            }
            if (t0 <= 0) return false; // a ray starting inside the box does not hit it
            hitInfo.distance = t0;
            hitInfo.collider = this;
            return true;
        }

        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            // The transform's rotation is left out, so the box stays axis-aligned, unlike Unity's
            // BoxCollider, which turns with its object.
            Vector3 s = transform.lossyScale, p = transform.position;
            Vector3 c = new Vector3(p.x + center.x * s.x, p.y + center.y * s.y, p.z + center.z * s.z);
            Vector3 h = new Vector3(System.Math.Abs(size.x * s.x) / 2, System.Math.Abs(size.y * s.y) / 2, System.Math.Abs(size.z * s.z) / 2);
            min = c - h;
            max = c + h;
        }
    }
}
