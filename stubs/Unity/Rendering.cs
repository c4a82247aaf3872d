// Stand-in for the game engine (Unity): rendering is not rebuilt. Renderers, meshes, sprites, the animator and the
// video player keep their values; Texture2D keeps real pixels and reads and writes PNG (BigGustave).
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32, RGBA32 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Renderer : Behaviour { public int sortingOrder; }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component { public Mesh mesh; }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is dropped here, while Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; }

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.format = format;
            Resize(width, height);
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        /// <summary>
        /// Coordinates outside the texture give a clear colour here, while Unity clamps or repeats
        /// them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) =>
            x < 0 || y < 0 || x >= width || y >= height ? Color.clear : pixels[y * width + x];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public Color[] GetPixels(int miplevel = 0) => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors, int miplevel = 0) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color Clamped(int px, int py) => pixels[Math.Clamp(py, 0, height - 1) * width + Math.Clamp(px, 0, width - 1)];
            return Color.Lerp(Color.Lerp(Clamped(x0, y0), Clamped(x0 + 1, y0), fx),
                Color.Lerp(Clamped(x0, y0 + 1), Clamped(x0 + 1, y0 + 1), fx), fy);
        }

        /// <summary>
        /// Nothing is uploaded here; GetPixel already sees what SetPixel wrote, while in Unity this
        /// step sends the pixels to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps = true) { }

        /// <summary>Reads the screen: a blank frame that nothing draws into.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        public bool LoadImage(byte[] data)
        {
            Png png;
            try { png = Png.Open(data); } catch (Exception) { return false; }
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var builder = PngBuilder.Create(width, height, true);
            static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    builder.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, height - 1 - y);
                }
            using var stream = new MemoryStream();
            builder.Save(stream);
            return stream.ToArray();
        }
    }

    public static class Graphics
    {
        public static void SetRenderTarget(RenderTexture target) => RenderTexture.active = target;
        /// <summary>
        /// Drawing does nothing in this stub, and the same goes for GL below: no pixels reach any
        /// target, unlike Unity.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture texture) { }
    }

    public static class GL
    {
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public struct AnimatorStateInfo { public float normalizedTime; }

    /// <summary>Records the state played last; its normalized time grows by one per second (a clip of one second).</summary>
    public class Animator : Behaviour
    {
        public string State { get; private set; }
        float normalizedTime;
        public void Play(string stateName, int layer, float normalizedTime) { State = stateName; this.normalizedTime = normalizedTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = normalizedTime };
        void Update() => normalizedTime += Time.deltaTime;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}

namespace UnityEngine.Video
{
    /// <summary>The frame advances while the player is active; the clip loops.</summary>
    public class VideoPlayer : Behaviour
    {
        public long frame;
        /// <summary>
        /// A fixed count of 600 frames, where Unity reads the count from the clip.
        /// </summary>
        public ulong frameCount = 600;
        void Update() => frame = (frame + 1) % (long)frameCount;
    }
}
