// Stand-in for Unity rendering: renderers with world bounds, materials, meshes, a camera that sees a
// ground rectangle, particle systems, text meshes and a Texture2D that encodes a real (blank) PNG.
// Nothing is drawn: there is no renderer here.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Mesh : Object { }
    public class Sprite : Object { }
    public class Font : Object { public Material material = new Material(); }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;
        public bool isVisible { get; internal set; }
        /// <summary>The world box of a unit mesh under the transform.</summary>
        public Bounds bounds { get { return Physics.UnitCubeBounds(transform); } }
        /// <summary>The renderer's own copy, made at first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>
    /// Sees a ground rectangle centred where its forward ray meets y = 0: half-depth orthographicSize,
    /// half-width orthographicSize x aspect.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        internal bool Sees(Vector3 point)
        {
            Vector3 pos = transform.position, fwd = transform.forward;
            Vector3 centre = Mathf.Abs(fwd.y) > 1e-5f && -pos.y / fwd.y > 0 ? pos + fwd * (-pos.y / fwd.y) : pos;
            Vector3 depth = new Vector3(fwd.x, 0, fwd.z);
            if (depth.sqrMagnitude < 1e-8f) depth = transform.up;
            depth = new Vector3(depth.x, 0, depth.z).normalized;
            Vector3 side = Vector3.Cross(Vector3.up, depth);
            Vector3 d = point - centre;
            return Mathf.Abs(Vector3.Dot(d, depth)) <= orthographicSize && Mathf.Abs(Vector3.Dot(d, side)) <= orthographicSize * aspect;
        }
    }

    /// <summary>Alive while playing, for its duration.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float playedAt;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            if (!gameObject.activeInHierarchy) return;
            // Starts this system only; Unity's Play starts child systems too by default
            // (withChildren is true).
            isPlaying = true;
            playedAt = Time.time;
        }
        public void Stop() { isPlaying = false; }
        public bool IsAlive() { return isPlaying && Time.time - playedAt < duration; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum TextureFormat { RGB24, RGBA32 }

    /// <summary>Pixels stay black: ReadPixels has no frame to read.</summary>
    public class Texture2D : Object
    {
        public int width, height;
        /// <summary>
        /// format and mipChain are ignored, and EncodeToPNG always writes an 8-bit RGB image (bit
        /// depth 8, colour type 2 in the header); Unity keeps the format and encodes an RGBA32
        /// texture with alpha.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, width); WriteInt(header, 4, height);
            header[8] = 8; header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte b in data) crc = Crc(crc, b);
            var tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }
}
