// Stand-in for UnityEngine.Texture, Texture2D, Sprite and ColorUtility. A Texture2D keeps
// RGBA bytes; PNG/JPG decoding is StbImageSharp's, PNG encoding StbImageWriteSharp's.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        private int w;
        private int h;
        private byte[] pixels;

        public Texture2D(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = new byte[w * h * 4];
        }

        public override int width { get { return w; } }
        public override int height { get { return h; } }

        /// <summary>Decodes PNG/JPG bytes into the texture, resizing it; false (texture unchanged) on bad data.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            try
            {
                // markNonReadable is ignored, so the pixels stay readable and EncodeToPNG keeps
                // working, unlike Unity, where a texture marked non-readable cannot be encoded.
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                w = image.Width;
                h = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (Exception)
            {
                // On bad data, Unity's LoadImage instead replaces the texture with a small
                // question-mark image.
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            if (w == 0 || h == 0)
            {
                return new byte[0];
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public static class ColorUtility
    {
        /// <summary>"RRGGBBAA", upper-case hex of the clamped channels.</summary>
        public static string ToHtmlStringRGBA(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a);
        }

        private static string Hex(float channel)
        {
            return ((int)Math.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2");
        }
    }
}
