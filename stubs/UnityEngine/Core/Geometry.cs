// Stand-in for UnityEngine's Rect, Bounds, Ray, Plane, Matrix4x4 and LayerMask: the engine can't run here; plain implementation for the project's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public float xMax => x + width;
    }

    /// <summary>Axis-aligned box given by its centre and extents (half size).</summary>
    [Serializable]
    public struct Bounds
    {
        [SerializeField] Vector3 m_Center, m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 extents { get => m_Extents; set => m_Extents = value; }
        public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
        public Vector3 min { get => m_Center - m_Extents; set => SetMinMax(value, max); }
        public Vector3 max { get => m_Center + m_Extents; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }

        public void Encapsulate(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            SetMinMax(new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z)),
                      new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z)));
        }

        /// <summary>Squared distance from the point to the box (0 inside).</summary>
        public float SqrDistance(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            float dx = Math.Max(0f, Math.Max(lo.x - p.x, p.x - hi.x));
            float dy = Math.Max(0f, Math.Max(lo.y - p.y, p.y - hi.y));
            float dz = Math.Max(0f, Math.Max(lo.z - p.z, p.z - hi.z));
            return dx * dx + dy * dy + dz * dz;
        }

        public bool IntersectRay(Ray ray) => IntersectRay(ray, out _);

        /// <summary>Slab test; distance is where the ray enters the box (negative when the origin is inside).</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float loi = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, hii = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < loi || oi > hii) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (loi - oi) / di, t2 = (hii - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
            }
            bool hit = tMax >= tMin && tMax >= 0f;
            distance = hit ? tMin : 0f;
            return hit;
        }

        public override string ToString() => $"Center: {m_Center}, Extents: {m_Extents}";
    }

    [Serializable]
    public struct Ray
    {
        [SerializeField] Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
    }

    /// <summary>Plane of points p with Dot(normal, p) + distance == 0.</summary>
    [Serializable]
    public struct Plane
    {
        [SerializeField] Vector3 m_Normal;
        [SerializeField] float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }
        public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }

        public Vector3 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }

        public float GetDistanceToPoint(Vector3 p) => Vector3.Dot(m_Normal, p) + m_Distance;
        public bool SameSide(Vector3 a, Vector3 b) { float da = GetDistanceToPoint(a), db = GetDistanceToPoint(b); return (da > 0f && db > 0f) || (da <= 0f && db <= 0f); }

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_Normal), ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Math.Abs(vdot) < 1e-12f) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    /// <summary>4x4 matrix, row-major fields mRC (row R, column C), used for transforms (TRS).</summary>
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

        /// <summary>Translation, then rotation, then scale, as one matrix.</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 r = q * Vector3.right * s.x, u = q * Vector3.up * s.y, f = q * Vector3.forward * s.z;
            return new Matrix4x4
            {
                m00 = r.x, m01 = u.x, m02 = f.x, m03 = pos.x,
                m10 = r.y, m11 = u.y, m12 = f.y, m13 = pos.y,
                m20 = r.z, m21 = u.z, m22 = f.z, m23 = pos.z,
                m33 = 1f
            };
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity's indexer, which can also set an element.
        /// </summary>
        public float this[int row, int col]
        {
            get
            {
                switch (row * 4 + col)
                {
                    case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
                    case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
                    case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
                    case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var v = new float[16];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    v[r * 4 + c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
            return new Matrix4x4
            {
                m00 = v[0], m01 = v[1], m02 = v[2], m03 = v[3], m10 = v[4], m11 = v[5], m12 = v[6], m13 = v[7],
                m20 = v[8], m21 = v[9], m22 = v[10], m23 = v[11], m30 = v[12], m31 = v[13], m32 = v[14], m33 = v[15]
            };
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
            var v = new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
            // When w is 0 this stub returns the undivided point, unlike Unity, whose MultiplyPoint
            // multiplies by 1 / w regardless and so gives infinite or NaN components; with TRS
            // matrices w is 1 and both agree.
            return w != 0f && w != 1f ? v / w : v;
        }
    }

    /// <summary>A set of layers as a bit mask. Layer names are those of a project's tag manager.</summary>
    [Serializable]
    public struct LayerMask
    {
        static readonly Dictionary<string, int> names = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        [SerializeField] int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        /// <summary>The layer index of the name, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName) => layerName != null && names.TryGetValue(layerName, out int l) ? l : -1;

        /// <summary>Host-side: names a user layer (8 to 31), as the project's settings would.</summary>
        public static void SetLayerName(int layer, string layerName) { names[layerName] = layer; }
    }
}
