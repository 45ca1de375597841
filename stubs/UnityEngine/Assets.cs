// Stand-in for the Unity engine (UnityEngine): asset types (textures, materials, shaders, text, audio clips, bundles).
using System;
using System.IO;
using System.Text;

namespace UnityEngine;

public enum TextureFormat { RGB24 }
public enum TextureWrapMode { }

public class Texture : Object
{
    public virtual int width { get; set; } = 2;
    public virtual int height { get; set; } = 2;
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
    public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
    public bool LoadImage(byte[] data)
    {
        if (data == null || data.Length < 24) return false;
        int w, h;
        if (ReadSize(data, out w, out h)) { width = w; height = h; }
        return true;
    }
    // PNG IHDR or JPEG SOFn header.
    internal static bool ReadSize(byte[] d, out int w, out int h)
    {
        w = h = 0;
        if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
        {
            w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return true;
        }
        if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
        {
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                byte marker = d[i + 1];
                int len = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return true;
                }
                i += 2 + len;
            }
        }
        return false;
    }
    /// <summary>
    /// ReadPixels and Apply do nothing, and EncodeToJPG returns an empty array in this stub. Unity
    /// copies screen pixels into the texture, uploads them and encodes the texture as JPEG bytes.
    /// </summary>
    public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
    public void Apply() { }
    public byte[] EncodeToJPG(int quality) => new byte[0];
}

public class RenderTexture : Texture { }
public class Texture3D : Texture { }

public class Shader : Object
{
    /// <summary>
    /// This stub returns a new shader for any name. Unity returns null when no shader has that
    /// name.
    /// </summary>
    public static Shader Find(string name) { return new Shader { m_name = name }; }
}

public class Material : Object
{
    public Material(Shader shader) { m_name = shader != null ? shader.name : ""; }
    public Texture mainTexture { get; set; }
}

public class Sprite : Object { }

public class Mesh : Object { }

public class TextAsset : Object
{
    byte[] m_bytes;
    internal TextAsset(string name, byte[] data) { m_name = name; m_bytes = data; }
    public string text
    {
        get
        {
            var b = m_bytes;
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }
    }
    public override string ToString() => text;
}

public class AudioClip : Object
{
    public float length { get; internal set; }
    // Reads the length from a RIFF/WAVE header: data size / byte rate.
    internal static AudioClip FromWav(string name, byte[] d)
    {
        var clip = new AudioClip { m_name = name };
        try
        {
            int byteRate = 0, i = 12;
            while (i + 8 <= d.Length)
            {
                string id = Encoding.ASCII.GetString(d, i, 4);
                int size = BitConverter.ToInt32(d, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(d, i + 16);
                else if (id == "data" && byteRate > 0)
                {
                    size = Math.Min(size, d.Length - i - 8);
                    clip.length = (float)size / byteRate;
                    break;
                }
                i += 8 + size + (size & 1);
            }
        }
        catch (Exception) { }
        return clip;
    }
}

public class AssetBundle : Object
{
    /// <summary>
    /// This stub always returns null. Unity returns the named asset from the bundle.
    /// </summary>
    public Object Load(string name) => null;
}
