// Stand-in for Unity's textures and sprites (Texture, Texture2D, Sprite): plain objects holding their
// size and pixels; a blank placeholder is a named 100x100 one made with the parameterless constructor;
// only the members the game calls.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int widthField, heightField;

        public int width => widthField;

        public int height => heightField;
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D() : this(100, 100) { }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        /// <summary>
        /// The format and mip chain are ignored here; pixels are kept as Color values whatever
        /// format Unity would use.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        void Resize(int width, int height)
        {
            widthField = width;
            heightField = height;
            pixels = new Color[width * height];
        }

        // Rows from the bottom, as Unity keeps them.
        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        /// <summary>
        /// Does nothing here, while in Unity Apply uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        // Takes the size of a PNG or JPEG image; the stand-in decodes no pixels, they are left clear.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                Resize(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
                {
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        Resize(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                        return true;
                    }
                }
            }
            return false;
        }

        static int BigEndian(byte[] data, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | data[at + i];
            return v;
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    foreach (float f in new[] { c.r, c.g, c.b, c.a })
                        raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f));
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 });
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream s, int v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] typed = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) typed[i] = (byte)type[i];
            Array.Copy(data, 0, typed, 4, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, data.Length);
            s.Write(typed);
            WriteInt(s, (int)~crc);
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite()
        {
            rect = new Rect(0f, 0f, 100f, 100f);
        }

        public Rect rect { get; private set; }

        public Rect textureRect => rect;

        /// <summary>
        /// Only the rect is kept and the texture and pivot are dropped, whereas a Unity sprite
        /// keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }
}
