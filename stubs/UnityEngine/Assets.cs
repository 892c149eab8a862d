// Stand-in for Unity's renderers, materials, textures, meshes, text and audio: plain holders of what is
// set (nothing is drawn or heard); an AudioSource keeps the clips it was asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true, receiveShadows = true;
        /// <summary>A renderer starts with a blank material.</summary>
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;

        public Material() { }
        /// <summary>A material from shader source text (the text itself is not used).</summary>
        public Material(string contents) { }

        public Texture mainTexture { get { return Get(textures, "_MainTex", null); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get(offsets, "_MainTex", Vector2.zero); } }
        public Vector2 mainTextureScale { get { return Get(scales, "_MainTex", new Vector2(1, 1)); } }
        public Color color { get { return Get(colors, "_Color", Color.white); } set { SetColor("_Color", value); } }

        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

        static T Get<T>(Dictionary<string, T> d, string key, T none) { T v; return d.TryGetValue(key, out v) ? v : none; }
    }

    public class Shader : Object
    {
        /// <summary>A shader of that name (every name is found).</summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    public class Texture : Object
    {
        public int anisoLevel;
        public float mipMapBias;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are ignored and not kept in this stub, unlike Unity, whose
        /// Texture2D is created at that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTextureFormat format;
        public bool isCubemap, isPowerOfTwo, useMipMap;

        public RenderTexture(int width, int height, int depth) { }

        /// <summary>
        /// Always returns true and allocates nothing in this stub, whereas Unity creates the render
        /// texture's storage on the GPU.
        /// </summary>
        public bool Create() { return true; }
    }

    public static class Graphics
    {
        /// <summary>Draws nothing.</summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        /// <summary>
        /// Does nothing in this stub, so no normals are ever computed, unlike Unity, which
        /// recalculates them from the mesh's triangles and vertices.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Font : Object
    {
        public Material material;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Font font;
        public int fontSize;
        public Vector2 pixelOffset;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class TextAsset : Object
    {
        readonly string m_text;
        readonly byte[] m_bytes;

        public TextAsset(string text, byte[] bytes) { m_text = text; m_bytes = bytes; }

        public string text { get { return m_text; } }
        public byte[] bytes { get { return m_bytes; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float m_volume = 1;
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>Every clip this source was asked to play (Play and PlayOneShot), in order.</summary>
        public List<AudioClip> played = new List<AudioClip>();

        /// <summary>Kept within 0..1, as the engine does.</summary>
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }

        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }
}
