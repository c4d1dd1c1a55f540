// Stands in for Unity's asset types and loading (Texture, Material, Mesh, AudioClip, TextAsset, AnimationCurve..., Resources, AssetBundle).
// Assets come from Assets/Resources: .prefab JSON files (see Prefabs.cs), text assets, and blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class Texture : Object
    {
        internal int m_Width = 2, m_Height = 2;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format = TextureFormat.RGBA32;
        public Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; this.format = format; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// ReadPixels copies nothing here, while Unity reads pixels from the active render target
        /// into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        // No pixels here: the encoders give an empty file.
        public byte[] EncodeToPNG() { return new byte[0]; }
        public byte[] EncodeToJPG() { return new byte[0]; }
        public byte[] EncodeToJPG(int quality) { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth;
        public RenderTextureFormat format;
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        /// <summary>
        /// Every call makes a new texture and ReleaseTemporary keeps nothing, while Unity pools
        /// temporary render textures and may hand back one that was released.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static void ReleaseTemporary(RenderTexture temp) { }
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public int renderQueue = -1;
        [NonSerialized] Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; m_Props = new Dictionary<string, object>(source.m_Props); name = source.name; }
        internal override Object CloneAsset() { Material m = (Material)base.CloneAsset(); m.m_Props = new Dictionary<string, object>(m_Props); return m; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public void SetColor(string name, Color value) { m_Props[name] = value; if (name == "_Color") color = value; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; if (name == "_MainTex") mainTexture = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> verts = new List<Vector3>();
            List<int> tris = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                foreach (Vector3 v in ci.mesh.vertices) verts.Add(ci.transform.MultiplyPoint3x4(v));
                foreach (int t in ci.mesh.triangles) tris.Add(t + offset);
            }
            vertices = verts.ToArray();
            triangles = tris.ToArray();
            RecalculateBounds();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;
        public bool isReadyToPlay { get { return true; } }
    }

    public class AnimationClip : Object
    {
        public float length;
        public float frameRate = 30f;
        public WrapMode wrapMode;
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class Font : Object
    {
        public Material material;
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
    }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    // Evaluated as Hermite segments between the keys, clamped outside them.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length { get { return keys.Length; } }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            Keyframe last = keys[keys.Length - 1];
            if (t >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (t > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0) return b.value;
                float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return last.value;
        }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float k = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0;
            return new AnimationCurve(new Keyframe(t0, v0, 0, k), new Keyframe(t1, v1, k, 0));
        }
    }

    public static class Resources
    {
        internal static string s_Root = "Assets/Resources";
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExts = { ".txt", ".csv", ".xml", ".json", ".bytes", ".ini", ".html", ".htm", ".yaml" };
        static readonly Type[] s_ArtTypes = { typeof(Texture), typeof(Sprite), typeof(Material), typeof(AudioClip), typeof(AnimationClip),
            typeof(RuntimeAnimatorController), typeof(Font), typeof(Mesh), typeof(Shader) };

        static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        // The prefab (unless textOnly) or else the text asset at path, or null.
        internal static Object LoadFile(string path, bool textOnly)
        {
            path = Normalize(path);
            string file = Path.Combine(s_Root, path);
            bool prefab = !textOnly && File.Exists(file + ".prefab");
            string key = (prefab ? "p:" : "t:") + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object result = null;
            if (prefab) result = PrefabLoader.Load(file + ".prefab", path);
            else
                foreach (string ext in s_TextExts)
                    if (File.Exists(file + ext))
                    {
                        result = new TextAsset { name = Path.GetFileName(path), m_Bytes = File.ReadAllBytes(file + ext) };
                        break;
                    }
            if (result != null) s_Cache[key] = result;
            return result;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object o = LoadFile(path, type == typeof(TextAsset));
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (o != null && type.IsInstanceOfType(o)) return o;
            // Art that is not in the project gives a blank placeholder here, cached per type and
            // path, while Unity's Resources.Load returns null for a missing asset.
            if (o == null && Array.Exists(s_ArtTypes, t => t.IsAssignableFrom(type)) && !type.IsAbstract) return Placeholder(path, type);
            return null;
        }

        // A blank stand-in for art that is not in the project (textures, materials, sounds, clips, fonts, meshes).
        internal static Object Placeholder(string path, Type type)
        {
            path = Normalize(path);
            string key = "a:" + type.FullName + ":" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            o.name = Path.GetFileName(path);
            s_Cache[key] = o;
            return o;
        }
        internal static bool IsArtType(Type type) { return Array.Exists(s_ArtTypes, t => t.IsAssignableFrom(type)); }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        // As in Unity the request is not done at once: it is done at the end of the frame it was made in.
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest { m_Asset = Load(path, type), m_Done = false };
            EngineHost.s_PendingLoads.Add(request);
            return request;
        }
        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
        public static Object[] LoadAll(string path, Type type)
        {
            List<Object> list = new List<Object>();
            string dir = Path.Combine(s_Root, Normalize(path));
            if (!Directory.Exists(dir)) return list.ToArray();
            foreach (string f in Directory.GetFiles(dir))
            {
                Object o = Load((Normalize(path) + "/" + Path.GetFileNameWithoutExtension(f)).Trim('/'), type);
                if (o != null && !list.Contains(o)) list.Add(o);
            }
            return list.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject || assetToUnload is Component)
            {
                Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
                return;
            }
            foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(s_Cache))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_Cache.Remove(kv.Key);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
        public Object[] allAssets { get { return m_Asset != null ? new[] { m_Asset } : new Object[0]; } }
    }

    // A bundle here is a folder under Assets/Resources (its path given relative to that folder, or as a
    // file path inside it, with any extension dropped); its assets load as Resources.Load does. A bundle
    // file without such a folder is art the project lacks: its main asset is a blank model.
    public class AssetBundle : Object
    {
        string m_Folder;
        GameObject m_Blank;

        public static AssetBundle LoadFromFile(string path)
        {
            string p = (path ?? "").Replace('\\', '/');
            string root = Path.GetFullPath(Resources.s_Root).Replace('\\', '/');
            string full = Path.GetFullPath(Path.IsPathRooted(p) ? p : Path.Combine(Resources.s_Root, p)).Replace('\\', '/');
            if (File.Exists(full) && !Directory.Exists(Path.ChangeExtension(full, null)))
            {
                string blank = Path.GetFileNameWithoutExtension(full);
                return new AssetBundle { name = blank, m_Blank = new GameObject(blank, false) };
            }
            if (!full.StartsWith(root)) { Debug.LogError("AssetBundle: no bundle at " + path); return null; }
            string rel = full.Substring(root.Length).Trim('/');
            string dir = Path.Combine(Resources.s_Root, rel);
            if (!Directory.Exists(dir))
            {
                string noExt = Path.ChangeExtension(rel, null);
                if (!Directory.Exists(Path.Combine(Resources.s_Root, noExt))) { Debug.LogError("AssetBundle: no bundle at " + path); return null; }
                rel = noExt;
            }
            return new AssetBundle { m_Folder = rel, name = Path.GetFileName(rel) };
        }

        string Sub(string name) { return (m_Folder + "/" + name).Trim('/'); }
        public Object mainAsset { get { return LoadAsset(name, typeof(Object)); } }
        public Object Load(string name) { return LoadAsset(name, typeof(Object)); }
        public Object Load(string name, Type type) { return LoadAsset(name, type); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type) { return m_Blank != null ? (type.IsInstanceOfType(m_Blank) ? m_Blank : null) : Resources.Load(Sub(name), type); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { m_Asset = LoadAsset(name, type) }; }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public Object[] LoadAllAssets() { return Resources.LoadAll(m_Folder, typeof(Object)); }
        public Object[] LoadAllAssets(Type type) { return Resources.LoadAll(m_Folder, type); }
        public T[] LoadAllAssets<T>() where T : Object { return Resources.LoadAll<T>(m_Folder); }
        public bool Contains(string name) { return LoadAsset(name) != null; }
        /// <summary>
        /// The argument is ignored and no loaded asset is touched, while Unity, when given true,
        /// also destroys the objects already loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }
}
