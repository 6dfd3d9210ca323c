// Stand-in of the Unity engine (UnityEngine): Camera (perspective rays), renderers, Material, textures with real PNG encoding/decoding, RenderTexture, Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
namespace UnityEngine;

public class Camera : Behaviour
{
    /// <summary>
    /// Field of view and near clip plane are fixed at 60 and 0.3 and can't be set, unlike Unity's
    /// settable camera properties.
    /// </summary>
    public float fieldOfView { get; } = 60f;
    public float nearClipPlane { get; } = 0.3f;
    public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
    public RenderTexture targetTexture { get; set; }
    public float aspect => (float)Screen.width / Screen.height;
    // The first active and enabled camera whose object is tagged "MainCamera".
    public static Camera main => (Camera)Engine.comps.Find(c => c is Camera cam && cam.isActiveAndEnabled && c.go.tag == "MainCamera");
    float TanHalf => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
    // From the near plane through the pixel; the screen centre gives the camera's forward.
    public Ray ScreenPointToRay(Vector3 pos)
    {
        var d = new Vector3((2f * pos.x / Screen.width - 1f) * TanHalf * aspect, (2f * pos.y / Screen.height - 1f) * TanHalf, 1f);
        return new Ray(transform.position + transform.rotation * (d * nearClipPlane), transform.rotation * d);
    }
    /// <summary>
    /// Only fills the target texture with the background colour and draws no geometry. With no
    /// target texture it does nothing.
    /// </summary>
    public void Render() => targetTexture?.Fill(backgroundColor);
}

public class Renderer : Component
{
    Material mat;
    // The renderer's own instance, made on first use.
    public Material material => mat ??= new Material();
}
public class MeshRenderer : Renderer { }
public class SkinnedMeshRenderer : Renderer
{
    readonly Dictionary<int, float> weights = new();
    public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
    public float GetBlendShapeWeight(int index) => weights.GetValueOrDefault(index);
}

public class Material : Object
{
    Dictionary<string, object> props = new();
    internal override void Cloned() => props = new(props);
    public void SetColor(string name, Color value) => props[name] = value;
    public Color GetColor(string name) => props.GetValueOrDefault(name) is Color c ? c : Color.white;
    public void SetTexture(string name, Texture value) => props[name] = value;
    public Texture GetTexture(string name) => props.GetValueOrDefault(name) as Texture;
    public string[] GetTexturePropertyNames() => props.Where(p => p.Value is Texture).Select(p => p.Key).ToArray();
}

public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

public class Texture : Object
{
    public int width { get; internal set; }
    public int height { get; internal set; }
    internal byte[] px; // RGBA, row 0 at the bottom as in Unity
    internal override void Cloned() => px = (byte[])px?.Clone();
    internal void Fill(Color c)
    {
        Color32 k = c;
        MemoryMarshal.Cast<byte, Color32>((px ??= new byte[width * height * 4]).AsSpan()).Fill(k);
    }
}

public class RenderTexture : Texture
{
    public static RenderTexture active { get; set; }
    public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
}

public class Texture2D : Texture
{
    public TextureFormat format { get; private set; }
    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
    public Texture2D(int width, int height, TextureFormat format, bool mipChain)
    {
        this.width = width; this.height = height; this.format = format;
        Fill(format == TextureFormat.RGB24 ? Color.black : Color.clear);
    }
    bool Alpha => format != TextureFormat.RGB24;
    /// <summary>
    /// An empty body, since the pixels live only in the byte array. In Unity, Apply uploads the
    /// changes to the GPU.
    /// </summary>
    public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    // Copies a rectangle of RenderTexture.active (bottom-left origin) to (destX, destY).
    public void ReadPixels(Rect source, int destX, int destY)
    {
        // With no active RenderTexture this returns without copying anything. Unity then reads
        // from the screen instead.
        var rt = RenderTexture.active;
        if (rt is null) return;
        var src = rt.px ??= new byte[rt.width * rt.height * 4];
        int sx = (int)source.x, sy = (int)source.y;
        int x0 = Math.Max(0, Math.Max(sx, sx - destX)), x1 = Math.Min(Math.Min(sx + (int)source.width, rt.width), sx - destX + width);
        for (int row = 0; row < (int)source.height && x1 > x0; row++)
        {
            int y0 = sy + row, y1 = destY + row;
            if (y0 >= 0 && y0 < rt.height && y1 >= 0 && y1 < height)
                Buffer.BlockCopy(src, (y0 * rt.width + x0) * 4, px, (y1 * width + destX + x0 - sx) * 4, (x1 - x0) * 4);
        }
        if (!Alpha) for (int i = 3; i < px.Length; i += 4) px[i] = 255;
    }

