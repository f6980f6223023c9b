// Stand-in for Unity's renderers, particle systems, materials, shaders, textures, meshes and lights: nothing is drawn, they hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        internal Shader() { }

        // Every shader name is known here: one shared Shader per name.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find gives null for a shader it cannot find; in this stub the only
            // way to get null is a null name.
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, object> m_Props = new Dictionary<string, object>();

        internal Material() : this(Shader.Find("Diffuse")) { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Props = new Dictionary<string, object>(source.m_Props);
        }

        public Shader shader { get; set; }

        private T Get<T>(string key, T fallback)
        {
            object v;
            return m_Props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
        public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 vector) { m_Props[propertyName] = vector; }
        public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Props[propertyName + "_ST.offset"] = offset; }
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() : this(256, 256, 0) { }

        /// <summary>
        /// The width and height given here are dropped and only depth is kept, unlike Unity's
        /// RenderTexture, which keeps them as its width and height.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.depth = depth;
        }

        public int depth { get; set; }

        /// <summary>
        /// Create always answers true and Release does nothing here, whereas in Unity they make and
        /// free the texture on the graphics device and Create can fail.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector2[] m_Uv = new Vector2[0];
        private int[] m_Triangles = new int[0];

        public Mesh() { }

        internal Mesh(Mesh source)
        {
            name = source.name;
            m_Vertices = source.m_Vertices;
            m_Uv = source.m_Uv;
            m_Triangles = source.m_Triangles;
            bounds = source.bounds;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public Bounds bounds { get; set; }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Uv = new Vector2[0];
            m_Triangles = new int[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            Bounds b = new Bounds();
            for (int i = 0; i < m_Vertices.Length; i++)
            {
                if (i == 0) b = new Bounds(m_Vertices[0], Vector3.zero);
                else b.Encapsulate(m_Vertices[i]);
            }
            bounds = b;
        }

        // Normals only light a mesh, and nothing is lit here.
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;
        private bool m_Instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; m_Instanced = false; }
        }

        // As in Unity, the first read makes this filter's own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Mesh = ReferenceEquals(m_Mesh, null) ? new Mesh() : new Mesh(m_Mesh) { name = m_Mesh.name + " Instance" };
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials;
        private List<Material> m_Instances = new List<Material>();

        public bool enabled = true;
        public bool useLightProbes;
        public bool castShadows = true;

        // A model's renderer carries a material; with no art here it starts with a blank one.
        public Material[] sharedMaterials
        {
            get
            {
                if (m_Materials == null) m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } };
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { Material[] m = sharedMaterials; return m.Length > 0 ? m[0] : null; }
            set
            {
                Material[] m = sharedMaterials;
                if (m.Length == 0) m = new Material[1];
                m[0] = value;
                m_Materials = m;
            }
        }

        // As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                Material[] m = sharedMaterials;
                for (int i = 0; i < m.Length; i++)
                {
                    if (ReferenceEquals(m[i], null) || m_Instances.Contains(m[i])) continue;
                    m[i] = new Material(m[i]) { name = m[i].name + " (Instance)" };
                    m_Instances.Add(m[i]);
                }
                m_Materials = m;
                return (Material[])m.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen;
        public Transform[] bones = new Transform[0];
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public bool useWorldSpace = true;

        public void SetVertexCount(int count) { Array.Resize(ref m_Positions, count); }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    // Nothing is emitted: a particle system only keeps how far it has been played.
    public class ParticleSystem : Component
    {
        public float time;

        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    /// <summary>
    /// Unity's Light carries settings such as type, color, intensity and range; this stub has none
    /// of them.
    /// </summary>
    public sealed class Light : Behaviour
    {
    }
}
