// Stand-in for UnityEngine's Camera, DepthTextureMode and GeometryUtility: the engine can't run here; nothing is drawn, but the projection maths is real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    /// <summary>A perspective camera looking along its transform's forward. Render draws nothing.</summary>
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> enabledCameras = new List<Camera>();

        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private RenderTexture m_TargetTexture;

        /// <summary>The first enabled camera (there are no tags here to mark a main one).</summary>
        public static Camera main => enabledCameras.Count > 0 ? enabledCameras[0] : null;

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
        public DepthTextureMode depthTextureMode { get; set; }

        private int PixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
        private int PixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;

        /// <summary>Width over height of the target (the screen, or targetTexture).</summary>
        public float aspect => PixelHeight > 0 ? (float)PixelWidth / PixelHeight : 1f;

        public void Render() { }

        /// <summary>Screen pixels (origin bottom-left) of a world point; z is its distance along the view direction.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
            float depth = Math.Abs(z) < 1e-6f ? (z < 0f ? -1e-6f : 1e-6f) : z;
            float tanHalf = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = x / (depth * tanHalf * aspect), ny = y / (depth * tanHalf);
            return new Vector3((nx + 1f) * 0.5f * PixelWidth, (ny + 1f) * 0.5f * PixelHeight, z);
        }

        /// <summary>The ray from the camera through a point of the screen (pixels, origin bottom-left).</summary>
        internal Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float tanHalf = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = position.x / PixelWidth * 2f - 1f, ny = position.y / PixelHeight * 2f - 1f;
            return new Ray(t.position, t.forward + t.right * (nx * tanHalf * aspect) + t.up * (ny * tanHalf));
        }

        internal Plane[] FrustumPlanes()
        {
            Transform t = transform;
            Vector3 pos = t.position, fwd = t.forward, right = t.right, up = t.up;
            float tv = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad), th = tv * aspect;
            Plane Side(Vector3 edge, Vector3 axis)
            {
                Vector3 n = Vector3.Cross(axis, edge);
                return new Plane(Vector3.Dot(n, fwd) < 0f ? -n : n, pos);
            }
            return new[]
            {
                Side(fwd - right * th, up), Side(fwd + right * th, up),
                Side(fwd - up * tv, right), Side(fwd + up * tv, right),
                new Plane(fwd, pos + fwd * m_NearClipPlane), new Plane(-fwd, pos + fwd * m_FarClipPlane),
            };
        }

        private void OnEnable() { if (!enabledCameras.Contains(this)) enabledCameras.Add(this); }
        private void OnDisable() { enabledCameras.Remove(this); }
    }

    public static class GeometryUtility
    {
        /// <summary>The camera's six frustum planes, normals pointing inward: left, right, bottom, top, near, far.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera) => camera.FrustumPlanes();
    }
}