    // 8-bit RGB (RGB24) or RGBA, one IDAT chunk, filter 0.
    public byte[] EncodeToPNG()
    {
        int bpp = Alpha ? 4 : 3;
        var hdr = new byte[13];
        BE(hdr, 0, width); BE(hdr, 4, height); hdr[8] = 8; hdr[9] = (byte)(Alpha ? 6 : 2);
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true))
        {
            var line = new byte[1 + width * bpp];
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0, i = y * width * 4; x < width; x++, i += 4) Array.Copy(px, i, line, 1 + x * bpp, bpp);
                zs.Write(line);
            }
        }
        var ms = new MemoryStream();
        ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(ms, "IHDR", hdr); Chunk(ms, "IDAT", z.ToArray()); Chunk(ms, "IEND", Array.Empty<byte>());
        return ms.ToArray();
    }
    // Reads the size of any PNG; decodes 8-bit RGB/RGBA non-interlaced ones (filters 0-4).
    public bool LoadImage(byte[] data)
    {
        try
        {
            if (data is null || data.Length < 33 || RBE(data, 0) != unchecked((int)0x89504E47) || RBE(data, 12) != 0x49484452) return false;
            int w = RBE(data, 16), h = RBE(data, 20), ch = data[25] == 6 ? 4 : data[25] == 2 ? 3 : 0, pos = 33;
            width = w; height = h; format = data[25] == 2 ? TextureFormat.RGB24 : TextureFormat.RGBA32; px = new byte[w * h * 4];
            if (data[24] != 8 || data[28] != 0 || ch == 0) return true;
            var idat = new MemoryStream();
            for (int n; pos + 8 <= data.Length; pos += 12 + n)
                if (RBE(data, pos + 4) == 0x49444154 /* IDAT */) idat.Write(data, pos + 8, n = RBE(data, pos)); else n = RBE(data, pos);
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
            byte[] buf = raw.GetBuffer(), prev = new byte[w * ch], cur = new byte[w * ch];
            for (int y = 0, p = 0; y < h; y++, p += 1 + w * ch)
            {
                Array.Copy(buf, p + 1, cur, 0, w * ch);
                for (int i = 0; i < cur.Length; i++)
                {
                    int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0, e = a + b - c;
                    cur[i] += (byte)(buf[p] switch
                    {
                        1 => a, 2 => b, 3 => (a + b) / 2,
                        4 => Math.Abs(e - a) <= Math.Abs(e - b) && Math.Abs(e - a) <= Math.Abs(e - c) ? a : Math.Abs(e - b) <= Math.Abs(e - c) ? b : c,
                        _ => 0
                    });
                }
                for (int x = 0, o = (h - 1 - y) * w * 4; x < w; x++, o += 4)
                {
                    Array.Copy(cur, x * ch, px, o, ch);
                    if (ch == 3) px[o + 3] = 255;
                }
                (prev, cur) = (cur, prev);
            }
            return true;
        }
        catch (Exception) { return false; }
    }
    static int RBE(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    static void BE(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }
    static readonly uint[] crcTable = new uint[256].Select((_, n) =>
    {
        uint c = (uint)n;
        for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
        return c;
    }).ToArray();
    static void Chunk(Stream s, string type, byte[] data)
    {
        var head = new byte[8]; BE(head, 0, data.Length);
        for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
        uint crc = 0xFFFFFFFFu;
        foreach (var b in head.AsSpan(4)) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        foreach (var b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        var tail = new byte[4]; BE(tail, 0, (int)~crc);
        s.Write(head); s.Write(data); s.Write(tail);
    }
}

public static class Gizmos
{
    public static Color color { get; set; } = Color.white;
    /// <summary>
    /// An empty body, so nothing is drawn, unlike Unity, which draws the line in the Scene view.
    /// </summary>
    public static void DrawLine(Vector3 from, Vector3 to) { }
}
