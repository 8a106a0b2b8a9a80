// Stand-in for Unity's assets: Resources, TextAsset, textures, materials, clips, AssetBundle, WWW and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance;
            if (cache.TryGetValue(key, out Object o) && o) return o;
            string file = FindFile(path);
            string last = path.Split('/').Last();
            Type t = systemTypeInstance;
            // Unity's Resources.Load gives null when nothing is at the path; here a missing file
            // still yields a blank texture for a texture type, an AudioClip under Audio/ when no
            // type is given, or a GameObject for a name without a dot.
            if (file != null && (t == null || t == typeof(TextAsset) || t == typeof(Object)))
                o = new TextAsset(File.ReadAllBytes(file)) { name = last };
            else if (t != null && typeof(Texture).IsAssignableFrom(t))
            {
                var tex = new Texture2D(2, 2) { name = last };
                if (file != null) tex.LoadImage(File.ReadAllBytes(file));
                o = tex;
            }
            else if (t == null && path.StartsWith("Audio/", StringComparison.OrdinalIgnoreCase)) o = new AudioClip { name = last };
            else if ((t == null && !last.Contains(".")) || t == typeof(GameObject)) o = Inspector.Parts(new GameObject(last, null, true) { asset = true }, path);
            else if (t != null && !typeof(Component).IsAssignableFrom(t) && t != typeof(TextAsset)) o = (Object)Activator.CreateInstance(t, true);
            else return null;
            o.name = last;
            cache[key] = o;
            return o;
        }

        // <base>/Resources/<path>.<any extension>, every segment matched case-insensitively
        internal static string FindFile(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] parts = path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length && Directory.Exists(dir); i++)
            {
                if (i < parts.Length - 1)
                    dir = Directory.GetDirectories(dir).FirstOrDefault(d => Path.GetFileName(d).Equals(parts[i], StringComparison.OrdinalIgnoreCase));
                else
                    return Directory.GetFiles(dir).OrderBy(f => f).FirstOrDefault(f => !f.EndsWith(".meta") &&
                        (Path.GetFileNameWithoutExtension(f).Equals(parts[i], StringComparison.OrdinalIgnoreCase) || Path.GetFileName(f).Equals(parts[i], StringComparison.OrdinalIgnoreCase)));
                if (dir == null) return null;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(byte[] data) { this.data = data; }
        public byte[] bytes { get { return data; } }
        public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public enum TextureFormat { RGB24 = 3 }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Apply and ReadPixels do nothing, so pixels are never read from the active render target,
        /// unlike Unity.
        /// </summary>
        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>
        /// Returns the bytes last given to LoadImage, or a fixed four-byte array, rather than
        /// encoding pixels as Unity does.
        /// </summary>
        public byte[] EncodeToJPG() { return data ?? new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }; }

        public bool LoadImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return false;
            data = bytes;
            // Unity decodes the pixels and returns false for data it can't read; here any
            // non-empty array returns true, and only the width and height in a PNG or JPEG header
            // are read.
            if (bytes.Length > 24 && bytes[0] == 0x89 && bytes[1] == 'P')
            {
                width = BigEndian(bytes, 16, 4); height = BigEndian(bytes, 20, 4);
            }
            else if (bytes[0] == 0xFF && bytes[1] == 0xD8)
                for (int i = 2; i + 9 < bytes.Length && bytes[i] == 0xFF; i += 2 + BigEndian(bytes, i + 2, 2))
                {
                    byte m = bytes[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { height = BigEndian(bytes, i + 5, 2); width = BigEndian(bytes, i + 7, 2); break; }
                }
            return true;
        }

        static int BigEndian(byte[] b, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | b[at + i]; return v; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public int renderQueue { get; set; }
        public void SetFloat(string propertyName, float value) { }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Always half a second here; Unity reports the clip's real length.
        /// </summary>
        public float length { get { return 0.5f; } }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get { return 0.5f; } }
    }

    // A bundle is read as a zip archive of named assets.
    public sealed class AssetBundle : Object
    {
        readonly List<KeyValuePair<string, byte[]>> entries = new List<KeyValuePair<string, byte[]>>();

        internal static AssetBundle FromBytes(byte[] data)
        {
            try
            {
                var ab = new AssetBundle();
                using (var zip = new ZipArchive(new MemoryStream(data)))
                    foreach (var e in zip.Entries.Where(e => e.Name.Length > 0))
                        using (var s = e.Open())
                        {
                            var ms = new MemoryStream();
                            s.CopyTo(ms);
                            ab.entries.Add(new KeyValuePair<string, byte[]>(e.Name, ms.ToArray()));
                        }
                return ab;
            }
            catch (Exception e) when (e is InvalidDataException || e is ArgumentNullException) { return null; }
        }

        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? FromBytes(File.ReadAllBytes(path)) : null; }
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = FromBytes(binary) }; }
        public Object mainAsset { get { return entries.Count > 0 ? Make(entries[0]) : null; } }
        public Object Load(string name)
        {
            var e = entries.FirstOrDefault(x => Path.GetFileNameWithoutExtension(x.Key).Equals(name, StringComparison.OrdinalIgnoreCase));
            return e.Key == null ? null : Make(e);
        }
        /// <summary>
        /// The flag is ignored: objects already made by Load stay usable, whereas Unity destroys
        /// them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); }

        static Object Make(KeyValuePair<string, byte[]> e)
        {
            string ext = Path.GetExtension(e.Key).ToLowerInvariant();
            Object o;
            if (ext == ".png" || ext == ".jpg" || ext == ".jpeg") { var t = new Texture2D(2, 2); t.LoadImage(e.Value); o = t; }
            else if (ext == ".prefab") o = new GameObject(Path.GetFileNameWithoutExtension(e.Key), null, true) { asset = true };
            else o = new TextAsset(e.Value);
            o.name = Path.GetFileNameWithoutExtension(e.Key);
            return o;
        }
    }

    public sealed class AssetBundleCreateRequest : YieldInstruction
    {
        public AssetBundle assetBundle { get; internal set; }
        public bool isDone { get { return true; } }
    }

    // file:// paths and http://127.0.0.1 / localhost URLs only; other hosts fail as unreachable.
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly Dictionary<string, WWW> cached = new Dictionary<string, WWW>();
        volatile bool done;
        byte[] data;
        string err;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { Fail("Invalid URL"); return; }
            if (uri.IsFile)
            {
                try { data = File.ReadAllBytes(uri.LocalPath); } catch (Exception e) { err = e.Message; }
                done = true;
            }
            else if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.Host == "127.0.0.1" || uri.Host == "localhost"))
            {
                Engine.BeginWork();
                Task.Run(async () =>
                {
                    try { data = await http.GetByteArrayAsync(uri); }
                    catch (Exception e) { err = e.Message; }
                    finally { done = true; Engine.EndWork(); }
                });
            }
            else Fail("Couldn't resolve host name");
        }

        void Fail(string message) { err = message; done = true; }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string key = url + "#" + version;
            // This cache lives only in memory, keyed by url and version, and a finished download
            // that failed is started again; Unity keeps its cache on disk.
            if (!cached.TryGetValue(key, out WWW w) || (w.done && w.err != null)) cached[key] = w = new WWW(url);
            return w;
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public string text { get { return new UTF8Encoding(false).GetString(bytes); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public AssetBundle assetBundle { get { return AssetBundle.FromBytes(bytes); } }
        public void Dispose() { }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
