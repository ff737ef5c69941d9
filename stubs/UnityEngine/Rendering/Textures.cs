// Stand-in for UnityEngine's Texture, Texture2D, TextureFormat, RenderTexture, Cubemap and Sprite: the engine can't run here; only sizes are kept, no pixels.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;

        protected Texture() { }
        internal Texture(int width, int height) { m_Width = width; m_Height = height; }

        public int width => m_Width;
        public int height => m_Height;
    }

    public sealed class Texture2D : Texture
    {
        private Texture2D() { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        /// <summary>Reads the pixels rendered into RenderTexture.active: nothing is rendered here, so nothing changes.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        public void Apply() { }

        /// <summary>A texture of the size that a PNG or JPEG file's header gives (8x8 for other data).</summary>
        internal static Texture2D FromImage(byte[] data)
        {
            int w = 8, h = 8;
            int Be16(int i) => data[i] << 8 | data[i + 1];
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = Be16(16) << 16 | Be16(18);
                h = Be16(20) << 16 | Be16(22);
            }
            else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    if (marker == 0xFF || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD9)) { i += marker == 0xFF ? 1 : 2; continue; }
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = Be16(i + 5);
                        w = Be16(i + 7);
                        break;
                    }
                    i += 2 + Be16(i + 2);
                }
            }
            return new Texture2D(w, h, TextureFormat.RGBA32, false);
        }
    }

    public sealed class RenderTexture : Texture
    {
        private RenderTexture() { }

        public RenderTexture(int width, int height, int depth) : base(width, height) { }

        /// <summary>The render target that ReadPixels reads from.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>Frees the texture's memory on the GPU: there is none here.</summary>
        public void Release() { }
    }

    public sealed class Cubemap : Texture
    {
        private Cubemap() { }
    }

    /// <summary>A region of a texture shown by UI images.</summary>
    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;

        private Sprite() { }

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Vector2 pivot => m_Pivot;
        public float pixelsPerUnit => m_PixelsPerUnit;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }
}
