// Stand-in for UnityEngine's Renderer family (MeshRenderer, SkinnedMeshRenderer, LineRenderer), Material, Shader, Mesh, MeshFilter, Gradient, TextMesh and ParticleSystem: the engine can't run here; nothing is drawn, but the values set are kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Named shader properties (colours, floats, textures) kept per material.</summary>
    public class Material : Object
    {
        private readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

        private Material() { }

        /// <summary>A copy of source's properties (a blank material when source is null).</summary>
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.textures) textures[p.Key] = p.Value;
        }

        /// <summary>The "_Color" property (white when unset).</summary>
        public Color color
        {
            get => colors.TryGetValue(Shader.PropertyToID("_Color"), out Color c) ? c : Color.white;
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => colors[Shader.PropertyToID(name)] = value;
        public void SetFloat(string name, float value) => floats[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public void SetTexture(string name, Texture value) => textures[Shader.PropertyToID(name)] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(Shader.PropertyToID(name), out Texture t) ? t : null;

        /// <summary>Host-side: each property set, as NAME=VALUE (a texture by its name, or none).</summary>
        public IEnumerable<string> Properties()
        {
            foreach (var p in colors) yield return Shader.PropertyName(p.Key) + "=" + p.Value;
            foreach (var p in floats) yield return Shader.PropertyName(p.Key) + "=" + p.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            foreach (var p in textures) yield return Shader.PropertyName(p.Key) + "=" + (p.Value != null ? p.Value.name : "none");
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        private Shader() { }

        /// <summary>A stable id per property name.</summary>
        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        internal static string PropertyName(int id)
        {
            lock (ids) return ids.First(p => p.Value == id).Key;
        }

        /// <summary>
        /// Empty body, so nothing is stored, unlike Unity, which sets a global shader property that
        /// every material can read.
        /// </summary>
        public static void SetGlobalVector(string name, Vector3 value) { }
    }

    /// <summary>
    /// Draws with its materials (nothing is drawn here). Reading material gives this renderer its own
    /// copy of the shared material the first time, so changes to it stay on this renderer.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[1];
        private bool ownsMaterial;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                ownsMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!ownsMaterial || sharedMaterial == null)
                {
                    Material copy = new Material(sharedMaterial);
                    if (copy.name.Length > 0) copy.name += " (Instance)";
                    sharedMaterial = copy;
                    ownsMaterial = true;
                }
                return m_Materials[0];
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = true;
            }
        }

        public Material[] materials
        {
            // Returns a copy of the array that still holds the shared materials and leaves
            // ownsMaterial unchanged, unlike Unity, where reading materials gives the renderer its
            // own instance of each material. Changing a material from this array here changes
            // every renderer that shares it.
            get => (Material[])m_Materials.Clone();
            set { m_Materials = value ?? new Material[0]; ownsMaterial = false; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public enum LineAlignment { View = 0, TransformZ = 1 }

    /// <summary>A line through its positions (local or world space).</summary>
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[0];
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_UseWorldSpace = true;
        [SerializeField] private float m_WidthMultiplier = 1f;
        [SerializeField] private LineAlignment m_Alignment;
        [SerializeField] private Gradient m_ColorGradient = new Gradient();

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }

        /// <summary>Sets the first positionCount positions from the array.</summary>
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < m_Positions.Length && i < positions.Length; i++) m_Positions[i] = positions[i];
        }

        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool useWorldSpace { get => m_UseWorldSpace; set => m_UseWorldSpace = value; }
        public float widthMultiplier { get => m_WidthMultiplier; set => m_WidthMultiplier = value; }
        public LineAlignment alignment { get => m_Alignment; set => m_Alignment = value; }
        public Gradient colorGradient { get => m_ColorGradient; set => m_ColorGradient = value; }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys = new GradientColorKey[0];
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = (GradientColorKey[])colorKeys.Clone();
            m_AlphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
        }
    }

    /// <summary>Mesh data (a blank mesh has no vertices). The arrays returned are copies.</summary>
    public sealed class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector4[] m_Tangents = new Vector4[0];

        public Vector3[] vertices => (Vector3[])m_Vertices.Clone();
        public Vector3[] normals => (Vector3[])m_Normals.Clone();
        public Vector4[] tangents => (Vector4[])m_Tangents.Clone();
        public int vertexCount => m_Vertices.Length;
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        /// <summary>
        /// In this stub, mesh and sharedMesh read and write the same field. In Unity, reading mesh
        /// gives this filter its own copy of the shared mesh, so edits stay on this object.
        /// </summary>
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";

        public string text { get => m_Text; set => m_Text = value; }
    }

    /// <summary>Particles are not simulated: Play and Stop set isPlaying.</summary>
    public sealed class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
