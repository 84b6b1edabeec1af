// Stand-in for the engine's Texture, Texture2D and Sprite: a texture holds its size and RGBA pixels,
// bottom row first as the engine keeps them, and reads and writes real PNG files (8-bit RGBA, top row
// first); a sprite is a blank placeholder with a name.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// EncodeToPNG and LoadImage flip rows between the bottom-first pixel array and the PNG's
    /// top-first rows, and pack the zlib stream into IHDR, IDAT and IEND chunks, each with its CRC.
    /// </summary>
    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public partial class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public partial class Texture2D : Texture
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        /// <summary>
        /// The format, mipChain and linear arguments are ignored here, whereas Unity's texture uses
        /// them.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>Takes w·h·4 bytes of RGBA, bottom row first, as the texture's format; too few throw.</summary>
        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length < pixels.Length)
            {
                throw new ArgumentException("The raw data is shorter than the texture.");
            }
            pixels = data.Take(pixels.Length).ToArray();
        }

        /// <summary>The pixel at x, y, counted from the bottom left.</summary>
        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the texture throw here or read from another row, where Unity
            // clamps or repeats them by wrap mode.
            int at = (y * width + x) * 4;
            return new Color(pixels[at] / 255f, pixels[at + 1] / 255f, pixels[at + 2] / 255f, pixels[at + 3] / 255f);
        }

        /// <summary>Nothing to upload: no graphics card here.</summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int row = 0; row < height; row++)
                {
                    z.WriteByte(0);
                    z.Write(pixels, (height - 1 - row) * width * 4, width * 4);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads a PNG (8-bit RGBA, as EncodeToPNG writes it) and takes its size; false and
        /// unchanged if the bytes are not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 33 || !data.Take(8).SequenceEqual(Signature))
            {
                return false;
            }
            int w = ReadBigEndian(data, 16), h = ReadBigEndian(data, 20);
            MemoryStream idat = new MemoryStream();
            for (int at = 8; at + 8 <= data.Length && ReadBigEndian(data, at) >= 0; at += ReadBigEndian(data, at) + 12)
            {
                if (System.Text.Encoding.ASCII.GetString(data, at + 4, 4) == "IDAT")
                {
                    idat.Write(data, at + 8, ReadBigEndian(data, at));
                }
            }
            idat.Position = 0;
            MemoryStream rows = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                z.CopyTo(rows);
            }
            byte[] filtered = rows.ToArray();
            width = w;
            height = h;
            pixels = new byte[w * h * 4];
            for (int row = 0; row < h && (row + 1) * (w * 4 + 1) <= filtered.Length; row++)
            {
                // Each row's filter byte is skipped and the row is copied as it stands, whereas
                // Unity undoes every PNG filter.
                Array.Copy(filtered, row * (w * 4 + 1) + 1, pixels, (h - 1 - row) * w * 4, w * 4);
            }
            return true;
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            png.Write(head, 0, 8);
            png.Write(data, 0, data.Length);
            byte[] crc = new byte[4];
            BigEndian(crc, 0, (int)Crc(head.Skip(4).Concat(data)));
            png.Write(crc, 0, 4);
        }

        static uint Crc(System.Collections.Generic.IEnumerable<byte> bytes)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
            }
            return ~c;
        }

        static void BigEndian(byte[] buffer, int at, int value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }

        static int ReadBigEndian(byte[] buffer, int at)
        {
            return buffer[at] << 24 | buffer[at + 1] << 16 | buffer[at + 2] << 8 | buffer[at + 3];
        }
    }

    public partial class Sprite : Object
    {
    }
}
