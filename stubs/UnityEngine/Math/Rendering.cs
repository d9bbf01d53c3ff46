// Stand-in for the Unity engine: renderers, meshes, materials, shaders, textures, sprites and fonts.
// Nothing is drawn; these hold the values the code sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        internal Shader() { }

        // There are no shader assets here: every name finds a shader of that name.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null when no shader of that name is available, so null
            // checks after a lookup never take their null branch here.
            var shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public Rect rect { get; internal set; }
    }

    public sealed class Font : Object
    {
        public Font() { }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        internal Material() : this((Shader)null) { }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out float v) ? v : 0f;
    }

    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[] _triangles = new int[0];
        private Color[] _colors = new Color[0];

        public Mesh() { }

        public Vector3[] vertices
        {
            get => (Vector3[])_vertices.Clone();
            set => _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
        }

        public int[] triangles
        {
            get => (int[])_triangles.Clone();
            // Any index array is stored as given, whereas Unity logs an error and rejects
            // triangles whose indices point past the vertex count.
            set => _triangles = value != null ? (int[])value.Clone() : new int[0];
        }

        public Color[] colors
        {
            get => (Color[])_colors.Clone();
            set => _colors = value != null ? (Color[])value.Clone() : new Color[0];
        }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _triangles = new int[0];
            _colors = new Color[0];
        }

        public void RecalculateBounds() { }
    }

    public class Renderer : Component
    {
        private Material _material;

        public Renderer() { enabled = true; }

        public bool enabled { get; set; }

        public Material material
        {
            // Unity's getter gives this renderer its own copy of the shared material, while this
            // stub hands back a fresh material with no shader when none was set.
            get => _material ?? (_material = new Material((Shader)null));
            set => _material = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private Transform[] _bones = new Transform[0];

        public Transform rootBone { get; set; }

        public Transform[] bones
        {
            get => (Transform[])_bones.Clone();
            set => _bones = value != null ? (Transform[])value.Clone() : new Transform[0];
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        private Mesh _mesh;

        public Mesh mesh
        {
            get
            {
                if (_mesh == null) _mesh = new Mesh();
                return _mesh;
            }
            set => _mesh = value;
        }
    }

    public sealed class ParticleSystem : Component
    {
        private bool _playing;

        public bool isPlaying => _playing;
        public float time { get; set; }

        public void Play() => _playing = true;
        public void Stop() => _playing = false;
    }
}
