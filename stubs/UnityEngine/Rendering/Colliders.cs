// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, Collider2D and BoxCollider2D: the engine can't run here; no physics, but their shapes and world bounds are real.
namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>The world-space box around the collider.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>Whether the ray hits the collider, and how far along it (0 from inside).</summary>
        internal virtual bool Raycast(Ray ray, out float distance) => Hits(bounds, ray, out distance);

        internal static bool Hits(Bounds box, Ray ray, out float distance)
        {
            bool hit = box.IntersectRay(ray, out distance);
            distance = Mathf.Max(distance, 0f);
            return hit;
        }

        /// <summary>World box around a local box (centre, size) placed by the transform.</summary>
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            var b = new Bounds(t.TransformPoint(center - h), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        public override Bounds bounds => WorldBox(transform, m_Center, m_Size);

        /// <summary>The ray, turned into the box's own axes, against the box scaled as its transform is.</summary>
        internal override bool Raycast(Ray ray, out float distance)
        {
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 s = transform.lossyScale;
            var box = new Bounds(Vector3.zero, Vector3.Scale(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)), m_Size));
            return Hits(box, new Ray(inverse * (ray.origin - transform.TransformPoint(m_Center)), inverse * ray.direction), out distance);
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(m_Center), Vector3.one * (2f * r));
            }
        }

        /// <summary>The ray against the sphere, scaled as its transform is.</summary>
        internal override bool Raycast(Ray ray, out float distance)
        {
            Bounds b = bounds;
            Vector3 toCenter = b.center - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float halfChordSquared = b.extents.x * b.extents.x - (toCenter.sqrMagnitude - along * along);
            float halfChord = Mathf.Sqrt(Mathf.Max(halfChordSquared, 0f));
            distance = Mathf.Max(along - halfChord, 0f);
            return halfChordSquared >= 0f && along + halfChord >= 0f;
        }
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Offset;
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }
}
